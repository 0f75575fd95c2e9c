/*
 * Converts gRPC sales-summary messages into immutable records: one per account with totals and
 * foreign-currency amounts, one per account and document type, and one per document type. Each
 * record's static Coz copies the message's identifiers and passes every raw amount string through
 * Sunucu.Para.Oku; only opening and closing balances may stay null when blank.
 */
using System.Text.Json;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Satış özeti sunucu çıktısından çözülür: hesap kırılımı, hesap başına evrak detayı ve
/// evrak kırılımı. Tutarlar sunucu çıktısında ham metin olarak taşınır ve burada decimal'e çevrilir.</summary>
public sealed record SatisOzetiHesap(
    long Id,
    string Kod,
    string Ad,
    int Tip,
    decimal Satis,
    decimal Tahsilat,
    decimal Odeme,
    decimal Net,
    decimal? Devir = null,
    decimal? Kapanis = null,
    string Doviz = "",
    string DovizSimgesi = "",
    decimal SatisDoviz = 0m,
    decimal TahsilatDoviz = 0m,
    decimal OdemeDoviz = 0m,
    decimal NetDoviz = 0m)
{
    /// <summary>
    /// Opening and closing go through BosDegilse, so a blank or whitespace value stays null and
    /// means no balance, while every other amount is always passed to Sunucu.Para.Oku, blank or
    /// not.
    /// </summary>
    public static SatisOzetiHesap Coz(SalesSummaryAccount a)
    {
        ArgumentNullException.ThrowIfNull(a);

        return new SatisOzetiHesap(
            a.PayAccountId,
            a.Code,
            a.Name,
            a.Kind,
            Sunucu.Para.Oku(a.Sales),
            Sunucu.Para.Oku(a.Collections),
            Sunucu.Para.Oku(a.Payments),
            Sunucu.Para.Oku(a.Net),
            BosDegilse(a.Opening),
            BosDegilse(a.Closing),
            a.CurCode, a.CurSymbol,
            Sunucu.Para.Oku(a.SalesCur),
            Sunucu.Para.Oku(a.CollectionsCur),
            Sunucu.Para.Oku(a.PaymentsCur),
            Sunucu.Para.Oku(a.NetCur));
    }

    /// <summary>Sıra/panel etiketi: simge varsa o, yoksa kodu; ikisi de boşsa bilinen varsayım.</summary>
    public string Birim => !string.IsNullOrEmpty(DovizSimgesi) ? DovizSimgesi
        : !string.IsNullOrEmpty(Doviz) ? Doviz
        : "₺";

    /// <summary>Boş ya da yalnız boşluk olan ham tutar null döner; aksi halde çözülür.</summary>
    internal static decimal? BosDegilse(string ham) =>
        !string.IsNullOrWhiteSpace(ham) ? Sunucu.Para.Oku(ham) : null;
}

/// <summary>
/// One row per account and document type: the count and amount of that type's documents for the
/// account, with the foreign-currency amount defaulting to zero.
/// </summary>
public sealed record SatisOzetiHesapDetay(
    long HesapId,
    string HesapAd,
    int Tip,
    int EvrakTuru,
    string EvrakAd,
    long Adet,
    decimal Tutar,
    decimal TutarDoviz = 0m)
{
    public static SatisOzetiHesapDetay Coz(SalesSummaryAccountDetail d)
    {
        ArgumentNullException.ThrowIfNull(d);

        return new SatisOzetiHesapDetay(
            d.PayAccountId, d.AccountName, d.Kind, d.TransType, d.TransTypeName,
            d.Count, Sunucu.Para.Oku(d.Amount), Sunucu.Para.Oku(d.AmountCur));
    }
}

/// <summary>
/// Carries no foreign-currency amount, unlike the account and detail rows.
/// </summary>
public sealed record SatisOzetiEvrak(int EvrakTuru, string Ad, long Adet, decimal Tutar)
{
    public static SatisOzetiEvrak Coz(SalesSummaryDocType e)
    {
        ArgumentNullException.ThrowIfNull(e);

        return new SatisOzetiEvrak(e.TransType, e.Name, e.Count, Sunucu.Para.Oku(e.Amount));
    }
}
