/*
 * Turns a server sales-summary response into one immutable report record for the back office. The
 * static Coz factory reads every money field through Para.Oku and each repeated response section
 * through the matching row type's own Coz. Counts are copied as they are. The DevirVar property is
 * then derived from the account rows.
 */
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Uygulama.ArkaOfis;
/// <summary>
/// Positional record, so its parameter order is the constructor signature that Coz fills. Adding or
/// moving a parameter requires the same change in Coz's argument list.
/// </summary>
public sealed record SatisOzetiRaporu(
    // Üst KPI'lar.
    decimal ToplamGiris, decimal ToplamCikis, decimal NetNakitAkisi,
    decimal Ciro, decimal PesinCiro, decimal VeresiyeCiro,
    decimal Iadeler, decimal NetCiro, long SatisAdedi, long IadeAdedi,
    decimal OrtalamaFis, decimal Nakit, decimal Kart, decimal Havale,
    // Hesap bazlı satırlar.
    IReadOnlyList<SatisOzetiHesap> Hesaplar,
    // Kasiyer kırılımı.
    IReadOnlyList<SatisOzetiKasiyer> Kasiyerler,
    // Fiş listesi.
    IReadOnlyList<SatisOzetiFis> Fisler,
    // Toplam fiş sayısı.
    long FisToplamSayisi,
    // Hesap × ödeme-tipi çapraz matrisi.
    IReadOnlyList<SatisOzetiHesapDetay> HesapDetaylari,
    // Belge tipi kırılımı.
    IReadOnlyList<SatisOzetiEvrak> CiroKirilim,
    IReadOnlyList<SatisOzetiEvrak> IslemTuruDokumu,
    // Vardiya listesi.
    IReadOnlyList<SatisOzetiVardiya> Vardiyalar,
    // Nakit Farkı.
    decimal NakitFarki,
    // Diagnostik.
    long AskidaAdet, decimal AskidaTutar,
    long SilinenAdet, decimal SilinenTutar,
    // İptal edilen fiş diagnostiği.
    long IptalFisAdet, decimal IptalFisTutar)
{
    /// <summary>
    /// Each section is materialised eagerly with ToList. The returned lists do not re-run the
    /// Select projections each time they are enumerated.
    /// </summary>
    public static SatisOzetiRaporu Coz(ZalvoTro.Sozlesme.V1.SalesSummaryResponse r)
    {
        // A null response fails here with ArgumentNullException, before any field is read.
        ArgumentNullException.ThrowIfNull(r);
        // Arguments are matched by position only. Many neighbours are plain decimals or longs, so
        // swapping two of them would still compile but silently mislabel totals.
        return new SatisOzetiRaporu(
            Para.Oku(r.TotalIn), Para.Oku(r.TotalOut), Para.Oku(r.NetCashFlow),
            Para.Oku(r.Revenue), Para.Oku(r.PaidRevenue), Para.Oku(r.OnAccountRevenue),
            Para.Oku(r.ReturnsTotal), Para.Oku(r.NetRevenue), r.SalesCount, r.ReturnCount,
            Para.Oku(r.AverageReceipt), Para.Oku(r.CashTotal), Para.Oku(r.CardTotal),
            Para.Oku(r.WireTotal),
            r.Accounts.Select(SatisOzetiHesap.Coz).ToList(),
            r.Cashiers.Select(SatisOzetiKasiyer.Coz).ToList(),
            r.Receipts.Select(SatisOzetiFis.Coz).ToList(),
            r.ReceiptTotalCount,
            r.AccountDetails.Select(SatisOzetiHesapDetay.Coz).ToList(),
            r.RevenueByDocType.Select(SatisOzetiEvrak.Coz).ToList(),
            r.TransactionTypes.Select(SatisOzetiEvrak.Coz).ToList(),
            r.Shifts.Select(SatisOzetiVardiya.Coz).ToList(),
            Para.Oku(r.CashDifference),
            r.SuspendedCount, Para.Oku(r.SuspendedTotal),
            r.VoidedLineCount, Para.Oku(r.VoidedLineTotal),
            r.VoidedReceiptCount, Para.Oku(r.VoidedReceiptTotal));
    }
    /// <summary>Dönemde hesap devri olmuş mu.</summary>
    public bool DevirVar => Hesaplar.Any(h => h.Devir is not null);
}
