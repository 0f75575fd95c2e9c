/*
 * The dialog window and the wizard: accepting, cancelling, a vetoed accept, moving through steps;
 * a dialog's text in the windows' font, and a bare text centred in a tall button; an OK caption
 * and a description set while the dialog is open widen the OK button; a disabled
 * primary or danger button loses its fill.
 */
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Controls.Presenters;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;
using BilesenSeti.Controls;

namespace NorsaVio.Tests.Controls;

/// <summary>
/// Each test shows an owner window through Ui.Show and opens a dialog or wizard over it. The test
/// then runs the dispatcher so the template is applied before its PART_ controls are found through
/// Ui.Part. Clicks are raised as routed Click events, and the result of ShowDialogAsync tells
/// whether the dialog was accepted.
/// </summary>
public class DialogTests
{
    /// <summary>
    /// Raising ClickEvent directly runs the button's Click handlers without any pointer input.
    /// </summary>
    private static void Click(Button button) => button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

    [AvaloniaFact]
    public void Dialog_returns_accepted_on_ok_and_not_on_cancel_and_a_vetoed_accept_keeps_it_open()
    {
        var owner = Ui.Show(new TextBlock());

        var dialog = new TbDialogWindow { Title = "Soru", Content = new TextBlock { Text = "Gövde" } };
        int asked = 0;
        // The handler sets Cancel only when asked reaches 1, so the first accept is vetoed and the
        // second goes through.
        dialog.Accepting += (_, e) => e.Cancel = ++asked == 1;
        var shown = dialog.ShowDialogAsync(owner);
        Dispatcher.UIThread.RunJobs();
        var ok = Ui.Part<Button>(dialog, "PART_OK");

        Click(ok);
        Dispatcher.UIThread.RunJobs();
        Assert.True(dialog.IsVisible);
        // The vetoed accept must leave the dialog showing and its task unfinished.
        Assert.False(shown.IsCompleted);

        Click(ok);
        Dispatcher.UIThread.RunJobs();
        Assert.True(shown.IsCompleted);
        Assert.True(shown.Result);

        var second = new TbDialogWindow { Buttons = DialogButtons.OKCancel };
        var cancelled = second.ShowDialogAsync(owner);
        Dispatcher.UIThread.RunJobs();
        Click(Ui.Part<Button>(second, "PART_Cancel"));
        Dispatcher.UIThread.RunJobs();
        Assert.True(cancelled.IsCompleted);
        Assert.False(cancelled.Result);
    }

    [AvaloniaFact]
    public void An_ok_caption_and_description_set_while_open_widen_the_ok_button()
    {
        var owner = Ui.Show(new TextBlock());
        var dialog = new TbDialogWindow { Width = 560, Height = 640, Buttons = DialogButtons.OKCancel, OKText = "Vardiya aç" };
        _ = dialog.ShowDialogAsync(owner);
        Dispatcher.UIThread.RunJobs();
        var ok = Ui.Part<Button>(dialog, "PART_OK");

        dialog.OKText = "Vardiyayı kapat ve Z raporunu al";
        dialog.Description = "Kasadaki nakdi sayıp vardiyayı kapatın; Z raporu alınır.";
        Dispatcher.UIThread.RunJobs();

        // After both texts change while the dialog is open, the OK button's laid-out width must be
        // at least its measured width, so its caption is not cut off.
        Assert.True(ok.Bounds.Width >= ok.DesiredSize.Width);
    }

    [AvaloniaFact]
    public void Wizard_moves_through_enabled_steps_and_a_leaving_step_can_stop_it()
    {
        var owner = Ui.Show(new TextBlock());
        var wizard = new TbWizardDialog();
        var first = new TbWizardStep { Title = "Dosya", Content = new TextBlock { Text = "1" } };
        var skipped = new TbWizardStep { Title = "Atlanan", IsEnabled = false };
        var last = new TbWizardStep { Title = "Sonuç" };
        bool allow = false;
        // While allow is false, leaving the first step is cancelled, so the first Next click
        // leaves CurrentStep unchanged.
        first.Leaving += (_, e) => e.Cancel = !allow;
        int entered = 0;
        last.Entered += (_, _) => entered++;
        wizard.Steps.Add(first);
        wizard.Steps.Add(skipped);
        wizard.Steps.Add(last);
        var shown = wizard.ShowDialogAsync(owner);
        Dispatcher.UIThread.RunJobs();

        Assert.Same(first, wizard.CurrentStep);
        Click(Ui.Part<Button>(wizard, "PART_Next"));
        Assert.Same(first, wizard.CurrentStep);

        allow = true;
        // With leaving allowed, Next skips the disabled middle step and lands on the last one,
        // raising its Entered event once.
        Click(Ui.Part<Button>(wizard, "PART_Next"));
        Assert.Same(last, wizard.CurrentStep);
        Assert.Equal(1, entered);
        Assert.True(wizard.IsLastStep);

        // Back from the last step also passes over the disabled step and returns to the first.
        Click(Ui.Part<Button>(wizard, "PART_Back"));
        Assert.Same(first, wizard.CurrentStep);
        Click(Ui.Part<Button>(wizard, "PART_Next"));
        // Finish is clicked only after Next has reached the last step again; it completes the
        // dialog's task with true.
        Click(Ui.Part<Button>(wizard, "PART_Finish"));
        Dispatcher.UIThread.RunJobs();
        Assert.True(shown.IsCompleted);
        Assert.True(shown.Result);
    }

    [AvaloniaFact]
    public void Dialog_shows_in_the_windows_font_and_a_tall_button_centres_its_bare_text()
    {
        var owner = Ui.Show(new TextBlock());
        var text = new TextBlock { Text = "İptal" };
        var button = new Button { Height = 44, Content = text };
        var dialog = new TbDialogWindow { Content = button };
        dialog.Show(owner);
        Dispatcher.UIThread.RunJobs();

        Assert.Equal(owner.FontFamily, text.FontFamily);
        // The button is 44 high, so its centre is at 22; the text's vertical midpoint, translated
        // into button coordinates, must land there within 0.5.
        Assert.Equal(22, text.TranslatePoint(new Point(0, text.DesiredSize.Height / 2), button)!.Value.Y, 0.5);
    }

    [AvaloniaFact]
    public void A_disabled_primary_or_danger_button_loses_its_fill()
    {
        // The fill is read from the ContentPresenter inside the button's template, and it is null
        // when that background is not a solid brush.
        static Color? Fill(Button b) => (Ui.Part<ContentPresenter>(b, "PART_ContentPresenter").Background as ISolidColorBrush)?.Color;
        foreach (var sinif in new[] { "primary", "danger" })
        {
            var etkin = new Button { Content = "Kaydet", Classes = { sinif } };
            var kapali = new Button { Content = "Kaydet", Classes = { sinif }, IsEnabled = false };
            Ui.Show(new StackPanel { Children = { etkin, kapali } });
            // Each class is checked with an enabled button and a disabled one shown side by side;
            // the two must not report the same fill.
            Assert.NotEqual(Fill(etkin), Fill(kapali));
        }
    }
}
