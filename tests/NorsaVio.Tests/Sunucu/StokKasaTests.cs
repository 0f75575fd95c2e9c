/*
 * Stock, counts, shifts and the sales summary against the central server stand-in, started
 * in-process, through the back office's own SunucuIslemleri and the till's SatisGonderici: a stock
 * voucher on the default depot raises the product's balance in the caller's store and a sale
 * lowers it; an approved count posts its difference; a shift's Z sums the sales sent under it by
 * payment method and lists its cash movements, which make up the expected cash; the day's sales summary sums the day's sales and leaves out a voided receipt and
 * nets a return; account vouchers, a transfer and a customer's collection come back in the
 * statements.
 */
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Kuyruk;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Tests.Sunucu;

/// <summary>
/// The cashier's permissions cover sending invoices and working with POS shifts. Each test gets a
/// new server and new records.
/// </summary>
public sealed class StokKasaTests : IAsyncLifetime
{
    private readonly TestSunucusu _sunucu = new(["invoice.read", "invoice.write", "pos.session"]);
    /// <summary>
    /// The fields marked null! are filled in InitializeAsync, which xUnit runs before each test.
    /// </summary>
    private SunucuIslemleri _yonetici = null!;
    private SunucuIslemleri _kasiyer = null!;
    private TicariKanal _kasa = null!;
    private long _magazaId;
    private PayAccount _nakit = null!;
    private UrunOzeti _urun = null!;

    /// <summary>
    /// The manager logs in first to get the store id and to save the cash account and the product.
    /// The cashier logs in last, and its channel _kasa sends every sale.
    /// </summary>
    public async ValueTask InitializeAsync()
    {
        await _sunucu.BaslatAsync();
        (var kanal, var giris) = await GirAsync("yonetici", "Yonetici.1");
        _magazaId = giris.User.StoreId;
        _yonetici = new SunucuIslemleri(kanal);
        var kategori = await _yonetici.KategoriOlusturAsync(new ProductCategoryInput { Name = "İçecek" });
        // This cash account pays every sale in SatAsync and opens the shift. It is also the
        // account the vouchers and the collection are booked to.
        _nakit = await _yonetici.HesapKaydetAsync(1, "", new PayAccountInput { Code = "K1", Name = "Merkez Kasa", Status = true, CurCode = 1 });
        var p = await _yonetici.UrunKaydetAsync(new UrunKarti
        {
            Kod = "U1", Ad = "Ayran 300 ml", Barkod = "8690000000012", KategoriId = kategori, SatisFiyati = 12.5m, KdvOrani = 10m,
        });
        // The till's product summary is built by hand from the saved card. The price "12.50"
        // matches the 12.5m that SatAsync charges.
        _urun = new UrunOzeti(p.Uid, p.Id, 0, p.Code, p.Name, p.Barcode, "12.50", "12.50", 10, 0, "Adet", kategori, "", false, true);
        (_kasa, _) = await GirAsync("kasiyer", "Kasiyer.1");
        _kasiyer = new SunucuIslemleri(_kasa);
    }

    public ValueTask DisposeAsync() => _sunucu.DisposeAsync();

    private Task<(TicariKanal Kanal, LoginResponse Giris)> GirAsync(string kullanici, string sifre) => _sunucu.GirAsync(kullanici, sifre);

    /// <summary>Kasiyerin sattığı (ya da iade aldığı) <paramref name="miktar"/> adet ürün, tek ödemeyle.</summary>
    private async Task<GonderimSonucu> SatAsync(decimal miktar, OdemeYontemi yontem, long vardiyaId = 0, bool iade = false)
    {
        var sepet = new SatisSepeti();
        sepet.UrunEkle(_urun, miktar);
        // A single payment covers the whole basket: miktar × 12.5, so 3 units give 37.5. The with
        // expression turns the sale into a return, and a new Guid keys each sale.
        var girdi = SatisFaturasi.Kur(sepet.Goruntu() with { Iade = iade }, [new OdemeSatiri(yontem, miktar * 12.5m, _nakit.Id)],
            new SatisSecenekleri { MusteriId = 0, PosOturumId = vardiyaId }, Guid.NewGuid().ToString());
        var sonuc = await new SatisGonderici(_kasa).GonderAsync(girdi);
        // A failed send stops the test here, with the server's error as the message.
        Assert.True(sonuc.Basarili, sonuc.Hata);
        return sonuc;
    }

    private async Task<decimal> BakiyeAsync() =>
        (await _yonetici.StokToplamlariAsync([_urun.Id])).GetValueOrDefault(_urun.Id);

    [Fact]
    public async Task A_stock_voucher_raises_the_balance_and_a_sale_lowers_it()
    {
        // No depot is set here. The balance below still lands on "Merkez", the store from
        // TestSunucusu.
        var form = StokFisiFormu.Yeni(DateOnly.FromDateTime(DateTime.Today));
        form.UrunEkle(new StokFisiUrunu(_urun.Uid, _urun.Id, _urun.Kod, _urun.Ad, _urun.Barkod, "", "Adet", 0)).Miktar = 10;
        var fis = await _yonetici.StokFisOlusturAsync(true, form.Girdi());
        Assert.Equal(("Merkez", 10m), Assert.Single(await _yonetici.StokBakiyeleriAsync(_urun.Id)));

        // 10 received − 3 sold = 7.
        await SatAsync(3, OdemeYontemi.Nakit);
        Assert.Equal(7m, await BakiyeAsync());

        var duzelt = StokFisiFormu.Duzelt((await _yonetici.StokFisGetirAsync(fis.Uid))!, [], DateOnly.FromDateTime(DateTime.Today));
        Assert.True(duzelt.Giris);
        await _yonetici.StokFisSilAsync(fis.Uid);
        // Deleting the voucher takes back its +10 and leaves only the sale's −3, so the balance
        // can go below zero.
        Assert.Equal(-3m, await BakiyeAsync());
    }

    [Fact]
    public async Task An_approved_count_posts_its_difference_to_stock()
    {
        var form = StokFisiFormu.Yeni(DateOnly.FromDateTime(DateTime.Today));
        // The voucher's depot is set to the store, the same place the count runs in. This gives a
        // book quantity of 5.
        form.StokYeriId = _magazaId;
        form.UrunEkle(new StokFisiUrunu(_urun.Uid, _urun.Id, _urun.Kod, _urun.Ad, _urun.Barkod, "", "Adet", 0)).Miktar = 5;
        await _yonetici.StokFisOlusturAsync(true, form.Girdi());

        var sayim = await _yonetici.SayimOlusturAsync(_magazaId, "");
        Assert.Equal(1, sayim.Status);
        // The product's barcode is accepted. The unknown barcode "0000" is counted as unresolved
        // instead of failing the call.
        Assert.Equal(1, (await _yonetici.SayimOkutAsync(sayim.Uid, _urun.Barkod, 3m)).Accepted);
        Assert.Equal(1, (await _yonetici.SayimOkutAsync(sayim.Uid, "0000", 1m)).Unresolved);
        await _yonetici.SayimOkutAsync(sayim.Uid, _urun.Barkod, 1m);
        await _yonetici.SayimOkutAsync(sayim.Uid, _urun.Barkod, 2m);
        // Qty is read as text, so the scan of 2 is found by the string "2".
        var geriAlinan = (await _yonetici.SayimOkutmalariAsync(sayim.Uid)).First(o => o.Qty == "2");
        // Undoing the scan of 2 leaves 3 + 1 = 4 counted.
        await _yonetici.SayimOkutmaGeriAlAsync(sayim.Uid, geriAlinan.Uid);

        await _yonetici.SayimInceleAsync(sayim.Uid);
        var onay = await _yonetici.SayimOnaylaAsync(sayim.Uid, false);

        var satir = Assert.Single(onay.Lines);
        // The book quantity is 5 and the count is 4, so the difference is −1. After approval the
        // balance follows the count.
        Assert.Equal(("5", "4", "-1"), (satir.BookQty, satir.FinalQty, satir.DiffQty));
        Assert.Equal(3, onay.Status);
        Assert.Equal(4m, await BakiyeAsync());
        // An approved count (status 3) can no longer be cancelled.
        await Assert.ThrowsAsync<TicariHatasi>(() => _yonetici.SayimIptalAsync(sayim.Uid));
    }

    [Fact]
    public async Task A_shift_Z_shows_the_sales_sent_under_it()
    {
        var vardiya = await _kasiyer.VardiyaAcAsync(_nakit.Id, "");
        await SatAsync(2, OdemeYontemi.Nakit, vardiya.Id);
        await SatAsync(1, OdemeYontemi.Kart, vardiya.Id);
        await SatAsync(1, OdemeYontemi.Nakit, vardiya.Id, iade: true);
        // The last sale has no shift id, so its 62.5 must not show in the Z.
        await SatAsync(5, OdemeYontemi.Nakit);

        var z = await _kasiyer.VardiyaZAsync(vardiya.Uid);
        Assert.Equal((2L, 1L), (z.SatisAdedi, z.IadeAdedi));
        // Gross is 25 + 12.5 = 37.5. The return is 12.5, which leaves a net of 25.
        Assert.Equal((37.5m, 12.5m, 25m), (z.BrutSatis, z.Iadeler, z.Net));
        // Cash is the 25 from the cash sale minus the 12.5 returned in cash. The card payment does
        // not count toward the expected cash.
        Assert.Equal((12.5m, 12.5m, 12.5m), (z.Nakit, z.Kart, z.BeklenenNakit));
        // Only the two cash payments appear as movements, the +25 sale and the −12.5 return. The
        // card payment has none.
        Assert.Equal([-12.5m, 25m], z.Hareketler.Select(h => h.Tutar).Order());
        // The movements sum to 12.5, which equals the expected cash of 12.5. This shows the
        // opening cash is 0.
        Assert.Equal(z.BeklenenNakit - z.AcilisNakit, z.Hareketler.Sum(h => h.Tutar));

        var kapanis = await _kasiyer.VardiyaKapatAsync(vardiya.Uid, 10m, "");
        Assert.False(kapanis.Acik);
        // 10 counted − 12.5 expected = −2.5.
        Assert.Equal(-2.5m, kapanis.Fark);
        // A shift that is already closed cannot be closed again.
        await Assert.ThrowsAsync<TicariHatasi>(() => _kasiyer.VardiyaKapatAsync(vardiya.Uid, 10m, ""));
    }

    [Fact]
    public async Task The_sales_summary_sums_the_days_sales()
    {
        await SatAsync(2, OdemeYontemi.Nakit);
        await SatAsync(1, OdemeYontemi.Kart);
        var iptal = await SatAsync(4, OdemeYontemi.Nakit);
        await _yonetici.PosFisIptalAsync(iptal.Uid, "Yanlış fiş", "");
        await SatAsync(1, OdemeYontemi.Nakit, iade: true);

        var bugun = DateOnly.FromDateTime(DateTime.Today);
        var ozet = await _yonetici.SatisOzetiAsync(bugun, bugun);
        Assert.Equal((2L, 1L), (ozet.SatisAdedi, ozet.IadeAdedi));
        // The 25 cash sale plus the 12.5 card sale give 37.5. The 12.5 cash return nets this to
        // 25.
        Assert.Equal((37.5m, 12.5m, 25m), (ozet.Ciro, ozet.Iadeler, ozet.NetCiro));
        Assert.Equal((12.5m, 12.5m), (ozet.Nakit, ozet.Kart));
        Assert.Equal((1L, 50m), (ozet.IptalFisAdet, ozet.IptalFisTutar));
        // The summary only covers the dates asked for, so tomorrow has no receipts.
        Assert.Empty((await _yonetici.SatisOzetiAsync(bugun.AddDays(1), bugun.AddDays(1))).Fisler);
    }

    [Fact]
    public async Task Account_vouchers_a_transfer_and_a_collection_come_back_in_the_statements()
    {
        // Type 2 makes this a bank account, the target of the transfer.
        var banka = await _yonetici.HesapKaydetAsync(2, "", new HesapKarti { Kod = "B1", Ad = "Banka" }.Girdi());
        var musteri = await _yonetici.MusteriKaydetAsync(new MusteriKarti { Kod = "C1", Unvan = "Ali Veli" });
        // true books 100 into the cash account, and false takes 30 out. The transfer moves 20 from
        // cash to the bank, and the collection adds 15 to cash.
        await _yonetici.HesapDekontuKaydetAsync(new HesapDekontuGirdisi(_nakit.Uid, true, 100m));
        await _yonetici.HesapDekontuKaydetAsync(new HesapDekontuGirdisi(_nakit.Uid, false, 30m));
        await _yonetici.VirmanKaydetAsync(new VirmanGirdisi(_nakit.Uid, banka.Uid, 20m));
        await _yonetici.CariHareketKaydetAsync(new CariHareketGirdisi(musteri!.Id, CariHareketTuru.NakitTahsilat, _nakit.Id, 15m));

        var bugun = DateOnly.FromDateTime(DateTime.Today);
        var kasa = await _yonetici.KasaBankaEkstreAsync(_nakit.Id, bugun, bugun);
        // The first row is skipped, and the four movements follow it in the order they were saved.
        Assert.Equal([100m, -30m, -20m, 15m], kasa.Skip(1).Select(s => s.Borc - s.Alacak));
        // 100 − 30 − 20 + 15 = 65.
        Assert.Equal(65m, kasa[^1].Bakiye);
        // The customer's statement shows the collection of 15 as a −15 balance.
        Assert.Equal(-15m, (await _yonetici.CariEkstreAsync(musteri.Id, bugun, bugun))[^1].Bakiye);
        var virman = Assert.Single((await _yonetici.KasaBankaEkstreAsync(banka.Id, bugun, bugun)).Skip(1));
        // The bank side of the transfer shows a debit of 20. Its deletion type is Dekont.
        Assert.Equal((20m, HareketSilmeTuru.Dekont), (virman.Borc, virman.SilmeTuru));

        await _yonetici.HareketBelgesiSilAsync(virman);
        // Deleting the transfer document removes the −20 from cash, so 65 + 20 = 85.
        Assert.Equal(85m, (await _yonetici.KasaBankaEkstreAsync(_nakit.Id, bugun, bugun))[^1].Bakiye);
    }
}
