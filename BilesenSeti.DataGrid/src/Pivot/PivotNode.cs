namespace BilesenSeti.DataGrid.Pivot;

/// <summary>Pivot eksen ağacının bir düğümü.</summary>
public sealed class PivotNode
{
    /// <summary>Kökten bu düğüme kimlik yolu.</summary>
    public required IReadOnlyList<string> Path { get; init; }
    /// <summary>Gösterim yolu; boşsa <see cref="Path"/> kullanılır.</summary>
    public IReadOnlyList<string> Labels { get; init; } = Array.Empty<string>();

    /// <summary>Gösterimdeki yol.</summary>
    public IReadOnlyList<string> LabelPath => Labels.Count > 0 ? Labels : Path;
    /// <summary>Düğümün iç kimliği.</summary>
    public required string Key { get; init; }
    /// <summary>Düğümde gösterilecek düzyazı.</summary>
    public required string Label { get; init; }

    /// <summary>Düğümü üreten boyut alanı.</summary>
    public required string FieldName { get; init; }

    /// <summary>Hiyerarşi derinliği.</summary>
    public int Depth { get; init; }

    /// <summary>Bu düğüm altındaki bitim sayısı.</summary>
    public int LeafCount { get; set; }

    /// <summary>Çocuk düğümler.</summary>
    public IList<PivotNode> Children { get; } = new List<PivotNode>();
    /// <summary>Bitim ise sonuç ekseninde kaçıncı satır olduğu.</summary>
    public int LeafIndex { get; set; } = -1;
    /// <summary>Düğüm açık mı.</summary>
    public bool IsExpanded { get; init; }
    /// <summary>Genel toplam düğümü.</summary>
    public bool IsGrandTotal { get; init; }
    /// <summary>Ara toplam düğümü.</summary>
    public bool IsSubTotal { get; init; }

    /// <summary>Toplam düğümü mü; biçimlemede vurgulanır.</summary>
    public bool IsTotal => IsGrandTotal || IsSubTotal;
    /// <summary>Daraltılabilir mi.</summary>
    public bool IsCollapsible { get; set; }
}
