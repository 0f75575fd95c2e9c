/*
 * Describes a column over untyped rows: every accessor takes the row as object and relies on
 * delegates to read, edit, style and validate it. Format calls Value, returns strings as they are,
 * and otherwise formats the value by Kind with tr-TR conventions. Comparable prefers SortKey over
 * Value and passes the result through SortKeyComparer.Normalize. Width, IsVisible and Freeze have
 * setters so they can change after construction; the other members are fixed once initialized.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia.Controls;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid.Data;

namespace BilesenSeti.DataGrid.Columns;

/// <summary>
/// Non-generic column model the grid binds headers, cells, and the column
/// picker to. Build instances with <see cref="GridColumnFactory.For{T}" />.
/// </summary>
public sealed class GridColumn
{
	public required string Name { get; init; }
	public required string Header { get; init; }
	public ColumnKind Kind { get; init; }
	/// <summary>
	/// Format and Comparable call this; a null result becomes an empty cell in Format.
	/// </summary>
	public required Func<object, object?> Value { get; init; }
	/// <summary>
	/// When null, Comparable sorts on the raw Value result instead.
	/// </summary>
	public Func<object, IComparable?>? SortKey { get; init; }
	/// <summary>Applies an edited text value onto the row. <see langword="null" />
	/// makes the column read-only.</summary>
	public Func<object, string, bool>? TrySetFromText { get; init; }
	/// <summary>
	/// A column is editable exactly when a text setter is present; nothing else is checked.
	/// </summary>
	public bool IsEditable => TrySetFromText != null;
	/// <summary>When set, creates the editor control for a row's cell.</summary>
	public Func<object, Avalonia.Controls.Control>? EditorFactory { get; init; }
	/// <summary>Marks the generated indicator column.</summary>
	internal bool IsIndicator { get; init; }

	/// <summary>
	/// Returns null for rows that stay unstyled.
	/// </summary>
	public Func<object, CellFormat?>? Conditional { get; init; }
	public Func<object, string?>? Validate { get; init; }
	/// <summary>
	/// Matches the width default in GridColumnFactory.For; unlike most members it has a setter.
	/// </summary>
	public double Width { get; set; } = 140;
	public double MinWidth { get; init; } = 48;
	public bool IsVisible { get; set; } = true;
	public ColumnFreeze Freeze { get; set; }
	public ColumnAggregate Aggregate { get; init; }
	/// <summary>
	/// Used only for Number and Money; Rate always shows four decimals. Example: 1234.5m with
	/// Decimals 2 formats as "1.234,50".
	/// </summary>
	public int Decimals { get; init; } = 2;
	/// <summary>The visual band this column belongs under (e.g. "Stok Miktarı"); groups become two-level headers.</summary>
	public string? Band { get; init; }
	/// <summary>Nested band names, outermost first. Empty for unbanded columns.</summary>
	public IReadOnlyList<string> Bands { get; init; } = Array.Empty<string>();

	/// <summary>Band path used by the renderers: <see cref="Bands" /> when set,
	/// otherwise the single <see cref="Band" />.</summary>
	public IReadOnlyList<string> BandPath =>
		Bands.Count > 0 ? Bands : string.IsNullOrEmpty(Band) ? Array.Empty<string>() : new[] { Band };

	/// <summary>For real fields; <c>false</c> for purely visual columns.</summary>
	public bool IsFormField { get; init; } = true;

	/// <summary>Locale-presented value. Values that can't be formatted by kind fall back to their plain text.</summary>
	public string Format(object row)
	{
		var value = Value(row);
		// A null value shows as empty whatever the Kind is.
		if (value == null) return string.Empty;
		// Strings are shown as they are.
		if (value is string text) return text;

		// Traced examples: a Money value of 1234.5 becomes "1.234,50", and a Rate double of 0.125
		// becomes "0,1250". A DateTimeOffset shows its own local date with the offset ignored, and
		// a TimeOnly shows as "HH:mm". A non-bool value in a Boolean column, or a NaN double in a
		// Number column, falls back to Plain.
		return Kind switch
		{
			ColumnKind.Number or ColumnKind.Money
				=> NumberParsing.ToDecimal(value) is { } number
					? number.ToString($"N{Decimals}", Culture)
					: Plain(value),
			ColumnKind.Rate => value is double d ? d.ToString("N4", Culture)
				: value is float f ? f.ToString("N4", Culture)
				: NumberParsing.ToDecimal(value) is { } ratio ? ratio.ToString("N4", Culture)
				: Plain(value),
			ColumnKind.Date => value switch
			{
				DateTime date => date.ToString("dd.MM.yyyy", Culture),
				DateOnly date => date.ToString("dd.MM.yyyy", Culture),
				DateTimeOffset date => date.DateTime.ToString("dd.MM.yyyy", Culture),
				TimeOnly time => time.ToString("HH:mm", Culture),
				_ => Plain(value)
			},
			ColumnKind.Boolean when value is bool flag => flag ? Loc.Get("Common.Yes") : Loc.Get("Common.No"),
			_ => Plain(value)
		};
	}

	/// <summary>
	/// Culture-aware fallback, so a double 1.5 in a Text column shows as "1,5".
	/// </summary>
	static string Plain(object value)
		=> Convert.ToString(value, Culture) ?? string.Empty;

	public IComparable? Comparable(object row)
		=> SortKeyComparer.Normalize(SortKey != null ? SortKey(row) : Value(row));

	/// <summary>
	/// Right alignment and monospacing share the numeric kinds, so digits in a column line up.
	/// </summary>
	public bool IsRightAligned => Kind is ColumnKind.Number or ColumnKind.Money or ColumnKind.Rate;
	public bool IsMonospaced => IsRightAligned;

	static readonly CultureInfo Culture = CultureInfo.GetCultureInfo("tr-TR");
}
