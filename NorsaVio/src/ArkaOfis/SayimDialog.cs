/*
 * Runs a stock count window: a header with store location, note, document number and status, a
 * scan row, a grid of count lines beside a grid of recent scans, and a bottom bar with totals and
 * one action button whose meaning follows the document status. On open it loads locations and
 * either the requested count or the first open one, then fetches the product catalog separately.
 * While counting, a 15-second timer refreshes the document. Every scan, product-search pick, undo
 * or status change is written to the server first, and the document is then fetched again and
 * redrawn through Goster, which calls DurumuYaz to set totals and enable controls. Scan writes
 * pass through a one-slot semaphore, so only one is in flight at a time.
 */
using System.Globalization;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Threading;
using NorsaVio.AnaEkran;
using NorsaVio.Bilesenler;
using NorsaVio.Satis;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Stok sayımı fişi. Barkod ya da kod okutularak çalışır: okutulan her şey bir okutma kaydı olarak
/// <b>sırayla, sunucuda</b> yazılır; ekran her okutmadan sonra ve zamanlayıcıyla fişi tazeler.
/// Kapatmak fişi silmez.
/// </summary>
public sealed class SayimDialog : ArkaOfisDialog
{
    private const string GolgeKarti = "0 1 3 0 #140F172A";

    // StockCountLine.LineStatus değerleri.
    private const int SatirSayilmadi = 0, SatirSayildi = 1, SatirTekrarSay = 2, SatirKapsamDisi = 3;

    /// <summary>
    /// When non-empty, YukleAsync fetches exactly this count; null or empty makes it search for an
    /// open count instead.
    /// </summary>
    private readonly string? _acilacakUid;
    private readonly ComboBox _yer;
    private readonly TextBox _not;
    private readonly TextBox _belgeNo;
    private readonly TextBox _durum;
    private readonly AlanSecimliKutu _alan;
    private readonly TbMoneyBox _miktar;
    private readonly Button _okut;
    private readonly Button _urunAra;
    private readonly TbDataGrid _satirlar;
    private readonly TextBlock _bos;
    private readonly TbDataGrid _okutmalar;
    private readonly TextBlock _okutmaAlt;
    private readonly TextBlock _okutmaBos;
    private readonly Button _geriAl;
    private readonly TextBlock _ozKalem;
    private readonly TextBlock _ozSayilan;
    private readonly TextBlock _ozBekleyen;
    private readonly TextBlock _toplam;
    private readonly Button _eylem;
    /// <summary>
    /// Started on Opened and stopped on Closed; a tick only refreshes while the shown document is
    /// in the Sayimda status.
    /// </summary>
    private readonly DispatcherTimer _tazele = new() { Interval = TimeSpan.FromSeconds(15) };

    /// <summary>Okutmalar sırayla yazılır; aynı anda iki okutma sunucuya gönderilmez.</summary>
    private readonly SemaphoreSlim _okutmaSirasi = new(1, 1);

    /// <summary>
    /// The document on screen, replaced only by Goster; null means no count exists yet, which
    /// DurumuYaz turns into the "start a new count" state.
    /// </summary>
    private StockCount? _belge;
    /// <summary>
    /// Empty until YukleAsync fetches it after the first draw, so until then OkutAsync and
    /// UrunAraAsync look products up in an empty list.
    /// </summary>
    private IReadOnlyList<StokFisiUrunu> _katalog = Array.Empty<StokFisiUrunu>();
    /// <summary>
    /// True only after YukleAsync's server calls succeed; with no document, the start button stays
    /// disabled until this is set.
    /// </summary>
    private bool _yuklendi;

    /// <summary><paramref name="uid"/> verilirse <b>o</b> fiş açılır; verilmezse açık bir fiş aranır.</summary>
    public SayimDialog(Kabuk kabuk, string? uid = null) : base(kabuk, "Sayim.Baslik", 1200, 720)
    {
        _yer = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch };
        _not = new TextBox { PlaceholderText = Loc.Get("Sayim.AciklamaIpucu") };
        _belgeNo = new TextBox { IsReadOnly = true, Focusable = false };
        _durum = new TextBox { IsReadOnly = true, Focusable = false };
        _alan = new AlanSecimliKutu { HorizontalAlignment = HorizontalAlignment.Stretch };
        // Starts at 1 with three decimals; OkutAsync and UrunAraAsync put it back to 1 after each
        // accepted entry.
        _miktar = new TbMoneyBox { Value = 1, Decimals = 3, Width = 120 };
        _satirlar = new TbDataGrid { ShowFooter = false, IsReadOnly = true, Density = GridDensity.Compact, AutoWidth = true };
        _okutmalar = new TbDataGrid { ShowFooter = false, IsReadOnly = true, Density = GridDensity.Compact, AutoWidth = true };
        _acilacakUid = uid;
        Description = null;
        // The window hides its own footer because the bottom bar built below carries the close and
        // action buttons.
        IsFooterVisible = false;
        MinWidth = 960;
        MinHeight = 600;

        // Başlıktaki alanlar aynı stil ve puntoyla kurulur.
        _yer.DisplayMemberBinding = new Avalonia.Data.Binding(nameof(YerSecenegi.Etiket));
        // The font size resource is set on each control itself, so the override reaches only that
        // control's subtree and not the rest of the window.
        foreach (Control alan in new Control[] { _yer, _not, _belgeNo, _durum })
        {
            alan.Classes.Add("kasaFormAlan");
            alan.Resources["Tb.FontSize.M"] = 15.0; // hepsi aynı punto
        }

        // Column 0 holds the badge, column 1 the title, and the four star columns from 2 to 5
        // share the remaining width equally among the header fields.
        var baslik = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,*,*,*"),
            ColumnSpacing = 16
        };
        Border baslikRozeti = Rozet("ClipboardCheckOutline");
        baslikRozeti.VerticalAlignment = VerticalAlignment.Center;
        // The negative left margin pulls the title back toward the badge against the grid's
        // 16-pixel column spacing.
        var baslikMetni = new TextBlock { Text = Loc.Get("Sayim.Baslik"), FontSize = 17, FontWeight = FontWeight.SemiBold,
            VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(-4, 0, 8, 0) };
        Grid.SetColumn(baslikMetni, 1);
        baslik.Children.Add(baslikRozeti);
        baslik.Children.Add(baslikMetni);
        Control[] baslikAlanlari =
        {
            ArkaOfisDialog.Alan("Sayim.StokYeri", _yer, true), ArkaOfisDialog.Alan("Sayim.Aciklama", _not),
            ArkaOfisDialog.Alan("Sayim.BelgeNo", _belgeNo), ArkaOfisDialog.Alan("Sayim.Durum", _durum)
        };
        // Fields go into columns i + 2, so the location field lands in column 2 and the status
        // field in column 5.
        for (int i = 0; i < baslikAlanlari.Length; i++)
        {
            Grid.SetColumn(baslikAlanlari[i], i + 2);
            baslik.Children.Add(baslikAlanlari[i]);
        }

        // Kart kenarları kasadaki tüm kartlarla aynı; tema değişince de izler.
        var ustKart = new Border
        {
            Padding = new Thickness(20, 12, 20, 14), CornerRadius = new CornerRadius(14),
            BorderThickness = new Thickness(1), BoxShadow = BoxShadows.Parse(GolgeKarti),
            Margin = new Thickness(0, 0, 0, 16),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Kasa.Kart"),
            Child = baslik
        };
        DockPanel.SetDock(ustKart, Dock.Top);

        // OkutAsync casts the selected index straight to StokFisAramaAlani, so this order has to
        // match that enum's values.
        _alan.Secenekler = new[] { Loc.Get("Sayim.Alan.Barkod"), Loc.Get("Sayim.Alan.UrunKodu"), Loc.Get("Sayim.Alan.UreticiKodu") };
        _alan.PlaceholderText = Loc.Get("Sayim.OkutIpucu");
        // The returned task is discarded; GonderAsync catches and shows server failures itself.
        _alan.Okutuldu += m => _ = OkutAsync(m);

        _miktar.Classes.Add("kasaFormAlan");
        _miktar.PlaceholderText = Loc.Get("Sayim.MiktarIpucu");
        // Selecting everything on focus lets a newly typed quantity replace the previous one
        // instead of being appended to it.
        _miktar.GotFocus += (_, _) => _miktar.SelectAll();
        // Enter with no modifiers in the quantity box submits the current search text, so staff
        // can type a quantity and scan in one step.
        _miktar.KeyDown += (_, e) =>
        {
            if (e.Key != Key.Enter || e.KeyModifiers != KeyModifiers.None)
                return;
            e.Handled = true;
            _ = OkutAsync(_alan.Kutu.Text);
        };

        _okut = FormDugmesi(Loc.Get("Sayim.Okut"), "BarcodeScan", onay: true);
        _okut.Click += (_, _) => _ = OkutAsync(_alan.Kutu.Text);
        _urunAra = FormDugmesi(Loc.Get("Sayim.UrunAra"), "Magnify");
        _urunAra.Click += async (_, _) => await UrunAraAsync();
        // The search box takes the star column; quantity, scan and search buttons size to their
        // content.
        var okutmaSatiri = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto"), ColumnSpacing = 8,
            Margin = new Thickness(16, 12, 16, 12)
        };
        Grid.SetColumn(_miktar, 1);
        Grid.SetColumn(_okut, 2);
        Grid.SetColumn(_urunAra, 3);
        okutmaSatiri.Children.Add(_alan);
        okutmaSatiri.Children.Add(_miktar);
        okutmaSatiri.Children.Add(_okut);
        okutmaSatiri.Children.Add(_urunAra);
        DockPanel.SetDock(okutmaSatiri, Dock.Top);

        // Columns start in the non-blind layout; Goster rebuilds them only when blindness differs
        // from the previously shown document, and an absent document counts as not blind.
        SutunlariKur(kor: false);
        _satirlar.Resources["Tb.FontSize.M"] = 14.0;

        // Empty-state text shown in place of the line grid; DurumuYaz picks a start prompt when
        // there is no document and an "no lines" text otherwise.
        _bos = new TextBlock
        {
            HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
            TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap, Opacity = 0.7,
            FontSize = 14, MaxWidth = 460
        };

        // Kart docks the scan row on top, and the content fills the rest: a top-bordered divider
        // holding the grid and the empty text in one Panel, with DurumuYaz keeping exactly one of
        // them visible.
        Border satirKarti = Kart(okutmaSatiri, new Border
        {
            BorderThickness = new Thickness(0, 1, 0, 0),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            Child = new Panel { Children = { _satirlar, _bos } }
        });

        // The barcode cell shows a dash when nothing was scanned raw; the product cell turns amber
        // for an undone scan, and otherwise red when the server resolved no product id.
        _okutmalar.Columns = new GridColumn[]
        {
            GridColumnFactory.For<OkutmaSatiri>("saat", Loc.Get("Sayim.Sutun.Saat"), o => o.Saat, width: 70),
            GridColumnFactory.For<OkutmaSatiri>("barkod", Loc.Get("Sayim.Sutun.Barkod"),
                o => o.Okutma.RawBarcode.Length > 0 ? o.Okutma.RawBarcode : "—", width: 110),
            GridColumnFactory.For<OkutmaSatiri>("urun", Loc.Get("Sayim.Sutun.Urun"), o => o.Urun, width: 130,
                conditional: o => !o.Okutma.Cancelled ? (o.Okutma.HasProductId ? null : new CellFormat { Tone = CellTone.Danger })
                                                     : new CellFormat { Tone = CellTone.Warning }),
            GridColumnFactory.For<OkutmaSatiri>("miktar", Loc.Get("Sayim.Sutun.Miktar"), o => o.Miktar,
                kind: ColumnKind.Number, width: 60, decimals: 3)
        };
        _okutmalar.Resources["Tb.FontSize.M"] = 14.0;

        // Subtitle under the recent-scans title; Goster fills it with the number of scans that are
        // not undone.
        _okutmaAlt = new TextBlock { FontSize = 12, Opacity = 0.7 };
        _okutmaBos = new TextBlock
        {
            Text = Loc.Get("Sayim.BosOkutma"), HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center, Opacity = 0.6, FontSize = 14
        };
        _geriAl = FormDugmesi(Loc.Get("Sayim.GeriAl"), "Undo");
        _geriAl.HorizontalAlignment = HorizontalAlignment.Stretch;
        _geriAl.HorizontalContentAlignment = HorizontalAlignment.Center;
        _geriAl.Margin = new Thickness(12);
        ToolTip.SetTip(_geriAl, Loc.Get("Sayim.OkutmaGeriAl"));
        // The undo acts on the row selected in the recent-scans grid.
        _geriAl.Click += async (_, _) => await OkutmaGeriAlAsync();
        DockPanel.SetDock(_geriAl, Dock.Bottom);

        Border okutmaKarti = Kart(KartBasligi("History", Loc.Get("Sayim.SonOkutulanlar"), _okutmaAlt), new DockPanel
        {
            Children =
            {
                _geriAl,
                new Panel { Children = { _okutmalar, _okutmaBos } }
            }
        });
        // Column 2 of the body grid: a fixed 420-pixel scans card, with a 16-pixel gap column
        // between it and the star-width lines card.
        Grid.SetColumn(okutmaKarti, 2);

        Control govde = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,16,420"),
            Children = { satirKarti, okutmaKarti }
        };

        _ozKalem = OzetSayisi();
        _ozSayilan = OzetSayisi();
        _ozBekleyen = OzetSayisi();
        _toplam = new TextBlock
        {
            FontSize = 26, FontWeight = FontWeight.Bold, FontFamily = UrunDetayPaneli.Mono,
            VerticalAlignment = VerticalAlignment.Center
        };
        // Starts disabled with the start text; DurumuYaz later rewrites its text, icon and enabled
        // state from the document status.
        _eylem = FormDugmesi(Loc.Get("Sayim.SayimiBaslat"), "PlayCircleOutline", onay: true);
        _eylem.IsEnabled = false;
        _eylem.Click += async (_, _) => await EylemAsync();
        Button kapat = FormDugmesi(Loc.Get("Sayim.Kapat"), "Close");
        kapat.Click += (_, _) => Close();

        Control eylemSatiri = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 24, VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                OzetParcasi("Sayim.Ozet.Kalem", _ozKalem),
                OzetParcasi("Sayim.Ozet.Sayilan", _ozSayilan),
                OzetParcasi("Sayim.Ozet.Bekleyen", _ozBekleyen),
                new TextBlock { Text = Loc.Get("Sayim.KlavyeIpucu"), FontSize = 12, Opacity = 0.6, VerticalAlignment = VerticalAlignment.Center }
            }
        };

        var toplamEtiketi = new TextBlock { Text = Loc.Get("Sayim.Ozet.ToplamMiktar"), FontSize = 14, Opacity = 0.7,
            VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 4, 0) };
        Grid.SetColumn(toplamEtiketi, 1);
        Grid.SetColumn(_toplam, 2);
        Grid.SetColumn(kapat, 3);
        Grid.SetColumn(_eylem, 4);
        // The summary row takes the star column and pushes the total label, total, close and
        // action buttons to the right edge.
        var altCubuk = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto,Auto"),
            ColumnSpacing = 12,
            Margin = new Thickness(0, 16, 0, 0),
            Children = { eylemSatiri, toplamEtiketi, _toplam, kapat, _eylem }
        };
        DockPanel.SetDock(altCubuk, Dock.Bottom);

        // DockPanel fills its last child with the space left over, so the body grid goes last,
        // after the top card and bottom bar are docked.
        Govde.Content = new DockPanel
        {
            Children = { ustKart, altCubuk, govde }
        };

        // Esc = kapat; Ctrl+Z = son okutmayı geri al.
        AddHandler(KeyDownEvent, (_, e) =>
        {
            // Ctrl+Z, as the bottom bar's hint says, undoes the newest scan not yet undone.
            if (e.Key == Key.Z && e.KeyModifiers == KeyModifiers.Control)
            {
                e.Handled = true;
                _okutmalar.SelectedItem = (_okutmalar.ItemsSource as IEnumerable<OkutmaSatiri>)?.FirstOrDefault(o => !o.Okutma.Cancelled);
                _ = OkutmaGeriAlAsync();
                return;
            }
            // The handler is added with tunnel routing, so the window sees Esc before a focused
            // text box does; Esc pressed with any modifier is left alone.
            if (e.Key != Key.Escape || e.KeyModifiers != KeyModifiers.None)
                return;
            e.Handled = true;
            Close();
        }, Avalonia.Interactivity.RoutingStrategies.Tunnel, handledEventsToo: false);
        // Changing the location only re-evaluates the status texts and whether the start button is
        // enabled.
        _yer.SelectionChanged += (_, _) => DurumuYaz();
        // Ticks while the document is in review, draft or closed do nothing, so only an active
        // count is polled, and it is polled silently.
        _tazele.Tick += (_, _) => { if (_belge?.Status == BelgeDurumlari.Sayimda) _ = TazeleAsync(sessiz: true); };
        // Draws the empty state before any data arrives; because _yuklendi is still false, the
        // start button stays disabled.
        Goster(null, Array.Empty<StockCountScan>());
        // The load is started without being awaited, so the window is already on screen and
        // focused while the data is fetched.
        Opened += (_, _) => { _alan.Kutu.Focus(); _tazele.Start(); _ = YukleAsync(); };
        Closed += (_, _) => _tazele.Stop();
    }

    /// <summary>
    /// Read-only access to the current document and the main controls for code outside this window.
    /// </summary>
    public StockCount? Belge => _belge;
    public TbDataGrid Satirlar => _satirlar;
    public TbDataGrid Okutmalar => _okutmalar;
    public AlanSecimliKutu AramaAlani => _alan;
    public TbMoneyBox Miktar => _miktar;
    public Button Eylem => _eylem;
    public ComboBox StokYeri => _yer;

    /// <summary>
    /// Any status that is not draft, counting, review or posted is shown with the cancelled label.
    /// </summary>
    public static string DurumAdi(int durum) => Loc.Get(durum switch
    {
        BelgeDurumlari.Taslak => "Sayim.Durum.Taslak",
        BelgeDurumlari.Sayimda => "Sayim.Durum.Sayimda",
        BelgeDurumlari.Incelemede => "Sayim.Durum.Incelemede",
        BelgeDurumlari.Fislendi => "Sayim.Durum.Fislendi",
        _ => "Sayim.Durum.Iptal",
    });

    /// <summary>
    /// Builds the line grid columns; the counted column shows a value only when SayilanMi accepts
    /// the line, and is always bold.
    /// </summary>
    public void SutunlariKur(bool kor)
    {
        var sutunlar = new List<GridColumn>
        {
            GridColumnFactory.For<StockCountLine>("kod", Loc.Get("Sayim.Sutun.Kod"), l => l.ProductCode, width: 70),
            GridColumnFactory.For<StockCountLine>("barkod", Loc.Get("Sayim.Sutun.Barkod"),
                l => l.Barcode.Length > 0 ? l.Barcode : "—", width: 90),
            GridColumnFactory.For<StockCountLine>("ad", Loc.Get("Sayim.Sutun.Urun"), l => l.ProductName, width: 130),
            GridColumnFactory.For<StockCountLine>("birim", Loc.Get("Sayim.Sutun.Birim"),
                l => l.Unit.Length > 0 ? l.Unit : "—", width: 45),
            GridColumnFactory.For<StockCountLine>("sayilan", Loc.Get("Sayim.Sayilan"),
                l => SayilanMi(l) ? (object)Uygulama.Sunucu.Para.Oku(l.CountedQty) : null, kind: ColumnKind.Number, width: 60, decimals: 3,
                conditional: _ => new CellFormat { IsBold = true }),
            GridColumnFactory.For<StockCountLine>("durum", Loc.Get("Sayim.Durum"), l => SatirDurumu(l.LineStatus), width: 70,
                conditional: l => l.LineStatus switch
                {
                    SatirSayildi => new CellFormat { Tone = CellTone.Success },
                    SatirTekrarSay => new CellFormat { Tone = CellTone.Warning },
                    _ => null
                })
        };
        // The base list is code 0, barcode 1, name 2, unit 3, counted 4, status 5; inserting the
        // book column at 4 shifts counted to 5 and status to 6, and inserting the difference at 6
        // places it between counted and status.
        if (!kor)
        {
            // Kör sayımda sistem miktarı ve fark gösterilmez.
            sutunlar.Insert(4, GridColumnFactory.For<StockCountLine>("defter", Loc.Get("Sayim.Defter"),
                l => l.HasBookQty ? (object)Uygulama.Sunucu.Para.Oku(l.BookQty) : null, kind: ColumnKind.Number, width: 55, decimals: 3));
            sutunlar.Insert(6, GridColumnFactory.For<StockCountLine>("fark", Loc.Get("Sayim.Fark"),
                l => l.HasDiffQty ? (object)Uygulama.Sunucu.Para.Oku(l.DiffQty) : null, kind: ColumnKind.Number, width: 55, decimals: 3,
                conditional: l => l.HasDiffQty && Uygulama.Sunucu.Para.Oku(l.DiffQty) != 0 ? new CellFormat { Tone = CellTone.Danger, IsBold = true } : null));
        }
        _satirlar.Columns = sutunlar;
    }

    /// <summary>Yerleri tam listeyle kurar; fiş gelince kendi yerini ekler (etiketi öyle doğru çıkar).</summary>
    public void StokYerleriniYaz(IReadOnlyList<StokYeri> yerler)
    {
        ArgumentNullException.ThrowIfNull(yerler);
        // Replacing the list drops any location Goster appended earlier; the next Goster adds the
        // document's location back if it is missing.
        var secenekler = yerler.Select(y => new YerSecenegi(y.Id, y.Etiket)).ToList();
        _yer.ItemsSource = secenekler;
        // The first location is preselected; an empty list leaves nothing selected, which keeps
        // the start button disabled.
        _yer.SelectedIndex = secenekler.Count > 0 ? 0 : -1;
        DurumuYaz();
    }

    /// <summary>
    /// Belgeyi ve okutmalarını gösterir. Kör fişte sistem miktarı ve fark sütunları yoktur; körlük
    /// değiştiğinde sütunlar <b>yeniden kurulur</b>.
    /// </summary>
    public void Goster(StockCount? belge, IReadOnlyList<StockCountScan> okutmalar)
    {
        // A null scan list throws, while a null document is allowed and shows the empty state.
        ArgumentNullException.ThrowIfNull(okutmalar);
        // The old blindness is read before _belge is overwritten; for example, going from no
        // document (not blind) to a blind count rebuilds the columns without book quantity and
        // difference.
        var blind = _belge?.Blind ?? false;
        _belge = belge;
        if (blind != (belge?.Blind ?? false))
            SutunlariKur(kor: belge?.Blind ?? false);
        // A null document yields an empty list, so the grid is cleared rather than left with stale
        // lines.
        var liste = belge?.Lines.ToList() ?? new List<StockCountLine>();
        _satirlar.ItemsSource = liste;

        // Okutmanın ürün adı fiş satırlarından bulunur.
        Dictionary<long, string> adlar = liste.Where(l => l.ProductId > 0).GroupBy(l => l.ProductId)
            .ToDictionary(g => g.Key, g => g.First().ProductName);
        // Scans are ordered newest first by comparing ScannedAt as ordinal strings; no date
        // parsing happens here.
        var okutmaSatirlari = okutmalar.OrderByDescending(o => o.ScannedAt, StringComparer.Ordinal)
            .Select(o => new OkutmaSatiri(o, OkutmaAdi(o, adlar))).ToList();
        _okutmalar.ItemsSource = okutmaSatirlari;
        _okutmaBos.IsVisible = okutmaSatirlari.Count == 0;
        _okutmalar.IsVisible = okutmaSatirlari.Count > 0;
        // Undone scans are left out of the count, so five scans with one undone give 4.
        _okutmaAlt.Text = Loc.Format("Sayim.SonOkutulanlarAlt", okutmaSatirlari.Count(o => !o.Okutma.Cancelled));
        if (belge != null)
        {
            // Fişin stok yeri listede yoksa eklenir ve seçilir.
            var secenekler = (_yer.ItemsSource as IEnumerable<YerSecenegi>)?.ToList() ?? new List<YerSecenegi>();
            // A location missing from the list is appended and the list is reassigned so the combo
            // box picks up the new item.
            if (secenekler.All(s => s.Id != belge.StockStoreId))
            {
                secenekler.Add(new YerSecenegi(belge.StockStoreId, belge.StockStoreName));
                _yer.ItemsSource = secenekler;
            }
            // First cannot fail here, because the step above guarantees an option with the
            // document's location id.
            _yer.SelectedItem = secenekler.First(s => s.Id == belge.StockStoreId);
            _not.Text = belge.DocNote;
        }
        DurumuYaz();
    }

    private void DurumuYaz()
    {
        var belge = _belge;
        int? durum = belge?.Status;
        // The total uses Turkish formatting, so 1234.5 becomes "1.234,5", with at most three
        // decimals and no trailing zeros.
        var tr = CultureInfo.GetCultureInfo("tr-TR");
        _belgeNo.Text = belge?.DocNum ?? "—";
        _durum.Text = belge == null ? "—" : DurumAdi(belge.Status) + (belge.Blind ? " · " + Loc.Get("Sayim.Kor") : "");
        // The location can be chosen and the note edited only before a document exists; after that
        // both are fixed.
        _yer.IsEnabled = belge == null;
        _not.IsReadOnly = belge != null;
        var satirlar = belge?.Lines.ToList() ?? new List<StockCountLine>();
        // These three counts come from the document's own fields rather than from the lines, so
        // they show what the server last reported.
        _ozKalem.Text = (belge?.LineCount ?? 0).ToString(CultureInfo.InvariantCulture);
        _ozSayilan.Text = (belge?.CountedLines ?? 0).ToString(CultureInfo.InvariantCulture);
        _ozBekleyen.Text = (belge?.PendingLines ?? 0).ToString(CultureInfo.InvariantCulture);
        // Only lines SayilanMi accepts are summed; lines counted 2 and 1.5 plus an uncounted line
        // give "3,5".
        _toplam.Text = satirlar.Where(SayilanMi).Sum(l => Uygulama.Sunucu.Para.Oku(l.CountedQty)).ToString("#,0.###", tr);
        _bos.Text = Loc.Get(belge == null ? "Sayim.BosBaslat" : "Sayim.BosSatir");
        _bos.IsVisible = satirlar.Count == 0;
        _satirlar.IsVisible = satirlar.Count > 0;

        // Scanning, searching and undo are possible only while the document is in the counting
        // status.
        bool acik = durum == BelgeDurumlari.Sayimda;
        _alan.IsEnabled = acik;
        _miktar.IsEnabled = acik;
        _okut.IsEnabled = acik;
        _urunAra.IsEnabled = acik;
        _geriAl.IsEnabled = acik;
        (string anahtar, string simge, bool etkin) = durum switch
        {
            null => ("Sayim.SayimiBaslat", "PlayCircleOutline", _yuklendi && _yer.SelectedItem is YerSecenegi),
            BelgeDurumlari.Taslak => ("Sayim.SayimiBaslat", "PlayCircleOutline", true),
            BelgeDurumlari.Sayimda => ("Sayim.SayimiBitir", "CheckCircleOutline", true),
            BelgeDurumlari.Incelemede => ("Sayim.YenidenAcDugme", "LockOpenVariantOutline", true),
            _ => ("Sayim.SayimiBitir", "CheckCircleOutline", false),
        };
        // The button follows the status: no document shows start, enabled once loading succeeded
        // and a location is selected; draft shows start; counting shows finish; review shows
        // reopen; any other status shows finish but disabled.
        EylemYaz(Loc.Get(anahtar), simge);
        _eylem.IsEnabled = etkin;
    }

    /// <summary>Eylem düğmesinin simgesini ve metnini günceller; düğme simgeli değilse yalnız metni yazar.</summary>
    private void EylemYaz(string metin, string simge)
    {
        // The icon layout is updated in place only when the content is a two-child panel with an
        // icon first and a text second; any other content is replaced by plain text.
        if (_eylem.Content is StackPanel { Children.Count: 2 } pano
            && pano.Children[0] is TbIcon tbIcon
            && pano.Children[1] is TextBlock label)
        {
            tbIcon.IconKey = simge;
            label.Text = metin;
        }
        else _eylem.Content = metin;
    }

    private async Task YukleAsync()
    {
        // Offline or without a shell nothing is loaded, so _yuklendi stays false and the start
        // button stays disabled.
        if (!CevrimiciMi() || Kabuk == null)
            return;
        // A user with no store id sends 0 as the store.
        long magaza = Kabuk.Kullanici?.HasStoreId == true ? Kabuk.Kullanici.StoreId : 0;
        IReadOnlyList<StokYeri> yerler = Array.Empty<StokYeri>();
        StockCount? belge = null;
        IReadOnlyList<StockCountScan> okutmalar = Array.Empty<StockCountScan>();
        // If a later call inside fails, the values already fetched are still drawn below, so
        // locations can appear even when the document could not be loaded.
        bool ok = await CalistirAsync(async () =>
        {
            yerler = await Islemler.StokYerleriAsync(magaza);
            // Sayım kendi fişiyle açılır; fiş verilmediyse açık fiş aranır.
            belge = !string.IsNullOrEmpty(_acilacakUid)
                ? await Islemler.SayimGetirAsync(_acilacakUid)
                : await AcikSayimAsync();
            // Scans are fetched only for a found document; otherwise the empty list stands.
            if (belge != null)
                okutmalar = await Islemler.SayimOkutmalariAsync(belge.Uid);
        });
        _yuklendi = ok;
        // Locations are written before the document so that Goster can append the document's own
        // location when it is missing from the list.
        StokYerleriniYaz(yerler);
        Goster(belge, okutmalar);
        // Only one message is shown: the missing-locations warning when nothing exists to count,
        // otherwise a note for a count in review or one already closed.
        if (_yuklendi && belge == null && yerler.Count == 0)
            Band.Show(Loc.Get("Sayim.StokYeriYok"), MessageSeverity.Warning);
        else if (belge?.Status == BelgeDurumlari.Incelemede)
            Band.Show(Loc.Get("Sayim.Incelemede"), MessageSeverity.Info);
        else if (belge?.Status is BelgeDurumlari.Fislendi or BelgeDurumlari.Iptal)
            Band.Show(Loc.Format("Sayim.Kapali", DurumAdi(belge.Status)), MessageSeverity.Info);
        _alan.Kutu.Focus();

        // Ürün kataloğu fiş gösterildikten sonra ayrıca çekilir.
        try { _katalog = await Islemler.StokFisUrunleriAsync(); }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // A catalog failure only warns; barcode scans still send the raw barcode, while
            // product or manufacturer code lookups search an empty list.
            HataKaydi.Yakala(ex);
            Band.Show(Loc.Format("Sayim.KatalogYuklenemedi", ex.Message), MessageSeverity.Warning);
        }
    }

    /// <summary>Açık fişi bulur: önce <c>Sayımda</c>, sonra <c>Taslak</c>, sonra <c>İncelemede</c> olan.</summary>
    private async Task<StockCount?> AcikSayimAsync()
    {
        // Within each status, the first matching entry in the server's list order wins; for
        // example, a list holding a draft and a counting document yields the counting one.
        IReadOnlyList<StockCount> liste = await Islemler.SayimListeleAsync();
        // Sayımda > Taslak > Incelemede. Fişlenmiş ya da iptal edilmiş fiş açık sayılmaz.
        StockCount? belge = new[] { BelgeDurumlari.Sayimda, BelgeDurumlari.Taslak, BelgeDurumlari.Incelemede }
            .Select(d => liste.FirstOrDefault(s => s.Status == d))
            .FirstOrDefault(s => s != null);
        // The chosen list entry is fetched again by its Uid, and that fetched copy is what gets
        // shown.
        return belge != null ? await Islemler.SayimGetirAsync(belge.Uid) : null;
    }

    private async Task TazeleAsync(bool sessiz = false, Func<StockCountLine, bool>? sec = null)
    {
        // Nothing to refresh before a count exists.
        if (_belge == null || Islemler == null) return;
        try
        {
            var belge = await Islemler.SayimGetirAsync(_belge.Uid);
            var okutmalar = await Islemler.SayimOkutmalariAsync(belge.Uid);
            // The selection is remembered by Uid because Goster puts new line objects into the
            // grid, and the old selected instance would no longer match.
            string? secili = (_satirlar.SelectedItem as StockCountLine)?.Uid;
            Goster(belge, okutmalar);
            // A given predicate overrides the remembered selection, which is how a scan selects
            // its own line after the refresh.
            var satir = sec == null ? belge.Lines.FirstOrDefault(l => l.Uid == secili) : belge.Lines.FirstOrDefault(sec);
            if (satir != null) _satirlar.SelectedItem = satir;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Zamanlayıcının sessiz çağrısı açık pencereyi bezdirmesin; el ile tazelemede yine görünür.
            HataKaydi.Yakala(ex);
            // The timer passes sessiz, so background failures are only logged, while manual
            // refreshes also show the error.
            if (!sessiz) Band.Show(ex.Message, MessageSeverity.Error);
        }
    }

    /// <summary>
    /// Okutulan metni seçili alana göre çözer ve sayıma yazar. Okutmalar <b>sırayla</b> gönderilir.
    /// </summary>
    public async Task OkutAsync(string? metin)
    {
        string aranan = (metin ?? "").Trim();
        // Empty text, a document not in the counting status, or being offline ends the scan
        // silently.
        if (aranan.Length == 0 || _belge?.Status != BelgeDurumlari.Sayimda || !CevrimiciMi()) return;
        // The document is captured now so the send goes to this count even if a refresh replaces
        // _belge while waiting.
        var belge = _belge;
        // Commit takes in a quantity that was typed but not yet confirmed; an empty box counts as
        // 1.
        _miktar.Commit();
        decimal miktar = _miktar.Value ?? 1;
        // Only negatives are refused; a quantity of zero is sent like any other.
        if (miktar < 0)
        {
            Band.Show(Loc.Get("Sayim.MiktarGecersiz"), MessageSeverity.Error);
            _miktar.Focus();
            return;
        }
        // A selected index of -1 (nothing chosen) is raised to 0 before the cast.
        var alan = (StokFisAramaAlani)Math.Max(0, _alan.SeciliIndex);
        // Barkodla okutmada barkod olduğu gibi gönderilir; diğer alanlarda ürün katalogdan bulunur.
        string barkod = "", urunUid = "";
        long urunId = 0;
        // By barcode the text is sent as-is even when the catalog does not know it; the product id
        // found here is used only to select the line afterwards.
        if (alan == StokFisAramaAlani.Barkod)
        {
            barkod = aranan;
            urunId = StokFisiFormu.Bul(_katalog, alan, aranan)?.Id ?? 0;
        }
        else
        {
            // By product or manufacturer code the product must exist in the catalog; its Uid is
            // sent and no barcode goes with it.
            var urun = StokFisiFormu.Bul(_katalog, alan, aranan);
            if (urun == null)
            {
                Band.Show(Loc.Format("Sayim.Eslesmedi", aranan, _alan.SeciliAd), MessageSeverity.Error);
                _alan.Kutu.SelectAll();
                return;
            }
            urunUid = urun.Uid; urunId = urun.Id;
        }
        // Inputs are cleared before the send is awaited, so the next scan can be typed while this
        // one waits its turn.
        _alan.Kutu.Text = "";
        _miktar.Value = 1;
        _alan.Kutu.Focus();
        await GonderAsync(belge.Uid, barkod, urunUid, miktar, aranan,
            // Tazelemeden sonra okutulan ürünün ya da barkodun satırı seçilir.
            l => (urunId > 0 && l.ProductId == urunId) || (barkod.Length > 0 && l.Barcode == barkod));
    }

    /// <summary>Okutmayı sırayla sunucuya yazar, ardından fişi (satırlar, okutmalar, özet) tazeler ve
    /// okutulan satırı seçer. Yazılamazsa fiş tazelenmez, hata gösterilir.</summary>
    private async Task GonderAsync(string uid, string barkod, string urunUid, decimal miktar, string etiket, Func<StockCountLine, bool> sec)
    {
        // Waiting here makes overlapping scans reach the server one at a time, each after the
        // previous write finished.
        await _okutmaSirasi.WaitAsync();
        try
        {
            var yanit = await Islemler.SayimOkutAsync(uid, barkod, urunUid, miktar);
            // The message priority is unresolved, then rejected, then server warnings joined line
            // by line; a clean scan closes any open band instead.
            string? mesaj = yanit.Unresolved > 0
                ? Loc.Format("Sayim.Cozulemedi", etiket)
                : yanit.Rejected > 0
                    ? Loc.Format("Sayim.Reddedildi", etiket)
                    : yanit.Warnings.Count > 0
                        ? string.Join(Environment.NewLine, yanit.Warnings)
                        : null;
            if (mesaj != null) Band.Show(mesaj, MessageSeverity.Warning);
            else Band.IsOpen = false;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // TicariHatasi errors are shown without logging, other errors are logged too, and both
            // are prefixed with the scanned text or product name.
            if (ex is not TicariHatasi) HataKaydi.Yakala(ex);
            Band.Show(etiket + ": " + ex.Message, MessageSeverity.Error);
            // A failed write returns before the refresh, while finally still releases the
            // semaphore.
            return;
        }
        finally
        {
            _okutmaSirasi.Release();
        }
        // The refresh runs after the release, so the next queued scan can go to the server while
        // this one redraws.
        await TazeleAsync(sec: sec); // sunucunun yazdığı hâl ekrana
    }

    private async Task UrunAraAsync()
    {
        var belge = _belge;
        if (belge?.Status != BelgeDurumlari.Sayimda)
            return;
        // The shell's catalog is preferred when it has products; otherwise the form's own catalog
        // is mapped, with unknown fields left blank or zero.
        var katalog = Kabuk?.Katalog.Urunler();
        IReadOnlyList<UrunOzeti> urunler = katalog is { Count: > 0 }
            ? katalog
            : _katalog.Select(k => new UrunOzeti(k.Uid, k.Id, 0, k.Kod, k.Ad, k.Barkod, "", "", 0, 0, k.Birim, 0, "", false, true)).ToList();
        // The search opens prefilled with whatever is in the scan box.
        var dialog = new UrunAraDialog(Kabuk!, urunler, false, _alan.Kutu.Text ?? "")
        {
            Title = Loc.Get("Sayim.UrunAraBaslik"),
            OKText = Loc.Get("Sayim.SayimaEkle")
        };
        // Cancelling or closing without a pick sends nothing and returns focus to the scan box.
        if (!await dialog.ShowDialogAsync(this) || dialog.Secilen is not { } secilen)
        {
            _alan.Kutu.Focus();
            return;
        }
        _miktar.Commit();
        // The same quantity rule as scanning applies: empty means 1, and negatives are refused.
        decimal miktar = _miktar.Value ?? 1;
        if (miktar < 0)
        {
            Band.Show(Loc.Get("Sayim.MiktarGecersiz"), MessageSeverity.Error);
            return;
        }
        _alan.Kutu.Text = "";
        _miktar.Value = 1;
        _alan.Kutu.Focus();
        // A searched product is sent by Uid with no barcode, labelled by its name, and its line is
        // selected by product id.
        await GonderAsync(belge.Uid, "", secilen.Uid, miktar, secilen.Ad, l => l.ProductId == secilen.Id);
    }

    private async Task OkutmaGeriAlAsync()
    {
        // Needs a document, a selected scan row and a connection; otherwise the click does
        // nothing.
        if (_belge == null || !SecimVarMi(_okutmalar.SelectedItem) || _okutmalar.SelectedItem is not OkutmaSatiri o || !CevrimiciMi())
            return;
        // An already undone scan is reported and not sent to the server again.
        if (o.Okutma.Cancelled)
        {
            Band.Show(Loc.Get("Sayim.ZatenGeriAlindi"), MessageSeverity.Info);
            return;
        }
        // The document is refreshed only when the server accepted the undo.
        if (await CalistirAsync(() => Islemler.SayimOkutmaGeriAlAsync(_belge.Uid, o.Okutma.Uid), Loc.Get("Sayim.OkutmaGeriAlindi")))
            await TazeleAsync();
        _alan.Kutu.Focus();
    }

    private async Task EylemAsync()
    {
        if (!CevrimiciMi())
            return;
        switch (_belge?.Status)
        {
            // With no document, a count is created for the selected location with the trimmed
            // note.
            case null when _yer.SelectedItem is YerSecenegi yer:
                await DegistirAsync(() => Islemler.SayimOlusturAsync(yer.Id, _not.Text?.Trim() ?? ""),
                    b => Loc.Format("Sayim.Baslatildi", b.DocNum));
                break;
            // No document and no location selected: nothing happens, and focus stays where it was.
            case null:
                return;
            case BelgeDurumlari.Taslak:
                await DegistirAsync(() => Islemler.SayimBaslatAsync(_belge.Uid), b => Loc.Format("Sayim.Baslatildi", b.DocNum));
                break;
            case BelgeDurumlari.Sayimda:
                // Bekleyen satır varsa bitirmeden önce sorulur.
                string soru = Loc.Get("Sayim.BitirSoru")
                    + (_belge.PendingLines > 0 ? Loc.Format("Sayim.BitirBekleyen", _belge.PendingLines) : "");
                if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("Sayim.SayimiBitir"), soru, MessageSeverity.Warning))
                    return;
                await DegistirAsync(() => Islemler.SayimInceleAsync(_belge.Uid), _ => Loc.Get("Sayim.Bitirildi"));
                break;
            case BelgeDurumlari.Incelemede:
                await DegistirAsync(() => Islemler.SayimYenidenAcAsync(_belge.Uid), _ => Loc.Get("Sayim.YenidenAcildi"));
                break;
        }
        _alan.Kutu.Focus();
    }

    private async Task DegistirAsync(Func<Task<StockCount>> islem, Func<StockCount, string> mesaj)
    {
        StockCount? sonuc = null;
        // A failed call returns before anything is redrawn, so the screen keeps the previous
        // state.
        if (!await CalistirAsync(async () => { sonuc = await islem(); }))
            return;
        // The result is shown first so _belge is set, because TazeleAsync returns early while
        // _belge is null, as it is before a count is created.
        Goster(sonuc, Array.Empty<StockCountScan>());
        await TazeleAsync();
        // sonuc is not null here, since the call succeeded and assigned it.
        Band.Show(mesaj(sonuc!), MessageSeverity.Success);
    }

    /// <summary>
    /// The pattern parses as status 1 or 2, and then a non-empty quantity string; a counted line
    /// with an empty CountedQty is treated as not counted.
    /// </summary>
    private static bool SayilanMi(StockCountLine l) =>
        l.LineStatus is SatirSayildi or SatirTekrarSay && l.CountedQty.Length > 0;

    private static string SatirDurumu(int durum) => Loc.Get(durum switch
    {
        SatirSayilmadi => "Sayim.Satir.Sayilmadi",
        SatirSayildi => "Sayim.Satir.Sayildi",
        SatirTekrarSay => "Sayim.Satir.TekrarSay",
        SatirKapsamDisi => "Sayim.Satir.KapsamDisi",
        _ => "Sayim.Satir.Iptal",
    });

    private static string OkutmaAdi(StockCountScan o, IReadOnlyDictionary<long, string> adlar)
    {
        // The name falls back step by step: unresolved scans show "not recognised", then the
        // line's product name, then the raw barcode, then "#" and the id, so id 42 with no line
        // and no barcode shows "#42".
        string ad = !o.HasProductId ? Loc.Get("Sayim.Taninmadi")
            : adlar.TryGetValue(o.ProductId, out string? a) ? a
            : o.RawBarcode.Length > 0 ? o.RawBarcode : "#" + o.ProductId.ToString(CultureInfo.InvariantCulture);
        // Undone scans keep the resolved name, wrapped in the "undone" text.
        return o.Cancelled ? Loc.Format("Sayim.GeriAlindiEk", ad) : ad;
    }

    /// <summary>
    /// Unparsable times give an empty cell; parsed ones are shown in local time as hours, minutes
    /// and seconds.
    /// </summary>
    private static string SaatYaz(string zaman) =>
        DateTimeOffset.TryParse(zaman, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t)
            ? t.ToLocalTime().ToString("HH:mm:ss", CultureInfo.InvariantCulture)
            : "";

    private static TextBlock OzetSayisi() => new()
    {
        FontSize = 15, FontWeight = FontWeight.Bold, FontFamily = UrunDetayPaneli.Mono, VerticalAlignment = VerticalAlignment.Center
    };

    private static StackPanel OzetParcasi(string anahtar, TextBlock deger) => new()
    {
        Orientation = Orientation.Horizontal, Spacing = 6,
        Children =
        {
            new TextBlock { Text = Loc.Get(anahtar), FontSize = 14, Opacity = 0.7, VerticalAlignment = VerticalAlignment.Center },
            deger
        }
    };

    private static Button FormDugmesi(string metin, string simge, bool onay = false)
    {
        // Every form button gets a 44-pixel height and at least 120 pixels of width.
        Button db = KasaKaynak.EylemDugmesi(metin, simge, onay);
        db.Height = 44;
        db.MinWidth = 120;
        return db;
    }

    private static Control KartBasligi(string simge, string baslik, TextBlock? alt)
    {
        Border rozet = Rozet(simge);
        var sol = new StackPanel
        {
            VerticalAlignment = VerticalAlignment.Center,
            Children = { new TextBlock { Text = baslik, FontSize = 17, FontWeight = FontWeight.SemiBold } }
        };
        // The subtitle, when given, sits under the title in the same column beside the badge.
        if (alt != null) sol.Children.Add(alt);
        Grid.SetColumn(sol, 1);
        return new Border
        {
            Padding = new Thickness(20, 14), BorderThickness = new Thickness(0, 0, 0, 1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            Child = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*"), ColumnSpacing = 12,
                Children = { rozet, sol } }
        };
    }

    private static Border Rozet(string simge) => new()
    {
        Width = 40, Height = 40, CornerRadius = new CornerRadius(10),
        [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.AccentSubtle"),
        Child = new TbIcon { IconKey = simge, Size = 20,
            [!TbIcon.ForegroundProperty] = new DynamicResourceExtension("Tb.Brush.Accent"),
            HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }
    };

    /// <summary>
    /// The header's dock is set here, so the control passed in is changed; ClipToBounds keeps the
    /// contents inside the rounded corners.
    /// </summary>
    private static Border Kart(Control baslik, Control icerik)
    {
        DockPanel.SetDock(baslik, Dock.Top);
        return new Border
        {
            CornerRadius = new CornerRadius(14), BorderThickness = new Thickness(1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Kasa.Kart"),
            ClipToBounds = true, BoxShadow = BoxShadows.Parse(GolgeKarti),
            Child = new DockPanel { Children = { baslik, icerik } }
        };
    }

    /// <summary>Son okutulanlar tablosunun bir satırı.</summary>
    public sealed record OkutmaSatiri(StockCountScan Okutma, string Urun)
    {
        /// <summary>
        /// Both values are computed on every read from the wrapped scan and are not stored.
        /// </summary>
        public string Saat => SaatYaz(Okutma.ScannedAt);
        public decimal Miktar => Uygulama.Sunucu.Para.Oku(Okutma.Qty);
    }

    /// <summary>Stok yeri seçeneği; listede etiketi gösterilir.</summary>
    private sealed record YerSecenegi(long Id, string Etiket);

}
