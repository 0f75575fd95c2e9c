/*
 * Shows a covering busy state whose visibility follows IsBusy, switches to an indeterminate look
 * when no progress value is set, and turns a click on the template's cancel button into a bubbling
 * CancelRequested routed event. The template supplies the visuals; this class only keeps IsVisible
 * and the :indeterminate pseudo-class in step with its properties and forwards the cancel click.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;

namespace BilesenSeti.Controls;

public sealed class TbBusyOverlay : TemplatedControl
{
    public static readonly StyledProperty<bool> IsBusyProperty =
        AvaloniaProperty.Register<TbBusyOverlay, bool>(nameof(IsBusy));

    public static readonly StyledProperty<string?> MessageProperty =
        AvaloniaProperty.Register<TbBusyOverlay, string?>(nameof(Message));

    public static readonly StyledProperty<double?> ProgressProperty =
        AvaloniaProperty.Register<TbBusyOverlay, double?>(nameof(Progress));

    public static readonly StyledProperty<bool> CanCancelProperty =
        AvaloniaProperty.Register<TbBusyOverlay, bool>(nameof(CanCancel));

    /// <summary>
    /// Bubbles, so a handler on any ancestor of the overlay can react to the cancel click without
    /// holding a reference to the overlay.
    /// </summary>
    public static readonly RoutedEvent<RoutedEventArgs> CancelRequestedEvent =
        RoutedEvent.Register<TbBusyOverlay, RoutedEventArgs>(nameof(CancelRequested), RoutingStrategies.Bubble);

    public bool IsBusy { get => GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
    public string? Message { get => GetValue(MessageProperty); set => SetValue(MessageProperty, value); }
    public double? Progress { get => GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }
    public bool CanCancel { get => GetValue(CanCancelProperty); set => SetValue(CanCancelProperty, value); }

    public event EventHandler<RoutedEventArgs>? CancelRequested
    {
        add => AddHandler(CancelRequestedEvent, value);
        remove => RemoveHandler(CancelRequestedEvent, value);
    }

    public TbBusyOverlay()
    {
        // Property-change notifications only fire on change, so bring the defaults into step here.
        IsVisible = IsBusy;
        PseudoClasses.Set(":indeterminate", Progress is null);
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
        // The cancel part is optional: a template with no button named PART_CancelButton never
        // raises CancelRequested.
        if (e.NameScope.Find<Button>("PART_CancelButton") is { } cancelButton)
        {
            cancelButton.Click += (_, _) => RaiseEvent(new RoutedEventArgs(CancelRequestedEvent));
        }
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == IsBusyProperty)
        {
            // Setting IsBusy to false hides the whole overlay, template included.
            IsVisible = change.GetNewValue<bool>();
        }
        else if (change.Property == ProgressProperty)
        {
            // Null Progress means no known amount, so :indeterminate is set; any number, including
            // 0, clears it.
            PseudoClasses.Set(":indeterminate", change.GetNewValue<double?>() is null);
        }
    }
}
