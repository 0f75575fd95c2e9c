/*
 * Payment arithmetic for a sale: amount paid, amount remaining, overpayment, how much overpayment
 * goes back as cash change, and the payment lines for the document after change is taken off.
 * ParaUstu feeds both NakitDisiFazla and BelgeOdemeleri. Differences pass through
 * SepetHesap.Yuvarla before being compared.
 */
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Uygulama.Satis;

public sealed record OdemeSatiri(
    OdemeYontemi Yontem,
    decimal Tutar,
    long HesapId,
    string HesapUid = "",
    string Aciklama = "");

/// <summary>
/// Tahsilat hesapları: ödenen, kalan, para üstü ve belgeye yazılacak ödemeler.
/// </summary>
public static class Tahsilat
{
    /// <summary>Vardiya kasası (nakit) > Mağaza.Kasa > kullanıcı > ilk kasa.</summary>
    public static HesapOzeti? NakitOnSecimi(
        IReadOnlyList<HesapOzeti> kasalar, long vardiyaKasaId, string magazaYildizliUid, long kullaniciVarsayilanId)
    {
        ArgumentNullException.ThrowIfNull(kasalar);

        // Each lookup is skipped when its key is unset, meaning an id that is not positive or an
        // empty UID. The result is null only when kasalar is empty.
        return kasalar.FirstOrDefault(h => vardiyaKasaId > 0 && h.Id == vardiyaKasaId)
            ?? kasalar.FirstOrDefault(h => !string.IsNullOrEmpty(magazaYildizliUid) && h.Uid == magazaYildizliUid)
            ?? kasalar.FirstOrDefault(h => kullaniciVarsayilanId > 0 && h.Id == kullaniciVarsayilanId)
            ?? kasalar.FirstOrDefault();
    }

    public static decimal Odenen(IEnumerable<OdemeSatiri> odemeler)
    {
        return odemeler.Sum(o => o.Tutar);
    }

    public static decimal Kalan(decimal toplam, IEnumerable<OdemeSatiri> odemeler)
    {
        // Overpayment gives 0, not a negative remainder.
        return Math.Max(0m, SepetHesap.Yuvarla(toplam - Odenen(odemeler)));
    }

    /// <summary>Fazla ödemenin en çok nakit kadarı para üstü olarak verilir.</summary>
    public static decimal ParaUstu(decimal toplam, IReadOnlyList<OdemeSatiri> odemeler)
    {
        decimal fazla = SepetHesap.Yuvarla(Odenen(odemeler) - toplam);
        if (fazla <= 0m)
        {
            return 0m;
        }

        decimal nakit = odemeler
            .Where(o => o.Yontem == OdemeYontemi.Nakit)
            .Sum(o => o.Tutar);

        // Change is capped by the cash paid. With total 100, card 80 and cash 50, overpayment is
        // 30 and change is 30. With card 120 and cash 10, change is only 10.
        return Math.Min(fazla, nakit);
    }

    public static decimal NakitDisiFazla(decimal toplam, IReadOnlyList<OdemeSatiri> odemeler)
    {
        // This is the overpayment that cannot go back as change, for example 20 in the card 120
        // plus cash 10 case.
        return Math.Max(0m, SepetHesap.Yuvarla(Odenen(odemeler) - toplam) - ParaUstu(toplam, odemeler));
    }

    /// <summary>Para üstü, sondan başlayarak nakit satırlarından düşülür.</summary>
    public static IReadOnlyList<OdemeSatiri> BelgeOdemeleri(decimal toplam, IReadOnlyList<OdemeSatiri> odemeler)
    {
        ArgumentNullException.ThrowIfNull(odemeler);

        decimal dusulecek = ParaUstu(toplam, odemeler);
        if (dusulecek <= 0m)
        {
            // The caller's own list is returned, not a copy.
            return odemeler;
        }

        List<OdemeSatiri> satirlar = odemeler.ToList();
        // Walks backwards so the latest cash lines absorb change first. With cash 20 then cash 50
        // and change 30, the lines become 20 and 20. Lines reduced to zero stay in the list.
        for (int i = satirlar.Count - 1; i >= 0 && dusulecek > 0m; i--)
        {
            OdemeSatiri satir = satirlar[i];
            if (satir.Yontem != OdemeYontemi.Nakit || satir.Tutar <= 0m)
            {
                continue;
            }

            decimal pay = Math.Min(satir.Tutar, dusulecek);
            satirlar[i] = satir with { Tutar = SepetHesap.Yuvarla(satir.Tutar - pay) };
            dusulecek -= pay;
        }

        return satirlar;
    }

    /// <summary>
    /// Maps onto the server's method codes. Methods not listed, such as MobilOdeme, give null.
    /// </summary>
    public static int? SunucuYontemi(OdemeYontemi y) => y switch
    {
        OdemeYontemi.Nakit => 1,
        OdemeYontemi.HediyeCeki => 1,
        OdemeYontemi.Kart => 2,
        OdemeYontemi.YemekKarti => 2,
        OdemeYontemi.Havale => 3,
        _ => null,
    };

    public static bool KartMi(OdemeYontemi y)
    {
        return y is OdemeYontemi.Kart or OdemeYontemi.YemekKarti or OdemeYontemi.MobilOdeme;
    }
}
