/*
 * Turns loosely written HTML into an HtmlDugum tree under a "#kok" root by scanning the string
 * once, character by character. A stack of open nodes (`yigin`, root at index 0) decides where
 * each new node is attached, and pending text is buffered and flushed as a "#metin" child before
 * any tag is handled. Opening tags first close what they imply through ImaliKapat, and closing
 * tags pop through Kapat. Both use AcikIndis to find the nearest matching open node and Kes to
 * truncate the stack. Raw-text and void elements are attached but never pushed.
 */
using System.Net;
using System.Text;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>
/// Ekstre için toleranslı HTML ayrıştırıcı.
///
/// Boş öğeler asla içeri almaz, açık `<p>`/`<li>`/`<td>`/`<tr>` düzeyleri yeni gelen
/// öğeye göre örtük olarak kapatılır, tablo bölümleri tablonun sınırını aşmaz.
/// </summary>
internal static class HtmlAyristirici
{
    /// <summary>
    /// void elemanlar: kendi doğasıyla kapanır, içinden sonrası çocuğu değil sonraki kardeşi olur.
    /// </summary>
    private static readonly HashSet<string> Bos =
    [
        "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta",
        "param", "source", "track", "wbr",
    ];

    /// <summary>Başlangıç/bitiş arasındaki metni ham olarak alan öğeler (HTML5 ham metin).</summary>
    private static readonly HashSet<string> HamMetin =
    [
        "script", "style", "title", "textarea", "xmp", "noscript", "template",
    ];

    /// <summary>
    /// Açılımıyla kapatılan (`p` açıkken blok öğe gelince p otomatik biter) öğeler.
    /// </summary>
    private static readonly HashSet<string> PKapatan =
    [
        "address", "article", "aside", "blockquote", "div", "dl", "fieldset", "footer", "form",
        "h1", "h2", "h3", "h4", "h5", "h6", "header", "hr", "main", "nav", "ol", "p", "pre",
        "section", "table", "ul", "figure", "center",
    ];

    internal static HtmlDugum Ayristir(string html)
    {
        var kok = new HtmlDugum("#kok");
        var yigin = new List<HtmlDugum> { kok };
        var metin = new StringBuilder();

        // Emits the buffered text, entity-decoded, as a child of whatever is open now, so it must
        // run before the stack changes.
        void MetinBosalt()
        {
            if (metin.Length == 0) return;
            yigin[^1].Cocuklar.Add(new HtmlDugum("#metin") { Metin = WebUtility.HtmlDecode(metin.ToString()) });
            metin.Clear();
        }

        int n = html.Length;
        int i = 0;
        while (i < n)
        {
            char c = html[i];
            // A '<' that is the last character becomes plain text.
            if (c != '<' || i + 1 >= n)
            {
                metin.Append(c);
                i++;
                continue;
            }

            char sonraki = html[i + 1];
            // Checked before the '!' branch because "<!--" also starts with '!'. An unterminated
            // comment swallows the rest of the input.
            if (string.CompareOrdinal(html, i, "<!--", 0, 4) == 0)
            {
                MetinBosalt();
                int son = html.IndexOf("-->", i + 4, StringComparison.Ordinal);
                i = son < 0 ? n : son + 3;
                continue;
            }
            if (sonraki == '!' || sonraki == '?')
            {
                // doctype, işleme talimatı: at
                MetinBosalt();
                int son = html.IndexOf('>', i);
                i = son < 0 ? n : son + 1;
                continue;
            }
            if (sonraki == '/')
            {
                // kapanış etiketi
                int j = i + 2;
                string etiketKapat = AdOku(html, ref j);
                // "</" with no name character after it is kept as text. Only the '<' is appended
                // here, and the '/' follows on the next pass.
                if (etiketKapat.Length == 0)
                {
                    metin.Append(c);
                    i++;
                    continue;
                }
                MetinBosalt();
                int son = html.IndexOf('>', j);
                i = son < 0 ? n : son + 1;
                // The cursor moves past '>' before the stack is popped. A closing tag that matches
                // no open node is silently dropped.
                Kapat(yigin, etiketKapat);
                continue;
            }
            // For example, "a < b" and "<3" stay as text.
            if (!char.IsAsciiLetter(sonraki))
            {
                // `<` harf izlemiyor, metin
                metin.Append(c);
                i++;
                continue;
            }

            int k = i + 1;
            string etiket = AdOku(html, ref k);
            var dugum = new HtmlDugum(etiket);
            // Attribute reading consumes up to and including the tag's '>', so `k` lands on the
            // first character after the tag.
            OznitelikleriOku(html, ref k, dugum.Oznitelikler);
            i = k;

            MetinBosalt();
            // Runs before attaching, so with `<p>` open, `<div>` makes the div a sibling of the p
            // rather than its child.
            ImaliKapat(yigin, etiket);
            yigin[^1].Cocuklar.Add(dugum);

            // The content is stored undecoded in Metin and is searched for its closing tag without
            // case sensitivity. Without a closing tag, everything to the end belongs to this node.
            if (HamMetin.Contains(etiket))
            {
                // script/style/title/textarea gibi: kapanıncaya kadarki metin bu öğenin içinde, yığına ayrıca alınmıyor
                int kapanis = html.IndexOf("</" + etiket, i, StringComparison.OrdinalIgnoreCase);
                dugum.Metin = kapanis < 0 ? html[i..] : html[i..kapanis];
                if (kapanis < 0)
                {
                    i = n;
                    continue;
                }
                int son = html.IndexOf('>', kapanis);
                i = son < 0 ? n : son + 1;
                continue;
            }
            // Void elements stay off the stack, so anything after `<br>` becomes its sibling.
            if (!Bos.Contains(etiket))
            {
                yigin.Add(dugum);
            }
        }
        // Flushes trailing text. Elements still open at the end simply remain in the tree.
        MetinBosalt();
        return kok;
    }

    /// <summary>
    /// Advances `j` over ASCII letters, digits, '-', ':' and '_' and returns them lowercased. It
    /// returns an empty string when `j` is not on a name character.
    /// </summary>
    private static string AdOku(string html, ref int j)
    {
        int basla = j;
        while (j < html.Length && (char.IsAsciiLetterOrDigit(html[j]) || html[j] is '-' or ':' or '_'))
        {
            j++;
        }
        return html[basla..j].ToLowerInvariant();
    }

    /// <summary>
    /// Attribute names keep their case. A duplicate name keeps its first value, and a valueless
    /// attribute gets an empty string.
    /// </summary>
    private static void OznitelikleriOku(string html, ref int j, Dictionary<string, string> hedef)
    {
        int n = html.Length;
        while (j < n)
        {
            while (j < n && char.IsWhiteSpace(html[j])) j++;
            if (j >= n) break;
            if (html[j] == '>')
            {
                j++;
                break;
            }
            // Skips the slash of self-closing syntax such as `<br/>`.
            if (html[j] == '/')
            {
                j++;
                continue;
            }
            int adBasla = j;
            while (j < n && !char.IsWhiteSpace(html[j]) && html[j] is not ('/' or '=' or '>')) j++;
            string ad = html[adBasla..j];
            // An empty name only happens on a stray '='. It is stepped over so the loop keeps
            // advancing.
            if (ad.Length == 0)
            {
                j++;
                continue;
            }
            while (j < n && char.IsWhiteSpace(html[j])) j++;
            string deger = "";
            if (j < n && html[j] == '=')
            {
                j++;
                while (j < n && char.IsWhiteSpace(html[j])) j++;
                if (j < n && html[j] is '"' or '\'')
                {
                    char tur = html[j++];
                    int son = html.IndexOf(tur, j);
                    // An unclosed quote takes the rest of the input as the value.
                    if (son < 0) son = n;
                    deger = html[j..son];
                    j = Math.Min(n, son + 1);
                }
                else
                {
                    int basla = j;
                    while (j < n && !char.IsWhiteSpace(html[j]) && html[j] != '>') j++;
                    deger = html[basla..j];
                }
            }
            hedef.TryAdd(ad, WebUtility.HtmlDecode(deger));
        }
    }

    /// <summary>
    /// Walks from the top of the stack down to index 1, never the root. It returns the nearest node
    /// named `ad`, or -1 if a boundary tag is met first.
    /// </summary>
    private static int AcikIndis(List<HtmlDugum> yigin, string ad, params string[] sinirlar)
    {
        for (int k = yigin.Count - 1; k >= 1; k--)
        {
            string e = yigin[k].Etiket;
            if (e == ad) return k;
            if (Array.IndexOf(sinirlar, e) >= 0) return -1;
        }
        return -1;
    }

    /// <summary>
    /// Removes the node at `indis` and everything above it. A value of -1 or 0 is a no-op, so the
    /// root always survives.
    /// </summary>
    private static void Kes(List<HtmlDugum> yigin, int indis)
    {
        if (indis >= 1) yigin.RemoveRange(indis, yigin.Count - indis);
    }

    private static void ImaliKapat(List<HtmlDugum> yigin, string ad)
    {
        if (PKapatan.Contains(ad) || ad == "li")
        {
            // An open p is closed only if no td, th, table, li or button lies between it and the
            // top of the stack.
            Kes(yigin, AcikIndis(yigin, "p", "td", "th", "table", "li", "button"));
        }

        switch (ad)
        {
            case "li":
                Kes(yigin, AcikIndis(yigin, "li", "ul", "ol"));
                break;
            case "dt": case "dd":
                // Math.Max picks whichever of an open dt or dd is nearer the top. When neither is
                // open, both return -1 and nothing is cut.
                Kes(yigin, Math.Max(AcikIndis(yigin, "dt", "dl"), AcikIndis(yigin, "dd", "dl")));
                break;
            case "tr":
                Kes(yigin, AcikIndis(yigin, "tr", "table", "thead", "tbody", "tfoot"));
                break;
            case "td": case "th":
                Kes(yigin, Math.Max(AcikIndis(yigin, "td", "tr", "table"), AcikIndis(yigin, "th", "tr", "table")));
                break;
            case "thead": case "tbody": case "tfoot":
                // Closes the nearest open table section inside the current table before a new
                // section starts.
                Kes(yigin, new[] { "thead", "tbody", "tfoot" }.Select(a => AcikIndis(yigin, a, "table")).Max());
                break;
        }
    }

    /// <summary>
    /// Has no boundaries, so `&lt;/div&gt;` can pop through an open table or list to reach its div.
    /// </summary>
    private static void Kapat(List<HtmlDugum> yigin, string ad)
    {
        for (int k = yigin.Count - 1; k >= 1; k--)
        {
            if (yigin[k].Etiket == ad)
            {
                Kes(yigin, k);
                return;
            }
        }
    }
}
