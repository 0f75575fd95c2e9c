/*
 * Sends an InvoiceInput to the back-office document service over the channel's gRPC invoker,
 * either to create the invoice or only to validate it, with a 30-second deadline on each call. An
 * RpcException is translated by TicariHatasi.Cevir: a temporary error is rethrown to the caller,
 * and any other error becomes an unsuccessful result that carries its message. For the offline
 * queue, KuyrukKaydiKur stores the input as protobuf JSON and the payments and options as
 * camelCase JSON. KuyrukYazicisi later parses the stored input back and sends it through
 * GonderAsync.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Grpc.Core;
using NorsaVio.Uygulama.Kuyruk;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

using EvrakClient = ZalvoTro.Sozlesme.V1.EvrakServisi.EvrakServisiClient;

namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Satışın ticari servise teslimi. Geçici hata → çağırana fırlatılır; iş reddi → başarısız sonuç.
/// </summary>
public sealed class SatisGonderici
{
    private readonly EvrakClient _evrak;

    public SatisGonderici(TicariKanal kanal)
    {
        ArgumentNullException.ThrowIfNull(kanal);
        _evrak = new EvrakClient(kanal.Invoker);
    }

    public async Task<GonderimSonucu> GonderAsync(InvoiceInput girdi, CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(girdi);
        try
        {
            // The deadline is read from the UTC clock at call time, so every call and every replay
            // gets its own 30 seconds.
            var cevap = await _evrak.FaturaOlusturAsync(
                new InvoiceCreateRequest { Input = girdi }, deadline: DateTime.UtcNow.AddSeconds(30), cancellationToken: iptal);
            // FisNo and Uid fall back to empty strings when the response carries no invoice.
            return new GonderimSonucu
            {
                Basarili = true,
                Kuyrukta = false,
                FisNo = cevap.Invoice?.DocNum ?? "",
                Uid = cevap.Invoice?.Uid ?? "",
            };
        }
        catch (RpcException ex)
        {
            var hata = TicariHatasi.Cevir(ex);
            if (hata.Gecici) throw hata;                          // geçici hata — çağırana
            return new GonderimSonucu { Basarili = false, Kuyrukta = false, Hata = hata.Message };
        }
    }

    public async Task<GonderimSonucu> DogrulaAsync(InvoiceInput girdi, CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(girdi);
        try
        {
            await _evrak.FaturaDogrulaAsync(
                new InvoiceCreateRequest { Input = girdi }, deadline: DateTime.UtcNow.AddSeconds(30), cancellationToken: iptal);
            return new GonderimSonucu { Basarili = true, Kuyrukta = false };
        }
        catch (RpcException ex)
        {
            var hata = TicariHatasi.Cevir(ex);
            if (hata.Gecici) throw hata;
            return new GonderimSonucu { Basarili = false, Kuyrukta = false, Hata = hata.Message };
        }
    }

    public SatisDogrulayici Dogrulayici => DogrulaAsync;

    /// <summary>
    /// Parsing runs before the call, so a stored record that does not parse fails without reaching
    /// the service.
    /// </summary>
    public SatisYazici KuyrukYazicisi => (kayit, iptal) => GonderAsync(GirdiCoz(kayit), iptal);

    public static string GirdiYaz(InvoiceInput girdi) => JsonFormatter.Default.Format(girdi);

    public static InvoiceInput GirdiCoz(KuyrukKaydi kayit)
    {
        ArgumentNullException.ThrowIfNull(kayit);
        return KuyrukParser.Parse<InvoiceInput>(kayit.Sepet);
    }

    /// <summary>Satışı yerel kuyruk kaydına dönüştürür — sözleşme protobuf iken kuyruk JSON tutar.</summary>
    public static KuyrukKaydi KuyrukKaydiKur(
        InvoiceInput girdi, IReadOnlyList<OdemeSatiri> odemeler, SatisSecenekleri secenekler, string tenantUid, DateTimeOffset an)
    {
        ArgumentNullException.ThrowIfNull(girdi);
        // IstemciUid repeats the input's ClientUid, so a replayed send carries the same client uid
        // as the record. The creation time is stored as Unix milliseconds.
        return new()
        {
            IstemciUid = girdi.ClientUid,
            TenantUid = tenantUid,
            Sepet = GirdiYaz(girdi),
            Odemeler = System.Text.Json.JsonSerializer.Serialize(odemeler, Json),
            Secenekler = System.Text.Json.JsonSerializer.Serialize(secenekler, Json),
            OlusturmaAni = an.ToUnixTimeMilliseconds(),
        };
    }

    /// <summary>
    /// Unknown fields are ignored, so a stored record still parses when it holds fields this
    /// contract does not know.
    /// </summary>
    private static readonly JsonParser KuyrukParser = new(JsonParser.Settings.Default.WithIgnoreUnknownFields(true));
    private static readonly System.Text.Json.JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = System.Text.Json.JsonNamingPolicy.CamelCase,
    };
}
