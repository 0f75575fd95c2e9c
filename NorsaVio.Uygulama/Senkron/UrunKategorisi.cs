namespace NorsaVio.Uygulama.Senkron;

/// <summary>Ürün kategorisi.</summary>
public sealed record UrunKategorisi(
    string Uid,
    long Id,
    long ParentId,
    string Kod,
    string Ad,
    string TamAd);
