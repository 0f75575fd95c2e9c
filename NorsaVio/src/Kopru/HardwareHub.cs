/*
 * SignalR hub at /hardware that gives the browser the scale, customer display and cash drawer,
 * using the singletons AppServices registers. Every connection is checked against the licence
 * manager, and a refused connection is aborted and never counted. Each method calls the device
 * directly and returns its result, logging weight reads, display text and drawer openings.
 */
using NorsaVio.Cihaz.Donanim;
using Microsoft.AspNetCore.SignalR;

namespace NorsaVio.Kopru;

/// <summary>
/// Donanım hub'ı — terazi, müşteri ekranı, çekmece.
///
/// Lisans kapısı: lisans `Gecerli` değilse bağlantı KABUL EDİLMEZ (HardwareHub.OnConnectedAsync).
/// </summary>
public sealed class HardwareHub : Hub
{
    private readonly IScaleDevice _scale;
    private readonly IDisplayDevice _display;
    private readonly IDrawerDevice _drawer;
    private readonly BridgeMonitor _monitor;
    private readonly LisansYoneticisi _lisans;

    public HardwareHub(IScaleDevice scale, IDisplayDevice display, IDrawerDevice drawer,
        BridgeMonitor monitor, LisansYoneticisi lisans)
    {
        _scale = scale;
        _display = display;
        _drawer = drawer;
        _monitor = monitor;
        _lisans = lisans;
    }

    /// <summary>Lisans geçerli değilse donanım efektörü açılmaz (yetki kapısı).</summary>
    public override Task OnConnectedAsync()
    {
        // Gecerli needs both a valid state and a received configuration.
        if (!_lisans.Gecerli)
        {
            _monitor.Log($"Donanım (/hardware): bağlantı REDDEDİLDİ — lisans {_lisans.Durum}");
            Context.Abort();
            return Task.CompletedTask;
        }
        // The "kabul" marker records that this connection was counted, so a disconnect after a
        // refusal never decrements the client count.
        Context.Items["kabul"] = true;
        _monitor.ClientConnected();
        _monitor.Log("Donanım (/hardware): istemci bağlandı");
        return base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception? exception)
    {
        if (Context.Items.Remove("kabul"))
        {
            _monitor.ClientDisconnected();
            _monitor.Log("Donanım (/hardware): istemci ayrıldı");
        }
        return base.OnDisconnectedAsync(exception);
    }

    public ScaleReading ReadWeight()
    {
        var r = _scale.ReadWeight();
        // A reading of 1.25 kg is logged as "1.250 kg".
        _monitor.Log($"Terazi: {r.WeightKg:0.000} kg okundu");
        return r;
    }

    public bool ZeroScale() => _scale.Zero();

    public bool ShowDisplay(string line1, string line2)
    {
        // The text is logged before the display call, so the line appears even if ShowText fails.
        _monitor.Log($"Ekran: “{line1}” / “{line2}”");
        return _display.ShowText(line1, line2);
    }

    public bool ClearDisplay() => _display.Clear();

    public bool OpenDrawer()
    {
        // Logged after Open, only when Open succeeds.
        var acildi = _drawer.Open();
        if (acildi)
            _monitor.Log("Çekmece açıldı");
        return acildi;
    }

    public bool DrawerOpen() => _drawer.IsOpen;

    /// <summary>Köprü tanılama / "cihaz var mı" sorgusu için toplu durum.</summary>
    public object Status() => new
    {
        scale = _scale.Available,
        display = _display.Available,
        drawer = _drawer.Available,
    };
}
