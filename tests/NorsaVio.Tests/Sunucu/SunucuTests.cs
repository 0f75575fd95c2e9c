/*
 * Login, sync and sale against the central server stand-in, started in-process: the manager saves
 * a category, a cash account and a product card through the back office's own calls, the cashier
 * logs in through the program's login flow, a sync round brings the product into the till's
 * catalogue, and a sale of it sent through SatisGonderici comes back by its document number.
 */
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Tests.Sunucu;

public sealed class SunucuTests
{
    private const string Firma = TestSunucusu.Firma;

    [Fact]
    public async Task A_product_saved_on_the_server_is_synced_sold_and_found_by_document_number()
    {
        await using var sunucu = await TestSunucusu.BaslatAsync("invoice.read", "invoice.write", "pos.delete");
        var adres = sunucu.Adres;

        // The manager saves the cards through the back office's calls.
        var arkaOfis = new SunucuIslemleri((await sunucu.GirAsync("yonetici", "Yonetici.1")).Kanal);
        var kategori = await arkaOfis.KategoriOlusturAsync(new ProductCategoryInput { Name = "İçecek" });
        await arkaOfis.HesapKaydetAsync(1, "", new PayAccountInput { Code = "K1", Name = "Merkez Kasa", Status = true, CurCode = 1 });
        await arkaOfis.UrunKaydetAsync(new UrunKarti
        {
            Kod = "U1", Ad = "Ayran 300 ml", Barkod = "8690000000012", KategoriId = kategori, SatisFiyati = 12.5m, KdvOrani = 10m,
        });

        var yol = Path.Combine(Path.GetTempPath(), $"norsavio-{Guid.NewGuid():N}.db");
        using var depo = new YerelDepo(yol);
        var oturum = new Oturum();
        using var kasa = TicariKanal.Ac(adres, oturum);
        var kimlik = new KimlikIslemleri(kasa, oturum, GirisAkisi.IstemciDamgasi);
        var giris = await new GirisAkisi(depo, Firma, (k, s, ct) => kimlik.GirisYapAsync(Firma, k, s, ct))
            .GirisYapAsync("kasiyer", "Kasiyer.1");
        Assert.False(giris.Cevrimdisi);

        var ozet = await new AnlikGoruntuSenkronu(depo, new GrpcAnlikGoruntuKaynagi(kasa, giris.Kullanici.StoreId)).TazeleAsync();
        Assert.True(ozet.Basarili, string.Join("; ", ozet.Hatalar));
        var katalog = new Katalog(depo);
        var urun = katalog.UrunBarkodla("8690000000012");
        Assert.NotNull(urun);
        Assert.Equal(12.5m, urun.Fiyat);

        var sepet = new SatisSepeti();
        sepet.UrunEkle(urun, 2m);
        var nakit = katalog.Hesaplar().Single(h => h.Tip == 1);
        var girdi = SatisFaturasi.Kur(sepet.Goruntu(), [new OdemeSatiri(OdemeYontemi.Nakit, 25m, nakit.Id)],
            new SatisSecenekleri { MusteriId = 0, KanalId = katalog.MagazaAyarlari()!.PosKanalId }, Guid.NewGuid().ToString());
        var gonderim = await new SatisGonderici(kasa).GonderAsync(girdi);
        Assert.True(gonderim.Basarili, gonderim.Hata);

        var fatura = await new SunucuIslemleri(kasa).FaturaBelgeNoIleAsync(gonderim.FisNo);
        Assert.NotNull(fatura);
        Assert.Equal(gonderim.Uid, fatura.Header.Uid);
        Assert.Equal(urun.Id, Assert.Single(fatura.Lines).ProductId);
        Assert.Equal(25m, Para.Oku(fatura.Header.TaxIncAmount));
    }
}
