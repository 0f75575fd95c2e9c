namespace BilesenSeti.DataGrid.Pivot;

/// <summary>Pivot ızgarasındaki bir veri satırı; her bitim veri satırına karşılık gelir.</summary>
public sealed class PivotRow
{
    /// <summary>Bu satırın geldiği satır ekseni bitimi.</summary>
    public required PivotNode Leaf { get; init; }

    /// <summary>Satır eksen alanlarının kendi sütunlarında gösterilecek değerleri; tekrar edenler boş bırakılır.</summary>
    public required IReadOnlyList<string> Headers { get; init; }

    /// <summary>Sonuç ekseninin her bitimi ve veri alanı için hücre.</summary>
    public required IReadOnlyList<PivotCell?> Cells { get; init; }

    /// <summary>Daraltılabilir bitimlerde bitimin kendisi.</summary>
    public PivotNode? Collapsible { get; init; }
}
