/*
 * Splits a basket Sepet into per-line receipt amounts. Each line's own discount plus a
 * proportional share of the receipt discount is taken from its gross. The lines' VAT-inclusive
 * amounts are then reconciled to the rounded basket total, and net amount and VAT are backed out
 * of each by its rate. Working values sit in parallel arrays indexed like c.Satirlar, and the
 * receipt totals are summed from the built SatirKirilim rows.
 */
using System.Collections.Generic;
using System.Linq;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Fişin satırlara dökülmüş hâli — <see cref="Kirilim.Coz"/> üretir.</summary>
/// <remarks>
/// <para>Fiş indirimi satırlara, satırın indirim sonrası tutarıyla orantılı dağıtılır. Satır
/// toplamları ile fiş toplamı arasındaki yuvarlama farkı, net tutarı en büyük satıra eklenir.</para>
/// </remarks>
public static class Kirilim
{
    /// <summary>Bir fişi satırlara böler. Fişte iskonto varsa onu satırlara <b>yeniden dağıtır</b>.</summary>
    public static FisKirilim Coz(Sepet c)
    {
        int n = c.Satirlar.Count;
        decimal araToplam = SepetHesap.AraToplam(c);
        decimal fisIndirim = SepetHesap.FisIndirim(c);
        decimal hedef = SepetHesap.Yuvarla(SepetHesap.Toplam(c));

        var brut = new decimal[n];
        var indirim = new decimal[n];
        var kdvDahil = new decimal[n];
        var dagilan = new decimal[n];

        for (int i = 0; i < n; i++)
        {
            var s = c.Satirlar[i];
            brut[i] = SepetHesap.SatirBrut(s);
            var satirIndirim = SepetHesap.SatirIndirim(s);
            // dagilan holds the line net after its own discount; it weights the receipt-discount
            // share and later picks the line that absorbs rounding. Nets of 60 and 40, a receipt
            // discount of 20 and an araToplam of 100 give shares of 12 and 8.
            dagilan[i] = brut[i] - satirIndirim;

            // Fiş indirimi kalemlere net tutarlarıyla orantılı düşer; ara toplam sıfırsa
            // paylaştıracak bir şey yoktur.
            decimal payiFis = araToplam > decimal.Zero
                 ? SepetHesap.Yuvarla(dagilan[i] * fisIndirim / araToplam)
                 : decimal.Zero;
            // The rounded share joins the line's own discount, so indirim is the line's whole
            // discount and kdvDahil is gross minus that.
            indirim[i] = SepetHesap.Yuvarla(satirIndirim + payiFis);
            kdvDahil[i] = SepetHesap.Yuvarla(brut[i] - indirim[i]);

            // İndirim brütü aşarsa satır sıfırlanır ve brütün tamamı indirim sayılır.
            if (kdvDahil[i] < decimal.Zero || decimal.IsNegative(kdvDahil[i]))
            {
                kdvDahil[i] = decimal.Zero;
                indirim[i] = SepetHesap.Yuvarla(brut[i]);
            }
        }

        // Yuvarlama farkı (fiş toplamı ile satır toplamları arasındaki) net tutarı en büyük
        // kalemin üzerine eklenir; satır ve indirim sıfırın altına düşmez.
        if (n > 0)
        {
            // Shares are rounded one by one, so the summed kdvDahil can differ from hedef; fark
            // carries that difference onto a single line.
            decimal fark = SepetHesap.Yuvarla(hedef - kdvDahil.Sum());
            if (fark != decimal.Zero)
            {
                // Strict comparison keeps the earliest line when several tie for the largest
                // dagilan.
                int en = 0;
                for (int i = 1; i < n; i++)
                    if (dagilan[i] > dagilan[en]) en = i;
                decimal kdvDahilYeni = SepetHesap.Yuvarla(kdvDahil[en] + fark);
                if (kdvDahilYeni < decimal.Zero || decimal.IsNegative(kdvDahilYeni)) kdvDahilYeni = decimal.Zero;
                kdvDahil[en] = kdvDahilYeni;
                // The discount is recomputed from the gross so that brut minus indirim matches the
                // adjusted kdvDahil.
                indirim[en] = SepetHesap.Yuvarla(brut[en] - kdvDahilYeni);
                if (indirim[en] < decimal.Zero || decimal.IsNegative(indirim[en])) indirim[en] = decimal.Zero;
            }
        }

        var satirlar = new List<SatirKirilim>(n);
        for (int i = 0; i < n; i++)
        {
            // gecim is the VAT multiplier: kdvDahil 120 at KdvOrani 20 gives gecim 1.2, matrah 100
            // and Kdv 20, Kdv being the remainder so the two add back to kdvDahil.
            decimal gecim = decimal.One + c.Satirlar[i].KdvOrani / 100m;
            decimal matrah = SepetHesap.Yuvarla(kdvDahil[i] / gecim);
            satirlar.Add(new SatirKirilim
            {
                Satir = c.Satirlar[i],
                Brut = SepetHesap.Yuvarla(brut[i]),
                Indirim = indirim[i],
                Matrah = matrah,
                Kdv = SepetHesap.Yuvarla(kdvDahil[i] - matrah),
                KdvDahil = kdvDahil[i],
                NetBirimFiyat = SepetHesap.Yuvarla4(c.Satirlar[i].Fiyat / gecim),
            });
        }

        // Total VAT is taken as the difference of the rounded totals, not a sum of line Kdv
        // values.
        decimal toplamMatrah = SepetHesap.Yuvarla(satirlar.Sum(r => r.Matrah));
        decimal toplamKdvDahil = SepetHesap.Yuvarla(satirlar.Sum(r => r.KdvDahil));
        decimal toplamKdv = SepetHesap.Yuvarla(toplamKdvDahil - toplamMatrah);
        return new FisKirilim
        {
            Satirlar = satirlar,
            ToplamMatrah = toplamMatrah,
            ToplamKdv = toplamKdv,
            ToplamKdvDahil = toplamKdvDahil,
            // KDV'siz brüt matrah: her satırın brütü kendi KDV oranına bölünüp yuvarlanarak toplanır.
            BrutMatrah = SepetHesap.Yuvarla(satirlar.Sum(r => SepetHesap.Yuvarla(r.Brut / (decimal.One + r.Satir.KdvOrani / 100m)))),
            BrutToplam = SepetHesap.Yuvarla(satirlar.Sum(r => r.Brut)),
            ToplamIndirim = SepetHesap.Yuvarla(satirlar.Sum(r => r.Indirim)),
        };
    }
}
