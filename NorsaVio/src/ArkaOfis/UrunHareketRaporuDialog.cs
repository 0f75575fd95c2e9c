/*
 * Builds a report window that pages through stock entries and exits from the server, 100 rows at a
 * time, for a date range and an optional search text. The constructor creates the toolbar, the
 * grid, and the export and paging buttons; every trigger (date change, Enter, the list button,
 * opening the window, the paging arrows) ends in YukleAsync. YukleAsync uses the shared _sayfa and
 * _toplam to build the request offset and the "page x of y" label. When the server first reports
 * that costs are not hidden, it adds the cost columns to the grid once.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using System.Threading.Tasks;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using BilesenSeti.Controls.Localization;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Ortak;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Ürün Hareket Raporu: tarih aralığındaki stok giriş ve çıkışlarını sayfalı
/// olarak listeler; arama metnine göre daraltılabilir, CSV ve Excel'e aktarılabilir.
/// </summary>
public sealed class UrunHareketRaporuDialog : ListePenceresi
{
    /// <summary>
    /// Rows per request; it is also the divisor in every page count, so the offset and the label
    /// stay in step.
    /// </summary>
    const int SayfaBoyu = 100;
    readonly TbDataGrid _izgara;
    readonly TarihAraligiKutusu _aralik;
    readonly TextBox _arama;
    readonly TextBlock _sayfaEtiketi;
    /// <summary>
    /// Zero-based page index; every new search resets it to 0 before loading.
    /// </summary>
    int _sayfa;
    /// <summary>
    /// Total matching rows as last reported by the server; it is 0 until the first load finishes.
    /// </summary>
    long _toplam;
    /// <summary>
    /// Set once the cost columns have been appended, so later loads never add them a second time.
    /// </summary>
    bool _maliyetCizildi;

    public UrunHareketRaporuDialog(Kabuk kabuk)
        : base(kabuk, "Rapor.UrunHareket", "PackageVariantClosed", 1240, 720)
    {
        _izgara = new TbDataGrid
        {
            ShowFooter = true,
            IsReadOnly = true,
            Density = GridDensity.Compact,
            ShowSearchPanel = true
        };
        _aralik = new TarihAraligiKutusu { Width = 320, Buyuk = true, VerticalAlignment = VerticalAlignment.Center };
        _arama = new TextBox { Padding = new Thickness(0) };
        _sayfaEtiketi = new TextBlock { FontSize = 14, Opacity = 0.75, VerticalAlignment = VerticalAlignment.Center };

        MinWidth = 1000;
        MinHeight = 520;

        _izgara.Columns = Sutunlar();
        // Overrides the font size resource for this grid only, leaving other controls at the theme
        // default.
        _izgara.Resources["Tb.FontSize.M"] = 15.0;
        // The starting range is the monthly preset computed from today's date.
        var ilk = TarihAraliklari.OnAyar(TarihOnAyari.BuAy, DateOnly.FromDateTime(DateTime.Today));
        _aralik.Yaz(ilk.Baslangic, ilk.Bitis);
        // A new range starts again from page 0; the returned task is discarded, as in the other
        // non-awaited handlers.
        _aralik.Degisti += () => { _sayfa = 0; _ = YukleAsync(); };

        _arama.PlaceholderText = Loc.Get("UrunHareket.AraIpucu");
        _arama.Classes.Add("kasaAlan");
        _arama.InnerLeftContent = KasaKaynak.Bagla(new TbIcon
        {
            IconKey = "Magnify", Size = 20, Margin = new Thickness(14, 0, 8, 0),
            IsHitTestVisible = false
        }, TbIcon.ForegroundProperty, "Kasa.MetinIkincil");
        _arama.KeyDown += (_, e) =>
        {
            if (e.Key != Key.Enter) return;
            // Marks Enter as handled so the text box does not process it too, then reloads from
            // the first page.
            e.Handled = true; _sayfa = 0; _ = YukleAsync();
        };
        var listele = KasaKaynak.EylemDugmesi(Loc.Get("UrunHareket.Listele"), "Magnify");
        // Mockup: degrade dolgu, kenarsiz (Faz D).
        listele.Classes.Remove("kenarli");
        KasaKaynak.Bagla(listele, TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(listele, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        listele.Click += async (_, _) => { _sayfa = 0; await YukleAsync(); };

        // Araç çubuğu: tarih, aranan kavram, eylem.
        var cubuk = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"),
            ColumnSpacing = 8
        };
        // The date range box stays in column 0, which is the default. The search box takes the
        // star column and stretches between the range box and the button.
        Grid.SetColumn(_arama, 1);
        Grid.SetColumn(listele, 2);
        cubuk.Children.Add(_aralik);
        cubuk.Children.Add(_arama);
        cubuk.Children.Add(listele);
        AracCubugu = cubuk;

        var excelCsv = CubukDugmesi(Loc.Get("Rapor.Csv"), "FileDelimitedOutline");
        excelCsv.Click += async (_, _) => await IzgarayiDisaAktarAsync(_izgara, false, DosyaAdi());
        var excel = CubukDugmesi(Loc.Get("Rapor.Excel"), "MicrosoftExcel");
        excel.Click += async (_, _) => await IzgarayiDisaAktarAsync(_izgara, true, DosyaAdi());

        var onceki = CubukDugmesi(null, "ChevronLeft");
        ToolTip.SetTip(onceki, Loc.Get("UrunHareket.OncekiSayfa"));
        onceki.Click += async (_, _) => await SayfaKaydirAsync(-1);
        var sonraki = CubukDugmesi(null, "ChevronRight");
        ToolTip.SetTip(sonraki, Loc.Get("UrunHareket.SonrakiSayfa"));
        sonraki.Click += async (_, _) => await SayfaKaydirAsync(1);

        // Column 2 is the star column and acts as a spacer, pushing the paging arrows and label to
        // the right edge. The CSV button sits in the default column 0.
        var govde = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto,Auto"),
            ColumnSpacing = 8,
            Margin = new Thickness(12, 10)
        };
        Grid.SetColumn(excel, 1);
        Grid.SetColumn(onceki, 3);
        Grid.SetColumn(_sayfaEtiketi, 4);
        Grid.SetColumn(sonraki, 5);
        govde.Children.Add(excelCsv);
        govde.Children.Add(excel);
        govde.Children.Add(onceki);
        govde.Children.Add(_sayfaEtiketi);
        govde.Children.Add(sonraki);
        Govde.Content = IzgaraKarti(govde, _izgara);

        // Registered with the tunnel strategy so the window sees Escape before the focused child,
        // such as the grid or search box, can consume it. Escape combined with any modifier is
        // ignored.
        AddHandler(KeyDownEvent, (_, e) =>
        {
            if (e.Key != Key.Escape || e.KeyModifiers != KeyModifiers.None)
                return;
            e.Handled = true;
            Close();
        }, RoutingStrategies.Tunnel);

        // Shows a count of 0 until the first load replaces it.
        AltBaslikYaz(Loc.Get("UrunHareket.AltBaslik"), 0);

        // The first load waits until the window has opened, and focus goes to the search box so
        // the user can type right away.
        Opened += (_, _) =>
        {
            _arama.Focus();
            _ = YukleAsync();
        };
    }

    public TbDataGrid Izgara => _izgara;

    internal TarihAraligiKutusu Aralik => _aralik;
    internal TextBox AramaKutusu => _arama;

    /// <summary>
    /// Dates are formatted as yyyyMMdd. A null bound formats as an empty segment, which gives two
    /// adjacent hyphens.
    /// </summary>
    string DosyaAdi() =>
        $"urun-hareket-{_aralik.Baslangic:yyyyMMdd}-{_aralik.Bitis:yyyyMMdd}";

    /// <summary>
    /// The list order is the display order: visible columns come first, then the hidden detail
    /// columns are appended after them. Footer sums appear only on the columns created with
    /// ColumnAggregate.Sum.
    /// </summary>
    static System.Collections.Generic.List<GridColumn> Sutunlar()
    {
        var bas = new System.Collections.Generic.List<GridColumn>
        {
            GridColumnFactory.For<UrunHareketSatiri>("tarih", Loc.Get("Ekstre.Tarih"),
                h => h.Tarih, ColumnKind.Date, 95),
            GridColumnFactory.For<UrunHareketSatiri>("islemTuru", Loc.Get("Rapor.IslemTuru"),
                h => h.IslemTuru, width: 165),
            GridColumnFactory.For<UrunHareketSatiri>("unvan", Loc.Get("Rapor.Cari"),
                h => h.Unvan, width: 180),
            GridColumnFactory.For<UrunHareketSatiri>("barkod", Loc.Get("Urun.Barkod"),
                h => h.Barkod, width: 130),
            GridColumnFactory.For<UrunHareketSatiri>("kod", Loc.Get("Rapor.UrunKodu"),
                h => h.Kod, width: 105),
            GridColumnFactory.For<UrunHareketSatiri>("kategori", Loc.Get("Rapor.StokGrubu"),
                h => h.Kategori, width: 140),
            GridColumnFactory.For<UrunHareketSatiri>("ad", Loc.Get("Rapor.UrunAdi"),
                h => h.Ad, width: 230),
            GridColumnFactory.For<UrunHareketSatiri>("giris", Loc.Get("Rapor.Giris"),
                h => h.Giris, ColumnKind.Number, 90,
                aggregate: ColumnAggregate.Sum, decimals: 3),
            GridColumnFactory.For<UrunHareketSatiri>("cikis", Loc.Get("Rapor.Cikis"),
                h => h.Cikis, ColumnKind.Number, 90,
                aggregate: ColumnAggregate.Sum, decimals: 3),
            GridColumnFactory.For<UrunHareketSatiri>("kdv", Loc.Get("Urun.Kdv"),
                h => h.KdvOrani, ColumnKind.Number, 60, decimals: 0),
            GridColumnFactory.For<UrunHareketSatiri>("netFiyat", Loc.Get("Rapor.NetFiyat"),
                h => h.NetFiyat, ColumnKind.Money, 110),
            GridColumnFactory.For<UrunHareketSatiri>("girisTutar", Loc.Get("Rapor.GirisTutar"),
                h => h.GirisTutar, ColumnKind.Money, 115,
                aggregate: ColumnAggregate.Sum, decimals: 2),
            GridColumnFactory.For<UrunHareketSatiri>("cikisTutar", Loc.Get("Rapor.CikisTutar"),
                h => h.CikisTutar, ColumnKind.Money, 115,
                aggregate: ColumnAggregate.Sum, decimals: 2),
        };
        // Ayrıntı sütunları başlangıçta gizlidir.
        Gizli(bas,
            GridColumnFactory.For<UrunHareketSatiri>("belgeNo", Loc.Get("Ekstre.BelgeNo"),
                h => h.BelgeNo, width: 150),
            GridColumnFactory.For<UrunHareketSatiri>("stokYeri", Loc.Get("Rapor.StokYeri"),
                h => h.StokYeri, width: 130),
            GridColumnFactory.For<UrunHareketSatiri>("birim", Loc.Get("Urun.Birim"),
                h => h.Birim, width: 80),
            GridColumnFactory.For<UrunHareketSatiri>("varyant", Loc.Get("Rapor.Varyant"),
                h => h.Varyant, width: 140),
            GridColumnFactory.For<UrunHareketSatiri>("ureticiKod", Loc.Get("Rapor.UreticiKodu"),
                h => h.UreticiKod, width: 120),
            GridColumnFactory.For<UrunHareketSatiri>("marka", Loc.Get("Rapor.Marka"),
                h => h.Marka, width: 120),
            GridColumnFactory.For<UrunHareketSatiri>("ozelKod1", Loc.Format("Rapor.OzelKod", 1),
                h => h.OzelKod1, width: 110),
            GridColumnFactory.For<UrunHareketSatiri>("ozelKod2", Loc.Format("Rapor.OzelKod", 2),
                h => h.OzelKod2, width: 110),
            GridColumnFactory.For<UrunHareketSatiri>("ozelKod3", Loc.Format("Rapor.OzelKod", 3),
                h => h.OzelKod3, width: 110),
            GridColumnFactory.For<UrunHareketSatiri>("fiyat", Loc.Get("Rapor.FiyatKdvHaric"),
                h => h.Fiyat, ColumnKind.Money, 125),
            GridColumnFactory.For<UrunHareketSatiri>("netTutar", Loc.Get("Rapor.NetTutarKdvHaric"),
                h => h.NetTutar, ColumnKind.Money, 150,
                aggregate: ColumnAggregate.Sum, decimals: 2),
            GridColumnFactory.For<UrunHareketSatiri>("kdvTutar", Loc.Get("Rapor.KdvTutar"),
                h => h.KdvTutar, ColumnKind.Money, 110,
                aggregate: ColumnAggregate.Sum, decimals: 2),
            GridColumnFactory.For<UrunHareketSatiri>("iskonto", Loc.Get("Rapor.IskontoTutari"),
                h => h.IskontoTutar, ColumnKind.Money, 120,
                aggregate: ColumnAggregate.Sum, decimals: 2),
            GridColumnFactory.For<UrunHareketSatiri>("masraf", Loc.Get("Rapor.Masraf"),
                h => h.Masraf, ColumnKind.Money, 100,
                aggregate: ColumnAggregate.Sum, decimals: 2),
            GridColumnFactory.For<UrunHareketSatiri>("doviz", Loc.Get("Rapor.Doviz"),
                h => h.Doviz, width: 70),
            GridColumnFactory.For<UrunHareketSatiri>("kur", Loc.Get("Rapor.Kur"),
                h => h.Kur, ColumnKind.Number, 80,
                decimals: 4),
            GridColumnFactory.For<UrunHareketSatiri>("aciklama", Loc.Get("Rapor.Aciklama"),
                h => h.Aciklama, width: 200),
            GridColumnFactory.For<UrunHareketSatiri>("islemYapan", Loc.Get("Rapor.IslemYapan"),
                h => h.IslemYapan, width: 130),
            GridColumnFactory.For<UrunHareketSatiri>("islemAni", Loc.Get("Rapor.IslemTarihi"),
                h => h.IslemAni, ColumnKind.Date, 140),
            GridColumnFactory.For<UrunHareketSatiri>("personel", Loc.Get("Rapor.Personel"),
                h => h.Personel, width: 140));
        return bas;
    }

    /// <summary>
    /// Uses the _toplam from the previous load. For example, with _toplam = 250 the last page is
    /// (249)/100 = 2, so pages 0 to 2 are reachable. With _toplam = 0, integer division gives
    /// (-1)/100 = 0, so only page 0 is allowed and both arrows do nothing. Moves out of range
    /// return without a request.
    /// </summary>
    async Task SayfaKaydirAsync(int fark)
    {
        var hedef = _sayfa + fark;
        var sonSayfa = (int)Math.Max(0, (_toplam - 1) / SayfaBoyu);
        if (hedef < 0 || hedef > sonSayfa) return;
        _sayfa = hedef;
        await YukleAsync();
    }

    /// <summary>
    /// Returns without loading when CevrimiciMi() is false. Otherwise the work runs inside
    /// CalistirAsync.
    /// </summary>
    async Task YukleAsync()
    {
        if (!CevrimiciMi()) return;
        await CalistirAsync(async () =>
        {
            var bugun = DateOnly.FromDateTime(DateTime.Today);
            // A missing start date falls back to 30 days before today, and a missing end date
            // falls back to today.
            var bas = _aralik.Baslangic ?? bugun.AddDays(-30);
            var bit = _aralik.Bitis ?? bugun;
            // The offset is _sayfa * SayfaBoyu; for example, page 2 requests rows from offset 200.
            // A null search text is sent as an empty string.
            var sonuc = await Islemler.UrunHareketAsync(bas, bit, _arama.Text ?? "", SayfaBoyu,
                _sayfa * SayfaBoyu);
            // Sayfa boş geldiyse bir kez ilk sayfaya dön.
            if (sonuc.Satirlar.Count == 0 && _sayfa > 0)
            {
                // Handles a total that shrank since the last load: the page index is reset before
                // the second request, so the label matches the rows shown. This retry happens at
                // most once.
                _sayfa = 0;
                sonuc = await Islemler.UrunHareketAsync(bas, bit, _arama.Text ?? "", SayfaBoyu, 0);
            }
            _toplam = sonuc.Toplam;
            if (!sonuc.MaliyetGizli && !_maliyetCizildi)
            {
                _maliyetCizildi = true;
                // Copies the current columns, including any the user made visible, into a new
                // list. The three cost columns are appended hidden, and the whole list is
                // reassigned to the grid. Nothing here removes them if a later result hides costs.
                var sutunlar = new System.Collections.Generic.List<GridColumn>(_izgara.Columns ?? System.Array.Empty<GridColumn>());
                Gizli(sutunlar,
                    GridColumnFactory.For<UrunHareketSatiri>("alisFiyat", Loc.Get("Rapor.AlisFiyati"),
                        h => h.AlisFiyat, ColumnKind.Money, 115),
                    GridColumnFactory.For<UrunHareketSatiri>("alisTutar", Loc.Get("Rapor.AlisTutari"),
                        h => h.AlisTutar, ColumnKind.Money, 115,
                        aggregate: ColumnAggregate.Sum),
                    GridColumnFactory.For<UrunHareketSatiri>("birimMaliyet", Loc.Get("Rapor.BirimMaliyet"),
                        h => h.BirimMaliyet, ColumnKind.Money, 125));
                _izgara.Columns = sutunlar;
            }
            // Rows are assigned after any column change, so the new columns are already in place
            // when the data binds.
            _izgara.ItemsSource = sonuc.Satirlar;
            // Uses the same formula as SayfaKaydirAsync; for example, _toplam = 250 gives a last
            // index of 2, so the label shows 3 pages.
            var sayfa = (int)Math.Max(0, (_toplam - 1) / SayfaBoyu);
            // The arguments are the one-based current page, the page count and the total row
            // count.
            _sayfaEtiketi.Text = Loc.Format("Rapor.SayfaBilgisi", _sayfa + 1, sayfa + 1, _toplam);
            AltBaslikYaz(Loc.Get("UrunHareket.AltBaslik"), _toplam);
        }, null);
    }

    /// <summary>
    /// Changes the caller's list in place. Each column is hidden before it is added, so hidden
    /// columns never appear briefly.
    /// </summary>
    static void Gizli(System.Collections.Generic.List<GridColumn> hedef, params GridColumn[] sutunlar)
    {
        foreach (var s in sutunlar)
        {
            s.IsVisible = false;
            hedef.Add(s);
        }
    }

    /// <summary>
    /// Places the button bar above the grid inside one rounded card. The brushes use dynamic
    /// resources so they follow theme changes.
    /// </summary>
    static Border IzgaraKarti(Control cubuk, TbDataGrid izgara)
    {
        // Üstte ince ara çizgi kalır (Faz E).
        var ayirici = new Border
        {
            BorderThickness = new Thickness(0, 0, 0, 1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            Child = cubuk
        };
        // Docks the bar to the top; the grid, added last, fills the remaining space.
        DockPanel.SetDock(ayirici, Dock.Top);
        // ClipToBounds keeps the grid's corners inside the card's 10-pixel rounded border.
        return new Border
        {
            CornerRadius = new CornerRadius(10),
            ClipToBounds = true,
            BorderThickness = new Thickness(1),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface"),
            Child = new DockPanel { Children = { ayirici, izgara } }
        };
    }

    /// <summary>
    /// A null text makes an icon-only square button, 44 wide. A text button gets a minimum width of
    /// 90.
    /// </summary>
    static Button CubukDugmesi(string? metin, string simge)
    {
        var dugme = KasaKaynak.EylemDugmesi(metin ?? "", simge);
        dugme.Height = 44;
        dugme.MinWidth = metin == null ? 44 : 90;
        // When there is no text, the StackPanel's second child is hidden so the empty label takes
        // no space.
        if (metin == null && dugme.Content is StackPanel sp)
            sp.Children[1].IsVisible = false;
        return dugme;
    }
}
