using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Uygulama.Senkron;

/// <summary>
/// Satışta kullanılan döviz kodları ve bunlara ait gösterim kurları.
/// </summary>
/// <param name="Kodlar">Ürünlerdeki döviz kodları.</param>
/// <param name="Kurlar">Gösterim kurları.</param>
public sealed record DovizGosterimi(
    IReadOnlyList<string> Kodlar,
    IReadOnlyList<GosterimKuru> Kurlar);
