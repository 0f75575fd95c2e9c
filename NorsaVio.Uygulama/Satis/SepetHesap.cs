/*
 * Computes cart totals from each line's raw price and quantity. A line's gross minus its line
 * discount gives its net, the nets sum to a subtotal, and a receipt-wide discount taken from that
 * subtotal gives the payable total. Only percentage discounts are rounded; every other sum keeps
 * full precision. BirlestirmeIndeksi separately scans the lines for one that a newly added product
 * can merge into. The breakdown records only carry computed values.
 */
namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Sepet toplamları. Yuvarlama AwayFromZero ile yapılır (Math.Round'un varsayılan Banker's
/// yuvarlaması yerine).
///
/// Tutar hesabı satırın ham fiyatına (<see cref="SepetSatiri.Fiyat"/>) dayanır.
///
/// Satır indirimi: Yuzde → Yuvarla(Brüt × (min(Oran,100)/100)), Tutar → min(Değer, Brüt),
/// <see cref="IndirimTip.Bedava"/> → satırın brüt tamamı. Fiş-çapı indirimde Bedava kullanılmaz
/// (yalnız Yuzde/Tutar).
/// </summary>
public static class SepetHesap
{
    // 2 hane + AwayFromZero; sıfır sonuç düz sıfıra normalize edilir
    public static decimal Yuvarla(decimal v)
    {
        // With AwayFromZero, 2.345 becomes 2.35 and -2.345 becomes -2.35, where banker's rounding
        // would give 2.34 and -2.34.
        var s1 = Math.Round(v * decimal.One, 2, MidpointRounding.AwayFromZero);
        // A result that rounds to zero, such as -0.004, is returned as plain decimal.Zero, without
        // a sign or trailing decimals.
        return s1 == decimal.Zero ? decimal.Zero : s1;
    }

    public static decimal Yuvarla4(decimal v)
    {
        // Same rule at four decimals, so 1.23455 becomes 1.2346.
        var s1 = Math.Round(v * decimal.One, 4, MidpointRounding.AwayFromZero);
        return s1 == decimal.Zero ? decimal.Zero : s1;
    }

    // ---- Satır toplamları (ham fiyat × adet, gösterim yuvarlaması yok) ----------
    public static decimal SatirBrut(SepetSatiri s) => s.Fiyat * s.Miktar;

    public static decimal SatirIndirim(SepetSatiri s)
    {
        var brut = SatirBrut(s);
        // For price 12.50 and quantity 3 the gross is 37.50. Yuzde 10 gives 3.75, Tutar 50 is
        // capped to 37.50, and Bedava gives 37.50. Percentages above 100 count as 100, and any
        // other type gives 0.
        return s.IndirimTip switch
        {
            IndirimTip.Yuzde => Yuvarla(brut * (Math.Min(s.IndirimDeger, 100m) / 100m)),
            IndirimTip.Tutar => s.IndirimDeger > brut ? brut : s.IndirimDeger,
            IndirimTip.Bedava => brut,
            _ => 0m,
        };
    }

    /// <summary>Satırın net toplamı (brüt − satır indirimi).</summary>
    public static decimal SatirTutar(SepetSatiri s) => SatirBrut(s) - SatirIndirim(s);

    /// <summary>
    /// Sums the line nets, so an empty cart gives 0 and every total derived from this is also 0.
    /// </summary>
    public static decimal AraToplam(Sepet c) => c.Satirlar.Sum(SatirTutar);

    /// <summary>Fiş-çapı indirim; ara toplam üzerinden hesaplanır ve ara toplamı aşamaz.</summary>
    public static decimal FisIndirim(Sepet c)
    {
        var ara = AraToplam(c);
        // Uses the same caps as the line discount, but against the subtotal. For example, a
        // subtotal of 200 with Yuzde 15 gives 30. Bedava falls to the default case here and yields
        // 0.
        return c.IndirimTip switch
        {
            IndirimTip.Yuzde => Yuvarla(ara * (Math.Min(c.IndirimDeger, 100m) / 100m)),
            IndirimTip.Tutar => c.IndirimDeger > ara ? ara : c.IndirimDeger,
            _ => 0m,
        };
    }

    /// <summary>Fişin ödenen net toplamı (satır ve fiş indirimleri düşülmüş);
    /// fiş-çapı indirimi bunun hesabına girer, satırlara dağıtılmaz.</summary>
    public static decimal Toplam(Sepet c) => AraToplam(c) - FisIndirim(c);

    /// <summary>İndirimden önce brüt satır toplamı.</summary>
    public static decimal BrutToplam(Sepet c) => c.Satirlar.Sum(SatirBrut);

    /// <summary>Tüm indirim kalemleri (satır indirimleri + fiş indirimi).</summary>
    public static decimal ToplamIndirim(Sepet c) => BrutToplam(c) - Toplam(c);

    /// <summary>Sepetteki toplam adet.</summary>
    public static decimal AdetSayisi(Sepet c) => c.Satirlar.Sum(s => s.Miktar);

    /// <summary>Sepete ürün eklendiğinde aynı ürünün birleştirilebilir satırının indeksi (yoksa -1).
    /// Fiyatı, lotu farklı olan, seri atamalı ya da manuel indirimli satırlar birleştirilmez.</summary>
    public static int BirlestirmeIndeksi(IReadOnlyList<SepetSatiri> satirlar, long urunId, string ad, decimal fiyat, string? lotNo = null)
    {
        // Aynı ürünün farklı lotu birleştirilmez; seri atamalı satır hiç birleşmez.
        var bLotNo = lotNo ?? "";
        // Returns the first qualifying index in list order, so the earliest matching line receives
        // the merge.
        for (var i = 0; i < satirlar.Count; i++)
        {
            var s = satirlar[i];
            if (s.Fiyat != fiyat) continue;
            if ((s.LotNo ?? "") != bLotNo) continue;
            if (s.SeriNolar.Count > 0) continue;  // serili satır birleşmez
            // Lines with no discount, or with a discount from a source other than Manuel, can
            // still merge.
            if (s.IndirimTip != IndirimTip.Yok && s.IndirimKaynak == IndirimKaynak.Manuel) continue;
            // Ürün kimliği yoksa (uygulama-üretimi özel satır) ad eşleşmesi
            bool eslesme = urunId > 0 ? s.UrunId == urunId : (s.UrunId == 0 && s.Ad == ad);
            // A positive urunId matches by id alone. Otherwise only lines with id 0 and the same
            // name match.
            if (eslesme) return i;
        }
        // Also returned for an empty list.
        return -1;
    }
}

/// <summary>Satır başına KDV kırılımı: brüt, indirim, matrah, KDV, KDV dahil tutar ve net birim fiyat.</summary>
public sealed record SatirKirilim
{
    /// <summary>Kırılımın ait olduğu satır.</summary>
    public required SepetSatiri Satir { get; init; }
    public required decimal Brut { get; init; }
    public required decimal Indirim { get; init; }

    /// <summary>Net KDV hariç tutar.</summary>
    public required decimal Matrah { get; init; }
    public required decimal Kdv { get; init; }
    public required decimal KdvDahil { get; init; }
    public required decimal NetBirimFiyat { get; init; }
}

/// <summary>Fiş geneli KDV kırılımı: satır kırılımları ve toplamları.</summary>
public sealed record FisKirilim
{
    public required IReadOnlyList<SatirKirilim> Satirlar { get; init; }
    public required decimal ToplamMatrah { get; init; }
    public required decimal ToplamKdv { get; init; }
    public required decimal ToplamKdvDahil { get; init; }

    public required decimal BrutMatrah { get; init; }
    public required decimal BrutToplam { get; init; }
    public required decimal ToplamIndirim { get; init; }
}
