/*
 * A statement's HTML laid out with its CSS: the <style> rules and style= attributes decide
 * alignment, hiding, sizes and page breaks.
 */
using NorsaVio.Uygulama.Ekstre;

namespace NorsaVio.Tests.Uygulama;

public class EkstreTests
{
    [Fact]
    public void Style_rules_and_inline_styles_place_the_text()
    {
        // Lays the HTML out into placed texts with page and position.
        var belge = HtmlCizici.Yerlestir("""
            <style>
              .kutu { width: 300px; padding: 0 }
              .kutu > p.sag { text-align: right; margin: 0 }
              p { margin: 0 }
              #gizli, .yok { display: none }
            </style>
            <div class="kutu"><p class="sag">SAĞ</p><p class="yok">YOK</p><p id="gizli">GİZLİ</p><p>SOL</p></div>
            <div style="page-break-before: always">İKİNCİ</div>
            """);
        var m = belge.Metinler();
        // The grouped selector hides the paragraph matched by id and the one matched by class.
        Assert.DoesNotContain(m, x => x.Metin is "YOK" or "GİZLİ");
        var sag = m.Single(x => x.Metin == "SAĞ");
        var sol = m.Single(x => x.Metin == "SOL");
        Assert.Equal(0, sol.X, 1);
        // Right-aligned inside the 300px box, so the text ends near its right edge.
        Assert.InRange(sag.X, 250, 300);
        // Taban is the baseline; the later paragraph sits lower.
        Assert.True(sol.Taban > sag.Taban);
        // page-break-before starts a second page; Sayfa counts from zero, so "İKİNCİ" is on 1.
        Assert.Equal(2, belge.SayfaSayisi);
        Assert.Equal(1, m.Single(x => x.Metin == "İKİNCİ").Sayfa);
    }

    [Fact]
    public void Flex_row_spreads_items_and_a_table_keeps_its_columns()
    {
        var belge = HtmlCizici.Yerlestir("""
            <div style="display:flex; justify-content:space-between; width:400px">
              <div>SOL</div><div>SAG</div>
            </div>
            <table style="width:400px; border-collapse:collapse">
              <tr><td>A1</td><td style="text-align:right">B1</td></tr>
              <tr><td colspan="2">UZUN</td></tr>
            </table>
            """);
        var m = belge.Metinler();
        Assert.Equal(0, m.Single(x => x.Metin == "SOL").X, 1);
        // space-between pushes the second item to the right end of the 400px row.
        Assert.InRange(m.Single(x => x.Metin == "SAG").X, 350, 400);
        var a1 = m.Single(x => x.Metin == "A1");
        var b1 = m.Single(x => x.Metin == "B1");
        // Cells of one row share a baseline within 1 unit.
        Assert.Equal(a1.Taban, b1.Taban, 1);
        Assert.True(b1.X > a1.X + 100);
        // The colspan row comes below the first row.
        Assert.True(m.Single(x => x.Metin == "UZUN").Taban > a1.Taban);
    }
}
