/*
 * Turns the server's price bundle response into a lookup structure and answers price queries
 * against it. Oku maps the fields, parsing timestamps and quantities leniently, and rejects
 * responses that carry a reason. Gecerli checks the validity window with a clock tolerance, and
 * Fiyat picks the quantity tier or reports why no price exists.
 */
using System.Globalization;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Fiyat demetinin tek segmenti: ürün, segmentin geçerli olduğu en küçük miktar,
/// KDV dahil/hariç fiyat, KDV oranı ve fiyatın kaynağı.</summary>
public sealed record DemetSegmenti(
    long UrunId,
    decimal MinMiktar,
    decimal Fiyat,
    decimal FiyatHaric,
    string KdvOrani,
    string Kaynak);

/// <summary>Demette fiyatı olmayan bir ürünün nedeni ve gösterilecek mesajı.</summary>
public sealed record DemetEksigi(long UrunId, string Neden, string Mesaj);

/// <summary>Sunucunun PosPriceBundleResponse'undan okunan fiyat demeti: liste bilgisi,
/// geçerlilik zamanları, fiyat segmentleri ve fiyatsız ürünler.</summary>
public sealed record FiyatDemeti(
    string ListeUid,
    string ListeAdi,
    DateTimeOffset UretimAni,
    DateTimeOffset GecerlilikSonu,
    string Surum,
    DateTimeOffset IndirmeAni,
    IReadOnlyList<DemetSegmenti> Segmentler,
    IReadOnlyList<DemetEksigi> Eksikler)
{
    /// <summary>
    /// Built once at construction: segments are grouped per product and sorted ascending by
    /// MinMiktar, which the early break in Fiyat relies on.
    /// </summary>
    private readonly Dictionary<long, DemetSegmenti[]> _urunler =
        Segmentler.GroupBy(s => s.UrunId).ToDictionary(g => g.Key, g => g.OrderBy(s => s.MinMiktar).ToArray());

    /// <summary>Geçerlilik: şimdi geçerlilik sonundan önce ve üretim/indirme anlarından
    /// saat toleransı kadar öncesinden daha geç olmalıdır.</summary>
    public bool Gecerli(DateTimeOffset simdi)
        => simdi < GecerlilikSonu && simdi >= UretimAni - SaatToleransi && simdi >= IndirmeAni - SaatToleransi;

    /// <summary>Satırın fiyatı: ürün segmentlerinde min_miktar ≤ miktar olan en büyük segment,
    /// fiyatı pozitifse Bulundu döner. Aksi halde ürün eksiklerde ise Eksik, değilse Yok.</summary>
    public (DemetFiyatDurumu Durum, DemetSegmenti Segment, DemetEksigi Eksik) Fiyat(long urunId, decimal miktar)
    {
        if (_urunler.TryGetValue(urunId, out var segs))
        {
            DemetSegmenti? secili = null;
            foreach (var s in segs)
            {
                // With tiers 1→10, 10→9 and 50→8, quantity 12 selects the 10 tier at price 9.
                // Quantity 0.5 selects none and falls through to the missing list.
                if (s.MinMiktar <= miktar) secili = s; else break;
            }
            // Only the chosen tier's price is checked. If it is zero or less, no lower tier is
            // tried.
            if (secili is not null && secili.Fiyat > 0m)
                return (DemetFiyatDurumu.Bulundu, secili, null!);
        }
        // If a product appears more than once in Eksikler, only the first entry is reported.
        var e = Eksikler.FirstOrDefault(x => x.UrunId == urunId);
        // Unused tuple members are null, so callers must branch on Durum before reading them.
        if (e is null) return (DemetFiyatDurumu.Yok, null!, null!);
        return (DemetFiyatDurumu.Eksik, null!, e);
    }

    /// <summary>
    /// With UretimAni at 10:00, a check at 09:56 still passes and one at 09:54 fails.
    /// GecerlilikSonu itself is already invalid.
    /// </summary>
    public static readonly TimeSpan SaatToleransi = TimeSpan.FromMinutes(5);

    /// <summary>Sunucunun PosPriceBundleResponse'unu demete çevirir; bütün segmentler ve
    /// eksikler korunur. Neden alanı doluysa null döner.</summary>
    public static FiyatDemeti? Oku(ZalvoTro.Sozlesme.V1.PosPriceBundleResponse y, DateTimeOffset indirme)
    {
        ArgumentNullException.ThrowIfNull(y);
        // A non-empty Reason rejects the whole response, whatever segments it carries.
        if (y.Reason.Length > 0) return null;
        var liste = y.PriceListUid;
        var ad = y.PriceListName;
        var uretim = Zaman(y.GeneratedAt);
        var sonu = Zaman(y.ValidUntil);
        var surum = y.Version;
        var an = indirme;
        var segs = new List<DemetSegmenti>();
        segs.AddRange(y.Segments.Select(s => new DemetSegmenti(
            s.ProductId, Ondalik(s.MinQuantity),
            Para.Oku(s.Price), Para.Oku(s.PriceExcl), s.VatRate, s.Source)));
        var eks = new List<DemetEksigi>();
        eks.AddRange(y.Missing.Select(m => new DemetEksigi(m.ProductId, m.Reason, m.Message)));
        return new FiyatDemeti(liste, ad, uretim, sonu, surum, an, segs, eks);
    }

    /// <summary>
    /// Unparseable text becomes MinValue, and for ValidUntil that makes Gecerli always false.
    /// </summary>
    private static DateTimeOffset Zaman(string rfc3339)
        => DateTimeOffset.TryParse(rfc3339, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d)
            ? d : DateTimeOffset.MinValue;

    /// <summary>
    /// Unparseable text becomes 0, which turns that segment into a tier that applies to any
    /// non-negative quantity.
    /// </summary>
    private static decimal Ondalik(string metin)
        => decimal.TryParse(metin, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : 0m;
}
