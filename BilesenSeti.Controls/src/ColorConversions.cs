/*
 * Extension methods that copy the four ARGB channels unchanged between ReportColor and Avalonia
 * Color, and wrap a ReportColor in an immutable solid brush.
 */
using Avalonia.Media;
using Avalonia.Media.Immutable;
using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls;

public static class ColorConversions
{
    public static Color ToAvalonia(this ReportColor color)
        => Color.FromArgb(color.A, color.R, color.G, color.B);

    public static ReportColor ToReport(this Color color)
        => ReportColor.FromArgb(color.A, color.R, color.G, color.B);

    public static IBrush ToBrush(this ReportColor color)
        => new ImmutableSolidColorBrush(color.ToAvalonia());
}
