/*
 * Supplies the property grid for the label designer. Kur picks which property object to show,
 * based on the selected element or, if none is selected, the design's type, printer and page type.
 * Secenekler answers the grid's choice-list requests by provider key. EtiketOzellikHostu connects
 * the grid to the designer: it routes the start of each edit to DuzenlemeBaslat and each choice
 * request to Secenekler. RenkOku and RenkYaz convert between colour text and ReportColor.
 */
using BilesenSeti.Controls.Properties;
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Controls.Localization;
using ET = NorsaVio.Uygulama.Etiket;

namespace NorsaVio.ArkaOfis;

/// <summary>Etiket tasarımcısının PropertyGrid seçenek listeleri (<c>EtiketSabitleri</c> sınıfından da beslenir).</summary>
public static class EtiketOzellikNesneleri
{
    /// <summary>
    /// These are provider keys. The property classes name them in ValueProviderKey, so each key
    /// must match one case in Secenekler.
    /// </summary>
    public const string Tipler = "EtiketTipi";
    public const string Yazicilar = "EtiketYazici";
    public const string Sayfalar = "EtiketSayfa";
    public const string Hizalar = "EtiketHiza";
    public const string Alanlar = "EtiketAlan";
    public const string BarkodTurleri = "EtiketBarkodTuru";
    public const string BarkodKaynaklari = "EtiketBarkodKaynak";
    public const string KarekodKaynaklari = "EtiketKarekodKaynak";
    public const string SimgeKonumlari = "EtiketSimgeKonumu";

    /// <summary>
    /// A null or unknown key yields an empty list rather than an error.
    /// </summary>
    public static IReadOnlyList<ValueChoice> Secenekler(string? anahtar) => anahtar switch
    {
        Tipler => [.. ET.EtiketSabitleri.Tipler.Select(t => new ValueChoice(t.Anahtar, t.Ad))],
        Yazicilar => new ValueChoice[]
        {
            new("lazer", "Lazer / Mürekkepli — sayfaya dizilir"),
            new("barkod", "Barkod Yazıcı — tek tek basılır"),
        },
        Sayfalar =>
        [
            new("A4", "A4 (210×297 mm)"), new("A5", "A5 (148×210 mm)"), new("ozel", "Özel Ölçü…")
        ],
        Hizalar => [new("sol", "Sol"), new("orta", "Orta"), new("sag", "Sağ")],
        Alanlar => [.. ET.EtiketSabitleri.Alanlar.Select(a => new ValueChoice(a.Anahtar, a.Ad))],
        BarkodTurleri => [.. ET.EtiketSabitleri.BarkodFormatlari.Select(f => new ValueChoice(f.Anahtar, f.Ad))],
        BarkodKaynaklari => [new("barkod", "Ürün barkodu"), new("urunKodu", "Ürün kodu")],
        KarekodKaynaklari => [new("barkod", "Ürün barkodu"), new("urunKodu", "Ürün kodu"), new("sabit", "Sabit metin / URL")],
        SimgeKonumlari => [new("once", "Fiyattan önce"), new("sonra", "Fiyattan sonra")],
        _ => Array.Empty<ValueChoice>(),
    };

    /// <summary>Tasarımın tipine ve seçilen nesneye göre ilgili <see cref="GridPropertyAttribute"/>'leri olan örneği kurar.</summary>
    public static object Kur(ET.EtiketTasarimcisi m)
    {
        ArgumentNullException.ThrowIfNull(m);
        var t = m.Tasarim;
        // A selected element takes precedence over the design-level settings.
        if (m.Secili is { } s)
        {
            return s switch
            {
                ET.AlanElemani a => new AlanNesnesi(m, a),
                ET.MetinElemani metin => new MetinNesnesi(m, metin),
                ET.FiyatElemani fiyat => new FiyatNesnesi(m, fiyat),
                ET.BarkodElemani bk => new BarkodNesnesi(m, bk),
                ET.KarekodElemani kr when kr.Kaynak == "sabit" => new KarekodSabitNesnesi(m, kr),
                ET.KarekodElemani kr => new KarekodNesnesi(m, kr),
                ET.KutuElemani kutu => new KutuNesnesi(m, kutu),
                ET.CizgiElemani cizgi => new CizgiNesnesi(m, cizgi),
                _ => null!,
            };
        }
        var ozelOlcu = t.SayfaTipi == "ozel";
        // Type "liste" wins over the printer. A list design with page type "ozel" gives
        // ListeOzelNesnesi. Otherwise printer "barkod" gives BarkodYaziciNesnesi whatever the page
        // type, and all remaining designs get laser objects, the custom-size one when the page
        // type is "ozel".
        return t.Tip == "liste" ? ozelOlcu ? new ListeOzelNesnesi(m) : new ListeNesnesi(m)
            : t.Yazici == "barkod" ? new BarkodYaziciNesnesi(m)
            : ozelOlcu ? new LazerOzelNesnesi(m) : new LazerNesnesi(m);
    }

    /// <summary>
    /// Blank or unparseable text gives null.
    /// </summary>
    internal static ReportColor? RenkOku(string? s) => !string.IsNullOrWhiteSpace(s) && ReportColor.TryParse(s, out var r) ? r : null;
    internal static string RenkYaz(ReportColor? r)
    {
        // No colour becomes an empty string, which RenkOku reads back as null.
        if (r is not { } c)
            return "";
        // Alpha is written only when the colour is not opaque: opaque red gives #ff0000, and the
        // same red at alpha 128 gives #ff000080.
        return c.A == 255
            ? FormattableString.Invariant($"#{c.R:x2}{c.G:x2}{c.B:x2}")
            : FormattableString.Invariant($"#{c.R:x2}{c.G:x2}{c.B:x2}{c.A:x2}");
    }
}
    
/// <summary>
/// Etiket tasarımcısı için PropertyGrid host'u: düzenlemeleri tasarımcıya bağlar,
/// seçenekleri <see cref="EtiketOzellikNesneleri"/>'nden alır.
/// </summary>
public sealed class EtiketOzellikHostu : DefaultPropertyGridHost
{
    private readonly ET.EtiketTasarimcisi _tasarimci;

    public EtiketOzellikHostu(ET.EtiketTasarimcisi m)
    {
        _tasarimci = m ?? throw new ArgumentNullException(nameof(m));
        // Grid values are in millimetres, matching the design's Mm fields.
        Unit = ReportUnit.Millimeter;
    }

    /// <summary>
    /// The description is not passed on. Only the coalesce key reaches DuzenlemeBaslat, and its
    /// result is returned as the edit scope.
    /// </summary>
    public override IDisposable BeginEdit(string description, string? coalesceKey = null) => _tasarimci.DuzenlemeBaslat(coalesceKey);
    public override IReadOnlyList<ValueChoice> GetChoices(string? providerKey, PropertyItem item) => EtiketOzellikNesneleri.Secenekler(providerKey);
}
