/*
 * Turns the server's reply to a line-void write into a record listing, for each voided line, the
 * client UID, the server UID and the duplicate flag, plus whether a notification was sent.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Hat iptalinin sonucu: POS'tan düşen satırlar ve bildirim durumu.</summary>
public sealed record PosIptalSonucu(
    IReadOnlyList<(string UrunUid, string Uid, bool Tekrar)> Sonuclar,
    bool Bildirildi)
{
    /// <summary>Sunucunun ham cevabından sonucu üretir.</summary>
    public static PosIptalSonucu Coz(PosLineVoidWriteResponse y)
    {
        ArgumentNullException.ThrowIfNull(y);

        IReadOnlyList<PosLineVoidResult> sonuclar = y.Results;

        // ToList builds a new list, so the result does not keep the reply's repeated field.
        return new PosIptalSonucu(
            sonuclar.Select(r => (r.ClientUid, r.Uid, r.Duplicate)).ToList(),
            y.Notified);
    }
}
