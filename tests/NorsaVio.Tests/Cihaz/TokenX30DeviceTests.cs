/*
 * The Token X30 register driver: a cash sale of two items through the IntegrationHub stand-in.
 */
using NorsaVio.Cihaz;
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Tests.Cihaz;

/// <summary>
/// The test follows the same sale steps as the Inpos test, but it connects with an empty address
/// and port 0 and never calls Login. LoadError is checked first, so a driver that failed to load
/// fails the test there rather than at a later step.
/// </summary>
public class TokenX30DeviceTests
{
    [Fact]
    public void Sells_two_items_for_cash_and_ends_the_sale()
    {
        using var cihaz = new TokenX30Device(new DeviceConfig());
        Assert.Null(cihaz.LoadError);
        Assert.True(cihaz.Baglan(new OkcBaglantiParam("", "", 0, 0, "Test")).Ok);

        Assert.True(cihaz.SatisBaslat(BelgeTipi.Fis).Ok);
        Assert.True(cihaz.KalemEkle(new SatisKalemi("ELMA", 1.5m, 1000, 1)).Ok);
        Assert.True(cihaz.KalemEkle(new SatisKalemi("EKMEK", 2m, 250, 3)).Ok);
        // 2000 kuruş is 1.5 × 1000 plus 2 × 250.
        Assert.Equal(2000, cihaz.AktifSatisToplami()!.ToplamKurus);
        Assert.True(cihaz.OdemeEkle(OdemeTipi.Nakit, 2000).Ok);
        Assert.True(cihaz.SatisSonlandir(new SatisSonu(OdemeTipi.Nakit)).Ok);

        var fis = cihaz.SonFisBilgisi();
        Assert.NotNull(fis);
        Assert.True(fis!.FisNo > 0);
        cihaz.Kapat();
    }
}
