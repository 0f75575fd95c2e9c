/*
 * Runs a toggle command the way its button does: the check state flips first and the action then
 * reads the new state. Buttons, menu items and key bindings of toggle commands go through it.
 */
using System.Windows.Input;

namespace BilesenSeti.Controls.Commands;

internal sealed class ToggleCommand : ICommand
{
    private readonly TbCommand _command;

    public ToggleCommand(TbCommand command)
    {
        _command = command;
        command.CanExecuteChanged += (_, e) => CanExecuteChanged?.Invoke(this, e);
    }

    public event EventHandler? CanExecuteChanged;

    public bool CanExecute(object? parameter) => _command.CanExecute(parameter);

    public void Execute(object? parameter)
    {
        _command.IsChecked = !_command.IsChecked;
        _command.Execute(parameter);
    }
}
