/*
 * Status codes of a stock count document as the server sends them in StockCount.Status: draft,
 * counting, under review, posted to stock, cancelled.
 */
namespace NorsaVio.ArkaOfis;

/// <summary>Sayım belgesinin durum kodları.</summary>
internal static class BelgeDurumlari
{
    public const int Taslak = 0;
    public const int Sayimda = 1;
    public const int Incelemede = 2;
    public const int Fislendi = 3;
    public const int Iptal = 9;
}
