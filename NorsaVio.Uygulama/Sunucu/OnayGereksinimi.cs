/*
 * Turns a server's approval-required signal into an ApprovalRequiredDetail. Coz accepts only
 * FailedPrecondition errors, finds the binary status-details trailer and hands its bytes to
 * DurumdanCoz. DurumdanCoz walks the google.rpc.Status wire fields and unpacks the first Any in
 * field 3 that holds the approval type. DurumYaz writes the same layout (code, message, one packed
 * detail), so its output can be read back by DurumdanCoz. Etiket maps a purpose string from the
 * detail to a display label and passes unknown ones through unchanged.
 */
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Onay gerektiren eylemler — sunucu gereken onayı gRPC durum detayında
/// (<c>grpc-status-details-bin</c> trailer'ı) bildirir; istemci bunu çözer.
/// </summary>
public static class OnayGereksinimi
{
    /// <summary>gRPC durum detayı metaveri anahtarı.</summary>
    public const string DetayTrailer = "grpc-status-details-bin";

    /// <summary>Sunucunun bildirdiği amaç için kullanıcıya gösterilecek etiket.</summary>
    public static string Etiket(string amac) => amac switch
    {
        "documentDelete" => "Belge silme",
        "documentUpdate" => "Belge düzeltme",
        "documentVoid" => "Belge iptali",
        "cardDelete" => "Kart silme",
        "vatRateChange" => "KDV oranı değişikliği",
        "posLineVoid" => "Kasada satır silme",
        "posReceiptVoid" => "Kasa fişi iptali",
        _ => amac,
    };

    /// <summary>
    /// RPC hatasının taşıdığı onay detayını çözer — yoksa null.
    /// </summary>
    public static ApprovalRequiredDetail Coz(RpcException e)
    {
        ArgumentNullException.ThrowIfNull(e);
        // Any other status code means the error is not an approval request, so the trailers are
        // never read.
        if (e.StatusCode != StatusCode.FailedPrecondition)
        {
            return null;
        }

        // Only binary entries qualify and keys are compared ignoring case; if several match, the
        // first one wins.
        Metadata.Entry giris = e.Trailers.FirstOrDefault(
            t => t.IsBinary && string.Equals(t.Key, DetayTrailer, StringComparison.OrdinalIgnoreCase));
        return giris != null ? DurumdanCoz(giris.ValueBytes) : null;
    }

    /// <summary>
    /// <c>google.rpc.Status</c> çözümlemesi — <c>details</c> alanındaki (3) <c>Any</c> iletileri
    /// arasından onay detayını bulur. Bulunamazsa ya da çözümlenemezse null.
    /// </summary>
    public static ApprovalRequiredDetail DurumdanCoz(byte[] durum)
    {
        ArgumentNullException.ThrowIfNull(durum);
        try
        {
            var girdi = new CodedInputStream(durum);
            uint etiket;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((etiket = girdi.ReadTag()) != 0)
            {
                // Field 3 is the repeated details list; each entry is length-delimited and decoded
                // as its own Any, so a Status with several details is scanned until one holds the
                // approval type.
                if (WireFormat.GetTagFieldNumber(etiket) == 3 && WireFormat.GetTagWireType(etiket) == WireFormat.WireType.LengthDelimited)
                {
                    Any paket = Any.Parser.ParseFrom(girdi.ReadBytes());
                    if (paket.Is(ApprovalRequiredDetail.Descriptor))
                    {
                        return paket.Unpack<ApprovalRequiredDetail>();
                    }
                }
                else
                {
                    // Code, message and unknown fields are skipped by their wire type so the
                    // stream stays aligned on the next tag.
                    girdi.SkipLastField();
                }
            }
        }
        catch (InvalidProtocolBufferException)
        {
        }

        // Reached when no detail matched or the bytes were malformed; truncated input throws
        // InvalidProtocolBufferException and is treated the same as a missing detail.
        return null;
    }

    /// <summary>
    /// Kodu, mesajı ve detayı `google.rpc.Status` olarak çerçeveler.
    /// </summary>
    public static byte[] DurumYaz(int kod, string mesaj, IMessage detay)
    {
        using var bellek = new MemoryStream();
        var cikti = new CodedOutputStream(bellek);
        cikti.WriteTag(1, WireFormat.WireType.Varint);
        cikti.WriteInt32(kod);
        cikti.WriteTag(2, WireFormat.WireType.LengthDelimited);
        cikti.WriteString(mesaj);
        cikti.WriteTag(3, WireFormat.WireType.LengthDelimited);
        // The detail is packed into an Any and written as one length-prefixed element of field 3,
        // which is what DurumdanCoz looks for.
        cikti.WriteBytes(Any.Pack(detay).ToByteString());
        // CodedOutputStream buffers internally, so without Flush the MemoryStream would hold fewer
        // bytes when ToArray runs.
        cikti.Flush();
        return bellek.ToArray();
    }
}
