/*
 * Picks and caches typefaces and fonts so that measuring and drawing text use the same font. Yuz
 * maps a family, weight and italic flag to the first installed candidate family, in a process-wide
 * cache. Font builds one SKFont per thread. Kosular splits text into runs, switching to a fallback
 * typeface for non-ASCII characters the main face lacks. Olc and Yaz walk the same runs, so a
 * measured width always matches the drawn advance. Text transforms use Turkish casing.
 */
using System.Globalization;
using SkiaSharp;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>
/// Yazı tiplerini seçer; ölçüm ile çizim aynı yazı tipini kullanır.
/// </summary>
internal static class HtmlYazi
{
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Shared across threads, so it is read and written only while holding Kilit.
    /// </summary>
    private static readonly Dictionary<(YaziAilesi, int, bool), SKTypeface> Yuzler = new();
    /// <summary>
    /// Null results are stored as well, so a code point no face covers is not looked up again.
    /// </summary>
    private static readonly Dictionary<(string, int, int, int), SKTypeface?> Yedekler = new();

    // Yuzler ile Yedekler aynı kilidi paylaşır.
    private static readonly System.Threading.Lock Kilit = new();

    private static SKTypeface Yuz(YaziAilesi aile, int kalinlik, bool italik)
    {
        using (Kilit.EnterScope())
        {
            var anahtar = (aile, kalinlik, italik);
            if (!Yuzler.TryGetValue(anahtar, out var y))
            {
                var stil = new SKFontStyle((SKFontStyleWeight)kalinlik, SKFontStyleWidth.Normal,
                    italik ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
                string[] aday = aile switch
                {
                    YaziAilesi.Serif => ["Times New Roman", "Times", "Liberation Serif", "DejaVu Serif", "Georgia", "serif"],
                    YaziAilesi.Mono => ["Courier New", "Menlo", "Consolas", "DejaVu Sans Mono", "Liberation Mono", "monospace"],
                    _ => ["Arial", "Helvetica", "Liberation Sans", "DejaVu Sans", "Segoe UI", "sans-serif"],
                };
                SKTypeface? secilen = null;
                foreach (var ad in aday)
                {
                    secilen = SKFontManager.Default.MatchFamily(ad, stil);
                    if (secilen != null) break;
                }
                // If no candidate family is installed, any typeface that has 'ğ' is used, and
                // otherwise the default typeface.
                secilen ??= SKFontManager.Default.MatchCharacter('ğ') ?? SKTypeface.Default;
                Yuzler[anahtar] = secilen;
                y = secilen;
            }
            return y;
        }
    }

    /// <summary>
    /// Asıl yüz bir kodu içermiyorsa (ASCII dışı karakter) işletim sisteminin o kodu
    /// içeren bir yüzü.
    /// </summary>
    private static SKTypeface? Yedek(SKTypeface yuz, int kod)
    {
        using (Kilit.EnterScope())
        {
            // Keyed by family name and style rather than by the typeface object.
            var anahtar = (yuz.FamilyName, yuz.FontStyle.Weight, (int)yuz.FontStyle.Slant, kod);
            if (!Yedekler.TryGetValue(anahtar, out var y))
                Yedekler[anahtar] = y = SKFontManager.Default.MatchCharacter(yuz.FamilyName,
                    yuz.FontStyle, null, kod);
            return y;
        }
    }

    /// <summary>
    /// Yazı tipi ağırlığını en yakın yüzlüğe yuvarlar ve 100-900 aralığına sınırlar.
    /// </summary>
    private static int Agirlik(int k) => Math.Clamp((int)Math.Round(k / 100.0) * 100, 100, 900);

    /// <summary>
    /// Thread-static, so it needs no lock. The key includes size and the fallback family name, so
    /// each fallback face gets its own font.
    /// </summary>
    [ThreadStatic] private static Dictionary<(YaziAilesi, int, bool, float, string?), SKFont>? _fontlar;

    /// <summary>
    /// Yazı tipi iş parçacığı başına önbellekte tutulur. <paramref name="yuz"/> verilirse
    /// (<see cref="Kosular"/> yedek yüzü) o yüz kullanılır.
    /// </summary>
    private static SKFont Font(CssStil s, SKTypeface? yuz = null)
    {
        _fontlar ??= [];
        int k = Agirlik(s.Kalinlik);
        // The size is at least 0.1.
        float w = (float)Math.Max(.1, s.YaziPx);
        var anahtar = (s.Aile, k, s.Italik, w, yuz?.FamilyName);
        if (_fontlar.TryGetValue(anahtar, out var font)) return font;
        var yz = Yuz(s.Aile, k, s.Italik);
        var calis = yuz ?? yz;
        font = new SKFont(calis, w, 1f, 0f)
        {
            // Kalın ya da eğik gerçek bir yüz yoksa kalınlaştırma ve kayma ile verilir
            Subpixel = true,
            Edging = SKFontEdging.Antialias,
            LinearMetrics = true,
            Embolden = k >= 600 && calis.FontStyle.Weight < 600,
            SkewX = s.Italik && calis.FontStyle.Slant == SKFontStyleSlant.Upright ? -0.2f : 0,
        };
        // Önbellek sınırsız birikmesin.
        if (_fontlar.Count > 512) _fontlar.Clear();
        return _fontlar[anahtar] = font;
    }

    /// <summary>
    /// Metni yüzlerine göre koşulara ayırır. Asıl yüz bütün karakterleri içeriyorsa metin
    /// tek koşu olarak döner; değilse eksik karakterler için yedek yüz kullanılır.
    /// </summary>
    private static List<(string Metin, SKFont Font)> Kosular(string metin, CssStil s)
    {
        var kok = Font(s);
        var yuz = kok.Typeface;
        var sonuc = new List<(string, SKFont)>(1);
        bool acik = true;
        // Quick check: ASCII is assumed to be covered by the main face, so only code points at or
        // above 0x80 are tested. An empty string passes and comes back as one empty run.
        foreach (var r in metin.EnumerateRunes())
        {
            if (r.Value >= 0x80 && !yuz.ContainsGlyph(r.Value)) { acik = false; break; }
        }
        if (acik)
        {
            sonuc.Add((metin, kok));
            return sonuc;
        }
        var kosu = new System.Text.StringBuilder();
        SKTypeface? biti = null;
        foreach (var r in metin.EnumerateRunes())
        {
            // If no fallback face is found, the main face is kept for that character.
            var onaylanan = r.Value < 0x80 || yuz.ContainsGlyph(r.Value)
                ? yuz
                : Yedek(yuz, r.Value) ?? yuz;
            // A new run starts whenever the face changes from the previous character.
            if (biti != null && onaylanan != biti)
            {
                // Runs in the main face reuse the main font; other runs get a font built for their
                // fallback face.
                sonuc.Add((kosu.ToString(), biti == yuz ? kok : Font(s, biti)));
                kosu.Clear();
            }
            biti = onaylanan;
            kosu.Append(r.ToString());
        }
        if (biti != null) sonuc.Add((kosu.ToString(), biti == yuz ? kok : Font(s, biti)));
        return sonuc;
    }

    /// <summary>Kırpılmamış (CSS) metin genişliği — satır sarmada kullanılır.</summary>
    public static double Olc(string metin, CssStil s)
    {
        if (metin.Length == 0) return 0;
        double w = 0;
        foreach (var (par, pft) in Kosular(metin, s)) w += pft.MeasureText(par);
        return w;
    }

    /// <summary>Yazı tipinin çıkış, iniş ve satır arası ölçüleri.</summary>
    public static (double Cikis, double Donus, double Ic) Olculer(CssStil s)
    {
        var m = Font(s).Metrics;
        // Skia reports ascent as a negative value, so it is negated. Negative leading is treated
        // as 0.
        return (-m.Ascent, m.Descent, Math.Max(0f, m.Leading));
    }

    /// <summary>
    /// CSS satır payı: line-height ile yazı tipi yüksekliği arasındaki fark üst ve alta eşit bölünür.
    /// </summary>
    public static (double Ust, double Alt) SatirPayi(CssStil s)
    {
        var (cikis, donus, ic) = Olculer(s);
        // Half of the difference between the line height and ascent plus descent goes on each
        // side. Example: ascent 11, descent 3, line height 20 gives fazla 3 and a result of (14,
        // 6). Without a line height, fazla is half the leading.
        double fazla = ((s.SatirYuksekligi ?? cikis + donus + ic) - (cikis + donus)) / 2;
        return (cikis + fazla, donus + fazla);
    }

    public static void Yaz(SKCanvas c, string metin, float x, float taban, CssStil s, SKPaint boya)
    {
        foreach (var (par, pft) in Kosular(metin, s))
        {
            c.DrawText(par, x, taban, SKTextAlign.Left, pft, boya);
            // Each run starts where the previous run's measured width ends.
            x += pft.MeasureText(par);
        }
    }

    /// <summary>
    /// CSS text-transform karşılığı; büyük/küçük harf dönüşümü Türkçe kurallarıyla yapılır.
    /// </summary>
    public static string Donustur(string metin, HarfDonusumu d) => d switch
    {
        HarfDonusumu.Buyuk => metin.ToUpper(Tr),
        HarfDonusumu.Kucuk => metin.ToLower(Tr),
        HarfDonusumu.IlkHarf => IlkHarfler(metin),
        _ => metin,
    };
    /// <summary>
    /// onceki starts as a space so the first letter is capitalised. Only whitespace counts as a
    /// word start, so a letter after a hyphen or punctuation keeps its case.
    /// </summary>
    private static string IlkHarfler(string metin)
    {
        var sb = new System.Text.StringBuilder(metin.Length);
        char onceki = ' ';
        foreach (var ch in metin)
        {
            // Boşluktan sonra gelen harf büyütülür.
            sb.Append(char.IsWhiteSpace(onceki) && char.IsLetter(ch) ? char.ToUpper(ch, Tr) : ch);
            onceki = ch;
        }
        return sb.ToString();
    }
}
