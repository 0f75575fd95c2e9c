/*
 * Wraps a box element and a line element as property-grid objects. Each getter reads the wrapped
 * element E directly. Each setter passes Yaz a lambda that assigns the element field, instead of
 * writing E itself. Colours are converted between the element's stored form and ReportColor
 * through EtiketOzellikNesneleri.RenkOku and RenkYaz.
 */
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Controls.Properties;

using NorsaVio.Uygulama.Evrak;

namespace NorsaVio.ArkaOfis;

/// <summary>Kutu (dikdörtgen) elemanının özellikleri.</summary>
public sealed class EvrakKutuNesnesi : EvrakElemanNesnesi<EvrakKutuElemani>
{
    public EvrakKutuNesnesi(EvrakTasarimcisi m, EvrakKutuElemani e) : base(m, e) { }

    /// <summary>
    /// Order values 30 to 33 fix where these four rows sit within the EtiketGorunum category.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.CizgiMm", Category = "EtiketGorunum", Order = 30)]
    public double CizgiMm
    {
        get => E.KalinlikMm;
        set => Yaz(_ => E.KalinlikMm = value);
    }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.KoseMm", Category = "EtiketGorunum", Order = 31)]
    public double KoseMm
    {
        get => E.KoseMm;
        set => Yaz(_ => E.KoseMm = value);
    }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.CizgiRengi", Category = "EtiketGorunum", Order = 32, EditorKey = "Color")]
    public ReportColor CizgiRengi
    {
        // When RenkOku returns null, the line colour is shown as black, so the grid never receives
        // a null line colour.
        get => EtiketOzellikNesneleri.RenkOku(E.Renk) ?? ReportColor.Black;
        set => Yaz(_ => E.Renk = EtiketOzellikNesneleri.RenkYaz(value));
    }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Dolgu", Category = "EtiketGorunum", Order = 33, EditorKey = "Color")]
    public ReportColor? Dolgu
    {
        // Unlike the line colour, a null from RenkOku is passed through unchanged, so an unset
        // fill reads as null.
        get => EtiketOzellikNesneleri.RenkOku(E.Dolgu);
        set => Yaz(_ => E.Dolgu = EtiketOzellikNesneleri.RenkYaz(value));
    }
}

/// <summary>Çizgi elemanının özellikleri.</summary>
public sealed class EvrakCizgiNesnesi : EvrakElemanNesnesi<EvrakCizgiElemani>
{
    public EvrakCizgiNesnesi(EvrakTasarimcisi m, EvrakCizgiElemani e) : base(m, e) { }

    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Renk", Category = "EtiketGorunum", Order = 30, EditorKey = "Color")]
    public ReportColor Renk
    {
        // Same black fallback as the box's line colour when RenkOku yields null.
        get => EtiketOzellikNesneleri.RenkOku(E.Renk) ?? ReportColor.Black;
        set => Yaz(_ => E.Renk = EtiketOzellikNesneleri.RenkYaz(value));
    }
}
