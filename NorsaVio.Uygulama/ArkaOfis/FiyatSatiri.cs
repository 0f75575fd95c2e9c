/*
 * Maps one server PriceListRow to an immutable display row and derives its status, label and shown
 * price. Coz copies the fields one to one and passes every money field through Para.OkuIsteğeBagli
 * to get a nullable decimal. Durum, DurumEtiketi and DurumGorunumu build on each other, so a
 * formula row with 3 tiers and a formula error reads "ƒ Formül · 3 kademe · ⚠ hesaplanamadı".
 * Gosterilen returns EfektifFiyat for any view other than Dahil or Haric.
 */
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// FormulHatasi defaults to an empty string, so a row built without it counts as computed.
/// </summary>
public sealed record FiyatSatiri(
    long UrunId, string Kod, string Ad, decimal? KartFiyati, decimal? KartAlisi,
    bool SatirVar, string SatirUid, int FiyatTuru, decimal? SabitFiyat, string Formul,
    decimal? KarsilastirmaFiyati, decimal? EfektifFiyat, string EfektifKatman,
    int KademeSayisi, string KdvOrani, bool KdvDahil,
    decimal? FiyatKdvDahil, decimal? FiyatKdvHaric, string FormulHatasi = "")
{
    public static FiyatSatiri Coz(ZalvoTro.Sozlesme.V1.PriceListRow r)
    {
        ArgumentNullException.ThrowIfNull(r);
        // Arguments are positional and must follow the parameter order above. TierCount drives the
        // tier suffix and FormulaError drives the warning.
        return new(
            r.ProductId, r.Code, r.Name,
            Para.OkuIsteğeBagli(r.BasePrice), Para.OkuIsteğeBagli(r.BasePurchasePrice),
            r.HasRow, r.RowUid, r.PriceOpt,
            Para.OkuIsteğeBagli(r.SalePrice), r.Formula, Para.OkuIsteğeBagli(r.CompareAtPrice),
            Para.OkuIsteğeBagli(r.EffectivePrice), r.EffectiveLayer, r.TierCount,
            r.VatRate, r.VatIncluded,
            Para.OkuIsteğeBagli(r.PriceVatInc), Para.OkuIsteğeBagli(r.PriceVatExc),
            r.FormulaError);
    }

    /// <summary>
    /// With no row the price is inherited. An existing row with FiyatTuru 1 is a formula row, and
    /// any other FiyatTuru counts as a fixed price.
    /// </summary>
    public FiyatSatirDurumu Durum => SatirVar
        ? (FiyatTuru == 1 ? FiyatSatirDurumu.Formul : FiyatSatirDurumu.Ozel)
        : FiyatSatirDurumu.Miras;

    /// <summary>Sunucu satırın fiyatını hesaplayamadı (formül hatası döndü).</summary>
    public bool Hesaplanamadi => FormulHatasi.Length > 0;

    /// <summary>Satırın durumunu gösteren etiket.</summary>
    public string DurumEtiketi => Durum switch
    {
        FiyatSatirDurumu.Formul => "ƒ Formül",
        FiyatSatirDurumu.Ozel => "● Özel",
        _ => "Miras",
    };

    /// <summary>Durum etiketiyle varsa kademe sayısının birleşik hali.</summary>
    public string DurumGorunumu =>
        (KademeSayisi > 0 ? DurumEtiketi + " · " + KademeSayisi.ToString(System.Globalization.CultureInfo.InvariantCulture) + " kademe"
                          : DurumEtiketi)
        + (Hesaplanamadi ? " · ⚠ hesaplanamadı" : "");

    /// <summary>Seçilen KDV görünümüne göre gösterilecek fiyat.</summary>
    public decimal? Gosterilen(KdvGorunumu g) => g switch
    {
        KdvGorunumu.Dahil => FiyatKdvDahil,
        KdvGorunumu.Haric => FiyatKdvHaric,
        _ => EfektifFiyat,
    };
}
