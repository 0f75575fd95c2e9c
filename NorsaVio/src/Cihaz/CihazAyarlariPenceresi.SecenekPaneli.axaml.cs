/*
 * Supplies a panel template that builds a fresh horizontal, vertically centred WrapPanel each time
 * the template is applied.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Layout;

namespace NorsaVio.Cihaz;

public partial class CihazAyarlariPenceresi : Window
{
    private static readonly FuncTemplate<Panel?> SecenekPaneli = new(() => new WrapPanel
    {
        Orientation = Orientation.Horizontal,
        VerticalAlignment = VerticalAlignment.Center,
    });
}
