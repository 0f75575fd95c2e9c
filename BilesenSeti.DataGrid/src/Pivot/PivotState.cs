/*
 * Holds the view options the engine reads along with the design: which grand totals and subtotals
 * to show, and which row and column node keys are collapsed. Keys are compared ordinally, and
 * PivotSource.ToggleNode adds and removes them.
 */
namespace BilesenSeti.DataGrid.Pivot;

/// <summary>Kullanıcının düzenleyebildiği gösterim durumu; kaynağın tasarımından ayrı tutulur ki değişince tasarım sıfırlanmasın.</summary>
public sealed class PivotState
{
    /// <summary>Genel toplam düğümleri gösterilsin mi.</summary>
    public bool ShowRowGrandTotals { get; set; } = true;
    public bool ShowColumnGrandTotals { get; set; } = true;
    /// <summary>Sütun ara toplamları gösterilsin mi.</summary>
    public bool ShowColumnSubTotals { get; set; }
    /// <summary>Satır ara toplamları gösterilsin mi.</summary>
    public bool ShowRowSubTotals { get; set; } = true;
    /// <summary>Daraltılmış satır düğümlerinin anahtarları.</summary>
    public ISet<string> CollapsedRows { get; } = new HashSet<string>(StringComparer.Ordinal);
    public ISet<string> CollapsedColumns { get; } = new HashSet<string>(StringComparer.Ordinal);
}
