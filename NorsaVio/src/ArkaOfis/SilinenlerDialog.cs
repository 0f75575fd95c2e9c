/*
 * Shows a read-only report of voided or deleted receipt lines, filtered by date range, void
 * reason, minimum amount and an all/unsold toggle. The constructor builds the filter bar, the
 * grid, an empty-state panel and the CSV/Excel buttons, then wires every filter change, Enter in
 * the amount box, the list button and the window's Opened event to YukleAsync. YukleAsync loads
 * the reason list on demand through SebepleriKur, queries the rows and hands them to Goster, which
 * shows either the grid or the empty panel. The reason combo, SeciliSebep and the reason column
 * all read the shared _sebepler list, and _kuruluyor stops the combo from reloading while it is
 * being rebuilt.
 */
namespace NorsaVio.ArkaOfis;

using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Ortak;
using NorsaVio.Uygulama.Satis;

/// <summary>Silinen (iptal edilen) fiş satırları. Süzgeçler: tarih aralığı, sebep, asgari tutar ve satılmayanlar.
/// Izgara yalnız okunur; altta tutar toplamı gösterilir, üstteki çubuktan CSV/Excel olarak kaydedilir.</summary>
public sealed class SilinenlerDialog : ListePenceresi
{
    /// <summary>
    /// Date range filter; its Degisti event reloads the list.
    /// </summary>
    private readonly TarihAraligiKutusu _aralik = new() { Width = 320, Buyuk = true, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center };
    /// <summary>
    /// Reason combo holding plain strings: item 0 is the all-reasons entry, and item i stands for
    /// _sebepler[i - 1].
    /// </summary>
    private readonly Avalonia.Controls.ComboBox _sebep = new()
    {
        HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Stretch,
        ItemTemplate = new Avalonia.Controls.Templates.FuncDataTemplate<string>((string m, Avalonia.Controls.INameScope _) => new Avalonia.Controls.TextBlock
        {
            Text = m,
            FontSize = 16,
            FontWeight = Avalonia.Media.FontWeight.Regular,
            VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center,
        }),
    };
    // Asgari tutar süzgeci.
    private readonly BilesenSeti.Controls.TbMoneyBox _asgari = new() { Width = 170 };
    /// <summary>
    /// Two-option pill selector; Secili == 1 means the unsold-only filter is on.
    /// </summary>
    private readonly HapSecici _satilmayan = new([Loc.Get("Silinen.Tumu"), Loc.Get("Silinen.Satilmayanlar")], true);
    /// <summary>
    /// The footer displays the Sum aggregate set on the amount column.
    /// </summary>
    private readonly BilesenSeti.DataGrid.TbDataGrid _izgara = new()
    {
        ShowFooter = true,
        IsReadOnly = true,
        Density = BilesenSeti.DataGrid.GridDensity.Compact,
        AutoWidth = true,
    };
    /// <summary>
    /// Empty-state panel, stacked over the grid in the same Panel; Goster keeps exactly one of the
    /// two visible.
    /// </summary>
    private readonly Avalonia.Controls.StackPanel _bos;
    /// <summary>
    /// Starts empty, and YukleAsync fetches reasons while it stays empty; the reason column reads
    /// it when cells render, so codes show the labels of the current list.
    /// </summary>
    private IReadOnlyList<IptalSebebi> _sebepler = [];
    /// <summary>
    /// True only while SebepleriKur rebuilds the combo, so the SelectionChanged events raised by
    /// the new ItemsSource and SelectedIndex do not start a load.
    /// </summary>
    private bool _kuruluyor;

    public SilinenlerDialog(Kabuk kabuk) : base(kabuk, "Rapor.Silinenler", "ShieldAlertOutline", 1240, 720)
    {
        MinWidth = 1000;
        MinHeight = 520;
        // Only the amount column sums into the footer; the type column uses the muted tone for
        // "Silindi" and the danger tone for any other value.
        _izgara.Columns =
        [
            GridColumnFactory.For<SilinenSatiri>("zaman", Loc.Get("Rapor.Zaman"), s => s.Zaman.LocalDateTime.ToString("dd.MM.yyyy HH:mm", RaporBicimi.Tr),
                ColumnKind.Text, 160, ColumnFreeze.None, ColumnAggregate.None, 2, null, null, null, null),
            GridColumnFactory.For<SilinenSatiri>("kasiyer", Loc.Get("PosEvraki.Kasiyer"), s => s.Kasiyer,
                ColumnKind.Text, 95, ColumnFreeze.None, ColumnAggregate.None, 2, null, null, null, null),
            GridColumnFactory.For<SilinenSatiri>("fis", Loc.Get("Rapor.FisNo"), s => s.FisNo,
                ColumnKind.Text, 120, ColumnFreeze.None, ColumnAggregate.None, 2, null, null, null, null),
            GridColumnFactory.For<SilinenSatiri>("urun", Loc.Get("Satis.Sutun.Urun"), s => s.Urun,
                ColumnKind.Text, 170, ColumnFreeze.None, ColumnAggregate.None, 2, null, null, null, null),
            GridColumnFactory.For<SilinenSatiri>("tur", Loc.Get("PosEvraki.Tur"), s => s.Tur,
                ColumnKind.Text, 90, ColumnFreeze.None, ColumnAggregate.None, 2, null,
                s => s.Tur == "Silindi"
                    ? new CellFormat { Tone = CellTone.Muted }
                    : new CellFormat { Tone = CellTone.Danger },
                null, null),
            GridColumnFactory.For<SilinenSatiri>("miktar", Loc.Get("Satis.Sutun.Miktar"), s => s.Miktar,
                ColumnKind.Number, 80, ColumnFreeze.None, ColumnAggregate.None, 3, null, null, null, null),
            GridColumnFactory.For<SilinenSatiri>("tutar", Loc.Get("Satis.Toplam"), s => s.Tutar,
                ColumnKind.Money, 95, ColumnFreeze.None, ColumnAggregate.Sum, 2, null,
                _ => new CellFormat { IsBold = true }, null, null),
            GridColumnFactory.For<SilinenSatiri>("sebep", Loc.Get("Silinen.Sebep"), s => SilinenSatiri.SebepEtiketi(s.SebepKodu, _sebepler),
                ColumnKind.Text, 130, ColumnFreeze.None, ColumnAggregate.None, 2, null, null, null, null),
            GridColumnFactory.For<SilinenSatiri>("not", Loc.Get("Silinen.Not"), s => s.SebepNotu,
                ColumnKind.Text, 120, ColumnFreeze.None, ColumnAggregate.None, 2, null, null, null, null),
            GridColumnFactory.For<SilinenSatiri>("kaynak", Loc.Get("Silinen.Kaynak"), s => s.Kaynak,
                ColumnKind.Text, 85, ColumnFreeze.None, ColumnAggregate.None, 2, null, null, null, null),
            GridColumnFactory.For<SilinenSatiri>("satilmadi", Loc.Get("Silinen.Satilmadi"), s => s.Satilmadi ? Loc.Get("Silinen.Evet") : "",
                ColumnKind.Text, 110, ColumnFreeze.None, ColumnAggregate.None, 2, null,
                s => s.Satilmadi
                    ? new CellFormat { Tone = CellTone.Danger, IsBold = true, FillBackground = true }
                    : null,
                null, null),
            GridColumnFactory.For<SilinenSatiri>("bildirildi", Loc.Get("Silinen.Bildirildi"), s => s.Bildirildi ? Loc.Get("Silinen.Evet") : "",
                ColumnKind.Text, 95, ColumnFreeze.None, ColumnAggregate.None, 2, null, null, null, null),
        ];
        // Overrides the medium font size resource for this grid only.
        _izgara.Resources["Tb.FontSize.M"] = 15.0;
        // İlk aralık: son 7 gün.
        var ay = TarihAraliklari.OnAyar(TarihOnAyari.Son7Gun, DateOnly.FromDateTime(DateTime.Today));
        // The range is seeded before Degisti is subscribed on the next line, so this write cannot
        // start a load.
        _aralik.Yaz(ay.Baslangic, ay.Bitis);
        _aralik.Degisti += () => _ = YukleAsync();
        _sebep.Classes.Add("kasaAlan");
        // Besides rebuilds, a change while the window is not yet visible is ignored, so the
        // constructor's SebepleriKur call queries nothing.
        _sebep.SelectionChanged += (_, _) => { if (!_kuruluyor && IsVisible) _ = YukleAsync(); };
        _asgari.Classes.Add("kasaAlan");
        _asgari.PlaceholderText = Loc.Get("Silinen.AsgariTutar");
        // Enter ile aranır.
        _asgari.KeyDown += (_, e) => { if (e.Key == Avalonia.Input.Key.Enter) { e.Handled = true; _ = YukleAsync(); } };
        _satilmayan.Degisti += () => _ = YukleAsync();
        var ara = KasaKaynak.EylemDugmesi(Loc.Get("PosEvraki.Listele"), "Magnify", false);
        // Drops the bordered style and binds the colors to theme resources so the list button
        // stands out as the primary action.
        ara.Classes.Remove("kenarli");
        KasaKaynak.Bagla(ara, Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(ara, Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        // Manual reload with the current filters, even when no filter has changed.
        ara.Click += async (_, _) => await YukleAsync();

        // Süzgeç hattı: aralık, sebep, asgari tutar, satılmayanlar, listele.
        var arac = new Avalonia.Controls.Grid
        {
            ColumnDefinitions = new Avalonia.Controls.ColumnDefinitions("Auto,*,Auto,Auto,Auto"),
            ColumnSpacing = 8,
        };
        // The date range box stays in column 0 by default; column 1 is star-sized, so the reason
        // combo takes the remaining width.
        Avalonia.Controls.Grid.SetColumn(_sebep, 1);
        Avalonia.Controls.Grid.SetColumn(_asgari, 2);
        Avalonia.Controls.Grid.SetColumn(_satilmayan, 3);
        Avalonia.Controls.Grid.SetColumn(ara, 4);
        arac.Children.Add(_aralik);
        arac.Children.Add(_sebep);
        arac.Children.Add(_asgari);
        arac.Children.Add(_satilmayan);
        arac.Children.Add(ara);
        // The assembled filter row becomes the window's toolbar.
        AracCubugu = arac;
        _bos = BosDurum("ShieldAlertOutline", Loc.Get("Silinen.Bos"));
        var csv = CubukDugmesi(Loc.Get("Rapor.Csv"), "FileDelimitedOutline");
        // The export flag is false for the CSV button and true for the Excel button; both use the
        // base name "silinenler".
        csv.Click += async (_, _) => await IzgarayiDisaAktarAsync(_izgara, false, "silinenler");
        var excel = CubukDugmesi(Loc.Get("Rapor.Excel"), "MicrosoftExcel");
        excel.Click += async (_, _) => await IzgarayiDisaAktarAsync(_izgara, true, "silinenler");
        // Card layout: export buttons docked on top, grid and empty panel overlaid in the
        // remaining space.
        Govde.Content = IzgaraKarti(
        new Avalonia.Controls.StackPanel
        {
            Orientation = Avalonia.Layout.Orientation.Horizontal,
            Spacing = 8,
            Margin = new Avalonia.Thickness(12, 10),
            Children = { csv, excel },
        },
        new Avalonia.Controls.Panel { Children = { _izgara, _bos } });
        // Escape pencereyi kapatır.
        AddHandler(Avalonia.Input.InputElement.KeyDownEvent,
            (_, e) =>
            {
                // Tunnel routing lets the window see Escape before a focused child such as the
                // combo or amount box can handle it; Escape with any modifier is left alone.
                if (e.Key == Avalonia.Input.Key.Escape && e.KeyModifiers == Avalonia.Input.KeyModifiers.None)
                {
                    e.Handled = true;
                    Close();
                }
            },
            Avalonia.Interactivity.RoutingStrategies.Tunnel);
        // Starts with only the all-reasons item and an empty list, so the empty state shows until
        // the first load.
        SebepleriKur([]);
        Goster([]);
        // First load happens when the window opens.
        Opened += (_, _) => _ = YukleAsync();
    }

    /// <summary>
    /// The grid is exposed so other code can read the rows and columns directly.
    /// </summary>
    public BilesenSeti.DataGrid.TbDataGrid Izgara => _izgara;

    internal TarihAraligiKutusu Aralik => _aralik;

    /// <summary>Tümü / Satılmayanlar süzgeci.</summary>
    internal HapSecici SatilmayanSuzgeci => _satilmayan;

    /// <summary>Seçili sebebin kodu; ilk madde "Tümü" olduğundan o seçiliyken boş döner.</summary>
    public string SeciliSebep => _sebep.SelectedIndex > 0 && _sebep.SelectedIndex - 1 < _sebepler.Count
        ? _sebepler[_sebep.SelectedIndex - 1].Kod
        : "";

    /// <summary>Sebepler, liste başına "Tümü" satırı eklenerek kurulur; önceki seçim bulunursa korunur.</summary>
    public void SebepleriKur(IReadOnlyList<IptalSebebi> sebepler)
    {
        // A null list throws; the list is replaced before the current selection is read, so the
        // combo's current index is resolved against the new list.
        _sebepler = sebepler ?? throw new ArgumentNullException(nameof(sebepler));
        var secili = SeciliSebep;
        _kuruluyor = true;
        try
        {
            // Item 0 is the all-reasons label, followed by reason labels in list order, so combo
            // index = list index + 1.
            _sebep.ItemsSource = new[] { Loc.Get("Silinen.TumSebepler") }
                .Concat(_sebepler.Select(s => s.Etiket)).ToList();
            // Önceki seçim yeni listede yoksa "Tümü" seçilir.
            var bul = _sebepler.ToList().FindIndex(s => s.Kod == secili);
            // Example: if the previous code is found at list index 1, the combo selects index 2;
            // if it is not found or was empty, index 0 (all reasons) is selected.
            _sebep.SelectedIndex = bul < 0 ? 0 : bul + 1;
        }
        finally { _kuruluyor = false; }
    }

    /// <summary>Verilen satırlar ızgaraya; satır yoksa boş görünüm.</summary>
    public void Goster(IReadOnlyList<SilinenSatiri> satirlar)
    {
        // A null list throws; an empty list shows the empty state.
        ArgumentNullException.ThrowIfNull(satirlar);
        _izgara.ItemsSource = satirlar;
        _bos.IsVisible = satirlar.Count == 0;
        _izgara.IsVisible = satirlar.Count > 0;
        // Subtitle shows the row count, e.g. 0 for an empty result.
        AltBaslikYaz(Loc.Get("Silinen.AltBaslik"), satirlar.Count);
    }

    private async Task YukleAsync()
    {
        // When offline or without a shell, nothing loads and the grid keeps its previous rows.
        if (!CevrimiciMi() || Kabuk is null)
        {
            return;
        }
        var bugun = DateOnly.FromDateTime(DateTime.Today);
        // An open bound falls back to a seven-day window: start is today minus seven days, end is
        // today.
        var bas = _aralik.Baslangic ?? bugun.AddDays(-7);
        var bit = _aralik.Bitis ?? bugun;
        // The load runs inside the base class helper CalistirAsync.
        await CalistirAsync(async () =>
        {
            // Reasons are fetched on the first load and again on every load while the list remains
            // empty.
            if (_sebepler.Count == 0)
            {
                var sebepler = await Kabuk.IptalSebepleriAsync();
                // Rebuilding here is guarded by _kuruluyor, so the combo change does not start a
                // second YukleAsync.
                SebepleriKur(sebepler);
            }
            // Empty SeciliSebep means all reasons; the unsold flag is true only when the pill's
            // second option is selected.
            Goster(await Islemler.SilinenlerAsync(bas, bit, 0, SeciliSebep, "", _asgari.Value,
                _satilmayan.Secili == 1, default));
        });
    }

    /// <summary>Boş durum — ortalanmış simge + metin.</summary>
    private static Avalonia.Controls.StackPanel BosDurum(string simge, string metin) => new()
    {
        IsVisible = false,
        IsHitTestVisible = false,
        Spacing = 10,
        HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center,
        VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center,
        Children =
        {
            new BilesenSeti.Theme.TbIcon { IconKey = simge, Size = 40, HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center, Opacity = 0.5 },
            new Avalonia.Controls.TextBlock { Text = metin, Opacity = 0.7, HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center },
        },
    };

    /// <summary>Üstte çubuk, altında içerik bulunan çerçeveli kart.</summary>
    private static Avalonia.Controls.Border IzgaraKarti(Avalonia.Controls.Control cubuk, Avalonia.Controls.Control icerik) => new()
    {
        Child = new Avalonia.Controls.DockPanel
        {
            Children =
            {
                new Avalonia.Controls.Border
                {
                    // Dynamic resource bindings follow theme changes; the bottom-only border
                    // separates the toolbar from the content.
                    [!Avalonia.Controls.Border.BorderBrushProperty] = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Brush.Border"),
                    BorderThickness = new Avalonia.Thickness(0, 0, 0, 1),
                    Child = cubuk,
                    [Avalonia.Controls.DockPanel.DockProperty] = Avalonia.Controls.Dock.Top,
                },
                icerik,
            },
        },
        CornerRadius = new Avalonia.CornerRadius(10),
        ClipToBounds = true,
        BorderThickness = new Avalonia.Thickness(1),
        [!Avalonia.Controls.Border.BorderBrushProperty] = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Brush.Border"),
        [!Avalonia.Controls.Border.BackgroundProperty] = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Brush.Grid.Surface"),
    };

    /// <summary>Kart çubuğundaki eylem düğmesi.</summary>
    private static Avalonia.Controls.Button CubukDugmesi(string metin, string simge)
    {
        // Bar buttons get a fixed height and minimum width so CSV and Excel line up at the same
        // size.
        var dugme = KasaKaynak.EylemDugmesi(metin, simge, false);
        dugme.Height = 44;
        dugme.MinWidth = 90;
        return dugme;
    }
}
