/*
 * Adapts a generated HtmlBelgesi to the preview window's IPageSource contract. GetPageSize
 * converts the paper size from millimetres to points. RenderPage records a custom draw operation
 * of that size, and its callback scales the Skia canvas so the document can draw its page in
 * millimetres. The operation borrows the Skia canvas from Avalonia's rendering context only when
 * it actually renders.
 */
using Avalonia;
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Controls.Viewer;
using NorsaVio.Uygulama.Ekstre;

#pragma warning disable IL2026, IL3050, CA1416

namespace NorsaVio.ArkaOfis;

/// <summary>Üretilmiş bir <see cref="HtmlBelgesi"/>i önizleme penceresinin
/// <see cref="IPageSource"/> sözleşmesine bağlar; sayfalar SkiaSharp tuvaline çizilir.</summary>
public sealed class HtmlSayfaKaynagi : IPageSource
{
    public HtmlSayfaKaynagi(HtmlBelgesi belge)
    {
        Belge = belge ?? throw new ArgumentNullException(nameof(belge));
    }

    public HtmlBelgesi Belge { get; }

    /// <summary><see cref="HtmlBelgesi.SayfaSayisi"/> ile aynı.</summary>
    public int PageCount => Belge.SayfaSayisi;

    public ReportSize GetPageSize(int pageIndex)
    {
        // Kağıt ölçüsü mm'den noktaya (72 dpi) çevrilir.
        const double pixelPerMm = 2.834645669291339;
        // Every page gets the same size from the document's settings, whatever pageIndex is; for
        // example, 210 × 297 mm gives about 595.3 × 841.9 points.
        return new ReportSize(
            Belge.Ayar.GenislikMm * pixelPerMm,
            Belge.Ayar.YukseklikMm * pixelPerMm);
    }

    public void RenderPage(Avalonia.Media.DrawingContext context, int pageIndex)
    {
        ArgumentNullException.ThrowIfNull(context);
        ReportSize size = GetPageSize(pageIndex);
        context.Custom(new SkiaCizimi(
            new Avalonia.Rect(0, 0, size.Width, size.Height),
            canvas =>
            {
                // Sayfa mm biriminde çizilir; tuval noktaya ölçeklenir.
                canvas.Scale(2.8346457f);
                // The page is drawn in millimetre units on top of the scale set just before.
                Belge.SayfaCiz(canvas, pageIndex);
            }));
    }

    private sealed class SkiaCizimi(
        Avalonia.Rect sinir,
        Action<SkiaSharp.SKCanvas> ciz) : Avalonia.Rendering.SceneGraph.ICustomDrawOperation
    {
        public Avalonia.Rect Bounds => sinir;

        public bool HitTest(Avalonia.Point p) => sinir.Contains(p);

        /// <summary>
        /// Equality is by reference, so two operations are never equal even when their bounds
        /// match.
        /// </summary>
        public bool Equals(Avalonia.Rendering.SceneGraph.ICustomDrawOperation? other) => ReferenceEquals(this, other);

        public void Render(Avalonia.Media.ImmediateDrawingContext context)
        {
            // When the rendering backend offers no Skia API lease, nothing is drawn.
            if (context.TryGetFeature<Avalonia.Skia.ISkiaSharpApiLeaseFeature>() is not { } leaseFeature) return;
            using var lease = leaseFeature.Lease();
            var canvas = lease.SkCanvas;
            // Save and Restore keep the callback's scale from carrying into later drawing, even if
            // the drawing throws.
            canvas.Save();
            try { ciz(canvas); }
            finally { canvas.Restore(); }
        }

        public void Dispose()
        {
        }
    }
}
