/*
 * The input controls: the money box, the masked box with the Turkish number checks, the colour
 * button and the unit text box.
 */
using System.Globalization;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Primitives;

namespace NorsaVio.Tests.Controls;

/// <summary>
/// Exercises the input controls in headless windows. The money box is driven by typed keys and by
/// Commit, the masked box by its Value and validators, the colour button by its flyout's buttons,
/// and the unit text box by its inner TextBox and Enter. Each test reads back both the control's
/// value and the text it shows. The money test changes two process-wide cultures and restores them
/// in a finally block, so later tests see the machine's own settings.
/// </summary>
public class InputTests
{
    [AvaloniaFact]
    public void Money_box_takes_a_typed_amount_and_shows_it_formatted()
    {
        // The program sets its culture on the localization service; the machine's stays its own.
        var culture = CultureInfo.CurrentCulture;
        var uiCulture = LocalizationService.Current.Culture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // With the thread culture invariant and only the service on tr-TR, the Turkish separators
        // expected below can only come from the service's culture.
        LocalizationService.Current.Culture = CultureInfo.GetCultureInfo("tr-TR");
        try
        {
            var box = new TbMoneyBox();
            var window = Ui.Show(box);
            box.Focus();
            // The trailing "a" does not reach the value; Enter commits the text as 1234.5, which
            // the box then shows with two decimals.
            window.KeyTextInput("1.234,5a");
            window.KeyPressQwerty(PhysicalKey.Enter, RawInputModifiers.None);
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(1234.5m, box.Value);
            Assert.Equal("1.234,50", box.Text);

            // A lone dot followed by one digit is read as a decimal point, giving 12.5. In "₺
            // 1.500" the dot followed by three digits groups thousands, and the currency sign is
            // accepted.
            box.Text = "12.5";
            box.Commit();
            Assert.Equal(12.5m, box.Value);
            Assert.Equal(1500m, MoneyParsing.Parse("₺ 1.500"));
            // Text that holds no number gives null rather than zero.
            Assert.Null(MoneyParsing.Parse("abc"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            LocalizationService.Current.Culture = uiCulture;
        }
    }

    [AvaloniaFact]
    public void Masked_box_formats_input_and_validates_identity_tax_iban_and_phone_numbers()
    {
        var box = new TbMaskedBox { Mask = "(000) 000 00 00", Validate = MaskValidators.Phone };
        Ui.Show(box);
        // Ten digits fill every 0 slot of the mask, so the box is complete and the phone check
        // passes.
        box.Value = "5321234567";
        Assert.Equal("(532) 123 45 67", box.Text);
        Assert.True(box.IsComplete);
        Assert.True(box.RunValidation());

        // The same number of digits with a leading 0 fails the check and leaves a message in
        // Error.
        box.Value = "0321234567";
        Assert.False(box.RunValidation());
        Assert.NotNull(box.Error);

        box.Mask = "00000000000";
        box.Validate = MaskValidators.Tckn;
        // Eleven digits fill the eleven-slot mask; the two numbers differ only in the last digit,
        // and only the first passes the identity-number check.
        box.Value = "10000000146";
        Assert.True(box.RunValidation());
        box.Value = "10000000147";
        Assert.False(box.RunValidation());

        // The validators return null for a good number and a message otherwise; each pair again
        // differs only in its last digit.
        Assert.Null(MaskValidators.Vkn("1234567890"));
        Assert.NotNull(MaskValidators.Vkn("1234567891"));
        Assert.Null(MaskValidators.Iban("330006100519786457841326"));
        Assert.NotNull(MaskValidators.Iban("330006100519786457841327"));
    }

    [AvaloniaFact]
    public void Masked_box_reduces_a_formatted_outside_value_to_its_digits()
    {
        var box = new TbMaskedBox { Mask = "(000) 000 00 00" };
        Ui.Show(box);
        // A value given with the mask's punctuation is stored as bare digits and formatted again
        // for display.
        box.Value = "(532) 123 45 67";
        Assert.Equal("5321234567", box.Value);
        Assert.Equal("(532) 123 45 67", box.Text);
    }

    [AvaloniaFact]
    public void Colour_button_and_unit_text_box_give_their_value()
    {
        var colour = new TbColorButton { AllowNull = true };
        var unit = new TbUnitTextBox { Unit = ReportUnit.Millimeter };
        Ui.Show(new StackPanel { Children = { colour, unit } });

        int picked = 0;
        colour.ColorPicked += (_, _) => picked++;
        // The flyout belongs to the template's button; its content holds one button per palette
        // entry, found here by the PaletteEntry colour bound to it.
        var flyout = (Flyout)Ui.Part<Button>(colour, "PART_Button").Flyout!;
        flyout.ShowAt(colour);
        Dispatcher.UIThread.RunJobs();
        var content = (Control)flyout.Content!;
        var swatch = content.GetVisualDescendants().OfType<Button>()
            .First(b => b.DataContext is TbColorButton.PaletteEntry { Color: var c } && c == ReportColor.FromRgb(0xC0, 0x39, 0x2B));
        // Running the swatch's command sets Color and raises ColorPicked once.
        swatch.Command!.Execute(null);
        Assert.Equal(ReportColor.FromRgb(0xC0, 0x39, 0x2B), colour.Color);
        flyout.ShowAt(colour);
        Dispatcher.UIThread.RunJobs();
        // With AllowNull set, the inherit button clears the colour; the two picks together raise
        // ColorPicked twice.
        Ui.Part<Button>(content, "PART_Inherit").RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Assert.Null(colour.Color);
        Assert.Equal(2, picked);

        var inner = Ui.Part<TextBox>(unit, "PART_TextBox");
        // The text is in centimetres while the box's unit is millimetres. So 2 cm is stored as 20
        // mm in points and shown back in millimetres without the unit symbol.
        inner.Text = "2 cm";
        inner.RaiseEvent(new KeyEventArgs { RoutedEvent = InputElement.KeyDownEvent, Key = Key.Enter });
        // Compared to six decimal places, since the stored value comes from a unit conversion.
        Assert.Equal(UnitConverter.ToPoints(20, ReportUnit.Millimeter), unit.Value!.Value, 6);
        Assert.Equal(UnitFormatter.Format(unit.Value.Value, ReportUnit.Millimeter, includeSymbol: false), inner.Text);
        inner.Text = "abc";
        // Text that does not parse leaves the last good value in place.
        inner.RaiseEvent(new KeyEventArgs { RoutedEvent = InputElement.KeyDownEvent, Key = Key.Enter });
        Assert.Equal(UnitConverter.ToPoints(20, ReportUnit.Millimeter), unit.Value!.Value, 6);
    }
}
