/*
 * The CSS cascade of a statement template. Hesapla walks the parsed tree once, top down, and gives
 * every node its resolved CssStil: a child starts from its parent's inherited text properties
 * (CssStil.Cocuk), then takes the browser's default style for its tag, the presentational
 * attributes (colspan, align, valign, width, bgcolor), the rules of every <style> element whose
 * selector matches it, ordered by specificity and then source order, and finally its own style=
 * attribute; !important declarations are applied after all others in the same order. Font sizes
 * are resolved first, so em lengths in the same rule use the node's own size. Selectors may use
 * tag, #id, .class, [attribute], [attribute=value], :first-child, :last-child, :nth-child(odd,
 * even or a number), and the descendant, child (>) and adjacent-sibling (+) combinators; a rule
 * with anything else never matches. Of at-rules only @media blocks for print or all are read.
 * Declarations that cannot be read are skipped, as a browser does.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>Ağaçtaki her düğümün stilini CSS basamaklamasıyla çözer.</summary>
internal static partial class CssHesabi
{
    /// <summary>
    /// One declaration as read by Bildirimler: a lower-cased property name, a trimmed value with
    /// any trailing !important removed, and Onemli set when that suffix was there.
    /// </summary>
    private sealed record Bildirim(string Ad, string Deger, bool Onemli);

    /// <summary>
    /// Sira is the number of rules already collected when this one was added, so it records source
    /// order across every style element. All selectors of one comma list share the same Bildirimler
    /// list.
    /// </summary>
    private sealed record Kural(Secici Secici, IReadOnlyList<Bildirim> Bildirimler, int Sira);

    /// <summary>Bir birleşik seçici: etiket, kimlik, sınıflar, öznitelikler ve sözde sınıflar.</summary>
    private sealed record Parca(string? Etiket, string? Kimlik, IReadOnlyList<string> Siniflar,
        IReadOnlyList<(string Ad, string? Deger)> Oznitelikler, IReadOnlyList<string> Sozde);

    /// <summary>Parçalar sağdan sola eşlenir; birleştirici parçanın solundakiyle ilişkisidir.</summary>
    private sealed record Secici(IReadOnlyList<(char Birlestirici, Parca Parca)> Parcalar, int Ozgulluk);

    /// <summary>
    /// Varsayilan gives these tags Gorunum.Blok, but only when Gizliler did not match first. Other
    /// tags keep the display the child style starts with, unless the switch sets a list or table
    /// display.
    /// </summary>
    private static readonly HashSet<string> Bloklar =
    [
        "html", "body", "div", "p", "h1", "h2", "h3", "h4", "h5", "h6", "ul", "ol", "dl", "dt", "dd",
        "header", "footer", "section", "article", "aside", "nav", "main", "address", "blockquote",
        "figure", "figcaption", "form", "fieldset", "legend", "hr", "pre", "center", "details",
        "summary", "caption",
    ];

    /// <summary>
    /// Varsayilan checks this set before Bloklar and gives these tags Gorunum.Yok. The text of
    /// style elements is still read by StilleriTopla; hiding them does not stop their rules from
    /// applying.
    /// </summary>
    private static readonly HashSet<string> Gizliler =
    [
        "head", "style", "script", "title", "meta", "link", "base", "template", "noscript", "col",
        "colgroup",
    ];

    /// <summary>h1–h6: yazı boyu (em) ve üst/alt dış boşluk (em).</summary>
    private static readonly Dictionary<string, (double Boy, double Bosluk)> Basliklar = new()
    {
        ["h1"] = (2, .67), ["h2"] = (1.5, .83), ["h3"] = (1.17, 1), ["h4"] = (1, 1.33),
        ["h5"] = (.83, 1.67), ["h6"] = (.67, 2.33),
    };

    /// <summary>
    /// Needs a non-null tree and root style. Every rule in the tree is collected before any node is
    /// styled, so a style element placed after the nodes it targets still applies to them.
    /// </summary>
    public static void Hesapla(HtmlDugum kok, CssStil kokStili)
    {
        ArgumentNullException.ThrowIfNull(kok);
        ArgumentNullException.ThrowIfNull(kokStili);
        var kurallar = new List<Kural>();
        StilleriTopla(kok, kurallar);
        // The root takes kokStili as given: it gets no tag defaults, no rules and no style
        // attribute. Only its descendants go through the cascade.
        kok.Stil = kokStili;
        // The ancestor list starts with just the root. Dugum pushes and pops on this one list as
        // it recurses, so it always holds the path from the root to the current parent.
        foreach (var c in kok.Cocuklar) Dugum(c, [kok], kurallar);
    }

    /// <summary>
    /// Depth-first, in document order, so rules from an earlier style element get a lower Sira than
    /// rules from a later one.
    /// </summary>
    private static void StilleriTopla(HtmlDugum d, List<Kural> kurallar)
    {
        if (d.Etiket == "style") SayfaOku(d.Metin, kurallar);
        foreach (var c in d.Cocuklar) StilleriTopla(c, kurallar);
    }

    /// <param name="atalar">Kökten ebeveyne düğümler; son öğe ebeveyndir.</param>
    private static void Dugum(HtmlDugum d, List<HtmlDugum> atalar, List<Kural> kurallar)
    {
        // The parent is the last entry of atalar, and it has already been styled, because Dugum
        // sets a node's Stil before it visits the node's children.
        var ust = atalar[^1].Stil;
        var s = ust.Cocuk();
        d.Stil = s;
        // A text node keeps only the inherited copy. It gets no defaults or rules, and it is never
        // pushed onto atalar.
        if (d.MetinMi) return;

        // The steps run in cascade order: tag defaults, then presentational attributes, then
        // stylesheet rules, then the style attribute. Each later write to a property overwrites
        // the earlier one.
        Varsayilan(d.Etiket, s, ust);
        Sunum(d, s);
        // OrderBy is stable and ThenBy uses source order. Example: ".a" (100) at Sira 0 and "p"
        // (1) at Sira 1 both match. The declarations of p come first and those of .a come after,
        // so .a wins. Declarations from the style attribute come last of all.
        var bildirimler = kurallar
            .Where(k => Eslesir(k.Secici, d, atalar))
            .OrderBy(k => k.Secici.Ozgulluk).ThenBy(k => k.Sira)
            .SelectMany(k => k.Bildirimler)
            .Concat(Bildirimler(d.Oznitelik("style") ?? ""))
            .ToList();
        // Important declarations are moved behind all normal ones and keep their relative order.
        // An important declaration in a low-specificity rule therefore beats a normal one in the
        // style attribute.
        var sirali = bildirimler.Where(b => !b.Onemli).Concat(bildirimler.Where(b => b.Onemli)).ToList();
        // Font sizes first: every em length of this node is relative to its own font size.
        foreach (var b in sirali.Where(b => b.Ad is "font-size" or "font")) Uygula(b, s, ust);
        // Em lengths are resolved against s.YaziPx at the time each declaration is applied. With
        // "margin-left:2em; font-size:20px", the margin is still read with 20 as its em size, even
        // though it comes first.
        foreach (var b in sirali.Where(b => b.Ad is not ("font-size" or "font"))) Uygula(b, s, ust);

        // The node is pushed so that its children see it as their parent, then popped so that its
        // siblings see the same ancestor path it did.
        atalar.Add(d);
        foreach (var c in d.Cocuklar) Dugum(c, atalar, kurallar);
        atalar.RemoveAt(atalar.Count - 1);
    }

    // ------------------------------------------------------------------ varsayılanlar

    /// <summary>Tarayıcının etikete verdiği öntanımlı stil.</summary>
    private static void Varsayilan(string e, CssStil s, CssStil ust)
    {
        // Hidden tags are checked first, so a tag listed in both sets would be hidden.
        if (Gizliler.Contains(e)) s.Gorunum = Gorunum.Yok;
        else if (Bloklar.Contains(e)) s.Gorunum = Gorunum.Blok;
        switch (e)
        {
            case "body":
                // Margins use index 0 top, 1 right, 2 bottom, 3 left, as in Yanlar and Dortlu;
                // body gets 8px on every side.
                Dort(s.Dis, Uzunluk.Px(8));
                break;
            case "p":
                // A 1em top and bottom margin, taken from the inherited font size at this point.
                // It is stored as pixels, so a later font-size on the same element does not change
                // it.
                s.Dis[0] = s.Dis[2] = Uzunluk.Px(s.YaziPx);
                break;
            case "ul" or "ol":
                s.Dis[0] = s.Dis[2] = Uzunluk.Px(s.YaziPx);
                // 40px left padding makes room for the list marker.
                s.Ic[3] = Uzunluk.Px(40);
                s.ListeIsareti = e == "ol" ? "decimal" : "disc";
                break;
            case "li":
                // Only the display changes; the marker kind comes from the enclosing ul or ol
                // through the inherited style.
                s.Gorunum = Gorunum.ListeOgesi;
                break;
            case "blockquote":
                s.Dis[0] = s.Dis[2] = Uzunluk.Px(s.YaziPx);
                // blockquote is indented 40px on the left and right, with 1em above and below.
                s.Dis[1] = s.Dis[3] = Uzunluk.Px(40);
                break;
            case "pre":
                s.Dis[0] = s.Dis[2] = Uzunluk.Px(s.YaziPx);
                // Whitespace is kept, and lines are not wrapped.
                s.Pre = s.Sarmaz = true;
                s.Aile = YaziAilesi.Mono;
                break;
            case "code" or "kbd" or "samp" or "tt":
                s.Aile = YaziAilesi.Mono;
                break;
            case "b" or "strong":
                s.Kalinlik = 700;
                break;
            case "i" or "em" or "cite" or "var" or "dfn":
                s.Italik = true;
                break;
            case "u" or "ins":
                s.AltCizgi = true;
                break;
            case "s" or "strike" or "del":
                s.UstuCizili = true;
                break;
            case "small":
                // small and big scale the parent's font size, not the inherited copy in s; for
                // example, a 16px parent gives small 13.28px.
                s.YaziPx = ust.YaziPx * .83;
                break;
            case "big":
                s.YaziPx = ust.YaziPx * 1.2;
                break;
            case "center":
                s.Hiza = MetinHizasi.Orta;
                break;
            case "a":
                s.AltCizgi = true;
                s.Renk = new SkiaSharp.SKColor(0, 0, 238);
                break;
            case "hr":
                // A horizontal rule is drawn as 1px grey solid top and bottom borders, with a
                // margin of half the font size.
                s.Dis[0] = s.Dis[2] = Uzunluk.Px(s.YaziPx / 2);
                s.KenarStil[0] = s.KenarStil[2] = KenarStili.Duz;
                s.KenarKalinlik[0] = s.KenarKalinlik[2] = 1;
                s.KenarRenk[0] = s.KenarRenk[2] = new SkiaSharp.SKColor(128, 128, 128);
                break;
            case "table":
                s.Gorunum = Gorunum.Tablo;
                break;
            case "thead" or "tbody" or "tfoot":
                s.Gorunum = Gorunum.TabloGrubu;
                break;
            case "tr":
                s.Gorunum = Gorunum.TabloSatiri;
                break;
            case "td" or "th":
                s.Gorunum = Gorunum.TabloHucresi;
                // Table cells get 1px padding on every side; th is also bold and centred.
                Dort(s.Ic, Uzunluk.Px(1));
                if (e == "th")
                {
                    s.Kalinlik = 700;
                    s.Hiza = MetinHizasi.Orta;
                }
                break;
        }
        // Headings are handled after the switch. The size scales the parent's size, and the margin
        // uses the new size: under a 16px parent, h1 becomes 32px with margins of 32 × 0.67 =
        // 21.44px.
        if (Basliklar.TryGetValue(e, out var h))
        {
            s.YaziPx = ust.YaziPx * h.Boy;
            s.Kalinlik = 700;
            s.Dis[0] = s.Dis[2] = Uzunluk.Px(s.YaziPx * h.Bosluk);
        }
    }

    /// <summary>Eski HTML sunum öznitelikleri; stil kurallarından önce uygulanır.</summary>
    private static void Sunum(HtmlDugum d, CssStil s)
    {
        // A colspan that cannot be parsed is ignored, and a parsed value is raised to at least 1,
        // so "0" or "-2" gives 1.
        if (d.Oznitelik("colspan") is { } cs && int.TryParse(cs, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
            s.SutunBirlesimi = Math.Max(1, n);
        // Each attribute is fed through Uygula as a normal declaration, with s passed as its own
        // parent. None of these four properties reads the parent. Because this runs before the
        // stylesheet rules, any CSS rule for the same property overrides it.
        if (d.Oznitelik("align") is { } a) Uygula(new Bildirim("text-align", a, false), s, s);
        if (d.Oznitelik("valign") is { } v) Uygula(new Bildirim("vertical-align", v, false), s, s);
        if (d.Oznitelik("width") is { } w) Uygula(new Bildirim("width", w, false), s, s);
        if (d.Oznitelik("bgcolor") is { } b) Uygula(new Bildirim("background-color", b, false), s, s);
    }

    // ------------------------------------------------------------------ stil sayfası

    /// <summary>&lt;style&gt; içeriğindeki kuralları sırayla ekler.</summary>
    private static void SayfaOku(string css, List<Kural> kurallar)
    {
        // Comments are replaced with a space rather than removed, so the tokens on either side of
        // a comment stay apart.
        css = Yorum().Replace(css, " ");
        int i = 0;
        Blok(css, ref i, kurallar);
    }

    /// <summary>
    /// Reads rules from position i until the text ends or a '}' closes the enclosing block. i is
    /// passed by ref, so the caller resumes just after what was consumed.
    /// </summary>
    private static void Blok(string css, ref int i, List<Kural> kurallar)
    {
        while (i < css.Length)
        {
            // Whichever of '{', '}' or ';' comes first decides whether the text before it is a
            // rule prelude, the end of a block, or a statement at-rule.
            int ac = css.IndexOfAny(['{', '}', ';'], i);
            // With no delimiter left, any trailing text is ignored.
            if (ac < 0) { i = css.Length; return; }
            string bas = css[i..ac].Trim();
            if (css[ac] == '}') { i = ac + 1; return; }
            if (css[ac] == ';') { i = ac + 1; continue; } // @import, @charset gibi
            // KapanisBul counts nesting, so a rule's body, including any nested braces inside an
            // at-rule, is skipped as one unit.
            int kap = KapanisBul(css, ac);
            if (bas.StartsWith('@'))
            {
                // Only print and all media apply to a printed statement; other at-rules are skipped.
                if (bas.StartsWith("@media", StringComparison.OrdinalIgnoreCase)
                    && (bas.Contains("print", StringComparison.OrdinalIgnoreCase) || bas.Contains("all", StringComparison.OrdinalIgnoreCase)))
                {
                    int j = ac + 1;
                    // The inner read gets only the text up to the media block's closing brace, so
                    // it cannot run past it. Rules inside get Sira values in sequence with the
                    // outer ones.
                    Blok(css[..kap], ref j, kurallar);
                }
                i = kap + 1;
                continue;
            }
            // The declarations are parsed once and shared by every selector in the comma list.
            var bildirimler = Bildirimler(css[(ac + 1)..kap]);
            // Commas inside brackets or quotes do not split, so "a[title='x,y'], p" gives two
            // selectors. A selector that cannot be read is dropped on its own; its neighbours are
            // kept.
            foreach (var metin in Bol(bas, ','))
                if (SeciciOku(metin) is { } sec) kurallar.Add(new Kural(sec, bildirimler, kurallar.Count));
            i = kap + 1;
        }
    }

    /// <summary>Açılan süslü paranteze karşılık gelen kapanışın yeri; yoksa metnin sonu.</summary>
    private static int KapanisBul(string css, int ac)
    {
        // The scan starts on the '{' itself, so the depth is 1 after the first character. If the
        // brace is never closed, the whole rest of the sheet counts as the body.
        int derinlik = 0;
        for (int i = ac; i < css.Length; i++)
        {
            if (css[i] == '{') derinlik++;
            else if (css[i] == '}' && --derinlik == 0) return i;
        }
        return css.Length;
    }

    /// <summary>"ad: değer; ..." bildirimleri; küçük harfli adla.</summary>
    private static List<Bildirim> Bildirimler(string metin)
    {
        var sonuc = new List<Bildirim>();
        foreach (var b in Bol(metin, ';'))
        {
            int iki = b.IndexOf(':');
            // A piece with no colon, or one that starts with a colon, is skipped.
            if (iki <= 0) continue;
            string ad = b[..iki].Trim().ToLowerInvariant();
            string deger = b[(iki + 1)..].Trim();
            // The !important check ignores case and must match at the very end of the value.
            bool onemli = deger.EndsWith("!important", StringComparison.OrdinalIgnoreCase);
            if (onemli) deger = deger[..^"!important".Length].Trim();
            // Empty values are dropped, for example "color:" or "color: !important".
            if (deger.Length > 0) sonuc.Add(new Bildirim(ad, deger, onemli));
        }
        return sonuc;
    }

    /// <summary>Ayraçla böler; parantez, köşeli parantez ve tırnak içindekileri bölmez.</summary>
    private static List<string> Bol(string metin, char ayrac)
    {
        var sonuc = new List<string>();
        int derinlik = 0, bas = 0;
        // '\0' means "not inside quotes".
        char tirnak = '\0';
        for (int i = 0; i < metin.Length; i++)
        {
            char c = metin[i];
            // Inside quotes every character, the separator included, is passed over until the same
            // quote character closes them.
            if (tirnak != '\0') { if (c == tirnak) tirnak = '\0'; continue; }
            if (c is '"' or '\'') tirnak = c;
            else if (c is '(' or '[') derinlik++;
            else if (c is ')' or ']') derinlik--;
            else if (c == ayrac && derinlik == 0)
            {
                sonuc.Add(metin[bas..i].Trim());
                bas = i + 1;
            }
        }
        // The last piece is added without a trailing separator, and empty pieces are removed, so
        // "a;;b;" gives ["a", "b"].
        sonuc.Add(metin[bas..].Trim());
        return sonuc.Where(p => p.Length > 0).ToList();
    }

    // ------------------------------------------------------------------ seçiciler

    private static Secici? SeciciOku(string metin)
    {
        // Compounds are stored left to right, each with the combinator that links it to the
        // compound on its left.
        var parcalar = new List<(char, Parca)>();
        int ozgulluk = 0;
        char birlestirici = ' ';
        int i = 0;
        while (i < metin.Length)
        {
            char c = metin[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            // '>' or '+' is remembered for the next compound. Whitespace alone leaves the
            // descendant default.
            if (c is '>' or '+')
            {
                birlestirici = c;
                i++;
                continue;
            }
            // The general sibling combinator is not supported, so the whole selector is rejected
            // and its rule is never added.
            if (c == '~') return null;
            var (parca, puan) = ParcaOku(metin, ref i);
            if (parca is null) return null;
            // The first compound always gets ' '. Its combinator is never read, because matching
            // stops once the leftmost compound matches.
            parcalar.Add((parcalar.Count == 0 ? ' ' : birlestirici, parca));
            // Specificity is the sum over compounds: "ul > li.a" scores 1 + 1 + 100 = 102.
            ozgulluk += puan;
            birlestirici = ' ';
        }
        // A selector made only of whitespace and combinators yields null.
        return parcalar.Count == 0 ? null : new Secici(parcalar, ozgulluk);
    }

    /// <summary>Bir birleşik seçici ve özgüllüğü (kimlik 10000, sınıf 100, etiket 1).</summary>
    private static (Parca? Parca, int Puan) ParcaOku(string m, ref int i)
    {
        string? etiket = null, kimlik = null;
        var siniflar = new List<string>();
        var oznitelikler = new List<(string, string?)>();
        var sozde = new List<string>();
        int puan = 0;
        // One compound runs until whitespace or a combinator character.
        while (i < m.Length && !char.IsWhiteSpace(m[i]) && m[i] is not ('>' or '+' or '~'))
        {
            char c = m[i];
            // The universal selector adds no condition and no specificity.
            if (c == '*') { i++; continue; }
            // Weights of 10000, 100 and 1 make one id outweigh up to 99 classes, so "#x" (10000)
            // beats ".a.b" (200).
            if (c == '#') { i++; kimlik = Ad(m, ref i); puan += 10000; }
            else if (c == '.') { i++; siniflar.Add(Ad(m, ref i)); puan += 100; }
            else if (c == '[')
            {
                // An attribute test needs a closing ']', or the compound fails.
                int son = m.IndexOf(']', i);
                if (son < 0) return (null, 0);
                string ic = m[(i + 1)..son];
                int esit = ic.IndexOf('=');
                // The operators ~=, |=, ^=, $= and *= are not supported and reject the compound.
                if (esit > 0 && ic[esit - 1] is '~' or '|' or '^' or '$' or '*') return (null, 0);
                // Quotes are stripped from the value, so [type="x"] tests for "x". Without '=',
                // the test only checks that the attribute is present.
                oznitelikler.Add(esit < 0 ? (ic.Trim(), null) : (ic[..esit].Trim(), ic[(esit + 1)..].Trim().Trim('"', '\'')));
                i = son + 1;
                puan += 100;
            }
            else if (c == ':')
            {
                i++;
                if (i < m.Length && m[i] == ':') return (null, 0); // sözde öğe
                // The name and its argument are lower-cased and trimmed, so ":NTH-CHILD( Odd )" is
                // stored as "nth-child(odd)". An unknown name is still accepted here, but
                // ParcaEslesir never matches it.
                string ad = Ad(m, ref i).ToLowerInvariant();
                if (i < m.Length && m[i] == '(')
                {
                    int son = m.IndexOf(')', i);
                    if (son < 0) return (null, 0);
                    ad += "(" + m[(i + 1)..son].Trim().ToLowerInvariant() + ")";
                    i = son + 1;
                }
                sozde.Add(ad);
                // Attribute tests and pseudo-classes weigh the same as a class.
                puan += 100;
            }
            else if (char.IsAsciiLetter(c)) { etiket = Ad(m, ref i).ToLowerInvariant(); puan += 1; }
            else return (null, 0);
        }
        // A tag is only read when the character is an ASCII letter; any other unexpected character
        // returns null and drops the selector.
        return (new Parca(etiket, kimlik, siniflar, oznitelikler, sozde), puan);
    }

    /// <summary>
    /// Reads letters, digits, '-' and '_'. If the first character is none of these, it returns an
    /// empty name and leaves i unchanged.
    /// </summary>
    private static string Ad(string m, ref int i)
    {
        int bas = i;
        while (i < m.Length && (char.IsLetterOrDigit(m[i]) || m[i] is '-' or '_')) i++;
        return m[bas..i];
    }

    private static bool Eslesir(Secici sec, HtmlDugum d, List<HtmlDugum> atalar)
    {
        // atalar ends with d's parent; the match walks leftwards through the selector.
        return Eslesir(sec.Parcalar, sec.Parcalar.Count - 1, d, atalar, atalar.Count - 1);
    }

    /// <param name="ebeveyn">d'nin ebeveyninin atalar içindeki yeri.</param>
    private static bool Eslesir(IReadOnlyList<(char Birlestirici, Parca Parca)> p, int n, HtmlDugum d,
        List<HtmlDugum> atalar, int ebeveyn)
    {
        // The current compound is tested against d. The parent is passed along for the
        // position-based pseudo-classes.
        if (!ParcaEslesir(p[n].Parca, d, atalar[ebeveyn])) return false;
        // Reaching the leftmost compound means the whole selector matched.
        if (n == 0) return true;
        switch (p[n].Birlestirici)
        {
            case '>':
                // For the child combinator, the parent must match the next compound to the left,
                // with its own parent one step up. It needs ebeveyn ≥ 1, so the root at index 0 is
                // never matched as that parent.
                return ebeveyn >= 1 && Eslesir(p, n - 1, atalar[ebeveyn], atalar, ebeveyn - 1);
            case '+':
                // For the adjacent-sibling combinator, the element just before d among its element
                // siblings must match. Text nodes are skipped, and the parent index stays the same
                // because the two share a parent.
                var kardesler = Ogeler(atalar[ebeveyn]);
                int k = kardesler.IndexOf(d);
                return k > 0 && Eslesir(p, n - 1, kardesler[k - 1], atalar, ebeveyn);
            default:
                // For the descendant combinator, each ancestor is tried from the parent upward,
                // backtracking when the rest of the selector fails. Index 0, the root, is never
                // tried.
                for (int a = ebeveyn; a >= 1; a--)
                    if (Eslesir(p, n - 1, atalar[a], atalar, a - 1)) return true;
                return false;
        }
    }

    /// <summary>
    /// Element children only, in document order, built as a new list on every call.
    /// </summary>
    private static List<HtmlDugum> Ogeler(HtmlDugum ebeveyn) => ebeveyn.Cocuklar.Where(c => !c.MetinMi).ToList();

    private static bool ParcaEslesir(Parca p, HtmlDugum d, HtmlDugum ebeveyn)
    {
        // The selector tag was lower-cased, and it is compared ordinally with the node's tag.
        if (p.Etiket is { } e && e != d.Etiket) return false;
        // The id must equal the selector id exactly, including case.
        if (p.Kimlik is { } k && d.Oznitelik("id") != k) return false;
        if (p.Siniflar.Count > 0)
        {
            // A null separator splits on any whitespace. Every class in the selector must be
            // present, in any order.
            var siniflar = (d.Oznitelik("class") ?? "").Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
            if (!p.Siniflar.All(siniflar.Contains)) return false;
        }
        foreach (var (ad, deger) in p.Oznitelikler)
            if (d.Oznitelik(ad) is not { } v || deger is not null && v != deger) return false;
        if (p.Sozde.Count > 0)
        {
            var kardesler = Ogeler(ebeveyn);
            // Position is 1-based among element siblings, so text between elements does not count.
            // ":nth-child(2)" matches the second element child.
            int sira = kardesler.IndexOf(d) + 1;
            foreach (var s in p.Sozde)
            {
                // Only odd, even, or a plain integer inside nth-child is understood. Forms such as
                // "2n+1" fail to parse and take the false branch.
                bool uyar = s switch
                {
                    "first-child" => sira == 1,
                    "last-child" => sira == kardesler.Count,
                    "nth-child(odd)" => sira % 2 == 1,
                    "nth-child(even)" => sira % 2 == 0,
                    _ when s.StartsWith("nth-child(", StringComparison.Ordinal)
                        && int.TryParse(s["nth-child(".Length..^1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) => sira == n,
                    _ => false,
                };
                // Every pseudo-class in the compound must hold.
                if (!uyar) return false;
            }
        }
        return true;
    }

    // ------------------------------------------------------------------ özellikler

    private static void Dort<T>(T[] hedef, T deger) => hedef[0] = hedef[1] = hedef[2] = hedef[3] = deger;

    /// <summary>1–4 değerli kısaltma (üst, sağ, alt, sol).</summary>
    private static bool Dortlu<T>(string deger, T[] hedef, Func<string, T?> coz) where T : struct
    {
        // Each token is resolved first. If any token fails, or the count is outside 1–4, nothing
        // is written and the call returns false.
        var p = Parcalar(deger).Select(coz).ToList();
        if (p.Count is < 1 or > 4 || p.Any(x => x is null)) return false;
        var v = p.Select(x => x!.Value).ToList();
        // Missing sides are filled as in CSS. "1px 2px 3px" gives top 1, right 2, bottom 3, left
        // 2, with left copied from right; "1px 2px" gives 1, 2, 1, 2.
        hedef[0] = v[0];
        hedef[1] = v.Count > 1 ? v[1] : v[0];
        hedef[2] = v.Count > 2 ? v[2] : v[0];
        hedef[3] = v.Count > 3 ? v[3] : hedef[1];
        return true;
    }

    /// <summary>Boşlukla ayrılmış değerler; rgb(…) gibi işlevler bölünmez.</summary>
    private static List<string> Parcalar(string deger) => Bol(Bosluklar().Replace(deger, " "), ' ');

    /// <summary>
    /// Side names map to the array index used by every four-sided array in the style.
    /// </summary>
    private static readonly Dictionary<string, int> Yanlar = new()
    {
        ["top"] = 0, ["right"] = 1, ["bottom"] = 2, ["left"] = 3,
    };

    /// <summary>
    /// Applies one declaration to s. Unknown property names are ignored, and a value that cannot be
    /// read usually leaves the previous setting in place.
    /// </summary>
    private static void Uygula(Bildirim b, CssStil s, CssStil ust)
    {
        // v keeps the original case for colours and lengths; k is lower-cased for keyword
        // comparisons.
        string v = b.Deger;
        string k = v.ToLowerInvariant();
        // em is read once, here. Because Dugum applies font declarations first, this is the node's
        // final font size when other properties are applied.
        double em = s.YaziPx;
        Uzunluk? U(string x) => Uzunluklar.Coz(x, em);
        // Px accepts only lengths that resolve to pixels, so percentages and auto are rejected
        // wherever it is used.
        double? Px(string x) => U(x) is { Birim: UzunlukBirimi.Px } u ? u.Deger : null;

        // margin-top, padding-left, border-bottom-color and the like.
        var m = Yanli().Match(b.Ad);
        // "border-left-color" splits into ("border", "left", "-color") and gives side 3.
        // "padding-top-color" also matches the pattern but hits no case, and is ignored by the
        // return below.
        if (m.Success && Yanlar.TryGetValue(m.Groups[2].Value, out int yan))
        {
            string kalan = m.Groups[3].Value;
            switch (m.Groups[1].Value, kalan)
            {
                // margin accepts any resolved length, including auto; padding rejects auto.
                case ("margin", ""): if (U(v) is { } dm) s.Dis[yan] = dm; break;
                case ("padding", ""): if (U(v) is { } ip && !ip.OtoMu) s.Ic[yan] = ip; break;
                case ("border", ""): Kenar(v, s, yan); break;
                case ("border", "-width"): if (KenarKalinligi(v, em) is { } kk) s.KenarKalinlik[yan] = kk; break;
                case ("border", "-style"): if (KenarStiliCoz(k) is { } ks) s.KenarStil[yan] = ks; break;
                case ("border", "-color"): if (Renkler.Coz(v) is { } kr) s.KenarRenk[yan] = kr; break;
            }
            return;
        }

        switch (b.Ad)
        {
            case "margin": Dortlu(v, s.Dis, U); break;
            // A single auto value makes the padding shorthand fail, so none of its sides change.
            case "padding": Dortlu(v, s.Ic, x => U(x) is { OtoMu: false } u ? u : null); break;
            case "border":
                // The shorthand is parsed once for each side, which gives all four sides the same
                // result.
                for (int i = 0; i < 4; i++) Kenar(v, s, i);
                break;
            case "border-width":
                Dortlu(v, s.KenarKalinlik, x => KenarKalinligi(x, em));
                break;
            case "border-style":
                Dortlu(k, s.KenarStil, KenarStiliCoz);
                break;
            case "border-color":
                // KenarRenk holds nullable colours, since Kenar stores null, so the values are
                // parsed into a plain array first. The existing colours are overwritten only when
                // all of them parse.
                var renkler = new SkiaSharp.SKColor[4];
                if (Dortlu(v, renkler, Renkler.Coz))
                    for (int i = 0; i < 4; i++) s.KenarRenk[i] = renkler[i];
                break;
            // Only the first radius token is read, and only as pixels; it becomes one value for
            // every corner.
            case "border-radius": if (Parcalar(v).FirstOrDefault() is { } r && Px(r) is { } kose) s.Kose = kose; break;
            case "background" or "background-color":
                // In the background shorthand, the first token that reads as a colour is used, so
                // "url(a.png) #fff" takes the #fff token. If no token parses, the background is
                // left unchanged.
                if (k is "none" or "transparent") s.Zemin = SkiaSharp.SKColors.Transparent;
                else if (Parcalar(v).Select(Renkler.Coz).FirstOrDefault(c => c is not null) is { } z) s.Zemin = z;
                break;
            case "color": if (Renkler.Coz(v) is { } renk) s.Renk = renk; break;
            // Font size is resolved against the parent's size, so em and % on font-size refer to
            // the parent.
            case "font-size": if (YaziBoyu(k, ust.YaziPx) is { } boy) s.YaziPx = boy; break;
            case "font-weight": if (Kalinlik(k, ust.Kalinlik) is { } kal) s.Kalinlik = kal; break;
            // Any value other than italic or oblique, normal included, turns italic off.
            case "font-style": s.Italik = k is "italic" or "oblique"; break;
            case "font-family": s.Aile = Aile(v); break;
            case "font": Yazi(v, s, ust); break;
            case "line-height": SatirYuksekligi(k, s); break;
            case "text-align":
                // Any other value, justify included, aligns text left.
                s.Hiza = k switch
                {
                    "center" or "-webkit-center" => MetinHizasi.Orta,
                    "right" or "end" or "-webkit-right" => MetinHizasi.Sag,
                    _ => MetinHizasi.Sol,
                };
                break;
            case "text-transform":
                s.Donusum = k switch
                {
                    "uppercase" => HarfDonusumu.Buyuk,
                    "lowercase" => HarfDonusumu.Kucuk,
                    "capitalize" => HarfDonusumu.IlkHarf,
                    _ => HarfDonusumu.Yok,
                };
                break;
            case "text-decoration" or "text-decoration-line":
                // Both flags are recomputed from the value, so "none" clears underline and
                // line-through.
                s.AltCizgi = k.Contains("underline", StringComparison.Ordinal);
                s.UstuCizili = k.Contains("line-through", StringComparison.Ordinal);
                break;
            case "white-space":
                // pre sets both flags; pre-wrap sets Pre only; nowrap sets Sarmaz only; normal
                // clears both.
                s.Pre = k is "pre" or "pre-wrap" or "break-spaces";
                s.Sarmaz = k is "nowrap" or "pre";
                break;
            case "width": if (U(v) is { } g) s.Genislik = g; break;
            case "min-width": if (U(v) is { } ag) s.EnAzGenislik = ag; break;
            // none means no limit. A value that cannot be read keeps the current one.
            case "max-width": s.EnFazlaGenislik = k == "none" ? Uzunluk.Oto : U(v) ?? s.EnFazlaGenislik; break;
            case "height": if (U(v) is { } y) s.Yukseklik = y; break;
            case "min-height": if (U(v) is { } ay) s.EnAzYukseklik = ay; break;
            case "box-sizing": s.KenarKutusu = k == "border-box"; break;
            case "display": if (GorunumCoz(k) is { } gr) s.Gorunum = gr; break;
            case "visibility": s.Gizli = k is "hidden" or "collapse"; break;
            // always, page, left and right all force a page break; any other value clears the
            // flag.
            case "page-break-before" or "break-before": s.OnceSayfaKes = k is "always" or "page" or "left" or "right"; break;
            case "page-break-after" or "break-after": s.SonraSayfaKes = k is "always" or "page" or "left" or "right"; break;
            case "border-collapse": s.Birlesik = k == "collapse"; break;
            // Only the first spacing value is used, and only as pixels.
            case "border-spacing": if (Parcalar(v).FirstOrDefault() is { } bs && Px(bs) is { } ara) s.HucreAraligi = ara; break;
            case "list-style" or "list-style-type":
                // The first recognised marker keyword wins, so "square inside" gives square. Any
                // other type, and a list-style with none of these keywords, leaves the marker
                // unchanged.
                if (Parcalar(k).FirstOrDefault(p => p is "none" or "disc" or "circle" or "square" or "decimal") is { } li)
                    s.ListeIsareti = li;
                break;
            // These three values are stored as raw lower-case strings for the layout code; auto on
            // align-self means no override.
            case "justify-content": s.Yasla = k; break;
            case "align-items": s.Hizala = k; break;
            case "align-self": s.KendiHizasi = k == "auto" ? null : k; break;
            case "flex-direction": s.FlexSutun = k.StartsWith("column", StringComparison.Ordinal); break;
            case "flex-wrap": s.FlexSarar = k.StartsWith("wrap", StringComparison.Ordinal); break;
            case "flex-flow":
                // Tokens that start with row or column set the direction. Any other token sets
                // wrapping, so "nowrap" clears it.
                foreach (var p in Parcalar(k))
                {
                    if (p.StartsWith("column", StringComparison.Ordinal) || p.StartsWith("row", StringComparison.Ordinal))
                        s.FlexSutun = p.StartsWith("column", StringComparison.Ordinal);
                    else s.FlexSarar = p.StartsWith("wrap", StringComparison.Ordinal);
                }
                break;
            case "flex-grow": if (Sayi(k) is { } fg) s.Buyume = fg; break;
            case "flex-shrink": if (Sayi(k) is { } fs) s.Kucukme = fs; break;
            case "flex-basis": s.Taban = k is "auto" or "content" ? Uzunluk.Oto : U(v) ?? s.Taban; break;
            case "flex": Esnek(k, s, U); break;
            case "gap" or "grid-gap":
                // One value sets both gaps and a second value sets the column gap; only pixel
                // values are taken.
                var bosluk = Parcalar(v).Select(Px).ToList();
                if (bosluk.Count > 0 && bosluk[0] is { } sb) s.SatirBoslugu = s.SutunBoslugu = sb;
                if (bosluk.Count > 1 && bosluk[1] is { } sb2) s.SutunBoslugu = sb2;
                break;
            case "row-gap": if (Px(v) is { } rg) s.SatirBoslugu = rg; break;
            case "column-gap": if (Px(v) is { } cg) s.SutunBoslugu = cg; break;
            case "vertical-align":
                // baseline maps to top. middle, and any value not listed, maps to centre.
                s.DikeyHiza = k switch
                {
                    "top" or "baseline" or "text-top" => DikeyHiza.Ust,
                    "bottom" or "text-bottom" => DikeyHiza.Alt,
                    _ => DikeyHiza.Orta,
                };
                break;
        }
    }

    /// <summary>border kısaltması: kalınlık, biçem ve renk, herhangi sırada; verilmeyenler öntanımlıya döner.</summary>
    private static void Kenar(string v, CssStil s, int yan)
    {
        // Parts left out of the shorthand return to their defaults: medium width (3px), no style
        // and no colour. So "1px solid" also clears any earlier colour for that side.
        double kalinlik = 3;
        KenarStili stil = KenarStili.Yok;
        SkiaSharp.SKColor? renk = null;
        foreach (var p in Parcalar(v))
        {
            // Each token is tested as a style keyword, then as a width, then as a colour, and it
            // counts as the first of these that parses.
            if (KenarStiliCoz(p.ToLowerInvariant()) is { } ks) stil = ks;
            else if (KenarKalinligi(p, s.YaziPx) is { } kk) kalinlik = kk;
            else if (Renkler.Coz(p) is { } r) renk = r;
        }
        s.KenarKalinlik[yan] = kalinlik;
        s.KenarStil[yan] = stil;
        s.KenarRenk[yan] = renk;
    }

    /// <summary>
    /// The width keywords map to 1, 3 and 5 px. Other lengths must resolve to pixels, and negative
    /// values become 0.
    /// </summary>
    private static double? KenarKalinligi(string p, double em) => p.ToLowerInvariant() switch
    {
        "thin" => 1,
        "medium" => 3,
        "thick" => 5,
        _ => Uzunluklar.Coz(p, em) is { Birim: UzunlukBirimi.Px } u ? Math.Max(0, u.Deger) : null,
    };

    /// <summary>
    /// Expects lower-cased input. The 3D and double styles are all drawn as plain solid.
    /// </summary>
    private static KenarStili? KenarStiliCoz(string p) => p switch
    {
        "none" or "hidden" => KenarStili.Yok,
        "solid" or "double" or "groove" or "ridge" or "inset" or "outset" => KenarStili.Duz,
        "dashed" => KenarStili.Kesik,
        "dotted" => KenarStili.Noktali,
        _ => null,
    };

    /// <summary>
    /// Absolute keywords give fixed sizes that ignore the parent. smaller, larger, em and % scale
    /// the parent, so "150%" under 16px gives 24px.
    /// </summary>
    private static double? YaziBoyu(string k, double ustPx) => k switch
    {
        "xx-small" => 9,
        "x-small" => 10,
        "small" => 13,
        "medium" => 16,
        "large" => 18,
        "x-large" => 24,
        "xx-large" => 32,
        "smaller" => ustPx * .83,
        "larger" => ustPx * 1.2,
        _ => Uzunluklar.Coz(k, ustPx) switch
        {
            { Birim: UzunlukBirimi.Px } u => u.Deger,
            { Birim: UzunlukBirimi.Yuzde } u => ustPx * u.Deger / 100,
            _ => null,
        },
    };

    /// <summary>
    /// bolder and lighter move 300 from the parent and are clamped to 100–900, so a 700 parent
    /// gives bolder 900 and a 400 parent gives lighter 100. Numbers are accepted from 1 to 1000.
    /// </summary>
    private static int? Kalinlik(string k, int ust) => k switch
    {
        "normal" => 400,
        "bold" => 700,
        "bolder" => Math.Min(900, ust + 300),
        "lighter" => Math.Max(100, ust - 300),
        _ => int.TryParse(k, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) && n is >= 1 and <= 1000 ? n : null,
    };

    /// <summary>Listede ilk ailenin genel türü.</summary>
    private static YaziAilesi Aile(string v)
    {
        // Only the first family in the list is classified, with quotes trimmed. "sans-serif" is
        // not exactly "serif" and holds no serif name, so it falls through to Sans.
        string ad = (Bol(v, ',').FirstOrDefault() ?? "").Trim('"', '\'', ' ').ToLowerInvariant();
        if (ad.Contains("mono", StringComparison.Ordinal) || ad.Contains("courier", StringComparison.Ordinal)
            || ad.Contains("consolas", StringComparison.Ordinal)) return YaziAilesi.Mono;
        if (ad is "serif" || ad.Contains("times", StringComparison.Ordinal) || ad.Contains("georgia", StringComparison.Ordinal)
            || ad.Contains("garamond", StringComparison.Ordinal)) return YaziAilesi.Serif;
        return YaziAilesi.Sans;
    }

    /// <summary>font kısaltması: [biçem] [kalınlık] boy[/satır] aile.</summary>
    private static void Yazi(string v, CssStil s, CssStil ust)
    {
        // The size token is the first one that starts with a digit or '.', or is a size keyword,
        // and is not a plain integer, so a numeric weight such as 700 is skipped. In "italic bold
        // 12px/1.5 Arial, sans-serif" it is "12px/1.5".
        var p = Parcalar(v);
        int i = p.FindIndex(x => x.Length > 0 && (char.IsAsciiDigit(x[0]) || x[0] == '.'
            || x.ToLowerInvariant() is "small" or "medium" or "large" or "x-small" or "x-large" or "xx-small" or "xx-large" or "smaller" or "larger")
            && !int.TryParse(x, NumberStyles.Integer, CultureInfo.InvariantCulture, out _));
        // Without a size token, or with nothing after it for the family, the whole declaration is
        // ignored.
        if (i < 0 || i == p.Count - 1) return;
        // The shorthand resets style and weight to normal before reading the tokens in front of
        // the size.
        s.Italik = false;
        s.Kalinlik = 400;
        foreach (var onek in p.Take(i).Select(x => x.ToLowerInvariant()))
        {
            if (onek is "italic" or "oblique") s.Italik = true;
            else if (Kalinlik(onek, ust.Kalinlik) is { } kal) s.Kalinlik = kal;
        }
        // The size is set before the line height is read, so "12px/150%" gives an 18px line.
        var boy = p[i].Split('/');
        if (YaziBoyu(boy[0].ToLowerInvariant(), ust.YaziPx) is { } px) s.YaziPx = px;
        // Without "/", the line height goes back to normal.
        if (boy.Length > 1) SatirYuksekligi(boy[1].ToLowerInvariant(), s);
        else s.SatirPx = s.SatirCarpani = null;
        // The remaining tokens are rejoined, and Aile reads the first family, so "Arial,
        // sans-serif" gives Sans.
        s.Aile = Aile(string.Join(' ', p.Skip(i + 1)));
    }

    private static void SatirYuksekligi(string k, CssStil s)
    {
        // At most one of SatirPx and SatirCarpani is set; normal clears both.
        if (k == "normal") { s.SatirPx = s.SatirCarpani = null; return; }
        // A unitless number is kept as a multiplier, so "1.5" gives SatirCarpani 1.5.
        if (Sayi(k) is { } carpan) { s.SatirCarpani = carpan; s.SatirPx = null; return; }
        // Lengths and percentages use the node's current font size, so "150%" at 20px gives 30px.
        // A value that cannot be read changes nothing.
        switch (Uzunluklar.Coz(k, s.YaziPx))
        {
            case { Birim: UzunlukBirimi.Px } u: s.SatirPx = u.Deger; s.SatirCarpani = null; break;
            case { Birim: UzunlukBirimi.Yuzde } u: s.SatirPx = s.YaziPx * u.Deger / 100; s.SatirCarpani = null; break;
        }
    }

    /// <summary>flex kısaltması: none, auto ya da büyüme [küçülme] [taban].</summary>
    private static void Esnek(string k, CssStil s, Func<string, Uzunluk?> u)
    {
        switch (k)
        {
            case "none": s.Buyume = 0; s.Kucukme = 0; s.Taban = Uzunluk.Oto; return;
            case "auto": s.Buyume = 1; s.Kucukme = 1; s.Taban = Uzunluk.Oto; return;
        }
        var p = Parcalar(k);
        // Leading numeric tokens are grow and shrink, and the first non-number is the basis.
        var sayilar = p.TakeWhile(x => Sayi(x) is not null).Select(x => Sayi(x)!.Value).ToList();
        // A single length such as "100px" means grow 1, shrink 1, basis 100px.
        if (sayilar.Count == 0 && p.Count == 1 && u(p[0]) is { } yalniz)
        {
            s.Buyume = 1; s.Kucukme = 1; s.Taban = yalniz;
            return;
        }
        // Any other form must start with a number, or the declaration is ignored.
        if (sayilar.Count == 0) return;
        // "2" gives grow 2, shrink 1, basis 0px; "2 3 50%" gives grow 2, shrink 3, basis 50%. A
        // third number, as in "1 1 0", is not read as a length, and the basis becomes 0px.
        s.Buyume = sayilar[0];
        s.Kucukme = sayilar.Count > 1 ? sayilar[1] : 1;
        s.Taban = p.Count > sayilar.Count && u(p[sayilar.Count]) is { } taban ? taban : Uzunluk.Px(0);
    }

    /// <summary>
    /// Uses the invariant culture, so the decimal point is always '.'. Float allows a leading sign
    /// and an exponent.
    /// </summary>
    private static double? Sayi(string k)
        => double.TryParse(k, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : null;

    /// <summary>
    /// Several CSS display values share one Gorunum. Unknown values return null, and the display
    /// stays as it was.
    /// </summary>
    private static Gorunum? GorunumCoz(string k) => k switch
    {
        "none" => Gorunum.Yok,
        "inline" => Gorunum.Satir,
        "block" or "flow-root" or "table-caption" => Gorunum.Blok,
        "inline-block" or "inline-table" or "inline-flex" => Gorunum.SatirBlok,
        "flex" => Gorunum.Flex,
        "grid" or "inline-grid" => Gorunum.Izgara,
        "list-item" => Gorunum.ListeOgesi,
        "table" => Gorunum.Tablo,
        "table-row-group" or "table-header-group" or "table-footer-group" => Gorunum.TabloGrubu,
        "table-row" => Gorunum.TabloSatiri,
        "table-cell" => Gorunum.TabloHucresi,
        _ => null,
    };

    /// <summary>
    /// Runs of whitespace, newlines included, become one space before value tokens are split on
    /// spaces.
    /// </summary>
    [GeneratedRegex(@"\s+")]
    private static partial Regex Bosluklar();

    /// <summary>
    /// The lazy match stops at the first closing marker, and Singleline lets a comment span several
    /// lines.
    /// </summary>
    [GeneratedRegex(@"/\*.*?\*/", RegexOptions.Singleline)]
    private static partial Regex Yorum();

    /// <summary>
    /// The pattern is anchored, and the empty first alternative in the last group matches the plain
    /// side property, such as "margin-top".
    /// </summary>
    [GeneratedRegex(@"^(margin|padding|border)-(top|right|bottom|left)(|-width|-style|-color)$")]
    private static partial Regex Yanli();
}
