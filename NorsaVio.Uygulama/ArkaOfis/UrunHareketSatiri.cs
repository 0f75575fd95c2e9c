/*
 * Maps one ProductMovementLine message into an immutable UrunHareketSatiri record through the
 * single factory Coz. Coz parses the issue date itself and passes the numeric fields through the
 * Para helpers: non-nullable for quantities, prices and totals, and nullable for purchase price,
 * purchase amount and unit cost.
 */
namespace NorsaVio.Uygulama.ArkaOfis;

using System.Globalization;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

/// <summary>
/// Ürünün hareket geçmişine tek satıra inmiş görünüm. <c>TransType</c> bir
/// <c>int</c> olarak alanlaşır (<see cref="EvrakTuru"/>).
/// </summary>
public sealed record UrunHareketSatiri(
    string Uid,
    DateTime? Tarih,
    int EvrakTuru,
    string IslemTuru,
    string BelgeNo,
    string Unvan,
    long UrunId,
    string Barkod,
    string Kod,
    string Kategori,
    string Ad,
    string Varyant,
    string Birim,
    string UreticiKod,
    string Marka,
    string OzelKod1,
    string OzelKod2,
    string OzelKod3,
    string StokYeri,
    decimal Giris,
    decimal Cikis,
    decimal KdvOrani,
    decimal NetFiyat,
    decimal Fiyat,
    decimal GirisTutar,
    decimal CikisTutar,
    decimal NetTutar,
    decimal KdvTutar,
    decimal IskontoTutar,
    decimal Masraf,
    string Doviz,
    decimal Kur,
    string Aciklama,
    string IslemYapan,
    DateTime? IslemAni,
    string Personel,
    decimal? AlisFiyat,
    decimal? AlisTutar,
    decimal? BirimMaliyet)
{
    /// <summary>
    /// Tipli <c>ProductMovementLine</c> satırını alana açar. <c>AlisFiyat</c>/<c>AlisTutar</c>/
    /// <c>BirimMaliyet</c> <c>decimal?</c> olarak gelir → boş değer <c>null</c> kalır.
    /// Tarih ISO <c>"yyyy-MM-dd"</c> biçiminde beklenir; çözülemezse <c>null</c> olur.
    /// </summary>
    public static UrunHareketSatiri Coz(ProductMovementLine l)
    {
        // A null line throws ArgumentNullException here instead of producing a row of empty
        // fields.
        ArgumentNullException.ThrowIfNull(l);
        // Only a four-digit year, two-digit month and two-digit day joined by hyphens will parse.
        // A value with a time part, slashes or surrounding spaces fails under DateTimeStyles.None
        // and leaves Tarih null instead of throwing, and a parsed value has Kind Unspecified.
        DateTime? tarih = DateTime.TryParseExact(
            l.IssueDate, "yyyy-MM-dd", CultureInfo.InvariantCulture,
            DateTimeStyles.None, out var t) ? t : null;

        // The arguments are positional and many neighbours share a type, so their order must match
        // the record's parameter list exactly. Swapping two decimals such as Giris and Cikis would
        // still compile but put each value in the wrong field.
        return new UrunHareketSatiri(
            l.Uid, tarih, l.TransType, l.TransName,
            l.DocNum, l.PartnerName,
            l.ProductId, l.Barcode, l.Code, l.Category, l.Name, l.Variant,
            l.Unit, l.MfrCode, l.BrandName, l.SpecialCode1, l.SpecialCode2, l.SpecialCode3, l.StockStoreName,
            Para.Oku(l.QuantityIn), Para.Oku(l.QuantityOut), Para.Oku(l.VatRate), Para.Oku(l.NetPrice), Para.Oku(l.Price),
            Para.Oku(l.AmountIn), Para.Oku(l.AmountOut), Para.Oku(l.NetAmount), Para.Oku(l.VatAmount), Para.Oku(l.DiscountAmount), Para.Oku(l.Expense),
            l.CurCode, Para.Oku(l.ExchRate),
            l.LineNote, l.CreatedByName, VardiyaSatiri.Tarih(l.CreatedAt), l.PersonnelName,
            Para.OkuIsteğeBagli(l.PurchasePrice), Para.OkuIsteğeBagli(l.PurchaseAmount), Para.OkuIsteğeBagli(l.UnitCost));
    }
}
