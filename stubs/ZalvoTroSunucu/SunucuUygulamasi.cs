/*
 * Builds the stand-in server's web application over a data store: Kestrel on 127.0.0.1 at the
 * given port (0 picks a free one), every gRPC service class of Hizmetler behind the identity
 * check, and the file routes. The program and the tests both start it from here.
 *
 * The program speaks gRPC over cleartext HTTP/2 (prior knowledge) and uploads over HTTP/1.1, both to
 * the same address. Without TLS Kestrel serves an endpoint that allows both as HTTP/1.1 only, so a
 * connection step looks at the first bytes: a connection that opens with the HTTP/2 preface is
 * marked as having agreed on "h2", which makes Kestrel serve it as HTTP/2; every other connection
 * stays HTTP/1.1.
 */
using System.Buffers;
using System.IO.Pipelines;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.Text;
using Grpc.Core;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.AspNetCore.Server.Kestrel.Core.Features;
using ZalvoTroSunucu.Hizmetler;

namespace ZalvoTroSunucu;

public static class SunucuUygulamasi
{
    public static WebApplication Kur(Depo depo, int port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.ConfigureKestrel(k =>
        {
            // The marked connections count as secure to Kestrel, while the client's :scheme says
            // http; the two are allowed to differ.
            k.AllowAlternateSchemes = true;
            k.Listen(IPAddress.Loopback, port, l =>
            {
                l.Protocols = HttpProtocols.Http1AndHttp2;
                l.Use(sonraki => async baglanti =>
                {
                    if (await Http2Mi(baglanti.Transport.Input))
                    {
                        baglanti.Features.Set<ITlsConnectionFeature>(H2.Ornek);
                        baglanti.Features.Set<ITlsApplicationProtocolFeature>(H2.Ornek);
                    }
                    await sonraki(baglanti);
                });
            });
        });
        builder.Services.AddSingleton(depo);
        builder.Services.AddGrpc(o => o.Interceptors.Add<KimlikDenetimi>());

        var app = builder.Build();
        // Every service class in Hizmetler (one per contract service) is served; a new one needs
        // no line here.
        var esle = typeof(GrpcEndpointRouteBuilderExtensions).GetMethod(
            nameof(GrpcEndpointRouteBuilderExtensions.MapGrpcService), 1, [typeof(IEndpointRouteBuilder)])!;
        foreach (var tur in typeof(SaglikHizmeti).Assembly.GetTypes().Where(t =>
                     t.Namespace == typeof(SaglikHizmeti).Namespace && t is { IsClass: true, IsAbstract: false }
                     && t.IsDefined(typeof(BindServiceMethodAttribute), inherit: true)))
            esle.MakeGenericMethod(tur).Invoke(null, [app]);
        DosyaUcu.Esle(app);
        return app;
    }

    private static readonly byte[] Onsoz = Encoding.ASCII.GetBytes("PRI * HTTP/2.0\r\n\r\nSM\r\n\r\n");

    /// <summary>Bağlantının ilk baytlarına tüketmeden bakar: HTTP/2 önsözüyle mi açılıyor.</summary>
    private static async Task<bool> Http2Mi(PipeReader girdi)
    {
        while (true)
        {
            var okunan = await girdi.ReadAsync();
            var tampon = okunan.Buffer;
            var n = (int)Math.Min(tampon.Length, Onsoz.Length);
            var tutar = tampon.Slice(0, n).ToArray().AsSpan().SequenceEqual(Onsoz.AsSpan(0, n));
            // Nothing is consumed. Once decided, nothing counts as examined either, so Kestrel's own
            // first read returns these bytes at once; undecided, the next read waits for more.
            if (!tutar || n == Onsoz.Length || okunan.IsCompleted || okunan.IsCanceled)
            {
                girdi.AdvanceTo(tampon.Start);
                return tutar && n == Onsoz.Length;
            }
            girdi.AdvanceTo(tampon.Start, tampon.End);
        }
    }

    /// <summary>Kestrel'e bağlantının "h2" üzerinde anlaştığını söyleyen özellikler.</summary>
    private sealed class H2 : ITlsConnectionFeature, ITlsApplicationProtocolFeature
    {
        public static readonly H2 Ornek = new();
        public X509Certificate2? ClientCertificate { get; set; }
        public Task<X509Certificate2?> GetClientCertificateAsync(CancellationToken iptal) => Task.FromResult<X509Certificate2?>(null);
        public ReadOnlyMemory<byte> ApplicationProtocol { get; } = "h2"u8.ToArray();
    }
}
