/*
 * An immutable styling record that a column's Conditional delegate returns for each row; records
 * with the same member values compare equal.
 */
namespace BilesenSeti.DataGrid.Columns;

/// <summary>
/// Visual styling for one grid cell: a tone, optional bolding, an optional
/// 0..1 bar ratio and an optional background fill. All members default to "unstyled".
/// </summary>
public sealed record CellFormat
{
	/// <summary>Tone of the cell; <see langword="null" /> when unstyled.</summary>
	public CellTone? Tone { get; init; }
	public bool IsBold { get; init; }
	/// <summary>0..1 horizontal fill.</summary>
	public double? BarRatio { get; init; }
	public bool FillBackground { get; init; }
}
