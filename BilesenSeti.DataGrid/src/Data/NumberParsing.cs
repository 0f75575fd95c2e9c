/*
 * Turns grid text and boxed numeric values into decimals, and all text parsing goes through
 * MoneyParsing so every grid feature reads numbers the same way. Canonical rewrites parseable text
 * with the tr-TR culture and returns unparseable text unchanged. ToDecimal converts integral types
 * exactly, maps true and false to 1 and 0, sends strings through Parse, and gives null for NaN,
 * infinities, magnitudes beyond the decimal range and unknown types.
 */
using System.Globalization;
using BilesenSeti.Controls;

namespace BilesenSeti.DataGrid.Data;

/// <summary>The grid's single place for culture-sensitive number handling.</summary>
/// <remarks>Delegates to <see cref="MoneyParsing" /> for the forgiving variations; this class is a grid-side facade.</remarks>
public static class NumberParsing
{
	/// <param name="text">Display text to parse.</param>
	/// <param name="value">Parsed value, only valid when the method returns <see langword="true" />.</param>
	/// <returns><see langword="true" /> when the text could be parsed.</returns>
	public static bool TryParse(string text, out decimal value)
	{
		var parsed = MoneyParsing.Parse(text);
		value = parsed ?? 0m;
		return parsed.HasValue;
	}

	/// <inheritdoc cref="TryParse" />
	public static decimal? Parse(string text)
		=> MoneyParsing.Parse(text);

	/// <summary>Rewrites parseable number text in the grid's Turkish representation (<c>"1.234,5"</c> → <c>"1234,5"</c>).
	/// Returns the input unchanged when unparseable (an empty string for <see langword="null" />) so the caller can decide what to do about invalid text.</summary>
	public static string Canonical(string text)
		=> TryParse(text, out var value) ? value.ToString(Culture) : text ?? string.Empty;

	/// <summary>Reads a value that may arrive as any numeric CLR type (or a culture-sensitive string) as a decimal, so callers don't each carry
	/// a type-ladder. <see langword="null" /> for values that are not numbers (null, non-finite floats, other types).</summary>
	public static decimal? ToDecimal(object raw) => raw switch
	{
		null => null,
		decimal d => d,
		int i => i,
		long l => l,
		short s => s,
		byte b => b,
		sbyte sb => sb,
		uint ui => ui,
		ulong ul => ul,
		ushort us => us,
		double db => double.IsFinite(db) && db < (double) decimal.MaxValue && db > (double) decimal.MinValue ? (decimal) db : null,
		float fl => float.IsFinite(fl) && fl < (float) decimal.MaxValue && fl > (float) decimal.MinValue ? (decimal?) fl : null,
		bool bo => bo ? 1m : 0m,
		string str => Parse(str),
		_ => null
	};

	/// <summary>
	/// tr-TR uses a comma as its decimal separator, and the format used by Canonical adds no group
	/// separators. So 1234.5m becomes "1234,5".
	/// </summary>
	static readonly CultureInfo Culture = CultureInfo.GetCultureInfo("tr-TR");
}
