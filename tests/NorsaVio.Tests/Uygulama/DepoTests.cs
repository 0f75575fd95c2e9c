/*
 * The local store: the till's settings written and read back, and signing in offline from the
 * login cache when the server cannot be reached.
 */
using System.Net.Http;
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Kuyruk;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Tests.Uygulama;

/// <summary>
/// xUnit makes a new instance for each test, so each test gets its own database file, removed in
/// Dispose.
/// </summary>
public sealed class DepoTests : IDisposable
{
    private readonly string _yol = Path.Combine(Path.GetTempPath(), $"norsavio-{Guid.NewGuid():N}.db");

    public void Dispose()
    {
        // Pooled SQLite connections keep the file open; clearing the pools lets the delete below
        // succeed.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        // The prefix match also removes side files that SQLite creates next to the database.
        foreach (var f in Directory.GetFiles(Path.GetDirectoryName(_yol)!, Path.GetFileName(_yol) + "*")) File.Delete(f);
    }

    [Fact]
    public void Till_settings_survive_a_restart()
    {
        using (var depo = new YerelDepo(_yol))
        {
            // A fresh store yields the defaults, hybrid mode among them.
            var a = KasaAyarlari.Yukle(depo);
            Assert.Equal(CalismaModu.Hibrit, a.CalismaModu);
            a.SunucuAdresi = "http://127.0.0.1:5300";
            a.FirmaKodu = "DEMO";
            a.CalismaModu = CalismaModu.Cevrimdisi;
            a.FisGenislikMm = 58;
            a.FisOtomatikBas = false;
            a.VardiyaId = 12;
            a.Kaydet(depo);
            // Written after Kaydet, so the unparsable width replaces the saved 58 and the next
            // load must fall back to 80.
            depo.AyarYaz("FisGenislikMm", "dar");                 // a broken value falls back
        }
        using (var depo = new YerelDepo(_yol))
        {
            var b = KasaAyarlari.Yukle(depo);
            Assert.Equal(("http://127.0.0.1:5300", "DEMO", CalismaModu.Cevrimdisi, false, 12L),
                (b.SunucuAdresi, b.FirmaKodu, b.CalismaModu, b.FisOtomatikBas, b.VardiyaId));
            Assert.Equal(80, b.FisGenislikMm);
            // Holds once a server address has been saved.
            Assert.True(b.SunucuAyarliMi);
        }
    }

    [Fact]
    public async Task Offline_login_uses_the_cache_of_the_last_online_login()
    {
        using var depo = new YerelDepo(_yol);
        // The cache stamp uses the real clock, so the injected clock starts from the same instant
        // for the age check below.
        var simdi = DateTimeOffset.UtcNow;                       // the cache is stamped with the real clock
        bool agVar = true;
        // The fake login succeeds while agVar is true and fails with a network error otherwise.
        Task<LoginResponse> Giris(string k, string s, CancellationToken _) => agVar
            ? Task.FromResult(new LoginResponse { Token = "gizli", TenantUid = "t1", User = new User { Username = k }, Modules = { "mod.kullanici" } })
            : Task.FromException<LoginResponse>(new HttpRequestException("ağ yok"));
        var akis = new GirisAkisi(depo, "DEMO", Giris) { Saat = () => simdi };

        var ilk = await akis.GirisYapAsync("ayse", "Sifre1");
        Assert.False(ilk.Cevrimdisi);
        Assert.False(akis.CevrimdisiOturum);

        agVar = false;
        // The name is trimmed and case-folded, so " AYSE " finds the cache written for "ayse".
        var ikinci = await akis.GirisYapAsync(" AYSE ", "Sifre1");
        Assert.True(ikinci.Cevrimdisi);
        Assert.True(akis.CevrimdisiOturum);
        Assert.Equal("t1", ikinci.TenantUid);
        Assert.Equal(["mod.kullanici"], ikinci.Baglam.Moduller);
        // The cache decrypts with the same firm, user and password, and the server token is not in
        // it.
        Assert.DoesNotContain("gizli", depo.OturumOnbellegiCoz("DEMO", "ayse", "Sifre1")!);   // no token is cached

        // Offline, a wrong password does not open the cache and the network error is rethrown.
        await Assert.ThrowsAsync<HttpRequestException>(() => akis.GirisYapAsync("ayse", "yanlis"));
        akis = new GirisAkisi(depo, "DEMO", Giris) { Saat = () => simdi.AddDays(8) };
        // Eight days after the online login the cache is too old, so offline login fails.
        await Assert.ThrowsAsync<HttpRequestException>(() => akis.GirisYapAsync("ayse", "Sifre1"));   // too old

        akis = new GirisAkisi(depo, "DEMO", Giris) { Saat = () => simdi };
        await akis.GirisYapAsync("ayse", "Sifre1");
        agVar = true;
        // Once the network is back the offline session is turned into an online one.
        Assert.True(await akis.CevrimiciyeGecAsync());
        Assert.False(akis.CevrimdisiOturum);
    }
}
