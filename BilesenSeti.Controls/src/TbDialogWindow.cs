/*
 * A modal dialog window: a header with the title and an optional description, the body (Content)
 * and a footer whose OK, Cancel and Apply buttons follow Buttons. OK calls Accept, which raises
 * Accepting; a handler that sets Cancel keeps the window open, otherwise the window closes
 * accepted. The theme's OK button is the default one, so Enter presses it. Cancel, Close, Escape
 * and the title bar close the window not accepted. Apply raises Applying and leaves it open.
 * ShowDialogAsync opens the window over its owner and returns whether it was accepted. The
 * template's buttons are found by name (PART_OK, PART_Cancel, PART_Apply), so a program may give
 * a dialog a template of its own.
 */
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace BilesenSeti.Controls;

/// <summary>Başlık, gövde ve Tamam/İptal/Uygula alt bilgisi olan kalıcı (modal) pencere.</summary>
[TemplatePart("PART_OK", typeof(Button))]
[TemplatePart("PART_Cancel", typeof(Button))]
[TemplatePart("PART_Apply", typeof(Button))]
public class TbDialogWindow : Window, IDialogFooter
{
    public static readonly StyledProperty<DialogButtons> ButtonsProperty =
        AvaloniaProperty.Register<TbDialogWindow, DialogButtons>(nameof(Buttons), DialogButtons.OKCancel);

    public static readonly StyledProperty<string?> OKTextProperty =
        AvaloniaProperty.Register<TbDialogWindow, string?>(nameof(OKText));

    public static readonly StyledProperty<string?> CancelTextProperty =
        AvaloniaProperty.Register<TbDialogWindow, string?>(nameof(CancelText));

    public static readonly StyledProperty<string?> ApplyTextProperty =
        AvaloniaProperty.Register<TbDialogWindow, string?>(nameof(ApplyText));

    public static readonly StyledProperty<bool> IsOKEnabledProperty =
        AvaloniaProperty.Register<TbDialogWindow, bool>(nameof(IsOKEnabled), true);

    public static readonly StyledProperty<string?> DescriptionProperty =
        AvaloniaProperty.Register<TbDialogWindow, string?>(nameof(Description));

    public static readonly StyledProperty<bool> IsFooterVisibleProperty =
        AvaloniaProperty.Register<TbDialogWindow, bool>(nameof(IsFooterVisible), true);

    public static readonly StyledProperty<object?> FooterContentProperty =
        AvaloniaProperty.Register<TbDialogWindow, object?>(nameof(FooterContent));

    private bool _closingAccepted;

    public TbDialogWindow()
    {
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        ShowInTaskbar = false;
        CanResize = false;
    }

    /// <summary>Raised by <see cref="Accept"/>; setting Cancel keeps the dialog open.</summary>
    public event EventHandler<CancelEventArgs>? Accepting;

    /// <summary>Raised by the Apply button; the dialog stays open.</summary>
    public event EventHandler? Applying;

    public DialogButtons Buttons { get => GetValue(ButtonsProperty); set => SetValue(ButtonsProperty, value); }
    public string? OKText { get => GetValue(OKTextProperty); set => SetValue(OKTextProperty, value); }
    public string? CancelText { get => GetValue(CancelTextProperty); set => SetValue(CancelTextProperty, value); }
    public string? ApplyText { get => GetValue(ApplyTextProperty); set => SetValue(ApplyTextProperty, value); }
    public bool IsOKEnabled { get => GetValue(IsOKEnabledProperty); set => SetValue(IsOKEnabledProperty, value); }
    public string? Description { get => GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }
    public bool IsFooterVisible { get => GetValue(IsFooterVisibleProperty); set => SetValue(IsFooterVisibleProperty, value); }
    public object? FooterContent { get => GetValue(FooterContentProperty); set => SetValue(FooterContentProperty, value); }

    /// <summary>True once the dialog closed through an accepted <see cref="Accept"/>.</summary>
    public bool Accepted { get; private set; }

    /// <summary>Dialogs derived from this one keep its theme unless they set their own template.</summary>
    protected override Type StyleKeyOverride => typeof(TbDialogWindow);

    /// <summary>Opens the dialog over <paramref name="owner"/> and returns whether it was accepted.</summary>
    public virtual async Task<bool> ShowDialogAsync(Window owner)
    {
        ArgumentNullException.ThrowIfNull(owner);
        Accepted = false;
        await ShowDialog(owner);
        Reactivate(owner);
        return Accepted;
    }

    /// <summary>Raises <see cref="Accepting"/> and, unless a handler cancels, closes the dialog accepted.</summary>
    public void Accept() => TryAccept();

    /// <summary><see cref="Accept"/>, returning whether the dialog closed.</summary>
    public bool TryAccept()
    {
        var args = new CancelEventArgs();
        Accepting?.Invoke(this, args);
        if (args.Cancel)
            return false;
        Accepted = true;
        _closingAccepted = true;
        Close(true);
        return true;
    }

    /// <summary>Closes the dialog without accepting it.</summary>
    public void Dismiss()
    {
        Accepted = false;
        Close(false);
    }

    /// <summary>Brings the owner back to the front after a dialog over it has closed.</summary>
    public static void Reactivate(Window? owner)
    {
        if (owner is { IsVisible: true })
            owner.Activate();
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
        Wire(e, "PART_OK", Accept);
        Wire(e, "PART_Cancel", Dismiss);
        Wire(e, "PART_Apply", () => Applying?.Invoke(this, EventArgs.Empty));
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.Handled)
            return;
        if (e.Key == Key.Escape)
        {
            Dismiss();
            e.Handled = true;
        }
    }

    protected override void OnClosing(WindowClosingEventArgs e)
    {
        // Closing any other way than an accepted Accept leaves the dialog not accepted.
        if (!_closingAccepted)
            Accepted = false;
        base.OnClosing(e);
        if (e.Cancel)
            _closingAccepted = false;
    }

    private static void Wire(TemplateAppliedEventArgs e, string name, Action action)
    {
        if (e.NameScope.Find<Button>(name) is { } button)
            button.Click += (_, args) =>
            {
                args.Handled = true;
                action();
            };
    }

    bool IDialogFooter.IsVisible => IsFooterVisible;
}
