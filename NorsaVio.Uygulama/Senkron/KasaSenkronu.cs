/*
 * Runs one sync round at a time against the server and publishes the till's status after every
 * outcome. A round checks server health and, if the till was last seen offline, runs the reconnect
 * hook. It then refreshes the snapshots, drops the catalogue cache when new rows arrived, and
 * finally drains the sale queue through the assigned writer. Rounds come from the timer started by
 * Baslat or from direct SimdiAsync calls, and an int flag turns overlapping calls into no-ops.
 * Dispose cancels the shared token, so a running round stops and later calls return at once.
 */
using NorsaVio.Uygulama.Kuyruk;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Uygulama.Senkron;

/// <summary>
/// KasaSenkronu bir kasanın sunucuyla kurduğu bütün konuşmaları yürütür:
/// bağlantı tazeliği, anlık görüntü senkronu ve bekleyen satış kuyruğunun
/// boşaltılması. Kasanın ekranındaki senkron göstergesi bu sınıfın yayımladığı
/// durumu okuyan bir sunuma indirgenir.
/// </summary>
/// <remarks>
/// Kasa <b>sunucuya gidilebiliyorsa</b> çevrimiçidir. Zamanlayıcının tetiği
/// ve elle başlatılan tur aynı <see cref="SimdiAsync"/> çağrısından geçer;
/// süren bir tur varken gelen istek atlanır, böylece kuyruk
/// <see cref="SatisKuyrugu.SenkronEtAsync"/> ile tek seferde boşaltılır.
/// </remarks>
public sealed class KasaSenkronu : IDisposable
{
    /// <summary>Rutin turun varsayılan aralığı.</summary>
    public static readonly TimeSpan VarsayilanAralik = TimeSpan.FromMinutes(5);

    private readonly SatisKuyrugu _kuyruk;
    /// <summary>
    /// Evaluated on every count and queue send rather than once, so the key in effect at that
    /// moment is used.
    /// </summary>
    private readonly Func<string?> _anahtar;
    private readonly AnlikGoruntuSenkronu _goruntu;
    private readonly Katalog? _katalog;

    private readonly Func<CancellationToken, Task> _saglik;
    /// <summary>
    /// Runs only on an offline-to-online change; because the initial status is offline, the first
    /// healthy round runs it when it is set.
    /// </summary>
    private readonly Func<CancellationToken, Task>? _baglantiDondu;

    private readonly TimeSpan _aralik;
    private readonly Func<DateTimeOffset> _saat;

    // Kuyruk boşaltılırken satışlara yazılacak kullanıcı.
    public Func<string?>? Kullanici { get; init; }

    private readonly CancellationTokenSource _iptal = new();
    private Timer? _zamanlayici;
    /// <summary>
    /// 1 while a round runs and 0 otherwise; only changed through Interlocked.
    /// </summary>
    private int _turda;

    public KasaSenkronu(
        SatisKuyrugu kuyruk,
        Func<string?> anahtar,
        AnlikGoruntuSenkronu goruntu,
        Func<CancellationToken, Task> saglik,
        Katalog? katalog = null,
        Func<CancellationToken, Task>? baglantiDondu = null,
        TimeSpan? aralik = null,
        Func<DateTimeOffset>? saat = null)
    {
        _kuyruk = kuyruk ?? throw new ArgumentNullException(nameof(kuyruk));
        _anahtar = anahtar ?? throw new ArgumentNullException(nameof(anahtar));
        _goruntu = goruntu ?? throw new ArgumentNullException(nameof(goruntu));
        _saglik = saglik ?? throw new ArgumentNullException(nameof(saglik));
        _katalog = katalog;
        _baglantiDondu = baglantiDondu;
        _aralik = aralik ?? VarsayilanAralik;
        _saat = saat ?? (() => DateTimeOffset.UtcNow);

        // The queue is counted here so the indicator shows pending sales before the first round
        // finishes.
        Durum = KasaDurumu.Baslangic with
        {
            Kuyrukta = _kuyruk.BekleyenSayisi(_anahtar()),
        };
    }

    /// <summary>
    /// Kuyruk boşaltılırken kullanılacak yazıcı. Atanmamışsa tur kuyruğa dokunmaz.
    /// </summary>
    public SatisYazici? Yazici { get; set; }

    /// <summary>Son yayımlanan durum. Olay fırlatmadan önce okumak isteyen çağırana.</summary>
    public KasaDurumu Durum { get; private set; }

    /// <summary>
    /// Durum her yayımlandığında fırlatılır; <b>arka plan iş parçacığından</b>
    /// gelebilir.
    /// </summary>
    public event Action<KasaDurumu>? DurumDegisti;

    /// <summary>Son anlık görüntü tazelemesinin özeti.</summary>
    public TazelemeOzeti? SonTazeleme { get; private set; }

    /// <summary>
    /// Periyodik turu başlatır; ilk tur hemen atılır. Zamanlayıcı zaten
    /// kuruluysa bir şey yapmaz.
    /// </summary>
    public void Baslat()
    {
        if (_zamanlayici is not null)
        {
            return;
        }

        // A due time of zero fires the first round at once; the returned task is discarded, and a
        // tick that lands during a slow round is absorbed by the _turda guard.
        _zamanlayici = new Timer(
            _ => _ = SimdiAsync(),
            state: null,
            dueTime: TimeSpan.Zero,
            period: _aralik);
    }

    /// <summary>
    /// Bir senkron turu. "Senkronize et" düğmesi de buraya gelir.
    /// Çakışanlar atlanır: süren bir tur varken gelen çağrı hemen döner.
    /// </summary>
    public async Task SimdiAsync()
    {
        if (_iptal.IsCancellationRequested)
        {
            return;
        }

        // Exchange returns the old value: the caller that swaps 0 for 1 owns the round, and any
        // caller that sees 1 returns.
        if (Interlocked.Exchange(ref _turda, 1) == 1)
        {
            return;
        }

        try
        {
            var ct = _iptal.Token;
            // Captured before the probe, because it decides whether this round counts as a
            // reconnect.
            var oncekiCevrimici = Durum.Cevrimici;

            // Önce sunucunun sağlığı: ulaşılamıyorsa kasa çevrimdışı sayılır.
            try
            {
                await _saglik(ct).ConfigureAwait(false);
            }
            catch (Exception ex) when (!ct.IsCancellationRequested)
            {
                // Bağlantı kurulamadı: kasa çevrimdışı, istisnanın metni
                // son hata olarak yayımlanır.
                HataKaydi.Yakala(ex);
                // Keeps the earlier SonSenkron; only the online flag, count and error change. The
                // when filter lets exceptions raised after cancellation skip this handler.
                Yayinla(Durum with { Cevrimici = false, Kuyrukta = _kuyruk.BekleyenSayisi(_anahtar()), SonHata = ex.Message });
                return;
            }

            // Bağlantı yeniden kurulduysa önce dönüş işi çalışır; hata ağdan
            // değilse kasa çevrimiçi kalır.
            if (!oncekiCevrimici && _baglantiDondu is not null)
            {
                try
                {
                    await _baglantiDondu(ct).ConfigureAwait(false);
                }
                catch (Exception ex) when (!ct.IsCancellationRequested)
                {
                    HataKaydi.Yakala(ex);
                    // A network failure publishes offline, so the next round retries the hook. Any
                    // other failure publishes online, so the next round sees oncekiCevrimici true
                    // and does not run the hook again.
                    Yayinla(Durum with
                    {
                        Cevrimici = !AgHatasi.Mi(ex), Kuyrukta = _kuyruk.BekleyenSayisi(_anahtar()), SonHata = ex.Message,
                    });
                    return;
                }
            }

            var tazeleme = await _goruntu.TazeleAsync(ct).ConfigureAwait(false);
            SonTazeleme = tazeleme;

            // Yeni veri geldiyse katalog önbelleği atılır
            if (tazeleme.Tazelenen.Count > 0)
            {
                // Dropped before any status is published, so a DurumDegisti handler reads the new
                // rows; this also happens when the refresh was cut off partway.
                _katalog?.Yenile();
            }

            if (tazeleme.AgKoptu)
            {
                // A broken network ends the round offline without touching the queue.
                Yayinla(Durum with { Cevrimici = false, Kuyrukta = _kuyruk.BekleyenSayisi(_anahtar()), SonHata = tazeleme.Hatalar.FirstOrDefault().Hata });
                return;
            }

            // Table errors are joined as "Tablo: Hata" pairs, for example "urun: x; kdv: y", yet
            // the till still ends online.
            var hata = tazeleme.Hatalar.Count > 0
                ? string.Join("; ", tazeleme.Hatalar.Select(h => $"{h.Parca}: {h.Hata}"))
                : null;

            // En son bekleyen satışlar gönderilir.
            var yazici = Yazici;
            // With no writer the queue is left alone, but the round still ends online with a fresh
            // SonSenkron.
            if (yazici is not null)
            {
                var ozet = await _kuyruk.SenkronEtAsync(
                    _anahtar(), yazici, AgHatasi.Mi, ct, Kullanici?.Invoke()).ConfigureAwait(false);
                if (ozet.Hata > 0)
                {
                    // Example: with no table error and 2 rejected sales this gives "kuyruk: 2
                    // satış reddedildi"; with a table error, that text is appended after "; ".
                    hata = $"{(hata is null ? string.Empty : hata + "; ")}kuyruk: {ozet.Hata} satış reddedildi";
                }
            }

            // This builds a new record rather than using with, so a clean round clears SonHata to
            // null.
            Yayinla(new KasaDurumu(true, _kuyruk.BekleyenSayisi(_anahtar()), SonSenkron: _saat(), hata));
        }
        catch (OperationCanceledException)
        {
            // Kapanıyor: bekleyen konuşma sonuç akışına değil, iptale gider.
        }
        finally
        {
            // Reset in finally so an exception cannot leave the flag at 1 and block every later
            // round.
            Interlocked.Exchange(ref _turda, 0);
        }
    }

    /// <summary>
    /// Kuyruk boyu değiştiğinde çağrılır; yalnızca kuyruktaki sayıyı tazeleyip
    /// durumu yeniden yayımlar.
    /// </summary>
    public void KuyrukDegisti()
    {
        // Runs outside the _turda guard, so it can publish while a round is in progress.
        Yayinla(Durum with { Kuyrukta = _kuyruk.BekleyenSayisi(_anahtar()) });
    }

    private void Yayinla(KasaDurumu d)
    {
        // Durum is set before the event fires, so a handler that reads Durum sees the value it was
        // passed.
        Durum = d;
        DurumDegisti?.Invoke(d);
    }

    public void Dispose()
    {
        // Cancelling first makes a running round's awaits stop and makes new SimdiAsync calls
        // return at the first check.
        _iptal.Cancel();
        _zamanlayici?.Dispose();
        _iptal.Dispose();
    }
}
