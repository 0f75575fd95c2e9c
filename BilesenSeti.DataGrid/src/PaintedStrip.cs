/*
 * Adds drawing helpers that derived strips call from their rendering: column separator lines, a
 * heavier divider after the frozen-left block, and check-box-style selection marks. Line positions
 * follow the same freeze rules as the base arrange, using the frozen widths cached by the last
 * arrange and the current offset and viewport. Brushes come from styled properties or theme
 * resources looked up by key, each with a fallback when missing.
 */
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using BilesenSeti.DataGrid.Columns;

namespace BilesenSeti.DataGrid;

/// <summary>
/// A strip that also paints - column separator lines and selection boxes.
/// </summary>
public abstract class PaintedStrip : StripBase
{
    /// <summary>
    /// Band background brush.
    /// </summary>
    public static readonly StyledProperty<IBrush?> BandBackgroundProperty =
        AvaloniaProperty.Register<PaintedStrip, IBrush?>(nameof(BandBackground));

    /// <summary>
    /// Line/divider brush.
    /// </summary>
    public static readonly StyledProperty<IBrush?> LineBrushProperty =
        AvaloniaProperty.Register<PaintedStrip, IBrush?>(nameof(LineBrush));

    /// <summary>
    /// Cell text brush.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CellForegroundProperty =
        AvaloniaProperty.Register<PaintedStrip, IBrush?>(nameof(CellForeground));

    /// <summary>
    /// Check path drawn in a 16-unit square; DrawSelectionBox scales it to the actual box size.
    /// </summary>
    private static readonly Geometry CheckGlyph = Geometry.Parse("M 3,8 L 6.5,11.5 L 13,4.5");

    /// <summary>
    /// Whether selection boxes are shown. Off by default.
    /// </summary>
    public static readonly StyledProperty<bool> ShowSelectionBoxesProperty =
        AvaloniaProperty.Register<PaintedStrip, bool>(nameof(ShowSelectionBoxes));

    static PaintedStrip()
    {
        AffectsRender<PaintedStrip>(BandBackgroundProperty, LineBrushProperty, ShowSelectionBoxesProperty);
        // Re-measuring refills every cell through FillCell, so derived styling hooks see the new
        // value.
        AffectsMeasure<PaintedStrip>(CellForegroundProperty, ShowSelectionBoxesProperty);
    }

    /// <summary>
    /// See <see cref="ShowSelectionBoxesProperty"/>.
    /// </summary>
    public bool ShowSelectionBoxes
    {
        get => GetValue(ShowSelectionBoxesProperty);
        set => SetValue(ShowSelectionBoxesProperty, value);
    }

    /// <summary>
    /// Draws a selection box centred in <paramref name="cell"/>: empty,
    /// checked, or indeterminate when <paramref name="state"/> is null.
    /// </summary>
    protected void DrawSelectionBox(DrawingContext context, Rect cell, bool? state)
    {
        // Box side length from the Tb.Size.CheckBox token, with 16 given as the default.
        var offset = Tokens.Number(this, "Tb.Size.CheckBox", 16);
        var radius = this.TryFindResource("Tb.Radius.S", ActualThemeVariant, out var radiusValue) && radiusValue is CornerRadius corner
            ? corner.TopLeft
            : 4;
        // Centred and rounded to whole pixels, then moved half a pixel and shrunk by one so the
        // stroke stays inside the box. Cell 0,0,40,30 with size 16 gives 12.5,7.5 and 15 by 15.
        var rect = new Rect(
            System.Math.Round(cell.X + (cell.Width - offset) / 2) + 0.5,
            System.Math.Round(cell.Y + (cell.Height - offset) / 2) + 0.5,
            offset - 1,
            offset - 1);

        // Checked and indeterminate share the accent look; only false gets the input fill and
        // plain border, which falls back to LineBrush.
        var active = state != false;
        var fill = BrushOf(active ? "Tb.Brush.Accent" : "Tb.Brush.Input") ?? Brushes.Transparent;
        var stroke = BrushOf(active ? "Tb.Brush.Accent" : "Tb.Brush.ControlBorder") ?? LineBrush;
        context.DrawRectangle(fill, stroke is null ? null : new Pen(stroke, 1.5), rect, radius, radius);

        var glyphBrush = BrushOf("Tb.Brush.AccentText") ?? Brushes.White;
        var scale = offset / 16d;
        if (state == true)
        {
            // Scales the 16-unit glyph, then moves it to the box origin, removing the half-pixel
            // shift added above.
            using (context.PushTransform(Matrix.CreateScale(scale, scale) * Matrix.CreateTranslation(rect.X - 0.5, rect.Y - 0.5)))
            {
                context.DrawGeometry(null, new Pen(glyphBrush, 1.8, lineCap: PenLineCap.Round, lineJoin: PenLineJoin.Round), CheckGlyph);
            }
        }
        else if (state is null)
        {
            // Indeterminate bar is 8 by 2 units scaled like the glyph, centred in the box.
            var bar = new Rect(rect.Center.X - 4 * scale, rect.Center.Y - scale, 8 * scale, 2 * scale);
            context.DrawRectangle(glyphBrush, null, bar, scale, scale);
        }
    }

    private IBrush? BrushOf(string key)
    {
        return this.TryFindResource(key, ActualThemeVariant, out var value) ? value as IBrush : null;
    }

    /// <summary>See <see cref="BandBackgroundProperty"/>.</summary>
    public IBrush? BandBackground
    {
        get => GetValue(BandBackgroundProperty);
        set => SetValue(BandBackgroundProperty, value);
    }

    /// <summary>See <see cref="LineBrushProperty"/>.</summary>
    public IBrush? LineBrush
    {
        get => GetValue(LineBrushProperty);
        set => SetValue(LineBrushProperty, value);
    }

    /// <summary>See <see cref="CellForegroundProperty"/>.</summary>
    public IBrush? CellForeground
    {
        get => GetValue(CellForegroundProperty);
        set => SetValue(CellForegroundProperty, value);
    }

    /// <summary>
    /// Draws the column separator lines and, when there are frozen-left
    /// columns, a heavier divider after them.
    /// </summary>
    protected void DrawLines(DrawingContext context, Size size)
    {
        var brush = LineBrush;
        if (brush is null)
        {
            return;
        }

        var pen = new Pen(brush, 1);

        foreach (var x in VerticalLines(size.Width))
        {
            context.DrawLine(pen, new Point(x, 0), new Point(x, size.Height));
        }

        // Drawn at the same place as the frozen-left block's right edge, which VerticalLines
        // leaves out; it uses the cached widths, so it needs a prior arrange.
        if (FrozenLeftWidth > 0)
        {
            var frozenLeft = FrozenLeftWidth + HorizontalOffset;
            context.DrawLine(new Pen(brush, 2), new Point(frozenLeft, 0), new Point(frozenLeft, size.Height));
        }
    }

    /// <summary>
    /// Every x a column separator line should sit at, walking the visible
    /// columns in order.
    /// </summary>
    internal IEnumerable<double> VerticalLines(double width)
    {
        // Evaluated lazily, so values are read when the caller enumerates.
        var visible = VisibleColumns;
        var frozenLeft = 0d;
        var frozenRight = 0d;

        foreach (var column in visible)
        {
            if (column.Freeze == ColumnFreeze.Left)
            {
                frozenLeft += column.Width;
            }
            else if (column.Freeze == ColumnFreeze.Right)
            {
                frozenRight += column.Width;
            }
        }

        var totalWidth = 0d;
        foreach (var column in visible)
        {
            totalWidth += column.Width;
        }

        var candidateLeft = ViewportWidth > 0 ? ViewportWidth : totalWidth;
        // Scrolling band in strip coordinates: offset 100, frozenLeft 80, viewport 500,
        // frozenRight 60 gives 180 to 540.
        var scrollStart = HorizontalOffset + frozenLeft;
        var scrollEnd = HorizontalOffset + candidateLeft - frozenRight;

        var x = 0d; // unshifted (measure-time) x
        var leftX = HorizontalOffset;
        var rightX = scrollEnd;

        foreach (var column in visible)
        {
            x += column.Width; // always account width, even for skipped edges

            switch (column.Freeze)
            {
                case ColumnFreeze.Left:
                    leftX += column.Width;
                    // Yields each frozen-left right edge except the last, which equals scrollStart
                    // and gets the heavy divider.
                    if (leftX < scrollStart)
                    {
                        yield return leftX;
                    }

                    break;
                case ColumnFreeze.Right:
                    // Yields each frozen-right column's left edge, starting at scrollEnd, so the
                    // band's right boundary always gets a line.
                    yield return rightX;
                    rightX += column.Width;
                    break;
                default:
                    // Keeps only unfrozen edges inside the band and the given width: with the band
                    // 180 to 540, edges at 150 or 600 are skipped.
                    if (x >= scrollStart && x < scrollEnd && x < width)
                    {
                        yield return x;
                    }

                    break;
            }
        }
    }
}
