/*
 * Which buttons a TbDialogWindow footer shows, and the converters its templates (the library's
 * and a program's own) bind the footer buttons with: visibility from Buttons, captions falling
 * back to the string table when OKText, CancelText or ApplyText is not set.
 */
using Avalonia.Data.Converters;
using BilesenSeti.Controls.Localization;

namespace BilesenSeti.Controls;

/// <summary>The footer buttons of a dialog; Close shows the cancel button captioned "Close".</summary>
[Flags]
public enum DialogButtons
{
    None = 0,
    OK = 1,
    Cancel = 2,
    Apply = 4,
    Close = 8,
    OKCancel = OK | Cancel,
}

/// <summary>Converters for binding footer buttons to a dialog's properties.</summary>
public static class DialogConverters
{
    public static IValueConverter HasOK { get; } =
        new FuncValueConverter<DialogButtons, bool>(b => b.HasFlag(DialogButtons.OK));

    /// <summary>The cancel button stands for both Cancel and Close.</summary>
    public static IValueConverter HasCancel { get; } =
        new FuncValueConverter<DialogButtons, bool>(b => (b & (DialogButtons.Cancel | DialogButtons.Close)) != 0);

    public static IValueConverter HasApply { get; } =
        new FuncValueConverter<DialogButtons, bool>(b => b.HasFlag(DialogButtons.Apply));

    public static IValueConverter OKCaption { get; } =
        new FuncValueConverter<string?, string>(t => string.IsNullOrEmpty(t) ? Loc.Get("Common.OK") : t);

    public static IValueConverter CancelCaption { get; } =
        new FuncValueConverter<string?, string>(t => string.IsNullOrEmpty(t) ? Loc.Get("Common.Cancel") : t);

    public static IValueConverter ApplyCaption { get; } =
        new FuncValueConverter<string?, string>(t => string.IsNullOrEmpty(t) ? Loc.Get("Common.Apply") : t);
}
