/*
 * The offline sale queue: sales are written while offline or when the network drops in hybrid
 * mode, then sent in order through the server writer and marked sent; a refused sale stays
 * listed with its error.
 */
using System.Net.Http;
using NorsaVio.Uygulama.Kuyruk;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Tests.Uygulama;

public class KuyrukTests
{
    private static KuyrukKaydi Kayit(string uid, long an) => new()
    {
        IstemciUid = uid, TenantUid = "t1", Kullanici = "Ayse", Sepet = "{}", Odemeler = "[]", Secenekler = "{}", OlusturmaAni = an,
    };

    [Fact]
    public async Task Queued_sales_are_sent_in_order_and_marked()
    {
        var yol = Path.Combine(Path.GetTempPath(), $"norsavio-{Guid.NewGuid():N}.db");
        using var kuyruk = new SatisKuyrugu($"Data Source={yol}");
        SatisYazici agYok = (_, _) => throw new HttpRequestException("ağ yok");

        var s1 = await kuyruk.GonderAsync(Kayit("a", 1), CalismaModu.Cevrimdisi, agYok, AgHatasi.Mi);
        var s2 = await kuyruk.GonderAsync(Kayit("b", 2), CalismaModu.Hibrit, agYok, AgHatasi.Mi);
        await Assert.ThrowsAsync<HttpRequestException>(() => kuyruk.GonderAsync(Kayit("c", 3), CalismaModu.Cevrimici, agYok, AgHatasi.Mi));
        Assert.True(s1.Kuyrukta && s2.Kuyrukta);
        kuyruk.Yaz(Kayit("a", 1));                                  // the same sale is never queued twice
        Assert.Equal(2, kuyruk.BekleyenSayisi("t1"));
        Assert.Equal(0, kuyruk.BekleyenSayisi("t2"));

        var gonderilen = new List<string>();
        SatisYazici yazici = (k, _) =>
        {
            gonderilen.Add(k.IstemciUid);
            return Task.FromResult(k.IstemciUid == "a"
                ? new GonderimSonucu { Basarili = true, Kuyrukta = false, FisNo = "F-1" }
                : new GonderimSonucu { Basarili = false, Kuyrukta = false, Hata = "stok yetersiz" });
        };
        var ozet = await kuyruk.SenkronEtAsync("t1", yazici, AgHatasi.Mi, kullanici: " ayse ");
        Assert.Equal(["a", "b"], gonderilen);
        Assert.Equal((1, 1, 1), (ozet.Gonderilen, ozet.Hata, ozet.Kalan));
        var kalan = Assert.Single(kuyruk.Bekleyenler("t1"));
        Assert.Equal(("b", KuyrukDurumu.Basarisiz, "stok yetersiz"), (kalan.IstemciUid, kalan.Durum, kalan.Hata));

        // A network drop during the round stops it and keeps the rest for later.
        ozet = await kuyruk.SenkronEtAsync("t1", agYok, AgHatasi.Mi);
        Assert.Equal((0, 1), (ozet.Gonderilen, ozet.Kalan));
    }
}
