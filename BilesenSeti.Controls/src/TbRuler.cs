/*
 * A ruler along the top or left edge of a design surface. Scale is the screen pixels per point at
 * the current zoom (96/72 at 100 %), UnitSuffix names the unit the numbers count in ("mm", "cm",
 * "in", "pt"), and Segments mark the stretches, in pixels from the ruler's start, that the
 * designed object covers. Ticks fall on whole units, with the labelled step chosen so that labels
 * stay at least 40 pixels apart.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls;

/// <summary>The edge a ruler runs along.</summary>
public enum RulerOrientation
{
    Horizontal,
    Vertical,
}

/// <summary>A stretch of the ruler, in pixels from its start, shown as covered.</summary>
public readonly record struct RulerSegment(double Start, double Length);

/// <summary>Tasarım yüzeyi cetveli.</summary>
public class TbRuler : Control
{
    public static readonly StyledProperty<RulerOrientation> OrientationProperty =
        AvaloniaProperty.Register<TbRuler, RulerOrientation>(nameof(Orientation));

    public static readonly StyledProperty<double> ScaleProperty =
        AvaloniaProperty.Register<TbRuler, double>(nameof(Scale), 96d / 72d);

    public static readonly StyledProperty<string> UnitSuffixProperty =
        AvaloniaProperty.Register<TbRuler, string>(nameof(UnitSuffix), "mm");

    public static readonly StyledProperty<IReadOnlyList<RulerSegment>> SegmentsProperty =
        AvaloniaProperty.Register<TbRuler, IReadOnlyList<RulerSegment>>(nameof(Segments), []);

    private const double Thickness = 22;

    static TbRuler()
    {
        AffectsRender<TbRuler>(OrientationProperty, ScaleProperty, UnitSuffixProperty, SegmentsProperty);
        AffectsMeasure<TbRuler>(OrientationProperty);
    }

    public RulerOrientation Orientation { get => GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
    public double Scale { get => GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
    public string UnitSuffix { get => GetValue(UnitSuffixProperty); set => SetValue(UnitSuffixProperty, value); }
    public IReadOnlyList<RulerSegment> Segments { get => GetValue(SegmentsProperty); set => SetValue(SegmentsProperty, value); }

    protected override Size MeasureOverride(Size availableSize) =>
        Orientation == RulerOrientation.Horizontal ? new Size(0, Thickness) : new Size(Thickness, 0);

    public override void Render(DrawingContext context)
    {
        bool horizontal = Orientation == RulerOrientation.Horizontal;
        double length = horizontal ? Bounds.Width : Bounds.Height;
        context.FillRectangle(Brush("Tb.Brush.SurfaceSunken", Brushes.WhiteSmoke), new Rect(Bounds.Size));
        var covered = Brush("Tb.Brush.Surface", Brushes.White);
        foreach (var segment in Segments ?? [])
            context.FillRectangle(covered, horizontal
                ? new Rect(segment.Start, 0, Math.Max(0, segment.Length), Thickness)
                : new Rect(0, segment.Start, Thickness, Math.Max(0, segment.Length)));

        var unit = UnitConverter.TryParseUnit(UnitSuffix, out var parsed) ? parsed : ReportUnit.Millimeter;
        double pixelsPerUnit = Scale * UnitConverter.PointsPerUnit(unit);
        if (pixelsPerUnit <= 0 || double.IsNaN(pixelsPerUnit) || length <= 0)
            return;

        // The labelled step: the first of 1, 2, 5, 10, 20, 50, ... units at least 40 pixels long.
        double step = 1;
        for (int i = 0; step * pixelsPerUnit < 40 && i < 30; i++)
            step *= i % 3 == 1 ? 2.5 : 2;
        double minor = step / (step * pixelsPerUnit >= 80 ? 10 : 5);

        var pen = new Pen(Brush("Tb.Brush.Text.Secondary", Brushes.Gray), 1);
        var textBrush = Brush("Tb.Brush.Text.Secondary", Brushes.Gray);
        int count = (int)Math.Floor(length / (minor * pixelsPerUnit));
        int perMajor = (int)Math.Round(step / minor);
        for (int i = 0; i <= count; i++)
        {
            double at = Math.Round(i * minor * pixelsPerUnit) + 0.5;
            bool major = i % perMajor == 0;
            double tick = major ? Thickness * 0.6 : (perMajor % 2 == 0 && i % (perMajor / 2) == 0 ? Thickness * 0.4 : Thickness * 0.25);
            if (horizontal)
                context.DrawLine(pen, new Point(at, Thickness - tick), new Point(at, Thickness));
            else
                context.DrawLine(pen, new Point(Thickness - tick, at), new Point(Thickness, at));
            if (!major)
                continue;
            var label = new FormattedText((i * minor).ToString("0.##", CultureInfo.CurrentCulture), CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, Typeface.Default, 9, textBrush);
            context.DrawText(label, horizontal ? new Point(at + 2, 1) : new Point(1, at + 1));
        }
    }

    private IBrush Brush(string key, IBrush fallback) =>
        this.TryFindResource(key, ActualThemeVariant, out var value) && value is IBrush brush ? brush : fallback;
}
