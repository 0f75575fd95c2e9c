/*
 * Builds the objects the property grid edits for the document designer. Kur turns the designer's
 * current selection into one wrapper, and the grid lists that wrapper's GridProperty members.
 * EvrakOzellikHostu feeds the grid its choice lists through Secenekler and opens edits through the
 * designer's DuzenlemeBaslat. Every setter passes its change to EvrakVekili.Yaz, which forwards it
 * to the designer's Uygula, so no setter writes to the design directly. Getters read straight from
 * the design or the wrapped element on every call.
 */
using System.ComponentModel;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama.Evrak;

namespace NorsaVio.ArkaOfis;

// Özellik ızgarasındaki seçim listelerinin sağlayıcı anahtarları ve değerleri.
public static class EvrakOzellikNesneleri
{
    /// <summary>
    /// These keys serve twice: as ValueProviderKey in the attributes below, and as the cases
    /// matched in Secenekler. A key missing from that switch yields an empty list.
    /// </summary>
    public const string Sayfalar = "EvrakSayfa";
    public const string Hizalar = "EvrakHiza";
    public const string BelgeAlanlari = "EvrakBelgeAlani";
    public const string KalemAlanlari = "EvrakKalemAlani";

    /// <summary>
    /// tip is used only for BelgeAlanlari, where the fields offered depend on the document type;
    /// every other key ignores it.
    /// </summary>
    public static IReadOnlyList<ValueChoice> Secenekler(string anahtar, string tip) => anahtar switch
    {
        Sayfalar =>
        [
            new("A4", "A4 (210×297 mm)"),
            new("A5", "A5 (148×210 mm)")
        ],
        Hizalar =>
        [
            new("sol", "Sol"),
            new("orta", "Orta"),
            new("sag", "Sağ")
        ],
        // Belge alanı değerleri belge tipinden gelir.
        BelgeAlanlari => [.. EvrakSabitleri.Alanlar(tip)
            .Select(a => new ValueChoice(a.Anahtar, a.Etiket))],
        KalemAlanlari => [.. EvrakSabitleri.KalemAlanlari
            .Select(a => new ValueChoice(a.Anahtar, a.Etiket))],
        _ => []
    };

    /// <summary>Seçimi özellik nesnesine çevirir: eleman, tablo kolonu, tablo, bant;
    /// seçim yoksa belgenin kendisi. Tanınmayan eleman tipinde null döner.</summary>
    public static object Kur(EvrakTasarimcisi m)
    {
        ArgumentNullException.ThrowIfNull(m);
        // Arm order matters. Known element types come first. not null then catches any other
        // selected element and returns null, so such an element never falls through to the band
        // arms. With nothing selected, a column needs SeciliBant "tablo" and a non-null
        // SeciliKolon. If SeciliBant is "tablo" but SeciliKolon is null, the table wrapper is
        // built. Otherwise a band wrapper is built if Bant finds one, and if not, the whole
        // document is used.
        return m.Secili switch
        {
            EvrakAlanElemani a => new EvrakAlanNesnesi(m, a),
            EvrakMetinElemani a => new EvrakMetinNesnesi(m, a),
            EvrakKutuElemani a => new EvrakKutuNesnesi(m, a),
            EvrakCizgiElemani a => new EvrakCizgiNesnesi(m, a),
            not null => null,
            null when m.SeciliBant == "tablo" && m.SeciliKolon is not null =>
                new EvrakKolonNesnesi(m, m.SeciliKolon),
            null when m.SeciliBant == "tablo" => new EvrakTabloNesnesi(m),
            null when m.Tasarim.Bant(m.SeciliBant) is { } b => new EvrakBantNesnesi(m, b),
            _ => new EvrakBelgeNesnesi(m)
        };
    }
}

/// <summary>
/// Özellik ızgarasını <c>EvrakTasarimcisi</c>'ne bağlayan sunucu.
/// </summary>
public sealed class EvrakOzellikHostu
    : BilesenSeti.Controls.Properties.DefaultPropertyGridHost
{
    private readonly EvrakTasarimcisi _tasarimci;

    public EvrakOzellikHostu(EvrakTasarimcisi m)
    {
        _tasarimci = m ?? throw new ArgumentNullException(nameof(m));
        // The grid shows and edits lengths in millimetres, matching the Mm-suffixed fields the
        // wrappers read and write.
        Unit = ReportUnit.Millimeter; // tek birim mm — belge ekranıyla uyumlu.
    }

    /// <summary>
    /// Only the coalesce key reaches the designer; the description text is not passed on.
    /// </summary>
    public override IDisposable BeginEdit(string description, string? coalesceKey = null)
        => _tasarimci.DuzenlemeBaslat(coalesceKey);

    // Seçenekler şeridi — GetChoices, provider-key ile değer listesi döndürür.
    public override IReadOnlyList<ValueChoice> GetChoices(string providerKey, PropertyItem item)
        => EvrakOzellikNesneleri.Secenekler(providerKey, _tasarimci.Tip);
}

/// <summary>
/// Özellik nesnelerinin tabanı; her değişiklik tasarımcının <c>Uygula</c>'sından geçer.
/// </summary>
public abstract class EvrakVekili(EvrakTasarimcisi m)
{
    /// <summary>
    /// The designer is fixed at construction and shared by every setter.
    /// </summary>
    protected EvrakTasarimcisi M { get; } = m;
    /// <summary>
    /// Re-read from M.Tasarim on each access rather than cached.
    /// </summary>
    protected EvrakTasarimi T => M.Tasarim;

    /// <summary>
    /// Every grid setter below routes here and calls Uygula with false as its second argument.
    /// </summary>
    protected void Yaz(Action<EvrakTasarimi> d) => M.Uygula(d, false);
}

/// <summary>Sayfa — boyut ve kenar boşlukları.</summary>
public sealed class EvrakBelgeNesnesi : EvrakVekili
{
    public EvrakBelgeNesnesi(EvrakTasarimcisi m) : base(m) { }

    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.SayfaBoyutu",
        Category = "EvrakSayfa", Order = 1,
        EditorKey = "Choice",
        ValueProviderKey = EvrakOzellikNesneleri.Sayfalar)]
    public string? SayfaBoyutu
    {
        get => T.SayfaTipi;
        // Any value other than exactly "A5" is stored as "A4", including null and unknown text.
        // For example, "A3" saves as "A4".
        set => Yaz(t => t.SayfaTipi = value == "A5" ? "A5" : "A4");
    }

    /// <summary>
    /// The margins are written exactly as entered; this wrapper applies no range check.
    /// </summary>
    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.UstKenar",
        Category = "EvrakSayfa", Order = 2)]
    public double UstKenar { get => T.KenarUstMm; set => Yaz(t => t.KenarUstMm = value); }

    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.AltKenar",
        Category = "EvrakSayfa", Order = 3)]
    public double AltKenar { get => T.KenarAltMm; set => Yaz(t => t.KenarAltMm = value); }

    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.SolKenar",
        Category = "EvrakSayfa", Order = 4)]
    public double SolKenar { get => T.KenarSolMm; set => Yaz(t => t.KenarSolMm = value); }

    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.SagKenar",
        Category = "EvrakSayfa", Order = 5)]
    public double SagKenar { get => T.KenarSagMm; set => Yaz(t => t.KenarSagMm = value); }
}

/// <summary>Bant — yükseklik.</summary>
public sealed class EvrakBantNesnesi : EvrakVekili
{
    private readonly EvrakBandi _band;
    /// <summary>
    /// The band reference is captured when the wrapper is built. The setter ignores the design
    /// argument of its lambda and changes this captured band directly.
    /// </summary>
    public EvrakBantNesnesi(EvrakTasarimcisi m, EvrakBandi b) : base(m) => _band = b;

    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.BantYuksekligi",
        Category = "EvrakBant", Order = 1)]
    public double BantYuksekligi { get => _band.YukMm; set => Yaz(_ => _band.YukMm = value); }
}

/// <summary>Kalem tablosu — satır/başlık ölçüleri ve satır ayracı.</summary>
public sealed class EvrakTabloNesnesi : EvrakVekili
{
    public EvrakTabloNesnesi(EvrakTasarimcisi m) : base(m) { }

    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.SatirYuk",
        Category = "EvrakTablo", Order = 1)]
    public double SatirYuksekligi { get => T.Tablo.SatirYukMm; set => Yaz(t => t.Tablo.SatirYukMm = value); }

    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.BaslikYuk",
        Category = "EvrakTablo", Order = 2)]
    public double BaslikYuksekligi { get => T.Tablo.BaslikYukMm; set => Yaz(t => t.Tablo.BaslikYukMm = value); }

    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.SatirYazi",
        Category = "EvrakTablo", Order = 3)]
    public double SatirYazisi { get => T.Tablo.SatirFontPt; set => Yaz(t => t.Tablo.SatirFontPt = value); }

    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.BaslikYazi",
        Category = "EvrakTablo", Order = 4)]
    public double BaslikYazisi { get => T.Tablo.BaslikFontPt; set => Yaz(t => t.Tablo.BaslikFontPt = value); }

    /// <summary>
    /// The row separator setting is stored in the table's Izgara flag.
    /// </summary>
    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.SatirAyraci",
        Category = "EvrakTablo", Order = 5)]
    public bool SatirAyraci { get => T.Tablo.Izgara; set => Yaz(t => t.Tablo.Izgara = value); }
}

/// <summary>
/// Tablo kolonu — kalem alanı, başlık, genişlik ve hiza.
/// </summary>
public sealed class EvrakKolonNesnesi : EvrakVekili
{
    private readonly EvrakKolonu _kolon;
    public EvrakKolonNesnesi(EvrakTasarimcisi m, EvrakKolonu k) : base(m) => _kolon = k;

    /// <summary>
    /// Hidden from the grid; it exposes the column's Id.
    /// </summary>
    [Browsable(false)]
    public string Kimlik => _kolon.Id;

    /// <summary>
    /// Choices come from EvrakSabitleri.KalemAlanlari, which does not depend on the document type.
    /// </summary>
    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.KalemAlani",
        Category = "EvrakKolon", Order = 1, EditorKey = "Choice",
        ValueProviderKey = EvrakOzellikNesneleri.KalemAlanlari)]
    public string? KalemAlani { get => _kolon.Alan; set => Yaz(_ => _kolon.Alan = value!); }

    /// <summary>
    /// A null title from the grid is stored as an empty string.
    /// </summary>
    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.KolonBasligi",
        Category = "EvrakKolon", Order = 2)]
    public string Baslik { get => _kolon.Baslik; set => Yaz(_ => _kolon.Baslik = value ?? ""); }

    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.KolonGenisligi",
        Category = "EvrakKolon", Order = 3)]
    public double Genislik { get => _kolon.GenislikMm; set => Yaz(_ => _kolon.GenislikMm = value); }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Hiza",
        Category = "EvrakKolon", Order = 4,
        EditorKey = "Choice",
        ValueProviderKey = EvrakOzellikNesneleri.Hizalar)]
    public string Hiza { get => _kolon.Hiza; set => Yaz(_ => _kolon.Hiza = value); }
}

/// <summary>
/// Eleman — konum ve boyutlar (mm).
/// </summary>
public abstract class EvrakElemanNesnesi<TE>(EvrakTasarimcisi m, TE e) : EvrakVekili(m)
    where TE : EvrakElemani
{
    /// <summary>
    /// The element is captured once at construction, and every setter changes this same instance.
    /// </summary>
    protected TE E { get; } = e;

    [Browsable(false)]
    public string Kimlik => E.Id;

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.X",
        Category = "EtiketKonum", Order = 1)]
    public double X { get => E.X; set => Yaz(_ => E.X = value); }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Y",
        Category = "EtiketKonum", Order = 2)]
    public double Y { get => E.Y; set => Yaz(_ => E.Y = value); }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Genislik",
        Category = "EtiketKonum", Order = 3)]
    public double Genislik { get => E.W; set => Yaz(_ => E.W = value); }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Yukseklik",
        Category = "EtiketKonum", Order = 4)]
    public double Yukseklik { get => E.H; set => Yaz(_ => E.H = value); }
}

/// <summary>Metinli eleman özellikleri — yazı boyu, hiza, kalın, italik ve renk.</summary>
public abstract class EvrakMetinStilNesnesi<TE>(EvrakTasarimcisi m, TE e) : EvrakElemanNesnesi<TE>(m, e)
    where TE : EvrakMetinliEleman
{
    /// <summary>
    /// Available only for elements derived from EvrakMetinliEleman, which carry font, alignment and
    /// colour.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.YaziPt",
        Category = "EtiketGorunum", Order = 30)]
    public double YaziPt { get => E.FontPt; set => Yaz(_ => E.FontPt = value); }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Hiza",
        Category = "EtiketGorunum", Order = 31, EditorKey = "Choice",
        ValueProviderKey = EvrakOzellikNesneleri.Hizalar)]
    public string Hiza { get => E.Hiza; set => Yaz(_ => E.Hiza = value); }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Kalin",
        Category = "EtiketGorunum", Order = 32)]
    public bool Kalin { get => E.Kalin; set => Yaz(_ => E.Kalin = value); }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Italik",
        Category = "EtiketGorunum", Order = 33)]
    public bool Italik { get => E.Italik; set => Yaz(_ => E.Italik = value); }

    /// <summary>
    /// When RenkOku returns null for the stored colour, the grid shows black. Only an actual edit
    /// writes a value back, through RenkYaz.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Renk",
        Category = "EtiketGorunum", Order = 34,
        EditorKey = "Color")]
    public ReportColor Renk
    {
        get => EtiketOzellikNesneleri.RenkOku(E.Renk) ?? ReportColor.Black;
        set => Yaz(_ => E.Renk = EtiketOzellikNesneleri.RenkYaz(value));
    }
}

/// <summary>Belge alanı — bağlanan alan adı, ön ek ve son ek.</summary>
public sealed class EvrakAlanNesnesi : EvrakMetinStilNesnesi<EvrakAlanElemani>
{
    public EvrakAlanNesnesi(EvrakTasarimcisi m, EvrakAlanElemani e) : base(m, e) { }

    /// <summary>
    /// The choices offered depend on the designer's Tip, which the host passes into Secenekler.
    /// </summary>
    [GridProperty(DisplayNameKey = "EvrakTasarim.Oz.BelgeAlani",
        Category = "EtiketIcerik", Order = 10, EditorKey = "Choice",
        ValueProviderKey = EvrakOzellikNesneleri.BelgeAlanlari)]
    public string BelgeAlani { get => E.Alan; set => Yaz(_ => E.Alan = value); }

    /// <summary>
    /// Null prefixes and suffixes are stored as empty strings.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.OnEk",
        Category = "EtiketIcerik", Order = 11)]
    public string OnEk { get => E.OnEk; set => Yaz(_ => E.OnEk = value ?? ""); }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.SonEk",
        Category = "EtiketIcerik", Order = 12)]
    public string SonEk { get => E.SonEk; set => Yaz(_ => E.SonEk = value ?? ""); }
}
