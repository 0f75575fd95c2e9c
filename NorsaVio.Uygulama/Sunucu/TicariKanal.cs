/*
 * Opens a gRPC channel to the server with 8 MiB send and receive limits and wraps its invoker so
 * that every call made through Invoker passes KimlikInterceptor with the given Oturum. Ac picks
 * the HTTP handler through TasiyiciKur before it creates the channel. The instance owns the
 * channel and releases it in Dispose.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;
using Grpc.Net.Client;
using System;
using System.Net.Http;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Sunucunun gRPC sözleşmesiyle konuşan kanal.
/// </summary>
/// <remarks>
/// <para>Kimlik her çağrıda <see cref="KimlikInterceptor"/> ile eklenir.</para>
/// </remarks>
public sealed class TicariKanal : IDisposable
{
    /// <summary>
    /// Gönderilen ve alınan iletilerin üst sınırı (8 MiB).
    /// </summary>
    public const int GovdeTavani = 8 * 1024 * 1024;

    /// <summary>
    /// Kept only so Dispose can release it; calls must go through Invoker, because calls made on
    /// the raw channel would skip the identity interceptor.
    /// </summary>
    private readonly GrpcChannel _kanal;

    private TicariKanal(GrpcChannel kanal, CallInvoker invoker)
    {
        _kanal = kanal;
        Invoker = invoker;
    }

    public CallInvoker Invoker { get; }

    /// <summary>
    /// <c>adres</c>: <c>http://</c> şifresiz HTTP/2, <c>https://</c> TLS.
    /// <c>httpHandler</c> sınamalar içindir.
    /// </summary>
    public static TicariKanal Ac(string adres, Oturum oturum, HttpMessageHandler? httpHandler = null)
    {
        if (string.IsNullOrWhiteSpace(adres))
            throw new ArgumentException("Sunucu adresi boş olamaz.", nameof(adres));

        // With ThrowOperationCanceledOnCancellation, a cancelled call surfaces as
        // OperationCanceledException rather than as an RpcException with Cancelled status.
        var ayarlar = new GrpcChannelOptions
        {
            MaxSendMessageSize = GovdeTavani,
            MaxReceiveMessageSize = GovdeTavani,
            ThrowOperationCanceledOnCancellation = true,
            HttpHandler = TasiyiciKur(adres, httpHandler),
        };
        GrpcChannel kanal = GrpcChannel.ForAddress(adres, ayarlar);
        CallInvoker invoker = kanal.Intercept(new KimlikInterceptor(oturum));
        return new TicariKanal(kanal, invoker);
    }

    /// <summary>
    /// Verilen işleyici varsa onu döndürür. <c>http://</c> adreslerinde şifresiz
    /// HTTP/2 anahtarını açar ve yeni bir <see cref="SocketsHttpHandler"/> kurar.
    /// Öteki adreslerde <c>null</c> döner; kanal varsayılan işleyiciyi kullanır.
    /// </summary>
    internal static HttpMessageHandler? TasiyiciKur(string adres, HttpMessageHandler? httpHandler)
    {
        // A supplied handler wins for any scheme, so the unencrypted HTTP/2 switch is then left
        // untouched.
        if (httpHandler != null) return httpHandler;
        if (!adres.StartsWith("http://", StringComparison.OrdinalIgnoreCase)) return null;
        System.AppContext.SetSwitch(
            "System.Net.Http.SocketsHttpHandler.Http2UnencryptedSupport", true);
        // EnableMultipleHttp2Connections lets the handler open extra connections when one
        // connection's concurrent stream limit is reached.
        return new SocketsHttpHandler { EnableMultipleHttp2Connections = true };
    }

    public void Dispose() => _kanal.Dispose();
}
