/*
 * Shows the register shifts in a chosen date range and totals their drawer cash. The constructor
 * builds the columns, a filter row, an action row and a two-column body, then calls Goster with an
 * empty list so the summary cards exist before any load. YukleAsync runs on a date change or the
 * list button: it fetches rows for the range and hands them to Goster. Goster replaces the grid
 * items, rebuilds Ozet and redraws the left cards from it. Row activation and the report button
 * both go through RaporAcAsync, and FisiBasAsync prints a receipt for the selected row.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Markup.Xaml.MarkupExtensions;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Ortak;

namespace NorsaVio.ArkaOfis;

/// <summary>Vardiya geçmişi: seçilen tarih aralığındaki vardiyalar, beklenen ve sayılan
/// çekmece tutarları ile farkları.</summary>
public sealed class VardiyaGecmisiDialog : RaporDialog
{
    /// <summary>
    /// The grid is created at field initialisation so the constructor can assign its columns and
    /// handlers straight away.
    /// </summary>
    private readonly TbDataGrid _izgara = IzgaraKur(true, GridDensity.Comfortable);

    /// <summary>
    /// Its Baslangic and Bitis are read by YukleAsync for the query and by Goster for the subtitle,
    /// and either may be null.
    /// </summary>
    private readonly TarihAraligiKutusu _aralik = new()
    {
        Width = 320,
        Buyuk = true,
        VerticalAlignment = VerticalAlignment.Center,
    };
    /// <summary>
    /// Left summary column; it holds no cards until Goster, which clears and refills it on every
    /// call.
    /// </summary>
    private readonly StackPanel _sol = new() { Spacing = 10 };

    /// <summary>
    /// Holds the list most recently passed to Goster, starting empty.
    /// </summary>
    private IReadOnlyList<VardiyaSatiri> _satirlar = [];

    /// <summary>Ekranda çizilen özet kutularının değerleri — anahtar + değer.</summary>
    internal IReadOnlyDictionary<string, string> Ozet { get; private set; } = new Dictionary<string, string>();

    // 1360×840: sekiz sütun ve soldaki özet kartları için; asgari ölçü 1100×640.
    public VardiyaGecmisiDialog(Kabuk kabuk) : base(kabuk, "Rapor.VardiyaGecmisi", 30, genislik: 1360, yukseklik: 840)
    {
        MinWidth = 1100; MinHeight = 640;
        // The dialog docks its own action row at the bottom of the body instead of using the base
        // footer.
        IsFooterVisible = false;
        // Only the expected, counted and difference columns use Sum. A closed shift whose
        // difference is -12.50 gets the bold danger tone, while a difference of exactly 0 gets no
        // format.
        _izgara.Columns = [
            GridColumnFactory.For<VardiyaSatiri>("acilis", Loc.Get("Vardiya.Acilis"),
                v => v.Acilis?.ToString("dd.MM.yyyy HH:mm", RaporBicimi.Tr) ?? "—", ColumnKind.Text, 130),
            // Açık vardiyanın kapanışı yok: tarih yerine "Açık" yazılır, zemin amber.
            GridColumnFactory.For<VardiyaSatiri>("kapanis", Loc.Get("Rapor.Kapanis"),
                v => v.Acik ? Loc.Get("Vardiya.Acik") : v.Kapanis?.ToString("dd.MM.yyyy HH:mm", RaporBicimi.Tr) ?? "—",
                ColumnKind.Text, 130, ColumnFreeze.None, ColumnAggregate.None, 2, null,
                v => v.Acik ? new CellFormat { Tone = CellTone.Warning, FillBackground = true } : null),
            GridColumnFactory.For<VardiyaSatiri>("kasa", Loc.Get("Vardiya.Kasa"), v => v.Kasa, ColumnKind.Text, 130),
            GridColumnFactory.For<VardiyaSatiri>("kasiyer", Loc.Get("PosEvraki.Kasiyer"), v => v.Kasiyer, ColumnKind.Text, 120),
            GridColumnFactory.For<VardiyaSatiri>("acilisNakit", Loc.Get("Vardiya.AcilisNakit"), v => v.AcilisNakit,
                ColumnKind.Money, 100, ColumnFreeze.None, ColumnAggregate.None),
            GridColumnFactory.For<VardiyaSatiri>("beklenen", Loc.Get("Rapor.Beklenen"), v => v.Beklenen,
                ColumnKind.Money, 100, ColumnFreeze.None, ColumnAggregate.Sum),
            // Açık vardiyanın sayılanı yok; sıfır demek sayım sayılır — boş kalması gerek.
            GridColumnFactory.For<VardiyaSatiri>("sayilan", Loc.Get("Rapor.Sayilan"), v => v.Acik ? null : (object)v.Sayilan,
                ColumnKind.Money, 100, ColumnFreeze.None, ColumnAggregate.Sum),
            GridColumnFactory.For<VardiyaSatiri>("fark", Loc.Get("Sayim.Fark"), v => v.Acik ? null : (object)v.Fark,
                ColumnKind.Money, 90, ColumnFreeze.None, ColumnAggregate.Sum, 2, null,
                v => v.Acik || v.Fark == 0m ? null : new CellFormat { Tone = CellTone.Danger, IsBold = true }),
        ];
        _izgara.AutoWidth = true;
        // This resource is set on the grid itself, so the 14.0 size applies only inside the grid.
        _izgara.Resources["Tb.FontSize.M"] = 14.0;
        // A row that is not a VardiyaSatiri is cast to null and goes through the same selection
        // check as the report button. The task is discarded.
        _izgara.RowActivated += (_, r) => _ = RaporAcAsync(r as VardiyaSatiri);

        var bugun = DateOnly.FromDateTime(DateTime.Today);
        // The initial range is written before the Degisti handler is attached on the next lines,
        // so seeding it cannot start a load.
        TarihAraligi aralik = TarihAraliklari.OnAyar(TarihOnAyari.BuAy, bugun);
        _aralik.Yaz(aralik.Baslangic, aralik.Bitis);
        // Every range change starts a new load without awaiting it.
        _aralik.Degisti += () => _ = YukleAsync();

        var liste = KasaKaynak.EylemDugmesi(Loc.Get("VardiyaGecmisi.Listele"), "Magnify");
        // Dolu mavi düğme: kenarlı sınıfı kaldırılıp zemin ve yazı rengi bağlanır.
        liste.Classes.Remove("kenarli");
        // The background and text colour are bound to resource keys rather than copied, so a theme
        // change recolours the button.
        KasaKaynak.Bagla(liste, TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(liste, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        liste.Click += async (_, _) => await YukleAsync();

        var filtreSatiri = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            Margin = new Thickness(0, 0, 0, 16),
            Children = { _aralik, liste },
        };
        DockPanel.SetDock(filtreSatiri, Dock.Top);

        var csv = CubukDugmesi(Loc.Get("Rapor.Csv"), "FileDelimitedOutline");
        csv.Click += async (_, _) => await DisaAktarAsync(excel: false);
        var excel = CubukDugmesi(Loc.Get("Rapor.Excel"), "MicrosoftExcel");
        excel.Click += async (_, _) => await DisaAktarAsync(excel: true);
        var fis = CubukDugmesi(Loc.Get("Vardiya.FisiBas"), "Printer");
        fis.Click += async (_, _) => await FisiBasAsync();
        var rapor = CubukDugmesi(Loc.Get("VardiyaGecmisi.RaporuAc"), "FileChartOutline");
        rapor.Click += async (_, _) => await RaporAcAsync(_izgara.SelectedItem as VardiyaSatiri);
        var kapat = KasaKaynak.EylemDugmesi(Loc.Get("GunlukKasa.Kapat"), "Close", onay: false);
        kapat.Height = 44;
        kapat.Click += (_, _) => Close();
        // Csv stays in column 0 by default and excel sits in column 1. The star column 2 is an
        // empty spacer that pushes print, report and close to the right edge.
        var eylemSatiri = new Grid
        {
            Margin = new Thickness(0, 16, 0, 0),
            ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto,Auto"),
            ColumnSpacing = 8,
            Children = { csv, excel, fis, rapor, kapat },
        };
        Grid.SetColumn(excel, 1);
        Grid.SetColumn(fis, 3);
        Grid.SetColumn(rapor, 4);
        Grid.SetColumn(kapat, 5);
        DockPanel.SetDock(eylemSatiri, Dock.Bottom);

        // With horizontal scrolling disabled, the cards are laid out at the column's 420 width
        // instead of growing sideways. The right padding keeps them clear of the vertical
        // scrollbar.
        var solKaydirici = new ScrollViewer
        {
            Content = _sol,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            Padding = new Thickness(0, 0, 12, 0),
        };

        var izgara = IzgaraKarti(_izgara);

        // The left summary is fixed at 420 with a 20 gap, and the grid takes the rest.
        // solKaydirici stays in column 0 because no column is set on it.
        var govde = new Grid { ColumnDefinitions = new ColumnDefinitions("420,20,*") };
        Grid.SetColumn(izgara, 2);
        govde.Children.Add(solKaydirici);
        govde.Children.Add(izgara);

        // Filter and action rows are docked top and bottom, and govde, as the last child, fills
        // the remaining space.
        Govde.Content = new DockPanel { Children = { filtreSatiri, eylemSatiri, govde } };

        // Tunnel routing lets the window see Escape before a focused child such as the grid can
        // handle it. Escape with any modifier is ignored.
        AddHandler(InputElement.KeyDownEvent, (_, e) =>
        {
            if (e.Key != Key.Escape || e.KeyModifiers != KeyModifiers.None) return;
            e.Handled = true;
            Close();
        }, RoutingStrategies.Tunnel);

        // With an empty list every count and total starts at zero, and the subtitle already shows
        // the seeded range with a count of 0.
        Goster([]);
    }

    public TbDataGrid Izgara => _izgara;
    protected override TbDataGrid AktifIzgara => _izgara;
    protected override string DosyaAdi => "vardiya-gecmisi";
    internal TarihAraligiKutusu Aralik => _aralik;

    public void Goster(IReadOnlyList<VardiyaSatiri> satirlar)
    {
        // A null list throws before any field or control is changed.
        ArgumentNullException.ThrowIfNull(satirlar);
        _satirlar = satirlar;
        // ToList gives the grid its own list copy rather than the caller's instance.
        _izgara.ItemsSource = satirlar.ToList();

        // Kasa sayımı kuralı: yalnız kapanışlar; açık vardiyanın fark/sayılanı yok.
        var kapanan = satirlar.Where(v => !v.Acik).ToList();
        string Adet(long n) => n.ToString("N0", RaporBicimi.Tr);
        // The total difference is computed once because it feeds both the card text and the card
        // colour.
        decimal fark = kapanan.Sum(v => v.Fark);
        // Counts cover all rows, but the cash totals cover closed shifts only. Example: three
        // shifts, one open, two closed with differences -10 and 0, give 3, 1, total difference -10
        // and one shift closed with a difference.
        Ozet = new Dictionary<string, string>
        {
            ["VardiyaGecmisi.VardiyaSayisi"] = Adet(satirlar.Count),
            ["VardiyaGecmisi.AcikVardiya"] = Adet(satirlar.Count(v => v.Acik)),
            ["Rapor.Beklenen"] = TL(kapanan.Sum(v => v.Beklenen)),
            ["Rapor.Sayilan"] = TL(kapanan.Sum(v => v.Sayilan)),
            ["VardiyaGecmisi.ToplamFark"] = TL(fark),
            ["VardiyaGecmisi.FarkliKapanan"] = Adet(kapanan.Count(v => v.Fark != 0m)),
        };

        // Alt başlık: tarih aralığı ve kayıt sayısı.
        Description = _aralik.Baslangic is { } bas && _aralik.Bitis is { } bit
            ? Loc.Format("VardiyaGecmisi.AltBaslik",
                bas.ToString("dd.MM.yyyy", RaporBicimi.Tr),
                bit.ToString("dd.MM.yyyy", RaporBicimi.Tr),
                Adet(satirlar.Count))
            : null;

        // The cards are rebuilt from Ozet on every call, so the displayed text always matches the
        // dictionary.
        _sol.Children.Clear();
        _sol.Children.Add(Bolum("VardiyaGecmisi.Donem"));
        _sol.Children.Add(KartIzgarasi(2,
            Kutu("ClockOutline", "VardiyaGecmisi.VardiyaSayisi", Ozet["VardiyaGecmisi.VardiyaSayisi"]),
            Kutu("LockOpenVariantOutline", "VardiyaGecmisi.AcikVardiya", Ozet["VardiyaGecmisi.AcikVardiya"])));

        _sol.Children.Add(Bolum("VardiyaGecmisi.Cekmece"));
        _sol.Children.Add(KartIzgarasi(2,
            Kutu("CashMultiple", "Rapor.Beklenen", Ozet["Rapor.Beklenen"]),
            Kutu("CashCheck", "Rapor.Sayilan", Ozet["Rapor.Sayilan"])));
        // The colour follows the summed difference. Differences of +5 and -5 sum to 0 and show the
        // success colour, while the neighbouring card still counts 2 shifts with a difference.
        _sol.Children.Add(KartIzgarasi(2,
            Kutu("ScaleBalance", "VardiyaGecmisi.ToplamFark", Ozet["VardiyaGecmisi.ToplamFark"],
                fark == 0m ? "Tb.Brush.Success" : "Tb.Brush.Danger"),
            Kutu("AlertCircleOutline", "VardiyaGecmisi.FarkliKapanan",
                Ozet["VardiyaGecmisi.FarkliKapanan"])));

        _sol.Children.Add(new TextBlock
        {
            Text = Loc.Get("VardiyaGecmisi.Not"),
            FontSize = 12,
            Opacity = 0.65,
            TextWrapping = TextWrapping.Wrap,
        });
    }

    /// <summary>
    /// Needs a selected row, an online state and a shell. It fetches the shift's Z summary by Uid
    /// and prints it, passing whether the shift is closed and its register.
    /// </summary>
    private async Task FisiBasAsync()
    {
        if (!SecimVarMi(_izgara.SelectedItem) || _izgara.SelectedItem is not VardiyaSatiri v
            || !CevrimiciMi() || Kabuk is not { } kabuk) return;
        await CalistirAsync(async () =>
        {
            VardiyaOzeti ozet = await Islemler.VardiyaZAsync(v.Uid);
            // A null path means the receipt went to the printer, and a non-null path is reported
            // as the file it was written to.
            string? yol = await kabuk.Tamamlayici().ZFisiBasAsync(ozet, !v.Acik, v.Kasa);
            Band.Show(yol is null ? Loc.Get("Satis.FisBasildi") : Loc.Format("Satis.FisDosya", yol), MessageSeverity.Info);
        });
    }

    /// <summary>
    /// Returns without touching the grid when offline, so the previous rows stay on screen.
    /// </summary>
    protected override async Task YukleAsync()
    {
        if (!CevrimiciMi()) return;
        DateOnly bugun = DateOnly.FromDateTime(DateTime.Today);
        // An empty side of the range falls back to the first of the current month or to today.
        // With both sides cleared on the 17th, the query runs from the 1st to the 17th.
        DateOnly bas = _aralik.Baslangic ?? new DateOnly(bugun.Year, bugun.Month, 1);
        DateOnly bit = _aralik.Bitis ?? bugun;
        await CalistirAsync(async () =>
        {
            IReadOnlyList<VardiyaSatiri> satirlar = await Islemler.VardiyaGecmisiAsync(bas, bit);
            Goster(satirlar);
        });
    }

    // Seçili vardiyanın kasa raporunu açar.
    private async Task RaporAcAsync(VardiyaSatiri? v)
    {
        if (!SecimVarMi(v) || !CevrimiciMi() || Kabuk is not { } kabuk) return;
        // Rapor bu pencerenin üstünde modal açılır.
        await new VardiyaKasaRaporuDialog(kabuk, v!).ShowDialog(this);
    }

    /// <summary>
    /// Prefixes "₺ " to the ArkaOfisDialog.Para text of the amount.
    /// </summary>
    private static string TL(decimal v) => "₺ " + ArkaOfisDialog.Para(v);

    /// <summary>
    /// Section headings are uppercased with RaporBicimi.Tr, the same formatting object used for the
    /// numbers.
    /// </summary>
    private static TextBlock Bolum(string anahtar) => new()
    {
        Text = Loc.Get(anahtar).ToUpper(RaporBicimi.Tr),
        FontSize = 13,
        FontWeight = FontWeight.Bold,
        Opacity = 0.7,
        LetterSpacing = 1.2,
        Margin = new Thickness(0, 8, 0, 0),
    };

    /// <summary>
    /// Builds one summary card: an icon and a localised label on top, with the value below in large
    /// bold text.
    /// </summary>
    private static Border Kutu(string simge, string anahtar, string deger, string? vurgu = null)
    {
        var sayi = new TextBlock { Text = deger, FontSize = 22, FontWeight = FontWeight.Bold };
        // Only when an emphasis key is given is the value's colour bound to that resource;
        // otherwise it keeps the inherited foreground.
        if (vurgu is not null) sayi[!TextBlock.ForegroundProperty] = new DynamicResourceExtension(vurgu);
        return new Border
        {
            Padding = new Thickness(16, 14),
            CornerRadius = new CornerRadius(12),
            BorderThickness = new Thickness(1),
            Margin = new Thickness(0, 0, 10, 10),
            [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Kasa.Kart"),
            Child = new StackPanel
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
                            new TbIcon
                            {
                                IconKey = simge,
                                Size = 18,
                                VerticalAlignment = VerticalAlignment.Center,
                                Opacity = 0.7,
                            },
                            new TextBlock
                            {
                                Text = Loc.Get(anahtar),
                                FontSize = 14,
                                Opacity = 0.75,
                                VerticalAlignment = VerticalAlignment.Center,
                            },
                        },
                    },
                    sayi,
                },
            },
        };
    }

    /// <summary>
    /// Lays the given cards out in equal-width cells, so with sutun 2 each pair shares a row.
    /// </summary>
    private static UniformGrid KartIzgarasi(int sutun, params Control[] kutular)
    {
        var izgara = new UniformGrid { Columns = sutun };
        foreach (Control k in kutular) izgara.Children.Add(k);
        return izgara;
    }

    /// <summary>
    /// ClipToBounds trims the grid's content to the rounded corners of the border.
    /// </summary>
    private static Border IzgaraKarti(TbDataGrid izgara) => new()
    {
        CornerRadius = new CornerRadius(10),
        ClipToBounds = true,
        BorderThickness = new Thickness(1),
        [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
        [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface"),
        Child = izgara,
    };

    /// <summary>
    /// Gives the bar buttons the same 44 height as the close button, with a minimum width of 90.
    /// </summary>
    private static Button CubukDugmesi(string metin, string simge)
    {
        var d = KasaKaynak.EylemDugmesi(metin, simge);
        d.Height = 44;
        d.MinWidth = 90;
        return d;
    }
}
