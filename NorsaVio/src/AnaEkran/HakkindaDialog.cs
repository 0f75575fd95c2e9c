/*
 * Builds an About dialog that lists brand, installed version, server, site and runtime, and runs
 * an update flow of check, download and install. The constructor lays out the view once and seeds
 * the status from a check the caller already holds. After every change, DurumuGoster rebuilds the
 * status text and the install button's visibility from _denetim. DenetleAsync replaces _denetim
 * with a fresh check, and IndirKurAsync proceeds only when that check reports a newer published
 * release. Both actions disable the buttons while they run and re-enable them in finally, and the
 * caller reads the latest check back through SonDenetim.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using System.Runtime.InteropServices;
using NorsaVio.Uygulama.Guncelleme;
using NorsaVio.Uygulama.Tema;

namespace NorsaVio.AnaEkran;

/// <summary>
/// "Hakkında" — TB kalıbı. Sürüm · sunucu · site · ortam, ayrıca
/// uygulama güncellemesi: denetle → indir → kurulum.
/// </summary>
public sealed class HakkindaDialog : TbDialogWindow
{
    /// <summary>
    /// Null means no updater: the update panel and its two buttons are never shown, and both async
    /// actions return at once.
    /// </summary>
    private readonly ProgramGuncelleme? _guncelleme;
    /// <summary>
    /// Asked before every download; a non-null message blocks the install and is shown under the
    /// status.
    /// </summary>
    private readonly Func<string?> _kurulumEngeli;
    /// <summary>
    /// Receives the downloaded file path and returns an error message, or null when the installer
    /// started.
    /// </summary>
    private readonly Func<string, Task<string?>> _kurulumuBaslat;
    private readonly TextBlock _durum = new()
    {
        TextWrapping = TextWrapping.Wrap,
        VerticalAlignment = VerticalAlignment.Center
    };
    /// <summary>
    /// The range is 0 to 1, so download progress arrives as a fraction.
    /// </summary>
    private readonly ProgressBar _ilerleme = new()
    {
        Minimum = 0,
        Maximum = 1,
        Height = 6,
        IsVisible = false
    };
    private readonly Button _denetle;
    private readonly Button _kur;
    /// <summary>
    /// The last known check; null means never checked, which DurumuGoster shows with its own
    /// message.
    /// </summary>
    private GuncellemeDenetimi? _denetim;

    public HakkindaDialog(
        MarkaKimligi marka,
        Version kurulu,
        string sunucu,
        ProgramGuncelleme? guncelleme,
        GuncellemeDenetimi? sonDenetim,
        Func<string?> kurulumEngeli,
        Func<string, Task<string?>> kurulumuBaslat)
    {
        ArgumentNullException.ThrowIfNull(marka);
        ArgumentNullException.ThrowIfNull(kurulu);
        _guncelleme = guncelleme;
        _kurulumEngeli = kurulumEngeli;
        _kurulumuBaslat = kurulumuBaslat;
        _denetim = sonDenetim;

        Title = Loc.Get("Hakkinda.Baslik");
        Width = 560;
        SizeToContent = SizeToContent.Height;
        Buttons = DialogButtons.None;
        IsFooterVisible = false;

        var baslik = new StackPanel { Spacing = 2, Margin = new Thickness(0, 0, 0, 16) };
        baslik.Children.Add(new TextBlock { Text = marka.UzunAd, FontSize = 24, FontWeight = FontWeight.Bold });
        baslik.Children.Add(new TextBlock { Text = Loc.Get("Hakkinda.AltBaslik"), Classes = { "secondary" } });

        var bilgiler = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*"), RowSpacing = 6, ColumnSpacing = 16 };
        // ToString(3) gives major.minor.build, so 2.4.1 shows as v2.4.1; a version with only two
        // parts makes it throw.
        Satir("Hakkinda.Surum", "v" + kurulu.ToString(3));
        Satir("Hakkinda.Sunucu", sunucu);
        Satir("Hakkinda.Site", marka.AlanAdi);
        Satir("Hakkinda.Ortam", $"{System.Runtime.InteropServices.RuntimeInformation.OSDescription} · {System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture} · .NET {Environment.Version.ToString(3)}");

        _denetle = Dugme("Hakkinda.Denetle", KasaSimgeleri.Esitle, yesil: false);
        _denetle.Click += async (_, _) => await DenetleAsync();
        _kur = Dugme("Hakkinda.IndirKur", KasaSimgeleri.Kuyruk, yesil: true);
        _kur.Click += async (_, _) => await IndirKurAsync();

        var kapat = Dugme("Hakkinda.Kapat", KasaSimgeleri.Kapat, yesil: false);
        kapat.Click += (_, _) => Dismiss();

        var icerik = new Border
        {
            Margin = new Thickness(0, 18, 0, 0),
            Padding = new Thickness(14),
            CornerRadius = new CornerRadius(10),
            BorderThickness = new Thickness(1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.SurfaceSunken"),
            Child = new StackPanel
            {
                Spacing = 10,
                Children =
                {
                    new TextBlock { Text = Loc.Get("Hakkinda.Guncelleme"), FontWeight = FontWeight.Bold },
                    _durum,
                    _ilerleme
                }
            },
            IsVisible = guncelleme is not null
        };

        // Sağda kapatma; solda güncelleme eylemleri (yüklenemeyişinde yalnız "Kapat" kalır).
        var eylemler = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            HorizontalAlignment = HorizontalAlignment.Right,
            Margin = new Thickness(0, 18, 0, 0)
        };
        if (guncelleme is not null)
        {
            eylemler.Children.Add(_denetle);
            eylemler.Children.Add(_kur);
        }

        eylemler.Children.Add(kapat);

        Content = new StackPanel { Children = { baslik, bilgiler, icerik, eylemler } };
        // Shows the seeded result at once, so opening the dialog needs no new check.
        DurumuGoster();

        void Satir(string etiket, string deger)
        {
            // Blank values add no row, so the grid has no gaps and row indexes stay contiguous.
            if (string.IsNullOrWhiteSpace(deger)) return;
            // The next row index is the current row count, so rows appear in call order.
            var sira = bilgiler.RowDefinitions.Count;
            bilgiler.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            var l = new TextBlock { Text = Loc.Get(etiket), Classes = { "secondary" } };
            var d = new SelectableTextBlock { Text = deger, FontWeight = FontWeight.SemiBold, TextWrapping = TextWrapping.Wrap };
            Grid.SetRow(l, sira);
            Grid.SetRow(d, sira);
            Grid.SetColumn(d, 1);
            bilgiler.Children.Add(l);
            bilgiler.Children.Add(d);
        }
    }

    /// <summary>Testler için: güncelleme durum metni.</summary>
    internal string DurumMetni => _durum.Text ?? "";
    internal bool KurulabilirGorunuyor => _kur.IsVisible;

    /// <summary>Bu pencerede en son bilinen denetim.</summary>
    public GuncellemeDenetimi? SonDenetim => _denetim;

    private static Button Dugme(string anahtar, string simge, bool yesil) =>
        KasaKaynak.EylemDugmesi(Loc.Get(anahtar), simge, yesil);

    private void DurumuGoster(string? ek = null)
    {
        // Install is offered only for GuncelleVar; every other state, null included, hides it.
        _kur.IsVisible = _denetim?.Durum == GuncellemeDurumu.GuncelleVar;
        // Size goes from bytes to MiB with one decimal in Turkish format, e.g. 5,767,168 bytes →
        // 5.5 → "5,5". GuncelleVar without a published release falls to the failure branch, with
        // an empty error when Hata is null. ek, when given, goes on its own line below.
        _durum.Text = (_denetim?.Durum switch
        {
            GuncellemeDurumu.Guncel => Loc.Format("Hakkinda.GuncelMetni", _denetim!.Kurulu.ToString(3)),
            GuncellemeDurumu.GuncelleVar when _denetim!.Yayindaki is { } u =>
                Loc.Format("Hakkinda.YeniSurumMetni",
                    u.Surum.ToString(u.Surum.Build < 0 ? 2 : 3),
                    (u.Boyut / 1024d / 1024d).ToString("0.#", System.Globalization.CultureInfo.GetCultureInfo("tr-TR"))) +
                (string.IsNullOrWhiteSpace(u.Notlar) ? "" : Environment.NewLine + u.Notlar),
            not null => Loc.Format("Hakkinda.DenetlenemediMetni", _denetim!.Hata ?? ""),
            _ => Loc.Get("Hakkinda.DenetlenmediMetni")
        }) + (ek is null ? "" : Environment.NewLine + ek);
    }

    internal async Task DenetleAsync()
    {
        if (_guncelleme is null) return;
        // The button stays disabled for the whole await and is re-enabled even if the check
        // throws; the status is refreshed only after the check returns.
        _denetle.IsEnabled = false;
        _durum.Text = Loc.Get("Hakkinda.Denetleniyor");
        try
        {
            _denetim = await _guncelleme.DenetleAsync();
        }
        finally { _denetle.IsEnabled = true; }
        DurumuGoster();
    }

    private async Task IndirKurAsync()
    {
        // Needs a GuncelleVar result with a release; otherwise the click does nothing.
        if (_guncelleme is null || _denetim?.Durum != GuncellemeDurumu.GuncelleVar || _denetim.Yayindaki is not { } yayin)
        {
            return;
        }
        // The blocker runs before any UI change, so a blocked install leaves the buttons and
        // progress bar untouched.
        var engel = _kurulumEngeli();
        if (engel is not null)
        {
            DurumuGoster(engel);
            return;
        }
        _kur.IsEnabled = false;
        _denetle.IsEnabled = false;
        _ilerleme.IsVisible = true;
        _ilerleme.Value = 0;
        _durum.Text = Loc.Format("Hakkinda.Indiriliyor", yayin.Surum.ToString(yayin.Surum.Build < 0 ? 2 : 3));
        try
        {
            var hedef = Path.Combine(Path.GetTempPath(), "NorsaVioGuncelleme");
            // Progress<double> captures the UI synchronization context when created, so reports
            // move the bar on the UI thread.
            var dosya = await _guncelleme.IndirAsync(yayin, hedef,
                new Progress<double>(o => _ilerleme.Value = o));
            _durum.Text = Loc.Get("Hakkinda.KurulumBasliyor");
            var hata = await _kurulumuBaslat(dosya);
            // On success the status stays at the starting message; an error is appended to the
            // rebuilt state.
            if (hata is not null) DurumuGoster(hata);
        }
        catch (Exception ex) when (ex is GuncellemeHatasi or HttpRequestException or IOException
            or TaskCanceledException or UnauthorizedAccessException)
        {
            // Only the listed exception types become a message; any other propagates out of the
            // click handler.
            DurumuGoster(Loc.Format("Hakkinda.IndirmeHatasi", ex.Message));
        }
        finally
        {
            // Runs on every exit path, so the buttons never stay disabled.
            _ilerleme.IsVisible = false;
            _kur.IsEnabled = true;
            _denetle.IsEnabled = true;
        }
    }

    /// <summary>
    /// These run the same actions as the lambdas wired in the constructor, in event-handler form.
    /// </summary>
    private async void Denetle_Clicked(object? o, RoutedEventArgs e) => await DenetleAsync();
    private async void IndirKur_Clicked(object? o, RoutedEventArgs e) => await IndirKurAsync();
    private void Kapat_Clicked(object? o, RoutedEventArgs e) => Dismiss();
}
