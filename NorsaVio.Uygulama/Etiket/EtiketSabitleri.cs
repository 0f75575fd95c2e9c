/*
 * Holds the string codes stored in template JSON for label types, printers, page types and
 * alignment, plus the picker lists and suggested sizes built from them. Lookups compare codes
 * exactly and, for an unknown code, fall back to a neutral answer instead of throwing.
 */
namespace NorsaVio.Uygulama.Etiket;

/// <summary>Etiket şemasında geçen sabit değerler ve seçim listeleri.</summary>
public static class EtiketSabitleri
{
    public const string TipTekli = "tekli";
    public const string Tip2li = "2li";
    public const string Tip3lu = "3lu";
    public const string Tip4lu = "4lu";
    public const string Tip5li = "5li";
    public const string TipListe = "liste";

    public const string YaziciLazer = "lazer";
    public const string YaziciBarkod = "barkod";

    public const string SayfaA4 = "A4";
    public const string SayfaA5 = "A5";
    public const string SayfaOzel = "ozel";

    public const string HizaSol = "sol";
    public const string HizaOrta = "orta";
    public const string HizaSag = "sag";

    /// <summary>
    /// A4 portrait size in mm, used as the default page width and height.
    /// </summary>
    public const double SayfaGenislik = 210d;
    public const double SayfaYukseklik = 297d;

    /// <summary>Sayfa tipinin ölçüsü (mm); A5 dışındaki her şey A4 sayılır.</summary>
    public static (double Genislik, double Yukseklik) SayfaBoyutu(string sayfaTipi)
    {
        // Every code except A5, including ozel, yields 210×297, so a custom size has to come
        // from the template's own page fields.
        return sayfaTipi == SayfaA5 ? (148, 210) : (SayfaGenislik, SayfaYukseklik);
    }

    /// <summary>
    /// Unknown codes count as one column, while liste reports 0.
    /// </summary>
    public static int TipKolonu(string tip)
    {
        foreach (var t in Tipler)
        {
            if (t.Anahtar == tip) return t.Kolon;
        }
        return 1;
    }

    /// <summary>
    /// Unknown codes are shown as the raw code.
    /// </summary>
    public static string TipAdi(string tip)
    {
        foreach (var t in Tipler)
        {
            if (t.Anahtar == tip) return t.Ad;
        }
        return tip;
    }

    /// <summary>
    /// Entry order is the picker order; Kolon is what TipKolonu returns.
    /// </summary>
    public static readonly IReadOnlyList<(string Anahtar, string Ad, int Kolon)> Tipler =
    [
        (TipTekli, "Tekli Etiket", 1),
        (Tip2li, "2'li Etiket", 2),
        (Tip3lu, "3'lü Etiket", 3),
        (Tip4lu, "4'lü Etiket", 4),
        (Tip5li, "5'li Etiket", 5),
        (TipListe, "Liste (Tablo)", 0),
    ];

    public static readonly IReadOnlyList<(string Anahtar, string Ad)> BarkodFormatlari =
    [
        ("EAN13", "EAN-13"),
        ("EAN8", "EAN-8"),
        ("CODE128", "Code 128"),
        ("CODE39", "Code 39"),
        ("ITF14", "ITF-14"),
        ("UPC", "UPC-A"),
    ];

    public static readonly IReadOnlyList<(string Anahtar, string Ad)> Alanlar =
    [
        ("urunAdi", "Ürün Adı"),
        ("urunKodu", "Ürün Kodu"),
        ("barkod", "Barkod No"),
        ("birim", "Birim"),
        ("kdvOran", "KDV Oranı"),
        ("fiyat", "Fiyat"),
        ("tarih", "Tarih"),
        ("firma", "Firma Adı"),
    ];

    /// <summary>Tip başına önerilen ölçüler (mm): genişlik, yükseklik, yatay/dikey boşluk, üst/sol kenar.</summary>
    public static readonly IReadOnlyDictionary<string, (double Gen, double Yuk, double Ybo, double Dbo, double Ust, double Sol)> TipOlculeri =
        new Dictionary<string, (double Gen, double Yuk, double Ybo, double Dbo, double Ust, double Sol)>(StringComparer.Ordinal)
        {
            // liste has no entry, which is why TipDegistir handles it before the lookup; keys
            // compare ordinally, so case must match exactly.
            [TipTekli] = (100, 60, 0, 5, 15, 55),
            [Tip2li] = (105, 48, 0, 0, 4.5, 0),
            [Tip3lu] = (70, 36, 0, 0, 4.5, 0),
            [Tip4lu] = (52.5, 29.7, 0, 0, 0, 0),
            [Tip5li] = (40, 24, 0.5, 2, 10, 4),
        };
}
