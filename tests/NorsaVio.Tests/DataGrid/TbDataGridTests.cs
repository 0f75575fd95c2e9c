/*
 * The data grid's jobs as a window shows them: rows and header sorting, value filter and search,
 * grouping with totals, selection with the check boxes, and editing a cell. Each test puts a
 * TbDataGrid in a headless window and reads the painted rows back.
 */
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.DataGrid.Data;

namespace NorsaVio.Tests.DataGrid;

/// <summary>
/// Each test builds a TbDataGrid over the three Sale rows and the four columns defined here, and
/// shows it in a window. It then drives the grid with synthetic mouse and keyboard input or calls
/// on its Source, and reads back which rows the window actually paints. Click positions follow from
/// the column widths 120, 100, 100 and 80. Every action is followed by Settle, so layout and queued
/// UI work have finished before the assertions. GridDataTests also uses Sales and Columns and
/// relies on their order and values.
/// </summary>
public class TbDataGridTests
{
    /// <summary>
    /// Qty is the only settable member, so it is the only column the edit tests can change.
    /// </summary>
    internal sealed class Sale(string name, string city, decimal amount, int qty = 1)
    {
        public string Name { get; } = name;
        public string City { get; } = city;
        public decimal Amount { get; } = amount;
        public int Qty { get; set; } = qty;
    }

    /// <summary>
    /// Returns a fresh list on each call, in this order: Elma Ankara 10, Çilek İzmir 30, Armut
    /// Ankara 20, each with Qty 1.
    /// </summary>
    internal static List<Sale> Sales() =>
    [
        new("Elma", "Ankara", 10m),
        new("Çilek", "İzmir", 30m),
        new("Armut", "Ankara", 20m),
    ];

    /// <summary>
    /// The widths give left edges of 0, 120, 220 and 320 for name, city, amount and qty; the click
    /// positions in the tests rely on these.
    /// </summary>
    internal static GridColumn[] Columns() =>
    [
        GridColumnFactory.For<Sale>("name", "Ürün", s => s.Name, width: 120),
        GridColumnFactory.For<Sale>("city", "Şehir", s => s.City, width: 100),
        GridColumnFactory.For<Sale>("amount", "Tutar", s => s.Amount, ColumnKind.Money, 100, aggregate: ColumnAggregate.Sum),
        GridColumnFactory.For<Sale>("qty", "Adet", s => s.Qty, ColumnKind.Number, 80, decimals: 0,
            setter: (s, text) => int.TryParse(text, out var qty) && (s.Qty = qty) > 0),
    ];

    private static Window Show(TbDataGrid grid)
    {
        var window = new Window { Width = 800, Height = 500, Content = grid };
        window.Show();
        Settle(window);
        return window;
    }

    private static void Settle(Window window)
    {
        // Layout can queue more dispatcher work, so jobs are run again after it.
        Dispatcher.UIThread.RunJobs();
        window.UpdateLayout();
        Dispatcher.UIThread.RunJobs();
    }

    /// <summary>The data rows the grid paints, top to bottom.</summary>
    private static List<TbDataGridRow> Rows(TbDataGrid grid) =>
    [
        .. grid.GetVisualDescendants().OfType<TbDataGridRow>()
            .Where(r => r.IsEffectivelyVisible && r.Item is not null)
            .OrderBy(r => r.TranslatePoint(default, grid)!.Value.Y)
    ];

    private static List<string> Names(TbDataGrid grid) => [.. Rows(grid).Select(r => ((Sale)r.Item!).Name)];

    private static void Click(Window window, Visual target, Point at)
    {
        // The headless mouse calls take window positions, so the point is converted from the
        // target's coordinates.
        var point = target.TranslatePoint(at, window)!.Value;
        window.MouseDown(point, MouseButton.Left);
        window.MouseUp(point, MouseButton.Left);
        Settle(window);
    }

    [AvaloniaFact]
    public void Shows_rows_and_sorts_by_a_header_click()
    {
        var sales = new ObservableCollection<Sale>(Sales());
        var grid = new TbDataGrid { ItemsSource = sales, Columns = Columns() };
        var window = Show(grid);
        Assert.Equal(["Elma", "Çilek", "Armut"], Names(grid));

        var header = grid.GetVisualDescendants().OfType<TbDataGridHeader>().Single();
        // The third column (Tutar) starts at 120 + 100.
        Click(window, header, new Point(250, header.Bounds.Height / 2));
        // The first click sorts by amount ascending (10, 20, 30), and the second click reverses
        // that order.
        Assert.Equal(["Elma", "Armut", "Çilek"], Names(grid));
        Click(window, header, new Point(250, header.Bounds.Height / 2));
        Assert.Equal(["Çilek", "Armut", "Elma"], Names(grid));
        // After two clicks the sort state names amount with its flag true, which is the descending
        // direction here.
        Assert.Equal(new SortState("amount", true), grid.Source!.Sort);

        // A row added to the collection shows in its sorted place.
        sales.Add(new Sale("Kiraz", "Bursa", 25m));
        Settle(window);
        // Kiraz's 25 lands between 30 and 20 with no Refresh call.
        Assert.Equal(["Çilek", "Kiraz", "Armut", "Elma"], Names(grid));
    }

    [AvaloniaFact]
    public void Filters_by_a_value_and_by_the_search_text()
    {
        var grid = new TbDataGrid { ItemsSource = Sales(), Columns = Columns(), ShowSearchPanel = true };
        var window = Show(grid);

        // The value filter takes effect after Refresh; only the two Ankara rows remain.
        grid.Source!.SetValueFilter("city", ["Ankara"]);
        grid.Refresh();
        Settle(window);
        Assert.Equal(["Elma", "Armut"], Names(grid));
        // Describe summarises what is shown: the row count and each active filter as text.
        var described = grid.Describe();
        Assert.Equal(2, described.RowCount);
        Assert.Equal(["Şehir: Ankara"], described.Filters);

        // Clears the value filter with null; the search box change below is picked up without a
        // Refresh call.
        grid.Source.SetValueFilter("city", null);
        // Typed without the Turkish letters, still found.
        grid.GetVisualDescendants().OfType<AutoCompleteBox>().Single().Text = "CILEK";
        Settle(window);
        Assert.Equal(["Çilek"], Names(grid));
    }

    [AvaloniaFact]
    public void The_filter_builder_compares_a_money_column_and_the_summary_joins_with_ve()
    {
        var columns = Columns();
        var grid = new TbDataGrid { ItemsSource = Sales(), Columns = columns };
        var window = Show(grid);
        var tree = new FilterGroup();
        // No operator is given for amount yet; the builder sets it below.
        tree.Children.Add(new FilterCondition { Column = "amount", Value = "15" });
        tree.Children.Add(new FilterCondition { Column = "name", Operator = FilterOperator.Equals, Value = "Çilek" });
        // The grid and the builder share one tree object, so an edit in the builder reaches the
        // grid's filter.
        grid.Source!.FilterTree = tree;

        // The builder on the grid's tree, as the column menu's Filtre oluşturucu… opens it.
        var builder = new Window { Content = new TbFilterBuilder { Columns = columns, Root = tree } };
        builder.Show();
        Settle(builder);
        // The Tutar row's operator box: after its column box.
        builder.GetVisualDescendants().OfType<ComboBox>().ElementAt(1).SelectedItem = "Büyüktür";
        // Choosing the operator text in the box writes the operator straight into the shared
        // condition.
        Assert.Equal(FilterOperator.Greater, ((FilterCondition)tree.Children[0]).Operator);

        // Only Çilek passes both conditions, since its 30 is above 15 and its name matches; the
        // group's join is shown as "ve".
        grid.Refresh();
        Settle(window);
        Assert.Equal(["Çilek"], Names(grid));
        Assert.Equal(["Tutar Büyüktür “15” ve Ürün Eşittir “Çilek”"], grid.Describe().Filters);
    }

    [AvaloniaFact]
    public void A_filter_builder_given_no_tree_starts_one_with_a_single_group_row()
    {
        var builder = new TbFilterBuilder { Columns = Columns() };
        var window = new Window { Content = builder };
        window.Show();
        Settle(window);

        // Shown with no Root, the builder creates one, with a single add-condition button for its
        // one group.
        Assert.NotNull(builder.Root);
        Assert.Single(builder.GetVisualDescendants().OfType<Button>(), b => Equals(b.Content, Loc.Get("DataGrid.FilterBuilder.AddCondition")));
    }

    [AvaloniaFact]
    public void Groups_rows_with_their_totals_and_the_footer_total()
    {
        var grid = new TbDataGrid { ItemsSource = Sales(), Columns = Columns() };
        var window = Show(grid);

        // Grouping by city takes effect after Refresh; group captions carry the row count and the
        // amount sum.
        grid.Source!.ToggleGroup("city");
        grid.Refresh();
        Settle(window);

        var captions = grid.GetVisualDescendants().OfType<TextBlock>().Select(t => t.Text ?? "").ToList();
        // Ankara has Elma's 10 and Armut's 20, so 30,00; İzmir has Çilek's 30,00.
        Assert.Contains(captions, c => c.Contains("Ankara (2)") && c.Contains("30,00"));
        Assert.Contains(captions, c => c.Contains("İzmir (1)") && c.Contains("30,00"));
        // Rows come group by group, with Ankara first and source order kept within each group.
        Assert.Equal(["Elma", "Armut", "Çilek"], Names(grid));
        var footer = grid.GetVisualDescendants().OfType<Control>().Single(c => c.Name == "PART_Footer");
        // The footer sums every row: 10 + 30 + 20 = 60,00.
        Assert.Contains(footer.GetVisualDescendants().OfType<TextBlock>(), t => t.Text == "60,00");
    }

    [AvaloniaFact]
    public void Selects_rows_with_the_check_boxes_and_reports_them()
    {
        var sales = Sales();
        var grid = new TbDataGrid
        {
            ItemsSource = sales, Columns = Columns(),
            ShowSelectionBoxes = true, SelectionMode = GridSelectionMode.Multiple,
        };
        var window = Show(grid);
        var changes = 0;
        grid.SelectionChanged += (_, _) => changes++;

        var rows = Rows(grid);
        // x 18 falls on the selection check box at the row's left; each click toggles that row and
        // raises SelectionChanged.
        Click(window, rows[0], new Point(18, rows[0].Bounds.Height / 2));
        Click(window, rows[2], new Point(18, rows[2].Bounds.Height / 2));
        Assert.Equal([sales[0], sales[2]], grid.SelectedItems.Cast<Sale>());
        Assert.Equal(2, changes);

        Click(window, rows[0], new Point(18, rows[0].Bounds.Height / 2));
        Assert.Equal([sales[2]], grid.SelectedItems.Cast<Sale>());

        var header = grid.GetVisualDescendants().OfType<TbDataGridHeader>().Single();
        // The header's box at the same x selects every row.
        Click(window, header, new Point(18, header.Bounds.Height / 2));
        Assert.Equal(3, grid.SelectedItems.Count);
        // SelectWhere replaces the whole selection with the rows the predicate accepts, in source
        // order.
        grid.SelectWhere(o => o is Sale { City: "Ankara" });
        Assert.Equal([sales[0], sales[2]], grid.SelectedItems.Cast<Sale>());
    }

    [AvaloniaFact]
    public void Edits_a_cell_by_typing_and_raises_RowEditCommitted()
    {
        var sales = Sales();
        var grid = new TbDataGrid { ItemsSource = sales, Columns = Columns() };
        var window = Show(grid);
        var committed = new List<(object Item, GridColumn Column, string Text, bool Committed)>();
        var edited = 0;
        grid.RowEditCommitted += (_, e) => committed.Add(e);
        grid.CellEdited += (_, _) => edited++;

        var row = Rows(grid)[1];
        // The Adet cell: after 120 + 100 + 100.
        Click(window, row, new Point(340, row.Bounds.Height / 2));
        // The click selects the row under it.
        Assert.Same(sales[1], grid.SelectedItem);
        // Typing on a selected cell opens its editor holding the typed text.
        window.KeyTextInput("7");
        Settle(window);
        Assert.Equal("7", grid.GetVisualDescendants().OfType<TextBox>().Single(t => t.IsFocused).Text);
        // Enter commits through the column setter, raises CellEdited and RowEditCommitted once
        // each, and selects the next row.
        window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, null);
        Settle(window);

        Assert.Equal(7, sales[1].Qty);
        Assert.Equal(1, edited);
        var (item, column, text, ok) = Assert.Single(committed);
        Assert.Same(sales[1], item);
        Assert.Equal("qty", column.Name);
        Assert.Equal("7", text);
        Assert.True(ok);
        // Enter moves on to the next row.
        Assert.Same(sales[2], grid.SelectedItem);

        // Text the setter refuses leaves the value and reports a failed edit.
        row = Rows(grid)[2];
        // The next row is now selected, so the typing goes to its Adet cell, and the setter
        // refuses "x".
        window.KeyTextInput("x");
        Settle(window);
        window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, null);
        Settle(window);
        // Qty keeps its 1, and the last committed event reports failure.
        Assert.Equal(1, sales[2].Qty);
        Assert.False(committed[^1].Committed);
    }

    [AvaloniaFact]
    public void An_edited_cell_leaves_the_header_and_rows_the_grid_width()
    {
        var sales = Sales();
        var grid = new TbDataGrid { ItemsSource = sales, Columns = Columns() };
        var window = Show(grid);
        var header = grid.GetVisualDescendants().OfType<TbDataGridHeader>().Single();
        // The header's viewport width before any edit; in the 800-wide window it is over 400.
        var width = header.ViewportWidth;

        var row = Rows(grid)[0];
        // Opens and commits the Adet cell editor on the first row, with the same click and keys as
        // the edit test.
        Click(window, row, new Point(340, row.Bounds.Height / 2));
        window.KeyTextInput("5");
        Settle(window);
        window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, null);
        Settle(window);

        // The cell editor's own scroll viewer is not the list's: the strips keep the list's width.
        Assert.Equal(5, sales[0].Qty);
        Assert.True(width > 400);
        // Both the header and every row keep the width they had before the edit.
        Assert.Equal(width, header.ViewportWidth);
        Assert.All(Rows(grid), r => Assert.Equal(width, r.ViewportWidth));
    }
}
