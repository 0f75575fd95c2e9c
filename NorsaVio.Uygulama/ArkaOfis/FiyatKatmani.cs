/*
 * Turns one price row from the transport message into a display record. Quantity and prices are
 * converted, empty values are dropped to null, the validity range is formatted as text, and the
 * currency code is given a name.
 */
using System;
using System.Globalization;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Urunfiyati satirinin tam arayuz goruntusu: hangi fiyat, hangi kosullarla, hangi gecerlilik araliginda.</summary>
public sealed record FiyatKatmani(
    string Kapsam,
    string Liste,
    decimal? MinMiktar,
    decimal? Alis,
    decimal Satis,
    string Para,
    string Formul,
    string Gecerlilik)
{
    /// <summary>Tasiyicidaki <see cref="ProductPriceRow"/> satirindan arayuz goruntusunu cozer.</summary>
    public static FiyatKatmani Coz(ProductPriceRow r)
    {
        ArgumentNullException.ThrowIfNull(r);
        var min = Sunucu.Para.OkuIsteğeBagli(r.MinQuantity);
        var alis = Sunucu.Para.OkuIsteğeBagli(r.PurchasePrice);
        // An open end shows as an ellipsis, so a row with only an end value gives "… → end". With
        // neither end set the text stays empty.
        var gecerlilik = r.ValidFrom.Length > 0 || r.ValidTo.Length > 0
            ? (r.ValidFrom.Length > 0 ? r.ValidFrom : "…") + " → " + (r.ValidTo.Length > 0 ? r.ValidTo : "…")
            : "";
        // A minimum quantity of zero or less and a purchase price of exactly zero become null, so
        // the view leaves them blank. The sale price is always kept.
        return new FiyatKatmani(r.ScopeName, r.ListName, min > 0 ? min : null, alis == 0 ? null : alis,
            Sunucu.Para.Oku(r.SalePrice), ParaAdi(r.CurCode), r.Formula, gecerlilik);
    }

    /// <summary>Para kodu esleme: 0/1 TL, 2 USD, 3 EUR; bilinmeyen degeri sayi olarak birakir.</summary>
    public static string ParaAdi(int kod) => kod switch
    {
        0 or 1 => "TL",
        2 => "USD",
        3 => "EUR",
        _ => kod.ToString(CultureInfo.InvariantCulture),
    };
}
