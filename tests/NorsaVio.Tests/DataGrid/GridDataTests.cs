/*
 * The grid's data side without a window: the CSV export of what the grid shows, the pivot engine's
 * sums over rows and columns, and the filter conditions the filter builder writes.
 */
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.DataGrid.Data;
using BilesenSeti.DataGrid.Pivot;
using static NorsaVio.Tests.DataGrid.TbDataGridTests;

namespace NorsaVio.Tests.DataGrid;

/// <summary>
/// Checks the data grid's non-visual parts directly, with no window. GridSource is used with the
/// shared Sale rows and columns from TbDataGridTests, together with the CSV writer, PivotSource
/// over a small Sold record, and FilterCondition and FilterGroup. The CSV and filter tests depend
/// on what GridSource.View yields after search, sort and filter tree. The pivot tests read cells by
/// row leaf, column leaf and value index.
/// </summary>
public class GridDataTests
{
    [Fact]
    public void Csv_export_writes_the_visible_columns_of_the_rows_in_view()
    {
        var columns = Columns();
        // Hides qty, the fourth column, so the export has three columns.
        columns[3].IsVisible = false;
        // A text that Excel would run as a formula is written as text.
        var source = new GridSource(columns) { Rows = [.. Sales(), new Sale("=1+1", "Ankara", 2.5m)], Search = "ankara" };
        // One toggle sorts amount ascending: 2.5, 10, 20.
        source.ToggleSort("amount");

        // Lines are split on the platform newline; RemoveEmptyEntries drops the empty piece after
        // the last line.
        var lines = GridExport.Csv(source).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

        // Fields are separated by semicolons and use comma decimals. Amounts are written without
        // trailing zeros, 10 rather than 10,00, and the formula text gets a leading apostrophe.
        Assert.Equal(["Ürün;Şehir;Tutar", "'=1+1;Ankara;2,5", "Elma;Ankara;10", "Armut;Ankara;20"], lines);
    }

    private sealed record Sold(string City, DateTime Day, decimal Amount);

    [Fact]
    public void Pivot_sums_a_measure_over_rows_and_columns()
    {
        var source = new PivotSource();
        // Month grouping turns each date into a year-month key, so the two January sales share a
        // column.
        source.SetFields(
        [
            new PivotField { Name = "city", Header = "Şehir", Value = r => ((Sold)r).City, Role = PivotRole.Row },
            new PivotField { Name = "day", Header = "Ay", Value = r => ((Sold)r).Day, Role = PivotRole.Column, DateGrouping = PivotDateGrouping.Month },
            new PivotField { Name = "amount", Header = "Tutar", Value = r => ((Sold)r).Amount, Kind = ColumnKind.Money, Role = PivotRole.Value },
        ]);
        source.Items =
        [
            new Sold("Ankara", new DateTime(2025, 1, 3), 10m),
            new Sold("Ankara", new DateTime(2025, 1, 9), 5m),
            new Sold("Ankara", new DateTime(2025, 2, 1), 7m),
            new Sold("İzmir", new DateTime(2025, 2, 4), 20m),
        ];

        var result = source.Result;
        // Each axis ends with a total leaf after the data leaves, so both rows and columns are
        // indexed 0, 1, then 2 for the total.
        Assert.Equal(["Ankara", "İzmir", "\u0001T"], result.RowLeaves.Select(l => l.Path[^1]));
        Assert.Equal(["2025-01", "2025-02", "\u0001T"], result.ColumnLeaves.Select(l => l.Path[^1]));
        // Ankara in January is 10 + 5 = 15, and in February 7; İzmir has nothing in January, so
        // that cell is null rather than zero.
        Assert.Equal(15m, result.Cell(0, 0, 0)!.Raw);
        Assert.Equal(7m, result.Cell(0, 1, 0)!.Raw);
        Assert.Null(result.Cell(1, 0, 0));
        Assert.Equal(22m, result.Cell(0, 2, 0)!.Raw);   // Ankara's row total
        Assert.Equal(27m, result.Cell(2, 1, 0)!.Raw);   // February's column total
        Assert.Equal(42m, result.Cell(2, 2, 0)!.Raw);   // grand total
        // Money cells are formatted as Turkish money with two decimals and the lira sign.
        Assert.Equal("42,00 ₺", result.Cell(2, 2, 0)!.Text);

        // PercentOfRow divides each cell by its row's total; Refresh recomputes Result with the
        // new display.
        source.Fields[2].Display = PivotValueDisplay.PercentOfRow;
        source.Refresh();
        // İzmir's February 20 is all of its row's 20, so 100; Ankara's January is 15 of 22, about
        // 68.18.
        Assert.Equal(100m, source.Result.Cell(1, 1, 0)!.Display);
        Assert.Equal(Math.Round(15m / 22m * 100m, 4), Math.Round(source.Result.Cell(0, 0, 0)!.Display!.Value, 4));
    }

    [Fact]
    public void Pivot_without_column_fields_shows_a_percent_of_the_total()
    {
        var source = new PivotSource();
        source.SetFields(
        [
            new PivotField { Name = "city", Header = "Şehir", Value = r => ((Sold)r).City, Role = PivotRole.Row },
            new PivotField { Name = "amount", Header = "Tutar", Value = r => ((Sold)r).Amount, Kind = ColumnKind.Money, Role = PivotRole.Value, Display = PivotValueDisplay.PercentOfTotal },
        ]);
        source.Items = [new Sold("Ankara", new DateTime(2025, 1, 3), 30m), new Sold("İzmir", new DateTime(2025, 1, 9), 10m)];

        // With no column field there is a single column; 30 of the 40 total shows as 75 and 10 as
        // 25, each with one decimal and a comma.
        Assert.Equal("75,0%", source.Result.Cell(0, 0, 0)!.Text);
        Assert.Equal("25,0%", source.Result.Cell(1, 0, 0)!.Text);
    }

    [Fact]
    public void Filter_conditions_compare_by_the_column_kind()
    {
        var columns = Columns();
        var sales = Sales();
        // Builds one condition and tests it on one of the three sales against the shared columns.
        bool Match(string column, FilterOperator op, string value, int row) =>
            new FilterCondition { Column = column, Operator = op, Value = value }.Matches(sales[row], columns);

        // Greater than 15: Çilek's 30 passes and Elma's 10 does not.
        Assert.True(Match("amount", FilterOperator.Greater, "15", 1));
        Assert.False(Match("amount", FilterOperator.Greater, "15", 0));
        // The value text is read as a money number, so "10,00" equals 10.
        Assert.True(Match("amount", FilterOperator.Equals, "10,00", 0));
        // StartsWith ignores case and matches "izm" against İzmir's dotted capital.
        Assert.True(Match("city", FilterOperator.StartsWith, "izm", 1));
        // A value that does not parse for a money column matches nothing, and Error reports it.
        Assert.False(Match("amount", FilterOperator.Less, "abc", 0));
        Assert.NotNull(new FilterCondition { Column = "amount", Operator = FilterOperator.Less, Value = "abc" }.Error(columns));

        // Either condition is enough. The name test matches Elma regardless of case, the amount
        // test matches Çilek's 30, and Armut matches neither; View keeps source order.
        var tree = new FilterGroup { Join = FilterJoin.Or };
        tree.Children.Add(new FilterCondition { Column = "name", Operator = FilterOperator.Equals, Value = "elma" });
        tree.Children.Add(new FilterCondition { Column = "amount", Operator = FilterOperator.GreaterOrEqual, Value = "30" });
        var source = new GridSource(columns) { Rows = sales, FilterTree = tree };
        Assert.Equal([sales[0], sales[1]], source.View);
    }
}
