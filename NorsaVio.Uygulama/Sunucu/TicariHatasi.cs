/*
 * Converts RpcException into TicariHatasi, keeping the status code, a Turkish message and the
 * original exception as the inner exception. The classification properties sort codes into session
 * loss, missing permission, input errors and retryable failures. Field violations are read lazily
 * from the inner exception's grpc-status-details-bin trailer, which carries an encoded
 * google.rpc.Status, and the first FieldViolationDetail found there is returned. MesajCoz gives the
 * text to show for any other failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// gRPC durum kodunu Türkçe iletiyle taşıyan hata. Tipli alan ihlalleri
/// <see cref="AlanIhlalleri"/> ve <see cref="AlanIhlali(string)"/> ile okunur.
/// </summary>
public sealed class TicariHatasi : Exception
{
    public TicariHatasi(StatusCode kod, string mesaj, Exception? ic = null) : base(mesaj, ic)
    {
        Kod = kod;
    }

    public StatusCode Kod { get; }

    /// <summary>Kimlik yok ya da düştü: yeniden giriş gerekir.</summary>
    public bool OturumDustu => Kod == StatusCode.Unauthenticated;

    public bool YetkiYok => Kod == StatusCode.PermissionDenied;

    /// <summary><c>INVALID_ARGUMENT</c>/<c>FAILED_PRECONDITION</c>/<c>OUT_OF_RANGE</c> — tekrar denemek bir şey kurtarmaz.</summary>
    public bool GirdiHatasi => Kod is StatusCode.InvalidArgument or StatusCode.FailedPrecondition
        or StatusCode.OutOfRange;

    /// <summary><c>UNAVAILABLE</c>/<c>RESOURCE_EXHAUSTED</c>/<c>DEADLINE_EXCEEDED</c> — tekrar denenebilir.</summary>
    public bool Gecici => Kod is StatusCode.Unavailable or StatusCode.ResourceExhausted
        or StatusCode.DeadlineExceeded;

    /// <summary>
    /// <c>INVALID_ARGUMENT</c> yanıtının <c>grpc-status-details-bin</c> trailer'ındaki
    /// <see cref="FieldViolationDetail"/> ihlalleri; yoksa boş liste.
    /// </summary>
    public IReadOnlyList<FieldViolation> AlanIhlalleri => _alanIhlalleri ??=
        InnerException is RpcException rpc ? AlanIhlalleriniCoz(rpc) : [];
    /// <summary>
    /// Cache for AlanIhlalleri; an empty result is also non-null, so later reads reuse it instead
    /// of decoding the trailer again.
    /// </summary>
    private IReadOnlyList<FieldViolation>? _alanIhlalleri;

    /// <summary>
    /// Returns the first violation whose Code equals kod, or null when none matches, including when
    /// the error carried no violations at all.
    /// </summary>
    public FieldViolation? AlanIhlali(string kod) => AlanIhlalleri.FirstOrDefault(v => v.Code == kod);

    private static IReadOnlyList<FieldViolation> AlanIhlalleriniCoz(RpcException e)
    {
        // Only INVALID_ARGUMENT responses are searched; other codes yield an empty list even when
        // the trailer is present.
        if (e.StatusCode != StatusCode.InvalidArgument) return [];
        // Only the first binary entry with this key is decoded, and the key is compared without
        // regard to case.
        Metadata.Entry? trailer = e.Trailers.FirstOrDefault(t =>
            t.IsBinary && string.Equals(t.Key, "grpc-status-details-bin", StringComparison.OrdinalIgnoreCase));
        if (trailer is null) return [];
        try
        {
            var input = new CodedInputStream(trailer.ValueBytes);
            uint tag;
            // ReadTag returns 0 at the end of the buffer, which ends the loop; in
            // google.rpc.Status, field 3 holds the repeated Any details, each as a
            // length-delimited entry.
            while ((tag = input.ReadTag()) != 0)
            {
                if (WireFormat.GetTagFieldNumber(tag) != 3 ||
                    WireFormat.GetTagWireType(tag) != WireFormat.WireType.LengthDelimited)
                {
                    input.SkipLastField(); // code (1) ve message (2) atlanır
                    continue;
                }
                // details (alan 3): ilk FieldViolationDetail alınır.
                Any any = Any.Parser.ParseFrom(input.ReadBytes());
                // Details of other types are passed over and the loop goes on, so a
                // FieldViolationDetail that follows another detail entry is still found.
                if (any.Is(FieldViolationDetail.Descriptor))
                    return [.. any.Unpack<FieldViolationDetail>().Violations];
            }
        }
        catch (InvalidProtocolBufferException)
        {
            // Çözülemeyen trailer: boş liste döner.
        }
        return [];
    }

    /// <summary>
    /// <see cref="RpcException"/>'ı <see cref="TicariHatasi"/>'na çevirir; sunucu iletisi
    /// boşsa ya da yalnız durum adıysa varsayılan Türkçe ileti kullanılır.
    /// </summary>
    public static TicariHatasi Cevir(RpcException e)
    {
        string mesaj = e.Status.Detail;
        // A detail equal to the code's name, such as "Unavailable", carries no information and is
        // replaced just like an empty one.
        if (string.IsNullOrWhiteSpace(mesaj) || mesaj == e.Status.StatusCode.ToString())
            mesaj = VarsayilanMesaj(e.Status.StatusCode);
        // Passing e as the inner exception is what lets AlanIhlalleri reach the trailers later.
        return new TicariHatasi(e.Status.StatusCode, mesaj, e);
    }

    /// <summary>
    /// Hatanın kullanıcıya gösterilecek iletisi: paketliyse ilk iç hatanınki; boşsa varsayılan ileti.
    /// </summary>
    public static string MesajCoz(Exception e)
    {
        ArgumentNullException.ThrowIfNull(e);
        var ic = e is AggregateException a ? a.Flatten().InnerExceptions.FirstOrDefault() ?? e : e;
        if (ic is RpcException r) return Cevir(r).Message;
        return string.IsNullOrWhiteSpace(ic.Message) ? VarsayilanMesaj(StatusCode.Internal) : ic.Message;
    }

    /// <summary>
    /// Durum koduna göre varsayılan Türkçe ileti.
    /// </summary>
    private static string VarsayilanMesaj(StatusCode kod) => kod switch
    {
        StatusCode.Unauthenticated => "Oturumunuz sona ermiş — yeniden giriş yapın.",
        StatusCode.PermissionDenied => "Bu işlem için yetkiniz yok.",
        StatusCode.Unavailable => "Sunucuya ulaşılamıyor — bağlantınızı kontrol edin.",
        StatusCode.DeadlineExceeded => "Sunucu zamanında yanıt vermedi.",
        StatusCode.ResourceExhausted => "Çok fazla istek — biraz bekleyip tekrar deneyin.",
        StatusCode.NotFound => "Kayıt bulunamadı.",
        StatusCode.AlreadyExists => "Bu kayıt zaten var.",
        StatusCode.Unimplemented => "Bu uç bu kurulumda kapalı.",
        _ => "İstek tamamlanamadı.",
    };
}
