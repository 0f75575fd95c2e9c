using System;
using BilesenSeti.Controls.Localization;

namespace BilesenSeti.DataGrid.Columns;

/// <summary>Localized display names for column kinds.</summary>
public static class ColumnKindNames
{
	/// <returns>The localized name of the kind; for kinds without a localized name, the enum's member name in lower case.</returns>
	public static string NameOf(ColumnKind kind) => kind switch
	{
		ColumnKind.Text => Loc.Get("DataGrid.Kind.Text"),
		ColumnKind.Number => Loc.Get("DataGrid.Kind.Number"),
		ColumnKind.Money => Loc.Get("DataGrid.Kind.Money"),
		ColumnKind.Rate => Loc.Get("DataGrid.Kind.Rate"),
		ColumnKind.Date => Loc.Get("DataGrid.Kind.Date"),
		ColumnKind.Boolean => Loc.Get("DataGrid.Kind.Boolean"),
		_ => (Enum.GetName(kind) ?? string.Empty).ToLowerInvariant()
	};
}
