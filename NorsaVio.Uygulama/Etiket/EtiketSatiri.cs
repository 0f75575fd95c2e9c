/*
 * One product row in the label print list. Only Sira and Adet can change after creation, and Adet
 * starts at 1.
 */
namespace NorsaVio.Uygulama.Etiket;

/// <summary>
/// Etiket basım listesindeki bir ürün satırı.
/// </summary>
public sealed class EtiketSatiri
{
    public long UrunId { get; init; }
    public int Sira { get; set; }
    public string UrunKodu { get; init; } = "";
    public string UrunAdi { get; init; } = "";
    public string Birim { get; init; } = "";
    public double KdvOrani { get; init; }
    public decimal SatisFiyati { get; init; }
    public string Barkod { get; init; } = "";
    public int Adet { get; set; } = 1;
}
