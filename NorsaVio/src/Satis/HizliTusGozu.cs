using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Satis;

/// <summary>Hızlı tuş grid hücresi: hücrenin tanımı + (doluysa) ürün özeti.</summary>
/// <param name="Sira">Grid sırası.</param>
/// <param name="Ad">Chip üst satırı.</param>
/// <param name="Detay">Chip alt satırı.</param>
/// <param name="Bos">true: boş hücre.</param>
/// <param name="Urun">Hücredeki ürün özeti.</param>
/// <param name="Gorsel">Chip'te gösterilen görsel.</param>
public sealed record HizliTusGozu(
    int Sira, string Ad, string Detay, bool Bos, UrunOzeti? Urun, string? Gorsel);
