/*
 * Lays out each back-office dialog as a dock panel, with the message band on top and the content
 * host filling the rest, under a busy overlay that covers both. Subclasses put their form in
 * Govde. They send server writes through TekYazimAsync, which refuses to start a second write
 * while one is running and hands the job to CalistirAsync. CalistirAsync keeps the overlay up for
 * the whole job and turns success or any exception into a band message. While the overlay is busy
 * the window cannot be closed. Describe walks Govde's logical tree to report editable fields, the
 * selected tab, the main grid and the current band message.
 */
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Platform.Storage;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Properties;
using BilesenSeti.Controls.Surface;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Data;
using NorsaVio.Bilesenler;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using System.Text;

namespace NorsaVio.ArkaOfis;

public abstract class ArkaOfisDialog : TbDialogWindow, ISurfaceDescriptor
{
    /// <summary>
    /// Set only by TekYazimAsync and cleared in its finally block, so a job that throws does not
    /// block later writes.
    /// </summary>
    private bool _yaziyor;

    protected ArkaOfisDialog(Kabuk kabuk, string baslikAnahtari, double genislik = 760, double yukseklik = 520)
    {
        Kabuk = kabuk;
        Title = Loc.Get(baslikAnahtari);
        Width = genislik;
        Height = yukseklik;
        CanResize = true;
        Buttons = DialogButtons.Cancel;
        KapatmaAdiniAyarla();
        // Keeps the cancel text in step when a subclass changes Buttons after construction. The
        // constructor call above covers the initial Cancel-only value, which gives "Close".
        PropertyChanged += (_, e) => { if (e.Property == ButtonsProperty) KapatmaAdiniAyarla(); };
        Band = new TbMessageBar { IsOpen = false, IsClosable = true, Margin = new Avalonia.Thickness(0, 0, 0, 8) };
        Govde = new ContentControl { HorizontalContentAlignment = HorizontalAlignment.Stretch,
            VerticalContentAlignment = VerticalAlignment.Stretch };
        Mesgul = new TbBusyOverlay();
        // Band is docked to the top and Govde is added last, so Govde takes the remaining space.
        DockPanel.SetDock(Band, Dock.Top);
        var kok = new DockPanel();
        kok.Children.Add(Band);
        kok.Children.Add(Govde);
        var katman = new Panel();
        katman.Children.Add(kok);
        // Panel draws its children on top of each other, so the overlay, added last, covers the
        // band as well as the body.
        katman.Children.Add(Mesgul);
        Content = katman;
    }

    protected internal Kabuk Kabuk { get; }

    protected internal TbMessageBar Band { get; }

    protected ContentControl Govde { get; }

    protected internal TbBusyOverlay Mesgul { get; }

    /// <summary>
    /// Any non-null selection passes; null shows an info message, and callers use the false result
    /// to stop.
    /// </summary>
    protected internal bool SecimVarMi(object? secili)
    {
        if (secili != null) return true;
        Band.Show(Loc.Get("ArkaOfis.SecimYok"), MessageSeverity.Info);
        return false;
    }

    protected override void OnClosing(WindowClosingEventArgs e)
    {
        // Refusing to close while busy keeps the window alive until a running job finishes and
        // clears the overlay.
        if (Mesgul.IsBusy) e.Cancel = true;
        base.OnClosing(e);
    }


    private void KapatmaAdiniAyarla()
    {
        CancelText = Buttons.HasFlag(DialogButtons.OK) ? Loc.Get("Common.Cancel") : Loc.Get("Common.Close");
    }


    /// <summary>
    /// Pencerenin o anki görünümünü anlatır: düzenlenebilir alanlar
    /// (<see cref="IFieldDescriptor"/> ve <see cref="TbPropertyGrid"/> öğeleri), seçili sekme,
    /// görünür <see cref="TbDataGrid"/> ve şeritteki mesaj.
    /// </summary>
    public virtual SurfaceDescription Describe()
    {
        // Materialised once because the same list is filtered several times by type below.
        var tum = Govde.GetLogicalDescendants().ToList();
        var alanlar = tum.OfType<IFieldDescriptor>().Select(a => a.DescribeField()).ToList();

        foreach (var grid in tum.OfType<TbPropertyGrid>())
        {
            // Read-only items are left out. A value counts as filled unless it is null, exactly
            // "", or mixed, so a string of spaces counts as filled.
            alanlar.AddRange(grid.Items.Where(i => !i.IsReadOnly).Select(i => new FieldDescription
            {
                Name = i.Name,
                Label = i.DisplayName,
                Filled = i.Value is not null and not "" && !i.IsMixed,
                Note = i.Description
            }));
        }

        var izgaralar = tum.OfType<TbDataGrid>().ToList();
        // Prefers the first grid that is actually visible and otherwise falls back to the first
        // grid found, even a hidden one.
        var ana = izgaralar.FirstOrDefault(i => i.IsEffectivelyVisible) ?? izgaralar.FirstOrDefault();
        // Takes the header of the first tab control whose selected item is a TabItem with a
        // non-empty header text.
        var sekme = tum.OfType<TabControl>()
            .Select(t => t.SelectedItem is TabItem { Header: { } h } ? h.ToString() : null)
            .FirstOrDefault(h => !string.IsNullOrEmpty(h));
        var notlar = new List<string>();
        // A null Islemler is reported as offline, the same test CevrimiciMi uses.
        if (Islemler == null) notlar.Add(Loc.Get("ArkaOfis.Cevrimdisi"));
        if (Band.IsOpen && !string.IsNullOrWhiteSpace(Band.Message)) notlar.Add(Band.Message);

        // Düzenlenebilir alan yoksa ızgaranın tanımı kullanılır.
        if (alanlar.Count == 0 && ana != null)
        {
            var tanim = ana.Describe();
            // Pencerenin kendi adı, içeriğindeki ızgaranın adından baskın.
            return tanim with { Name = Title ?? "", Step = sekme, Notes = notlar };
        }
        if (ana != null)
        {
            var tanim = ana.Describe();
            // For example, visible columns Kod and Ad with 12 rows give "<label>: Kod · Ad (12)".
            // A null row count prints as 0.
            notlar.Add(string.Concat(Loc.Get("ArkaOfis.Tanitim.Izgara"), ": ",
                string.Join(" · ", tanim.Columns.Where(c => c.Visible).Select(c => c.Label)), " (",
                tanim.RowCount ?? 0, ")"));
        }
        // Reached with fields, or with neither fields nor a grid, in which case the kind is Report
        // with no fields.
        return new SurfaceDescription
        {
            Kind = alanlar.Count > 0 ? SurfaceKind.Form : SurfaceKind.Report,
            Name = Title ?? "",
            Fields = alanlar,
            Step = sekme,
            Notes = notlar
        };
    }

    /// <summary>
    /// Null when Kabuk or its Islemler is null, which the dialog treats as offline.
    /// </summary>
    protected internal SunucuIslemleri Islemler => Kabuk?.Islemler;

    protected internal bool CevrimiciMi()
    {
        if (Islemler != null) return true;
        Band.Show(Loc.Get("ArkaOfis.Cevrimdisi"), MessageSeverity.Warning);
        return false;
    }

    /// <summary>
    /// <see cref="TekYazimAsync"/> çalışırken true.
    /// </summary>
    protected internal bool Yaziyor => _yaziyor;

    /// <summary>
    /// Aynı anda en fazla bir yazma işi çalıştırır: zaten bir yazma sürüyorsa
    /// işi başlatmadan false döner, yoksa işi <see cref="CalistirAsync"/> ile çalıştırır.
    /// </summary>
    protected internal async Task<bool> TekYazimAsync(Func<Task> is_, string? basariMesaji = null)
    {
        // A call made while another write is still awaiting returns false at once, shows nothing
        // and does not run its job.
        if (_yaziyor) return false;
        _yaziyor = true;
        try { return await CalistirAsync(is_, basariMesaji); }
        finally { _yaziyor = false; }
    }

    /// <summary>
    /// İşi meşgul katmanı açıkken çalıştırır; başarıda (mesaj verildiyse) başarı,
    /// hatada hata mesajını şeritte gösterir.
    /// </summary>
    protected internal async Task<bool> CalistirAsync(Func<Task> is_, string? basariMesaji = null)
    {
        // The overlay stays up until the finally block, whatever path the job takes, so OnClosing
        // blocks closing for the whole job.
        Mesgul.IsBusy = true;
        try
        {
            await is_();
            if (basariMesaji != null) Band.Show(basariMesaji, MessageSeverity.Success);
            return true;
        }
        catch (TicariHatasi h)
        {
            // Business errors go to the band as errors without logging. Invalid-input errors below
            // are logged and shown as warnings. Everything else except OutOfMemoryException is
            // logged and shown as an error, and OutOfMemoryException propagates.
            Band.Show(h.Message, MessageSeverity.Error);
            return false;
        }
        catch (ArgumentException x)
        {
            // Geçersiz girdi yüzünden reddedilen işlem; uyarı olarak gösterilir.
            HataKaydi.Yakala(x);
            Band.Show(x.Message, MessageSeverity.Warning);
            return false;
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            HataKaydi.Yakala(x);
            Band.Show(x.Message, MessageSeverity.Error);
            return false;
        }
        finally { Mesgul.IsBusy = false; }
    }

    /// <summary>Açık ızgarayı diske CSV ya da Excel (HTML) olarak aktarır.</summary>
    protected internal async Task IzgarayiDisaAktarAsync(TbDataGrid izgara, bool excel, string dosyaAdi)
    {
        ArgumentNullException.ThrowIfNull(izgara);
        var kaynak = izgara.Source;
        // Both a data source and bound items are needed; otherwise an info message is shown and no
        // file picker opens.
        if (kaynak is null || izgara.ItemsSource is null)
        {
            Band.Show(Loc.Get("Rapor.Bos"), MessageSeverity.Info);
            return;
        }
        // The Excel variant is HTML text encoded as UTF-8 but saved with an .xls extension. The
        // content is built before the picker opens, so cancelling discards it.
        var icerik = excel
            ? Encoding.UTF8.GetBytes(GridExport.ExcelHtml(kaynak))
            : GridExport.CsvBytes(kaynak);
        string uzanti = excel ? "xls" : "csv";
        var dosya = await StorageProvider.SaveFilePickerAsync(new FilePickerSaveOptions
        {
            SuggestedFileName = dosyaAdi + "." + uzanti,
            DefaultExtension = uzanti,
            FileTypeChoices = [new FilePickerFileType(excel ? "Excel" : "CSV") { Patterns = ["*." + uzanti] }]
        });
        // A null result means the picker was cancelled, and no message is shown.
        if (dosya is null) return;
        // The stream is disposed when the method returns, after the success message.
        await using var akis = await dosya.OpenWriteAsync();
        await akis.WriteAsync(icerik);
        Band.Show(Loc.Format("Rapor.Yazildi", dosya.Name), MessageSeverity.Success);
    }

    /// <summary>
    /// The same key is used both to look up the label and as the field's name.
    /// </summary>
    protected internal static TbFormField Alan(string anahtar, Control icerik, bool zorunlu = false) => new()
    {
        Label = Loc.Get(anahtar),
        Content = icerik,
        IsRequired = zorunlu,
        FieldName = anahtar
    };

    protected internal static StackPanel Sutun(params Control[] cocuklar)
    {
        var panel = new StackPanel { Spacing = 8 };
        foreach (var c in cocuklar) panel.Children.Add(c);
        return panel;
    }

    protected internal static StackPanel Satir(params Control[] cocuklar)
    {
        var panel = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        foreach (var c in cocuklar) panel.Children.Add(c);
        return panel;
    }

    protected internal static Button Dugme(string anahtar, Func<Task> tik, string? sinif = null)
    {
        var dugme = new Button { Content = Loc.Get(anahtar), MinWidth = 96, VerticalAlignment = VerticalAlignment.Bottom };
        if (sinif != null) dugme.Classes.Add(sinif);
        dugme.Click += async (_, _) => await tik();
        return dugme;
    }

    /// <summary>
    /// Formats money the same way the receipt data does.
    /// </summary>
    protected internal static string Para(decimal v) => FisVerisi.Para(v);
}
