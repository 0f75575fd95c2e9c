/*
 * The catalogue snapshot sync: every table is written on the first round, a table whose content
 * has not changed is skipped on the next, and the till's catalogue then finds products by barcode.
 */
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Tests.Uygulama;

public sealed class SenkronTests
{
    /// <summary>Sunucunun yerine listeleri bellekten veren kaynak.</summary>
    private sealed class Kaynak : IAnlikGoruntuKaynagi
    {
        /// <summary>
        /// Products come from SepetTests.Urun, whose barcode is built from the id.
        /// </summary>
        public List<UrunOzeti> Urunler = [SepetTests.Urun(1, "10.00"), SepetTests.Urun(2, "20.00")];
        public List<MusteriOzeti> Musteriler = [new("m1", 1, "C1", "Yıldız Market", "", "", "0")];

        public Task<IReadOnlyList<UrunOzeti>> UrunlerAsync(CancellationToken iptal) => Task.FromResult<IReadOnlyList<UrunOzeti>>(Urunler.ToList());
        public Task<IReadOnlyList<MusteriOzeti>> MusterilerAsync(CancellationToken iptal) => Task.FromResult<IReadOnlyList<MusteriOzeti>>(Musteriler.ToList());
        public Task<HizliTusKumesi> HizliTuslarAsync(CancellationToken iptal) => Task.FromResult(new HizliTusKumesi([], [], [], 0, []));
        public Task<IReadOnlyList<UrunKategorisi>> KategorilerAsync(CancellationToken iptal) => Task.FromResult<IReadOnlyList<UrunKategorisi>>([]);
        public Task<IReadOnlyList<KdvDepartmani>> KdvDepartmanlariAsync(CancellationToken iptal) => Task.FromResult<IReadOnlyList<KdvDepartmani>>([new("k1", 1, "KDV 20", "1", 20)]);
        public Task<IReadOnlyList<HesapOzeti>> HesaplarAsync(CancellationToken iptal) => Task.FromResult<IReadOnlyList<HesapOzeti>>([]);
        public Task<MagazaAyarDemeti> MagazaAyarlariAsync(CancellationToken iptal) => Task.FromResult(new MagazaAyarDemeti("{}", "{}", 0, 0));
    }

    [Fact]
    public async Task An_unchanged_table_is_not_written_again()
    {
        var yol = Path.Combine(Path.GetTempPath(), $"norsavio-{Guid.NewGuid():N}.db");
        using var depo = new YerelDepo(yol);
        var kaynak = new Kaynak();
        // The sync reads from the in-memory source and writes into the local store.
        var senkron = new AnlikGoruntuSenkronu(depo, kaynak);

        var ilk = await senkron.TazeleAsync();
        Assert.True(ilk.Basarili);
        Assert.Contains(AnlikGoruntuSenkronu.TabloUrun, ilk.Tazelenen);
        Assert.Contains(AnlikGoruntuSenkronu.TabloMusteri, ilk.Tazelenen);
        // The product table's version is kept to show that the next round leaves it untouched.
        var yazilma = depo.AnlikGoruntuSurumu(AnlikGoruntuSenkronu.TabloUrun)!.Value;

        var ikinci = await senkron.TazeleAsync();
        Assert.Contains(AnlikGoruntuSenkronu.TabloUrun, ikinci.Degismeyen);
        // An unchanged table keeps its version: it was not written again.
        Assert.Equal(yazilma, depo.AnlikGoruntuSurumu(AnlikGoruntuSenkronu.TabloUrun)!.Value);

        // The server order does not matter; a changed price does.
        kaynak.Urunler.Reverse();
        // Only the order differs, so the table counts as unchanged.
        Assert.Contains(AnlikGoruntuSenkronu.TabloUrun, (await senkron.TazeleAsync()).Degismeyen);
        // After the reverse, index 0 holds product 2; its price 25.00 is the only change.
        kaynak.Urunler[0] = kaynak.Urunler[0] with { PosFiyat = "25.00" };
        var ucuncu = await senkron.TazeleAsync();
        Assert.Contains(AnlikGoruntuSenkronu.TabloUrun, ucuncu.Tazelenen);
        // The customer list did not change and is skipped even while products are refreshed.
        Assert.Contains(AnlikGoruntuSenkronu.TabloMusteri, ucuncu.Degismeyen);

        var katalog = new Katalog(depo);
        // The catalogue finds the changed product by barcode with its new price, 25.
        Assert.Equal(25m, katalog.UrunBarkodla(kaynak.Urunler[0].Barkod)!.Fiyat);
    }
}
