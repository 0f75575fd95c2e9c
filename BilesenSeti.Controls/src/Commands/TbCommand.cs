/*
 * A named command the program's menus, tool bars, drawers and shortcuts share. It carries an id,
 * a label (a string-table key, or text shown as it is when no key matches), an optional
 * description key, an icon key and a key gesture, and for toggles an observable IsChecked. The
 * action is a plain delegate or one returning a Task; while a Task runs the command cannot run
 * again, and a fault surfaces on the UI dispatcher like a click handler's. InvalidateAll on the
 * registry calls RaiseCanExecuteChanged, so buttons bound to the command re-read CanExecute.
 */
using System.Globalization;
using System.Windows.Input;
using Avalonia.Input;
using BilesenSeti.Controls.Localization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BilesenSeti.Controls.Commands;

/// <summary>A command with an id, a localized label, an icon, a shortcut and an optional check state.</summary>
public class TbCommand : ObservableObject, ICommand
{
    private readonly Action<object?>? _execute;
    private readonly Func<object?, Task>? _executeAsync;
    private readonly Func<object?, bool>? _canExecute;
    private bool _isChecked;
    private bool _isRunning;

    public TbCommand(string id, string labelKey, Action<object?> execute, Func<object?, bool>? canExecute = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(id);
        ArgumentNullException.ThrowIfNull(execute);
        Id = id;
        LabelKey = labelKey ?? id;
        _execute = execute;
        _canExecute = canExecute;
    }

    public TbCommand(string id, string labelKey, Func<object?, Task> execute, Func<object?, bool>? canExecute = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(id);
        ArgumentNullException.ThrowIfNull(execute);
        Id = id;
        LabelKey = labelKey ?? id;
        _executeAsync = execute;
        _canExecute = canExecute;
    }

    /// <summary>A parameterless command; <paramref name="gestureText"/> is parsed as a key gesture ("Ctrl+F").</summary>
    public TbCommand(string id, string label, Action execute, Func<bool>? canExecute = null,
        string? iconKey = null, string? gestureText = null)
        : this(id, label, _ => execute(), canExecute is null ? null : _ => canExecute())
    {
        ArgumentNullException.ThrowIfNull(execute);
        IconKey = iconKey;
        Gesture = gestureText is null ? null : KeyGesture.Parse(gestureText);
    }

    /// <summary>A parameterless command whose action returns a task.</summary>
    protected TbCommand(string id, string label, Func<Task> execute, Func<bool>? canExecute,
        string? iconKey, string? gestureText)
        : this(id, label, _ => execute(), canExecute is null ? null : _ => canExecute())
    {
        ArgumentNullException.ThrowIfNull(execute);
        IconKey = iconKey;
        Gesture = gestureText is null ? null : KeyGesture.Parse(gestureText);
    }

    public event EventHandler? CanExecuteChanged;

    public string Id { get; }

    /// <summary>The string-table key of the label, or the label text itself.</summary>
    public string LabelKey { get; }

    /// <summary>The label in the current culture; text that is no key is shown as it is.</summary>
    public string Label => Loc.TryGet(LabelKey) ?? LabelKey;

    public string? DescriptionKey { get; set; }

    public string? Description => DescriptionKey is null ? null : Loc.TryGet(DescriptionKey) ?? DescriptionKey;

    public string? IconKey { get; set; }

    public KeyGesture? Gesture { get; set; }

    /// <summary>The gesture as shown beside a menu item, or null.</summary>
    public string? GestureText => Gesture?.ToString("p", CultureInfo.CurrentCulture);

    public bool IsToggle { get; set; }

    public bool IsChecked
    {
        get => _isChecked;
        set => SetProperty(ref _isChecked, value);
    }

    /// <summary>True while a task-returning action has not finished.</summary>
    public bool IsRunning
    {
        get => _isRunning;
        private set
        {
            if (SetProperty(ref _isRunning, value))
                RaiseCanExecuteChanged();
        }
    }

    public bool CanExecute(object? parameter) => !_isRunning && (_canExecute?.Invoke(parameter) ?? true);

    public void Execute(object? parameter)
    {
        if (_execute is not null)
        {
            _execute(parameter);
            return;
        }
        Run(parameter);
    }

    /// <summary>Tells bound buttons and menu items to ask <see cref="CanExecute"/> again.</summary>
    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

    public override string ToString() => Id;

    // async void on purpose: a fault is rethrown on the dispatcher, where the program's error
    // handler sees it, just as for a click handler.
    private async void Run(object? parameter)
    {
        IsRunning = true;
        try
        {
            await _executeAsync!(parameter);
        }
        finally
        {
            IsRunning = false;
        }
    }
}

/// <summary>A parameterless command whose action returns a task; it stays disabled until the task ends.</summary>
public class TbAsyncCommand : TbCommand
{
    public TbAsyncCommand(string id, string label, Func<Task> execute, Func<bool>? canExecute = null,
        string? iconKey = null, string? gestureText = null)
        : base(id, label, execute, canExecute, iconKey, gestureText)
    {
    }
}
