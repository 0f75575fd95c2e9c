/*
 * The settings a pivot field is used with: its role in the design, how a value field shows its
 * cells, the level a date field groups at, and when a calculated field evaluates its formula.
 */
namespace BilesenSeti.DataGrid.Pivot;

/// <summary>Alanın tasarımdaki rolü.</summary>
public enum PivotRole
{
    Unused,
    Row,
    Column,
    Value
}

/// <summary>Değer alanının hücrelerde gösterimi.</summary>
public enum PivotValueDisplay
{
    Value,
    PercentOfTotal,
    PercentOfRow,
    PercentOfColumn,
    DifferenceFromPrevious,
    PercentDifferenceFromPrevious
}

/// <summary>Tarih boyut alanının gruplama düzeyi.</summary>
public enum PivotDateGrouping
{
    None,
    Year,
    Quarter,
    Month,
    Day
}

/// <summary>Hesaplanan alanın ifadesinin ne zaman değerlendirildiği.</summary>
public enum PivotCalcMode
{
    /// <summary>İfade, alanların toplanmış değerleri üzerinde değerlendirilir.</summary>
    AggregateFirst,
    /// <summary>İfade her kayıtta değerlendirilir, sonuçlar alanın toplama yöntemiyle toplanır.</summary>
    PerRow
}
