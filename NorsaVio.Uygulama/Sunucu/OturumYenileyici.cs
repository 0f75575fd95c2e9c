/*
 * Checks on a timer whether the open session is within an hour of its expiry and, if so, calls the
 * renew delegate. Unlike the watcher, the first check waits one full interval. Failures are
 * swallowed so the next tick retries, and a tick that overlaps a running renewal is skipped by an
 * atomic flag.
 */
namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Açık oturumu bitişten önce sunucu üzerinden yeniler: yenileme bitişe bir saat
/// kala başlar, geçici hatada sonraki kontrolde yeniden denenir.
/// </summary>
public sealed class OturumYenileyici : IDisposable
{
    public static readonly TimeSpan VarsayilanKontrol = TimeSpan.FromMinutes(10);

    private readonly Oturum _oturum;
    private readonly Func<CancellationToken, Task<bool>> _yenile;
    private readonly Func<DateTimeOffset> _saat;
    private readonly TimeSpan _kontrol;
    private Timer _zamanlayici;
    private int _bekliyor;
    private readonly CancellationTokenSource _iptal = new();

    public OturumYenileyici(Oturum oturum, Func<CancellationToken, Task<bool>> yenile,
        TimeSpan? kontrolAraligi = null, Func<DateTimeOffset> saat = null)
    {
        _oturum = oturum ?? throw new ArgumentNullException(nameof(oturum));
        _yenile = yenile ?? throw new ArgumentNullException(nameof(yenile));
        _kontrol = kontrolAraligi ?? VarsayilanKontrol;
        // The clock can be injected, so the one-hour window can be tested without waiting.
        _saat = saat ?? (() => DateTimeOffset.UtcNow);
    }

    public int Deneme { get; private set; }

    public void Baslat()
    {
        _zamanlayici ??= new Timer(
            _ => _ = KontrolEtAsync(),
            null, _kontrol, _kontrol);
    }

    public async Task KontrolEtAsync()
    {
        // With the 10-minute default and a 24-hour login expiry, checks do nothing for the first
        // 23 hours, then renew on the first tick at or after that point.
        if (_iptal.IsCancellationRequested || !_oturum.Acik || !_oturum.YenilemeZamani(_saat())) return;
        if (Interlocked.Exchange(ref _bekliyor, 1) == 1) return;
        try
        {
            // Counts every attempt, including ones that throw or return false.
            Deneme++;
            await _yenile(_iptal.Token).ConfigureAwait(false);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // Geçici hata/zaman aşımı — sonraki kontrol yeniden dener.
        }
        finally
        {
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
