/*
 * Shows a read-only grid of per-product summary rows for a chosen date range, with a date box, a
 * search box and a list button in the toolbar and CSV and Excel export buttons above the grid. A
 * load starts when the window opens, when the range changes or when the list button is clicked;
 * YukleAsync fetches rows through Islemler.UrunOzetiAsync and hands them to Goster. Goster stores
 * the full list in _ham and calls Suz, which filters it by the search text and replaces the grid's
 * ItemsSource. Typing only refilters _ham in memory, so no fetch happens until the next load.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Ortak;
using BilesenSeti.Controls.Localization;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Tüm ürünlerin seçili dönemdeki hareket/stok özetini gösterir. Yönetici için dönem-sonu değeri de
/// gizli sütun olarak eklenir.
/// </summary>
public sealed class UrunHareketGenelRaporuDialog : ListePenceresi
{
    /// <summary>
    /// Columns are fixed once in the constructor; only ItemsSource changes afterwards, and only Suz
    /// sets it.
    /// </summary>
    private readonly TbDataGrid _izgara;

    private readonly TarihAraligiKutusu _aralik;
    private readonly TextBox _arama;
    /// <summary>
    /// Full result of the last load, never altered by filtering; it starts empty, so filtering
    /// before the first load shows zero rows.
    /// </summary>
    private IReadOnlyList<UrunOzetSatiri> _ham = [];

    public UrunHareketGenelRaporuDialog(Kabuk kabuk)
        : base(kabuk, "Rapor.UrunHareketGenel", "PackageVariantClosed", 1240, 720)
    {
        _izgara = new TbDataGrid { ShowFooter = true, IsReadOnly = true, Density = GridDensity.Comfortable, ShowSearchPanel = true };
        _aralik = new TarihAraligiKutusu { Width = 320, Buyuk = true, VerticalAlignment = VerticalAlignment.Center };
        _arama = new TextBox { Padding = new Thickness(0) };

        MinWidth = 1000;
        MinHeight = 520;
        // When kabuk or Kullanici is null the null-conditional comparison is false, so the manager
        // value column is left out.
        _izgara.Columns = Sutunlar(kabuk?.Kullanici?.RoleType == 1);
        _izgara.Resources["Tb.FontSize.M"] = 15d;
        // The default range is written before the Degisti handler is attached, so this first write
        // cannot start a load through that handler.
        var varsayilan = TarihAraliklari.OnAyar(TarihOnAyari.BuAy, DateOnly.FromDateTime(DateTime.Today));
        _aralik.Yaz(varsayilan.Baslangic, varsayilan.Bitis);
        // The task is discarded, so this handler does not wait for the load to finish.
        _aralik.Degisti += () => _ = YukleAsync();
        _arama.PlaceholderText = BilesenSeti.Controls.Localization.Loc.Get("UrunHareketGenel.AraIpucu");
        _arama.Classes.Add("kasaAlan");
        _arama.InnerLeftContent = KasaKaynak.Bagla(
            new TbIcon { IconKey = "Magnify", Size = 20, Margin = new Thickness(14, 0, 8, 0), IsHitTestVisible = false },
            TbIcon.ForegroundProperty, "Kasa.MetinIkincil");
        // Any change to the text refilters the loaded rows immediately without fetching again.
        _arama.PropertyChanged += (_, e) => { if (e.Property == TextBox.TextProperty) Suz(); };

        var yenile = KasaKaynak.EylemDugmesi(Loc.Get("UrunHareket.Listele"), "Magnify", false);
        yenile.Classes.Remove("kenarli");
        KasaKaynak.Bagla(yenile, TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(yenile, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        yenile.Click += async (_, _) => await YukleAsync();
        // The date box stays in column 0 by default; the two SetColumn calls below move search
        // into the stretching middle column and the button to the right.
        AracCubugu = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"),
            ColumnSpacing = 8,
            Children = { _aralik, _arama, yenile },
        };
        Grid.SetColumn(_arama, 1);
        Grid.SetColumn(yenile, 2);

        var csv = CubukDugmesi(Loc.Get("Rapor.Csv"), "FileDelimitedOutline");
        // The file name is built at click time, so it reflects the range shown at the moment of
        // export.
        csv.Click += async (_, _) => await IzgarayiDisaAktarAsync(_izgara, false, DosyaAdi());
        var excel = CubukDugmesi(Loc.Get("Rapor.Excel"), "MicrosoftExcel");
        excel.Click += async (_, _) => await IzgarayiDisaAktarAsync(_izgara, true, DosyaAdi());

        var altCubuk = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Margin = new Thickness(12, 10) };
        altCubuk.Children.Add(csv);
        altCubuk.Children.Add(excel);
        Govde.Content = IzgaraKarti(altCubuk, _izgara);

        // Tunnel routing lets the window see Escape before the focused grid or text box does; only
        // a bare Escape with no modifiers closes, and marking it handled stops it from going
        // further.
        AddHandler(Avalonia.Input.InputElement.KeyDownEvent, (_, e) =>
        {
            if (e.Key != Avalonia.Input.Key.Escape || e.KeyModifiers != Avalonia.Input.KeyModifiers.None) return;
            e.Handled = true;
            Close();
        }, RoutingStrategies.Tunnel);
        AltBaslikYaz(BilesenSeti.Controls.Localization.Loc.Get("UrunHareketGenel.AltBaslik"), 0);
        // Focus goes to search first, then the load starts without being awaited, so the window
        // appears before the rows arrive.
        Opened += (_, _) => { _arama.Focus(); _ = YukleAsync(); };
    }

    public TbDataGrid Izgara => _izgara;

    internal TarihAraligiKutusu Aralik => _aralik;
    internal TextBox AramaKutusu => _arama;

    /// <summary>
    /// Both dates are formatted as yyyyMMdd; a null date formats as an empty segment, leaving two
    /// adjacent dashes in the name.
    /// </summary>
    private string DosyaAdi() => $"urun-hareket-genel-{_aralik.Baslangic:yyyyMMdd}-{_aralik.Bitis:yyyyMMdd}";

    public void Goster(IReadOnlyList<UrunOzetSatiri> satirlar)
    {
        // A null list becomes empty, and the current search text is reapplied to the new rows.
        _ham = satirlar ?? [];
        Suz();
    }

    /// <summary>
    /// The order here is the default column order: ten visible columns, then six hidden ones, then
    /// the manager-only value column last; columns marked Sum are totalled in the footer because
    /// ShowFooter is set.
    /// </summary>
    private static List<GridColumn> Sutunlar(bool yonetici)
    {
        var sutunlar = new List<GridColumn>
        {
            GridColumnFactory.For<UrunOzetSatiri>("kod", Loc.Get("Rapor.UrunKodu"), r => r.Kod, ColumnKind.Text, 110, ColumnFreeze.None, ColumnAggregate.None, 2),
            GridColumnFactory.For<UrunOzetSatiri>("barkod", Loc.Get("Urun.Barkod"), r => r.Barkod, ColumnKind.Text, 135, ColumnFreeze.None, ColumnAggregate.None, 2),
            GridColumnFactory.For<UrunOzetSatiri>("ureticiKod", Loc.Get("Rapor.UreticiKodu"), r => r.UreticiKod, ColumnKind.Text, 125, ColumnFreeze.None, ColumnAggregate.None, 2),
            GridColumnFactory.For<UrunOzetSatiri>("stokGrubu", Loc.Get("Rapor.StokGrubu"), r => r.StokGrubu, ColumnKind.Text, 145, ColumnFreeze.None, ColumnAggregate.None, 2),
            GridColumnFactory.For<UrunOzetSatiri>("ad", Loc.Get("Rapor.UrunAdi"), r => r.Ad, ColumnKind.Text, 250, ColumnFreeze.None, ColumnAggregate.None, 2),
            GridColumnFactory.For<UrunOzetSatiri>("giris", Loc.Get("Rapor.Giris"), r => r.Giris, ColumnKind.Number, 100, ColumnFreeze.None, ColumnAggregate.Sum, 3),
            GridColumnFactory.For<UrunOzetSatiri>("cikis", Loc.Get("Rapor.Cikis"), r => r.Cikis, ColumnKind.Number, 100, ColumnFreeze.None, ColumnAggregate.Sum, 3),
            GridColumnFactory.For<UrunOzetSatiri>("girisTutar", Loc.Get("Rapor.GirisTutari"), r => r.GirisTutar, ColumnKind.Money, 125, ColumnFreeze.None, ColumnAggregate.Sum, 2),
            GridColumnFactory.For<UrunOzetSatiri>("cikisTutar", Loc.Get("Rapor.CikisTutari"), r => r.CikisTutar, ColumnKind.Money, 125, ColumnFreeze.None, ColumnAggregate.Sum, 2),
            GridColumnFactory.For<UrunOzetSatiri>("genelMevcut", Loc.Get("Rapor.GenelMevcut"), r => r.GenelMevcut, ColumnKind.Number, 125, ColumnFreeze.None, ColumnAggregate.Sum, 3),
        };
        // Ek sütunlar gizli olarak eklenir.
        Gizli(sutunlar,
            GridColumnFactory.For<UrunOzetSatiri>("devir", Loc.Get("Rapor.Devir"), r => r.Devir, ColumnKind.Number, 105, ColumnFreeze.None, ColumnAggregate.Sum, 3),
            GridColumnFactory.For<UrunOzetSatiri>("donemSonu", Loc.Get("Rapor.DonemSonu"), r => r.DonemSonu, ColumnKind.Number, 115, ColumnFreeze.None, ColumnAggregate.Sum, 3),
            GridColumnFactory.For<UrunOzetSatiri>("marka", Loc.Get("Rapor.Marka"), r => r.Marka, ColumnKind.Text, 130, ColumnFreeze.None, ColumnAggregate.None, 2),
            GridColumnFactory.For<UrunOzetSatiri>("birim", Loc.Get("Urun.Birim"), r => r.Birim, ColumnKind.Text, 80, ColumnFreeze.None, ColumnAggregate.None, 2),
            GridColumnFactory.For<UrunOzetSatiri>("girisNet", Loc.Get("Rapor.GirisTutariKdvHaric"), r => r.GirisNetTutar, ColumnKind.Money, 170, ColumnFreeze.None, ColumnAggregate.Sum, 2),
            GridColumnFactory.For<UrunOzetSatiri>("cikisNet", Loc.Get("Rapor.CikisTutariKdvHaric"), r => r.CikisNetTutar, ColumnKind.Money, 170, ColumnFreeze.None, ColumnAggregate.Sum, 2));
        // The value column is added only for managers and, like the extra columns, starts hidden.
        if (yonetici)
        {
            Gizli(sutunlar,
                GridColumnFactory.For<UrunOzetSatiri>("deger", Loc.Get("Rapor.DonemSonuDegeri"), r => r.Deger, ColumnKind.Money, 160, ColumnFreeze.None, ColumnAggregate.Sum, 2));
        }
        return sutunlar;
    }

    private void Suz()
    {
        // Trimming means text made only of spaces counts as empty and shows every row.
        var aranan = (_arama.Text ?? "").Trim();
        // An empty search reuses _ham as is; otherwise a new list keeps rows whose name, code,
        // barcode or stock group contains the text, so manufacturer code and brand are not
        // searched.
        IReadOnlyList<UrunOzetSatiri> gorunen = string.IsNullOrEmpty(aranan)
            ? _ham
            : _ham.Where(r => Icerir(r.Ad, aranan) || Icerir(r.Kod, aranan) || Icerir(r.Barkod, aranan) || Icerir(r.StokGrubu, aranan)).ToList();
        _izgara.ItemsSource = gorunen;
        // The subtitle count is the number of filtered rows, not the total loaded.
        AltBaslikYaz(BilesenSeti.Controls.Localization.Loc.Get("UrunHareketGenel.AltBaslik"), gorunen.Count);
    }

    private static bool Icerir(string kaynak, string parca)
        => kaynak.Contains(parca, StringComparison.CurrentCultureIgnoreCase);

    private async Task YukleAsync()
    {
        // When this check fails, the method returns without touching the grid, so the previous
        // rows stay shown.
        if (!CevrimiciMi()) return;
        var bugun = DateOnly.FromDateTime(DateTime.Today);
        // An empty start falls back to 30 days before today and an empty end to today, so clearing
        // only the start gives today minus 30 through today.
        var bas = _aralik.Baslangic ?? bugun.AddDays(-30);
        var bit = _aralik.Bitis ?? bugun;
        await CalistirAsync(async () =>
        {
            // The rows reach Goster inside the delegate passed to CalistirAsync, so the grid is
            // updated only if that delegate runs through.
            var satirlar = await Islemler.UrunOzetiAsync(bas, bit);
            Goster(satirlar);
        });
    }

    /// <summary>
    /// Each column is hidden before it is appended, and the columns keep the order they were passed
    /// in.
    /// </summary>
    private static void Gizli(List<GridColumn> hedef, params GridColumn[] sutunlar)
    {
        foreach (var c in sutunlar)
        {
            c.IsVisible = false;
            hedef.Add(c);
        }
    }

    /// <summary>
    /// Rounded corners with ClipToBounds keep the grid from painting past the card edge; the
    /// DockPanel puts the button bar on top and lets the grid, as the last child, fill the rest.
    /// </summary>
    private static Border IzgaraKarti(Control cubuk, TbDataGrid izgara)
    {
        // A one-pixel bottom border separates the bar from the grid; the brush is a dynamic
        // resource, so a theme change recolours it.
        Border IzgaraKenari(Control c) => new()
        {
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            BorderThickness = new Thickness(0, 0, 0, 1),
            Child = c,
        };
        Border IzgaraDoku(Control c)
        {
            var kenar = IzgaraKenari(c);
            DockPanel.SetDock(kenar, Dock.Top);
            return kenar;
        }
        var govde = new Border
        {
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(10),
            ClipToBounds = true,
        };
        var panel = new DockPanel { Children = { IzgaraDoku(cubuk), izgara } };
        govde.Child = panel;
        return govde;
    }

    /// <summary>
    /// The export buttons are 44 high with a minimum width of 90 so the short labels keep a uniform
    /// size.
    /// </summary>
    private static Button CubukDugmesi(string metin, string simge)
    {
        var d = KasaKaynak.EylemDugmesi(metin, simge, false);
        d.Height = 44;
        d.MinWidth = 90;
        return d;
    }
}
