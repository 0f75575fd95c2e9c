/*
 * Carries the row and column counts of a picked table size; only code in this assembly can create
 * it.
 */
namespace BilesenSeti.Controls;

/// <summary>
/// Seçilen tablo boyutunun olay argümanı: seçilen satır ve sütun sayıları.
/// </summary>
public sealed class TableSizePickedEventArgs : EventArgs
{
	internal TableSizePickedEventArgs(int rows, int columns)
	{
		Rows = rows;
		Columns = columns;
	}

	public int Rows { get; }

	public int Columns { get; }
}
