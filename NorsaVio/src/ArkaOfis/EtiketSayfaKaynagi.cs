/*
 * Adapts a label print result to the paged viewer. Page count and sizes come from the result's
 * pages, converted from millimetres to points. Each page is drawn through a custom draw operation
 * that leases the Skia canvas. RenderPage only queues that operation; the renderer later calls
 * Render, which scales the canvas back to millimetres and hands it to the label drawing routine.
 */
using Avalonia;

namespace NorsaVio.ArkaOfis;

/// <summary>Bir <see cref="NorsaVio.Uygulama.Etiket.EtiketBasimi"/> sonucunu <c>BilesenSeti.Controls.Viewer</c> sayfalayıcısına besler.</summary>
public sealed class EtiketSayfaKaynagi(NorsaVio.Uygulama.Etiket.EtiketBasimi basim) : BilesenSeti.Controls.Viewer.IPageSource
{
    public NorsaVio.Uygulama.Etiket.EtiketBasimi Basim { get; } = basim ?? throw new ArgumentNullException(nameof(basim));

    public int PageCount => Basim.Sayfalar.Count;

    public BilesenSeti.Controls.Primitives.ReportSize GetPageSize(int pageIndex)
    {
        var p = Basim.Sayfalar[pageIndex];
        // Converts millimetres to points at 72 points per inch, so a 100 × 50 mm page becomes
        // about 283.5 × 141.7 points.
        return new(p.GenislikMm * (72.0 / 25.4), p.YukseklikMm * (72.0 / 25.4));
    }

    public void RenderPage(Avalonia.Media.DrawingContext context, int pageIndex)
    {
        ArgumentNullException.ThrowIfNull(context);
        var sayfa = Basim.Sayfalar[pageIndex];
        var boyut = GetPageSize(pageIndex);

        context.Custom(new SkiaCizimi(new Avalonia.Rect(0, 0, boyut.Width, boyut.Height),
            c =>
            {
                // Undoes the point conversion so the page is drawn in millimetres, which means it
                // must stay the inverse of the factor in GetPageSize.
                c.Scale(72f / 25.4f);
                NorsaVio.Uygulama.Etiket.EtiketCizici.SayfaCiz(c, Basim.Tasarim, sayfa);
            }));
    }

    private sealed class SkiaCizimi(Avalonia.Rect sinir, Action<SkiaSharp.SKCanvas> ciz) : Avalonia.Rendering.SceneGraph.ICustomDrawOperation
    {
        private readonly Action<SkiaSharp.SKCanvas> _ciz = ciz;
        public Avalonia.Rect Bounds { get; } = sinir;

        public bool HitTest(Avalonia.Point p) => Bounds.Contains(p);
        public bool Equals(Avalonia.Rendering.SceneGraph.ICustomDrawOperation? other) => ReferenceEquals(this, other);

        public void Render(Avalonia.Media.ImmediateDrawingContext context)
        {
            // Without a Skia lease the page is left blank.
            if (context.TryGetFeature<Avalonia.Skia.ISkiaSharpApiLeaseFeature>() is not { } feature)
                return;
            using var lease = feature.Lease();
            var canvas = lease.SkCanvas;
            // Save and Restore keep the scale from leaking into later drawing, even if the drawing
            // throws.
            canvas.Save();
            try
            {
                _ciz(canvas);
            }
            finally
            {
                canvas.Restore();
            }
        }

        public void Dispose() { }
    }
}
