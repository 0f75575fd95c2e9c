/*
 * The sales screen's jobs as a cashier works them: a sale on a customer's account shows the
 * customer's earlier balance in the colour of its direction; a receipt returned in part through
 * the payment dialog (against the central-server stand-in, in-process) offers only the rest for
 * the next return; the top bar names a published version of two parts; baskets left from the
 * last session stay stored while the restore question is open.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using NorsaVio.AnaEkran;
using NorsaVio.Satis;
using NorsaVio.Tests.Sunucu;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Tests.Program;

public class SatisTests
{
    [AvaloniaFact]
    public void A_sale_on_account_shows_the_customers_debt_in_the_danger_colour()
    {
        // The customer summary carries "60", which the dialog is expected to format as ₺ 60,00,
        // with a comma as the decimal separator.
        var sepet = new SatisSepeti { Musteri = new MusteriOzeti("m1", 1, "M001", "Ahmet Yılmaz", "", "", "60") };
        // A null shell and empty account lists are enough here, because only the earlier balance
        // is read; carili: true marks the sale as one on the customer's account.
        var d = new TahsilatDialog(null, sepet, OdemeYontemi.Nakit, [], [], carili: true);

        Assert.StartsWith("₺ 60,00", d.OncekiBakiyeText.Text);
        Assert.NotNull(d.OncekiBakiyeText.Foreground);
        // The expected brush is resolved by the dialog for its own current theme variant, so the
        // check follows whichever theme is active.
        Assert.Equal(d.FindResource(d.ActualThemeVariant, "Tb.Brush.Danger"), d.OncekiBakiyeText.Foreground);
    }

    [AvaloniaFact]
    public async Task A_receipt_returned_in_part_offers_only_the_rest_for_the_next_return()
    {
        await using var sunucu = await TestSunucusu.BaslatAsync("invoice.read", "invoice.write");
        using var kabuk = await sunucu.KasiyerKabuguAsync("Gıda", kategori =>
            new UrunKarti { Kod = "U1", Ad = "Çikolata", Barkod = "8690000000035", KategoriId = kategori, SatisFiyati = 35m, KdvOrani = 20m });
        var sahip = new Window();
        sahip.Show();
        // This helper is shared by the sale and the return: it offers only the accounts of Tip 1,
        // and returns the document number of the saved receipt.
        async Task<string> OdeAsync(SatisSepeti sepet)
        {
            var kasalar = kabuk.Katalog.Hesaplar().Where(h => h.Tip == 1).ToList();
            var tahsilat = new TahsilatDialog(kabuk, sepet, OdemeYontemi.Nakit, kasalar, []);
            // The dialog's task must be started before Accept, and RunJobs lets the dialog
            // actually open first.
            var kapandi = tahsilat.ShowDialogAsync(sahip);
            Dispatcher.UIThread.RunJobs();
            tahsilat.Accept();
            Assert.True(await kapandi.WaitAsync(TimeSpan.FromSeconds(30), TestContext.Current.CancellationToken));
            Assert.True(tahsilat.Sonuc!.Basarili, tahsilat.Sonuc.Hata);
            return tahsilat.Sonuc.BelgeNo!;
        }
        var satis = new SatisSepeti();
        satis.UrunEkle(kabuk.Katalog.UrunBarkodla("8690000000035")!, 2m);
        var belgeNo = await OdeAsync(satis);

        // One line is taken from the paid receipt with its quantity cut to 1 of the 2 sold.
        var iade = new SepetKumesi().IadeSepeti();
        iade.KalemEkle(Assert.Single(FistenIade.Satirlar((await kabuk.Islemler!.FaturaBelgeNoIleAsync(belgeNo))!)) with { Miktar = 1m });
        await OdeAsync(iade);

        // The receipt is read again after the return, so the line left should be 2 sold minus 1
        // returned, which is 1.
        var kalan = Assert.Single(FistenIade.Satirlar((await kabuk.Islemler.FaturaBelgeNoIleAsync(belgeNo))!));
        Assert.Equal(1m, kalan.Miktar);
        sahip.Close();
    }

    [AvaloniaFact]
    public void The_top_bar_names_a_published_version_of_two_parts()
    {
        new App().Initialize();
        // Version(2, 5) has no build or revision part, so its text is "2.5" and the bar prefixes a
        // v.
        var bant = new UstBant { YeniSurum = new Version(2, 5) };

        Assert.Equal("Yeni sürüm: v2.5", bant.YeniSurumText.Text);
    }

    [AvaloniaFact]
    public async Task Baskets_left_from_the_last_session_stay_stored_while_the_restore_question_is_open()
    {
        await using var sunucu = await TestSunucusu.BaslatAsync();
        using var kabuk = await sunucu.KasiyerKabuguAsync("Gıda", kategori =>
            new UrunKarti { Kod = "U1", Ad = "Çikolata", Barkod = "8690000000035", KategoriId = kategori, SatisFiyati = 35m, KdvOrani = 20m });
        var onceki = new SatisSepeti();
        onceki.UrunEkle(kabuk.Katalog.UrunBarkodla("8690000000035")!, 2m);
        // One basket is stored under the local key for user "kasiyer" before the view exists,
        // standing for a basket left from the last session.
        kabuk.Depo.AcikSepetleriYaz(kabuk.YerelAnahtar, "kasiyer", [SepetJson.Yaz(onceki.Goruntu())]);

        var gorunum = new SatisGorunumu(kabuk);
        var pencere = new Window { Content = gorunum };
        pencere.Show();
        Dispatcher.UIThread.RunJobs();
        // The open baskets are written while the restore question is still pending; exactly the
        // one stored basket must remain afterwards.
        gorunum.AcikSepetleriYazTest();

        Assert.Single(kabuk.Depo.AcikSepetler(kabuk.YerelAnahtar, "kasiyer"));
        pencere.Close();
    }
}
