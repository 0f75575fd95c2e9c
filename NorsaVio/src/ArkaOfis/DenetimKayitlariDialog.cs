/*
 * Builds a report window that lists audit records of data changes, filtered by a date range, a
 * record type and an operation, and shows the selected record's fields on the right. Every filter
 * change, the Listele button and the window's Opened event call YukleAsync. YukleAsync reads the
 * current filter values, fetches rows through Islemler.DenetimKayitlariAsync and passes them to
 * Goster. Goster swaps between the grid and an empty-state panel and resets the detail panel.
 * Selecting a grid row fills the detail panel through DetayGoster.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Markup.Xaml.MarkupExtensions;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Ortak;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace NorsaVio.ArkaOfis;

/// <summary>Denetim kayıtları raporu: üstte araç çubuğu (tarih aralığı, kayıt türü, işlem süzgeci, Listele), ortada ızgara
/// (CSV/Excel dışa aktarma) ve sağda seçili kaydın alan bazında eski → yeni ayrıntısı. Esc pencereyi kapatır.</summary>
public sealed class DenetimKayitlariDialog : ListePenceresi
{
    private readonly TarihAraligiKutusu _aralik;
    private readonly ComboBox _varlik;
    private readonly HapSecici _islem;
    private readonly TbDataGrid _izgara;
    /// <summary>
    /// Holds the right-hand detail content; DetayGoster rebuilds it from scratch on every selection
    /// change.
    /// </summary>
    private readonly StackPanel _detay;
    /// <summary>
    /// Empty-state panel that sits over the grid in the same Panel; Goster makes exactly one of the
    /// two visible.
    /// </summary>
    private readonly StackPanel _bos;

    /// <summary>
    /// Order matters here: the controls and their handlers are wired first, Goster([]) then shows
    /// an empty state, and the first real load waits for Opened.
    /// </summary>
    public DenetimKayitlariDialog(Kabuk kabuk)
        : base(kabuk, "Rapor.DenetimKayitlari", "History", 1240, 720)
    {
        _aralik = new TarihAraligiKutusu
        {
            Width = 320,
            Buyuk = true,
            VerticalAlignment = VerticalAlignment.Center
        };
        _izgara = new TbDataGrid
        {
            ShowFooter = false,
            IsReadOnly = true,
            Density = GridDensity.Compact,
            AutoWidth = true
        };
        _detay = new StackPanel { Spacing = 10 };

        MinWidth = 1000;
        MinHeight = 520;

        // --- Izgara ---
        _izgara.Columns =
        [
            GridColumnFactory.For<DenetimSatiri>("tarih", Loc.Get("Ekstre.Tarih"), s => s.Zaman.ToString("dd.MM.yyyy", RaporBicimi.Tr), width: 100),
            GridColumnFactory.For<DenetimSatiri>("saat", Loc.Get("Denetim.Saat"), s => s.Zaman.ToString("HH:mm:ss", CultureInfo.InvariantCulture), width: 95),
            GridColumnFactory.For<DenetimSatiri>("islem", Loc.Get("Denetim.Islem"), s => s.IslemAdi, width: 125, conditional: s => IslemTonu(s.Islem)),
            GridColumnFactory.For<DenetimSatiri>("varlik", Loc.Get("Denetim.KayitTuru"), s => s.VarlikAdi, width: 150),
            GridColumnFactory.For<DenetimSatiri>("kayit", Loc.Get("Denetim.Kayit"), s => s.Ozet, width: 180),
            GridColumnFactory.For<DenetimSatiri>("kullanici", Loc.Get("Denetim.Kullanici"), s => s.KullaniciAdi, width: 110),
            GridColumnFactory.For<DenetimSatiri>("aktor", Loc.Get("Denetim.Aktor"), s => s.AktorAdi, width: 90)
        ];
        // Overrides the font size resource for the grid only, so other controls keep the theme's
        // value.
        _izgara.Resources["Tb.FontSize.M"] = 15d;
        // A cleared selection passes null, which DetayGoster shows as the no-selection message.
        _izgara.PropertyChanged += (_, e) =>
        {
            if (e.Property == TbDataGrid.SelectedItemProperty)
                DetayGoster(_izgara.SelectedItem as DenetimSatiri);
        };

        // --- Araç çubuğu ---
        TarihAraligi varsayilan = TarihAraliklari.OnAyar(TarihOnAyari.BuAy, DateOnly.FromDateTime(DateTime.Today));
        // The default range (this month) is written before the Degisti handler is attached, so
        // setting it cannot start a load.
        _aralik.Yaz(varsayilan.Baslangic, varsayilan.Bitis);
        _aralik.Degisti += () => _ = YukleAsync();

        _varlik = new ComboBox
        {
            HorizontalAlignment = HorizontalAlignment.Left,
            ItemTemplate = new FuncDataTemplate<string>((m, _) => new TextBlock
            {
                Text = m,
                FontSize = 16,
                FontWeight = FontWeight.Normal,
                VerticalAlignment = VerticalAlignment.Center
            })
        };
        _varlik.Classes.Add("kasaAlan");
        _islem = new HapSecici(DenetimKaydi.Islemler.Select(i => i.Ad).ToList(), true);
        // Index 0 is the "all record types" label, so combo index i maps to Varliklar[i - 1];
        // SeciliVarlik relies on this offset.
        _varlik.ItemsSource = new[] { Loc.Get("Denetim.TumKayitTurleri") }
            .Concat(DenetimKaydi.Varliklar.Select(v => v.Ad)).ToList();
        // Set before SelectionChanged is subscribed, so the initial selection triggers nothing.
        _varlik.SelectedIndex = 0;
        // Changes made while the window is not visible do not load, which avoids a request before
        // Opened.
        _varlik.SelectionChanged += (_, _) => { if (IsVisible) _ = YukleAsync(); };
        _islem.Degisti += () => _ = YukleAsync();

        // "Listele": Magnify + koyu zemin (Kasa.DegradeMaviKoyu + Kasa.Beyaz), kenarsız.
        Button yenile = KasaKaynak.EylemDugmesi(Loc.Get("PosEvraki.Listele"), "Magnify", false);
        // Removes the bordered style class so the button is drawn without a border on its dark
        // background.
        yenile.Classes.Remove("kenarli");
        KasaKaynak.Bagla(yenile, Button.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(yenile, Button.ForegroundProperty, "Kasa.Beyaz");
        yenile.Click += async (_, _) => await YukleAsync();
        // Only the combo box column is star-sized, so it absorbs the spare width while the date
        // box, the pills and the button keep their natural size.
        AracCubugu = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto"),
            ColumnSpacing = 8,
            Children =
            {
                _aralik, _varlik, _islem, yenile
            }
        };
        Grid.SetColumn(_varlik, 1);
        Grid.SetColumn(_islem, 2);
        Grid.SetColumn(yenile, 3);

        // --- Gövde ---
        _bos = new StackPanel
        {
            Spacing = 10,
            IsVisible = false,
            IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new TbIcon { IconKey = "History", Size = 40, HorizontalAlignment = HorizontalAlignment.Center, Opacity = 0.5 },
                new TextBlock { Text = Loc.Get("Denetim.Bos"), Opacity = 0.7, HorizontalAlignment = HorizontalAlignment.Center }
            }
        };

        Button csv = CubukDugmesi(Loc.Get("Rapor.Csv"), "FileDelimitedOutline");
        // Exports whatever rows the grid currently holds; the boolean chooses CSV (false) or Excel
        // (true).
        csv.Click += async (_, _) => await IzgarayiDisaAktarAsync(_izgara, false, "denetim-kayitlari");
        Button xlsx = CubukDugmesi(Loc.Get("Rapor.Excel"), "MicrosoftExcel");
        xlsx.Click += async (_, _) => await IzgarayiDisaAktarAsync(_izgara, true, "denetim-kayitlari");
        StackPanel disaAktarCubugu = new()
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            Margin = new Thickness(12, 10),
            Children =
            {
                csv, xlsx
            }
        };
        // Left card: the export buttons form the header bar, and the grid and the empty panel are
        // overlaid in the body.
        Border sol = Kart(disaAktarCubugu, new Panel
        {
            Children =
            {
                _izgara, _bos
            }
        });

        // Sağ kolon: seçili kaydın ayrıntısı.
        TextBlock baslik = new() { Text = Loc.Get("Denetim.Ayrinti"), FontSize = 16, FontWeight = FontWeight.Bold, Margin = new Thickness(16, 0), VerticalAlignment = VerticalAlignment.Center };
        Panel sagUst = new() { Height = 64, Children = { baslik } };
        ScrollViewer icerik = new() { Content = _detay, Padding = new Thickness(16, 12) };
        Border sag = Kart(sagUst, icerik);
        sag.Width = 380;
        sag.Margin = new Thickness(10, 0, 0, 0);
        // The right card is added to the DockPanel first and docked right, so the left card, added
        // last, fills the remaining width.
        DockPanel.SetDock(sag, Dock.Right);

        Govde.Content = new DockPanel { Children = { sag, sol } };

        // Esc = kapat (tünelde, ızgaradan önce yakalanır).
        AddHandler(KeyDownEvent, (_, e) =>
        {
            // Only a bare Escape closes the window; Shift+Esc and similar combinations pass
            // through. The tunnel route lets the window see the key before the grid can handle it.
            if (e.Key != Key.Escape || e.KeyModifiers != KeyModifiers.None)
                return;
            e.Handled = true;
            Close();
        }, RoutingStrategies.Tunnel, handledEventsToo: false);
        // Shows the empty state and the no-selection text until the first load finishes.
        Goster([]);
        Opened += (_, _) => _ = YukleAsync();
    }

    public TbDataGrid Izgara => _izgara;
    internal TarihAraligiKutusu Aralik => _aralik;
    internal HapSecici IslemSuzgeci => _islem;
    public StackPanel Detay => _detay;

    /// <summary>Süzgeçteki işlemin kodu.</summary>
    public int SeciliIslem => DenetimKaydi.Islemler[Math.Clamp(_islem.Secili, 0, DenetimKaydi.Islemler.Count - 1)].Deger;

    /// <summary>Seçili kayıt türü (tablo adı); seçim yoksa boş.</summary>
    public string SeciliVarlik => _varlik.SelectedIndex <= 0 ? "" : DenetimKaydi.Varliklar[_varlik.SelectedIndex - 1].Anahtar;

    /// <summary>Izgarayı gösterir (sınama ve ilk açılış burayla).</summary>
    public void Goster(IReadOnlyList<DenetimSatiri> satirlar)
    {
        // Rejects null; an empty list is the valid way to show the empty state.
        ArgumentNullException.ThrowIfNull(satirlar);
        _izgara.ItemsSource = satirlar;
        _bos.IsVisible = satirlar.Count == 0;
        _izgara.IsVisible = satirlar.Count > 0;
        // Writes the subtitle together with the row count.
        AltBaslikYaz(Loc.Get("Denetim.AltBaslik"), satirlar.Count);
        // Clears the detail because the previously selected record may not be in the new rows.
        DetayGoster(null);
    }

    private async Task YukleAsync()
    {
        // When offline, returns at once; the grid keeps its previous rows.
        if (!CevrimiciMi()) return;
        // The filter values are read before the await, so later changes to the controls cannot
        // affect this request.
        int islem = SeciliIslem;
        string varlik = SeciliVarlik;
        DateOnly bugun = DateOnly.FromDateTime(DateTime.Today);
        // Missing bounds default to the current month so far. For example, on the 18th with no
        // start date set, the start becomes the 1st of that month and the end becomes today.
        DateOnly bas = _aralik.Baslangic ?? new DateOnly(bugun.Year, bugun.Month, 1);
        DateOnly bit = _aralik.Bitis ?? bugun;
        await CalistirAsync(async () =>
        {
            IReadOnlyList<DenetimSatiri> satirlar = await Islemler.DenetimKayitlariAsync(islem, varlik, bas, bit);
            Goster(satirlar);
        });
    }

    /// <summary>İşlem sütununun tonu: Ekleme (1), Düzeltme (2), Silme (3).</summary>
    private static CellFormat? IslemTonu(int islem) => islem switch
    {
        1 => new CellFormat { Tone = CellTone.Success, IsBold = true },
        2 => new CellFormat { Tone = CellTone.Info, IsBold = true },
        3 => new CellFormat { Tone = CellTone.Danger, IsBold = true },
        _ => null
    };

    /// <summary>Sağ panel: seçili kaydın özeti + eski → yeni alan listesi.</summary>
    private void DetayGoster(DenetimSatiri? s)
    {
        // Every call starts from an empty panel, so repeated selections never stack old content.
        _detay.Children.Clear();
        if (s is null)
        {
            _detay.Children.Add(new TextBlock
            {
                Text = Loc.Get("Denetim.SecimYok"),
                Opacity = 0.7,
                FontSize = 15,
                TextWrapping = TextWrapping.Wrap
            });
            return;
        }
        _detay.Children.Add(new TextBlock
        {
            Text = $"{s.VarlikAdi} · {s.IslemAdi}",
            FontWeight = FontWeight.Bold,
            FontSize = 17,
            TextWrapping = TextWrapping.Wrap
        });
        _detay.Children.Add(new TextBlock
        {
            Text = $"{s.Zaman.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture)} · {s.KullaniciAdi} · {s.AktorAdi}",
            Opacity = 0.7,
            FontSize = 13,
            TextWrapping = TextWrapping.Wrap
        });
        // A record without field entries shows a message instead of any value boxes.
        if (s.Alanlar.Count == 0)
        {
            _detay.Children.Add(new TextBlock { Text = Loc.Get("Denetim.AlanYok"), Opacity = 0.7 });
            return;
        }
        foreach (DenetimAlani a in s.Alanlar)
        {
            // Eklemede yeni değer yeşil; silmede eski değer renksiz;
            // düzeltmede eski (kırmızı, üstü çizili) → yeni (yeşil).
            StackPanel sat = new() { Spacing = 4 };
            sat.Children.Add(new TextBlock { Text = a.Etiket, FontSize = 12, Opacity = 0.7 });
            // Insert (1) shows only the new value and delete (3) only the old one. Update, and any
            // other code, shows the old value struck through, then "→ new".
            switch (s.Islem)
            {
                case 1:
                    sat.Children.Add(Deger(a.Yeni, "Tb.Brush.Success"));
                    break;
                case 3:
                    sat.Children.Add(Deger(a.Eski, null));
                    break;
                default:
                    TextBlock eski = Deger(a.Eski, "Tb.Brush.Danger");
                    eski.TextDecorations = Avalonia.Media.TextDecorations.Strikethrough;
                    sat.Children.Add(eski);
                    sat.Children.Add(Deger($"→ {a.Yeni}", "Tb.Brush.Success"));
                    break;
            }
            Border kutu = new()
            {
                Child = sat,
                Padding = new Thickness(12, 10),
                CornerRadius = new CornerRadius(10),
                BorderThickness = new Thickness(1)
            };
            // Dynamic resource bindings make these brushes follow theme changes without rebuilding
            // the panel.
            kutu[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border");
            kutu[!Border.BackgroundProperty] = new DynamicResourceExtension("Kasa.Kart");
            _detay.Children.Add(kutu);
        }
        // A null brush leaves the foreground inherited, which gives the uncolored old value on
        // delete.
        static TextBlock Deger(string? metin, string? firca)
        {
            TextBlock t = new() { Text = metin, FontSize = 15, TextWrapping = TextWrapping.Wrap };
            if (firca is not null)
                t[!TextBlock.ForegroundProperty] = new DynamicResourceExtension(firca);
            return t;
        }
    }

    /// <summary>Üstte alt çizgili çubuk, altında içerik olan kenarlıklı kart.</summary>
    private static Border Kart(Control cubuk, Control icerik)
    {
        // The header strip has only a bottom border line, which separates the bar from the content
        // below it.
        Border ust = new()
        {
            BorderThickness = new Thickness(0, 0, 0, 1),
            Child = cubuk
        };
        ust[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border");
        DockPanel.SetDock(ust, Dock.Top);
        Border kart = new()
        {
            CornerRadius = new CornerRadius(10),
            ClipToBounds = true,
            BorderThickness = new Thickness(1)
        };
        kart[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border");
        kart[!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface");
        kart.Child = new DockPanel { Children = { ust, icerik } };
        return kart;
    }

    /// <summary>
    /// Gives the export buttons a fixed 44 height and a 90 minimum width, so they line up in the
    /// card's header bar.
    /// </summary>
    private static Button CubukDugmesi(string metin, string simge)
    {
        Button d = KasaKaynak.EylemDugmesi(metin, simge, false);
        d.Height = 44;
        d.MinWidth = 90;
        return d;
    }
}
