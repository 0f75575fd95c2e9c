/*
 * The central server stand-in as the tests start it in-process: firm "test" with one store, a
 * manager (yonetici / Yonetici.1) and a cashier (kasiyer / Kasiyer.1) holding the permissions a test
 * gives. Logins go through the program's own identity calls; the channels they open are closed with
 * the server. Records the program has no call to save (promotions) are written into its data store.
 * A till test opens the program on it as the cashier, after the manager saved a cash till and a product.
 */
using Microsoft.AspNetCore.Builder;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;
using ZalvoTroSunucu;

namespace NorsaVio.Tests.Sunucu;

internal sealed class TestSunucusu : IAsyncDisposable
{
    public const string Firma = "test";

    private readonly WebApplication _uygulama;
    private readonly List<TicariKanal> _kanallar = [];

    public TestSunucusu(string[] kasiyerYetkileri, List<SayacAyari>? sayaclar = null)
        => _uygulama = SunucuUygulamasi.Kur(Depo = new ZalvoTroSunucu.Depo(new SunucuAyarlari
        {
            FirmaKodu = Firma,
            Programlar = 2,
            Magaza = new MagazaAyari { Kod = "MRK", Ad = "Merkez" },
            Yonetici = new KullaniciAyari { KullaniciAdi = "yonetici", AdSoyad = "Yönetici", Sifre = "Yonetici.1" },
            Kasiyer = new KullaniciAyari { KullaniciAdi = "kasiyer", AdSoyad = "Kasiyer", Sifre = "Kasiyer.1", Yetkiler = [.. kasiyerYetkileri] },
            Sayaclar = sayaclar ?? [],
        }), 0);

    /// <summary>Sunucunun verisi: programın kaydetmediği kayıtlar (kampanyalar gibi) veri dosyasındaki gibi buraya yazılır.</summary>
    public ZalvoTroSunucu.Depo Depo { get; }

    /// <summary>Sunucunun dinlediği adres.</summary>
    public string Adres => _uygulama.Urls.Single();

    public Task BaslatAsync() => _uygulama.StartAsync(TestContext.Current.CancellationToken);

    /// <summary>Sunucuyu kurar ve başlatır.</summary>
    public static async Task<TestSunucusu> BaslatAsync(params string[] kasiyerYetkileri)
    {
        var sunucu = new TestSunucusu(kasiyerYetkileri);
        await sunucu.BaslatAsync();
        return sunucu;
    }

    /// <summary>Programın kimlik işlemleriyle giriş yapar; oturumun kanalını ve giriş yanıtını verir.</summary>
    public async Task<(TicariKanal Kanal, LoginResponse Giris)> GirAsync(string kullanici, string sifre)
    {
        var oturum = new Oturum();
        var kanal = TicariKanal.Ac(Adres, oturum);
        _kanallar.Add(kanal);
        var giris = await new KimlikIslemleri(kanal, oturum, GirisAkisi.IstemciDamgasi).GirisYapAsync(Firma, kullanici, sifre);
        return (kanal, giris);
    }

    /// <summary>Yönetici olarak bir nakit kasası ve verilen kategoride bir ürün kaydeder; programı geçici bir
    /// depoyla bu sunucuya kasiyer olarak açar ve kataloğunu sunucunun anlık görüntüsünden doldurur.</summary>
    public async Task<Kabuk> KasiyerKabuguAsync(string kategori, Func<long, UrunKarti> urun)
    {
        var arkaOfis = new SunucuIslemleri((await GirAsync("yonetici", "Yonetici.1")).Kanal);
        await arkaOfis.HesapKaydetAsync(1, "", new PayAccountInput { Code = "K1", Name = "Merkez Kasa", Status = true, CurCode = 1 });
        await arkaOfis.UrunKaydetAsync(urun(await arkaOfis.KategoriOlusturAsync(new ProductCategoryInput { Name = kategori })));
        var kabuk = Kabuk.Ac(Path.Combine(Directory.CreateTempSubdirectory("norsavio-").FullName, "norsavio.db"));
        kabuk.SenkronKapali = true;
        kabuk.SunucuAyarlariniKaydet(Adres, Firma);
        var giris = await kabuk.GirisYapAsync("kasiyer", "Kasiyer.1");
        await new AnlikGoruntuSenkronu(kabuk.Depo, new GrpcAnlikGoruntuKaynagi(kabuk.Kanal, giris.Kullanici.StoreId)).TazeleAsync();
        kabuk.Katalog.Yenile();
        return kabuk;
    }

    public async ValueTask DisposeAsync()
    {
        foreach (var k in _kanallar) k.Dispose();
        await _uygulama.DisposeAsync();
    }
}
