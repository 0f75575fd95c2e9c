/*
 * Unwraps the AggregateException a channel call can end in. SunucuHatasiMi says whether a server
 * answer (an RpcException, or one already turned into TicariHatasi) is inside; TicariHataSec picks
 * the first one and gives it as TicariHatasi, so callers can branch on the gRPC status code.
 */
using Grpc.Core;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>Kanal çağrılarının paketli hatalarını açan yardımcılar.</summary>
public static class KanalYardimcisi
{
    /// <summary>Paketin içinde sunucudan gelen bir hata var mı.</summary>
    public static bool SunucuHatasiMi(AggregateException ex)
    {
        ArgumentNullException.ThrowIfNull(ex);
        return ex.Flatten().InnerExceptions.Any(e => e is RpcException or TicariHatasi);
    }

    /// <summary>
    /// Paketteki ilk sunucu hatası <see cref="TicariHatasi"/> olarak; yoksa null.
    /// </summary>
    public static TicariHatasi? TicariHataSec(AggregateException ex)
    {
        ArgumentNullException.ThrowIfNull(ex);
        foreach (var e in ex.Flatten().InnerExceptions)
        {
            if (e is TicariHatasi t) return t;
            if (e is RpcException r) return TicariHatasi.Cevir(r);
        }
        return null;
    }
}
