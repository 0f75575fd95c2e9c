/*
 * One step of a TbWizardDialog: its title and description, the Content shown while it is current,
 * whether the user may move on (CanMoveNext) and whether it takes part at all (IsEnabled). The
 * dialog calls OnEntered when the step becomes current, raising Entered, and OnLeaving before it
 * moves forward or finishes, raising Leaving, whose handlers may cancel the move.
 * WizardStepListItem is the step as the dialog's step list shows it.
 */
using System.ComponentModel;
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BilesenSeti.Controls;

/// <summary>Sihirbaz adımı.</summary>
public class TbWizardStep : AvaloniaObject
{
    public static readonly StyledProperty<string?> TitleProperty =
        AvaloniaProperty.Register<TbWizardStep, string?>(nameof(Title));

    public static readonly StyledProperty<string?> DescriptionProperty =
        AvaloniaProperty.Register<TbWizardStep, string?>(nameof(Description));

    public static readonly StyledProperty<object?> ContentProperty =
        AvaloniaProperty.Register<TbWizardStep, object?>(nameof(Content));

    public static readonly StyledProperty<bool> CanMoveNextProperty =
        AvaloniaProperty.Register<TbWizardStep, bool>(nameof(CanMoveNext), true);

    public static readonly StyledProperty<bool> IsEnabledProperty =
        AvaloniaProperty.Register<TbWizardStep, bool>(nameof(IsEnabled), true);

    /// <summary>Raised when the step becomes the current one.</summary>
    public event EventHandler? Entered;

    /// <summary>Raised before the wizard moves on from this step; Cancel stops the move.</summary>
    public event EventHandler<CancelEventArgs>? Leaving;

    public string? Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string? Description { get => GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }
    public object? Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    public bool CanMoveNext { get => GetValue(CanMoveNextProperty); set => SetValue(CanMoveNextProperty, value); }
    public bool IsEnabled { get => GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

    public virtual void OnEntered() => Entered?.Invoke(this, EventArgs.Empty);

    /// <summary>Asks the Leaving handlers; false when one of them cancelled.</summary>
    public virtual bool OnLeaving()
    {
        var args = new CancelEventArgs();
        Leaving?.Invoke(this, args);
        return !args.Cancel;
    }
}

/// <summary>A step as the wizard's step list shows it: number, title and state.</summary>
public sealed class WizardStepListItem : ObservableObject
{
    private bool _isCurrent;
    private bool _isDone;
    private bool _isDisabled;

    public WizardStepListItem(TbWizardStep step, int index)
    {
        Step = step ?? throw new ArgumentNullException(nameof(step));
        Index = index;
    }

    public TbWizardStep Step { get; }
    public int Index { get; }
    public int Number => Index + 1;
    public string? Title => Step.Title;

    public bool IsCurrent { get => _isCurrent; set => SetProperty(ref _isCurrent, value); }
    public bool IsDone { get => _isDone; set => SetProperty(ref _isDone, value); }
    public bool IsDisabled { get => _isDisabled; set => SetProperty(ref _isDisabled, value); }
}
