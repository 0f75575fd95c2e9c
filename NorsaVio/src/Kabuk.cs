/*
 * Ties a local store and its saved settings to a back-office server session and to the till's
 * devices. The constructor builds the devices, sale queue, catalog and image cache. KanaliAc then
 * builds the channel and server clients from the settings, and GirisYapAsync logs in and starts
 * the background work. The background work is the session watcher, the token refresher and the
 * till sync, whose state changes pull receipt templates, retry pending hold deletions and refresh
 * price bundles. Oturum, Baglam, Kullanici and Ayar are shared by all of these, and Ayar is
 * written back to Depo after each change. KanaliAc must run before GirisYapAsync, and CikisAsync
 * or Dispose tears the state down.
 */
using System.Globalization;
using Avalonia;
using Google.Protobuf.WellKnownTypes;
using NorsaVio.Cihaz;
using NorsaVio.Kopru;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Kuyruk;
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using NorsaVio.Uygulama.Tema;
using Microsoft.Data.Sqlite;
using Grpc.Core;
using System.Net.Http;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio;

/// <summary>
/// Bir mağazanın masaüstü kabuğu: yerel depo + sunucu. Sunucu adresi ve firma kodu ayarda tutulur; bu sınıf
/// kanalı kurup sunucu istemcilerini (kimlik, işlemler, askı, yükleyici, gönderici) oluşturur, oturum bağlamını,
/// giriş akışını ve arka plan eşitlemeyi sürer.
/// </summary>
public sealed class Kabuk : IDisposable
{
    public Oturum Oturum { get; } = new();

    /// <summary>
    /// While true, the Oturum.Dustu handler in the constructor does not forward to OturumDustu, so
    /// a drop raised during CikisAsync is not reported as an unexpected session loss.
    /// </summary>
    private bool _cikisYapiliyor;

    /// <summary>
    /// Built by KanaliAc and cleared by KanaliKapat; outside code reaches them only through the
    /// Islemler, Askilar and Yukleyici properties, which hide them while there is no online
    /// session.
    /// </summary>
    private SunucuIslemleri _islemler;
    private DosyaYukleyici _yukleyici;
    private SunucuAski _askilar;

    // Eşzamanlı iki çağrı aynı yüklemeyi paylaşır.
    private IReadOnlyList<IptalSebebi> _iptalSebepleri = Array.Empty<IptalSebebi>();
    /// <summary>
    /// Holds the load in progress so concurrent callers await the same task; it is reset in the
    /// finally block of SebepleriYukleAsync.
    /// </summary>
    private Task<IReadOnlyList<IptalSebebi>> _iptalSebepYuklemesi;

    public Kabuk(YerelDepo depo, KasaAyarlari ayar)
    {
        Depo = depo;
        Ayar = ayar;
        Cihazlar = AppServices.Create(depo);
        // The serial number is read through a lambda, so the device sees the licence value current
        // at each call rather than the one at construction.
        Yazarkasa = new KopruYazarkasa(Cihazlar.Okc, Cihazlar.Monitor, () => Cihazlar.Lisans.OkcSerial);
        Kuyruk = new SatisKuyrugu(depo.BaglantiMetni);
        Katalog = new Katalog(depo);
        // Images are cached in a "gorseller" folder beside the store file; receipts written to
        // file and the password key folder use the same directory.
        Gorseller = new GorselOnbellegi(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(depo.DosyaYolu)), "gorseller"));
        Oturum.Dustu += () =>
        {
            if (!_cikisYapiliyor)
                OturumDustu?.Invoke();
        };
    }

    public YerelDepo Depo { get; }
    public KasaAyarlari Ayar { get; }
    public SatisKuyrugu Kuyruk { get; }
    public Katalog Katalog { get; }
    public GorselOnbellegi Gorseller { get; }

    public TicariKanal Kanal { get; private set; }
    public KimlikIslemleri Kimlik { get; private set; }

    /// <summary>Dosya yükleyici; oturum açık ve çevrimiçi değilse null.</summary>
    public DosyaYukleyici Yukleyici => Islemler is not null ? _yukleyici : null;

    /// <summary>Sunucu askıları; oturum açık ve çevrimiçi değilse null.</summary>
    public SunucuAski Askilar => Islemler is not null ? _askilar : null;

    /// <summary>
    /// Null unless the session is open and the login was not made offline; Yukleyici and Askilar
    /// are gated on this same check.
    /// </summary>
    public SunucuIslemleri Islemler => Oturum.Acik && !CevrimdisiOturum ? _islemler : null;

    /// <summary>Sunucu onay isterse çağrılır; atanmamışsa onay verilmez.</summary>
    public Func<ApprovalRequiredDetail, Task<bool>> OnayKancasi { get; set; }

    public SatisGonderici Gonderici { get; private set; }

    public AppServices Cihazlar { get; }

    public IYazarkasa Yazarkasa { get; set; }

    public event Action KatalogYenilendi;

    public GirisAkisi Giris { get; private set; }
    public KasaSenkronu Senkron { get; private set; }
    public OturumIzleyici Izleyici { get; private set; }
    public OturumYenileyici Yenileyici { get; private set; }

    public User Kullanici { get; private set; }

    /// <summary>
    /// Yetkim also passes the session context to the permission check, while GerekceGerekli looks
    /// only at the user.
    /// </summary>
    public bool Yetkim(string kod) => KullaniciYetkisi.Yetkili(Kullanici, kod, Baglam);

    public bool GerekceGerekli(string kod) => KullaniciYetkisi.GerekceGerekli(Kullanici, kod);

    /// <summary>En son yüklenen iptal sebepleri; yüklenmediyse boş.</summary>
    public IReadOnlyList<IptalSebebi> IptalSebepleri => _iptalSebepleri;
    /// <summary>
    /// Replaces the cached list directly without a server call.
    /// </summary>
    internal IReadOnlyList<IptalSebebi> IptalSebepleriVerisi { set => _iptalSebepleri = value; }

    /// <summary>İptal sebeplerini sunucudan bir kez yükler; bağlantı yoksa eldeki listeyi döner.</summary>
    public Task<IReadOnlyList<IptalSebebi>> IptalSebepleriAsync()
    {
        // Once a non-empty list is held, the server is never asked again until CikisAsync empties
        // it; an empty server answer therefore leads to a new attempt on the next call.
        if (_iptalSebepleri.Count > 0 || Islemler is null)
            return Task.FromResult(_iptalSebepleri);

        return _iptalSebepYuklemesi ??= SebepleriYukleAsync();

        async Task<IReadOnlyList<IptalSebebi>> SebepleriYukleAsync()
        {
            try
            {
                // Islemler is read again here, so a connection that has gone away in the meantime
                // skips the request instead of failing.
                if (Islemler is { } islemler)
                    _iptalSebepleri = await islemler.IptalSebepListeleAsync().ConfigureAwait(false);
            }
            catch (Exception x) when (x is not OutOfMemoryException)
            {
                // Failures are logged and swallowed; callers then receive whatever list was
                // already held, usually empty.
                HataKaydi.Yakala(x);
            }
            finally
            {
                // Clearing the shared task lets the next call start a fresh load after an empty or
                // failed result.
                _iptalSebepYuklemesi = null;
            }
            return _iptalSebepleri;
        }
    }

    /// <summary>
    /// False when no channel has been opened, because Giris is then null.
    /// </summary>
    public bool CevrimdisiOturum => Giris?.CevrimdisiOturum ?? false;

    public OturumBaglami Baglam { get; private set; } = OturumBaglami.Bos;

    public event Action<OturumBaglami> BaglamDegisti;
    public event Action OturumDustu;

    /// <summary>Fiş şablonlarının son çekim zamanı.</summary>
    private DateTime _sonSablonTazeleme = DateTime.MinValue;

    /// <summary>Panelde gezinilen fiyat listesi uid'leri.</summary>
    private IReadOnlyList<string> _panelListeleri = Array.Empty<string>();

    /// <summary>Fiyat demetlerinin son çekim zamanı.</summary>
    private DateTime _sonDemetTazeleme = DateTime.MinValue;
    /// <summary>
    /// Used only with WaitAsync(0), as a try-lock: a second refresh returns at once instead of
    /// waiting.
    /// </summary>
    private readonly SemaphoreSlim _demetKilidi = new(1, 1);

    /// <summary>Kapsam#liste uid'ine göre demetler; her tazelemede temizlenir.</summary>
    private readonly Dictionary<string, FiyatDemeti> _demetOnbellegi = new(StringComparer.Ordinal);

    /// <summary>Giriş akışı yerine kullanılacak işlev (testler).</summary>
    internal Func<string, string, CancellationToken, Task<GirisSonucu>> GirisIslevi { get; set; }

    /// <summary>Arka plan eşitlemeyi kapatır (testler).</summary>
    internal bool SenkronKapali { get; set; }

    /// <summary>
    /// With no path, the store opens at its default location; settings are read from that same
    /// store.
    /// </summary>
    public static Kabuk Ac(string dosyaYolu = null)
    {
        var depo = new YerelDepo(dosyaYolu ?? YerelDepo.VarsayilanYol);
        return new Kabuk(depo, KasaAyarlari.Yukle(depo));
    }

    #region Tema

    /// <summary>
    /// The brand theme is the base. The saved palette replaces it only when Paletler knows its
    /// name, and Gorunum picks the mode. For example "karanlik" gives Mod.Karanlik, while any
    /// unknown value leaves the brand's own mode.
    /// </summary>
    public TemaAyari TemaAyari()
    {
        var tema = MarkaTemasi.Oku("norsavio");
        if (!string.IsNullOrWhiteSpace(Ayar.Palet) && Paletler.Bul(Ayar.Palet) is not null)
            tema = tema with { Palet = Ayar.Palet };
        return Ayar.Gorunum switch
        {
            "aydinlik" => tema with { Mod = Mod.Aydinlik },
            "karanlik" => tema with { Mod = Mod.Karanlik },
            "sistem" => tema with { Mod = Mod.Sistem },
            _ => tema,
        };
    }

    public void TemayiUygula(Application uygulama) => TbTemaUygulayici.Uygula(uygulama, TemaAyari());

    #endregion

    #region Sunucu bağlantısı

    public void KanaliAc() => KanaliAc(null);

    /// <summary>Ayardaki adres ve firma koduyla kanalı ve sunucu istemcilerini kurar.</summary>
    internal void KanaliAc(HttpMessageHandler isleyici, HttpMessageHandler yuklemeIsleyici = null)
    {
        // Closing first disposes the old clients and background work. When no server is
        // configured, everything stays null, so Islemler, Giris and login stay unavailable.
        KanaliKapat();
        if (!Ayar.SunucuAyarliMi)
            return;

        Oturum.FirmaKoduAyarla(Ayar.FirmaKodu);
        Kanal = TicariKanal.Ac(Ayar.SunucuAdresi, Oturum, isleyici);
        Kimlik = new KimlikIslemleri(Kanal, Oturum, "norsavio");
        Gonderici = new SatisGonderici(Kanal);
        // The hook property is read at each approval request, so it can be assigned after the
        // channel opens; while it is unassigned the answer is false.
        _islemler = new SunucuIslemleri(Kanal)
        {
            OnayKancasi = d => this.OnayKancasi?.Invoke(d) ?? Task.FromResult(false),
        };
        _askilar = new SunucuAski(Kanal);
        _yukleyici = new DosyaYukleyici(Ayar.SunucuAdresi, Oturum, yuklemeIsleyici);
        // Copied into locals so the login lambda keeps using this channel's identity client and
        // firm code even after a later KanaliAc replaces the fields.
        var kimlik = Kimlik;
        var firma = Ayar.FirmaKodu;
        Giris = new GirisAkisi(Depo, firma, (k, s, ct) => kimlik.GirisYapAsync(firma, k, s, ct));
    }

    private void KanaliKapat()
    {
        // Background work is stopped before the channel is disposed, because it issues calls over
        // that channel.
        ArkaPlaniDurdur();
        Kanal?.Dispose();
        Kanal = null;
        Kimlik = null;
        _islemler = null;
        _askilar = null;
        _yukleyici?.Dispose();
        _yukleyici = null;
        Gonderici = null;
        Giris = null;
    }

    private void ArkaPlaniDurdur()
    {
        Senkron?.Dispose();
        Izleyici?.Dispose();
        Yenileyici?.Dispose();
        Senkron = null;
        Izleyici = null;
        Yenileyici = null;
    }

    /// <summary>Verilen adres ve firmayla geçici bir kanal açıp sunucu durumunu sorar.</summary>
    public async Task<(bool, string)> SunucuyuDeneAsync(string adres, string firma, CancellationToken iptal = default)
    {
        // A throwaway Oturum and channel are used, so testing an address never touches the shell's
        // own session or clients. The status call has a five-second deadline.
        try
        {
            var oturum = new Oturum();
            oturum.FirmaKoduAyarla(firma);
            using var kanal = TicariKanal.Ac(adres, oturum, null);
            var saglik = new SaglikServisi.SaglikServisiClient(kanal.Invoker);
            var durum = await saglik.DurumAsync(new StatusRequest(), deadline: DateTime.UtcNow.AddSeconds(5), cancellationToken: iptal);
            // The server time is shown in local time as HH:mm, and the result text is the status
            // followed by that time, with the time left off when the server sent none.
            var saat = durum.ServerTime?.ToDateTime().ToLocalTime().ToString("HH:mm", CultureInfo.InvariantCulture) ?? "";
            return (true, $"{durum.Status} {saat}".Trim());
        }
        catch (RpcException x)
        {
            // gRPC failures are turned into the readable message of TicariHatasi rather than
            // logged.
            return (false, TicariHatasi.Cevir(x).Message);
        }
        catch (Exception x) when (x is not OperationCanceledException && x is not OutOfMemoryException)
        {
            HataKaydi.Yakala(x);
            return (false, x.Message);
        }
    }

    /// <summary>İlk kurulumda demo sunucusunu ve hesabını yazar.</summary>
    public bool IlkKurulumuUygula()
    {
        // Returns false and changes nothing when the first-run check says setup is not needed.
        if (!IlkKurulum.Gerekli(Depo))
            return false;
        Ayar.SunucuAdresi = "https://api1.sunucu.example";
        Ayar.FirmaKodu = "demo";
        // HatirlamayiYaz saves the settings, which also persists the server address and firm code
        // written just above.
        HatirlamayiYaz("Personel", "<DEMO_SIFRESI>", true, true);
        return true;
    }

    /// <summary>Adres veya firma değişince yerel anlık görüntü ve oturum önbelleği temizlenir.</summary>
    public void SunucuAyarlariniKaydet(string adres, string firma)
    {
        // Null becomes empty and trailing slashes are trimmed, so an address typed with or without
        // a final slash compares equal to the saved one.
        adres = (adres ?? "").Trim().TrimEnd('/');
        firma = (firma ?? "").Trim();
        // The comparison is ordinal and case-sensitive, so a change only in letter case still
        // counts as a change.
        var degisti = !string.Equals(adres, Ayar.SunucuAdresi, StringComparison.Ordinal)
            || !string.Equals(firma, Ayar.FirmaKodu, StringComparison.Ordinal);
        Ayar.SunucuAdresi = adres;
        Ayar.FirmaKodu = firma;
        Ayar.Kaydet(Depo);
        if (degisti)
        {
            // Cached snapshot and session data belong to the previous server or firm, so they are
            // cleared and the catalog reloads before any new connection.
            Depo.AnlikGoruntuyuTemizle();
            Depo.OturumOnbellegiTemizle();
            Katalog.Yenile();
        }
        // The channel is rebuilt even when nothing changed, which also stops any running
        // background work.
        KanaliAc();
    }

    #endregion

    #region Şifre borcu ve değiştirme

    /// <summary>Sunucu şifre değişimi istediyse true; o sürece arka plan başlamaz.</summary>
    public bool SifreBorcu { get; private set; }

    internal Func<string, string, CancellationToken, Task> SifreDegistirIslevi { get; set; }

    /// <summary>
    /// An injected function makes the change possible even without a channel; otherwise it needs an
    /// open online session.
    /// </summary>
    public bool SifreDegistirilebilir => SifreDegistirIslevi is not null || (Kimlik is not null && Oturum.Acik && !CevrimdisiOturum);

    public async Task SifreDegistirAsync(string eskiSifre, string yeniSifre, CancellationToken iptal = default)
    {
        // The rules are checked before any server call, with the new password passed again as its
        // own confirmation.
        SifreKurali.Denetle(eskiSifre, yeniSifre, yeniSifre);
        var islev = SifreDegistirIslevi;
        if (islev is null && SifreDegistirilebilir)
            islev = Kimlik.SifreDegistirAsync;
        if (islev is null)
            throw new TicariHatasi(StatusCode.Unavailable, "Şifre değiştirmek için sunucu bağlantısı gerekir.");
        await islev(eskiSifre, yeniSifre, iptal);
        // The login flow is told of the new password only after the server has accepted it.
        Giris?.SifreDegisti(yeniSifre);
        // A remembered password is rewritten only when one is already stored, keeping the user's
        // current remember choices.
        if (Kullanici is not null && Ayar.HatirlananSifre.Length > 0)
            HatirlamayiYaz(Kullanici.Username, yeniSifre, Ayar.KullaniciHatirla, Ayar.SifreHatirla);
        // Clearing the debt starts the background work that GirisYapAsync held back while a change
        // was required.
        if (SifreBorcu)
        {
            SifreBorcu = false;
            if (!SenkronKapali) ArkaPlaniBaslat();
        }
    }

    #endregion

    #region Profil

    internal Func<CancellationToken, Task<ProfileResponse>> ProfilGetirIslevi { get; set; }
    internal Func<ProfileUpdateRequest, CancellationToken, Task<ProfileResponse>> ProfilGuncelleIslevi { get; set; }

    public bool ProfilErisilebilir => ProfilGetirIslevi is not null || (Kimlik is not null && Oturum.Acik && !CevrimdisiOturum);

    public async Task<ProfilKarti> ProfilGetirAsync(CancellationToken iptal = default)
    {
        // An injected function wins; otherwise an online session is required, and without one the
        // call throws Unavailable.
        var yanit = await (ProfilGetirIslevi is { } islev
            ? islev(iptal)
            : ProfilErisilebilir ? Kimlik.ProfilGetirAsync(iptal)
            : throw new TicariHatasi(StatusCode.Unavailable, "Profil için sunucu bağlantısı gerekir."));
        return ProfilKarti.Coz(yanit);
    }

    public async Task<ProfilKarti> ProfilKaydetAsync(ProfilKarti profil, CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(profil);
        var istek = profil.Girdi();
        var yanit = await (ProfilGuncelleIslevi is { } islev
            ? islev(istek, iptal)
            : ProfilErisilebilir && Kimlik is not null ? Kimlik.ProfilGuncelleAsync(istek, iptal)
            : throw new TicariHatasi(StatusCode.Unavailable, "Profil için sunucu bağlantısı gerekir."));
        var kaydedilen = ProfilKarti.Coz(yanit);
        if (Kullanici is not null)
        {
            // A clone is edited and then swapped in, so holders of the old user object never see a
            // half-updated record.
            var kullanici = Kullanici.Clone();
            kullanici.FullName = kaydedilen.AdSoyad;
            // An empty saved email clears the field instead of storing an empty string.
            if (kaydedilen.Email.Length > 0)
                kullanici.Email = kaydedilen.Email;
            else
                kullanici.ClearEmail();
            Kullanici = kullanici;
        }
        return kaydedilen;
    }

    #endregion

    #region Yerel anahtar

    /// <summary>Yerel kayıtların anahtarı: oturumun tenant uid'i, yoksa firma kodu.</summary>
    internal string YerelAnahtar
    {
        get
        {
            // Before login sets a tenant uid, records are keyed by the firm code.
            var uid = Oturum.TenantUid;
            return string.IsNullOrEmpty(uid) ? Ayar.FirmaKodu : uid;
        }
    }

    /// <summary>Tenant uid'i öğrenilince firma koduyla yazılmış kuyruk ve açık sepet kayıtlarını ona taşır.</summary>
    private void YerelAnahtariTazele(string tenantUid)
    {
        // A blank uid is ignored and leaves the session's tenant uid unchanged.
        if (string.IsNullOrWhiteSpace(tenantUid))
            return;
        Oturum.TenantUidAyarla(tenantUid);
        var eski = Ayar.FirmaKodu;
        // Nothing is moved when there is no firm code or when it already equals the tenant uid.
        if (string.IsNullOrWhiteSpace(eski) || eski == tenantUid)
            return;
        try
        {
            Kuyruk?.AnahtariTasi(eski, tenantUid);
            Depo.AcikSepetAnahtariniTasi(eski, tenantUid);
        }
        catch (SqliteException x)
        {
            // A failed move is logged and written to the local journal, and login goes on with the
            // new key.
            HataKaydi.Yakala(x);
            Depo.GunlukYaz(DateTime.Now, $"yerel anahtar taşınamadı: {x.Message}");
        }
    }

    private string AnahtarKlasoru =>
        Path.GetDirectoryName(Path.GetFullPath(Depo.DosyaYolu))!;

    #endregion

    #region Hatırlanan giriş

    /// <summary>Aynı sunucu, firma ve kullanıcı için saklanmış şifre; yoksa null.</summary>
    public string HatirlananSifre(string kullanici)
    {
        // Remembering needs both flags and a stored value.
        if (!Ayar.KullaniciHatirla || !Ayar.SifreHatirla || Ayar.HatirlananSifre.Length == 0)
            return null;
        // The stored scope is built from server, firm and user, so changing any one of them gives
        // null instead of another account's password.
        if (Ayar.HatirlananSifreKapsami !=
            KasaAyarlari.SifreKapsami(Ayar.SunucuAdresi, Ayar.FirmaKodu, kullanici))
            return null;
        return SifreKasasi.Coz(Ayar.HatirlananSifre, AnahtarKlasoru);
    }

    public void HatirlamayiYaz(string kullanici, string sifre, bool kullaniciHatirla, bool sifreHatirla)
    {
        // Kullanıcı hatırlanmıyorsa alan bilerek boşaltılır ve giriş ekranı boş açılır.
        Ayar.KullaniciHatirla = kullaniciHatirla;
        // A password is never remembered without the user: arguments (false, true) still leave
        // SifreHatirla false.
        Ayar.SifreHatirla = kullaniciHatirla && sifreHatirla;
        Ayar.SonKullanici = kullaniciHatirla ? kullanici : "";
        var kapsam = KasaAyarlari.SifreKapsami(Ayar.SunucuAdresi, Ayar.FirmaKodu, kullanici);
        // A non-empty password is encrypted with a key kept in the store's folder, and the scope
        // is saved with it.
        if (Ayar.SifreHatirla && !string.IsNullOrEmpty(sifre))
        {
            Ayar.HatirlananSifre = SifreKasasi.Sifrele(sifre, AnahtarKlasoru);
            Ayar.HatirlananSifreKapsami = kapsam;
        }
        else if (!Ayar.SifreHatirla || sifre is not null || Ayar.HatirlananSifreKapsami != kapsam)
        {
            Ayar.HatirlananSifreyiSil();
        }
        Ayar.Kaydet(Depo);
    }

    public void HatirlananSifreyiUnut()
    {
        // Returns early so settings are not saved when nothing is stored.
        if (Ayar.HatirlananSifre.Length == 0) return;
        Ayar.HatirlananSifreyiSil();
        Ayar.Kaydet(Depo);
    }

    #endregion

    #region Oturum hayat döngüsü

    public async Task<GirisSonucu> GirisYapAsync(string kullanici, string sifre, CancellationToken iptal = default)
    {
        // An injected function is used first, then the login flow; with neither, no server has
        // been configured.
        var sonuc = await (GirisIslevi is { } islev
            ? islev(kullanici, sifre, iptal)
            : Giris is { } giris ? giris.GirisYapAsync(kullanici, sifre, iptal)
            : throw new InvalidOperationException("Sunucu ayarlanmadı."));
        // The tenant uid is applied before anything else, so queue and basket records are moved
        // and YerelAnahtar returns the uid from here on.
        YerelAnahtariTazele(sonuc.TenantUid);
        Kullanici = sonuc.Kullanici;
        Baglam = sonuc.Baglam;
        // The last user is saved here whatever the remember flag; HatirlamayiYaz is what blanks it
        // when the user is not remembered.
        Ayar.SonKullanici = kullanici;
        Ayar.Kaydet(Depo);
        BaglamDegisti?.Invoke(Baglam);
        SifreBorcu = sonuc.SifreDegismeli;
        // Background work and the prefetch of cancellation reasons wait while a password change is
        // owed; SifreDegistirAsync starts them once it is done.
        if (!SenkronKapali && !SifreBorcu) ArkaPlaniBaslat();
        if (!SenkronKapali && !SifreBorcu && Islemler is not null)
            _ = IptalSebepleriAsync();
        return sonuc;
    }

    /// <summary>Oturum izleyici, yenileyici ve kasa eşitlemesini kurup başlatır.</summary>
    private void ArkaPlaniBaslat()
    {
        // Any earlier background work is stopped first; without a channel and identity client
        // nothing is started.
        ArkaPlaniDurdur();
        if (Kanal is null || Kimlik is null)
            return;

        var kanal = Kanal;
        var kimlik = Kimlik;
        var saglik = new SaglikServisi.SaglikServisiClient(kanal.Invoker);
        // The snapshot source is tied to the user's store id, or 0 when the user has none.
        var kaynak = new GrpcAnlikGoruntuKaynagi(kanal, Kullanici?.HasStoreId == true ? Kullanici.StoreId : 0);

        // The watcher asks the server only while the session is open. Its callback ignores a
        // context equal to the current one, so BaglamDegisti fires only on real changes.
        Izleyici = new OturumIzleyici(
            async ct => Oturum.Acik ? await kimlik.BenAsync(ct) : null,
            b =>
            {
                if (b.AyniMi(Baglam)) return;
                Baglam = b;
                BaglamDegisti?.Invoke(b);
            });
        Yenileyici = new OturumYenileyici(Oturum, kimlik.YenileAsync);
        // The local key is passed as a lambda, so sync uses the tenant uid once login has set it.
        Senkron = new KasaSenkronu(
            Kuyruk,
            () => YerelAnahtar,
            new AnlikGoruntuSenkronu(Depo, kaynak),
            async ct =>
            {
                await saglik.DurumAsync(new StatusRequest(), deadline: DateTime.UtcNow.AddSeconds(5), cancellationToken: ct);
            },
            Katalog,
            BaglantiDonduAsync)
        {
            // Read at each use, so the queued records carry the current username, or empty when
            // there is none.
            Kullanici = () => this.Kullanici is { HasUsername: true } k ? k.Username : "",
            Yazici = (kayit, ct) =>
            {
                // With no open session the writer throws Unavailable instead of sending.
                if (!Oturum.Acik)
                    throw new TicariHatasi(StatusCode.Unavailable, "Oturum çevrimdışı");
                return Gonderici.KuyrukYazicisi(kayit, ct);
            },
        };
        // Runs on every sync state change. It raises KatalogYenilendi when the last refresh
        // updated anything, pulls templates when online and more than four minutes have passed,
        // and retries pending hold deletions and bundle refresh when online; the bundle refresh
        // applies its own four-minute limit.
        Senkron.DurumDegisti += d =>
        {
            if (Senkron?.SonTazeleme is { Tazelenen.Count: > 0 })
                KatalogYenilendi?.Invoke();
            if (d.Cevrimici && DateTime.UtcNow - _sonSablonTazeleme > TimeSpan.FromMinutes(4))
                _ = FisSablonlariniTazeleAsync(kanal);
            if (d.Cevrimici)
                _ = BekleyenAskilariSilAsync();
            if (d.Cevrimici)
                _ = FiyatDemetleriniTazeleAsync(false);
        };

        // Shift and templates are fetched without waiting, and both return at once in an offline
        // session.
        _ = VardiyayiCozAsync(new PosServisi.PosServisiClient(kanal.Invoker));
        _ = FisSablonlariniTazeleAsync(kanal);
        Senkron.Baslat();
        // After an offline login the watcher is not started here; BaglantiDonduAsync starts it
        // once the session goes online.
        if (Oturum.Acik)
            Izleyici.Baslat();
        Yenileyici.Baslat();
    }

    /// <summary>Bağlantı dönünce çevrimdışı oturum çevrimiçiye geçirilir, ardından bağlam yeniden sorulur.</summary>
    private async Task BaglantiDonduAsync(CancellationToken iptal)
    {
        // Only an offline-login session tries to log in again when the connection returns.
        if (Giris is { CevrimdisiOturum: true } giris)
        {
            bool girildi;
            try
            {
                girildi = await giris.CevrimiciyeGecAsync(iptal);
            }
            catch (TicariHatasi)
            {
                // A server error while going online is reported as a session drop and then
                // rethrown, so sync also sees the failure.
                OturumDustu?.Invoke();
                throw;
            }
            if (!girildi)
                throw new TicariHatasi(StatusCode.Unavailable, "Sunucuya giriş yapılamadı — bir sonraki eşitlemede yeniden denenecek.");
            Izleyici?.Baslat();
        }
        // Runs in both cases, so a returning connection always refreshes the session context.
        if (Izleyici is { } izleyici)
            await izleyici.SorAsync();
    }

    #endregion

    #region Satış noktası fiyat demetleri

    public event Action FiyatDemetleriDegisti;

    /// <summary>Sunucu istemcisi yerine kullanılacak indirici (testler).</summary>
    internal Func<string, Task<PosPriceBundleResponse>> DemetIndirici { get; set; }

    /// <summary>Demet kapsamı: yerel anahtar + şube + kullanıcı; kullanıcı yoksa null.</summary>
    internal string DemetKapsami
    {
        get
        {
            var k = Kullanici?.Username;
            // The scope combines local key, store id (0 when absent) and username; with no
            // username, bundles are not read or refreshed at all.
            return string.IsNullOrEmpty(k) ? null : FiyatDemetiSenkronu.Kapsam(YerelAnahtar, Kullanici.HasStoreId ? Kullanici.StoreId : 0, k);
        }
    }

    /// <summary>Liste uid'inin yerel demeti; okunan demet önbellekte tutulur.</summary>
    public FiyatDemeti FiyatDemetiGetir(string listeUid)
    {
        var kapsam = DemetKapsami;
        if (kapsam is null) return null;
        // Locked because lookups and the clear after each refresh can run on different threads.
        lock (_demetOnbellegi)
        {
            // The cache key is the scope and list uid joined by "#"; the first lookup reads the
            // store and caches the result.
            var anahtar = kapsam + "#" + listeUid;
            if (!_demetOnbellegi.TryGetValue(anahtar, out var demet))
            {
                demet = Depo.FiyatDemetiOku(kapsam, listeUid);
                _demetOnbellegi[anahtar] = demet;
            }
            return demet;
        }
    }

    /// <summary>Panelde gezinilen listeleri yazar; değiştiyse demetler hemen tazelenir.</summary>
    public void PanelListeleriniYaz(IReadOnlyList<string> listeler)
    {
        ArgumentNullException.ThrowIfNull(listeler);
        // The list is copied so later changes by the caller do not alter it; a changed list forces
        // a refresh past the four-minute limit.
        var degisti = !_panelListeleri.SequenceEqual(listeler);
        _panelListeleri = [.. listeler];
        if (degisti)
            _ = FiyatDemetleriniTazeleAsync(zorla: true);
    }

    /// <summary>
    /// Panel listelerinin fiyat demetlerini sunucudan indirip yerel dosyaya yazar. Zorlanmadıkça dört dakikada
    /// birden sık çalışmaz; süren bir tazeleme varken yenisi başlamaz.
    /// </summary>
    public async Task FiyatDemetleriniTazeleAsync(bool zorla = false)
    {
        var kapsam = DemetKapsami;
        if (kapsam is null) return;

        var indirici = DemetIndirici;
        // An injected downloader is used first; otherwise an online session is required, and
        // without either nothing happens.
        if (indirici is null && Islemler is { } islemler)
            indirici = uid => islemler.FiyatDemetiOkuAsync(uid);
        if (indirici is null) return;
        // Unless forced, a run within four minutes of the last attempt returns at once; a run
        // started at 10:00 blocks unforced calls until 10:04.
        if (!zorla && DateTime.UtcNow - _sonDemetTazeleme < TimeSpan.FromMinutes(4)) return;
        // A refresh already running makes this call return at once, even a forced one.
        if (!await _demetKilidi.WaitAsync(0)) return;
        try
        {
            // Önce deneme zamanı: indirme başarısız olsa da hemen yeniden denenmesin.
            _sonDemetTazeleme = DateTime.UtcNow;
            await FiyatDemetiSenkronu.TazeleAsync(Depo, kapsam, _panelListeleri, indirici);
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            // Failures are logged and written to the local journal and are not passed to the
            // caller.
            HataKaydi.Yakala(x);
            Depo.GunlukYaz(DateTime.Now, $"Fiyat demeti tazelenemedi: {x.Message}");
        }
        finally
        {
            // The cache is emptied even after a failure, so the next lookup reads the store again.
            lock (_demetOnbellegi) _demetOnbellegi.Clear();
            _demetKilidi.Release();
        }
        // Raised after every run that took the lock, whether the download succeeded or not.
        FiyatDemetleriDegisti?.Invoke();
    }

    #endregion

    /// <summary>Sunucuda silinemeyen askıları yeniden siler; bulunamayanlar silinmiş sayılır.</summary>
    private async Task BekleyenAskilariSilAsync()
    {
        // Without an online session the pending list is left as it is.
        if (Askilar is not { } askilar) return;

        var kalan = new List<BekleyenAskiSilme>();
        foreach (var bekleyen in SatisTamamlayici.BekleyenSilmeler(Depo))
        {
            // A hold the server no longer has counts as deleted and is dropped from the list.
            try { await askilar.SilAsync(bekleyen.AskiUid, bekleyen.BelgeUid); }
            catch (TicariHatasi x) when (x.Kod == StatusCode.NotFound) { }
            catch (Exception x) when (x is not OutOfMemoryException)
            {
                HataKaydi.Yakala(x);
                kalan.Add(bekleyen);
            }
        }
        // Only the failed entries are written back, so an all-successful pass leaves the list
        // empty.
        SatisTamamlayici.BekleyenSilmeleriYaz(Depo, kalan);
    }

    /// <summary>Eşitlemeyi hemen sürdürür; ardından fiş şablonları ve fiyat demetleri tazelenir.</summary>
    public async Task SimdiEsitleAsync()
    {
        // Does nothing before background work has started.
        if (Senkron is null) return;
        await Senkron.SimdiAsync();
        if (Kanal is { } kanal) await FisSablonlariniTazeleAsync(kanal);
        await FiyatDemetleriniTazeleAsync(zorla: true);
    }

    /// <summary>Fiş şablonlarını sunucudan çekip yerel önbelleğe yazar.</summary>
    private async Task FisSablonlariniTazeleAsync(TicariKanal kanal)
    {
        if (!Oturum.Acik) return; // çevrimdışı oturumda istek gitmez
        // The time is set before the request, so a failed pull also waits four minutes before the
        // next automatic try.
        _sonSablonTazeleme = DateTime.UtcNow;
        try { await FisSablonOnbellegi.TazeleAsync(new FisDizaynDepo(new GrpcAnahtarDegerDepo(kanal)), Depo); }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            HataKaydi.Yakala(x);
        }
    }

    /// <summary>Açık vardiyayı bulup ayara yazar; açık vardiya yoksa alanlar sıfırlanır.</summary>
    private async Task VardiyayiCozAsync(PosServisi.PosServisiClient pos)
    {
        if (!Oturum.Acik) return; // çevrimdışı oturum: istek gitmez
        try
        {
            // Asked with a ten-second deadline; any failure is logged and leaves the saved shift
            // values unchanged.
            var c = await pos.OturumAktifAsync(new PosSessionCurrentRequest(), deadline: DateTime.UtcNow.AddSeconds(10));
            // Açık olmayan vardiyanın uid'i satışa yazılmasın.
            PosSession s = c.Session is { Status: PosSessionStatus.Open } ? c.Session : null;
            // Without an open shift the id, uid and account become 0 or empty and are saved.
            Ayar.VardiyaId = s?.Id ?? 0;
            Ayar.VardiyaUid = s?.Uid ?? "";
            Ayar.VardiyaKasaId = s?.PayAccountId ?? 0;
            Ayar.Kaydet(Depo);
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            HataKaydi.Yakala(x);
        }
    }

    /// <summary>Ağ yazıcısı, Windows'ta ham yazıcı, yoksa dosyaya yazan fiş yazıcısı.</summary>
    public IFisYazicisi FisYazicisi()
    {
        // A network address has precedence, then a named printer on Windows only, and otherwise
        // receipts are written to a "fisler" folder beside the store.
        if (Ayar.FisYaziciAdresi.Length > 0)
            return new AgFisYazicisi(Ayar.FisYaziciAdresi, Ayar.FisYaziciPort);
        if (Ayar.FisYazicisi.Length > 0 && OperatingSystem.IsWindows())
            return new WindowsHamYazici(Ayar.FisYazicisi);
        return new DosyaFisYazicisi(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Depo.DosyaYolu)), "fisler"));
    }

    public SatisTamamlayici Tamamlayici()
    {
        // The lambdas read the current state at each use, while the values set below are copied
        // now, so a completer built before login or a shift change keeps the old tenant key and
        // shift id.
        var tamamlayici = new SatisTamamlayici(
            Kuyruk,
            Katalog,
            () => Ayar.CalismaModu,
            () => Oturum.Acik && Gonderici is not null ? Gonderici.KuyrukYazicisi : null,
            () => Yazarkasa,
            () => Baglam,
            FisYazicisi,
            null,
            () => Islemler,
            () => Oturum.Acik && Gonderici is not null ? Gonderici.Dogrulayici : null)
        {
            TenantUid = YerelAnahtar,
            VardiyaId = Ayar.VardiyaId,
            FisGenislikMm = Ayar.FisGenislikMm,
            FisBas = Ayar.FisOtomatikBas,
        };
        var askilar = Askilar;
        // The hold client is captured now; without an online session the completer gets no hold
        // deletion.
        tamamlayici.SunucuAskiSil = askilar is not null
            ? (uid, belgeUid) => askilar.SilAsync(uid, belgeUid)
            : null;
        // The cashier name is the full name, else the username, else empty.
        tamamlayici.KasiyerAd = Kullanici is null ? ""
            : Kullanici.FullName.Length > 0 ? Kullanici.FullName
            : Kullanici.HasUsername ? Kullanici.Username : "";
        tamamlayici.KullaniciAdi = Kullanici is { HasUsername: true } k ? k.Username : "";
        tamamlayici.Depo = Depo;
        return tamamlayici;
    }

    public async Task CikisAsync()
    {
        // Set for the whole logout, so session drops raised while tearing down do not reach
        // OturumDustu.
        _cikisYapiliyor = true;
        try
        {
            ArkaPlaniDurdur();
            // The server logout is sent only when the session is open; an offline session just
            // clears local state.
            if (Kimlik is not null && Oturum.Acik)
                await Kimlik.CikisYapAsync();
            Giris?.Unut();
            SifreBorcu = false;
            Kullanici = null;
            Baglam = OturumBaglami.Bos;
            // The cached reasons are dropped, so the next login loads the list again.
            _iptalSebepleri = Array.Empty<IptalSebebi>();
        }
        finally
        {
            _cikisYapiliyor = false;
        }
    }

    public void Dispose()
    {
        // Devices close first and the store last, since the channel, queue and cache may still use
        // it while closing.
        Cihazlar.Kapanis();
        KanaliKapat();
        Kuyruk.Dispose();
        Gorseller.Dispose();
        Depo.Dispose();
    }
}
