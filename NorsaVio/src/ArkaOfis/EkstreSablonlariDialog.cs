/*
 * Manages the HTML templates for customer account statements in a three-column dialog. The left
 * grid lists templates loaded from the server. The middle column edits the name and markup and
 * inserts placeholders. The right column is a page viewer that renders the markup with sample
 * data. Typing in the HTML box restarts a 300 ms timer whose tick rebuilds the preview, while
 * selecting or creating a template rebuilds it at once. Save, delete and make-default run through
 * SunucuIsi and then reload the list with YukleAsync, which keeps the selection by uid or picks
 * the default or first template.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Threading;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Viewer;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama.Ekstre;

namespace NorsaVio.ArkaOfis;

/// <summary>Cari hesap ekstresi HTML şablonlarının yönetimi: sol liste · ortada HTML düzenleyici + canlı sayfa önizleme · alt komut çubuğu.</summary>
public sealed class EkstreSablonlariDialog : ArkaOfisDialog
{
    /// <summary>Önizleme araç çubuğunda gizlenen komut kimlikleri.</summary>
    private static readonly HashSet<string> GizliKomutlar = new() { "viewer.openDocument", "viewer.saveDocument", "viewer.print", "viewer.quickPrint", "viewer.export", "viewer.parameters", "viewer.refresh", "viewer.search", "viewer.documentMap" };

    /// <summary>
    /// Starter markup that Yeni loads for a new template. The curly-brace names are left in the
    /// text so EkstreRender can fill them in when it builds the preview document.
    /// </summary>
    private const string OrnekSablonHtml =
        "<div style=\"font-family: sans-serif; padding: 24px; color: #1e293b; max-width: 860px; margin: auto;\">\n" +
        "  <!-- BAŞLIK -->\n" +
        "  <div style=\"display: flex; justify-content: space-between; align-items: flex-start; border-bottom: 3px solid #16a34a; padding-bottom: 16px; margin-bottom: 20px;\">\n" +
        "    <div>\n" +
        "      <h1 style=\"margin: 0; color: #16a34a; font-size: 22px; font-weight: 800;\">CARİ HESAP EKSTRESİ</h1>\n" +
        "      <p style=\"margin: 6px 0 0 0; font-size: 12px; color: #64748b;\">Dönem: <strong style=\"color:#0f172a;\">{BaslangicTarih} – {BitisTarih}</strong></p>\n" +
        "      <p style=\"margin: 2px 0 0 0; font-size: 11px; color: #94a3b8;\">Basım: {Tarih}</p>\n" +
        "    </div>\n" +
        "    <div style=\"text-align: right;\">\n" +
        "      <h3 style=\"margin: 0; font-size: 15px; color: #0f172a; font-weight: 700;\">{FirmaAdi}</h3>\n" +
        "    </div>\n" +
        "  </div>\n" +
        "\n" +
        "  <!-- CARİ BİLGİLERİ -->\n" +
        "  <div style=\"background: #f8fafc; border: 1px solid #e2e8f0; border-radius: 8px; padding: 14px 16px; margin-bottom: 20px; display: flex; justify-content: space-between; gap: 16px;\">\n" +
        "    <div>\n" +
        "      <div style=\"font-size: 10px; font-weight: 700; color: #94a3b8; text-transform: uppercase;\">Cari</div>\n" +
        "      <div style=\"margin-top: 4px; font-size: 14px; font-weight: 700; color: #0f172a;\">{CariAd} <span style=\"font-weight:400;color:#64748b;\">({CariKod})</span></div>\n" +
        "      <div style=\"margin-top: 2px; font-size: 11px; color: #475569;\">Vergi No: {CariVergiNo}</div>\n" +
        "      <div style=\"margin-top: 2px; font-size: 11px; color: #475569;\">{CariAdres}</div>\n" +
        "    </div>\n" +
        "    <div style=\"text-align: right;\">\n" +
        "      <div style=\"font-size: 10px; font-weight: 700; color: #94a3b8; text-transform: uppercase;\">Dönem Sonu Bakiye</div>\n" +
        "      <div style=\"margin-top: 4px; font-size: 20px; font-weight: 800; color: #0f172a;\">{Bakiye}</div>\n" +
        "      <div style=\"margin-top: 2px; font-size: 10px; color: #94a3b8;\">Devir: {DevirBakiye}</div>\n" +
        "    </div>\n" +
        "  </div>\n" +
        "\n" +
        "  <!-- HAREKETLER -->\n" +
        "  <h2 style=\"font-size: 14px; font-weight: 700; color: #0f172a; margin: 0 0 8px 0;\">Hesap Hareketleri</h2>\n" +
        "  {HareketTablosu}\n" +
        "\n" +
        "  <!-- ÖZET -->\n" +
        "  <div style=\"display:flex; justify-content: flex-end; gap: 24px; margin-top: 12px; font-size: 12px;\">\n" +
        "    <div>Toplam Borç: <b>{ToplamBorc}</b></div>\n" +
        "    <div>Toplam Alacak: <b>{ToplamAlacak}</b></div>\n" +
        "    <div>Bakiye: <b>{Bakiye}</b></div>\n" +
        "  </div>\n" +
        "\n" +
        "  <!-- ALT NOT -->\n" +
        "  <div style=\"border-top: 1px solid #e2e8f0; padding-top: 12px; margin-top: 28px; font-size: 10px; color: #94a3b8; text-align: center;\">\n" +
        "    Bu ekstre bilgilendirme amaçlıdır. Uyuşmazlık hâlinde lütfen firmamızla irtibata geçiniz. — {FirmaAdi}\n" +
        "  </div>\n" +
        "</div>";

    private readonly TbDataGrid _liste;
    private readonly TextBlock _bos;
    private readonly TextBox _ad;
    private readonly TextBox _html;
    private readonly TbPageViewer _onizleme;
    private readonly Button _sil, _varsayilanYap, _kaydet;
    /// <summary>
    /// Debounce timer for the preview. Every HTML change restarts it, and its tick stops it before
    /// refreshing, so the preview is rebuilt once, 300 ms after the last change.
    /// </summary>
    private readonly DispatcherTimer _gecikme;

    private IReadOnlyList<EkstreSablonu> _sablonlar = Array.Empty<EkstreSablonu>();
    /// <summary>
    /// Uid of the template being edited; null means a new, unsaved template (YeniMi). Save sends it
    /// to the server as it stands, so a new template goes out with null.
    /// </summary>
    private string? _seciliUid;
    /// <summary>
    /// Whether the edited template is the default. It hides the make-default button and is passed
    /// to validation on save.
    /// </summary>
    private bool _varsayilan;
    /// <summary>
    /// True only while ListeyiDoldur replaces the grid's items and selection, so the
    /// SelectionChanged handler ignores those programmatic changes instead of calling Sec, which
    /// would refill the list again.
    /// </summary>
    private bool _listeDolduruluyor;

    public EkstreSablonlariDialog(Kabuk kabuk) : base(kabuk, "EkstreSablon.Baslik", 1360, 860)
    {
        MinWidth = 1000d;
        MinHeight = 600d;
        Description = Loc.Get("EkstreSablon.Aciklama");

        _liste = new TbDataGrid { IsReadOnly = true, ShowFooter = false, Density = GridDensity.Compact };
        _bos = new TextBlock { TextWrapping = TextWrapping.Wrap, FontSize = 12, Opacity = 0.7, TextAlignment = TextAlignment.Center, Margin = new Thickness(8, 24) };
        _ad = new TextBox();
        _html = new TextBox { AcceptsReturn = true, AcceptsTab = true, TextWrapping = TextWrapping.NoWrap, FontFamily = new FontFamily("Cascadia Mono, Consolas, Menlo, monospace"), FontSize = 12, MinHeight = 320, VerticalContentAlignment = VerticalAlignment.Top };
        _onizleme = new TbPageViewer { ZoomMode = ZoomMode.WholePage };
        _gecikme = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };

        var toolbar = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
            Margin = new Thickness(0, 0, 0, 8)
        };
        toolbar.Children.Add(Dugme("EkstreSablon.Yeni", () => { Yeni(); return Task.CompletedTask; }));
        DockPanel.SetDock(toolbar, Dock.Top);
        _liste.Columns = new[] {
            GridColumnFactory.For<EkstreSablonu>("ad", Loc.Get("EkstreSablon.Sutun.Ad"), s => s.Ad, width: 170),
            GridColumnFactory.For<EkstreSablonu>("varsayilan", Loc.Get("EkstreSablon.Sutun.Varsayilan"), s => s.Varsayilan ? Loc.Get("EkstreSablon.Varsayilan") : "", width: 76)
        };
        // Skips the row whose uid is already selected, so re-selecting the same row does not
        // overwrite unsaved edits in the name and HTML boxes.
        _liste.SelectionChanged += (_, _) => { if (_listeDolduruluyor || _liste.SelectedItem is not EkstreSablonu s || s.Uid == _seciliUid) return; Sec(s); };
        _bos.Text = Loc.Get("EkstreSablon.Bos");

        var sol = new DockPanel { Width = 260, Margin = new Thickness(0, 0, 10, 0) };
        var solBaslik = Baslik("EkstreSablon.Sablonlar");
        DockPanel.SetDock(solBaslik, Dock.Top);
        // Both the empty-list text and the grid stay in the panel; Dugmeler shows exactly one of
        // them based on the template count.
        DockPanel.SetDock(_bos, Dock.Top);
        sol.Children.Add(solBaslik);
        sol.Children.Add(_bos);
        sol.Children.Add(_liste);

        _ad.PlaceholderText = Loc.Get("EkstreSablon.AdIpucu");
        // Her tuşta önizlemeyi yeniden üretmemek için önizleme gecikmesiyle yenilenir.
        _html.TextChanged += (_, _) => OnizlemeIste();
        var htmlAlan = Alan("EkstreSablon.Html", _html);
        htmlAlan.Hint = Loc.Get("EkstreSablon.HtmlIpucu");

        var yerTutucular = new WrapPanel { Orientation = Orientation.Horizontal };
        foreach (var yerTutucu in EkstreRender.YerTutucular)
        {
            var dugme = new Button
            {
                Content = yerTutucu,
                FontFamily = _html.FontFamily,
                FontSize = 11,
                Padding = new Thickness(6, 2),
                Margin = new Thickness(0, 0, 4, 4)
            };
            dugme.Classes.Add("subtle");
            ToolTip.SetTip(dugme, Loc.Get("EkstreSablon.YerTutucuEkle"));
            dugme.Click += (_, _) => YerTutucuEkle(yerTutucu);
            yerTutucular.Children.Add(dugme);
        }
        var yoneticiNotu = new Border
        {
            Padding = new Thickness(10),
            CornerRadius = new CornerRadius(8),
            BorderThickness = new Thickness(1),
            Child = new StackPanel
            {
                Spacing = 4,
                Children =
                {
                    new TextBlock { Text = Loc.Get("EkstreSablon.YerTutucular"), FontWeight = FontWeight.SemiBold, FontSize = 12 },
                    new TextBlock { Text = Loc.Get("EkstreSablon.YerTutucuAciklama"), FontSize = 11, Opacity = 0.75, TextWrapping = TextWrapping.Wrap },
                    yerTutucular
                }
            },
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border")
        };
        var adAlan = Alan("EkstreSablon.Ad", _ad);
        DockPanel.SetDock(adAlan, Dock.Top);
        DockPanel.SetDock(yoneticiNotu, Dock.Bottom);
        yoneticiNotu.Margin = new Thickness(0, 8, 0, 0);
        htmlAlan.Margin = new Thickness(0, 8, 0, 0);
        var orta = new DockPanel { Width = 440, Margin = new Thickness(0, 0, 10, 0) };
        orta.Children.Add(adAlan);
        orta.Children.Add(yoneticiNotu);
        orta.Children.Add(htmlAlan);

        // Keeps every toolbar item that is not a command, plus those commands whose id is not in
        // GizliKomutlar.
        _onizleme.ToolBarModel = _onizleme.CreateDefaultToolBarModel()
            .Where(o => o is not CommandToolBarItem k || !GizliKomutlar.Contains(k.Command.Id))
            .ToList();
        var onizleme = new DockPanel();
        var onizlemeBaslik = Baslik("EkstreSablon.Onizleme");
        DockPanel.SetDock(onizlemeBaslik, Dock.Top);
        onizleme.Children.Add(onizlemeBaslik);
        onizleme.Children.Add(_onizleme);

        DockPanel.SetDock(sol, Dock.Left);
        DockPanel.SetDock(orta, Dock.Left);

        // DockPanel order matters: the toolbar docks on top, sol and orta dock left in that order,
        // and the preview, added last, fills the rest.
        Govde.Content = new DockPanel { Children = { toolbar, sol, orta, onizleme } };

        _sil = Dugme("EkstreSablon.Sil", SilAsync, sinif: "danger");
        _varsayilanYap = Dugme("EkstreSablon.VarsayilanYap", VarsayilanYapAsync);
        _kaydet = Dugme("Common.Save", KaydetAsync, sinif: "accent");
        FooterContent = Satir(_sil, _varsayilanYap, _kaydet);

        // Stopping first makes the timer fire once per burst of edits rather than repeatedly.
        _gecikme.Tick += (_, _) => { _gecikme.Stop(); OnizlemeyiTazele(); };
        // Starts in new-template mode with the sample markup and preview before anything is
        // loaded. Opened then starts the load without awaiting it.
        Yeni();
        Opened += (_, _) => _ = YukleAsync();
        // Çalışan zamanlayıcı kapanmış pencereyi canlı tutmasın.
        Closed += (_, _) => _gecikme.Stop();
    }

    /// <summary>
    /// Uppercases with the Turkish culture so a dotted i becomes İ rather than I.
    /// </summary>
    private static TextBlock Baslik(string anahtar) => new()
    {
        Text = Loc.Get(anahtar).ToUpper(CultureInfo.GetCultureInfo("tr-TR")),
        FontSize = 10,
        FontWeight = FontWeight.Bold,
        Opacity = 0.7,
        Margin = new Thickness(2, 0, 0, 6),
        TextWrapping = TextWrapping.Wrap
    };

    #region Özellikler

    /// <summary>Sunucudan yüklenen şablonlar.</summary>
    public IReadOnlyList<EkstreSablonu> Sablonlar => _sablonlar;
    public string? SeciliUid => _seciliUid;
    /// <summary>Seçili şablon varsayılan mı.</summary>
    public bool Varsayilan => _varsayilan;
    public bool YeniMi => _seciliUid is null;
    public string Ad { get => _ad.Text ?? ""; set => _ad.Text = value; }
    public string Html { get => _html.Text ?? ""; set => _html.Text = value; }
    public TbDataGrid Liste => _liste;
    internal TextBox HtmlKutusu => _html;
    public TbPageViewer Onizleme => _onizleme;
    public bool SilGorunur => _sil.IsVisible;
    public bool VarsayilanYapGorunur => _varsayilanYap.IsVisible;
    /// <summary>
    /// Null when the message band is closed.
    /// </summary>
    public string? BandMesaji => Band.IsOpen ? Band.Message : null;
    /// <summary>Önizlemede gösterilen belge.</summary>
    public HtmlBelgesi? OnizlemeBelgesi => (_onizleme.Source as HtmlSayfaKaynagi)?.Belge;

    /// <summary>Silmenin onaylanması. `null` ise `TbMessageBox` ile sorulur;
    /// testte geçersiz kılınır.</summary>
    internal Func<Task<bool>>? SilOnayi { get; set; }

    /// <summary>
    /// Creates a new EkstreIslemleri from the shell's channel on every access. It is null when
    /// Islemler or the channel is missing, and the actions then return without doing anything.
    /// </summary>
    private EkstreIslemleri? Ekstre => Islemler is not null && Kabuk?.Kanal is { } k ? new EkstreIslemleri(k) : null;

    #endregion

    #region Durum

    /// <summary>
    /// Delete appears only for saved templates. Make-default appears only for saved templates that
    /// are not already the default.
    /// </summary>
    private void Dugmeler()
    {
        _sil.IsVisible = !YeniMi;
        _varsayilanYap.IsVisible = !YeniMi && !_varsayilan;
        _bos.IsVisible = _sablonlar.Count == 0;
        _liste.IsVisible = _sablonlar.Count > 0;
    }

    /// <summary>
    /// Gives the grid a new list and restores the selection by uid, because reloaded templates are
    /// new objects. An unknown or null uid leaves no row selected.
    /// </summary>
    private void ListeyiDoldur()
    {
        _listeDolduruluyor = true;
        _liste.ItemsSource = _sablonlar.ToList();
        _liste.SelectedItem = _sablonlar.FirstOrDefault(s => s.Uid == _seciliUid);
        _listeDolduruluyor = false;
        Dugmeler();
    }

    /// <summary>
    /// Setting the HTML text fires TextChanged and starts the timer, but the immediate
    /// OnizlemeyiTazele at the end stops it, so the preview is built once, without delay.
    /// </summary>
    public void Sec(EkstreSablonu s)
    {
        ArgumentNullException.ThrowIfNull(s);
        _seciliUid = s.Uid;
        _ad.Text = s.Ad;
        _varsayilan = s.Varsayilan;
        _html.Text = s.Html;
        Band.IsOpen = false;
        ListeyiDoldur();
        OnizlemeyiTazele();
    }

    /// <summary>
    /// Clears the uid to enter new-template mode, then refills the list (which leaves no row
    /// selected) and rebuilds the preview right away.
    /// </summary>
    public void Yeni()
    {
        _seciliUid = null;
        _ad.Text = "";
        _varsayilan = false;
        _html.Text = OrnekSablonHtml;
        Band.IsOpen = false;
        ListeyiDoldur();
        OnizlemeyiTazele();
    }

    #endregion

    #region Eylemler

    /// <summary>
    /// Returns silently when offline or without server operations. If loading fails, the error
    /// shows in the band and the previous list is kept.
    /// </summary>
    public async Task YukleAsync()
    {
        if (!CevrimiciMi() || Ekstre is not { } islemler) return;
        Mesgul.IsBusy = true;
        try
        {
            _sablonlar = await islemler.SablonlariListeleAsync();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            Band.Show(Loc.Format("EkstreSablon.Yuklenemedi", ex.Message), MessageSeverity.Error);
        }
        finally
        {
            Mesgul.IsBusy = false;
        }

        // With nothing selected, this picks the default template, else the first one, and loads it
        // into the editor. With a uid already selected, or an empty list, it only refreshes the
        // grid and leaves the editor text untouched. Example: after a delete clears the uid, the
        // default template is opened; after a save, the saved one stays selected with the user's
        // text.
        if (_seciliUid is null && (_sablonlar.FirstOrDefault(s => s.Varsayilan) ?? _sablonlar.FirstOrDefault()) is { } ilk)
            Sec(ilk);
        else
            ListeyiDoldur();
    }

    /// <summary>Sunucu çağrısının ortak gövdesi: çevrimiçi değilse ya da hata olduysa false döner.</summary>
    private async Task<bool> SunucuIsi(Func<EkstreIslemleri, Task> is_, string hataAnahtari)
    {
        if (!CevrimiciMi() || Ekstre is not { } islemler) return false;
        Mesgul.IsBusy = true;
        Band.IsOpen = false;
        try
        {
            await is_(islemler);
            return true;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            Band.Show(Loc.Format(hataAnahtari, ex.Message), MessageSeverity.Error);
            return false;
        }
        finally
        {
            Mesgul.IsBusy = false;
        }
    }

    public async Task KaydetAsync()
    {
        EkstreSablonGirdisi girdi;
        // Validation throws ArgumentException on bad input. The message goes to the band and no
        // server call is made.
        try { girdi = EkstreSablonGirdisi.Dogrula(_ad.Text, _varsayilan, _html.Text); }
        catch (ArgumentException ex) { HataKaydi.Yakala(ex); Band.Show(ex.Message, MessageSeverity.Error); return; }

        // Read before saving, because the uid is replaced by the returned record's uid. This is
        // what chooses between the added and updated messages.
        var yeni = YeniMi;
        EkstreSablonu? kayit = null;
        // The lambda stores the returned record in kayit. A true result means that assignment ran,
        // which is what the null-forgiving access below relies on.
        if (!await SunucuIsi(async e => kayit = await e.SablonKaydetAsync(_seciliUid, girdi), "EkstreSablon.Kaydedilemedi")) return;
        _seciliUid = kayit!.Uid;
        await YukleAsync();
        Band.Show(Loc.Get(yeni ? "EkstreSablon.Eklendi" : "EkstreSablon.Guncellendi"), MessageSeverity.Success);
    }

    public async Task SilAsync()
    {
        if (YeniMi || _seciliUid is not { } uid) return;
        // Uses the SilOnayi hook when it is set, otherwise asks with a warning box. Any false
        // answer cancels the delete.
        if (!(SilOnayi is not null ? await SilOnayi() : await TbMessageBox.ConfirmAsync(this, Loc.Get("EkstreSablon.Sil"), Loc.Get("EkstreSablon.SilSoru"), MessageSeverity.Warning))) return;
        if (!await SunucuIsi(e => e.SablonSilAsync(uid), "EkstreSablon.Silinemedi")) return;
        // Clearing the uid lets YukleAsync open the default or first remaining template. If none
        // remain, Yeni resets the editor so the deleted markup does not linger.
        _seciliUid = null;
        await YukleAsync();
        if (_sablonlar.Count == 0) Yeni();
        Band.Show(Loc.Get("EkstreSablon.Silindi"), MessageSeverity.Success);
    }

    /// <summary>Seçili şablonu varsayılan yapar.</summary>
    public async Task VarsayilanYapAsync()
    {
        if (YeniMi || _seciliUid is not { } uid) return;
        if (!await SunucuIsi(e => e.SablonVarsayilanYapAsync(uid), "EkstreSablon.Atanamadi")) return;
        // Set locally because YukleAsync keeps an existing selection without calling Sec. Without
        // this, the make-default button would stay visible.
        _varsayilan = true;
        await YukleAsync();
        Band.Show(Loc.Get("EkstreSablon.VarsayilanAtandi"), MessageSeverity.Success);
    }

    /// <summary>Yer tutucuyu imlecin olduğu yere yerleştirir — düzenleyicide seçili aralık varsa yerine geçer.</summary>
    public void YerTutucuEkle(string yerTutucu)
    {
        var metin = _html.Text ?? "";
        // SelectionStart and SelectionEnd can come in either order, so min and max put them in
        // order, and clamping keeps them inside the text. Example: in "abcdef" with start 4 and
        // end 2, bas is 2 and son is 4, so "cd" is replaced and the caret lands at 2 plus the
        // placeholder length.
        var bas = Math.Clamp(Math.Min(_html.SelectionStart, _html.SelectionEnd), 0, metin.Length);
        var son = Math.Clamp(Math.Max(_html.SelectionStart, _html.SelectionEnd), 0, metin.Length);
        // Replacing Text raises TextChanged, which schedules a delayed preview.
        _html.Text = metin[..bas] + yerTutucu + metin[son..];
        _html.CaretIndex = bas + yerTutucu.Length;
        _html.Focus();
    }

    private void OnizlemeIste()
    {
        // Stop before Start resets the interval. Five keystrokes 100 ms apart give one refresh,
        // 300 ms after the last one.
        _gecikme.Stop();
        _gecikme.Start();
    }

    /// <summary>Önizlemeyi örnek veriyle hemen üretir.</summary>
    public void OnizlemeyiTazele()
    {
        _gecikme.Stop();
        // Renders the current markup with built-in sample data and today's date, so it never needs
        // the server.
        var belge = EkstreRender.Belge(_html.Text ?? "", EkstreRender.OrnekVeri(), DateOnly.FromDateTime(DateTime.Today));
        // Keeps the page index from before the source is replaced. Only an index above zero that
        // still exists is restored. Example: viewing index 2, if an edit shrinks the document to
        // two pages, the index is not below 2, so it is not restored.
        var sayi = _onizleme.CurrentPageIndex;
        _onizleme.Source = new HtmlSayfaKaynagi(belge);
        // Geçerli sayfa yeni belgede hâlâ varsa korunur.
        if (sayi is > 0 && sayi < belge.SayfaSayisi) _onizleme.CurrentPageIndex = sayi;
    }

    #endregion
}
