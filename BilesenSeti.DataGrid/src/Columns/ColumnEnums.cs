/*
 * The small enums a column is described with: the kind of value it holds (which decides how it is
 * formatted, aligned, filtered and edited), the total shown for it, the side it is frozen to, and
 * the tone a conditional format paints a cell in.
 */
namespace BilesenSeti.DataGrid.Columns;

/// <summary>The kind of value a column holds; formatting, alignment and filtering follow it.</summary>
public enum ColumnKind
{
	Text,
	Number,
	Money,
	/// <summary>A ratio, shown with four decimals.</summary>
	Rate,
	Date,
	Time,
	Boolean
}

/// <summary>The total computed over a column's rows, in group rows and the footer.</summary>
public enum ColumnAggregate
{
	None,
	Sum,
	Average,
	Count,
	Min,
	Max
}

/// <summary>The side a column stays fixed to while the rest scrolls horizontally.</summary>
public enum ColumnFreeze
{
	None,
	Left,
	Right
}

/// <summary>A cell's tone; each one but <see cref="Muted"/> maps to a theme brush.</summary>
public enum CellTone
{
	Primary,
	Success,
	Warning,
	Danger,
	Info,
	/// <summary>Drawn in the plain cell foreground.</summary>
	Muted
}
