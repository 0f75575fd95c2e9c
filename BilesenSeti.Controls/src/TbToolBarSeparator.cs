using Avalonia;
using Avalonia.Controls.Primitives;

namespace BilesenSeti.Controls;

/// <summary>
/// Araç çubuğu grup ayracı.
/// </summary>
public sealed class TbToolBarSeparator : TemplatedControl
{
}
