/*
 * Decodes the server's protobuf channel profitability and stock valuation messages into immutable
 * records for the screens. A report response becomes a KanalKarRaporu: each row is mapped through
 * KanalKarSatiri.Coz in server order, the total is decoded the same way only when present, and the
 * cost basis and VAT flag are carried over untouched. Stock rows decode on their own, with every
 * money, quantity and margin field passed through Para.Oku.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// A channel profit line decoded from the server's row: counts are taken as they are, money, quantity and margin
/// percentage are read through Para.Oku. KanalKarSatiri is the UI's reading.
/// </summary>
public sealed record KanalKarSatiri(
    long KanalId, string Kod, string Ad,
    long SatisAdedi, long IadeAdedi,
    decimal BrutCiro, decimal Iadeler, decimal NetCiro, decimal Smm, decimal BrutKar, decimal MarjYuzde,
    decimal MaliyetsizMiktar, decimal MaliyetsizCiro)
{
    /// <summary>
    /// Channel id zero with an empty name means the lines without a channel; those are labelled "Kanalsız".
    /// </summary>
    public static KanalKarSatiri Coz(ZalvoTro.Sozlesme.V1.ChannelProfitRow r) =>
        new(r.ChannelId, r.ChannelCode, r.ChannelId == 0L && r.ChannelName.Length == 0 ? "Kanalsız" : r.ChannelName,
            r.SalesCount, r.ReturnCount,
            NorsaVio.Uygulama.Sunucu.Para.Oku(r.GrossRevenue), NorsaVio.Uygulama.Sunucu.Para.Oku(r.ReturnsTotal), NorsaVio.Uygulama.Sunucu.Para.Oku(r.NetRevenue),
            NorsaVio.Uygulama.Sunucu.Para.Oku(r.Cogs), NorsaVio.Uygulama.Sunucu.Para.Oku(r.GrossProfit), NorsaVio.Uygulama.Sunucu.Para.Oku(r.MarginPct),
            NorsaVio.Uygulama.Sunucu.Para.Oku(r.UncostedQty), NorsaVio.Uygulama.Sunucu.Para.Oku(r.UncostedRevenue));
}

/// <summary>
/// Kanal karlılık raporu: the decoded channel rows, an optional total row and the cost basis and VAT regime
/// beside the rows so the screen can't pair a basis to the wrong figure.
/// </summary>
public sealed record KanalKarRaporu(
    IReadOnlyList<KanalKarSatiri> Satirlar, KanalKarSatiri? Toplam, int Taban, bool KdvDahil)
{
    /// <summary>
    /// Taban is the server's CostBasis integer copied without checking, and an empty Rows field
    /// yields an empty list, never null.
    /// </summary>
    public static KanalKarRaporu Coz(ZalvoTro.Sozlesme.V1.ChannelProfitResponse r)
    {
        // Rejecting a null response up front gives an ArgumentNullException instead of a
        // NullReferenceException on r.Rows.
        ArgumentNullException.ThrowIfNull(r);
        // ToList runs the mapping once, so the record holds a fixed list rather than a lazy query
        // over the protobuf field. An unset Total message reads as null in Google.Protobuf, which
        // is why it is checked before decoding.
        return new KanalKarRaporu(
            r.Rows.Select(KanalKarSatiri.Coz).ToList(),
            r.Total is null ? null : KanalKarSatiri.Coz(r.Total),
            r.CostBasis, r.VatIncluded);
    }
}

/// <summary>
/// Stok değerleme satırı: remaining quantity, average unit cost and value, read through Para.Oku. The card purchase
/// and sale prices and their values are null when the server row doesn't carry them.
/// </summary>
public sealed record StokDegerSatiri(
    string Uid, string Kod, string Ad, string Kategori,
    decimal Miktar, decimal OrtMaliyet, decimal Deger,
    decimal? KartAlis = null, decimal? AlisDeger = null, decimal? KartSatis = null, decimal? SatisDeger = null)
{
    /// <summary>
    /// The Has checks tell an unsent optional field from a sent zero. For example, a row carrying
    /// PurchaseValue 0 but no SaleValue gives AlisDeger 0 and SatisDeger null, so KurYok is true.
    /// </summary>
    public static StokDegerSatiri Coz(ZalvoTro.Sozlesme.V1.StockValuationRow r) =>
        new(r.ProductUid, r.ProductCode, r.ProductName, r.Category,
            NorsaVio.Uygulama.Sunucu.Para.Oku(r.Quantity), NorsaVio.Uygulama.Sunucu.Para.Oku(r.AvgCost), NorsaVio.Uygulama.Sunucu.Para.Oku(r.Value),
            r.HasPurchasePrice ? NorsaVio.Uygulama.Sunucu.Para.Oku(r.PurchasePrice) : null,
            r.HasPurchaseValue ? NorsaVio.Uygulama.Sunucu.Para.Oku(r.PurchaseValue) : null,
            r.HasSalePrice ? NorsaVio.Uygulama.Sunucu.Para.Oku(r.SalePrice) : null,
            r.HasSaleValue ? NorsaVio.Uygulama.Sunucu.Para.Oku(r.SaleValue) : null);

    /// <summary>
    /// True when either the purchase value or the sale value is missing.
    /// </summary>
    public bool KurYok => AlisDeger is null || SatisDeger is null;
}
