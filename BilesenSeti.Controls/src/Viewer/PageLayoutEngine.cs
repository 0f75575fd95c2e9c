/*
 * Turns a list of page sizes in points into pixel rectangles inside a scrollable content area,
 * then answers queries against that layout. Every input that affects geometry (Zoom, ViewMode,
 * Viewport, SetPages, and CurrentPage in single-page mode) calls Relayout when it changes.
 * Relayout rebuilds the per-page top and left arrays and Extent, so later queries see the new
 * inputs. Continuous mode stacks pages in one column. Two-page mode puts each even-indexed page in
 * a row with the page after it, and single-page mode lays out only the current page. Visibility,
 * hit testing, zoom anchoring and navigation offsets all go through GetPageRect and the binary
 * search in FindPageAt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls.Viewer;

/// <summary>
/// Sayfa boyutları ve görünüm moduna göre geometriyi (sayfa dikdörtgenleri,
/// görünen aralık, zoom *"ortala"* offseti) hesaplar. Tüm değerler (içerik
/// boyutu, viewport, zoom, mod) dışarıdan verilir, geometri hazır olunca bu
/// sınıfa sorulur.
///
/// Avalonia tipleri (<see cref="Rect"/>, <see cref="Size"/>, <see cref="Vector"/>)
/// yalnız geometri ve ekran eşleme katmanı içindir; sayfa içeriğiyle ilgili
/// her şey <see cref="ReportRect"/>/<see cref="ReportPoint"/> cinsindendir.
/// </summary>
public sealed class PageLayoutEngine
{
    /// <summary>Kenar boşluğu (px, zoom'dan bağımsız).</summary>
    public const double Padding = 16;

    /// <summary>
    /// Pixel space between stacked pages and, in two-page mode, between the two pages of a row;
    /// zoom does not change it.
    /// </summary>
    public const double Gap = 16;
    /// <summary>
    /// These bounds are applied by the Zoom setter and by both fit computations, so a fit result
    /// can be assigned to Zoom without being changed again.
    /// </summary>
    public const double MinZoom = 0.1;
    public const double MaxZoom = 8.0;
    /// <summary>
    /// Page sizes in points, held in the array that SetPages builds from the caller's sequence.
    /// </summary>
    private ReportSize[] _pages = System.Array.Empty<ReportSize>();
    /// <summary>
    /// Pixel top edge of each page, in index order and never decreasing, which the binary search in
    /// FindPageAt depends on; it is empty in single-page mode, so FindPageAt then returns 0.
    /// </summary>
    private double[] _tops = System.Array.Empty<double>();
    /// <summary>
    /// Pixel left edge of each page, filled only in two-page mode; continuous mode centers each
    /// page inside GetPageRect instead.
    /// </summary>
    private double[] _lefts = System.Array.Empty<double>();
    private Size _viewport;
    private double _zoom = 1.0;
    private int _currentPage;

    public IReadOnlyList<ReportSize> Pages => _pages;

    public int PageCount => _pages.Length;

    /// <summary>
    /// Zoom faktörü; 1.0 = %100. Değer aralığa
    /// (<see cref="MinZoom"/>–<see cref="MaxZoom"/>) kelepçelenir.
    /// </summary>
    public double Zoom
    {
        get => _zoom;
        set
        {
            // NaN falls back to 100%, because Math.Clamp would pass NaN through unchanged; an
            // out-of-range value such as 12 becomes 8.0.
            _zoom = Math.Clamp(double.IsNaN(value) ? 1.0 : value, MinZoom, MaxZoom);
            Relayout();
        }
    }

    /// <summary>
    /// Ekranda 1 point için kaç px kullanıldığı (<see cref="Zoom"/> × 96/72).
    /// </summary>
    public double Scale => _zoom * 96.0 / 72.0;

    /// <summary>
    /// Each mode fills the top and left arrays and Extent differently, so a mode change has to
    /// relayout.
    /// </summary>
    public ViewMode ViewMode
    {
        get; set
        {
            field = value;
            Relayout();
        }
    }

    /// <summary>
    /// O anki (tek görünen) sayfa — yalnız
    /// <see cref="ViewMode.SinglePage"/> modunda anlamlı.
    /// </summary>
    public int CurrentPage
    {
        get => _currentPage;
        set
        {
            // The value is clamped into the page range, giving 0 on an empty document; only the
            // single-page layout depends on the current page, so only that mode relayouts here.
            _currentPage = _pages.Length == 0 ? 0 : Math.Clamp(value, 0, _pages.Length - 1);
            if (ViewMode == ViewMode.SinglePage)
                Relayout();
        }
    }

    /// <summary>
    /// Extent is never smaller than the viewport on either axis, so a viewport change must
    /// relayout.
    /// </summary>
    public Size Viewport
    {
        get => _viewport;
        set
        {
            _viewport = value;
            Relayout();
        }
    }

    /// <summary>Tüm içeriğin px boyutu — scroll extent'i olarak kullanılır.</summary>
    public Size Extent { get; private set; }

    /// <summary>
    /// Sayfa boyutlarını (point, 72 birim/inç) değiştirir ve geometriyi yeniden
    /// hesaplar.
    /// </summary>
    public void SetPages(IEnumerable<ReportSize> pages)
    {
        ArgumentNullException.ThrowIfNull(pages);
        _pages = pages.ToArray();
        // The previous current page is kept while it is still in range, otherwise it moves to the
        // last page; Math.Max keeps the upper bound at 0 for an empty list.
        _currentPage = Math.Clamp(_currentPage, 0, Math.Max(0, _pages.Length - 1));
        Relayout();
    }

    /// <summary>
    /// Sayfanın içerik koordinatındaki dikdörtgeni (px).
    /// Geçersiz indeks için ve <see cref="ViewMode.SinglePage"/> modunda
    /// <see cref="CurrentPage"/> dışındaki her indeks için <c>default</c> döner.
    /// </summary>
    public Rect GetPageRect(int index)
    {
        // An invalid index gives the default rectangle; real rectangles always start at least
        // Padding from the origin, so callers such as GetOffsetForArea can read default as "no
        // page here".
        if (index < 0 || index >= _pages.Length)
            return default;

        var size = _pages[index];
        var w = size.Width * Scale;
        var h = size.Height * Scale;
        // The page is centered in the Extent width but kept at least Padding from the left edge;
        // for example, with an Extent of 1000 px and a 612 pt page at zoom 1 (816 px wide), the
        // left edge is at 92.
        var centeredLeft = Math.Max(Padding, (Extent.Width - w) / 2);
        if (ViewMode == ViewMode.SinglePage)
            return index == _currentPage ? new Rect(centeredLeft, Padding, w, h) : default;

        if (ViewMode == ViewMode.TwoPages)
            return new Rect(_lefts[index], _tops[index], w, h);

        return new Rect(centeredLeft, _tops[index], w, h);
    }

    /// <summary>
    /// Viewport dikdörtgenini kesen sayfa indeksleri.
    /// <see cref="ViewMode.SinglePage"/>'de daima <see cref="CurrentPage"/>.
    /// </summary>
    public IEnumerable<int> GetVisiblePages(Vector offset)
    {
        if (_pages.Length == 0) yield break;
        if (ViewMode == ViewMode.SinglePage) { yield return _currentPage; yield break; }

        var top = offset.Y;
        var bottom = offset.Y + _viewport.Height;
        // Starts from the last page whose top, less 8 px, is at or above the viewport top; in
        // two-page mode this may be the right page of a row, because both pages share one top.
        var first = FindPageAt(top);
        // İki yan yana sayfada tarama, çiftin sol (çift indeksli) sayfasından başlar.
        if (ViewMode == ViewMode.TwoPages) first -= first % 2;
        for (var index = Math.Max(0, first); index < _pages.Length; index++)
        {
            var r = GetPageRect(index);
            // Tops rise with the index, so the first page that starts below the viewport ends the
            // scan; both comparisons are inclusive, so a page just touching an edge counts as
            // visible.
            if (r.Top > bottom) break;
            if (r.Bottom >= top) yield return index;
        }
    }

    /// <summary>
    /// *"Şu an kaçıncı sayfadayız"* göstergesi: viewport üst kenarından ~200px
    /// (ya da viewport yüksekliğinin üçte biri) aşağıdaki noktayı hangi sayfa
    /// kapsıyorsa o.
    /// </summary>
    public int GetCurrentPage(Vector offset)
    {
        if (_pages.Length == 0) return 0;
        if (ViewMode == ViewMode.SinglePage) return _currentPage;

        // A 900 px viewport probes 200 px below the offset, while a 450 px viewport probes only
        // 150 px below it.
        var probeY = offset.Y + Math.Min(_viewport.Height / 3.0, 200);
        return Math.Clamp(FindPageAt(probeY), 0, _pages.Length - 1);
    }

    /// <summary>
    /// *"Belgeye git"* (outline/arama): sayfanın üst kenarı viewport üst
    /// kenarına 8px payla oturtulacak şekilde offset — x olduğu gibi korunur.
    /// <see cref="ViewMode.SinglePage"/>'de yatay olarak <paramref name="currentOffset"/> korunur,
    /// dikey 0 sayılır.
    /// </summary>
    public Vector GetOffsetForPage(int index, Vector currentOffset)
    {
        if (_pages.Length == 0) return default;
        // An out-of-range index is clamped to the first or last page instead of being rejected.
        index = Math.Clamp(index, 0, _pages.Length - 1);
        if (ViewMode == ViewMode.SinglePage) return new Vector(currentOffset.X, 0);
        var rect = GetPageRect(index);
        // A page whose top is 1088 px gives a vertical offset of 1080; the result is bounded below
        // by 0 only.
        return new Vector(currentOffset.X, Math.Max(0, rect.Top - 8));
    }

    /// <summary>
    /// *"Bu sayfada eşleşmeyi göster"* (arama): eşleşme alanının merkezi
    /// viewport'un üçte bire oturtulacak şekilde offset (dikeyde odak noktası
    /// biraz yukarıda — kullanıcı sonrasını görsün diye).
    /// </summary>
    public Vector GetOffsetForArea(int index, ReportRect areaInPage, Vector currentOffset)
    {
        var pageRect = GetPageRect(index);
        // Default means the index is invalid or, in single-page mode, is not the current page; the
        // offset is then returned unchanged.
        if (pageRect == default)
            return currentOffset;
        // Converts the area's center from points to content pixels; for example, a center of (100,
        // 200) pt on a page at (92, 16) with Scale 4/3 lands at about (225.3, 282.7).
        var x = pageRect.X + (areaInPage.X + areaInPage.Width / 2) * Scale;
        var y = pageRect.Y + (areaInPage.Y + areaInPage.Height / 2) * Scale;
        // The center goes to the middle horizontally and a third of the way down; ClampOffset
        // pulls the result back when the area is near an edge of the content.
        return ClampOffset(new Vector(x - _viewport.Width / 2, y - _viewport.Height / 3));
    }

    /// <summary>
    /// *"Sayfa Genişliğine Sığdır"*: en geniş sayfanın genişliği viewport'a (biraz
    /// payla) sığacak zoom. İki sayfa yan yana görünürken ikisi (ve
    /// aradaki boşluk, <see cref="Gap"/>) aynı anda sığacak şekilde hesaplanır.
    /// </summary>
    public double ComputeFitWidthZoom()
    {
        // With no pages, zero-width pages or a zero-width viewport there is nothing to fit, so
        // 100% is returned.
        var maxWidth = _pages.Length == 0 ? 0 : _pages.Max(p => p.Width);
        if (maxWidth <= 0 || _viewport.Width <= 0)
            return 1.0;

        if (ViewMode == ViewMode.TwoPages)
        {
            // Çift numaralı indekste başlayan her çift birlikte sığmalı;
            // yalnız çift indeksler sayılır.
            var pairWidth = 0.0;
            // Each even index is paired with the page after it; a trailing odd page counts alone,
            // and the widest sum wins.
            for (var index = 0; index < _pages.Length; index += 2)
                pairWidth = Math.Max(pairWidth, _pages[index].Width + (index + 1 < _pages.Length ? _pages[index + 1].Width : 0));
            // A single page has no partner, so no gap is reserved for it; this matches
            // RelayoutTwoPages, which adds Gap only when a right page exists.
            var gap = _pages.Length > 1 ? Gap : 0;
            // Multiplying by 96/72 converts points to pixels at zoom 1; for example, two 612 pt
            // pages in a 1680 px viewport give (1680 - 32 - 16) / 1632 = 1.0.
            return Math.Clamp((_viewport.Width - 2 * Padding - gap) / (pairWidth * 96.0 / 72.0), MinZoom, MaxZoom);
        }

        // A 612 pt page in an 848 px viewport gives (848 - 32) / 816 = 1.0.
        return Math.Clamp((_viewport.Width - 2 * Padding) / (maxWidth * 96.0 / 72.0), MinZoom, MaxZoom);
    }

    /// <summary>
    /// *"Ekrana Sığdır"* (tam sayfa görünümü): <see cref="CurrentPage"/>
    /// hem genişlik hem yükseklik olarak viewport'a (biraz payla) sığacak
    /// şekilde — iki eksenden küçük olanı, ikisini birden koruyacak tek zoom.
    /// <see cref="ComputeFitWidthZoom"/>'dan farkı: en geniş sayfa değil yalnız
    /// aktif sayfaya bakılır ve yükseklik de hesaba katılır.
    /// </summary>
    public double ComputeWholePageZoom()
    {
        if (_pages.Length == 0 || _viewport.Width <= 0 || _viewport.Height <= 0)
            return 1.0;

        var page = _pages[Math.Clamp(_currentPage, 0, _pages.Length - 1)];
        var zoomX = (_viewport.Width - 2 * Padding) / (page.Width * 96.0 / 72.0);
        var zoomY = (_viewport.Height - 2 * Padding) / (page.Height * 96.0 / 72.0);
        // A 612 × 792 pt page in an 848 × 700 px viewport gives zoomX = 816 / 816 = 1.0 and zoomY
        // = 668 / 1056 ≈ 0.63; the smaller value, 0.63, is the one that fits the whole page.
        return Math.Clamp(Math.Min(zoomX, zoomY), MinZoom, MaxZoom);
    }

    /// <summary>
    /// İmleç konumunun altındaki içerik noktası (zoom öncesi) imlece göreli aynı
    /// yerde kalacak şekilde yeni offset — ctrl+scroll davranışı.
    /// İmleç bir sayfanın üstündeyse o sayfa çapa olarak tutulur, değilse
    /// içerik ölçek oranıyla kabaca ölçeklenir.
    /// </summary>
    public Vector ZoomAt(double newZoom, Point anchorInViewport, Vector currentOffset)
    {
        // The content anchor and the hit test must be taken before Zoom changes, because the
        // setter relayouts and afterwards GetPageRect would describe the new geometry.
        var anchor = currentOffset + (Vector)anchorInViewport;
        var hit = HitTest(anchorInViewport, currentOffset);
        var oldScale = Scale;

        // The setter clamps newZoom, so both branches below read the clamped Scale rather than
        // newZoom × 96/72.
        Zoom = newZoom;

        Vector newOffset;
        // The same point inside the page is projected through the page's new rectangle, then the
        // cursor position is subtracted so that point stays under the cursor.
        if (hit is { } hitResult)
        {
            var rect = GetPageRect(hitResult.PageIndex);
            var newAnchor = new Point(
                rect.X + hitResult.Point.X * Scale,
                rect.Y + hitResult.Point.Y * Scale);
            newOffset = (Vector)(newAnchor - anchorInViewport);
        }
        else
        {
            // Over padding or a gap, the content is scaled about (Padding, Padding); for example,
            // when the zoom doubles, content point (416, 1016) becomes (816, 2016), and with the
            // cursor at (400, 300) the offset becomes (416, 1716) before clamping.
            var ratio = Scale / oldScale;
            var newAnchor = new Point((anchor.X - Padding) * ratio + Padding, (anchor.Y - Padding) * ratio + Padding);
            newOffset = (Vector)(newAnchor - anchorInViewport);
        }

        return ClampOffset(newOffset);
    }

    /// <summary>
    /// Viewport koordinatındaki noktayı (örn. fare) sayfa index'i + sayfa içi
    /// nokta (point, top-left orijin) koordinatına çözer; sayfa üzerinde değilse
    /// <c>null</c>. <see cref="ViewMode.SinglePage"/>'de daima <see cref="CurrentPage"/>
    /// üzerinden eşler.
    /// </summary>
    public (int PageIndex, ReportPoint Point)? HitTest(Point viewportPoint, Vector offset)
    {
        // Adding the scroll offset gives content coordinates; only visible pages are tested, the
        // first rectangle that contains the point wins, and dividing by Scale turns pixels back
        // into points.
        var content = viewportPoint + offset;
        foreach (var index in GetVisiblePages(offset))
        {
            var rect = GetPageRect(index);
            if (!rect.Contains(content)) continue;
            return (index, new ReportPoint(
                (content.X - rect.X) / Scale,
                (content.Y - rect.Y) / Scale));
        }

        return null;
    }

    public Vector ClampOffset(Vector offset)
    {
        // The largest scroll value is Extent minus viewport, or 0 when the content fits, so a
        // clamped offset is never negative.
        var maxX = Math.Max(0, Extent.Width - _viewport.Width);
        var maxY = Math.Max(0, Extent.Height - _viewport.Height);
        return new Vector(Math.Clamp(offset.X, 0, maxX), Math.Clamp(offset.Y, 0, maxY));
    }

    /// <summary>
    /// *"y'yi kesen son sayfa"* (üst kenardan 8px pay ile): <see cref="_tops"/>
    /// sıralı olduğundan ikili arama yeterli.
    /// </summary>
    private int FindPageAt(double y)
    {
        if (_tops.Length == 0)
            return 0;

        var low = 0;
        var high = _tops.Length - 1;
        // Rounding mid up lets low = mid still make progress; the search ends on the last index
        // whose top minus 8 is at most y, or on 0 when y lies above every page. For example, tops
        // of 16, 1088 and 2160 with y = 1085 give index 1, since 1080 ≤ 1085.
        while (low < high)
        {
            var mid = (low + high + 1) / 2;
            if (_tops[mid] - 8 <= y)
                low = mid;
            else
                high = mid - 1;
        }

        return low;
    }

    private void Relayout()
    {
        var scale = Scale;
        // Only the continuous layout below uses this widest-page width; the other modes compute
        // their own widths.
        var maxWidth = _pages.Length == 0 ? 0 : _pages.Max(p => p.Width) * scale;
        // Viewport'tan dar içerik ortalanır: Extent viewport'tan asla küçük olmaz.
        var width = Math.Max(_viewport.Width, maxWidth + 2 * Padding);
        if (ViewMode == ViewMode.SinglePage)
        {
            // Clearing the arrays makes FindPageAt return 0, and GetPageRect places the current
            // page from Extent alone.
            _tops = System.Array.Empty<double>();
            _lefts = System.Array.Empty<double>();
            var page = _pages.Length == 0
                ? ReportSize.Empty
                : _pages[Math.Clamp(_currentPage, 0, _pages.Length - 1)];
            // GetPageRect yatay merkezi (Extent.Width - w) / 2 olarak
            // hesapladığından Extent sayfa genişliğini de kapsamalı.
            Extent = new Size(
                Math.Max(_viewport.Width, page.Width * scale + 2 * Padding),
                Math.Max(_viewport.Height, page.Height * scale + 2 * Padding));
            return;
        }

        if (ViewMode == ViewMode.TwoPages)
        {
            RelayoutTwoPages(scale);
            return;
        }

        _lefts = System.Array.Empty<double>();
        _tops = new double[_pages.Length];
        var y = Padding;
        for (var index = 0; index < _pages.Length; index++)
        {
            // Two 792 pt pages at zoom 1 (1056 px each) get tops of 16 and 1088; y ends at 2144,
            // and totalHeight is 2160.
            _tops[index] = y;
            y += _pages[index].Height * scale;
            if (index < _pages.Length - 1)
                y += Gap;
        }

        // An empty document yields 0 here, so Extent falls back to the viewport height.
        var totalHeight = _pages.Length == 0 ? 0 : y + Padding;
        Extent = new Size(
            width,
            Math.Max(_viewport.Height, totalHeight));
    }

    private void RelayoutTwoPages(double scale)
    {
        _tops = new double[_pages.Length];
        _lefts = new double[_pages.Length];

        // Her çift (çift indeks + sonraki) yan yana durur; sütun genişliği
        // en geniş çiftin genişliğine göre belirlenir.
        var maxWidth = 0.0;
        for (var index = 0; index < _pages.Length; index += 2)
        {
            var pairWidth = _pages[index].Width * scale;
            if (index + 1 < _pages.Length)
                pairWidth += Gap + _pages[index + 1].Width * scale;
            maxWidth = Math.Max(maxWidth, pairWidth);
        }

        // The column is never narrower than the viewport, so rows that are narrower than the
        // viewport are centered.
        var columnWidth = Math.Max(_viewport.Width, maxWidth + 2 * Padding);
        var y = Padding;
        for (var index = 0; index < _pages.Length; index += 2)
        {
            var leftWidth = _pages[index].Width * scale;
            var rightWidth = index + 1 < _pages.Length ? _pages[index + 1].Width * scale : 0;
            var pairWidth = rightWidth > 0 ? leftWidth + Gap + rightWidth : leftWidth;
            // Satır yüksekliği çiftin uzun sayfasına göre; kısa olan üste hizalanır.
            var rowHeight = Math.Max(_pages[index].Height * scale,
                index + 1 < _pages.Length ? _pages[index + 1].Height * scale : 0);
            // Two 612 pt pages at zoom 1 are 816 px each, making a 1648 px row; in a 1200 px
            // viewport the column is 1680 px, so the left page sits at 16 and the right page at 16
            // + 816 + 16 = 848. An unpaired last page is centered on its own width.
            var left = Math.Max(Padding, (columnWidth - pairWidth) / 2);
            _tops[index] = y;
            _lefts[index] = left;
            if (index + 1 < _pages.Length)
            {
                _tops[index + 1] = y;
                _lefts[index + 1] = left + leftWidth + Gap;
            }

            y += rowHeight;
            // Both pages of a row share one top, so _tops stays sorted for FindPageAt, and Gap is
            // added only between rows.
            if (index + 2 < _pages.Length)
                y += Gap;
        }

        var totalHeight = _pages.Length == 0 ? 0 : y + Padding;
        Extent = new Size(columnWidth, Math.Max(_viewport.Height, totalHeight));
    }
}
