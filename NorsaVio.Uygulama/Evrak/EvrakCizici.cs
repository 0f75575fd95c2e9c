/*
 * Renders paginated business documents with SkiaSharp in millimetre units, so any canvas scaled to
 * its own unit gets the same layout. SayfaCiz draws one page from the y offsets held in an
 * EvrakSayfasi: the header band, column headers, item rows, and the total and footer bands, all
 * shifted by the margins and clipped to the paper. Bands are drawn element by element. Text
 * elements wrap to their box and center each line vertically, and table cells wrap to their column
 * width. Bitmap/Png and PdfYaz wrap SayfaCiz with a scale of dpi/25.4 for pixels or 72/25.4 for
 * PDF points.
 */
using System.Globalization;
using NorsaVio.Uygulama.Etiket;
using SkiaSharp;

namespace NorsaVio.Uygulama.Evrak;

/// <summary>
/// Evrak basımının SkiaSharp çizimi. <see cref="EtiketCizici"/> ile aynı prensip:
/// kâğıda giden piksel = ekranda önizlenen piksel (aynı fontlar, aynı kayan nokta).
/// Tüm ölçüler MM cinsinden; bitmap ve PDF çıktısı mm'yi kendi birimine ölçekler.
/// </summary>
public static class EvrakCizici
{
    /// <summary>
    /// Table colours are fixed here and are not taken from the design: header border, header text,
    /// row text and row separator.
    /// </summary>
    private static readonly SKColor BaslikKenari = new(203, 213, 225);
    private static readonly SKColor BaslikYazisi = new(0x33, 0x41, 0x55);
    private static readonly SKColor SatirYazisi = new(0x0F, 0x17, 0x2A);
    private static readonly SKColor SatirAyraci = new(0xE2, 0xE8, 0xF0);

    /// <summary>Bir punto mm cinsinden (1 pt = 0.352778 mm = 1/72 inç).</summary>
    public const double PtMm = 25.4 / 72.0;

    /// <summary>Bir mm'nin PDF nokta cinsinden değeri (72 nokta = 1 inç).</summary>
    public const double MmNokta = 72.0 / 25.4;

    /// <summary>Baslik/toplam/dipnot öğelerinde punto → satır aralığı oranı.</summary>
    public const float OgeSatirOrani = 1.25f;

    /// <summary>Kalem satırı hücrelerinde punto → satır aralığı oranı.</summary>
    public const float HucreSatirOrani = 1.15f;

    /// <summary>Kolon metninin soldan/sağdan iç boşluğu.</summary>
    public const float HucreBoslugu = 1f;

    /// <summary>
    /// Sayfayı çizer: kâğıt (belge ayarları), üst bant, kolon başlıkları, sayfaya
    /// düşen kalemler (<paramref name="sayfa"/>), alt bant. Herhangi bir canvas'a
    /// (bitmap/PDF) çizilir.
    /// </summary>
    public static void SayfaCiz(SKCanvas c, EvrakBasimi basim, EvrakSayfasi sayfa)
    {
        ArgumentNullException.ThrowIfNull(c);
        ArgumentNullException.ThrowIfNull(basim);
        ArgumentNullException.ThrowIfNull(sayfa);
        var t = basim.Tasarim;
        var (genislikMm, yukseklikMm) = t.Sayfa;
        // Save/Restore bracket the clip and translation, so the caller's canvas state, such as the
        // scale set in Bitmap or PdfYaz, comes back unchanged.
        c.Save();
        var kutu = new SKRect(0, 0, (float)genislikMm, (float)yukseklikMm);
        // The white paper is filled at full paper size before the clip and the margin shift.
        using (var k = EtiketCizici.Boya(SKColors.White))
            c.DrawRect(kutu, k);
        // Sayfa dışına asla taşma.
        c.ClipRect(kutu);
        // After this shift, all band and row offsets and column x positions are measured from the
        // top-left margin corner. The clip stays at the paper edge, so content past the right or
        // bottom margin still shows up to that edge.
        c.Translate((float)t.KenarSolMm, (float)t.KenarUstMm);

        // This is a copy of the document fields in which the "sayfa" key is overwritten with this
        // page's label, so a field element bound to "sayfa" shows the current page without
        // changing basim.Veri.Alanlar. Keys are compared ordinally and are case-sensitive.
        var alanlar = new Dictionary<string, string>(basim.Veri.Alanlar, StringComparer.Ordinal)
        {
            ["sayfa"] = sayfa.SayfaMetni
        };
        // A section is drawn only when the page layout gave it an offset; null means the section
        // is not on this page.
        if (sayfa.BaslikY is { } bo) BantCiz(c, t.Bantlar.Baslik.Elemanlar, alanlar, (float)bo);
        if (sayfa.TabloBaslikY is { } tbo) TabloBaslikCiz(c, t, (float)tbo);
        // Each entry pairs an index into Kalemler with that row's y, so the index must be within
        // the item list.
        foreach (var (idx, y) in sayfa.Satirlar)
            KalemSatirCiz(c, t, basim.Veri.Kalemler[idx], (float)y);
        if (sayfa.ToplamY is { } yo) BantCiz(c, t.Bantlar.Toplam.Elemanlar, alanlar, (float)yo);
        if (sayfa.DipnotY is { } dy) BantCiz(c, t.Bantlar.Dipnot.Elemanlar, alanlar, (float)dy);
        c.Restore();
    }

    /// <summary>
    /// Bir bant (başlık/toplam/dipnot) öğelerini verilen y ofsetinde çizer.
    /// </summary>
    public static void BantCiz(SKCanvas c, IEnumerable<EvrakElemani> elemanlar,
        IReadOnlyDictionary<string, string> alanlar, float y = 0)
    {
        ArgumentNullException.ThrowIfNull(c);
        ArgumentNullException.ThrowIfNull(elemanlar);
        c.Save();
        // Element coordinates become relative to the band's top edge.
        c.Translate(0, y);
        foreach (var e in elemanlar) ElemanCiz(c, e, alanlar);
        c.Restore();
    }

    /// <summary>Metinli öğenin çizilecek metni.</summary>
    public static string? OgeMetni(EvrakElemani e, IReadOnlyDictionary<string, string> alanlar)
    {
        ArgumentNullException.ThrowIfNull(e);
        ArgumentNullException.ThrowIfNull(alanlar);
        switch (e)
        {
            case EvrakAlanElemani a:
            {
                // A missing key leaves v null, which becomes an empty value. For example, a field
                // with prefix "No: " and no value still prints "No: ", while an empty value,
                // prefix and suffix give null and nothing is drawn.
                alanlar.TryGetValue(a.Alan, out var v);
                var deger = v ?? "";
                // Değer ve ön/son ek boşsa çizilecek metin yoktur.
                return deger.Length > 0 || a.OnEk.Length > 0 || a.SonEk.Length > 0
                    ? a.OnEk + deger + a.SonEk
                    : null;
            }
            // A plain text element returns its literal text; other element kinds have no text.
            case EvrakMetinElemani m:
                return m.Metin;
            default:
                return null;
        }
    }

    /// <summary>Öğeyi (x,y) sol üst köşesiyle çizer — bölge koordinatında.</summary>
    public static void ElemanCiz(SKCanvas c, EvrakElemani e,
        IReadOnlyDictionary<string, string> alanlar)
    {
        ArgumentNullException.ThrowIfNull(c);
        ArgumentNullException.ThrowIfNull(e);
        // The box is built from X, Y, W and H in band coordinates; zero or negative sizes give an
        // empty box, which MetinCiz skips.
        var kutu = new SKRect((float)e.X, (float)e.Y, (float)(e.X + e.W), (float)(e.Y + e.H));
        switch (e)
        {
            case EvrakMetinliEleman s:
            {
                var metin = OgeMetni(e, alanlar);
                if (metin is not null) MetinCiz(c, kutu, metin, s);
                break;
            }
            case EvrakKutuElemani k:
                KutuCiz(c, kutu, k);
                break;
            case EvrakCizgiElemani g:
            {
                // A line element is a filled rectangle of its box, so its thickness is simply its
                // W or H.
                using var b = EtiketCizici.Boya(EtiketCizici.Renk(g.Renk, SKColors.Black));
                c.DrawRect(kutu, b);
                break;
            }
        }
    }

    private static void MetinCiz(SKCanvas c, SKRect kutu, string metin, EvrakMetinliEleman s)
    {
        // Empty text or a zero-area box returns before any font or paint is created.
        if (metin.Length == 0 || kutu.Width <= 0 || kutu.Height <= 0) return;
        // Point sizes are converted to millimetres. For example, 10 pt × 0.3528 ≈ 3.53 mm, and the
        // line pitch is × 1.25 ≈ 4.41 mm.
        using var font = EtiketCizici.Font(s.FontPt * PtMm,
            (int)(s.Kalin ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal), s.Italik);
        using var boya = EtiketCizici.Boya(EtiketCizici.Renk(s.Renk, SKColors.Black));
        c.Save();
        c.ClipRect(kutu); // kutu dışına asla taşma
        // The text wraps to the box width, and lines whose tops fall below the box bottom are
        // skipped.
        SatirlariYaz(c, EtiketCizici.Sar(metin, font, kutu.Width), font, boya, kutu.Left,
            kutu.Width, kutu.Top, (float)(s.FontPt * PtMm) * OgeSatirOrani, s.Hiza, kutu.Bottom);
        c.Restore();
    }

    private static void SatirlariYaz(SKCanvas c, List<string> satirlar, SKFont font,
        SKPaint boya, float sol, float genislik, float ust, float satirH, string hiza, float alt)
    {
        // Her satır dikey olarak satır kutusunun ortasına oturur.
        var m = font.Metrics;
        // Skia's Ascent is negative, so tepe is the positive height above the baseline, and govde
        // is the full glyph height.
        var tepe = -m.Ascent;
        var govde = tepe + m.Descent;
        // Gives the first baseline. For example, with a 4.41 pitch, ascent 3.0 and descent 0.8,
        // govde is 3.8 and the baseline is ust + 0.305 + 3.0.
        var taban = ust + (satirH - govde) / 2 + tepe;
        for (var i = 0; i < satirlar.Count; i++)
        {
            var yb = taban + i * satirH;
            // Baselines only grow, so once a line's top passes the limit every later line would
            // too, and the loop stops. A line that starts above the limit but ends below it is
            // still drawn and relies on the caller's clip.
            if (yb - tepe > alt) break; // kutunun altını geçen satırlar çizilmez
            var gen = EtiketCizici.Olc(satirlar[i], font);
            // "orta" centers and "sag" right-aligns; any other value left-aligns. Text wider than
            // the area starts left of sol when centered or right-aligned.
            var x = hiza switch
            {
                "orta" => sol + (genislik - gen) / 2,
                "sag" => sol + genislik - gen,
                _ => sol
            };
            EtiketCizici.Yaz(c, satirlar[i], x, yb, SKTextAlign.Left, font, boya);
        }
    }

    /// <summary>Yuvarlatılmış dikdörtgen kutu: önce dolgu, sonra (kalınlık > 0) çerçeve.</summary>
    private static void KutuCiz(SKCanvas c, SKRect kutu, EvrakKutuElemani k)
    {
        // A negative corner radius is treated as square.
        var kose = (float)Math.Max(0, k.KoseMm);
        if (!string.IsNullOrEmpty(k.Dolgu))
        {
            using var d = EtiketCizici.Boya(EtiketCizici.Renk(k.Dolgu, SKColors.Transparent));
            c.DrawRoundRect(kutu, kose, kose, d);
        }
        var kal = (float)Math.Max(0, k.KalinlikMm);
        if (kal <= 0) return;
        using var p = EtiketCizici.Boya(EtiketCizici.Renk(k.Renk, SKColors.Black),
            SKPaintStyle.Stroke, kal);
        // Çizgi merkezli çizilir; kalınlığın yarısı içeri çekilerek kutu dışına
        // taşma olmasın ve köşe yay yarıçapı iç yarıçapla tutarlı kalsın.
        var iceri = new SKRect(kutu.Left + kal / 2, kutu.Top + kal / 2,
            kutu.Right - kal / 2, kutu.Bottom - kal / 2);
        // For example, a corner of 3 and a stroke of 1 inset the rectangle by 0.5 on each side and
        // use an inner radius of 2.5.
        var ic = Math.Max(0, kose - kal / 2);
        c.DrawRoundRect(iceri, ic, ic, p);
    }

    // --- Kalem tablosu -----------------------------------------------------

    /// <summary>Kolon sol kenarları (soldan sağa, mm cinsinden).</summary>
    public static IReadOnlyList<(EvrakKolonu Kolon, float X)> KolonKonumlari(EvrakTasarimi t)
    {
        ArgumentNullException.ThrowIfNull(t);
        var liste = new List<(EvrakKolonu, float)>(t.Tablo.Kolonlar.Count);
        // Columns are laid out by summing widths. For example, widths 20, 60 and 25 give X = 0, 20
        // and 80. Widths are not scaled to fit the page.
        double x = 0;
        foreach (var k in t.Tablo.Kolonlar)
        {
            liste.Add((k, (float)x));
            x += k.GenislikMm;
        }
        return liste;
    }

    /// <summary>Kolon başlık bandı: arkaplan, çerçeve ve kolon başlıkları (<paramref name="y"/> üstünden).</summary>
    public static void TabloBaslikCiz(SKCanvas c, EvrakTasarimi t, float y)
    {
        ArgumentNullException.ThrowIfNull(c);
        ArgumentNullException.ThrowIfNull(t);
        var h = (float)t.Tablo.BaslikYukMm;
        var w = (float)t.Tablo.KolonToplami;
        using (var bg = EtiketCizici.Boya(EtiketCizici.Renk(t.Tablo.BaslikArkaplan, SKColors.Transparent)))
            c.DrawRect(0, y, w, h + 0.6f, bg);
        using (var kenar = EtiketCizici.Boya(BaslikKenari))
        {
            c.DrawRect(0, y, w, 0.3f, kenar);
            // The bottom border sits below the text area, so the header band uses h + 0.6 mm in
            // total.
            c.DrawRect(0, y + 0.3f + h, w, 0.3f, kenar);
        }
        using var font = EtiketCizici.Font(t.Tablo.BaslikFontPt * PtMm,
            (int)SKFontStyleWeight.Bold);
        using var boya = EtiketCizici.Boya(BaslikYazisi);
        foreach (var (k, x) in KolonKonumlari(t))
            HucreCiz(c, k.Baslik, x, y + 0.3f, (float)k.GenislikMm, h, k.Hiza, font, boya, kirp: false);
    }

    /// <summary>
    /// Bir kalem satırı: kolonlara göre hangi alan, hangi x, hangi hiza.
    /// </summary>
    public static void KalemSatirCiz(SKCanvas c, EvrakTasarimi t,
        IReadOnlyDictionary<string, string> kalem, float y)
    {
        ArgumentNullException.ThrowIfNull(c);
        ArgumentNullException.ThrowIfNull(t);
        ArgumentNullException.ThrowIfNull(kalem);
        var h = (float)t.Tablo.SatirYukMm;
        // When the grid is enabled, a 0.2 mm separator is drawn inside the bottom edge of the row.
        if (t.Tablo.Izgara)
            using (var ayrac = EtiketCizici.Boya(SatirAyraci))
                c.DrawRect(0, y + h - 0.2f, (float)t.Tablo.KolonToplami, 0.2f, ayrac);
        using var font = EtiketCizici.Font(t.Tablo.SatirFontPt * PtMm,
            (int)SKFontStyleWeight.Normal);
        using var boya = EtiketCizici.Boya(SatirYazisi);
        foreach (var (k, x) in KolonKonumlari(t))
            HucreCiz(c, kalem.TryGetValue(k.Alan, out var v) ? v ?? "" : "", x, y,
                (float)k.GenislikMm, h, k.Hiza, font, boya, kirp: true);
    }

    private static void HucreCiz(SKCanvas c, string metin, float x, float y, float w, float h,
        string hiza, SKFont font, SKPaint boya, bool kirp)
    {
        // Empty text and non-positive column widths draw nothing.
        if (metin.Length == 0 || w <= 0) return;
        // Kolon soldan/sağdan iç boşlukla çizilir — metin kolon genişliğinde satırlara
        // sarılır ve satır kutusunda dikey ortalanır.
        var ic = Math.Max(0, w - 2 * HucreBoslugu);
        var satirlar = EtiketCizici.Sar(metin, font, ic);
        var satirH = font.Size * HucreSatirOrani;
        // Centers the wrapped block vertically. For example, with h = 6 and two 9 pt lines (3.175
        // mm × 1.15 ≈ 3.65 pitch), ust = y − 0.65, so the overflow is shared above and below and
        // the clip trims it in item rows.
        var ust = y + (h - satirlar.Count * satirH) / 2;
        c.Save();
        if (kirp) c.ClipRect(new SKRect(x, y, x + w, y + h)); // satır kutusuna sığmıyorsa kırp
        // An unlimited bottom lets every wrapped line be drawn; only the clip limits the output.
        SatirlariYaz(c, satirlar, font, boya, x + HucreBoslugu, ic, ust, satirH, hiza, float.MaxValue);
        c.Restore();
    }

    // --- Bitmap / PDF ------------------------------------------------------

    /// <summary>Sayfanın verilen DPI'daki piksel ölçüsü.</summary>
    public static (int Genislik, int Yukseklik) PikselOlcusu(EvrakTasarimi t, double dpi)
    {
        ArgumentNullException.ThrowIfNull(t);
        var (genislikMm, yukseklikMm) = t.Sayfa;
        // Pixel sizes are rounded. For example, 210 × 297 mm at 150 dpi gives 1240.16 → 1240 and
        // 1753.9 → 1754 pixels.
        return (
            (int)Math.Round(genislikMm / 25.4 * dpi),
            (int)Math.Round(yukseklikMm / 25.4 * dpi));
    }

    /// <summary>
    /// Bir sayfayı beyaz zeminli bitmap'e çizer (PNG ve önizleme ortak). 25,4 mm = 1 inç
    /// oranıyla DPI'ya ölçek uygulanır.
    /// </summary>
    public static SKBitmap Bitmap(EvrakBasimi basim, EvrakSayfasi sayfa, double dpi)
    {
        ArgumentNullException.ThrowIfNull(basim);
        var (gen, yuk) = PikselOlcusu(basim.Tasarim, dpi);
        // At least 1×1 pixels avoids a zero-sized bitmap. The caller owns the returned bitmap and
        // must dispose it.
        var bmp = new SKBitmap(Math.Max(1, gen), Math.Max(1, yuk), SKColorType.Bgra8888,
            SKAlphaType.Premul);
        using var canvas = new SKCanvas(bmp);
        // The bitmap is cleared to white first, so any sliver left by rounding the pixel size past
        // the paper edge stays white.
        canvas.Clear(SKColors.White);
        // Scaling turns millimetres into pixels. For example, 150 dpi gives about 5.906 pixels per
        // mm.
        canvas.Scale((float)(dpi / 25.4));
        SayfaCiz(canvas, basim, sayfa);
        // Flush commits the drawing before the bitmap is handed back.
        canvas.Flush();
        return bmp;
    }

    /// <summary>Sayfayı PNG baytlarına dönüştürür.</summary>
    public static byte[] Png(EvrakBasimi basim, EvrakSayfasi sayfa, double dpi = 150)
    {
        using var bmp = Bitmap(basim, sayfa, dpi);
        using var veri = bmp.Encode(SKEncodedImageFormat.Png, 100);
        return veri.ToArray();
    }

    /// <summary>Tüm sayfaları tek PDF'e yazar (kâğıt boyutu = belge ayarı).</summary>
    public static bool PdfYaz(Stream hedef, EvrakBasimi basim)
    {
        ArgumentNullException.ThrowIfNull(hedef);
        ArgumentNullException.ThrowIfNull(basim);
        // An empty page list returns false and writes nothing to the stream.
        if (basim.Sayfalar.Count == 0) return false;
        var meta = new SKDocumentPdfMetadata
        {
            Title = basim.Baslik,
            Creator = "NorsaVio",
            Producer = "NorsaVio",
            RasterDpi = 2540f,
            EncodingQuality = 100
        };
        var (gen, yuk) = basim.Tasarim.Sayfa;
        using var doc = SKDocument.CreatePdf(hedef, meta);
        foreach (var s in basim.Sayfalar)
        {
            // Page size is in points. For example, 210 mm × 72/25.4 ≈ 595.28 pt.
            var canvas = doc.BeginPage((float)(gen * MmNokta), (float)(yuk * MmNokta));
            // Each BeginPage returns a fresh canvas, so the scale is set again for every page.
            canvas.Scale((float)MmNokta); // mm → PDF noktası
            SayfaCiz(canvas, basim, s);
            doc.EndPage();
        }
        // Close finishes the document, so the stream holds a complete PDF.
        doc.Close();
        return true;
    }

    /// <summary>PDF baytları (tüm sayfalar).</summary>
    public static byte[] Pdf(EvrakBasimi basim)
    {
        using var ms = new MemoryStream();
        // A print with no pages yields an empty byte array.
        return PdfYaz(ms, basim) ? ms.ToArray() : [];
    }

    /// <summary>Geçici klasöre tek PDF dosyası yazar.</summary>
    public static string PdfDosyasi(EvrakBasimi basim, string? klasor = null,
        DateTime? an = null)
    {
        ArgumentNullException.ThrowIfNull(basim);
        // It throws here rather than creating an empty file.
        if (basim.Sayfalar.Count == 0)
            throw new InvalidOperationException("Basılacak sayfa yok.");
        // With no folder given, it writes under the system temp folder; the folder is created if
        // it does not exist.
        klasor ??= Path.Combine(Path.GetTempPath(), "NorsaVio", "Evrak");
        Directory.CreateDirectory(klasor);
        // The name joins the document type with a timestamp down to milliseconds. File.Create
        // overwrites any file that already has the same name.
        var ad = basim.Tasarim.Evrak + "-" +
            (an ?? DateTime.Now).ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture)
            + ".pdf";
        var dosya = Path.Combine(klasor, ad);
        using (var fs = File.Create(dosya))
            PdfYaz(fs, basim);
        return dosya;
    }
}
