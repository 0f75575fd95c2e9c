/*
 * Turns one StockLedgerLine message from the server into an immutable stock ledger row. Text
 * fields are copied as they are, the issue date is parsed into a nullable date, and money values
 * are read through Para.
 */
using System;
using System.Globalization;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Stok hareketi defterindeki bir satır: bir giriş ya da çıkış hareketi,
/// belgesi, carisi ve stok yeri ile. Okuma: <c>StockLedgerLine</c>.
/// </summary>
public sealed record StokHareketSatiri(
    string Uid,
    DateTime? Tarih,
    string Urun,
    string Tur,
    string BelgeNo,
    string Cari,
    string StokYeri,
    decimal Miktar,
    decimal Fiyat,
    decimal? AlisDamgasi,
    decimal? BirimMaliyet)
{
    public static StokHareketSatiri Coz(StockLedgerLine l)
    {
        ArgumentNullException.ThrowIfNull(l);
        // A date that is not exactly in yyyy-MM-dd form, such as an empty string, gives a null
        // Tarih rather than an exception, so one bad row does not stop the read.
        DateTime? tarih = DateTime.TryParseExact(l.IssueDate, "yyyy-MM-dd",
            CultureInfo.InvariantCulture, DateTimeStyles.None, out var t)
            ? t
            : null;
        var fiyat = Para.Oku(l.Price);
        return new StokHareketSatiri(
            l.Uid, tarih, l.ProductName, l.TransTypeName, l.DocNum,
            l.PartnerName, l.StockStoreName, (decimal)l.Quantity, fiyat,
            Para.OkuIsteğeBagli(l.PurchasePriceStamp),
            Para.OkuIsteğeBagli(l.UnitCost));
    }
}
