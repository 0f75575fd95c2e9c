/*
 * Wraps strongly typed delegates in lambdas that cast the object row back to T. A row of any other
 * type therefore throws InvalidCastException when one of them is called. Optional delegates that
 * are not supplied stay null, so a column built without a setter is read-only.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;

namespace BilesenSeti.DataGrid.Columns;

/// <summary>Strongly-typed builders that erase the row type so the host can
/// mix columns over different models in one collection.</summary>
public static class GridColumnFactory
{
	/// <summary>
	/// SortKey, EditorFactory, MinWidth, Bands and IsFormField cannot be set here and keep
	/// GridColumn's defaults.
	/// </summary>
	public static GridColumn For<T>(
		string name,
		string header,
		Func<T, object?> value,
		ColumnKind kind = ColumnKind.Text,
		double width = 140,
		ColumnFreeze freeze = ColumnFreeze.None,
		ColumnAggregate aggregate = ColumnAggregate.None,
		int decimals = 2,
		Func<T, string, bool>? setter = null,
		Func<T, CellFormat?>? conditional = null,
		Func<T, string?>? validate = null,
		string? band = null)
		=> new()
		{
			Name = name,
			Header = header,
			Kind = kind,
			Width = width,
			Freeze = freeze,
			Aggregate = aggregate,
			Decimals = decimals,
			Value = row => value((T) row),
			TrySetFromText = setter == null ? null : (row, text) => setter((T) row, text),
			Conditional = conditional == null ? null : row => conditional((T) row),
			Validate = validate == null ? null : row => validate((T) row),
			Band = band
		};
}
