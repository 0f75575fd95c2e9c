/*
 * Maps a server POS document entry to a back-office receipt row, parsing its time text and reading
 * each money field through Para.Oku.
 */
using System.Globalization;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Bir POS satış/iade fişinin arka ofis listesindeki satırı.</summary>
public sealed record PosEvrakSatiri(string Uid, string BelgeNo, DateTimeOffset Zaman, bool Iade,
    string Kasiyer, string Musteri, decimal Tutar, decimal Nakit, decimal Kart, decimal Havale, decimal Acik,
    bool IptalEdildi, bool Duzenlenebilir, string EngelNedeni)
{
    public static PosEvrakSatiri Coz(PosDocumentEntry e)
    {
        ArgumentNullException.ThrowIfNull(e);
        // A time that fails to parse becomes DateTimeOffset.MinValue instead of throwing. Iade is
        // true only when TransType is 1117.
        return new PosEvrakSatiri(e.Uid, e.DocNum, DateTimeOffset.TryParse(e.Time,
            CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTimeOffset z) ? z : DateTimeOffset.MinValue,
            e.TransType == 1117, e.Cashier, e.PartnerName,
            Para.Oku(e.Amount), Para.Oku(e.CashAmount), Para.Oku(e.CardAmount), Para.Oku(e.WireAmount), Para.Oku(e.OpenAmount),
            e.IsVoid, e.Editable, e.BlockReason);
    }
}
