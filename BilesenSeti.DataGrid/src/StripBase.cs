/*
 * Lays out one text cell per visible column in a horizontal strip, keeping frozen-left and
 * frozen-right cells fixed on screen while unfrozen cells scroll inside a clipping container.
 * Measure sizes a reusable cell pool to the visible columns and parents each cell by its freeze
 * setting, then fills and measures it. Arrange places the cells from HorizontalOffset and
 * ViewportWidth. Derived strips supply the text and can hook cell creation, styling and
 * post-measure steps. Measure must run for the current column list before arrange, because both
 * index the pool by column position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.VisualTree;
using BilesenSeti.DataGrid.Columns;

namespace BilesenSeti.DataGrid;

/// <summary>The two strips above the row area - group band and header.</summary>
public abstract class StripBase : Control
{
    /// <summary>
    /// Pool entry i serves the i-th visible column as of the last measure; ArrangeOverride relies
    /// on that pairing.
    /// </summary>
    private readonly List<Control> _cells = new();
    /// <summary>
    /// Clipping confines unfrozen cells to the band between the frozen-left and frozen-right
    /// blocks, so scrolled-away cells do not draw over frozen ones.
    /// </summary>
    private readonly CellContainer _scrollingContainer = new() { ClipToBounds = true };
    /// <summary>
    /// Guards the one-time adding of the container in MeasureOverride.
    /// </summary>
    private bool _containerAdded;
    /// <summary>
    /// Cached by ArrangeOverride so drawing code can read the frozen widths without walking the
    /// columns again.
    /// </summary>
    private double _frozenLeftWidth;
    private double _frozenRightWidth;

    public static readonly StyledProperty<IReadOnlyList<GridColumn>?> ColumnsProperty =
        AvaloniaProperty.Register<StripBase, IReadOnlyList<GridColumn>?>(nameof(Columns));

    public static readonly StyledProperty<double> HorizontalOffsetProperty =
        AvaloniaProperty.Register<StripBase, double>(nameof(HorizontalOffset));

    public static readonly StyledProperty<double> ViewportWidthProperty =
        AvaloniaProperty.Register<StripBase, double>(nameof(ViewportWidth));

    /// <summary>
    /// Default 30.
    /// </summary>
    public static readonly StyledProperty<double> RowHeightProperty =
        AvaloniaProperty.Register<StripBase, double>(nameof(RowHeight), 30d);

    static StripBase()
    {
        // Column changes can resize or reparent the pool, so they need a measure; offset and
        // viewport changes only move cells, so an arrange is enough.
        AffectsMeasure<StripBase>(ColumnsProperty, RowHeightProperty);
        AffectsArrange<StripBase>(HorizontalOffsetProperty, ViewportWidthProperty);
        AffectsRender<StripBase>(HorizontalOffsetProperty, ColumnsProperty, ViewportWidthProperty);
    }

    /// <summary>
    /// The columns, in display order.
    /// </summary>
    public IReadOnlyList<GridColumn>? Columns
    {
        get => GetValue(ColumnsProperty);
        set => SetValue(ColumnsProperty, value);
    }

    /// <summary>The viewport's own horizontal scroll offset, in pixels.</summary>
    public double HorizontalOffset
    {
        get => GetValue(HorizontalOffsetProperty);
        set => SetValue(HorizontalOffsetProperty, value);
    }

    /// <summary>The viewport's own width, in pixels.</summary>
    public double ViewportWidth
    {
        get => GetValue(ViewportWidthProperty);
        set => SetValue(ViewportWidthProperty, value);
    }

    /// <summary>
    /// Cell height, default 30.
    /// </summary>
    public double RowHeight
    {
        get => GetValue(RowHeightProperty);
        set => SetValue(RowHeightProperty, value);
    }

    /// <summary><see cref="Columns"/>, materialised, hidden ones gone.</summary>
    protected IReadOnlyList<GridColumn> VisibleColumns =>
        Columns?.Where(c => c.IsVisible).ToList() ?? new List<GridColumn>();

    /// <summary>
    /// Text for one column's cell.
    /// </summary>
    protected abstract string TextFor(GridColumn column);

    /// <summary>
    /// Per-cell styling hook; the base does nothing here.
    /// </summary>
    protected virtual void StyleCell(TextBlock cell, GridColumn column)
    {
    }

    /// <summary>
    /// One freshly created cell.
    /// </summary>
    protected virtual Control CreateCell() =>
        new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
            Padding = new Thickness(CellPadding, 0)
        };

    /// <summary>
    /// Per-cell text, alignment and the strip's own <see cref="StyleCell"/>.
    /// </summary>
    protected virtual void FillCell(Control cell, GridColumn column)
    {
        // Only TextBlock cells are filled, so a CreateCell override returning another control also
        // needs its own FillCell.
        if (cell is not TextBlock text)
        {
            return;
        }

        text.Text = TextFor(column);
        text.TextAlignment = column.IsRightAligned
            ? TextAlignment.Right
            : TextAlignment.Left;
        StyleCell(text, column);
    }

    /// <summary>
    /// Grows or shrinks the cell pool, parents each cell, and fills and
    /// measures it from <see cref="VisibleColumns"/>. The width is the
    /// plain column sum.
    /// </summary>
    protected override Size MeasureOverride(Size availableSize)
    {
        // Runs once; the container then stays a child for the strip's lifetime, even when no
        // column is unfrozen.
        if (!_containerAdded)
        {
            VisualChildren.Add(_scrollingContainer);
            LogicalChildren.Add(_scrollingContainer);
            _containerAdded = true;
        }

        var columns = VisibleColumns;
        // The pool is sized before reparenting and filling, because both index _cells by column
        // position.
        MatchCellCount(columns.Count);
        ArrangeContainers(columns);

        for (var i = 0; i < columns.Count; i++)
        {
            var column = columns[i];
            FillCell(_cells[i], column);
            // Measuring at the column width lets the ellipsis trimming from CreateCell apply to
            // long text.
            _cells[i].Measure(new Size(column.Width, availableSize.Height));
            CellMeasured(_cells[i], column);
        }

        // Desired width is the full column sum, not the viewport, and the height ignores the
        // available height.
        return new Size(columns.Sum(c => c.Width), StripHeight);
    }

    /// <summary>
    /// Per-cell step after the cell has been measured; does nothing here.
    /// </summary>
    protected virtual void CellMeasured(Control cell, GridColumn column)
    {
    }

    /// <summary>
    /// The visible column whose arranged span holds <paramref name="x"/>.
    /// </summary>
    internal GridColumn? ColumnAt(double x)
    {
        // Tests spans using arranged positions, which are not clipped to the scrolling container,
        // so frozen columns are tested before unfrozen ones and win among overlapping spans.
        foreach (var column in VisibleColumns.OrderBy(c => c.Freeze == ColumnFreeze.None))
        {
            var left = LeftEdgeOf(column);
            if (x >= left && x < left + column.Width)
            {
                return column;
            }
        }

        return null;
    }

    /// <summary>
    /// Places frozen-left cells at their position shifted by the offset,
    /// frozen-right cells against the viewport's right edge, and unfrozen
    /// cells inside <see cref="_scrollingContainer"/>.
    /// </summary>
    protected override Size ArrangeOverride(Size finalSize)
    {
        var columns = VisibleColumns;
        // With two frozen-left columns of 40 each, frozenLeft is 80.
        var frozenLeft = columns.Where(c => c.Freeze == ColumnFreeze.Left).Sum(c => c.Width);
        var frozenRight = columns.Where(c => c.Freeze == ColumnFreeze.Right).Sum(c => c.Width);
        var totalWidth = columns.Sum(c => c.Width);
        // A viewport of zero or less means no width was given, so the strip acts as if every
        // column fits.
        var viewport = ViewportWidth > 0 ? ViewportWidth : totalWidth;
        // Left edge of the frozen-right block: offset 100, viewport 500, frozenRight 60 gives 540.
        var verticalOriginX = HorizontalOffset + viewport - frozenRight;
        var rightEdge = 0d; // where the next frozen-right cell's left edge is

        // With offset 100, frozenLeft 80 and the numbers above, the container spans 180 to 540 and
        // is 360 wide.
        var containerX = HorizontalOffset + frozenLeft;
        var containerWidth = Math.Max(0, viewport - frozenLeft - frozenRight);
        var (yPos, cellHeight) = CellVertical(finalSize.Height);
        _scrollingContainer.Arrange(new Rect(containerX, yPos, containerWidth, cellHeight));

        var logicalX = 0d; // unshifted left edge of the next cell, as measured

        for (var i = 0; i < columns.Count; i++)
        {
            var column = columns[i];
            double x;

            switch (column.Freeze)
            {
                case ColumnFreeze.Left:
                    // Adding the offset cancels the scroll, so the cell keeps its on-screen
                    // position.
                    x = logicalX + HorizontalOffset;
                    break;
                case ColumnFreeze.Right:
                    // Frozen-right cells stack from the block's left edge in display order, so the
                    // first starts at 540 in the example.
                    x = verticalOriginX + rightEdge;
                    rightEdge += column.Width;
                    break;
                default:
                    // Unfrozen cells keep their unshifted position; scrolling moves the strip
                    // under the viewport.
                    x = logicalX;
                    break;
            }

            (yPos, cellHeight) = CellVertical(finalSize.Height);
            if (column.Freeze == ColumnFreeze.None)
            {
                // Place takes container-relative coordinates: a cell at 200 with containerX 180
                // lands at 20.
                _scrollingContainer.Place(_cells[i], new Rect(x - containerX, 0, column.Width, cellHeight));
            }
            else
            {
                _cells[i].Arrange(new Rect(x, yPos, column.Width, cellHeight));
            }

            // Advances for frozen columns too, so unfrozen positions count every earlier column.
            logicalX += column.Width;
        }

        // Frozen widths are saved only here, so they lag until the next arrange.
        _frozenLeftWidth = frozenLeft;
        _frozenRightWidth = frozenRight;

        return new Size(totalWidth, finalSize.Height);
    }

    /// <summary>
    /// Total width of the frozen-left columns, as of the last arrange.
    /// </summary>
    protected double FrozenLeftWidth => _frozenLeftWidth;

    /// <summary>
    /// Total width of the frozen-right columns, as of the last arrange.
    /// </summary>
    protected double FrozenRightWidth => _frozenRightWidth;

    /// <summary>
    /// Same three-case walk as <see cref="ArrangeOverride"/>, returning
    /// one column's arranged left edge. <paramref name="wanted"/> is
    /// matched by reference.
    /// </summary>
    protected double LeftEdgeOf(GridColumn wanted)
    {
        var columns = VisibleColumns;
        var viewport = ViewportWidth > 0 ? ViewportWidth : columns.Sum(c => c.Width);
        var verticalOriginX = HorizontalOffset + viewport - columns.Where(c => c.Freeze == ColumnFreeze.Right).Sum(c => c.Width);
        var rightEdge = 0d;
        var logicalX = 0d;

        foreach (var column in columns)
        {
            double x;
            switch (column.Freeze)
            {
                case ColumnFreeze.Left:
                    x = logicalX + HorizontalOffset;
                    break;
                case ColumnFreeze.Right:
                    x = verticalOriginX + rightEdge;
                    break;
                default:
                    x = logicalX;
                    break;
            }

            // The check comes before rightEdge grows, matching ArrangeOverride, which also takes x
            // before adding the width.
            if (ReferenceEquals(column, wanted))
            {
                return x;
            }

            if (column.Freeze == ColumnFreeze.Right)
            {
                rightEdge += column.Width;
            }

            logicalX += column.Width;
        }

        // A column that is not visible, or not in Columns, reports 0.
        return 0;
    }

    /// <summary>Cell text inset - 8 by default.</summary>
    protected double CellPadding =>
        Tokens.Number(this, "Tb.Space.M", 8);

    /// <summary>
    /// The cell pool itself - one control per visible column, reused
    /// across <see cref="MatchCellCount"/> grow/shrink.
    /// </summary>
    protected IReadOnlyList<Control> Cells => _cells;

    /// <summary>
    /// Strip height; <see cref="RowHeight"/> by default.
    /// </summary>
    protected virtual double StripHeight => RowHeight;

    /// <summary>
    /// A cell's vertical extent within the strip: its full height and a
    /// zero y offset by default.
    /// </summary>
    protected virtual (double Y, double Height) CellVertical(double total) => (0, total);

    /// <summary>
    /// New cells are appended unparented and ArrangeContainers parents them; surplus cells leave
    /// from the end and are detached. Kept cells are reused for whatever column now sits at their
    /// index.
    /// </summary>
    private void MatchCellCount(int count)
    {
        while (_cells.Count < count)
        {
            _cells.Add(CreateCell());
        }

        while (_cells.Count > count)
        {
            var last = _cells[^1];
            _cells.RemoveAt(_cells.Count - 1);
            Detach(last);
        }
    }

    /// <summary>
    /// An unfrozen cell lives inside <see cref="_scrollingContainer"/>;
    /// a frozen one is a plain child of the strip.
    /// </summary>
    private void ArrangeContainers(IReadOnlyList<GridColumn> columns)
    {
        for (var i = 0; i < columns.Count; i++)
        {
            var cell = _cells[i];
            var wantContainer = columns[i].Freeze == ColumnFreeze.None;
            var currentParent = cell.GetVisualParent();

            // Reparents only when a cell's freeze placement differs from its current parent, so
            // steady layouts skip the detach and re-add.
            if (wantContainer && currentParent != _scrollingContainer)
            {
                Detach(cell);
                _scrollingContainer.Children.Add(cell);
            }
            else if (!wantContainer && currentParent != this)
            {
                Detach(cell);
                VisualChildren.Add(cell);
                LogicalChildren.Add(cell);
            }
        }
    }

    /// <summary>
    /// Removes the cell's slot and every parent link, so it can be called whatever the cell's
    /// current parent.
    /// </summary>
    private void Detach(Control cell)
    {
        _scrollingContainer.Forget(cell);
        _scrollingContainer.Children.Remove(cell);
        VisualChildren.Remove(cell);
        LogicalChildren.Remove(cell);
    }
}
