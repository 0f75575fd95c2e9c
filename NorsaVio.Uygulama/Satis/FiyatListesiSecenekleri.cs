/*
 * Turns the back office's price list options into the checkout picker's model. Options are ordered
 * by sort order, cut to KasaSepetFiyati.PanelSiniri, and kept read-only together with the server's
 * CanSelect flag. Bos is an empty picker that cannot be selected.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Ödeme ekranındaki fiyat listesi seçici — bkz. ZalvoTro.md § 4.4.</summary>
public sealed record FiyatListesiSecenekleri(
    IReadOnlyList<FiyatListesiSecenegi> Listeler, bool SecebilirMi)
{
    /// <summary>Sunucudan daha fazlası gelse bile en çok panel sınırına kadar gösterilir.</summary>
    public static FiyatListesiSecenekleri Oku(PosPriceListOptionsResponse y)
    {
        ArgumentNullException.ThrowIfNull(y);
        var liste = new List<FiyatListesiSecenegi>();
        // OrderBy is stable, so options with the same SortOrder keep the server's order. For
        // example, seven options give the five with the lowest sort order, in ascending order.
        liste.AddRange(y.Options.OrderBy(o => o.SortOrder).Take(KasaSepetFiyati.PanelSiniri)
            .Select(o => new FiyatListesiSecenegi(o.Uid, o.Name, o.SortOrder, o.EndsAt)));
        return new FiyatListesiSecenekleri(liste.AsReadOnly(), y.CanSelect);
    }

    /// <summary>Liste okunamadıysa: seçici gizlenir, temel fiyatla satışa devam edilir.</summary>
    public static FiyatListesiSecenekleri Bos { get; } = new([], false);
}

/// <summary>Tek fiyat listesi — Uid iletim için, Ad gösterim için (§ 2.13).</summary>
public sealed record FiyatListesiSecenegi(string Uid, string Ad, int Sira, string BitisTarihi);
