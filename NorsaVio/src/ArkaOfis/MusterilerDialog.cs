/*
 * Builds the customer list window and routes every action through the current grid selection. The
 * constructor lays out the search bar, the action bar, the grid and an empty-state panel, then
 * loads the list once. `Yenile` copies the catalogue's customers into `_tumu`, and `Goster`
 * filters that copy by the search text, so typing never hits the server. Card, delete and
 * account-movement actions talk to `Islemler` and, on success, run a sync before `Yenile`, so the
 * list reflects the change. Statement, movement and basket actions first narrow the selection to
 * exactly one customer through `Tek`.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Satis;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Müşteri listesi penceresi: üstte arama kutusu ve Listele, başlıkta Yeni. Satır etkinleşince
/// ya da ızgarada Enter'a basılınca müşteri kartı açılır; Esc pencereyi kapatır.
///
/// Seçim varken Sil, tek satır seçiliyken Düzelt görünür. Fatura, tahsilat, ödeme ve ekstre
/// tek müşteri ister.
/// </summary>
public sealed class MusterilerDialog : ListePenceresi
{
    /// <summary>
    /// Read-only grid with checkbox multi-selection; `SelectedItems` drives the action bar and
    /// `SelectedItem` drives keyboard opening.
    /// </summary>
    private readonly TbDataGrid _izgara = new()
    {
        ShowFooter = false,
        IsReadOnly = true,
        Density = GridDensity.Comfortable,
        AutoWidth = true,
        SelectionMode = GridSelectionMode.Multiple,
        ShowSelectionBoxes = true,
    };

    private readonly TextBox _arama = new()
    {
        PlaceholderText = Loc.Get("Musteri.AraIpucu"),
        Padding = new Thickness(0),
    };

    private readonly Button _sil;
    private readonly Button _duzelt;
    private readonly StackPanel _bos;
    /// <summary>
    /// Unfiltered snapshot from the catalogue. It is replaced as a whole by `Yenile` and only read
    /// by `Goster`.
    /// </summary>
    private IReadOnlyList<MusteriOzeti> _tumu = Array.Empty<MusteriOzeti>();

    public MusterilerDialog(Kabuk kabuk) : base(kabuk, "Musteriler.Baslik", "AccountMultipleOutline", 1240, 720)
    {
        MinWidth = 1000;
        MinHeight = 520;

        _izgara.Columns =
        [
            GridColumnFactory.For<MusteriOzeti>("kod", Loc.Get("Musteri.Kod"), m => m.Kod, ColumnKind.Text, 130),
            GridColumnFactory.For<MusteriOzeti>("ad", Loc.Get("Musteri.Ad"), m => m.Ad, ColumnKind.Text, 320),
            GridColumnFactory.For<MusteriOzeti>("tel", Loc.Get("Musteri.Telefon"), m => m.Telefon, ColumnKind.Text, 150),
            GridColumnFactory.For<MusteriOzeti>("email", Loc.Get("Musteri.Email"), m => m.Email, ColumnKind.Text, 220),
            GridColumnFactory.For<MusteriOzeti>("bakiye", Loc.Get("Musteri.Bakiye"), m => Uygulama.Sunucu.Para.Oku(m.Bakiye), ColumnKind.Money, 140),
        ];
        // Sets a local font-size resource that overrides the theme size for this grid only.
        _izgara.Resources["Tb.FontSize.M"] = 15d;
        // The task is discarded so the event handler returns at once while the card dialog runs.
        _izgara.RowActivated += (_, r) => _ = KartAsync(r as MusteriOzeti);
        _izgara.SelectionChanged += (_, _) => SecimEylemleriniYaz();

        var yeni = KasaKaynak.EylemDugmesi(Loc.Get("Musteriler.Yeni"), "Plus", true);
        yeni.Click += async (_, _) => await KartAsync(null);
        BaslikEylemleri.Children.Add(yeni);

        _arama.Classes.Add("kasaAlan");
        _arama.InnerLeftContent = KasaKaynak.Bagla(new TbIcon
        {
            IconKey = "Magnify",
            Size = 20,
            Margin = new Thickness(14, 0, 8, 0),
            IsHitTestVisible = false,
        }, TbIcon.ForegroundProperty, "Kasa.MetinIkincil");
        // Re-filters the local snapshot on every text change, without a sync or catalogue reload.
        _arama.PropertyChanged += (_, e) =>
        {
            if (e.Property == TextBox.TextProperty)
                Goster();
        };

        var listele = KasaKaynak.EylemDugmesi(Loc.Get("Musteriler.Listele"), "Magnify", false);
        listele.Classes.Remove("kenarli");
        KasaKaynak.Bagla(listele, Button.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(listele, Button.ForegroundProperty, "Kasa.Beyaz");
        // Syncs before reloading so the list includes server-side changes. With no shell or no
        // sync service, the completed task leaves only the local reload.
        listele.Click += async (_, _) =>
        {
            await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
            Yenile();
        };

        var arac = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), ColumnSpacing = 8 };
        Grid.SetColumn(listele, 1);
        arac.Children.Add(_arama);
        arac.Children.Add(listele);
        AracCubugu = arac;

        // Empty-state overlay in the same cell as the grid. It ignores hit testing so it never
        // takes clicks, and `Goster` shows it only when the filter finds nothing.
        _bos = new StackPanel
        {
            Spacing = 10,
            IsVisible = false,
            IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new TbIcon
                {
                    IconKey = "AccountMultipleOutline",
                    Size = 40,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Opacity = 0.5,
                },
                new TextBlock
                {
                    Text = Loc.Get("Musteri.SonucYok"),
                    Opacity = 0.7,
                    HorizontalAlignment = HorizontalAlignment.Center,
                },
            },
        };

        var cerceve = new Border
        {
            CornerRadius = new CornerRadius(10),
            ClipToBounds = true,
            BorderThickness = new Thickness(1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface"),
        };

        _sil = CubukDugmesi(Loc.Get("Musteriler.Sil"), "TrashCanOutline", "Tb.Brush.Danger");
        _sil.Click += async (_, _) => await SilAsync();

        _duzelt = CubukDugmesi(Loc.Get("Musteriler.Duzenle"), "PencilOutline", null);
        _duzelt.Click += async (_, _) =>
        {
            var m = Tek();
            if (m != null)
                await KartAsync(m);
        };

        var ekstre = CubukDugmesi(Loc.Get("Musteriler.Ekstre"), "History", null);
        ekstre.Click += async (_, _) => await EkstreAsync();

        FaturaDugmesi = FaturaMenusu();
        TahsilatDugmesi = HareketMenusu(true);
        OdemeDugmesi = HareketMenusu(false);

        var dugmeler = new WrapPanel
        {
            Orientation = Orientation.Horizontal,
            ItemSpacing = 8,
            LineSpacing = 8,
            Margin = new Thickness(12, 10),
        };
        dugmeler.Children.Add(_sil);
        dugmeler.Children.Add(_duzelt);
        dugmeler.Children.Add(FaturaDugmesi);
        dugmeler.Children.Add(TahsilatDugmesi);
        dugmeler.Children.Add(OdemeDugmesi);
        dugmeler.Children.Add(ekstre);

        var cubuk = new Border
        {
            BorderThickness = new Thickness(0, 0, 0, 1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            Child = dugmeler,
        };
        // Pins the action bar to the top; the grid panel, added last to the `DockPanel`, fills the
        // remaining space.
        DockPanel.SetDock(cubuk, Dock.Top);

        var yerlesim = new DockPanel();
        yerlesim.Children.Add(cubuk);
        var alt = new Panel();
        alt.Children.Add(_izgara);
        alt.Children.Add(_bos);
        yerlesim.Children.Add(alt);
        cerceve.Child = yerlesim;
        Govde.Content = cerceve;

        // Uses the tunnel route so this handler sees Esc, Down and Enter before the focused
        // `TextBox` or grid does.
        AddHandler(KeyDownEvent, TusaBasildi, RoutingStrategies.Tunnel);
        Opened += (_, _) => _arama.Focus();
        Yenile();
    }

    private void TusaBasildi(object? sender, KeyEventArgs e)
    {
        // Any modifier (for example Shift+Enter) leaves the key to the focused control.
        if (e.KeyModifiers != KeyModifiers.None)
            return;

        switch (e.Key)
        {
            case Key.Escape:
                e.Handled = true;
                Close();
                return;
            case Key.Down:
            case Key.Enter:
                // From the search box, Down or Enter moves into the list. When the list is empty,
                // `ListeyeGec` returns false, so the key is left unhandled.
                if (OdakIcinde(_arama))
                {
                    e.Handled = ListeyeGec();
                    return;
                }
                // Enter inside the grid, including its inner cells, opens the card of the current
                // row.
                if (e.Key == Key.Enter && OdakIcinde(_izgara))
                {
                    e.Handled = true;
                    _ = KartAsync(Secili);
                }
                return;
        }
    }

    /// <summary>
    /// Returns false on an empty or missing item source. Otherwise it keeps an existing selection,
    /// selects the first row only when nothing is selected, and moves focus to the rows.
    /// </summary>
    internal bool ListeyeGec()
    {
        if (_izgara.ItemsSource is not IEnumerable<MusteriOzeti> liste || !liste.Any())
            return false;
        _izgara.SelectedItem ??= liste.First();
        _izgara.FocusRows();
        return true;
    }

    /// <summary>
    /// True when focus is on the container itself or on any visual descendant, such as a grid cell
    /// or the text box's inner presenter.
    /// </summary>
    private bool OdakIcinde(Visual kap)
    {
        var odak = FocusManager?.GetFocusedElement() as Visual;
        return odak != null && (odak == kap || kap.IsVisualAncestorOf(odak));
    }

    internal TextBox AramaKutusu => _arama;

    internal Button FaturaDugmesi { get; }

    internal Button TahsilatDugmesi { get; }

    internal Button OdemeDugmesi { get; }

    /// <summary>Düğmenin açılır menüsündeki satır başlıkları.</summary>
    internal static IReadOnlyList<string> MenuSatirlari(Button b)
    {
        return b.Flyout is MenuFlyout m
            ? m.Items.OfType<MenuItem>().Select(i => i.Header as string ?? "").ToList()
            : Array.Empty<string>();
    }

    private void Goster()
    {
        // A null search text is passed as empty.
        var liste = MusteriSecDialog.Suz(_tumu, _arama.Text ?? "");
        _izgara.ItemsSource = liste;
        // Exactly one of the grid and the empty-state panel is visible at a time.
        _bos.IsVisible = liste.Count == 0;
        _izgara.IsVisible = liste.Count > 0;
        SayaciYaz();
    }

    private void SayaciYaz()
    {
        // Counts by enumerating the bound filtered list, so the subtitle shows visible rows, not
        // the catalogue total.
        int sayi = _izgara.ItemsSource is IEnumerable<MusteriOzeti> liste ? liste.Count() : 0;
        AltBaslikYaz(Loc.Get("Musteriler.AltBaslikMetni"), sayi);
        SecimEylemleriniYaz();
    }

    private void SecimEylemleriniYaz()
    {
        int sayi = Isaretliler.Count;
        // Delete appears for one or more checked rows; edit appears for exactly one.
        _sil.IsVisible = sayi > 0;
        _duzelt.IsVisible = sayi == 1;
        // Rewrites only the second child of a `StackPanel` content when it is a `TextBlock`, so
        // the delete label carries the count, e.g. 3 checked rows give the `SilSayili` text
        // formatted with 3. Any other content layout is left untouched.
        if (_sil.Content is StackPanel { Children: { Count: >= 2 } cocuklar } && cocuklar[1] is TextBlock metin)
            metin.Text = Loc.Format("Musteriler.SilSayili", sayi);
    }

    internal Button SilDugmesi => _sil;

    internal Button DuzeltDugmesi => _duzelt;

    public TbDataGrid Izgara => _izgara;

    private MusteriOzeti? Secili => _izgara.SelectedItem as MusteriOzeti;

    /// <summary>
    /// Builds a new list on each read, so callers iterate a snapshot that later selection changes
    /// do not alter.
    /// </summary>
    internal IReadOnlyList<MusteriOzeti> Isaretliler => [.. _izgara.SelectedItems.OfType<MusteriOzeti>()];

    private MusteriOzeti? Tek()
    {
        var liste = Isaretliler;
        // Two or more checked rows show an info band with the count and yield null, so
        // single-customer actions do nothing.
        if (liste.Count > 1)
        {
            Band.Show(Loc.Format("Musteriler.TekSatir", liste.Count), MessageSeverity.Info, null);
            return null;
        }
        var m = liste.Count == 1 ? liste[0] : null;
        // Zero or one row is then passed to `SecimVarMi`; a rejected selection also yields null.
        if (!SecimVarMi(m))
            return null;
        return m;
    }

    /// <summary>
    /// Receives the customer and a return flag (true for a return basket). It reports whether a
    /// basket was opened, and the window closes only on true.
    /// </summary>
    public Func<MusteriOzeti, bool, bool>? SepetAc { get; set; }

    private Button FaturaMenusu()
    {
        var menu = new MenuFlyout();
        // Two entries: the sale basket with the flag false and the return basket with the flag
        // true.
        foreach (var (anahtar, iade) in new[] { ("Musteriler.SatisSepeti", false), ("Musteriler.IadeSepeti", true) })
        {
            var satir = new MenuItem
            {
                Header = Loc.Get(anahtar),
                Icon = MenuSimgesi(iade ? "FileUndoOutline" : "FileDocumentOutline", "Tb.Brush.Accent"),
            };
            satir.Click += (_, _) => SepetAcVeKapat(iade);
            menu.Items.Add(satir);
        }
        var dugme = CubukDugmesi(Loc.Get("Musteriler.Fatura"), "FileDocumentOutline", "Tb.Brush.Accent", true);
        dugme.Flyout = menu;
        return dugme;
    }

    private Button HareketMenusu(bool tahsilat)
    {
        string renk = tahsilat ? "Tb.Brush.Success" : "Tb.Brush.Danger";
        // Each inner array becomes one menu group. The codes are used only as localisation-key
        // suffixes and icon lookups.
        int[][] gruplar = tahsilat
            ? [[1047, 1048], [1052], [1053]]
            : [[1049, 1050], [1051], [1054]];
        var menu = new MenuFlyout();
        foreach (var grup in gruplar)
        {
            // A separator goes before every group except the first, because the menu is still
            // empty at that point.
            if (menu.Items.Count > 0)
                menu.Items.Add(new Separator());
            foreach (int tur in grup)
            {
                var satir = new MenuItem
                {
                    Header = Loc.Get("Musteriler.Menu." + tur.ToString(CultureInfo.InvariantCulture)),
                    Icon = MenuSimgesi(CariHareketDialog.Simge(tur), renk),
                };
                // Each item captures its own `tur`, because the `foreach` variable is fresh on
                // each iteration.
                satir.Click += async (_, _) => await HareketAsync(tur);
                menu.Items.Add(satir);
            }
        }
        var dugme = CubukDugmesi(
            Loc.Get(tahsilat ? "Musteriler.Tahsilat" : "Musteriler.Odeme"),
            tahsilat ? "ArrowBottomLeft" : "ArrowTopRight",
            renk,
            true);
        dugme.Flyout = menu;
        return dugme;
    }

    /// <summary>
    /// Fixed 44 height and zero min width let the buttons wrap compactly. A drop-down button gets a
    /// trailing chevron only when its content is a `StackPanel`, and a null colour keeps the
    /// default brushes.
    /// </summary>
    private static Button CubukDugmesi(string metin, string simge, string? renk, bool acilir = false)
    {
        var dugme = KasaKaynak.EylemDugmesi(metin, simge, false);
        dugme.Height = 44;
        dugme.MinWidth = 0;
        if (acilir && dugme.Content is StackPanel icerik)
        {
            icerik.Children.Add(new TbIcon
            {
                IconKey = "ChevronDown",
                Size = 16,
                VerticalAlignment = VerticalAlignment.Center,
                Opacity = 0.7,
            });
        }
        if (renk != null)
        {
            KasaKaynak.Bagla(dugme, Button.ForegroundProperty, renk);
            KasaKaynak.Bagla(dugme, Button.BorderBrushProperty, renk);
        }
        return dugme;
    }

    private static TbIcon MenuSimgesi(string simge, string renk)
    {
        return KasaKaynak.Bagla(new TbIcon { IconKey = simge, Size = 18 }, TbIcon.ForegroundProperty, renk);
    }

    private void SepetAcVeKapat(bool iade)
    {
        // Without a callback, the menu items do nothing and the window stays open.
        if (SepetAc == null)
            return;
        var m = Tek();
        if (m == null)
            return;
        if (!SepetAc(m, iade))
            return;
        Band.Show(Loc.Format(iade ? "Musteriler.IadeSepetiAcildi" : "Musteriler.SatisSepetiAcildi", m.Ad), MessageSeverity.Success, null);
        Close();
    }

    public void Yenile()
    {
        // With no shell, the list becomes empty. `Goster` then re-applies the current search text
        // to the new snapshot.
        _tumu = Kabuk?.Katalog.Musteriler() ?? Array.Empty<MusteriOzeti>();
        Goster();
    }

    private async Task KartAsync(MusteriOzeti? m)
    {
        // Offline or without a shell, neither a new card nor an edit card opens.
        if (!CevrimiciMi() || Kabuk == null)
            return;

        // A null customer means a new card with an empty title.
        var kart = new MusteriKarti { Unvan = "" };
        if (m != null)
        {
            Partner? p = null;
            // Loads the full partner by `Uid`; when `CalistirAsync` reports false, the method
            // stops without opening the card.
            if (!await CalistirAsync(async () => { p = await Islemler.MusteriGetirAsync(m.Uid, default); }, null))
                return;
            if (p == null)
            {
                Band.Show(Loc.Get("Musteriler.Bulunamadi"), MessageSeverity.Error, null);
                return;
            }
            kart = MusteriKarti.Coz(p);
        }

        var dialog = new MusteriKartiDialog(Kabuk, kart);
        // A cancelled dialog skips the success band, the sync and the reload.
        if (!await dialog.ShowDialogAsync(this))
            return;
        Band.Show(Loc.Format("Musteriler.Kaydedildi", dialog.Sonuc?.Name ?? ""), MessageSeverity.Success, null);
        await (Kabuk.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        Yenile();
    }

    private async Task SilAsync()
    {
        var liste = Isaretliler;
        // Validates the first checked row and connectivity before asking anything.
        if (!SecimVarMi(liste.FirstOrDefault()) || !CevrimiciMi() || Kabuk == null)
            return;

        string soru = liste.Count == 1
            ? Loc.Format("Musteriler.SilSoru", liste[0].Ad)
            : Loc.Format("Musteriler.TopluSilSoru", liste.Count);
        if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("Musteriler.Sil"), soru, MessageSeverity.Warning))
            return;

        int silinen = 0;
        var hatalar = new List<string>();
        // Deletes one customer at a time and catches each failure separately, so one failure does
        // not stop the rest. Failures other than `TicariHatasi` are also recorded through
        // `HataKaydi`, and `OutOfMemoryException` is never caught.
        await CalistirAsync(async () =>
        {
            foreach (var m in liste)
            {
                try
                {
                    await Islemler.MusteriSilAsync(m.Uid, default);
                    silinen++;
                }
                catch (Exception ex) when (ex is not OutOfMemoryException)
                {
                    if (ex is not TicariHatasi)
                        HataKaydi.Yakala(ex);
                    hatalar.Add(m.Ad + ": " + ex.Message);
                }
            }
        }, null);

        // Example: with 3 checked rows and one failing, `silinen` is 2, and the warning band shows
        // the summary line followed by one "name: message" line.
        if (hatalar.Count == 0)
        {
            Band.Show(liste.Count == 1
                ? Loc.Format("Musteriler.Silindi", liste[0].Ad)
                : Loc.Format("Musteriler.TopluSilindi", silinen), MessageSeverity.Success, null);
        }
        else
        {
            Band.Show(string.Join(Environment.NewLine,
                hatalar.Prepend(Loc.Format("Musteriler.TopluSilKismi", silinen, hatalar.Count))), MessageSeverity.Warning, null);
        }

        // When nothing was deleted, the sync and reload are skipped.
        if (silinen == 0)
            return;
        await (Kabuk.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        Yenile();
    }

    private async Task EkstreAsync()
    {
        var m = Tek();
        if (m == null || !CevrimiciMi())
            return;
        // The dialog calls this delegate with the chosen start and end dates. It queries by the
        // customer's `Id`, while cards and deletion use `Uid`.
        await new EkstreDialog(
            Kabuk,
            Loc.Format("Ekstre.Cari", m.Ad),
            (bas, son) => Islemler.CariEkstreAsync(m.Id, bas, son, default),
            m).ShowDialogAsync(this);
        // A document deleted in the statement has already been synced; the balances are re-read.
        Yenile();
    }

    private async Task HareketAsync(int tur)
    {
        var m = Tek();
        if (m == null || !CevrimiciMi())
            return;
        // `tur` is the menu code that chose the movement type; the dialog receives it along with
        // the customer.
        var dialog = new CariHareketDialog(Kabuk, m, tur);
        if (!await dialog.ShowDialogAsync(this))
            return;
        Band.Show(Loc.Format("CariHareket.Kaydedildi", CariHareketDialog.TurAdi(tur), dialog.BelgeNo), MessageSeverity.Success, null);
        // After a saved movement, syncs and reloads so the rebuilt list, including the balance
        // column, comes from the refreshed catalogue.
        await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        Yenile();
    }
}
