/*
 * Splits an already laid-out box tree into page-height slices and draws each slice onto a canvas
 * whose units are millimetres. The constructor works out the content area and runs Sayfala once,
 * and every later call reads the stored slices. SayfaCiz is the single drawing path: Bitmap scales
 * the canvas from millimetres to device pixels, PdfYaz scales it to points, and both then call
 * SayfaCiz for each page. Metinler walks the same tree and uses SayfaNo to assign each text
 * baseline to a page.
 */
using SkiaSharp;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>
/// Bir HTML parçasından üretilmiş, sayfalara dilimlenmiş çok sayfalık belge.
/// </summary>
public sealed class HtmlBelgesi
{
    /// <summary>
    /// One CSS pixel is 1/96 inch, so this is about 0.2646 mm per pixel. Dividing a length in
    /// millimetres by it gives CSS pixels.
    /// </summary>
    private const double MmPerPx = 25.4 / 96;
    /// <summary>
    /// Points per millimetre, about 2.835. PdfYaz uses it to size pages and to scale millimetre
    /// drawing into PDF points.
    /// </summary>
    private const double FontPerMm = 72 / 25.4;

    /// <summary>
    /// Page slices as (top, bottom) in CSS pixels. Sayfala always returns at least one entry, so
    /// SayfaNo and SayfaCiz(…, 0) always have a slice to read.
    /// </summary>
    private readonly List<(double Ust, double Alt)> _dilimler;

    internal HtmlBelgesi(YerlesikKutu kok, HtmlSayfaAyari ayar)
    {
        Kok = kok;
        Ayar = ayar;
        // Example: a 210 mm width with 10 mm margins gives (210 − 20) / 0.2646 ≈ 718 px.
        IcGenislikPx = (ayar.GenislikMm - 2 * ayar.KenarMm) / MmPerPx;
        // The height is kept at 10 px or more so that each page step in Sayfala moves forward even
        // when the margins use up the whole page.
        IcYukseklikPx = Math.Max(10, (ayar.YukseklikMm - 2 * ayar.KenarMm) / MmPerPx);
        // Sayfala reads IcYukseklikPx, so it must run after that property is set.
        _dilimler = Sayfala();
    }

    internal YerlesikKutu Kok { get; }
    public HtmlSayfaAyari Ayar { get; }
    /// <summary>İçerik alanının genişliği (CSS birimi).</summary>
    public double IcGenislikPx { get; }
    /// <summary>İçerik alanının yüksekliği — sayfa bölünmelerinin amacı (CSS birimi).</summary>
    public double IcYukseklikPx { get; }
    public int SayfaSayisi => _dilimler.Count;
    internal IReadOnlyList<(double Ust, double Alt)> Dilimler => _dilimler;

    /// <summary>
    /// İçeriği <see cref="IcYukseklikPx"/> yüksekliğindeki dilimlere böler. Zorunlu sayfa kesmelerine
    /// uyar; satırları ve bölünmez kutuları mümkünse ortadan bölmez.
    /// </summary>
    private List<(double Ust, double Alt)> Sayfala()
    {
        // Vertical ranges that should not be cut: every text line, and every atomic box shorter
        // than one page. An atomic box taller than a page is left out because it cannot fit on one
        // page anyway.
        var araliklar = new List<(double Y, double A)>();
        // Y positions of forced breaks, taken from the before-break and after-break flags. The set
        // keeps them sorted and drops duplicates.
        var zorunlu = new SortedSet<double>();
        // Lowest bottom edge found among boxes and lines, which is where the content ends.
        double toplam = 0;
        void Topla(YerlesikKutu o)
        {
            toplam = Math.Max(toplam, o.Y + o.Yuk);
            if (o.S.OnceSayfaKes) zorunlu.Add(o.Y);
            if (o.S.SonraSayfaKes) zorunlu.Add(o.Y + o.Yuk);
            if (o.Atomik && o.Yuk < IcYukseklikPx) araliklar.Add((o.Y, o.Y + o.Yuk));
            foreach (var c in o.Satirlar) { araliklar.Add((c.Ust, c.Alt)); toplam = Math.Max(toplam, c.Alt); }
            foreach (var q in o.Cocuklar) Topla(q);
        }
        Topla(Kok);
        // Overlapping ranges are merged so one break decision covers them all. Example: (0,20) and
        // (15,40) become (0,40). A range (40,60) starts exactly at the earlier bottom and stays
        // separate because of the 0.01 tolerance.
        araliklar.Sort((a, b) => a.Y.CompareTo(b.Y));
        var birlesik = new List<(double Y, double A)>();
        foreach (var a in araliklar)
        {
            if (birlesik.Count > 0 && a.Y < birlesik[^1].A - 0.01)
                birlesik[^1] = (birlesik[^1].Y, Math.Max(birlesik[^1].A, a.A));
            else birlesik.Add(a);
        }

        var s = new List<(double Ust, double Alt)>();
        double ust = 0;
        // The loop runs at least once. For empty content the result is a single zero-height slice
        // (0,0), and the no-progress check then stops the loop.
        while (s.Count == 0 || ust < toplam - 0.5)
        {
            double sinir = ust + IcYukseklikPx;
            double altBahane;
            // Only forced breaks more than 0.5 px below the page top count, and the nearest one
            // ends the page. A break sitting at the page top would otherwise produce an empty
            // page.
            var z = zorunlu.GetViewBetween(ust + 0.5, sinir);
            if (z.Count > 0) altBahane = z.Min;
            else if (sinir >= toplam) altBahane = Math.Max(ust, toplam);
            else
            {
                // Sınırı aşan bir aralık varsa sayfa o aralığın üstünden kırılır; aralık
                // bir sonraki sayfaya bütün olarak geçer.
                altBahane = sinir;
                // The ranges are sorted by start, so the last range that starts above the limit
                // and crosses it sets the break. Example: top 0, limit 1000, range (980,1020)
                // gives a break at 980. A range that starts at the page top is skipped, so a
                // crossing range taller than a page is cut at the limit instead of stalling the
                // loop.
                foreach (var (y, a) in birlesik)
                {
                    if (y >= sinir) break;
                    if (a > sinir + 0.01 && y > ust + 0.5) altBahane = y;
                }
            }
            s.Add((ust, altBahane));
            // Stops if the slice did not move forward, which is what ends empty or fully consumed
            // content.
            if (altBahane <= ust) break;
            ust = altBahane;
            // Hard cap of 1000 pages.
            if (s.Count >= 1000) break;
        }
        return s;
    }

    // --------------------------- ÇİZİM -----------------------------

    /// <summary>Bir sayfayı sayfa boyutlarındaki bir çizim yüzeyine çizer.</summary>
    public void SayfaCiz(SKCanvas c, int sayfa)
    {
        ArgumentNullException.ThrowIfNull(c);
        // The list indexer throws for a page number outside 0…SayfaSayisi − 1. The canvas is
        // expected to use millimetre units, as Bitmap and PdfYaz set up.
        var (ust, alt) = _dilimler[sayfa];
        // Paints the whole page white, margins included, before any content is drawn.
        using (var p = new SKPaint { Color = SKColors.White })
            c.DrawRect(0, 0, (float)Ayar.GenislikMm, (float)Ayar.YukseklikMm, p);
        c.Save();
        c.Translate((float)Ayar.KenarMm, (float)Ayar.KenarMm);
        // Çizim, içerik alanına ve dilimin yarım birim fazlasına kırpılır.
        c.ClipRect(new SKRect(0, 0, (float)(IcGenislikPx * MmPerPx), (float)((alt - ust + 0.5) * MmPerPx)),
            SKClipOperation.Intersect);
        // From here on the units are CSS pixels. Translating by −ust puts the slice top at the top
        // of the content area.
        c.Scale((float)MmPerPx);
        c.Translate(0, (float)-ust);
        // A 1 px margin keeps lines that touch the slice edges from being skipped; the clip
        // removes whatever overflows.
        Ciz(c, Kok, ust - 1, alt + 1);
        c.Restore();
    }

    /// <summary>
    /// Returns a new paint each time, and the caller disposes it.
    /// </summary>
    private static SKPaint Boya(SKColor renk, SKPaintStyle stil = SKPaintStyle.Fill, float kalinlik = 0) =>
        new() { Color = renk, Style = stil, StrokeWidth = kalinlik, IsAntialias = true };

    /// <summary>
    /// Drawing order is background, borders, list marker, children, then this box's own lines. A
    /// hidden box skips its whole subtree. Boxes are never culled by position; only lines outside
    /// [ust, alt] are skipped, and the clip hides the rest.
    /// </summary>
    private static void Ciz(SKCanvas c, YerlesikKutu k, double ust, double alt)
    {
        var s = k.S;
        if (s.Gizli) return;
        var r = new SKRect((float)k.X, (float)k.Y, (float)(k.X + k.G), (float)(k.Y + k.Yuk));
        if (s.Zemin.Alpha > 0 && r.Width > 0 && r.Height > 0)
        {
            using var p = Boya(s.Zemin);
            if (s.Kose > 0) c.DrawRoundRect(r, (float)s.Kose, (float)s.Kose, p);
            else c.DrawRect(r, p);
        }
        Kenarlar(c, k, r);
        if (k.Isaret is { } ben)
        {
            using var p = Boya(s.Renk);
            HtmlYazi.Yaz(c, ben, (float)k.IsaretX, (float)k.IsaretTaban, s, p);
        }
        foreach (var b in k.Cocuklar) Ciz(c, b, ust, alt);
        foreach (var sat in k.Satirlar)
        {
            if (sat.Alt < ust || sat.Ust > alt) continue;
            foreach (var m in sat.Parcalar)
            {
                if (m.S.Gizli) continue;
                using var tp = Boya(m.S.Renk);
                HtmlYazi.Yaz(c, m.Metin, (float)m.X, (float)sat.Taban, m.S, tp);
                if (!m.S.AltCizgi && !m.S.UstuCizili) continue;
                // Decoration thickness is font size / 14, with a minimum of 0.5. For example, 14
                // px text gives a 1 px line.
                float cal = (float)Math.Max(0.5, m.S.YaziPx / 14.0);
                using var cp = Boya(m.S.Renk, SKPaintStyle.Stroke, cal);
                if (m.S.AltCizgi)
                {
                    // The underline sits 0.12 em below the baseline.
                    float y = (float)(sat.Taban + m.S.YaziPx * 0.12);
                    c.DrawLine((float)m.X, y, (float)(m.X + m.G), y, cp);
                }
                if (m.S.UstuCizili)
                {
                    // The strike-through sits 0.30 em above the baseline.
                    float y = (float)(sat.Taban - m.S.YaziPx * 0.30);
                    c.DrawLine((float)m.X, y, (float)(m.X + m.G), y, cp);
                }
            }
        }
    }

    /// <summary>
    /// Side indexes follow the switch below: 0 top, 1 right, 2 bottom, 3 left. When all four sides
    /// match and the box is rounded or the style is not solid, one inset stroke is drawn. Otherwise
    /// each side is drawn on its own: solid sides are filled strips inside the box, whose corners
    /// overlap, and other styles are lines centred half a width inside the edge.
    /// </summary>
    private static void Kenarlar(SKCanvas c, YerlesikKutu k, SKRect r)
    {
        var s = k.S;
        double k0 = s.Kenar(0);
        // Sides count as equal when their widths differ by less than .001 and their colour
        // (falling back to the text colour) and style match.
        bool hepsi = Enumerable.Range(1, 3).All(i => Math.Abs(s.Kenar(i) - k0) < .001
            && (s.KenarRenk[i] ?? s.Renk) == (s.KenarRenk[0] ?? s.Renk) && s.KenarStil[i] == s.KenarStil[0]);
        if (hepsi && k0 > 0 && (s.Kose > 0 || s.KenarStil[0] != KenarStili.Duz))
        {
            float h = (float)k0 / 2f;
            using var p = Boya(s.KenarRenk[0] ?? s.Renk, SKPaintStyle.Stroke, (float)k0);
            p.PathEffect = Kesik(s.KenarStil[0], (float)k0);
            var d = new SKRect(r.Left + h, r.Top + h, r.Right - h, r.Bottom - h);
            // A stroke is centred on its path, so the path is inset by half the width and the
            // radius shrinks to match. Example: radius 8 with a 2 px border gives a path radius of
            // 7.
            float kose = (float)Math.Max(0, s.Kose - h);
            if (kose > 0) c.DrawRoundRect(d, kose, kose, p); else c.DrawRect(d, p);
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            float kal = (float)s.Kenar(i);
            if (kal <= 0) continue;
            var renk = s.KenarRenk[i] ?? s.Renk;
            if (s.KenarStil[i] == KenarStili.Duz)
            {
                using var p = Boya(renk);
                var d = i switch
                {
                    0 => new SKRect(r.Left, r.Top, r.Right, r.Top + kal),
                    1 => new SKRect(r.Right - kal, r.Top, r.Right, r.Bottom),
                    2 => new SKRect(r.Left, r.Bottom - kal, r.Right, r.Bottom),
                    _ => new SKRect(r.Left, r.Top, r.Left + kal, r.Bottom),
                };
                c.DrawRect(d, p);
            }
            else
            {
                using var p = Boya(renk, SKPaintStyle.Stroke, kal);
                p.PathEffect = Kesik(s.KenarStil[i], kal);
                float d = kal / 2;
                switch (i)
                {
                    case 0: c.DrawLine(r.Left, r.Top + d, r.Right, r.Top + d, p); break;
                    case 1: c.DrawLine(r.Right - d, r.Top, r.Right - d, r.Bottom, p); break;
                    case 2: c.DrawLine(r.Left, r.Bottom - d, r.Right, r.Bottom - d, p); break;
                    default: c.DrawLine(r.Left + d, r.Top, r.Left + d, r.Bottom, p); break;
                }
            }
        }
    }

    /// <summary>
    /// Dashed borders use dashes and gaps of 3 × width, at least 3. Dotted borders use dashes and
    /// gaps equal to the width. Solid borders get no effect.
    /// </summary>
    private static SKPathEffect? Kesik(KenarStili stil, float w) => stil switch
    {
        KenarStili.Kesik => SKPathEffect.CreateDash([Math.Max(3, 3 * w), Math.Max(3, 3 * w)], 0),
        KenarStili.Noktali => SKPathEffect.CreateDash([w, w], 0),
        _ => null,
    };

    // ----------------------- CANLI ÖNİZLEME -----------------------

    /// <summary>Önizleme için sayfa boyutu (piksel).</summary>
    public (int GenislikPx, int YukseklikPx) PikselOlcusu(double dpi) =>
        ((int)Math.Round(Ayar.GenislikMm / 25.4 * dpi), (int)Math.Round(Ayar.YukseklikMm / 25.4 * dpi));

    public SKBitmap Bitmap(int sayfa, double dpi = 96)
    {
        var (w, h) = PikselOlcusu(dpi);
        // Each dimension is at least 1 pixel. The caller owns and disposes the bitmap.
        var bmp = new SKBitmap(Math.Max(1, w), Math.Max(1, h), SKColorType.Bgra8888, SKAlphaType.Premul);
        using var c = new SKCanvas(bmp);
        c.Clear(SKColors.White);
        // dpi / 25.4 pixels per millimetre, which turns SayfaCiz's millimetre units into device
        // pixels. Example: at 96 dpi a 210 mm page is 794 px wide.
        c.Scale((float)(dpi / 25.4));
        SayfaCiz(c, sayfa);
        c.Flush();
        return bmp;
    }

    public byte[] Png(int sayfa, double dpi = 96)
    {
        using var bmp = Bitmap(sayfa, dpi);
        using var img = bmp.Encode(SKEncodedImageFormat.Png, 100);
        return img.ToArray();
    }

    // ----------------------- PDF -----------------------
    /// <summary>
    /// Belgeyi PDF olarak yazar; sayfa boyutları mm'den punto birimine çevrilir.
    /// </summary>
    public void PdfYaz(Stream hedef, string baslik)
    {
        ArgumentNullException.ThrowIfNull(hedef);
        var meta = new SKDocumentPdfMetadata
        {
            Title = baslik,
            Creator = "NorsaVio",
            Producer = "NorsaVio",
            RasterDpi = 2540f,
            EncodingQuality = 100,
        };
        using var doc = SKDocument.CreatePdf(hedef, meta);
        for (int i = 0; i < SayfaSayisi; i++)
        {
            // Page size in points. For example, 210 mm × 2.835 ≈ 595 pt.
            var c = doc.BeginPage((float)(Ayar.GenislikMm * FontPerMm), (float)(Ayar.YukseklikMm * FontPerMm));
            // Scaling by points per millimetre lets SayfaCiz draw in millimetres, just as it does
            // on bitmaps.
            c.Scale((float)FontPerMm);
            SayfaCiz(c, i);
            doc.EndPage();
        }
        // The document is finished here so the stream holds the complete PDF before Pdf reads it.
        doc.Close();
    }

    public byte[] Pdf(string baslik)
    {
        using var ms = new MemoryStream();
        PdfYaz(ms, baslik);
        return ms.ToArray();
    }

    /// <summary>Yerleşmiş metin parçaları (sayfa, metin, x, taban); sayfa ve konuma göre sıralı.</summary>
    internal IReadOnlyList<(int Sayfa, string Metin, double X, double Taban)> Metinler()
    {
        var sonuc = new List<(int, string, double, double)>();
        void Gez(YerlesikKutu k)
        {
            if (k.Isaret is { } ben) sonuc.Add((SayfaNo(k.IsaretTaban), ben, k.IsaretX, k.IsaretTaban));
            foreach (var sat in k.Satirlar)
                foreach (var m in sat.Parcalar) sonuc.Add((SayfaNo(sat.Taban), m.Metin, m.X, sat.Taban));
            foreach (var b in k.Cocuklar) Gez(b);
        }
        Gez(Kok);
        // Sorted by page, then baseline, then x, so text comes out in reading order.
        return sonuc.OrderBy(m => m.Item1).ThenBy(m => m.Item4).ThenBy(m => m.Item3).ToList();
    }

    /// <summary>
    /// Returns the first slice whose bottom plus 0.5 px reaches y, so a baseline on a boundary
    /// belongs to the earlier page. A y below every slice goes to the last page.
    /// </summary>
    private int SayfaNo(double y)
    {
        for (int i = 0; i < _dilimler.Count; i++)
            if (y <= _dilimler[i].Alt + 0.5) return i;
        return _dilimler.Count - 1;
    }
}
