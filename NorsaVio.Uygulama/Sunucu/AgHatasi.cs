/*
 * Sorts exceptions into transient ones, which are worth retrying, and everything else, which
 * should propagate.
 */
using Grpc.Core;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Bir hatanın yeniden denemeye değer olup olmadığına karar verir. Geçici sayılanlar:
/// ağ düştü, zaman aşımı, sunucu meşgul ya da erişilemez. Kalıcı yanıtların tekrarı
/// yalnız bekletir, çözmez; onlar yayılır.
/// </summary>
public static class AgHatasi
{
    /// <summary>
    /// Cancellation is never retried. An AggregateException counts if any inner error does. Other
    /// types recurse down the InnerException chain, so an HttpRequestException wrapped in another
    /// exception still returns true.
    /// </summary>
    public static bool Mi(Exception e) => e switch
    {
        null => false,
        TicariHatasi t => t.Gecici,
        RpcException r => r.StatusCode is StatusCode.Unavailable or StatusCode.DeadlineExceeded
                          or StatusCode.ResourceExhausted,
        System.Net.Http.HttpRequestException => true,
        System.Net.Sockets.SocketException => true,
        OperationCanceledException or TaskCanceledException => false,
        AggregateException a => a.InnerExceptions.Any(Mi),
        _ => e.InnerException is { } i && Mi(i),
    };
}
