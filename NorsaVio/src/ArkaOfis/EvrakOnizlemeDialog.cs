/*
 * Shows a prepared document print in a resizable dialog whose only button is Cancel, relabelled as
 * close. The print is wrapped in an EvrakSayfaKaynagi and handed to a TbPageViewer. The viewer's
 * default toolbar is rebuilt without the commands listed in GizliKomutlar. Print and save requests
 * from the viewer are passed on to the optional callbacks, so the caller decides what printing and
 * saving do.
 */
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Viewer;
using NorsaVio.Uygulama.Evrak;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Belge önizleme penceresi: basım <c>EvrakSayfaKaynagi</c> üzerinden
/// <c>TbPageViewer</c>'a verilir. Açma, hızlı yazdırma, dışa aktarma, parametreler,
/// yenileme, arama ve belge haritası komutları araç çubuğunda gizlenir.
/// </summary>
public sealed class EvrakOnizlemeDialog : TbDialogWindow
{
    /// <summary>
    /// Compared with each toolbar command's Command.Id; an id that no default command carries
    /// simply matches nothing.
    /// </summary>
    private static readonly HashSet<string> GizliKomutlar = new()
    {
        "viewer.openDocument",
        "viewer.quickPrint",
        "viewer.export",
        "viewer.parameters",
        "viewer.refresh",
        "viewer.search",
        "viewer.documentMap"
    };

    public EvrakOnizlemeDialog(EvrakBasimi basim,
        Func<Task>? yazdir = null, Func<Task>? kaydet = null)
    {
        ArgumentNullException.ThrowIfNull(basim);
        Title = basim.Baslik;
        Description = Loc.Get("EvrakTasarim.OnizlemeIpucu");
        Width = 1000;
        Height = 860;
        CanResize = true;
        Buttons = DialogButtons.Cancel;
        CancelText = Loc.Get("Common.Close");
        // Exposed through Kaynak so callers can reach the same source the viewer renders.
        Kaynak = new EvrakSayfaKaynagi(basim);
        // The thumbnails panel opens only for multi-page prints: a SayfaSayisi of 1 leaves it
        // closed, and 2 opens it.
        Goruntuleyici = new TbPageViewer
        {
            Source = Kaynak,
            ZoomMode = ZoomMode.FitWidth,
            IsThumbnailsPanelOpen = basim.SayfaSayisi > 1
        };
        // Items that are not CommandToolBarItem always pass the filter. ToList fixes the filtered
        // sequence before it is assigned.
        Goruntuleyici.ToolBarModel = Goruntuleyici.CreateDefaultToolBarModel()
            .Where(o => o is not CommandToolBarItem a || !GizliKomutlar.Contains(a.Command.Id))
            .ToList();
        // With no callback supplied, a print or save request is handled by doing nothing.
        Goruntuleyici.PrintRequested += async (_, _) =>
        {
            if (yazdir is not null) await yazdir();
        };
        Goruntuleyici.SaveRequested += async (_, _) =>
        {
            if (kaydet is not null) await kaydet();
        };
        Content = Goruntuleyici;
    }

    public EvrakSayfaKaynagi Kaynak { get; }
    public TbPageViewer Goruntuleyici { get; }
}
