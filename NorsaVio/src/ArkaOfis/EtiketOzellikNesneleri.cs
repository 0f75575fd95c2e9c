/*
 * Adapts each kind of label element to the property grid. Every class takes the designer and one
 * element, and each grid property reads a field of that element and writes it back by handing the
 * assignment to Yaz as a lambda. The GridProperty attributes give the grid a display-name key, a
 * category, a sort order and, for choice and colour fields, an editor key and a value-provider
 * key. Content fields use orders 10 to 12 and appearance fields use 30 and up. Colour fields pass
 * through EtiketOzellikNesneleri.RenkOku and RenkYaz, so the grid edits a ReportColor while the
 * element keeps its own colour form. Text-bearing elements share MetinStilNesnesi, and
 * KarekodSabitNesnesi extends KarekodNesnesi with one extra field.
 */
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama.Etiket;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Etiket tasarımcısında bir öğe seçildiğinde saha tablosu bu nesneyi okur; her özellik tasarımı da geri yazar. Hangi özelliğin metin, hangisinin renk olduğu
/// <see cref="GridPropertyAttribute"/> ile karar verir. Bu sınıf metin öğelerinin ortak yazı ayarlarını içerir.
/// </summary>
/// <typeparam name="TE">Somutlaştırılmış etiket öğe türü.</typeparam>
/// <param name="m">Bağlı etiket tasarımcısı.</param>
/// <param name="e">Bağlı etiket öğesi.</param>
public abstract class MetinStilNesnesi<TE>(EtiketTasarimcisi m, TE e) : ElemanNesnesi<TE>(m, e) where TE : MetinliEleman
{
    /// <summary>
    /// Alias for the bound element, typed as TE. Because TE is constrained to MetinliEleman, the
    /// shared font fields FontPt, Hiza, Kalin, Italik and Renk can be read through it for every
    /// text-bearing subclass.
    /// </summary>
    private TE S => E;

    /// <summary>Yazı boyu (punto).</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.YaziPt", Category = "EtiketGorunum", Order = 30)]
    public double YaziPt
    {
        get => S.FontPt;
        // Each setter passes its assignment to Yaz as a lambda and ignores the lambda's argument.
        // The new value is captured from the setter, so the element changes only when Yaz runs the
        // lambda.
        set => Yaz(_ => S.FontPt = value);
    }

    /// <summary>Yatay hizalama (sol / orta / sağ).</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Hiza", Category = "EtiketGorunum", Order = 31, EditorKey = "Choice", ValueProviderKey = "EtiketHiza")]
    public string Hiza
    {
        get => S.Hiza;
        set => Yaz(_ => S.Hiza = value);
    }

    /// <summary>Kalın yazı.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Kalin", Category = "EtiketGorunum", Order = 32)]
    public bool Kalin
    {
        get => S.Kalin;
        set => Yaz(_ => S.Kalin = value);
    }

    /// <summary>Yatık yazı.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Italik", Category = "EtiketGorunum", Order = 33)]
    public bool Italik
    {
        get => S.Italik;
        set => Yaz(_ => S.Italik = value);
    }

    /// <summary>Yazı rengi.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Renk", Category = "EtiketGorunum", Order = 34, EditorKey = "Color")]
    public ReportColor Renk
    {
        // RenkOku returns a nullable colour. When it yields null for the stored colour, the grid
        // shows ReportColor.Black instead of an empty value.
        get => EtiketOzellikNesneleri.RenkOku(S.Renk) ?? ReportColor.Black;
        // The picked ReportColor is converted by RenkYaz, the counterpart of RenkOku, before it is
        // assigned to the element's Renk.
        set => Yaz(_ => S.Renk = EtiketOzellikNesneleri.RenkYaz(value));
    }
}

/// <summary>Alan öğesini saha tablosuna yansıtan nesne.</summary>
public sealed class AlanNesnesi(EtiketTasarimcisi m, AlanElemani e) : MetinStilNesnesi<AlanElemani>(m, e)
{
    /// <summary>Hangi ürün/firma alanının yazılacağı.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.UrunAlani", Category = "EtiketIcerik", Order = 10, EditorKey = "Choice", ValueProviderKey = "EtiketAlan")]
    public string UrunAlani
    {
        get => E.Alan;
        set => Yaz(_ => E.Alan = value);
    }

    /// <summary>Değerin önüne konan metin.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.OnEk", Category = "EtiketIcerik", Order = 11)]
    public string OnEk
    {
        get => E.OnEk;
        // A null from the grid is stored as an empty string, so this setter never leaves the
        // prefix null. SonEk below does the same.
        set => Yaz(_ => E.OnEk = value ?? "");
    }

    /// <summary>Değerin sonuna konan metin.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.SonEk", Category = "EtiketIcerik", Order = 12)]
    public string SonEk
    {
        get => E.SonEk;
        set => Yaz(_ => E.SonEk = value ?? "");
    }
}

/// <summary>Sabit metin öğesini saha tablosuna yansıtan nesne.</summary>
public sealed class MetinNesnesi(EtiketTasarimcisi m, MetinElemani e) : MetinStilNesnesi<MetinElemani>(m, e)
{
    /// <summary>Etikete yazılacak sabit metin.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Metin", Category = "EtiketIcerik", Order = 10)]
    public string Metin
    {
        get => E.Metin;
        set => Yaz(_ => E.Metin = value ?? "");
    }
}

/// <summary>Fiyat öğesini saha tablosuna yansıtan nesne. Fiyat kendi tipi olduğundan yazı stili (punto, hiza, kalın, renk) burada tekrarlanıyor;
/// özellik adları <c>AlanNesnesi/MetinNesnesi</c> ile aynı tutuluyor.</summary>
public sealed class FiyatNesnesi(EtiketTasarimcisi m, FiyatElemani e) : ElemanNesnesi<FiyatElemani>(m, e)
{
    /// <summary>Küsüratlı fiyat mı (ör. 19,99)?</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.KurusGoster", Category = "EtiketIcerik", Order = 10)]
    public bool KurusGoster
    {
        get => E.KurusGoster;
        set => Yaz(_ => E.KurusGoster = value);
    }

    /// <summary>Para simgesi.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Simge", Category = "EtiketIcerik", Order = 11)]
    public string ParaSimgesi
    {
        get => E.Simge;
        set => Yaz(_ => E.Simge = value ?? "");
    }

    /// <summary>Simgenin fiyatın önünde (sol) mu, arkasında (sağ) mı durduğu.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.SimgeKonumu", Category = "EtiketIcerik", Order = 12, EditorKey = "Choice", ValueProviderKey = "EtiketSimgeKonumu")]
    public string SimgeKonumu
    {
        // The element keeps the symbol position as the bool SimgeOnde, but the EtiketSimgeKonumu
        // choice list works with strings. So true is shown as "once" and false as "sonra".
        get => E.SimgeOnde ? "once" : "sonra";
        // Only the exact string "once" sets SimgeOnde to true. "sonra", null or any other text,
        // such as "Once" with a capital letter, sets it to false.
        set => Yaz(_ => E.SimgeOnde = value == "once");
    }

    /// <summary>Yazı boyu (punto).</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.YaziPt", Category = "EtiketGorunum", Order = 30)]
    public double YaziPt
    {
        // These style properties use the same names, display keys and orders as in
        // MetinStilNesnesi. Order 33 stays free here, because this class has no Italik property.
        get => E.FontPt;
        set => Yaz(_ => E.FontPt = value);
    }

    /// <summary>Yatay hizalama (sol / orta / sağ).</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Hiza", Category = "EtiketGorunum", Order = 31, EditorKey = "Choice", ValueProviderKey = "EtiketHiza")]
    public string Hiza
    {
        get => E.Hiza;
        set => Yaz(_ => E.Hiza = value);
    }

    /// <summary>Kalın yazı.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Kalin", Category = "EtiketGorunum", Order = 32)]
    public bool Kalin
    {
        get => E.Kalin;
        set => Yaz(_ => E.Kalin = value);
    }

    /// <summary>Yazı rengi.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Renk", Category = "EtiketGorunum", Order = 34, EditorKey = "Color")]
    public ReportColor Renk
    {
        // Same colour round trip as in MetinStilNesnesi: a null from RenkOku is shown as black.
        get => EtiketOzellikNesneleri.RenkOku(E.Renk) ?? ReportColor.Black;
        set => Yaz(_ => E.Renk = EtiketOzellikNesneleri.RenkYaz(value));
    }
}

/// <summary>Barkod öğesini saha tablosuna yansıtan nesne.</summary>
public sealed class BarkodNesnesi(EtiketTasarimcisi m, BarkodElemani e) : ElemanNesnesi<BarkodElemani>(m, e)
{
    /// <summary>Barkodun çizileceği biçim.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.BarkodTuru", Category = "EtiketIcerik", Order = 10, EditorKey = "Choice", ValueProviderKey = "EtiketBarkodTuru")]
    public string BarkodTuru
    {
        // The value picked from the EtiketBarkodTuru list is assigned to Format as given.
        get => E.Format;
        set => Yaz(_ => E.Format = value);
    }

    /// <summary>Barkoda hangi alanın numarasının gömüleceği.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.DegerKaynagi", Category = "EtiketIcerik", Order = 11, EditorKey = "Choice", ValueProviderKey = "EtiketBarkodKaynak")]
    public string DegerKaynagi
    {
        get => E.Kaynak;
        set => Yaz(_ => E.Kaynak = value);
    }

    /// <summary>Numara yazısı barkodun altında da basılsın mı?</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.NumarayiYaz", Category = "EtiketIcerik", Order = 12)]
    public bool NumarayiYaz
    {
        // The grid name NumarayiYaz maps to the element's MetinGoster field.
        get => E.MetinGoster;
        set => Yaz(_ => E.MetinGoster = value);
    }
}

/// <summary>QR karekod öğesini, yalnız içerik kaynağı seçimiyle saha tablosuna yansıtan nesne
/// (sabit içerik için bkz. <see cref="KarekodSabitNesnesi"/>).</summary>
public class KarekodNesnesi(EtiketTasarimcisi m, KarekodElemani e) : ElemanNesnesi<KarekodElemani>(m, e)
{
    /// <summary>Karekodun hangi bilgiden besleneceği.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.IcerikKaynagi", Category = "EtiketIcerik", Order = 10, EditorKey = "Choice", ValueProviderKey = "EtiketKarekodKaynak")]
    public string IcerikKaynagi
    {
        // The plain and the fixed-content QR objects both wrap a KarekodElemani, so both show this
        // source field. KarekodSabitNesnesi places its fixed text at Order 11, directly after this
        // one.
        get => E.Kaynak;
        set => Yaz(_ => E.Kaynak = value);
    }
}

/// <summary>"Sabit Karekod" öğesini saha tablosuna yansıtan nesne — üst sınıftan farklı olarak sabit içerik alanı da gösterilir ve düzenlenebilir.</summary>
public sealed class KarekodSabitNesnesi(EtiketTasarimcisi m, KarekodElemani e) : KarekodNesnesi(m, e)
{
    /// <summary>Karekodun içine gömülecek sabit metin.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.SabitIcerik", Category = "EtiketIcerik", Order = 11)]
    public string SabitIcerik
    {
        // A null edit is saved as an empty string in the element's Sabit field.
        get => E.Sabit;
        set => Yaz(_ => E.Sabit = value ?? "");
    }
}

/// <summary>Kutu (çerçeve) öğesini saha tablosuna yansıtan nesne.</summary>
public sealed class KutuNesnesi(EtiketTasarimcisi m, KutuElemani e) : ElemanNesnesi<KutuElemani>(m, e)
{
    /// <summary>Çizginin kalınlığı (mm).</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.CizgiMm", Category = "EtiketGorunum", Order = 30)]
    public double CizgiMm
    {
        // Millimetre values are assigned as typed. This setter does no rounding or clamping, and
        // neither does the corner setter below.
        get => E.KalinlikMm;
        set => Yaz(_ => E.KalinlikMm = value);
    }

    /// <summary>Köşelerin yuvarlaklığı (mm).</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.KoseMm", Category = "EtiketGorunum", Order = 31)]
    public double KoseMm
    {
        get => E.KoseMm;
        set => Yaz(_ => E.KoseMm = value);
    }

    /// <summary>Çizginin rengi.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.CizgiRengi", Category = "EtiketGorunum", Order = 32, EditorKey = "Color")]
    public ReportColor CizgiRengi
    {
        // The border colour falls back to black when RenkOku yields null, unlike Dolgu below.
        get => EtiketOzellikNesneleri.RenkOku(E.Renk) ?? ReportColor.Black;
        set => Yaz(_ => E.Renk = EtiketOzellikNesneleri.RenkYaz(value));
    }

    /// <summary>Kutunun içini dolduran renk (isteğe bağlı).</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Dolgu", Category = "EtiketGorunum", Order = 33, EditorKey = "Color")]
    public ReportColor? Dolgu
    {
        // The fill is optional. The grid gets RenkOku's nullable result directly, so a null stays
        // null rather than becoming black.
        get => EtiketOzellikNesneleri.RenkOku(E.Dolgu);
        // A cleared colour arrives as null and is handed to RenkYaz unchanged, so RenkYaz takes a
        // nullable ReportColor here.
        set => Yaz(_ => E.Dolgu = EtiketOzellikNesneleri.RenkYaz(value));
    }
}

/// <summary>Çizgi öğesini saha tablosuna yansıtan nesne.</summary>
public sealed class CizgiNesnesi(EtiketTasarimcisi m, CizgiElemani e) : ElemanNesnesi<CizgiElemani>(m, e)
{
    /// <summary>Çizginin rengi.</summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Renk", Category = "EtiketGorunum", Order = 30, EditorKey = "Color")]
    public ReportColor Renk
    {
        // A line exposes only its colour. It uses the same black fallback as the text, price and
        // box-border colours.
        get => EtiketOzellikNesneleri.RenkOku(E.Renk) ?? ReportColor.Black;
        set => Yaz(_ => E.Renk = EtiketOzellikNesneleri.RenkYaz(value));
    }
}
