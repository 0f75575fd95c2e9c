/*
 * Owns the bridge's long-lived parts: the local store, device config, monitor, licence manager,
 * the cash-register slot and the serial scale, display and drawer, all created once by Create. The
 * licence manager's YapilandirmaGeldi event drives YapilandirmaUygula, which swaps the driver
 * inside the slot and may start a background connect. StartWebHost registers those same instances
 * as singletons in a new ASP.NET Core app, maps the two hubs and a status endpoint, and pushes
 * register state changes to /okc clients. HostuDurdurAsync tears the host down, and Kapanis runs
 * once at exit to log the cashier out, close the register and dispose the licence manager.
 */
using NorsaVio.Cihaz;
using NorsaVio.Cihaz.Abstractions;
using NorsaVio.Cihaz.Donanim;
using NorsaVio.Cihaz.Registry;
using NorsaVio.Uygulama.Depo;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace NorsaVio.Kopru;

/// <summary>
/// Köprü yaşam sahibi — donanım servisleri + Kestirme HTTP/SignalR host'u (Ayarlar → Köprü).
/// Lisans denetçisi GEREKLİ: donanım servislerini lisans yoksa açmaz (HardwareHub reddeder),
/// başlık/özet uç noktası lisansı söyler.
///
/// Donanım servisleri örneği başlangıçta BİR KEZ kurulur; host durdurulup yeniden başlatılsa
/// bile aynı örneklerle sarılır — port komutları uygulama yaşadığı sürece tek oturumu paylaşır.
/// </summary>
public sealed class AppServices
{
    public YerelDepo Store { get; }
    public DeviceConfig Config { get; }
    public BridgeMonitor Monitor { get; }
    public OkcYuvasi OkcYuva { get; }
    /// <summary>
    /// Okc is the slot itself, so the host and callers keep one reference while the driver behind
    /// it changes through Degistir.
    /// </summary>
    public IOkcDevice Okc => OkcYuva;
    public LisansYoneticisi Lisans { get; }

    public IScaleDevice Scale { get; }
    public IDisplayDevice Display { get; }
    public IDrawerDevice Drawer { get; }

    public bool Running { get; private set; }
    public string Url => $"http://localhost:{Config.Port}";

    /// <summary>
    /// Stays 0 until Kapanis runs; Interlocked.Exchange sets it to 1, so any later call returns
    /// early.
    /// </summary>
    private int _kapandi; // Kapanis tek sefer (pencere çarpı + süreç çıkışı yarışı)
    /// <summary>
    /// Starts as a completed task, so awaiting it before any host start returns at once;
    /// StartWebHost replaces it with the RunAsync task.
    /// </summary>
    public Task HostBitis { get; private set; } = Task.CompletedTask;

    /// <summary>
    /// Lisans geçerliyse merkezden gelen YZ ayarıyla başlayan otomatik "Yazarkasaya bağlan" girişimi.
    /// Ağ zaman aşımı uygulamayı açılışta dondurmasın diye arka planda çalışır.
    /// </summary>
    internal Task OtomatikBaglantiBitti { get; private set; } = Task.CompletedTask;

    private AppServices(YerelDepo store, DeviceConfig config, OkcYuvasi okc,
        IScaleDevice scale, IDisplayDevice display, IDrawerDevice drawer)
    {
        Store = store;
        Monitor = new BridgeMonitor(store);
        Config = config;
        OkcYuva = okc;
        // Subscribing in the constructor means every later configuration event from the licence
        // manager reaches YapilandirmaUygula.
        Lisans = new LisansYoneticisi(store, config, new NorsaVio.Lisans.WmiDonanimOkuyucu(), Monitor);
        Lisans.YapilandirmaGeldi += YapilandirmaUygula;
        Scale = scale;
        Display = display;
        Drawer = drawer;
    }

    public static AppServices Create(YerelDepo store)
    {
        ArgumentNullException.ThrowIfNull(store);
        store.GunlukBuda(30);
        var config = DeviceConfig.Yukle(store);
        // The slot starts with an empty driver, and a real one is plugged in only when the licence
        // server sends a register brand.
        var okc = new OkcYuvasi(new BosOkcDevice());
        // The serial devices are built once from the loaded config and are not rebuilt by this
        // class.
        return new AppServices(
            store,
            config: config,
            okc: okc,
            scale: new SerialScaleDevice(config.TeraziComPort, config.TeraziBaud, config.TeraziProtokol),
            display: new SerialDisplayDevice(config.EkranComPort, config.EkranBaud),
            drawer: new SerialDrawerDevice(config.CekmeceComPort, config.CekmeceKickHex));
    }

    /// <summary>
    /// Merkezin YZ ayarıyla yazarkasa sürücüsünü değiştirir: marka → Surucular.Olustur; merkezde
    /// YZ yoksa / lisans düşmüşse yuva boşa çıkar. Olay yükünde gelen yapılandırmayı doğrudan alır
    /// (Lisans.Yapilandirma değil).
    /// </summary>
    internal void YapilandirmaUygula(NorsaVio.Lisans.MerkezYapilandirma? y)
    {
        // Runs first, so the slot already holds the driver for y before the auto-connect check
        // reads OkcYuva.Bos and Okc.Bagli.
        OkcSec(y);
        // Merkezde YZ yoksa otomatik bağlantı denenmez — OkcSec zaten yuvayı boşalttı.
        if (y is null || OkcYuva.Bos || Okc.Bagli || !Config.YazarkasaOtomatikBaglan)
            return;
        // Runs on the thread pool, and the task is kept so callers can await the attempt.
        OtomatikBaglantiBitti = Task.Run(() => OtomatikBaglan(y.OkcSerial));
    }

    /// <summary>Yazarkasaya otomatik bağlanma girişimi.</summary>
    private void OtomatikBaglan(string sicil)
    {
        try
        {
            // Reads Config once, so all connection parameters come from the same object.
            var cfg = Config;
            var p = new OkcBaglantiParam(sicil, cfg.YazarkasaIp, cfg.YazarkasaPort,
                cfg.YazarkasaAppNo, cfg.YazarkasaKasiyer);
            Monitor.Log($"[Açılış] Yazarkasaya bağlanılıyor: {Okc.Marka} SN={p.Seri} {p.Ip}:{p.Port} AppNo={p.AppNo}");
            OkcResult r = Okc.Baglan(p);
            if (!r.Ok)
            {
                Monitor.Log("[Açılış] Yazarkasaya bağlanılamadı — " + r.Message +
                            ". Cihaz Ayarları'ndan elle bağlayın.");
                return;
            }
            Monitor.Log("[Açılış] Yazarkasa bağlandı");
            // Coz unwraps the slot, and only drivers that implement IOkcKasiyerOturumu get the
            // cashier name and login steps; any other driver stops after connecting.
            if (OkcYuvasi.Coz(Okc) is not IOkcKasiyerOturumu oturum)
                return;
            // An empty or whitespace cashier name skips the naming step, but login still runs.
            if (!string.IsNullOrWhiteSpace(p.Kasiyer))
            {
                OkcResult a = oturum.KasiyerAdiAyarla(p.Kasiyer.Trim());
                if (!a.Ok)
                    Monitor.Log("[Açılış] Kasiyer adı yazılamadı — " + a.Message);
            }
            OkcResult l = oturum.Login();
            Monitor.Log(l.Ok ? "[Açılış] Yazarkasa kasiyer girişi yapıldı" :
                "[Açılış] Yazarkasa kasiyer girişi yapılamadı — " + l.Message);
        }
        catch (Exception ex)
        {
            // Any exception ends the attempt with a log line and is not rethrown to the background
            // task.
            HataKaydi.Yakala(ex);
            Monitor.Log("[Açılış] Yazarkasa bağlantısı istisna: " + ex.Message);
        }
    }

    private void OkcSec(NorsaVio.Lisans.MerkezYapilandirma? y)
    {
        // A null configuration, a null name and a whitespace name all reduce to an empty brand,
        // which empties the slot.
        var marka = y?.OkcName?.Trim() ?? "";
        if (marka.Length == 0)
        {
            if (!OkcYuva.Bos)
            {
                OkcYuva.Degistir(new BosOkcDevice());
                Monitor.Log("Yazarkasa yuvası boşaltıldı (merkezden yazarkasa gelmedi ya da lisans düştü)");
            }
            return;
        }
        // The same brand, compared case-insensitively, keeps the current driver, so a change to
        // the serial alone does not rebuild it.
        if (string.Equals(OkcYuva.Ic.Marka, marka, StringComparison.OrdinalIgnoreCase))
            return;
        try
        {
            // If Olustur throws, the catch puts an empty driver in the slot instead of leaving the
            // previous brand's driver there.
            OkcYuva.Degistir(Surucular.Olustur(marka, Config));
            // y cannot be null here, because an empty brand has already returned.
            Monitor.Log($"Yazarkasa sürücüsü takıldı: {OkcYuva.Ic.Marka} (merkezden, sicil {y!.OkcSerial})");
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex);
            OkcYuva.Degistir(new BosOkcDevice());
            Monitor.Log($"Yazarkasa sürücüsü TAKILAMADI ({marka}): {ex.Message}");
        }
    }

    /// <summary>
    /// Tarayıcı Origin'i izinli mi? — loopback her zaman; diğerleri sadece izinli alan adlarından
    /// gelen HTTPS.
    /// </summary>
    internal static bool OriginIzinli(string origin, DeviceConfig cfg)
    {
        // Relative or malformed origins are refused.
        if (!Uri.TryCreate(origin, UriKind.Absolute, out var uri))
            return false;
        if (uri.IsLoopback)
            return true;
        var host = uri.Host;
        // Hosts named localhost or ending in .localhost pass on any scheme, like IP loopback.
        if (host.Equals("localhost", StringComparison.OrdinalIgnoreCase) ||
            host.EndsWith(".localhost", StringComparison.OrdinalIgnoreCase))
            return true;
        // From this point on, only HTTPS origins can pass.
        if (uri.Scheme != Uri.UriSchemeHttps)
            return false;
        foreach (var izinli in cfg.IzinliAlanAdlariListesi())
        {
            // Matches the domain itself or any subdomain. With "example.com" allowed,
            // "shop.example.com" passes but "badexample.com" does not, because the suffix check
            // adds the leading dot.
            if (host.Equals(izinli, StringComparison.OrdinalIgnoreCase) ||
                host.EndsWith("." + izinli, StringComparison.OrdinalIgnoreCase))
                return true;
        }
        return false;
    }

    /// <summary>Kestirme host'unu indirir.</summary>
    public async Task HostuDurdurAsync()
    {
        // _host is cleared before the awaits, so a second call finds null and returns.
        var h = _host;
        if (h is null) return;
        _host = null;
        _okcHub = null;
        await h.StopAsync().ConfigureAwait(false);
        await h.DisposeAsync().ConfigureAwait(false);
        Running = false;
    }

    /// <summary>
    /// Set by StartWebHost and cleared by HostuDurdurAsync; null means no host is running.
    /// </summary>
    private WebApplication? _host;

    /// <summary>
    /// Hub context of the running host; the single state-change handler sends through it.
    /// </summary>
    private IHubContext<OkcHub>? _okcHub;
    private bool _durumAbone;

    /// <summary>
    /// Uygulama kapanışında yazarkasa kasiyer oturumunu ve bağlantısını kapatır.
    /// Tek sefer — LisansYoneticisi.Dispose'u da burada çağrılır (pencere çarpı + süreç çıkışı
    /// aynı anda gelince yarışı önler).
    /// </summary>
    public void Kapanis()
    {
        if (Interlocked.Exchange(ref _kapandi, 1) != 0)
            return;
        try
        {
            // Logout and close run only for a connected register.
            if (Okc.Bagli)
            {
                if (OkcYuvasi.Coz(Okc) is IOkcKasiyerOturumu oturum)
                {
                    OkcResult l = oturum.Logout();
                    Monitor.Log(l.Ok ? "[Kapanış] Yazarkasa kasiyer çıkışı yapıldı" :
                        "[Kapanış] Yazarkasa kasiyer çıkışı yapılamadı — " + l.Message);
                }
                Okc.Kapat();
                Monitor.Log("[Kapanış] Yazarkasa bağlantısı kapatıldı");
            }
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex);
            Monitor.Log("[Kapanış] Yazarkasa kapatılamadı: " + ex.Message);
        }
        // Runs even when register shutdown failed, and its own errors are swallowed on this exit
        // path.
        try { Lisans.Dispose(); } catch { }
    }

    public void StartWebHost()
    {
        var builder = WebApplication.CreateBuilder();
        // Framework logging is removed, so bridge activity is reported only through Monitor.
        builder.Logging.ClearProviders();

        // The same instances are registered on every start, so hubs in a restarted host reach the
        // same devices and sessions.
        builder.Services.AddSingleton<IOkcDevice>(Okc);
        builder.Services.AddSingleton<IScaleDevice>(Scale);
        builder.Services.AddSingleton<IDisplayDevice>(Display);
        builder.Services.AddSingleton<IDrawerDevice>(Drawer);
        builder.Services.AddSingleton(Monitor);
        builder.Services.AddSingleton(Lisans);

        builder.Services.AddSignalR().AddJsonProtocol(o =>
            o.PayloadSerializerOptions.PropertyNamingPolicy =
                System.Text.Json.JsonNamingPolicy.CamelCase);

        // OriginIzinli is called per request with the Config object, so the allowed-domain check
        // reads the configuration as it stands at request time.
        builder.Services.AddCors(o => o.AddDefaultPolicy(p => p
            .SetIsOriginAllowed(origin => OriginIzinli(origin, Config))
            .AllowAnyHeader()
            .AllowAnyMethod()
            .AllowCredentials()));

        builder.WebHost.UseUrls(Url);

        var app = builder.Build();
        _host = app;
        app.UseCors();
        // Aynı SignalR host'u /okc (yazarkasa) ve /hardware (terazi+ekran+çekmece) için mapleniyor.
        app.MapHub<OkcHub>("/okc");
        app.MapHub<HardwareHub>("/hardware");
        // Reads Running, the licence state and Okc.Marka on each request, so the JSON shows the
        // current state.
        app.MapGet("/", () => Results.Json(Lisans.Ozet(Running, Url, Okc.Marka)));

        _okcHub = app.Services.GetRequiredService<IHubContext<OkcHub>>();
        // Every register state change is sent as a string to all /okc clients under the
        // "DurumDegisti" method.
        if (!_durumAbone)
        {
            _durumAbone = true;
            Okc.DurumDegisti += durum => _okcHub?.Clients.All.SendAsync("DurumDegisti", durum.ToString());
        }

        Running = true;
        // RunAsync is not awaited, so StartWebHost returns while the host keeps running.
        var bitis = app.RunAsync();
        HostBitis = bitis;
        // Runs only when the run faults: it marks the bridge stopped and logs the base exception
        // message.
        bitis.ContinueWith(t =>
        {
            Running = false;
            Monitor.Log("Köprü DURDU — " + (t.Exception?.GetBaseException().Message ?? "bilinmeyen hata"));
        }, TaskContinuationOptions.OnlyOnFaulted);

        Monitor.Log($"Köprü başladı — {Url} · yazarkasa: {Okc.Marka}");
    }

    /// <summary>Marka adından yazarkasa sürücüsü kayıt listesi.</summary>
    public static OkcSurucuRegistry Surucular { get; } = OkcSurucuRegistry.Varsayilan();
}
