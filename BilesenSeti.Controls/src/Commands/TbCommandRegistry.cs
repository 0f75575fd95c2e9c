/*
 * Keeps a window's commands in registration order, looks them up by id (case-insensitively) and
 * re-evaluates them all at once. Adding a command whose id is already registered replaces the
 * earlier one in its place, so a lookup always finds the newest.
 */
using System.Collections;

namespace BilesenSeti.Controls.Commands;

/// <summary>An ordered set of commands keyed by id.</summary>
public sealed class TbCommandRegistry : IEnumerable<TbCommand>
{
    private readonly List<TbCommand> _commands = new();
    private readonly Dictionary<string, int> _index = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The command registered under <paramref name="id"/>.</summary>
    /// <exception cref="KeyNotFoundException">No command has that id.</exception>
    public TbCommand this[string id] =>
        _index.TryGetValue(id, out var i) ? _commands[i] : throw new KeyNotFoundException($"No command '{id}' is registered.");

    public TbCommand Add(TbCommand command)
    {
        ArgumentNullException.ThrowIfNull(command);
        if (_index.TryGetValue(command.Id, out var i))
        {
            _commands[i] = command;
        }
        else
        {
            _index[command.Id] = _commands.Count;
            _commands.Add(command);
        }
        return command;
    }

    public void AddRange(IEnumerable<TbCommand> commands)
    {
        ArgumentNullException.ThrowIfNull(commands);
        foreach (var command in commands.ToList())
            Add(command);
    }

    /// <summary>Asks every command's bound controls to re-read CanExecute.</summary>
    public void InvalidateAll()
    {
        foreach (var command in _commands)
            command.RaiseCanExecuteChanged();
    }

    public IEnumerator<TbCommand> GetEnumerator() => _commands.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
