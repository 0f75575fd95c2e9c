/*
 * Turns rows from an Excel file, a delimited text file or pasted text into a queue of card records
 * and sends them to the server in batches, inside a four-step wizard. All three input modes lead
 * to the same place: Yenile splits the raw text, or a matrix that is already loaded, into rows,
 * captions and data rows. Fields are then paired with columns in one of two ways: by column letter
 * in the two letter modes, each with its own letter map, or by caption index in CSV mode. Every
 * source or mapping change rebuilds the preview, the counter and the Aktar button state, and the
 * _kuruluyor flag makes event handlers return early while code itself is setting control values.
 * Before sending, the queue is written to a local store keyed by tenant and type name, marked
 * packet by packet, and cleared only when a run ends without interruption, so a stopped import can
 * be resumed from the warning strips.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input.Platform;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Surface;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama.Aktarim;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using Microsoft.Data.Sqlite;
using System.ComponentModel;
using System.IO;
using System.Text.Json;
using ST = System.Threading.Tasks;

namespace NorsaVio.Ayarlar;

/// <summary>
/// Dosyadan Aktar sihirbazı: Excel, CSV ya da panodan alınan satırları alan eşlemesiyle kart
/// kuyruğuna dönüştürür ve sunucuya paketler halinde gönderir. Yarım kalan aktarım yerel kuyruktan
/// kaldığı yerden sürdürülebilir.
/// </summary>
public sealed class DosyadanAktarSihirbazi : TbWizardDialog, ISurfaceDescriptor
{
    /// <summary>Önizleme tablosunda gösterilen en çok satır sayısı.</summary>
    public const int OnizlemeSiniri = 100;

    /// <summary>
    /// Delimiter choices for the _ayrac combo; the combo index is the array index, and a delimiter
    /// that is not in this list is shown as index 0 by KaynakKontrolleriniKur.
    /// </summary>
    private static readonly (char Ayrac, string Etiket)[] Ayraclar =
    [
        (';', "Aktar.Ayrac.NoktaliVirgul"),
        ('\t', "Aktar.Ayrac.Sekme"),
        (',', "Aktar.Ayrac.Virgul"),
        ('|', "Aktar.Ayrac.DikeyCizgi")
    ];

    /// <summary>
    /// Encoding choices for the _kodlama combo, paired by index; picking one decodes the held file
    /// bytes again but does not guess the delimiter again.
    /// </summary>
    private static readonly (MetinKodlamasi Kod, string Etiket)[] Kodlamalar =
    [
        (MetinKodlamasi.Otomatik, "Aktar.Kodlama.Otomatik"),
        (MetinKodlamasi.Utf8, "Aktar.Kodlama.Utf8"),
        (MetinKodlamasi.Windows1254, "Aktar.Kodlama.Win1254")
    ];

    /// <summary>
    /// Null is tolerated throughout: every use goes through ?. or a null check, and the dialog then
    /// runs offline with in-memory settings and an in-memory queue.
    /// </summary>
    private readonly Kabuk _kabuk;
    /// <summary>
    /// Local store of the send queue; it lives until the window closes, where it is disposed.
    /// </summary>
    private readonly AktarimKuyrugu _kuyruk;

    private readonly Dictionary<string, string> _bellek = new(StringComparer.Ordinal);
    /// <summary>
    /// The card types offered; _tur's item list is built from it in the same order, so a combo
    /// index is an index into this list.
    /// </summary>
    private readonly IReadOnlyList<AktarimTuru> _turler;
    /// <summary>
    /// Type selector; changing it rebuilds the match options, the field lists and the remembered
    /// letter maps through TurDegisti.
    /// </summary>
    private readonly ComboBox _tur = new() { MinWidth = 220 };
    /// <summary>
    /// Match-field selector; its items come from KartAktarimi.EslesmeSecenekleri for the current
    /// type, in the same order EslesmeAlani reads them back.
    /// </summary>
    private readonly ComboBox _eslesme = new() { MinWidth = 180 };
    private readonly TextBlock _karsilastirmaIpucu = new()
    {
        Opacity = 0.7, VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap
    };

    // Girdi kipi — üç giriş yolu, üçü de tek matrise iner
    private readonly TabControl _kipler = new();
    /// <summary>
    /// One header checkbox per mode, indexed by (int)AktarimKipi, so the array length must equal
    /// the number of modes; all three always show the single _baslikVar value.
    /// </summary>
    private readonly CheckBox[] _baslikKutulari = new CheckBox[3];
    /// <summary>
    /// File name labels: index 0 sits in the letter-file tab and index 1 in the CSV tab, and both
    /// always receive the same _dosyaAdi.
    /// </summary>
    private readonly TextBlock[] _dosyaAdlari = [Soluk(), Soluk()];
    /// <summary>
    /// Editable copy of the pasted text in letter-paste mode; tabs are accepted so tab-separated
    /// data can also be typed or corrected here, and every edit re-parses through PanoDuzenlendi.
    /// </summary>
    private readonly TextBox _pano = new()
    {
        AcceptsReturn = true,
        AcceptsTab = true,
        Height = 96,
        FontFamily = new FontFamily("monospace"),
        TextWrapping = TextWrapping.NoWrap
    };
    /// <summary>
    /// Delimiter combo, used only in CSV mode; in letter modes the delimiter is guessed from the
    /// text and cannot be chosen.
    /// </summary>
    private readonly ComboBox _ayrac = new() { MinWidth = 150 };
    private readonly ComboBox _kodlama = new() { MinWidth = 190 };
    /// <summary>
    /// Band for source problems such as an unreadable Excel file, clipboard failure, or being
    /// offline when a resume is attempted.
    /// </summary>
    private readonly TbMessageBar _kaynakBandi = new() { IsOpen = false, IsClosable = true };

    // Yarım aktarım şeridi
    private readonly TbMessageBar _seritAcilis = new() { IsOpen = false, IsClosable = false, Severity = MessageSeverity.Warning };

    // Harf alanı eşlemesi — Dosya ve Pano kipinin kendi haritaları var
    private readonly Dictionary<AktarimKipi, Dictionary<string, string>> _harfler = new()
    {
        [AktarimKipi.HarfDosya] = new Dictionary<string, string>(StringComparer.Ordinal),
        [AktarimKipi.HarfPano] = new Dictionary<string, string>(StringComparer.Ordinal)
    };
    /// <summary>
    /// Frame around the column-letter boxes; HarfPaneliniKur shows it only in the two letter modes.
    /// </summary>
    private readonly Border _harfPaneli = new()
    {
        BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(6), Padding = new Thickness(8, 6)
    };
    private readonly WrapPanel _harfListesi = new() { Orientation = Orientation.Horizontal };
    /// <summary>
    /// One letter TextBox per field key, rebuilt with the panel; HarfYaz writes through these, so
    /// its change handler both cleans and stores the letter.
    /// </summary>
    private readonly Dictionary<string, TextBox> _harfKutulari = new();
    /// <summary>
    /// Field labels beside the letter boxes; ZorunluIsaretleriniKur adds the required mark to them.
    /// </summary>
    private readonly Dictionary<string, TextBlock> _harfEtiketleri = new();
    /// <summary>
    /// Tab items in the order HarfDosya, HarfPano, Csv; both the tab handler and KipSec cast
    /// between tab index and AktarimKipi, so this order must match the enum values.
    /// </summary>
    private readonly TabItem[] _kipSekmeleri;

    // Ürün aktarımının varsayılan kategori ve KDV alanları
    private readonly IReadOnlyList<UrunKategorisi> _kategoriler;
    /// <summary>
    /// Default category and VAT row, visible only for product import.
    /// </summary>
    private readonly StackPanel _urunAlanlari = new() { Orientation = Orientation.Horizontal, Spacing = 12 };
    /// <summary>
    /// Item 0 means no default category, so item i stands for _kategoriler[i - 1] and index 0 sends
    /// category id 0.
    /// </summary>
    private readonly ComboBox _kategori = new() { MinWidth = 240 };
    /// <summary>
    /// Default VAT as a whole percentage; KuyrukKurAsync falls back to 20 when the box is empty.
    /// </summary>
    private readonly TbMoneyBox _kdv = new() { Value = 20, Decimals = 0, Width = 90 };

    /// <summary>
    /// One-line summary of the loaded source (name, data row count, column count), empty while
    /// nothing is loaded.
    /// </summary>
    private readonly TextBlock _kaynakOzeti = new() { VerticalAlignment = VerticalAlignment.Center, Opacity = 0.8 };
    /// <summary>
    /// Clears the loaded source; shown only while rows exist.
    /// </summary>
    private readonly Button _temizle;
    /// <summary>
    /// Instruction lines shown only while no rows are loaded; their text depends on the mode and
    /// names the required field.
    /// </summary>
    private readonly TextBlock _yonerge1 = new() { TextWrapping = TextWrapping.Wrap, Opacity = 0.8 };
    private readonly TextBlock _yonerge2 = new() { TextWrapping = TextWrapping.Wrap, Opacity = 0.6 };

    // Alan eşlemesi
    private readonly WrapPanel _eslemeListesi = new() { Orientation = Orientation.Horizontal };
    /// <summary>
    /// In letter modes this note replaces the combo list in the mapping step, because letters are
    /// entered in the first step.
    /// </summary>
    private readonly TextBlock _harfNotu = new() { Opacity = 0.7, TextWrapping = TextWrapping.Wrap };
    /// <summary>
    /// Shows total data rows and rows ready to send.
    /// </summary>
    private readonly TextBlock _sayac = new() { Opacity = 0.8 };
    /// <summary>
    /// Preview of at most OnizlemeSiniri rows, with only mapped fields as columns.
    /// </summary>
    private readonly TbDataGrid _onizleme = new()
    {
        IsReadOnly = true, ShowFooter = false, Density = GridDensity.Compact, Height = 250
    };
    private readonly TextBlock _onizlemeNotu = new() { Opacity = 0.7, TextWrapping = TextWrapping.Wrap };
    /// <summary>
    /// CSV mapping combos per field key; item 0 is the none entry, so SelectedIndex is always the
    /// column index plus one.
    /// </summary>
    private readonly Dictionary<string, ComboBox> _eslemeKutulari = new();
    private readonly Dictionary<string, TextBlock> _eslemeEtiketleri = new();

    /// <summary>
    /// Summary on the send step of rows to send and rows skipped, rebuilt each time the step is
    /// entered.
    /// </summary>
    private readonly TextBlock _ozet = new() { TextWrapping = TextWrapping.Wrap };
    /// <summary>
    /// Warnings on the send step: offline state, mapping errors found at send time, and failures to
    /// read definitions.
    /// </summary>
    private readonly TbMessageBar _band = new() { IsOpen = false, IsClosable = true };
    /// <summary>
    /// Its caption carries the count of valid rows, and its enabled state is recomputed by
    /// AktarDugmesiniKur.
    /// </summary>
    private readonly Button _aktarDugmesi;

    // Koşum ilerlemesi
    private readonly ProgressBar _ilerleme = new()
    {
        Minimum = 0, Height = 8, Width = 240, VerticalAlignment = VerticalAlignment.Center
    };
    private readonly TextBlock _ilerlemeMetni = new() { VerticalAlignment = VerticalAlignment.Center, Opacity = 0.8 };
    private readonly Button _durdur;
    /// <summary>
    /// Progress bar, counter text and stop button, visible only between KosumBasladi and
    /// KosumBitti.
    /// </summary>
    private readonly StackPanel _kosumSatiri = new() { Orientation = Orientation.Horizontal, Spacing = 10, IsVisible = false };
    private readonly TextBlock _kosumNotu = new() { Opacity = 0.7, TextWrapping = TextWrapping.Wrap, IsVisible = false };

    // Sonuç
    private readonly TextBlock _sonucOzeti = new() { FontWeight = FontWeight.SemiBold, VerticalAlignment = VerticalAlignment.Center };
    /// <summary>
    /// Copies the report text; visible only when the last run had failed rows.
    /// </summary>
    private readonly Button _kopyala;
    private readonly TbMessageBar _sonucBandi = new() { IsOpen = false, IsClosable = true };
    /// <summary>
    /// Second copy of the resume strip, shown on the result step when a run was stopped before the
    /// queue was empty.
    /// </summary>
    private readonly TbMessageBar _seritSonuc = new() { IsOpen = false, IsClosable = false, Severity = MessageSeverity.Warning };
    private readonly TbDataGrid _hatalar = new() { IsReadOnly = true, ShowFooter = false, Density = GridDensity.Compact };

    /// <summary>
    /// The steps are added in this order, so GoTo(2) is the send step and GoTo(3) the result step.
    /// </summary>
    private readonly TbWizardStep _adimDosya;
    private readonly TbWizardStep _adimEsleme;
    private readonly TbWizardStep _adimAktar;
    private readonly TbWizardStep _adimSonuc;

    // Durum
    private AktarimKipi _kip;
    /// <summary>
    /// Decoded or pasted text; it is empty whenever _matris holds the rows.
    /// </summary>
    private string _ham = "";
    /// <summary>
    /// Delimiter used to split _ham; each source change either guesses it or resets it to the mode
    /// default.
    /// </summary>
    private char _ayracDegeri = '\t';
    private MetinKodlamasi _kodlamaDegeri;
    /// <summary>
    /// Whether the first row holds captions; when true, data row i is numbered i + 2, so numbers
    /// match the rows of the source.
    /// </summary>
    private bool _baslikVar;
    private string _dosyaAdi = "";
    /// <summary>
    /// Raw bytes of a text file, kept only so a new encoding can decode them again; null for Excel,
    /// tables and clipboard text.
    /// </summary>
    private byte[]? _baytlar;

    /// <summary>Excel ya da hazır tablo yüklendiğinde ham metnin yerini alır.</summary>
    private List<string[]>? _matris;
    /// <summary>
    /// Every parsed row, including a caption row.
    /// </summary>
    private List<string[]> _satirlar = [];
    /// <summary>
    /// Column captions: letters in letter modes, header cells or numbered captions in CSV mode.
    /// Yenile compares them with freshly computed ones to decide whether the mapping list must be
    /// rebuilt.
    /// </summary>
    private List<string> _basliklar = [];
    /// <summary>
    /// Data rows only; the same list as _satirlar when there is no caption row.
    /// </summary>
    private List<string[]> _veri = [];

    // CSV kipi eşlemesi (alan → sütun indeksi); harf kiplerinin eşlemesi _harfler'de tutulur.
    private readonly Dictionary<string, int> _csvEsleme = new(StringComparer.Ordinal);
    /// <summary>
    /// Set while code changes control values so their change handlers return early; every setter
    /// sets it and clears it again around its own updates.
    /// </summary>
    private bool _kuruluyor;
    /// <summary>
    /// True for the whole run, from KosumBasladi to KosumBitti; it blocks closing, Temizle, a
    /// second run and a resume.
    /// </summary>
    private bool _kosuyor;
    /// <summary>
    /// Stop request read by the run through a callback; KosumBasladi resets it.
    /// </summary>
    private bool _durdurIstendi;

    /// <summary>
    /// Null while no rows are loaded; otherwise a new table of the current captions, data rows and
    /// delimiter on every read.
    /// </summary>
    public CsvTablo? Tablo => _satirlar.Count == 0 ? null : new CsvTablo(_basliklar, _veri, _ayracDegeri);

    /// <summary>
    /// Result of the last run; every source change resets it to null.
    /// </summary>
    public KosumSonucu? Sonuc { get; private set; }

    public TbWizardStep AdimEsleme => _adimEsleme;

    public TbWizardStep AdimAktar => _adimAktar;

    /// <summary>
    /// Clamping makes a cleared selection (-1) read as the first type instead of throwing.
    /// </summary>
    public AktarimTuru Tur => _turler[Math.Clamp(_tur.SelectedIndex, 0, _turler.Count - 1)];

    public IReadOnlyList<AktarimTuru> Turler => _turler;

    public AktarimKipi Kip => _kip;

    public string EslesmeAlani
    {
        get
        {
            // Same clamping as Tur: with no selection, Item1 of the first match option is used.
            var secenekler = KartAktarimi.EslesmeSecenekleri(Tur);
            return secenekler[Math.Clamp(_eslesme.SelectedIndex, 0, secenekler.Count - 1)].Item1;
        }
    }

    public DosyadanAktarSihirbazi(Kabuk kabuk)
    {
        _kabuk = kabuk;
        // Without a shell the queue goes to an in-memory SQLite database, so nothing survives the
        // dialog.
        _kuyruk = new AktarimKuyrugu(kabuk?.Depo.BaglantiMetni ?? "Data Source=:memory:");
        Width = 980;
        Height = 700;
        MinWidth = 760;
        MinHeight = 560;

        var ana = kabuk?.Baglam;
        // The type list gets the group-member flag and, when a context exists, a predicate that
        // asks ModAynasi whether a mode service is open; without a context the predicate is null.
        _turler = KartAktarimi.Turler(kabuk?.Baglam.GrupUyesi == true,
            ana is null ? null : s => ModAynasi.ModServisAcik(ana.Programlar, s, ana.Moduller));
        _tur.ItemsSource = _turler.Select(t => Loc.Get("Aktar.Tur." + t)).ToList();
        _tur.SelectedIndex = 0;
        _tur.SelectionChanged += (_, _) => TurDegisti();
        // Handlers are wired after setting SelectedIndex, so the initial selection raises no
        // rebuild; TurDegisti itself sets _kuruluyor while replacing the match items.
        _eslesme.SelectionChanged += (_, _) =>
        {
            if (_kuruluyor) return;
            KarsilastirmaDegisti();
        };
        // Without a shell the category list is empty, and the combo holds only the not-selected
        // entry.
        _kategoriler = kabuk?.Katalog.Kategoriler() ?? [];
        _kategori.ItemsSource = new List<string> { Loc.Get("Aktar.Secilmedi") }
            .Concat(_kategoriler.Select(k => k.TamAd)).ToList();
        _kategori.SelectedIndex = 0;
        _ayrac.ItemsSource = Ayraclar.Select(a => Loc.Get(a.Etiket)).ToList();
        // A delimiter change re-splits _ham; it has no effect on an Excel or table matrix, because
        // Yenile prefers _matris.
        _ayrac.SelectionChanged += (_, _) =>
        {
            if (_kuruluyor || _ayrac.SelectedIndex < 0) return;
            _ayracDegeri = Ayraclar[_ayrac.SelectedIndex].Ayrac;
            Yenile();
        };
        _kodlama.ItemsSource = Kodlamalar.Select(k => Loc.Get(k.Etiket)).ToList();
        _kodlama.SelectedIndex = 0;
        // The encoding matters only when file bytes are held; for pasted text or a matrix the new
        // choice is stored for later files.
        _kodlama.SelectionChanged += (_, _) =>
        {
            if (_kuruluyor || _kodlama.SelectedIndex < 0) return;
            _kodlamaDegeri = Kodlamalar[_kodlama.SelectedIndex].Kod;
            if (_baytlar is not null)
            {
                _ham = CsvOkuyucu.Coz(_baytlar, _kodlamaDegeri);
                Yenile();
            }
        };
        _pano.PlaceholderText = Loc.Get("Aktar.PanoYerTutucu");
        // Every Text change goes to PanoDuzenlendi, including changes made by
        // KaynakKontrolleriniKur, which that method ignores through _kuruluyor or because the text
        // equals _ham.
        _pano.PropertyChanged += (_, e) =>
        {
            if (e.Property == TextBox.TextProperty) PanoDuzenlendi();
        };
        for (var i = 0; i < _baslikKutulari.Length; i++)
        {
            var kutu = new CheckBox
            {
                Content = Loc.Get(i == (int)AktarimKipi.Csv ? "Aktar.IlkSatirBaslik" : "Aktar.IlkSatirBaslikHarf"),
                VerticalAlignment = VerticalAlignment.Center
            };
            // Any of the three boxes changes the shared flag, brings the other two into line, and
            // re-parses so rows and captions shift by one.
            kutu.IsCheckedChanged += (_, _) =>
            {
                if (_kuruluyor) return;
                _baslikVar = kutu.IsChecked == true;
                BaslikKutulariniKur();
                Yenile();
            };
            _baslikKutulari[i] = kutu;
        }
        _temizle = new Button { Content = Loc.Get("Aktar.Temizle"), IsVisible = false };
        _temizle.Click += (_, _) => Temizle();
        _urunAlanlari.Children.Add(Etiketli("Aktar.VarsayilanKategori", _kategori));
        _urunAlanlari.Children.Add(Etiketli("Aktar.VarsayilanKdv", _kdv));
        // Each strip gets its own button set because a control can have only one parent.
        _seritAcilis.Content = SeritDugmeleri();
        _seritSonuc.Content = SeritDugmeleri();
        // Bound as a dynamic resource so the border follows theme changes.
        _harfPaneli[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border");
        var sifirla = new Button { Content = Loc.Get("Aktar.Sifirla"), Classes = { "subtle" }, Padding = new Thickness(8, 2) };
        // Reset empties only the current mode's letter map in memory; the remembered copy in
        // settings is overwritten only when the next run saves the mapping.
        sifirla.Click += (_, _) =>
        {
            _harfler[HarfKovasi].Clear();
            HarfPaneliniKur();
            Yenile();
        };
        var basliklilar = new DockPanel();
        basliklilar.Children.Add(Sag(sifirla));
        basliklilar.Children.Add(new TextBlock { Text = Loc.Get("Aktar.SutunHarfi"), FontWeight = FontWeight.SemiBold, Opacity = 0.7 });
        _harfPaneli.Child = new StackPanel { Spacing = 4, Children = { basliklilar, _harfListesi } };
        // Built after the checkbox loop, because KipIcerigi places _baslikKutulari[(int)kip] in
        // each tab.
        _kipSekmeleri =
        [
            new TabItem { Header = Loc.Get("Aktar.Kip.HarfDosya"), Content = KipIcerigi(AktarimKipi.HarfDosya) },
            new TabItem { Header = Loc.Get("Aktar.Kip.HarfPano"), Content = KipIcerigi(AktarimKipi.HarfPano) },
            new TabItem { Header = Loc.Get("Aktar.Kip.Csv"), Content = KipIcerigi(AktarimKipi.Csv) }
        ];
        _kipler.ItemsSource = _kipSekmeleri;
        _kipler.SelectedIndex = 0;
        _kipler.SelectionChanged += (_, e) =>
        {
            // Yalnız sekmelerin kendi seçimi; iç denetimlerden kabaran seçim olayları yok sayılır
            if (_kuruluyor || e.Source != _kipler || _kipler.SelectedIndex < 0) return;
            // The cast relies on the tab order in _kipSekmeleri; KipDegistir drops the loaded
            // source when the mode changes.
            KipDegistir((AktarimKipi)_kipler.SelectedIndex);
        };

        // --- Dosya
        _adimDosya = new TbWizardStep
        {
            Title = Loc.Get("Aktar.Adim.Dosya"),
            Description = Loc.Get("Aktar.Adim.Dosya.Aciklama"),
            Content = new ScrollViewer
            {
                Content = new StackPanel
                {
                    Spacing = 10,
                    Children =
                    {
                        new WrapPanel
                        {
                            Children =
                            {
                                Bosluklu(Etiketli("Aktar.KartTuru", _tur)),
                                Bosluklu(Etiketli("Aktar.EslesmeAlani", _eslesme)),
                                Bosluklu(new StackPanel { VerticalAlignment = VerticalAlignment.Bottom, Children = { _karsilastirmaIpucu } })
                            }
                        },
                        _kipler,
                        _kaynakBandi,
                        _seritAcilis,
                        new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10, Children = { _kaynakOzeti, _temizle } },
                        _harfPaneli,
                        _urunAlanlari,
                        new StackPanel { Spacing = 4, Children = { _yonerge1, _yonerge2 } }
                    }
                }
            },
            CanMoveNext = false
        };

        // --- Eşleme
        _adimEsleme = new TbWizardStep
        {
            Title = Loc.Get("Aktar.Adim.Esleme"),
            Description = Loc.Get("Aktar.Adim.Esleme.Aciklama"),
            Content = new ScrollViewer
            {
                Content = new StackPanel
                {
                    Spacing = 8,
                    Children =
                    {
                        _eslemeListesi,
                        _harfNotu,
                        _sayac,
                        _onizleme,
                        _onizlemeNotu
                    }
                }
            }
        };

        // --- Aktar
        _aktarDugmesi = new Button { MinWidth = 160 };
        _aktarDugmesi.Classes.Add("accent");
        _aktarDugmesi.Click += async (_, _) => await AktarAsync();
        _durdur = new Button { Content = Loc.Get("Aktar.Durdur") };
        _durdur.Click += (_, _) => Durdur();
        _kosumSatiri.Children.Add(_ilerleme);
        _kosumSatiri.Children.Add(_ilerlemeMetni);
        _kosumSatiri.Children.Add(_durdur);
        _kosumNotu.Text = Loc.Get("Aktar.KosumNotu");
        // Next stays disabled until KosturAsync finishes a run and enables it.
        _adimAktar = new TbWizardStep
        {
            Title = Loc.Get("Aktar.Adim.Aktar"),
            Description = Loc.Get("Aktar.Adim.Aktar.Aciklama"),
            Content = new StackPanel { Spacing = 10, Children = { _band, _ozet, _aktarDugmesi, _kosumSatiri, _kosumNotu } },
            CanMoveNext = false
        };

        // --- Sonuç
        _hatalar.Columns =
        [
            GridColumnFactory.For<RaporSatiri>("sira", Loc.Get("Aktar.Satir"), s => (decimal)s.SatirNo,
                ColumnKind.Number, width: 70, decimals: 0),
            GridColumnFactory.For<RaporSatiri>("tur", Loc.Get("Aktar.Bildirim"),
                s => Loc.Get(s.UyariMi ? "Aktar.Uyari" : "Aktar.Hata"), width: 70, conditional: Ton),
            GridColumnFactory.For<RaporSatiri>("ad", Loc.Get("Aktar.Ad"), s => s.Ad, width: 200),
            GridColumnFactory.For<RaporSatiri>("hata", Loc.Get("Aktar.Aciklama"), s => s.Mesaj, width: 420, conditional: Ton)
        ];
        // Shown only after a run with failed rows.
        _kopyala = new Button { Content = Loc.Get("Aktar.HatalariKopyala"), IsVisible = false };
        _kopyala.Click += async (_, _) => await HatalariKopyalaAsync();
        _adimSonuc = new TbWizardStep
        {
            Title = Loc.Get("Aktar.Adim.Sonuc"),
            Content = new DockPanel
            {
                Children =
                {
                    Ust(new StackPanel { Orientation = Orientation.Horizontal, Spacing = 12, Children = { _sonucOzeti, _kopyala } }),
                    Ust(_sonucBandi),
                    Ust(_seritSonuc),
                    _hatalar
                }
            }
        };

        // --- Kurallar
        _adimEsleme.Leaving += (_, e) => e.Cancel = !EslemeGecerli();
        // The summary is rebuilt on each entry so that mapping changes made in earlier steps are
        // counted.
        _adimAktar.Entered += (_, _) => OzetiKur();
        // Order of the Steps collection is the index order used by GoTo.
        Steps.Add(_adimDosya);
        Steps.Add(_adimEsleme);
        Steps.Add(_adimAktar);
        Steps.Add(_adimSonuc);
        // Closing is refused while a run is active (see OnClosing), so the queue store is not
        // disposed during a send.
        Closed += (_, _) => _kuyruk.Dispose();

        // The mode is set first so that HarfKipi is known when TurDegisti loads the remembered
        // letter maps, rebuilds the panel and checks for a half-finished queue of the first type.
        KipDegistir(AktarimKipi.HarfDosya);
        TurDegisti();
    }

    public void TurSec(AktarimTuru tur)
    {
        // A type that is not in the list gives -1, which Tur then reads as the first type.
        _tur.SelectedIndex = _turler.ToList().IndexOf(tur);
    }

    public void EslesmeSec(string tel)
    {
        // An unknown key leaves the current match field unchanged.
        var indeks = KartAktarimi.EslesmeSecenekleri(Tur).ToList().FindIndex(x => x.Item1 == tel);
        if (indeks >= 0)
            _eslesme.SelectedIndex = indeks;
    }

    public void KipSec(AktarimKipi kip)
    {
        // Selecting another tab runs KipDegistir through the tab handler, which clears the loaded
        // source.
        _kipler.SelectedIndex = (int)kip;
    }

    /// <summary>Başlıkları ve satırları hazır bir tabloyu CSV kipinde yükler.</summary>
    public void TabloYukle(CsvTablo tablo, string dosyaAdi)
    {
        ArgumentNullException.ThrowIfNull(tablo);
        // The mode must be switched before the fields are set, because KipDegistir clears the
        // source state.
        if (_kip != AktarimKipi.Csv)
            KipSec(AktarimKipi.Csv);
        _dosyaAdi = dosyaAdi;
        _baytlar = null;
        _ham = "";
        _ayracDegeri = tablo.Ayrac;
        // The captions go in as row 0 and _baslikVar is set, so Yenile takes them back out as
        // column names and treats the rest as data.
        _matris = [tablo.Basliklar.ToArray(), .. tablo.Satirlar];
        _baslikVar = true;
        Sonuc = null;
        KaynakKontrolleriniKur();
        Yenile();
    }

    public void DosyaYukle(byte[] icerik, string dosyaAdi)
    {
        ArgumentNullException.ThrowIfNull(icerik);

        Sonuc = null;

        _kaynakBandi.IsOpen = false;
        // The choice between Excel and text is made by file name only.
        if (ExcelOkuyucu.ExcelMi(dosyaAdi))
        {
            // Okunamayan dosya pencereyi kapatmaz; hata kaynak bandında gösterilir
            try
            {
                // If reading fails, _matris, _baytlar, _ham and _dosyaAdi keep the previous source;
                // the controls are still refreshed and the error is shown in the band.
                _matris = ExcelOkuyucu.Oku(icerik);
                _dosyaAdi = dosyaAdi;
                _baytlar = null;
                _ham = "";
            }
            catch (InvalidDataException e)
            {
                HataKaydi.Yakala(e);
                _kaynakBandi.Show(Loc.Format("Aktar.ExcelOkunamadi", e.Message), MessageSeverity.Error);
            }
            KaynakKontrolleriniKur();
            Yenile();
            return;
        }
        // Text files keep their bytes for re-decoding, and the delimiter is guessed from the
        // decoded text.
        _dosyaAdi = dosyaAdi;
        _baytlar = icerik;
        _matris = null;
        _ham = CsvOkuyucu.Coz(icerik, _kodlamaDegeri);
        _ayracDegeri = CsvOkuyucu.AyracTahmin(_ham);
        KaynakKontrolleriniKur();
        Yenile();
    }

    public void PanoMetniAl(string metin)
    {
        _baytlar = null;
        _matris = null;
        _dosyaAdi = Loc.Get("Aktar.PanoDosyaAdi");
        // Null is treated as empty text; the mode is not changed, so the text is read in whichever
        // mode is active.
        _ayracDegeri = CsvOkuyucu.AyracTahmin(metin ?? "");
        _ham = metin ?? "";
        Sonuc = null;
        _kaynakBandi.IsOpen = false;
        KaynakKontrolleriniKur();
        Yenile();
    }

    public void HarfYaz(string alan, string harf)
    {
        // Only fields with a box in the current letter panel can be set; in CSV mode the call does
        // nothing.
        if (_harfKutulari.TryGetValue(alan, out var kutu))
            kutu.Text = harf;
    }

    public void BaslikSec(bool var)
    {
        _baslikVar = var;
        BaslikKutulariniKur();
        Yenile();
    }

    /// <summary>Eşlenmiş alanlar ve sütun indeksleri.</summary>
    public IReadOnlyDictionary<string, int> Eslestirme() => KartAktarimi.Alanlar(Tur)
        .Select(a => (a.Anahtar, indeks: AlanIndeksi(a.Anahtar)))
        .Where(x => x.indeks >= 0)
        .ToDictionary(x => x.Anahtar, x => x.indeks);

    public void Esle(string alan, string baslik)
    {
        if (!_eslemeKutulari.TryGetValue(alan, out var kutu)) return;
        // Captions are compared ignoring case; a caption that is not found gives -1, and -1 + 1 =
        // 0 selects the none entry, which unmaps the field.
        var indeks = _basliklar.FindIndex(b => string.Equals(b, baslik, StringComparison.OrdinalIgnoreCase));
        kutu.SelectedIndex = indeks + 1;
    }

    /// <summary>Zorunlu alanları dolu olan satırlar, dosyadaki satır numaralarıyla.</summary>
    public IReadOnlyList<(int, string[])> GonderilecekSatirlar()
    {
        // Row filter shared by the counter, the summary and the queue builder, so all three count
        // the same rows.
        var eslestirme = Eslestirme();
        var zorunlu = KartAktarimi.ZorunluAnahtarlar(Tur, EslesmeAlani);
        // With a caption row, data index 0 is row 2 of the source; without one, it is row 1.
        var ilk = _baslikVar ? 2 : 1;
        // A row is kept only when every required key has a non-empty value; an unmapped required
        // key gives an empty value, so no row passes.
        return _veri.Select((s, i) => (i + ilk, s))
            .Where(x => zorunlu.All(z => KartAktarimi.Deger(x.s, eslestirme, z).Length > 0))
            .ToList();
    }

    /// <summary>
    /// Read-only views of controls and state for code in the same assembly; none of them change
    /// anything.
    /// </summary>
    internal TbDataGrid Onizleme => _onizleme;

    internal TbDataGrid Rapor => _hatalar;

    internal string SayacMetni => _sayac.Text ?? "";

    /// <summary>
    /// Empty while the note is hidden, that is, while all rows fit in the preview.
    /// </summary>
    internal string OnizlemeNotu => _onizlemeNotu.IsVisible ? _onizlemeNotu.Text ?? "" : "";

    internal string AktarDugmesiMetni => _aktarDugmesi.Content as string ?? "";

    internal bool AktarAcik => _aktarDugmesi.IsEnabled;

    internal string SonucMetni => _sonucOzeti.Text ?? "";

    internal bool YarimSeridiAcik => _seritAcilis.IsOpen;

    internal string YarimSeridiMetni => _seritAcilis.Message ?? "";

    internal string KaynakBandiMetni => _kaynakBandi.IsOpen ? _kaynakBandi.Message ?? "" : "";

    internal string SonucBandiMetni => _sonucBandi.IsOpen ? _sonucBandi.Message ?? "" : "";

    internal IReadOnlyDictionary<string, TextBox> HarfKutulari => _harfKutulari;

    internal bool HarfPaneliAcik => _harfPaneli.IsVisible;

    internal char AyracDegeri => _ayracDegeri;

    internal string YonergeMetni => _yonerge1.Text + " " + _yonerge2.Text;

    internal string DosyaAdiMetni => _dosyaAdi;

    /// <summary>
    /// Label style for file names, cut with an ellipsis beyond 260 pixels.
    /// </summary>
    private static TextBlock Soluk() => new()
    {
        VerticalAlignment = VerticalAlignment.Center,
        Opacity = 0.8,
        MaxWidth = 260,
        TextTrimming = TextTrimming.CharacterEllipsis
    };

    /// <summary>
    /// Docks a control to the top with a bottom gap; in the result layout the last child, the
    /// report grid, fills the remaining space.
    /// </summary>
    private static Control Ust(Control c)
    {
        DockPanel.SetDock(c, Dock.Top);
        c.Margin = new Thickness(0, 0, 0, 8);
        return c;
    }

    private static Control Sag(Control c)
    {
        DockPanel.SetDock(c, Dock.Right);
        return c;
    }

    private static Control Bosluklu(Control c)
    {
        c.Margin = new Thickness(0, 0, 16, 0);
        return c;
    }

    private static StackPanel Etiketli(string anahtar, Control c) => new()
    {
        Spacing = 2,
        Children =
        {
            new TextBlock { Text = Loc.Get(anahtar), Opacity = 0.8 },
            c
        }
    };

    private static CellFormat Ton(RaporSatiri r) => new()
    {
        Tone = r.UyariMi ? CellTone.Warning : CellTone.Danger
    };

    /// <summary>
    /// Builds a new Continue/Cancel pair on each call, since the two strips cannot share controls.
    /// </summary>
    private StackPanel SeritDugmeleri()
    {
        var devam = new Button { Content = Loc.Get("Aktar.DevamEt"), Classes = { "accent" } };
        devam.Click += async (_, _) => await DevamEtAsync();
        var vazgec = new Button { Content = Loc.Get("Aktar.Vazgec") };
        vazgec.Click += (_, _) => KuyruktanVazgec();
        return new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6, Children = { devam, vazgec } };
    }

    private Control KipIcerigi(AktarimKipi kip)
    {
        Control Ara(Control c)
        {
            c.Margin = new Thickness(0, 0, 10, 0);
            c.VerticalAlignment = VerticalAlignment.Center;
            return c;
        }

        var satir = new WrapPanel { Orientation = Orientation.Horizontal };
        // The checkbox for this mode is taken by enum index, so the checkbox loop must already
        // have run.
        var baslikKutusu = _baslikKutulari[(int)kip];
        switch (kip)
        {
            case AktarimKipi.HarfDosya:
                // Both file modes get a file button; only the CSV tab adds the delimiter and
                // encoding choices, and only the paste tab contains the _pano text box.
                satir.Children.Add(Ara(DosyaDugmesi()));
                satir.Children.Add(Ara(_dosyaAdlari[0]));
                satir.Children.Add(Ara(new TextBlock
                {
                    Text = Loc.Get("Aktar.HarfDosyaIpucu"), Opacity = 0.7, TextWrapping = TextWrapping.Wrap
                }));
                satir.Children.Add(Ara(baslikKutusu));
                return new StackPanel { Margin = new Thickness(0, 8, 0, 0), Children = { satir } };
            case AktarimKipi.HarfPano:
                var yapistir = new Button { Content = Loc.Get("Aktar.PanodanYapistir") };
                yapistir.Click += async (_, _) => await PanodanYapistirAsync();
                satir.Children.Add(Ara(yapistir));
                satir.Children.Add(Ara(new TextBlock
                {
                    Text = Loc.Get("Aktar.PanoIpucu"), Opacity = 0.7, TextWrapping = TextWrapping.Wrap, MaxWidth = 460
                }));
                satir.Children.Add(Ara(baslikKutusu));
                return new StackPanel { Margin = new Thickness(0, 8, 0, 0), Spacing = 6, Children = { satir, _pano } };
            default:
                satir.Children.Add(Ara(DosyaDugmesi()));
                satir.Children.Add(Ara(_dosyaAdlari[1]));
                satir.Children.Add(Ara(_ayrac));
                satir.Children.Add(Ara(_kodlama));
                satir.Children.Add(Ara(baslikKutusu));
                return new StackPanel { Margin = new Thickness(0, 8, 0, 0), Children = { satir } };
        }
    }

    private Button DosyaDugmesi()
    {
        var dugme = new Button { Content = Loc.Get("Aktar.DosyaSec"), MinWidth = 110 };
        dugme.Click += async (_, _) => await DosyaSecAsync();
        return dugme;
    }

    /// <summary>
    /// Rebuilds everything that depends on the card type, from the match options to the remembered
    /// letter maps, and then checks for an unfinished queue of that type.
    /// </summary>
    private void TurDegisti()
    {
        var tur = Tur;
        Title = Loc.Get("Aktar.Tur." + tur);
        // Blocks the match-combo handler while its items and selection are replaced; the required
        // marks are refreshed further down through HarfPaneliniKur and Yenile.
        _kuruluyor = true;
        _eslesme.ItemsSource = KartAktarimi.EslesmeSecenekleri(tur).Select(x => Loc.Get(x.Item2)).ToList();
        // Falls back to index 0 when the type's default match key is not among the options, since
        // FindIndex returns -1 there.
        _eslesme.SelectedIndex = Math.Max(0, KartAktarimi.EslesmeSecenekleri(tur).ToList()
            .FindIndex(x => x.Item1 == KartAktarimi.VarsayilanEslesme(tur)));
        _kuruluyor = false;
        _karsilastirmaIpucu.Text = Loc.Get(KartAktarimi.GuncellemeMi(tur) ? "Aktar.KarsilastirmaIpucu.Guncelle" : "Aktar.KarsilastirmaIpucu.Aktar");
        _adimAktar.Description = Loc.Get(KartAktarimi.GuncellemeMi(tur) ? "Aktar.Adim.Guncelle.Aciklama" : "Aktar.Adim.Aktar.Aciklama");
        _urunAlanlari.IsVisible = tur == AktarimTuru.YeniUrun;
        // Both letter maps are reloaded for the new type, because they are stored under keys that
        // include the type name.
        _harfler[AktarimKipi.HarfDosya] = BellekOku(HarfBellekAnahtari(AktarimKipi.HarfDosya));
        _harfler[AktarimKipi.HarfPano] = BellekOku(HarfBellekAnahtari(AktarimKipi.HarfPano));
        // Emptying the cached captions makes Yenile see a change whenever columns exist, so the
        // CSV auto-mapping and combo list are rebuilt for the new type's fields.
        _basliklar = [];
        HarfPaneliniKur();
        Yenile();
        // Every type has its own queue key, so the resume strip reflects only the newly chosen
        // type.
        YarimKuyruguDenetle();
    }

    /// <summary>
    /// The required set depends on the match field, so the marks and the preview must be
    /// recomputed.
    /// </summary>
    private void KarsilastirmaDegisti()
    {
        ZorunluIsaretleriniKur();
        Yenile();
    }

    /// <summary>
    /// Switching mode always drops the loaded source and the last result, so rows are never read
    /// under another mode's rules.
    /// </summary>
    private void KipDegistir(AktarimKipi kip)
    {
        _kip = kip;
        _ham = "";
        _dosyaAdi = "";
        _baytlar = null;
        _matris = null;
        Sonuc = null;
        // Pasted spreadsheet text is usually tab-separated, so paste mode starts with tab and the
        // file modes start with semicolon until a guess replaces it.
        _ayracDegeri = kip == AktarimKipi.HarfPano ? '\t' : ';';
        // Only CSV mode starts with a caption row, because its field names come from there.
        _baslikVar = kip == AktarimKipi.Csv;
        _kaynakBandi.IsOpen = false;
        // Forces Yenile to rebuild the mapping list for the new mode.
        _basliklar = [];
        KaynakKontrolleriniKur();
        HarfPaneliniKur();
        Yenile();
    }

    private bool HarfKipi => _kip != AktarimKipi.Csv;

    private AktarimKipi HarfKovasi => _kip == AktarimKipi.HarfPano ? AktarimKipi.HarfPano : AktarimKipi.HarfDosya;

    private void KaynakKontrolleriniKur()
    {
        // Pushes state into the controls without setting off their handlers.
        _kuruluyor = true;
        _kipler.SelectedIndex = (int)_kip;
        _ayrac.SelectedIndex = Math.Max(0, Array.FindIndex(Ayraclar, a => a.Ayrac == _ayracDegeri));
        _kodlama.SelectedIndex = Array.FindIndex(Kodlamalar, k => k.Kod == _kodlamaDegeri);
        foreach (var ad in _dosyaAdlari)
            ad.Text = _dosyaAdi;
        // The box is written only when its text differs from _ham, and the change this raises is
        // ignored because _kuruluyor is set.
        if (_kip == AktarimKipi.HarfPano && _pano.Text != _ham)
            _pano.Text = _ham;
        _kuruluyor = false;
        // Called after the flag is cleared because BaslikKutulariniKur sets and clears it itself;
        // calling it inside this block would clear the flag early.
        BaslikKutulariniKur();
    }

    private void BaslikKutulariniKur()
    {
        _kuruluyor = true;
        foreach (var kutu in _baslikKutulari)
            kutu.IsChecked = _baslikVar;
        _kuruluyor = false;
    }

    private async ST.Task DosyaSecAsync()
    {
        // The CSV tab does not offer Excel patterns; letter-file mode accepts both.
        string[] desenler = _kip == AktarimKipi.Csv
            ? ["*.csv", "*.txt", "*.tsv"]
            : ["*.xlsx", "*.xls", "*.csv", "*.txt", "*.tsv"];
        var dosyalar = await StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            AllowMultiple = false,
            FileTypeFilter = [new FilePickerFileType(_kip == AktarimKipi.Csv ? "CSV/TXT" : "Excel / CSV / TXT") { Patterns = desenler }]
        });
        // A cancelled picker returns an empty list and changes nothing.
        if (dosyalar.Count == 0) return;
        try
        {
            // The whole file is read into memory before parsing.
            await using var akis = await dosyalar[0].OpenReadAsync();
            using var bellek = new MemoryStream();
            await akis.CopyToAsync(bellek);
            DosyaYukle(bellek.ToArray(), dosyalar[0].Name);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            HataKaydi.Yakala(e);
            await TbMessageBox.ShowAsync(this, e.Message, MessageSeverity.Error, Title ?? "");
        }
    }

    private async ST.Task PanodanYapistirAsync()
    {
        string? metin;
        try
        {
            // A missing top level or clipboard is turned into InvalidOperationException so that it
            // ends in the same catch and band message.
            var pano = TopLevel.GetTopLevel(this)?.Clipboard ?? throw new InvalidOperationException();
            metin = await pano.TryGetTextAsync();
        }
        catch (Exception e) when (e is InvalidOperationException or NotSupportedException or IOException or UnauthorizedAccessException)
        {
            HataKaydi.Yakala(e);
            _kaynakBandi.Show(Loc.Get("Aktar.PanoErisilemedi"), MessageSeverity.Error);
            return;
        }
        // Empty or whitespace-only clipboard text leaves the current source in place.
        if (string.IsNullOrWhiteSpace(metin))
        {
            _kaynakBandi.Show(Loc.Get("Aktar.PanoBos"), MessageSeverity.Error);
            return;
        }
        PanoMetniAl(metin);
    }

    private void PanoDuzenlendi()
    {
        // Runs only for real user edits in paste mode.
        if (_kuruluyor || _kip != AktarimKipi.HarfPano) return;
        var metin = _pano.Text ?? "";
        // Skips the echo of text that code has just written to the box.
        if (metin == _ham) return;
        _baytlar = null;
        _matris = null;
        _dosyaAdi = "";
        Sonuc = null;
        // Clearing the box resets the delimiter to tab instead of guessing from empty text.
        _ayracDegeri = metin.Length > 0 ? CsvOkuyucu.AyracTahmin(metin) : '\t';
        _ham = metin;
        Yenile();
    }

    private void Temizle()
    {
        // The source cannot be cleared during a run, because the queue is built from the current
        // rows.
        if (_kosuyor) return;
        _ham = "";
        _matris = null;
        _dosyaAdi = "";
        _baytlar = null;
        Sonuc = null;
        _kaynakBandi.IsOpen = false;
        KaynakKontrolleriniKur();
        Yenile();
    }

    /// <summary>
    /// Central rebuild: parses the source, derives captions and data rows, rebuilds the mapping
    /// list when the captions change, and refreshes the summary, the preview and Next.
    /// </summary>
    private void Yenile()
    {
        // A loaded matrix takes precedence over the text; with neither, the row list is empty.
        _satirlar = _matris ?? (_ham.Length > 0 ? CsvOkuyucu.Matris(_ham, _ayracDegeri) : []);
        // Rows may differ in length, so the widest row sets the column count and shorter rows
        // simply lack trailing cells.
        var sutunSayisi = _satirlar.Count == 0 ? 0 : _satirlar.Max(r => r.Length);
        // For example, in CSV mode with a caption row of "Ad", " ", "Tel" the captions are "Ad",
        // the numbered caption for column 2 and "Tel", because blank cells fall back to a number.
        // Letter modes use column letters regardless of the caption row.
        var basliklar = HarfKipi
            ? Enumerable.Range(0, sutunSayisi).Select(KartAktarimi.KolonHarfi).ToList()
            : Enumerable.Range(0, sutunSayisi).Select(i =>
                _baslikVar && i < _satirlar[0].Length && _satirlar[0][i].Trim().Length > 0
                    ? _satirlar[0][i].Trim()
                    : Loc.Format("Aktar.Kolon", i + 1)).ToList();
        // In letter modes the caption row is also skipped when the box is checked, although the
        // captions come from letters.
        _veri = _baslikVar ? _satirlar.Skip(1).ToList() : _satirlar;
        // The mapping is rebuilt only when the captions change, or in CSV mode when no combos
        // exist yet, so user choices survive a delimiter or data change that keeps the same
        // columns.
        if (!basliklar.SequenceEqual(_basliklar) || _eslemeKutulari.Count == 0 && !HarfKipi)
        {
            _basliklar = basliklar;
            if (!HarfKipi)
                OtomatikEsle();
            EslemeListesiniKur();
        }
        KaynakOzetiniKur();
        OnizlemeyiKur();
        // The first step can be left only when at least one data row exists.
        _adimDosya.CanMoveNext = _veri.Count > 0;
    }

    /// <summary>
    /// For each field, a remembered caption is tried first through normalized comparison and then
    /// the type's suggestion for each caption; -1 means unmapped, and nothing keeps two fields from
    /// taking the same column.
    /// </summary>
    private void OtomatikEsle()
    {
        var bellek = BellekOku(CsvBellekAnahtari);
        var normal = _basliklar.Select(KartAktarimi.Normalize).ToList();
        _csvEsleme.Clear();
        foreach (var alan in KartAktarimi.Alanlar(Tur))
        {
            // A remembered caption that is no longer present gives -1 from IndexOf, so the
            // suggestion is tried next.
            var indeks = bellek.TryGetValue(alan.Anahtar, out var baslik)
                ? normal.IndexOf(KartAktarimi.Normalize(baslik))
                : -1;
            if (indeks < 0)
                indeks = _basliklar.FindIndex(x => KartAktarimi.Oneri(x, Tur) == alan.Anahtar);
            _csvEsleme[alan.Anahtar] = indeks;
        }
    }

    /// <summary>
    /// Letter modes convert the stored letter of the current bucket into a column index; CSV mode
    /// reads the stored index, with -1 when the key is absent. Callers treat any negative value as
    /// unmapped.
    /// </summary>
    private int AlanIndeksi(string anahtar) => HarfKipi
        ? KartAktarimi.HarfIndeksi(_harfler[HarfKovasi].GetValueOrDefault(anahtar))
        : _csvEsleme.GetValueOrDefault(anahtar, -1);

    private void EslemeListesiniKur()
    {
        _eslemeListesi.Children.Clear();
        _eslemeKutulari.Clear();
        _eslemeEtiketleri.Clear();
        _eslemeListesi.IsVisible = !HarfKipi;
        _harfNotu.IsVisible = HarfKipi;
        _harfNotu.Text = Loc.Get("Aktar.HarfEslemeNotu");
        // Letter modes show only the note, because their mapping is entered in the first step.
        if (HarfKipi) return;

        // All combos share one item list, with none at position 0 followed by the captions.
        var secenekler = new List<string> { Loc.Get("Aktar.Yok") };
        secenekler.AddRange(_basliklar);
        // Setting SelectedIndex on the new combos must not write back into _csvEsleme, so the
        // handlers are muted until the loop ends.
        _kuruluyor = true;
        foreach (var alan in KartAktarimi.Alanlar(Tur))
        {
            var kutu = new ComboBox { ItemsSource = secenekler, Width = 150 };
            kutu.SelectedIndex = _csvEsleme.GetValueOrDefault(alan.Anahtar, -1) + 1;
            // Copied per iteration so that each handler writes to its own field key.
            var anahtar = alan.Anahtar;
            kutu.SelectionChanged += (_, _) =>
            {
                if (_kuruluyor) return;
                // Selecting none gives -1, which matches the unmapped value used everywhere else.
                _csvEsleme[anahtar] = kutu.SelectedIndex - 1;
                ZorunluIsaretleriniKur();
                OnizlemeyiKur();
            };
            _eslemeKutulari[alan.Anahtar] = kutu;
            var etiket = new TextBlock
            {
                Text = alan.Etiket,
                Width = 150,
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis
            };
            _eslemeEtiketleri[alan.Anahtar] = etiket;
            _eslemeListesi.Children.Add(new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 6,
                Margin = new Thickness(0, 0, 18, 6),
                Children = { etiket, kutu }
            });
        }
        _kuruluyor = false;
        ZorunluIsaretleriniKur();
    }

    /// <summary>
    /// Rebuilds the letter boxes for the current type and bucket; in CSV mode it only hides and
    /// empties the panel.
    /// </summary>
    private void HarfPaneliniKur()
    {
        _harfPaneli.IsVisible = HarfKipi;
        _harfListesi.Children.Clear();
        _harfKutulari.Clear();
        _harfEtiketleri.Clear();
        if (!HarfKipi) return;

        var harfler = _harfler[HarfKovasi];
        _kuruluyor = true;
        foreach (var alan in KartAktarimi.Alanlar(Tur))
        {
            var kutu = new TextBox
            {
                Width = 46,
                MaxLength = 3,
                Text = harfler.GetValueOrDefault(alan.Anahtar, ""),
                PlaceholderText = "—",
                HorizontalContentAlignment = HorizontalAlignment.Center,
                Padding = new Thickness(2)
            };
            var anahtar = alan.Anahtar;
            kutu.PropertyChanged += (_, e) =>
            {
                if (_kuruluyor || e.Property != TextBox.TextProperty) return;
                // The text is cleaned by HarfSuz; when the cleaned form differs, it is written
                // back with the handler muted and the caret moved to the end so typing continues
                // naturally.
                var harf = KartAktarimi.HarfSuz(kutu.Text);
                if (harf != (kutu.Text ?? ""))
                {
                    _kuruluyor = true;
                    kutu.Text = harf;
                    kutu.CaretIndex = harf.Length;
                    _kuruluyor = false;
                }
                // Stored in the active bucket under the captured field key, then the marks and
                // preview follow at once.
                _harfler[HarfKovasi][anahtar] = harf;
                ZorunluIsaretleriniKur();
                OnizlemeyiKur();
            };
            _harfKutulari[alan.Anahtar] = kutu;
            var etiket = new TextBlock { VerticalAlignment = VerticalAlignment.Center, FontSize = 12 };
            _harfEtiketleri[alan.Anahtar] = etiket;
            _harfListesi.Children.Add(new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 4,
                Margin = new Thickness(0, 2, 14, 2),
                Children = { etiket, kutu }
            });
        }
        _kuruluyor = false;
        ZorunluIsaretleriniKur();
    }

    /// <summary>
    /// Marks required fields with " *" and bold text, and gives a danger border to every box of a
    /// required field that is still unmapped.
    /// </summary>
    private void ZorunluIsaretleriniKur()
    {
        var zorunlu = KartAktarimi.ZorunluAnahtarlar(Tur, EslesmeAlani).ToHashSet(StringComparer.Ordinal);
        foreach (var alan in KartAktarimi.Alanlar(Tur))
        {
            var gerekli = zorunlu.Contains(alan.Anahtar);
            var eksik = gerekli && AlanIndeksi(alan.Anahtar) < 0;
            // Only one of the two label sets exists at a time, depending on the mode, so both are
            // tried.
            if (_eslemeEtiketleri.TryGetValue(alan.Anahtar, out var eslemeEtiketi))
            {
                eslemeEtiketi.Text = alan.Etiket + (gerekli ? " *" : "");
                eslemeEtiketi.FontWeight = gerekli ? FontWeight.SemiBold : FontWeight.Normal;
            }
            if (_harfEtiketleri.TryGetValue(alan.Anahtar, out var harfEtiketi))
            {
                harfEtiketi.Text = alan.Etiket + (gerekli ? " *" : "");
                harfEtiketi.FontWeight = gerekli ? FontWeight.SemiBold : FontWeight.Normal;
            }
            Cercevele(_eslemeKutulari.GetValueOrDefault(alan.Anahtar), eksik);
            Cercevele(_harfKutulari.GetValueOrDefault(alan.Anahtar), eksik);
        }
    }

    /// <summary>
    /// ClearValue drops the danger binding and returns the border to the style's value.
    /// </summary>
    private static void Cercevele(TemplatedControl? kutu, bool hata)
    {
        if (kutu is null) return;
        if (hata)
        {
            kutu[!TemplatedControl.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Danger");
            return;
        }
        kutu.ClearValue(TemplatedControl.BorderBrushProperty);
    }

    private void KaynakOzetiniKur()
    {
        foreach (var ad in _dosyaAdlari)
            ad.Text = _dosyaAdi;
        var dolu = _satirlar.Count > 0;
        _kaynakOzeti.Text = dolu
            ? Loc.Format("Aktar.DosyaOzeti", _dosyaAdi.Length > 0 ? _dosyaAdi : "—", _veri.Count, _basliklar.Count)
            : "";
        _temizle.IsVisible = dolu;
        _yonerge1.IsVisible = _yonerge2.IsVisible = !dolu;
        // The instruction line names the field that must be mapped, taken from ZorunluEtiketi.
        var etiket = ZorunluEtiketi();
        (_yonerge1.Text, _yonerge2.Text) = _kip switch
        {
            AktarimKipi.HarfDosya => (Loc.Get("Aktar.Bos.HarfDosya"), Loc.Format("Aktar.Bos.Harf", etiket)),
            AktarimKipi.HarfPano => (Loc.Get("Aktar.Bos.HarfPano"), Loc.Format("Aktar.Bos.Harf", etiket)),
            _ => (Loc.Get("Aktar.Bos.Csv"), Loc.Format("Aktar.Bos.Csv2", etiket))
        };
    }

    /// <summary>
    /// Update types require the comparison key of the chosen match field; new product cards require
    /// "ad", and all other types "unvan".
    /// </summary>
    private string ZorunluAnahtar => KartAktarimi.GuncellemeMi(Tur)
        ? KartAktarimi.KarsilastirmaAnahtari(EslesmeAlani)
        : KartAktarimi.UrunMu(Tur) ? "ad" : "unvan";

    /// <summary>
    /// If the type has no field with that key, the fixed label is used instead.
    /// </summary>
    private string ZorunluEtiketi() =>
        KartAktarimi.Alanlar(Tur).FirstOrDefault(a => a.Anahtar == ZorunluAnahtar)?.Etiket ?? "Ünvan";

    private void OnizlemeyiKur()
    {
        var eslestirme = Eslestirme();
        // Only mapped fields become columns, in the field order of the type.
        var alanlar = KartAktarimi.Alanlar(Tur).Where(a => eslestirme.ContainsKey(a.Anahtar)).ToList();
        var zorunlu = KartAktarimi.ZorunluAnahtarlar(Tur, EslesmeAlani);
        // Same numbering as GonderilecekSatirlar, so row numbers in the preview, the summary and
        // the report agree.
        var ilk = _baslikVar ? 2 : 1;
        var kolonlar = new List<GridColumn>
        {
            GridColumnFactory.For<OnizlemeSatiri>("no", "#", s => (decimal)s.No, ColumnKind.Number,
                width: 56, decimals: 0, conditional: Eksik)
        };
        for (var i = 0; i < alanlar.Count; i++)
        {
            // A copy of the loop index for the lambda, so each column reads its own value slot.
            var k = i;
            // In letter modes the header also shows the letter in parentheses, for example "(C)".
            var baslik = alanlar[i].Etiket
                + (HarfKipi ? " (" + _harfler[HarfKovasi].GetValueOrDefault(alanlar[i].Anahtar, "") + ")" : "");
            kolonlar.Add(GridColumnFactory.For<OnizlemeSatiri>("a" + alanlar[i].Anahtar, baslik, s => s.Degerler[k],
                width: 150, conditional: Eksik));
        }
        _onizleme.Columns = kolonlar;
        // Only the first OnizlemeSiniri data rows are shown; a row is flagged as missing when any
        // required value is empty, which colours its number and cells.
        _onizleme.ItemsSource = _veri.Take(OnizlemeSiniri).Select((s, i) => new OnizlemeSatiri(i + ilk,
            alanlar.Select(a => KartAktarimi.Deger(s, eslestirme, a.Anahtar)).ToArray(),
            zorunlu.Any(z => KartAktarimi.Deger(s, eslestirme, z).Length == 0))).ToList();
        // The note appears only when rows were cut off; it reports the full row count.
        _onizlemeNotu.IsVisible = _veri.Count > OnizlemeSiniri;
        _onizlemeNotu.Text = Loc.Format("Aktar.OnizlemeSiniri", _veri.Count);
        // The counter and button count every row, not just the previewed ones.
        var gecerli = GonderilecekSatirlar().Count;
        _sayac.Text = Loc.Format("Aktar.Sayac", _veri.Count, gecerli);
        AktarDugmesiniKur(gecerli);
    }

    private static CellFormat? Eksik(OnizlemeSatiri s) =>
        s.Eksik ? new CellFormat { Tone = CellTone.Danger, FillBackground = true } : null;

    private void AktarDugmesiniKur(int gecerli)
    {
        _aktarDugmesi.Content = Loc.Format(KartAktarimi.GuncellemeMi(Tur) ? "Aktar.GuncelleDugme" : "Aktar.AktarDugme",
            Loc.Get("Aktar.Aile." + Tur), gecerli);
        // Enabled only when no run is active, server operations exist, at least one row is valid,
        // and the required key is mapped.
        _aktarDugmesi.IsEnabled = !_kosuyor && _kabuk?.Islemler is not null && gecerli > 0
            && AlanIndeksi(ZorunluAnahtar) >= 0;
    }

    private bool EslemeGecerli(bool sessiz = false)
    {
        var hata = EslemeHatasi();
        if (hata is null) return true;
        // The message box is not awaited, so the Leaving handler can cancel the step change at
        // once.
        if (!sessiz)
            _ = TbMessageBox.ShowAsync(this, hata, MessageSeverity.Warning, Title ?? "");
        return false;
    }

    /// <summary>
    /// Returns the first problem found, checked in this order: required key, comparison key of the
    /// match field, then every field flagged as required; null means the mapping can be sent.
    /// </summary>
    internal string? EslemeHatasi()
    {
        var tur = Tur;
        if (AlanIndeksi(ZorunluAnahtar) < 0)
            return KartAktarimi.GuncellemeMi(tur)
                ? Loc.Get("Aktar.KarsilastirmaKolonuGuncelle")
                : Loc.Format("Aktar.ZorunluKolon", tur == AktarimTuru.YeniUrun ? "Ürün Adı" : "Ünvan");
        if (AlanIndeksi(KartAktarimi.KarsilastirmaAnahtari(EslesmeAlani)) < 0)
            return Loc.Format("Aktar.KarsilastirmaEslenmedi", KartAktarimi.KarsilastirmaEtiketi(tur, EslesmeAlani));
        var eksikler = KartAktarimi.Alanlar(tur)
            .Where(a => a.Zorunlu && AlanIndeksi(a.Anahtar) < 0)
            .Select(a => a.Etiket)
            .ToList();
        return eksikler.Count == 0 ? null : Loc.Format("Aktar.ZorunluEslenmedi", string.Join(", ", eksikler));
    }

    private void OzetiKur()
    {
        var gonderilecek = GonderilecekSatirlar();
        var gonderilecekSet = gonderilecek.Select(x => x.Item1).ToHashSet();
        // Skipped rows are the row numbers in range that are not in the send set. For example,
        // with a caption row and five data rows (numbers 2 to 6), where rows 3 and 5 lack a
        // required value, the summary lists "3, 5".
        var atlananlar = Enumerable.Range(_baslikVar ? 2 : 1, _veri.Count)
            .Where(n => !gonderilecekSet.Contains(n))
            .ToList();
        _ozet.Text = _veri.Count == 0
            ? ""
            : Loc.Format("Aktar.Ozet", Loc.Get("Aktar.Tur." + Tur), gonderilecek.Count, atlananlar.Count,
                atlananlar.Count == 0 ? "" : string.Join(", ", atlananlar.Take(20)) + (atlananlar.Count > 20 ? "…" : ""));
        if (_kabuk?.Islemler is null)
            _band.Show(Loc.Get("ArkaOfis.Cevrimdisi"), MessageSeverity.Warning);
        // The button is hidden while there are no data rows.
        _aktarDugmesi.IsVisible = _veri.Count > 0;
        AktarDugmesiniKur(gonderilecek.Count);
    }

    private string TipAdi => KartAktarimi.TipAdi(Tur);

    /// <summary>
    /// Mappings are remembered per card type name.
    /// </summary>
    private string CsvBellekAnahtari => "dosyaAktarEsleme:" + TipAdi;

    /// <summary>
    /// File and paste letter maps are stored under separate keys, so each input path keeps its own
    /// letters.
    /// </summary>
    private string HarfBellekAnahtari(AktarimKipi kova) =>
        (kova == AktarimKipi.HarfPano ? "dosyaAktarEslemeHarfPano:" : "dosyaAktarEslemeHarf:") + TipAdi;

    /// <summary>
    /// Always returns a new ordinal dictionary; a missing, blank, JSON-null or unreadable value
    /// gives an empty one.
    /// </summary>
    private Dictionary<string, string> BellekOku(string anahtar)
    {
        var json = _kabuk is null ? _bellek.GetValueOrDefault(anahtar) : _kabuk.Depo.AyarOku(anahtar);
        if (string.IsNullOrWhiteSpace(json))
            return new Dictionary<string, string>(StringComparer.Ordinal);
        try
        {
            var sozluk = JsonSerializer.Deserialize<Dictionary<string, string>>(json);
            return sozluk is null
                ? new Dictionary<string, string>(StringComparer.Ordinal)
                : new Dictionary<string, string>(sozluk, StringComparer.Ordinal);
        }
        catch (JsonException)
        {
            return new Dictionary<string, string>(StringComparer.Ordinal);
        }
    }

    private void BellekYaz(string anahtar, Dictionary<string, string> deger)
    {
        var json = JsonSerializer.Serialize(deger);
        if (_kabuk is null)
        {
            _bellek[anahtar] = json;
            return;
        }
        _kabuk.Depo.AyarYaz(anahtar, json);
    }

    /// <summary>
    /// Letter modes store the letters as typed; CSV mode stores caption names rather than indexes,
    /// so a later file with reordered columns can still be matched by OtomatikEsle.
    /// </summary>
    private void EslemeyiSakla()
    {
        if (HarfKipi)
        {
            BellekYaz(HarfBellekAnahtari(HarfKovasi), _harfler[HarfKovasi]);
            return;
        }
        var eslemeler = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (var alan in KartAktarimi.Alanlar(Tur))
        {
            var indeks = _csvEsleme.GetValueOrDefault(alan.Anahtar, -1);
            // Unmapped (-1) and out-of-range indexes are left out of the stored map.
            if (indeks >= 0 && indeks < _basliklar.Count)
                eslemeler[alan.Anahtar] = _basliklar[indeks];
        }
        BellekYaz(CsvBellekAnahtari, eslemeler);
    }

    /// <summary>
    /// Tenant key for the local queue, empty without a shell; queue rows are kept under this key
    /// and TipAdi.
    /// </summary>
    private string Kiraci => _kabuk?.YerelAnahtar ?? "";

    private void YarimKuyruguDenetle()
    {
        // Pending rows show the resume strip; a queue with rows but none pending is already fully
        // handled and is removed.
        var (toplam, bekleyen) = _kuyruk.Ozet(Kiraci, TipAdi);
        if (bekleyen > 0)
        {
            _seritAcilis.Show(Loc.Format("Aktar.YarimKalmis", toplam, bekleyen), MessageSeverity.Warning);
            return;
        }
        _seritAcilis.IsOpen = false;
        if (toplam > 0)
            _kuyruk.Temizle(Kiraci, TipAdi);
    }

    internal async ST.Task AktarAsync()
    {
        // Returns silently during a run, when offline, or when no data rows exist.
        if (_kosuyor || _kabuk?.Islemler is not { } islemler || _veri.Count == 0) return;
        var hata = EslemeHatasi();
        // Checked again here because the run can also start without passing the mapping step's
        // Leaving check.
        if (hata is not null) { _band.Show(hata, MessageSeverity.Warning); return; }
        // The mapping is saved before sending, so it is remembered even if the run later fails.
        EslemeyiSakla();
        var tur = Tur;

        // The run state starts before the queue is built, which disables the button during the
        // awaits that read definitions.
        KosumBasladi();
        IReadOnlyList<KuyrukSatiri> kuyruk;
        try
        {
            kuyruk = await KuyrukKurAsync(islemler);
        }
        catch (TicariHatasi e)
        {
            _band.Show(Loc.Format("Aktar.TanimlarOkunamadi", e.Message), MessageSeverity.Error);
            KosumBitti();
            return;
        }
        // Kuyruk gönderimden önce yerel depoya yazılır; yarıda kalan aktarım oradan sürdürülür.
        KuyrugaSessizYaz(() => _kuyruk.Yaz(Kiraci, KartAktarimi.TipAdi(tur), kuyruk));
        await KosturAsync(islemler, kuyruk, tur);
    }

    /// <summary>
    /// Turns the valid rows into queue entries, with one branch each for new products, updates, and
    /// other cards.
    /// </summary>
    private async ST.Task<IReadOnlyList<KuyrukSatiri>> KuyrukKurAsync(SunucuIslemleri islemler)
    {
        var tur = Tur;
        var eslestirme = Eslestirme();
        var alan = EslesmeAlani;
        var satirlar = GonderilecekSatirlar();
        var kdvler = _kabuk?.Katalog.KdvDepartmanlari() ?? [];
        var kuyruk = new List<KuyrukSatiri>(satirlar.Count);

        UrunTanimCozucu? cozucu;
        if (tur == AktarimTuru.YeniUrun)
        {
            // Kategori sütunu eşlenmişse tanımlar bir kez okunur, eksik kategoriler oluşturulur
            cozucu = eslestirme.ContainsKey("kategori") ? new UrunTanimCozucu(
                await islemler.UrunKategorileriAsync(),
                kdvler,
                g => islemler.KategoriOlusturAsync(g)) : null;
            // The selected default category id, or 0 when the not-selected entry is chosen.
            var kategori = _kategori.SelectedIndex > 0 ? _kategoriler[_kategori.SelectedIndex - 1].Id : 0;
            foreach (var (no, s) in satirlar)
                if (await KartAktarimi.UrunKuyrukSatiriAsync(no, s, eslestirme, alan, kategori,
                        _kdv.Value ?? 20m, kdvler, cozucu) is { } urunSatiri)
                    kuyruk.Add(urunSatiri);
            return kuyruk;
        }
        if (KartAktarimi.GuncellemeMi(tur))
        {
            cozucu = null;
            // Product updates need the resolver only when a category or VAT column is mapped.
            if (tur == AktarimTuru.UrunGuncelleme && (eslestirme.ContainsKey("kategori") || eslestirme.ContainsKey("kdvOrani") || eslestirme.ContainsKey("kdvDeptKod")))
            {
                var kategoriler = await islemler.UrunKategorileriAsync();
                cozucu = new UrunTanimCozucu(kategoriler, kdvler, g => islemler.KategoriOlusturAsync(g));
            }
            foreach (var (no, satir) in satirlar)
            {
                var guncelleme = await KartAktarimi.UrunGuncelleme(no, satir, eslestirme, tur, alan, cozucu);
                // Every update row is queued, and the value of the name field goes along for the
                // report.
                kuyruk.Add(KartAktarimi.GuncellemeKuyrukSatiri(tur, guncelleme, KartAktarimi.Deger(satir, eslestirme, "ad"), alan));
            }
            return kuyruk;
        }
        foreach (var (no, satir) in satirlar)
        {
            // Customer-type rows that yield no entry are left out.
            var yol = KartAktarimi.CariKuyrukSatiri(tur, no, satir, eslestirme, alan);
            if (yol is not null)
                kuyruk.Add(yol);
        }
        return kuyruk;
    }

    /// <summary>Yerel kuyrukta bekleyen yarım aktarımı kaldığı yerden sürdürür.</summary>
    internal async ST.Task DevamEtAsync()
    {
        if (_kosuyor) return;
        // Reads what remains of the stored queue for this tenant and type.
        var kuyruk = _kuyruk.Yukle(Kiraci, TipAdi);
        // An empty queue means nothing to resume, so both strips are closed.
        if (kuyruk.Count == 0)
        {
            _seritAcilis.IsOpen = false;
            _seritSonuc.IsOpen = false;
            return;
        }
        var islemler = _kabuk?.Islemler;
        if (islemler is null)
        {
            // Both bands are used because the resume buttons exist on the first step and on the
            // result step.
            _kaynakBandi.Show(Loc.Get("ArkaOfis.Cevrimdisi"), MessageSeverity.Warning);
            _sonucBandi.Show(Loc.Get("ArkaOfis.Cevrimdisi"), MessageSeverity.Warning);
            return;
        }
        // Moves to the send step so the progress row is visible.
        GoTo(2);
        KosumBasladi();
        await KosturAsync(islemler, kuyruk, Tur);
    }

    internal void KuyruktanVazgec()
    {
        // Discards the stored queue; the rows it held cannot be resumed later.
        _kuyruk.Temizle(Kiraci, TipAdi);
        _seritAcilis.IsOpen = false;
        _seritSonuc.IsOpen = false;
    }

    internal void Durdur()
    {
        // Only a request: the run reads it through the callback passed to
        // AktarimKosumu.KosturAsync, and the button stays disabled until the next KosumBasladi.
        _durdurIstendi = true;
        _durdur.IsEnabled = false;
    }

    private void KosumBasladi()
    {
        _kosuyor = true;
        _durdurIstendi = false;
        _band.IsOpen = false;
        _seritAcilis.IsOpen = false;
        _seritSonuc.IsOpen = false;
        // The button is disabled directly because AktarDugmesiniKur runs again only in KosumBitti.
        _aktarDugmesi.IsEnabled = false;
        _durdur.IsEnabled = true;
        _kosumSatiri.IsVisible = true;
        _kosumNotu.IsVisible = true;
        _ilerleme.Value = 0;
        _ilerlemeMetni.Text = "";
    }

    private void KosumBitti()
    {
        _kosuyor = false;
        _kosumSatiri.IsVisible = false;
        _kosumNotu.IsVisible = false;
        // Recomputed from the current rows, which may differ from the rows that were just sent.
        AktarDugmesiniKur(GonderilecekSatirlar().Count);
    }

    private async ST.Task KosturAsync(SunucuIslemleri islemler, IReadOnlyList<KuyrukSatiri> kuyruk, AktarimTuru tur)
    {
        var tipAdi = KartAktarimi.TipAdi(tur);
        // Progress<T> posts reports to the context captured here on the UI thread; Maximum is at
        // least 1 so that a total of 0 still gives a valid range.
        var ilerleme = new Progress<(int biten, int toplam)>(p =>
        {
            _ilerleme.Maximum = Math.Max(1, p.toplam);
            _ilerleme.Value = p.biten;
            _ilerlemeMetni.Text = $"{p.biten}/{p.toplam}";
        });
        // Each packet is sent as its inputs; after a packet is done, its state is written to the
        // local queue. The only way to end early is the stop flag, since the token is None.
        var sonuc = await AktarimKosumu.KosturAsync(kuyruk,
            (paket, alan, ct) => islemler.AktarimPaketiGonderAsync(tur, paket.Select(p => p.Girdi).ToList(), alan, ct),
            paket => KuyrugaSessizYaz(() => _kuyruk.Guncelle(Kiraci, paket)),
            () => _durdurIstendi,
            ilerleme,
            CancellationToken.None);
        // The stored queue is cleared only after a full run; a stopped run keeps the rest for
        // resuming.
        if (!sonuc.Kesildi)
            KuyrugaSessizYaz(() => _kuyruk.Temizle(Kiraci, tipAdi));
        Sonuc = sonuc;
        KosumBitti();
        SonucuKur(sonuc);
        // Sync errors of type TicariHatasi are ignored, so the result step is still shown.
        try { await (_kabuk?.Senkron?.SimdiAsync() ?? ST.Task.CompletedTask); } catch (TicariHatasi) { }
        // Next is enabled only now, after a run has produced a result.
        _adimAktar.CanMoveNext = true;
        GoTo(3);
    }

    private void KuyrugaSessizYaz(Action yaz)
    {
        try
        {
            // Used for every write to the local queue, so a store failure never stops sending,
            // although resume data may then be incomplete.
            yaz();
        }
        catch (SqliteException) { } // yerel kuyruk yazılamazsa koşum kesilmez
    }

    private void SonucuKur(KosumSonucu sonuc)
    {
        // Update types also report the count of rows with warnings.
        _sonucOzeti.Text = KartAktarimi.GuncellemeMi(Tur)
            ? Loc.Format("Aktar.GuncellemeSonucOzeti", sonuc.Eklenen, sonuc.Atlanan, sonuc.Hatali, sonuc.Uyarili)
            : Loc.Format("Aktar.SonucOzeti", sonuc.Eklenen, sonuc.Atlanan, sonuc.Hatali);
        _kopyala.IsVisible = sonuc.Hatali > 0;
        _hatalar.ItemsSource = sonuc.Bildirimler;
        // A run-level error text opens the result band; otherwise the band stays closed.
        if (sonuc.Hata.Length > 0)
            _sonucBandi.Show(sonuc.Hata, MessageSeverity.Error);
        else _sonucBandi.IsOpen = false;
        // A stopped run shows the resume strip with the total and pending counts.
        if (sonuc.Kesildi)
            _seritSonuc.Show(Loc.Format("Aktar.YarimKalmis", sonuc.Toplam, sonuc.Bekleyen), MessageSeverity.Warning);
        else _seritSonuc.IsOpen = false;
    }

    private async ST.Task HatalariKopyalaAsync()
    {
        // Nothing to copy before the first run.
        if (Sonuc is null) return;
        try
        {
            if (TopLevel.GetTopLevel(this)?.Clipboard is { } pano)
                await pano.SetTextAsync(Sonuc.HataMetni());
            _sonucBandi.Show(Loc.Get("Aktar.HatalarKopyalandi"), MessageSeverity.Success);
        }
        catch (Exception e) when (e is InvalidOperationException or NotSupportedException or IOException or UnauthorizedAccessException)
        {
            HataKaydi.Yakala(e);
            _sonucBandi.Show(Loc.Get("Aktar.PanoErisilemedi"), MessageSeverity.Error);
        }
    }

    /// <summary>Aktarım sürerken pencere kapatılamaz.</summary>
    protected override void OnClosing(WindowClosingEventArgs e)
    {
        // Closing is refused during a run, so the stored queue and the send loop are not cut off.
        if (_kosuyor)
            e.Cancel = true;
        base.OnClosing(e);
    }

    public SurfaceDescription Describe()
    {
        // Each field is reported as required when it is in the current required set and as filled
        // when it has a column.
        var zorunlu = KartAktarimi.ZorunluAnahtarlar(Tur, EslesmeAlani).ToHashSet(StringComparer.Ordinal);
        // The notes hold the type, the match field label and the active tab header, plus the
        // counter, offline and unfinished-queue lines when these apply.
        List<string> notlar = [$"{Loc.Get("Aktar.KartTuru")}: {Loc.Get("Aktar.Tur." + Tur)}",
            $"{Loc.Get("Aktar.EslesmeAlani")}: {KartAktarimi.KarsilastirmaEtiketi(Tur, EslesmeAlani)}", _kipSekmeleri[(int)_kip].Header?.ToString() ?? ""];
        if (_veri.Count > 0) notlar.Add(_sayac.Text ?? "");
        if (_kabuk?.Islemler is null) notlar.Add(Loc.Get("ArkaOfis.Cevrimdisi"));
        if (_seritAcilis.IsOpen) notlar.Add(_seritAcilis.Message ?? "");
        return new SurfaceDescription
        {
            Kind = SurfaceKind.Wizard,
            Name = Title ?? "",
            Step = CurrentStep?.Title,
            RowCount = _veri.Count,
            Fields = KartAktarimi.Alanlar(Tur).Select(a => new FieldDescription
            {
                Name = a.Anahtar, Label = a.Etiket, Required = zorunlu.Contains(a.Anahtar),
                Filled = AlanIndeksi(a.Anahtar) >= 0
            }).ToList(),
            Notes = notlar
        };
    }
}
