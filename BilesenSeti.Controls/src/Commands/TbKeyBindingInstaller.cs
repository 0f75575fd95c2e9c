/*
 * Puts the registry's shortcuts on a window or control as key bindings, so each gesture runs its
 * command wherever focus is inside. A toggle command flips IsChecked before it runs, as a click on
 * its button would. Disposing the returned handle takes the bindings off again.
 */
using Avalonia.Input;

namespace BilesenSeti.Controls.Commands;

/// <summary>Installs the key bindings of a command registry.</summary>
public static class TbKeyBindingInstaller
{
    public static IDisposable Install(InputElement target, TbCommandRegistry commands)
    {
        ArgumentNullException.ThrowIfNull(target);
        ArgumentNullException.ThrowIfNull(commands);
        var bindings = new List<KeyBinding>();
        foreach (var command in commands)
        {
            if (command.Gesture is null) continue;
            var binding = new KeyBinding { Gesture = command.Gesture, Command = command.IsToggle ? new ToggleCommand(command) : command };
            target.KeyBindings.Add(binding);
            bindings.Add(binding);
        }
        return new Installation(target, bindings);
    }

    private sealed class Installation(InputElement target, List<KeyBinding> bindings) : IDisposable
    {
        public void Dispose()
        {
            foreach (var binding in bindings)
                target.KeyBindings.Remove(binding);
            bindings.Clear();
        }
    }
}
