namespace NorsaVio.Uygulama.Ortak;

/// <summary>Tarih aralığı</summary>
public readonly record struct TarihAraligi(DateOnly Baslangic, DateOnly Bitis);
