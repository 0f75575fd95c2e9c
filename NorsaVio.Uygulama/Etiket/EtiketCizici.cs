/*
 * Renders label pages into any SKCanvas whose units are millimetres, so raster export, PDF export
 * and preview share one drawing path. SayfaCiz either draws a full-width product table through
 * ListeCiz, or draws each label cell by translating the canvas and calling EtiketCiz. EtiketCiz
 * clips to the label and sends every element through ElemanCiz. All text goes through Olc and Yaz,
 * which split strings into runs by typeface so that characters missing from the base face use a
 * fallback face. Both typeface caches share one lock. Bitmap and PdfYaz set the mm scale before
 * calling SayfaCiz.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SkiaSharp;

namespace NorsaVio.Uygulama.Etiket;

/// <summary>Etiket şablonunu bir SKCanvas'a çizer (PNG/PDF/önizleme aynı yolu paylaşır).</summary>
public static class EtiketCizici
{
    /// <summary>Punto → milimetre: SKFont.Size birimi milimetredir.</summary>
    public const double PtMm = 25.4 / 72.0;

    /// <summary>Arayüzdeki px etiketinin CSS karşılığı (mm = px/96 inç).</summary>
    public const double PxMm = 25.4 / 96.0;

    /// <summary>1 mm'nin PDF noktası karşılığı.</summary>
    public const double MmNokta = 72.0 / 25.4;

    /// <summary>
    /// Cache of resolved base faces keyed by mono/sans, weight and italic. Entries are never
    /// removed, so one key always yields the same instance, and the run splitting relies on that
    /// when it compares faces with ==.
    /// </summary>
    private static readonly Dictionary<(string, int, bool), SKTypeface> _yuzler = new();
    /// <summary>
    /// Single lock guarding both _yuzler and _yedekler, so lookups and inserts on either cache
    /// never interleave.
    /// </summary>
    private static readonly Lock _yuzKilidi = new();

    /// <summary>
    /// Tries each candidate family in order and keeps the first match for the requested style. When
    /// none matches, it asks the font manager for any face that covers a Turkish letter, and
    /// failing that uses the default face. The chosen face, fallback included, is cached under the
    /// key.
    /// </summary>
    private static SKTypeface Yuz(bool mono, int agirlik, bool italik)
    {
        lock (_yuzKilidi) // arkaplan basım katmanı üretimi ile önizleme eşzamanlı boyayabilir
        {
            var anahtar = (mono ? "mono" : "sans", agirlik, italik);
            if (_yuzler.TryGetValue(anahtar, out var kayitli)) return kayitli;

            var slant = italik ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright;
            var stil = new SKFontStyle((SKFontStyleWeight)agirlik, SKFontStyleWidth.Normal, slant);
            var aileler = mono
                ? new[] { "Courier New", "Menlo", "Consolas", "DejaVu Sans Mono", "Liberation Mono", "monospace" }
                : new[] { "Arial", "Helvetica", "Liberation Sans", "DejaVu Sans", "Segoe UI", "sans-serif" };
            SKTypeface? tf = null;
            foreach (var aile in aileler)
            {
                tf = SKFontManager.Default.MatchFamily(aile, stil);
                if (tf is not null) break;
            }
            // Ğ/ı gibi harfleri içeren yedek (bkz. Yedek).
            tf ??= SKFontManager.Default.MatchCharacter('ğ') ?? SKTypeface.Default;
            _yuzler[anahtar] = tf;
            return tf;
        }
    }

    /// <summary>
    /// Size is in millimetres because every canvas here is scaled to mm units. Each call creates a
    /// new SKFont that the caller disposes, while the typeface is shared from the cache.
    /// LinearMetrics requests unhinted metrics so measured widths scale with the size.
    /// </summary>
    internal static SKFont Font(double boyMm, int agirlik = 400, bool italik = false, bool mono = false) =>
        new(Yuz(mono, agirlik, italik), (float)boyMm) { Subpixel = true, Edging = SKFontEdging.Antialias, LinearMetrics = true };

    // --- glif yedeği: tabanda olmayan karakterler (ör. ₺) ------------------------
    // Taban yüzde glifi olmayan karakterler için SKFontManager.MatchCharacter ile bulunan yüz kullanılır.
    private static readonly Dictionary<(string Aile, int Agirlik, int Egim, int Kod), SKTypeface?> _yedekler = new();

    /// <summary>
    /// Finds a face with a glyph for code point kod that matches the base face's family and style.
    /// Null results are cached too, so a character that no installed face covers is looked up only
    /// once.
    /// </summary>
    private static SKTypeface? Yedek(SKTypeface yuz, int kod)
    {
        lock (_yuzKilidi)
        {
            var anahtar = (yuz.FamilyName, yuz.FontStyle.Weight, (int)yuz.FontStyle.Slant, kod);
            if (!_yedekler.TryGetValue(anahtar, out var y))
                _yedekler[anahtar] = y = SKFontManager.Default.MatchCharacter(yuz.FamilyName, yuz.FontStyle, null, kod);
            return y;
        }
    }

    /// <summary>
    /// Splits text into consecutive runs that share one typeface. Code points below 128 always stay
    /// in the base face without a glyph check. Other code points use the base face if it has the
    /// glyph, else the face from Yedek, else the base face anyway. Example: "12,50 ₺" with a base
    /// face lacking ₺ gives ("12,50 ", base) and ("₺", fallback). Empty text gives an empty list.
    /// </summary>
    private static List<(string Metin, SKTypeface Yuz)> Kosular(string metin, SKFont font)
    {
        var liste = new List<(string, SKTypeface)>();
        var taban = font.Typeface;
        var sb = new StringBuilder();
        SKTypeface? aktif = null;
        // Iterating by Rune keeps surrogate pairs together, so a code point outside the BMP is
        // checked and appended as one unit.
        foreach (var r in metin.EnumerateRunes())
        {
            var yuz = r.Value < 128 || taban.ContainsGlyph(r.Value) ? taban : Yedek(taban, r.Value) ?? taban;
            // A face change closes the current run; consecutive runes on the same face are merged
            // into one run.
            if (aktif is not null && yuz != aktif)
            {
                liste.Add((sb.ToString(), aktif));
                sb.Clear();
            }
            aktif = yuz;
            sb.Append(r.ToString());
        }
        if (aktif is not null) liste.Add((sb.ToString(), aktif));
        return liste;
    }

    /// <summary>Metnin tüm karakterleri için bir yüzde glif bulunup bulunmadığını söyler.</summary>
    internal static bool GlifleriVar(string metin, bool mono = false)
    {
        // A 3 mm regular font is used because only the face choice matters, not the size. Every
        // rune, ASCII included, is checked against the face chosen for its run. The result is
        // false when some rune lacks a glyph there, and empty text returns true.
        using var font = Font(3, mono: mono);
        return Kosular(metin, font).All(k => k.Metin.EnumerateRunes().All(r => k.Yuz.ContainsGlyph(r.Value)));
    }

    /// <summary>
    /// Builds a same-size font on another face with the same rendering flags, so fallback runs
    /// measure and draw like the base font.
    /// </summary>
    private static SKFont Kopya(SKFont f, SKTypeface yuz) =>
        new(yuz, f.Size) { Subpixel = f.Subpixel, Edging = f.Edging, LinearMetrics = f.LinearMetrics };

    /// <summary>
    /// The width is the sum of per-run advances, each measured with the face Yaz will draw that run
    /// with, so measuring and drawing agree.
    /// </summary>
    internal static float Olc(string metin, SKFont font)
    {
        float g = 0;
        foreach (var (parca, yuz) in Kosular(metin, font))
        {
            if (yuz == font.Typeface) { g += font.MeasureText(parca); continue; }
            using var f = Kopya(font, yuz);
            g += f.MeasureText(parca);
        }
        return g;
    }

    internal static void Yaz(SKCanvas c, string metin, float x, float y, SKTextAlign hiza, SKFont font, SKPaint boya)
    {
        if (metin.Length == 0) return;
        // Alignment is resolved once from the whole string's width; each run is then drawn
        // left-aligned while x advances by its measured width. Example: centred text 30 mm wide at
        // x 50 starts at 35.
        if (hiza != SKTextAlign.Left) { float g = Olc(metin, font); x -= hiza == SKTextAlign.Center ? g / 2 : g; }
        foreach (var (parca, yuz) in Kosular(metin, font))
        {
            if (yuz == font.Typeface)
            {
                c.DrawText(parca, x, y, SKTextAlign.Left, font, boya);
                x += font.MeasureText(parca);
                continue;
            }
            using var f = Kopya(font, yuz);
            c.DrawText(parca, x, y, SKTextAlign.Left, f, boya);
            x += f.MeasureText(parca);
        }
    }

    internal static SKColor Renk(string css, SKColor varsayilan)
    {
        if (string.IsNullOrWhiteSpace(css)) return varsayilan;
        var s = css.Trim();
        // CSS'in #RRGGBBAA biçimi, SKColor.TryParse'ın beklediği #AARRGGBB'ye çevrilir; çözülemezse varsayılan.
        if (s.Length == 9 && s[0] == '#') s = "#" + s[7..] + s[1..7];
        // Blank or unparseable input gives the default colour. Example: "#11223380" is reordered
        // to "#80112233", which is alpha 0x80 on red 0x11, green 0x22, blue 0x33.
        return SKColor.TryParse(s, out var col) ? col : varsayilan;
    }

    /// <summary>
    /// Returns a new antialiased paint that the caller must dispose.
    /// </summary>
    internal static SKPaint Boya(SKColor renk, SKPaintStyle stil = SKPaintStyle.Fill, float kalinlik = 0f) =>
        new() { Color = renk, Style = stil, StrokeWidth = kalinlik, IsAntialias = true };

    public static void SayfaCiz(SKCanvas c, EtiketTasarimi t, EtiketSayfasi sayfa)
    {
        ArgumentNullException.ThrowIfNull(c);
        ArgumentNullException.ThrowIfNull(t);
        ArgumentNullException.ThrowIfNull(sayfa);
        // The page is painted white in mm units before anything else, so both the list layout and
        // the label layout draw onto an opaque background.
        using (var zemin = Boya(SKColors.White))
            c.DrawRect(0, 0, (float)sayfa.GenislikMm, (float)sayfa.YukseklikMm, zemin);

        // Liste sayfası: satırlar tablo olarak çizilir.
        if (sayfa.ListeSatirlari is { } satirlar) { ListeCiz(c, t, sayfa, satirlar); return; }

        foreach (var h in sayfa.Hucreler)
        {
            // Save/Restore undoes each cell's translation, so every cell's X and Y are measured
            // from the page origin rather than added onto the previous cell's.
            c.Save();
            c.Translate((float)h.X, (float)h.Y);
            EtiketCiz(c, t, h.Veri, h.Cerceveli);
            c.Restore();
        }
    }

    // --- Tek etiket -----------------------------------------------------------

    /// <summary>Bir etiketi köşe (0,0) yerel koordinatına çizer; konumlandırmayı çağıran yapar.</summary>
    public static void EtiketCiz(SKCanvas c, EtiketTasarimi t, EtiketVerisi veri, bool cerceveli)
    {
        ArgumentNullException.ThrowIfNull(c);
        ArgumentNullException.ThrowIfNull(t);
        ArgumentNullException.ThrowIfNull(veri);
        var g = (float)t.GenislikMm;
        var y = (float)t.YukseklikMm;
        // Köşe yarıçapı yalnız çerçeveli çizimde uygulanır.
        var k = cerceveli && t.Cerceve ? (float)Math.Max(0, t.KoseMm) : 0f;

        c.Save();
        // Example: a framed label with KoseMm 2 is clipped to radius 2 and gets a frame of radius
        // 1.9, while unframed drawing uses square corners and no frame.
        var zemin = new SKRoundRect(new SKRect(0, 0, g, y), k, k);
        // Zemin beyaz doldurulur; elemanlar yuvarlak köşeli zemine kırpılır.
        using (var fon = Boya(SKColors.White)) c.DrawRoundRect(zemin, fon);
        // The antialiased clip keeps elements that overflow the label, or its rounded corners,
        // from painting into neighbouring cells.
        c.ClipRoundRect(zemin, SKClipOperation.Intersect, true);
        foreach (var el in t.Elemanlar)
            ElemanCiz(c, el, veri);
        // Restoring before the frame is drawn removes the clip, so the clip does not cut the frame
        // stroke.
        c.Restore();

        if (cerceveli && t.Cerceve)
        {
            // 0,2 mm açık gri çerçeve, kenarın içine çizilir.
            using var cp = Boya(new SKColor(0xCB, 0xD5, 0xE1), SKPaintStyle.Stroke, 0.2f);
            // The rectangle is inset by half the 0.2 mm stroke width, so the frame spans 0 to 0.2
            // mm from the edge. The radius shrinks by the same 0.1 mm so the frame follows the
            // outer corner.
            var ic = Math.Max(0, k - 0.1f);
            c.DrawRoundRect(new SKRect(0.1f, 0.1f, g - 0.1f, y - 0.1f), ic, ic, cp);
        }
    }

    public static void ElemanCiz(SKCanvas c, EtiketElemani e, EtiketVerisi veri)
    {
        ArgumentNullException.ThrowIfNull(c);
        ArgumentNullException.ThrowIfNull(e);
        ArgumentNullException.ThrowIfNull(veri);
        // Element bounds in label-local mm. Each case below uses them as a text box, a fit area or
        // a filled rectangle, and a type that matches no case draws nothing.
        var kutu = new SKRect((float)e.X, (float)e.Y, (float)(e.X + e.W), (float)(e.Y + e.H));
        switch (e)
        {
            case AlanElemani a:
                // Field text is the prefix, then the resolved field value, then the suffix,
                // wrapped and aligned like plain text.
                MetinCiz(c, kutu, a.OnEk + EtiketYerlesimi.AlanDegeri(a.Alan, veri) + a.SonEk, a);
                break;
            case MetinElemani m: MetinCiz(c, kutu, m.Metin, m); break;
            case FiyatElemani f: FiyatCiz(c, kutu, f, veri.Fiyat); break;
            case BarkodElemani b:
                BarkodCiz(c, kutu, EtiketBarkodu.Ciz(b.Format, EtiketYerlesimi.BarkodDegeri(b, veri), b.MetinGoster));
                break;
            case KarekodElemani q: KarekodCiz(c, kutu, EtiketBarkodu.Karekod(EtiketYerlesimi.KarekodDegeri(q, veri))); break;
            case KutuElemani k: KutuCiz(c, kutu, k); break;
            case CizgiElemani l:
                // A line element is a filled rectangle, so its thickness is simply its W or H.
                using (var cp = Boya(Renk(l.Renk, SKColors.Black)))
                    c.DrawRect(kutu, cp);
                break;
        }
    }

    private static void MetinCiz(SKCanvas c, SKRect kutu, string metin, MetinliEleman s)
    {
        // Empty text, or a box with no area, draws nothing.
        if (metin.Length == 0 || kutu.Width <= 0 || kutu.Height <= 0) return;
        var boyMm = s.FontPt * PtMm;
        using var font = Font(boyMm, s.Kalin ? 700 : 400, s.Italik);
        using var boya = Boya(Renk(s.Renk, SKColors.Black));
        var satirlar = Sar(metin, font, kutu.Width);
        var m = font.Metrics;
        // Line pitch is 1.15 times the font size. Example: 10 pt gives 3.53 mm type and 4.06 mm
        // lines.
        var satirMm = (float)boyMm * 1.15f;
        var asc = -m.Ascent;
        var cap = asc + m.Descent;
        // Centres the ascent-to-descent height inside the first line box, like CSS half-leading,
        // and converts that position to a baseline.
        var birinci = kutu.Top + (satirMm - cap) / 2 + asc;
        c.Save();
        c.ClipRect(kutu);
        for (int i = 0; i < satirlar.Count; i++)
        {
            var y = birinci + i * satirMm;
            // Stops once a line would start below the box. A line that starts inside the box but
            // runs past its bottom is still drawn and cut by the clip.
            if (y - asc > kutu.Bottom) break;
            var g = Olc(satirlar[i], font);
            // The alignment values are "orta" and "sag"; anything else, null included, means left.
            float x = s.Hiza switch
            {
                "orta" => kutu.Left + (kutu.Width - g) / 2,
                "sag" => kutu.Right - g,
                _ => kutu.Left,
            };
            Yaz(c, satirlar[i], x, y, SKTextAlign.Left, font, boya);
        }
        c.Restore();
    }

    /// <summary>
    /// Greedy word wrap per paragraph: \r is removed, the text splits on \n, and words are joined
    /// with single spaces while the measured width stays within genislik. Runs of spaces collapse,
    /// and an empty paragraph yields an empty line so blank lines keep their height. A single word
    /// wider than the box stays whole on its own line.
    /// </summary>
    internal static List<string> Sar(string metin, SKFont font, float genislik)
    {
        var satirlar = new List<string>();
        foreach (var paragraf in metin.Replace("\r", "", StringComparison.Ordinal).Split('\n'))
        {
            var kelimeler = paragraf.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (kelimeler.Length == 0) { satirlar.Add(""); continue; }
            var akim = kelimeler[0];
            for (int i = 1; i < kelimeler.Length; i++)
            {
                var aday = akim + " " + kelimeler[i];
                // Küçük bir tolerans verilir; aksi hâlde MeasureText'in yuvarlama farkı hep fazladan bir sar yapar.
                if (Olc(aday, font) <= genislik + 0.01f) akim = aday;
                else { satirlar.Add(akim); akim = kelimeler[i]; }
            }
            satirlar.Add(akim);
        }
        return satirlar;
    }

    // Fiyat bloğunun bir parçası: metin, yazı tipi ve taban çizgisinden yukarı kayma (mm).
    private sealed record FiyatParcasi(string Metin, SKFont Font, float Kayma);

    private static void FiyatCiz(SKCanvas c, SKRect kutu, FiyatElemani f, decimal fiyat)
    {
        var (tam, kurus) = EtiketYerlesimi.FiyatParcalari(fiyat);
        var govdeMm = (float)(f.FontPt * PtMm);
        // Cents are set at 45% of the body size and raised by ustKayma above the shared baseline.
        var kurusMm = (float)(f.FontPt * 0.45 * PtMm);
        const float boslukMm = 4.233333f; // 16 px
        const float ustKayma = 1.6756945f;
        using var fTam = Font(govdeMm, f.Kalin ? 800 : 500);
        using var fKurus = Font(kurusMm, 700);
        using var fSimge = Font(kurusMm, 600);
        // The separating space uses a fixed-size font, so the gap between the symbol and the
        // number does not grow with FontPt.
        using var fBosluk = Font(boslukMm);
        var parcalar = new List<FiyatParcasi>();
        // The body is the whole part, followed by raised cents when KurusGoster is set. The symbol
        // goes before or after the body, with the space between them.
        void Govde() { parcalar.Add(new(tam, fTam, 0)); if (f.KurusGoster) parcalar.Add(new(kurus, fKurus, ustKayma)); }
        if (f.SimgeOnde) { parcalar.Add(new(f.Simge, fSimge, 0)); parcalar.Add(new(" ", fBosluk, 0)); Govde(); }
        else { Govde(); parcalar.Add(new(" ", fBosluk, 0)); parcalar.Add(new(f.Simge, fSimge, 0)); }

        // Parçaların kapladığı dikey aralık (taban çizgisine göre) ve toplam genişlik.
        float ust = 0, alt = 0, toplam = 0;
        // Tracks each part's extent relative to the baseline, with negative values above it. The
        // extent is ascent and descent, each widened by half the leftover between font size and
        // ascent+descent, and shifted up by kayma. ust and alt start at 0, so the baseline itself
        // always lies inside the span.
        void Kutu(SKFont fn, float kayma)
        {
            var m = fn.Metrics;
            var asc = -m.Ascent;
            var pay = (fn.Size - (asc + m.Descent)) / 2;
            ust = Math.Min(ust, -kayma - asc - pay);
            alt = Math.Max(alt, -kayma + m.Descent + pay);
        }
        Kutu(fBosluk, 0);
        foreach (var p in parcalar)
        {
            Kutu(p.Font, p.Kayma);
            toplam += Olc(p.Metin, p.Font);
        }
        // Centres the combined span vertically in the box. Example: box top 0 and height 20 with
        // ust -8 and alt 3 gives baseline 0 + (20 - 11) / 2 + 8 = 12.5.
        var taban = kutu.Top + (kutu.Height - (alt - ust)) / 2 - ust;

        float x = f.Hiza switch
        {
            "orta" => kutu.Left + (kutu.Width - toplam) / 2,
            "sag" => kutu.Right - toplam,
            _ => kutu.Left,
        };
        using var boya = Boya(Renk(f.Renk, SKColors.Black));
        c.Save();
        c.ClipRect(kutu);
        foreach (var p in parcalar)
        {
            // Subtracting Kayma moves raised parts up, and x advances by each part's measured
            // width.
            Yaz(c, p.Metin, x, taban - p.Kayma, SKTextAlign.Left, p.Font, boya);
            x += Olc(p.Metin, p.Font);
        }
        c.Restore();
    }

    public static void BarkodCiz(SKCanvas c, SKRect kutu, BarkodCizimi b)
    {
        ArgumentNullException.ThrowIfNull(c);
        ArgumentNullException.ThrowIfNull(b);
        if (kutu.Width <= 0 || kutu.Height <= 0) return;
        if (b.Hata is not null) { HataKutusu(c, kutu, b.Hata); return; }
        // A uniform scale fits the barcode's own units into the box, and the result is centred.
        // Example: a 100×40 barcode in a 40×20 mm box gives s = 0.4, so it is drawn 40×16 mm with
        // 2 mm above and below.
        var s = (float)Math.Min(kutu.Width / b.Genislik, kutu.Height / b.Yukseklik);
        var x0 = kutu.Left + (kutu.Width - (float)b.Genislik * s) / 2;
        var y0 = kutu.Top + (kutu.Height - (float)b.Yukseklik * s) / 2;
        c.Save();
        c.Translate(x0, y0);
        c.Scale(s);
        // After Translate and Scale, everything below is in barcode units, including the bar
        // coordinates and FontBoyu.
        using (var beyaz = Boya(SKColors.White)) c.DrawRect(0, 0, (float)b.Genislik, (float)b.Yukseklik, beyaz);
        using (var siyah = Boya(SKColors.Black))
        {
            siyah.IsAntialias = false; // çubuklar net kenarlı kalsın; aksi hâlde bulanık çubuklar okutmuyor
            foreach (var cb in b.Cubuklar)
                c.DrawRect((float)cb.X, (float)cb.Y, (float)cb.W, (float)cb.H, siyah);
            if (b.Yazilar.Count > 0)
            {
                // Text is antialiased again; only the bars are drawn with hard edges.
                siyah.IsAntialias = true;
                using var font = Font(b.FontBoyu, mono: true);
                foreach (var y in b.Yazilar)
                {
                    // Yazilar alignment is -1 for left, 1 for right, and anything else centres on
                    // X.
                    var hiza = y.Hiza switch { -1 => SKTextAlign.Left, 1 => SKTextAlign.Right, _ => SKTextAlign.Center };
                    Yaz(c, y.Metin, (float)y.X, (float)y.Y, hiza, font, siyah);
                }
            }
        }
        c.Restore();
    }

    public static void KarekodCiz(SKCanvas c, SKRect kutu, KarekodCizimi q)
    {
        ArgumentNullException.ThrowIfNull(c);
        ArgumentNullException.ThrowIfNull(q);
        if (kutu.Width <= 0 || kutu.Height <= 0) return;
        if (q.Hata is not null || q.Koyu is null) { HataKutusu(c, kutu, q.Hata ?? "QR üretilemedi"); return; }

        // The symbol is drawn as a square Kenar cells wide, fitted to the shorter side of the box
        // and centred in it.
        var s = Math.Min(kutu.Width, kutu.Height) / q.Kenar; // kare
        var x0 = kutu.Left + (kutu.Width - q.Kenar * s) / 2;
        var y0 = kutu.Top + (kutu.Height - q.Kenar * s) / 2;
        using (var beyaz = Boya(SKColors.White)) c.DrawRect(x0, y0, q.Kenar * s, q.Kenar * s, beyaz);
        using var siyah = Boya(SKColors.Black);
        siyah.IsAntialias = false; // modüller net kenarlı kalsın; aksi hâlde bulanık karekod okutmuyor
        const int sessizlik = 4; // modül cinsinden sessiz bölge
        // Dark module (xx, yy) is placed sessizlik cells in from the square's corner, which leaves
        // that blank margin inside the white background. Koyu is indexed [x, y].
        for (int yy = 0; yy < q.Modul; yy++)
            for (int xx = 0; xx < q.Modul; xx++)
                if (q.Koyu[xx, yy]) c.DrawRect(x0 + (xx + sessizlik) * s, y0 + (yy + sessizlik) * s, s, s, siyah);
    }

    /// <summary>
    /// Draws a red dashed box with a message in place of a code that could not be produced. Scaling
    /// is non-uniform, so on a box that is not 5:2 the text is stretched. The rectangles sit 0.5
    /// units in so the 1-unit dashed stroke stays inside the box. Long messages are not wrapped.
    /// </summary>
    private static void HataKutusu(SKCanvas c, SKRect kutu, string mesaj)
    {
        // Kutu boyu ne olursa olsun yazıyı hep ortalamak için önce 100×40 birimlik yerel tuvale çiz.
        c.Save();
        c.Translate(kutu.Left, kutu.Top);
        c.Scale(kutu.Width / 100f, kutu.Height / 40f);
        using (var fon = Boya(new SKColor(0xFE, 0xF2, 0xF2)))
            c.DrawRect(0.5f, 0.5f, 99, 39, fon);
        using (var cerceve = Boya(new SKColor(0xEF, 0x44, 0x44), SKPaintStyle.Stroke, 1f))
        {
            cerceve.PathEffect = SKPathEffect.CreateDash(new float[] { 3, 2 }, 0);
            c.DrawRect(0.5f, 0.5f, 99, 39, cerceve);
        }
        using var font = Font(8);
        using var yazi = Boya(new SKColor(0xB9, 0x1C, 0x1C));
        Yaz(c, mesaj, 50, 22, SKTextAlign.Center, font, yazi);
        c.Restore();
    }

    private static void KutuCiz(SKCanvas c, SKRect kutu, KutuElemani k)
    {
        // A negative corner radius or thickness is treated as 0.
        var r = (float)Math.Max(0, k.KoseMm);
        // Fill is drawn only when Dolgu is set; a fill that cannot be parsed falls back to
        // transparent and paints nothing.
        if (!string.IsNullOrEmpty(k.Dolgu))
            using (var d = Boya(Renk(k.Dolgu, SKColors.Transparent)))
                c.DrawRoundRect(kutu, r, r, d);
        var kl = (float)Math.Max(0, k.KalinlikMm);
        if (kl <= 0) return;
        using var ciz = Boya(Renk(k.Renk, SKColors.Black), SKPaintStyle.Stroke, kl);
        // The stroke path is inset by half its width so the stroke stays within the element box,
        // and the radius shrinks by the same amount. Example: KoseMm 3 and thickness 1 give an
        // inset of 0.5 and a radius of 2.5.
        var v = new SKRect(kutu.Left + kl / 2, kutu.Top + kl / 2, kutu.Right - kl / 2, kutu.Bottom - kl / 2);
        var vr = Math.Max(0, r - kl / 2);
        c.DrawRoundRect(v, vr, vr, ciz);
    }

    // --- Liste sayfası --------------------------------------------------------

    /// <summary>Tam genişlikte liste: başlık + 7 sütunluk tablo + çizili satırlar.</summary>
    private static readonly (string Baslik, float EnMm, bool Sag)[] ListeSutunlari =
    {
        ("Kod", 24, false), ("Ürün Adı", 0, false), ("Barkod", 38.233334f, false),
        ("Barkod No", 30, false), ("Birim", 16, false), ("KDV", 12, true), ("Fiyat", 26, true),
    };

    /// <summary>
    /// Draws at 10 mm margins an optional title, a shaded header row, and then one fixed-height row
    /// per item with a divider under each. Every item passed in is drawn at increasing y; nothing
    /// here moves rows to another page.
    /// </summary>
    private static void ListeCiz(SKCanvas c, EtiketTasarimi t, EtiketSayfasi sayfa, IReadOnlyList<EtiketVerisi> satirlar)
    {
        const float sagSolMm = 10f;
        var icG = (float)sayfa.GenislikMm - 2 * sagSolMm;
        var sabit = ListeSutunlari.Sum(s => s.EnMm);
        // The column with width 0 takes whatever the fixed columns leave, at least 20 mm. Example:
        // a 210 mm page gives 190 mm of inner width, the fixed columns total 146.23 mm, so the
        // name column is 43.77 mm.
        var en = ListeSutunlari.Select(s => s.EnMm > 0 ? s.EnMm : Math.Max(20f, icG - sabit)).ToArray();

        float y = sagSolMm;
        using (var siyah = Boya(new SKColor(0x0F, 0x17, 0x2A)))
        {
            if (sayfa.ListeBasligi)
            {
                using var bashFont = Font(14 * PxMm, 700);
                // The title baseline sits 14 px below the top margin.
                Yaz(c, "Ürün Etiket Listesi", sagSolMm, y + (float)(14 * PxMm), SKTextAlign.Left, bashFont, siyah);
                y += 7.820833f;
            }

            const float basH = 26 * (float)PxMm;
            using (var dolgu = Boya(new SKColor(0xF1, 0xF5, 0xF9)))
                c.DrawRect(sagSolMm, y, icG, basH, dolgu);
            using (var gri = Boya(new SKColor(0x47, 0x55, 0x69)))
            {
                using var baslikFont = Font(10 * PxMm, 700);
                var sx = sagSolMm;
                for (int i = 0; i < ListeSutunlari.Length; i++)
                {
                    HucreYazisi(c, ListeSutunlari[i].Baslik, sx, y, en[i], basH, ListeSutunlari[i].Sag, baslikFont, gri);
                    sx += en[i];
                }
            }
            using (var cizgi = Boya(new SKColor(0xCB, 0xD5, 0xE1), SKPaintStyle.Stroke, 2 * (float)PxMm))
                c.DrawLine(sagSolMm, y + basH, sagSolMm + icG, y + basH, cizgi);
            y += basH;

            const float tSatirH = 11.910417f; // 9 mm barkod + 11 px boşluk
            using var font = Font(10 * PxMm);
            using var kalin = Font(10 * PxMm, 700);
            using var ayraci = Boya(new SKColor(0xE2, 0xE8, 0xF0), SKPaintStyle.Stroke, (float)PxMm);
            // Rows use the format of the design's first barcode element, or CODE128 when the
            // design has none.
            var barkodFormat = t.Elemanlar.OfType<BarkodElemani>().FirstOrDefault()?.Format ?? "CODE128";

            foreach (var v in satirlar)
            {
                var sx = sagSolMm;
                // The third cell is empty because the barcode column draws a graphic instead of
                // text. The KDV cell is prefixed with %, and the price gets a trailing ₺ that may
                // come from a fallback face.
                var hucreler = new[] { v.UrunKodu, v.UrunAdi, "", v.Barkod, v.Birim, "%" + EtiketTasarimi.Sayi(v.KdvOran), EtiketYerlesimi.Para(v.Fiyat) + " ₺" };
                for (int i = 0; i < hucreler.Length; i++)
                {
                    if (i == 2)
                    {
                        // The barcode sits 8 px in from the column's left edge, as a 34×9 mm box
                        // centred vertically in the row, without its human-readable text.
                        var bx = sx + 8 * (float)PxMm;
                        var by = y + (tSatirH - 9) / 2;
                        BarkodCiz(c, new SKRect(bx, by, bx + 34, by + 9), EtiketBarkodu.Ciz(barkodFormat, v.Barkod, false));
                    }
                    else HucreYazisi(c, hucreler[i], sx, y, en[i], tSatirH, ListeSutunlari[i].Sag,
                        i == 6 ? kalin : font, siyah);
                    sx += en[i];
                }
                y += tSatirH;
                // The divider is drawn along the row's bottom edge after y has advanced.
                c.DrawLine(sagSolMm, y, sagSolMm + icG, y, ayraci);
            }
        }
    }

    private static void HucreYazisi(SKCanvas c, string metin, float x, float y, float w, float h, bool sag, SKFont font, SKPaint boya)
    {
        const float padMm = 8 * (float)PxMm;
        // Places the baseline so that the middle of the ascent-to-descent height falls on the
        // cell's vertical centre. Text is inset 8 px from the aligned edge and clipped to the
        // cell.
        var yazi = (float)(y + h / 2 + (-font.Metrics.Ascent - font.Metrics.Descent) / 2);
        c.Save();
        c.ClipRect(new SKRect(x, y, x + w, y + h));
        if (sag) Yaz(c, metin, x + w - padMm, yazi, SKTextAlign.Right, font, boya);
        else Yaz(c, metin, x + padMm, yazi, SKTextAlign.Left, font, boya);
        c.Restore();
    }

    // --- Baskı / önizleme kanalları -------------------------------------------

    public static (int Genislik, int Yukseklik) PikselOlcusu(EtiketSayfasi sayfa, double dpi)
    {
        ArgumentNullException.ThrowIfNull(sayfa);
        // Converts mm to pixels at dpi and rounds. Example: 58 mm at 203 dpi is 463.5 px, which
        // rounds to 464.
        return ((int)Math.Round(sayfa.GenislikMm / 25.4 * dpi), (int)Math.Round(sayfa.YukseklikMm / 25.4 * dpi));
    }

    public static SKBitmap Bitmap(EtiketTasarimi t, EtiketSayfasi sayfa, double dpi)
    {
        var (g, y) = PikselOlcusu(sayfa, dpi);
        // A page that rounds to zero size still gets a 1×1 bitmap. The caller owns and disposes
        // the returned bitmap.
        var bmp = new SKBitmap(Math.Max(1, g), Math.Max(1, y), SKColorType.Bgra8888, SKAlphaType.Premul);
        using var c = new SKCanvas(bmp);
        c.Clear(SKColors.White);
        c.Scale((float)(dpi / 25.4)); // mm oranı — çizim kodu milimetre düşünür
        SayfaCiz(c, t, sayfa);
        c.Flush();
        return bmp;
    }

    public static byte[] Png(EtiketTasarimi t, EtiketSayfasi sayfa, double dpi = 203)
    {
        using var bmp = Bitmap(t, sayfa, dpi);
        // PNG-encodes the page rendered at the given dpi, 203 by default.
        using var veri = bmp.Encode(SKEncodedImageFormat.Png, 100);
        return veri.ToArray();
    }

    /// <summary>Baskıyı PDF olarak akışa yazar; her sayfa ayrı bir PDF sayfasıdır. Sayfa yoksa false döner.</summary>
    public static bool PdfYaz(Stream hedef, EtiketBasimi basim, string baslik = "Etiket Baskısı")
    {
        ArgumentNullException.ThrowIfNull(hedef);
        ArgumentNullException.ThrowIfNull(basim);
        // With no pages, nothing is written to hedef.
        if (basim.Sayfalar.Count == 0) return false;
        var ust = new SKDocumentPdfMetadata
        {
            Title = baslik, Creator = "NorsaVio", Producer = "NorsaVio",
            RasterDpi = 254.0f * 10, EncodingQuality = 100,
        };
        using var belge = SKDocument.CreatePdf(hedef, ust);
        foreach (var sayfa in basim.Sayfalar)
        {
            // The page size is given in PDF points, and the canvas is then scaled by MmNokta so
            // drawing stays in mm. Example: a 100 mm side becomes 283.46 pt.
            var ct = belge.BeginPage((float)(sayfa.GenislikMm * MmNokta), (float)(sayfa.YukseklikMm * MmNokta));
            ct.Scale((float)MmNokta);
            SayfaCiz(ct, basim.Tasarim, sayfa);
            belge.EndPage();
        }
        // Close finishes the document and writes the remaining PDF data to the stream before true
        // is returned.
        belge.Close();
        return true;
    }

    public static byte[] Pdf(EtiketBasimi basim)
    {
        using var bellek = new MemoryStream();
        // No pages gives an empty array rather than an empty PDF.
        return PdfYaz(bellek, basim) ? bellek.ToArray() : Array.Empty<byte>();
    }

}
