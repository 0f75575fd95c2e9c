/*
 * Hosts an ordered list of wizard steps in a modal window and moves between them, skipping any
 * step whose IsEnabled is false. Each change to Steps rebuilds StepItems, the list the template
 * shows, and the first change that adds a step enters step 0. GoTo is the only place that changes
 * the current step. It moves the property-change subscription, calls OnEntered, refreshes the list
 * states and re-raises the navigation flags. GoNext and Finish call the current step's OnLeaving
 * first and stop if it returns false. Finish and Dismiss set Accepted before closing, and
 * ShowDialogAsync returns that value.
 */
using System;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace BilesenSeti.Controls;

/// <summary>
/// Bu aracın adım adım ilerleyen sihirbaz diyaloğu.
/// </summary>
[TemplatePart("PART_Back", typeof(Button))]
[TemplatePart("PART_Next", typeof(Button))]
[TemplatePart("PART_Finish", typeof(Button))]
[TemplatePart("PART_Cancel", typeof(Button))]
[TemplatePart("PART_Steps", typeof(ItemsControl))]
public class TbWizardDialog : Window, IDialogFooter
{
    private TbWizardStep? _currentStep;
    /// <summary>
    /// -1 means no step has been entered yet; the collection handler uses it to enter the first
    /// step, and IsLastStep reports false while it holds.
    /// </summary>
    private int _currentIndex = -1;

    /// <summary>Bu aracın Steps özelliği.</summary>
    public System.Collections.ObjectModel.ObservableCollection<TbWizardStep> Steps { get; } = new();
    /// <summary>Bu aracın StepItems özelliği.</summary>
    public System.Collections.ObjectModel.ObservableCollection<WizardStepListItem> StepItems { get; } = new();

    /// <summary>Bu aracın nesnesini başlatır.</summary>
    public TbWizardDialog()
    {
        // The window is centred on the owner passed to ShowDialog, kept out of the taskbar, and
        // given a starting size larger than its minimum size.
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        ShowInTaskbar = false;
        Width = 760;
        Height = 520;
        MinWidth = 640; MinHeight = 420;
        Steps.CollectionChanged += (_, _) =>
        {
            // If step 0 is disabled, GoTo does nothing and _currentIndex stays -1, so the next
            // collection change tries to enter step 0 again.
            // The index follows the current step to its new position; if that step is gone, no
            // step is current and step 0 is entered again.
            if (_currentStep is not null)
            {
                var found = Steps.IndexOf(_currentStep);
                if (found >= 0) CurrentIndex = found;
                else { _currentStep.PropertyChanged -= OnStepPropertyChanged; CurrentIndex = -1; CurrentStep = null; }
            }
            RebuildStepItems(); if (_currentIndex < 0 && Steps.Count > 0) GoTo(0); RaiseNavigationChanged();
        };
    }

    /// <summary>
    /// Bu aracın Finished olayı.
    /// </summary>
    public event EventHandler? Finished;

    /// <summary>
    /// Bu aracın alt bilgi içeriği.
    /// </summary>
    public object? FooterContent
    {
        get => GetValue(FooterContentProperty);
        set => SetValue(FooterContentProperty, value);
    }

    /// <summary>Bu aracın CurrentStep özelliği.</summary>
    public TbWizardStep? CurrentStep { get => _currentStep; private set => SetAndRaise(CurrentStepProperty, ref _currentStep, value); }
    /// <summary>Bu aracın CurrentIndex özelliği.</summary>
    public int CurrentIndex { get => _currentIndex; private set => SetAndRaise(CurrentIndexProperty, ref _currentIndex, value); }
    /// <summary>
    /// Bu aracın sihirbaz sonunda son adım zorunlu olmadan tamamlanmasına izin verilsin mi?
    /// </summary>
    public bool AllowFinishEarly { get => GetValue(AllowFinishEarlyProperty); set => SetValue(AllowFinishEarlyProperty, value); }
    /// <summary>Bu aracın CanGoBack özelliği.</summary>
    public bool CanGoBack => FindStep(_currentIndex, -1) >= 0;
    /// <summary>Bu aracın CanGoNext özelliği.</summary>
    public bool CanGoNext => CurrentStep is { CanMoveNext: true } && FindStep(_currentIndex, 1) >= 0;
    /// <summary>Bu aracın CanFinish özelliği.</summary>
    public bool CanFinish => CurrentStep is { CanMoveNext: true } && (IsLastStep || AllowFinishEarly);
    /// <summary>Bu aracın IsLastStep özelliği.</summary>
    public bool IsLastStep => _currentIndex >= 0 && FindStep(_currentIndex, 1) < 0;
    /// <summary>
    /// Subclasses still pick up the TbWizardDialog theme, whose template supplies the PART_ buttons
    /// and step list.
    /// </summary>
    protected override Type StyleKeyOverride => typeof(TbWizardDialog);
    /// <summary>Bu aracın Accepted özelliği.</summary>
    public bool Accepted { get; private set; }

    /// <summary>Bu aracın diyaloğunu açar ve kabul edilip edilmediğini döndürür.</summary>
    public async Task<bool> ShowDialogAsync(Window owner)
    {
        ArgumentNullException.ThrowIfNull(owner);
        await ShowDialog(owner);
        TbDialogWindow.Reactivate(owner);
        // Accepted is true only if Finish completed; Escape, Cancel or closing the window any
        // other way leaves it false.
        return Accepted;
    }

    /// <summary>Bu aracında geçerli adımdan ayrılabiliyorsa ileri adıma git.</summary>
    public void GoNext()
    {
        // CanGoNext already requires a current step with CanMoveNext and a later enabled step, so
        // OnLeaving is asked only when the move is otherwise possible and can still veto it.
        if (!CanGoNext || CurrentStep is null || !CurrentStep.OnLeaving()) return;
        // Example: with steps 0 to 3, step 2 disabled and current index 1, FindStep(1, 1) returns
        // 3, so the disabled step is skipped.
        GoTo(FindStep(_currentIndex, 1));
    }

    /// <summary>Bu aracında geri adıma git.</summary>
    public void GoBack() { if (CanGoBack) GoTo(FindStep(_currentIndex, -1)); }

    /// <summary>Bu aracında adım dizinine git.</summary>
    public void GoTo(int index)
    {
        // Out-of-range or disabled indexes are ignored, so callers can pass FindStep's -1
        // unchecked; re-entering the current index is allowed and calls OnEntered again.
        if (index < 0 || index >= Steps.Count || !Steps[index].IsEnabled) return;
        // The old step is unsubscribed first, so only the current step's changes drive the
        // navigation flags.
        if (_currentStep is not null) _currentStep.PropertyChanged -= OnStepPropertyChanged;
        // The index is set before the step, so anyone reacting to a CurrentStep change already
        // sees the new CurrentIndex.
        CurrentIndex = index; CurrentStep = Steps[index];
        CurrentStep.PropertyChanged += OnStepPropertyChanged;
        // OnEntered runs after the subscription, so any CanMoveNext change it makes reaches
        // OnStepPropertyChanged.
        CurrentStep.OnEntered();
        // Every step before the new index is marked done, even when moving backwards.
        UpdateStepStates();
        RaiseNavigationChanged();
    }

    /// <summary>Bu aracında sihirbazı tamamlar ve diyaloğu onaylanmış olarak kapatır.</summary>
    public void Finish()
    {
        // CanFinish requires CanMoveNext and either no later enabled step or AllowFinishEarly; the
        // step's OnLeaving still decides last.
        if (!CanFinish || CurrentStep is null || !CurrentStep.OnLeaving()) return;
        // Finished is raised while the window is still open, and true is passed to Close as the
        // dialog result.
        Accepted = true; Finished?.Invoke(this, EventArgs.Empty); Close(true);
    }

    /// <summary>Bu aracında kapat.</summary>
    public void Dismiss() { Accepted = false; Close(false); }
    /// <summary>
    /// Returns false whenever any check inside Finish refused, because Accepted is then still
    /// false.
    /// </summary>
    public bool TryAccept() { Finish(); return Accepted; }

    /// <summary>
    /// Bu aracın şablon parçalarını bağlar.
    /// </summary>
    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
        // Each button is wired only if the template contains it; a missing part is skipped.
        Wire(e, "PART_Back", GoBack); Wire(e, "PART_Next", GoNext); Wire(e, "PART_Finish", Finish); Wire(e, "PART_Cancel", Dismiss);
        if (e.NameScope.Find<ItemsControl>("PART_Steps") is { } steps)
        {
            steps.ItemsSource = StepItems;
            // Tunnel routing lets this handler see a press on the way down, before the list items
            // handle it, and presses already marked handled are skipped.
            steps.AddHandler(PointerPressedEvent, OnStepListPressed, RoutingStrategies.Tunnel, handledEventsToo: false);
        }
    }

    private void OnStepListPressed(object? sender, PointerPressedEventArgs e)
    {
        // The item is found through the DataContext of the element that was hit. Only earlier
        // enabled steps respond, so a click can never skip ahead of the current step's OnLeaving
        // check.
        if (e.Source is StyledElement { DataContext: WizardStepListItem item } && item.Index < _currentIndex && !item.IsDisabled)
        {
            GoTo(item.Index);
            // Marking the press handled stops it from reaching the list items.
            e.Handled = true;
        }
    }

    /// <summary>
    /// Items are recreated rather than patched, so each item's Index always equals its position in
    /// Steps.
    /// </summary>
    private void RebuildStepItems()
    {
        StepItems.Clear();
        for (var index = 0; index < Steps.Count; index++) StepItems.Add(new WizardStepListItem(Steps[index], index));
        UpdateStepStates();
    }

    /// <summary>
    /// With _currentIndex at -1, no item is marked current or done.
    /// </summary>
    private void UpdateStepStates()
    {
        foreach (var item in StepItems)
        {
            item.IsCurrent = item.Index == _currentIndex;
            item.IsDone = item.Index < _currentIndex;
            item.IsDisabled = !item.Step.IsEnabled;
        }
    }

    /// <summary>
    /// Bu aracın tuş basımını işler.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.Handled) return;
        if (e.Key == Key.Escape) { Dismiss(); e.Handled = true; }
    }

    private static void Wire(TemplateAppliedEventArgs e, string name, Action action)
    {
        // A name that the template does not define leaves no handler.
        if (e.NameScope.Find<Button>(name) is { } button) button.Click += (_, _) => action();
    }

    private int FindStep(int from, int direction)
    {
        // The search starts at the neighbour of from and moves by direction (+1 or -1); for
        // example, from 0 with -1 the loop never runs and -1 is returned, which makes CanGoBack
        // false on the first step.
        for (var i = from + direction; i >= 0 && i < Steps.Count; i += direction) if (Steps[i].IsEnabled) return i;
        return -1;
    }

    private void OnStepPropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
    {
        // Only the two properties that affect navigation trigger a refresh; other step changes are
        // ignored.
        if (e.Property == TbWizardStep.CanMoveNextProperty || e.Property == TbWizardStep.IsEnabledProperty) { UpdateStepStates(); RaiseNavigationChanged(); }
    }

    private void RaiseNavigationChanged()
    {
        // These flags are computed and keep no stored old value, so the negated current value is
        // passed as the old one to make the notification fire on every call.
        RaisePropertyChanged(CanGoBackProperty, !CanGoBack, CanGoBack);
        RaisePropertyChanged(CanGoNextProperty, !CanGoNext, CanGoNext);
        RaisePropertyChanged(CanFinishProperty, !CanFinish, CanFinish);
        RaisePropertyChanged(IsLastStepProperty, !IsLastStep, IsLastStep);
    }

    /// <summary>Bu aracın CurrentStepProperty özelliği.</summary>
    public static readonly DirectProperty<TbWizardDialog, TbWizardStep?> CurrentStepProperty = AvaloniaProperty.RegisterDirect<TbWizardDialog, TbWizardStep?>(nameof(CurrentStep), static o => o.CurrentStep);
    /// <summary>Bu aracın CurrentIndexProperty özelliği.</summary>
    public static readonly DirectProperty<TbWizardDialog, int> CurrentIndexProperty = AvaloniaProperty.RegisterDirect<TbWizardDialog, int>(nameof(CurrentIndex), static o => o.CurrentIndex);
    /// <summary>Bu aracın CanGoBackProperty özelliği.</summary>
    public static readonly DirectProperty<TbWizardDialog, bool> CanGoBackProperty = AvaloniaProperty.RegisterDirect<TbWizardDialog, bool>(nameof(CanGoBack), static o => o.CanGoBack);
    /// <summary>Bu aracın CanGoNextProperty özelliği.</summary>
    public static readonly DirectProperty<TbWizardDialog, bool> CanGoNextProperty = AvaloniaProperty.RegisterDirect<TbWizardDialog, bool>(nameof(CanGoNext), static o => o.CanGoNext);
    /// <summary>Bu aracın CanFinishProperty özelliği.</summary>
    public static readonly DirectProperty<TbWizardDialog, bool> CanFinishProperty = AvaloniaProperty.RegisterDirect<TbWizardDialog, bool>(nameof(CanFinish), static o => o.CanFinish);
    /// <summary>Bu aracın IsLastStepProperty özelliği.</summary>
    public static readonly DirectProperty<TbWizardDialog, bool> IsLastStepProperty = AvaloniaProperty.RegisterDirect<TbWizardDialog, bool>(nameof(IsLastStep), static o => o.IsLastStep);
    /// <summary>Bu aracın AllowFinishEarlyProperty özelliği.</summary>
    public static readonly StyledProperty<bool> AllowFinishEarlyProperty = AvaloniaProperty.Register<TbWizardDialog, bool>(nameof(AllowFinishEarly));
    /// <summary>
    /// Bu aracın FooterContentProperty özelliği.
    /// </summary>
    public static readonly StyledProperty<object?> FooterContentProperty =
        AvaloniaProperty.Register<TbWizardDialog, object?>(nameof(FooterContent));
    /// <summary>
    /// Forwards the window's own IsVisible through the IDialogFooter interface.
    /// </summary>
    bool IDialogFooter.IsVisible => IsVisible;
}

/// <summary>
/// Bu aracın diyalog metinleri.
/// </summary>
public static class DialogStrings
{
    /// <summary>
    /// Bu aracın Back metni.
    /// </summary>
    public static string Back => BilesenSeti.Controls.Localization.Loc.Get("Common.Back");
    /// <summary>
    /// Bu aracın Next metni.
    /// </summary>
    public static string Next => BilesenSeti.Controls.Localization.Loc.Get("Common.Next");
    /// <summary>
    /// Bu aracın Finish metni.
    /// </summary>
    public static string Finish => BilesenSeti.Controls.Localization.Loc.Get("Common.Finish");
}
