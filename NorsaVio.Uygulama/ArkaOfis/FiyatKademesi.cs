/*
 * Wraps one server PriceListTier as a record, copying money fields through Para.OkuIsteğeBagli.
 * The row is then classed as a quantity tier or as the base row.
 */
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Uygulama.ArkaOfis;

public sealed record FiyatKademesi(string SatirUid, string MinMiktar, decimal? SabitFiyat,
    string Formul, string Baslangic, string Bitis, decimal? KarsilastirmaFiyati)
{
    public static FiyatKademesi Coz(ZalvoTro.Sozlesme.V1.PriceListTier k)
    {
        ArgumentNullException.ThrowIfNull(k);
        return new(k.RowUid, k.MinQuantity, Para.OkuIsteğeBagli(k.SalePrice), k.SaleFormula,
            k.ValidFrom, k.ValidTo, Para.OkuIsteğeBagli(k.CompareAtPrice));
    }

    /// <summary>
    /// Adet eşiği sayı olarak okunabiliyor ve 0'dan büyükse satır bir kademedir.
    /// </summary>
    public bool KademeVar
    {
        get
        {
            // The invariant culture makes "2.5" read as 2.5 on any device. An empty, unreadable,
            // zero or negative threshold means the row is not a tier.
            return decimal.TryParse(MinMiktar, System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture, out var d) && d > 0m;
        }
    }

    /// <summary>
    /// Kademe değilse ve geçerlilik tarihleri boşsa satır ana (kademesiz) satırdır.
    /// </summary>
    public bool AnaSatir => !KademeVar && Baslangic.Length == 0 && Bitis.Length == 0;
}
