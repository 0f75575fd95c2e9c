/*
 * Builds the placeholder palette offered to the row editor from three fixed groups: store and
 * receipt fields, hold fields and product fields. Palet selects the groups by document type and by
 * whether the items band is selected, and puts the most specific fields first. FisSecim is the
 * band-and-index pair the designer uses to record the selected row.
 */
namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// Önizlemeden seçilen sıranın yeri.
/// </summary>
public readonly record struct FisSecim(FisBantTuru Bant, int Satir);

/// <summary>
/// Belge türüne göre yer tutucu paletleri.
/// </summary>
public static class FisYerTutuculari
{
    /// <summary>
    /// Holds the 25 receipt-level tokens, which appear in every palette.
    /// </summary>
    public static readonly IReadOnlyList<FisYerTutucusu> FisSeviyesi =
    [
        new("MAGAZA_ADI", "Mağaza adı"),
        new("VERGI_NO", "Vergi no"),
        new("VERGI_DAIRESI", "Vergi dairesi"),
        new("MAGAZA_TELEFON", "Telefon"),
        new("MAGAZA_GSM", "GSM"),
        new("MAGAZA_EMAIL", "E-posta"),
        new("MAGAZA_ADRES", "Adres"),
        new("MAGAZA_IL_ILCE", "İl / İlçe"),
        new("KASIYER_ADI", "Kasiyer"),
        new("TARIH", "Tarih"),
        new("SAAT", "Saat"),
        new("FIS_NO", "Fiş no"),
        new("Z_NO", "Z no"),
        new("ARA_TOPLAM", "Ara toplam"),
        new("KDV_TOPLAM", "KDV toplam"),
        new("TOPLAM", "Genel toplam"),
        new("NAKIT", "Nakit"),
        new("KART", "Kart"),
        new("ADET_SAYISI", "Kalem/adet"),
        new("PARA_BIRIMI", "Para birimi"),
        new("MUSTERI_ADI", "Müşteri adı"),
        new("MUSTERI_KODU", "Müşteri kodu"),
        new("MUSTERI_TELEFON", "Müşteri telefon"),
        new("MUSTERI_EMAIL", "Müşteri e-posta"),
        new("MUSTERI_ADRES", "Müşteri adres"),
    ];

    /// <summary>
    /// These two hold fields are added only when the document type is Aski.
    /// </summary>
    public static readonly IReadOnlyList<FisYerTutucusu> AskiSeviyesi =
    [
        new("ASKI_NO", "Askı no"),
        new("ASKI_ACIKLAMA", "Askı açıklaması"),
    ];

    /// <summary>
    /// These 8 product fields are added only when the items band is selected.
    /// </summary>
    public static readonly IReadOnlyList<FisYerTutucusu> UrunSeviyesi =
    [
        new("URUN_ADI", "Ürün adı"),
        new("URUN_KODU", "Ürün kodu"),
        new("BARKOD", "Barkod"),
        new("ADET", "Adet"),
        new("BIRIM", "Birim"),
        new("BIRIM_FIYAT", "Birim fiyat"),
        new("SATIR_TOPLAM", "Satır toplam"),
        new("KDV_ORANI", "KDV oranı"),
    ];

    /// <summary>
    /// Askı belgesinde askı alanları fiş alanlarının önüne gelir; kalem bandı
    /// seçiliyse ürün alanları listenin başına eklenir.
    /// </summary>
    public static IReadOnlyList<FisYerTutucusu> Palet(bool kalemBandi, FisTuru tur)
    {
        // For an Aski document, the hold fields come before the receipt fields. For any other
        // type, a new list copies the receipt fields alone.
        List<FisYerTutucusu> liste = tur == FisTuru.Aski
            ? [.. AskiSeviyesi, .. FisSeviyesi]
            : FisSeviyesi.ToList();
        // For example, Aski with the items band selected gives 8 + 2 + 25 = 35 entries, while
        // Satis outside the items band gives 25.
        return kalemBandi ? [.. UrunSeviyesi, .. liste] : liste;
    }
}
