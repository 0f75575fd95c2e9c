using Avalonia.Controls;
using BilesenSeti.Controls.Surface;

namespace NorsaVio.Satis;

/// <summary>
/// SatisGorunumu – Kasa ekranı.
/// Sağ panel: kategoriler, hızlı tuş kutucukları ve fiyat listesi.
/// Sol panel: Sepet ve satış işlemi.
/// </summary>
public partial class SatisGorunumu : UserControl, ISurfaceDescriptor
{
}
