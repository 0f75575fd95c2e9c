/*
 * Turns the server's sales-summary contract messages for shifts, cashiers and receipts into
 * immutable records. Money text is read through Sunucu.Para.Oku, and optional amounts go through
 * SatisOzetiHesap.BosDegilse. Every timestamp goes through the shared ZamanCoz helper on
 * SatisOzetiFis, so shifts and receipts treat unreadable times the same way.
 */
using System.Globalization;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Satış özeti yanıtındaki bir vardiya (<c>shifts[]</c>);
/// para alanları sunucunun metninden <c>Sunucu.Para.Oku</c> ile
/// okunur.</summary>
public sealed record SatisOzetiVardiya(
    string Uid,
    string Kasiyer,
    string HesapAd,
    DateTimeOffset Acilis,
    DateTimeOffset? Kapanis,
    int Durum,
    decimal AcilisNakdi,
    decimal Beklenen,
    decimal? Sayilan,
    decimal? Fark)
{
    /// <summary><c>shifts[]</c> öğesini bu pakete çevir.</summary>
    public static SatisOzetiVardiya Coz(SalesSummaryShift v)
    {
        // A null message is rejected here with ArgumentNullException, before any field is read.
        ArgumentNullException.ThrowIfNull(v);
        // A blank or whitespace ClosedAt gives a null Kapanis rather than MinValue. Non-blank text
        // that cannot be parsed still becomes MinValue through ZamanCoz.
        return new(v.Uid, v.Cashier, v.AccountName,
            SatisOzetiFis.ZamanCoz(v.OpenedAt),
            string.IsNullOrWhiteSpace(v.ClosedAt) ? null : SatisOzetiFis.ZamanCoz(v.ClosedAt),
            v.Status,
            Sunucu.Para.Oku(v.OpeningFloat),
            Sunucu.Para.Oku(v.ExpectedCash),
            SatisOzetiHesap.BosDegilse(v.CountedCash),
            SatisOzetiHesap.BosDegilse(v.Difference));
    }
}

/// <summary>Bir kasiyerin dilimdeki toplamı (aynı yanıt,
/// <c>cashiers[]</c>).</summary>
public sealed record SatisOzetiKasiyer(
    long Id,
    string Ad,
    long FisAdedi,
    decimal Ciro,
    decimal Nakit,
    decimal Kart)
{
    /// <summary><c>cashiers[]</c> öğesini bu pakete çevir.</summary>
    public static SatisOzetiKasiyer Coz(SalesSummaryCashier k) =>
        new(k.UserId, k.Name, k.SalesCount,
            Sunucu.Para.Oku(k.Revenue),
            Sunucu.Para.Oku(k.CashTotal),
            Sunucu.Para.Oku(k.CardTotal));
}

/// <summary>Dilimdeki POS belgesi (<c>transactions[]</c>).
/// <see cref="Iade"/> belgenin iade olduğunu gösterir.</summary>
public sealed record SatisOzetiFis(
    string BelgeNo,
    DateTimeOffset Zaman,
    string Kasiyer,
    decimal Tutar,
    bool Iade,
    string Odeme)
{
    /// <summary><c>transactions[]</c> öğesini bu pakete çevir.</summary>
    public static SatisOzetiFis Coz(SalesSummaryReceipt f)
        => new(f.DocNum, ZamanCoz(f.Time), f.Cashier,
            Sunucu.Para.Oku(f.Amount), f.IsReturn, f.PaymentSummary);

    /// <summary>
    /// Parsing uses the invariant culture and RoundtripKind, so an explicit offset in the text is
    /// kept. Null, empty or unreadable text yields DateTimeOffset.MinValue instead of throwing, so
    /// one bad timestamp does not abort the whole conversion. It is internal so that
    /// SatisOzetiVardiya can reuse it.
    /// </summary>
    internal static DateTimeOffset ZamanCoz(string ham)
        => DateTimeOffset.TryParse(
            ham, CultureInfo.InvariantCulture,
            DateTimeStyles.RoundtripKind, out var z)
            ? z
            : DateTimeOffset.MinValue;
}
