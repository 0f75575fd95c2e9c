/*
 * Holds the building blocks used to lay out the template: CSS lengths that resolve against a base
 * width, and a tree of tag and text nodes, each carrying its attributes and style.
 */
namespace NorsaVio.Uygulama.Ekstre;

/// <summary>
/// Sablonun CSS'inden okunan bir uzunluk: <c>auto</c>, piksel ya da yuzde.
/// </summary>
internal readonly record struct Uzunluk(double Deger, UzunlukBirimi Birim)
{
    public static Uzunluk Oto { get; } = new(0, UzunlukBirimi.Oto);
    /// <summary>
    /// Coz resolves a percentage against taban, so 50% of an 860 base gives 430. Oto has value 0
    /// and resolves to the fallback argument.
    /// </summary>
    public static Uzunluk Px(double v) => new(v, UzunlukBirimi.Px);
    public bool OtoMu => Birim == UzunlukBirimi.Oto;

    /// <summary>
    /// Piksel degeri aynen, yuzde degeri <paramref name="taban"/> uzerinden doner;
    /// otomatik uzunlukta <paramref name="oto"/> kullanilir.
    /// </summary>
    public double Coz(double taban, double oto = 0)
        => Birim switch { UzunlukBirimi.Px => Deger, UzunlukBirimi.Yuzde => taban * Deger / 100.0, _ => oto };
}

/// <summary>HTML ayrıştırıcının ürettiği düğüm (etiket / metin).</summary>
internal sealed class HtmlDugum
{
    public const string MetinEtiketi = "#metin", KokEtiketi = "#kok";
    /// <summary>
    /// The attribute dictionary ignores case, so "STYLE" and "style" refer to the same key.
    /// </summary>
    public HtmlDugum(string etiket) { Etiket = etiket; Metin = ""; Oznitelikler = new(StringComparer.OrdinalIgnoreCase); Cocuklar = []; Stil = new CssStil(); }
    public string Etiket { get; }
    public string Metin { get; set; }
    public Dictionary<string, string> Oznitelikler { get; }
    public List<HtmlDugum> Cocuklar { get; }
    public CssStil Stil { get; set; }
    /// <summary>
    /// Text nodes are recognised by the reserved "#metin" tag and keep their content in Metin.
    /// </summary>
    public bool MetinMi => Etiket == MetinEtiketi;
    public string? Oznitelik(string ad) => Oznitelikler.TryGetValue(ad, out var v) ? v : null;
}
