/*
 * Polls the session context on a timer and passes every non-null result to the callback; the
 * caller decides, for instance with AyniMi, whether it changed. Baslat starts the timer only once,
 * with an immediate first tick. Each tick runs SorAsync, which skips the query when hidden, when
 * disposed or while a previous query is still running. Dispose cancels the token passed to the
 * query, so late results are not delivered.
 */
namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Açık oturum için periyodik oturum bağlamı sorgulayıcısı.
/// Yalnızca görünürken sorgular; yeni bağlamı geri çağrıya iletir.
/// </summary>
public sealed class OturumIzleyici : IDisposable
{
    public static readonly TimeSpan VarsayilanAralik = TimeSpan.FromMinutes(5);

    private readonly Func<CancellationToken, Task<OturumBaglami>> _sorgu;
    private readonly Action<OturumBaglami> _onBaglam;
    private readonly Func<bool> _gorunurMu;
    private readonly TimeSpan _aralik;
    private Timer _zamanlayici;
    private int _bekliyor;
    private readonly CancellationTokenSource _iptal = new();

    public OturumIzleyici(Func<CancellationToken, Task<OturumBaglami>> sorgu,
        Action<OturumBaglami> onBaglam, TimeSpan? aralik = null, Func<bool> gorunurMu = null)
    {
        _sorgu = sorgu ?? throw new ArgumentNullException(nameof(sorgu));
        _onBaglam = onBaglam ?? throw new ArgumentNullException(nameof(onBaglam));
        _gorunurMu = gorunurMu ?? (() => true);
        _aralik = aralik ?? VarsayilanAralik;
    }

    public int SorguSayisi { get; private set; }

    public void Baslat()
    {
        _zamanlayici ??= new Timer(
            _ => _ = SorAsync(),
            null, TimeSpan.Zero, _aralik);
    }

    public async Task SorAsync()
    {
        if (_iptal.IsCancellationRequested || !_gorunurMu()) return;
        // Atomic flag: if a slow query overlaps the next tick, that tick returns at once instead
        // of sending a second request.
        if (Interlocked.Exchange(ref _bekliyor, 1) == 1) return;
        try
        {
            OturumBaglami b = await _sorgu(_iptal.Token).ConfigureAwait(false);
            if (b != null && !_iptal.IsCancellationRequested)
            {
                SorguSayisi++;
                _onBaglam(b);
            }
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // Ağ/yetki hatası — sessiz geçilir.
        }
        finally
        {
            // The flag is reset even after a failure so the next tick can query again.
            Interlocked.Exchange(ref _bekliyor, 0);
        }
    }

    public void Dispose()
    {
        _iptal.Cancel();
        _zamanlayici?.Dispose();
        _iptal.Dispose();
    }
}
