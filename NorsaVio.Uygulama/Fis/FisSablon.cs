/*
 * Describes a printable receipt layout as immutable records. A template holds the paper width and
 * three bands (header, content, footer), and each band holds an ordered list of lines with left
 * and right text, alignment, and bold and large flags.
 */
namespace NorsaVio.Uygulama.Fis;

/// <summary>Fiş bandındaki tek satır.</summary>
public sealed record FisSatir
{
    public FisSatirTipi Tip { get; init; }
    public string Sol { get; init; } = "";
    public string Sag { get; init; } = "";
    public FisHizalama Hizalama { get; init; }
    public bool Kalin { get; init; }
    public bool Buyuk { get; init; }
}

public sealed record FisBant
{
    public IReadOnlyList<FisSatir> Satirlar { get; init; } = Array.Empty<FisSatir>();
}

/// <summary>
/// Fiş şablonu — kağıt genişliği ile başlık/gövde/dip bantları.
/// </summary>
public sealed record FisSablon
{
    public int GenislikMm { get; init; } = 80;
    public FisBant Header { get; init; } = new();
    public FisBant Content { get; init; } = new();
    public FisBant Footer { get; init; } = new();
}
