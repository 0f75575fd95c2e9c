/*
 * Builds a promotion request from a basket's eligible lines and a signature string that changes
 * when lines, basket discounts, coupon, return flag or customer change. It also reads the response
 * back into per-line discount shares and an optional promotion.
 */
using System.Globalization;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

public static class SepetKampanyasi
{
    public static PosPromotionResolveRequest Istek(Sepet c, long kanalId, long cariId)
    {
        ArgumentNullException.ThrowIfNull(c);
        var istek = new PosPromotionResolveRequest
        {
            SalesChannelId = kanalId,
            PartnerId = cariId,
            CurCode = 0,
            ShippingFee = "0",
            CouponCode = c.KuponKod
        };
        foreach (var satir in c.Satirlar.Where(Aday))
        {
            var brut = SepetHesap.Yuvarla(SepetHesap.SatirBrut(satir));
            // The net amount is derived from the rounded gross and then rounded again. For
            // example, a gross of 118 at 18 VAT gives 118 / 1.18 = 100.
            var net = SepetHesap.Yuvarla(brut / (1 + satir.KdvOrani / 100m));
            istek.Lines.Add(new PosPromotionLine
            {
                Key = satir.Kimlik,
                Net = Para.Yaz(net),
                Gross = Para.Yaz(brut),
                VatRate = satir.KdvOrani.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture),
                Quantity = (double)satir.Miktar
            });
        }
        return istek;
    }

    /// <summary>
    /// A line is eligible only with a positive quantity and price, and with either no discount or a
    /// discount sourced from a campaign.
    /// </summary>
    public static bool Aday(SepetSatiri s) =>
        s.Miktar > 0 && s.Fiyat > 0
        && (s.IndirimTip == IndirimTip.Yok || s.IndirimKaynak == IndirimKaynak.Kampanya);

    public static string Imza(Sepet c, long cariId)
    {
        ArgumentNullException.ThrowIfNull(c);
        // Each line becomes key:quantity:price:, followed by type/value only when the discount is
        // basket-sourced. Invariant culture keeps the decimal separator the same on every machine.
        var gövde = string.Join('|', c.Satirlar.Select(s =>
            $"{s.Kimlik}:{s.Miktar.ToString(CultureInfo.InvariantCulture)}:{s.Fiyat.ToString(CultureInfo.InvariantCulture)}:"
            + (s.IndirimKaynak != IndirimKaynak.Sepet || s.IndirimTip == IndirimTip.Yok
                ? ""
                : $"{(int)s.IndirimTip}/{s.IndirimDeger.ToString(CultureInfo.InvariantCulture)}")));
        return gövde + "#" + c.KuponKod + "#" + c.Iade + "#" + cariId.ToString(CultureInfo.InvariantCulture);
    }

    public static IReadOnlyDictionary<string, decimal> Paylar(PosPromotionResolveResponse y)
    {
        ArgumentNullException.ThrowIfNull(y);
        // Shares with the same line key are summed into one discount per key.
        return y.Shares.GroupBy(p => p.Key).ToDictionary(g => g.Key, g => g.Sum(p => Para.Oku(p.Discount)));
    }

    public static SepetPromosyonu? Promosyon(PosPromotionResolveResponse y)
    {
        ArgumentNullException.ThrowIfNull(y);
        // An empty promotion uid means no promotion, so the method returns null.
        return y.PromotionUid.Length == 0
            ? null
            : new(y.PromotionUid, y.PromotionName, Para.Oku(y.Discount));
    }
}
