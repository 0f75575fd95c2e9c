/*
 * The items a TbCommandToolBar is built from: a button for a command, a separator, a drop-down
 * that lists further commands, and a control made by a factory. A model list can be filtered or
 * rearranged before it is handed to the tool bar.
 */
using Avalonia.Controls;

namespace BilesenSeti.Controls.Commands;

/// <summary>One entry of a tool bar model.</summary>
public abstract class ToolBarItemModel
{
}

/// <summary>A tool bar button that runs <see cref="Command"/>.</summary>
public sealed class CommandToolBarItem(TbCommand command, bool showLabel = false) : ToolBarItemModel
{
    public TbCommand Command { get; } = command ?? throw new ArgumentNullException(nameof(command));
    public bool ShowLabel { get; } = showLabel;
}

/// <summary>A group separator.</summary>
public sealed class SeparatorToolBarItem : ToolBarItemModel
{
    public static SeparatorToolBarItem Instance { get; } = new();

    private SeparatorToolBarItem()
    {
    }
}

/// <summary>A drop-down button showing <see cref="Command"/>, whose menu lists <see cref="Items"/>.</summary>
public sealed class DropDownToolBarItem(TbCommand command, IReadOnlyList<TbCommand> items, bool showLabel = false) : ToolBarItemModel
{
    public TbCommand Command { get; } = command ?? throw new ArgumentNullException(nameof(command));
    public IReadOnlyList<TbCommand> Items { get; } = items ?? throw new ArgumentNullException(nameof(items));
    public bool ShowLabel { get; } = showLabel;
}

/// <summary>A control of the host's own, created each time the tool bar is built.</summary>
public sealed class CustomToolBarItem(Func<Control> factory) : ToolBarItemModel
{
    public Func<Control> Factory { get; } = factory ?? throw new ArgumentNullException(nameof(factory));
}
