/*
 * The grid-wide settings and the editing move: how tall rows are, whether one row or many can be
 * selected, and where the current cell goes after an edit is committed.
 */
namespace BilesenSeti.DataGrid;

/// <summary>Row height of a <see cref="TbDataGrid"/>.</summary>
public enum GridDensity
{
    Normal,
    Compact,
    Comfortable
}

/// <summary>Whether a <see cref="TbDataGrid"/> selects one row or many.</summary>
public enum GridSelectionMode
{
    Single,
    /// <summary>Ctrl/Shift clicks and the selection boxes add rows to the selection.</summary>
    Multiple
}

/// <summary>Where the current cell goes once an edit is committed.</summary>
public enum EditMove
{
    /// <summary>Stays on the edited cell.</summary>
    Stay,
    /// <summary>The same column in the next row (Enter).</summary>
    Down,
    /// <summary>The next editable cell of the row (Tab).</summary>
    Next,
    /// <summary>The previous editable cell of the row (Shift+Tab).</summary>
    Back
}
