/*
 * Plans how a sales document's item rows are split over printed pages and where each band sits on
 * them. SayfalamaPlani decides which items each page takes and where the header and the
 * totals-and-footnote tail go; Sayfalar turns that plan into vertical positions; Basim wraps the
 * pages with data and a title.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;

namespace NorsaVio.Uygulama.Evrak;

/// <summary>
/// Evrak yerleşim hesabı.
/// Model &quot;tek kalem = bir satır yüksekliği&quot; varsayımıyla çalışır.
/// </summary>
public static class EvrakYerlesimi
{
    /// <summary>Gövde sayfalamasının SAF planı — hangi sayfa hangi kalemi alır (testlenebilir).</summary>
    public static IReadOnlyList<EvrakSayfaPlani> SayfalamaPlani(EvrakTasarimi t, int kalemSayisi)
    {
        ArgumentNullException.ThrowIfNull(t);
        // All heights are millimetres, and the tail counts the totals and footnote bands together.
        double icerik = t.IcerikYuksekligi;
        double kuyruk = t.Bantlar.Toplam.YukMm + t.Bantlar.Dipnot.YukMm;
        // Only the first page also loses the header band.
        double gbBasliksiz = icerik - t.Bantlar.Baslik.YukMm - t.Tablo.BaslikYukMm;
        double gbBasliksizGovde = icerik - t.Tablo.BaslikYukMm;
        // Row height is floored at 1 so the capacity stays finite.
        double satir = Math.Max(1, t.Tablo.SatirYukMm);

        var sayfalar = new List<EvrakSayfaPlani>();
        int kalan = kalemSayisi;
        int bas = 0;
        bool baslik = true;
        do
        {
            double gb = baslik ? gbBasliksiz : gbBasliksizGovde;
            // Example: 200 mm of body with 8 mm rows gives 25 rows, and negative space gives zero.
            int kapasite = (int)Math.Max(0, Math.Floor(gb / satir));
            int adet = Math.Min(kalan, kapasite);
            int kalanSonra = kalan - adet;
            double govde = adet * satir;
            // The tail joins only the last items, e.g. 20 rows of 8 mm in 200 mm leave 40 mm,
            // enough for a 30 mm total plus a 10 mm footnote.
            bool kuyrukSigar = kalanSonra == 0 && gb - govde >= kuyruk;
            sayfalar.Add(new EvrakSayfaPlani(bas, adet, baslik, kuyrukSigar));
            bas += adet;
            kalan = kalanSonra;
            baslik = false;
            if (kalan == 0)
            {
                if (kuyrukSigar) break;
                // kalemler bitti ama kuyruk sığmadı — son sayfaya kalemsiz kuyruk sayfası
                sayfalar.Add(new EvrakSayfaPlani(bas, 0, false, true));
                break;
            }
        } while (sayfalar.Count <= kalemSayisi + 2);
        return sayfalar;
    }

    /// <summary>Gövde sayfalarına satır numaralı bloklar + kuyruk konumlarını dağıtır.</summary>
    public static IReadOnlyList<EvrakSayfasi> Sayfalar(EvrakTasarimi t, int kalemSayisi)
    {
        ArgumentNullException.ThrowIfNull(t);
        IReadOnlyList<EvrakSayfaPlani> plan = SayfalamaPlani(t, kalemSayisi);
        var sayfalar = new List<EvrakSayfasi>(plan.Count);
        for (int idx = 0; idx < plan.Count; idx++)
        {
            EvrakSayfaPlani p = plan[idx];
            // y runs down from the top of the content area, past each placed band and row.
            double y = 0;
            double? basligiY = null, tabloBaslikY = null, kuyrukY = null, kuyrukTepeY = null;
            var blok = new List<(int KalemIndex, double Y)>();
            if (p.BaslikVar)
            {
                basligiY = y;
                y += t.Bantlar.Baslik.YukMm;
            }
            // Boş kalem listesinde de (yalnız kuyruklu sayfa) tablo başlığı çizilir.
            if (p.KalemAdet > 0 || kalemSayisi == 0)
            {
                tabloBaslikY = y;
                y += t.Tablo.BaslikYukMm;
                for (int i = 0; i < p.KalemAdet; i++)
                {
                    blok.Add((p.KalemBaslangic + i, y));
                    y += t.Tablo.SatirYukMm;
                }
            }
            if (p.KuyrukVar)
            {
                // The tail follows the last row, while kuyrukTepeY pins the footnote's top to the
                // content bottom.
                kuyrukY = y;
                kuyrukTepeY = t.IcerikYuksekligi - t.Bantlar.Dipnot.YukMm;
            }
            sayfalar.Add(new EvrakSayfasi(idx + 1, plan.Count, p, basligiY, tabloBaslikY,
                blok, kuyrukY, kuyrukTepeY));
        }
        return sayfalar;
    }

    /// <summary>Tasarım + veri → basılmaya hazır ara temsil.</summary>
    public static EvrakBasimi Basim(EvrakTasarimi t, EvrakVerisi veri, string? baslik = null)
    {
        ArgumentNullException.ThrowIfNull(t);
        ArgumentNullException.ThrowIfNull(veri);
        // Without a title, the document type's name is used.
        return new EvrakBasimi(t, veri, Sayfalar(t, veri.Kalemler.Count),
            baslik ?? EvrakSabitleri.TipAdi(t.Evrak));
    }

    /// <summary>&quot;Örnek çıktı&quot; özelliği için örnek veriyle belge.</summary>
    public static EvrakBasimi OrnekBasim(EvrakTasarimi t)
    {
        ArgumentNullException.ThrowIfNull(t);
        // Uses sample data for the design's document type.
        return Basim(t, EvrakVerisi.Ornek(t.Evrak), EvrakSabitleri.TipAdi(t.Evrak) + " Önizleme");
    }
}
