/*
 * Matches search text against target text after both pass through Normalize, then compares them
 * ordinally, so only the normalized characters decide the result.
 */
using System;
using System.Globalization;

namespace BilesenSeti.DataGrid.Data;

/// <summary>Text comparison for search on normalized text.</summary>
public static partial class TextSearch
{
	/// <summary>
	/// Contains and AreEqual compare ordinally, so this culture never affects their comparison
	/// directly.
	/// </summary>
	static readonly CultureInfo Culture = CultureInfo.GetCultureInfo("tr-TR");

	/// <summary>Normalized <c>target</c> contains normalized <c>search</c>.</summary>
	public static bool Contains(string target, string search)
		=> Normalize(target).Contains(Normalize(search), StringComparison.Ordinal);

	/// <summary>Equality of the normalized texts.</summary>
	public static bool AreEqual(string a, string b)
		=> string.Equals(Normalize(a), Normalize(b), StringComparison.Ordinal);
}
