/*
 * The footer a dialog window offers to content that wants to add controls beside its buttons
 * (a progress note, an extra link). Both TbDialogWindow and TbWizardDialog have one.
 */
namespace BilesenSeti.Controls;

/// <summary>A dialog whose footer can carry extra content.</summary>
public interface IDialogFooter
{
    /// <summary>Content shown at the footer's start, before the buttons.</summary>
    object? FooterContent { get; set; }

    bool IsVisible { get; }
}
