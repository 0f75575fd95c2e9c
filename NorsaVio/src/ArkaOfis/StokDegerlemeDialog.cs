/*
 * Shows a stock valuation report in a read-only grid, with three value cards and an exchange-rate
 * warning above it. YukleAsync fetches a report for the chosen stock scope and passes it to
 * Goster(rapor). That method stores the report, rebuilds the category list and then calls the
 * parameterless Goster. Goster filters the stored rows in memory and refreshes the grid, totals,
 * warning and subtitle. Typing in the search box or changing the category only reruns this local
 * filter. Changing the scope or pressing the list button fetches the report again.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Stok değerleme raporu: ürünlerin stok değerini ortalama maliyet, kart alış ve kart satış
/// fiyatlarıyla ızgarada ve üç toplam kartında gösterir; CSV veya Excel olarak dışa aktarılabilir.
/// </summary>
public sealed class StokDegerlemeDialog : ListePenceresi
{
    readonly TextBox _arama;
    readonly ComboBox _kategori;
    readonly HapSecici _kapsam;
    readonly TbDataGrid _izgara;
    readonly TextBlock _maliyetToplam, _alisToplam, _satisToplam;
    readonly TextBlock _kurUyarisi;
    readonly StackPanel _bos;
    /// <summary>
    /// The last loaded report; every filter pass reads its rows, so search and category changes
    /// never go back to the server.
    /// </summary>
    StokDegerlemeRaporu _rapor;
    /// <summary>
    /// True only while KategorileriKur replaces the combo items, so the SelectionChanged handler
    /// skips filtering. Goster(rapor) filters once itself after the rebuild.
    /// </summary>
    bool _kategoriKuruluyor;

    public StokDegerlemeDialog(Kabuk kabuk)
        : base(kabuk, "Rapor.StokDegerleme", "PackageVariant", 1240, 720)
    {
        _arama = new TextBox { Padding = new Thickness(0) };
        _kategori = new ComboBox
        {
            Width = 260,
            ItemTemplate = new FuncDataTemplate<string>((m, _) => new TextBlock
            {
                Text = m,
                FontSize = 16,
                FontWeight = FontWeight.Regular,
                VerticalAlignment = VerticalAlignment.Center,
            }),
        };
        // Option 0 means stocked items only and option 1 means all items; YukleAsync turns this
        // into a bool with Secili == 0.
        _kapsam = new HapSecici([Loc.Get("StokDeger.Stoklu"), Loc.Get("StokDeger.Tumu")], true);
        _izgara = new TbDataGrid { ShowFooter = true, IsReadOnly = true, Density = GridDensity.Normal, AutoWidth = true };
        _maliyetToplam = ToplamYazisi();
        _alisToplam = ToplamYazisi();
        _satisToplam = ToplamYazisi();
        _kurUyarisi = new TextBlock { FontSize = 13, TextWrapping = TextWrapping.Wrap, IsVisible = false, Margin = new Thickness(2, 0, 0, 10) };
        // Starts with an empty report so that Goster, called at the end of the constructor, has
        // rows to read and shows the empty state before the first load.
        _rapor = new StokDegerlemeRaporu([], 0, 0, 0, 0, true);
        // Set here because the field is declared lower down without an initializer, and
        // SeciliKategori reads it.
        _kategoriler = [];

        MinWidth = 1000;
        MinHeight = 520;

        // The three money columns sum into the grid footer. The sales value cell gets no bold or
        // revenue tone when the row's KurYok is set.
        _izgara.Columns =
        [
            GridColumnFactory.For<StokDegerSatiri>("kod", Loc.Get("Urun.Kod"), r => r.Kod, ColumnKind.Text, width: 100),
            GridColumnFactory.For<StokDegerSatiri>("ad", Loc.Get("Urun.Ad"), r => r.Ad, ColumnKind.Text, width: 240),
            GridColumnFactory.For<StokDegerSatiri>("kategori", Loc.Get("UrunKarti.Kategori"), r => r.Kategori, ColumnKind.Text, width: 140),
            GridColumnFactory.For<StokDegerSatiri>("miktar", Loc.Get("Satis.Sutun.Miktar"), r => r.Miktar, ColumnKind.Number, width: 90, decimals: 3),
            GridColumnFactory.For<StokDegerSatiri>("maliyet", Loc.Get("Rapor.OrtMaliyet"), r => r.OrtMaliyet, ColumnKind.Number, width: 105, decimals: 4),
            GridColumnFactory.For<StokDegerSatiri>("deger", Loc.Get("StokDeger.MaliyetDegeri"), r => r.Deger, ColumnKind.Money,
                width: 125, aggregate: ColumnAggregate.Sum, conditional: _ => new CellFormat { IsBold = true }),
            GridColumnFactory.For<StokDegerSatiri>("kartAlis", Loc.Get("StokDeger.KartAlis"), r => r.KartAlis, ColumnKind.Number, width: 105, decimals: 4),
            GridColumnFactory.For<StokDegerSatiri>("alisDeger", Loc.Get("StokDeger.AlisDegeri"), r => r.AlisDeger, ColumnKind.Money,
                width: 125, aggregate: ColumnAggregate.Sum, conditional: _ => new CellFormat { IsBold = true }),
            GridColumnFactory.For<StokDegerSatiri>("kartSatis", Loc.Get("StokDeger.KartSatis"), r => r.KartSatis, ColumnKind.Number, width: 105, decimals: 4),
            GridColumnFactory.For<StokDegerSatiri>("satisDeger", Loc.Get("StokDeger.SatisDegeri"), r => r.SatisDeger, ColumnKind.Money,
                width: 125, aggregate: ColumnAggregate.Sum,
                conditional: r => r.KurYok ? null : new CellFormat { IsBold = true, Tone = CellTone.Success }),
        ];
        // A resource set on the grid itself overrides the same key defined higher up, so only this
        // grid uses 15.0.
        _izgara.Resources["Tb.FontSize.M"] = 15.0;

        _arama.PlaceholderText = Loc.Get("StokDeger.AraIpucu");
        _arama.Classes.Add("kasaAlan");
        _arama.InnerLeftContent = KasaKaynak.Bagla(new TbIcon { IconKey = "Magnify", Size = 20, Margin = new Thickness(14, 0, 8, 0), IsHitTestVisible = false },
            TbIcon.ForegroundProperty, "Kasa.MetinIkincil");
        // Every text change refilters the stored rows and does not reload them.
        _arama.PropertyChanged += (_, e) => { if (e.Property == TextBox.TextProperty) Goster(); };

        _kategori.Classes.Add("kasaAlan");
        _kategori.SelectionChanged += (_, _) => { if (!_kategoriKuruluyor) Goster(); };
        // The scope is sent to the server query, so changing it needs a fresh fetch rather than a
        // local filter; the task is discarded and not awaited.
        _kapsam.Degisti += () => _ = YukleAsync();

        var ayril = KasaKaynak.EylemDugmesi(Loc.Get("StokDeger.Listele"), "Magnify", onay: false);
        ayril.Classes.Remove("kenarli");
        KasaKaynak.Bagla(ayril, BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(ayril, ForegroundProperty, "Kasa.Beyaz");
        ayril.Click += async (_, _) => await YukleAsync();

        // The search box takes the star column and stretches; the category box, scope picker and
        // button keep their natural widths.
        var aracCubugu = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto"),
            ColumnSpacing = 8,
        };
        aracCubugu.Children.Add(_arama);
        Grid.SetColumn(_kategori, 1);
        aracCubugu.Children.Add(_kategori);
        Grid.SetColumn(_kapsam, 2);
        aracCubugu.Children.Add(_kapsam);
        Grid.SetColumn(ayril, 3);
        aracCubugu.Children.Add(ayril);
        AracCubugu = aracCubugu;

        var kpi = new UniformGrid { Columns = 3 };
        kpi.Children.Add(Kutu("ScaleBalance", "StokDeger.OrtalamaMaliyetle", "StokDeger.OrtalamaMaliyetleAlt", _maliyetToplam));
        kpi.Children.Add(Kutu("PackageVariantClosed", "StokDeger.KartAlisiyla", "StokDeger.KartAlisiylaAlt", _alisToplam));
        kpi.Children.Add(Kutu("TagMultipleOutline", "StokDeger.KartSatisiyla", "StokDeger.KartSatisiylaAlt", _satisToplam));
        KasaKaynak.Bagla(_kurUyarisi, TextBlock.ForegroundProperty, "Tb.Brush.Warning");

        var govde = new StackPanel();
        govde.Children.Add(kpi);
        govde.Children.Add(_kurUyarisi);
        var ust = govde;
        DockPanel.SetDock(ust, Dock.Top);

        // An empty-state overlay that shares a Panel with the grid; Goster shows exactly one of
        // the two. It ignores hit testing so it never catches clicks.
        _bos = new StackPanel
        {
            Spacing = 10,
            IsVisible = false,
            IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new TbIcon { IconKey = "PackageVariant", Size = 40, HorizontalAlignment = HorizontalAlignment.Center, Opacity = 0.5 },
                new TextBlock { Text = Loc.Get("StokDeger.Bos"), Opacity = 0.7, HorizontalAlignment = HorizontalAlignment.Center },
            },
        };

        var bCsv = CubukDugmesi(Loc.Get("Rapor.Csv"), "FileDelimitedOutline");
        bCsv.Click += async (_, _) => await IzgarayiDisaAktarAsync(_izgara, excel: false, "stok-degerleme");
        var bXlsx = CubukDugmesi(Loc.Get("Rapor.Excel"), "MicrosoftExcel");
        bXlsx.Click += async (_, _) => await IzgarayiDisaAktarAsync(_izgara, excel: true, "stok-degerleme");
        var alt = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Margin = new Thickness(12, 10) };
        alt.Children.Add(bCsv);
        alt.Children.Add(bXlsx);
        var altPanel = new Border
        {
            BorderThickness = new Thickness(0, 0, 0, 1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            Child = alt,
        };
        DockPanel.SetDock(altPanel, Dock.Top);

        Govde.Content = new DockPanel
        {
            Children =
            {
                ust,
                new Border
                {
                    CornerRadius = new CornerRadius(10),
                    ClipToBounds = true,
                    BorderThickness = new Thickness(1),
                    [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
                    [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface"),
                    Child = new DockPanel
                    {
                        Children =
                        {
                            altPanel,
                            new Panel
                            {
                                Children = { _izgara, _bos },
                            },
                        },
                    },
                },
            },
        };

        // Tunnel routing catches Escape before the focused text box or combo box can handle it.
        // Only a bare Escape closes the window; Escape with any modifier passes through.
        AddHandler(KeyDownEvent, (_, e) =>
        {
            if (e.Key != Key.Escape || e.KeyModifiers != KeyModifiers.None) return;
            e.Handled = true;
            Close();
        }, RoutingStrategies.Tunnel);

        // Fills the window from the empty placeholder report. The real load starts only once the
        // window has opened, after focus is on the search box.
        Goster(_rapor);
        Opened += (_, _) => { _arama.Focus(); _ = YukleAsync(); };
    }

    public TbDataGrid Izgara => _izgara;
    internal TextBox AramaKutusu => _arama;
    internal HapSecici Kapsam => _kapsam;
    internal ComboBox KategoriKutusu => _kategori;
    /// <summary>
    /// Returns the card texts as they are displayed. The warning is null while it is hidden, even
    /// if its Text still holds an earlier message.
    /// </summary>
    internal (string Maliyet, string Alis, string Satis, string? KurUyarisi) Toplamlar =>
        (_maliyetToplam.Text ?? "", _alisToplam.Text ?? "", _satisToplam.Text ?? "", _kurUyarisi.IsVisible ? _kurUyarisi.Text : null);

    public void Goster(StokDegerlemeRaporu rapor)
    {
        // The report must be stored before KategorileriKur runs, and the categories rebuilt before
        // Goster, because Goster reads SeciliKategori, which indexes into the new _kategoriler.
        _rapor = rapor ?? throw new ArgumentNullException(nameof(rapor));
        KategorileriKur();
        Goster();
    }

    void KategorileriKur()
    {
        // Captured before the items are replaced, so the same category stays selected across
        // reloads when it still exists.
        var onceki = SeciliKategori;
        // Blank categories are left out. Distinct uses the default case-sensitive equality, so two
        // names that differ only in case both stay, even though the sort ignores case.
        var listesi = _rapor.Satirlar.Select(r => r.Kategori).Where(k => k.Length > 0).Distinct()
            .OrderBy(k => k, StringComparer.Create(RaporBicimi.Tr, ignoreCase: true)).ToList();
        _kategoriler = listesi;
        _kategorisizVar = _rapor.Satirlar.Any(r => r.Kategori.Length == 0);
        // Item layout: index 0 is all categories, 1..n are the sorted names, and a final
        // "uncategorized" entry is added only if some row has an empty category.
        var kalemler = new List<string> { Loc.Get("StokDeger.TumKategoriler") };
        kalemler.AddRange(listesi);
        if (_kategorisizVar) kalemler.Add(Loc.Get("StokDeger.Kategorisiz"));
        _kategoriKuruluyor = true;
        try
        {
            _kategori.ItemsSource = kalemler;
            // Null (all) maps to -1 and then 0. An empty string maps to the last item if
            // uncategorized rows still exist, otherwise to 0. A name maps to IndexOf + 1; for
            // example, "B" at list index 2 gives 3. A name that vanished gives 0, which falls back
            // to all.
            var dizin = onceki is null ? -1
                : onceki.Length == 0 ? (_kategorisizVar ? kalemler.Count - 1 : -1)
                : listesi.IndexOf(onceki) + 1;
            _kategori.SelectedIndex = dizin <= 0 ? 0 : dizin;
        }
        finally
        {
            // Clears the flag even if setting ItemsSource or SelectedIndex throws, so later
            // selections still filter.
            _kategoriKuruluyor = false;
        }
    }

    /// <summary>Seçili kategori: <c>null</c> = hepsi, <c>""</c> = kategorisiz, aksi hâlde kategori adı.</summary>
    internal string? SeciliKategori
    {
        get
        {
            // The reverse of the mapping in KategorileriKur. With three names plus uncategorized,
            // index 4 gives 4 - 1 = 3, which is not below 3, so the result is "".
            var dizin = _kategori.SelectedIndex;
            if (dizin <= 0) return null;
            if (dizin - 1 < _kategoriler.Count) return _kategoriler[dizin - 1];
            // Without an uncategorized entry, an index past the names falls back to null and so to
            // all rows.
            return _kategorisizVar ? "" : null;
        }
    }

    bool _kategorisizVar;
    IReadOnlyList<string> _kategoriler;

    void Goster()
    {
        // An empty or whitespace-only search turns off the text filter.
        var aranan = (_arama.Text ?? "").Trim();
        var kategori = SeciliKategori;
        // Category matching is exact, so "" selects exactly the rows with a blank category. The
        // search text then matches code, name or category.
        var satirlar = _rapor.Satirlar
            .Where(r => kategori is null || r.Kategori == kategori)
            .Where(r => aranan.Length == 0 || Iceriyor(r.Kod, aranan) || Iceriyor(r.Ad, aranan) || Iceriyor(r.Kategori, aranan))
            .ToList();
        _izgara.ItemsSource = satirlar;
        // Shows the overlay only when the filter leaves no rows, and hides the grid in that case.
        _bos.IsVisible = satirlar.Count == 0;
        _izgara.IsVisible = satirlar.Count > 0;
        // The totals cover only the filtered rows. Rows with a null purchase or sales value count
        // as 0, for example 100 + null + 50 gives 150.
        _maliyetToplam.Text = ArkaOfisDialog.Para(satirlar.Sum(r => r.Deger));
        _alisToplam.Text = ArkaOfisDialog.Para(satirlar.Sum(r => r.AlisDeger ?? 0));
        _satisToplam.Text = ArkaOfisDialog.Para(satirlar.Sum(r => r.SatisDeger ?? 0));
        var kurYok = satirlar.Count(r => r.KurYok);
        // If KartAcilari is false, a separate message replaces the missing-rate count.
        _kurUyarisi.Text = _rapor.KartAcilari
            ? Loc.Format("StokDeger.KurYok", kurYok)
            : Loc.Get("StokDeger.SunucuEski");
        // The warning appears only when rows are visible and either KartAcilari is false or at
        // least one visible row lacks a rate.
        _kurUyarisi.IsVisible = satirlar.Count > 0 && (!_rapor.KartAcilari || kurYok > 0);
        AltBaslikYaz(Loc.Get("StokDeger.AltBaslik"), satirlar.Count);
    }

    /// <summary>
    /// Matches a substring with the culture from RaporBicimi.Tr and ignores case, so case folding
    /// follows that culture rather than the ordinal rules.
    /// </summary>
    static bool Iceriyor(string metin, string aranan) =>
        RaporBicimi.Tr.CompareInfo.IndexOf(metin, aranan, CompareOptions.IgnoreCase) >= 0;

    async Task YukleAsync()
    {
        // When CevrimiciMi is false the load is skipped and the grid keeps the report it already
        // has.
        if (!CevrimiciMi()) return;
        await CalistirAsync(async () =>
        {
            // Sends true when the first scope option is selected.
            var rapor = await Islemler.StokDegerlemeAsync(_kapsam.Secili == 0);
            Goster(rapor);
        });
    }

    /// <summary>
    /// One shared style for the three total figures.
    /// </summary>
    static TextBlock ToplamYazisi() => new() { FontSize = 22, FontWeight = FontWeight.Bold };

    /// <summary>
    /// Builds one card. The value TextBlock it receives is the same instance that Goster later
    /// writes the total into, so the card updates without being rebuilt.
    /// </summary>
    static Border Kutu(string simge, string anahtar, string altAnahtar, TextBlock deger)
    {
        var icerik = new StackPanel
        {
            Spacing = 6,
            Children =
            {
                new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 8,
                    Children =
                    {
                        new TbIcon { IconKey = simge, Size = 18, VerticalAlignment = VerticalAlignment.Center, Opacity = 0.7 },
                        new TextBlock { Text = Loc.Get(anahtar), FontSize = 14, Opacity = 0.75, VerticalAlignment = VerticalAlignment.Center },
                    },
                },
                deger,
                new TextBlock { Text = Loc.Get(altAnahtar), FontSize = 12, Opacity = 0.65 },
            },
        };
        // Brushes are bound as dynamic resources, so the card follows theme changes at run time.
        return new Border
        {
            Padding = new Thickness(16, 14),
            Margin = new Thickness(0, 0, 10, 10),
            CornerRadius = new CornerRadius(12),
            BorderThickness = new Thickness(1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Kasa.Kart"),
            Child = icerik,
        };
    }

    /// <summary>
    /// Gives the export buttons a shared height and minimum width.
    /// </summary>
    static Button CubukDugmesi(string metin, string simge)
    {
        var dugme = KasaKaynak.EylemDugmesi(metin, simge, onay: false);
        dugme.Height = 44;
        dugme.MinWidth = 90;
        return dugme;
    }
}
