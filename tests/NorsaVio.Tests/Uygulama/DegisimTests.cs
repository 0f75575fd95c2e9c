/*
 * A customer exchange: the balance between the returned and the taken goods, its direction, and
 * how the cash refund, the offset and the extra payment are split over the documents.
 */
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Tests.Uygulama;

public class DegisimTests
{
    private static Sepet Sepet(decimal fiyat, decimal miktar, bool iade = false) => new()
    {
        Iade = iade,
        Satirlar = [new SepetSatiri { UrunId = 1, Ad = "Gömlek", Fiyat = fiyat, Miktar = miktar, KdvOrani = 10 }],
    };

    [Fact]
    public void Taking_more_than_returning_is_collected_and_paid_with_change_taken_off_the_cash()
    {
        var iade = Sepet(80, 1, iade: true);
        var satis = Sepet(60, 2);
        var net = Degisim.Net(iade, satis);
        Assert.Equal(40m, net);
        Assert.Equal(DegisimYonu.MusteridenTahsil, Degisim.Yonu(net));

        var nakit = new OdemeSatiri(OdemeYontemi.Nakit, 0, 5);
        var k = Degisim.Kir(iade, satis, [new OdemeSatiri(OdemeYontemi.Nakit, 50, 5)], nakit);
        Assert.Equal((80m, 120m, 80m, 40m), (k.IadeToplam, k.SatisToplam, k.Mahsup, k.Kalan));
        Assert.Equal([80m], k.IadeOdemeleri.Select(o => o.Tutar));
        // The receipt keeps the 50 handed over; the sale document takes only the 40 due.
        Assert.Equal([80m, 50m], k.SatisFisOdemeleri.Select(o => o.Tutar));
        Assert.Equal([80m, 40m], k.SatisBelgeOdemeleri.Select(o => o.Tutar));
    }

    [Fact]
    public void Returning_more_pays_the_customer_and_small_differences_are_even()
    {
        Assert.Equal(DegisimYonu.MusteriyeOdeme, Degisim.Yonu(Degisim.Net(Sepet(100, 1, true), Sepet(30, 1))));
        Assert.Equal(DegisimYonu.Denk, Degisim.Yonu(0.004m));
        Assert.Equal(DegisimYonu.Denk, Degisim.Yonu(-0.004m));
        var k = Degisim.Kir(Sepet(100, 1, true), Sepet(30, 1), [], new OdemeSatiri(OdemeYontemi.Kart, 0, 5));
        Assert.Equal((30m, 0m), (k.Mahsup, k.Kalan));
        Assert.All(k.IadeOdemeleri, o => Assert.Equal(OdemeYontemi.Nakit, o.Yontem));
    }
}
