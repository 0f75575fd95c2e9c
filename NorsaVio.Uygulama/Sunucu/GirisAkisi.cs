/*
 * Signs a cashier in by calling the injected online login first. On success it keeps a token-free
 * copy of the response and writes it as JSON to the local store under the company code and user,
 * unless the server demands a password change, in which case the cached entry is deleted instead.
 * When the online call fails with an error `AgHatasi.Mi` accepts, it reads the cached entry
 * through `OturumOnbellegiCoz` with the seven-day lifetime and the current `Saat` value, then
 * remembers the username and password so `CevrimiciyeGecAsync` can retry online later.
 * `SifreDegisti` rewrites the cache from the last online response, and `Unut` drops both
 * remembered values.
 */
using Google.Protobuf;
using NorsaVio.Uygulama.Depo;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Girişin çevrimiçi / çevrimdışı çözümü. Çevrimiçi giriş doğrular; yalnız ağ hatasıysa (<c>AgHatasi</c>)
/// önbellekteki girişe düşer (<see cref="YerelDepo.OturumOnbellegiCoz"/>). Önbellek yoksa hata aynı haliyle
/// yükselir.
/// <para>
/// Çevrimdışı girişten sonra <see cref="CevrimiciyeGecAsync"/> çevrimiçi girişi yeniden dener.
/// </para>
/// </summary>
public sealed class GirisAkisi
{
    public const string IstemciDamgasi = "norsavio";
    public static readonly TimeSpan CevrimdisiGirisOmru = TimeSpan.FromDays(7);

    /// <summary>
    /// Unknown fields are ignored, so a cached JSON entry that carries fields this build's
    /// `LoginResponse` lacks still parses.
    /// </summary>
    private static readonly JsonParser Okuyucu = new(JsonParser.Settings.Default.WithIgnoreUnknownFields(true));

    private readonly YerelDepo _depo;
    private readonly string _firmaKodu;
    private readonly Func<string, string, CancellationToken, Task<LoginResponse>> _cevrimiciGiris;

    /// <summary>
    /// Holds the plain password in memory, and is set only by a cached (offline) login; it stays
    /// until a retry settles or `Unut` runs.
    /// </summary>
    private (string Kullanici, string Sifre)? _bekleyen;
    private (string Kullanici, LoginResponse Yanit)? _sonCevrimici;

    public Func<DateTimeOffset> Saat { get; init; } = () => DateTimeOffset.UtcNow;

    /// <summary>Son giriş önbellekten (çevrimdışı) yapıldı ve henüz çevrimiçiye geçilmedi.</summary>
    public bool CevrimdisiOturum => _bekleyen is not null;

    public GirisAkisi(YerelDepo depo, string firmaKodu, Func<string, string, CancellationToken, Task<LoginResponse>> cevrimiciGiris)
    {
        _depo = depo ?? throw new ArgumentNullException(nameof(depo));
        _firmaKodu = firmaKodu ?? throw new ArgumentNullException(nameof(firmaKodu));
        _cevrimiciGiris = cevrimiciGiris ?? throw new ArgumentNullException(nameof(cevrimiciGiris));
    }

    public async Task<GirisSonucu> GirisYapAsync(string kullanici, string sifre, CancellationToken iptal = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(kullanici);
        ArgumentNullException.ThrowIfNull(sifre);
        // Cleared first, so a new sign-in attempt never leaves an earlier user's pending retry
        // or last online response behind.
        _bekleyen = null;
        _sonCevrimici = null;
        try
        {
            var yanit = await _cevrimiciGiris(kullanici, sifre, iptal).ConfigureAwait(false);
            // Kept before the `MustChangePassword` branch, so `SifreDegisti` can still write the
            // cache after a forced password change.
            _sonCevrimici = (kullanici, TokensizKopya(yanit));
            // Şifresi değişmesi gereken yanıt önbelleğe yazılmaz; eski önbellek silinir.
            if (yanit.MustChangePassword)
                _depo.OturumOnbellegiSil(_firmaKodu, kullanici);
            else
                Onbellekle(kullanici, sifre, yanit);
            return new GirisSonucu(yanit.User ?? new User { Username = kullanici }, OturumBaglami.Coz(yanit), Cevrimdisi: false, SifreDegismeli: yanit.MustChangePassword, yanit.TenantUid);
        }
        catch (TicariHatasi e) when (e.OturumDustu || e.YetkiYok)
        {
            // Rejected sessions or missing permissions also delete the cached entry, so this user
            // can no longer sign in offline with it.
            _depo.OturumOnbellegiSil(_firmaKodu, kullanici);
            throw;
        }
        catch (Exception e) when (AgHatasi.Mi(e))
        {
            var yerel = _depo.OturumOnbellegiCoz(_firmaKodu, kullanici, sifre, CevrimdisiGirisOmru, Saat());
            // A null result rethrows the original network error unchanged.
            if (yerel is null)
                throw;
            var yanit = Okuyucu.Parse<LoginResponse>(yerel);
            _bekleyen = (kullanici, sifre);
            // The cache is only ever written with `MustChangePassword` false, so an offline result
            // never asks for a password change.
            return new GirisSonucu(yanit.User ?? new User { Username = kullanici }, OturumBaglami.Coz(yanit), Cevrimdisi: true, SifreDegismeli: false, yanit.TenantUid);
        }
    }

    /// <summary>Bekleyen çevrimdışı girişi çevrimiçi bir kez dener; ağ hatasında çevrimdışı kalır (false).</summary>
    public async Task<bool> CevrimiciyeGecAsync(CancellationToken iptal = default)
    {
        if (_bekleyen is not { } bekleyen)
            return false;
        var (kullanici, sifre) = bekleyen;
        try
        {
            var yanit = await _cevrimiciGiris(kullanici, sifre, iptal).ConfigureAwait(false);
            _sonCevrimici = (kullanici, TokensizKopya(yanit));
            if (yanit.MustChangePassword)
                _depo.OturumOnbellegiSil(_firmaKodu, kullanici);
            else
                Onbellekle(kullanici, sifre, yanit);
            _bekleyen = null;
            return true;
        }
        catch (Exception e) when (AgHatasi.Mi(e))
        {
            // `_bekleyen` is kept, so a later call can retry with the same credentials.
            return false;
        }
        catch (Exception e)
        {
            if (e is TicariHatasi h && (h.OturumDustu || h.YetkiYok))
                _depo.OturumOnbellegiSil(_firmaKodu, kullanici);
            // Any non-network failure drops the pending credentials, so the same rejected login is
            // not retried.
            _bekleyen = null;
            throw;
        }
    }

    /// <summary>Şifre değiştirildi: önbellek son çevrimiçi yanıtla yeni şifreyle yeniden yazılır.</summary>
    public void SifreDegisti(string yeniSifre)
    {
        ArgumentNullException.ThrowIfNull(yeniSifre);
        // Does nothing if no online login has succeeded since construction, `Unut` or the latest
        // sign-in attempt, for example after an offline-only sign-in.
        if (_sonCevrimici is not { } son)
            return;
        var (kullanici, yanit) = son;
        var temiz = yanit.Clone();
        temiz.MustChangePassword = false;
        _sonCevrimici = (kullanici, temiz);
        Onbellekle(kullanici, yeniSifre, temiz);
    }

    /// <summary>Çıkış: bekleyen şifre + son yanıt düşer.</summary>
    public void Unut()
    {
        _bekleyen = null;
        _sonCevrimici = null;
    }

    /// <summary>Önbelleğe giren bir yanıtta token olmaz.</summary>
    private static LoginResponse TokensizKopya(LoginResponse yanit)
    {
        var kopya = yanit.Clone();
        // Used both for `_sonCevrimici` and for every cache write, so neither the memory copy nor
        // the stored JSON holds the token.
        kopya.Token = "";
        return kopya;
    }

    private void Onbellekle(string kullanici, string sifre, LoginResponse yanit) =>
        _depo.OturumOnbellegiYaz(_firmaKodu, kullanici, sifre, JsonFormatter.Default.Format(TokensizKopya(yanit)));
}
