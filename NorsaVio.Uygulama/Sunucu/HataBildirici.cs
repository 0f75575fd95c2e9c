/*
 * Forwards unexpected UI exceptions to the server through an injected send delegate. `Bildir`
 * unwraps an `AggregateException` that has one inner error, and drops errors that `BildirilirMi`
 * rejects or that occur while the session is closed. Under a lock it then applies the cap of
 * twenty and a type-plus-message duplicate check before it builds the request. `GonderAsync`
 * swallows any send failure. `Kanaldan` builds a delegate that looks up the channel only at send
 * time and gives each call a five-second deadline.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;
using static ZalvoTro.Sozlesme.V1.YonetimServisi;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Yakalanmamış sürpriz UI hatasını sunucuya <c>FrontendErrorReportRequest</c> olarak gönderir. Aynı tür+mesaj
/// bir kez gönderilir, oturum başına en çok <see cref="Tavan"/> rapor. Raporlayıcı asla hata fırlatmaz.
/// </summary>
public sealed class HataBildirici
{
    public const int Tavan = 20;
    public const string Modul = "norsavio";
    public const string YolOneki = "kurulu-kasa/";

    private static readonly TimeSpan Sure = TimeSpan.FromSeconds(5);

    private readonly Func<FrontendErrorReportRequest, Task> _gonder;
    private readonly Func<bool> _oturumAcik;
    private readonly string _surum;
    private readonly object _kilit = new();
    /// <summary>
    /// Keys are the full type name, a `|`, and the message, compared by ordinal. Nothing is ever
    /// removed, so the duplicate check and the counter last for the whole life of the instance.
    /// </summary>
    private readonly HashSet<string> _gorulen = new(StringComparer.Ordinal);
    private int _gonderilen;

    public HataBildirici(Func<FrontendErrorReportRequest, Task> gonder, Func<bool> oturumAcik, string surum)
    {
        _gonder = gonder;
        _oturumAcik = oturumAcik;
        _surum = surum;
    }

    /// <summary>Gönderim anındaki kanalla bildirir; kanal yoksa rapor düşer.</summary>
    public static HataBildirici Kanaldan(Func<TicariKanal?> kanal, Oturum oturum, string surum) =>
        new(async istek =>
        {
            // A null channel drops the report silently, but it has already counted toward the cap
            // and the seen set.
            var k = kanal();
            if (k is null)
                return;
            await new YonetimServisiClient(k.Invoker)
                .HataBildirAsync(istek, deadline: DateTime.UtcNow.Add(Sure)).ResponseAsync.ConfigureAwait(false);
        }, () => oturum.Acik, surum);

    /// <summary>Ağ, sunucu çağrısı, iptal ve bellek yetersizliği hataları sunucuya gönderilmez.</summary>
    public static bool BildirilirMi(Exception? e)
    {
        if (e is null || e is OutOfMemoryException || AgHatasi.Mi(e))
            return false;
        // An aggregate is reportable if any flattened inner error is; for example, a cancellation
        // plus a `NullReferenceException` gets reported.
        if (e is AggregateException a)
            return a.Flatten().InnerExceptions.Any(BildirilirMi);
        // Walks the whole `InnerException` chain, so a server or cancellation error at any depth
        // suppresses the report.
        for (Exception? hucre = e; hucre is not null; hucre = hucre.InnerException)
        {
            if (hucre is TicariHatasi or RpcException or OperationCanceledException)
                return false;
        }
        return true;
    }

    public Task Bildir(Exception e, string yer)
    {
        try
        {
            // Unwrapping a single inner error makes the reported type and message describe the
            // real failure, not the wrapper.
            if (e is AggregateException a && a.Flatten().InnerExceptions is { Count: 1 } dz)
                e = dz[0];
            if (!BildirilirMi(e) || !_oturumAcik())
                return Task.CompletedTask;
            var tur = e.GetType().FullName ?? e.GetType().Name;
            // An empty or whitespace message falls back to the type name, so the duplicate key is
            // still distinct.
            var mesaj = string.IsNullOrWhiteSpace(e.Message) ? tur : e.Message;
            lock (_kilit)
            {
                // The counter grows only when the key is new, so duplicates don't use up the cap;
                // once twenty are sent, every later report is dropped.
                if (_gonderilen >= Tavan || !_gorulen.Add(tur + "|" + mesaj))
                    return Task.CompletedTask;
                _gonderilen++;
            }
            return GonderAsync(new FrontendErrorReportRequest
            {
                ExceptionType = tur,
                Message = mesaj,
                Url = YolOneki + yer,
                Module = Modul,
                StackTrace = e.ToString(),
                ClientVersion = "kasa " + _surum,
            });
        }
        catch (Exception o) when (o is not OutOfMemoryException)
        {
            return Task.CompletedTask; // raporlayıcı asla kırmaz
        }
    }

    private async Task GonderAsync(FrontendErrorReportRequest istek)
    {
        try
        {
            await _gonder(istek).ConfigureAwait(false);
        }
        catch (Exception o) when (o is not OutOfMemoryException)
        {
            // raporlayıcı asla kırmaz
        }
    }
}
