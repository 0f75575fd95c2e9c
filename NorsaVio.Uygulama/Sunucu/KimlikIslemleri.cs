/*
 * Wraps the identity gRPC client and keeps the shared Oturum in step with its results. Login
 * stores the company code, tenant id, token and a provisional 24-hour expiry. Renewal replaces the
 * token and expiry from the server's ExpiresAt, and logout always clears the local session. Every
 * call goes through Cagir, which converts RpcException into TicariHatasi and drops the session
 * when that error says the session is gone. OturumBaglami is the immutable permission snapshot
 * built from login or current-user responses, and AyniMi compares two snapshots to detect changes.
 */
using System.Globalization;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>Kimlik ve oturum işlemleri — giriş, yenileme, profil, şifre, çıkış.</summary>
public sealed class KimlikIslemleri
{
    private readonly KimlikServisi.KimlikServisiClient _istemci;
    private readonly Oturum _oturum;
    private readonly string _istemciDamgasi;

    public KimlikIslemleri(TicariKanal kanal, Oturum oturum, string istemciDamgasi)
    {
        _istemci = new KimlikServisi.KimlikServisiClient(kanal.Invoker);
        _oturum = oturum;
        _istemciDamgasi = istemciDamgasi;
    }

    public async Task<LoginResponse> GirisYapAsync(string firmaKodu, string kullanici, string sifre,
        CancellationToken iptal = default)
    {
        // The company code is stored before the call, so it stays set even if the login fails.
        _oturum.FirmaKoduAyarla(firmaKodu);
        var istek = new LoginRequest { Username = kullanici, Password = sifre, Client = _istemciDamgasi };
        LoginResponse yanit = await Cagir(() => _istemci.GirisYapAsync(istek, cancellationToken: iptal));
        _oturum.TenantUidAyarla(yanit.TenantUid);
        // Login takes a fixed expiry 24 hours from the local clock rather than a server value, so
        // renewal becomes due 23 hours after sign-in.
        _oturum.Yaz(yanit.Token, DateTimeOffset.UtcNow.AddHours(24));
        return yanit;
    }

    /// <summary>
    /// Açık oturumu yeniler: oturum açık değilse ya da sunucu oturumu düşmüş sayarsa false.
    /// Diğer hatalarda istisna fırlar.
    /// </summary>
    public async Task<bool> YenileAsync(CancellationToken iptal = default)
    {
        // Without an open session nothing is sent and false is returned.
        if (!_oturum.Acik) return false;
        try
        {
            SessionRenewResponse yanit = await Cagir(() =>
                _istemci.OturumYenileAsync(new SessionRenewRequest(), cancellationToken: iptal));
            _oturum.Yaz(yanit.Token, BitisCoz(yanit.ExpiresAt));
            return true;
        }
        catch (TicariHatasi hata) when (hata.OturumDustu)
        {
            // Cagir has already dropped the session for this error, so this call clears nothing
            // further and raises no second Dustu.
            _oturum.Dusur();
            return false;
        }
    }

    public async Task<OturumBaglami> BenAsync(CancellationToken iptal = default) =>
        OturumBaglami.Coz(await Cagir(() => _istemci.BenAsync(new CurrentUserRequest(), cancellationToken: iptal)));

    public Task SifreDegistirAsync(string eskiSifre, string yeniSifre, CancellationToken iptal = default) =>
        Cagir(() => _istemci.SifreDegistirAsync(
            new PasswordChangeRequest { OldPassword = eskiSifre, NewPassword = yeniSifre },
            cancellationToken: iptal));

    public Task<ProfileResponse> ProfilGetirAsync(CancellationToken iptal = default) =>
        Cagir(() => _istemci.ProfilGetirAsync(new ProfileGetRequest(), cancellationToken: iptal));

    public Task<ProfileResponse> ProfilGuncelleAsync(ProfileUpdateRequest girdi,
        CancellationToken iptal = default) =>
        Cagir(() => _istemci.ProfilGuncelleAsync(girdi, cancellationToken: iptal));

    public async Task CikisYapAsync(CancellationToken iptal = default)
    {
        try
        {
            await Cagir(() => _istemci.CikisYapAsync(new LogoutRequest(), cancellationToken: iptal));
        }
        catch (TicariHatasi)
        {
            // Yerel oturum her durumda kapatılır; çıkış isteğinin ağ hatası kullanıcıya
            // "çıkıp da açık kaldı" gibi bir yanılsama vermemeli.
        }
        finally
        {
            _oturum.Dusur();
        }
    }

    /// <summary>
    /// An empty or unparsable ExpiresAt falls back to 24 hours from now; a timestamp without an
    /// offset is read as UTC rather than local time.
    /// </summary>
    internal static DateTimeOffset BitisCoz(string ham) =>
        DateTimeOffset.TryParse(ham, CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTimeOffset bitis)
            ? bitis
            : DateTimeOffset.UtcNow.AddHours(24);

    /// <summary>
    /// All RPCs pass through here so session loss is handled in one place; callers see the
    /// converted TicariHatasi, never the original RpcException.
    /// </summary>
    private async Task<T> Cagir<T>(Func<AsyncUnaryCall<T>> cagri)
    {
        try
        {
            return await cagri();
        }
        catch (RpcException e)
        {
            TicariHatasi hata = TicariHatasi.Cevir(e);
            if (hata.OturumDustu) _oturum.Dusur();
            throw hata;
        }
    }
}

/// <summary>
/// Oturum bağlamı — kullanıcının program, modül ve parametre yetkileri.
/// </summary>
public sealed record OturumBaglami(
    int Programlar,
    IReadOnlyList<string> Moduller,
    IReadOnlyList<string> Parametreler,
    bool GrupUyesi)
{
    /// <summary>ÖKC'siz satış parametresinin kodu.</summary>
    public const string ParametreOkcsizSatis = "OKCSIZ_SATIS";

    public static readonly OturumBaglami Bos = new(0, Array.Empty<string>(), Array.Empty<string>(), false);

    public static OturumBaglami Coz(LoginResponse y)
    {
        ArgumentNullException.ThrowIfNull(y);
        // The repeated fields are copied into new collections, so the record does not hold the
        // protobuf lists.
        return new(Bitler(y.RunApp, y.Catalog), [.. y.Modules], [.. y.Parameters], y.GroupMember);
    }

    public static OturumBaglami Coz(CurrentUserResponse y)
    {
        ArgumentNullException.ThrowIfNull(y);
        return new(Bitler(y.RunApp, y.Catalog), [.. y.Modules], [.. y.Parameters], y.GroupMember);
    }

    /// <summary>
    /// Keeps only the low three bits of runApp and sets bit 8 for the catalog flag; for example
    /// runApp 13 with catalog true gives 5 | 256 = 261.
    /// </summary>
    private static int Bitler(int runApp, bool katalog) => (runApp & 7) | (katalog ? 256 : 0);

    public string ProgramEtiketi => ModAynasi.KumeEtiketi(Programlar);

    /// <summary>
    /// Module and parameter codes match case-sensitively.
    /// </summary>
    public bool ModulAcik(string kod) => Moduller.Contains(kod, StringComparer.Ordinal);

    public bool ParametreAcik(string kod) => Parametreler.Contains(kod, StringComparer.Ordinal);

    /// <summary>Program/modül/parametre kümesi ve grup üyeliği aynı mı.</summary>
    public bool AyniMi(OturumBaglami b) => b != null
        && Programlar == b.Programlar && GrupUyesi == b.GrupUyesi
        && Kume(Moduller) == Kume(b.Moduller) && Kume(Parametreler) == Kume(b.Parametreler);

    /// <summary>
    /// Ordinal sorting makes the comparison ignore list order, so ["B","A"] and ["A","B"] both give
    /// "A,B".
    /// </summary>
    private static string Kume(IReadOnlyList<string> l) =>
        string.Join(',', l.Order(StringComparer.Ordinal));
}
