/*
 * Converts between point values and display text in a chosen unit. Format converts points through
 * UnitConverter, rounds to a per-unit precision and writes the number with the culture's
 * separators. TryParse splits trailing unit letters from the number, normalises separators and
 * converts back to points. Because formatting rounds, parsing formatted text can give a slightly
 * different point value.
 */
using System;
using System.Globalization;

using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls;

/// <summary>
/// Nokta (pt) cinsinden değeri seçili birimde metne, serbest metni de nokta
/// değerine çevirir. Metinde birim yoksa seçili birim sayılır.
/// </summary>
public static class UnitFormatter
{
	/// <summary>Birimin öntanımlı gösterim hassasiyeti (ondalık basamak).</summary>
	public static int DefaultDecimals(ReportUnit unit) => unit switch
	{
		ReportUnit.Millimeter => 1,
		ReportUnit.Centimeter => 2,
		ReportUnit.Inch => 3,
		ReportUnit.Point => 1,
		ReportUnit.Pixel => 0,
		ReportUnit.HundredthsOfInch => 0,
		ReportUnit.TenthsOfMillimeter => 0,
		_ => 2
	};

	/// <summary>Liste oku / ok tuşu adımı, puan cinsinden (1 mm veya
	/// eşdeğeri).</summary>
	public static double DefaultStep(ReportUnit unit) => UnitConverter.ToPoints(unit switch
	{
		ReportUnit.Millimeter => 1.0,
		ReportUnit.Centimeter => 0.1,
		ReportUnit.Inch => 0.1,
		ReportUnit.Point => 1.0,
		ReportUnit.Pixel => 1.0,
		ReportUnit.HundredthsOfInch => 10.0,
		ReportUnit.TenthsOfMillimeter => 10.0,
		_ => 1.0
	}, unit);

	/// <summary>
	/// Puan cinsinden değeri gösterim: hassasiyete yuvarlanmış sayı + sembol.
	/// </summary>
	/// <param name="includeSymbol">false: yalnız sayı.</param>
	public static string Format(double points, ReportUnit unit, int? decimals = null, bool includeSymbol = true, CultureInfo? culture = null)
	{
		culture ??= CultureInfo.CurrentCulture;
		double value = UnitConverter.FromPoints(points, unit);
		int digits = decimals ?? DefaultDecimals(unit);
		// Rounds half away from zero, so 2.25 at one decimal becomes 2.3 rather than the 2.2 that
		// half-to-even rounding would give.
		value = Math.Round(value, digits, MidpointRounding.AwayFromZero);

		// Yuvarlama artığı: son basamağın yarısından küçük değerler tam sıfıra
		// çekilir ("-0,00" gürültüsü).
		if (Math.Abs(value) < Math.Pow(10, -digits) / 2)
		{
			value = 0;
		}

		// The '#' placeholders drop trailing zeros, so 2.50 cm shows as 2.5 and 10.0 mm as 10;
		// with zero digits only the integer part is written.
		string number = digits <= 0 ? "0" : "0." + new string('#', digits);
		string text = value.ToString(number, culture);
		return includeSymbol ? text + " " + UnitConverter.GetSymbol(unit) : text;
	}

	/// <summary>
	/// Metni puan cinsinden değere çevirir. Sayı + birim; birim yoksa <paramref
	/// name="defaultUnit" />. Virgül/nokta ondalık ayraçları ve boşluklu metin kabul
	/// edilir; sayısız metin reddedilir.
	/// </summary>
	public static bool TryParse(string? text, ReportUnit defaultUnit, out double points)
	{
		points = 0;
		if (string.IsNullOrWhiteSpace(text))
		{
			return false;
		}

		string raw = text.Trim();
		ReportUnit unit = defaultUnit;

		// Birim soneki (sayının sonundaki harfler)
		int numEnd = raw.Length;
		// Walks back from the end while the character is not a digit, comma or dot, so for "12,5
		// mm" numEnd stops after the 5 and the suffix is " mm".
		while (numEnd > 0 && !char.IsDigit(raw[numEnd - 1]) && raw[numEnd - 1] != ',' && raw[numEnd - 1] != '.')
		{
			numEnd--;
		}

		if (numEnd < raw.Length)
		{
			string suffix = raw[numEnd..].Trim();
			if (suffix.Length > 0 && !UnitConverter.TryParseUnit(suffix, out unit))
			{
				return false;
			}
		}

		// Inner spaces are dropped, so a grouped "1 234" becomes 1234.
		string numberText = raw[..numEnd].Trim().Replace(" ", string.Empty, StringComparison.Ordinal);
		if (numberText.Length == 0)
		{
			return false; // yalnız birim ("mm") veya boş
		}

		// TR: ","=ondalık ayraç; "1.234,5" binlik nokta + ondalık virgül.
		if (numberText.Contains(',', StringComparison.Ordinal))
		{
			// A comma is always read as the decimal separator, so "1,234" parses as 1.234; without
			// a comma, a dot is the decimal point.
			numberText = numberText.Contains('.', StringComparison.Ordinal)
				? numberText.Replace(".", string.Empty, StringComparison.Ordinal).Replace(',', '.')
				: numberText.Replace(',', '.');
		}

		// Invariant culture reads the normalised dot form; NumberStyles.Float also admits a
		// leading sign and an exponent, and IsFinite rejects values that overflow to infinity.
		if (!double.TryParse(numberText, NumberStyles.Float, CultureInfo.InvariantCulture, out double value)
			|| !double.IsFinite(value))
		{
			return false;
		}

		points = UnitConverter.ToPoints(value, unit);
		return true;
	}
}
