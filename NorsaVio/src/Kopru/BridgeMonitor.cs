/*
 * Counts accepted hub clients and writes log lines to the local journal, then raises Activity so a
 * live view gets each line as "HH:mm:ss  message". History is read back from the same store, and
 * reading failures return an empty list.
 */
using NorsaVio.Uygulama.Depo;

namespace NorsaVio.Kopru;

/// <summary>
/// Köprü log noktası ve bağlı istemci sayacı. Yaşam sahibi DAİMA AppServices.Monitor'dür.
/// Loglar YerelDepo günlüğüne yazılır, Activity olayıyla canlı akışa da verilir.
/// </summary>
public sealed class BridgeMonitor
{
    private readonly YerelDepo _store;
    /// <summary>
    /// Changed only through Interlocked and read through Volatile.Read, because hub connections
    /// update it from several threads.
    /// </summary>
    private int _clients;

    public BridgeMonitor(YerelDepo store)
    {
        _store = store;
    }

    public int ClientCount => Volatile.Read(ref _clients);

    public event Action? Changed;
    public event Action<string>? Activity;

    public void ClientConnected()
    {
        Interlocked.Increment(ref _clients);
        Changed?.Invoke();
    }

    public void ClientDisconnected()
    {
        Interlocked.Decrement(ref _clients);
        Changed?.Invoke();
    }

    public void Log(string mesaj)
    {
        // One timestamp serves both the stored entry and the live line.
        var zaman = DateTime.Now;
        try
        {
            _store.GunlukYaz(zaman, mesaj);
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex); // yazılamayan log kaydı susmasın
            // When a write fails, listeners get the error line first, and the message itself still
            // goes out next.
            Activity?.Invoke($"{zaman:HH:mm:ss}  [log yazılamadı: {ex.Message}]");
        }
        Activity?.Invoke($"{zaman:HH:mm:ss}  {mesaj}");
    }

    /// <summary>Geçmiş log satırları — zaman + mesaj biçiminde.</summary>
    public IEnumerable<string> GecmisLoglar(int limit = 200) =>
        GecmisKayitlar(limit).Select(l => $"{l.Zaman:HH:mm:ss}  {l.Mesaj}");

    /// <summary>Aynı kaynak, ham kayıtlar (zaman + mesaj).</summary>
    public IReadOnlyList<(DateTime Zaman, string Mesaj)> GecmisKayitlar(int limit = 200)
    {
        try
        {
            // limit is passed straight to SonGunluk, and any failure there returns an empty list
            // instead of an exception.
            return _store.SonGunluk(limit);
        }
        catch
        {
            return Array.Empty<(DateTime Zaman, string Mesaj)>(); // disk hatasında log listesi canlı akış olayıyla devam eder
        }
    }
}
