/*
 * Builds the back-office list grids in code: Esnek makes a read-only, multi-select grid whose
 * columns widen to fill the window, and Metin makes one text column from a string-table key and a
 * value reader. GenislikKurali says how wide a column starts; Sabit keeps it at a given width and
 * never narrower.
 */
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;

namespace NorsaVio.ArkaOfis;

/// <summary>Liste pencerelerinin ızgara kurucuları.</summary>
internal static class TabloKaynak
{
    /// <summary>Sütunları pencereyi dolduracak kadar genişleyen, salt okunur, çok seçimli ızgara.</summary>
    public static TbDataGrid Esnek<T>(params GridColumn[] sutunlar) => new()
    {
        Columns = sutunlar,
        IsReadOnly = true,
        AutoWidth = true,
        ShowFooter = false,
        SelectionMode = GridSelectionMode.Multiple,
    };

    /// <summary>Başlığı dizgi tablosundan gelen metin sütunu; anahtarın son parçası sütunun adı olur.</summary>
    public static GridColumn Metin<T>(string anahtar, Func<T, object?> deger, GenislikKurali? genislik = null,
        Func<T, CellFormat?>? hucre = null) => new()
    {
        Name = anahtar[(anahtar.LastIndexOf('.') + 1)..],
        Header = Loc.Get(anahtar),
        Kind = ColumnKind.Text,
        Width = genislik?.Genislik ?? 160,
        MinWidth = genislik?.Genislik ?? 48,
        Value = s => deger((T)s),
        Conditional = hucre == null ? null : s => hucre((T)s),
    };
}

/// <summary>Bir sütunun başlangıç genişliği.</summary>
internal sealed record GenislikKurali(double Genislik)
{
    /// <summary>Verilen genişlikte başlayan, ondan daralmayan sütun.</summary>
    public static GenislikKurali Sabit(double genislik) => new(genislik);
}
