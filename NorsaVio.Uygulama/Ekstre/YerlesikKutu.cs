/*
 * Holds the laid-out tree that HtmlBelgesi pages and draws: boxes with position and size in CSS
 * pixels, their child boxes, their text lines and each line's single-style fragments.
 */
namespace NorsaVio.Uygulama.Ekstre;

/// <summary>Yerleşimi hesaplanmış bir kutu (CSS birimi).</summary>
internal sealed class YerlesikKutu
{
    public YerlesikKutu(CssStil s)
    {
        S = s;
        Cocuklar = new List<YerlesikKutu>();
        Satirlar = new List<SatirKutusu>();
    }

    public CssStil S { get; }
    public double X { get; set; }
    public double Y { get; set; }
    /// <summary>
    /// Width of the box.
    /// </summary>
    public double G { get; set; }
    /// <summary>
    /// Height of the box. Sayfala uses Y + Yuk as the box's bottom edge.
    /// </summary>
    public double Yuk { get; set; }
    public List<YerlesikKutu> Cocuklar { get; }
    /// <summary>
    /// Lines are drawn after the child boxes, and each line is a range Sayfala avoids cutting.
    /// </summary>
    public List<SatirKutusu> Satirlar { get; }
    /// <summary>Sayfa sınırında bölünmemesi gereken kutu.</summary>
    public bool Atomik { get; set; }
    /// <summary>Liste işareti metni.</summary>
    public string? Isaret { get; set; }
    public double IsaretX { get; set; }
    /// <summary>
    /// Baseline of the marker, in the same coordinates as the lines. Metinler assigns the marker to
    /// a page by this value.
    /// </summary>
    public double IsaretTaban { get; set; }
}

/// <summary>Bir metin satırı.</summary>
internal sealed class SatirKutusu
{
    public double Ust { get; set; }
    public double Alt { get; set; }
    /// <summary>
    /// Used for drawing and for choosing a page in SayfaNo, while Ust and Alt bound the range
    /// Sayfala keeps whole.
    /// </summary>
    public double Taban { get; set; }
    public List<MetinParcasi> Parcalar { get; } = new List<MetinParcasi>();
}

/// <summary>Bir satırdaki tek stilli metin parçası.</summary>
internal sealed class MetinParcasi
{
    public MetinParcasi(string metin, double x, double g, CssStil s)
    {
        Metin = metin;
        X = x;
        // The fragment's width, which underline and strike-through lines span.
        G = g;
        S = s;
    }

    public string Metin { get; }
    public double X { get; set; }
    public double G { get; }
    public CssStil S { get; }
}
