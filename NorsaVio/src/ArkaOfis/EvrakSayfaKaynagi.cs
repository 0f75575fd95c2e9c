/*
 * Exposes every page of a print job to a scrollable preview, drawing each page with SkiaSharp
 * through a custom draw operation.
 */
using Avalonia.Rendering.SceneGraph;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Controls.Viewer;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.Evrak;
using NorsaVio.Uygulama.Etiket;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Evrak basımının tüm sayfalarını, tasarım yüzeyinin Skia çizimiyle
/// kaydırılır önizlemeye veren kaynak.
/// </summary>
public sealed class EvrakSayfaKaynagi : IPageSource
{
    public EvrakSayfaKaynagi(EvrakBasimi basim)
    {
        Basim = basim ?? throw new ArgumentNullException(nameof(basim));
    }

    public EvrakBasimi Basim { get; }

    public int PageCount => Basim.Sayfalar.Count;

    /// <summary>
    /// Every page gets the design's page size, whatever the index. Both sides are multiplied by the
    /// same factor, so a width of 100 becomes about 283.46.
    /// </summary>
    public ReportSize GetPageSize(int pageIndex)
    {
        var (en, boy) = Basim.Tasarim.Sayfa;
        return new ReportSize(en * 2.834645669291339, boy * 2.834645669291339);
    }

    public void RenderPage(Avalonia.Media.DrawingContext context, int pageIndex)
    {
        ArgumentNullException.ThrowIfNull(context);

        var basim = Basim;
        var sayfa = basim.Sayfalar[pageIndex];
        var boyut = GetPageSize(pageIndex);
        context.Custom(new EtiketTasarimYuzeyi.SkiaCizimi(
            new Avalonia.Rect(0, 0, boyut.Width, boyut.Height),
            c =>
            {
                // The canvas is scaled by the same factor used for the page size, so the page
                // drawn in design units fills the reported size.
                c.Scale(2.8346457f);
                EvrakCizici.SayfaCiz(c, basim, sayfa);
            }));
    }
}
