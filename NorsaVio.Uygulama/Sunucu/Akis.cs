/*
 * Wraps a gRPC server stream as an async sequence and turns read errors into TicariHatasi.
 */
using System.Runtime.CompilerServices;
using Grpc.Core;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Sunucu akışını <c>IAsyncEnumerable</c>'a çevirir; okuma sırasında gelen gRPC hatası
/// <see cref="TicariHatasi"/>'na çevrilerek fırlatılır.
/// </summary>
public static class Akis
{
    public static async IAsyncEnumerable<T> OkuAsync<T>(
        AsyncServerStreamingCall<T> cagri,
        [EnumeratorCancellation] CancellationToken iptal = default)
    {
        while (true)
        {
            bool var;
            // Only the awaited read is wrapped, because C# forbids yield return inside a try block
            // that has a catch clause.
            try
            {
                var = await cagri.ResponseStream.MoveNext(iptal);
            }
            catch (RpcException e)
            {
                throw TicariHatasi.Cevir(e);
            }
            if (!var) yield break;
            // Current is read only after MoveNext returned true.
            yield return cagri.ResponseStream.Current;
        }
    }
}
