/*
 * Decides which quick-key categories a palette shows, which palette opens first and which palettes
 * may be chosen. The category list is the only sign of content: a palette counts as filled when at
 * least one category carries its id. The general palette uses id 0.
 */
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Uygulama.Satis;

/// <summary> Palet secim listesindeki bir secenek; ekranda adiyla gorunur. </summary>
public sealed record HizliTusPaletSecenegi(long Id, string Ad)
{
    public override string ToString() => Ad;
}

/// <summary> Hizli tus paletlerinin kurallari: paletin kategorileri, acilista gosterilecek palet ve
/// secilebilir paletler. Id 0 genel palettir. Istenen palet bos ya da yoksa, kategorisi olan ilk palet
/// acilir; hic dolu palet yoksa istenen (ya da genel) palet kalir. </summary>
public static class HizliTusPaletKurali
{
    /// <summary>
    /// Categories come back sorted by Sira, so display order follows that field.
    /// </summary>
    public static IReadOnlyList<HizliTusKategorisi> Kategoriler(IEnumerable<HizliTusKategorisi> kategoriler, long paletId) =>
        kategoriler.Where(k => k.PaletId == paletId).OrderBy(k => k.Sira).ToList();

    public static long AcilisPaleti(IReadOnlyList<HizliTusKategorisi> kategoriler,
        IReadOnlyList<HizliTusPaleti> paletler, long istenen)
    {
        // A requested id that is zero, negative or missing from paletler falls back to the general
        // palette 0.
        var acilis = istenen > 0 && paletler.Any(p => p.Id == istenen) ? istenen : 0;
        if (Dolu(kategoriler, acilis)) return acilis;
        // When the chosen palette is empty, the general palette is tried first, then paletler in
        // their given order.
        foreach (var id in paletler.Select(p => p.Id).Prepend(0))
            if (Dolu(kategoriler, id)) return id;
        return acilis;
    }

    /// <summary>
    /// The general entry comes first, and empty palettes are hidden except the active one, so the
    /// current choice always stays selectable.
    /// </summary>
    public static IReadOnlyList<HizliTusPaletSecenegi> Secenekler(IReadOnlyList<HizliTusKategorisi> kategoriler,
        IReadOnlyList<HizliTusPaleti> paletler, long aktif, string genelAdi) =>
        paletler.Select(p => new HizliTusPaletSecenegi(p.Id, p.Ad)).Prepend(new HizliTusPaletSecenegi(0, genelAdi))
            .Where(s => s.Id == aktif || Dolu(kategoriler, s.Id)).ToList();

    private static bool Dolu(IReadOnlyList<HizliTusKategorisi> kategoriler, long paletId) =>
        kategoriler.Any(k => k.PaletId == paletId);
}
