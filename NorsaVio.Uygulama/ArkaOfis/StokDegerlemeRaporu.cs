/*
 * Turns a server StockValuation message into a report record, taking the rows and totals exactly
 * as the server sent them instead of summing anything locally.
 */
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Stok değerleme raporu; toplamlar sunucudan hazır gelir.</summary>
public sealed record StokDegerlemeRaporu(IReadOnlyList<StokDegerSatiri> Satirlar, decimal ToplamDeger, decimal ToplamAlisDeger = 0, decimal ToplamSatisDeger = 0, int FiyatsizSayisi = 0, bool KartAcilari = true)
{
    /// <summary>
    /// Throws on a null message, then converts each row with StokDegerSatiri.Coz and copies the
    /// three money totals and the unpriced count across.
    /// </summary>
    public static StokDegerlemeRaporu Coz(StockValuation v)
    {
        ArgumentNullException.ThrowIfNull(v);
        return new StokDegerlemeRaporu(
            v.Rows.Select(StokDegerSatiri.Coz).ToList(),
            Para.Oku(v.TotalValue),
            Para.Oku(v.TotalPurchaseValue),
            Para.Oku(v.TotalSaleValue),
            v.UnpricedCount,
            // Alış toplamı boş gelirse alış değeri gösterilmez.
            KartAcilari: v.TotalPurchaseValue.Length > 0);
    }
}
