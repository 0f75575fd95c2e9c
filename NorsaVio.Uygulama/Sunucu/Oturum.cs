/*
 * Holds the client session state (token, expiry, company code, tenant id and focused store) behind
 * one lock, so timer threads and the UI read consistent values. Yaz installs a token and expiry
 * together; Dusur clears both and raises Dustu only if a session was actually open.
 */
namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// İstemci oturumu — token, bitiş zamanı, firma ve tenant bilgisi.
/// </summary>
public sealed class Oturum
{
    private readonly object _kilit = new();
    private string _token = "";
    private string _firmaKodu = "";
    private string _tenantUid = "";
    private string _magazaOdak = "";
    /// <summary>
    /// MinValue marks an unknown expiry; YenilemeZamani never reports renewal as due while it is
    /// set.
    /// </summary>
    private DateTimeOffset _bitis = DateTimeOffset.MinValue;

    /// <summary>Açık oturum düşürüldüğünde tetiklenir.</summary>
    public event Action Dustu;

    public string Token { get { lock (_kilit) { return _token; } } }
    public string FirmaKodu { get { lock (_kilit) { return _firmaKodu; } } }
    public string TenantUid { get { lock (_kilit) { return _tenantUid; } } }

    /// <summary>Odak mağaza kodu.</summary>
    public string MagazaOdak
    { get { lock (_kilit) { return _magazaOdak; } } set { lock (_kilit) { _magazaOdak = value ?? ""; } } }

    /// <summary>Firma kodunu ayarlar.</summary>
    public void FirmaKoduAyarla(string kod) { lock (_kilit) { _firmaKodu = kod?.Trim() ?? ""; } }

    /// <summary>
    /// Sunucunun bildirdiği tenant kimliğini ayarlar.
    /// </summary>
    public void TenantUidAyarla(string uid) { lock (_kilit) { _tenantUid = uid?.Trim() ?? ""; } }

    /// <summary>
    /// A session counts as open purely by having a non-empty token; the expiry is not consulted
    /// here.
    /// </summary>
    public bool Acik { get { lock (_kilit) { return _token.Length > 0; } } }

    internal void Yaz(string token, DateTimeOffset bitis)
    { lock (_kilit) { _token = token; _bitis = bitis; } }

    public void Dusur()
    {
        // The event is raised outside the lock, so handlers can read the properties; a second
        // Dusur on an already cleared session raises nothing.
        bool dustu; lock (_kilit) { dustu = _token.Length > 0; _token = ""; _bitis = DateTimeOffset.MinValue; }
        if (dustu) Dustu?.Invoke();
    }

    /// <summary>Şimdi bitişe bir saatten az mı kaldı?</summary>
    internal bool YenilemeZamani(DateTimeOffset simdi)
    {
        DateTimeOffset bitis; lock (_kilit) { bitis = _bitis; }
        return bitis != DateTimeOffset.MinValue && simdi >= bitis - TimeSpan.FromHours(1);
    }

    internal DateTimeOffset Bitis { get { lock (_kilit) { return _bitis; } } }
}
