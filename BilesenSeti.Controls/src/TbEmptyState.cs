/*
 * Declares a templated placeholder control for empty views, made only of styled properties, so its
 * control theme decides how icon, texts and action are laid out.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.LogicalTree;
using System.Collections.Concurrent;
using System.Text.Json;

namespace BilesenSeti.Controls;

/* ---- EmptyState ---- */
public sealed class TbEmptyState : TemplatedControl
{
    /// <summary>
    /// IconKey defaults to "info", so an icon key is present even when none is set; the other
    /// properties default to null.
    /// </summary>
    public static readonly StyledProperty<string?> IconKeyProperty =
        AvaloniaProperty.Register<TbEmptyState, string?>(nameof(IconKey), "info");
    public static readonly StyledProperty<string?> TitleProperty =
        AvaloniaProperty.Register<TbEmptyState, string?>(nameof(Title));
    public static readonly StyledProperty<string?> DescriptionProperty =
        AvaloniaProperty.Register<TbEmptyState, string?>(nameof(Description));
    public static readonly StyledProperty<object?> ActionProperty =
        AvaloniaProperty.Register<TbEmptyState, object?>(nameof(Action));

    public string? IconKey { get => GetValue(IconKeyProperty); set => SetValue(IconKeyProperty, value); }
    public string? Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string? Description { get => GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }
    /// <summary>
    /// Action is an untyped object, so any content, such as a button, can be supplied and the
    /// template decides how to show it.
    /// </summary>
    public object? Action { get => GetValue(ActionProperty); set => SetValue(ActionProperty, value); }
}
