/*
 * Runs a back-office dialog that builds its whole layout in code: an info band, a search row, a
 * grid with an empty-state overlay, and a bottom action row. Data flows one way: YukleAsync
 * fetches every list into _liste, and Goster filters that copy by the search text into the grid,
 * restores the selection and refreshes the empty state and delete button. Adding, editing, opening
 * the worksheet and deleting each call YukleAsync again after they finish, so the grid always
 * shows fresh server data. A tunnelling key handler routes Esc, Down and Enter between the search
 * box and the grid.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;

namespace NorsaVio.ArkaOfis;

/// <summary>Kasacı fiyat listeleri: arama, liste, kart ile ekleme/düzenleme, ürün fiyatları
/// çalışma sayfası ve fiyatı olmayan listelerin silinmesi.</summary>
public sealed class FiyatListeleriDialog : ArkaOfisDialog
{
    readonly TextBox _arama;
    readonly TbDataGrid _izgara;
    /// <summary>
    /// Full, unfiltered result of the last successful load; it is replaced as a whole and never
    /// edited in place, while the grid only ever receives a filtered copy.
    /// </summary>
    private System.Collections.Generic.List<NorsaVio.Uygulama.ArkaOfis.FiyatListesiTanimi> _liste;
    readonly TextBlock _bosMetin;
    readonly StackPanel _bos;
    readonly Button _sil;
    /// <summary>
    /// Stays false until a load succeeds, so the empty-state panel is not shown during the first
    /// fetch or after a failed first load.
    /// </summary>
    private bool _yuklendi;

    public FiyatListeleriDialog(Kabuk kabuk) : base(kabuk, "FiyatListeleri.Baslik", 1100, 680)
    {
        _arama = new TextBox { PlaceholderText = Loc.Get("FiyatListeleri.AraIpucu"),
                               Padding = new Avalonia.Thickness(0) };
        _izgara = new TbDataGrid
        {
            IsReadOnly = true,
            ShowFooter = false,
            Density = GridDensity.Compact,
            AutoWidth = true
        };
        _bosMetin = new TextBlock
        {
            Opacity = 0.7,
            HorizontalAlignment = HorizontalAlignment.Center,
            TextAlignment = Avalonia.Media.TextAlignment.Center
        };

        _liste = new List<FiyatListesiTanimi>();
        // Starts with a count of zero; Goster rewrites it with the real count each time it runs.
        Description = Loc.Format("FiyatListeleri.Aciklama", 0);

        IsFooterVisible = false;
        MinWidth = 860;
        MinHeight = 520;

        _arama.Classes.Add("kasaAlan");
        _arama.InnerLeftContent = KasaKaynak.Bagla(new TbIcon
        {
            IconKey = "Magnify",
            Size = 20,
            Margin = new Thickness(14, 0, 8, 0),
            IsHitTestVisible = false
        }, TbIcon.ForegroundProperty, "Kasa.MetinIkincil");
        // Each text change filters the already loaded _liste locally; typing never calls the
        // server.
        _arama.PropertyChanged += (_, e) =>
        {
            if (e.Property == TextBox.TextProperty) Goster();
        };

        _izgara.Columns = new GridColumn[]
        {
            GridColumnFactory.For<FiyatListesiTanimi>(
                "ad", Loc.Get("FiyatListeleri.Sutun.Ad"), l => l.Ad,
                ColumnKind.Text, 260,
                conditional: _ => new CellFormat { IsBold = true }),
            GridColumnFactory.For<FiyatListesiTanimi>(
                "donem", Loc.Get("FiyatListeleri.Sutun.Donem"),
                l => l.DonemEtiketi, ColumnKind.Text, 200,
                conditional: l => l.Baslangic.Length == 0 && l.Bitis.Length == 0
                    ? new CellFormat { Tone = CellTone.Muted } : null),
            GridColumnFactory.For<FiyatListesiTanimi>(
                "formul", Loc.Get("FiyatListeleri.Sutun.Formul"),
                l => l.VarsayilanFormul.Length > 0 ? l.VarsayilanFormul : "—",
                ColumnKind.Text, 160),
            GridColumnFactory.For<FiyatListesiTanimi>(
                "fiyatSayisi", Loc.Get("FiyatListeleri.Sutun.FiyatSayisi"),
                l => (decimal)l.FiyatSayisi, ColumnKind.Number, 110,
                ColumnFreeze.None, ColumnAggregate.None, 0),
            GridColumnFactory.For<FiyatListesiTanimi>(
                "durum", Loc.Get("FiyatListeleri.Sutun.Durum"), l => l.DurumMetni,
                ColumnKind.Text, 90,
                conditional: l => new CellFormat { Tone = l.Durum ? CellTone.Success : CellTone.Muted }),
            GridColumnFactory.For<FiyatListesiTanimi>(
                "norsaVio", Loc.Get("FiyatListeleri.Sutun.NorsaVio"), l => l.NorsaViotaGoster
                    ? Loc.Format("FiyatListeleri.NorsaVioSira",
                        l.NorsaVioSirasi.ToString(System.Globalization.CultureInfo.InvariantCulture))
                    : "",
                ColumnKind.Text, 110,
                conditional: l => l.NorsaViotaGoster ? new CellFormat { Tone = CellTone.Primary, IsBold = true } : null)
        };
        _izgara.RowActivated += (_, r) =>
        {
            // Activating a row opens that list's worksheet; the returned task is discarded, so the
            // handler does not wait for the dialog to close.
            if (r is FiyatListesiTanimi l) _ = CalismaAcAsync(l);
        };
        // Each selection change recomputes whether delete is enabled and what its tooltip says.
        _izgara.SelectionChanged += (_, _) => SilDurumu();
        // This resource override applies only inside the grid, enlarging its text without touching
        // the rest of the window.
        _izgara.Resources["Tb.FontSize.M"] = 15.0;

        var band = new TbMessageBar
        {
            IsOpen = true,
            IsClosable = false,
            Severity = MessageSeverity.Info,
            Message = Loc.Get("FiyatListeleri.KasaNotu"),
            Margin = new Thickness(0, 0, 0, 12)
        };

        var yenile = KasaKaynak.EylemDugmesi(Loc.Get("FiyatListeleri.Yenile"), "Refresh", false);
        yenile.Click += async (_, _) => await YukleAsync();

        var yeni = KasaKaynak.EylemDugmesi(Loc.Get("FiyatListeleri.Yeni"), "Plus", onay: true);
        yeni.Click += async (_, _) => await KartAsync(null);

        var sol = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto"),
            ColumnSpacing = 8,
            Margin = new Thickness(0, 0, 0, 12)
        };
        Grid.SetColumn(yenile, 1);
        Grid.SetColumn(yeni, 2);
        sol.Children.Add(_arama);
        sol.Children.Add(yenile);
        sol.Children.Add(yeni);

        // The overlay shares a Panel cell with the grid, and Goster shows exactly one of the two;
        // hit testing is off so the overlay never takes clicks.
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
                    IconKey = "SaleOutline",
                    Size = 40,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Opacity = 0.5
                },
                _bosMetin
            }
        };

        var kap = new Border
        {
            CornerRadius = new Avalonia.CornerRadius(10),
            ClipToBounds = true,
            BorderThickness = new Avalonia.Thickness(1),
            [!Border.BorderBrushProperty] = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Brush.Grid.Surface"),
            Child = new Panel { Children = { _izgara, _bos } }
        };

        var urunFiyat = KasaKaynak.EylemDugmesi(Loc.Get("FiyatListeleri.UrunFiyatlari"),
            "SaleOutline", false);
        urunFiyat.Classes.Remove("kenarli");
        KasaKaynak.Bagla(urunFiyat, Button.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(urunFiyat, Button.ForegroundProperty, "Kasa.Beyaz");
        urunFiyat.Click += async (_, _) => await UrunFiyatlariAsync();

        var duzenle = KasaKaynak.EylemDugmesi(Loc.Get("FiyatListeleri.Duzenle"), "PencilOutline", false);
        duzenle.Click += async (_, _) =>
        {
            // Edit opens the card only when SecimVarMi accepts the current selection; the cast
            // relies on every grid item being a FiyatListesiTanimi.
            if (SecimVarMi(_izgara.SelectedItem)) await KartAsync((FiyatListesiTanimi)_izgara.SelectedItem!);
        };

        _sil = KasaKaynak.EylemDugmesi(Loc.Get("FiyatListeleri.Sil"), "TrashCanOutline", false);
        _sil.Classes.Remove("kenarli");
        KasaKaynak.Bagla(_sil, Button.BackgroundProperty, "Kasa.DegradeKirmizi");
        KasaKaynak.Bagla(_sil, Button.ForegroundProperty, "Kasa.Beyaz");
        _sil.Click += async (_, _) => await SilAsync();

        var pin = KasaKaynak.EylemDugmesi(Loc.Get("Common.Close"), "Close", false);
        pin.Click += (_, _) => Close();

        var ipucu = new TextBlock
        {
            Text = Loc.Get("FiyatListeleri.KlavyeIpucu"),
            Opacity = 0.6,
            FontSize = 12,
            VerticalAlignment = VerticalAlignment.Center
        };

        var alt = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,Auto,Auto,*,Auto,Auto"),
            ColumnSpacing = 8,
            Margin = new Thickness(0, 14, 0, 0)
        };
        Grid.SetColumn(duzenle, 1);
        Grid.SetColumn(_sil, 2);
        Grid.SetColumn(ipucu, 4);
        Grid.SetColumn(pin, 5);
        alt.Children.Add(urunFiyat);
        alt.Children.Add(duzenle);
        alt.Children.Add(_sil);
        alt.Children.Add(ipucu);
        alt.Children.Add(pin);

        DockPanel.SetDock(band, Dock.Top);
        DockPanel.SetDock(sol, Dock.Top);
        DockPanel.SetDock(alt, Dock.Bottom);

        Govde.Content = new DockPanel { Children = { band, sol, alt, kap } };

        // Tunnel routing runs this handler on the window before the focused text box or grid sees
        // the key, so those controls cannot consume Down or Enter first.
        AddHandler(InputElement.KeyDownEvent, TusaBasildi, RoutingStrategies.Tunnel);
        Opened += (_, _) =>
        {
            // Focus goes to the search box first, and the load starts without being awaited, so
            // the user can begin typing while data arrives.
            _arama.Focus();
            _ = YukleAsync();
        };
    }

    /// <summary>Esc pencereyi kapatır. Arama kutusunda Aşağı ya da Enter listeye geçer;
    /// listede Enter seçili planın ürün fiyatlarını açar.</summary>
    void TusaBasildi(object? _, Avalonia.Input.KeyEventArgs e)
    {
        // Any modifier makes the handler step aside, so combinations such as Shift+Enter reach the
        // focused control unchanged.
        if (e.KeyModifiers != Avalonia.Input.KeyModifiers.None) return;
        switch (e.Key)
        {
            case Avalonia.Input.Key.Escape:
                e.Handled = true; Close();
                break;
            case Avalonia.Input.Key.Down:
                // The key counts as handled only when ListeyeGec succeeds, so with an empty list
                // Down stays with the text box.
                if (OdakIcinde(_arama)) e.Handled = ListeyeGec();
                break;
            case Avalonia.Input.Key.Enter:
                if (OdakIcinde(_arama)) e.Handled = ListeyeGec();
                else if (OdakIcinde(_izgara))
                {
                    e.Handled = true;
                    _ = UrunFiyatlariAsync();
                }
                break;
        }
    }

    /// <summary>Arama kutusundan listeye iner: seçim yoksa gösterilen ilk plan seçilir ve
    /// klavye odağı satırlara gelir. Liste boşsa false; tuş yutulmaz.</summary>
    internal bool ListeyeGec()
    {
        // ItemsSource holds the filtered list that Goster set; before the first Goster call it may
        // be null, and then the move is refused.
        var liste = _izgara.ItemsSource as IEnumerable<FiyatListesiTanimi>;
        if (liste == null || !liste.Any()) return false;
        // An existing selection is kept; the first visible list is picked only when nothing is
        // selected.
        _izgara.SelectedItem ??= liste.First();
        _izgara.FocusRows();
        return true;
    }

    /// <summary>
    /// True when the focused element is the container itself or any visual descendant, such as a
    /// cell inside the grid.
    /// </summary>
    bool OdakIcinde(global::Avalonia.Visual kap) =>
        FocusManager?.GetFocusedElement() is global::Avalonia.Visual g
        && (g == kap || kap.IsVisualAncestorOf(g));

    /// <summary>Seçili planın çalışma sayfasını açar; seçim yoksa hiçbir şey yapmaz.</summary>
    Task UrunFiyatlariAsync() => SecimVarMi(_izgara.SelectedItem)
        ? CalismaAcAsync((FiyatListesiTanimi)_izgara.SelectedItem!) : Task.CompletedTask;

    internal TextBox AramaKutusu => _arama;
    public TbDataGrid Izgara => _izgara;
    /// <summary>
    /// Returns an empty string whenever the band is closed, even if an old message is still stored.
    /// </summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";
    /// <summary>
    /// Returns the empty-state text only while the overlay is visible.
    /// </summary>
    internal string BosMetni => _bos.IsVisible ? _bosMetin.Text ?? "" : "";
    internal bool SilEtkin => _sil.IsEnabled;
    internal IReadOnlyList<FiyatListesiTanimi> Listeler => _liste;
    internal void Ara(string metin) => _arama.Text = metin;

    internal async Task YukleAsync()
    {
        // When offline, _liste, _yuklendi and the grid are all left exactly as they were.
        if (!CevrimiciMi()) return;
        Mesgul.IsBusy = true;
        try
        {
            var gelen = await Islemler.FiyatListeleriAsync();
            // ToList takes a snapshot, so later filtering does not depend on the returned
            // sequence.
            _liste = gelen.ToList();
            _yuklendi = true;
        }
        catch (System.Exception ex) when (ex is not System.OutOfMemoryException)
        {
            // On failure _liste keeps the previous data and _yuklendi keeps its value, and the
            // error is shown in the band.
            HataKaydi.Yakala(ex);
            Band.Show(Loc.Format("FiyatListeleri.Yuklenemedi", ex.Message), MessageSeverity.Error);
        }
        finally { Mesgul.IsBusy = false; }
        // Goster runs after success and failure alike, so a failed reload simply redraws the
        // previous lists.
        Goster();
    }

    /// <summary>Arama kutusuna göre ızgarayı doldurur; önceki seçili plan hâlâ görünüyorsa
    /// seçili kalır.</summary>
    void Goster()
    {
        // The Uid is captured before ItemsSource is replaced, because reloaded items are new
        // objects and can only be matched by Uid.
        var secili = (_izgara.SelectedItem as FiyatListesiTanimi)?.Uid;
        var gorunen = NorsaVio.Uygulama.ArkaOfis.FiyatCalismaSayfasi.ListeSuz(_liste, _arama.Text);
        _izgara.ItemsSource = gorunen;
        if (secili != null)
        {
            var eski = gorunen.FirstOrDefault(l => l.Uid == secili);
            if (eski != null) _izgara.SelectedItem = eski;
        }

        Description = Loc.Format("FiyatListeleri.Aciklama", _liste.Count);
        // The total count picks the message: with 5 lists loaded and a search matching none, the
        // "search empty" text appears, and with 0 lists the "no lists" text appears.
        _bosMetin.Text = _liste.Count == 0
            ? Loc.Get("FiyatListeleri.Bos") : Loc.Get("FiyatListeleri.AramaBos");
        // For example, 3 loaded lists with none matching the search give gorunen.Count 0 and
        // _yuklendi true, so the overlay shows and the grid hides.
        _bos.IsVisible = gorunen.Count == 0 && _yuklendi;
        _izgara.IsVisible = !_bos.IsVisible;
        SilDurumu();
    }

    void SilDurumu()
    {
        var l = _izgara.SelectedItem as FiyatListesiTanimi;
        // Delete is also enabled when nothing is selected; SilAsync then returns without acting.
        // The tooltip appears only when a selected list still holds prices.
        _sil.IsEnabled = l == null || l.Silinebilir;
        ToolTip.SetTip(_sil, l != null && !l.Silinebilir
            ? Loc.Get("FiyatListeleri.SilinemezFiyatVar") : null);
    }

    async Task KartAsync(FiyatListesiTanimi? l)
    {
        if (!CevrimiciMi()) return;
        var kart = new FiyatListesiKartiDialog(Kabuk, l);
        // If the card is cancelled or returns nothing saved, nothing is reloaded and no message is
        // shown.
        if (!await kart.ShowDialogAsync(this) || kart.Kaydedilen == null) return;
        await YukleAsync();
        // A null argument means the card created a new list, which chooses the "added" text over
        // "updated".
        Band.Show(l == null ? Loc.Get("FiyatListeleri.Eklendi")
            : Loc.Get("FiyatListeleri.Guncellendi"), MessageSeverity.Success);
    }

    async Task CalismaAcAsync(FiyatListesiTanimi l)
    {
        if (!CevrimiciMi()) return;
        await new FiyatListesiCalismaDialog(Kabuk, l.Uid).ShowDialogAsync(this);
        // The reload runs however the worksheet closed, so price counts and the delete rule
        // reflect any edits made there.
        await YukleAsync();
    }

    async Task SilAsync()
    {
        // The chain stops at the first failing check: no accepted selection, a non-list item, or
        // offline.
        if (!SecimVarMi(_izgara.SelectedItem) || _izgara.SelectedItem is not FiyatListesiTanimi l || !CevrimiciMi())
            return;
        // This repeats the rule behind the delete button's state, so a list that still holds
        // prices is refused here too, with a warning.
        if (!l.Silinebilir)
        {
            Band.Show(Loc.Get("FiyatListeleri.SilinemezFiyatVar"), MessageSeverity.Warning);
            return;
        }
        if (!await TbMessageBox.ConfirmAsync(this,
                Loc.Get("FiyatListeleri.SilBaslik"),
                Loc.Format("FiyatListeleri.SilSoru", l.Ad),
                MessageSeverity.Warning))
            return;
        await SilOnayliAsync(l);
    }

    /// <summary>Onaylanmış silme; çevrimdışıysa ya da silme başarısız olursa false.</summary>
    internal async Task<bool> SilOnayliAsync(FiyatListesiTanimi l)
    {
        if (!CevrimiciMi()) return false;
        // When CalistirAsync reports false, the method returns early with no reload and no success
        // message.
        if (!await CalistirAsync(() => Islemler.FiyatListesiSilAsync(l.Uid))) return false;
        // The reload happens before the success message, so the deleted list is already gone when
        // the message appears.
        await YukleAsync();
        Band.Show(Loc.Get("FiyatListeleri.Silindi"), MessageSeverity.Success);
        return true;
    }
}
