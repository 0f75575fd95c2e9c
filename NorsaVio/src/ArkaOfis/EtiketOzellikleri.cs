/*
 * Property objects that the grid displays for the label designer. Each property reads straight
 * from the design or the selected element and writes through the designer, so these objects hold
 * no values of their own. The class hierarchy decides which fields appear: the list branch shows
 * only type and page, the size branch adds printer, label size, gaps, margins and frame, and the
 * custom-page subclasses add page width and height. Element objects expose the position and size
 * of one element. GridProperty Category and Order set grouping and ordering in the grid.
 */
using System.ComponentModel;
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Controls.Properties;
using ET = NorsaVio.Uygulama.Etiket;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Tasarımcı PropertyGrid'inde gösterilen nesnelerin tabanı; değişiklikleri tasarımcı üzerinden uygular.
/// </summary>
public abstract class EtiketVekili(ET.EtiketTasarimcisi m)
{
    protected ET.EtiketTasarimcisi M { get; } = m;
    protected ET.EtiketTasarimi T => M.Tasarim;

    /// <summary>
    /// Every design change goes through M.Uygula instead of assigning fields directly.
    /// </summary>
    protected void Yaz(Action<ET.EtiketTasarimi> d) => M.Uygula(d);
}

/// <summary>Etiket tipini seçtiren ortak taban.</summary>
public abstract class EtiketTipNesnesi(ET.EtiketTasarimcisi m) : EtiketVekili(m)
{
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Tip", Category = "EtiketSablon", Order = 1,
        EditorKey = "Choice", ValueProviderKey = EtiketOzellikNesneleri.Tipler)]
    public string Tip
    {
        get => T.Tip;
        // Unlike the other setters, this one calls M.TipDegistir rather than Yaz. Kur picks the
        // object class by type, so a new type calls for a new object from Kur.
        set => M.TipDegistir(value);
    }
}

/// <summary>Liste tipi — A4/A5 veya özel sayfa.</summary>
public class ListeNesnesi(ET.EtiketTasarimcisi m) : EtiketTipNesnesi(m)
{
    /// <summary>
    /// Choosing "ozel" here is what makes Kur return ListeOzelNesnesi, which has the page width and
    /// height fields.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Sayfa", Category = "EtiketSablon", Order = 3,
        EditorKey = "Choice", ValueProviderKey = EtiketOzellikNesneleri.Sayfalar)]
    public string SayfaBoyutu { get => T.SayfaTipi; set => Yaz(t => t.SayfaTipi = value); }
}

/// <summary>Liste seçiliyken özel sayfa ölçüsü — yalnızca bu durumda gösterilir.</summary>
public sealed class ListeOzelNesnesi(ET.EtiketTasarimcisi m) : ListeNesnesi(m)
{
    /// <summary>
    /// Orders 4 and 5 place the page size fields right after the page choice at order 3.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.SayfaGenislik", Category = "EtiketSablon", Order = 4)]
    public double SayfaGenislik { get => T.SayfaGenislikMm; set => Yaz(t => t.SayfaGenislikMm = value); }
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.SayfaYukseklik", Category = "EtiketSablon", Order = 5)]
    public double SayfaYukseklik { get => T.SayfaYukseklikMm; set => Yaz(t => t.SayfaYukseklikMm = value); }
}

/// <summary>Ölçü ve sayfa düzeni (ortak): boyut, boşluk.</summary>
public abstract class EtiketOlcuNesnesi(ET.EtiketTasarimcisi m) : EtiketTipNesnesi(m)
{
    /// <summary>
    /// Order 2 puts the printer between the type (1) and the page (3). The list objects do not
    /// derive from this class, so they never show the printer.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Yazici", Category = "EtiketSablon", Order = 2,
        EditorKey = "Choice", ValueProviderKey = EtiketOzellikNesneleri.Yazicilar)]
    public string Yazici { get => T.Yazici; set => Yaz(t => t.Yazici = value); }

    /// <summary>
    /// Label sizes, gaps and margins are in millimetres, like the Mm fields they map to.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.EtiketGenislik", Category = "EtiketOlcu", Order = 10)]
    public double Genislik { get => T.GenislikMm; set => Yaz(t => t.GenislikMm = value); }
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.EtiketYukseklik", Category = "EtiketOlcu", Order = 11)]
    public double Yukseklik { get => T.YukseklikMm; set => Yaz(t => t.YukseklikMm = value); }
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.YatayBosluk", Category = "EtiketOlcu", Order = 12)]
    public double YatayBosluk { get => T.YatayBoslukMm; set => Yaz(t => t.YatayBoslukMm = value); }
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.DikeyBosluk", Category = "EtiketOlcu", Order = 13)]
    public double DikeyBosluk { get => T.DikeyBoslukMm; set => Yaz(t => t.DikeyBoslukMm = value); }
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.UstKenar", Category = "EtiketOlcu", Order = 14)]
    public double UstKenar { get => T.KenarUstMm; set => Yaz(t => t.KenarUstMm = value); }
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.SolKenar", Category = "EtiketOlcu", Order = 15)]
    public double SolKenar { get => T.KenarSolMm; set => Yaz(t => t.KenarSolMm = value); }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Cerceve", Category = "EtiketGorunum", Order = 20)]
    public bool Cerceve { get => T.Cerceve; set => Yaz(t => t.Cerceve = value); }
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.EtiketKose", Category = "EtiketGorunum", Order = 21)]
    public double Kose { get => T.KoseMm; set => Yaz(t => t.KoseMm = value); }
}

/// <summary>Barkod yazıcısı için etiket ölçüsü.</summary>
public sealed class BarkodYaziciNesnesi(ET.EtiketTasarimcisi m) : EtiketOlcuNesnesi(m) { }

/// <summary>Lazer/mürekkepli — sayfaya dizilim; sayfa seçimi burada.</summary>
public class LazerNesnesi(ET.EtiketTasarimcisi m) : EtiketOlcuNesnesi(m)
{
    /// <summary>
    /// This repeats the property on ListeNesnesi because the list and laser objects sit in separate
    /// branches.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Sayfa", Category = "EtiketSablon", Order = 3,
        EditorKey = "Choice", ValueProviderKey = EtiketOzellikNesneleri.Sayfalar)]
    public string SayfaBoyutu { get => T.SayfaTipi; set => Yaz(t => t.SayfaTipi = value); }
}

/// <summary>Lazer + özel sayfa — yalnızca <c>SayfaTipi = ozel</c> ise.</summary>
public sealed class LazerOzelNesnesi(ET.EtiketTasarimcisi m) : LazerNesnesi(m)
{
    /// <summary>
    /// These fields are present only when the page type is "ozel", as chosen by Kur.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.SayfaGenislik", Category = "EtiketSablon", Order = 4)]
    public double SayfaGenislik { get => T.SayfaGenislikMm; set => Yaz(t => t.SayfaGenislikMm = value); }
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.SayfaYukseklik", Category = "EtiketSablon", Order = 5)]
    public double SayfaYukseklik { get => T.SayfaYukseklikMm; set => Yaz(t => t.SayfaYukseklikMm = value); }
}

/// <summary>Bir etiket öğesinin konum/boyutu.</summary>
public abstract class ElemanNesnesi<TE>(ET.EtiketTasarimcisi m, TE e) : EtiketVekili(m) where TE : ET.EtiketElemani
{
    /// <summary>
    /// The element is captured at construction, and the properties below read and write it rather
    /// than the design.
    /// </summary>
    protected TE E { get; } = e;

    /// <summary>
    /// Hidden from the grid, since it is marked non-browsable and has no GridProperty attribute.
    /// </summary>
    [Browsable(false)]
    public string Kimlik => E.Id;

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.X", Category = "EtiketKonum", Order = 1)]
    public double X { get => E.X; set => Yaz(_ => E.X = value); }
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Y", Category = "EtiketKonum", Order = 2)]
    public double Y { get => E.Y; set => Yaz(_ => E.Y = value); }
    /// <summary>
    /// Width and height map to the element's W and H.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Genislik", Category = "EtiketKonum", Order = 3)]
    public double Genislik { get => E.W; set => Yaz(_ => E.W = value); }
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Yukseklik", Category = "EtiketKonum", Order = 4)]
    public double Yukseklik { get => E.H; set => Yaz(_ => E.H = value); }
}
