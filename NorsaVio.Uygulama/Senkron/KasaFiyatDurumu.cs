/*
 * The till price state of a synced product summary: whether its point-of-sale price can be sold,
 * is zero or below, or could not be read.
 */
namespace NorsaVio.Uygulama.Senkron;

/// <summary>Ürün özetinin kasa fiyatı durumu.</summary>
public enum KasaFiyatDurumu
{
    /// <summary>Fiyat okunamadı (boş ya da çözülemeyen dizge).</summary>
    Cozulemedi,
    /// <summary>Fiyat sıfır ya da altında.</summary>
    Fiyatsiz,
    /// <summary>Fiyat sıfırdan büyük; ürün satılabilir.</summary>
    Satilir,
}
