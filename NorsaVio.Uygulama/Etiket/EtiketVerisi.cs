namespace NorsaVio.Uygulama.Etiket;

/// <summary>
/// Bir etikete basılacak ürün verisi.
/// </summary>
public sealed record EtiketVerisi(
    string UrunAdi,
    string UrunKodu,
    string Barkod,
    string Birim,
    double KdvOran,        // yüzde
    decimal Fiyat,
    string Tarih,          // "dd.MM.yyyy"
    string Firma)
{
    /// <summary>Önizleme için örnek veri.</summary>
    public static EtiketVerisi Ornek { get; } = new(
        UrunAdi: "Portakal Suyu 1L",
        UrunKodu: "URN-0001",
        Barkod: "8690123456789",
        Birim: "Adet",
        KdvOran: 20,
        Fiyat: 12.99m,
        Tarih: "24.07.2026",
        Firma: "VelviNex Demo Ltd.");
}

/// <summary>
/// Sayfadaki bir etiket hücresi: konum, veri ve kenar çerçevesi.
/// </summary>
public sealed record EtiketHucresi(
    double X,         // mm
    double Y,         // mm
    EtiketVerisi Veri,
    bool Cerceveli);
