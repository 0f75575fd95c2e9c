/*
 * Converts approval settings between the service contract and an editable grid row. Oku builds an
 * OnayAyari from an ApprovalSettingResponse, and the grid then edits its GridProperty-marked
 * properties. Girdi validates the row and builds an ApprovalSettingInput to send back. The three
 * enums hold the numbers used on the wire, so Source and OtpChannel are cast directly to and from
 * them, and protected operations travel as a nested ApprovalOps block of flags.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Ayarlar;

/// <summary>
/// Numbers match the contract's Source field; Oku clamps incoming values into 0–2, so an unknown 5
/// becomes Karma and -1 becomes SabitKod.
/// </summary>
public enum OnayKaynagi {
    SabitKod = 0, Otp = 1, Karma = 2
}

/// <summary>
/// Starts at 1, so the default 0 is not a member; Oku maps any OtpChannel outside 1–3, such as 0,
/// to Mail, and Girdi sends the number back as OtpChannel.
/// </summary>
public enum OnayKanali {
    Mail = 1, Telegram = 2, Sms = 3
}

/// <summary>
/// Carried as a string on the wire: Oku reads only "actor" as Isleyen and treats every other value,
/// including empty, as Yonetici, while Girdi writes "actor" or "admin".
/// </summary>
public enum OnayAlicisi {
    Yonetici = 0, Isleyen = 1
}

/// <summary>Onay kuralları.</summary>
public sealed class OnayAyari {
    /// <summary>
    /// A null Ops block leaves every protected-operation flag false. Oku never fills SabitKod; only
    /// HasCode is copied, into KodTanimli.
    /// </summary>
    public static OnayAyari Oku(ApprovalSettingResponse r) {
        ArgumentNullException.ThrowIfNull(r);
        var a = new OnayAyari {
            Kaynak = (OnayKaynagi)System.Math.Clamp(r.Source, 0, 2),
            Kanal = r.OtpChannel is >= 1 and <= 3 ? (OnayKanali)r.OtpChannel : OnayKanali.Mail,
            Alici = r.RecipientMode == "actor" ? OnayAlicisi.Isleyen : OnayAlicisi.Yonetici,
            YoneticiEposta = r.RecipientEmail,
            YoneticiTelegram = r.RecipientChatId,
            YoneticiTelefon = r.RecipientPhone,
            BelgeSilme = r.Ops?.DocumentDelete ?? false,
            BelgeDuzeltme = r.Ops?.DocumentUpdate ?? false,
            BelgeIptali = r.Ops?.DocumentVoid ?? false,
            KartSilme = r.Ops?.CardDelete ?? false,
            KdvOrani = r.Ops?.VatRateChange ?? false,
            PosSatirSilme = r.Ops?.PosLineVoid ?? false,
            PosFisIptali = r.Ops?.PosReceiptVoid ?? false,
            KodTanimli = r.HasCode
        };
        return a;
    }

    /// <summary>
    /// Validates before building the request and throws ArgumentException with a user-facing
    /// message on failure. A fixed code shorter than 4 characters after trimming is rejected only
    /// when the source is SabitKod and KodTanimli is false, so with a defined code an empty field
    /// passes and goes out as an empty Code.
    /// </summary>
    public ApprovalSettingInput Girdi() {
        if (Kaynak == OnayKaynagi.SabitKod && !KodTanimli && SabitKod.Trim().Length < 4)
            throw new System.ArgumentException("Sabit kod en az 4 karakter olmalı.");

        // The admin target is checked only for Otp sent to the admin; when the recipient is the
        // acting user no stored target is checked.
        if (Kaynak == OnayKaynagi.Otp && Alici == OnayAlicisi.Yonetici) {
            // Sms falls to the default arm, so for it the phone field is checked.
            var hedef = Kanal switch {
                OnayKanali.Mail => YoneticiEposta,
                OnayKanali.Telegram => YoneticiTelegram,
                _ => YoneticiTelefon
            };
            if (string.IsNullOrWhiteSpace(hedef))
                throw new System.ArgumentException("Seçilen kanal için yönetici hedefi boş.");
        }

        // All text fields are trimmed on the way out, and targets for the channels not selected
        // are sent as well.
        return new ApprovalSettingInput {
            Source = (int)Kaynak,
            Code = SabitKod.Trim(),
            OtpChannel = (int)Kanal,
            RecipientMode = Alici == OnayAlicisi.Isleyen ? "actor" : "admin",
            RecipientEmail = YoneticiEposta.Trim(),
            RecipientChatId = YoneticiTelegram.Trim(),
            RecipientPhone = YoneticiTelefon.Trim(),
            Ops = new ApprovalOps {
                DocumentDelete = BelgeSilme, DocumentUpdate = BelgeDuzeltme,
                DocumentVoid = BelgeIptali, CardDelete = KartSilme,
                VatRateChange = KdvOrani, PosLineVoid = PosSatirSilme,
                PosReceiptVoid = PosFisIptali
            }
        };
    }

    [GridProperty(DisplayNameKey = "Ayar.OnayKaynagi", Category = "Onay", Order = 1)]
    public OnayKaynagi Kaynak { get; set; }

    [GridProperty(DisplayNameKey = "Ayar.SabitKod", Category = "Onay", Order = 2, DescriptionKey = "Ayar.SabitKod.Aciklama")]
    public string SabitKod { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.OnayKanali", Category = "Otp", Order = 3)]
    public OnayKanali Kanal { get; set; } = OnayKanali.Mail;

    [GridProperty(DisplayNameKey = "Ayar.OnayAlicisi", Category = "Otp", Order = 4)]
    public OnayAlicisi Alici { get; set; }

    [GridProperty(DisplayNameKey = "Ayar.YoneticiEposta", Category = "Otp", Order = 5)]
    public string YoneticiEposta { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.YoneticiTelegram", Category = "Otp", Order = 6)]
    public string YoneticiTelegram { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.YoneticiTelefon", Category = "Otp", Order = 7)]
    public string YoneticiTelefon { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.BelgeSilme", Category = "Korunan", Order = 8)]
    public bool BelgeSilme { get; set; }

    [GridProperty(DisplayNameKey = "Ayar.BelgeDuzeltme", Category = "Korunan", Order = 9)]
    public bool BelgeDuzeltme { get; set; }

    [GridProperty(DisplayNameKey = "Ayar.BelgeIptali", Category = "Korunan", Order = 10)]
    public bool BelgeIptali { get; set; }

    [GridProperty(DisplayNameKey = "Ayar.KartSilme", Category = "Korunan", Order = 11)]
    public bool KartSilme { get; set; }

    [GridProperty(DisplayNameKey = "Ayar.KdvOrani", Category = "Korunan", Order = 12)]
    public bool KdvOrani { get; set; }

    [GridProperty(DisplayNameKey = "Ayar.PosSatirSilme", Category = "Korunan", Order = 13)]
    public bool PosSatirSilme { get; set; }

    [GridProperty(DisplayNameKey = "Ayar.PosFisIptali", Category = "Korunan", Order = 14)]
    public bool PosFisIptali { get; set; }

    /// <summary>
    /// Hidden from the grid and settable only at creation, so it reflects the state at load time
    /// and Girdi does not change it.
    /// </summary>
    [Browsable(false)]
    public bool KodTanimli { get; init; }
}
