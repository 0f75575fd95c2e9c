/*
 * The rest of TbDataGrid: what the user reaches from the header and the toolbars around the grid.
 * The column menu (sort, group, value filter, fit, hide), the column chooser, the filter builder
 * and the value filter open as flyouts and write into the Source, then Rebind. Header drags drop
 * on the header (move) or on the group panel (group); the group panel lists the grouped columns.
 * BestFit measures the header and the cell texts of the view, ResetLayout puts the first widths,
 * visibility, freeze and order back. Also here: the filter row and footer strips the template
 * places, and Describe, the grid's surface description.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Surface;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.DataGrid.Data;

namespace BilesenSeti.DataGrid;

public partial class TbDataGrid
{
    /// <summary>Opens the list of columns with a check box each, for showing and hiding them.</summary>
    public void ShowColumnChooser(Control anchor)
    {
        var panel = new StackPanel { Spacing = 2 };
        foreach (var column in _columns)
        {
            var box = new CheckBox { Content = string.IsNullOrEmpty(column.Header) ? column.Name : column.Header, IsChecked = column.IsVisible };
            box.IsCheckedChanged += (_, _) =>
            {
                column.IsVisible = box.IsChecked == true;
                PublishColumns();
            };
            panel.Children.Add(box);
        }
        new Flyout { Content = new ScrollViewer { MaxHeight = 420, Content = panel } }.ShowAt(anchor);
    }

    /// <summary>Opens the filter builder on the Source's filter tree; every edit filters the rows at once.</summary>
    public void ShowFilterBuilder(Control? anchor)
    {
        if (Source is not { } source) return;
        source.FilterTree ??= new FilterGroup();
        var builder = new TbFilterBuilder { Columns = _columns, Root = source.FilterTree };
        builder.Changed += (_, _) =>
        {
            source.RefreshFilterTree();
            Rebind();
        };
        var flyout = new Flyout { Content = builder };
        // The builder's rows are wider than a flyout is by default.
        flyout.FlyoutPresenterClasses.Add("wide");
        flyout.ShowAt(anchor ?? (Control?)_header ?? this);
    }

    /// <summary>Widens every visible column to its content.</summary>
    public void BestFitAll()
    {
        foreach (var column in _columns.Where(c => c.IsVisible)) Fit(column);
        PublishColumns();
    }

    /// <summary>Widens one column to its header and the widest cell of the view.</summary>
    public void BestFit(GridColumn column)
    {
        Fit(column);
        PublishColumns();
    }

    /// <summary>Puts the columns' first order, widths, visibility and freeze back.</summary>
    public void ResetLayout()
    {
        _columns.Clear();
        _columns.AddRange(_original);
        foreach (var (column, (width, visible, freeze)) in _initial)
        {
            column.Width = width;
            column.IsVisible = visible;
            column.Freeze = freeze;
            _baseWidths[column] = width;
        }
        Source?.Refresh();
        PublishColumns();
        Rebind();
    }

    private void Fit(GridColumn column)
    {
        var typeface = new Typeface(FontFamily);
        double Width(string text, FontFamily? family, FontWeight weight) =>
            string.IsNullOrEmpty(text) ? 0 : new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(family ?? typeface.FontFamily, FontStyle.Normal, weight), FontSize, null).Width;

        // Room for the sort marker beside the title.
        var widest = Width(column.Header, null, FontWeight.SemiBold) + 24;
        var family = column.IsMonospaced ? MonoFontFamily : null;
        foreach (var row in (Source?.View ?? []).Where(IsData).Take(2000))
            widest = Math.Max(widest, Width(column.Format(row), family, FontWeight.Regular));
        column.Width = Math.Max(column.MinWidth, Math.Ceiling(widest + 2 * Tokens.Number(this, "Tb.Space.M", 8) + 2));
        _baseWidths[column] = column.Width;
    }

    private void OnColumnResized()
    {
        foreach (var column in _columns) _baseWidths[column] = column.Width;
        _display = [.. _display];
        RefreshRows();
        UpdateStrips();
    }

    private void MoveColumn(string source, string target)
    {
        var moving = _columns.FirstOrDefault(c => c.Name == source);
        var onto = _columns.FirstOrDefault(c => c.Name == target);
        if (moving is null || onto is null) return;
        // Taken out, then put at the target's place: after it when moving right, before it when moving left.
        var to = _columns.IndexOf(onto);
        _columns.Remove(moving);
        _columns.Insert(to, moving);
        PublishColumns();
    }

    /// <summary>Lets a header title dragged out of the header be dropped on <paramref name="target"/>.</summary>
    private static void AcceptColumnDrop(Control target, Action<string, Point> dropped)
    {
        DragDrop.SetAllowDrop(target, true);
        target.AddHandler(DragDrop.DragOverEvent, (_, e) =>
            e.DragEffects = e.DataTransfer.Contains(TbDataGridHeader.DragFormat) ? DragDropEffects.Move : DragDropEffects.None);
        target.AddHandler(DragDrop.DropEvent, (_, e) =>
        {
            if (e.DataTransfer.TryGetValue(TbDataGridHeader.DragFormat) is { } name) dropped(name, e.GetPosition(target));
        });
    }

    private void ShowColumnMenu(GridColumn column)
    {
        if (Source is not { } source || _header is not { } header) return;
        var menu = new MenuFlyout();
        void Item(string key, Action action)
        {
            var item = new MenuItem { Header = Loc.Get(key) };
            item.Click += (_, _) => action();
            menu.Items.Add(item);
        }

        Item("DataGrid.Menu.SortAscending", () => { source.SetSorts([new SortState(column.Name, false)]); Rebind(); });
        Item("DataGrid.Menu.SortDescending", () => { source.SetSorts([new SortState(column.Name, true)]); Rebind(); });
        Item("DataGrid.Menu.ClearSort", () => { source.SetSorts([]); Rebind(); });
        menu.Items.Add(new Separator());
        Item(source.GroupBy.Contains(column.Name) ? "DataGrid.Menu.Ungroup" : "DataGrid.Menu.Group", () => { source.ToggleGroup(column.Name); Rebind(); });
        Item("DataGrid.Menu.ValueFilter", () => ShowValueFilter(column));
        Item("DataGrid.Menu.FilterBuilder", () => ShowFilterBuilder(null));
        menu.Items.Add(new Separator());
        Item("DataGrid.Menu.BestFit", () => BestFit(column));
        Item("DataGrid.Menu.Hide", () => { column.IsVisible = false; PublishColumns(); });
        Item("DataGrid.Menu.Columns", () => ShowColumnChooser(header));
        menu.ShowAt(header, true);
    }

    private void ShowValueFilter(GridColumn column)
    {
        if (Source is not { } source) return;
        var panel = new TbValueFilterPanel
        {
            Title = column.Header,
            Values = source.DistinctValues(column),
            Selected = source.ValueFilter(column.Name),
        };
        var flyout = new Flyout { Content = panel };
        panel.ApplyRequested += (_, _) =>
        {
            // Every value ticked is the same as no filter.
            source.SetValueFilter(column.Name, panel.AllSelected ? null : panel.SelectedValues);
            Rebind();
            flyout.Hide();
        };
        panel.ClearRequested += (_, _) =>
        {
            source.SetValueFilter(column.Name, null);
            Rebind();
            flyout.Hide();
        };
        flyout.ShowAt(_header ?? (Control)this, true);
    }

    /// <summary>The grouped columns as chips: the title flips the group order, ✕ ungroups; a hint when nothing is grouped.</summary>
    private void UpdateGroupPanel()
    {
        if (_groupPanel is not { } panel) return;
        panel.Children.Clear();
        if (Source is not { } source || source.GroupBy.Count == 0)
        {
            panel.Children.Add(new TextBlock { Text = Loc.Get("DataGrid.GroupPanel"), Opacity = 0.7, VerticalAlignment = VerticalAlignment.Center });
            return;
        }
        foreach (var name in source.GroupBy)
        {
            var header = _columns.FirstOrDefault(c => c.Name == name)?.Header ?? name;
            var order = new Button { Content = header + (source.GroupDescending(name) ? "  ▼" : "  ▲") };
            order.Click += (_, _) => { source.ToggleGroupSort(name); Rebind(); };
            var remove = new Button { Content = "✕" };
            remove.Click += (_, _) => { source.ToggleGroup(name); Rebind(); };
            panel.Children.Add(new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2, Margin = new Thickness(0, 0, 8, 0), Children = { order, remove } });
        }
    }

    /// <summary>What the grid shows: its columns with their sort and grouping, the filters in force, the search, and the row and selection counts.</summary>
    public SurfaceDescription Describe() => new()
    {
        Kind = SurfaceKind.List,
        Name = Name ?? string.Empty,
        Columns =
        [
            .. _columns.Select(c => new ColumnDescription
            {
                Name = c.Name,
                Label = c.Header,
                Kind = ColumnKindNames.NameOf(c.Kind),
                Visible = c.IsVisible,
                Sort = Source?.Sorts.FirstOrDefault(s => s.Column == c.Name) is { } sort ? sort.Descending ? "desc" : "asc" : null,
                Grouped = Source?.GroupBy.Contains(c.Name) == true,
            })
        ],
        Filters = [.. DescribeFilters()],
        Search = Source?.Search,
        RowCount = (Source?.View ?? []).Count(IsData),
        SelectedCount = SelectedItems.Count,
    };

    private IEnumerable<string> DescribeFilters()
    {
        if (Source is not { } source) yield break;
        string HeaderOf(string name) => _columns.FirstOrDefault(c => c.Name == name)?.Header ?? name;
        foreach (var (name, text) in source.ColumnFilters) yield return HeaderOf(name) + ": " + text;
        foreach (var column in _columns)
            if (source.ValueFilter(column.Name) is { } values) yield return column.Header + ": " + string.Join(", ", values);
        if (source.FilterTree is { Children.Count: > 0 } tree) yield return TbFilterBuilder.Summarize(tree, _columns);
    }

    private void OnSearchChanged(string? text)
    {
        if (Source is not { } source || source.Search == text) return;
        source.Search = text;
        Rebind();
    }

    /// <summary>The distinct texts of the visible text columns, for the search box to offer.</summary>
    private List<string> SearchSuggestions()
    {
        if (Source is not { } source) return [];
        var columns = source.Columns.Where(c => c.IsVisible && c.Kind == ColumnKind.Text).ToList();
        return [.. source.Rows.SelectMany(r => columns.Select(c => c.Format(r)))
            .Where(t => !string.IsNullOrWhiteSpace(t))
            .Distinct(StringComparer.Ordinal)
            .OrderBy(t => t, NaturalStringComparer.Instance)
            .Take(1000)];
    }
}

/// <summary>The filter row under the header: one text box per column, written into <see cref="GridSource.SetColumnFilter"/>.</summary>
internal sealed class GridFilterStrip : StripBase
{
    public GridSource? Source { get; set; }

    /// <summary>Called after a filter text changed the Source.</summary>
    public Action? Changed { get; set; }

    protected override string TextFor(GridColumn column) => string.Empty;

    protected override Control CreateCell()
    {
        var box = new TextBox { MinHeight = 0, Padding = new Thickness(CellPadding / 2, 0), VerticalContentAlignment = VerticalAlignment.Center };
        box.TextChanged += (_, _) =>
        {
            if (box.Tag is not string name || Source is not { } source) return;
            var text = string.IsNullOrWhiteSpace(box.Text) ? string.Empty : box.Text;
            if ((source.ColumnFilters.GetValueOrDefault(name) ?? string.Empty) == text) return;
            source.SetColumnFilter(name, text);
            Changed?.Invoke();
        };
        return box;
    }

    protected override void FillCell(Control cell, GridColumn column)
    {
        if (cell is not TextBox box) return;
        box.Tag = column.IsIndicator ? null : column.Name;
        box.IsVisible = !column.IsIndicator;
        var text = Source?.ColumnFilters.GetValueOrDefault(column.Name) ?? string.Empty;
        if ((string.IsNullOrWhiteSpace(box.Text) ? string.Empty : box.Text) != text) box.Text = text;
    }
}

/// <summary>The footer under the rows: each column's total, as <see cref="TextOf"/> gives it.</summary>
internal sealed class GridFooterStrip : PaintedStrip
{
    public Func<GridColumn, string>? TextOf { get; set; }

    protected override string TextFor(GridColumn column) => TextOf?.Invoke(column) ?? string.Empty;

    protected override void StyleCell(TextBlock cell, GridColumn column)
    {
        cell.FontWeight = FontWeight.SemiBold;
        cell.Foreground = CellForeground;
    }

    public override void Render(DrawingContext context)
    {
        context.FillRectangle(BandBackground ?? Brushes.Transparent, new Rect(Bounds.Size));
        DrawLines(context, Bounds.Size);
        if (LineBrush is { } line)
            context.DrawLine(new Pen(line, 1), new Point(0, 0.5), new Point(Bounds.Width, 0.5));
    }
}
