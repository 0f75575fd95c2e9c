/*
 * Wraps a TbDataGrid in a bordered panel with a toolbar below it. The toolbar's left side has an
 * export menu, a table-options flyout, a column chooser and the host's SecimEylemleri; its right
 * side has page buttons and a record and selection count. The panel never loads data: the host
 * passes in the export callback and pushes paging state through SayfalamaYaz, and page clicks only
 * raise SayfaIstendi with a clamped page number. DurumuYaz rebuilds the count text, DurumMetni and
 * the page controls, and it runs on every selection change, every ItemsSource change and every
 * SayfalamaYaz call.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.Theme;

namespace NorsaVio.ArkaOfis;

public sealed class WebIzgara : Border
{
    private readonly TextBlock _kayit = new() { VerticalAlignment = VerticalAlignment.Center };
    private readonly StackPanel _sayfaKontrolleri = new()
    { Orientation = Orientation.Horizontal, Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
    private readonly TextBlock _sayfaMetni = new() { VerticalAlignment = VerticalAlignment.Center, MinWidth = 48, TextAlignment = TextAlignment.Center };
    private readonly Button _ilk;
    private readonly Button _onceki;
    private readonly Button _sonraki;
    private readonly Button _son;

    /// <summary>
    /// Paging state comes only from SayfalamaYaz; _sayfa is 1-based, and a _sayfaBoyu of zero means
    /// no paging, so the count falls back to ItemsSource and the page controls are hidden.
    /// </summary>
    private int _sayfa;
    private long _toplam;
    private int _sayfaBoyu;

    public WebIzgara(Func<bool, Task> disaAktar)
    {
        // The lambdas read _sayfa and SonSayfa at click time, so they act on whatever page the
        // host last reported.
        _ilk = SayfaDugmesi("«", "WebIzgara.IlkSayfa", () => SayfaGit(1));
        _onceki = SayfaDugmesi("‹", "WebIzgara.OncekiSayfa", () => SayfaGit(_sayfa - 1));
        _sonraki = SayfaDugmesi("›", "WebIzgara.SonrakiSayfa", () => SayfaGit(_sayfa + 1));
        _son = SayfaDugmesi("»", "WebIzgara.SonSayfa", () => SayfaGit(SonSayfa));

        Izgara = new TbDataGrid
        {
            Density = GridDensity.Compact,
            ShowFooter = true,
            ShowGroupPanel = true,
            ShowSearchPanel = true,
            AllowSearchSuggestions = true,
        };
        Izgara.SelectionChanged += (_, _) => DurumuYaz();
        // The unpaged count is taken from ItemsSource, so replacing the source must recount.
        Izgara.PropertyChanged += (_, e) =>
        {
            if (e.Property == TbDataGrid.ItemsSourceProperty) DurumuYaz();
        };

        var kutu = new StackPanel { Spacing = 6 };
        kutu.Children.Add(Izgara);

        BorderThickness = new Thickness(1);
        Padding = new Thickness(6);
        ClipToBounds = true;
        Child = kutu;

        var sol = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center };
        // Each item calls the host callback with a different flag; the returned Task is discarded
        // because the delegate is used as an Action.
        sol.Children.Add(Menulu(SimgeliMetin("DotshareVariant", BilesenSeti.Controls.Localization.Loc.Get("WebIzgara.Isle")),
        [
            (Loc.Get("Rapor.Csv"), () => disaAktar(false)),
            (Loc.Get("Rapor.Excel"), () => disaAktar(true)),
        ]));
        sol.Children.Add(new Button
        {
            Content = SimgeliMetin("ViewSequential", BilesenSeti.Controls.Localization.Loc.Get("WebIzgara.TabloOzellikleri")),
            Flyout = OzellikMenusu(),
            Padding = new Thickness(10, 4),
            Classes = { "subtle" }
        });
        var sutunlar = SimgeDugmesi("ShowColumn", BilesenSeti.Controls.Localization.Loc.Get("ByGrid.SutunlariGoster"));
        // The chooser is anchored to the button that opened it.
        sutunlar.Click += (_, _) => Izgara.ShowColumnChooser(sutunlar);
        sol.Children.Add(sutunlar);
        // The host's own buttons (a selection's delete and edit, a date range) follow the tools.
        sol.Children.Add(SecimEylemleri);

        // The left tools take the remaining width and the paging and count area is sized to its
        // content.
        var cubuk = new Grid { ColumnDefinitions = new("*,Auto") };
        var sag = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
        sag.Children.Add(_sayfaKontrolleri);
        sag.Children.Add(_kayit);
        Grid.SetColumn(sol, 0);
        Grid.SetColumn(sag, 1);
        cubuk.Children.Add(sol);
        cubuk.Children.Add(sag);
        // Added after the grid, so the toolbar sits below it in the vertical stack.
        kutu.Children.Add(cubuk);

        _sayfaKontrolleri.Children.Add(_ilk);
        _sayfaKontrolleri.Children.Add(_onceki);
        _sayfaKontrolleri.Children.Add(_sayfaMetni);
        _sayfaKontrolleri.Children.Add(_sonraki);
        _sayfaKontrolleri.Children.Add(_son);
    }

    private MenuFlyout OzellikMenusu()
    {
        var menu = new MenuFlyout();
        menu.Items.Add(new MenuItem
        { Header = Loc.Get("WebIzgara.TabloOzellikleri"), IsEnabled = false });
        menu.Items.Add(new Separator());
        // Anahtar stores each read delegate in the item's Tag so the Opening handler can refresh
        // its check mark.
        Anahtar(menu, "Layers", "WebIzgara.GrupAlani", () => Izgara.ShowGroupPanel, v => Izgara.ShowGroupPanel = v);
        Anahtar(menu, "Magnify", "WebIzgara.TablodaAra", () => Izgara.ShowSearchPanel, v => Izgara.ShowSearchPanel = v);
        Eylem(menu, "FilterOutline", "WebIzgara.FiltreOlusturucu", () => Izgara.ShowFilterBuilder(null));
        Anahtar(menu, "FilterVariant", "WebIzgara.SutunFiltre", () => Izgara.ShowFilterRow, v => Izgara.ShowFilterRow = v);
        Anahtar(menu, "Sigma", "WebIzgara.AltToplam", () => Izgara.ShowFooter, v => Izgara.ShowFooter = v);
        menu.Items.Add(new Separator());
        menu.Items.Add(new MenuItem
        { Header = Loc.Get("WebIzgara.Yogunluk"), IsEnabled = false });
        // Each closure captures its own yogunluk, so an entry is checked only when it matches the
        // current density; clicking ignores the toggled value and always sets that density, and
        // the other density entries are re-read on the next opening.
        foreach (var (yogunluk, anahtar) in new[]
        {
            (GridDensity.Compact, "WebIzgara.Sikisik"),
            (GridDensity.Normal, "WebIzgara.Normal"),
            (GridDensity.Comfortable, "WebIzgara.Genis")
        })
            Anahtar(menu, "ViewSequentialOutline", anahtar,
                () => Izgara.Density == yogunluk,
                _ => Izgara.Density = yogunluk);
        menu.Items.Add(new Separator());
        Eylem(menu, "ArrowExpandHorizontal", "WebIzgara.EnUygun", Izgara.BestFitAll);
        Eylem(menu, "Restore", "WebIzgara.Reset", Izgara.ResetLayout);
        // Açılırken durumu yeniden okuyup işaretliyorum, toggleler bayat kalmasın.
        menu.Opening += (_, _) =>
        {
            // Only toggle items carry a Func<bool> Tag; headers, separators and Eylem items are
            // skipped.
            foreach (var it in menu.Items.OfType<MenuItem>())
                if (it.Tag is Func<bool> oku)
                    it.IsChecked = oku();
        };
        return menu;
    }

    public TbDataGrid Izgara { get; }
    public StackPanel SecimEylemleri { get; } = new()
    { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center };
    public event Action<int>? SayfaIstendi;

    /// <summary>
    /// The host calls this after loading a page, e.g. (3, 101, 25) means page 3 of 5; clicking a
    /// page button does not change _sayfa until this is called again.
    /// </summary>
    public void SayfalamaYaz(int sayfa, long toplam, int sayfaBoyu)
    {
        _sayfa = sayfa;
        _toplam = toplam;
        _sayfaBoyu = sayfaBoyu;
        DurumuYaz();
    }

    internal string? DurumMetni { get; private set; }

    /// <summary>
    /// Ceiling division done in long before the cast: 101 records at 25 per page gives (101 + 24) /
    /// 25 = 5, and 0 records gives 0, which Math.Max lifts to 1.
    /// </summary>
    private int SonSayfa => _sayfaBoyu > 0
        ? (int)Math.Max(1, (_toplam + _sayfaBoyu - 1) / _sayfaBoyu) : 1;

    private void SayfaGit(int hedef)
    {
        // SonSayfa is at least 1, so the clamp range is always valid; on page 1, "previous" asks
        // for 0, which clamps to 1, equals the current page and raises nothing.
        hedef = Math.Clamp(hedef, 1, SonSayfa);
        if (hedef != _sayfa) SayfaIstendi?.Invoke(hedef);
    }

    private void DurumuYaz()
    {
        var secili = Izgara.SelectedItems.Count;
        // Sayfalama varsa toplam dışarıdan verilen sayı, yoksa ızgarada ne varsa.
        var toplam = _sayfaBoyu > 0 ? _toplam : (Izgara.ItemsSource?.Count() ?? 0);

        // Starting from an empty collection keeps runs from piling up across calls.
        _kayit.Inlines = [];
        _kayit.Inlines.Add(new Run(toplam.ToString("N0", Tr)) { FontWeight = FontWeight.SemiBold });
        _kayit.Inlines.Add(new Run(" " + BilesenSeti.Controls.Localization.Loc.Get("WebIzgara.Kayit")));
        if (secili > 0)
        {
            _kayit.Inlines.Add(new Run(" · "));
            _kayit.Inlines.Add(new Run(secili.ToString("N0", Tr)) { FontWeight = FontWeight.SemiBold });
            _kayit.Inlines.Add(new Run(" " + BilesenSeti.Controls.Localization.Loc.Get("WebIzgara.Secili")));
        }
        // Plain-text copy of the same content as the inlines, for callers that need a string.
        DurumMetni = secili > 0
            ? $"{toplam.ToString("N0", Tr)} {BilesenSeti.Controls.Localization.Loc.Get("WebIzgara.Kayit")} · {secili.ToString("N0", Tr)} {BilesenSeti.Controls.Localization.Loc.Get("WebIzgara.Secili")}"
            : toplam.ToString("N0", Tr) + " " + BilesenSeti.Controls.Localization.Loc.Get("WebIzgara.Kayit");

        // Shown only when paging is on and there is more than one page: 25 records at 25 per page
        // hides the controls, and 26 shows them.
        _sayfaKontrolleri.IsVisible = _sayfaBoyu > 0 && _toplam > _sayfaBoyu;
        _sayfaMetni.Text = _sayfa.ToString("N0", Tr) + " / " + SonSayfa.ToString("N0", Tr);
        // On page 1 of 5, first and previous are disabled; on page 5, next and last are disabled.
        _ilk.IsEnabled = _onceki.IsEnabled = _sayfa > 1;
        _sonraki.IsEnabled = _son.IsEnabled = _sayfa < SonSayfa;
    }

    /// <summary>
    /// Counts use Turkish grouping, so 12345 with N0 is written as 12.345.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Creates a checkbox menu item whose state always comes from oku, so the grid property is the
    /// only source of truth and the item stays open for several toggles.
    /// </summary>
    private static void Anahtar(MenuFlyout menu, string simge, string anahtar, Func<bool> oku, Action<bool> yaz)
    {
        var oge = new MenuItem
        {
            Header = Loc.Get(anahtar),
            Icon = new TbIcon { IconKey = simge, Size = 14 },
            ToggleType = MenuItemToggleType.CheckBox,
            Tag = oku,
            StaysOpenOnClick = true,
        };
        oge.Click += (_, _) =>
        {
            // The new value is derived from the live state rather than the item's check mark, then
            // re-read so the mark shows what the grid actually holds.
            yaz(!oku());
            oge.IsChecked = oku();
        };
        menu.Items.Add(oge);
    }

    private static void Eylem(MenuFlyout menu, string simge, string anahtar, Action eylem)
    {
        var oge = new MenuItem { Header = Loc.Get(anahtar), Icon = new TbIcon { IconKey = simge, Size = 14 } };
        oge.Click += (_, _) => eylem();
        menu.Items.Add(oge);
    }

    // Buton tıkla, aşağı açılsın.
    private static Button Menulu(Control icerik, IReadOnlyList<(string Baslik, Action Tik)> ogeler)
    {
        // Flyout items show their strings as given, with no localization lookup, and open below
        // the button aligned to its right edge.
        var menu = new MenuFlyout { Placement = PlacementMode.BottomEdgeAlignedRight };
        foreach (var (baslik, tik) in ogeler)
        {
            var oge = new MenuItem { Header = baslik };
            oge.Click += (_, _) => tik();
            menu.Items.Add(oge);
        }
        return new Button { Content = icerik, Flyout = menu, Padding = new Thickness(10, 4), Classes = { "subtle" } };
    }

    // Sadece simge, sade buton.
    private static Button SimgeDugmesi(string simge, string ipucu) => new()
    {
        Content = new TbIcon { IconKey = simge, Size = 16 },
        Width = 32, Height = 32,
        Padding = new Thickness(0),
        HorizontalContentAlignment = HorizontalAlignment.Center,
        VerticalContentAlignment = VerticalAlignment.Center,
        Classes = { "subtle" },
        [ToolTip.TipProperty] = ipucu
    };

    /// <summary>
    /// Text buttons for paging; the tooltip key is resolved once, when the button is created.
    /// </summary>
    private static Button SayfaDugmesi(string metin, string ipucu, Action tik)
    {
        var dugme = new Button
        { Content = metin, Padding = new Thickness(6, 1), MinWidth = 0, FontSize = 12, [ToolTip.TipProperty] = Loc.Get(ipucu) };
        dugme.Click += (_, _) => tik();
        return dugme;
    }

    /// <summary>
    /// Shared icon-plus-label content, also used for the toolbar buttons built above.
    /// </summary>
    internal static StackPanel SimgeliMetin(string simge, string metin) =>
        new()
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            Children =
            {
                new TbIcon { IconKey = simge, Size = 14, VerticalAlignment = VerticalAlignment.Center },
                new TextBlock { Text = metin, VerticalAlignment = VerticalAlignment.Center }
            }
        };

    private static DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);
}
