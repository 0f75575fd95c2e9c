/*
 * The page viewer shows a source's pages, pages through them, zooms and finds text.
 */
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Threading;
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Controls.Viewer;

namespace NorsaVio.Tests.Controls;

/// <summary>
/// Feeds TbPageViewer a three-page IPageSource built here, then checks paging, zoom and text
/// search. These are read through the viewer's properties, its command table and its page host.
/// Paging is checked both through the nextPage command and by typing a page number. Search hits
/// from the source become highlights on the page host.
/// </summary>
public class PageViewerTests
{
    /// <summary>Three A4 pages, each with one line of text at a known place.</summary>
    private sealed class Pages : IPageSource
    {
        /// <summary>
        /// Each line sits on its own page, in this order; all three contain "toplam" and none
        /// contains "yok".
        /// </summary>
        private readonly string[] _lines = ["Fiş no 1 toplam", "Ara toplam", "Genel toplam"];

        public int PageCount => _lines.Length;

        public ReportSize GetPageSize(int pageIndex) => new(595, 842);

        public void RenderPage(DrawingContext context, int pageIndex) =>
            context.FillRectangle(Brushes.LightGray, new Avalonia.Rect(40, 40, 200, 12));

        /// <summary>
        /// Matches by substring only, honouring matchCase but not wholeWord, and places every hit
        /// at the same rectangle the page draws.
        /// </summary>
        public IReadOnlyList<PageSearchHit> Search(string query, bool matchCase, bool wholeWord) =>
            [.. _lines.Select((line, i) => (line, i))
                .Where(p => p.line.Contains(query, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                .Select(p => new PageSearchHit(p.i, new ReportRect(40, 40, 200, 12)))];
    }

    [AvaloniaFact]
    public void Page_viewer_shows_the_pages_zooms_and_finds_text()
    {
        var viewer = new TbPageViewer();
        Ui.Show(viewer);
        var source = new Pages();
        viewer.Source = source;
        Dispatcher.UIThread.RunJobs();

        Assert.True(viewer.HasDocument);
        Assert.Equal(3, viewer.PageCount);
        Assert.Same(source, viewer.TbPageHost!.Source);
        // The page number text is one-based, so it reads "1" for index 0.
        Assert.Equal("1", viewer.PageNumberText);

        viewer.Commands["viewer.nextPage"].Execute(null);
        Assert.Equal(1, viewer.CurrentPageIndex);
        // Page 9 of 3 is clamped to the last page, index 2.
        viewer.PageNumberText = "9";
        Assert.Equal(2, viewer.CurrentPageIndex);

        double zoom = viewer.Zoom;
        // Zooming by a factor multiplies the current zoom and switches the mode to Custom.
        viewer.ZoomBy(1.25);
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(zoom * 1.25, viewer.Zoom, 3);
        Assert.Equal(ZoomMode.Custom, viewer.ZoomMode);

        viewer.IsSearchOpen = true;
        viewer.Search("toplam");
        // "toplam" occurs once on each page, so there are three hits, each drawn as a highlight.
        Assert.Equal(3, viewer.SearchHits.Count);
        Assert.Equal(3, viewer.TbPageHost.Highlights.Count);
        // Stepping to a hit marks exactly one highlight as current.
        viewer.FindNext();
        Assert.Single(viewer.TbPageHost.Highlights, h => h.IsCurrent);
        viewer.Search("yok");
        Assert.Empty(viewer.SearchHits);
        Assert.NotNull(viewer.SearchStatus);
    }
}
