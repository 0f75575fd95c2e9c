/*
 * Lets the user enter a date by typing it or by picking a day from a pop-up month grid. Typed text
 * is parsed by Coz when Enter is pressed or focus leaves. Empty text clears the date, and text
 * that does not parse is replaced by the last accepted date. GunleriYaz rebuilds the calendar each
 * time it opens or the month changes, and a clicked cell goes through GunSec. Both paths end in
 * Sec, the single place that stores the date, rewrites the text and raises Degisti, and only when
 * the value differs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Markup.Xaml.MarkupExtensions;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;

namespace NorsaVio.Bilesenler;

/// <summary>
/// gg.aa.yyyy biçiminde tarih girdisi; yazılabilir ya da takvimden seçilir.
/// Yazılan `2025-03-14` ya da `14.03.2025` biçimleri kabul olunur. Tarih
/// değişince Degisti tetiklenir.
/// </summary>
public sealed class TarihKutusu : Border
{
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
    /// <summary>
    /// Headings start on Monday to match the shift in GunleriYaz that makes Monday column zero.
    /// </summary>
    private static readonly string[] GunAdlari = { "Pt", "Sa", "Ça", "Pe", "Cu", "Ct", "Pz" };

    /// <summary>
    /// Day, month and four-digit year, separated by dots or slashes, as in "4/7/2025". The groups
    /// are day, month, year, and Kur checks the range of each.
    /// </summary>
    private static readonly Regex NoktaliBicim = new(@"^(\d{1,2})[./](\d{1,2})[./](\d{4})$",
        RegexOptions.CultureInvariant);
    /// <summary>
    /// Year-first form with the groups in year, month, day order, so "2025-3-14" yields 14 March
    /// 2025.
    /// </summary>
    private static readonly Regex IsoBicim = new(@"^(\d{4})-(\d{1,2})-(\d{1,2})$",
        RegexOptions.CultureInvariant);

    private readonly TextBox _metin;
    private readonly Popup _acilir;
    private readonly TextBlock _ayBasligi;
    private readonly Avalonia.Controls.Primitives.UniformGrid _gunler;
    /// <summary>
    /// The last accepted date, with null meaning empty. Only Sec and the Tarih setter write it.
    /// </summary>
    private DateOnly? _tarih;
    /// <summary>
    /// Always the first day of the shown month, since it is set only through AyBasi or by adding
    /// whole months to a first day.
    /// </summary>
    private DateOnly _gorunenAy;

    public event Action? Degisti;

    public DateOnly? Tarih
    {
        get => _tarih;
        set
        {
            // Stores the date and rewrites the text without going through Sec, so assigning Tarih
            // from code never raises Degisti.
            _tarih = value;
            _metin.Text = Yaz(value);
        }
    }

    /// <summary>İçteki metin kutusu.</summary>
    public TextBox MetinKutusu => _metin;

    internal bool AcikMi => _acilir.IsOpen;

    /// <summary>
    /// Copies the current cells into a new list in grid order, so a later rebuild by GunleriYaz
    /// does not change a list already returned.
    /// </summary>
    internal IReadOnlyList<Button> GunDugmeleri => [.. _gunler.Children.OfType<Button>()];

    internal string AyBasligi => _ayBasligi.Text ?? "";

    public TarihKutusu()
    {
        _metin = new TextBox
        {
            BorderThickness = new Thickness(0),
            Background = Brushes.Transparent,
            Padding = new Thickness(12, 0, 4, 0),
            VerticalContentAlignment = VerticalAlignment.Center,
            FontSize = 15,
            MinHeight = 0
        };
        _ayBasligi = new TextBlock { FontSize = 14, FontWeight = FontWeight.SemiBold,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center };
        _gunler = new Avalonia.Controls.Primitives.UniformGrid { Columns = 7, Rows = 6 };

        Height = 40;
        MinWidth = 160;
        CornerRadius = new CornerRadius(8);
        BorderThickness = new Thickness(1);
        this.Bind(BackgroundProperty, new DynamicResourceExtension("Kasa.Kart"));
        this.Bind(BorderBrushProperty, new DynamicResourceExtension("Kasa.Kenar"));

        _metin.PlaceholderText = "gg.aa.yyyy";
        _metin.Bind(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("Kasa.Metin"));
        _metin.KeyDown += (_, e) =>
        {
            // Enter commits the typed text at once. Marking the key handled keeps the TextBox from
            // processing it further.
            if (e.Key == Key.Enter)
            {
                Uygula();
                e.Handled = true;
                return;
            }
            // F4 or Alt+Down opens the calendar from the keyboard.
            if (e.Key == Key.F4 || (e.Key == Key.Down && e.KeyModifiers == KeyModifiers.Alt))
            {
                Ac();
                e.Handled = true;
            }
        };
        // Leaving the box commits as well, so text followed by Tab is validated exactly as with
        // Enter.
        _metin.LostFocus += (_, _) => Uygula();

        var takvimSimgesi = new TbIcon { IconKey = "CalendarMonthOutline", Size = 18 };
        takvimSimgesi.Bind(TbIcon.ForegroundProperty, new DynamicResourceExtension("Kasa.MetinIkincil"));
        var sagButon = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(10, 0),
            VerticalAlignment = VerticalAlignment.Stretch,
            VerticalContentAlignment = VerticalAlignment.Center,
            Focusable = false,
            Content = takvimSimgesi,
            [ToolTip.TipProperty] = Loc.Get("TarihKutusu.Ac")
        };
        sagButon.Click += (_, _) => Ac();
        Grid.SetColumn(sagButon, 1);

        // A click outside the calendar closes it, because light dismiss is enabled. The calendar
        // sits 4 px below this border.
        _acilir = new Popup
        {
            PlacementTarget = this,
            Placement = PlacementMode.Bottom,
            VerticalOffset = 4,
            IsLightDismissEnabled = true,
            Child = TakvimKur()
        };
        _acilir.KeyDown += (_, e) =>
        {
            // Escape closes the calendar without changing the date and returns focus to the text
            // box.
            if (e.Key != Key.Escape) return;
            _acilir.IsOpen = false;
            _metin.Focus();
            e.Handled = true;
        };

        Child = new Panel
        {
            Children =
            {
                new Grid
                {
                    ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                    Children = { _metin, sagButon }
                },
                _acilir
            }
        };
        // Odak çerçevesi.
        PropertyChanged += (_, e) =>
        {
            // Only changes of focus-within matter. The brush is looked up at change time, and the
            // current brush is kept if the resource is not found.
            if (e.Property != InputElement.IsKeyboardFocusWithinProperty) return;
            BorderBrush = ((Avalonia.Application.Current?.FindResource(ActualThemeVariant, IsKeyboardFocusWithin
                ? "Kasa.Mavi" : "Kasa.Kenar")) as IBrush) ?? BorderBrush;
            BoxShadow = IsKeyboardFocusWithin
                ? BoxShadows.Parse("0 0 0 2 #332563EB")
                : default;
        };

        // Starts on today's month, but Ac recomputes this on every open.
        _gorunenAy = AyBasi(DateOnly.FromDateTime(DateTime.Today));
    }

    /// <summary>
    /// Day and month always get two digits with the invariant culture, so 5 March 2025 gives
    /// "05.03.2025". Null gives an empty string, which Uygula reads back as clearing the date.
    /// </summary>
    public static string Yaz(DateOnly? tarih)
        => tarih?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) ?? "";

    /// <summary>
    /// Returns null for blank text, for text matching neither pattern, and for dates out of range.
    /// The patterns cannot both match, since only the second allows a dash.
    /// </summary>
    public static DateOnly? Coz(string? metin)
    {
        var d = (metin ?? "").Trim();
        if (d.Length == 0) return null;
        var noktali = NoktaliBicim.Match(d);
        if (noktali.Success) return Kur(noktali.Groups[3].Value, noktali.Groups[2].Value, noktali.Groups[1].Value);
        var iso = IsoBicim.Match(d);
        return iso.Success ? Kur(iso.Groups[1].Value, iso.Groups[2].Value, iso.Groups[3].Value) : null;
    }

    private static DateOnly? Kur(string yil, string ay, string gun)
    {
        // Every group holds one to four digits, so parsing cannot fail or overflow. The year is at
        // most 9999.
        var y = int.Parse(yil, CultureInfo.InvariantCulture);
        var m = int.Parse(ay, CultureInfo.InvariantCulture);
        var g = int.Parse(gun, CultureInfo.InvariantCulture);
        // The short-circuit order calls DaysInMonth only with a month from 1 to 12 and a year of
        // at least 1, where it cannot throw. For example, "31.04.2025" fails because 31 > 30,
        // "29.02.2024" passes, and year "0000" is rejected.
        if (m is < 1 or > 12 || y < 1 || g < 1 || g > DateTime.DaysInMonth(y, m))
            return null;
        return new DateOnly(y, m, g);
    }

    /// <summary>
    /// An unparsable entry restores the text of the last accepted date and returns without an
    /// event. A valid entry goes through Sec, which rewrites it in canonical form, so "2025-3-4"
    /// becomes "04.03.2025".
    /// </summary>
    internal void Uygula()
    {
        var metin = (_metin.Text ?? "").Trim();
        DateOnly? tarih;
        if (metin.Length == 0) tarih = null;
        else
        {
            var cozulen = Coz(metin);
            if (cozulen is null)
            {
                _metin.Text = Yaz(_tarih);
                return;
            }
            tarih = cozulen;
        }
        Sec(tarih);
    }

    private void Sec(DateOnly? yeni)
    {
        // The comparison is made before storing, so choosing the same date again raises no event,
        // although the text is still rewritten.
        var degisti = yeni != _tarih;
        _tarih = yeni;
        _metin.Text = Yaz(yeni);
        if (degisti) Degisti?.Invoke();
    }

    public void Ac()
    {
        // Opens on the month of the current date, or today's month when empty. The cells are
        // rebuilt before showing so the selected and today markers are current.
        _gorunenAy = AyBasi(_tarih ?? DateOnly.FromDateTime(DateTime.Today));
        GunleriYaz();
        _acilir.IsOpen = true;
    }

    internal void GunSec(DateOnly gun)
    {
        // Closes the calendar, stores the date and raises the event, then returns focus to the
        // text box. A later focus loss re-parses the canonical text to the same date, so Degisti
        // is not raised twice.
        _acilir.IsOpen = false;
        Sec(gun);
        _metin.Focus();
    }

    private static DateOnly AyBasi(DateOnly d) => new(d.Year, d.Month, 1);

    private Control TakvimKur()
    {
        // The arguments -1 and 1 are the month steps applied to _gorunenAy.
        var oncekiAy = AyDugmesi("ChevronLeft", "TarihKutusu.OncekiAy", -1);
        var sonrakiAy = AyDugmesi("ChevronRight", "TarihKutusu.SonrakiAy", 1);
        var baslik = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"),
            Margin = new Thickness(0, 0, 0, 8),
            Children = { oncekiAy, _ayBasligi, sonrakiAy }
        };
        // The previous-month button stays in the default column 0.
        Grid.SetColumn(_ayBasligi, 1);
        Grid.SetColumn(sonrakiAy, 2);

        // A separate seven-column grid keeps the headings aligned with the day cells below.
        var gunBasliklari = new Avalonia.Controls.Primitives.UniformGrid { Columns = 7, Margin = new Thickness(0, 0, 0, 4) };
        foreach (var gun in GunAdlari)
        {
            var gunBasligi = new TextBlock
            {
                Text = gun,
                FontSize = 12,
                FontWeight = FontWeight.SemiBold,
                Height = 28,
                TextAlignment = TextAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            gunBasligi.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("Kasa.MetinIkincil"));
            gunBasliklari.Children.Add(gunBasligi);
        }

        var cerceve = new Border
        {
            Padding = new Thickness(12),
            CornerRadius = new CornerRadius(10),
            BorderThickness = new Thickness(1),
            BoxShadow = BoxShadows.Parse("0 8 24 0 #1F0F172A"),
            Child = new StackPanel
            {
                Width = 252,
                Children = { baslik, gunBasliklari, _gunler }
            }
        };
        cerceve.Bind(Border.BackgroundProperty, new DynamicResourceExtension("Kasa.Kart"));
        cerceve.Bind(Border.BorderBrushProperty, new DynamicResourceExtension("Kasa.Kenar"));
        return cerceve;
    }

    private Button AyDugmesi(string simge, string ipucu, int yon)
    {
        var dugme = new Button
        {
            Width = 30,
            Height = 30,
            Padding = new Thickness(0),
            CornerRadius = new CornerRadius(6),
            BorderThickness = new Thickness(1),
            Background = Brushes.Transparent,
            HorizontalContentAlignment = HorizontalAlignment.Center,
            VerticalContentAlignment = VerticalAlignment.Center,
            Content = new TbIcon { IconKey = simge, Size = 16 },
            [ToolTip.TipProperty] = Loc.Get(ipucu)
        };
        dugme.Bind(BorderBrushProperty, new DynamicResourceExtension("Kasa.Kenar"));
        dugme.Click += (_, _) =>
        {
            // Changes only the shown month and redraws, leaving the selected date unchanged.
            // Because the shown month always starts on day 1, AddMonths never clamps, so 1 January
            // becomes 1 February.
            _gorunenAy = _gorunenAy.AddMonths(yon);
            GunleriYaz();
        };
        return dugme;
    }

    private void GunleriYaz()
    {
        // Uses the Turkish month name with invariant year digits, for example "Mart 2025".
        _ayBasligi.Text = Tr.DateTimeFormat.GetMonthName(_gorunenAy.Month) + " " + _gorunenAy.Year.ToString(CultureInfo.InvariantCulture);
        var baslangic = (int)_gorunenAy.DayOfWeek; // Sunday = 0
        // For March 2025, which starts on Saturday, DayOfWeek 6 gives (6+6)%7 = 5. The grid
        // therefore begins five days earlier, on Monday 24 February.
        baslangic = (baslangic + 6) % 7;           // Pazartesi = 0
        var ilkGun = _gorunenAy.AddDays(-baslangic);
        var bugun = DateOnly.FromDateTime(DateTime.Today);
        // Old cells are thrown away and new ones built rather than updated in place.
        _gunler.Children.Clear();
        // Forty-two cells, six weeks, always fill the 7×6 grid, so every month fits. The leading
        // and trailing days from neighbouring months are also clickable.
        for (var i = 0; i < 42; i++)
        {
            var gun = ilkGun.AddDays(i);
            var secili = gun == _tarih;
            var digerAy = gun.Month != _gorunenAy.Month;
            var hucre = new Button
            {
                Width = 32,
                Height = 32,
                Margin = new Thickness(2),
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(6),
                BorderThickness = new Thickness(gun == bugun && !secili ? 1 : 0),
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                FontSize = 13,
                FontWeight = secili ? FontWeight.Bold : FontWeight.Medium,
                Content = gun.Day.ToString(CultureInfo.InvariantCulture),
                Opacity = digerAy && !secili ? 0.45 : 1,
                Tag = gun
            };
            hucre.Bind(BorderBrushProperty, new DynamicResourceExtension("Kasa.Kenar"));
            if (secili)
            {
                hucre.Bind(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("Tb.Brush.Accent"));
                hucre.Bind(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("Kasa.Beyaz"));
            }
            else hucre.Background = Brushes.Transparent;
            // Each handler captures its own gun, because the variable is declared inside the loop.
            hucre.Click += (_, _) => GunSec(gun);
            _gunler.Children.Add(hucre);
        }
    }
}
