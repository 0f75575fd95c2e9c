/*
 * Cards and pricing against the central server stand-in, started in-process, through the back
 * office's own SunucuIslemleri: a product card saved under a sub-category is found by the product
 * grid's search under its parent category; a basket is priced from a saved price list (a fixed
 * row, its quantity tier, and the list's default formula for a card without a row), and offline
 * the till prices the same from the list's price bundle it fetched and stored; a coupon's
 * percentage comes off the till's basket as the promotion's amount, VAT included.
 */
using NorsaVio.Tests.Uygulama;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Tests.Sunucu;

public sealed class KartFiyatTests
{
    /// <summary>Sunucuyu başlatır, yönetici olarak girer ve arka ofis işlemlerini verir.</summary>
    private static async Task<(TestSunucusu Sunucu, SunucuIslemleri Islemler)> YoneticiAsync()
    {
        var sunucu = await TestSunucusu.BaslatAsync();
        var (kanal, _) = await sunucu.GirAsync("yonetici", "Yonetici.1");
        return (sunucu, new SunucuIslemleri(kanal));
    }

    [Fact]
    public async Task A_product_card_saved_is_found_by_the_grid_search_under_its_parent_category()
    {
        var (sunucu, islemler) = await YoneticiAsync();
        await using var _ = sunucu;
        var icecek = await islemler.KategoriOlusturAsync(new ProductCategoryInput { Name = "İçecek" });
        var sut = await islemler.KategoriOlusturAsync(new ProductCategoryInput { Name = "Süt ürünleri", ParentId = icecek });
        await islemler.UrunKaydetAsync(new UrunKarti { Kod = "U1", Ad = "Ayran 300 ml", Barkod = "8690000000012", KategoriId = sut, SatisFiyati = 12.5m });
        await islemler.UrunKaydetAsync(new UrunKarti { Kod = "U2", Ad = "Su 500 ml", KategoriId = icecek, SatisFiyati = 5m });

        var kok = (await islemler.UrunKategorileriAsync()).Single(k => k.Id == icecek);
        var (sayfa, toplam) = await islemler.UrunAraSayfaliAsync("ayran", UrunDurumSuzgeci.Aktif, kok.Uid, 1);

        Assert.Equal(1, toplam);
        var urun = Assert.Single(sayfa);
        Assert.Equal(("U1", "8690000000012", "12.50"), (urun.Code, urun.Barcode, urun.PosPrice));
    }

    [Fact]
    public async Task A_basket_is_priced_from_the_saved_list_by_row_tier_and_default_formula()
    {
        var (sunucu, islemler) = await YoneticiAsync();
        await using var _ = sunucu;
        var kategori = await islemler.KategoriOlusturAsync(new ProductCategoryInput { Name = "İçecek" });
        var ayran = await islemler.UrunKaydetAsync(new UrunKarti { Kod = "U1", Ad = "Ayran", KategoriId = kategori, SatisFiyati = 12.5m, KdvOrani = 10m });
        var su = await islemler.UrunKaydetAsync(new UrunKarti { Kod = "U2", Ad = "Su", KategoriId = kategori, SatisFiyati = 5m, KdvOrani = 10m });
        var liste = await islemler.FiyatListesiKaydetAsync("",
            new FiyatListesiFormu { Ad = "Toptan", NorsaViotaGoster = true, VarsayilanFormul = "Fiyat * 0,8" }.Girdi());
        await islemler.FiyatSatirKaydetAsync(new FiyatSatirFormu { Deger = "11" }.Istek(liste.Uid, ayran.Id));
        await islemler.FiyatSatirKaydetAsync(new FiyatSatirFormu { Deger = "10", Kademe = "6" }.Istek(liste.Uid, ayran.Id));

        var teklif = FiyatTeklifi.Oku(await islemler.KasaSepetiFiyatlaAsync(new PosBasketPriceRequest
        {
            BasketKey = "s1", Revision = 3, PriceListUid = liste.Uid,
            Lines =
            {
                new PosBasketPriceLine { Key = "a", ProductId = ayran.Id, Quantity = "2" },
                new PosBasketPriceLine { Key = "b", ProductId = ayran.Id, Quantity = "6" },
                new PosBasketPriceLine { Key = "c", ProductId = su.Id, Quantity = "1" },
            },
        }));

        Assert.True(teklif.Uygulanabilir, teklif.Mesaj);
        Assert.Equal(("s1", 3L, "Toptan"), (teklif.SepetAnahtari, teklif.Revizyon, teklif.ListeAdi));
        Assert.Equal([11m, 10m, 4m], teklif.Satirlar.Select(s => s.Fiyat));
        Assert.All(teklif.Satirlar, s => Assert.Equal(KasaSepetFiyati.Liste, s.Kaynak));
    }

    [Fact]
    public async Task Offline_the_till_prices_from_the_fetched_bundle_as_the_saved_list_does()
    {
        var (sunucu, islemler) = await YoneticiAsync();
        await using var _ = sunucu;
        var kategori = await islemler.KategoriOlusturAsync(new ProductCategoryInput { Name = "İçecek" });
        var ayran = await islemler.UrunKaydetAsync(new UrunKarti { Kod = "U1", Ad = "Ayran", KategoriId = kategori, SatisFiyati = 12.5m, KdvOrani = 10m });
        var su = await islemler.UrunKaydetAsync(new UrunKarti { Kod = "U2", Ad = "Su", KategoriId = kategori, SatisFiyati = 5m, KdvOrani = 10m });
        var liste = await islemler.FiyatListesiKaydetAsync("",
            new FiyatListesiFormu { Ad = "Toptan", NorsaViotaGoster = true, VarsayilanFormul = "Fiyat * 0,8" }.Girdi());
        await islemler.FiyatSatirKaydetAsync(new FiyatSatirFormu { Deger = "11" }.Istek(liste.Uid, ayran.Id));
        await islemler.FiyatSatirKaydetAsync(new FiyatSatirFormu { Deger = "10", Kademe = "6" }.Istek(liste.Uid, ayran.Id));

        using var depo = new YerelDepo(Path.Combine(Path.GetTempPath(), $"norsavio-{Guid.NewGuid():N}.db"));
        var kapsam = FiyatDemetiSenkronu.Kapsam(TestSunucusu.Firma, 1, "yonetici");
        Assert.Equal(1, await FiyatDemetiSenkronu.TazeleAsync(depo, kapsam, [liste.Uid], uid => islemler.FiyatDemetiOkuAsync(uid)));

        // No server query: each line is priced from the stored bundle of the open-ended list.
        var fiyatlayici = new SepetFiyatlayici { DemetOku = l => depo.FiyatDemetiOku(kapsam, l) };
        var sepet = new SatisSepeti();
        sepet.FiyatSeciminiYaz(liste.Uid, liste.Ad);
        var fiyatlar = new List<decimal>();
        foreach (var (urun, miktar) in new[] { (ayran, 2m), (ayran, 4m), (su, 1m) })
        {
            var (kalem, sonuc) = await fiyatlayici.EkleAsync(sepet, SepetTests.Urun(urun.Id, urun.SalePrice, 10), miktar);
            Assert.True(sonuc.Basarili, sonuc.Mesaj);
            fiyatlar.Add(kalem!.Fiyat);
        }
        Assert.Equal([11m, 10m, 4m], fiyatlar);
    }

    [Fact]
    public async Task A_coupon_takes_its_percentage_of_the_basket_off_with_the_vat_counted_once()
    {
        var (sunucu, islemler) = await YoneticiAsync();
        await using var _ = sunucu;
        sunucu.Depo.Yaz(v =>
        {
            v.Promosyonlar.Add(new Promotion { Uid = "p1", Name = "Yüzde 10", Status = true, Code = "INDIRIM10", DiscountType = 1, Value = "10" });
            return 0;
        });
        var sepet = new SatisSepeti();
        sepet.UrunEkle(SepetTests.Urun(1, "45.50", 20));
        sepet.KuponKod = "INDIRIM10";

        // As the till resolves it: the basket's request, the server's shares, the basket applies them.
        var yanit = await islemler.SepetPromosyonCozAsync(SepetKampanyasi.Istek(sepet.Goruntu(), 0, 0));
        sepet.KampanyaUygula(SepetKampanyasi.Paylar(yanit), SepetKampanyasi.Promosyon(yanit)!);

        Assert.Equal((4.55m, 40.95m), (sepet.ToplamIndirim, sepet.Toplam));
    }
}
