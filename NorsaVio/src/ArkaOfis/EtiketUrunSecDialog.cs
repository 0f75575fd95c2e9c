/*
 * Lets staff filter the product list and mark the products whose labels should be printed, keeping
 * the marks in an id set that survives every new search. Each text change refilters into the grid,
 * then reselects the marked rows while a flag mutes the grid's selection event. Real user
 * selection changes are folded back into the set, but only for the rows currently visible. The
 * counter and the add button are refreshed after every change. Confirming needs at least one mark
 * or a highlighted row, and the marked products are read back in source-list order.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.Etiket;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Etikete basılacak ürünleri seçtiren pencere; kod, ad, barkod ve fiyat
/// görünür. İşaretler arama değişse de korunur.
/// </summary>
public sealed class EtiketUrunSecDialog : TbDialogWindow
{
    /// <summary>
    /// Limit passed to UrunArama.Suz on every refilter.
    /// </summary>
    private const int EnFazla = 500;

    private readonly IReadOnlyList<UrunOzeti> _urunler;
    /// <summary>
    /// Ids of marked products. Unlike the grid's selection, this set is not cleared when the
    /// visible list changes, so marks on rows hidden by the current search are kept.
    /// </summary>
    private readonly HashSet<long> _isaretli = [];
    /// <summary>
    /// Rows currently shown in the grid. It starts empty and is replaced by each Suz call.
    /// </summary>
    private IReadOnlyList<UrunOzeti> _liste = [];
    /// <summary>
    /// True while the code itself sets the grid's items or selection, so IsaretleriTopla ignores
    /// those events instead of reading them as the user unmarking rows.
    /// </summary>
    private bool _dolduruluyor;

    private readonly TextBox _arama = new()
    {
        PlaceholderText = Loc.Get("EtiketSec.AraIpucu")
    };

    private readonly TbDataGrid _izgara = new()
    {
        IsReadOnly = true,
        ShowFooter = false,
        Density = GridDensity.Compact,
        SelectionMode = GridSelectionMode.Multiple,
        ShowSelectionBoxes = true
    };

    private readonly TextBlock _sayac = new()
    {
        VerticalAlignment = VerticalAlignment.Center,
        Classes = { "caption", "secondary" }
    };

    /// <summary>
    /// Placeholder shown over the grid in the same panel; Suz shows it and hides the grid when no
    /// row matches.
    /// </summary>
    private readonly Control _bos = new StackPanel
    {
        Spacing = 10,
        HorizontalAlignment = HorizontalAlignment.Center,
        VerticalAlignment = VerticalAlignment.Center,
        IsVisible = false,
        Children =
        {
            new TbIcon { IconKey = "PackageVariantClosed", Size = 40,
                HorizontalAlignment = HorizontalAlignment.Center, Opacity = 0.5 },
            new TextBlock { Text = Loc.Get("EtiketSec.SonucYok"), Opacity = 0.7,
                HorizontalAlignment = HorizontalAlignment.Center }
        }
    };

    private readonly Button _ekle;

    public EtiketUrunSecDialog(IReadOnlyList<UrunOzeti> urunler)
    {
        // A null list becomes empty, so later Count and Where calls need no null checks.
        _urunler = urunler ?? Array.Empty<UrunOzeti>();

        Title = Loc.Get("EtiketSec.Baslik");
        Description = Loc.Get("EtiketSec.Aciklama");
        Width = 920;
        Height = 640;
        MinWidth = 680;
        MinHeight = 460;
        CanResize = true;
        IsFooterVisible = false;

        _arama.Classes.Add("kasaAlan");
        _arama.Padding = new Thickness(0);
        _arama.InnerLeftContent = KasaKaynak.Bagla(
            new TbIcon
            {
                IconKey = "Magnify",
                Size = 20,
                Margin = new Thickness(14, 0, 8, 0),
                IsHitTestVisible = false
            },
            TbIcon.ForegroundProperty, "Kasa.MetinIkincil");

        var listele = KasaKaynak.EylemDugmesi(Loc.Get("Musteri.Listele"), "Magnify", false);
        listele.Classes.Remove("kenarli");
        KasaKaynak.Bagla(listele, TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(listele, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        listele.Click += (_, _) => ListeyeGec();

        var aramaSatiri = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
            ColumnSpacing = 8,
            Margin = new Thickness(0, 0, 0, 12)
        };
        Grid.SetColumn(listele, 1);
        aramaSatiri.Children.Add(_arama);
        aramaSatiri.Children.Add(listele);
        DockPanel.SetDock(aramaSatiri, Dock.Top);

        var iptal = KasaKaynak.EylemDugmesi(Loc.Get("Musteri.Iptal"), "Close", false);
        iptal.Click += (_, _) => Dismiss();

        _ekle = KasaKaynak.EylemDugmesi(Loc.Get("EtiketSec.Ekle"), "Plus", true);
        _ekle.Click += (_, _) => Ekle();

        var altSatir = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto"),
            ColumnSpacing = 8,
            Margin = new Thickness(0, 14, 0, 0)
        };
        Grid.SetColumn(iptal, 1);
        Grid.SetColumn(_ekle, 2);
        altSatir.Children.Add(_sayac);
        altSatir.Children.Add(iptal);
        altSatir.Children.Add(_ekle);
        DockPanel.SetDock(altSatir, Dock.Bottom);

        // A blank or whitespace-only barcode shows a dash. The price shows with the lira sign only
        // when its state is Tanimli and a value exists; otherwise it also shows a dash.
        _izgara.Columns =
        [
            GridColumnFactory.For<UrunOzeti>("kod", Loc.Get("Etiket.Sutun.Kod"),
                u => u.Kod, ColumnKind.Text, 120),
            GridColumnFactory.For<UrunOzeti>("ad", Loc.Get("Etiket.Sutun.Urun"),
                u => u.Ad, ColumnKind.Text, 320),
            GridColumnFactory.For<UrunOzeti>("barkod", Loc.Get("Etiket.Sutun.Barkod"),
                u => u.Barkod.Trim().Length > 0 ? u.Barkod.Trim() : "—", ColumnKind.Text, 150),
            GridColumnFactory.For<UrunOzeti>("fiyat", Loc.Get("Etiket.Sutun.Fiyat"),
                u => u.FiyatDurumu == KasaFiyatDurumu.Satilir && u.Fiyat is decimal fiyat
                    ? EtiketYerlesimi.Para(fiyat) + " ₺"
                    : "—",
                ColumnKind.Text, 110)
        ];
        _izgara.Resources["Tb.FontSize.M"] = 15d;
        // Every selection change updates the marks, and activating a row confirms in the same way
        // as the add button.
        _izgara.SelectionChanged += (_, _) => IsaretleriTopla();
        _izgara.RowActivated += (_, _) => Ekle();

        var cerceve = new Border
        {
            CornerRadius = new CornerRadius(10),
            ClipToBounds = true,
            BorderThickness = new Thickness(1),
            Child = new Panel { Children = { _izgara, _bos } },
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface")
        };

        Content = new DockPanel { Children = { aramaSatiri, altSatir, cerceve } };

        // Refilters on every text change, not only when the list button is pressed.
        _arama.PropertyChanged += (_, e) =>
        {
            if (e.Property == TextBox.TextProperty) Suz();
        };
        // Tunnel routing sees keys before the focused text box or grid handles them, so Enter and
        // Down can be redirected.
        AddHandler(KeyDownEvent, TusaBasildi, RoutingStrategies.Tunnel);
        Opened += (_, _) => _arama.Focus();

        // First fill of the grid. It must stay after _ekle is assigned, because SayaciYaz sets
        // _ekle.IsEnabled.
        Suz();
    }

    public TextBox Arama => _arama;

    public TbDataGrid Izgara => _izgara;

    /// <summary>Arama sonucunda görünen satırlar.</summary>
    public IReadOnlyList<UrunOzeti> Liste => _liste;

    public string Sayac => _sayac.Text ?? "";

    /// <summary>
    /// İşaretlenmiş satırlar, arama sırasıyla değil ürün listesindeki sırayla.
    /// </summary>
    public IReadOnlyList<UrunOzeti> Secilenler
    {
        get
        {
            // Walks the full source list rather than the set, so the result keeps source order and
            // drops ids with no matching product. For example, marks {7, 3} over a list ordered 3,
            // 5, 7 give 3 then 7.
            var gorunen = new List<UrunOzeti>();
            gorunen.AddRange(_urunler.Where(u => _isaretli.Contains(u.Id)));
            return gorunen.AsReadOnly();
        }
    }

    /// <summary>
    /// After changing the set, selection is reapplied so that a visible row matches its mark.
    /// </summary>
    public void Isaretle(long urunId, bool isaretli = true)
    {
        if (isaretli) _isaretli.Add(urunId);
        else _isaretli.Remove(urunId);

        SecimiGeriYukle();
        SayaciYaz();
    }

    private void Suz()
    {
        _liste = UrunArama.Suz(_urunler, _arama.Text, EnFazla);

        // Replacing the item source can raise selection changes; the flag keeps those events from
        // wiping marks.
        _dolduruluyor = true;
        _izgara.ItemsSource = _liste;
        _dolduruluyor = false;

        // Marked rows that are still visible are selected again after the item source is replaced.
        SecimiGeriYukle();
        _bos.IsVisible = _liste.Count == 0;
        _izgara.IsVisible = _liste.Count > 0;
        SayaciYaz();
    }

    private void SecimiGeriYukle()
    {
        _dolduruluyor = true;
        _izgara.SelectWhere(o => o is UrunOzeti u && _isaretli.Contains(u.Id));
        _dolduruluyor = false;
    }

    private void IsaretleriTopla()
    {
        if (_dolduruluyor) return;

        // Only ids in the visible list are updated. A visible row that is not selected is
        // unmarked, while marks on hidden rows are left alone.
        var secili = _izgara.SelectedItems.OfType<UrunOzeti>().Select(u => u.Id).ToHashSet();
        foreach (var urun in _liste)
        {
            if (secili.Contains(urun.Id)) _isaretli.Add(urun.Id);
            else _isaretli.Remove(urun.Id);
        }

        SayaciYaz();
    }

    private void SayaciYaz()
    {
        // Compares the visible count with the number of active products to choose between
        // unfiltered and filtered wording. For example, 12 of 40 active products shown with 2
        // marks gives the filtered text followed by the selected count of 2.
        var metin = _liste.Count == _urunler.Count(u => u.Aktif)
            ? Loc.Format("EtiketSec.Sayac", _liste.Count)
            : Loc.Format("EtiketSec.SayacSuzulu", _liste.Count);

        _sayac.Text = _isaretli.Count > 0
            ? metin + " · " + Loc.Format("Etiket.SeciliSayisi", _isaretli.Count)
            : metin;
        // Adding is allowed with marks or with a highlighted row, which matches what Ekle accepts.
        _ekle.IsEnabled = _isaretli.Count > 0 || _izgara.SelectedItem is UrunOzeti;
    }

    private void TusaBasildi(object? sender, KeyEventArgs e)
    {
        // Keys pressed with any modifier pass through untouched.
        if (e.KeyModifiers != KeyModifiers.None) return;

        switch (e.Key)
        {
            case Key.Escape:
                e.Handled = true;
                Dismiss();
                break;
            // From the search box, Down or Enter moves into the list. The key stays unhandled when
            // the list is empty.
            case Key.Down or Key.Enter when OdakIcinde(_arama):
                e.Handled = ListeyeGec();
                break;
            // Enter inside the grid confirms the marks instead of being handled by the grid.
            case Key.Enter when OdakIcinde(_izgara):
                e.Handled = true;
                Ekle();
                break;
        }
    }

    internal bool ListeyeGec()
    {
        // With no rows, focus returns to the search box, and false lets the key continue.
        if (_liste.Count == 0)
        {
            _arama.Focus();
            return false;
        }

        // With nothing marked, the first row is highlighted so that a following Enter has a row to
        // add. Existing marks keep their selection.
        if (_isaretli.Count == 0)
        {
            _dolduruluyor = true;
            _izgara.SelectedItem = _liste[0];
            _dolduruluyor = false;
            SayaciYaz();
        }
        _izgara.FocusRows();
        return true;
    }

    internal void Ekle()
    {
        // A highlighted row counts as the choice when nothing is marked.
        if (_isaretli.Count == 0 && _izgara.SelectedItem is UrunOzeti secili)
            _isaretli.Add(secili.Id);

        // With no product chosen, the dialog stays open.
        if (_isaretli.Count == 0) return;

        Accept();
    }

    private bool OdakIcinde(Visual kap)
    {
        // True when focus is on the container itself or on any visual inside it. No focus manager
        // or no focused visual gives false.
        return FocusManager?.GetFocusedElement() is Visual odak
            && (odak == kap || kap.IsVisualAncestorOf(odak));
    }
}
