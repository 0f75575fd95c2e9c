namespace BilesenSeti.Controls.Primitives;

/// <summary>
/// Splits and rebuilds <see cref="TextAlignment"/> into its two independent
/// parts, horizontal and vertical.
/// </summary>
public static class TextAlignmentExtensions
{
    /// <summary>The horizontal half of <paramref name="alignment"/>.</summary>
    public static HorizontalAlignment GetHorizontal(this TextAlignment alignment) => alignment switch
    {
        TextAlignment.TopLeft or TextAlignment.MiddleLeft or TextAlignment.BottomLeft => HorizontalAlignment.Left,
        TextAlignment.TopCenter or TextAlignment.MiddleCenter or TextAlignment.BottomCenter => HorizontalAlignment.Center,
        TextAlignment.TopRight or TextAlignment.MiddleRight or TextAlignment.BottomRight => HorizontalAlignment.Right,
        _ => HorizontalAlignment.Justify,
    };

    /// <summary>The vertical half of <paramref name="alignment"/>.</summary>
    public static VerticalAlignment GetVertical(this TextAlignment alignment) => alignment switch
    {
        TextAlignment.TopLeft or TextAlignment.TopCenter or TextAlignment.TopRight or TextAlignment.TopJustify => VerticalAlignment.Top,
        TextAlignment.MiddleLeft or TextAlignment.MiddleCenter or TextAlignment.MiddleRight or TextAlignment.MiddleJustify => VerticalAlignment.Middle,
        _ => VerticalAlignment.Bottom,
    };

    /// <summary>
    /// Recombines a horizontal and a vertical alignment. Any vertical other than
    /// top or middle gives a bottom alignment; any horizontal other than left,
    /// center or right gives a justified one.
    /// </summary>
    public static TextAlignment Combine(HorizontalAlignment horizontal, VerticalAlignment vertical) => (vertical, horizontal) switch
    {
        (VerticalAlignment.Top, HorizontalAlignment.Left) => TextAlignment.TopLeft,
        (VerticalAlignment.Top, HorizontalAlignment.Center) => TextAlignment.TopCenter,
        (VerticalAlignment.Top, HorizontalAlignment.Right) => TextAlignment.TopRight,
        (VerticalAlignment.Top, _) => TextAlignment.TopJustify,
        (VerticalAlignment.Middle, HorizontalAlignment.Left) => TextAlignment.MiddleLeft,
        (VerticalAlignment.Middle, HorizontalAlignment.Center) => TextAlignment.MiddleCenter,
        (VerticalAlignment.Middle, HorizontalAlignment.Right) => TextAlignment.MiddleRight,
        (VerticalAlignment.Middle, _) => TextAlignment.MiddleJustify,
        (_, HorizontalAlignment.Left) => TextAlignment.BottomLeft,
        (_, HorizontalAlignment.Center) => TextAlignment.BottomCenter,
        (_, HorizontalAlignment.Right) => TextAlignment.BottomRight,
        _ => TextAlignment.BottomJustify,
    };
}
