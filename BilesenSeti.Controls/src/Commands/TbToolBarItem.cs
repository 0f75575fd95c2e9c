/*
 * Dresses a button for a command: the command itself, its icon and label, a tooltip naming the
 * label, description and shortcut, and for toggles a check state that follows IsChecked. The tool
 * bar, the drop-down and hosts with buttons of their own all go through Apply.
 */
using Avalonia.Controls;
using Avalonia.Data;

namespace BilesenSeti.Controls.Commands;

/// <summary>Binds a button to a <see cref="TbCommand"/>.</summary>
public static class TbToolBarItem
{
    public static void Apply(Button button, TbCommand command)
    {
        ArgumentNullException.ThrowIfNull(button);
        ArgumentNullException.ThrowIfNull(command);
        // A toggle's action reads IsChecked, so its button flips the flag before running it.
        button.Command = command.IsToggle ? new ToggleCommand(command) : command;
        switch (button)
        {
            case TbToolBarButton tool:
                tool.IconKey ??= command.IconKey;
                tool.Text ??= command.Label;
                break;
            case TbToolBarDropDownButton drop:
                drop.IconKey ??= command.IconKey;
                drop.Text ??= command.Label;
                break;
            default:
                button.Content ??= command.Label;
                break;
        }
        ToolTip.SetTip(button, Tip(command));
        if (command.IsToggle && button is TbToolBarButton checkable)
            checkable.Bind(TbToolBarButton.IsCheckedProperty, new Binding(nameof(TbCommand.IsChecked)) { Source = command });
    }

    /// <summary>"Label (Ctrl+S)" followed by the description on its own line, when there is one.</summary>
    public static string Tip(TbCommand command)
    {
        var tip = command.GestureText is { Length: > 0 } gesture ? $"{command.Label} ({gesture})" : command.Label;
        return command.Description is { Length: > 0 } description ? tip + "\n" + description : tip;
    }
}
