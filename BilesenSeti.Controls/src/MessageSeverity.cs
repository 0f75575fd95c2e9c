/*
 * How serious a message is; message bars, boxes and toasts pick their colour and icon from it.
 */
using Avalonia.Controls;

namespace BilesenSeti.Controls;

/// <summary>The weight of a message shown to the user.</summary>
public enum MessageSeverity
{
    Info,
    Success,
    Warning,
    Error,
}

/// <summary>The icon keys, colours and pseudo-classes that go with each severity.</summary>
internal static class MessageSeverities
{
    public static string IconKey(MessageSeverity severity) => severity switch
    {
        MessageSeverity.Success => "CheckCircleOutline",
        MessageSeverity.Warning => "AlertOutline",
        MessageSeverity.Error => "AlertCircleOutline",
        _ => "InformationOutline",
    };

    /// <summary>The theme brush key of the severity's colour.</summary>
    public static string BrushKey(MessageSeverity severity) => severity switch
    {
        MessageSeverity.Success => "Tb.Brush.Success",
        MessageSeverity.Warning => "Tb.Brush.Warning",
        MessageSeverity.Error => "Tb.Brush.Danger",
        _ => "Tb.Brush.Info",
    };

    /// <summary>Sets exactly one of :info, :success, :warning and :error.</summary>
    public static void Apply(IPseudoClasses classes, MessageSeverity severity)
    {
        classes.Set(":info", severity == MessageSeverity.Info);
        classes.Set(":success", severity == MessageSeverity.Success);
        classes.Set(":warning", severity == MessageSeverity.Warning);
        classes.Set(":error", severity == MessageSeverity.Error);
    }
}
