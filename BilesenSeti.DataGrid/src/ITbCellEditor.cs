/*
 * The contract of an editor a column builds for its cells (GridColumn.EditorFactory): the row
 * reads the text it commits and listens for its own commit and cancel requests, and turns Enter,
 * Tab, Escape and focus loss into the grid's terms itself.
 */
namespace BilesenSeti.DataGrid;

/// <summary>A cell editor richer than a text box, hosted by <see cref="TbDataGridRow"/>.</summary>
public interface ITbCellEditor
{
    /// <summary>The value to commit, as text the column's setter reads.</summary>
    string? EditText { get; }

    /// <summary>The editor asks to commit and stay on the cell.</summary>
    event EventHandler? CommitRequested;

    /// <summary>The editor asks to drop the edit.</summary>
    event EventHandler? CancelRequested;
}
