/*
 * Edits receipt layouts in a dialog. The editing itself is done by the FisTasarimcisi instance,
 * and this class rebuilds the band list, the paper preview and the property panel from its state
 * each time Degisti runs. Saved designs come from a FisDizaynDepo that exists only when a server
 * channel is present. Every server action goes through SunucuAsync for the busy indicator and
 * error band. After a save, default change or delete, it reloads the list and then refreshes the
 * shared template cache. _dolduruluyor is set while combo boxes are filled from code, so their
 * selection handlers do not treat that as a user choice.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Threading;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Properties;
using BilesenSeti.Theme;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.ArkaOfis;

/// <summary>Fiş tasarımcısı.</summary>
public sealed class FisTasarimDialog : ArkaOfisDialog
{
    /// <summary>
    /// Turkish culture for uppercasing band and panel headings, so that a dotted i becomes a dotted
    /// capital İ rather than a plain I.
    /// </summary>
    private static readonly System.Globalization.CultureInfo Tr = System.Globalization.CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Font fallback list tried in order, so preview rows use whichever monospace face the platform
    /// has.
    /// </summary>
    private static readonly FontFamily Mono = new("Consolas, Menlo, monospace");

    /// <summary>
    /// Holds the template being edited, the current row selection, the placeholder palette and the
    /// computed preview lines; the dialog only reads these and forwards user actions to it.
    /// </summary>
    private readonly FisTasarimcisi _tasarimci;
    private readonly FisTuru _tur;
    /// <summary>
    /// Uid of the opened saved design; null when the list is empty or loading failed before
    /// anything was opened.
    /// </summary>
    private string? _seciliUid;
    /// <summary>
    /// Type name of the object bound to the property grid plus the current selection; PaneliTazele
    /// compares against it to decide between rebinding and only refreshing values.
    /// </summary>
    private string? _nesneAnahtari;
    /// <summary>
    /// Field that palette placeholders are inserted into; reset to Sol whenever the property grid
    /// is bound to a new object.
    /// </summary>
    private FisAlan _odak;

    private readonly ComboBox _tasarim;
    private readonly TextBox _ad;
    private readonly Button _kaydet;
    private readonly Button _varsayilan;
    private readonly Button _sil;
    private readonly ComboBox _kagit;
    private readonly Button _varsayilanSablon;
    private readonly Button _testYazdir;
    private readonly List<Button> _araclar;
    private readonly TextBlock _sutunNotu;
    private readonly StackPanel _bantlar;
    private readonly Border _bosBilgi;
    private readonly TextBlock _panelBasligi;
    private readonly TbPropertyGrid _ozellik;
    private readonly TextBlock _not;
    private readonly Border _notKutusu;
    private readonly StackPanel _paletKutusu;
    private readonly WrapPanel _palet;
    private readonly Grid _metinDugmeleri;
    private readonly Button _satiriSil;
    private readonly StackPanel _kagitSatirlari;
    private readonly Border _kagitKutusu;

    public FisTuru Tur => _tur;
    public FisTasarimcisi Tasarimci => _tasarimci;

    public TbPropertyGrid Ozellikler => _ozellik;
    public IReadOnlyList<FisDizayn> Tasarimlar => _tasarimlar;
    public string? SeciliUid => _seciliUid;
    public string TasarimAdi { get => _ad.Text ?? ""; set => _ad.Text = value; }
    public string? BandMesaji => Band.IsOpen ? Band.Message : null;
    public string PanelBasligi => _panelBasligi.Text ?? "";
    public string Not => _notKutusu.IsVisible ? _not.Text ?? "" : "";
    public string SutunNotu => _sutunNotu.Text ?? "";
    public bool VarsayilanGorunur => _varsayilan.IsVisible;
    public bool SilGorunur => _sil.IsVisible;
    public bool PaletGorunur => _paletKutusu.IsVisible;
    /// <summary>
    /// All over the tool buttons, so it is also true when the list is empty.
    /// </summary>
    public bool AracKutusuAcik => _araclar.All(a => a.IsEnabled);
    public IReadOnlyList<string> PaletEtiketleri
    {
        get
        {
            var s = new List<string>();
            s.AddRange(_palet.Children.OfType<Button>().Select(b => b.Content?.ToString() ?? ""));
            return s;
        }
    }

    public IReadOnlyList<string> OnizlemeSatirlari
    {
        get
        {
            var s = new List<string>();
            s.AddRange(_kagitSatirlari.Children.OfType<TextBlock>().Select(t => t.Text ?? ""));
            return s;
        }
    }

    public double KagitGenisligi => _kagitKutusu.Width;

    /// <summary>
    /// Takes the band value as an index into the band borders, which BantlariCiz adds one per band
    /// in Enum.GetValues order. The index matches only while band values run consecutively from
    /// zero. Returns an empty list when no template is open, because then no borders exist.
    /// </summary>
    public IReadOnlyList<string> BantEtiketleri(FisBantTuru bant)
    {
        var s = new List<string>();
        s.AddRange(_bantlar.Children.OfType<Border>().ElementAtOrDefault((int)bant)?.GetLogicalDescendants()
            .OfType<TextBlock>().Where(t => t.Classes.Contains("fis-satir")).Select(t => t.Text ?? "") ?? Array.Empty<string>());
        return s;
    }

    /// <summary>Testlerin onay kutusuna yanıt verebilmesi için (varsayılan: <see cref="TbMessageBox"/>).</summary>
    internal Func<string, string, Task<bool>>? Onay { get; set; }

    /// <summary>Test fişi yazdırma noktası (varsayılan: kabuğun fiş yazıcısı).</summary>
    internal Func<IFisYazicisi?>? YaziciFabrikasi { get; set; }

    /// <summary>
    /// Null when there is no Kabuk, which TestYazdirAsync reports as a missing printer.
    /// </summary>
    private IFisYazicisi? VarsayilanYazici() => Kabuk?.FisYazicisi();

    /// <summary>
    /// Looks up the record again on every access, so after a reload it reflects the new list; null
    /// when _seciliUid matches nothing.
    /// </summary>
    private FisDizayn? Cur => _tasarimlar.FirstOrDefault(t => t.Uid == _seciliUid);
    private FisDizaynDepo? _depo;
    /// <summary>
    /// Built at most once and cached in _depo. While Islemler or Kabuk.Kanal is missing it stays
    /// null and is checked again on the next access, so a connection that appears later is still
    /// picked up.
    /// </summary>
    private FisDizaynDepo? Depo => _depo ??= Islemler is { } s && Kabuk?.Kanal is { } k ? new FisDizaynDepo(new GrpcAnahtarDegerDepo(k)) : null;

    /// <summary>
    /// Fiş türünün tasarımcısını kurar: üstte tasarım ve araç şeridi, solda bantlar, ortada kâğıt
    /// önizlemesi, sağda seçili satırın özellikleri.
    /// </summary>
    public FisTasarimDialog(Kabuk kabuk, FisTuru tur)
        : base(kabuk, tur switch
        {
            FisTuru.Iade => "Cmd.Ayar.IadeFisiDizayn",
            FisTuru.Aski => "Cmd.Ayar.AskiFisiDizayn",
            _ => "Cmd.Ayar.FisDizayn",
        }, 1240, 780)
    {
        _tur = tur;
        // The model exists before any control, because every builder below reads it.
        _tasarimci = new FisTasarimcisi(tur);

        // Dosya şeridi: kayıtlı tasarımlar, ad ve kayıt işlemleri
        _tasarim = new ComboBox { MinWidth = 220, DisplayMemberBinding = new Binding(nameof(TasarimSecenegi.Metin)) };
        _ad = new TextBox { Width = 220 };
        _kaydet = SimgeliDugme("ContentSave", "Common.Save", KaydetTiklandi, sinif: "primary");
        _varsayilan = SimgeliDugme("Star", "Common.MakeDefault", VarsayilanTiklandi);
        _sil = SimgeliDugme("Delete", "Common.Delete", SilTiklandi, sinif: "danger");
        var dosya = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 8,
            Children =
            {
                new TextBlock { Text = Loc.Get("FisTasarim.Tasarim"), VerticalAlignment = VerticalAlignment.Center },
                _tasarim, _ad, _kaydet, _varsayilan, _sil,
            },
        };

        // Araç şeridi: her satır tipi için bir düğme, kâğıt genişliği, varsayılan şablon, test fişi
        _araclar = Enum.GetValues<FisSatirTipi>()
            .Select(tip => SimgeliDugme(TipSimgesi(tip), $"FisTasarim.Arac.{tip}", () => Tus(() => _tasarimci.AracEkle(tip))))
            .ToList();
        _kagit = new ComboBox
        {
            MinWidth = 100,
            DisplayMemberBinding = new Binding(nameof(KagitSecenegi.Metin)),
            ItemsSource = new[] { new KagitSecenegi(58, "58 mm"), new KagitSecenegi(80, "80 mm") },
        };
        _sutunNotu = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Opacity = 0.7 };
        _varsayilanSablon = SimgeliDugme("Restore", "FisTasarim.VarsayilanSablon", VarsayilanSablonTiklandi);
        _testYazdir = SimgeliDugme("PrinterOutline", "FisTasarim.TestYazdir", TestYazdirTiklandi);
        var arac = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
        foreach (var d in _araclar) arac.Children.Add(d);
        arac.Children.Add(Ayrac());
        arac.Children.Add(new TextBlock { Text = Loc.Get("FisTasarim.Kagit"), VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0) });
        arac.Children.Add(_kagit);
        arac.Children.Add(_sutunNotu);
        arac.Children.Add(Ayrac());
        arac.Children.Add(_varsayilanSablon);
        arac.Children.Add(_testYazdir);
        var serit = new WrapPanel { Children = { Kutucuk(dosya), Kutucuk(arac) }, Margin = new Thickness(0, 0, 0, 8) };

        // Sol: bantlar; tasarım açık değilken bilgi kutusu
        _bantlar = new StackPanel { Spacing = 10 };
        _bosBilgi = Kutucuk(new TextBlock { Text = Loc.Get("FisTasarim.OnceTasarimSec"), TextWrapping = TextWrapping.Wrap });
        var sol = new ScrollViewer { Content = new Panel { Children = { _bantlar, _bosBilgi } }, Margin = new Thickness(0, 0, 12, 0) };

        // Orta: termal kâğıt önizlemesi
        _kagitSatirlari = new StackPanel();
        _kagitKutusu = new Border
        {
            Background = Brushes.White,
            Padding = new Thickness(12),
            BoxShadow = BoxShadows.Parse("0 2 8 0 #33000000"),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Top,
            Child = _kagitSatirlari,
        };
        var orta = new Border
        {
            Padding = new Thickness(16),
            CornerRadius = new CornerRadius(8),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.SurfaceSunken"),
            Child = new ScrollViewer { Content = _kagitKutusu },
        };
        Grid.SetColumn(orta, 1);

        // Sağ: seçili satırın özellikleri, not, satır düğmeleri ve yer tutucu paleti
        _panelBasligi = new TextBlock { FontSize = 12, FontWeight = FontWeight.Bold, Opacity = 0.7 };
        _not = new TextBlock { FontSize = 12, TextWrapping = TextWrapping.Wrap, Opacity = 0.8 };
        _notKutusu = Kutucuk(_not);
        var kopyala = SimgeliDugme("ContentCopy", "Etiket.Kopyala", KopyalaTiklandi);
        var metinSil = SimgeliDugme("TrashCanOutline", "FisTasarim.SatiriSil", SatiriSilTiklandi, sinif: "danger");
        kopyala.HorizontalAlignment = metinSil.HorizontalAlignment = HorizontalAlignment.Stretch;
        Grid.SetColumn(metinSil, 1);
        _metinDugmeleri = new Grid { ColumnDefinitions = new ColumnDefinitions("*,*"), ColumnSpacing = 6, Children = { kopyala, metinSil } };
        _satiriSil = SimgeliDugme("TrashCanOutline", "FisTasarim.SatiriSil", SeciliSatiriSilTiklandi, sinif: "danger");
        _ozellik = new TbPropertyGrid { Host = new FisOzellikHostu() };
        _palet = new WrapPanel();
        _paletKutusu = new StackPanel
        {
            Spacing = 4,
            Children = { new TextBlock { Text = Loc.Get("FisTasarim.Palet").ToUpper(Tr), FontSize = 11, FontWeight = FontWeight.Bold, Opacity = 0.7 }, _palet },
        };
        var ust = new StackPanel { Spacing = 8, Margin = new Thickness(0, 0, 0, 8), Children = { _panelBasligi, _notKutusu, _metinDugmeleri, _satiriSil } };
        Grid.SetRow(_ozellik, 1);
        Grid.SetRow(_paletKutusu, 2);
        var sag = new Grid
        {
            RowDefinitions = new RowDefinitions("Auto,*,Auto"),
            Margin = new Thickness(12, 0, 0, 0),
            Children = { ust, _ozellik, _paletKutusu },
        };
        Grid.SetColumn(sag, 2);

        var govde = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,340"), Children = { sol, orta, sag } };
        var kok = new DockPanel();
        DockPanel.SetDock(serit, Dock.Top);
        kok.Children.Add(serit);
        kok.Children.Add(govde);
        Govde.Content = kok;

        _tasarim.SelectionChanged += TasarimSecildi;
        _kagit.SelectionChanged += KagitSecildi;
        _ozellik.PropertyChanged += OzellikDegisti;
        _ozellik.GotFocus += OdakDegisti;
        _tasarimci.Degisti += Degisti;
        Opened += Acildi;
        // İlk görünüm: tasarım açılmadan önce düğme ve panel durumları
        Degisti();
    }

    // --------------------------------------------------------------- oluşturanlar

    private static Button SimgeliDugme(string simge, string? metin, Func<Task> tik, string? sinif = null, string? ipucu = null)
    {
        // Builds an icon button whose optional text, tooltip key and style class are localised or
        // applied only when given. The click handler awaits the passed task, so exceptions from it
        // surface in that async handler.
        var icerik = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        icerik.Children.Add(new TbIcon { IconKey = simge, Size = 16, VerticalAlignment = VerticalAlignment.Center });
        if (metin is not null)
        {
            icerik.Children.Add(new TextBlock { Text = Loc.Get(metin), VerticalAlignment = VerticalAlignment.Center });
        }
        var btn = new Button { Content = icerik, VerticalAlignment = VerticalAlignment.Center };
        if (sinif is not null) btn.Classes.Add(sinif);
        if (ipucu is not null) ToolTip.SetTip(btn, Loc.Get(ipucu));
        btn.Click += async (_, _) => await tik();
        return btn;
    }

    private static Button KucukDugme(string simge, string ipucu, Action tik, bool etkin = true, bool tehlike = false)
    {
        // Compact icon-only button for row actions; etkin lets the caller disable up or down moves
        // at the ends of a band.
        var btn = new Button
        {
            Content = new TbIcon { IconKey = simge, Size = 14 },
            Padding = new Thickness(4),
            MinWidth = 0,
            MinHeight = 0,
            IsEnabled = etkin,
            VerticalAlignment = VerticalAlignment.Center,
        };
        btn.Classes.Add("subtle");
        // Binds the foreground to the danger brush as a dynamic resource, so it follows theme
        // changes.
        if (tehlike) btn[!Button.ForegroundProperty] = new DynamicResourceExtension("Tb.Brush.Danger");
        ToolTip.SetTip(btn, Loc.Get(ipucu));
        // Marks the click as handled before acting, so the row's PointerPressed handler can
        // recognise handled input.
        btn.Click += (_, e) => { e.Handled = true; tik(); };
        return btn;
    }

    /// <summary>
    /// Adapts a synchronous action to the Func&lt;Task&gt; that SimgeliDugme expects, by running it
    /// at once and returning a completed task.
    /// </summary>
    private static Task Tus(Action is_) { is_(); return Task.CompletedTask; }

    private static Border Ayrac() => new()
    {
        Width = 1,
        Height = 24,
        Margin = new Thickness(4, 0),
        VerticalAlignment = VerticalAlignment.Center,
        [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
    };

    private static Border Kutucuk(Control icerik) => new()
    {
        Padding = new Thickness(10),
        CornerRadius = new CornerRadius(8),
        BorderThickness = new Thickness(1),
        Child = icerik,
        [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
    };

    /// <summary>Satır tipi → simge anahtarı.</summary>
    internal static string TipSimgesi(FisSatirTipi tip) => tip switch
    {
        FisSatirTipi.Ayrac => "BorderHorizontal",
        FisSatirTipi.Bosluk => "Minus",
        FisSatirTipi.Barkod => "Barcode",
        _ => "FormatText",
    };

    /// <summary>
    /// Any alignment other than Orta or Sag, including Sol, maps to the left-align icon.
    /// </summary>
    private static string HizaSimgesi(FisHizalama h) => h switch
    {
        FisHizalama.Orta => "FormatAlignCenter",
        FisHizalama.Sag => "FormatAlignRight",
        _ => "FormatAlignLeft",
    };

    // --------------------------------------------------------------- çizim

    /// <summary>Şablon değiştiğinde düğmeleri, bantları, önizlemeyi ve sağ paneli tazeler.</summary>
    private void Degisti()
    {
        // Read once because every later step depends on whether a template is open.
        var sablon = _tasarimci.Sablon;
        var acik = sablon is not null;
        _bantlar.IsVisible = acik;
        _bosBilgi.IsVisible = !acik;
        foreach (var d in _araclar) d.IsEnabled = acik;
        _kagit.IsEnabled = acik;
        _testYazdir.IsEnabled = acik;
        // Resetting to the standard template needs a saved record to take header and footer text
        // from, so it follows Cur rather than the open template.
        _varsayilanSablon.IsEnabled = Cur is not null;

        var cur = Cur;
        _ad.IsEnabled = cur is not null;
        _kaydet.IsEnabled = cur is not null;
        // Hidden for the design that is already the default, so the action cannot be repeated on
        // it.
        _varsayilan.IsVisible = cur is not null && !cur.Varsayilan;
        _sil.IsVisible = cur is not null;

        // Falls back to 80 mm when nothing is open, so the paper combo and column note still show
        // a value.
        var genislikMm = sablon?.GenislikMm ?? 80;
        // Guards the combo sync so KagitSecildi does not call GenislikAyarla for a change made
        // here. A width missing from the options leaves the combo with no selection.
        _dolduruluyor = true;
        _kagit.SelectedItem = _kagit.ItemsSource?.OfType<KagitSecenegi>().FirstOrDefault(k => k.Mm == genislikMm);
        _dolduruluyor = false;
        _sutunNotu.Text = Loc.Format("FisTasarim.SutunNotu", _tasarimci.Sutun, genislikMm);

        BantlariCiz();
        OnizlemeyiCiz();

        // Coalesces panel refreshes: several Degisti calls before the dispatcher reaches
        // Background priority post PaneliTazele once, and PaneliTazele clears the flag.
        if (_panelBekliyor) return;
        _panelBekliyor = true;
        Dispatcher.UIThread.Post(PaneliTazele, DispatcherPriority.Background);
    }

    private bool _panelBekliyor;

    private void BantlariCiz()
    {
        // Rebuilds all band controls from scratch, so row indexes captured in handlers always
        // match the current row order.
        _bantlar.Children.Clear();
        if (_tasarimci.Sablon is null) return;

        // One bordered box per band, added in enum order; BantEtiketleri relies on this order.
        foreach (var bant in Enum.GetValues<FisBantTuru>())
        {
            var satirlar = _tasarimci.Satirlar(bant);

            var ekle = new Button { Padding = new Thickness(6, 2), MinHeight = 0, VerticalAlignment = VerticalAlignment.Center };
            ekle.Content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, Children =
            {
                new TbIcon { IconKey = "Plus", Size = 12, VerticalAlignment = VerticalAlignment.Center },
                new TextBlock { Text = Loc.Get("FisTasarim.Arac.Metin"), FontSize = 11 },
            } };
            ekle.Classes.Add("subtle");
            ToolTip.SetTip(ekle, Loc.Get("FisTasarim.BanttaMetinEkle"));
            // Adds an empty text row to this band; the visual update depends on Degisti running
            // afterwards.
            ekle.Click += (_, _) => _tasarimci.SatirEkle(bant, FisSatirTipi.Metin);

            var baslik = new DockPanel { Margin = new Thickness(10, 4) };
            DockPanel.SetDock(ekle, Dock.Right);
            baslik.Children.Add(ekle);
            baslik.Children.Add(new TextBlock
            {
                Text = Loc.Get($"FisTasarim.Bant.{bant}").ToUpper(Tr) + " · " + Loc.Get($"FisTasarim.BantNotu.{bant}"),
                FontSize = 10, FontWeight = FontWeight.Bold, Opacity = 0.7,
                VerticalAlignment = VerticalAlignment.Center,
            });

            var govde = new StackPanel();
            // An empty band shows a hint line instead of rows, but keeps its add button so the
            // first row can still be created.
            if (satirlar.Count == 0)
            {
                govde.Children.Add(new TextBlock { Text = Loc.Get("FisTasarim.BantBos"), FontSize = 11, Opacity = 0.7, TextAlignment = TextAlignment.Center, Margin = new Thickness(12, 14) });
            }
            for (var i = 0; i < satirlar.Count; i++)
            {
                govde.Children.Add(SatirCiz(bant, i, satirlar[i], satirlar.Count));
            }

            var bantKutusu = new Border
            {
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(10),
                ClipToBounds = true,
                [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
                [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Surface"),
                Child = new StackPanel { Children = { new Border
                    {
                        BorderThickness = new Thickness(0, 0, 0, 1),
                        [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
                        [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.SurfaceSunken"),
                        Child = baslik,
                    }, govde } },
            };
            _bantlar.Children.Add(bantKutusu);
        }
    }

    private Control SatirCiz(FisBantTuru bant, int i, FisSatir s, int adet)
    {
        // A row counts as selected only when both the band and the index match the designer's
        // selection.
        var secili = _tasarimci.Secim is { } sec && sec.Bant == bant && sec.Satir == i;

        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("24,*,Auto,Auto"),
            ColumnSpacing = 6,
        };

        // sıra işareti
        grid.Children.Add(new TextBlock
        {
            Text = FisTasarimcisi.SatirIsareti(s, i),
            Opacity = 0.6,
            FontSize = 10,
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Center,
        });

        // Carries the fis-satir class so that BantEtiketleri can find exactly these labels among
        // the band's descendants.
        var onizleme = new TextBlock
        {
            Text = FisTasarimcisi.SatirEtiketi(s),
            FontFamily = Mono,
            FontSize = 12,
            FontWeight = s.Kalin ? FontWeight.Bold : FontWeight.Normal,
            Opacity = s.Tip == FisSatirTipi.Metin ? 1 : 0.65,
            TextTrimming = Avalonia.Media.TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
        };
        onizleme.Classes.Add("fis-satir");
        Grid.SetColumn(onizleme, 1);
        grid.Children.Add(onizleme);

        // The alignment icon appears only for text rows with an empty right part, since a row with
        // a Sag value is not shown with a single alignment.
        if (s.Tip == FisSatirTipi.Metin && s.Sag.Length == 0)
        {
            var hiza = new TbIcon { IconKey = HizaSimgesi(s.Hizalama), Size = 12, VerticalAlignment = VerticalAlignment.Center, Opacity = 0.6 };
            Grid.SetColumn(hiza, 2);
            grid.Children.Add(hiza);
        }

        var eylemler = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 2,
            Children =
            {
                KucukDugme("ArrowUp", "FisTasarim.Yukari", () => _tasarimci.SatirTasi(bant, i, -1), i > 0),
                KucukDugme("ArrowDown", "FisTasarim.Asagi", () => _tasarimci.SatirTasi(bant, i, 1), i < adet - 1),
                KucukDugme("TrashCanOutline", "FisTasarim.SatiriSil", () => _tasarimci.SatirSil(bant, i), true, true),
            },
        };
        Grid.SetColumn(eylemler, 3);
        grid.Children.Add(eylemler);

        var kutu = new Border
        {
            Padding = new Thickness(10, 5),
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0, 1, 0, 0),
            Child = grid,
            Cursor = new Cursor(StandardCursorType.Hand),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
        };
        // Highlight comes from a dynamic resource, so the selected row follows theme changes.
        if (secili)
        {
            kutu[!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.AccentSubtle");
        }
        // Clicking anywhere on the row selects it, unless a child control has already handled the
        // press.
        kutu.PointerPressed += (_, e) =>
        {
            if (e.Handled) return;
            _tasarimci.Sec(bant, i);
        };
        return kutu;
    }

    /// <summary>Gerçek termal fişe yakın önizleme.</summary>
    private void OnizlemeyiCiz()
    {
        // Preview is rebuilt in full from the designer's computed lines on every change.
        _kagitSatirlari.Children.Clear();
        var satirlar = _tasarimci.Onizleme;

        // Width follows the column count at 0.62 of the 10-unit font per character plus 24; for
        // example, 48 columns give ceil(297.6) + 24 = 322.
        _kagitKutusu.Width = Math.Ceiling(_tasarimci.Sutun * 10 * 0.62) + 24;

        if (satirlar.Count == 0)
        {
            // With no preview lines, a single hint line is shown in normal weight and size.
            _kagitSatirlari.Children.Add(KagitSatiri(Loc.Get("FisTasarim.OnizlemeBos"), false, false));
            return;
        }
        foreach (var satir in satirlar)
        {
            // An empty line is replaced by a space, so the blank line still takes up a row in the
            // preview.
            _kagitSatirlari.Children.Add(KagitSatiri(
                satir.Metin.Length == 0 ? " " : satir.Metin, satir.Kalin, satir.Buyuk, satir.Barkod));
        }
    }

    /// <summary>
    /// Large lines use size 13 with 17 line height and others 10 with 13.5. Barcode lines are
    /// centred and the rest are left aligned without wrapping, like fixed-column thermal output.
    /// Text is always black, independent of the theme.
    /// </summary>
    private static TextBlock KagitSatiri(string metin, bool kalin, bool buyuk, bool barkod = false) => new()
    {
        Text = metin,
        FontFamily = Mono,
        FontSize = buyuk ? 13 : 10,
        LineHeight = buyuk ? 17 : 13.5,
        FontWeight = kalin ? FontWeight.Bold : FontWeight.Normal,
        Foreground = Brushes.Black,
        TextWrapping = TextWrapping.NoWrap,
        HorizontalAlignment = barkod ? HorizontalAlignment.Center : HorizontalAlignment.Left,
    };

    // --------------------------------------------------------------- sağ panel

    public void PaneliTazele()
    {
        // Cleared first, so a Degisti during this refresh can schedule another one.
        _panelBekliyor = false;
        var secimli = _tasarimci.SeciliSatir;

        var nesne = FisOzellikNesneleri.Kur(_tasarimci);
        // The key changes when the kind of object or the selected row changes. Selecting another
        // row of the same type still rebinds the grid, because the selection is part of the key.
        var anahtar = $"{nesne?.GetType().Name}|{_tasarimci.Secim}";
        if (anahtar != _nesneAnahtari)
        {
            _nesneAnahtari = anahtar;
            _ozellik.SelectedObject = nesne;
            _odak = FisAlan.Sol;
        }
        else
        {
            // Same object and selection: only values are refreshed, which keeps the grid's current
            // row and focus state.
            _ozellik.RefreshValues();
        }

        _panelBasligi.Text = Loc.Get(secimli is null ? "FisTasarim.SatirSeciliDegil" : "FisTasarim.SatirOzellikleri").ToUpper(Tr);
        _ozellik.IsVisible = nesne is not null;

        // Rows other than separator, spacing and barcode get an empty note, and the note box is
        // then hidden.
        _not.Text = secimli?.Tip switch
        {
            FisSatirTipi.Ayrac => Loc.Get("FisTasarim.Not.Ayrac"),
            FisSatirTipi.Bosluk => Loc.Get("FisTasarim.Not.Bosluk"),
            FisSatirTipi.Barkod => Loc.Get("FisTasarim.Not.Barkod"),
            null => Loc.Get("FisTasarim.Not.SecimYok"),
            _ => "",
        };
        _notKutusu.IsVisible = _not.Text.Length > 0;

        // False when nothing is selected, so the palette and text buttons hide and the standalone
        // delete button shows only for selected non-text rows.
        var metin = secimli?.Tip == FisSatirTipi.Metin;
        _paletKutusu.IsVisible = metin;
        _metinDugmeleri.IsVisible = metin;
        _satiriSil.IsVisible = secimli is not null && !metin;

        PaletiCiz();
    }

    private void PaletiCiz()
    {
        _palet.Children.Clear();
        // Depends on PaneliTazele having set the palette visibility just before; a hidden palette
        // gets no buttons.
        if (!_paletKutusu.IsVisible) return;

        foreach (var token in _tasarimci.Palet)
        {
            // The placeholder token is both the tooltip in brackets and the argument of the click,
            // while the button shows the label.
            var btn = new Button
            {
                Content = token.Etiket,
                FontSize = 10,
                Padding = new Thickness(6, 2),
                MinHeight = 0,
                Margin = new Thickness(0, 0, 4, 4),
                Tag = token.Belirtec,
            };
            btn.Classes.Add("subtle");
            ToolTip.SetTip(btn, $"[{token.Belirtec}]");
            btn.Click += (_, _) => YerTutucuEkle(token.Belirtec);
            _palet.Children.Add(btn);
        }
    }

    private void OdakSatiriniOku(StyledElement? kaynak)
    {
        // Walks up the parents of the focused element until one has a PropertyRow as data context,
        // so focus inside any editor of a row counts for that row.
        for (StyledElement? u = kaynak; u is not null; u = u.Parent)
        {
            // The cast to object selects the other overload instead of recursing into this one.
            if (u.DataContext is PropertyRow satir) { OdakSatiriniOku((object)satir); return; }
        }
    }

    private void OdakSatiriniOku(object? satir)
    {
        if (satir is not PropertyRow row) return;
        // Only rows named Sag or Sol move the insertion target; focus on any other row keeps the
        // previous field.
        if (row.Item.Name == "Sag") _odak = FisAlan.Sag;
        else if (row.Item.Name == "Sol") _odak = FisAlan.Sol;
    }

    /// <summary>Yer tutucuyu odaktaki alana (ya da verilen alana) ekler.</summary>
    public bool YerTutucuEkle(string belirtec, FisAlan? alan = null)
    {
        // A field passed in explicitly also becomes the remembered focus for later palette clicks.
        if (alan is { } a) _odak = a;
        if (_tasarimci.YerTutucuEkle(belirtec, _odak)) return true;

        // The designer refused the insertion, so the user is told a text row must be chosen first.
        Band.Show(Loc.Get("FisTasarim.OnceMetinSatiri"), MessageSeverity.Info);
        return false;
    }

    private void SeciliSatiriSil()
    {
        if (_tasarimci.Secim is { } s) _tasarimci.SatirSil(s.Bant, s.Satir);
    }

    // --------------------------------------------------------------- depo eylemleri

    private IReadOnlyList<FisDizayn> _tasarimlar = [];

    public async Task YukleAsync(string? secilecekUid = null)
    {
        // Without a repository the dialog stays as it is and only shows an offline notice.
        if (Depo is not { } depo)
        {
            Band.Show(Loc.Get("FisTasarim.Cevrimdisi"), MessageSeverity.Info);
            return;
        }
        Mesgul.IsBusy = true;
        // On failure the previous list stays in _tasarimlar and nothing is reopened.
        try { _tasarimlar = await depo.ListeleAsync(_tur); }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            HataKaydi.Yakala(x);
            Band.Show(Loc.Format("FisTasarim.ListeYuklenemedi", x.Message), MessageSeverity.Error);
            return;
        }
        finally { Mesgul.IsBusy = false; }

        // Opens the requested design if it still exists, otherwise the default, otherwise the
        // first; with an empty list it opens nothing and clears the designer.
        var hedef = _tasarimlar.FirstOrDefault(t => t.Uid == secilecekUid)
            ?? _tasarimlar.FirstOrDefault(t => t.Varsayilan)
            ?? _tasarimlar.FirstOrDefault();

        TasarimAc(hedef);
    }

    public void TasarimSec(string uid) => TasarimAc(_tasarimlar.FirstOrDefault(t => t.Uid == uid));

    private void TasarimAc(FisDizayn? d)
    {
        _seciliUid = d?.Uid;
        _ad.Text = d?.Ad ?? "";
        // Uses the saved layout JSON; if that yields no template, a standard one is built from the
        // record's width and header and footer texts. A null design loads null into the designer.
        _tasarimci.Yukle(d is null ? null : FisSablonJson.Oku(d.LayoutJson) ?? VarsayilanSablon.Uret(_tur, d.GenislikMm, d.UstYazi, d.AltYazi));
        TasarimlariDoldur();
    }

    private void TasarimlariDoldur()
    {
        _dolduruluyor = true;
        // Default design is marked with a star after its name.
        var liste = _tasarimlar.Select(t => new TasarimSecenegi(t.Uid, t.Varsayilan ? t.Ad + " ★" : t.Ad)).ToList();
        // boş (uid'siz) öğe: seçilince yeni tasarım oluşturulur
        liste.Add(new TasarimSecenegi("", Loc.Get("FisTasarim.YeniTasarim")));
        _tasarim.ItemsSource = liste;
        // The new-design entry is never preselected; with no open design nothing is selected and
        // the placeholder text shows.
        _tasarim.SelectedItem = liste.FirstOrDefault(s => s.Uid.Length > 0 && s.Uid == _seciliUid);
        _tasarim.PlaceholderText = Loc.Get(_tasarimlar.Count == 0 ? "FisTasarim.HenuzTasarimYok" : "FisTasarim.TasarimSec");
        _dolduruluyor = false;
        Degisti();
    }

    public async Task<bool> YeniAsync()
    {
        // Refilling puts the combo back on the open design, undoing the choice of the new-design
        // entry.
        if (!CevrimiciDepo(out var depo)) { TasarimlariDoldur(); return false; }

        string? uid = null;
        // The uid is set inside the callback, so it is known only after a successful server call
        // and is then used to open the new record.
        if (!await SunucuAsync(async () => uid = await depo.KaydetAsync(FisDizaynDepo.Yeni(_tur), _tur), "FisTasarim.Olusturulamadi"))
        {
            TasarimlariDoldur();
            return false;
        }

        await YukleAsync(uid);
        Band.Show(Loc.Get("FisTasarim.Olusturuldu"), MessageSeverity.Success);
        return true;
    }

    public async Task<bool> KaydetAsync()
    {
        if (Cur is not { } cur || _tasarimci.Sablon is not { } sablon)
        {
            Band.Show(Loc.Get("FisTasarim.OnceTasarimSec"), MessageSeverity.Info);
            return false;
        }

        // Yalnızca 58 ve 80 mm kağıt kaydedilir.
        var genislikMm = sablon.GenislikMm == 58 ? 58 : 80;
        var ad = (_ad.Text ?? "").Trim();
        // Name is trimmed first, so a name of only spaces is rejected.
        if (ad.Length == 0)
        {
            Band.Show(Loc.Get("FisTasarim.AdGerekli"), MessageSeverity.Warning);
            return false;
        }
        if (!CevrimiciDepo(out var depo)) return false;

        // Both are copies made with with-expressions; the open template and the listed record stay
        // unchanged until the reload.
        var ayarli = sablon with { GenislikMm = genislikMm };
        var kayit = cur with { Ad = ad, GenislikMm = genislikMm, LayoutJson = FisSablonJson.Yaz(ayarli) };

        string? uid = null;
        if (!await SunucuAsync(async () => uid = await depo.KaydetAsync(kayit, _tur), "FisTasarim.KayitBasarisiz"))
        {
            return false;
        }

        // Reloads the list and reopens the saved record by its returned uid before refreshing the
        // shared cache.
        await YukleAsync(uid);
        await KopyayiTazeleAsync(depo);
        Band.Show(Loc.Get("FisTasarim.Kaydedildi"), MessageSeverity.Success);
        return true;
    }

    public async Task<bool> VarsayilanYapAsync()
    {
        // No open design means nothing to change and no message.
        if (_seciliUid is not { } uid) return false;
        if (!CevrimiciDepo(out var depo)) return false;

        if (!await SunucuAsync(() => depo.VarsayilanYapAsync(uid, _tur), "FisTasarim.IslemBasarisiz")) return false;

        // Reload without a uid opens the new default, because defaults come before the first entry
        // in YukleAsync.
        await YukleAsync();
        await KopyayiTazeleAsync(depo);
        Band.Show(Loc.Get("FisTasarim.VarsayilanAtandi"), MessageSeverity.Success);
        return true;
    }

    public async Task<bool> SilAsync()
    {
        if (Cur is not { } cur) return false;
        if (!CevrimiciDepo(out var depo)) return false;

        // Asks for confirmation before contacting the server; a no leaves everything unchanged.
        if (!await OnaylaAsync(Loc.Get("FisTasarim.Sil"), Loc.Format("FisTasarim.SilSoru", cur.Ad))) return false;
        if (!await SunucuAsync(() => depo.SilAsync(cur.Uid, _tur), "FisTasarim.SilmeBasarisiz")) return false;

        // After deletion the default design or the first one is opened, or nothing if the list is
        // empty.
        await YukleAsync();
        await KopyayiTazeleAsync(depo);
        Band.Show(Loc.Get("FisTasarim.Silindi"), MessageSeverity.Success);
        return true;
    }

    public async Task<bool> VarsayilanSablonaDonAsync()
    {
        if (Cur is not { } cur)
        {
            Band.Show(Loc.Get("FisTasarim.OnceTasarimSec"), MessageSeverity.Info);
            return false;
        }
        if (!await OnaylaAsync(Loc.Get("FisTasarim.VarsayilanSablon"), Loc.Get("FisTasarim.VarsayilanSablonSoru"))) return false;

        // Loads the standard template only into the designer, using the open template's width or
        // the record's; nothing is stored until the design is saved.
        _tasarimci.Yukle(VarsayilanSablon.Uret(_tur, _tasarimci.Sablon?.GenislikMm ?? cur.GenislikMm, cur.UstYazi, cur.AltYazi));
        Band.Show(Loc.Get("FisTasarim.VarsayilanSablonYuklendi"), MessageSeverity.Info);
        return true;
    }

    public async Task<bool> TestYazdirAsync()
    {
        if (_tasarimci.Sablon is not { } sablon)
        {
            Band.Show(Loc.Get("FisTasarim.OnceTasarimSec"), MessageSeverity.Info);
            return false;
        }

        // A set factory replaces the shell printer.
        var yazici = (YaziciFabrikasi is not null ? YaziciFabrikasi() : VarsayilanYazici());
        if (yazici is null)
        {
            Band.Show(Loc.Get("FisTasarim.YaziciYok"), MessageSeverity.Warning);
            return false;
        }

        // Renders the open template with the designer's sample data and encodes it as ESC/POS
        // bytes before sending.
        var bayt = EscPos.Kodla(FisCizici.Ciz(sablon, _tasarimci.Ornek), true);
        // Printer failures use the same busy and error-band path as server calls.
        if (!await SunucuAsync(() => yazici.YazAsync(bayt), "FisTasarim.YazdirilamadiOnek")) return false;

        Band.Show(Loc.Format("FisTasarim.TestGonderildi", yazici.Ad), MessageSeverity.Success);
        return true;
    }

    private bool CevrimiciDepo(out FisDizaynDepo depo)
    {
        if (Depo is { } d) { depo = d; return true; }
        // The out value is null when false is returned, so callers must stop before using it.
        depo = null!;
        CevrimiciMi();
        return false;
    }

    /// <summary>
    /// A set Onay replaces the warning message box.
    /// </summary>
    private async Task<bool> OnaylaAsync(string baslik, string soru) =>
        Onay is not null ? await Onay(baslik, soru)
        : await TbMessageBox.ConfirmAsync(this, baslik, soru, MessageSeverity.Warning);

    private async Task KopyayiTazeleAsync(FisDizaynDepo depo)
    {
        // Without a shell there is no local store to refresh, so this is skipped.
        if (Kabuk is null) return;
        try { await FisSablonOnbellegi.TazeleAsync(depo, Kabuk.Depo); }
        catch (Exception x) when (x is not OutOfMemoryException and not OperationCanceledException)
        {
            HataKaydi.Yakala(x);
        }
    }

    private async Task<bool> SunucuAsync(Func<Task> is_, string hataAnahtari)
    {
        // Shows the busy indicator for the call and always clears it. Any failure other than
        // out-of-memory or cancellation is logged and shown with the given message key, and gives
        // false; those two propagate to the caller.
        Mesgul.IsBusy = true;
        try { await is_(); return true; }
        catch (Exception x) when (x is not OutOfMemoryException and not OperationCanceledException)
        {
            HataKaydi.Yakala(x);
            Band.Show(Loc.Format(hataAnahtari, x.Message), MessageSeverity.Error);
            return false;
        }
        finally { Mesgul.IsBusy = false; }
    }

    // ------------------------------------------------------------- handlers

    private bool _dolduruluyor;

    /// <summary>
    /// Async void, because it is an event handler. It ignores selections made while the list is
    /// filled from code, and choosing the empty-uid entry creates a new design.
    /// </summary>
    private async void TasarimSecildi(object? a, SelectionChangedEventArgs b)
    {
        if (_dolduruluyor || _tasarim.SelectedItem is not TasarimSecenegi s) return;
        if (s.Uid.Length == 0) await YeniAsync(); else TasarimSec(s.Uid);
    }

    private async Task KaydetTiklandi() => await KaydetAsync();

    private async Task VarsayilanTiklandi() => await VarsayilanYapAsync();

    private async Task SilTiklandi() => await SilAsync();

    private void KagitSecildi(object? a, SelectionChangedEventArgs b)
    {
        // Only a user choice changes the template width; syncs done in Degisti are skipped by the
        // fill flag.
        if (!_dolduruluyor && _kagit.SelectedItem is KagitSecenegi secim) _tasarimci.GenislikAyarla(secim.Mm);
    }

    private async Task VarsayilanSablonTiklandi() => await VarsayilanSablonaDonAsync();

    private async Task TestYazdirTiklandi() => await TestYazdirAsync();

    private void OzellikDegisti(object? a, AvaloniaPropertyChangedEventArgs e)
    {
        // Keeps the insertion target in step with the property grid row that the user selects.
        if (e.Property == TbPropertyGrid.SelectedRowProperty) OdakSatiriniOku((object?)_ozellik.SelectedRow);
    }

    /// <summary>
    /// Keyboard or pointer focus inside a row's editor also decides which field placeholders go
    /// into.
    /// </summary>
    private void OdakDegisti(object? a, FocusChangedEventArgs e) =>
        OdakSatiriniOku(e.Source as StyledElement);

    /// <summary>
    /// Copies the selected row; does nothing when no row is selected.
    /// </summary>
    private Task KopyalaTiklandi() => Tus(() => { if (_tasarimci.Secim is { } s) _tasarimci.SatirKopyala(s.Bant, s.Satir); });

    private Task SatiriSilTiklandi() => Tus(SeciliSatiriSil);

    private Task SeciliSatiriSilTiklandi() => Tus(SeciliSatiriSil);

    /// <summary>
    /// Loading starts when the dialog opens, without awaiting. YukleAsync shows its own offline and
    /// load errors in the band.
    /// </summary>
    private void Acildi(object? a, EventArgs b) => YukleAsync();

    /// <summary>
    /// An empty Uid marks the new-design entry.
    /// </summary>
    private sealed record TasarimSecenegi(string Uid, string Metin);

    /// <summary>
    /// Mm is compared with the template width to find the option to select.
    /// </summary>
    private sealed record KagitSecenegi(int Mm, string Metin);
}
