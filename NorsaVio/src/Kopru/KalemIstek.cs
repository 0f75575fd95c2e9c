namespace NorsaVio.Kopru;

/// <summary>Satır ekleme isteği — iç yapı.</summary>
public sealed record KalemIstek(
    string Ad,
    double Miktar,
    double Fiyat,
    int KdvBolum,
    string? Birim = null,
    int IndirimOrani = 0,
    double IndirimTutar = 0);
