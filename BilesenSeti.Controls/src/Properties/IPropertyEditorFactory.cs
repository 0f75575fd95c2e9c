/*
 * The plug-in point of the property grid's editors: a factory says whether it can edit an item and
 * builds the control that does. PropertyEditorRegistry asks its factories newest first.
 */
using Avalonia.Controls;

namespace BilesenSeti.Controls.Properties;

/// <summary>Builds inline editors for property grid items.</summary>
public interface IPropertyEditorFactory
{
    bool CanEdit(PropertyItem item);

    Control CreateEditor(PropertyItem item);
}
