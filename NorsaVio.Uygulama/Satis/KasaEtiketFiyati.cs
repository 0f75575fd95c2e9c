/*
 * Resolves label prices for a set of product ids. It asks the server first with a basket that
 * holds one unit of each product. It falls back to the cached bundle only when the server is
 * unreachable or no query is given. The result has exactly one entry per distinct product; each
 * starts as null and is filled only with a found price.
 */
using Google.Protobuf;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

/// <summary> Etiket fiyatlamasi: once sunucu sorulur (<paramref name="sorgu"/>); sunucuya ag hatasi yuzunden
/// ulasilamazsa ya da sorgu yoksa, carisiz satista gecerli <paramref name="demet"/> kullanilir. Bulunamayan
/// urunun fiyati null kalir. </summary>
public static class KasaEtiketFiyati
{
    public static async Task<IReadOnlyDictionary<long, decimal?>> CozAsync(IReadOnlyCollection<long> urunler,
        string listeUid, long cariId, Func<PosBasketPriceRequest, Task<PosBasketPriceResponse>>? sorgu,
        FiyatDemeti? demet, DateTimeOffset simdi)
    {
        ArgumentNullException.ThrowIfNull(urunler);
        // Duplicates collapse into one key, and every key starts null so callers can see which
        // products stayed unpriced.
        var sonuc = urunler.Distinct().ToDictionary(id => id, _ => (decimal?)null);
        if (sonuc.Count == 0) return sonuc;
        if (sorgu is not null)
        {
            var istek = new PosBasketPriceRequest { BasketKey = "etiket", PriceListUid = listeUid, PartnerId = cariId };
            foreach (var id in sonuc.Keys)
                istek.Lines.Add(new PosBasketPriceLine { Key = id.ToString(System.Globalization.CultureInfo.InvariantCulture), ProductId = id, Quantity = "1" });
            // A network failure falls through to the cache below. Any other failure except out of
            // memory returns the all-null result without consulting the cache.
            try
            {
                var cevap = await sorgu(istek);
                foreach (var satir in cevap.Lines)
                    // Gerekceyle donen satir fiyatlanmaz.
                    if (satir.Reason.Length == 0)
                    {
                        var fiyat = Sunucu.Para.OkuIsteğeBagli(satir.Price); // 0 fiyat etikete yazilmaz
                        if (fiyat is > 0m) sonuc[satir.ProductId] = fiyat.Value;
                    }
                return sonuc;
            }
            catch (Exception ex) when (Sunucu.AgHatasi.Mi(ex)) { }
            catch (Exception ex) when (ex is not OutOfMemoryException) { return sonuc; }
        }
        // The cache is used only for sales without a partner (cariId 0) and only while the bundle
        // is valid at simdi, so an offline partner sale stays unpriced.
        if (cariId == 0 && demet is not null && demet.Gecerli(simdi))
            foreach (var id in sonuc.Keys.ToList())
            {
                // Keys are copied to a list because entries are rewritten during the loop. A
                // product is priced only when the bundle reports Bulundu with a segment for
                // quantity 1.
                var (durum, segment, _) = demet.Fiyat(id, 1m);
                if (durum == DemetFiyatDurumu.Bulundu && segment is not null) sonuc[id] = segment.Fiyat;
            }
        return sonuc;
    }
}
