/*
 * Wraps the statement document in an HtmlSayfaKaynagi and shows it in a TbPageViewer whose default
 * toolbar loses the GizliKomutlar command ids. The viewer's print request and the footer button
 * both go through Calistir, which writes a file, passes its path to Acici and reports the outcome
 * on the shared top banner. The save request instead asks the user for a target and writes the PDF
 * straight into that stream.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Viewer;
using NorsaVio.Uygulama.Ekstre;
using NorsaVio.Uygulama.Etiket;
using System.Globalization;

namespace NorsaVio.ArkaOfis;

public sealed class EkstreOnizlemeDialog : TbDialogWindow
{
    // Araç çubuğunda gizlenen komutlar.
    private static readonly HashSet<string> GizliKomutlar =
    [
        "viewer.openDocument", "viewer.quickPrint", "viewer.export",
        "viewer.parameters", "viewer.refresh", "viewer.search",
        "viewer.documentMap",
    ];

    private readonly string _baslik;
    private readonly string _sayfa;
    /// <summary>
    /// Every action reports here, and BandMesaji reads the text back only while the banner is open.
    /// </summary>
    private readonly TbMessageBar _band = new() { IsOpen = false, Margin = new Avalonia.Thickness(0, 1) };

    public EkstreOnizlemeDialog(HtmlBelgesi belge, string baslik, string sayfa)
    {
        ArgumentNullException.ThrowIfNull(belge);
        // A null title or page becomes an empty string, so the later PDF and HTML writes never
        // receive null.
        _baslik = baslik ?? "";
        _sayfa = sayfa ?? "";

        Title = Loc.Get("Ekstre.Onizleme");
        Description = _baslik;
        Width = 1000;
        Height = 800;
        CanResize = true;
        Buttons = DialogButtons.Close;
        CancelText = Loc.Get("Common.Close");

        Kaynak = new HtmlSayfaKaynagi(belge);

        Goruntuleyici = new TbPageViewer
        {
            Source = Kaynak,
            ZoomMode = ZoomMode.FitWidth,
            IsThumbnailsPanelOpen = belge.SayfaSayisi > 1,
        };

        // Non-command items such as separators always pass this filter, so only command items
        // whose id is listed are dropped.
        Goruntuleyici.ToolBarModel = [.. Goruntuleyici.CreateDefaultToolBarModel()
            .Where(o => o is not CommandToolBarItem c || !GizliKomutlar.Contains(c.Command.Id))];
        Goruntuleyici.PrintRequested += (_, _) => Yazdir();
        Goruntuleyici.SaveRequested += async (_, _) => await PdfKaydetAsync();

        var tarayici = new Button { Content = Loc.Get("Ekstre.TarayicidaAc") };
        ToolTip.SetTip(tarayici, Loc.Get("Ekstre.TarayicidaAc.Ipucu"));
        tarayici.Click += (_, _) => TarayicidaAc();
        FooterContent = tarayici;

        DockPanel.SetDock(_band, Dock.Top);
        Content = new DockPanel { Children = { _band, Goruntuleyici } };
    }

    /// <summary>Görüntülenen belge kaynağı.</summary>
    public HtmlSayfaKaynagi Kaynak { get; }

    /// <summary>Görüntüleyici gövdesi.</summary>
    public TbPageViewer Goruntuleyici { get; }

    /// <summary>Üretilen dosyayı açan işlem; varsayılan olarak sistem görüntüleyicisini kullanır.</summary>
    internal Action<string> Acici { get; set; } = yol => new SistemGoruntuleyici().Ac(yol);

    /// <summary>Son başarılı PDF/HTML yazımında üretilen dosyanın yolu.</summary>
    internal string? SonDosya { get; private set; }

    /// <summary>Üst bant metni; bant kapalıysa null.</summary>
    internal string? BandMesaji => _band.IsOpen ? _band.Message : null;

    /// <summary>Dosya üretimi + otomatik açma hattı; hata bant mesajına çevrilir.</summary>
    private void Calistir(Func<string> is_, string basariAnahtari)
    {
        try
        {
            // The path is stored before Acici runs, so if opening fails, SonDosya still points at
            // the written file while the banner shows the error.
            SonDosya = is_();
            Acici(SonDosya);
            _band.Show(Loc.Format(basariAnahtari, SonDosya), MessageSeverity.Success);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or InvalidOperationException)
        {
            HataKaydi.Yakala(ex);
            _band.Show(ex.Message, MessageSeverity.Error);
        }
    }

    public void Yazdir() => Calistir(() => EkstreDosyasi.PdfYaz(Kaynak.Belge, _baslik), "Ekstre.PdfAcildi");

    public void TarayicidaAc() => Calistir(() => EkstreDosyasi.HtmlYaz(_sayfa, null), "Ekstre.TarayicidaAcildi");

    private async Task PdfKaydetAsync()
    {
        var depo = StorageProvider;
        var secim = await depo.SaveFilePickerAsync(new Avalonia.Platform.Storage.FilePickerSaveOptions
        {
            SuggestedFileName = $"ekstre-{DateTime.Now.ToString("yyyyMMdd-HHmm", CultureInfo.InvariantCulture)}.pdf",
            DefaultExtension = "pdf",
            FileTypeChoices = new[] { new Avalonia.Platform.Storage.FilePickerFileType("PDF") { Patterns = ["*.pdf"] } },
        });
        // A null result means the picker was dismissed, so nothing is written and the banner stays
        // as it was.
        if (secim is null) return;
        try
        {
            await using var akis = await secim.OpenWriteAsync();
            // Unlike Yazdir, this path neither sets SonDosya nor opens the written file.
            Kaynak.Belge.PdfYaz(akis, _baslik);
            _band.Show(Loc.Format("Ekstre.PdfYazildi", secim.Name), MessageSeverity.Success);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or InvalidOperationException)
        {
            HataKaydi.Yakala(ex);
            _band.Show(ex.Message, MessageSeverity.Error);
        }
    }
}
