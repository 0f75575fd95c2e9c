/*
 * Describes one dockable panel with a fixed id plus styled properties for title, icon, content,
 * region, order within the region and closability. A panel is invisible exactly when its region is
 * Hidden.
 */
using Avalonia;

namespace BilesenSeti.Controls.Docking;

/// <summary>
/// One panel in a <see cref="TbDockLayout"/>. Observable so moving it between
/// regions updates the layout without a write-back protocol.
/// </summary>
public sealed class TbDockPanelItem : AvaloniaObject
{
    public static readonly StyledProperty<string?> TitleProperty =
        AvaloniaProperty.Register<TbDockPanelItem, string?>(nameof(Title));

    public static readonly StyledProperty<string?> IconKeyProperty =
        AvaloniaProperty.Register<TbDockPanelItem, string?>(nameof(IconKey));

    public static readonly StyledProperty<object?> ContentProperty =
        AvaloniaProperty.Register<TbDockPanelItem, object?>(nameof(Content));

    /// <summary>
    /// A new panel starts in Left with Order 0 and can be closed by default.
    /// </summary>
    public static readonly StyledProperty<DockRegion> RegionProperty =
        AvaloniaProperty.Register<TbDockPanelItem, DockRegion>(nameof(Region), DockRegion.Left);

    public static readonly StyledProperty<int> OrderProperty =
        AvaloniaProperty.Register<TbDockPanelItem, int>(nameof(Order));

    public static readonly StyledProperty<bool> CanCloseProperty =
        AvaloniaProperty.Register<TbDockPanelItem, bool>(nameof(CanClose), true);

    public TbDockPanelItem(string id)
    {
        // Id must be non-blank and cannot change after construction.
        ArgumentException.ThrowIfNullOrWhiteSpace(id);
        Id = id;
    }

    /// <summary>Stable identity across sessions. Layout state persists by this.</summary>
    public string Id { get; }

    public string? Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string? IconKey { get => GetValue(IconKeyProperty); set => SetValue(IconKeyProperty, value); }
    public object? Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    public DockRegion Region { get => GetValue(RegionProperty); set => SetValue(RegionProperty, value); }
    public int Order { get => GetValue(OrderProperty); set => SetValue(OrderProperty, value); }
    public bool CanClose { get => GetValue(CanCloseProperty); set => SetValue(CanCloseProperty, value); }

    /// <summary>The region this panel last occupied while visible; the restore target when re-opened from the palette.</summary>
    public DockRegion LastVisibleRegion { get; internal set; }

    /// <summary>
    /// This is computed from Region rather than stored, so it raises no change notification of its
    /// own; watch RegionProperty to track it.
    /// </summary>
    public bool IsVisible => Region != DockRegion.Hidden;

    /// <summary>
    /// Falls back to Id when Title is null.
    /// </summary>
    public override string ToString() => Title ?? Id;
}
