/*
 * The date-range presets of the report filters, counted from a given today with weeks starting on
 * Monday, and the two-click range selection of the calendar.
 */
using NorsaVio.Uygulama.Ortak;

namespace NorsaVio.Tests.Uygulama;

public class TarihTests
{
    private static (DateOnly, DateOnly) Aralik(TarihOnAyari a, DateOnly bugun)
    {
        var r = TarihAraliklari.OnAyar(a, bugun);
        return (r.Baslangic, r.Bitis);
    }

    [Fact]
    public void Presets_resolve_against_today()
    {
        var carsamba = new DateOnly(2026, 3, 4);
        Assert.Equal((new DateOnly(2026, 3, 2), new DateOnly(2026, 3, 8)), Aralik(TarihOnAyari.BuHafta, carsamba));
        Assert.Equal((new DateOnly(2026, 2, 23), new DateOnly(2026, 3, 1)), Aralik(TarihOnAyari.GecenHafta, carsamba));
        // A Sunday still belongs to the week that began on Monday.
        Assert.Equal((new DateOnly(2026, 3, 2), new DateOnly(2026, 3, 8)), Aralik(TarihOnAyari.BuHafta, new DateOnly(2026, 3, 8)));
        Assert.Equal((new DateOnly(2024, 2, 1), new DateOnly(2024, 2, 29)), Aralik(TarihOnAyari.GecenAy, new DateOnly(2024, 3, 31)));
        Assert.Equal((new DateOnly(2026, 3, 1), new DateOnly(2026, 3, 31)), Aralik(TarihOnAyari.BuAy, carsamba));
        Assert.Equal((new DateOnly(2026, 1, 1), new DateOnly(2026, 12, 31)), Aralik(TarihOnAyari.BuYil, carsamba));
        Assert.Equal((new DateOnly(2026, 2, 25), carsamba), Aralik(TarihOnAyari.Son7Gun, carsamba));
        Assert.Equal((new DateOnly(2025, 7, 4), carsamba), Aralik(TarihOnAyari.SonSekizAy, carsamba));
    }

    [Fact]
    public void Calendar_clicks_build_a_range()
    {
        var a = new DateOnly(2026, 3, 10);
        var (bas, bit) = TarihAraliklari.GunTikla(null, null, a);          // the first click starts
        Assert.Equal(((DateOnly?)a, (DateOnly?)null), (bas, bit));
        Assert.Equal(((DateOnly?)a.AddDays(-3), (DateOnly?)null), TarihAraliklari.GunTikla(bas, bit, a.AddDays(-3)));
        Assert.Equal(((DateOnly?)a, (DateOnly?)a.AddDays(5)), TarihAraliklari.GunTikla(bas, bit, a.AddDays(5)));
        Assert.Equal(((DateOnly?)a.AddDays(1), (DateOnly?)null), TarihAraliklari.GunTikla(a, a.AddDays(5), a.AddDays(1)));
        var izgara = TarihAraliklari.AyIzgarasi(new DateOnly(2026, 3, 1));
        Assert.Equal(42, izgara.Count);
        Assert.Equal(new DateOnly(2026, 2, 23), izgara[0]);     // March 2026 starts on a Sunday
    }
}
