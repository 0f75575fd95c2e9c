/*
 * Builds a resizable dialog that shows a label print result in the paged viewer through
 * EtiketSayfaKaynagi. Its hint text is chosen from the design's printer and type. The viewer's
 * default toolbar is filtered, and the viewer's print and save requests are forwarded to the
 * optional callbacks passed in.
 */
namespace NorsaVio.ArkaOfis;

/// <summary>Sayfalı etiket önizlemesi.</summary>
public sealed class EtiketOnizlemeDialog : BilesenSeti.Controls.TbDialogWindow
{
    /// <summary>
    /// These command ids are removed from the viewer's default toolbar. Only command items are
    /// filtered; other toolbar items always stay.
    /// </summary>
    private static readonly HashSet<string> GizliKomutlar =
    [
        "viewer.openDocument", "viewer.quickPrint", "viewer.export",
        "viewer.parameters", "viewer.refresh", "viewer.search", "viewer.documentMap",
    ];

    private readonly Func<Task>? _yazdir;
    private readonly Func<Task>? _kaydet;

    public EtiketOnizlemeDialog(NorsaVio.Uygulama.Etiket.EtiketBasimi basim, Func<Task>? yazdir = null, Func<Task>? kaydet = null)
    {
        ArgumentNullException.ThrowIfNull(basim);
        _yazdir = yazdir;
        _kaydet = kaydet;

        Title = BilesenSeti.Controls.Localization.Loc.Get("Etiket.Onizleme");
        // The barcode hint appears only for printer "barkod" with a non-list type, so a list
        // design on a barcode printer gets the laser hint.
        Description = basim.Tasarim.Yazici == "barkod" && basim.Tasarim.Tip != "liste"
            ? BilesenSeti.Controls.Localization.Loc.Get("Etiket.Ipucu.Barkod")
            : BilesenSeti.Controls.Localization.Loc.Get("Etiket.Ipucu.Lazer");
        Width = 1000;
        Height = 760;
        CanResize = true;
        Buttons = BilesenSeti.Controls.DialogButtons.Close;
        CancelText = BilesenSeti.Controls.Localization.Loc.Get("Common.Close");

        Kaynak = new EtiketSayfaKaynagi(basim);
        Goruntuleyici = new BilesenSeti.Controls.Viewer.TbPageViewer
        {
            Source = Kaynak,
            ZoomMode = BilesenSeti.Controls.Viewer.ZoomMode.WholePage,
            IsThumbnailsPanelOpen = basim.SayfaSayisi > 1,
        };
        // Varsayılan araç çubuğundan bu pencerede işe yaramayan komutlar çıkarılır.
        Goruntuleyici.ToolBarModel = Goruntuleyici.CreateDefaultToolBarModel()
            .Where(o => o is not BilesenSeti.Controls.Commands.CommandToolBarItem c
                        || !GizliKomutlar.Contains(c.Command.Id)).ToList();
        // When no callback was given, the request does nothing.
        Goruntuleyici.PrintRequested += async (_, _) => { if (_yazdir is not null) await _yazdir(); };
        Goruntuleyici.SaveRequested += async (_, _) => { if (_kaydet is not null) await _kaydet(); };
        Content = Goruntuleyici;
    }

    public EtiketSayfaKaynagi Kaynak { get; }
    public BilesenSeti.Controls.Viewer.TbPageViewer Goruntuleyici { get; }
}
