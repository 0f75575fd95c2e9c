/*
 * Ready-made modal message dialogs: ShowAsync tells the user something and waits for OK,
 * ConfirmAsync asks a yes/no question and returns whether the user agreed. Both are
 * TbDialogWindows with the severity's icon beside the message.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;

namespace BilesenSeti.Controls;

/// <summary>Bilgi ve onay pencereleri.</summary>
public sealed class TbMessageBox : TbDialogWindow
{
    private TbMessageBox(string title, string message, MessageSeverity severity, DialogButtons buttons)
    {
        Title = title;
        Buttons = buttons;
        MinWidth = 360;
        MaxWidth = 560;
        SizeToContent = SizeToContent.WidthAndHeight;
        var icon = new TbIcon { IconKey = MessageSeverities.IconKey(severity), Size = 28, VerticalAlignment = VerticalAlignment.Top };
        icon[!TbIcon.ForegroundProperty] = new DynamicResourceExtension(MessageSeverities.BrushKey(severity));
        var text = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center };
        Content = new DockPanel
        {
            Children = { Docked(icon), text },
        };
    }

    /// <summary>Shows <paramref name="message"/> and waits until the user closes it.</summary>
    public static async Task ShowAsync(Window owner, string message, MessageSeverity severity = MessageSeverity.Info, string? title = null)
    {
        var box = new TbMessageBox(title ?? string.Empty, message, severity, DialogButtons.OK)
        {
            OKText = Loc.Get("Common.OK"),
        };
        await box.ShowDialogAsync(owner);
    }

    /// <summary>Asks <paramref name="message"/>; true when the user answers yes.</summary>
    public static Task<bool> ConfirmAsync(Window owner, string title, string message, MessageSeverity severity = MessageSeverity.Warning)
    {
        var box = new TbMessageBox(title, message, severity, DialogButtons.OKCancel)
        {
            OKText = Loc.Get("Common.Yes"),
            CancelText = Loc.Get("Common.No"),
        };
        return box.ShowDialogAsync(owner);
    }

    private static Control Docked(Control icon)
    {
        icon.Margin = new Thickness(0, 0, 14, 0);
        DockPanel.SetDock(icon, Dock.Left);
        return icon;
    }
}
