/*
 * Holds a product button layout as flat, grid-editable properties: four parts, each with
 * visibility, position, spacing and order, plus one picture size. Kur copies an existing
 * TusYerlesimi into these properties, the property grid edits them, and Yerlesim turns them back
 * into a TusYerlesimi by writing JSON text and passing it to TusYerlesimi.Coz, so the layout's own
 * parser handles every edit. The position properties are strings holding the codes that
 * TusYerlesimiJson.Kod produces, which is why both directions go through those codes.
 */
using System.Globalization;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama.Ayarlar;

namespace NorsaVio.Ayarlar;

/// <summary>
/// Özellik ızgarasında düzenlenen, dört parçalı bir ürün tuşu düzeni (Resim / Ad /
/// Detay / Fiyat). <see cref="Yerlesim"/> sonucu <c>TusYerlesimi.Coz</c> ile üretir.
/// </summary>
public sealed class TusDuzeniNesnesi
{
    /// <summary>
    /// All properties of one part share a Category, which groups them in the grid, and Order sets
    /// their sequence inside that group; the same display keys repeat across the four groups.
    /// </summary>
    [GridProperty(DisplayNameKey = "TusDuzeni.Goster", Category = "TusDuzeni.Resim", Order = 1)]
    public bool ResimGoster { get; set; } = true;

    /// <summary>
    /// ValueProviderKey "KonumResim" selects the picture's choice list, which has two positions the
    /// other parts do not offer; the other three parts use "Konum".
    /// </summary>
    [GridProperty(DisplayNameKey = "TusDuzeni.Yer", Category = "TusDuzeni.Resim", Order = 2,
        ValueProviderKey = "KonumResim")]
    public string ResimKonum { get; set; } = "ust";

    [GridProperty(DisplayNameKey = "TusDuzeni.Bosluk", Category = "TusDuzeni.Resim", Order = 3)]
    public double ResimBosluk { get; set; }

    [GridProperty(DisplayNameKey = "TusDuzeni.Sira", Category = "TusDuzeni.Resim", Order = 4)]
    public double ResimSira { get; set; } = 1;

    [GridProperty(DisplayNameKey = "TusDuzeni.ResimBoyu", Category = "TusDuzeni.Resim", Order = 5,
        DescriptionKey = "TusDuzeni.ResimBoyu.Aciklama")]
    public double ResimBoyu { get; set; } = 55;

    [GridProperty(DisplayNameKey = "TusDuzeni.Goster", Category = "TusDuzeni.Ad", Order = 1)]
    public bool AdGoster { get; set; } = true;

    [GridProperty(DisplayNameKey = "TusDuzeni.Yer", Category = "TusDuzeni.Ad", Order = 2,
        ValueProviderKey = "Konum")]
    public string AdKonum { get; set; } = "alt";

    [GridProperty(DisplayNameKey = "TusDuzeni.Bosluk", Category = "TusDuzeni.Ad", Order = 3)]
    public double AdBosluk { get; set; }

    [GridProperty(DisplayNameKey = "TusDuzeni.Sira", Category = "TusDuzeni.Ad", Order = 4)]
    public double AdSira { get; set; } = 1;

    [GridProperty(DisplayNameKey = "TusDuzeni.Goster", Category = "TusDuzeni.Detay", Order = 1)]
    public bool DetayGoster { get; set; } = true;

    [GridProperty(DisplayNameKey = "TusDuzeni.Yer", Category = "TusDuzeni.Detay", Order = 2,
        ValueProviderKey = "Konum")]
    public string DetayKonum { get; set; } = "alt";

    [GridProperty(DisplayNameKey = "TusDuzeni.Bosluk", Category = "TusDuzeni.Detay", Order = 3)]
    public double DetayBosluk { get; set; }

    [GridProperty(DisplayNameKey = "TusDuzeni.Sira", Category = "TusDuzeni.Detay", Order = 4)]
    public double DetaySira { get; set; } = 2;

    [GridProperty(DisplayNameKey = "TusDuzeni.Goster", Category = "TusDuzeni.Fiyat", Order = 1)]
    public bool FiyatGoster { get; set; } = true;

    [GridProperty(DisplayNameKey = "TusDuzeni.Yer", Category = "TusDuzeni.Fiyat", Order = 2,
        ValueProviderKey = "Konum")]
    public string FiyatKonum { get; set; } = "alt";

    [GridProperty(DisplayNameKey = "TusDuzeni.Bosluk", Category = "TusDuzeni.Fiyat", Order = 3)]
    public double FiyatBosluk { get; set; }

    [GridProperty(DisplayNameKey = "TusDuzeni.Sira", Category = "TusDuzeni.Fiyat", Order = 4)]
    public double FiyatSira { get; set; } = 3;

    /// <summary>Mevcut düzenden nesne kurar; her parçanın seçenekleri tek tek eşlenir.</summary>
    public static TusDuzeniNesnesi Kur(TusYerlesimi y)
    {
        // A null layout throws ArgumentNullException before any part is read.
        ArgumentNullException.ThrowIfNull(y);
        return new TusDuzeniNesnesi
        {
            ResimGoster = y.Resim.Goster,
            ResimKonum = TusYerlesimiJson.Kod(y.Resim.Konum), ResimBosluk = y.Resim.Bosluk, ResimSira = y.Resim.Sira,
            AdGoster = y.Ad.Goster,
            AdKonum = TusYerlesimiJson.Kod(y.Ad.Konum), AdBosluk = y.Ad.Bosluk, AdSira = y.Ad.Sira,
            DetayGoster = y.Detay.Goster,
            DetayKonum = TusYerlesimiJson.Kod(y.Detay.Konum), DetayBosluk = y.Detay.Bosluk, DetaySira = y.Detay.Sira,
            FiyatGoster = y.Fiyat.Goster,
            FiyatKonum = TusYerlesimiJson.Kod(y.Fiyat.Konum), FiyatBosluk = y.Fiyat.Bosluk, FiyatSira = y.Fiyat.Sira,
            ResimBoyu = y.ResimBoyu
        };
    }

    /// <summary>Nesneden <see cref="TusYerlesimi"/> üretir; metin, düzenin kendi
    /// ayrıştırıcısından (<c>TusYerlesimi.Coz</c>) geçer.</summary>
    public TusYerlesimi Yerlesim()
    {
        // JSON needs lowercase literals, while bool.ToString would give "True" or "False".
        string B(bool v) => v ? "true" : "false";
        // Numbers are rounded to whole values and written with the invariant culture, so the text
        // does not depend on the user's locale; Math.Round rounds halves to even, so 2.5 becomes 2
        // and 3.5 becomes 4, and a grid value of 55.6 for ResimBoyu is written as 56.
        string S(double v) => ((int)Math.Round(v)).ToString(CultureInfo.InvariantCulture);
        // Checking the values is left to Coz; this method only assembles the text part by part,
        // with resimBoyu as a top-level field beside the four part objects.
        return TusYerlesimi.Coz(
            "{\"resim\":{\"goster\":" + B(ResimGoster) + ",\"konum\":\"" + ResimKonum + "\",\"bosluk\":" + S(ResimBosluk) + ",\"sira\":" + S(ResimSira) + "},\n" +
            " \"ad\":{\"goster\":" + B(AdGoster) + ",\"konum\":\"" + AdKonum + "\",\"bosluk\":" + S(AdBosluk) + ",\"sira\":" + S(AdSira) + "},\n" +
            " \"detay\":{\"goster\":" + B(DetayGoster) + ",\"konum\":\"" + DetayKonum + "\",\"bosluk\":" + S(DetayBosluk) + ",\"sira\":" + S(DetaySira) + "},\n" +
            " \"fiyat\":{\"goster\":" + B(FiyatGoster) + ",\"konum\":\"" + FiyatKonum + "\",\"bosluk\":" + S(FiyatBosluk) + ",\"sira\":" + S(FiyatSira) + "},\n" +
            " \"resimBoyu\":" + S(ResimBoyu) + "}");
    }
}
