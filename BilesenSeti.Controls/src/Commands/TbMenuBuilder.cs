/*
 * Turns a list of commands into a menu: each command becomes an item with its label, icon,
 * shortcut text and, for toggles, a check mark; a null entry becomes a separator.
 */
using Avalonia.Controls;
using Avalonia.Data;
using BilesenSeti.Theme;

namespace BilesenSeti.Controls.Commands;

/// <summary>Builds menus from commands.</summary>
public static class TbMenuBuilder
{
    public static MenuFlyout CreateFlyout(IEnumerable<TbCommand?> commands)
    {
        ArgumentNullException.ThrowIfNull(commands);
        var flyout = new MenuFlyout();
        foreach (var item in CreateItems(commands))
            flyout.Items.Add(item);
        return flyout;
    }

    private static IReadOnlyList<Control> CreateItems(IEnumerable<TbCommand?> commands)
    {
        var items = new List<Control>();
        foreach (var command in commands)
            items.Add(command is null ? new Separator() : CreateItem(command));
        return items;
    }

    private static MenuItem CreateItem(TbCommand command)
    {
        var item = new MenuItem
        {
            Header = command.Label,
            Command = command,
            InputGesture = command.Gesture,
            Icon = command.IconKey is null ? null : new TbIcon { IconKey = command.IconKey, Size = 16 },
        };
        if (command.IsToggle)
        {
            item.ToggleType = MenuItemToggleType.CheckBox;
            item.Bind(MenuItem.IsCheckedProperty, new Binding(nameof(TbCommand.IsChecked)) { Source = command });
            item.Command = new ToggleCommand(command);
        }
        return item;
    }
}
