/*
 * Provides a modal form that creates or edits a stock voucher. The header fields (type, date,
 * stock location, note) write straight into one shared StokFisiFormu through their change
 * handlers. Lines come from scanning against a loaded catalog or from a product search dialog, and
 * are then edited in the grid. Every change runs through Tazele, which redraws counts and totals
 * and enables saving only after loading succeeded and at least one line exists. On open,
 * YukleAsync fetches locations and the catalog (and, when editing, the voucher itself) and
 * rebuilds the screen through Doldur. Accepting is intercepted so the save runs asynchronously;
 * KaydetAsync sets kaydedildi and calls Accept again, which then lets the dialog close.
 */
using System.Globalization;

using Avalonia;
using Avalonia.Controls;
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

using NorsaVio.ArkaOfis;
using NorsaVio.AnaEkran;
using NorsaVio.Bilesenler;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;

using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Stok fişi modalı — giriş ve çıkış fişi aynı form üstünde, fiş türüyle ayrılır.
/// Düzeltmede fiş türü değiştirilemez.
/// </summary>
public sealed class StokFisiFormDialog : ArkaOfisDialog
{
    /// <summary>StokYeriId sıfır demek varsayılan depo demek; listede "yok" değerli bir satır tutulmaz.</summary>
    private sealed record YerSecenegi(long Id, string Etiket);

    /// <summary>
    /// Header and summary text blocks; Tazele rewrites all of them from the form after every
    /// change.
    /// </summary>
    private readonly TextBlock kalem;
    /// <summary>
    /// Shares a panel with the grid; Tazele shows this instead of the grid while the voucher has no
    /// lines.
    /// </summary>
    private readonly TextBlock bos;
    private readonly TextBlock kalem_sayisi;
    private readonly TextBlock toplam_miktar;
    private readonly TextBlock genel_toplam;
    private readonly Button kaydet;
    /// <summary>
    /// Index 0 is receipt and index 1 is issue; the selection handler maps any index other than 1
    /// to Giris.
    /// </summary>
    private readonly ComboBox tur = new() { HorizontalAlignment = HorizontalAlignment.Stretch };
    private readonly TarihKutusu tarih = new() { HorizontalAlignment = HorizontalAlignment.Stretch };
    private readonly ComboBox yer = new() { HorizontalAlignment = HorizontalAlignment.Stretch };
    private readonly TextBox not = new();
    private readonly AlanSecimliKutu alan = new() { Width = 380 };
    private readonly TbDataGrid izgara;
    /// <summary>
    /// Null for a new voucher; when set, its Uid is used to re-fetch the full voucher and its
    /// DocNum to build the title.
    /// </summary>
    private readonly StockVoucher? duzeltilecek;
    /// <summary>
    /// Starts as an empty voucher for today so the handlers and Tazele have an object before Doldur
    /// replaces it wholesale.
    /// </summary>
    private StokFisiFormu form = StokFisiFormu.Yeni(DateOnly.FromDateTime(DateTime.Today));
    /// <summary>
    /// Stays empty until YukleAsync finishes, so scans before then never match.
    /// </summary>
    private IReadOnlyList<StokFisiUrunu> katalog = [];
    /// <summary>
    /// Set only when every load step succeeded; it gates the save buttons in Tazele.
    /// </summary>
    private bool yuklendi;
    /// <summary>
    /// Set after a successful save so the second Accept passes through and a repeated save is
    /// ignored.
    /// </summary>
    private bool kaydedildi;

    /// <summary>
    /// Duzeltilecek verilirse fiş düzenlenir; yoksa yeni fiş açılır.
    /// </summary>
    public StokFisiFormDialog(Kabuk kabuk, StockVoucher? duzeltilecek)
        : base(kabuk, "StokFis.Form.Baslik", 1200, 720)
    {
        this.duzeltilecek = duzeltilecek;
        // Set first because the title, the OK text and the type lock below all depend on it.
        Duzeltme = duzeltilecek is not null;
        if (Duzeltme)
        {
            Title = Loc.Format("StokFis.Form.DuzeltBaslik", duzeltilecek!.DocNum);
        }

        Description = null;
        Buttons = DialogButtons.OKCancel;
        // The built-in footer is hidden and its own buttons are placed in the bottom bar, but
        // OKText is still set because the save button's label reads it.
        IsFooterVisible = false;
        OKText = Loc.Get(Duzeltme ? "StokFis.Guncelle" : "StokFis.Kaydet");
        CancelText = Loc.Get("StokFis.Vazgec");
        MinWidth = 960;
        MinHeight = 600;

        tur.ItemsSource = new[] { Loc.Get("StokFis.Tur.Giris"), Loc.Get("StokFis.Tur.Cikis") };
        tur.SelectedIndex = 0;

        // The voucher type is locked when editing.
        tur.IsEnabled = !Duzeltme;

        // The handler reads the field form at event time, so it keeps working after Doldur swaps
        // in a new form object.
        tur.SelectionChanged += (_, _) => form.Giris = tur.SelectedIndex != 1;

        tarih.Degisti += () =>
        {
            // Only a valid date overwrites the form; a cleared box leaves the previous date in
            // place.
            if (tarih.Tarih is DateOnly t)
            {
                form.Tarih = t;
            }
        };

        yer.DisplayMemberBinding = new Avalonia.Data.Binding(nameof(YerSecenegi.Etiket));
        // A null selection writes 0, the default depot; Doldur caches the id before replacing the
        // items for this reason.
        yer.SelectionChanged += (_, _) => form.StokYeriId = (yer.SelectedItem as YerSecenegi)?.Id ?? 0;
        // Holds only the default depot until Doldur supplies the real locations.
        yer.ItemsSource = new[] { new YerSecenegi(0, Loc.Get("StokFis.VarsayilanDepo")) };
        yer.SelectedIndex = 0;

        not.TextChanged += (_, _) => form.Not = not.Text ?? "";

        // Gives these inputs the shared form style and a local font size override.
        foreach (Control control in new Control[] { tur, yer, not })
        {
            control.Classes.Add("kasaFormAlan");
            control.Resources["Tb.FontSize.M"] = 15.0;
        }

        Grid alanlar = new()
        {
            ColumnDefinitions = new ColumnDefinitions("*,*,*,*"),
            ColumnSpacing = 16,
            Margin = new Thickness(20, 16, 20, 20),
        };

        Control[] alanBilgisi =
        {
            Alan("StokFis.FisTuru", tur, true),
            Alan("StokFis.Tarih", tarih, false),
            Alan("StokFis.StokYeri", yer, false),
            Alan("StokFis.FisNotu", not, false),
        };

        // Field i goes into column i; the four star columns match the four fields.
        for (int i = 0; i < alanBilgisi.Length; i++)
        {
            Grid.SetColumn(alanBilgisi[i], i);
            alanlar.Children.Add(alanBilgisi[i]);
        }

        Border alanKarti = Kart(KartBasligi("SwapVertical", Loc.Get("StokFis.FisBilgileri"), null, null), alanlar);
        alanKarti.Margin = new Thickness(0, 0, 0, 16);
        DockPanel.SetDock(alanKarti, Dock.Top);

        alan.Secenekler =
        [
            Loc.Get("StokFis.Alan.Barkod"),
            Loc.Get("StokFis.Alan.UrunKodu"),
            Loc.Get("StokFis.Alan.UreticiKodu"),
        ];
        alan.PlaceholderText = Loc.Get("StokFis.OkutIpucu");
        // The scanned text goes to Okut; its bool result is not used here.
        alan.Okutuldu += m => Okut(m);

        Button urun_bul = FormDugmesi(Loc.Get("StokFis.UrunAra"), "Magnify");
        urun_bul.Click += async (_, _) => await UrunAraAsync();

        Button satiri_at = FormDugmesi(Loc.Get("StokFis.SatiriKaldir"), "Close");
        satiri_at.Click += async (_, _) => await SatiriKaldirAsync();

        StackPanel tepe = new()
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            VerticalAlignment = VerticalAlignment.Center,
            Children = { alan, urun_bul, satiri_at },
        };

        // Quantity and price edits go through Ondalik, where a false return keeps the cell's old
        // value; the note column accepts any text.
        izgara = new TbDataGrid
        {
            ShowFooter = false,
            IsReadOnly = false,
            Density = GridDensity.Compact,
            Columns = new GridColumn[]
            {
                GridColumnFactory.For<StokFisiSatiri>("barkod", Loc.Get("StokFis.Sutun.Barkod"), s => s.Barkod.Length > 0 ? s.Barkod : "—", width: 150),
                GridColumnFactory.For<StokFisiSatiri>("kod", Loc.Get("StokFis.Sutun.UrunKodu"), s => s.UrunKod, width: 120),
                GridColumnFactory.For<StokFisiSatiri>("ad", Loc.Get("StokFis.Sutun.UrunAdi"), s => s.UrunAd, width: 260),
                GridColumnFactory.For<StokFisiSatiri>("miktar", Loc.Get("StokFis.Sutun.Miktar"), s => s.Miktar, kind: ColumnKind.Number, width: 100, decimals: 3,
                    setter: (s, m) => Ondalik(m, false, v => s.Miktar = v ?? 0)),
                GridColumnFactory.For<StokFisiSatiri>("birim", Loc.Get("StokFis.Sutun.Birim"), s => s.Birim.Length > 0 ? s.Birim : "—", width: 80),
                GridColumnFactory.For<StokFisiSatiri>("fiyat", Loc.Get("StokFis.Sutun.Fiyat"), s => s.Fiyat, kind: ColumnKind.Number, width: 110, decimals: 4,
                    setter: (s, m) => Ondalik(m, true, v => s.Fiyat = v)),
                GridColumnFactory.For<StokFisiSatiri>("tutar", Loc.Get("StokFis.Sutun.Tutar"), s => s.Tutar, kind: ColumnKind.Money, width: 120,
                    conditional: _ => new CellFormat { IsBold = true }),
                GridColumnFactory.For<StokFisiSatiri>("not", Loc.Get("StokFis.Sutun.SatirNotu"), s => s.SatirNotu, width: 180, setter: (s, m) => { s.SatirNotu = m; return true; }),
            },
        };

        izgara.Resources["Tb.FontSize.M"] = 14.0;
        // Any accepted cell edit can change totals, so the summary is redrawn.
        izgara.CellEdited += (_, _) => Tazele();

        bos = new TextBlock
        {
            Text = Loc.Get("StokFis.BosSatir"),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            TextAlignment = TextAlignment.Center,
            TextWrapping = TextWrapping.Wrap,
            Opacity = 0.7,
            FontSize = 14,
        };

        kalem = new TextBlock { FontSize = 12, Opacity = 0.7 };
        // The card header carries the line-count text and, at its right, the scan and search
        // toolbar.
        Border satir_karti = Kart(
            KartBasligi("PackageVariantClosed", Loc.Get("StokFis.Hareket"), kalem, tepe),
            new Panel { Children = { izgara, bos } });

        StackPanel ozet = new()
        {
            Orientation = Orientation.Horizontal,
            Spacing = 24,
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                OzetParcasi("StokFis.OzetKalem", kalem_sayisi = new TextBlock { FontSize = 15, FontWeight = FontWeight.Bold, FontFamily = UrunDetayPaneli.Mono, VerticalAlignment = VerticalAlignment.Center }),
                OzetParcasi("StokFis.OzetToplamMiktar", toplam_miktar = new TextBlock { FontSize = 15, FontWeight = FontWeight.Bold, FontFamily = UrunDetayPaneli.Mono, VerticalAlignment = VerticalAlignment.Center }),
            },
        };

        TextBlock genel_etiket = new()
        {
            Text = Loc.Get("StokFis.OzetGenelToplam"),
            FontSize = 14,
            Opacity = 0.7,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 4, 0),
        };

        // Closes without saving; the Escape handler below does the same.
        Button vazgec = FormDugmesi(Loc.Get("StokFis.Vazgec"), "Close");
        vazgec.Click += (_, _) => Dismiss();
        genel_toplam = new TextBlock
        {
            FontSize = 26,
            FontWeight = FontWeight.Bold,
            FontFamily = UrunDetayPaneli.Mono,
            VerticalAlignment = VerticalAlignment.Center,
        };

        // Starts disabled and is enabled only by Tazele. The click goes through TryAccept so the
        // Accepting handler runs.
        kaydet = KasaKaynak.EylemDugmesi(OKText ?? "", "Plus", onay: true);
        kaydet.Height = 44;
        kaydet.IsEnabled = false;
        kaydet.Click += (_, _) => TryAccept();

        // Column 0 is star-sized and holds the summary (it has no explicit column), which pushes
        // the total and buttons to the right.
        Grid alt = new()
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto,Auto"),
            ColumnSpacing = 12,
            Margin = new Thickness(0, 16, 0, 0),
        };

        Grid.SetColumn(genel_etiket, 1);
        Grid.SetColumn(genel_toplam, 2);
        Grid.SetColumn(vazgec, 3);
        Grid.SetColumn(kaydet, 4);
        alt.Children.Add(ozet);
        alt.Children.Add(genel_etiket);
        alt.Children.Add(genel_toplam);
        alt.Children.Add(vazgec);
        alt.Children.Add(kaydet);
        DockPanel.SetDock(alt, Dock.Bottom);

        // The line card is added last so the DockPanel gives it the space left between the top and
        // bottom docks.
        Govde.Content = new DockPanel
        {
            Children = { alanKarti, alt, satir_karti },
        };

        // Tunnel routing sees Escape before focused children such as a grid editor; Escape with
        // any modifier is let through.
        AddHandler(KeyDownEvent, (_, e) =>
        {
            if (e.Key != Key.Escape || e.KeyModifiers != KeyModifiers.None)
            {
                return;
            }

            e.Handled = true;
            Dismiss();
        }, RoutingStrategies.Tunnel);

        // Puts the default depot, an empty grid and zero totals on screen before the server data
        // arrives.
        Doldur(form, [], []);

        // The first Accept is cancelled and starts the save. KaydetAsync calls Accept again after
        // setting kaydedildi, and that pass returns without cancelling, so the dialog closes.
        Accepting += (_, e) =>
        {
            if (kaydedildi)
            {
                return;
            }

            e.Cancel = true;
            _ = KaydetAsync();
        };

        // Focus goes to the scan box first; loading runs without being awaited.
        Opened += (_, _) =>
        {
            alan.Kutu.Focus();
            _ = YukleAsync();
        };
    }

    /// <summary>Kaydedilen fiş — modal tamam basıp kapandığında dolu.</summary>
    public StockVoucher? Sonuc { get; private set; }

    /// <summary>Fiş düzenleme moduyla açıldıysa doğru.</summary>
    public bool Duzeltme { get; }

    /// <summary>Fişin form nesnesi.</summary>
    public StokFisiFormu Form => form;

    /// <summary>Satır ızgarası.</summary>
    public TbDataGrid Izgara => izgara;

    /// <summary>Fiş türü kutusu.</summary>
    public ComboBox Tur => tur;

    /// <summary>Okutma ve arama alanı şeridi.</summary>
    public AlanSecimliKutu AramaAlani => alan;

    /// <summary>Tarih kutusu.</summary>
    internal TarihKutusu TarihKutusu => tarih;

    /// <summary>Formu, kataloğu ve stok yerlerini ekrana yazar.</summary>
    public void Doldur(StokFisiFormu form, IReadOnlyList<StokFisiUrunu> katalog, IReadOnlyList<StokYeri> yerler)
    {
        // Form and locations are required, while a null catalog becomes an empty one.
        ArgumentNullException.ThrowIfNull(form);
        ArgumentNullException.ThrowIfNull(yerler);
        this.form = form;
        this.katalog = katalog ?? [];

        // The default depot, with id 0, is always first.
        List<YerSecenegi> secenekler =
        [
            new YerSecenegi(0, Loc.Get("StokFis.VarsayilanDepo")),
            .. yerler.Select(y => new YerSecenegi(y.Id, y.Etiket)),
        ];

        // Fiş silinmiş bir depoda yapıldıysa o depo listede yoktur; "yok" sanılıp elle seçimsiz
        // kaydedilirse fiş özgün depodan varsayılana taşınırdı.
        if (form.StokYeriId > 0 && secenekler.All(s => s.Id != form.StokYeriId))
        {
            // The id itself is used as the label, e.g. locations 3 and 5 with a form depot of 9
            // give the options 0, 3, 5 and "9".
            secenekler.Add(new YerSecenegi(form.StokYeriId, form.StokYeriId.ToString(CultureInfo.InvariantCulture)));
        }

        // Cached because replacing ItemsSource can clear the selection, and the handler then
        // writes 0 into form.StokYeriId.
        long stokYeri = form.StokYeriId;
        yer.ItemsSource = secenekler;
        // After the step above, a match exists for id 0 and for any positive id.
        yer.SelectedItem = secenekler.First(s => s.Id == stokYeri);

        // Setting the controls fires their handlers, which write the same values back into the new
        // form.
        tur.SelectedIndex = form.Giris ? 0 : 1;
        tarih.Tarih = form.Tarih;
        not.Text = form.Not;
        // The grid shows form.Satirlar itself, so edits and removals change the form directly, and
        // changes to the list need izgara.Refresh.
        izgara.ItemsSource = form.Satirlar;
        Tazele();
    }

    /// <summary>
    /// Alanda seçili aramaya göre okutmayı yürütür. Boşsa hiçbir şey yapmaz; eşleşme yoksa
    /// kullanıcıyı uyarır.
    /// </summary>
    /// <returns>Satır fişe eklendiyse doğru.</returns>
    public bool Okut(string metin)
    {
        string aranan = (metin ?? "").Trim();
        if (aranan.Length == 0)
        {
            return false;
        }

        // A missing selection (-1) is clamped to 0, the first search field.
        StokFisAramaAlani alan_turu = (StokFisAramaAlani)Math.Max(0, alan.SeciliIndex);
        if (StokFisiFormu.Bul(katalog, alan_turu, aranan) is not { } urun)
        {
            // The text stays in the box so the user can correct it; the band names both the text
            // and the field searched.
            Band.Show(Loc.Format("StokFis.Eslesmedi", aranan, alan.SeciliAd), MessageSeverity.Warning);
            return false;
        }

        Ekle(urun);
        // The box is cleared and refocused so the next scan can follow at once.
        alan.Kutu.Text = "";
        alan.Kutu.Focus();
        return true;
    }

    private void Ekle(StokFisiUrunu urun)
    {
        // The row returned by the form is the one selected in the grid below.
        StokFisiSatiri satir = form.UrunEkle(urun);

        // Closes any earlier warning, such as a failed scan.
        Band.IsOpen = false;
        izgara.Refresh();
        izgara.SelectedItem = satir;
        Tazele();
    }

    private async Task UrunAraAsync()
    {
        // The shell's product list is preferred. If it is missing or empty, summaries are built
        // from the voucher catalog, with the fields it lacks set to zero, empty or fixed flags.
        IReadOnlyList<UrunOzeti>? katalog_urunler = Kabuk?.Katalog.Urunler();
        IReadOnlyList<UrunOzeti> havuz = katalog_urunler is { Count: > 0 } hazir
            ? hazir
            : this.katalog.Select(k => new UrunOzeti(
                k.Uid, k.Id, 0, k.Kod, k.Ad, k.Barkod, "", "",
                0, 0, k.Birim, 0, "", false, true)).ToList();

        // The dialog opens with whatever is already typed in the scan box.
        NorsaVio.Satis.UrunAraDialog dialog = new(Kabuk, havuz, fiyatGor: false, alan.Kutu.Text ?? "")
        {
            Title = Loc.Get("StokFis.UrunAraBaslik"),
            OKText = Loc.Get("StokFis.FiseEkle"),
        };

        // A product counts as chosen only when the dialog was accepted and has a selection.
        UrunOzeti? secilen = await dialog.ShowDialogAsync(this) && dialog.Secilen is { } s
            ? s
            : null;

        if (secilen is null)
        {
            alan.Kutu.Focus();
            return;
        }

        // The pick is matched by Uid against the voucher catalog; only catalog products can become
        // lines.
        if (this.katalog.FirstOrDefault(k => k.Uid == secilen.Uid) is { } urun)
        {
            Ekle(urun);
            // The box is cleared only when a line was added.
            alan.Kutu.Text = "";
        }
        else
        {
            // Ortak arama listesi yerel ürün paketinden gelir; fiş kataloğu sunucudan yüklenir.
            // Yerel pakette olup sunucu kataloğunda olmayan ürün buraya düşer — sessizce yutmak
            // yerine ne olduğunu söylüyoruz.
            Band.Show(Loc.Get("StokFis.KatalogdaYok"), MessageSeverity.Warning);
        }

        alan.Kutu.Focus();
    }

    /// <summary>
    /// Returns a Task so the click handler can await it, though all the work is synchronous.
    /// </summary>
    private Task SatiriKaldirAsync()
    {
        if (!SecimVarMi(izgara.SelectedItem))
        {
            return Task.CompletedTask;
        }

        if (izgara.SelectedItem is not StokFisiSatiri satir)
        {
            return Task.CompletedTask;
        }

        // Removes the row from the form's own list, which the grid also shows, hence the refresh.
        form.Satirlar.Remove(satir);
        izgara.Refresh();
        Tazele();
        return Task.CompletedTask;
    }

    private void Tazele()
    {
        // Turkish formatting uses "." for thousands and "," for decimals: 1234.5 with "#,0.###"
        // becomes "1.234,5", with up to three decimals and trailing zeros dropped.
        CultureInfo tr = CultureInfo.GetCultureInfo("tr-TR");
        int adet = form.Satirlar.Count;

        kalem.Text = Loc.Format("StokFis.KalemSayisi", adet.ToString(CultureInfo.InvariantCulture));
        bos.IsVisible = adet == 0;
        izgara.IsVisible = adet > 0;
        kalem_sayisi.Text = adet.ToString(CultureInfo.InvariantCulture);
        toplam_miktar.Text = form.ToplamMiktar.ToString("#,0.###", tr);
        genel_toplam.Text = Para(form.GenelToplam);
        // Saving needs both a finished load and at least one line. The state is copied to kaydet
        // because the built-in footer is hidden.
        IsOKEnabled = yuklendi && adet > 0;
        kaydet.IsEnabled = IsOKEnabled;
    }

    private static StackPanel OzetParcasi(string anahtar, TextBlock deger) => new()
    {
        Orientation = Orientation.Horizontal,
        Spacing = 6,
        Children =
        {
            new TextBlock { Text = Loc.Get(anahtar), FontSize = 14, Opacity = 0.7, VerticalAlignment = VerticalAlignment.Center },
            deger,
        },
    };

    private static Button FormDugmesi(string metin, string simge)
    {
        Button dugme = KasaKaynak.EylemDugmesi(metin, simge);
        dugme.Height = 44;
        dugme.MinWidth = 120;
        return dugme;
    }

    /// <summary>Renk bloklu kart başlığı — ikon, başlık, alt satır ve sağ tarafa eylem dizilir.</summary>
    private static Control KartBasligi(string simge, string baslik, TextBlock? alt, Control? sag)
    {
        Border rozet = new()
        {
            Width = 40,
            Height = 40,
            CornerRadius = new CornerRadius(10),
            Child = new TbIcon
            {
                IconKey = simge,
                Size = 20,
                [!TbIcon.ForegroundProperty] = new DynamicResourceExtension("Tb.Brush.Accent"),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            },
        };

        // Theme brushes are bound as dynamic resources so a theme change restyles the card header.
        rozet[!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.AccentSubtle");

        StackPanel baslik_govdesi = new() { VerticalAlignment = VerticalAlignment.Center };
        baslik_govdesi.Children.Add(new TextBlock { Text = baslik, FontSize = 17, FontWeight = FontWeight.SemiBold });
        if (alt is not null)
        {
            baslik_govdesi.Children.Add(alt);
        }

        // The badge sits in column 0, the title in column 1 and the optional action in the star
        // column 2.
        Grid grid = new() { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto"), ColumnSpacing = 12 };
        Grid.SetColumn(baslik_govdesi, 1);
        grid.Children.Add(rozet);
        grid.Children.Add(baslik_govdesi);

        if (sag is not null)
        {
            Grid.SetColumn(sag, 2);
            sag.Margin = new Thickness(12, 0, 0, 0);
            sag.HorizontalAlignment = HorizontalAlignment.Left;
            grid.Children.Add(sag);
        }

        Border satir = new() { Padding = new Thickness(20, 14), BorderThickness = new Thickness(0, 0, 0, 1) };
        satir[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border");
        satir.Child = grid;
        return satir;
    }

    private static Border Kart(Control baslik, Control icerik)
    {
        // The header docks to the top and the content fills the rest of the card.
        DockPanel.SetDock(baslik, Dock.Top);
        Border kart = new()
        {
            CornerRadius = new CornerRadius(14),
            BorderThickness = new Thickness(1),
            ClipToBounds = true,
            BoxShadow = BoxShadows.Parse("0 1 3 0 #140F172A"),
            Child = new DockPanel { Children = { baslik, icerik } },
        };

        kart[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border");
        kart[!Border.BackgroundProperty] = new DynamicResourceExtension("Kasa.Kart");
        return kart;
    }

    /// <summary>
    /// Düzenleme ızgarasından gelen metin sayı yapılır. Boş ve bosOlur demekse devam eder;
    /// bozuksa ya da eksiyse false döner ve hücre eski değerinde kalır.
    /// </summary>
    private static bool Ondalik(string? metin, bool bosOlur, Action<decimal?> yaz)
    {
        // Empty text is rejected for quantity, while for price it writes null and is accepted.
        if (string.IsNullOrWhiteSpace(metin))
        {
            if (!bosOlur)
            {
                return false;
            }

            yaz(null);
            return true;
        }

        try
        {
            // Only ArgumentException from the parser is treated as bad input; other exceptions
            // propagate.
            decimal deger = Uygulama.Aktarim.KartAktarimi.ParaCoz(metin);
            // Zero is accepted but negatives are not: "-2" returns false and the cell keeps its
            // old value.
            if (deger < 0)
            {
                return false;
            }

            yaz(deger);
            return true;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    private async Task YukleAsync()
    {
        // With no connection or shell nothing loads, yuklendi stays false and saving stays
        // disabled.
        if (!CevrimiciMi() || Kabuk is null)
        {
            return;
        }

        IReadOnlyList<StokYeri> yerler = [];
        IReadOnlyList<StokFisiUrunu> katalog = [];
        // A user without a store id asks for locations with store 0.
        long magaza = Kabuk.Kullanici?.HasStoreId == true ? Kabuk.Kullanici.StoreId : 0;

        // API hatası Calistir'da kullanıcıya mesaj olarak çıkar; iki çağrı ayrı tutulmaz çünkü
        // biri düşünce diğeri de işe yaramaz.
        bool tamam = await CalistirAsync(async () =>
        {
            try
            {
                // Each list is assigned only after its call returns, so a failure keeps whatever
                // was fetched before it.
                IReadOnlyList<StokYeri> y = await Islemler.StokYerleriAsync(magaza);
                yerler = y;
                IReadOnlyList<StokFisiUrunu> k = await Islemler.StokFisUrunleriAsync();
                katalog = k;
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                // The localized message wraps the original exception; OutOfMemoryException is not
                // wrapped.
                throw new InvalidOperationException(Loc.Format("StokFis.KatalogYuklenemedi", ex.Message), ex);
            }
        });

        DateOnly bugun = DateOnly.FromDateTime(DateTime.Today);
        if (duzeltilecek is null)
        {
            // A new voucher is reset to today even if the load failed, and it can be saved only if
            // the load succeeded.
            Doldur(StokFisiFormu.Yeni(bugun), katalog, yerler);
            yuklendi = tamam;
            Tazele();
            return;
        }

        // Depolar ve katalog önce yazılır; fişin satırları aşağıda gelir.
        Doldur(form, katalog, yerler);

        bool fisYuklendi = await CalistirAsync(async () =>
        {
            StockVoucher fis;
            try
            {
                fis = await Islemler.StokFisGetirAsync(duzeltilecek.Uid);
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                throw new InvalidOperationException(Loc.Format("StokFis.SatirlarYuklenemedi", ex.Message), ex);
            }

            // A null voucher is treated as a failure, so the edit cannot be saved.
            if (fis is null)
            {
                throw new InvalidOperationException(Loc.Get("StokFis.FisOkunamadi"));
            }

            // The form is rebuilt from the fetched voucher and the catalog, which replaces the
            // placeholder from the earlier Doldur.
            Doldur(StokFisiFormu.Duzelt(fis, katalog, bugun), katalog, yerler);
        });

        // Both the lists and the voucher must have loaded; otherwise Tazele keeps saving disabled.
        yuklendi = tamam && fisYuklendi;
        Tazele();
    }

    private async Task KaydetAsync()
    {
        // A second save after success is ignored, and nothing is sent while offline.
        if (kaydedildi || !CevrimiciMi())
        {
            return;
        }

        // Validation problems are shown in the band and nothing is sent.
        if (form.KayitHatasi() is { } hata)
        {
            Band.Show(hata, MessageSeverity.Warning);
            return;
        }

        StockVoucherInput girdi = form.Girdi();
        StockVoucher? fis = null;

        // Satırlı belge — API satırları aynı istekte alır; ayrıca satır kaydı yok. Düzeltmede
        // kimlik fişten gelir, oluştururken yönle.
        if (!await TekYazimAsync(async () => fis = form.DuzeltilenUid is { } uid
            ? await Islemler.StokFisGuncelleAsync(uid, girdi)
            : await Islemler.StokFisOlusturAsync(form.Giris, girdi)))
        {
            // On failure the dialog stays open and kaydedildi stays false, so the user can try
            // again.
            return;
        }

        // Sonuc is set before Accept so the caller can read it once the dialog closes.
        Sonuc = fis;
        kaydedildi = true;
        Accept();
    }
}
