/*
 * Holds the bridge's licence state and refreshes it against the central server. Baslat starts a
 * background loop that calls KontrolEtAsync, which reads hardware info, sends it with the socket
 * key through LisansIstemcisi and applies the result in Uygula. The loop waits the normal interval
 * after a check and backs off while the server is unreachable. Uygula keeps the last valid
 * configuration through outages and raises YapilandirmaGeldi only when the register name or serial
 * changes or a held configuration is lost. Degisti notifies listeners around each check, and
 * Dispose cancels the loop and the HTTP client.
 */
using System.Runtime.CompilerServices;
using NorsaVio.Cihaz;
using NorsaVio.Lisans;
using NorsaVio.Uygulama.Depo;

namespace NorsaVio.Kopru;

/// <summary>
/// Merkez lisans denetçisi — Ayarlar → Lisans sekmesinin sahibi. Köprü başlayınca Merkez'e
/// anahtar ve donanım bilgisi gönderir, ardından periyodik denetler; Merkez'e erişilemezse
/// son geçerli yapılandırmayla devam edilir.
/// </summary>
public sealed class LisansYoneticisi : IDisposable
{
    private readonly YerelDepo _store;
    private readonly DeviceConfig _config;
    private readonly IDonanimOkuyucu _okuyucu;
    private readonly BridgeMonitor _monitor;
    private CancellationTokenSource? _cts;
    /// <summary>
    /// One HttpClient serves every check, with a 20-second timeout per request.
    /// </summary>
    private readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(20) };
    /// <summary>
    /// Allows one check at a time, so timer and button calls queue instead of overlapping.
    /// </summary>
    private readonly SemaphoreSlim _tek = new(1, 1);

    public LisansDurum Durum { get; private set; }
    public string Kod { get; private set; } = "";
    public string Mesaj { get; private set; } = LisansMetin.Aciklama(LisansDurum.AnahtarYok);
    public MerkezYapilandirma? Yapilandirma { get; private set; }
    public DonanimBilgisi Donanim { get; private set; } = DonanimBilgisi.Bos;
    public DateTime? SonKontrol { get; private set; }
    public bool KontrolSuruyor { get; private set; }
    public bool OnayBekliyor { get; private set; }

    public LisansYoneticisi(YerelDepo store, DeviceConfig config, IDonanimOkuyucu okuyucu, BridgeMonitor monitor)
    {
        _store = store;
        _config = config;
        _okuyucu = okuyucu;
        _monitor = monitor;
    }

    /// <summary>Uygulama sürümü (ör. "1.2.3") — Merkez'e gönderilir, "/" uç noktasında da gözükür.</summary>
    public static string Surum
    {
        get
        {
            var v = typeof(LisansYoneticisi).Assembly.GetName().Version;
            return v is null ? "0.0.0" : $"{v.Major}.{v.Minor}.{v.Build}";
        }
    }

    /// <summary>
    /// A configuration is also required, so a Gecerli state with no stored configuration still
    /// counts as unlicensed.
    /// </summary>
    public bool Gecerli => Durum == LisansDurum.Gecerli && Yapilandirma is not null;
    public string OkcAdi => Yapilandirma?.OkcName ?? "";
    public string OkcSerial => Yapilandirma?.OkcSerial ?? "";

    public event Action? Degisti;
    public event Action<MerkezYapilandirma?>? YapilandirmaGeldi;

    public void Baslat()
    {
        _cts = new CancellationTokenSource();
        // The loop task is discarded, and Dispose cancels it through _cts.
        _ = DonguAsync(_cts.Token);
    }

    private async Task DonguAsync(CancellationToken ct)
    {
        var ardArda = 0;
        while (!ct.IsCancellationRequested)
        {
            var izleyiciyeUygun = false;
            try
            {
                var s = await KontrolEtAsync(ct);
                // Only an Erisilemiyor result counts toward backoff; any other result resets the
                // counter, as success does.
                izleyiciyeUygun = s.Durum == LisansDurum.Erisilemiyor;
            }
            catch (OperationCanceledException) { break; }
            catch (Exception ex)
            {
                HataKaydi.Yakala(ex);
                _monitor.Log("[Lisans] kontrol istisnası: " + ex.Message);
                // Unexpected exceptions also count toward backoff.
                izleyiciyeUygun = true;
            }
            // The third unreachable check in a row makes ardArda 3, so the wait is 2^(3-1) = 4
            // minutes. From the fifth one on, the exponent stays at 4, which gives 16, capped to
            // 15 minutes.
            ardArda = izleyiciyeUygun ? ardArda + 1 : 0;
            try { await Task.Delay(SonrakiBekleme(ardArda), ct); }
            catch (OperationCanceledException) { break; }
        }
    }

    /// <summary>
    /// Erişilemeyen ağda geri çekilme: ardışık her başarısız denemede bekleme ikiye katlanır
    /// (1, 2, 4, 8 dk), üst sınır 15 dk. Erişim varsa normal kontrol aralığı kullanılır.
    /// </summary>
    internal static TimeSpan SonrakiBekleme(int ardArdaErisilemeyen) =>
        ardArdaErisilemeyen > 0
            ? TimeSpan.FromMinutes(Math.Min(15d,
                Math.Pow(2, Math.Min(ardArdaErisilemeyen, 5) - 1)))
            : LisansIstemcisi.KontrolAraligi;

    /// <summary>İlk kurulumda veya anahtar değişince: anahtarı kaydet ve denetle (buton).</summary>
    public Task<LisansSonucu> EtkinlestirAsync(string socketKey, CancellationToken ct = default)
    {
        // A null key becomes empty, and the key is trimmed, upper-cased and saved before the check
        // uses it.
        _config.SocketKey = (socketKey ?? "").Trim().ToUpperInvariant();
        _config.Kaydet(_store);
        return KontrolEtAsync(ct);
    }

    /// <summary>Tek seferlik denetim (periyodik timer ve "Şimdi dene" bunu çağırır).</summary>
    public async Task<LisansSonucu> KontrolEtAsync(CancellationToken ct = default)
    {
        // Waits with ct, so a cancelled caller gives up without running a check.
        await _tek.WaitAsync(ct);
        try
        {
            KontrolSuruyor = true;
            Degisti?.Invoke();
            // Hardware info is read again on every check.
            Donanim = _okuyucu.Oku();
            // A new client is built per check, so the current server URL from config is used each
            // time.
            var sonuc = await new LisansIstemcisi(_http, _config.EtkinMerkezUrl, Surum)
                .BaglanAsync(_config.SocketKey, Donanim, ct);
            Uygula(sonuc);
            // Set only when the server call returns a result, not when it throws, and after the
            // result is applied, so a status read that sees this check also sees its state.
            SonKontrol = DateTime.Now;
            return sonuc;
        }
        finally
        {
            // Also runs on failure, so the semaphore is released and listeners see KontrolSuruyor
            // go false.
            KontrolSuruyor = false;
            _tek.Release();
            Degisti?.Invoke();
        }
    }

    private void Uygula(LisansSonucu s)
    {
        // Geçici Erişilemiyor durumunda son geçerli yapılandırma korunur.
        OnayBekliyor = true;
        Kod = s.Kod;
        // When the server is unreachable but a valid licence is held, Durum and Yapilandirma stay
        // as they are and only Kod and Mesaj change. With no valid licence held, the code falls
        // through and stores the Erisilemiyor state.
        if (s.Durum == LisansDurum.Erisilemiyor && Gecerli)
        {
            Mesaj = s.Mesaj + " — son geçerli yapılandırmayla devam ediliyor";
            _monitor.Log("[Lisans] " + Mesaj);
            Degisti?.Invoke();
            return;
        }

        Durum = s.Durum;
        Mesaj = s.Mesaj;
        if (s.Gecerli)
        {
            // The ! assumes that a valid result carries a configuration.
            var y = s.Yapilandirma!;
            // The first configuration, or a changed register name or serial, counts as a change;
            // changes to other fields are stored without raising the event.
            var degisti = Yapilandirma is null || Yapilandirma.OkcName != y.OkcName ||
                          Yapilandirma.OkcSerial != y.OkcSerial;
            Yapilandirma = y;
            _monitor.Log($"[Lisans] geçerli — cihaz \"{y.DeviceName}\", firma {y.TenantCode}, " +
                         $"yazarkasa {(y.YazarkasaVar ? y.OkcName + " " + y.OkcSerial : "tanımsız")}, " +
                         $"vade {y.Vade?.ToString("dd.MM.yyyy") ?? "?"}" +
                         (y.FirstSeal ? " — İLK MÜHÜR" : ""));
            // Yazarkasa adı ya da sicili değiştiyse sürücü yeniden seçilsin.
            if (degisti)
                YapilandirmaGeldi?.Invoke(y);
        }
        else
        {
            // The null event fires only when a configuration was held, so repeated rejections do
            // not empty the slot again.
            var onceki = Yapilandirma is not null;
            Yapilandirma = null;
            _monitor.Log($"[Lisans] RED ({s.Durum}{(s.Kod.Length > 0 ? " / " + s.Kod : "")}) — {s.Mesaj}");
            if (onceki)
                YapilandirmaGeldi?.Invoke(null);
        }
        Degisti?.Invoke();
    }

    public void Onayla()
    {
        OnayBekliyor = false;
        Degisti?.Invoke();
    }

    public void Dispose()
    {
        // Cancelling ends the loop at its next await, and _cts is null if Baslat never ran.
        _cts?.Cancel();
        _cts?.Dispose();
        _http.Dispose();
    }

    /// <summary>Köprü ana sayfası (GET /) için özet — lisans, yazarkasa, sürüm.</summary>
    public object Ozet(bool running, string url, string marka) => new
    {
        running,
        url,
        licensed = Gecerli,
        state = Durum.ToString(),
        reason = Kod,
        message = Mesaj,
        deviceName = Yapilandirma?.DeviceName ?? "",
        tenantCode = Yapilandirma?.TenantCode ?? "",
        okcName = OkcAdi,
        okcSerial = OkcSerial,
        okcMarka = marka,
        renewalDueDate = Yapilandirma?.RenewalDueDate ?? "",
        lastCheck = SonKontrol?.ToString("O") ?? "",
        clientVersion = Surum,
        hubs = new[] { "/okc", "/hardware" },
    };
}
