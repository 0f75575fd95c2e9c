/*
 * Two marker row types that sit in GridSource.View among the data items. One is a group header
 * holding its column, value, label, depth, count, key, expansion flag and per-column totals; the
 * other is a detail placeholder tied to the item it expands. Export skips both types.
 */
using BilesenSeti.DataGrid.Columns;

namespace BilesenSeti.DataGrid.Data;

/// <summary>Gruplu görünümde bir grup satırı — <see cref="GridSource.View"/> içinde düz liste olarak akıyor,
/// bu yüzden dikey sanallaştırma satırın grup mu veri mi olduğunu bilmeden aynı şekilde çalışıyor.</summary>
public sealed class GridGroupRow
{
    public required GridColumn Column { get; init; }
    public required object? Value { get; init; }
    public required string Label { get; init; }
    public required int Depth { get; init; }
    public required int Count { get; init; }
    public required string Key { get; init; }
    public required bool IsExpanded { get; init; }

    /// <summary>Grup satırında gösterilen kolon toplamları (kolon adına göre).</summary>
    public required IReadOnlyDictionary<string, decimal?> Totals { get; init; }
}

/// <summary>Açılan detay satırının <see cref="GridSource.View"/> içindeki yer tutucusu.</summary>
public sealed class GridDetailRow
{
    /// <summary>Detayı açılan satır öğesi.</summary>
    public required object Item { get; init; }

    /// <summary>Detay satırının yüksekliği.</summary>
    public double Height { get; init; }
}
