/*
 * Paints the grid's header strip on top of PaintedStrip: band rows built from each visible
 * column's BandPath sit above one title row, whose cell text is the header plus a marker taken
 * from Sorts. The pointer handlers share press and resize fields as a small state machine. A press
 * on a column's right edge starts a resize or, on a double click, asks for best fit. A press on a
 * title is kept until it either becomes a drag, once the pointer moves far enough, or a sort
 * request on release. Sorting, fitting, selecting and moving are left to the handlers of the
 * raised events; the strip itself only changes a column's Width while resizing.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.DataGrid.Data;

namespace BilesenSeti.DataGrid;

/// <summary>Başlık şeridi — <see cref="TbDataGrid"/>'in içinde. Sütun başlıkları, sıralama işaretleri (▲/▼ + kaçıncı) ve üstte bant satırları. Başlığa tıklamak sıralama ister, kenardan sürüklemek genişliği değiştirir, kenara çift tık en uygun genişliği ister, sağ tık sütun menüsünü ister, başlığı sürüklemek sütunu taşır.</summary>
public sealed class TbDataGridHeader : PaintedStrip
{
    public static readonly StyledProperty<IReadOnlyList<SortState>?> SortsProperty =
        AvaloniaProperty.Register<TbDataGridHeader, IReadOnlyList<SortState>?>(nameof(Sorts));

    /// <summary>Seçim kutularının durumu — tümü/hiçbiri/kısmen (null = kısmen).</summary>
    public static readonly StyledProperty<bool?> SelectAllStateProperty =
        AvaloniaProperty.Register<TbDataGridHeader, bool?>(nameof(SelectAllState), false);

    /// <summary>Sürüklenen sütunun adını taşıyan veri biçimi.</summary>
    public static readonly DataFormat<string> DragFormat = DataFormat.CreateStringApplicationFormat("bilesenseti-column");

    /// <summary>
    /// Fixed culture for the band titles' FormattedText, independent of the current UI culture.
    /// </summary>
    private static readonly CultureInfo Culture = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// A press becomes a column drag only after the pointer moves at least this many pixels on one
    /// axis; smaller moves still count as a click that sorts.
    /// </summary>
    private const double DragThreshold = 6d;
    /// <summary>
    /// A pointer within this many pixels of a column's right edge, on either side, counts as being
    /// on that edge.
    /// </summary>
    private const double EdgeTolerance = 4d;

    /// <summary>
    /// Press state kept from pressed to released: the original event is needed later to start the
    /// drag and to read Shift as it was at the press, and _dragged blocks both a second drag and
    /// the sort on release.
    /// </summary>
    private PointerPressedEventArgs? _pressEvent;
    private Point? _pressPoint;
    private GridColumn? _candidate;
    private bool _dragged;
    /// <summary>
    /// The width is set from the total offset since the press, not by adding small steps, so the
    /// starting pointer X and width are stored.
    /// </summary>
    private GridColumn? _resizing;
    private double _resizeStartX;
    private double _resizeStartWidth;

    static TbDataGridHeader()
    {
        // Sorts changes the title text, because TextFor appends the marker, so cells must be
        // measured again; the select-all box is only painted in Render, so its state needs just a
        // redraw.
        AffectsMeasure<TbDataGridHeader>(SortsProperty);
        AffectsRender<TbDataGridHeader>(SelectAllStateProperty);
    }

    public bool? SelectAllState { get => GetValue(SelectAllStateProperty); set => SetValue(SelectAllStateProperty, value); }
    /// <summary>Seçim kutusuna tıklandı — tümünü seçme istenci (<see cref="TbDataGrid"/> yapar).</summary>
    public event EventHandler? SelectAllRequested;

    /// <summary>Hangi sütun, hangi yönde, hangi öncelikle sıralı — üstten alttan. Çağırandan gelir; şerit yalnız çizer. Boşsa hiç ok yok.</summary>
    public IReadOnlyList<SortState>? Sorts { get => GetValue(SortsProperty); set => SetValue(SortsProperty, value); }

    /// <summary>Başlığa tıklandı — <c>shift</c> basılıysa <c>true</c>: çok sütunlu sıralama. Gerçek iş çağıranda.</summary>
    public event EventHandler<(string Column, bool Additive)>? SortRequested;

    /// <summary>Sütun başlığına sağ basıldı — sütun menüsü istendi. Fare konumu da gider.</summary>
    public event EventHandler<(GridColumn Column, Point Position)>? MenuRequested;

    /// <summary>Sütun kenarına çift tık — sütuna otomatik genişlik; hesabı çağıran yapar.</summary>
    public event EventHandler<GridColumn>? BestFitRequested;

    /// <summary>Sütun genişliği değişti — sürüklerken ve bırakınca.</summary>
    public event EventHandler? ColumnResized;

    /// <summary>Sütun sürüklenip başka bir sütunun üstüne bırakıldı: kaynak ve hedef sütun adları. Taşımayı çağıran yapar.</summary>
    public event EventHandler<(string Source, string Target)>? ColumnMoved;

    /// <summary>En az bir sütunun <see cref="GridColumn.BandPath"/>'i varsa üstte bant satırları vardır.</summary>
    public bool HasBands => BandDepth > 0;

    /// <summary>En derin bant yolunun katman sayısı — hiç bant yoksa 0.</summary>
    public int BandDepth
    {
        get
        {
            // Recounted from the visible columns on every read: paths ["A","B"] and ["A"] give a
            // depth of 2.
            var n = 0;
            foreach (var c in VisibleColumns) n = Math.Max(n, c.BandPath.Count);
            return n;
        }
    }

    /// <summary>Her bant katmanı için bir satır, altında asıl başlık satırı.</summary>
    protected override double StripHeight => RowHeight * (BandDepth + 1);

    /// <summary>Başlık hücreleri bant satırlarının altındaki son satırda durur.</summary>
    protected override (double Y, double Height) CellVertical(double total)
    {
        // Splits the height into equal rows and gives the cells only the last one: a total of 90
        // with 2 band levels gives rows of 30, so cells get top 60 and height 30.
        var levels = BandDepth;
        if (levels == 0) return (0, total);
        var row = total / (levels + 1);
        return (row * levels, row);
    }

    /// <summary>Bant satırlarını çizer. Bir katmanda ardışık, aynı yol önekine ve aynı dondurma durumuna sahip sütunlar tek bant olur; bant adı görünen kısmın ortasına, bandın içinde kalacak biçimde yazılır.</summary>
    private void DrawBands(DrawingContext context)
    {
        var levels = BandDepth;
        if (levels == 0) return;
        var foreground = CellForeground;
        if (foreground is null) return;

        var rowHeight = Bounds.Height / (levels + 1);
        var columns = VisibleColumns;
        for (var layer = 0; layer < levels; layer++)
        {
            var top = rowHeight * layer;
            var i = 0;
            while (i < columns.Count)
            {
                // Runs are grouped greedily from left to right while the joined path up to this
                // layer and the freeze state stay the same, so one band name split by a frozen
                // column or by another path yields separate bands.
                var prefix = Prefix(columns[i], layer);
                var freeze = columns[i].Freeze;
                var start = i;
                while (i < columns.Count && Prefix(columns[i], layer) == prefix && columns[i].Freeze == freeze) i++;

                // A column whose path is shorter than this layer still forms a run, because Prefix
                // keeps its whole path, but it has no name here; nothing is drawn, and i is
                // already past the run.
                var name = layer < columns[start].BandPath.Count ? columns[start].BandPath[layer] : string.Empty;
                if (string.IsNullOrEmpty(name)) continue;

                var left = LeftEdgeOf(columns[start]);
                var width = columns.Skip(start).Take(i - start).Sum(c => c.Width);
                if (LineBrush is { } separator)
                    context.DrawLine(new Pen(separator, 1), new Point(left + width, top), new Point(left + width, top + rowHeight));

                var text = new FormattedText(name, Culture, FlowDirection.LeftToRight,
                    new Typeface(FontFamily.Default, FontStyle.Normal, FontWeight.SemiBold, FontStretch.Normal),
                    Tokens.Number(this, "Tb.FontSize.M", 12d), foreground);

                // Text is centred in the part of the band that is on screen; for scrolling bands
                // that part starts after the frozen left area and ends before the frozen right
                // one. Example: left 100, width 300, HorizontalOffset 150, FrozenLeftWidth 50,
                // viewport 400 and no right freeze give the range 200 to 400.
                var scrollable = freeze == ColumnFreeze.None;
                var visibleLeft = Math.Max(left, scrollable ? HorizontalOffset + FrozenLeftWidth : left);
                var visibleRight = Math.Min(left + width,
                    HorizontalOffset + (ViewportWidth > 0 ? ViewportWidth : width) - (scrollable ? FrozenRightWidth : 0));
                // When no part of the band is in view, the whole band is used so the centring
                // still has a range.
                if (visibleRight <= visibleLeft)
                {
                    visibleLeft = left;
                    visibleRight = left + width;
                }

                // Continuing the example, text 60 wide starts at 200 + (200 − 60) / 2 = 270; the
                // clamps then keep it CellPadding inside both ends, with the left end winning.
                var x = visibleLeft + Math.Max(0, (visibleRight - visibleLeft - text.Width) / 2);
                x = Math.Min(x, left + width - text.Width - CellPadding);
                x = Math.Max(x, left + CellPadding);
                context.DrawText(text, new Point(x, top + (rowHeight - text.Height) / 2));
            }

            if (LineBrush is { } line)
                context.DrawLine(new Pen(line, 1), new Point(0, top + rowHeight), new Point(Bounds.Width, top + rowHeight));
        }
    }

    /// <summary>
    /// Keys a band run by joining the first layer + 1 path parts with a control-character
    /// separator; every column with an empty path gets the same fixed key, so neighbouring unbanded
    /// columns group together.
    /// </summary>
    private static string Prefix(GridColumn column, int layer)
    {
        var path = column.BandPath;
        if (path.Count == 0) return "\0unbanded";
        return string.Join('\u0001', path.Take(layer + 1));
    }

    protected override string TextFor(GridColumn column)
    {
        // The indicator column shows no title; Render draws the select-all box there instead.
        if (column.IsIndicator) return string.Empty;
        return column.Header + SortMarker(column.Name);
    }

    /// <summary>
    /// Priority is the position in Sorts. With one sort only the arrow is added; with more, the
    /// arrow carries a 1-based rank, so [Name ascending, Age descending] gives Age "  ▼2". A column
    /// not in the list gets nothing.
    /// </summary>
    internal string SortMarker(string columnName)
    {
        var sorts = Sorts;
        if (sorts is null || sorts.Count <= 0) return string.Empty;
        for (var i = 0; i < sorts.Count; i++)
        {
            if (sorts[i].Column != columnName) continue;
            var arrow = sorts[i].Descending ? "▼" : "▲";
            if (sorts.Count <= 1) return "  " + arrow;
            return "  " + arrow + (i + 1).ToString(CultureInfo.InvariantCulture);
        }
        return string.Empty;
    }

    protected override void StyleCell(TextBlock cell, GridColumn column)
    {
        cell.FontWeight = FontWeight.SemiBold;
        cell.FontFamily = FontFamily.Default;
        cell.Foreground = CellForeground;
    }

    /// <summary>
    /// Edges are tested before titles, so a press near a border resizes rather than sorts.
    /// </summary>
    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        base.OnPointerPressed(e);
        var position = e.GetPosition(this);

        var edge = ColumnAtEdge(position.X);
        if (edge is not null && e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
        {
            // The second press of a double click asks for best fit and does not begin a resize.
            if (e.ClickCount == 2)
            {
                BestFitRequested?.Invoke(this, edge);
                e.Handled = true;
                return;
            }
            _resizing = edge;
            _resizeStartX = position.X;
            _resizeStartWidth = edge.Width;
            // Capture keeps the move and release events coming here even when the pointer leaves
            // the strip mid-resize.
            e.Pointer.Capture(this);
            return;
        }

        var column = ColumnAt(position.X);
        // Empty space and the indicator column never sort or drag; a left press on the indicator
        // asks for select-all only when selection boxes are shown.
        if (column is null || column.IsIndicator)
        {
            if (ShowSelectionBoxes && column is { IsIndicator: true }
                && e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
            {
                SelectAllRequested?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
            }
            return;
        }

        // A right press records no press state, so its release does not sort.
        if (e.GetCurrentPoint(this).Properties.IsRightButtonPressed)
        {
            MenuRequested?.Invoke(this, (column, position));
            return;
        }

        _pressPoint = position;
        _pressEvent = e;
        _candidate = column;
        _dragged = false;
    }

    protected override async void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);
        var position = e.GetPosition(this);

        // A resize whose button was released where this strip could not see it ends here.
        if (_resizing is not null && !e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
        {
            _resizing = null;
            e.Pointer.Capture(null);
            ColumnResized?.Invoke(this, EventArgs.Empty);
        }

        if (_resizing is { } resizing)
        {
            // Start width 120, press at 300, pointer at 260 gives 80; a pointer at 200 gives 20,
            // which a MinWidth of 50 raises to 50.
            resizing.Width = Math.Max(resizing.MinWidth, _resizeStartWidth + (position.X - _resizeStartX));
            ColumnResized?.Invoke(this, EventArgs.Empty);
            InvalidateMeasure();
            return;
        }

        Cursor = ColumnAtEdge(position.X) is not null ? new Cursor(StandardCursorType.SizeWestEast) : Cursor.Default;

        if (_pressPoint is not { } start || _candidate is not { } candidate || _pressEvent is not { } press || _dragged)
            return;

        var delta = e.GetPosition(this) - start;
        // A move of (4, 5) stays a possible click; (7, 0) starts the drag.
        if (Math.Abs(delta.X) < DragThreshold && Math.Abs(delta.Y) < DragThreshold) return;

        // Set before the await, so later moves start no second drag and the release does not sort.
        _dragged = true;
        var data = new DataTransfer();
        data.Add(DataTransferItem.Create(DragFormat, candidate.Name));
        try
        {
            await DragDrop.DoDragDropAsync(press, data, DragDropEffects.Move);
        }
        catch (Exception ex) when (ex is InvalidOperationException or NotSupportedException)
        {
        }
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        base.OnPointerReleased(e);
        // Ending a resize releases capture and raises ColumnResized once more after the ones sent
        // while moving.
        if (_resizing is not null)
        {
            _resizing = null;
            e.Pointer.Capture(null);
            ColumnResized?.Invoke(this, EventArgs.Empty);
            return;
        }

        // A press that never passed the threshold is a click; it is additive when Shift was held
        // at the press, not at the release.
        if (!_dragged && _candidate is { } candidate)
        {
            var additive = _pressEvent?.KeyModifiers.HasFlag(KeyModifiers.Shift) ?? false;
            SortRequested?.Invoke(this, (candidate.Name, additive));
        }

        // Reset on every release, so the next press starts clean.
        _pressPoint = null;
        _pressEvent = null;
        _candidate = null;
        _dragged = false;
    }

    /// <summary>
    /// Returns the first visible column whose right edge is within EdgeTolerance of x; if that
    /// column is the indicator, the search stops with null, so that edge never resizes. An
    /// unfrozen edge scrolled under a frozen column is hidden and skipped.
    /// </summary>
    private GridColumn? ColumnAtEdge(double x)
    {
        foreach (var column in VisibleColumns)
        {
            var right = LeftEdgeOf(column) + column.Width;
            if (column.Freeze == ColumnFreeze.None && ColumnAt(right - 1) != column) continue;
            if (Math.Abs(x - right) <= EdgeTolerance)
                return column.IsIndicator ? null : column;
        }
        return null;
    }

    /// <summary>
    /// A drop on the source column itself or on empty space raises nothing.
    /// </summary>
    internal void NotifyMove(string source, double x)
    {
        var target = ColumnAt(x);
        if (target is not null && target.Name != source)
            ColumnMoved?.Invoke(this, (source, target.Name));
    }

    public override void Render(DrawingContext context)
    {
        // Each layer paints over the previous one: background, bands, DrawLines, the select-all
        // box, then the bottom border.
        context.FillRectangle(BandBackground ?? Brushes.Transparent, new Rect(Bounds.Size));
        DrawBands(context);
        DrawLines(context, Bounds.Size);

        if (ShowSelectionBoxes)
        {
            var indicator = VisibleColumns.FirstOrDefault(c => c.IsIndicator);
            if (indicator is not null)
            {
                // The box takes the title row from CellVertical, so with bands it fills only the
                // bottom row.
                var (top, height) = CellVertical(Bounds.Height);
                DrawSelectionBox(context, new Rect(LeftEdgeOf(indicator), top, indicator.Width, height), SelectAllState);
            }
        }

        // Drawn half a pixel up so the 1-pixel pen covers one whole pixel row inside the bounds.
        if (LineBrush is { } line)
            context.DrawLine(new Pen(line, 1), new Point(0, Bounds.Height - 0.5), new Point(Bounds.Width, Bounds.Height - 0.5));
    }
}
