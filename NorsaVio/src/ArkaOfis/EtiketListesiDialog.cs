/*
 * Builds and runs the shelf-label list window: a barcode strip on top, a left column with
 * template, printer, list actions, summary and template details, and a right side that shows
 * either the product grid or a three-step guide when the list is empty. Every change to the list
 * goes through SunucudaAsync, which applies the list the server sends back, or returns null so the
 * caller edits `_satirlar` locally instead. The `_surum` counter lets only the newest server reply
 * replace the rows. Yenile then renumbers the rows and refreshes the grid, the counters and the
 * button states. Printing and PDF export both read the priced rows through Basim, using the design
 * taken from the selected template in SablonuUygula.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using BilesenSeti.Controls;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Cihaz;
using NorsaVio.Satis;
using NorsaVio.Uygulama.Ayarlar;
using NorsaVio.Uygulama.Etiket;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using Loc = BilesenSeti.Controls.Localization.Loc;

namespace NorsaVio.ArkaOfis;

/// <summary>«Etiket baskısı» — basılacak ürünlerin listesi.
/// <para>
/// Ürünler barkodla okutulur ya da aranıp eklenir, adetleri ayarlanır; seçilen
/// şablon ve yazıcıyla önizlenir, basılır ya da PDF olarak kaydedilir. Liste
/// sunucuda tutulur; sunucuya ulaşılamazsa ekleme ve silme yerelde yapılır.
/// </para>
/// </summary>
public sealed class EtiketListesiDialog : ArkaOfisDialog
{
    /// <summary>Son kullanılan yazıcı adı (<c>tbAyarlar</c>).</summary>
    public const string YaziciAyari = "EtiketYazicisi";

    /// <param name="Uid">Şablon kaydının Uid'i; boşsa Standart Şablon.</param>
    /// <param name="Metin">Listedeki etiketi.</param>
    private sealed record SablonSecenegi(string Uid, string Metin);

    /// <param name="Ad">Sistemdeki yazıcı adı; null ise Görüntüleyici (PDF).</param>
    /// <param name="Metin">Listedeki etiketi.</param>
    private sealed record YaziciSecenegi(string? Ad, string Metin)
    {
        /// <summary>
        /// A shared option with a null printer name, so the printer factory (VarsayilanYazici)
        /// receives null and creates SistemGoruntuleyici. It is stored in settings as an empty
        /// string.
        /// </summary>
        public static YaziciSecenegi Goruntuleyici { get; } =
            new(null, Loc.Get("Etiket.Yazici.Goruntuleyici"));
    }

    /// <summary>
    /// The working list. After each change Yenile passes a copy of it to the grid, so rows are
    /// changed here and never through the grid's items.
    /// </summary>
    private readonly List<EtiketSatiri> _satirlar = [];
    /// <summary>
    /// Template records from the last successful server load. SablonuUygula matches the selected
    /// Uid against this list.
    /// </summary>
    private IReadOnlyList<EtiketSablonu> _sablonlar = [];
    /// <summary>
    /// Firm name printed on labels. It starts with the local store settings and is replaced by the
    /// server value only when that value is not null.
    /// </summary>
    private string _firma = "";
    /// <summary>
    /// Design used for preview, print, summary and the template details text. SablonuUygula
    /// rebuilds it whenever the template selection changes.
    /// </summary>
    private EtiketTasarimi _tasarim = EtiketTasarimi.Varsayilan();

    // Istemci sırası: eski sorgunun dönüşü yenisinin üstüne yazmasın.
    private int _surum;

    private readonly TextBox _barkod;
    private readonly ComboBox _sablon;
    private readonly ComboBox _yazici;
    private readonly TextBlock _ozet;
    private readonly TextBlock _kunye;
    private readonly Button _onizle;
    private readonly Button _yazdir;
    private readonly TextBlock _sayac;
    private readonly Button _secilenleriKaldir;
    private readonly Button _temizle;
    private readonly TbDataGrid _izgara;
    /// <summary>
    /// Empty-list guide. It shares row 0 of the right column with `_izgara`, and Yenile shows
    /// exactly one of the two.
    /// </summary>
    private readonly Control _rehber;

    /// <summary>Pencereyi ekrana kaplar (bkz. <see cref="AnaPencereOlcusu"/>).</summary>
    public override Task<bool> ShowDialogAsync(Window owner)
    {
        // Sizes the window to the owner before the base class shows it.
        AnaPencereOlcusu.Kapla(this, owner);
        return base.ShowDialogAsync(owner);
    }

    public EtiketListesiDialog(Kabuk kabuk) : base(kabuk, "Etiket.Title", 1180, 800)
    {
        Title = Loc.Get("Etiket.Title");
        Width = 1180;
        Height = 800;
        MinWidth = 1040;
        MinHeight = 620;
        CanResize = true;

        // The defaults for the replaceable hooks are set first in the constructor, so code that
        // creates the dialog can swap them before it is shown.
        Onayla = (baslik, soru) => TbMessageBox.ConfirmAsync(this, baslik, soru, MessageSeverity.Warning);
        // An empty array when the picker is cancelled, so UrunAraAsync adds nothing and only puts
        // focus back on the barcode box.
        UrunSecici = async urunler =>
        {
            var secici = new EtiketUrunSecDialog(urunler);
            if (!await secici.ShowDialogAsync(this))
                return Array.Empty<UrunOzeti>();
            return secici.Secilenler;
        };
        TasarimciAc = () => new EtiketTasarimcisiDialog(Kabuk).ShowDialog(this);

        // ItemsSource starts as the list itself. Yenile later replaces it with a copy after every
        // change.
        _izgara = new TbDataGrid
        {
            ShowFilterRow = true,
            ShowSearchPanel = true,
            ItemsSource = _satirlar,
            // Birden çok ürün toplu silinebilsin diye çoklu seçim.
            SelectionMode = GridSelectionMode.Multiple,
            Columns =
            [
                GridColumnFactory.For<EtiketSatiri>("UrunKodu", Loc.Get("Sut.Etiket.UrunKodu"), s => s.UrunKodu, width: 110),
                GridColumnFactory.For<EtiketSatiri>("UrunAdi", Loc.Get("Sut.Etiket.UrunAdi"), s => s.UrunAdi, width: 340),
                GridColumnFactory.For<EtiketSatiri>("Barkod", Loc.Get("Sut.Etiket.Barkod"),
                    s => s.Barkod.Length > 0 ? s.Barkod : "—", width: 150),
                // Fiyat, etikete basıldığı biçimde gösterilir.
                GridColumnFactory.For<EtiketSatiri>("SatisFiyati", Loc.Get("Sut.Etiket.SatisFiyati"),
                    s => s.SatisFiyati > 0 ? EtiketYerlesimi.Para(s.SatisFiyati) + " ₺" : "—", width: 110),
                // Adet hücrede düzenlenir; onaylanınca sunucuya gönderilir.
                GridColumnFactory.For<EtiketSatiri>("Adet", Loc.Get("Sut.Etiket.Adet"),
                    s => s.Adet, ColumnKind.Number, 70, decimals: 0, setter: AdetYaz),
            ],
        };

        // The selected count and the enabled state of "remove selected" depend only on the grid
        // selection, so only the counter is refreshed here.
        _izgara.SelectionChanged += (_, _) => SayaciYaz();
        _izgara.RowEditCommitted += (_, args) =>
        {
            OzetiYaz(); // adet değişince etiket sayısı değişiyor — canlı özet
            // Only the item and the committed flag are used. A cancelled edit still refreshes the
            // summary but sends nothing.
            var (oge, _, _, onaylandi) = args;
            // The send task is kept in SonSunucuIsi because the event handler cannot await it, and
            // callers can wait for the server update to finish.
            if (onaylandi && oge is EtiketSatiri adetSatiri)
                SonSunucuIsi = AdetGonderAsync(adetSatiri.UrunId, adetSatiri.Adet);
        };
        _izgara.KeyDown += async (_, e) =>
        {
            // Delete acts only when rows are selected, so the key passes through otherwise.
            if (e.Key == Key.Delete && _izgara.SelectedItems.Count > 0)
            {
                e.Handled = true;
                await SecilenleriKaldirAsync();
            }
        };

        _barkod = new TextBox { Width = 220 };
        // Enter finishes a scan, since a barcode reader typically types the code and then Enter.
        // OkutAsync clears the box whatever the result.
        _barkod.KeyDown += async (_, e) =>
        {
            if (e.Key != Key.Enter) return;
            e.Handled = true;
            await OkutAsync(_barkod.Text ?? "");
        };

        var ara = new Button { Content = Loc.Get("Etiket.UrunAra"), CornerRadius = new CornerRadius(4) };
        ara.Click += async (_, _) => await UrunAraAsync();

        _sablon = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch, DisplayMemberBinding = new Avalonia.Data.Binding(nameof(SablonSecenegi.Metin)) };
        _sablon.SelectionChanged += (_, _) => SablonuUygula();

        var yeniSablon = new Button
        {
            Content = Loc.Get("Etiket.YeniSablon"),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(10, 3),
        };
        yeniSablon.Click += async (_, _) => await YeniSablonAsync();

        _yazici = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch, DisplayMemberBinding = new Avalonia.Data.Binding(nameof(YaziciSecenegi.Metin)) };
        // An empty string is saved for the viewer, which matches the `(s.Ad ?? "")` comparison
        // used when printers are loaded again.
        _yazici.SelectionChanged += (_, _) =>
        {
            // Seçim her değişince kaydedilir — bir sonraki açılışta aynı yazıcı gelsin.
            if (_yazici.SelectedItem is YaziciSecenegi s && Kabuk != null)
                Kabuk.Depo.AyarYaz(YaziciAyari, s.Ad ?? "");
        };

        _ozet = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Opacity = 0.85 };
        // The `[!Property] = Kaynak(...)` indexer binds to a dynamic resource, so the colour
        // follows resource changes such as a theme switch.
        _sayac = new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Center,
            MinWidth = 150,
            [!TextBlock.ForegroundProperty] = Kaynak("Kasa.MetinIkincil"),
        };

        // Seçili şablonun künyesi.
        _kunye = new TextBlock
        {
            FontSize = 11,
            Opacity = 0.85,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 6, 0, 0),
        };

        _onizle = new Button
        {
            Content = Loc.Get("Etiket.Onizle"),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(12, 4),
        };
        _onizle.Click += async (_, _) => await OnizleAsync();

        _yazdir = new Button
        {
            Content = Loc.Get("Etiket.Yazdir"),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(14, 5),
            FontWeight = FontWeight.SemiBold,
            Classes = { "primary" },
        };
        _yazdir.Click += async (_, _) => await YazdirAsync();

        _secilenleriKaldir = new Button
        {
            Content = Loc.Get("Etiket.SeciliKaldir"),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(10, 4),
        };
        _secilenleriKaldir.Click += async (_, _) => await SecilenleriKaldirAsync();

        _temizle = new Button
        {
            Content = Loc.Get("Etiket.Temizle"),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(10, 4),
        };
        _temizle.Click += async (_, _) => await ListeyiTemizleAsync();

        // The guide is built once. Only its visibility changes afterwards.
        _rehber = Rehber();

        // Top strip: the barcode entry, search and counter on the stretching left, and preview and
        // print in the auto-sized right column.
        var serit = Sutunlar("*,Auto");
        serit.Margin = new Thickness(12, 10);
        Yerlestir(serit, new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            Children =
            {
                new TextBlock
                {
                    Text = Loc.Get("Etiket.Barkod"),
                    FontWeight = FontWeight.SemiBold,
                    FontSize = 13,
                    VerticalAlignment = VerticalAlignment.Center,
                },
                _barkod,
                ara,
                _sayac,
            },
        }, 0);
        Yerlestir(serit, new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            Children = { _onizle, _yazdir },
        }, 1);

        // The settings column is a fixed 280 units and the list takes the remaining width.
        var sutunlar = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("280,*"),
            ColumnSpacing = 14,
        };

        // --- Sol: ayarlar ---
        var ayarlar = new StackPanel { Spacing = 12 };

        // The template combo stretches, and the new-template button keeps its natural width next
        // to it.
        var sablonGrid = Sutunlar("*,Auto");
        Yerlestir(sablonGrid, _sablon, 0);
        Yerlestir(sablonGrid, yeniSablon, 1);

        var ayarKutusu = new Border
        {
            Padding = new Thickness(12, 10),
            CornerRadius = new CornerRadius(4),
            BorderThickness = new Thickness(1),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceSunken"),
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            Child = new StackPanel
            {
                Spacing = 10,
                Children =
                {
                    YanAlan("Etiket.Sablon", sablonGrid, 60),
                    YanAlan("Etiket.Yazici", _yazici, 60),
                },
            },
        };

        var akisKutusu = new Border
        {
            Padding = new Thickness(12, 10),
            CornerRadius = new CornerRadius(4),
            BorderThickness = new Thickness(1),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceSunken"),
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            Child = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 6,
                Children =
                {
                    _secilenleriKaldir,
                    _temizle,
                },
            },
        };

        var rotaCerceve = new Border
        {
            Padding = new Thickness(10, 8),
            CornerRadius = new CornerRadius(6),
            BorderThickness = new Thickness(1),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceSunken"),
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            Child = new StackPanel
            {
                Spacing = 4,
                Children =
                {
                    new TextBlock { Text = Loc.Get("Etiket.Kunye"), FontWeight = FontWeight.SemiBold },
                    _kunye,
                },
            },
        };

        // Order in the left column: template and printer, list actions, live summary, template
        // details.
        ayarlar.Children.Add(ayarKutusu);
        ayarlar.Children.Add(akisKutusu);
        ayarlar.Children.Add(_ozet);
        ayarlar.Children.Add(rotaCerceve);

        // --- Sağ: liste ya da boşken rehber ---
        var sutun = new Grid
        {
            RowDefinitions = RowDefinitions.Parse("*,Auto"),
        };
        Grid.SetColumn(ayarlar, 0);
        Grid.SetColumn(sutun, 1);

        sutun.Children.Add(_izgara);

        // Same cell as the grid. Yenile decides which of the two is visible.
        Grid.SetRow(_rehber, 0);
        sutun.Children.Add(_rehber);

        sutunlar.Children.Add(ayarlar);
        sutunlar.Children.Add(sutun);

        // The strip is docked on top. The DockPanel's last child, `sutunlar`, fills the rest.
        var govde = new DockPanel();
        DockPanel.SetDock(serit, Dock.Top);
        govde.Children.Add(serit);
        govde.Children.Add(sutunlar);

        Govde.Content = govde;

        // The only footer action is Close. Printing and preview live in the top strip.
        CancelText = Loc.Get("Etiket.Kapat");
        // Empty list at first: the guide instead of the grid, and list actions off until rows come.
        Yenile();

        // Loading waits until the window is open. Printers are filled in synchronously so a saved
        // choice is selected before the list arrives. YukleAsync runs without being awaited, so
        // focus goes to the barcode box straight away.
        Opened += (_, _) =>
        {
            YazicilariYukle();
            _ = YukleAsync();
            _barkod.Focus();
        };
    }

    // ---------------------------------------------------------------
    // Durum

    public TbDataGrid Izgara => _izgara;

    /// <summary>Listedeki sırayla, testlerin okuması için.</summary>
    public IReadOnlyList<EtiketSatiri> Satirlar => _satirlar;

    public EtiketTasarimi Tasarim => _tasarim;

    public string BarkodMetni { get => _barkod.Text ?? ""; set => _barkod.Text = value; }

    public string Ozet => _ozet.Text ?? "";

    public string Kunye => _kunye.Text ?? "";

    /// <summary>Açık mesajın metni; mesaj yoksa null.</summary>
    public string? BandMesaji => Band.IsOpen ? Band.Message : null;

    /// <summary>Yazdır düğmesi etkin mi.</summary>
    public bool YazdirmaAcik => _yazdir.IsEnabled;

    /// <summary>Izgarada düzenlenen adetin sunucuya gönderilme işi (testler bekler).</summary>
    internal Task? SonSunucuIsi { get; private set; }

    /// <summary>Yazıcı kurma — ad yoksa PDF'e düşen <see cref="SistemGoruntuleyici"/>.
    /// Testler gerçek yazıcıya dokunmasın diye değiştirilebilir.</summary>
    internal Func<string?, IEtiketYazicisi>? YaziciFabrikasi { get; set; } = VarsayilanYazici;

    /// <summary>Sistemdeki yazıcı adları — testlerde değiştirilebilir.</summary>
    internal Func<IReadOnlyList<string>>? YaziciListesi { get; set; } = SistemYazicilari;

    /// <summary>Onay sorusu (başlık, soru) — testler pencere açmasın.</summary>
    internal Func<string, string, Task<bool>>? Onayla { get; set; }

    /// <summary>Ürün arama — test ürün seçme penceresini açmasın.</summary>
    internal Func<IReadOnlyList<UrunOzeti>, Task<IReadOnlyList<UrunOzeti>>>? UrunSecici { get; set; }

    /// <summary>Yeni şablon Tasarımcı — test gerçek pencereyi açmasın.</summary>
    internal Func<Task>? TasarimciAc { get; set; }

    /// <summary>
    /// A new EtiketIslemleri is created on every read. It is null when Islemler is missing or the
    /// shell's channel is not a TicariKanal, and every caller treats null as offline.
    /// </summary>
    private EtiketIslemleri? Etiket =>
        Islemler is not null && Kabuk?.Kanal is TicariKanal k
            ? new EtiketIslemleri(k)
            : null;

    /// <summary>
    /// Loads the firm name, list and templates, then fills the template choices and selects the
    /// default template. Offline it only shows the info message and returns before the templates
    /// are filled.
    /// </summary>
    public async Task YukleAsync()
    {
        // Firma adı önce yerelden — sunucu cevap vermese de bilinsin.
        _firma = YerelFirmaAdi() ?? _firma;
        if (Etiket is not { } servis)
        {
            Band.Show(Loc.Get("Etiket.Cevrimdisi"), MessageSeverity.Info);
            return;
        }
        Mesgul.IsBusy = true;
        try
        {
            // Taking a version number here means a list reply that arrives after a newer list
            // request is dropped.
            int surum = ++_surum;
            // All three requests start before any await, so they run concurrently. Their results
            // are applied in a fixed order.
            var listeTask = servis.ListemAsync();
            var sablonTask = servis.SablonlariListeleAsync();
            var firmaTask = servis.FirmaAdiAsync();
            var liste = await listeTask;
            // Only the row list is guarded by the version. Templates and firm name are always
            // taken from this call.
            if (surum == _surum) ListeyiAl(liste);
            _sablonlar = await sablonTask;
            // A null firm name from the server keeps the local or previous value.
            _firma = await firmaTask ?? _firma;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // The error is logged and shown. The method still goes on to SablonlariDoldur with
            // whatever templates were held before.
            HataKaydi.Yakala(ex);
            Band.Show(Loc.Format("Etiket.Yuklenemedi", ex.Message), MessageSeverity.Error);
        }
        finally
        {
            Mesgul.IsBusy = false;
        }

        // Runs outside the try so the template combo is filled after both success and failure.
        SablonlariDoldur(varsayilaniSec: true);
    }

    /// <summary>Firma adı — sunucuya gitmeden, mağaza ayarlarından.</summary>
    private string? YerelFirmaAdi()
    {
        // No shell or no store settings gives null, and the caller keeps the old `_firma`.
        MagazaAyarDemeti? d = Kabuk?.Katalog.MagazaAyarlari();
        if (d is null) return null;
        JsonObject ayar = Demet.Ac(d.FirmaDemeti);
        // Önce mağaza adı, yoksa firma adı.
        string magaza = Demet.Metin(Demet.Bolum(ayar, "Magaza"), "MagazaAdi").Trim();
        // Both names are trimmed, so a name made only of spaces counts as missing. Store name "  "
        // with firm name "X" returns "X". Both blank returns null.
        string firma = Demet.Metin(Demet.Bolum(ayar, "Temel"), "FirmaAdi").Trim();
        return magaza.Length > 0 ? magaza : (firma.Length > 0 ? firma : null);
    }

    /// <summary>Sunucudan gelen listeyi olduğu sırayla alır.</summary>
    private void ListeyiAl(IReadOnlyList<EtiketSatiri> liste)
    {
        // Replaces the list completely in the server's order, so local Sira values and local-only
        // rows are not kept.
        _satirlar.Clear();
        _satirlar.AddRange(liste);
        Yenile();
    }

    /// <summary>
    /// İşi sunucuda çalıştırır ve dönen listeyi alır. Sunucu yoksa null,
    /// iş başarısızsa false döner.
    /// </summary>
    private async Task<bool?> SunucudaAsync(
        Func<EtiketIslemleri, Task<IReadOnlyList<EtiketSatiri>>> is_)
    {
        // Null means offline, and the caller must do the change locally. False means the call
        // failed and nothing changes. True means the server's list was applied, or was dropped as
        // stale.
        if (Etiket is not { } servis) return null;
        // Shares `_surum` with YukleAsync. If calls A (version 3) and B (version 4) overlap and A
        // returns last, 3 ≠ 4 and A's list is ignored.
        int surum = ++_surum;
        IReadOnlyList<EtiketSatiri>? liste = null;
        // CalistirAsync runs the call. When it reports false the result was never assigned, so
        // returning early avoids the null list.
        if (!await CalistirAsync(async () => liste = await is_(servis))) return false;
        if (surum == _surum) ListeyiAl(liste!);
        return true;
    }

    /// <summary>
    /// Şablon seçeneklerini doldurur; başta Standart Şablon gelir. Seçim yoksa
    /// ve <paramref name="varsayilaniSec"/> verilmişse varsayılan şablon seçilir.
    /// </summary>
    private void SablonlariDoldur(bool varsayilaniSec = false)
    {
        // The current selection is remembered so refilling the list keeps it when that template
        // still exists.
        string? secili = (_sablon.SelectedItem as SablonSecenegi)?.Uid;
        if (varsayilaniSec)
        {
            EtiketSablonu? varsayilan = _sablonlar.FirstOrDefault(s => s.Varsayilan);
            // The server's default template replaces only an empty selection (none, or Standart
            // with Uid ""). An explicit choice is never overridden.
            if (varsayilan is not null && string.IsNullOrEmpty(secili)) secili = varsayilan.Uid;
        }

        var secenekler = new List<SablonSecenegi>
        {
            new("", Loc.Get("Etiket.VarsayilanSablon")),
        };
        // The Standart entry with Uid "" always comes first, so index 0 is always a valid
        // fallback.
        secenekler.AddRange(_sablonlar.Select(s => new SablonSecenegi(s.Uid, s.Etiket)));
        _sablon.ItemsSource = secenekler;
        // A remembered Uid that no longer exists, for example a deleted template, falls back to
        // Standart.
        _sablon.SelectedItem = secenekler.FirstOrDefault(s => s.Uid == (secili ?? "")) ?? secenekler[0];
    }

    /// <summary>
    /// Selects a template by Uid. An unknown Uid, or a combo not filled yet, leaves the selection
    /// as it is.
    /// </summary>
    public void SablonSec(string uid)
    {
        if (_sablon.ItemsSource is IEnumerable<SablonSecenegi> secenekler &&
            secenekler.FirstOrDefault(s => s.Uid == uid) is { } secili)
            _sablon.SelectedItem = secili;
    }

    public string SeciliSablonUid => (_sablon.SelectedItem as SablonSecenegi)?.Uid ?? "";

    private void SablonuUygula()
    {
        string uid = SeciliSablonUid;
        EtiketSablonu? sablon = _sablonlar.FirstOrDefault(s => s.Uid == uid);
        // Uid "" (Standart) or an unknown Uid gives the default design. Otherwise the template's
        // stored design is decoded.
        _tasarim = sablon is not null ? EtiketTasarimi.Coz(sablon.Tasarim) : EtiketTasarimi.Varsayilan();
        // The summary is refreshed as well, because the page count depends on the design.
        _kunye.Text = _tasarim.Kunye();
        OzetiYaz();
    }

    /// <summary>Tasarımcıyı açar; kapanınca yeni eklenen şablonu seçer.</summary>
    public async Task YeniSablonAsync()
    {
        if (Etiket is not { } servis)
        {
            CevrimiciMi();
            return;
        }
        // Uids before the designer opens. Any Uid missing from this set afterwards counts as newly
        // added.
        HashSet<string> onceki = _sablonlar.Select(s => s.Uid).ToHashSet();
        // The designer is awaited until it closes, then the templates are reloaded from the
        // server.
        await TasarimciAc!();
        IReadOnlyList<EtiketSablonu> yeni = [];
        if (!await CalistirAsync(async () => yeni = await servis.SablonlariListeleAsync())) return;
        _sablonlar = yeni;
        SablonlariDoldur();
        // Picks the first unseen Uid. If nothing was added, SablonlariDoldur has already kept the
        // previous selection.
        EtiketSablonu? eklenen = _sablonlar.FirstOrDefault(s => !onceki.Contains(s.Uid));
        if (eklenen is not null) SablonSec(eklenen.Uid);
    }

    /// <summary>Barkod ya da ürün koduyla ürünü bulup listeye ekler.</summary>
    public async Task<bool> OkutAsync(string metin)
    {
        // Null or blank input does nothing. The box is cleared first so the next scan starts
        // empty, even when the product is not found.
        string kod = (metin ?? "").Trim();
        _barkod.Text = "";
        if (kod.Length == 0 || Kabuk == null) return false;
        // Barcode lookup first. If that fails, an active product whose trimmed code matches
        // case-insensitively, so "ab12" finds code " AB12 ". Inactive products are not matched by
        // code.
        UrunOzeti? urun = Kabuk.Katalog.UrunBarkodla(kod)
            ?? Kabuk.Katalog.Urunler().FirstOrDefault(u =>
                u.Aktif && string.Equals(u.Kod.Trim(), kod, StringComparison.OrdinalIgnoreCase));
        if (urun is null)
        {
            Band.Show(Loc.Format("Etiket.Bulunamadi", kod), MessageSeverity.Warning);
            return false;
        }
        // True only when the product has a price and the add succeeded on the server or locally.
        return await EkleAsync([urun]) > 0;
    }

    internal async Task UrunAraAsync()
    {
        if (Kabuk == null) return;
        // The picker is offered the whole catalogue. Whatever it returns goes through the same
        // price filter in EkleAsync.
        IReadOnlyList<UrunOzeti> secilenler = await UrunSecici!(Kabuk.Katalog.Urunler());
        if (secilenler.Count > 0) await EkleAsync(secilenler);
        _barkod.Focus();
    }

    /// <summary>Fiyatı olan ürünleri listeye ekler; eklenen ürün sayısını döner.
    /// Fiyatsız ürünler eklenmez, kullanıcıya söylenir.</summary>
    public async Task<int> EkleAsync(IReadOnlyList<UrunOzeti> urunler)
    {
        ArgumentNullException.ThrowIfNull(urunler);
        // Fiyat is nullable. A null price fails `> 0` just as zero does. Prices 12.5, 0 and null
        // give one eligible and two priceless products.
        List<UrunOzeti> uygun = urunler.Where(u => u.Fiyat > 0).ToList();
        List<UrunOzeti> fiyatsiz = urunler.Except(uygun).ToList();
        // One priceless product gets a named message that tells "no price" apart from "price could
        // not be resolved". Two or more get a single count message.
        if (fiyatsiz.Count == 1)
        {
            UrunOzeti urun = fiyatsiz[0];
            Band.Show(Loc.Format(urun.FiyatDurumu == KasaFiyatDurumu.Fiyatsiz ? "Etiket.Fiyatsiz" : "Etiket.FiyatCozulemedi", urun.Ad),
                MessageSeverity.Warning);
        }
        else if (fiyatsiz.Count > 1)
        {
            Band.Show(Loc.Format("Etiket.FiyatsizEklenmedi", fiyatsiz.Count), MessageSeverity.Warning);
        }
        // If nothing is eligible, the server is not called.
        if (uygun.Count == 0) return 0;

        // Each product is sent with quantity 1, and the server returns the whole updated list.
        bool? sonuc = await SunucudaAsync(e => e.EkleAsync(uygun.Select(u => (u.Id, 1))));
        // A failed server call adds nothing and reports 0 added, even though some products were
        // eligible.
        if (sonuc == false) return 0;
        // Offline: products are added locally one by one, then the list is renumbered and redrawn
        // once.
        if (sonuc is null)
        {
            foreach (UrunOzeti urun in uygun) YerelEkle(urun);
            Yenile();
        }
        // Counts the products requested, not new rows. A product already in the list still counts.
        return uygun.Count;
    }

    private void YerelEkle(UrunOzeti u)
    {
        // A product already in the list has its count raised by one instead of getting a second
        // row.
        EtiketSatiri? satir = _satirlar.FirstOrDefault(s => s.UrunId == u.Id);
        if (satir is not null)
        {
            satir.Adet++;
            return;
        }
        // New rows go at the end. Sira is provisional here, because Yenile renumbers all rows.
        _satirlar.Add(new EtiketSatiri
        {
            UrunId = u.Id,
            Adet = 1,
            Sira = _satirlar.Count + 1,
            UrunKodu = u.Kod,
            UrunAdi = u.Ad,
            Birim = u.Birim.Length > 0 ? u.Birim : "Adet",
            KdvOrani = u.KdvOrani,
            Barkod = u.Barkod.Trim(),
            SatisFiyati = u.Fiyat.GetValueOrDefault(),
        });
    }

    /// <summary>
    /// Setter of the count cell. It reads an integer in invariant culture, so "abc"
    /// returns false and Adet stays unchanged. "0" and "-4" are both stored as 1.
    /// </summary>
    private static bool AdetYaz(EtiketSatiri s, string metin)
    {
        if (!int.TryParse(metin.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int adet))
            return false;
        s.Adet = Math.Max(1, adet);
        return true;
    }

    /// <summary>
    /// Does the same as a committed cell edit, but from code: clamps to at least 1, redraws, then
    /// awaits the server update. An unknown product is ignored.
    /// </summary>
    public async Task AdetDegistirAsync(long urunId, int adet)
    {
        EtiketSatiri? satir = _satirlar.FirstOrDefault(s => s.UrunId == urunId);
        if (satir is null) return;
        satir.Adet = Math.Max(1, adet);
        Yenile();
        await AdetGonderAsync(urunId, satir.Adet);
    }

    private async Task AdetGonderAsync(long urunId, int adet)
    {
        // The returned tri-state result is ignored. Offline, the local count set by the caller is
        // all that changes.
        await SunucudaAsync(e => e.AdetAsync(urunId, adet));
    }

    public async Task SecilenleriKaldirAsync()
    {
        // Collects product ids rather than rows, because the server and the local fallback both
        // delete by product id.
        List<long> idler = _izgara.SelectedItems.OfType<EtiketSatiri>().Select(s => s.UrunId).ToList();
        if (idler.Count > 0) await KaldirAsync(idler);
    }

    public async Task ListeyiTemizleAsync()
    {
        // An empty list returns before any confirmation is asked.
        if (_satirlar.Count == 0) return;
        if (!await Onayla!(Loc.Get("Etiket.ListeyiTemizle"), Loc.Format("Etiket.TemizleSoru", _satirlar.Count)))
            return;
        // The ids are copied into a new array before KaldirAsync runs.
        await KaldirAsync([.. _satirlar.Select(s => s.UrunId)]);
    }

    /// <summary>Ürünleri listeden siler; sunucu yoksa yerelde.</summary>
    private async Task KaldirAsync(IReadOnlyCollection<long> idler)
    {
        // Any non-null result ends here. A failed server call (false) removes nothing locally;
        // only offline (null) falls through to local removal.
        if (await SunucudaAsync(e => e.SilAsync(idler)) is not null) return;
        HashSet<long> kume = idler.ToHashSet();
        _satirlar.RemoveAll(s => kume.Contains(s.UrunId));
        Yenile();
    }

    private void Yenile()
    {
        // Sira is rebuilt as 1..n after every change, so removals leave no gaps.
        for (int i = 0; i < _satirlar.Count; i++)
            _satirlar[i].Sira = i + 1;
        // A new list instance is given to the grid each time, rather than the same `_satirlar`
        // object.
        _izgara.ItemsSource = _satirlar.ToList();
        bool bos = _satirlar.Count == 0;
        _izgara.IsVisible = !bos;
        _rehber.IsVisible = bos;
        // Preview, print and clear are disabled together on an empty list, matching the early
        // returns in OnizleAsync and YazdirAsync.
        _onizle.IsEnabled = _yazdir.IsEnabled = _temizle.IsEnabled = !bos;
        SayaciYaz();
        OzetiYaz();
    }

    private void SayaciYaz()
    {
        // Five rows with two selected give the product count, then " · ", then the selected count.
        // With nothing selected the suffix is left off.
        int secili = _izgara.SelectedItems.Count;
        _sayac.Text = Loc.Format("Etiket.UrunSayisi", _satirlar.Count)
            + (secili > 0 ? " · " + Loc.Format("Etiket.SeciliSayisi", secili) : "");
        _secilenleriKaldir.IsEnabled = secili > 0;
    }

    private void OzetiYaz()
    {
        // Counts below 1 count as one label, so counts 3, 0 and 2 give 6 labels. The same floor as
        // AdetYaz.
        int etiketSayisi = _satirlar.Sum(s => Math.Max(1, s.Adet));
        // EtiketYerlesimi decides the page text for this design. An empty result leaves the " · "
        // part out.
        string sayfa = EtiketYerlesimi.SayfaBilgisi(_tasarim, etiketSayisi);
        _ozet.Text = Loc.Format("Etiket.OzetMetni", _satirlar.Count, etiketSayisi)
            + (sayfa.Length > 0 ? " · " + sayfa : "");
    }

    // ---------------------------------------------------------------
    // Yerleşim yardımcıları

    private static Grid Sutunlar(string sutunlar) =>
        new() { ColumnDefinitions = new ColumnDefinitions(sutunlar), ColumnSpacing = 8 };

    /// <summary>
    /// Centres the control vertically in the given column, so mixed-height controls in a row line
    /// up.
    /// </summary>
    private static void Yerlestir(Grid g, Control c, int sutun)
    {
        c.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(c, sutun);
        g.Children.Add(c);
    }

    /// <summary>
    /// Form field whose label comes from the localisation key. The key is also used as the field
    /// name.
    /// </summary>
    private static TbFormField YanAlan(string anahtar, Control icerik, double etiketGenisligi) =>
        new()
        {
            Label = Loc.Get(anahtar),
            Content = icerik,
            FieldName = anahtar,
            LabelWidth = etiketGenisligi,
            Margin = new Thickness(8, 0, 0, 0),
        };

    private static TbIcon Simge(string anahtar)
    {
        var simge = new TbIcon
        {
            IconKey = anahtar,
            Size = 20,
            Margin = new Thickness(14, 0, 8, 0),
            IsHitTestVisible = false,
        };
        return KasaKaynak.Bagla(simge, TbIcon.ForegroundProperty, "Kasa.MetinIkincil");
    }

    /// <summary>
    /// Wraps a resource key as a dynamic resource, for the `[!Property]` bindings in this file.
    /// </summary>
    private static DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);

    /// <summary>Liste boşken gösterilen üç adımlık rehber.</summary>
    private static Control Rehber()
    {
        // The guide is centred and limited to 520 units wide, so the step texts wrap rather than
        // stretch.
        var panel = new StackPanel
        {
            Spacing = 10,
            MaxWidth = 520,
            Margin = new Thickness(0, 40, 0, 0),
            HorizontalAlignment = HorizontalAlignment.Center,
        };
        // Each step's heading and description come from the keys Etiket.Adim1 to Etiket.Adim3,
        // with ".Baslik" and ".Aciklama" appended.
        for (int adim = 1; adim <= 3; adim++)
        {
            // A 30×30 border with corner radius 15 makes a circle around the step number.
            var numara = new Border
            {
                Width = 30,
                Height = 30,
                CornerRadius = new CornerRadius(15),
                VerticalAlignment = VerticalAlignment.Top,
                Child = new TextBlock
                {
                    Text = adim.ToString(CultureInfo.InvariantCulture),
                    FontWeight = FontWeight.Bold,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                },
                [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceSunken"),
            };
            var metinler = new StackPanel
            {
                Spacing = 2,
                Children =
                {
                    new TextBlock { Text = Loc.Get($"Etiket.Adim{adim}.Baslik"), FontWeight = FontWeight.SemiBold },
                    new TextBlock
                    {
                        Text = Loc.Get($"Etiket.Adim{adim}.Aciklama"),
                        TextWrapping = TextWrapping.Wrap,
                        FontSize = 12,
                        Opacity = 0.75,
                    },
                },
            };
            // The number sits in the auto-sized column 0, and the texts wrap in column 1.
            var satir = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*"), ColumnSpacing = 12 };
            Grid.SetColumn(metinler, 1);
            satir.Children.Add(numara);
            satir.Children.Add(metinler);
            panel.Children.Add(new Border
            {
                Padding = new Thickness(14),
                CornerRadius = new CornerRadius(10),
                BorderThickness = new Thickness(1),
                Child = satir,
                [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            });
        }
        return panel;
    }

    // ---------------------------------------------------------------
    // Baskı

    public EtiketBasimi Basim() =>
        EtiketYerlesimi.Basim(_tasarim, [.. Basilacaklar()], _firma, DateTime.Now);

    /// <summary>Fiyatı olan satırlar — fiyatsız ürün baskıya konmaz.</summary>
    private IEnumerable<EtiketSatiri> Basilacaklar() => _satirlar.Where(s => s.SatisFiyati > 0);

    /// <summary>Fiyatı olmadığı için basılmayacak satır sayısı.</summary>
    public int AtlananSayisi => _satirlar.Count(s => s.SatisFiyati <= 0);

    /// <summary>
    /// Null for the viewer entry or when nothing is selected. The printer factory then falls back
    /// to the PDF viewer.
    /// </summary>
    private string? SeciliYazici => (_yazici.SelectedItem as YaziciSecenegi)?.Ad;

    /// <summary>Önizleme — bkz. EtiketOnizlemeDialog.</summary>
    public EtiketOnizlemeDialog OnizlemeKur()
    {
        // The variable is declared first so the PDF callback can capture it. The preview window
        // itself is then the owner of the save picker.
        EtiketOnizlemeDialog dialog = null!;
        // The layout is built once when the preview opens, so later list changes are not reflected
        // in an open preview.
        dialog = new EtiketOnizlemeDialog(Basim(), async () =>
        {
            // Printing from the preview runs the full YazdirAsync flow, including the offer to
            // remove printed rows.
            await YazdirAsync();
        }, async () => await PdfKaydetAsync(dialog));
        return dialog;
    }

    private async Task OnizleAsync()
    {
        // A list with rows but only priceless products still opens the preview.
        if (_satirlar.Count == 0) { Band.Show(Loc.Get("Etiket.OnceUrun"), MessageSeverity.Warning); return; }
        await OnizlemeKur().ShowDialog(this);
    }

    /// <summary>Yazdır — başarılıysa basılanların listeden çıkarılmasını sorar.</summary>
    public async Task<bool> YazdirAsync()
    {
        if (_satirlar.Count == 0) { Band.Show(Loc.Get("Etiket.OnceUrun"), MessageSeverity.Warning); return false; }
        // Basilacaklar keeps only rows with a price above zero. The printed ids are captured
        // before printing, so only these can be offered for removal later.
        var basilan = Basilacaklar().Select(s => s.UrunId).ToList();
        EtiketBasimi basim = Basim();
        // A null or empty selection gives SistemGoruntuleyici, which writes a PDF. The success
        // message then names that file rather than saying labels were sent.
        IEtiketYazicisi yazici = YaziciFabrikasi!(SeciliYazici);
        // The print runs through CalistirAsync. When that reports false, no success message is
        // shown and no removal is offered.
        bool tamam = await CalistirAsync(() => yazici.YazdirAsync(basim));

        // Yazıcı yoksa PDF açılır; bu durumda "gönderildi" denmez.
        if (tamam)
            Band.Show(yazici is SistemGoruntuleyici s
                    ? Loc.Format("Etiket.PdfAcildi", s.SonDosya ?? "")
                    : Loc.Format("Etiket.Gonderildi", yazici.Ad, basim.EtiketSayisi),
                MessageSeverity.Success);
        // This warning is shown whatever the print result, and counts rows with a price of zero or
        // less.
        if (AtlananSayisi > 0)
            Band.Show(Loc.Format("Etiket.FiyatsizAtlandi", AtlananSayisi), MessageSeverity.Warning);

        // Basılanlar, onaylanırsa listeden çıkarılır.
        bool cikart = tamam && basilan.Count > 0;
        // The removal question is asked only after a successful print of at least one row.
        if (cikart)
            cikart = await Onayla!(
                Loc.Get("Etiket.BasilanCikarBaslik"),
                Loc.Format("Etiket.BasilanCikarSoru", basilan.Count));
        // Only the captured ids are removed. Priceless rows stay in the list.
        if (cikart) await KaldirAsync(basilan);
        return tamam;
    }

    /// <summary>Baskıyı kullanıcının seçtiği yere PDF olarak kaydeder.</summary>
    private async Task PdfKaydetAsync(TopLevel sahip)
    {
        EtiketBasimi basim = Basim();
        // An empty layout, for example a list with no priced rows, saves nothing and shows no
        // message.
        if (basim.SayfaSayisi == 0) return;
        // The suggested name is "etiket-" followed by the current time in yyyyMMdd-HHmm form
        // (invariant culture) and ".pdf".
        IStorageFile? dosya = await sahip.StorageProvider.SaveFilePickerAsync(
            new FilePickerSaveOptions
            {
                SuggestedFileName = "etiket-" + DateTime.Now.ToString("yyyyMMdd-HHmm", CultureInfo.InvariantCulture) + ".pdf",
                DefaultExtension = "pdf",
                FileTypeChoices = [new FilePickerFileType("PDF") { Patterns = ["*.pdf"] }],
            });
        // A cancelled picker returns null and nothing is written.
        if (dosya is null) return;

        // The stream is disposed when the method ends, after PdfYaz has written to it.
        await using Stream akis = await dosya.OpenWriteAsync();
        EtiketCizici.PdfYaz(akis, basim, "Etiket Baskısı");
        Band.Show(Loc.Format("Etiket.PdfYazildi", dosya.Name), MessageSeverity.Success);
    }

    /// <summary>
    /// Yazıcı listesi — başa her zaman "Görüntüleyici (PDF)" gelir; kayıtlı
    /// yazıcı varsa o seçilir.
    /// </summary>
    private void YazicilariYukle()
    {
        var secenekler = new List<YaziciSecenegi> { YaziciSecenegi.Goruntuleyici };
        // If listing printers throws one of these exceptions, the error is logged and only the
        // viewer entry remains. Any other exception is not caught here.
        try { secenekler.AddRange(YaziciListesi!().Select(a => new YaziciSecenegi(a, a))); }
        catch (Exception ex)
            when (ex is InvalidOperationException or System.ComponentModel.Win32Exception
                 or DllNotFoundException or EntryPointNotFoundException)
        {
            // Yazıcı altyapısı yoksa yalnız Görüntüleyici kalır.
            HataKaydi.Yakala(ex);
        }
        // The saved name is compared after mapping the viewer's null to "". A saved name for a
        // printer that is gone falls back to the viewer at index 0.
        string kayitli = Kabuk?.Depo.AyarOku(YaziciAyari) ?? "";
        _yazici.ItemsSource = secenekler;
        _yazici.SelectedItem = secenekler.FirstOrDefault(s => (s.Ad ?? "") == kayitli) ?? secenekler[0];
    }

    /// <summary>
    /// Selects a printer by exact name. An unknown name leaves the selection as it is, and null
    /// selects the viewer entry.
    /// </summary>
    public void YaziciSec(string ad)
    {
        if (_yazici.ItemsSource is IEnumerable<YaziciSecenegi> secenekler &&
            secenekler.FirstOrDefault(s => s.Ad == ad) is { } secili)
            _yazici.SelectedItem = secili;
    }

    /// <summary>Yazıcı adına göre uygun yazıcı sınıfını kurar.</summary>
    internal static IEtiketYazicisi VarsayilanYazici(string? ad)
    {
        // Null or empty always means the PDF viewer, whatever the operating system.
        if (string.IsNullOrEmpty(ad))
            return new SistemGoruntuleyici();
        // Windows gets WindowsEtiketYazicisi. Any other operating system gets CupsEtiketYazicisi.
        if (OperatingSystem.IsWindows())
            return new WindowsEtiketYazicisi(ad);
        return new CupsEtiketYazicisi(ad);
    }

    private static IReadOnlyList<string> SistemYazicilari()
    {
        // Uses the same operating-system split as VarsayilanYazici, so every listed name can be
        // opened by the factory.
        if (!OperatingSystem.IsWindows())
            return CupsEtiketYazicisi.Yazicilar();
        return WindowsEtiketYazicisi.Yazicilar();
    }
}
