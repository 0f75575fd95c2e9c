/*
 * Adds bearer-token, tenant-code and store-focus headers to unary and server-streaming calls;
 * other call kinds keep the base `Interceptor` behaviour. The values are read from `Oturum` on
 * each call, so a token or tenant set after login applies from the next call onward.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Her çağrıya <c>authorization: Bearer &lt;token&gt;</c> + <c>x-tenant-code</c> +
/// <c>x-magaza-odak</c> ekler. Değerler oturumdan her çağrıda okunur.
/// </summary>
public sealed class KimlikInterceptor(Oturum oturum) : Interceptor
{
    public override AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(
        TRequest request, ClientInterceptorContext<TRequest, TResponse> context,
        AsyncUnaryCallContinuation<TRequest, TResponse> continuation) =>
        continuation(request, Doldur(context));

    public override AsyncServerStreamingCall<TResponse> AsyncServerStreamingCall<TRequest, TResponse>(
        TRequest request, ClientInterceptorContext<TRequest, TResponse> context,
        AsyncServerStreamingCallContinuation<TRequest, TResponse> continuation) =>
        continuation(request, Doldur(context));

    private ClientInterceptorContext<TRequest, TResponse> Doldur<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context)
        where TRequest : class where TResponse : class
    {
        // Adds onto the caller's own `Metadata` when one exists; otherwise it starts a new
        // collection.
        var baslik = context.Options.Headers ?? [];
        var token = oturum.Token;
        // Empty values are skipped, so no blank header is ever sent.
        if (!string.IsNullOrEmpty(token))
            baslik.Add("authorization", "Bearer " + token);
        if (!string.IsNullOrEmpty(oturum.FirmaKodu))
            baslik.Add("x-tenant-code", oturum.FirmaKodu);
        if (!string.IsNullOrEmpty(oturum.MagazaOdak))
            baslik.Add("x-magaza-odak", oturum.MagazaOdak);
        // A new context is built because options are replaced through `WithHeaders`, not changed
        // in place.
        return new ClientInterceptorContext<TRequest, TResponse>(context.Method, context.Host,
            context.Options.WithHeaders(baslik));
    }
}
