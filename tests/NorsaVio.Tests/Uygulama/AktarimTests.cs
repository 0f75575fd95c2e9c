/*
 * The spreadsheet import: headers suggest their fields, and each row becomes the message the card
 * or product service takes, or a row error; a CSV file is read with its delimiter and quotes.
 */
using System.Text;
using NorsaVio.Uygulama.Aktarim;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Tests.Uygulama;

public class AktarimTests
{
    private static Dictionary<string, int> Esle(IReadOnlyList<string> basliklar, AktarimTuru tur) =>
        basliklar.Select((b, i) => (Alan: KartAktarimi.Oneri(b, tur), i))
            .Where(x => x.Alan.Length > 0).ToDictionary(x => x.Alan, x => x.i);

    [Fact]
    public void A_customer_sheet_row_becomes_a_card_import_row()
    {
        var csv = "Cari Kodu;Ünvan;Vergi No;Cep Tel;Devir Bakiye\r\nm-001;\"Yıldız Market; Şube\";1234567890;0532 111 22 33;1.250,50\r\n;;;;\r\nm-002;Ay Ltd;;;abc\r\n";
        var metin = CsvOkuyucu.Coz(Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(csv)).ToArray(), MetinKodlamasi.Otomatik);
        var ayrac = CsvOkuyucu.AyracTahmin(metin);
        Assert.Equal(';', ayrac);
        var satirlar = CsvOkuyucu.Matris(metin, ayrac);
        Assert.Equal(3, satirlar.Count);                           // the empty row is dropped
        var e = Esle(satirlar[0], AktarimTuru.Musteri);
        Assert.Equal(["kod", "unvan", "vergiNo", "gsm", "devirBakiye"], e.OrderBy(x => x.Value).Select(x => x.Key));

        var k = KartAktarimi.CariKuyrukSatiri(AktarimTuru.Musteri, 2, satirlar[1], e, "code")!;
        Assert.Equal((KuyrukSatiri.Bekliyor, "1250.50"), (k.Durum, k.Devir));
        var m = CustomerCardImportRow.Parser.ParseFrom(k.Girdi);
        Assert.Equal(("M-001", "Yıldız Market; Şube", "1234567890", "1250.50"), (m.Input.Code, m.Input.Name, m.Input.TaxNumber, m.OpeningBalance));
        Assert.Equal("0532 111 22 33", Assert.Single(m.Input.Phones).Phone);

        var hatali = KartAktarimi.CariKuyrukSatiri(AktarimTuru.Musteri, 3, satirlar[2], e, "code")!;
        Assert.Equal((KuyrukSatiri.HataDurumu, 0), (hatali.Durum, hatali.Girdi.Length));
        Assert.Equal("devir tutarı geçersiz", hatali.Mesaj);
    }

    [Fact]
    public async Task A_product_row_takes_its_vat_department_and_prices()
    {
        string[] basliklar = ["Barkod", "Ürün Adı", "Satış Fiyatı", "KDV Oranı"];
        var e = Esle(basliklar, AktarimTuru.YeniUrun);
        KdvDepartmani[] kdv = [new("k1", 1, "KDV 10", "1", 10), new("k2", 2, "KDV 20", "2", 20)];

        var k = (await KartAktarimi.UrunKuyrukSatiriAsync(2, ["8690000000012", "Çay", "120,50", "20"], e, "barcode", 5, 20, kdv, null))!;
        Assert.Equal(KuyrukSatiri.Bekliyor, k.Durum);
        var u = ProductImportRow.Parser.ParseFrom(k.Girdi).Input;
        Assert.Equal(("Çay", "120.50", 20d, 5L), (u.Name, u.SalePrice, u.VatRate, u.CategoryId));

        var eslesmeyen = (await KartAktarimi.UrunKuyrukSatiriAsync(3, ["8690000000029", "Su", "5", "8"], e, "barcode", 5, 20, kdv, null))!;
        Assert.Equal((KuyrukSatiri.Bekliyor, KartAktarimi.KdvEslesmediUyarisi), (eslesmeyen.Durum, eslesmeyen.Uyari));
        var barkodsuz = (await KartAktarimi.UrunKuyrukSatiriAsync(4, ["", "Şeker", "40", "10"], e, "barcode", 5, 20, kdv, null))!;
        Assert.Equal(KuyrukSatiri.HataDurumu, barkodsuz.Durum);
    }
}
