/*
 * Builds the default preview chip: an optional icon and a text label inside a rounded, bordered
 * box whose colours come from theme resources.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Markup.Xaml.MarkupExtensions;
using BilesenSeti.Theme;

namespace BilesenSeti.Controls.Input;

/// <summary>
/// Builds the default drag ghost: a small theme-sourced chip (icon + label) that
/// rides the pointer while a <see cref="TbDragManager"/> drag is live. Consumers
/// with a richer preview pass their own ghost factory to
/// <see cref="TbDragManager.Arm"/> instead of using this.
/// </summary>
public static class TbDragGhost
{
    public static Control Create(DragPayload payload)
    {
        ArgumentNullException.ThrowIfNull(payload);

        // The icon is added only when IconKey is non-empty, and the label uses DisplayText or
        // falls back to Kind, so the chip always has text.
        var content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        if (!string.IsNullOrEmpty(payload.IconKey))
        {
            content.Children.Add(new TbIcon { IconKey = payload.IconKey, Size = 14, VerticalAlignment = VerticalAlignment.Center });
        }
        content.Children.Add(new TextBlock
        {
            Text = payload.DisplayText ?? payload.Kind,
            VerticalAlignment = VerticalAlignment.Center,
        });

        // Background and border are dynamic resource bindings, so the chip follows theme changes
        // while it is shown; the manager sets its opacity and hit-testing after creation.
        return new Border
        {
            Child = content,
            Padding = new Thickness(8, 4),
            CornerRadius = new CornerRadius(3),
            BorderThickness = new Thickness(1),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Popup"),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Accent"),
        };
    }
}
