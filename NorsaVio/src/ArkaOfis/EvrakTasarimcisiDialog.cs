/*
 * Hosts the editor for a document design whose model lives in EvrakTasarimcisi, and keeps band
 * strips, drawing surfaces, toolbar state and a property grid in step with it. Designer changes
 * reach Degisti, which updates the canvas immediately and schedules one deferred PaneliTazele for
 * the side panel. Template lists come from the server through EvrakIslemleri. Save, delete and
 * set-default all run through SunucuAsync and then re-read the list. The dolduruluyor flag must be
 * set around every programmatic combo or list update so the selection handlers do not act on it.
 * Preview builds one sample print that the preview dialog can send to a PDF viewer or to a chosen
 * file.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Properties;
using BilesenSeti.Theme;
using NorsaVio.Uygulama.Etiket;
using NorsaVio.Uygulama.Evrak;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.ArkaOfis;

public sealed class EvrakTasarimcisiDialog : ArkaOfisDialog
{
    /// <summary>
    /// Turkish culture used for upper-casing headings, so letters such as i follow Turkish casing
    /// rules.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Zoom is clamped to the range 0.6 to 3.0 and moves in steps of 0.2.
    /// </summary>
    private const double EnAzYakinlik = 0.6;
    private const double EnCokYakinlik = 3.0;
    private const double YakinlikAdimi = 0.2;

    private readonly EvrakTasarimcisi tasarimci;
    private IReadOnlyList<EvrakSablonu> sablonlar = [];
    /// <summary>
    /// Null means the canvas holds an unsaved new template rather than one from the server.
    /// </summary>
    private string? sablonUid;
    /// <summary>
    /// Set while code fills combos or lists, so the SelectionChanged handlers return early instead
    /// of treating the fill as a user choice.
    /// </summary>
    private bool dolduruluyor;
    /// <summary>
    /// True while a PaneliTazele call is queued on the dispatcher, so a burst of changes queues
    /// only one.
    /// </summary>
    private bool panelBekliyor;
    /// <summary>
    /// Identity of the object last bound to the property grid; it decides between a full rebind and
    /// a value refresh.
    /// </summary>
    private string? nesneAnahtari;
    private double yakinlik = 1.0;

    private readonly ComboBox _tip;
    private readonly ComboBox _sablon;
    private readonly TextBox _ad;
    private readonly Button _varsayilan;
    private readonly Button _sil;
    private readonly Button _geriAl;
    private readonly Button _yinele;
    private readonly TextBlock _yakinlikYazisi;
    private readonly TextBlock _ozet;
    private readonly List<EvrakYuzeyi> _yuzeyler = new();
    private readonly Dictionary<string, Button> _seritler = new();
    private readonly Dictionary<string, TextBlock> _seritYukleri = new();
    private readonly TextBlock _panelBasligi;
    private readonly TbPropertyGrid _ozellik;
    private readonly TextBlock _not;
    private readonly Border _notKutusu;
    private readonly StackPanel _elemanDugmeleri;
    private readonly StackPanel _kolonBolumu;
    private readonly TextBlock _kolonOzeti;
    private readonly Border _kolonUyarisi;
    private readonly ListBox _kolonlar;
    private readonly Button _kolonSol;
    private readonly Button _kolonSag;
    private readonly Button _kolonSil;

    public EvrakTasarimcisi Tasarimci => tasarimci;

    public TbPropertyGrid Ozellikler => _ozellik;
    public string Tip => tasarimci.Tip;
    public string? SablonUid => sablonUid;
    public string SablonAdi { get => _ad.Text ?? ""; set => _ad.Text = value; }
    public IReadOnlyList<EvrakSablonu> Sablonlar => sablonlar;

    /// <summary>
    /// Null when the message band is closed.
    /// </summary>
    public string? BandMesaji =>
        Band.IsOpen ? Band.Message : null;

    public string Ozet => _ozet.Text ?? "";

    /// <summary>
    /// Empty whenever the note box is hidden, even if the text block still holds old text.
    /// </summary>
    public string Not => _notKutusu.IsVisible ? (_not.Text ?? "") : "";

    public string PanelBasligi => _panelBasligi.Text ?? "";

    public bool VarsayilanGorunur => _varsayilan.IsVisible;

    public bool SilGorunur => _sil.IsVisible;

    public bool KolonlarGorunur => _kolonBolumu.IsVisible;

    public bool KolonUyarisiGorunur => _kolonUyarisi.IsVisible;

    public string KolonOzeti => _kolonOzeti.Text ?? "";

    /// <summary>
    /// Display texts of the column list, or empty when the list has not been filled.
    /// </summary>
    public IReadOnlyList<string> KolonSatirlari =>
        _kolonlar.ItemsSource is IEnumerable<Secenek> liste ? liste.Select(s => s.Metin).ToList() : [];

    public double Yakinlik => yakinlik;

    public EvrakBantYuzeyi BantYuzeyi(string bant)
    {
        // First throws when no band surface has this selection key.
        return _yuzeyler.OfType<EvrakBantYuzeyi>().First(y => y.Secim == bant);
    }
    public EvrakTabloYuzeyi TabloYuzeyi => _yuzeyler.OfType<EvrakTabloYuzeyi>().First();
    /// <summary>
    /// Has the same effect as clicking the strip for that band.
    /// </summary>
    public void SeritTikla(string secim) => tasarimci.BantSec(secim);

    /// <summary>
    /// Test hook: when set, SilAsync asks this delegate instead of showing the confirmation box.
    /// </summary>
    internal Func<Task<bool>> SilOnayi { get; set; }
    internal Action<string> PdfAcici { get; set; }

    /// <summary>
    /// Builds a new EvrakIslemleri on every access; null when either Islemler or the shell channel
    /// is missing, which callers treat as offline.
    /// </summary>
    private EvrakIslemleri? Evrak => Islemler is not null && Kabuk?.Kanal is { } k ? new EvrakIslemleri(k) : null;

    /// <summary>
    /// Tasarımcıyı kurar: üstte evrak tipi, şablon ve araç şeridi, solda bant şeritleriyle kâğıt,
    /// sağda seçime göre özellik paneli. Sunucu okuması pencere açılınca başlar.
    /// </summary>
    public EvrakTasarimcisiDialog(Kabuk kabuk) : base(kabuk, "Cmd.Ayar.EvrakTasarimcisi", 1240, 800)
    {
        tasarimci = new EvrakTasarimcisi();
        PdfAcici = new SistemGoruntuleyici().Ac;

        // Dosya şeridi: evrak tipi, şablon, ad ve kayıt işlemleri
        var tipler = EvrakSabitleri.Tipler.Select(t => new Secenek(t.Anahtar, t.Ad)).ToList();
        _tip = new ComboBox { MinWidth = 130, ItemsSource = tipler, DisplayMemberBinding = new Avalonia.Data.Binding(nameof(Secenek.Metin)) };
        _tip.SelectedItem = tipler.FirstOrDefault(s => s.Deger == tasarimci.Tip);
        _sablon = new ComboBox { MinWidth = 220, DisplayMemberBinding = new Avalonia.Data.Binding(nameof(Secenek.Metin)) };
        _ad = new TextBox { Width = 220, Text = Loc.Get("EvrakTasarim.YeniSablonAdi") };
        _varsayilan = SimgeliDugme("Star", "Common.MakeDefault", VarsayilanTik);
        _sil = SimgeliDugme("Delete", "Common.Delete", SilTik, sinif: "danger");
        var dosya = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 8,
            Children =
            {
                new TextBlock { Text = Loc.Get("EvrakTasarim.Tip"), VerticalAlignment = VerticalAlignment.Center },
                _tip,
                new TextBlock { Text = Loc.Get("Etiket.Sablon"), VerticalAlignment = VerticalAlignment.Center },
                _sablon, _ad,
                SimgeliDugme("ContentSave", "Common.Save", KaydetTik, sinif: "primary"),
                _varsayilan, _sil,
                SimgeliDugme("EyeOutline", "Etiket.Onizle", OnizleAsync, ipucu: "EvrakTasarim.OnizlemeIpucu"),
            },
        };

        // Araç şeridi: seçili banda eleman ekleme, geri al / yinele, yakınlık
        var arac = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
        foreach (var tur in EvrakTasarimcisi.Araclar)
        {
            arac.Children.Add(SimgeliDugme(EtiketTasarimcisiDialog.AracSimgesi(tur), $"EvrakTasarim.Arac.{tur}", () => Tus(() => ElemanEkle(tur))));
        }
        _geriAl = SimgeliDugme("ArrowLeft", null, GeriAlTik, sinif: "command-pill", ipucu: "EtiketTasarim.GeriAl.Ipucu");
        _yinele = SimgeliDugme("ArrowRight", null, YineleTik, sinif: "command-pill", ipucu: "EtiketTasarim.Yinele.Ipucu");
        _yakinlikYazisi = new TextBlock { Width = 44, TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        arac.Children.Add(Ayrac());
        arac.Children.Add(_geriAl);
        arac.Children.Add(_yinele);
        arac.Children.Add(Ayrac());
        arac.Children.Add(SimgeliDugme("Minus", null, UzaklasTik, sinif: "command-pill", ipucu: "EtiketTasarim.Yakinlik.Dusur.Ipucu"));
        arac.Children.Add(_yakinlikYazisi);
        arac.Children.Add(SimgeliDugme("Plus", null, YakinlasTik, sinif: "command-pill", ipucu: "EtiketTasarim.Yakinlik.Artir.Ipucu"));
        _ozet = new TextBlock { FontSize = 12, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0), Opacity = 0.7 };
        var serit = new StackPanel
        {
            Spacing = 8, Margin = new Thickness(0, 0, 0, 8),
            Children = { Kutucuk(dosya), new WrapPanel { Children = { Kutucuk(arac), _ozet } } },
        };

        // Kâğıt: her bant kendi şeridinin altında, sırası basılan sayfadaki gibi
        var kagit = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(16) };
        SeritVeYuzeyEkle(EvrakSabitleri.BantBaslik, "EvrakTasarim.BantAdi.baslik", new EvrakBantYuzeyi(tasarimci, EvrakSabitleri.BantBaslik), kagit);
        SeritVeYuzeyEkle(EvrakTasarimcisi.Tablo, "EvrakTasarim.BantAdi.tablo", new EvrakTabloYuzeyi(tasarimci), kagit);
        SeritVeYuzeyEkle(EvrakSabitleri.BantToplam, "EvrakTasarim.BantAdi.toplam", new EvrakBantYuzeyi(tasarimci, EvrakSabitleri.BantToplam), kagit);
        SeritVeYuzeyEkle(EvrakSabitleri.BantDipnot, "EvrakTasarim.BantAdi.dipnot", new EvrakBantYuzeyi(tasarimci, EvrakSabitleri.BantDipnot), kagit);
        var sol = new Border
        {
            CornerRadius = new CornerRadius(8),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.SurfaceSunken"),
            Child = new ScrollViewer { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, Content = kagit },
        };

        // Sağ panel: başlık, eleman düğmeleri, not, kolon listesi ve özellik ızgarası
        _panelBasligi = new TextBlock { FontSize = 12, FontWeight = FontWeight.Bold, Opacity = 0.7 };
        _elemanDugmeleri = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 4,
            Children =
            {
                SimgeliDugme("ContentCopy", "Etiket.Kopyala", KopyalaTik, ipucu: "EtiketTasarim.Kopyala.Ipucu"),
                SimgeliDugme("Delete", "Etiket.Sil", ElemanSilTik, ipucu: "EtiketTasarim.ElemanSil.Ipucu"),
            },
        };
        _not = new TextBlock { FontSize = 12, TextWrapping = TextWrapping.Wrap, Opacity = 0.8 };
        _notKutusu = Kutucuk(_not);
        _kolonOzeti = new TextBlock { FontSize = 12, TextWrapping = TextWrapping.Wrap };
        _kolonUyarisi = Kutucuk(new TextBlock { Text = Loc.Get("EvrakTasarim.KolonTasiyor"), TextWrapping = TextWrapping.Wrap });
        _kolonUyarisi[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Danger");
        _kolonlar = new ListBox { MaxHeight = 220, DisplayMemberBinding = new Avalonia.Data.Binding(nameof(Secenek.Metin)) };
        _kolonSol = SimgeliDugme("ArrowLeft", null, KolonSolaTik);
        _kolonSag = SimgeliDugme("ArrowRight", null, KolonSagaTik);
        _kolonSil = SimgeliDugme("Delete", null, KolonSilTik, sinif: "danger");
        _kolonBolumu = new StackPanel
        {
            Spacing = 6, IsVisible = false,
            Children =
            {
                _kolonOzeti, _kolonUyarisi, _kolonlar,
                new StackPanel
                {
                    Orientation = Orientation.Horizontal, Spacing = 4,
                    Children = { SimgeliDugme("Plus", "EvrakTasarim.KolonEkle", KolonEkleTik), _kolonSol, _kolonSag, _kolonSil },
                },
            },
        };
        _ozellik = new TbPropertyGrid { Host = new EvrakOzellikHostu(tasarimci) };
        var ust = new StackPanel { Spacing = 8, Margin = new Thickness(0, 0, 0, 8), Children = { _panelBasligi, _elemanDugmeleri, _notKutusu, _kolonBolumu } };
        Grid.SetRow(_ozellik, 1);
        var sag = new Grid { RowDefinitions = new RowDefinitions("Auto,*"), Margin = new Thickness(12, 0, 0, 0), Children = { ust, _ozellik } };
        Grid.SetColumn(sag, 1);

        var kok = new DockPanel();
        DockPanel.SetDock(serit, Dock.Top);
        kok.Children.Add(serit);
        kok.Children.Add(new Grid { ColumnDefinitions = new ColumnDefinitions("*,360"), Children = { sol, sag } });
        Govde.Content = kok;

        _tip.SelectionChanged += TipDegisti;
        _sablon.SelectionChanged += SablonDegisti;
        _kolonlar.SelectionChanged += KolonDegisti;
        tasarimci.Degisti += Degisti;
        Opened += Acildi;
        // Tunnel routing lets the shortcuts reach TusTuneli before the surfaces and the grid.
        AddHandler(KeyDownEvent, TusTuneli, Avalonia.Interactivity.RoutingStrategies.Tunnel);
        // Puts the new-template entry in the picker and brings every view in step with the model.
        SablonlariDoldur();
    }

    /// <summary>
    /// Builds a toolbar button with a 16-pixel icon, plus optional localized text, style class and
    /// tooltip; the click awaits the given task.
    /// </summary>
    private static Button SimgeliDugme(string simge, string? metin, Func<Task> tik,
        string? sinif = null, string? ipucu = null)
    {
        var icerik = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        icerik.Children.Add(new TbIcon { IconKey = simge, Size = 16, VerticalAlignment = VerticalAlignment.Center });
        if (metin is not null)
        {
            icerik.Children.Add(new TextBlock { Text = Loc.Get(metin), VerticalAlignment = VerticalAlignment.Center });
        }
        var d = new Button { Content = icerik, VerticalAlignment = VerticalAlignment.Center };
        if (sinif is not null) { d.Classes.Add(sinif); }
        if (ipucu is not null) { ToolTip.SetTip(d, Loc.Get(ipucu)); }
        d.Click += async (_, _) => await tik();
        return d;
    }

    /// <summary>
    /// Wraps a synchronous action as a completed Task so it fits the Func&lt;Task&gt; that
    /// SimgeliDugme expects.
    /// </summary>
    private static Task Tus(Action is_)
    {
        is_();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Same as the overload above for calls that return a value, such as bool results; the value is
    /// discarded.
    /// </summary>
    private static Task Tus<T>(Func<T> is_)
    {
        is_();
        return Task.CompletedTask;
    }

    private static Border Ayrac()
    {
        return new Border
        {
            Width = 1,
            Height = 24,
            Margin = new Thickness(4, 0),
            VerticalAlignment = VerticalAlignment.Center,
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
        };
    }

    private static Border Kutucuk(Control icerik, double ust = 0)
    {
        return new Border
        {
            Margin = new Thickness(0, ust, 0, 0),
            Padding = new Thickness(10),
            CornerRadius = new CornerRadius(8),
            BorderThickness = new Thickness(1),
            Child = icerik,
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
        };
    }

    /// <summary>
    /// Creates the header strip for one band, with the upper-cased name on the left and a text
    /// docked right that later shows the band height. Both controls are stored under the band key
    /// so Degisti can restyle them.
    /// </summary>
    private Button Serit(string secim, string adAnahtari)
    {
        var yuk = new TextBlock { FontSize = 10, VerticalAlignment = VerticalAlignment.Center };
        DockPanel.SetDock(yuk, Dock.Right);
        var ic = new DockPanel();
        ic.Children.Add(yuk);
        ic.Children.Add(new TextBlock { Text = Loc.Get(adAnahtari).ToUpper(Tr), FontSize = 10, FontWeight = FontWeight.Bold,
            VerticalAlignment = VerticalAlignment.Center });
        var d = new Button { Content = ic, HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Padding = new Thickness(8, 2), CornerRadius = new CornerRadius(0), MinHeight = 0 };
        d.Classes.Add("subtle");
        d.Click += (_, _) => tasarimci.BantSec(secim);
        _seritler[secim] = d;
        _seritYukleri[secim] = yuk;
        return d;
    }

    private void Degisti()
    {
        var t = tasarimci.Tasarim;
        // Strip width follows the design's content width times a fixed factor and the zoom, so at
        // zoom 1.4 the strips are 1.4 times as wide as at 1.0.
        var belgeGenislik = t.IcerikGenisligi * 3.7795275590551185 * yakinlik;
        foreach (var y in _yuzeyler)
        {
            y.Yakinlik = yakinlik;
            y.Tazele();
        }
        foreach (var (secim, d) in _seritler)
        {
            d.Width = belgeGenislik;
            var secili = tasarimci.SeciliBant == secim;
            // Exactly one strip, the selected band's, gets the accent class; the others fall back
            // to subtle.
            d.Classes.Set("accent", secili);
            d.Classes.Set("subtle", !secili);
            var band = t.Bant(secim);
            // Bands missing from the design show an empty height text.
            _seritYukleri[secim].Text = band is null ? "" : $"{EvrakTasarimi.Sayi(band.YukMm)} mm";
        }
        _geriAl.IsEnabled = tasarimci.GeriAlinabilir;
        _yinele.IsEnabled = tasarimci.Yinelenebilir;
        // Zoom label as a whole percentage, for example 1.4 becomes "%140".
        _yakinlikYazisi.Text = "%" + Math.Round(yakinlik * 100).ToString(CultureInfo.InvariantCulture);
        _ozet.Text = EvrakTasarimcisi.Ozet(tasarimci.Tip, t);
        var mevcut = sablonlar.FirstOrDefault(s => s.Uid == sablonUid);
        // Set-default is offered only for a saved template that is not already the default.
        _varsayilan.IsVisible = sablonUid is not null && mevcut?.Varsayilan != true;
        _sil.IsVisible = sablonUid is not null;
        // The panel rebuild is deferred at background priority, so many quick changes, such as
        // dragging, cause one rebuild after they settle.
        if (panelBekliyor) { return; }
        panelBekliyor = true;
        Avalonia.Threading.Dispatcher.UIThread.Post(PaneliTazele, Avalonia.Threading.DispatcherPriority.Background);
    }

    /// <summary>
    /// Public so it can also be run directly; it clears the pending flag first so any later change
    /// can queue a fresh refresh.
    /// </summary>
    public void PaneliTazele()
    {
        panelBekliyor = false;
        var nesne = EvrakOzellikNesneleri.Kur(tasarimci);
        // The key combines the property object's type, the selections and the reference identity
        // of the design object. Loading a new design therefore forces a rebind even when the
        // selection looks the same.
        var anahtar = $"{nesne?.GetType().Name}|{tasarimci.SeciliBant}|{tasarimci.SeciliId}|{tasarimci.SeciliKolonId}|{RuntimeHelpers.GetHashCode(tasarimci.Tasarim)}";
        if (anahtar == nesneAnahtari)
        {
            // Same target as before: only values are reread, which keeps the grid's current state
            // instead of rebuilding it.
            _ozellik.RefreshValues();
        }
        else
        {
            nesneAnahtari = anahtar;
            _ozellik.SelectedObject = nesne;
        }

        var bant = tasarimci.SeciliBant;
        var tabloMu = bant == "tablo";
        // Title priority: selected element, then selected column, then the table band, then
        // another band, and finally the whole document.
        _panelBasligi.Text = (tasarimci.Secili is not null ? Loc.Get("EvrakTasarim.ElemanOzellikleri")
            : tasarimci.SeciliKolon is not null ? Loc.Get("EvrakTasarim.KolonOzellikleri")
            : tabloMu ? Loc.Get("EvrakTasarim.Bant.tablo")
            : bant is not null ? Loc.Format("EvrakTasarim.BantOzellikleri", Loc.Get("EvrakTasarim.BantAdi." + bant))
            : Loc.Get("EvrakTasarim.BelgeOzellikleri")).ToUpper(Tr);

        _elemanDugmeleri.IsVisible = tasarimci.Secili is not null;
        _kolonBolumu.IsVisible = tabloMu;
        if (tabloMu)
        {
            // Refilling the column list would otherwise raise KolonDegisti and change the column
            // selection.
            dolduruluyor = true;
            var kolonSecenekleri = tasarimci.Tasarim.Tablo.Kolonlar
                .Select(k => new Secenek(k.Id, KolonSatiri(k)))
                .ToList();
            _kolonlar.ItemsSource = kolonSecenekleri;
            _kolonlar.SelectedItem = kolonSecenekleri.FirstOrDefault(s => s.Deger == tasarimci.SeciliKolonId);
            dolduruluyor = false;
            _kolonOzeti.Text = EvrakTasarimcisi.KolonOzeti(tasarimci.Tasarim);
            _kolonOzeti.FontWeight = tasarimci.KolonlarTasiyor ? FontWeight.Bold : FontWeight.Normal;
            _kolonOzeti.Opacity = tasarimci.KolonlarTasiyor ? 1 : 0.7;
            _kolonUyarisi.IsVisible = tasarimci.KolonlarTasiyor;
            // Index of the selected column, or -1 when none is selected. With three columns and
            // the last one selected (index 2), left and delete are enabled and right is disabled.
            var sira = tasarimci.Tasarim.Tablo.Kolonlar.FindIndex(k => k.Id == tasarimci.SeciliKolonId);
            _kolonSol.IsEnabled = sira > 0;
            _kolonSag.IsEnabled = sira >= 0 && sira < tasarimci.Tasarim.Tablo.Kolonlar.Count - 1;
            _kolonSil.IsEnabled = sira >= 0;
        }

        // The help note appears only when no element is selected and the table band is not active.
        _not.Text = tasarimci.Secili is null && !tabloMu
            ? (bant is not null ? Loc.Get("EvrakTasarim.BantNotu") : Loc.Get("EvrakTasarim.BelgeNotu"))
            : "";
        _notKutusu.IsVisible = _not.Text.Length > 0;
    }

    /// <summary>
    /// Builds a column's list row: its own header when non-empty, otherwise the field label from
    /// KalemAlanlari or the raw Alan, then the width in mm.
    /// </summary>
    internal static string KolonSatiri(EvrakKolonu k)
    {
        ArgumentNullException.ThrowIfNull(k);
        var temel = EvrakSabitleri.KalemAlanlari.FirstOrDefault(a => a.Anahtar == k.Alan).Etiket ?? k.Alan;
        return (k.Baslik.Length > 0 ? k.Baslik : temel) + " · " + EvrakTasarimi.Sayi(k.GenislikMm) + " mm";
    }

    private void YakinlikDegistir(double adim)
    {
        // Rounding to two decimals keeps repeated 0.2 steps from drifting, so the limits are hit
        // exactly. For example, 2.8 + 0.2 gives 3.0, and a further step stays clamped at 3.0.
        yakinlik = Math.Round(Math.Clamp(yakinlik + adim, EnAzYakinlik, EnCokYakinlik), 2);
        Degisti();
    }

    public EvrakElemani ElemanEkle(string tur) => tasarimci.ElemanEkle(tur);

    public bool TusIsle(Key tus, KeyModifiers ek)
    {
        // Either Ctrl or Meta counts as the command modifier, so the shortcuts work on every
        // platform.
        var dok = ek.HasFlag(KeyModifiers.Control) || ek.HasFlag(KeyModifiers.Meta);
        var t = tus switch
        {
            Key.Back or Key.Delete => EtiketTusu.Sil,
            Key.Escape => EtiketTusu.Vazgec,
            Key.Left => EtiketTusu.Sola,
            Key.Right => EtiketTusu.Saga,
            Key.Up => EtiketTusu.Yukari,
            Key.Down => EtiketTusu.Asagi,
            Key.Z => EtiketTusu.GeriAl,
            Key.Y => EtiketTusu.Yinele,
            Key.D => EtiketTusu.Cogalt,
            _ => EtiketTusu.Yok,
        };
        // Undo, redo and duplicate need the modifier, so a plain Z, Y or D is left unhandled.
        // Unmapped keys also return false so other controls still receive them.
        if (t == EtiketTusu.Yok || (t is EtiketTusu.GeriAl or EtiketTusu.Yinele or EtiketTusu.Cogalt) && !dok)
        {
            return false;
        }
        return tasarimci.Tus(t, dok, ek.HasFlag(KeyModifiers.Shift));
    }

    /// <summary>
    /// Tunnel-phase key handler: it passes on keys while typing in a text box or while a combo
    /// drop-down is open.
    /// </summary>
    private void TusTuneli(object sender, KeyEventArgs e)
    {
        if (e.Handled || FocusManager?.GetFocusedElement() is TextBox || _sablon.IsDropDownOpen || _tip.IsDropDownOpen)
        {
            return;
        }
        // When a list has focus and no element is selected, arrow keys are left to move through
        // the list.
        if (FocusManager?.GetFocusedElement() is ListBoxItem or ListBox && tasarimci.Secili is null)
        {
            return;
        }
        if (TusIsle(e.Key, e.KeyModifiers))
        {
            e.Handled = true;
        }
    }

    /// <summary>
    /// Unknown types are ignored. Otherwise the old type's templates are dropped and the default
    /// design is shown before the server list for the new type is loaded.
    /// </summary>
    public async Task TipDegistirAsync(string tip)
    {
        if (!EvrakSabitleri.Tanir(tip))
        {
            return;
        }
        sablonlar = [];
        sablonUid = null;
        _ad.Text = Loc.Get("EvrakTasarim.YeniSablonAdi");
        tasarimci.Yukle(tip, EvrakTasarimi.Varsayilan(tip));
        dolduruluyor = true;
        // Guarded by dolduruluyor so setting the combo does not re-enter TipDegisti.
        _tip.SelectedItem = (_tip.ItemsSource as IEnumerable<Secenek>)?.FirstOrDefault(s => s.Deger == tip);
        dolduruluyor = false;
        SablonlariDoldur();
        await YukleAsync();
    }

    public async Task YukleAsync()
    {
        var e = Evrak;
        if (e is null)
        {
            Band.Show(Loc.Get("EvrakTasarim.Cevrimdisi"), MessageSeverity.Info);
            return;
        }
        if (!await SablonlariOkuAsync(e))
        {
            return;
        }
        // Opens the default template if there is one, otherwise the first one. With an empty list,
        // only the combo is rebuilt and it keeps the new-template entry.
        var secilecek = sablonlar.FirstOrDefault(s => s.Varsayilan) ?? sablonlar.FirstOrDefault();
        if (secilecek is not null)
        {
            SablonSec(secilecek.Uid);
        }
        else
        {
            SablonlariDoldur();
        }
    }

    /// <summary>
    /// The type is captured before the await. If the user switches type while the request runs, the
    /// reply is discarded and false is returned.
    /// </summary>
    private async Task<bool> SablonlariOkuAsync(EvrakIslemleri e)
    {
        var tip = tasarimci.Tip;
        Mesgul.IsBusy = true;
        try
        {
            var liste = await e.SablonlariListeleAsync(tip);
            if (tip != tasarimci.Tip)
            {
                return false;
            }
            sablonlar = liste;
            return true;
        }
        catch (Exception hata) when (hata is not OutOfMemoryException)
        {
            HataKaydi.Yakala(hata);
            Band.Show(Loc.Format("EvrakTasarim.Yuklenemedi", hata.Message), MessageSeverity.Error);
            return false;
        }
        finally
        {
            Mesgul.IsBusy = false;
            // The combo is rebuilt in every outcome, so it always matches whatever list is
            // current.
            SablonlariDoldur();
        }
    }

    private void SablonlariDoldur()
    {
        dolduruluyor = true;
        // The empty value marks the "new template" entry, which is always first.
        var secenekler = new List<Secenek> { new("", Loc.Get("EvrakTasarim.YeniSablon")) };
        secenekler.AddRange(sablonlar.Select(s => new Secenek(s.Uid, s.Etiket)));
        _sablon.ItemsSource = secenekler;
        // When the current uid is not in the list, selection falls back to the new-template entry.
        _sablon.SelectedItem = secenekler.FirstOrDefault(s => s.Deger == (sablonUid ?? "")) ?? secenekler[0];
        dolduruluyor = false;
        Degisti();
    }

    /// <summary>
    /// Uids not in the current list are ignored; otherwise the stored design is parsed with Coz and
    /// replaces the canvas content.
    /// </summary>
    public void SablonSec(string uid)
    {
        var sablon = sablonlar.FirstOrDefault(s => s.Uid == uid);
        if (sablon is null)
        {
            return;
        }
        sablonUid = sablon.Uid;
        _ad.Text = sablon.Ad;
        tasarimci.Yukle(tasarimci.Tip, EvrakTasarimi.Coz(tasarimci.Tip, sablon.Tasarim));
        SablonlariDoldur();
    }

    public void YeniSablon()
    {
        sablonUid = null;
        _ad.Text = Loc.Get("EvrakTasarim.YeniSablonAdi");
        tasarimci.Yukle(tasarimci.Tip, EvrakTasarimi.Varsayilan(tasarimci.Tip));
        SablonlariDoldur();
    }

    public async Task<bool> KaydetAsync()
    {
        (string, bool, string) girdi;
        try
        {
            // Input is checked before the offline test, so an invalid name is reported even
            // without a connection.
            girdi = EvrakSablonKaydi.Girdi(_ad.Text, tasarimci.Tasarim,
                sablonlar.FirstOrDefault(s => s.Uid == sablonUid), sablonlar.Count);
        }
        catch (ArgumentException)
        {
            Band.Show(Loc.Get("EvrakTasarim.AdGerekli"), MessageSeverity.Error);
            return false;
        }
        var e = Evrak;
        if (e is null)
        {
            CevrimiciMi();
            return false;
        }
        // Captured before the save, because a successful save assigns sablonUid and would hide
        // whether this was an update or a creation.
        var guncelleme = sablonUid is not null;
        var tip = tasarimci.Tip;
        EvrakSablonu? kayit = null;
        if (!await SunucuAsync(async () =>
            {
                kayit = await e.SablonKaydetAsync(tip, sablonUid, girdi.Item1, girdi.Item2, girdi.Item3);
            }, "EvrakTasarim.Kaydedilemedi"))
        {
            return false;
        }
        // Reached only after SunucuAsync succeeded, which means the lambda ran and assigned kayit.
        // Taking its uid keeps a newly created template selected after the list reloads.
        sablonUid = kayit!.Uid;
        await SablonlariOkuAsync(e);
        Band.Show(Loc.Get(guncelleme ? "EvrakTasarim.Guncellendi" : "EvrakTasarim.Kaydedildi"), MessageSeverity.Success);
        return true;
    }

    public async Task<bool> SilAsync()
    {
        var uid = sablonUid;
        if (uid is null)
        {
            return false;
        }
        var e = Evrak;
        if (e is null)
        {
            CevrimiciMi();
            return false;
        }
        // Uses the injected confirmation when one is set, otherwise a warning box owned by this
        // dialog.
        var onay = SilOnayi is { } sor
            ? await sor()
            : await TbMessageBox.ConfirmAsync(this, Loc.Get("EvrakTasarim.Sil"), Loc.Get("EvrakTasarim.SilSoru"), MessageSeverity.Warning);
        if (!onay)
        {
            return false;
        }
        if (!await SunucuAsync(() => e.SablonSilAsync(tasarimci.Tip, uid), "EvrakTasarim.Silinemedi"))
        {
            return false;
        }
        // The canvas switches to a new default design before the list reload, so the deleted
        // template is no longer referenced.
        YeniSablon();
        await SablonlariOkuAsync(e);
        Band.Show(Loc.Get("EvrakTasarim.Silindi"), MessageSeverity.Success);
        return true;
    }

    public async Task<bool> VarsayilanYapAsync()
    {
        var uid = sablonUid;
        if (uid is null)
        {
            return false;
        }
        var e = Evrak;
        if (e is null)
        {
            CevrimiciMi();
            return false;
        }
        if (!await SunucuAsync(() => e.SablonVarsayilanYapAsync(tasarimci.Tip, uid), "EvrakTasarim.Atanamadi"))
        {
            return false;
        }
        // Re-reading refreshes the Varsayilan flags, which hides the set-default button for this
        // template.
        await SablonlariOkuAsync(e);
        Band.Show(Loc.Get("EvrakTasarim.VarsayilanAtandi"), MessageSeverity.Success);
        return true;
    }

    /// <summary>
    /// Runs one server call with the busy indicator on. Only TicariHatasi,
    /// InvalidOperationException and HttpRequestException become a band message and false; other
    /// exceptions propagate.
    /// </summary>
    private async Task<bool> SunucuAsync(Func<Task> is_, string hataAnahtari)
    {
        Mesgul.IsBusy = true;
        try
        {
            await is_();
            return true;
        }
        catch (Exception hata) when (hata is TicariHatasi or InvalidOperationException or HttpRequestException)
        {
            HataKaydi.Yakala(hata);
            Band.Show(Loc.Format(hataAnahtari, hata.Message), MessageSeverity.Error);
            return false;
        }
        finally
        {
            Mesgul.IsBusy = false;
        }
    }

    public EvrakOnizlemeDialog OnizlemeKur()
    {
        // One sample print is built and shared by the preview, print and save actions.
        var basim = tasarimci.OrnekBasim();
        // Declared first so the save lambda can capture the dialog as the file-picker owner; the
        // lambda only runs after the assignment.
        EvrakOnizlemeDialog? d = null;
        d = new EvrakOnizlemeDialog(basim,
            async () => await YazdirAsync(basim),
            async () => await PdfKaydetAsync(d!, basim));
        return d;
    }

    private async Task OnizleAsync()
    {
        await OnizlemeKur().ShowDialog(this);
    }

    public async Task<bool> YazdirAsync(EvrakBasimi basim)
    {
        ArgumentNullException.ThrowIfNull(basim);
        string? yol = null;
        // Writes the sample to a PDF file, then hands its path to PdfAcici. The success message
        // includes that path.
        var sonuc = await CalistirAsync(() =>
        {
            yol = EvrakCizici.PdfDosyasi(basim);
            PdfAcici(yol);
            return Task.CompletedTask;
        }, null);
        if (sonuc)
        {
            Band.Show(Loc.Format("EvrakTasarim.PdfAcildi", yol ?? ""), MessageSeverity.Success);
        }
        return sonuc;
    }

    private async Task PdfKaydetAsync(TopLevel sahip, EvrakBasimi basim)
    {
        // Suggested name joins the document kind and the local time as yyyyMMdd-HHmm.
        var dosya = await sahip.StorageProvider.SaveFilePickerAsync(new FilePickerSaveOptions
        {
            SuggestedFileName = $"evrak-sablonu-{basim.Tasarim.Evrak}-{DateTime.Now.ToString("yyyyMMdd-HHmm", CultureInfo.InvariantCulture)}.pdf",
            DefaultExtension = "pdf",
            FileTypeChoices = [new FilePickerFileType("PDF") { Patterns = ["*.pdf"] }],
        });
        // A null result means the picker was cancelled, so nothing is written.
        if (dosya is null)
        {
            return;
        }
        // The stream stays open only while the PDF is written and is disposed when the method
        // ends.
        await using var akis = await dosya.OpenWriteAsync();
        EvrakCizici.PdfYaz(akis, basim);
        Band.Show(Loc.Format("EvrakTasarim.PdfYazildi", dosya.Name), MessageSeverity.Success);
    }

    private async void TipDegisti(object _, SelectionChangedEventArgs _1)
    {
        // Ignores combo fills and a reselection of the type already loaded.
        if (dolduruluyor || _tip.SelectedItem is not Secenek s || s.Deger == tasarimci.Tip)
        {
            return;
        }
        await TipDegistirAsync(s.Deger);
    }

    private void SablonDegisti(object _, SelectionChangedEventArgs _1)
    {
        if (dolduruluyor || _sablon.SelectedItem is not Secenek s)
        {
            return;
        }
        // The empty value is the new-template entry.
        if (s.Deger == "")
        {
            YeniSablon();
        }
        else
        {
            SablonSec(s.Deger);
        }
    }

    private async Task KaydetTik() { await KaydetAsync(); }

    private async Task VarsayilanTik() { await VarsayilanYapAsync(); }

    private async Task SilTik() { await SilAsync(); }

    private Task GeriAlTik() => Tus(() => tasarimci.GeriAl());
    private Task YineleTik() => Tus(() => tasarimci.Yinele());
    private Task UzaklasTik() => Tus(() => YakinlikDegistir(-YakinlikAdimi));
    private Task YakinlasTik() => Tus(() => YakinlikDegistir(YakinlikAdimi));

    /// <summary>
    /// Places a band's strip directly above its surface and registers the surface so Degisti
    /// applies zoom and refreshes it.
    /// </summary>
    private void SeritVeYuzeyEkle(string secim, string adAnahtari, EvrakYuzeyi yuzey, StackPanel kagit)
    {
        kagit.Children.Add(Serit(secim, adAnahtari));
        kagit.Children.Add(yuzey);
        _yuzeyler.Add(yuzey);
    }

    private Task KopyalaTik() => Tus(() =>
    {
        var e = tasarimci.Secili;
        // The band lookup assumes a selected element always has a selected band.
        return e is null ? null : tasarimci.ElemanKopyala(tasarimci.SeciliBant!, e.Id);
    });
    private Task ElemanSilTik() => Tus(() => tasarimci.Secili is { } e && tasarimci.ElemanSil(tasarimci.SeciliBant!, e.Id));

    private void KolonDegisti(object _, SelectionChangedEventArgs _1)
    {
        // Skipping the current column avoids reselecting what the designer already holds.
        if (dolduruluyor || _kolonlar.SelectedItem is not Secenek s || s.Deger == tasarimci.SeciliKolonId)
        {
            return;
        }
        tasarimci.KolonSec(s.Deger);
    }

    /// <summary>
    /// Each column action runs only when a column is selected; otherwise the pattern is false and
    /// nothing is called.
    /// </summary>
    private Task KolonSolaTik() => Tus(() => tasarimci.SeciliKolonId is { } uid && tasarimci.KolonTasi(uid, -1));
    private Task KolonSagaTik() => Tus(() => tasarimci.SeciliKolonId is { } uid && tasarimci.KolonTasi(uid, 1));
    private Task KolonSilTik() => Tus(() => tasarimci.SeciliKolonId is { } uid && tasarimci.KolonSil(uid));
    private Task KolonEkleTik() => Tus(() => tasarimci.KolonEkle());
    /// <summary>
    /// Loads templates when the dialog opens without awaiting; failures are handled inside
    /// YukleAsync.
    /// </summary>
    private void Acildi(object _, EventArgs _1) { _ = YukleAsync(); }

    /// <summary>
    /// Combo and list item: Deger is the key compared in code, and Metin is the displayed text.
    /// </summary>
    private sealed record Secenek(string Deger, string Metin);
}
