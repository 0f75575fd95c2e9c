/*
 * The sales basket: totals with line and receipt discounts, the VAT breakdown the receipt and the
 * invoice are built from, offline pricing from a stored price bundle, and a register sale whose
 * close is refused.
 */
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Tests.Uygulama;

public class SepetTests
{
    /// <summary>
    /// The price string fills both price fields, and the barcode is "86900000000" followed by the
    /// id.
    /// </summary>
    internal static UrunOzeti Urun(long id, string fiyat, double kdv = 20) =>
        new($"u{id}", id, 1, $"K{id}", $"Ürün {id}", $"86900000000{id}", fiyat, fiyat, kdv, 1, "Adet", 0, "", false, true);

    [Fact]
    public void Line_and_receipt_discounts_give_the_total_and_its_vat_breakdown()
    {
        var sepet = new SatisSepeti();
        // a is product 1's line, starting at quantity 2.
        var a = sepet.UrunEkle(Urun(1, "100.00"), 2);
        sepet.UrunEkle(Urun(2, "50.00", 10));
        // Same product with no manual discount: quantity 3, 3 × 100 = 300.
        sepet.UrunEkle(Urun(1, "100.00"));                    // merges into the first line
        sepet.KalemIndirimi(a.Kimlik, IndirimTip.Yuzde, 10);  // 300 → 270
        // Subtotal 270 + 50 = 320, minus 32 gives 288; total discount 30 + 32 = 62.
        sepet.FisIndirimi(IndirimTip.Tutar, 32);              // 320 → 288

        Assert.Equal(2, sepet.Kalemler.Count);
        Assert.Equal(3, a.Miktar);
        Assert.Equal(320m, sepet.AraToplam);
        Assert.Equal(288m, sepet.Toplam);
        Assert.Equal(62m, sepet.ToplamIndirim);

        var k = Kirilim.Coz(sepet.Goruntu());
        // The receipt discount is shared by line net: 270/320 and 50/320 of 32.
        Assert.Equal([243m, 45m], k.Satirlar.Select(s => s.KdvDahil));
        // Shares: 32 × 270/320 = 27 and 32 × 50/320 = 5, so 243 and 45; bases 243/1.20 = 202.50
        // and 45/1.10 ≈ 40.91, VAT 40.50 + 4.09 = 44.59.
        Assert.Equal([202.50m, 40.91m], k.Satirlar.Select(s => s.Matrah));
        Assert.Equal(288m, k.ToplamKdvDahil);
        Assert.Equal(44.59m, k.ToplamKdv);

        // A manual line discount is kept when the same product is added again, so the new unit
        // goes to its own line.
        sepet.UrunEkle(Urun(1, "100.00"));
        // The new unit opens a third line instead of joining the discounted one.
        Assert.Equal(3, sepet.Kalemler.Count);
    }

    [Fact]
    public void A_register_that_refuses_to_close_the_sale_has_the_sale_cancelled()
    {
        var okc = new KapatmayanYazarkasa();
        var sepet = new Sepet
        {
            Satirlar = [new SepetSatiri { UrunId = 1, Ad = "Çay", Fiyat = 10m, Miktar = 1, KdvOrani = 20, KdvDepartmani = 1 }],
        };
        var kisimlar = new OkcKisimTablosu([new OkcKisimEslemesi("e1", 2, "S1", 1, 1, 20)], []);

        // The register accepts the start, item and payment but refuses the close.
        var sonuc = YazarkasaSatisi.Calistir(okc, sepet, [new OdemeSatiri(OdemeYontemi.Nakit, 10m, 1)], kisimlar);

        Assert.False(sonuc.Ok);
        // After the refused close the sale is cancelled on the register.
        Assert.True(okc.Iptal);   // the register is not left in an open sale
    }

    /// <summary>
    /// Fake register: every step succeeds except the close, and a cancel is recorded in Iptal.
    /// </summary>
    private sealed class KapatmayanYazarkasa : IYazarkasa
    {
        public bool Iptal { get; private set; }
        public bool Bagli => true;
        public string SicilNo => "S1";
        public OkcSonuc SatisBaslat(bool iade, OkcFaturaBasligi? fatura = null) => OkcSonuc.Basari;
        public OkcSonuc KalemEkle(string ad, decimal miktar, decimal birimFiyat, int kdvBolumu, decimal indirim) => OkcSonuc.Basari;
        public OkcSonuc OdemeEkle(bool kart, decimal tutar) => OkcSonuc.Basari;
        public OkcSonuc SatisSonlandir(bool kart, bool iade) => OkcSonuc.Hata("Kağıt bitti");
        public OkcSonuc SatisIptal() { Iptal = true; return OkcSonuc.Basari; }
        public OkcFisBilgisi SonFis() => new(1, 1);
    }

    [Fact]
    public void A_product_without_a_sellable_price_is_refused()
    {
        var sepet = new SatisSepeti();
        // A zero price and an empty price are both refused with InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => sepet.UrunEkle(Urun(3, "0")));
        Assert.Throws<InvalidOperationException>(() => sepet.UrunEkle(Urun(4, "")));
        Assert.True(sepet.Bos);
    }

    [Fact]
    public async Task Offline_the_price_comes_from_the_stored_bundle_by_quantity_tier()
    {
        var yol = Path.Combine(Path.GetTempPath(), $"norsavio-{Guid.NewGuid():N}.db");
        using var depo = new YerelDepo(yol);
        var simdi = new DateTimeOffset(2026, 3, 1, 10, 0, 0, TimeSpan.Zero);
        // The bundle was made an hour before simdi and is valid until a day after it.
        var demet = new PosPriceBundleResponse
        {
            PriceListUid = "L1", PriceListName = "Toptan", Version = "v1",
            GeneratedAt = simdi.AddHours(-1).ToString("O"), ValidUntil = simdi.AddDays(1).ToString("O"),
        };
        // Tier from quantity 1: 90.00.
        demet.Segments.Add(new PosPriceBundleSegment { ProductId = 1, MinQuantity = "1", Price = "90.00", PriceExcl = "75.00", VatRate = "20", Source = "liste" });
        // Tier from quantity 10: 80.00.
        demet.Segments.Add(new PosPriceBundleSegment { ProductId = 1, MinQuantity = "10", Price = "80.00", PriceExcl = "66.67", VatRate = "20", Source = "liste" });
        // Product 2 is listed as missing, with a reason code.
        demet.Missing.Add(new PosPriceBundleMissing { ProductId = 2, Reason = "NO_PRICE", Message = "Listede fiyat yok" });
        var kapsam = FiyatDemetiSenkronu.Kapsam("t1", 1, "kasiyer");
        // The refresh stores the bundle for the scope and reports one list.
        Assert.Equal(1, await FiyatDemetiSenkronu.TazeleAsync(depo, kapsam, ["L1"], _ => Task.FromResult(demet), () => simdi));

        // Prices are read from the stored bundle of the scope, with the clock injected.
        var fiyatlayici = new SepetFiyatlayici { DemetOku = l => depo.FiyatDemetiOku(kapsam, l), Saat = () => simdi };
        var sepet = new SatisSepeti();
        sepet.FiyatSeciminiYaz("L1", "Toptan");

        var (kalem, sonuc) = await fiyatlayici.EkleAsync(sepet, Urun(1, "100.00"), 2);
        Assert.True(sonuc.Basarili);
        // Quantity 2 is in the first tier, so 90 replaces the product's own 100.
        Assert.Equal(90m, kalem!.Fiyat);
        (kalem, sonuc) = await fiyatlayici.EkleAsync(sepet, Urun(1, "100.00"), 8);
        Assert.True(sonuc.Basarili);
        Assert.Equal(10m, kalem!.Miktar);
        // Adding 8 merges into the line, 2 + 8 = 10 reaches the second tier, and the whole line is
        // priced at 80.
        Assert.Equal(80m, kalem.Fiyat);

        (_, sonuc) = await fiyatlayici.EkleAsync(sepet, Urun(2, "50.00"), 1);
        Assert.Equal(FiyatHataTuru.DemetteYok, sonuc.Tur);
        // A product the bundle lists as missing is refused with the bundle's reason code.
        Assert.Equal("NO_PRICE", sonuc.Neden);

        fiyatlayici.Saat = () => simdi.AddDays(2);          // the bundle has run out
        (_, sonuc) = await fiyatlayici.EkleAsync(sepet, Urun(1, "100.00"), 1);
        // Two days later the bundle has expired and is treated as absent.
        Assert.Equal(FiyatHataTuru.DemetYok, sonuc.Tur);
    }
}
