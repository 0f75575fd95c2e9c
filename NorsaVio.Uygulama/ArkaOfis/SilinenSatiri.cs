/*
 * Turns one PosVoidEntry message from the server into an immutable row for the voided-lines
 * ledger. Coz maps the kind and origin codes to display text and reads the amount and quantity
 * through Para. SebepEtiketi then resolves the stored reason code against the reason list that the
 * caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using BilesenSeti;
using CommunityToolkit.Mvvm.Input;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Defterdeki bir silinen satır.</summary>
public sealed record SilinenSatiri(
    DateTimeOffset Zaman,
    string Kasiyer,
    string FisNo,
    string Urun,
    string Tur,
    decimal Miktar,
    decimal Tutar,
    string Uid = "",
    string SebepKodu = "",
    string SebepNotu = "",
    string VardiyaUid = "",
    string Kaynak = "",
    bool Bildirildi = false,
    long KullaniciId = 0,
    bool Satilmadi = false)
{
    public static SilinenSatiri Coz(PosVoidEntry e)
    {
        ArgumentNullException.ThrowIfNull(e);
        var tutar = Para.Oku(e.Amount);
        var miktar = Para.Oku(e.Quantity);
        // A Kind of "reduced" becomes "Azaltıldı"; every other value, including empty, becomes
        // "Silindi".
        return new SilinenSatiri(
            SatisOzetiFis.ZamanCoz(e.Time), e.Cashier, e.DocNum, e.ProductName,
            e.Kind == "reduced" ? "Azaltıldı" : "Silindi",
            miktar, tutar, e.Uid, e.ReasonCode, e.ReasonNote,
            e.SessionUid, KaynakAdi(e.Origin), e.Notified, e.UserId,
            e.Unsold);
    }

    /// <summary>
    /// Known origin codes map to Turkish labels, so "sale" becomes "Satışla", and an empty origin
    /// stays empty.
    /// </summary>
    public static string KaynakAdi(string origin) => origin switch
    {
        "live" => "Anında",
        "sale" => "Satışla",
        "legacy" => "Eski kayıt",
        "" => "",
        // Yeni veya bilinmeyen bir değer — sessizce boş geçme, olduğu gibi
        // göster.
        _ => origin,
    };

    /// <summary>
    /// An empty code returns empty. When several entries share the code, the first one wins, and a
    /// code that is not in the list falls back to the code itself. Only sebepler is checked for
    /// null, so a null kod throws when its Length is read.
    /// </summary>
    public static string SebepEtiketi(string kod, IReadOnlyList<IptalSebebi> sebepler)
    {
        ArgumentNullException.ThrowIfNull(sebepler);
        if (kod.Length == 0) return "";
        return sebepler.FirstOrDefault(s => s.Kod == kod)?.Etiket ?? kod;
    }
}
