/*
 * Builds a modal product picker that refilters a product list as the user types, shows the
 * selected row's name, price and per-warehouse stock, and either accepts that row or, in
 * price-look mode, only shows prices. Every text change runs Suz, which replaces the shown list,
 * selects its first row and calls SecimGoster. When a price delegate is supplied, Suz also starts
 * a fetch for up to 50 visible rows, and the results are cached by product Id. SecimGoster cancels
 * any pending stock lookup and starts a delayed one for the new row. Tunneling key handlers let
 * the arrow keys and Enter drive the grid while focus stays in the search box.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Satis;

/// <summary>
/// Ürün ara-seç arayüzü: ürün seçimi ve fiyat bakma aynı arayüzü kullanır.
/// </summary>
public sealed class UrunAraDialog : TbDialogWindow
{
    /// <summary>
    /// When this is null or its Islemler is null, SecimGoster skips the stock lookup and the stock
    /// line stays empty.
    /// </summary>
    private readonly Kabuk? _kabuk;
    private readonly IReadOnlyList<UrunOzeti> _urunler;
    private readonly TextBox _arama = new();
    private readonly TbDataGrid _izgara = new()
    {
        IsReadOnly = true,
        ShowFooter = false,
        Density = GridDensity.Comfortable,
        AutoWidth = true,
    };
    private readonly Control _bos;
    private readonly TextBlock _sayac = new() { VerticalAlignment = VerticalAlignment.Center, Opacity = 0.7 };
    private readonly TextBlock _onayMetni;
    private readonly TextBlock _secilenAd = new() { TextWrapping = TextWrapping.Wrap, FontWeight = FontWeight.SemiBold };
    private readonly TextBlock _secilenFiyat = new() { FontSize = 28, FontWeight = FontWeight.Bold, HorizontalAlignment = HorizontalAlignment.Right };
    private readonly TextBlock _stok = new() { TextWrapping = TextWrapping.Wrap, Opacity = 0.75 };
    /// <summary>
    /// Current filtered result; Suz replaces it whole, and selection indexes are found in it by
    /// reference.
    /// </summary>
    private IReadOnlyList<UrunOzeti> _liste = [];
    /// <summary>
    /// Belongs to the stock lookup for the current row; it is cancelled on every selection change
    /// and when the window closes.
    /// </summary>
    private CancellationTokenSource? _stokIptal;
    /// <summary>
    /// When set, prices come from this delegate instead of UrunOzeti.Fiyat; a null price in its
    /// result means the product has no price.
    /// </summary>
    private readonly Func<IReadOnlyList<UrunOzeti>, Task<IReadOnlyDictionary<long, decimal?>>>? _listeFiyatlari;
    /// <summary>
    /// Price cache keyed by product Id; only Ids absent from it are requested, so a failed fetch or
    /// an Id missing from a reply is asked for again on the next Suz.
    /// </summary>
    private readonly Dictionary<long, decimal?> _bagliFiyatlar = [];
    /// <summary>
    /// Generation counter for price fetches; a fetch that finishes after a newer one has started
    /// still caches its prices but leaves the grid alone.
    /// </summary>
    private int _fiyatTuru;

    public UrunAraDialog(Kabuk? kabuk, IReadOnlyList<UrunOzeti> urunler, bool fiyatGor, string ilkArama = "", Func<IReadOnlyList<UrunOzeti>, Task<IReadOnlyDictionary<long, decimal?>>>? listeFiyatlari = null)
    {
        _kabuk = kabuk;
        _listeFiyatlari = listeFiyatlari;
        _urunler = urunler;
        FiyatGor = fiyatGor;
        Title = Loc.Get(fiyatGor ? "UrunAra.FiyatGorBaslik" : "UrunAra.Baslik");
        Width = 1000;
        Height = 640;
        MinWidth = 760;
        MinHeight = 460;
        CanResize = true;
        // The footer is hidden, so these settings mainly feed OKText and the Accepting logic; the
        // visible buttons are built further down.
        Buttons = fiyatGor ? DialogButtons.OK : DialogButtons.OKCancel;
        IsFooterVisible = false;
        OKText = Loc.Get("UrunAra.SepeteEkle");

        _arama.Classes.Add("kasaAlan");
        _arama.Padding = new Thickness(0);
        _arama.PlaceholderText = Loc.Get("UrunAra.Ipucu");
        _arama.InnerLeftContent = KasaKaynak.Bagla(new TbIcon { IconKey = "Magnify", Size = 20, Margin = new Thickness(14, 0, 8, 0), IsHitTestVisible = false }, TbIcon.ForegroundProperty, "Kasa.MetinIkincil");
        var listele = KasaKaynak.EylemDugmesi(Loc.Get("Musteri.Listele"), "Magnify");
        listele.Classes.Remove("kenarli");
        KasaKaynak.Bagla(listele, TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(listele, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        listele.Click += (_, _) => ListeyeGec();
        Control? ustBar = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), ColumnSpacing = 8, Margin = new Thickness(0, 0, 0, 12) };
        Grid.SetColumn(listele, 1);
        ((Grid)ustBar).Children.Add(_arama);
        ((Grid)ustBar).Children.Add(listele);
        DockPanel.SetDock(ustBar, Dock.Top);

        // The price column goes through Fiyat, so with a delegate a row shows a blank price until
        // its fetch has finished.
        _izgara.Columns = new[]
        {
            GridColumnFactory.For<UrunOzeti>("ad", Loc.Get("Urun.Ad"), u => u.Ad, ColumnKind.Text, 300),
            GridColumnFactory.For<UrunOzeti>("kod", Loc.Get("Urun.Kod"), u => u.Kod, ColumnKind.Text, 120),
            GridColumnFactory.For<UrunOzeti>("barkod", Loc.Get("Urun.Barkod"), u => u.Barkod, ColumnKind.Text, 150),
            GridColumnFactory.For<UrunOzeti>("birim", Loc.Get("Urun.Birim"), u => u.Birim, ColumnKind.Text, 80),
            GridColumnFactory.For<UrunOzeti>("fiyat", Loc.Get("Urun.SatisFiyati"), u => Fiyat(u), ColumnKind.Money, 120),
        };
        _izgara.Resources["Tb.FontSize.M"] = 15.0;
        // Placeholder that Suz shows in place of the grid when the filter matches nothing.
        _bos = new StackPanel
        {
            Spacing = 10,
            IsVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new TbIcon { IconKey = "PackageVariantClosed", Size = 40, HorizontalAlignment = HorizontalAlignment.Center, Opacity = 0.5 },
                new TextBlock { Text = Loc.Get("UrunAra.Bulunamadi"), Opacity = 0.7, HorizontalAlignment = HorizontalAlignment.Center },
            },
        };

        Border gorunum = new()
        {
            CornerRadius = new CornerRadius(10),
            ClipToBounds = true,
            BorderThickness = new Thickness(1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface"),
            Child = new Panel { Children = { _izgara, _bos } },
        };

        _secilenAd.FontSize = 16;
        var onBilgi = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), ColumnSpacing = 12, Margin = new Thickness(4, 12, 4, 0) };
        onBilgi.Children.Add(new StackPanel
        {
            Spacing = 2,
            VerticalAlignment = VerticalAlignment.Center,
            Children = { _secilenAd, _stok },
        });
        Grid.SetColumn(_secilenFiyat, 1);
        onBilgi.Children.Add(_secilenFiyat);

        var iptal = KasaKaynak.EylemDugmesi(Loc.Get(fiyatGor ? "Common.Close" : "Musteri.Iptal"), "Close");
        iptal.Click += (_, _) => Dismiss();
        var tamam = KasaKaynak.EylemDugmesi(OKText ?? "", "CartOutline", onay: true);
        // Takes the first TextBlock inside the button's StackPanel content, so the handler below
        // can keep the label in step with later OKText changes.
        _onayMetni = ((StackPanel)tamam.Content!).Children.OfType<TextBlock>().First();
        tamam.IsVisible = !fiyatGor;
        tamam.Click += (_, _) => TryAccept();
        PropertyChanged += (_, e) =>
        {
            if (e.Property == OKTextProperty)
                _onayMetni.Text = OKText ?? "";
        };
        var sayac = new StackPanel
        {
            Spacing = 2,
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                _sayac,
                new TextBlock { Text = Loc.Get(fiyatGor ? "UrunAra.KlavyeIpucuFiyat" : "UrunAra.KlavyeIpucu"), Opacity = 0.6, FontSize = 12 },
            },
        };

        var altBar = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto"), ColumnSpacing = 8, Margin = new Thickness(0, 14, 0, 0) };
        Grid.SetColumn(iptal, 1);
        Grid.SetColumn(tamam, 2);
        altBar.Children.Add(sayac);
        altBar.Children.Add(iptal);
        altBar.Children.Add(tamam);

        var altAlan = new StackPanel { Children = { onBilgi, altBar } };
        DockPanel.SetDock(altAlan, Dock.Bottom);
        var kok = new DockPanel();
        kok.Children.Add(ustBar);
        kok.Children.Add(altAlan);
        kok.Children.Add(gorunum);
        Content = kok;

        // Set before the TextProperty handler is attached, so it does not trigger Suz; the
        // explicit Suz call at the end does the first filter.
        _arama.Text = ilkArama;
        _arama.PropertyChanged += (_, e) =>
        {
            if (e.Property == TextBox.TextProperty)
                Suz();
        };
        // Tunnel routing lets this handler see Up, Down and Enter before the TextBox handles them
        // itself.
        _arama.AddHandler(InputElement.KeyDownEvent, AramaTusu, RoutingStrategies.Tunnel);
        // As the window is an ancestor, this runs before AramaTusu; Enter typed in the search box
        // passes through here because the grid lacks focus.
        AddHandler(InputElement.KeyDownEvent, PencereTusu, RoutingStrategies.Tunnel);
        _izgara.SelectionChanged += (_, _) => SecimGoster();
        _izgara.RowActivated += (_, _) =>
        {
            if (!FiyatGor)
                TryAccept();
        };
        // Vetoes acceptance in price mode and when no row is selected.
        Accepting += (_, e) => e.Cancel = FiyatGor || Secilen is null;
        // Stops a pending stock lookup so it cannot update a closed window.
        Closed += (_, _) => _stokIptal?.Cancel();
        Opened += (_, _) =>
        {
            // Selecting all means the first keystroke replaces the initial search text.
            _arama.Focus();
            _arama.SelectAll();
        };
        Suz();
    }

    public bool FiyatGor { get; }
    public TextBox Arama => _arama;
    public TbDataGrid Izgara => _izgara;

    /// <summary>Seçili satırın fiyat metni.</summary>
    public TextBlock SecilenFiyat => _secilenFiyat;

    public IReadOnlyList<UrunOzeti> Liste => _liste;
    public UrunOzeti? Secilen => _izgara.SelectedItem as UrunOzeti;
    /// <summary>
    /// Task of the latest price fetch, kept so callers can await the prices filling in.
    /// </summary>
    internal Task? SonFiyatSorgusu { get; private set; }

    private void Suz()
    {
        // At most 200 matches are shown.
        _liste = UrunArama.Suz(_urunler, _arama.Text, 200);
        _izgara.ItemsSource = _liste;
        // Selecting the first match lets Enter accept right after typing.
        _izgara.SelectedItem = _liste.Count > 0 ? _liste[0] : null;
        _bos.IsVisible = _liste.Count == 0;
        _izgara.IsVisible = _liste.Count > 0;
        _sayac.Text = Loc.Format("UrunAra.Sayac", _liste.Count);
        SecimGoster();
        if (_listeFiyatlari is not null)
            SonFiyatSorgusu = GorunenFiyatlariAlAsync();
    }

    /// <summary>
    /// Without a delegate this returns the product's own price; with one it returns the cached
    /// value, or null when no value has been fetched yet.
    /// </summary>
    internal decimal? Fiyat(UrunOzeti u) => _listeFiyatlari is null ? u.Fiyat : _bagliFiyatlar.TryGetValue(u.Id, out var fiyat) ? fiyat : null;

    private async Task GorunenFiyatlariAlAsync()
    {
        // The counter rises before the early return as well, so any fetch already in flight
        // becomes stale.
        int tur = ++_fiyatTuru;
        // Example: with 120 matches, 30 of them cached among the first 50, only the other 20 are
        // requested.
        var istenen = _liste.Take(50).Where(u => !_bagliFiyatlar.ContainsKey(u.Id)).ToList();
        if (istenen.Count == 0 || _listeFiyatlari is null)
            return;
        IReadOnlyDictionary<long, decimal?> fiyatlar;
        // Failures are logged and swallowed; nothing is cached, so the next Suz tries again.
        try { fiyatlar = await _listeFiyatlari(istenen); }
        catch (Exception ex) when (ex is not OutOfMemoryException) { HataKaydi.Yakala(ex); return; }
        foreach (var (id, fiyat) in fiyatlar)
            _bagliFiyatlar[id] = fiyat;
        if (tur != _fiyatTuru)
            return;
        var seciliKimlik = Secilen;
        // A fresh list instance gives the grid a new source so it redraws the price cells; the
        // saved selection is then restored.
        _izgara.ItemsSource = _liste.ToList();
        _izgara.SelectedItem = seciliKimlik;
        SecimGoster();
    }

    private void AramaTusu(object? sender, KeyEventArgs e)
    {
        // With no rows the keys fall through to normal TextBox handling.
        if (_liste.Count == 0)
            return;
        // With no selection i is -1, so Down goes to row 0 and Up stays at Math.Max(0, -2) = 0.
        int i = Secilen is { } u ? IndeksBul(u) : -1;
        switch (e.Key)
        {
            case Key.Down:
                // Clamped: with 5 rows and row 4 selected, Down keeps row 4.
                _izgara.SelectedItem = _liste[Math.Min(_liste.Count - 1, i + 1)];
                e.Handled = true;
                break;
            case Key.Up:
                _izgara.SelectedItem = _liste[Math.Max(0, i - 1)];
                e.Handled = true;
                break;
            case Key.Enter:
                if (!FiyatGor)
                    TryAccept();
                else
                    _arama.SelectAll();
                e.Handled = true;
                break;
        }
    }

    private void PencereTusu(object? sender, KeyEventArgs e)
    {
        // Only unmodified keys are handled; Shift+Escape, for example, is ignored here.
        if (e.KeyModifiers != KeyModifiers.None)
            return;
        if (e.Key == Key.Escape)
        {
            e.Handled = true;
            Dismiss();
            return;
        }
        // Enter while the grid or a child of it has focus is always marked handled, so in price
        // mode the grid does not act on it either.
        if (e.Key == Key.Enter && OdakIcinde(_izgara))
        {
            e.Handled = true;
            if (!FiyatGor)
                TryAccept();
        }
    }

    /// <summary>
    /// Returns false and keeps focus in the search box when nothing matched; otherwise it makes
    /// sure a row is selected before focusing the rows.
    /// </summary>
    internal bool ListeyeGec()
    {
        if (_liste.Count == 0)
        {
            _arama.Focus();
            return false;
        }
        if (Secilen is null)
            _izgara.SelectedItem = _liste[0];
        _izgara.FocusRows();
        return true;
    }

    /// <summary>
    /// True when the focused element is the container or one of its visual descendants; false when
    /// there is no focus manager or no focus.
    /// </summary>
    private bool OdakIcinde(global::Avalonia.Visual kap)
    {
        Visual? odak = FocusManager?.GetFocusedElement() as Visual;
        return odak is not null && (odak == kap || kap.IsVisualAncestorOf(odak));
    }

    /// <summary>
    /// Because this hides rather than overrides, the sizing against the owner happens only when the
    /// call is made through this type.
    /// </summary>
    public new Task<bool> ShowDialogAsync(Window owner)
    {
        AnaPencereOlcusu.Oturt(this, owner);
        return base.ShowDialogAsync(owner);
    }

    /// <summary>
    /// Linear scan by reference, matching how Secilen and the async checks compare items.
    /// </summary>
    private int IndeksBul(UrunOzeti u)
    {
        for (int i = 0; i < _liste.Count; i++)
            if (ReferenceEquals(_liste[i], u))
                return i;
        return -1;
    }

    private void SecimGoster()
    {
        var u = Secilen;
        _secilenAd.Text = u is null ? Loc.Get("UrunAra.Bulunamadi") : u.Ad + " · " + u.Birim;
        // A row without a price shows "—" rather than an empty label.
        _secilenFiyat.Text = u is null ? "" : Fiyat(u) is { } fiyat ? FisVerisi.Para(fiyat) + " ₺" : "—";
        _stok.Text = "";
        // The previous lookup is cancelled before a new token is made, so an older result cannot
        // overwrite the new row's text.
        _stokIptal?.Cancel();
        if (u is null || _kabuk?.Islemler is not { } islemler) return;
        _stokIptal = new CancellationTokenSource();
        // Fire-and-forget is possible because StokGosterAsync catches its own exceptions.
        _ = StokGosterAsync(islemler, u, _stokIptal.Token);
    }

    private async Task StokGosterAsync(SunucuIslemleri islemler, UrunOzeti u, CancellationToken iptal)
    {
        try
        {
            // The 250 ms delay debounces: holding an arrow key cancels each lookup before it
            // reaches the server.
            await Task.Delay(250, iptal);
            var stoklar = await islemler.StokBakiyeleriAsync(u.Id, iptal);
            // A late result is dropped when the lookup was cancelled or another row is now
            // selected.
            if (iptal.IsCancellationRequested || !ReferenceEquals(Secilen, u)) return;
            // Quantities use tr-TR formatting with up to three decimals, so 12.500 shows as
            // "12,5", and warehouses are joined as "Depo: qty · Depo: qty".
            _stok.Text = stoklar.Count == 0
                ? Loc.Get("UrunAra.StokYok")
                : Loc.Format("UrunAra.Stok", string.Join(" · ", stoklar.Select(b => b.Ad + ": " + b.Miktar.ToString("0.###", System.Globalization.CultureInfo.GetCultureInfo("tr-TR")))));
        }
        catch (OperationCanceledException) { }
        catch (Exception ex) when (ex is not OutOfMemoryException) { HataKaydi.Yakala(ex); }
    }
}
