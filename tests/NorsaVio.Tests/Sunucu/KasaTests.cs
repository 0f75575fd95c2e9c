/*
 * The till against the central server stand-in, started in-process: a user whose card the manager
 * gives a default cash account logs in with it, so the payment dialog's rule preselects that till;
 * and a basket the cashier holds through the program's own held-basket class gets the next number of
 * the firm's held-basket counter, by which it is found again; quick keys saved and reordered in the
 * back office reach the till's sync numbered from the page's first cell.
 */
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;
using ZalvoTroSunucu;

namespace NorsaVio.Tests.Sunucu;

/// <summary>
/// xUnit makes a new instance of this class for each test, so every test starts its own server
/// through IAsyncLifetime, with fresh counters and records, and disposes it when the test ends.
/// </summary>
public sealed class KasaTests : IAsyncLifetime
{
    /// <summary>
    /// The held-basket counter set up here has type SunucuAski.SayacTuru. The held-basket test
    /// depends on it, because its numbers start at "1" only on a new server.
    /// </summary>
    private readonly TestSunucusu _sunucu = new(["draft.write"], [new SayacAyari { Tur = SunucuAski.SayacTuru, Ad = "Askı numarası" }]);

    /// <summary>
    /// The server has to be running before any login, because GirAsync reads the address from the
    /// started application's Urls.
    /// </summary>
    public async ValueTask InitializeAsync() => await _sunucu.BaslatAsync();

    public ValueTask DisposeAsync() => _sunucu.DisposeAsync();

    /// <summary>
    /// Each call opens a new channel, and the server disposes that channel when it is disposed.
    /// </summary>
    private Task<(TicariKanal Kanal, LoginResponse Giris)> GirAsync(string kullanici, string sifre) => _sunucu.GirAsync(kullanici, sifre);

    [Fact]
    public async Task A_user_given_a_default_cash_account_logs_in_with_it_and_the_till_preselects_it()
    {
        var (yonetici, _) = await GirAsync("yonetici", "Yonetici.1");
        var islemler = new SunucuIslemleri(yonetici);
        var kasalar = new List<HesapOzeti>();
        foreach (var kod in new[] { "K1", "K2" })
        {
            // Type 1 files the account as a cash account, as the audit-log test in YonetimTests
            // shows.
            var h = await islemler.HesapKaydetAsync(1, "", new HesapKarti { Kod = kod, Ad = kod }.Girdi());
            kasalar.Add(new HesapOzeti(h.Uid, h.Id, h.Code, h.Name, 1, true));
        }
        // The default is the second till, K2. If the rule just took the first till, it would pick
        // K1 and fail this test.
        await islemler.KullaniciOlusturAsync(new KullaniciKarti
        {
            KullaniciAdi = "ayse", AdSoyad = "Ayşe Kaya", Email = "ayse@firma.test", Sifre = "Ayse.2024", VarsayilanKasaId = kasalar[1].Id,
        }.OlusturmaGirdisi());

        var (_, giris) = await GirAsync("ayse", "Ayse.2024");

        // The user's default id is passed only when HasDefaultPayAccountId is set, and 0
        // otherwise. The expected result is K2, even though K1 comes first in the list.
        Assert.Equal(kasalar[1], Tahsilat.NakitOnSecimi(kasalar, 0, "", giris.User.HasDefaultPayAccountId ? giris.User.DefaultPayAccountId : 0));
    }

    [Fact]
    public async Task A_held_basket_takes_the_next_held_basket_number_and_is_found_by_it()
    {
        var (kasiyer, _) = await GirAsync("kasiyer", "Kasiyer.1");
        var askilar = new SunucuAski(kasiyer);
        var sepet = new Sepet { Satirlar = [new SepetSatiri { UrunId = 1, Ad = "Ayran", Fiyat = 12.5m, Miktar = 2m, KdvOrani = 10m }] };

        var (ilk, no1) = await askilar.AskiyaAlAsync(sepet, null, "", null, "", "", DateTimeOffset.Now);
        var (_, no2) = await askilar.AskiyaAlAsync(sepet, null, "", null, "", "", DateTimeOffset.Now);

        Assert.Equal(("1", "2"), (no1, no2));
        var bulunan = await askilar.NoIleBulAsync("1");
        // The null-conditionals turn a missing basket into an equality failure instead of a
        // NullReferenceException.
        Assert.Equal((ilk, "Askı 1", 25m), (bulunan?.Uid, bulunan?.Baslik, bulunan?.Tutar));
    }

    [Fact]
    public async Task Quick_keys_reach_the_till_numbered_from_the_first_cell_in_their_saved_order()
    {
        var (yonetici, giris) = await GirAsync("yonetici", "Yonetici.1");
        var islemler = new SunucuIslemleri(yonetici);
        var kategori = await islemler.KategoriOlusturAsync(new ProductCategoryInput { Name = "İçecek" });
        var sayfa = await islemler.HizliTusKategoriKaydetAsync("", new QuickKeyCategoryInput { Name = "İçecekler" });
        var tuslar = new List<QuickKeyProduct>();
        foreach (var (kod, barkod) in new[] { ("U1", "8690000000012"), ("U2", "8690000000029") })
        {
            var urun = await islemler.UrunKaydetAsync(new UrunKarti { Kod = kod, Ad = kod, Barkod = barkod, KategoriId = kategori, SatisFiyati = 10m, KdvOrani = 10m });
            // Both keys are saved on the same page in the order U1 then U2. That order is where
            // the expected Sira values 0 and 1 come from.
            tuslar.Add(await islemler.HizliTusKaydetAsync("", new QuickKeyProductInput { CategoryId = sayfa.Id, ProductId = urun.Id }));
        }

        // This is the same snapshot source the till's sync uses, so the keys are read just as the
        // till would receive them.
        var kaynak = new GrpcAnlikGoruntuKaynagi(yonetici, giris.User.StoreId);
        var ilk = await kaynak.HizliTuslarAsync(TestContext.Current.CancellationToken);
        Assert.Equal([(tuslar[0].Uid, 0), (tuslar[1].Uid, 1)], ilk.Tuslar.OrderBy(t => t.Sira).Select(t => (t.Uid, t.Sira)));

        // The new order is given as a list of uids. After the sync, each key's Sira equals its
        // position in that list: U2 gets 0 and U1 gets 1.
        await islemler.HizliTusSiralaAsync(sayfa.Id, [tuslar[1].Uid, tuslar[0].Uid]);
        var sonra = await kaynak.HizliTuslarAsync(TestContext.Current.CancellationToken);
        Assert.Equal([(tuslar[1].Uid, 0), (tuslar[0].Uid, 1)], sonra.Tuslar.OrderBy(t => t.Sira).Select(t => (t.Uid, t.Sira)));
    }
}
