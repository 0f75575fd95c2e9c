/*
 * A sale receipt: the default template filled from a basket and its payments, rendered to text
 * lines and encoded as ESC/POS for the receipt printer.
 */
using System.Text;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Tests.Uygulama;

public class FisTests
{
    [Fact]
    public void Sale_receipt_renders_to_text_and_escpos()
    {
        var sepet = new Sepet
        {
            Satirlar =
            [
                new SepetSatiri { UrunId = 1, Ad = "Çay 500g", Fiyat = 120m, Miktar = 2, KdvOrani = 10 },
                new SepetSatiri { UrunId = 2, Ad = "Şeker 1kg", Fiyat = 45.5m, Miktar = 1, KdvOrani = 10 },
            ],
        };
        // Total is 2 × 120 + 45.50 = 285.50, paid with 300 in cash.
        var veri = FisVerisi.Olustur(sepet, [new OdemeSatiri(OdemeYontemi.Nakit, 300m, 1)],
            new MagazaBilgisi("Köşe Market", Adres: "Atatürk Cad. 1"), "Ayşe",
            new DateTimeOffset(2026, 3, 1, 14, 30, 0, TimeSpan.FromHours(3)), "42", "7");
        // A sale template for 58 mm paper.
        var sablon = VarsayilanSablon.Uret(FisTuru.Satis, 58, "", "Teşekkürler");
        var satirlar = FisCizici.Ciz(sablon, veri);
        var metin = FisCizici.DuzMetin(satirlar);

        Assert.Contains("Köşe Market", metin);
        Assert.Contains("Çay 500g", metin);
        Assert.Contains("285,50", metin);
        // Placeholders are written in brackets, so no '[' left means each one was filled.
        Assert.DoesNotContain('[', metin);                      // every placeholder was filled
        // Every text line fits the column count of 58 mm paper; barcode lines are left out.
        Assert.All(satirlar.Where(s => !s.Barkod), s => Assert.True(s.Metin.Length <= FisCizici.Sutun(58), s.Metin));

        var bayt = EscPos.Kodla(satirlar);
        // ESC @ resets the printer and ESC t selects code page 857.
        Assert.Equal(new byte[] { 0x1B, 0x40, 0x1B, 0x74, EscPos.KodSayfasiCp857 }, bayt[..5]);
        // GS V 66 0 is the paper cut at the end.
        Assert.Equal(new byte[] { 0x1D, 0x56, 0x42, 0x00 }, bayt[^4..]);
        // .NET Core has code page 857 only after this provider is registered.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Assert.Contains("Köşe Market", Encoding.GetEncoding(857).GetString(bayt));
        // With kes false the closing cut is left out.
        Assert.DoesNotContain((byte)0x56, EscPos.Kodla(satirlar, kes: false)[^4..]);
    }

    [Fact]
    public void A_barcode_line_is_sent_as_code128_with_its_code_set()
    {
        var bayt = EscPos.Kodla([new FisCiktiSatiri("ABC-123", false, false, Barkod: true)], kes: false);
        // GS k 73 n: CODE128 data opens with the code set selector "{B".
        byte[] beklenen = [0x1D, 0x6B, 73, 9, .. "{BABC-123"u8];
        Assert.Contains(Convert.ToHexString(beklenen), Convert.ToHexString(bayt));
    }
}
