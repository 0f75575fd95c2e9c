/*
 * Models filter expressions as a tree in which each node decides whether a row passes, given the
 * grid's columns. A FilterGroup combines its children with And or Or.
 */
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.DataGrid.Data;

namespace BilesenSeti.DataGrid.Data;

/// <summary>Filtre ifadesinde bir koşul veya koşul grubu.</summary>
public abstract class FilterNode
{
    public abstract bool Matches(object row, IReadOnlyList<GridColumn> columns);
}

/// <summary>Koşul grubu; bir grubun hepsi (<c>And</c>) veya en az biri (<c>Or</c>) eşleşirse geçer. İçteki gruplar dıştakini etkilemez.</summary>
public sealed class FilterGroup : FilterNode
{
    /// <summary>İçteki gruplar bu ayardan etkilenmez.</summary>
    public FilterJoin Join { get; set; }
    public IList<FilterNode> Children { get; } = new List<FilterNode>();

    public override bool Matches(object row, IReadOnlyList<GridColumn> columns)
    {
        // An empty group matches every row, whatever its Join. Otherwise, All and Any stop at the
        // first child that decides the result.
        if (Children.Count == 0) return true;
        return Join == FilterJoin.And
            ? Children.All(c => c.Matches(row, columns))
            : Children.Any(c => c.Matches(row, columns));
    }
}
