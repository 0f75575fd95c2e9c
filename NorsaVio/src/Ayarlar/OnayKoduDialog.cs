/*
 * Builds and runs a dialog that reads the approval settings from the server, lets the user edit
 * them, and writes them back. The constructor builds every control, fills the form from an empty
 * default `OnayAyari`, and keeps OK disabled. `YukleAsync` runs when the dialog opens; if the load
 * succeeds, it refills the form and enables OK. Every combo change reruns `Gorunurluk`, which
 * shows or hides fields and sets which ones are required. Pressing OK first cancels the close and
 * saves on the server; the dialog closes only after the save succeeds, through a second `Accept()`
 * that the `_bitti` flag lets through.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.ArkaOfis;

namespace NorsaVio.Ayarlar;

/// <summary>
/// Onay kodu ayar formu + korunan işlem checkbox'ları. Her işlem tek
/// <see cref="Islem"/> + tek lambda çifti tanımıyla okunur ve yazılır.
/// </summary>
public sealed class OnayKoduDialog : ArkaOfisDialog
{
    private readonly ComboBox _kaynak;
    private readonly TextBox _kod;
    private readonly ComboBox _kanal;
    private readonly ComboBox _alici;
    private readonly TextBox _eposta;
    private readonly TextBox _telegram;
    private readonly TextBox _telefon;
    private readonly TbMessageBar _kodYok;
    private readonly TbFormField _kodAlani;
    private readonly TbFormField _kanalAlani;
    private readonly TbFormField _aliciAlani;
    private readonly TbFormField _epostaAlani;
    private readonly TbFormField _telegramAlani;
    private readonly TbFormField _telefonAlani;
    private readonly Grid _yoneticiHedefleri;
    private readonly Border _isleyenNotu;
    /// <summary>
    /// Filled by `IslemKutusu` in the same order as `IslemTanimlari`, so index i always means the
    /// i-th operation. `FormuKur` and `Isaretli` rely on this positional match.
    /// </summary>
    private readonly List<CheckBox> _kutular = [];

    /// <summary>
    /// Last state read from or written to the server. It starts as a default instance until the
    /// first load, and it is the only source of `KodTanimli`.
    /// </summary>
    private OnayAyari _ayar = new();
    /// <summary>
    /// `_yuklendi` becomes true only after a successful load, and it gates saving and the
    /// missing-code warning. `_bitti` is set after a successful save so that the `Accepting` pass
    /// triggered by `Accept()` is not cancelled again.
    /// </summary>
    private bool _yuklendi, _bitti;

    public OnayKoduDialog(Kabuk kabuk) : base(kabuk, "Ayar.OnayKodu", 620, 700)
    {
        _kaynak = Secici();
        _kanal = Secici();
        _alici = Secici();
        // The fixed code is masked, and the field is always cleared after a load or save, so a
        // stored code is never shown.
        _kod = new TextBox { PasswordChar = '•', [!TemplatedControl.FontFamilyProperty] = new DynamicResourceExtension("Tb.Font.Mono") };
        _eposta = new TextBox { PlaceholderText = "patron@firma.com" };
        _telegram = new TextBox { PlaceholderText = "chat id", [!TemplatedControl.FontFamilyProperty] = new DynamicResourceExtension("Tb.Font.Mono") };
        _telefon = new TextBox { PlaceholderText = "5XXXXXXXXX", [!TemplatedControl.FontFamilyProperty] = new DynamicResourceExtension("Tb.Font.Mono") };
        _kodYok = new TbMessageBar { IsOpen = false, IsClosable = false };
        MinWidth = 520;

        _kaynak.ItemsSource = new[]
        {
            new Secenek<OnayKaynagi>(OnayKaynagi.Karma, Loc.Get("Enum.OnayKaynagi.Kapali")),
            new Secenek<OnayKaynagi>(OnayKaynagi.SabitKod, Loc.Get("Enum.OnayKaynagi.SabitKod")),
            new Secenek<OnayKaynagi>(OnayKaynagi.Otp, Loc.Get("Enum.OnayKaynagi.Otp")),
        };
        _kanal.ItemsSource = new[]
        {
            new Secenek<OnayKanali>(OnayKanali.Mail, Loc.Get("Enum.OnayKanali.Mail")),
            new Secenek<OnayKanali>(OnayKanali.Telegram, Loc.Get("Enum.OnayKanali.Telegram")),
            new Secenek<OnayKanali>(OnayKanali.Sms, Loc.Get("Enum.OnayKanali.Sms")),
        };
        _alici.ItemsSource = new[]
        {
            new Secenek<OnayAlicisi>(OnayAlicisi.Yonetici, Loc.Get("Enum.OnayAlicisi.Yonetici")),
            new Secenek<OnayAlicisi>(OnayAlicisi.Isleyen, Loc.Get("Enum.OnayAlicisi.Isleyen")),
        };

        var kaynakAlani = Alan("Ayar.OnayKaynagi", _kaynak);
        kaynakAlani.Hint = Loc.Get("OnayKodu.KaynakIpucu");
        _kodAlani = Alan("Ayar.SabitKod", _kod);
        _kodAlani.Hint = Loc.Get("OnayKodu.KodIpucu");
        _kanalAlani = Alan("Ayar.OnayKanali", _kanal);
        _aliciAlani = Alan("Ayar.OnayAlicisi", _alici);
        _epostaAlani = Alan("Ayar.YoneticiEposta", _eposta);
        _telegramAlani = Alan("Ayar.YoneticiTelegram", _telegram);
        _telefonAlani = Alan("Ayar.YoneticiTelefon", _telefon);

        // `Yerlestir` takes logical columns 0 and 1 and doubles them, so the 12-pixel gap column
        // stays empty. The code field and the channel field share cell (0,1). `Gorunurluk` shows
        // the code field only for `SabitKod` and the channel field only for `Otp`, so at most one
        // of them is visible at a time.
        var ust = IkiSutun();
        Yerlestir(ust, kaynakAlani, 0, 0);
        Yerlestir(ust, _kodAlani, 0, 1);
        Yerlestir(ust, _kanalAlani, 0, 1);
        Yerlestir(ust, _aliciAlani, 1, 0);

        _yoneticiHedefleri = IkiSutun();
        Yerlestir(_yoneticiHedefleri, _epostaAlani, 0, 0);
        Yerlestir(_yoneticiHedefleri, _telegramAlani, 0, 1);
        Yerlestir(_yoneticiHedefleri, _telefonAlani, 1, 0);

        _isleyenNotu = new Border
        {
            CornerRadius = new CornerRadius(6), BorderThickness = new Thickness(1), Padding = new Thickness(12, 8),
            Child = new TextBlock { Text = Loc.Get("OnayKodu.IsleyenNotu"), FontSize = 12, Opacity = 0.75, TextWrapping = TextWrapping.Wrap },
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceRaised"),
        };
        // The warning text and severity are set once here. The bar is then closed straight away,
        // so only `Gorunurluk` decides when it opens.
        _kodYok.Show(Loc.Get("OnayKodu.KodYokUyarisi"), MessageSeverity.Warning);
        _kodYok.IsOpen = false;

        var kutular = new UniformGrid { Columns = 2 };
        // Must run before `FormuKur` on the next lines, because `FormuKur` indexes `_kutular`,
        // which `IslemKutusu` fills here.
        foreach (var i in IslemTanimlari)
            kutular.Children.Add(IslemKutusu(i));

        Govde.Content = new ScrollViewer
        {
            Content = new StackPanel
            {
                Spacing = 16,
                Margin = new Thickness(0, 0, 16, 0),
                Children =
                {
                    BaslikSeridi(),
                    _kodYok,
                    ust,
                    _yoneticiHedefleri,
                    _isleyenNotu,
                    new StackPanel
                    {
                        Spacing = 8,
                        Children =
                        {
                            new TextBlock { Text = Loc.Get("OnayKodu.KorunanIslemler"), FontWeight = FontWeight.SemiBold },
                            kutular,
                            new TextBlock { Text = Loc.Get("OnayKodu.GecerlilikNotu"), FontSize = 11, Opacity = 0.7, TextWrapping = TextWrapping.Wrap },
                        },
                    },
                },
            },
        };

        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");
        CancelText = Loc.Get("OnayKodu.Vazgec");
        // Stays false until `YukleAsync` loads successfully, so the form's defaults cannot be
        // saved by pressing OK.
        IsOKEnabled = false;
        _kaynak.SelectionChanged += (_, _) => Gorunurluk();
        _kanal.SelectionChanged += (_, _) => Gorunurluk();
        _alici.SelectionChanged += (_, _) => Gorunurluk();
        // Gives the combos a valid selection and the checkboxes a state before the server answers.
        FormuKur(_ayar);

        Accepting += (_, e) =>
        {
            if (_bitti) return;   // zaten kaydedildi, pencere kapanıyor
            // Kabul sunucuda denenir, başarısız olursa pencere açık kalır
            e.Cancel = true;      // yazma bitince Accept() ile kapatılır
            // The save is fire-and-forget. If it fails, `_bitti` stays false and the dialog stays
            // open, so the user can press OK again.
            _ = KabulAsync();
        };
        // If the load fails or the client is offline, `_yuklendi` stays false and OK stays
        // disabled.
        Opened += (_, _) => _ = YukleAsync();
    }

    /// <summary>İç durum erişimi.</summary>
    internal ComboBox KaynakKutusu => _kaynak;
    internal ComboBox KanalKutusu => _kanal;
    internal ComboBox AliciKutusu => _alici;
    internal TextBox KodKutusu => _kod;
    internal TbFormField KodAlani => _kodAlani;
    internal TbFormField KanalAlani => _kanalAlani;
    internal Control YoneticiHedefleri => _yoneticiHedefleri;
    internal Control IsleyenNotu => _isleyenNotu;
    internal TbMessageBar KodYokUyarisi => _kodYok;
    internal IReadOnlyList<CheckBox> IslemKutulari => _kutular;
    /// <summary>
    /// Returns an empty string when the band is closed or has no message, so callers never get
    /// null.
    /// </summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";

    internal async Task YukleAsync()
    {
        if (!CevrimiciMi()) return;
        // When `CalistirAsync` reports failure, this returns before `_yuklendi` and OK are
        // changed, and the form keeps whatever it showed before.
        if (!await CalistirAsync(async () =>
        {
            var yanit = await Islemler.OnayAyariOkuAsync();
            _ayar = OnayAyari.Oku(yanit);
        })) return;
        _yuklendi = true;
        FormuKur(_ayar);
        IsOKEnabled = true;
    }

    /// <summary>
    /// Builds a fresh settings object from the controls. A combo with no selection yields
    /// `default(T)` through `Secili`. `KodTanimli` has no control on the form, so it is carried
    /// over from `_ayar`. The indices 0 to 6 must follow the order of `IslemTanimlari`; for
    /// example, index 4 is `KdvOrani` in both places.
    /// </summary>
    internal OnayAyari Ayar() => new()
    {
        Kaynak = Secili<OnayKaynagi>(_kaynak),
        SabitKod = _kod.Text ?? "",
        Kanal = Secili<OnayKanali>(_kanal),
        Alici = Secili<OnayAlicisi>(_alici),
        YoneticiEposta = _eposta.Text ?? "",
        YoneticiTelegram = _telegram.Text ?? "",
        YoneticiTelefon = _telefon.Text ?? "",
        BelgeSilme = Isaretli(0), BelgeDuzeltme = Isaretli(1), BelgeIptali = Isaretli(2),
        KartSilme = Isaretli(3), KdvOrani = Isaretli(4),
        PosSatirSilme = Isaretli(5), PosFisIptali = Isaretli(6),
        KodTanimli = _ayar.KodTanimli,
    };

    /// <summary>Formdaki değerleri sunucuya yazar; başarılıysa true döner.</summary>
    internal async Task<bool> KaydetDeneAsync()
    {
        // Refuses to save before a successful load, so a form still showing the constructor's
        // defaults is never written.
        if (!CevrimiciMi() || !_yuklendi) return false;
        return await CalistirAsync(async () =>
        {
            var yanit = await Islemler.OnayAyariYazAsync(Ayar().Girdi());
            // The server's answer replaces `_ayar`, so `KodTanimli` and the warning bar reflect
            // what was actually stored. The other controls are not refilled here.
            _ayar = OnayAyari.Oku(yanit);
            _kod.Text = "";   // gizli alan bir sonraki yazmaya tekrar eski değerle gitmesin
        });
    }

    private async Task KabulAsync()
    {
        var basarili = await KaydetDeneAsync();
        if (!basarili) return;
        _bitti = true;
        Accept();
    }

    /// <summary>
    /// Refills every control from `a` and ends with `Gorunurluk`, so visibility always matches the
    /// newly selected values.
    /// </summary>
    private void FormuKur(OnayAyari a)
    {
        Sec(_kaynak, a.Kaynak);
        Sec(_kanal, a.Kanal);
        Sec(_alici, a.Alici);
        _kod.Text = "";
        _eposta.Text = a.YoneticiEposta;
        _telegram.Text = a.YoneticiTelegram;
        _telefon.Text = a.YoneticiTelefon;
        // Assumes `_kutular` has the same length as `IslemTanimlari`, which the constructor
        // guarantees by building one checkbox per definition.
        for (var i = 0; i < IslemTanimlari.Length; i++)
            _kutular[i].IsChecked = IslemTanimlari[i].Oku(a);
        Gorunurluk();
    }

    private void Gorunurluk()
    {
        // Worked example: with Otp, Isleyen and Sms selected, the code field is hidden; the
        // channel and recipient fields show; the manager targets are hidden; the operator note
        // shows; and the phone field is marked required even though it is hidden.
        var kaynak = Secili<OnayKaynagi>(_kaynak);
        var sabit = kaynak == OnayKaynagi.SabitKod;
        var otp = kaynak == OnayKaynagi.Otp;
        var yonetici = Secili<OnayAlicisi>(_alici) == OnayAlicisi.Yonetici;
        var kanal = Secili<OnayKanali>(_kanal);

        _kodAlani.IsVisible = sabit;
        // Required only when the server has no code yet. When a code exists, leaving the field
        // empty is allowed, and the placeholder below says so.
        _kodAlani.IsRequired = !_ayar.KodTanimli;
        _kod.PlaceholderText = Loc.Get(_ayar.KodTanimli ? "OnayKodu.KodTanimliIpucu" : "OnayKodu.KodYeniIpucu");

        _kanalAlani.IsVisible = _aliciAlani.IsVisible = otp;
        _yoneticiHedefleri.IsVisible = otp && yonetici;
        _isleyenNotu.IsVisible = otp && !yonetici;
        _epostaAlani.IsRequired = kanal == OnayKanali.Mail;
        _telegramAlani.IsRequired = kanal == OnayKanali.Telegram;
        _telefonAlani.IsRequired = kanal == OnayKanali.Sms;

        // With `Karma` (shown as off), the checkboxes are only disabled, not cleared, so their values are still
        // sent on save.
        foreach (var k in _kutular) k.IsEnabled = kaynak != OnayKaynagi.Karma;
        // Opens only after a successful load, when a fixed code is chosen and the server reports
        // that no code is defined.
        _kodYok.IsOpen = _yuklendi && sabit && !_ayar.KodTanimli;
    }

    /// <summary>Tek satır işlem anahtarı: checkbox + iki satırlı etiket + tıklanabilir kart;
    /// açıklamaya basmak da işaretler.</summary>
    private Control IslemKutusu(Islem i)
    {
        var kutu = new CheckBox { VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 1, 8, 0) };
        _kutular.Add(kutu);
        var yazi = new StackPanel
        {
            Spacing = 2,
            Children =
            {
                new TextBlock { Text = Loc.Get(i.Etiket), FontWeight = FontWeight.Medium, TextWrapping = TextWrapping.Wrap },
                new TextBlock { Text = Loc.Get(i.Aciklama), FontSize = 11, Opacity = 0.7, TextWrapping = TextWrapping.Wrap },
            },
        };
        var satir = new DockPanel { LastChildFill = true };
        DockPanel.SetDock(kutu, Dock.Left);
        satir.Children.Add(kutu);
        satir.Children.Add(yazi);
        var kart = new Border
        {
            CornerRadius = new CornerRadius(6), BorderThickness = new Thickness(1), Padding = new Thickness(8),
            Margin = new Thickness(0, 0, 8, 8), Background = Brushes.Transparent, Cursor = new Cursor(StandardCursorType.Hand),
            Child = satir,
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
        };
        // Kutunun kendi tıklaması zaten işaretler; burada yalnız kutu dışına basmak ele alınır
        kart.PointerReleased += (_, e) =>
        {
            // A press that lands on the checkbox or inside it is skipped, because the checkbox
            // already toggles itself and toggling here would undo it. A disabled checkbox is never
            // toggled from the card either.
            if (kutu.IsEnabled && (e.Source as Visual)?.FindAncestorOfType<CheckBox>(true) == null)
                kutu.IsChecked = !(kutu.IsChecked ?? false);
        };
        return kart;
    }

    private static Control BaslikSeridi()
    {
        var rozet = new Border
        {
            Width = 38, Height = 38, CornerRadius = new CornerRadius(10),
            Child = new TbIcon
            {
                IconKey = "ShieldCheckOutline", Size = 20, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
                [!TbIcon.ForegroundProperty] = Kaynak("Tb.Brush.Accent"),
            },
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.AccentSubtle"),
        };
        var yazi = new StackPanel
        {
            Spacing = 1, VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new TextBlock { Text = Loc.Get("OnayKodu.Baslik"), FontSize = 17, FontWeight = FontWeight.SemiBold },
                new TextBlock { Text = Loc.Get("OnayKodu.Aciklama"), FontSize = 12, Opacity = 0.7, TextWrapping = TextWrapping.Wrap },
            },
        };
        // The text takes the width the badge leaves, so the description wraps inside the dialog.
        Grid.SetColumn(yazi, 1);
        return new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*"), ColumnSpacing = 12, Children = { rozet, yazi } };
    }

    private static ComboBox Secici() => new() { HorizontalAlignment = HorizontalAlignment.Stretch };

    /// <summary>
    /// Three columns: two equal-width field columns with a fixed 12-pixel gap between them, and two
    /// auto-height rows.
    /// </summary>
    private static Grid IkiSutun() => new()
    {
        ColumnDefinitions = new ColumnDefinitions("*,12,*"),
        RowDefinitions = new RowDefinitions("Auto,Auto"),
        RowSpacing = 12,
    };

    private static void Yerlestir(Grid g, Control c, int satir, int sutun)
    {
        Grid.SetRow(c, satir);
        // Logical column 1 becomes grid column 2, skipping the gap column.
        Grid.SetColumn(c, sutun * 2);
        g.Children.Add(c);
    }

    /// <summary>
    /// Returns `default(T)` when nothing is selected or when the item is not a `Secenek` of `T`.
    /// </summary>
    private static T Secili<T>(ComboBox c) where T : struct =>
        c.SelectedItem is Secenek<T> s ? s.Deger : default;

    /// <summary>
    /// Picks the first item whose value equals `deger`. If none matches, or there is no items
    /// source, the selection becomes null.
    /// </summary>
    private static void Sec<T>(ComboBox c, T deger) where T : struct =>
        c.SelectedItem = c.ItemsSource?.OfType<Secenek<T>>().FirstOrDefault(s => EqualityComparer<T>.Default.Equals(s.Deger, deger));

    // İndeksler işlem tanımlarının sırasına bağlı
    private bool Isaretli(int i) => _kutular[i].IsChecked == true;

    private static DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);

    // Tek tanım: etiket, açıklama, okuma ve yazma aynı satırda.
    private static readonly Islem[] IslemTanimlari =
    [
        new("Ayar.BelgeSilme", "Ayar.BelgeSilme.Aciklama", a => a.BelgeSilme, (a, v) => a.BelgeSilme = v),
        new("Ayar.BelgeDuzeltme", "Ayar.BelgeDuzeltme.Aciklama", a => a.BelgeDuzeltme, (a, v) => a.BelgeDuzeltme = v),
        new("Ayar.BelgeIptali", "Ayar.BelgeIptali.Aciklama", a => a.BelgeIptali, (a, v) => a.BelgeIptali = v),
        new("Ayar.KartSilme", "Ayar.KartSilme.Aciklama", a => a.KartSilme, (a, v) => a.KartSilme = v),
        new("Ayar.KdvOrani", "Ayar.KdvOrani.Aciklama", a => a.KdvOrani, (a, v) => a.KdvOrani = v),
        new("Ayar.PosSatirSilme", "Ayar.PosSatirSilme.Aciklama", a => a.PosSatirSilme, (a, v) => a.PosSatirSilme = v),
        new("Ayar.PosFisIptali", "Ayar.PosFisIptali.Aciklama", a => a.PosFisIptali, (a, v) => a.PosFisIptali = v),
    ];

    /// <summary>
    /// One operation definition: localisation keys for the label and the description, plus a reader
    /// and a writer for its flag in `OnayAyari`. `FormuKur` uses `Oku` to set each checkbox.
    /// </summary>
    private sealed record Islem(string Etiket, string Aciklama, Func<OnayAyari, bool> Oku, Action<OnayAyari, bool> Yaz);

    private sealed record Secenek<T>(T Deger, string Etiket)
    {
        /// <summary>
        /// The combo box displays this label, because its items have no template.
        /// </summary>
        public override string ToString() => Etiket;
    }
}
