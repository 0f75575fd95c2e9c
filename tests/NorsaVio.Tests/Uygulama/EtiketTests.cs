/*
 * Shelf labels: rows multiplied by their count and laid out on A4 sheets, the EAN-13 barcode with
 * its check digit, and the PDF the label printer or viewer receives.
 */
using NorsaVio.Uygulama.Etiket;

namespace NorsaVio.Tests.Uygulama;

public class EtiketTests
{
    [Fact]
    public void Labels_fill_a4_sheets_and_go_out_as_pdf()
    {
        var tasarim = EtiketTasarimi.Varsayilan();                 // 3 across, 70×36 mm
        EtiketSatiri[] satirlar =
        [
            new() { UrunKodu = "K1", UrunAdi = "Zeytinyağı 1L", Barkod = "869000000001", SatisFiyati = 419.9m, KdvOrani = 20, Adet = 20 },
            new() { UrunKodu = "K2", UrunAdi = "Pirinç 1kg", SatisFiyati = 96.4m, KdvOrani = 1, Adet = 10 },
        ];
        var basim = EtiketYerlesimi.Basim(tasarim, satirlar, "Köşe Market", new DateTime(2026, 3, 1));

        Assert.Equal((3, 8), EtiketYerlesimi.SayfaIzgara(tasarim));
        Assert.Equal(2, basim.SayfaSayisi);
        Assert.Equal(30, basim.EtiketSayisi);
        Assert.Equal([24, 6], basim.Sayfalar.Select(s => s.Hucreler.Count));
        var besinci = basim.Sayfalar[0].Hucreler[4];
        Assert.Equal((70, 40.5), (besinci.X, besinci.Y));
        Assert.Equal("K2", basim.Sayfalar[1].Hucreler[0].Veri.Barkod);   // no barcode: the code stands in
        Assert.Equal(("419", "90"), EtiketYerlesimi.FiyatParcalari(419.9m));

        var klasor = Path.Combine(Path.GetTempPath(), "norsavio-etiket-" + Guid.NewGuid().ToString("N"));
        var pdf = EtiketPdfDosyasi.Yaz(basim, klasor);
        Assert.StartsWith("%PDF", File.ReadAllText(pdf)[..4]);
        Directory.Delete(klasor, true);
    }

    [Fact]
    public void Ean13_gets_its_check_digit_and_a_wrong_one_is_refused()
    {
        Assert.Equal("8690000000012", EtiketBarkodu.Tamamla("EAN13", "869000000001"));
        var cizim = EtiketBarkodu.Ciz("EAN13", "869000000001", metinGoster: true);
        Assert.Null(cizim.Hata);
        Assert.Equal(["8", "690000", "000012"], cizim.Yazilar.Select(y => y.Metin));
        // 95 modules; bars never overlap and stay inside the drawing.
        var cubuklar = cizim.Cubuklar.OrderBy(c => c.X).ToList();
        Assert.All(cubuklar.Zip(cubuklar.Skip(1)), c => Assert.True(c.First.X + c.First.W <= c.Second.X + 1e-9));
        Assert.True(cubuklar[^1].X + cubuklar[^1].W <= cizim.Genislik + 1e-9);
        Assert.Equal("geçersiz barkod", EtiketBarkodu.Ciz("EAN13", "8690000000013", true).Hata);
        Assert.Equal("barkod yok", EtiketBarkodu.Ciz("EAN13", "", true).Hata);
    }
}
