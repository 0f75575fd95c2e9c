/*
 * The Inpos register driver: a cash sale of two items through the inposext stand-in.
 */
using NorsaVio.Cihaz;
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Tests.Cihaz;

public class RealInposDeviceTests
{
    [Fact]
    public void Sells_two_items_for_cash_and_ends_the_sale()
    {
        using var cihaz = new RealInposDevice();
        Assert.True(cihaz.Baglan(new OkcBaglantiParam("000000000001", "127.0.0.1", 9100, 1, "Test")).Ok);
        Assert.True(cihaz.Login().Ok);

        Assert.True(cihaz.SatisBaslat(BelgeTipi.Fis).Ok);
        Assert.True(cihaz.KalemEkle(new SatisKalemi("ELMA", 1.5m, 1000, 1)).Ok);
        Assert.True(cihaz.KalemEkle(new SatisKalemi("EKMEK", 2m, 250, 3)).Ok);
        var toplam = cihaz.AktifSatisToplami();
        // Total, remaining and item count are checked together; nothing has been paid yet, so the
        // remaining amount equals the total.
        Assert.Equal((2000L, 2000L, 2), (toplam!.ToplamKurus, toplam.KalanKurus, toplam.KalemSayisi));

        Assert.True(cihaz.OdemeEkle(OdemeTipi.Nakit, 2000).Ok);
        Assert.Equal(0, cihaz.AktifSatisToplami()!.KalanKurus);
        Assert.True(cihaz.SatisSonlandir(new SatisSonu(OdemeTipi.Nakit)).Ok);

        Assert.Equal(OkcDurum.Hazir, cihaz.Durum);
        var fis = cihaz.SonFisBilgisi();
        Assert.NotNull(fis);
        Assert.True(fis!.FisNo > 0);
        cihaz.Kapat();
        Assert.Equal(OkcDurum.BagliDegil, cihaz.Durum);
    }
}
