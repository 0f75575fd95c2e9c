/*
 * Builds and runs the label template designer window. The constructor lays out a file strip
 * (template picker, name, save, default, delete), a tool strip that adds elements, an edit strip
 * with undo, redo and zoom, a design surface framed by rulers, and a property panel. All editing
 * goes through the shared model _tasarimci, and its Degisti event lands in Degisti, which syncs the
 * rulers, zoom text, summary and button states, then queues one deferred property-panel refresh.
 * Templates come from the server into _sablonlar, SablonlariDoldur rebuilds the picker, and
 * SablonSec or YeniSablon loads a design into the model. Save, delete and set-default go through
 * SunucuAsync and then reload the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Threading;

using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Properties;
using BilesenSeti.Theme;

using NorsaVio.Uygulama.Etiket;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Etiket şablonu tasarımcısı. Solda sayfa yüzeyi + cetveller, sağda PropertyGrid ile
/// düzenlenen seçili eleman, üstte dosya/araç/düzen şeridi.
/// </summary>
public sealed class EtiketTasarimcisiDialog : ArkaOfisDialog
{
    /// <summary>
    /// Lower zoom bound used by YakinlikDegistir's clamp. Stepping down from 1.0 by 0.5 gives 0.5,
    /// which is clamped back to 1.
    /// </summary>
    private const double EnAzYakinlik = 1d;

    /// <summary>
    /// Upper zoom bound for the same clamp. From 7.5 a +0.5 step reaches 8, and a further step
    /// stays at 8.
    /// </summary>
    private const double EnCokYakinlik = 8d;

    /// <summary>
    /// Turkish culture used to upper-case the panel title, so that a lowercase i becomes the dotted
    /// capital İ rather than a plain I.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Silme onayı; atanmamışsa onay kutusu sorulur.
    /// </summary>
    internal Func<Task<bool>>? SilOnayi { get; set; }

    /// <summary>
    /// Kayıtlı aygıt adından (yoksa null) etiket yazıcısını üretir.
    /// </summary>
    internal Func<string?, IEtiketYazicisi> YaziciFabrikasi { get; set; } = aygit => EtiketListesiDialog.VarsayilanYazici(aygit);

    /// <summary>
    /// Builds the whole control tree once and wires the model, the Opened load and the keyboard
    /// tunnel. No server call happens here.
    /// </summary>
    public EtiketTasarimcisiDialog(Kabuk kabuk) : base(kabuk, "EtiketTasarim.Baslik", 1200, 760)
    {
        // The model must exist before the surface is created and before Degisti is subscribed,
        // because both use this same instance.
        _tasarimci = new EtiketTasarimcisi();

        Title = Loc.Get("EtiketTasarim.Baslik");

        Width = 1200;

        Height = 760;

        CanResize = true;

        // Items are SablonSecenegi records. The picker displays their Metin, and the handler below
        // reads their Uid.
        _sablon = new ComboBox { MinWidth = 220, DisplayMemberBinding = new Avalonia.Data.Binding(nameof(SablonSecenegi.Metin)) };

        _sablon.SelectionChanged += (a, b) =>

        {

            // SablonlariDoldur raises this flag while it replaces ItemsSource and SelectedItem.
            // Without the guard, a programmatic selection would call SablonSec, which calls
            // SablonlariDoldur again, and the design would keep reloading.
            if (_sablonDolduruluyor ||

                _sablon.SelectedItem is not SablonSecenegi secenek)

            {

                return;

            }



            // An empty Uid marks the "new template" entry that SablonlariDoldur always puts first.
            if (secenek.Uid.Length == 0)

            {

                YeniSablon();

            }

            else

            {

                SablonSec(secenek.Uid);

            }

        };



        _ad = new TextBox { Watermark = Loc.Get("EtiketTasarim.AdAlani"), Width = 220 };

        // Save, set-default and delete are async. The click handler built by SimgeliDugme awaits
        // them on the UI context.
        _kaydet = SimgeliDugme("ContentSave", "Etiket.Kaydet", async () => await KaydetAsync(),

            sinif: "primary", ipucu: "EtiketTasarim.Kaydet.Ipucu");

        _varsayilan = SimgeliDugme("Star", "EtiketTasarim.VarsayilanYap", async () => await VarsayilanYapAsync(),

            ipucu: "EtiketTasarim.Varsayilan.Ipucu");

        _sil = SimgeliDugme("Delete", "Etiket.Sil", async () => await SilAsync(), ipucu: "EtiketTasarim.Sil.Ipucu");



        // Each key serves two purposes: it is the element type passed to ElemanEkle, and it is the
        // lookup key for AracSimgesi. Each value is the localization key for the button caption.
        Dictionary<string, string> araclar = new(StringComparer.OrdinalIgnoreCase)
        {
            ["alan"] = "Etiket.Alan",
            ["metin"] = "Etiket.Metin",
            ["fiyat"] = "Etiket.Fiyat",
            ["barkod"] = "Etiket.Barkod",
            ["karekod"] = "Etiket.Karekod",
            ["kutu"] = "Etiket.Kutu"
        };

        StackPanel arac = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center };
        StackPanel eleman = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center };
        StackPanel duzen = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center };

        // Each tool button is also kept in _araclar, so Degisti can enable or disable all of them
        // together.
        foreach ((string tur, string etiket) in araclar)
        {
            StackPanel icerik = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
            icerik.Children.Add(new TbIcon { IconKey = AracSimgesi(tur), Size = 16, VerticalAlignment = VerticalAlignment.Center });
            icerik.Children.Add(new TextBlock { Text = Loc.Get(etiket), VerticalAlignment = VerticalAlignment.Center });
            Button dugme = new Button { Content = icerik, VerticalAlignment = VerticalAlignment.Center };
            dugme.Click += (_, _) => ElemanEkle(tur);
            _araclar.Add(dugme);
            arac.Children.Add(dugme);
        }

        // Copies the selected element. With no selection the lambda returns null and nothing
        // happens; Tus<T> discards the result.
        eleman.Children.Add(SimgeliDugme("Copy", "Etiket.Kopyala", () => Tus(() =>
        {
            string? id = _tasarimci.SeciliId;
            return id is null ? null : _tasarimci.ElemanKopyala(id);
        }), ipucu: "EtiketTasarim.Kopyala.Ipucu"));

        // Deletes the selected element only when there is a selection; the && short-circuits
        // before ElemanSil when id is null.
        eleman.Children.Add(SimgeliDugme("Delete", "Etiket.Sil", () => Tus(() =>
        {
            string? id = _tasarimci.SeciliId;
            return id is not null && _tasarimci.ElemanSil(id);
        }), ipucu: "EtiketTasarim.ElemanSil.Ipucu"));

        // Undo and redo are icon-only buttons. Degisti sets their IsEnabled from GeriAlinabilir
        // and Yinelenebilir after every change.
        _geriAl = SimgeliDugme("ArrowLeft", null, () => Tus(() => _tasarimci.GeriAl()),
            sinif: "command-pill", ipucu: "EtiketTasarim.GeriAl.Ipucu");
        _yinele = SimgeliDugme("ArrowRight", null, () => Tus(() => _tasarimci.Yinele()),
            sinif: "command-pill", ipucu: "EtiketTasarim.Yinele.Ipucu");

        duzen.Children.Add(_geriAl);
        duzen.Children.Add(_yinele);
        duzen.Children.Add(Ayrac());

        // The fixed width keeps the strip from shifting as the text changes, for example from
        // "%100" to "%800".
        _yakinlik = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Width = 44, TextAlignment = TextAlignment.Center };
        // Zoom steps are 0.5 in either direction. YakinlikDegistir clamps the result to
        // [EnAzYakinlik, EnCokYakinlik].
        duzen.Children.Add(SimgeliDugme("Minus", null, () => Tus(() => YakinlikDegistir(-0.5)),
            sinif: "command-pill", ipucu: "EtiketTasarim.Yakinlik.Dusur.Ipucu"));
        duzen.Children.Add(_yakinlik);
        duzen.Children.Add(SimgeliDugme("Plus", null, () => Tus(() => YakinlikDegistir(0.5)),
            sinif: "command-pill", ipucu: "EtiketTasarim.Yakinlik.Artir.Ipucu"));

        Avalonia.Controls.Border dosya = new Avalonia.Controls.Border
        {
            Padding = new Thickness(8),
            CornerRadius = new CornerRadius(10),
            BorderThickness = new Thickness(1),
            Child = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 8,
                VerticalAlignment = VerticalAlignment.Center,
                Children =
                {
                    new TextBlock
                    {
                        Text = Loc.Get("EtiketTasarim.Sablon"),

                        VerticalAlignment = VerticalAlignment.Center

                    },

                    _sablon,

                    new TextBlock { Text = Loc.Get("Etiket.Ad"), VerticalAlignment = VerticalAlignment.Center },

                    _ad,

                    _kaydet,

                    _varsayilan,

                    _sil

                }
            }
        };
        // Bound as a dynamic resource so the border follows theme changes at runtime instead of
        // being fixed at construction.
        dosya.Bind(Avalonia.Controls.Border.BorderBrushProperty, new DynamicResourceExtension("Tb.Brush.Border"));

        Avalonia.Controls.Border yerlestir = Kutucuk(duzen);
        Avalonia.Controls.Border aracKutusu = Kutucuk(arac);

        _ozet = new TextBlock { FontSize = 12, VerticalAlignment = VerticalAlignment.Center };
        _ozet.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("Tb.Brush.TextSecondary"));

        _not = new TextBlock
        {
            FontSize = 12,
            Margin = new Thickness(16, 0, 16, 8),
            TextWrapping = Avalonia.Media.TextWrapping.Wrap
        };
        _not.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("Tb.Brush.TextSecondary"));

        // The note box stays hidden until there is note text. Visibility is recalculated from the
        // text length wherever the text is set.
        _notKutusu = new Avalonia.Controls.Border { Child = _not, IsVisible = false };

        StackPanel toolbarIcerigi = new StackPanel { Orientation = Orientation.Vertical, Spacing = 8 };
        toolbarIcerigi.Children.Add(dosya);
        toolbarIcerigi.Children.Add(new WrapPanel { Children = { aracKutusu, yerlestir, _ozet } });

        // Shares grid cell (1,1) with _tuval. Degisti shows exactly one of the two, depending on
        // the model's list-layout flag.
        _listeBilgi = new Avalonia.Controls.Border
        {
            [Grid.RowProperty] = 1,
            [Grid.ColumnProperty] = 1,
            Margin = new Thickness(16),
            Padding = new Thickness(16, 12),
            CornerRadius = new CornerRadius(8),
            BorderThickness = new Thickness(1),
            IsVisible = false,
            Child = new TextBlock
            {
                Text = Loc.Get("EtiketTasarim.ListeDuzeniBilgi"),
                TextWrapping = Avalonia.Media.TextWrapping.Wrap
            }
        };
        _listeBilgi.Bind(Avalonia.Controls.Border.BorderBrushProperty, new DynamicResourceExtension("Tb.Brush.Border"));

        // This starting scale is overwritten in Degisti with zoom multiplied by the same 96/72
        // ratio.
        _yatayCetvel = new TbRuler { Orientation = RulerOrientation.Horizontal, Scale = 96d / 72d, UnitSuffix = "mm" };
        _dikeyCetvel = new TbRuler { Orientation = RulerOrientation.Vertical, Scale = 96d / 72d, UnitSuffix = "mm" };

        // The surface is given the same model instance as the dialog, so both read and edit one
        // design.
        _yuzey = new EtiketTasarimYuzeyi(_tasarimci);
        _yuzey.HorizontalAlignment = HorizontalAlignment.Left;
        _yuzey.VerticalAlignment = VerticalAlignment.Top;

        _tuval = new Avalonia.Controls.Border
        {
            [Grid.RowProperty] = 1,
            [Grid.ColumnProperty] = 1,
            Child = _yuzey
        };

        _elemanDugmeleri = eleman;

        StackPanel ozellikKabugu = new StackPanel { Spacing = 8 };
        _panelBasligi = new TextBlock { Margin = new Thickness(16, 16, 16, 8), FontSize = 12 };
        _panelBasligi.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("Tb.Brush.TextSecondary"));

        _ozellik = new TbPropertyGrid { Host = new EtiketOzellikHostu(_tasarimci) };
        // Initial panel state, set before the first Degisti and PaneliTazele run: no element
        // buttons, and the label-level note for the model's starting design.
        _elemanDugmeleri.IsVisible = false;
        _not.Text = EtiketTasarimcisi.EtiketNotu(_tasarimci.Tasarim);
        _notKutusu.IsVisible = _not.Text.Length > 0;
        ozellikKabugu.Children.Add(_panelBasligi);
        ozellikKabugu.Children.Add(_elemanDugmeleri);
        ozellikKabugu.Children.Add(_notKutusu);

        // Three columns: the scrollable design area, a 6-unit splitter, and a property panel whose
        // initial width is 360.
        Grid ikili = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto,360"),
            Children =
            {
                new Avalonia.Controls.Border
                {
                    Margin = new Thickness(0, 16, 0, 16),
                    Child = new ScrollViewer
                    {
                        HorizontalScrollBarVisibility = Avalonia.Controls.Primitives.ScrollBarVisibility.Auto,
                        VerticalScrollBarVisibility = Avalonia.Controls.Primitives.ScrollBarVisibility.Auto,
                        Content = new Grid
                        {
                            RowDefinitions = new RowDefinitions("22,*"),
                            ColumnDefinitions = new ColumnDefinitions("22,*"),
                            Children =
                            {
                                new Avalonia.Controls.Border
                                {
                                    [Grid.ColumnProperty] = 1,
                                    HorizontalAlignment = HorizontalAlignment.Left,
                                    Child = _yatayCetvel
                                },
                                new Avalonia.Controls.Border
                                {
                                    [Grid.RowProperty] = 1,
                                    VerticalAlignment = VerticalAlignment.Top,
                                    Child = _dikeyCetvel
                                },
                                _tuval,
                                _listeBilgi
                            }
                        }
                    }
                },
                new GridSplitter
                {
                    [Grid.ColumnProperty] = 1,
                    Width = 6,
                    ResizeDirection = GridResizeDirection.Columns
                },
                new Avalonia.Controls.Border
                {
                    [Grid.ColumnProperty] = 2,
                    Margin = new Thickness(16),
                    Child = new Grid
                    {
                        RowDefinitions = new RowDefinitions("Auto,*"),
                        Children =
                        {
                            ozellikKabugu,
                            new Avalonia.Controls.Border
                            {
                                [Grid.RowProperty] = 1,
                                Child = _ozellik
                            }
                        }
                    }
                }
            }
        };

        DockPanel kok = new DockPanel();
        DockPanel.SetDock(toolbarIcerigi, Dock.Top);
        kok.Children.Add(toolbarIcerigi);
        kok.Children.Add(ikili);

        Govde.Content = kok;

        // Every model change, including those triggered from the surface or the property grid,
        // ends up in Degisti.
        _tasarimci.Degisti += Degisti;

        // Templates are loaded only once the window opens. The returned task is discarded rather
        // than awaited.
        Opened += (_, _) => _ = YukleAsync();

        // Tunnel routing lets shortcuts reach TusTuneli before child controls such as the property
        // grid handle them. TusTuneli itself skips text boxes and an open dropdown.
        AddHandler(KeyDownEvent, TusTuneli, RoutingStrategies.Tunnel);
    }

    /// <summary>
    /// Tool buttons collected in the constructor. Degisti toggles their IsEnabled, and
    /// AracKutusuAcik reads them.
    /// </summary>
    private readonly List<Avalonia.Controls.Button> _araclar = [];

    private readonly EtiketTasarimcisi _tasarimci;

    /// <summary>
    /// Last list read from the server, replaced as a whole on each successful read. It is empty
    /// before the first read and keeps its old contents if a read fails.
    /// </summary>
    private System.Collections.Generic.IReadOnlyList<NorsaVio.Uygulama.Etiket.EtiketSablonu> _sablonlar = [];

    /// <summary>
    /// Uid of the template being edited. Null means a new, unsaved template: save then creates
    /// rather than updates, and the default and delete buttons are hidden.
    /// </summary>
    private string? _sablonUid;

    /// <summary>
    /// True only while SablonlariDoldur resets the picker, so SelectionChanged ignores those
    /// programmatic changes.
    /// </summary>
    private bool _sablonDolduruluyor;

    /// <summary>
    /// Set when a PaneliTazele call has been posted but has not run yet, so that a burst of Degisti
    /// calls produces only one panel refresh.
    /// </summary>
    private bool _panelBekliyor;

    /// <summary>
    /// Identity key of the object last given to the property grid. PaneliTazele compares against it
    /// to choose between rebuilding the grid and only refreshing its values.
    /// </summary>
    private string? _nesneAnahtari;



    private readonly Avalonia.Controls.ComboBox _sablon;

    private readonly Avalonia.Controls.TextBox _ad;

    private readonly Avalonia.Controls.Button _kaydet, _varsayilan, _sil, _geriAl, _yinele;

    private readonly Avalonia.Controls.TextBlock _yakinlik;

    private readonly Avalonia.Controls.TextBlock _ozet;

    private readonly EtiketTasarimYuzeyi _yuzey;

    private readonly TbRuler _yatayCetvel;

    private readonly TbRuler _dikeyCetvel;

    private readonly Avalonia.Controls.Control _tuval;

    private readonly Avalonia.Controls.Border _listeBilgi;

    private readonly Avalonia.Controls.TextBlock _panelBasligi;

    private readonly TbPropertyGrid _ozellik;

    private readonly Avalonia.Controls.TextBlock _not;

    private readonly Avalonia.Controls.Border _notKutusu;

    private readonly Avalonia.Controls.StackPanel _elemanDugmeleri;


    public NorsaVio.Uygulama.Etiket.EtiketTasarimcisi Tasarimci => _tasarimci;

    public EtiketTasarimYuzeyi Yuzey => _yuzey;

    public TbPropertyGrid Ozellikler => _ozellik;

    public string? SablonUid => _sablonUid;

    /// <summary>
    /// A null TextBox text reads as an empty string. The setter writes straight into the name box
    /// without touching the model.
    /// </summary>
    public string SablonAdi
    {
        get => _ad.Text ?? "";
        set => _ad.Text = value;
    }

    public System.Collections.Generic.IReadOnlyList<NorsaVio.Uygulama.Etiket.EtiketSablonu> Sablonlar => _sablonlar;

    /// <summary>Bilgi çubuğu açıksa iletisi, değilse null.</summary>
    public string? BandMesaji => Band.IsOpen ? Band.Message : null;

    /// <summary>Şeritteki tasarım özeti.</summary>
    public string Ozet => _ozet.Text ?? "";

    /// <summary>Görünürse özellik panelindeki not, değilse boş.</summary>
    public string Not => _notKutusu.IsVisible ? _not.Text ?? "" : "";

    public string PanelBasligi => _panelBasligi.Text ?? "";

    public bool VarsayilanGorunur => _varsayilan.IsVisible;

    public bool SilGorunur => _sil.IsVisible;

    /// <summary>
    /// True only when every tool button is enabled. Degisti disables all of them together in list
    /// layout.
    /// </summary>
    public bool AracKutusuAcik => _araclar.All(a => a.IsEnabled);

    public bool TuvalGorunur => _tuval.IsVisible;

    public double Yakinlik => _yuzey.Yakinlik;

    /// <summary>
    /// Builds a new EtiketIslemleri on every access from the shell's channel. It is null when
    /// Islemler or the channel is missing, and every caller treats null as the offline case.
    /// </summary>
    private EtiketIslemleri? Etiket
    {
        get
        {
            if (Islemler is null)
            {
                return null;
            }

            TicariKanal? kanal = this.Kabuk?.Kanal;
            return kanal is null ? null : new EtiketIslemleri(kanal);
        }
    }

    /// <summary>Simgeli, isteğe bağlı metinli ve ipuçlu düğme kurar.</summary>
    private static Avalonia.Controls.Button SimgeliDugme(
        string simge, string? metin, System.Func<Task> tik, string? sinif = null, string? ipucu = null)
    {
        // Icon first, then an optional caption. Both the caption and the tooltip arguments are
        // localization keys, not display text.
        StackPanel icerik = new() { Orientation = Orientation.Horizontal, Spacing = 6 };
        icerik.Children.Add(new TbIcon { IconKey = simge, Size = 16, VerticalAlignment = VerticalAlignment.Center });
        if (metin is not null)
        {
            icerik.Children.Add(new TextBlock { Text = Loc.Get(metin), VerticalAlignment = VerticalAlignment.Center });
        }

        Button dugme = new() { Content = icerik, VerticalAlignment = VerticalAlignment.Center };
        if (sinif is not null)
        {
            dugme.Classes.Add(sinif);
        }

        if (ipucu is not null)
        {
            ToolTip.SetTip(dugme, Loc.Get(ipucu));
        }

        // The task is awaited with ConfigureAwait(true), so the action's continuation stays on the
        // UI thread, which is needed because it touches controls.
        dugme.Click += async (_, _) => await tik().ConfigureAwait(true);
        return dugme;
    }

    /// <summary>Eşzamanlı işlemi düğme tıklamasına uygun görev olarak çalıştırır.</summary>
    private static Task Tus(System.Action is_)
    {
        // Runs the action synchronously and returns a completed task, so synchronous commands fit
        // SimgeliDugme's Func<Task> parameter.
        is_();
        return Task.CompletedTask;
    }

    /// <summary>Sonuç döndüren eşzamanlı işlemi çalıştırır; sonuç kullanılmaz.</summary>
    private static Task Tus<T>(System.Func<T> is_)
    {
        // Same as the overload above for functions that return a value, such as ElemanSil's bool;
        // the value is dropped.
        _ = is_();
        return Task.CompletedTask;
    }

    /// <summary>Düğmeler arasındaki dikey bölme.</summary>
    private static Avalonia.Controls.Border Ayrac() => new()
    {
        Width = 1,
        Height = 24,
        Margin = new Thickness(4, 0),
        VerticalAlignment = VerticalAlignment.Center,
        [!Avalonia.Controls.Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Border")
    };

    /// <summary>Şerit içindeki çerçeveli düğme grubu.</summary>
    private static Avalonia.Controls.Border Kutucuk(Avalonia.Controls.Control icerik)
    {
        Avalonia.Controls.Border kutu = new()
        {
            Padding = new Thickness(10),
            CornerRadius = new CornerRadius(8),
            BorderThickness = new Thickness(1),
            Child = icerik
        };
        // The indexer binding makes the brush a dynamic resource, so the border follows theme
        // changes.
        kutu[!Avalonia.Controls.Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border");
        return kutu;
    }

    /// <summary>
    /// Maps a tool type to an icon key. The match is exact and case-sensitive, unlike the tool
    /// dictionary's comparer, and any unknown type falls back to "Minus".
    /// </summary>
    internal static string AracSimgesi(string tur) => tur switch
    {
        "alan" => "FormatAlignLeft",
        "metin" => "FormatText",
        "fiyat" => "Cash",
        "barkod" => "Barcode",
        "karekod" => "Qrcode",
        "kutu" => "SquareOutline",
        _ => "Minus"
    };

    /// <summary>
    /// Re-syncs every view that depends on the model or on zoom, and finally queues a deferred
    /// property-panel refresh. YakinlikDegistir and SablonlariDoldur also call it directly.
    /// </summary>
    private void Degisti()
    {
        NorsaVio.Uygulama.Etiket.EtiketTasarimi t = _tasarimci.Tasarim;
        bool liste = _tasarimci.ListeDuzeni;
        _yuzey.Tazele();
        // List layout hides the canvas, shows the info panel, and disables adding elements from
        // the tool buttons.
        _tuval.IsVisible = !liste;
        _listeBilgi.IsVisible = liste;
        foreach (Avalonia.Controls.Button dugme in _araclar)
        {
            dugme.IsEnabled = !liste;
        }

        // Ruler length is mm × Olcek + 1. For example, a 50 mm wide label with Olcek 4 gives a
        // horizontal ruler 201 wide. Ruler Scale is zoom × 96/72, so at zoom 2 it is about 2.667.
        double olcek = _yuzey.Olcek;
        _yatayCetvel.Scale = _dikeyCetvel.Scale = _yuzey.Yakinlik * 96d / 72d;
        _yatayCetvel.Width = t.GenislikMm * olcek + 1d;
        _dikeyCetvel.Height = t.YukseklikMm * olcek + 1d;
        // A single segment covering the label from 0 to its scaled length. The vertical ruler
        // below uses the height in the same way.
        _yatayCetvel.Segments =
        [
            new BilesenSeti.Controls.RulerSegment(0, t.GenislikMm * olcek)
        ];

        _dikeyCetvel.Segments =
        [
            new BilesenSeti.Controls.RulerSegment(0, t.YukseklikMm * olcek)
        ];

        // Zoom 1.5 becomes "%150". Rounding and invariant culture keep the label free of decimals
        // and culture-specific digits.
        _yakinlik.Text = "%" + Math.Round(_yuzey.Yakinlik * 100d).ToString(CultureInfo.InvariantCulture);

        _ozet.Text = NorsaVio.Uygulama.Etiket.EtiketTasarimcisi.Ozet(t);
        _geriAl.IsEnabled = _tasarimci.GeriAlinabilir;

        _yinele.IsEnabled = _tasarimci.Yinelenebilir;

        // May be null when _sablonUid is null or no longer appears in the list that was last read.
        NorsaVio.Uygulama.Etiket.EtiketSablonu? secili = _sablonlar.FirstOrDefault(
            s => s.Uid == _sablonUid);

        // Visible for a saved template that is not already the default. If the uid is set but its
        // record is missing, secili?.Varsayilan != true is still true, so the button shows.
        _varsayilan.IsVisible = _sablonUid is not null && secili?.Varsayilan != true;

        _sil.IsVisible = _sablonUid is not null;

        // Coalescing: the first call posts PaneliTazele at Background priority, and later calls
        // before it runs return here without posting again.
        if (_panelBekliyor)
        {
            return;
        }

        _panelBekliyor = true;
        Dispatcher.UIThread.Post(PaneliTazele, DispatcherPriority.Background);
    }

    /// <summary>Özellik ızgarasını, panel başlığını ve notu tazeler.</summary>
    public void PaneliTazele()
    {
        // The flag is cleared first, so any change made while the panel is being rebuilt posts a
        // new refresh instead of being skipped.
        _panelBekliyor = false;
        object? nesne = EtiketOzellikNesneleri.Kur(_tasarimci);
        // Nesne türü, seçim ya da tasarım değiştiyse ızgara yeniden kurulur; değilse yalnız değerler tazelenir
        string anahtar =
            $"{nesne?.GetType().Name}|{_tasarimci.SeciliId}|{RuntimeHelpers.GetHashCode(_tasarimci.Tasarim)}";
        if (anahtar != _nesneAnahtari)
        {
            _nesneAnahtari = anahtar;
            _ozellik.SelectedObject = nesne;
        }
        else
        {
            _ozellik.RefreshValues();
        }

        EtiketElemani? secili = _tasarimci.Secili;
        // With no selection the title names label properties, otherwise element properties.
        // Upper-casing uses the Turkish culture.
        _panelBasligi.Text =
            Loc.Get(secili is null ? "EtiketTasarim.EtiketOzellikleri" : "EtiketTasarim.ElemanOzellikleri").ToUpper(
                Tr);
        _elemanDugmeleri.IsVisible = secili is not null;

        // Three cases: no selection shows the label-level note from the model; a selected EAN13
        // barcode shows a warning; anything else gives empty text, which hides the note box.
        _not.Text = secili is null
            ? EtiketTasarimcisi.EtiketNotu(_tasarimci.Tasarim)
            : secili is BarkodElemani { Format: "EAN13" }
                ? Loc.Get("EtiketTasarim.Ean13Uyari")
                : "";
        _notKutusu.IsVisible = _not.Text.Length > 0;
    }

    /// <summary>
    /// Zoom lives on the surface, not in the model, so Degisti is called here to update the rulers
    /// and zoom label. For example, 7.8 + 0.5 is clamped to 8.
    /// </summary>
    private void YakinlikDegistir(double adim)
    {
        _yuzey.Yakinlik = System.Math.Clamp(_yuzey.Yakinlik + adim, EnAzYakinlik, EnCokYakinlik);

        Degisti();
    }

    /// <summary>Verilen türde eleman ekler; liste düzeninde eklenemezse uyarır.</summary>
    public NorsaVio.Uygulama.Etiket.EtiketElemani? ElemanEkle(string tur)
    {
        // A null result from the model means nothing was added. The user gets an information band,
        // and the caller receives null.
        NorsaVio.Uygulama.Etiket.EtiketElemani? eleman = _tasarimci.ElemanEkle(tur);
        if (eleman is null)
        {
            Band.Show(Loc.Get("EtiketTasarim.ListeEklenmez"), MessageSeverity.Info);
        }

        return eleman;
    }

    /// <summary>Tasarım kısayollarını işler; tuş işlendiyse true döner.</summary>
    public bool TusIsle(Key tus, KeyModifiers ek)
    {
        // Ctrl or Meta both count as the command modifier, so the same shortcuts work with Cmd on
        // macOS.
        bool etiket = ek.HasFlag(KeyModifiers.Control) || ek.HasFlag(KeyModifiers.Meta);
        NorsaVio.Uygulama.Etiket.EtiketTusu hedef = tus switch
        {
            Key.Z => NorsaVio.Uygulama.Etiket.EtiketTusu.GeriAl,
            Key.Y => NorsaVio.Uygulama.Etiket.EtiketTusu.Yinele,
            Key.D => NorsaVio.Uygulama.Etiket.EtiketTusu.Cogalt,
            Key.Back or Key.Delete => NorsaVio.Uygulama.Etiket.EtiketTusu.Sil,
            Key.Escape => NorsaVio.Uygulama.Etiket.EtiketTusu.Vazgec,
            Key.Left => NorsaVio.Uygulama.Etiket.EtiketTusu.Sola,
            Key.Right => NorsaVio.Uygulama.Etiket.EtiketTusu.Saga,
            Key.Up => NorsaVio.Uygulama.Etiket.EtiketTusu.Yukari,
            Key.Down => NorsaVio.Uygulama.Etiket.EtiketTusu.Asagi,
            _ => NorsaVio.Uygulama.Etiket.EtiketTusu.Yok
        };
        // Unmapped keys return false, so the tunnel leaves them unhandled and they keep routing to
        // other controls.
        if (hedef == NorsaVio.Uygulama.Etiket.EtiketTusu.Yok)
        {
            return false;
        }

        // Geri al, yinele ve çoğalt yalnız Ctrl/Cmd ile çalışır
        if (hedef is NorsaVio.Uygulama.Etiket.EtiketTusu.GeriAl
                or NorsaVio.Uygulama.Etiket.EtiketTusu.Yinele
                or NorsaVio.Uygulama.Etiket.EtiketTusu.Cogalt
            && !etiket)
        {
            return false;
        }

        // The model receives the command-modifier and Shift states, and its return value decides
        // whether the key counts as handled.
        return _tasarimci.Tus(hedef, etiket, ek.HasFlag(KeyModifiers.Shift));
    }

    private void TusTuneli(object? sender, Avalonia.Input.KeyEventArgs e)
    {
        // Skipped when the key is already handled, when a text box has focus (so Backspace, Delete
        // and arrows edit text instead of elements), or when the template dropdown is open (so
        // arrows move through its list).
        if (e.Handled || FocusManager?.GetFocusedElement() is TextBox ||
            _sablon.IsDropDownOpen)
        {
            return;
        }

        if (TusIsle(e.Key, e.KeyModifiers))
        {
            e.Handled = true;
        }
    }

    /// <summary>Şablonları okur &amp; varsayılan (yoksa ilk) şablonu açar; kanal yoksa bilgi verir.</summary>
    public async Task YukleAsync()
    {
        // When offline, only a band message is shown, and the picker is never filled.
        NorsaVio.Uygulama.Etiket.EtiketIslemleri? etiket = Etiket;
        if (etiket is null)
        {
            Band.Show(Loc.Get("EtiketTasarim.Cevrimdisi"), MessageSeverity.Info);
            return;
        }

        // On failure SablonlariOkuAsync has already logged the error, shown it, and refilled the
        // picker.
        if (!await SablonlariOkuAsync(etiket).ConfigureAwait(true))
        {
            return;
        }

        // Opens the template marked as default, or the first one if none is marked. SablonSec then
        // refills the picker itself.
        NorsaVio.Uygulama.Etiket.EtiketSablonu? varsayilan = _sablonlar.FirstOrDefault(
                s => s.Varsayilan) ?? _sablonlar.FirstOrDefault();

        if (varsayilan is not null)

        {

            SablonSec(varsayilan.Uid);

            return;

        }

        // There are no templates, so the picker holds only the "new template" entry and no design
        // is loaded here.
        SablonlariDoldur();
    }

    private async Task<bool> SablonlariOkuAsync(NorsaVio.Uygulama.Etiket.EtiketIslemleri e)
    {
        // The busy flag covers only the server read. It is cleared in finally, whatever the
        // outcome.
        Mesgul.IsBusy = true;
        try
        {
            _sablonlar = await e.SablonlariListeleAsync().ConfigureAwait(true);
            return true;
        }
        catch (Exception d) when (d is not System.OutOfMemoryException)

        {

            HataKaydi.Yakala(d);

            Band.Show(Loc.Format("EtiketTasarim.Yuklenemedi", d.Message), MessageSeverity.Error);

            return false;

        }

        finally

        {

            Mesgul.IsBusy = false;

            // The picker is refilled on both success and failure, so it always matches the list
            // currently held in _sablonlar.
            SablonlariDoldur();

        }
    }

    private void SablonlariDoldur()
    {
        // Raised before ItemsSource and SelectedItem change and lowered afterwards, so the
        // SelectionChanged handler ignores these changes.
        _sablonDolduruluyor = true;
        // The entry with an empty Uid always comes first, followed by one entry per server
        // template showing its Etiket text.
        System.Collections.Generic.List<SablonSecenegi> secenekler =
        [
            new SablonSecenegi("", Loc.Get("EtiketTasarim.YeniSablon")),
            ..
                _sablonlar.Select(s => new SablonSecenegi(s.Uid, s.Etiket))
        ];
        _sablon.ItemsSource = secenekler;
        // Selects the entry for the open template. It falls back to the "new template" entry when
        // _sablonUid is null or no longer in the list, for example right after a delete.
        _sablon.SelectedItem = secenekler.FirstOrDefault(
            s => s.Uid == (_sablonUid ?? "")) ?? secenekler[0];
        _sablonDolduruluyor = false;
        // Refreshes button visibility, which depends on _sablonUid and on the list just loaded.
        Degisti();
    }

    /// <summary>Uid'i verilen şablonu açar; adını ve tasarımını yükler.</summary>
    public void SablonSec(string uid)
    {
        // An unknown uid is ignored: the name, the design and the picker all stay as they were.
        NorsaVio.Uygulama.Etiket.EtiketSablonu? sablon = _sablonlar.FirstOrDefault(s => s.Uid == uid);
        if (sablon is null)
        {
            return;
        }

        // The uid is set before SablonlariDoldur so the picker selects this template. Coz parses
        // the design string stored with the template.
        _sablonUid = sablon.Uid;
        _ad.Text = sablon.Ad;
        _tasarimci.Yukle(NorsaVio.Uygulama.Etiket.EtiketTasarimi.Coz(sablon.Tasarim));
        SablonlariDoldur();
    }

    public void YeniSablon()
    {
        // Clearing the uid makes the next save a create, hides the default and delete buttons, and
        // selects the "new template" entry in the picker.
        _sablonUid = null;
        _ad.Text = Loc.Get("EtiketTasarim.YeniSablonAdi");
        _tasarimci.Yukle(NorsaVio.Uygulama.Etiket.EtiketTasarimi.Varsayilan());
        SablonlariDoldur();
    }

    public async Task<bool> KaydetAsync()
    {
        // Record of the template being edited, or null for a new one. It goes to Girdi together
        // with the list size.
        NorsaVio.Uygulama.Etiket.EtiketSablonu? secili = _sablonlar.FirstOrDefault(
            s => s.Uid == _sablonUid);

        (string Ad, bool Varsayilan, string Tasarim) girdi;
        try
        {
            // Girdi builds the name, default flag and design text to send. An ArgumentException
            // from it is reported as a missing name.
            girdi = NorsaVio.Uygulama.Etiket.EtiketSablonKaydi.Girdi(
                _ad.Text, _tasarimci.Tasarim, secili, _sablonlar.Count);
        }
        catch (System.ArgumentException)
        {
            Band.Show(Loc.Get("EtiketTasarim.AdGerekli"), MessageSeverity.Error);
            return false;
        }

        // The name is checked before connectivity, so an empty name is reported even when offline.
        NorsaVio.Uygulama.Etiket.EtiketIslemleri? e = Etiket;
        if (e is null)
        {
            CevrimiciMi();
            return false;
        }

        // Captured before saving because _sablonUid is overwritten afterwards, and this flag picks
        // the "updated" or "saved" message.
        bool guncelleme = _sablonUid is not null;
        NorsaVio.Uygulama.Etiket.EtiketSablonu? kayit = null;
        // kayit is set inside the lambda. A true result means the lambda finished, so the ! below
        // depends on SablonKaydetAsync returning a record.
        if (!await SunucuAsync(async () =>
        {
            kayit = await e.SablonKaydetAsync(_sablonUid, girdi.Ad, girdi.Varsayilan, girdi.Tasarim).ConfigureAwait(true);
        }, "EtiketTasarim.Kaydedilemedi").ConfigureAwait(true))
        {
            return false;
        }

        // Taking the server's uid turns a newly created template into the open one. The reload
        // that follows then selects it in the picker and makes later saves updates.
        _sablonUid = kayit!.Uid;
        await SablonlariOkuAsync(e).ConfigureAwait(true);
        Band.Show(Loc.Get(guncelleme ? "EtiketTasarim.Guncellendi" : "EtiketTasarim.Kaydedildi"),
            MessageSeverity.Success);
        return true;
    }

    public async Task<bool> SilAsync()
    {
        // The uid is copied once, so the confirmation and the server call both use the template
        // that was open when delete started.
        string? uid = _sablonUid;
        if (uid is null)
        {
            return false;
        }

        NorsaVio.Uygulama.Etiket.EtiketIslemleri? e = Etiket;
        if (e is null)
        {
            CevrimiciMi();
            return false;
        }

        // An assigned SilOnayi replaces the message-box confirmation. Declining returns false
        // without any server call.
        Func<Task<bool>>? onay = SilOnayi;
        bool evet = onay is not null
            ? await onay().ConfigureAwait(true)
            : await TbMessageBox.ConfirmAsync(this, Loc.Get("EtiketTasarim.Sil"), Loc.Get("EtiketTasarim.SilSoru"),
                MessageSeverity.Warning).ConfigureAwait(true);
        if (!evet)
        {
            return false;
        }

        if (!await SunucuAsync(() => e.SablonSilAsync(uid), "EtiketTasarim.Silinemedi").ConfigureAwait(true))
        {
            return false;
        }

        // Switches to a new template before reloading, so the picker falls back to the "new
        // template" entry instead of the deleted one.
        YeniSablon();
        await SablonlariOkuAsync(e).ConfigureAwait(true);
        Band.Show(Loc.Get("EtiketTasarim.Silindi"), MessageSeverity.Success);
        return true;
    }

    public async Task<bool> VarsayilanYapAsync()
    {
        string? uid = _sablonUid;
        if (uid is null)
        {
            return false;
        }

        NorsaVio.Uygulama.Etiket.EtiketIslemleri? e = Etiket;
        if (e is null)
        {
            CevrimiciMi();
            return false;
        }

        if (!await SunucuAsync(() => e.SablonVarsayilanYapAsync(uid), "EtiketTasarim.Atanamadi").ConfigureAwait(true))
        {
            return false;
        }

        // The reload refreshes each record's default flag, which hides the default button for this
        // template on the next Degisti.
        await SablonlariOkuAsync(e).ConfigureAwait(true);
        Band.Show(Loc.Get("EtiketTasarim.VarsayilanAtandi"), MessageSeverity.Success);
        return true;
    }

    /// <summary>
    /// Sets the busy flag around one server call and shows a localized error built from
    /// hataAnahtari and the exception message.
    /// </summary>
    private async Task<bool> SunucuAsync(System.Func<Task> is_, string hataAnahtari)
    {
        Mesgul.IsBusy = true;
        try
        {
            await is_().ConfigureAwait(true);
            return true;
        }
        catch (Exception c) when (c is TicariHatasi or System.InvalidOperationException or System.Net.Http.HttpRequestException)
        {
            HataKaydi.Yakala(c);
            Band.Show(Loc.Format(hataAnahtari, c.Message), MessageSeverity.Error);
            return false;
        }
        finally
        {
            Mesgul.IsBusy = false;
        }
    }

    /// <summary>Tasarımdan örnek basımla önizleme penceresi kurar; yazdırma ve PDF kaydı buraya bağlanır.</summary>
    public EtiketOnizlemeDialog OnizlemeKur()
    {
        // The preview is built from a sample print of the current design, not from real product
        // data.
        EtiketBasimi basim =
            NorsaVio.Uygulama.Etiket.EtiketTasarimcisi.OrnekBasim(_tasarimci.Tasarim);
        // Declared as null first so the PDF callback can capture the preview dialog itself. That
        // callback runs only after the assignment below.
        EtiketOnizlemeDialog? d = null;
        d = new EtiketOnizlemeDialog(
            basim, async () => await YazdirAsync(basim).ConfigureAwait(true),
            async () => await PdfKaydetAsync(d!, basim).ConfigureAwait(true));
        return d;
    }

    private async System.Threading.Tasks.Task OnizleAsync()
    {
        // Shows the preview modally, owned by this designer window.
        await OnizlemeKur().ShowDialog(this).ConfigureAwait(true);
    }

    /// <summary>Basımı kayıtlı etiket yazıcısına gönderir; başarılıysa sonucu bildirir.</summary>
    public async System.Threading.Tasks.Task<bool> YazdirAsync(NorsaVio.Uygulama.Etiket.EtiketBasimi basim)
    {
        System.ArgumentNullException.ThrowIfNull(basim);
        // The saved printer name comes from the shell's settings store. A missing or empty name is
        // passed to YaziciFabrikasi as null.
        string? secili = this.Kabuk?.Depo.AyarOku("EtiketYazicisi");
        NorsaVio.Uygulama.Etiket.IEtiketYazicisi yazici =
            YaziciFabrikasi(string.IsNullOrEmpty(secili) ? null : secili);
        bool tamam = await CalistirAsync(() => yazici.YazdirAsync(basim), null).ConfigureAwait(true);
        if (tamam)
        {
            // A SistemGoruntuleyici reports the file it opened; any other printer reports its name
            // and the number of labels sent.
            Band.Show(
                yazici is NorsaVio.Uygulama.Etiket.SistemGoruntuleyici gorunumleyici
                    ? Loc.Format("Etiket.PdfAcildi",
                        gorunumleyici.SonDosya ?? "")
                    : Loc.Format("Etiket.Gonderildi", yazici.Ad, basim.EtiketSayisi),
                MessageSeverity.Success);
        }

        return tamam;
    }

    /// <summary>Basımı kullanıcının seçtiği PDF dosyasına yazar.</summary>
    private async Task PdfKaydetAsync(Avalonia.Controls.TopLevel sahip, NorsaVio.Uygulama.Etiket.EtiketBasimi basim)
    {
        // Uses the storage provider of the given owner, which OnizlemeKur sets to the preview
        // dialog, so the file picker opens over the preview.
        Avalonia.Platform.Storage.IStorageProvider saglayici = sahip.StorageProvider;
        Avalonia.Platform.Storage.IStorageFile? dosya = await saglayici.SaveFilePickerAsync(new()
        {
            SuggestedFileName =
                "etiket-sablonu-" + System.DateTime.Now.ToString("yyyyMMdd-HHmm", System.Globalization.CultureInfo.InvariantCulture) +
                ".pdf",
            DefaultExtension = "pdf",
            FileTypeChoices =
            [
                new("PDF")
                {
                    Patterns = ["*.pdf"]
                }
            ]
        }).ConfigureAwait(true);
        // A cancelled picker returns null, and nothing is written.
        if (dosya is null)
        {
            return;
        }

        // The stream is disposed in finally even if PdfYaz throws. That exception is not caught
        // here, and no success band is shown.
        System.IO.Stream akis = await dosya.OpenWriteAsync().ConfigureAwait(true);
        try
        {
            NorsaVio.Uygulama.Etiket.EtiketCizici.PdfYaz(akis, basim, "Etiket Baskısı");
            Band.Show(Loc.Format("Etiket.PdfYazildi", dosya.Name), MessageSeverity.Success);
        }
        finally
        {
            await akis.DisposeAsync().ConfigureAwait(true);
        }
    }

    /// <summary>
    /// Picker entry. An empty Uid stands for "new template", and Metin is the displayed text.
    /// </summary>
    private sealed record SablonSecenegi(string Uid, string Metin);
}
