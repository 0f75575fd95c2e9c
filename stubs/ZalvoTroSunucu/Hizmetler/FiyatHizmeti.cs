/*
 * FiyatServisi: prices at the till. KasaSepetiFiyatla prices a basket's lines from the saved price
 * list it names (or, with no list, from the cards' own prices): the tier of the line's quantity on
 * today's date, VAT-inclusive and -exclusive, with the layer it came from. A list that is missing,
 * inactive, out of its period or not offered at the till makes the basket not applicable with that
 * reason; a line that cannot be priced carries its reason and makes the basket LINE_ERRORS.
 * SepetPromosyonCoz picks, among the saved promotions (the data file's; none unless saved) that
 * are active, in their period, for the channel, within their usage limit and met by the basket's
 * subtotal and quantity, the one giving the largest discount: automatic ones, or the one whose
 * code is the coupon entered. Discount type 1 is a percentage of the subtotal, 2 an amount, 3 free
 * shipping; the discount is shared over the lines by their gross amounts, and each line's share is
 * sent net of the line's VAT, which the till adds back.
 */
using System.Globalization;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class FiyatHizmeti(Depo depo) : FiyatServisi.FiyatServisiBase
{
    public override Task<PosBasketPriceResponse> KasaSepetiFiyatla(PosBasketPriceRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var bugun = DateOnly.FromDateTime(DateTime.Now);
            var yanit = new PosBasketPriceResponse
            {
                BasketKey = request.BasketKey, Revision = request.Revision, PriceListUid = request.PriceListUid,
                ComputedAt = DateTimeOffset.UtcNow.ToString("O", CultureInfo.InvariantCulture), Applicable = true,
            };
            PriceList? liste = null;
            if (request.PriceListUid.Length > 0)
            {
                liste = v.FiyatListeleri.FirstOrDefault(l => l.Uid == request.PriceListUid);
                var (neden, mesaj) = liste switch
                {
                    null => ("LIST_NOT_FOUND", "Fiyat listesi bulunamadı."),
                    { Status: false } => ("LIST_INACTIVE", "Fiyat listesi pasif."),
                    _ when !Fiyatlama.DonemIcinde(liste, bugun) => ("LIST_OUT_OF_PERIOD", "Fiyat listesi dönemi dışında."),
                    { ShowInQuickSale: false } => ("LIST_NOT_OFFERED", "Fiyat listesi kasada sunulmuyor."),
                    _ => ("", ""),
                };
                yanit.PriceListName = liste?.Name ?? "";
                if (neden.Length > 0)
                {
                    (yanit.Applicable, yanit.Reason, yanit.Message) = (false, neden, mesaj);
                    return yanit;
                }
            }
            foreach (var s in request.Lines)
            {
                var satir = new PosBasketPriceResult { Key = s.Key, ProductId = s.ProductId };
                yanit.Lines.Add(satir);
                var urun = v.Urunler.FirstOrDefault(p => p.Id == s.ProductId);
                if (urun is null || Tutar.Oku(s.Quantity) is not { } miktar)
                {
                    (satir.Reason, satir.Message) = ("PRICE_UNRESOLVED", urun is null ? "Ürün bulunamadı." : "Miktar okunamadı.");
                    continue;
                }
                var f = Fiyatlama.Coz(v, liste, urun, miktar, bugun);
                satir.Source = f.Katman;
                if (f.Fiyat is not { } fiyat)
                    (satir.Reason, satir.Message) = ("FORMULA_ERROR", f.Hata);
                else if (fiyat <= 0)
                    (satir.Reason, satir.Message) = ("ZERO_PRICE", $"'{urun.Name}' ürününün fiyatı sıfır.");
                else
                {
                    satir.Price = Tutar.Yaz(Fiyatlama.Dahil(fiyat, urun));
                    satir.PriceExcl = Tutar.Yaz(Fiyatlama.Haric(fiyat, urun));
                    satir.VatRate = urun.VatRate.ToString(CultureInfo.InvariantCulture);
                }
            }
            var fiyatli = yanit.Lines.Where(l => l.Reason.Length == 0).ToList();
            yanit.FromListCount = fiyatli.Count(l => l.Source == Fiyatlama.Liste);
            yanit.FromBaseCount = fiyatli.Count(l => l.Source == Fiyatlama.Temel);
            if (fiyatli.Count < yanit.Lines.Count)
                (yanit.Applicable, yanit.Reason, yanit.Message) = (false, "LINE_ERRORS", "Bazı satırların fiyatı çözülemedi.");
            return yanit;
        }));

    public override Task<PosPromotionResolveResponse> SepetPromosyonCoz(PosPromotionResolveRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var kupon = request.CouponCode.Trim();
            var yanit = new PosPromotionResolveResponse { CouponEntered = kupon.Length > 0 };
            var bugun = DateOnly.FromDateTime(DateTime.Now).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            var kanal = v.Kanallar.FirstOrDefault(k => k.Id == request.SalesChannelId)?.Uid ?? "";
            var araToplam = request.Lines.Sum(l => Tutar.Oku(l.Gross) ?? 0);
            var miktar = (decimal)request.Lines.Sum(l => l.Quantity);
            var adaylar = v.Promosyonlar.Where(p =>
                    p.Status && p.PartnerGroupUid.Length == 0
                    && (p.IsAutomatic || kupon.Length > 0 && string.Equals(p.Code, kupon, StringComparison.OrdinalIgnoreCase))
                    && (p.ChannelUid.Length == 0 || p.ChannelUid == kanal)
                    && (p.ValidFrom.Length == 0 || string.CompareOrdinal(p.ValidFrom, bugun) <= 0)
                    && (p.ValidTo.Length == 0 || string.CompareOrdinal(p.ValidTo, bugun) >= 0)
                    && (p.UsageLimit <= 0 || p.UsedCount < p.UsageLimit)
                    && araToplam >= (Tutar.Oku(p.MinSubtotal) ?? decimal.MaxValue)
                    && miktar >= (Tutar.Oku(p.MinQuantity) ?? decimal.MaxValue))
                .Select(p => (Promosyon: p, Indirim: Indirim(p, araToplam)))
                .OrderByDescending(a => a.Indirim).ThenByDescending(a => a.Promosyon.DiscountType == 3)
                .ToList();
            yanit.CouponValid = adaylar.Any(a => !a.Promosyon.IsAutomatic);
            if (adaylar.Count == 0 || araToplam <= 0) return yanit;
            var (secilen, indirim) = adaylar[0];
            yanit.PromotionUid = secilen.Uid;
            yanit.PromotionName = secilen.Name;
            yanit.Discount = Tutar.Yaz(indirim);
            yanit.FreeShipping = secilen.DiscountType == 3;
            var kalan = indirim;
            for (var i = 0; i < request.Lines.Count && indirim > 0; i++)
            {
                var l = request.Lines[i];
                var pay = i == request.Lines.Count - 1 ? kalan
                    : Math.Round(indirim * (Tutar.Oku(l.Gross) ?? 0) / araToplam, 2, MidpointRounding.AwayFromZero);
                kalan -= pay;
                // Four decimals, so the till's gross of the net share rounds back to the share.
                var net = Math.Round(pay / (1 + (Tutar.Oku(l.VatRate) ?? 0) / 100), 4, MidpointRounding.AwayFromZero);
                yanit.Shares.Add(new PosPromotionShare { Key = l.Key, Discount = net.ToString(CultureInfo.InvariantCulture) });
            }
            return yanit;
        }));

    /// <summary>Türü 1 yüzde, 2 tutar (ara toplamı geçmez), 3 ücretsiz kargo (tutar indirimi yok).</summary>
    private static decimal Indirim(Promotion p, decimal araToplam)
    {
        var deger = Tutar.Oku(p.Value) ?? 0;
        return Math.Round(p.DiscountType switch
        {
            1 => araToplam * deger / 100,
            2 => Math.Min(deger, araToplam),
            _ => 0,
        }, 2, MidpointRounding.AwayFromZero);
    }
}
