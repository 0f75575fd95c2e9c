/*
 * Holds pivot output. Each row of Cells is flat, with one slot per data field for each column
 * leaf, in field order.
 */
namespace BilesenSeti.DataGrid.Pivot;

public sealed class PivotCell
{
    public decimal? Raw { get; init; }
    public decimal? Display { get; set; }
    public required string Text { get; set; }
    public bool IsGrandTotal { get; init; }
    public bool IsSubTotal { get; init; }
    public bool IsTotal => IsGrandTotal || IsSubTotal;
}

public sealed class PivotResult
{
    public required IReadOnlyList<PivotNode> RowTree { get; init; }
    public required IReadOnlyList<PivotNode> RowLeaves { get; init; }
    public required IReadOnlyList<PivotNode> ColumnTree { get; init; }
    public required IReadOnlyList<PivotNode> ColumnLeaves { get; init; }
    public required IReadOnlyList<PivotField> DataFields { get; init; }
    public int RowDepth { get; init; }
    public int ColumnDepth { get; init; }
    public required IReadOnlyList<IReadOnlyList<PivotCell>> Cells { get; init; }
    public required IReadOnlyList<string> Errors { get; init; }
    /// <summary>
    /// The column leaf and field give the slot column * DataFields.Count + field. With 3 fields,
    /// column 2 and field 1, that is index 7. Out-of-range indexes throw.
    /// </summary>
    public PivotCell? Cell(int row, int column, int field) => Cells[row]?[column * DataFields.Count + field];
}
