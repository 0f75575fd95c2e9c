/*
 * The title strip of a panel or window section: an icon, the title and, after them, whatever
 * Content the host puts there (status, badges, a menu button). Its theme draws the strip on the
 * raised surface with a divider below.
 */
using Avalonia;
using Avalonia.Controls;

namespace BilesenSeti.Theming;

/// <summary>Panel başlığı: simge, başlık ve ek içerik.</summary>
public class TbPanelHeader : ContentControl
{
    public static readonly StyledProperty<string?> TitleProperty =
        AvaloniaProperty.Register<TbPanelHeader, string?>(nameof(Title));

    public static readonly StyledProperty<string?> IconKeyProperty =
        AvaloniaProperty.Register<TbPanelHeader, string?>(nameof(IconKey));

    public string? Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string? IconKey { get => GetValue(IconKeyProperty); set => SetValue(IconKeyProperty, value); }
}
