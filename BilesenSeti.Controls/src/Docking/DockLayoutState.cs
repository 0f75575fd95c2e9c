/*
 * Serializable snapshot of dock placement: each panel's region and order keyed by panel id, plus
 * the size, collapse flag and active tab of the Left, Right and Bottom regions.
 */
using System.Text.Json.Serialization;

namespace BilesenSeti.Controls.Docking;

/// <summary>
/// Persisted placement of one panel (SRS §5.12.2). Keyed by
/// <see cref="TbDockPanelItem.Id"/>.
/// </summary>
public sealed class DockPanelState
{
    public DockRegion Region { get; set; }
    public int Order { get; set; }
}

/// <summary>
/// Persisted state of one region: its size and, for tabbed regions, which panel
/// was active. Sizes persist as device-independent pixels.
/// </summary>
public sealed class DockRegionState
{
    public double Size { get; set; }
    public bool IsCollapsed { get; set; }
    public string? ActivePanelId { get; set; }
}

/// <summary>
/// The whole-dock persistence unit (SRS §5.12.2): panel placements plus region
/// sizes and tab focus, one bundle so layout assertions are a single comparison.
/// </summary>
public sealed class DockLayoutState
{
    /// <summary>
    /// A fresh state starts with sizes of 260 for Left, 280 for Right and 200 for Bottom.
    /// </summary>
    public DockRegionState Left { get; set; } = new() { Size = 260 };
    public DockRegionState Right { get; set; } = new() { Size = 280 };
    public DockRegionState Bottom { get; set; } = new() { Size = 200 };

    private Dictionary<string, DockPanelState> _panels = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Keys compare case-insensitively, so "Explorer" and "explorer" address the same entry.
    /// </summary>
    [JsonInclude]
    public Dictionary<string, DockPanelState> Panels
    {
        get => _panels;
        set => _panels = value is null || value.Comparer == StringComparer.OrdinalIgnoreCase
            ? value!
            : new Dictionary<string, DockPanelState>(value, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns the region's state object itself, so changes made through it change this layout;
    /// Hidden or any other value throws.
    /// </summary>
    public DockRegionState Get(DockRegion region) => region switch
    {
        DockRegion.Left => Left,
        DockRegion.Right => Right,
        DockRegion.Bottom => Bottom,
        _ => throw new ArgumentOutOfRangeException(nameof(region), region, "Hidden has no region state."),
    };
}
