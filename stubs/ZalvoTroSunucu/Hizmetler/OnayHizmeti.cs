/*
 * OnayServisi and the approval rule the protected calls follow. The firm's approval setting says
 * where the code comes from (0 a fixed code, 1 a one-time code sent for each approval, 2 off) and
 * which operations it protects. A protected call (Onay.Iste, inside its depo.Yaz, before it changes
 * anything) passes once when its caller holds a fresh approval for that purpose and otherwise
 * answers FailedPrecondition with an ApprovalRequiredDetail, upon which the program asks for the
 * code, verifies it with Dogrula and repeats the call. KodGonder makes a one-time code and, since
 * this server sends no mail, message or SMS, writes it to the server's log with the recipient the
 * setting names; the answer hints at that recipient. Codes and approvals last five minutes.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class OnayHizmeti(Depo depo, ILogger<OnayHizmeti> gunluk) : OnayServisi.OnayServisiBase
{
    public override Task<ApprovalSettingResponse> AyarOku(ApprovalSettingGetRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Oku(v => Yanit(v.OnayAyari)));
    }

    /// <summary>Boş sabit kod kayıtlı kodu korur; kod yalnız özetiyle saklanır.</summary>
    public override Task<ApprovalSettingResponse> AyarYaz(ApprovalSettingSaveRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var g = request.Input;
        new AlanDenetimi().Var("input", g is not null).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var kod = g!.Code.Trim();
            var denetim = new AlanDenetimi();
            if (g.Source is < Onay.SabitKod or > Onay.Kapali)
                denetim.Ekle("input.source", AlanDenetimi.Gecersiz, "Onay kaynağı 0, 1 ya da 2 olmalı.");
            if (kod.Length is > 0 and < 4 || g.Source == Onay.SabitKod && kod.Length == 0 && (v.OnayAyari?.Code ?? "").Length == 0)
                denetim.Ekle("input.code", AlanDenetimi.Gecersiz, "Sabit kod en az 4 karakter olmalı.");
            if (g.Source == Onay.Otp)
            {
                if (g.OtpChannel is < Onay.Eposta or > Onay.Sms)
                    denetim.Ekle("input.otp_channel", AlanDenetimi.Gecersiz, "Kanal 1 (e-posta), 2 (Telegram) ya da 3 (SMS) olmalı.");
                else if (g.RecipientMode != "actor" && Onay.Hedef(g, g.OtpChannel).Length == 0)
                    denetim.Ekle("input.recipient", AlanDenetimi.Zorunlu, "Seçilen kanal için yönetici hedefi boş.");
            }
            denetim.Denetle();
            var eski = Yanit(v.OnayAyari);
            var ayar = g.Clone();
            ayar.Code = kod.Length > 0 ? Depo.SifreOzeti(kod) : v.OnayAyari?.Code ?? "";
            ayar.RecipientMode = g.RecipientMode == "actor" ? "actor" : "admin";
            ayar.RecipientEmail = g.RecipientEmail.Trim();
            ayar.RecipientChatId = g.RecipientChatId.Trim();
            ayar.RecipientPhone = g.RecipientPhone.Trim();
            v.OnayAyari = ayar;
            v.Onaylar.Clear();
            var yeni = Yanit(ayar);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "ApprovalSetting", "", eski, yeni);
            return yeni;
        }));
    }

    /// <summary>Kayıt yoksa onay kapalıdır.</summary>
    private static ApprovalSettingResponse Yanit(ApprovalSettingInput? a) => a is null
        ? new ApprovalSettingResponse { Source = Onay.Kapali, OtpChannel = Onay.Eposta, RecipientMode = "admin", Ops = new ApprovalOps() }
        : new ApprovalSettingResponse
        {
            Source = a.Source, HasCode = a.Code.Length > 0, OtpChannel = a.OtpChannel, RecipientMode = a.RecipientMode,
            RecipientEmail = a.RecipientEmail, RecipientChatId = a.RecipientChatId, RecipientPhone = a.RecipientPhone,
            Ops = a.Ops?.Clone() ?? new ApprovalOps(),
        };

    /// <summary>Tek kullanımlık kodu üretir ve gönderilecek yere yazar (bu sunucuda: günlüğe).</summary>
    public override Task<ApprovalCodeSendResponse> KodGonder(ApprovalCodeSendRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Cagiran(context).Kullanici;
        new AlanDenetimi().Dolu("purpose", request.Purpose).Denetle();
        var kod = RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6", CultureInfo.InvariantCulture);
        var (kanal, hedef) = depo.Yaz(v =>
        {
            var a = v.OnayAyari;
            if (a is not { Source: Onay.Otp })
                throw new RpcException(new Status(StatusCode.FailedPrecondition, "Tek kullanımlık onay kodu kullanılmıyor."));
            var hedef = a.RecipientMode == "actor" ? KullaniciHedefi(v, kullanici.Id, a.OtpChannel) : Onay.Hedef(a, a.OtpChannel);
            if (hedef.Length == 0)
                throw new RpcException(new Status(StatusCode.FailedPrecondition, "Onay kodunun gönderileceği adres tanımlı değil."));
            v.Onaylar.RemoveAll(o => o.KullaniciId == kullanici.Id && o.Amac == request.Purpose || o.Bitis <= DateTimeOffset.UtcNow);
            v.Onaylar.Add(new OnayKaydi
            {
                KullaniciId = kullanici.Id, Amac = request.Purpose, KodOzeti = Depo.SifreOzeti(kod), Bitis = DateTimeOffset.UtcNow + Onay.Omur,
            });
            return (a.OtpChannel switch { Onay.Eposta => "e-posta", Onay.Telegram => "Telegram", _ => "SMS" }, hedef);
        });
        gunluk.LogWarning("Onay kodu {Kod} ({Kanal} {Hedef}): {Amac}, {Kullanici}, gerekçe: {Gerekce}",
            kod, kanal, hedef, request.Purpose, kullanici.HasUsername ? kullanici.Username : kullanici.FullName, request.Reason);
        return Task.FromResult(new ApprovalCodeSendResponse { SentHint = Maskele(hedef) });
    }

    /// <summary>Kod doğruysa çağıranın bu amaçtaki bir sonraki korunan çağrısı geçer; gerekçe denetim kaydına yazılır.</summary>
    public override Task<ApprovalVerifyResponse> Dogrula(ApprovalVerifyRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Cagiran(context).Kullanici;
        new AlanDenetimi().Dolu("purpose", request.Purpose).Dolu("code", request.Code).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var a = v.OnayAyari;
            if (a is null or { Source: Onay.Kapali })
                throw new RpcException(new Status(StatusCode.FailedPrecondition, "Onay kodu kullanılmıyor."));
            v.Onaylar.RemoveAll(o => o.Bitis <= DateTimeOffset.UtcNow);
            OnayKaydi? onay;
            if (a.Source == Onay.SabitKod)
            {
                onay = a.Code.Length > 0 && Depo.SifreDogru(a.Code, request.Code.Trim())
                    ? new OnayKaydi { KullaniciId = kullanici.Id, Amac = request.Purpose } : null;
                if (onay is not null) v.Onaylar.Add(onay);
            }
            else
                onay = v.Onaylar.FirstOrDefault(o => o.KullaniciId == kullanici.Id && o.Amac == request.Purpose
                    && !o.Verildi && Depo.SifreDogru(o.KodOzeti, request.Code.Trim()));
            if (onay is null)
                new AlanDenetimi().Ekle("code", AlanDenetimi.Gecersiz, "Onay kodu yanlış ya da süresi dolmuş.").Denetle();
            onay!.Verildi = true;
            onay.KodOzeti = "";
            onay.Bitis = DateTimeOffset.UtcNow + Onay.Omur;
            Denetim.Yaz(v, context, Denetim.Ekleme, "Approval", "", null,
                new ApprovalCodeSendRequest { Purpose = request.Purpose, Reason = request.Reason.Trim() });
            return new ApprovalVerifyResponse();
        }));
    }

    /// <summary>İşlemi yapan kullanıcının kanaldaki adresi: e-posta, kullanıcı verisindeki Telegram ya da cep telefonu.</summary>
    private static string KullaniciHedefi(Veri v, long id, int kanal)
    {
        var kart = v.Kullanicilar.First(k => k.Kart.Id == id).Kart;
        return kanal switch
        {
            Onay.Eposta => kart.HasEmail ? kart.Email : "",
            Onay.Telegram => KullaniciVerisi.Oku(kart, "telegramChatId"),
            _ => KullaniciVerisi.Oku(kart, "cepTel"),
        };
    }

    /// <summary>Adresin yalnız başını ve sonunu gösterir: <c>p***@firma.com</c>, <c>*******4567</c>.</summary>
    private static string Maskele(string hedef)
    {
        var at = hedef.IndexOf('@');
        if (at > 0) return hedef[0] + "***" + hedef[at..];
        return hedef.Length <= 4 ? hedef : new string('*', hedef.Length - 4) + hedef[^4..];
    }
}

/// <summary>Korunan işlemlerin onay kuralı.</summary>
public static class Onay
{
    /// <summary>Onay amaçları (programın OnayGereksinimi.Etiket adları).</summary>
    public const string BelgeSilme = "documentDelete", BelgeDuzeltme = "documentUpdate", BelgeIptali = "documentVoid",
        KartSilme = "cardDelete", KdvOraniDegisikligi = "vatRateChange", PosSatirSilme = "posLineVoid", PosFisIptali = "posReceiptVoid";

    /// <summary>Onay kaynakları.</summary>
    public const int SabitKod = 0, Otp = 1, Kapali = 2;

    /// <summary>Tek kullanımlık kod kanalları.</summary>
    public const int Eposta = 1, Telegram = 2, Sms = 3;

    /// <summary>Gönderilen kodun ve verilen onayın ömrü.</summary>
    public static readonly TimeSpan Omur = TimeSpan.FromMinutes(5);

    /// <summary>
    /// Korunan bir işlemden önce, değişikliği yapan <c>depo.Yaz</c> içinde ve hiçbir şeyi
    /// değiştirmeden çağrılır. Ayar bu amacı korumuyorsa hiçbir şey yapmaz; çağıranın bu amaç
    /// için taze onayı varsa onu harcar; yoksa FailedPrecondition ve <see cref="ApprovalRequiredDetail"/>
    /// fırlatır.
    /// </summary>
    public static void Iste(Veri v, ServerCallContext baglam, string amac)
    {
        var a = v.OnayAyari;
        if (a is null or { Source: Kapali } || !Korunuyor(a.Ops, amac)) return;
        var id = Yetki.Cagiran(baglam).Kullanici.Id;
        var onay = v.Onaylar.FirstOrDefault(o => o.KullaniciId == id && o.Amac == amac && o.Verildi && o.Bitis > DateTimeOffset.UtcNow);
        if (onay is not null)
        {
            v.Onaylar.Remove(onay);
            return;
        }
        var durum = new Google.Rpc.Status
        {
            Code = (int)StatusCode.FailedPrecondition,
            Message = "Bu işlem için onay gerekiyor.",
            Details = { Any.Pack(new ApprovalRequiredDetail { Purpose = amac, Channel = a.Source == Otp ? "otp" : "code" }) },
        };
        throw durum.ToRpcException();
    }

    private static bool Korunuyor(ApprovalOps? o, string amac) => o is not null && amac switch
    {
        BelgeSilme => o.DocumentDelete,
        BelgeDuzeltme => o.DocumentUpdate,
        BelgeIptali => o.DocumentVoid,
        KartSilme => o.CardDelete,
        KdvOraniDegisikligi => o.VatRateChange,
        PosSatirSilme => o.PosLineVoid,
        PosFisIptali => o.PosReceiptVoid,
        _ => false,
    };

    /// <summary>Ayardaki yönetici adresi, kanala göre.</summary>
    public static string Hedef(ApprovalSettingInput a, int kanal) => kanal switch
    {
        Eposta => a.RecipientEmail.Trim(),
        Telegram => a.RecipientChatId.Trim(),
        _ => a.RecipientPhone.Trim(),
    };
}

/// <summary>Kullanıcı kartının <c>data_json</c> ek alanları (programın KullaniciKarti'nın yazdığı cepTel, telegramChatId).</summary>
public static class KullaniciVerisi
{
    public static string Oku(ManagedUser kart, string anahtar)
    {
        try { return (JsonNode.Parse(kart.DataJson) as JsonObject)?[anahtar]?.GetValue<string>() ?? ""; }
        catch (Exception h) when (h is System.Text.Json.JsonException or InvalidOperationException or FormatException) { return ""; }
    }

    public static void Yaz(ManagedUser kart, string anahtar, string deger)
    {
        JsonObject nesne;
        try { nesne = JsonNode.Parse(kart.DataJson) as JsonObject ?? new JsonObject(); }
        catch (System.Text.Json.JsonException) { nesne = new JsonObject(); }
        nesne[anahtar] = deger;
        kart.DataJson = nesne.ToJsonString();
    }
}
