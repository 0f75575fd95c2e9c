/*
 * A document's grand total written out in Turkish words, as printed on invoices.
 */
using NorsaVio.Uygulama.Evrak;

namespace NorsaVio.Tests.Uygulama;

public class EvrakTests
{
    /// <summary>
    /// Words within an amount are joined without spaces; 1000 is "Bin" with no "Bir", a zero lira
    /// part is "Sıfır", kuruş go after "TL", and a negative amount starts with "Eksi".
    /// </summary>
    [Theory]
    [InlineData("1023.50", "BinYirmiÜç TL Elli Kr")]
    [InlineData("2100000", "İkiMilyonYüzBin TL")]
    [InlineData("1001000", "BirMilyonBin TL")]
    [InlineData("0.5", "Sıfır TL Elli Kr")]
    [InlineData("312.054", "ÜçYüzOnİki TL Beş Kr")]
    [InlineData("-45", "Eksi KırkBeş TL")]
    public void Amount_in_turkish_words(string tutar, string beklenen)
        => Assert.Equal(beklenen, EvrakVerisi.TutarYaziyla(decimal.Parse(tutar, System.Globalization.CultureInfo.InvariantCulture)));

    [Fact]
    public void The_document_data_carries_its_total_in_words()
    {
        var veri = EvrakVerisi.Ornek(EvrakSabitleri.Fatura);
        // The sample total is formatted for tr-TR with a " ₺" suffix, so it is parsed back in that
        // culture.
        var toplam = decimal.Parse(veri.Alanlar["genelToplam"].Replace(" ₺", ""), System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));
        Assert.Equal(EvrakVerisi.TutarYaziyla(toplam), veri.Alanlar["genelToplamYaziyla"]);
    }
}
