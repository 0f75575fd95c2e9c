/*
 * A horizontal strip of tool bar buttons, separators and other small controls. Its theme lays the
 * items out in a row; a style may swap the items panel (for example for a wrapping one).
 */
using Avalonia.Controls;

namespace BilesenSeti.Controls;

/// <summary>Araç çubuğu: düğmeleri yan yana dizen öğe denetimi.</summary>
public class TbToolBar : ItemsControl
{
    /// <summary>Derived tool bars share the TbToolBar theme and its style selectors.</summary>
    protected override Type StyleKeyOverride => typeof(TbToolBar);
}
