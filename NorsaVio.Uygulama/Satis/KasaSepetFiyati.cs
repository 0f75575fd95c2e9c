/*
 * Builds the basket pricing requests for the back office: Istek for the whole basket and TekSatir
 * for one line. Both copy the basket key, price revision and customer id, send an empty string
 * when no list is chosen, and format quantities through Miktar.
 */
using System.Globalization;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Kasada sepet fiyatı — bkz. ZalvoTro.md § 2.6, § 4.3, § 4.4.</summary>
public static class KasaSepetFiyati
{
    public const string Liste = "liste", Temel = "temel";
    public const string SatirHatalari = "LINE_ERRORS";
    public const int PanelSiniri = 5;

    /// <summary>Fiyatı otomatik ezilmeyecek satırlar: ZalvoTro ürün kaydı dışındaki
    /// (ürün kimliği yok) ve kaynak satır uid'i dolu kalemler.</summary>
    public static bool KapsamDisi(SepetSatiri s)
    {
        ArgumentNullException.ThrowIfNull(s);
        // A line with UrunId 0 is out of scope, and so is one with UrunId 42 and a non-empty
        // KaynakSatirUid. A line with UrunId 42 and a null or empty source uid is priced.
        return s.UrunId <= 0
            || !string.IsNullOrEmpty(s.KaynakSatirUid);
    }

    /// <summary>Carisiz satış ve "Perakende" cari: PARTNER_ID 0 gider (§ 14 #2).</summary>
    public static long CariId(MusteriOzeti? m) => m is null || m.Kod == "PERAKENDE" ? 0 : m.Id;

    /// <summary>/v1/pos/pricing/basket gövdesi — bkz. ZalvoTro.md § 4.3. Hedef
    /// liste boşsa temel fiyat istenir (§ 4.4). Kapsam dışı satırlar istekte de
    /// hiç geçmez.</summary>
    public static PosBasketPriceRequest Istek(SatisSepeti sepet, string? listeUid)
    {
        ArgumentNullException.ThrowIfNull(sepet);
        var istek = new PosBasketPriceRequest
        {
            BasketKey = sepet.SepetAnahtari,
            Revision = sepet.FiyatRevizyonu,
            PriceListUid = listeUid ?? "",
            PartnerId = CariId(sepet.Musteri),
        };
        foreach (var kalem in sepet.Kalemler)
        {
            var s = kalem.Satir();
            // Out-of-scope lines are skipped, so a basket holding only such lines gives a request
            // with no Lines.
            if (!KapsamDisi(s))
                istek.Lines.Add(new PosBasketPriceLine {
                    Key = s.Kimlik, ProductId = s.UrunId, Quantity = Miktar(s.Miktar) });
        }
        return istek;
    }

    /// <summary>Tek satır fiyatlama. Liste seçeneği ve revizyon sepette ne
    /// durumdaysa aynen taşınır.</summary>
    public static PosBasketPriceRequest TekSatir(SatisSepeti sepet, string anahtar, long urunId,
        decimal miktar)
    {
        ArgumentNullException.ThrowIfNull(sepet);
        // Unlike Istek, this sends the given line without the KapsamDisi check and takes the price
        // list from the basket.
        return new()
        {
            BasketKey = sepet.SepetAnahtari,
            Revision = sepet.FiyatRevizyonu,
            PriceListUid = sepet.FiyatListesiUid ?? "",
            PartnerId = CariId(sepet.Musteri),
            Lines = { new PosBasketPriceLine { Key = anahtar, ProductId = urunId, Quantity = Miktar(miktar) } },
        };
    }

    /// <summary>
    /// Invariant culture keeps the decimal point fixed whatever the till's locale, so 1.5 stays
    /// "1.5" and never becomes "1,5".
    /// </summary>
    public static string Miktar(decimal m) => m.ToString(CultureInfo.InvariantCulture);
}
