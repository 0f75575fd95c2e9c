/*
 * Immutable description of a sale button's face: a required label, detail and price text that
 * default to empty, an image, and the size, weight and colour of the name and detail lines.
 */
using Avalonia.Controls;

namespace NorsaVio.Satis;

/// <summary>
/// Tuş kartının yüzü.
/// </summary>
public sealed record TusYuzuGirdisi
{
    public required string Etiket { get; init; }
    public string Detay { get; init; } = "";
    public string Fiyat { get; init; } = "";
    public Image Resim { get; init; }
    public double AdBoyu { get; init; }
    public bool AdKalin { get; init; }
    public double DetayBoyu { get; init; }
    public bool DetayKalin { get; init; }
    public string DetayRengi { get; init; } = "";
}
