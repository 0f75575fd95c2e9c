/*
 * A panel that shows a committed start–end date pair and opens a popup where a separate draft pair
 * is edited. Ac copies the committed pair into the draft. Day clicks, month shifts and pointer
 * hover then change the draft or the hovered day, and each change calls Tazele. Uygula, a preset
 * or Temizle write the committed pair through Yaz and raise Degisti. Iptal only closes the popup,
 * so the committed pair stays as it was. Presets, click rules and month layouts come from
 * TarihAraliklari, and AyCiz rebuilds a month grid from scratch each time it runs.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Threading;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.Uygulama.Ortak;
using System.Globalization;
using System.Linq;

namespace NorsaVio.ArkaOfis;

/// <summary>Tarih aralığı seçicisi — başlangıç–bitiş çifti döndürür, seçimin anlamı tüketiciye kalır.</summary>
public sealed partial class TarihAraligiKutusu : Panel
{
    /// <summary>
    /// Sets both the day-cell size and the width and height of the grid tracks in AyCiz, so each
    /// cell exactly fills its track.
    /// </summary>
    const double HucreBoyu = 32;

    readonly Border _kutu;
    readonly TextBlock _metin, _solAy, _sagAy, _altMetin;
    readonly TbIcon _simge;
    readonly Button _temizle, _uygula;
    readonly Popup _acilir;
    readonly Grid _solIzgara, _sagIzgara;

    /// <summary>
    /// The committed pair. Only Yaz assigns it, and it is what Baslangic and Bitis expose.
    /// </summary>
    DateOnly? _baslangic, _bitis;
    /// <summary>
    /// The draft pair being edited in the popup, plus the day under the pointer. The hovered day
    /// acts as a preview end while only a draft start is set.
    /// </summary>
    DateOnly? _geciciBaslangic, _geciciBitis, _uzerinde;
    /// <summary>
    /// First day of the left-hand month. Ac sets it from the committed start, or from today if
    /// there is none, and AyKaydir moves it by whole months.
    /// </summary>
    DateOnly _solAyBasi;
    /// <summary>Month, draft start and preview end the grids were last drawn for.</summary>
    (DateOnly, DateOnly?, DateOnly?) _cizilen;

    public event System.Action? Degisti;

    public TarihAraligiKutusu()
    {
        _simge = new TbIcon { IconKey = "CalendarRangeOutline", Size = 16, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(10, 0, 6, 0) };
        _simge[!TbIcon.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary");
        _metin = new TextBlock { FontSize = 14, VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis };
        _temizle = new Button { Content = new TbIcon { IconKey = "Close", Size = 14 }, Padding = new Thickness(6), MinWidth = 0,
            VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 4, 0), IsVisible = false };
        _temizle.Classes.Add("subtle");
        _temizle.Click += TemizleTiklandi;
        Grid.SetColumn(_metin, 1);
        Grid.SetColumn(_temizle, 2);
        _kutu = new Border
        {
            BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(6), Cursor = new Cursor(StandardCursorType.Hand),
            Child = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"), Children = { _simge, _metin, _temizle } },
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.ControlBorder"),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.Surface"),
        };
        _kutu.Tapped += KutuTiklandi;

        _solAy = AyBasligi();
        _sagAy = AyBasligi();
        _altMetin = new TextBlock { FontSize = 13, VerticalAlignment = VerticalAlignment.Center, Inlines = new Avalonia.Controls.Documents.InlineCollection() };
        _uygula = new Button { Content = Loc.Get("TarihAraligi.Uygula"), Padding = new Thickness(14, 5) };
        _uygula.Classes.Add("accent");
        _uygula.Click += UygulaTiklandi;
        // A transparent background keeps the month grids under the pointer while their cells are
        // redrawn, so a redraw does not read as the pointer leaving the months.
        _solIzgara = new Grid { Background = Brushes.Transparent };
        _sagIzgara = new Grid { Background = Brushes.Transparent };
        _acilir = new Popup { PlacementTarget = _kutu, Placement = PlacementMode.BottomEdgeAlignedLeft, VerticalOffset = 4,
            IsLightDismissEnabled = true, Child = PanelKur() };
        _acilir.KeyDown += (_, e) => { if (e.Key != Key.Escape) return; Iptal(); e.Handled = true; };
        Children.Add(_kutu);
        Children.Add(_acilir);
        Height = 36;
        MinWidth = 200;
        KutuyuYaz();
    }

    private static TextBlock AyBasligi() => new() { FontSize = 14, FontWeight = FontWeight.SemiBold, HorizontalAlignment = HorizontalAlignment.Center };

    /// <summary>
    /// Writes the committed pair into the box, or the placeholder when it is empty; the clear button
    /// shows only while a pair is committed.
    /// </summary>
    private void KutuyuYaz()
    {
        var dolu = _baslangic is not null || _bitis is not null;
        _metin.Text = dolu
            ? TarihAraliklari.Bicim(_baslangic) + " – " + TarihAraliklari.Bicim(_bitis)
            : YerTutucu ?? Loc.Get("TarihAraligi.Aralik");
        _metin[!TextBlock.ForegroundProperty] = Kaynak(dolu ? "Tb.Brush.Text.Primary" : "Tb.Brush.Text.Secondary");
        _temizle.IsVisible = dolu;
    }

    /// <summary>
    /// Redraws the popup from the draft: both month grids and titles, the summary line, and whether
    /// Uygula can commit.
    /// </summary>
    private void Tazele()
    {
        var sagAyBasi = TarihAraliklari.AyEkle(_solAyBasi, 1);
        _solAy.Text = TarihAraliklari.AyAdi(_solAyBasi);
        _sagAy.Text = TarihAraliklari.AyAdi(sagAyBasi);
        // The months are redrawn only when what they show changes: a redrawn cell under a resting
        // pointer raises PointerEntered again, and redrawing for a hover that changes nothing would
        // repeat without end.
        var onizleBitis = _geciciBitis ?? (_geciciBaslangic is { } b && _uzerinde is { } u && u >= b ? u : null);
        var cizim = (_solAyBasi, _geciciBaslangic, onizleBitis);
        if (_cizilen != cizim || _solIzgara.Children.Count == 0)
        {
            _cizilen = cizim;
            AyCiz(_solIzgara, _solAyBasi);
            AyCiz(_sagIzgara, sagAyBasi);
        }
        _altMetin.Inlines!.Clear();
        if (_geciciBaslangic is { } bas)
        {
            AltParcaEkle(TarihAraliklari.Bicim(bas), false, true);
            AltParcaEkle(" – ", true);
            if (_geciciBitis is { } bit)
            {
                AltParcaEkle(TarihAraliklari.Bicim(bit), false, true);
                AltParcaEkle("  " + Loc.Format("TarihAraligi.GunSayisi", bit.DayNumber - bas.DayNumber + 1), true);
            }
            else AltParcaEkle(Loc.Get("TarihAraligi.BitisSec"), true);
        }
        else AltParcaEkle(Loc.Get("TarihAraligi.BaslangicSec"), true);
        _uygula.IsEnabled = _geciciBaslangic is not null && _geciciBitis is not null;
    }

    /// <summary>
    /// The getter is derived from Height, so setting Height directly also changes what this
    /// reports. MinWidth is raised for the large size but is not reset when false is assigned.
    /// </summary>
    public bool Buyuk
    {
        get => Height >= 48;
        set
        {
            Height = value ? 48 : 36;
            _kutu.CornerRadius = new CornerRadius(value ? 10 : 6);
            _metin.FontSize = value ? 15 : 14;
            _simge.Size = value ? 20 : 16;
            if (value) MinWidth = 280;
        }
    }

    public string? YerTutucu { get; set; }

    public DateOnly? Baslangic => _baslangic;
    public DateOnly? Bitis => _bitis;

    internal bool AcikMi => _acilir.IsOpen;
    internal string KutuMetni => _metin.Text ?? "";

    /// <summary>
    /// Removes the popup's content and hands it to the caller, so the popup is left with no child.
    /// </summary>
    internal Control? PaneliAyir()
    {
        var panel = _acilir.Child;
        _acilir.Child = null;
        return panel;
    }

    /// <summary>
    /// Joins the text of the summary's Run inlines, or gives an empty string when there are no
    /// inlines.
    /// </summary>
    internal string AltMetin => string.Concat(_altMetin.Inlines?.OfType<Avalonia.Controls.Documents.Run>().Select(r => r.Text) ?? Array.Empty<string>());

    private void KutuTiklandi(object sender, Avalonia.Interactivity.RoutedEventArgs e) => Ac();
    private void TemizleTiklandi(object sender, Avalonia.Interactivity.RoutedEventArgs e) => Temizle();
    private void UygulaTiklandi(object sender, Avalonia.Interactivity.RoutedEventArgs e) => Uygula();

    /// <summary>
    /// Appends one styled run to the summary text. The foreground is bound as a dynamic resource,
    /// so it follows theme changes. This assumes _altMetin already has an Inlines collection.
    /// </summary>
    private void AltParcaEkle(string metin, bool soluk, bool kalin = false)
    {
        var parca = new Avalonia.Controls.Documents.Run(metin) { FontWeight = kalin ? FontWeight.SemiBold : FontWeight.Normal };
        parca[!Avalonia.Controls.Documents.TextElement.ForegroundProperty] = Kaynak(soluk ? "Tb.Brush.Text.Secondary" : "Tb.Brush.Text.Primary");
        _altMetin.Inlines!.Add(parca);
    }

    /// <summary>
    /// Sets the committed pair without raising Degisti. Callers that need listeners told invoke the
    /// event themselves, as OnAyarSec, Uygula and Temizle do.
    /// </summary>
    public void Yaz(DateOnly? baslangic, DateOnly? bitis)
    {
        _baslangic = baslangic;
        _bitis = bitis;
        KutuyuYaz();
    }

    /// <summary>
    /// Resets the draft from the committed pair and clears the hover each time the popup opens, so
    /// edits from an earlier cancelled opening are dropped.
    /// </summary>
    public void Ac()
    {
        _geciciBaslangic = _baslangic;
        _geciciBitis = _bitis;
        _uzerinde = null;
        _solAyBasi = TarihAraliklari.AyBasi(_baslangic ?? DateOnly.FromDateTime(System.DateTime.Today));
        Tazele();
        _acilir.IsOpen = true;
    }

    /// <summary>
    /// The preset is computed against today's date and committed at once, without going through the
    /// draft or Uygula.
    /// </summary>
    internal void OnAyarSec(TarihOnAyari anahtar)
    {
        var aralik = TarihAraliklari.OnAyar(anahtar, DateOnly.FromDateTime(System.DateTime.Today));
        _acilir.IsOpen = false;
        Yaz(aralik.Baslangic, aralik.Bitis);
        Degisti?.Invoke();
    }

    /// <summary>
    /// The start/end click rule lives in TarihAraliklari.GunTikla. Its result replaces both draft
    /// values together.
    /// </summary>
    internal void GunTikla(DateOnly gun)
    {
        (_geciciBaslangic, _geciciBitis) = TarihAraliklari.GunTikla(_geciciBaslangic, _geciciBitis, gun);
        Tazele();
    }

    internal void AyKaydir(int fark) { _solAyBasi = TarihAraliklari.AyEkle(_solAyBasi, fark); Tazele(); }

    /// <summary>
    /// Does nothing while either draft end is missing. A half-picked range therefore can't be
    /// committed, and the popup stays open.
    /// </summary>
    internal void Uygula()
    {
        if (_geciciBaslangic is null || _geciciBitis is null) return;
        _acilir.IsOpen = false;
        Yaz(_geciciBaslangic, _geciciBitis);
        Degisti?.Invoke();
    }

    internal void Iptal() => _acilir.IsOpen = false;

    /// <summary>
    /// Commits an empty pair and notifies listeners even if the pair was already empty.
    /// </summary>
    private void Temizle()
    {
        _acilir.IsOpen = false;
        Yaz(null, null);
        Degisti?.Invoke();
    }

    /// <summary>
    /// Builds the popup content: a 150-wide preset column on the left, a month header and the two
    /// month grids on the right, and a footer with the summary text and the cancel and apply
    /// buttons.
    /// </summary>
    private Control PanelKur()
    {
        var onAyarlar = new StackPanel { Spacing = 2, Margin = new Thickness(8) };
        foreach (var (anahtar, etiket) in TarihAraliklari.OnAyarlar)
        {
            Button dugme = new() { Content = etiket, HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Left, Padding = new Thickness(10, 6), FontSize = 14, FontWeight = FontWeight.Medium, MinWidth = 0 };
            dugme.Classes.Add("subtle");
            dugme.Click += (_, _) => OnAyarSec(anahtar);
            onAyarlar.Children.Add(dugme);
        }

        Border onAyarKutu = new()
        {
            Width = 150, BorderThickness = new Thickness(0, 0, 1, 0), Child = onAyarlar,
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceSunken"),
        };

        var geri = OkDugmesi("ChevronLeft", "TarihAraligi.OncekiAy", () => AyKaydir(-1));
        var ileri = OkDugmesi("ChevronRight", "TarihAraligi.SonrakiAy", () => AyKaydir(1));
        var basliklar = new Grid { ColumnDefinitions = new ColumnDefinitions("*,*"), Children = { _solAy, _sagAy }, VerticalAlignment = VerticalAlignment.Center };
        Grid.SetColumn(_sagAy, 1);
        var ust = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"), Margin = new Thickness(0, 0, 0, 8), Children = { geri, basliklar, ileri } };
        Grid.SetColumn(basliklar, 1);
        Grid.SetColumn(ileri, 2);

        var ipucu = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 24, Children = { _solIzgara, _sagIzgara } };
        // When the pointer leaves both grids, the hovered day is cleared, so the preview end
        // disappears and only the real draft remains styled.
        ipucu.PointerExited += (_, _) => { _uzerinde = null; Tazele(); };

        var paneIcerik = new StackPanel { Margin = new Thickness(12), Children = { ust, ipucu } };
        Grid.SetColumn(paneIcerik, 1);

        Button iptal = new() { Content = Loc.Get("TarihAraligi.Iptal"), Padding = new Thickness(14, 5) };
        iptal.Classes.Add("subtle");
        iptal.Click += (_, _) => Iptal();
        var butonlar = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Children = { iptal, _uygula } };
        Grid.SetColumn(butonlar, 1);

        Border altCubuk = new()
        {
            Padding = new Thickness(14, 10), BorderThickness = new Thickness(0, 1, 0, 0),
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceSunken"),
            Child = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), Children = { _altMetin, butonlar } },
        };
        DockPanel.SetDock(altCubuk, Dock.Bottom);

        var panelKabuk = new Border
        {
            [!Avalonia.Controls.Documents.TextElement.FontFamilyProperty] = Kaynak("Tb.Font.UI"),
            CornerRadius = new CornerRadius(8), BorderThickness = new Thickness(1),
            ClipToBounds = true, BoxShadow = BoxShadows.Parse("0 8 24 0 #26000000"),
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.Popup"),
        };
        // The footer comes before the grid in the DockPanel, so it docks to the bottom first and
        // the last child fills the space left above it.
        var panelIcerik = new DockPanel { Children = { altCubuk, new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto"), Children = { onAyarKutu, paneIcerik } } } };
        panelKabuk.Child = panelIcerik;
        return panelKabuk;
    }

    /// <summary>
    /// Column and row definitions are created only the first time. The rows are a 28 header, a 4
    /// gap, then six pairs of a cell row and a 2 gap, 14 rows in all.
    /// </summary>
    private void AyCiz(Grid izgara, DateOnly ay)
    {
        izgara.Children.Clear();
        if (izgara.ColumnDefinitions.Count == 0)
        {
            izgara.ColumnDefinitions = new ColumnDefinitions(string.Join(",", Enumerable.Repeat(HucreBoyu.ToString(CultureInfo.InvariantCulture), 7)));
            izgara.RowDefinitions = new RowDefinitions("28,4," + string.Join(",", Enumerable.Repeat(HucreBoyu.ToString(CultureInfo.InvariantCulture) + ",2", 6)));
        }
        for (var i = 0; i < 7; i++)
        {
            var baslik = new TextBlock { Text = TarihAraliklari.GunBasliklari[i], FontSize = 12, FontWeight = FontWeight.SemiBold, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            baslik[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary");
            Grid.SetColumn(baslik, i);
            izgara.Children.Add(baslik);
        }

        // The preview end is the draft end when it is set. Otherwise it is the hovered day, if a
        // start is set and the hovered day is not before it. Example: with start 10 and hover 14,
        // days 11–13 count as in between and 14 is styled as the end. With hover 8, there is no
        // preview end.
        DateOnly? onizleBitis = _geciciBitis ?? (_geciciBaslangic is { } basKis && _uzerinde is { } uzerKis && uzerKis >= basKis ? uzerKis : null);
        var gunler = TarihAraliklari.AyIzgarasi(ay);
        for (var i = 0; i < gunler.Count; i++)
        {
            var gun = gunler[i];
            var baslama = _geciciBaslangic == gun;
            var bitme = onizleBitis == gun;
            var arada = _geciciBaslangic is { } b && onizleBitis is { } s && gun > b && gun < s;
            // Start and end on the same day make one fully rounded cell instead of two
            // half-rounded caps.
            var tek = _geciciBaslangic == onizleBitis && _geciciBaslangic != null;
            // Days from the neighbouring months are greyed only in the plain state. Start, end and
            // in-between styling take precedence.
            var disAy = gun.Month != ay.Month;
            var metin = new TextBlock { Text = gun.Day.ToString(CultureInfo.InvariantCulture), FontSize = 14, FontWeight = (baslama || bitme) ? FontWeight.Bold : FontWeight.Medium, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            Border hucre = new() { Width = HucreBoyu, Height = HucreBoyu, Background = Brushes.Transparent, Cursor = new Avalonia.Input.Cursor(StandardCursorType.Hand), Child = metin };

            if (baslama || bitme)
            {
                hucre[!Border.BackgroundProperty] = Kaynak("Tb.Brush.Accent");
                metin[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.AccentText");
                hucre.CornerRadius = tek ? new CornerRadius(6) : (baslama ? new CornerRadius(6, 0, 0, 6) : new CornerRadius(0, 6, 6, 0));
            }
            else if (arada)
            {
                hucre[!Border.BackgroundProperty] = Kaynak("Tb.Brush.AccentSubtle");
                metin[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Primary");
            }
            else
            {
                hucre.CornerRadius = new CornerRadius(6);
                metin[!TextBlock.ForegroundProperty] = Kaynak(disAy ? "Tb.Brush.Text.Disabled" : "Tb.Brush.Text.Primary");
                // The hover tint is attached only to unstyled cells, so selected cells keep their
                // accent background.
                hucre.PointerEntered += (_, _) => hucre[!Border.BackgroundProperty] = Kaynak("Tb.Brush.AccentSubtle");
                hucre.PointerExited += (_, _) => hucre.Background = Brushes.Transparent;
            }
            // Only a left-button press selects the day. Marking the event handled stops it from
            // reaching parent handlers.
            hucre.PointerPressed += (_, e) => { if (!e.GetCurrentPoint(hucre).Properties.IsLeftButtonPressed) return; e.Handled = true; GunTikla(gun); };
            hucre.PointerEntered += (_, _) =>
            {
                // While only a start is set, re-entering the already hovered day skips a redundant
                // refresh. Post runs Tazele after this handler returns rather than inside it.
                if (_geciciBaslangic is not null && _geciciBitis is null && _uzerinde == gun) return;
                _uzerinde = gun;
                Dispatcher.UIThread.Post(Tazele);
            };

            // Day cells start at row 2 and skip the gap rows. Example: i = 9 goes to row 2 + 1·2 =
            // 4, column 2.
            Grid.SetRow(hucre, 2 + (i / 7) * 2);
            Grid.SetColumn(hucre, i % 7);
            izgara.Children.Add(hucre);
        }
    }

    /// <summary>
    /// Makes a 28×28 icon button whose tooltip is looked up by key through Loc and whose click runs
    /// the given action.
    /// </summary>
    private static Button OkDugmesi(string simge, string ipucu, System.Action tik)
    {
        Button dugme = new() { Width = 28, Height = 28, Padding = new Thickness(0), MinWidth = 0, HorizontalContentAlignment = HorizontalAlignment.Center, VerticalContentAlignment = VerticalAlignment.Center, Content = new TbIcon { IconKey = simge, Size = 16 } };
        ToolTip.SetTip(dugme, Loc.Get(ipucu));
        dugme.Click += (_, _) => tik();
        return dugme;
    }

    /// <summary>
    /// Each use creates a dynamic resource binding, so brushes and fonts follow theme changes at
    /// run time.
    /// </summary>
    private static DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);
}
