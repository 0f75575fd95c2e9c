/*
 * Builds the back-office product detail view as a DockPanel with five tabs (general, prices,
 * units, barcodes, movements) and an image gallery under the general tab. The constructor only
 * builds controls and writes the general fields from the product summary. The caller then runs
 * HepsiniYukleAsync, which fetches the full product card and, when the window is online, reads
 * price tiers, units, auxiliary barcodes, gallery images and stock movements through the window's
 * server operations. Each data set lives in a private list field, and its own ...Yaz method
 * redraws it whenever the list is reread. Unit, barcode and image edits go to the server and then
 * reread the affected lists rather than patching them locally. Unit and barcode edits also set
 * Degisti so the owner can tell that something changed.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Ortak;
using NorsaVio.Uygulama.Sunucu;
using CultureInfo = System.Globalization.CultureInfo;
using TicariUrun = ZalvoTro.Sozlesme.V1.Product;
using UrunOzeti = NorsaVio.Uygulama.Senkron.UrunOzeti;

namespace NorsaVio.ArkaOfis;

/// <summary>Arka ofis ürün detayı: Genel, Fiyatlar, Birimler, Barkodlar ve
/// Hareketler sekmeleri. Hareketler ızgarası DataGrid; küçük özet tabloları
/// WebTablo. Başlık istenirse dışarıda çizilir (baslikDisarida).</summary>
public sealed class UrunDetayPaneli : DockPanel
{
    /// <summary>
    /// _pencere supplies the server operations (Islemler), the online check, the CalistirAsync
    /// wrapper with its message band, and the shell (Kabuk) for catalog data and the uploader.
    /// </summary>
    private readonly ArkaOfisDialog _pencere;
    private readonly UrunOzeti _urun;
    private readonly string _kategoriAdi;
    /// <summary>
    /// Read once in the constructor from the shell context's GrupUyesi flag. When true, the unit
    /// and barcode input rows and all delete buttons are disabled, and every unit or barcode edit
    /// method returns early.
    /// </summary>
    private readonly bool _kilitli;
    private readonly SekmeSeridi _sekmeler = new();
    /// <summary>
    /// Four equal columns; GeneliYaz fills them row by row and rebuilds the row definitions on each
    /// call.
    /// </summary>
    private readonly Grid _genelAlanlar = new() { ColumnDefinitions = new ColumnDefinitions("*,*,*,*") };
    /// <summary>
    /// Stays null until HepsiniYukleAsync fetches it. Until then, or if that fetch fails, the
    /// general and price tabs fall back to the summary or show dashes.
    /// </summary>
    private TicariUrun? _kart;

    private readonly ContentControl _kartFiyatlari = new();
    /// <summary>
    /// Unlike its neighbours this holder is assigned in the constructor; like the unit, barcode and
    /// gallery holders it starts with the loading text.
    /// </summary>
    private readonly ContentControl _fiyatKayitlari;
    private readonly ContentControl _birimTablosu = new() { Content = Yukleniyor() };
    private readonly ContentControl _barkodTablosu = new() { Content = Yukleniyor() };
    private readonly ContentControl _galeriIcerik = new() { Content = Yukleniyor() };
    /// <summary>
    /// GaleriyiYaz swaps this text depending on whether the card has a main image URL.
    /// </summary>
    private readonly TextBlock _galeriNotu = Not(Loc.Get("UrunDetayPaneli.GaleriNotuBos"));
    private readonly Button _gorselYukle;
    private readonly TextBox _yeniBirim = new() { HorizontalAlignment = HorizontalAlignment.Stretch };
    private readonly TextBox _yeniCarpan = new() { Width = 140 };
    private readonly TextBox _yeniBarkod = new() { HorizontalAlignment = HorizontalAlignment.Stretch, FontFamily = Mono };
    /// <summary>
    /// Holds BirimSecenegi items rebuilt by BarkodTablosunuYaz; the selected item decides whether
    /// _barkodCarpimi is editable and what it contains.
    /// </summary>
    private readonly ComboBox _barkodBirimi = new() { Width = 200 };
    private readonly TextBox _barkodCarpimi = new() { Width = 140, HorizontalContentAlignment = HorizontalAlignment.Right, FontFamily = Mono };
    /// <summary>
    /// Visible only while a unit not yet defined on the product is selected for a new barcode.
    /// </summary>
    private readonly TextBlock _yeniBirimNotu = new() { FontSize = 11, IsVisible = false, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) };
    private readonly WebIzgara _hareketIzgarasi;
    private readonly TarihAraligiKutusu _aralik = new() { Width = 300, Buyuk = true, VerticalAlignment = VerticalAlignment.Center, YerTutucu = Loc.Get("TarihAraligi.Aralik") };

    /// <summary>
    /// These lists start empty and the load methods replace them wholesale. The table writers only
    /// read them.
    /// </summary>
    private IReadOnlyList<FiyatKatmani> _fiyatlar = [];
    private IReadOnlyList<UrunBirimi> _birimler = [];
    private IReadOnlyList<YardimciBarkod> _yardimcilar = [];
    /// <summary>
    /// Derived from _birimler by UrunBirimKurallari.Gruplar, so it must be recomputed whenever
    /// _birimler is reread.
    /// </summary>
    private IReadOnlyList<UrunBirimGrubu> _gruplar = [];
    private IReadOnlyList<UrunGorseli> _gorseller = [];
    /// <summary>
    /// Name of the unit group whose delete button is armed for a second, confirming click; null
    /// means no group is armed.
    /// </summary>
    private string? _silmeOnayi;
    /// <summary>
    /// Blocks a second gallery upload, delete or reorder while one is running. Each gallery action
    /// sets it and clears it in a finally block.
    /// </summary>
    private bool _gorselMesgul;

    public UrunDetayPaneli(ArkaOfisDialog pencere, UrunOzeti urun, string kategoriAdi, bool baslikDisarida = false)
    {
        ArgumentNullException.ThrowIfNull(pencere);
        ArgumentNullException.ThrowIfNull(urun);
        _pencere = pencere;
        _urun = urun;
        _kategoriAdi = kategoriAdi;
        // A missing shell counts as not locked.
        _kilitli = pencere.Kabuk?.Baglam.GrupUyesi ?? false;

        (BaslikBilgisi, BaslikDugmeleri) = BaslikKur();

        // When the header is drawn here, it is docked to the top and added before the tab strip,
        // because the DockPanel lets its last child fill the remaining space.
        if (!baslikDisarida)
        {
            var eylemler = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Top };
            foreach (var dugme in BaslikDugmeleri)
            {
                eylemler.Children.Add(dugme);
            }
            Grid.SetColumn(eylemler, 1);
            var ek = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), Margin = new Thickness(0, 0, 0, 16) };
            ek.Children.Add(BaslikBilgisi);
            ek.Children.Add(eylemler);
            DockPanel.SetDock(ek, Dock.Top);
            Children.Add(ek);
        }

        // Both must exist before the tabs are built: HareketlerSekmesi returns _hareketIzgarasi,
        // and GenelSekmesi places _gorselYukle in the gallery card.
        _hareketIzgarasi = HareketIzgarasiKur();
        _gorselYukle = GorselYukleDugmesi();

        _fiyatKayitlari = new ContentControl { Content = Yukleniyor() };

        // Tab order fixes the indices used by SekmeSec and SeciliSekme: general 0, prices 1, units
        // 2, barcodes 3, movements 4.
        _sekmeler.Ekle(Loc.Get("UrunDetay.Sekme.Genel"), GenelSekmesi());
        _sekmeler.Ekle(Loc.Get("UrunDetay.Sekme.Fiyatlar"), FiyatlarSekmesi());
        _sekmeler.Ekle(Loc.Get("UrunDetay.Sekme.Birimler"), BirimlerSekmesi());
        _sekmeler.Ekle(Loc.Get("UrunDetayPaneli.Sekme.Barkodlar"), BarkodlarSekmesi());
        _sekmeler.Ekle(Loc.Get("UrunDetay.Sekme.Hareketler"), HareketlerSekmesi());
        Children.Add(_sekmeler);

        // Fills the general fields from the summary alone because _kart is still null here;
        // HepsiniYukleAsync calls it again once the card arrives.
        GeneliYaz();
    }

    /// <summary>Başlıktaki Düzenle düğmesine basıldı.</summary>
    public event Action? DuzenleIstendi;

    /// <summary>Listeye dön.</summary>
    public event Action? GeriIstendi;

    /// <summary>
    /// Set after any successful unit or barcode add or delete; gallery changes do not set it, and
    /// the panel never resets it.
    /// </summary>
    public bool Degisti { get; private set; }

    /// <summary>Başlığın bilgi parçası; başlık dışarıda çizildiğinde onu çağıran
    /// yerleştirir.</summary>
    public Control BaslikBilgisi { get; }

    /// <summary>
    /// Holds the edit button and then the back-to-list button, in that order.
    /// </summary>
    public IReadOnlyList<Button> BaslikDugmeleri { get; }

    public UrunOzeti Urun => _urun;

    /// <summary>Sınama kancaları.</summary>
    internal void SekmeSec(int i) => _sekmeler.Secili = i;

    internal int SeciliSekme => _sekmeler.Secili;

    internal IReadOnlyList<string> SekmeAdlari => _sekmeler.Basliklar;

    /// <summary>
    /// Test hook that reads each cell's label and value back from the StackPanels built by Alan. It
    /// relies on their label-then-value child order, and the full-width description cell appears as
    /// the last pair.
    /// </summary>
    internal IReadOnlyList<(string Etiket, string Deger)> GenelAlanlar =>
        [.. _genelAlanlar.Children.OfType<StackPanel>().Select(p => (((TextBlock)p.Children[0]).Text ?? "", ((TextBlock)p.Children[1]).Text ?? ""))];

    /// <summary>Başlık: simge, ad ve durum rozeti, altında kod; yanında Düzenle ve
    /// Listeye dön düğmeleri.</summary>
    private (Control Govde, IReadOnlyList<Button> Butonlar) BaslikKur()
    {
        // A fixed 44 by 44 tile with a package icon; it does not show any of the product's images.
        var resmiYer = new Border
        {
            Width = 44,
            Height = 44,
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.AccentSubtle"),
            CornerRadius = new CornerRadius(10),
            Child = new TbIcon
            {
                IconKey = "PackageVariantClosed",
                Size = 22,
                [!TbIcon.ForegroundProperty] = Kaynak("Tb.Brush.Accent"),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            }
        };
        // The badge colour and text come from the summary's Aktif flag, so they do not change
        // after construction.
        var durum = new Border
        {
            [!Border.BackgroundProperty] = Kaynak(_urun.Aktif ? "Tb.Brush.AccentSubtle" : "Tb.Brush.SurfaceSunken"),
            CornerRadius = new CornerRadius(6),
            Padding = new Thickness(8, 3),
            VerticalAlignment = VerticalAlignment.Center,
            Child = new TextBlock
            {
                Text = _urun.Aktif ? Loc.Get("UrunDetayPaneli.Aktif") : Loc.Get("UrunDetayPaneli.Pasif"),
                FontSize = 12,
                FontWeight = FontWeight.SemiBold,
                [!TextBlock.ForegroundProperty] = Kaynak(_urun.Aktif ? "Tb.Brush.Accent" : "Tb.Brush.Text.Secondary")
            }
        };
        // Code and name come from the summary and are not rewritten when the card loads.
        var kod = new TextBlock { Text = _urun.Kod, FontSize = 13, FontFamily = Mono, [!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary") };
        var ad = new TextBlock { Text = _urun.Ad, FontSize = 20, FontWeight = FontWeight.SemiBold, TextTrimming = TextTrimming.CharacterEllipsis };
        var icerik = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 12, VerticalAlignment = VerticalAlignment.Center };
        icerik.Children.Add(resmiYer);
        icerik.Children.Add(new StackPanel
        {
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10, Children = { ad, durum } },
                kod
            }
        });

        // The header buttons only raise events; the owner decides what editing or going back does.
        var duzenle = KasaKaynak.EylemDugmesi(Loc.Get("UrunDetayPaneli.Duzenle"), "PencilOutline", true);
        duzenle.Click += (_, _) => DuzenleIstendi?.Invoke();
        ToolTip.SetTip(duzenle, Loc.Get("UrunDetayPaneli.DuzenleIpucu"));

        var list = KasaKaynak.EylemDugmesi(Loc.Get("UrunDetayPaneli.ListeyeDon"), "ChevronLeft", false);
        list.Click += (_, _) => GeriIstendi?.Invoke();
        ToolTip.SetTip(list, Loc.Get("UrunDetayPaneli.ListeyeDonIpucu"));

        return (icerik, [duzenle, list]);
    }

    // ---------------- Sekmeler ----------------

    /// <summary>Genel bilgiler kartı ve altında galeri.</summary>
    private Control GenelSekmesi()
    {
        // The card wrapping _genelAlanlar; the gallery card is stacked below it in the same scroll
        // area.
        var gorseller = Kart("UrunDetayPaneli.GenelBilgiler", null, _genelAlanlar);
        return new ScrollViewer { Content = new StackPanel { Spacing = 16, Children = { gorseller, GaleriBolumu() } } };
    }

    /// <summary>
    /// Rebuilds the general grid from scratch. Card values are preferred, and the summary is used
    /// where the card is null. Card-only fields (model, manufacturer code, production place, VAT
    /// mode, currency, description) stay empty until the card is loaded. Code, name, category and
    /// status always come from the summary. The VAT rate prints with up to two decimals in Turkish
    /// format, so 18 gives "%18" and 8.5 gives "%8,5".
    /// </summary>
    private void GeneliYaz()
    {
        TicariUrun? k = _kart;
        var alanlar = new List<(string, string, bool)>
        {
            ("UrunDetayPaneli.UrunKodu", _urun.Kod, true),
            ("UrunDetayPaneli.UrunAdi", _urun.Ad, false),
            ("UrunDetayPaneli.Barkod", k != null ? k.Barcode ?? "" : _urun.Barkod, true),
            ("UrunDetayPaneli.Kategori", _kategoriAdi, false),
            ("UrunDetayPaneli.Birim", k != null ? k.Unit ?? "" : _urun.Birim, false),
            ("UrunDetayPaneli.Marka", k != null ? k.BrandName ?? "" : _urun.Marka, false),
            ("UrunDetayPaneli.Model", k?.ModelName ?? "", false),
            ("UrunDetayPaneli.UreticiKodu", k?.MfrCode ?? "", true),
            ("UrunDetayPaneli.UretimYeri", k?.ProductionLocation ?? "", false),
            ("UrunDetayPaneli.KdvOrani", "%" + (k == null ? _urun.KdvOrani : k.VatRate).ToString("0.##", Tr), false),
            ("UrunDetayPaneli.KdvDurumu", k == null ? "" : (k.PriceVatIncluded ? Loc.Get("UrunDetay.KdvDahil") : Loc.Get("UrunDetay.KdvHaric")), false),
            ("UrunDetayPaneli.ParaBirimi", k == null ? "" : UrunListesi.DovizAdi(k.CurCode, _pencere.Kabuk?.Katalog.Dovizler() ?? []), false),
            ("UrunDetayPaneli.TeraziUrunu", (k?.IsScale ?? _urun.Tartili) ? Loc.Get("Common.Yes") : Loc.Get("Common.No"), false),
            ("UrunDetayPaneli.Durum", _urun.Aktif ? Loc.Get("UrunDetayPaneli.Aktif") : Loc.Get("UrunDetayPaneli.Pasif"), false),
        };

        _genelAlanlar.Children.Clear();
        _genelAlanlar.RowDefinitions.Clear();
        // One row per four fields, rounded up, plus a final row for the full-width description.
        // With 14 fields: (14 + 3) / 4 = 4 rows of fields and 5 rows in total, and the description
        // goes on row index 4.
        int satirSayisi = (alanlar.Count + 3) / 4 + 1;
        for (int i = 0; i < satirSayisi; i++)
        {
            _genelAlanlar.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        }
        for (int i = 0; i < alanlar.Count; i++)
        {
            var (anahtar, deger, mono) = alanlar[i];
            var hucre = Alan(Loc.Get(anahtar), deger, mono);
            // Field i goes to row i / 4 and column i % 4, so the fourteenth field (index 13) lands
            // on row 3, column 1.
            Grid.SetRow(hucre, i / 4);
            Grid.SetColumn(hucre, i % 4);
            _genelAlanlar.Children.Add(hucre);
        }
        var aciklama = Alan(Loc.Get("UrunDetayPaneli.Aciklama"), k?.Description ?? "", false);
        Grid.SetRow(aciklama, satirSayisi - 1);
        Grid.SetColumnSpan(aciklama, 4);
        _genelAlanlar.Children.Add(aciklama);
    }

    /// <summary>
    /// Label above value, with mono switching the value to the monospace font. A blank or
    /// whitespace value shows an em dash in the secondary colour, so empty fields read as empty
    /// rather than missing.
    /// </summary>
    private static StackPanel Alan(string etiket, string deger, bool mono)
    {
        var isim = new TextBlock { Text = etiket, FontSize = 12, FontWeight = FontWeight.Medium, [!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary") };
        var kiymet = new TextBlock
        {
            Text = string.IsNullOrWhiteSpace(deger) ? "—" : deger,
            FontSize = 16,
            Margin = new Thickness(0, 3, 0, 0),
            TextWrapping = TextWrapping.Wrap
        };
        if (mono)
        {
            kiymet.FontFamily = Mono;
        }
        if (string.IsNullOrWhiteSpace(deger))
        {
            kiymet[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary");
        }
        return new StackPanel { Margin = new Thickness(0, 0, 32, 16), Children = { isim, kiymet } };
    }

    // ---------------- Okunanlar ----------------

    internal async Task HepsiniYukleAsync()
    {
        // The card is fetched even when offline. A failure is logged and leaves _kart as it was,
        // so the general tab keeps its summary values; OutOfMemoryException is not caught.
        if (_pencere.Islemler is { } islemler)
        {
            try
            {
                _kart = await islemler.UrunGetirAsync(_urun.Uid);
                GeneliYaz();
            }
            catch (Exception hata) when (hata is not OutOfMemoryException)
            {
                HataKaydi.Yakala(hata);
            }
        }
        // When offline, the other tabs are drawn in their empty state instead of keeping the
        // loading text.
        if (!_pencere.CevrimiciMi())
        {
            BosGoster();
            return;
        }
        await SekmeleriYukleAsync();
    }

    // ---------------- Ortak parçalar ----------------

    internal static Border Kart(string baslikAnahtari, string? aciklama, Control icerik, Control? sagUst = null) =>
        NotluKart(baslikAnahtari, aciklama is null ? null : Not(aciklama), icerik, sagUst);

    /// <summary>
    /// Card frame: a localized title with an optional note underneath, an optional control at the
    /// top right, and the content filling the rest. The call overwrites the note's Margin and sets
    /// sagUst's column and vertical alignment, so both passed controls are changed.
    /// </summary>
    internal static Border NotluKart(string baslikAnahtari, TextBlock? aciklama, Control icerik, Control? sagUst = null)
    {
        var ust = new StackPanel
        {
            Children =
            {
                new TextBlock { Text = Loc.Get(baslikAnahtari), FontSize = 16, FontWeight = FontWeight.SemiBold }
            }
        };
        if (aciklama is not null)
        {
            aciklama.Margin = new Thickness(0, 2, 0, 0);
            ust.Children.Add(aciklama);
        }
        var baslik = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), Margin = new Thickness(0, 0, 0, 16) };
        baslik.Children.Add(ust);
        if (sagUst is not null)
        {
            Grid.SetColumn(sagUst, 1);
            sagUst.VerticalAlignment = VerticalAlignment.Top;
            baslik.Children.Add(sagUst);
        }
        DockPanel.SetDock(baslik, Dock.Top);
        return new Border
        {
            CornerRadius = new CornerRadius(12),
            BorderThickness = new Thickness(1),
            Padding = new Thickness(20),
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceRaised"),
            Child = new DockPanel { Children = { baslik, icerik } }
        };
    }

    /// <summary>
    /// With mavi, the outlined style class is removed and the background and foreground are bound
    /// to the blue gradient and white resources. When tik wraps an async method, its task is
    /// discarded, so the click handler returns before the work finishes.
    /// </summary>
    internal static Button KasaDugmesi(string simge, string anahtar, Action tik, bool onay = false, bool mavi = false)
    {
        Button d = KasaKaynak.EylemDugmesi(Loc.Get(anahtar), simge, onay);
        if (mavi)
        {
            d.Classes.Remove("kenarli");
            KasaKaynak.Bagla(d, TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
            KasaKaynak.Bagla(d, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        }
        d.Click += (_, _) => tik();
        return d;
    }

    /// <summary>
    /// Content comes from WebIzgara.SimgeliMetin; when sinif is given, it is added as one style
    /// class.
    /// </summary>
    internal static Button ListeDugmesi(string simge, string anahtar, string? sinif, Action tik)
    {
        var d = new Button
        {
            Content = WebIzgara.SimgeliMetin(simge, Loc.Get(anahtar)),
            VerticalAlignment = VerticalAlignment.Center
        };
        if (sinif is not null)
        {
            d.Classes.Add(sinif);
        }
        d.Click += (_, _) => tik();
        return d;
    }

    internal static TextBlock Not(string metin) =>
        new() { Text = metin, FontSize = 12, [!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary"), TextWrapping = TextWrapping.Wrap };

    /// <summary>
    /// Returns a dynamic resource reference, so brushes follow theme changes; it is used with the
    /// [!Property] indexer form throughout.
    /// </summary>
    internal static DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);

    // ---------------- Bağlayıcı görünümleri (sınama) ----------------

    internal IReadOnlyList<FiyatKatmani> FiyatKayitlari => _fiyatlar;

    internal IReadOnlyList<UrunBirimi> BirimSatirlari => _birimler;

    internal IReadOnlyList<UrunBirimGrubu> BirimGruplari => _gruplar;

    /// <summary>
    /// Computed on every read from the auxiliary barcodes and unit rows, so it reflects the most
    /// recently reread lists.
    /// </summary>
    internal IReadOnlyList<BarkodSatiri> BarkodSatirlari => UrunBirimKurallari.BarkodSatirlari(_yardimcilar, _birimler);

    /// <summary>
    /// Reads back whatever rows the grid is showing, or an empty list before the first load.
    /// </summary>
    internal IReadOnlyList<UrunHareketi> HareketSatirlari => _hareketIzgarasi.Izgara.ItemsSource?.OfType<UrunHareketi>().ToList() ?? [];

    internal IReadOnlyList<UrunGorseli> Gorseller => _gorseller;

    internal TbDataGrid Hareketler => _hareketIzgarasi.Izgara;

    internal void BirimDoldur(string birim, string carpan)
    {
        _yeniBirim.Text = birim;
        _yeniCarpan.Text = carpan;
    }

    /// <summary>
    /// Test hook that fills the barcode inputs. The unit name is matched case-insensitively against
    /// the current options, and a null unit matches the base option, whose Birim is null. An
    /// unknown name is appended as a new-unit option. The multiplier text is written only for a
    /// new-unit option, because selecting any other option makes BarkodBirimiDegisti overwrite it.
    /// </summary>
    internal void BarkodDoldur(string barkod, string? birim = null, string carpan = "")
    {
        _yeniBarkod.Text = barkod;
        List<BirimSecenegi> secenekler = (_barkodBirimi.ItemsSource as IEnumerable<BirimSecenegi>)?.ToList() ?? [];
        BirimSecenegi? secilen = secenekler.FirstOrDefault(s => string.Equals(s.Birim, birim, StringComparison.OrdinalIgnoreCase));
        if (secilen is null && birim is not null)
        {
            secilen = new BirimSecenegi(birim, Loc.Format("UrunDetayPaneli.YeniBirimSecenegi", birim), true);
            secenekler.Add(secilen);
            _barkodBirimi.ItemsSource = secenekler;
        }
        _barkodBirimi.SelectedItem = secilen;
        if (secilen is { YeniBirim: true })
        {
            _barkodCarpimi.Text = carpan;
        }
    }

    /// <summary>
    /// Base unit name: the card's unit if non-empty, otherwise the summary's, otherwise "Adet". The
    /// tab notes are formatted in the constructor, so they keep the value from before the card
    /// loads.
    /// </summary>
    private string TabanBirim
    {
        get
        {
            var b = _kart?.Unit;
            return b is { Length: > 0 } ? b : _urun.Birim is { Length: > 0 } ? _urun.Birim : "Adet";
        }
    }

    /// <summary>Hareketler ızgarası: tarih aralığı ve Listele düğmesi ızgaranın
    /// seçim eylemlerinde; dışa aktarma pencereye bırakılır.</summary>
    private WebIzgara HareketIzgarasiKur()
    {
        // The export callback reads _hareketIzgarasi when it runs, not now, so it sees the field
        // after the constructor has assigned it.
        var izgara = new WebIzgara(excel => _pencere.IzgarayiDisaAktarAsync(_hareketIzgarasi.Izgara, excel, "urun-hareketleri"));
        // Entry and exit columns show column sums with three decimals. The balance column has no
        // sum and gets the danger tone on negative values. The document price column is formatted
        // as currency.
        izgara.Izgara.Columns =
        [
            GridColumnFactory.For<UrunHareketi>("tarih", Loc.Get("Ekstre.Tarih"), h => h.Satir.Tarih, ColumnKind.Date, 110),
            GridColumnFactory.For<UrunHareketi>("belge", Loc.Get("UrunDetayPaneli.BelgeNo"), h => h.Satir.BelgeNo, ColumnKind.Text, 130),
            GridColumnFactory.For<UrunHareketi>("tur", Loc.Get("UrunDetayPaneli.BelgeTuru"), h => h.Satir.Tur, ColumnKind.Text, 150),
            GridColumnFactory.For<UrunHareketi>("cari", Loc.Get("Rapor.Cari"), h => h.Satir.Cari, ColumnKind.Text, 200),
            GridColumnFactory.For<UrunHareketi>("yer", Loc.Get("UrunDetayPaneli.StokYeri"), h => h.Satir.StokYeri, ColumnKind.Text, 130),
            GridColumnFactory.For<UrunHareketi>("giris", Loc.Get("UrunDetay.Giris"), h => h.Giris, ColumnKind.Number, 110, ColumnFreeze.None, ColumnAggregate.Sum, 3),
            GridColumnFactory.For<UrunHareketi>("cikis", Loc.Get("UrunDetay.Cikis"), h => h.Cikis, ColumnKind.Number, 110, ColumnFreeze.None, ColumnAggregate.Sum, 3),
            GridColumnFactory.For<UrunHareketi>("bakiye", Loc.Get("UrunDetay.Bakiye"), h => h.Bakiye, ColumnKind.Number, 120, ColumnFreeze.None, ColumnAggregate.None, 3, null,
                h => h.Bakiye < 0 ? new CellFormat { Tone = CellTone.Danger } : null),
            GridColumnFactory.For<UrunHareketi>("fiyat", Loc.Get("UrunDetayPaneli.BelgeFiyati"), h => h.Satir.Fiyat, ColumnKind.Money, 120)
        ];
        // Listele reruns HareketleriYukleAsync with the range currently in _aralik.
        var listele = KasaDugmesi("Magnify", "UrunListe.Listele", () => HareketleriYukleAsync(), mavi: true);
        // The range starts as the whole-year preset for today's date; HareketleriYukleAsync has
        // its own fallbacks if the box is later cleared.
        TarihAraligi yil = TarihAraliklari.OnAyar(TarihOnAyari.BuYil, DateOnly.FromDateTime(DateTime.Today));
        _aralik.Yaz(yil.Baslangic, yil.Bitis);
        izgara.SecimEylemleri.Children.AddRange([_aralik, listele]);
        return izgara;
    }

    // ---------------- Fiyatlar ----------------

    private Control FiyatlarSekmesi()
    {
        // Drawn now from a null card, so every cell shows a dash rather than a blank tab;
        // SekmeleriYukleAsync or BosGoster redraws it after the card is fetched.
        KartFiyatlariniYaz();
        const string notAnahtari = "UrunDetayPaneli.KartFiyatNotu";
        var not = Not(Loc.Get(notAnahtari));
        not.Margin = new Thickness(0, 0, 0, 0);
        DockPanel.SetDock(not, Dock.Bottom);

        return new ScrollViewer
        {
            Content = new StackPanel
            {
                Spacing = 12,
                Children =
                {
                    Kart("UrunDetayPaneli.KartFiyatlari", null, new DockPanel
                    {
                        Children = { not, _kartFiyatlari }
                    }),
                    Kart("UrunDetayPaneli.FiyatKayitlari", Loc.Get("UrunDetayPaneli.FiyatKayitlariNotu"), _fiyatKayitlari)
                }
            }
        };
    }

    /// <summary>Kart fiyatları: satış ve alış fiyatı, KDV, para birimi ve
    /// fiyat ifadeleri salt okunur olarak.</summary>
    private void KartFiyatlariniYaz()
    {
        TicariUrun? k = _kart;
        // Two rows of four: indices 0 to 3 (sale, purchase, VAT, currency) go on row 0, and
        // indices 4 and 5 (sale and purchase formulas) go on row 1.
        Grid tablo = new()
        {
            ColumnDefinitions = new ColumnDefinitions("*,*,*,*"),
            RowDefinitions = new RowDefinitions("Auto,Auto")
        };
        (string Anahtar, string Deger, bool Mono)[] hucreler =
        [
            ("UrunDetayPaneli.SatisFiyati", ParaMetni(k?.SalePrice), true),
            ("UrunDetayPaneli.AlisFiyati", ParaMetni(k?.PurchasePrice), true),
            ("UrunDetayPaneli.KdvOrani", k is null ? "" : "%" + k.VatRate.ToString("0.##", Tr), false),
            ("UrunDetayPaneli.ParaBirimi", k is null ? "" : UrunListesi.DovizAdi(k.CurCode, _pencere.Kabuk?.Katalog.Dovizler() ?? []), false),
            ("UrunDetayPaneli.SatisIfadesi", k?.SaleFormula ?? "", true),
            ("UrunDetayPaneli.AlisIfadesi", k?.PurchaseFormula ?? "", true)
        ];
        for (int i = 0; i < hucreler.Length; i++)
        {
            var (anahtar, deger, mono) = hucreler[i];
            var hucre = Alan(Loc.Get(anahtar), deger, mono);
            Grid.SetRow(hucre, i / 4);
            Grid.SetColumn(hucre, i % 4);
            tablo.Children.Add(hucre);
        }
        _kartFiyatlari.Content = tablo;
    }

    /// <summary>
    /// Price tier table in which columns 2 to 4 (minimum quantity, purchase, sale) are
    /// right-aligned. Missing optional values and empty strings show an em dash. Minimum quantity
    /// prints with up to three decimals in Turkish format, so 2.5 shows as 2,5.
    /// </summary>
    private void FiyatKayitlariniYaz()
    {
        if (_fiyatlar.Count == 0)
        {
            _fiyatKayitlari.Content = BosKutu(Loc.Get("UrunDetayPaneli.FiyatKaydiYok"));
            return;
        }
        var tablo = new WebTablo(
            "Auto,*,Auto,Auto,Auto,Auto,Auto,Auto",
            ["UrunDetay.Katman", "UrunDetayPaneli.KartVeListe", "UrunDetayPaneli.MinMiktar", "UrunDetayPaneli.Alis", "UrunDetayPaneli.Satis", "UrunDetay.Para", "UrunDetay.Formul", "UrunDetay.Gecerlilik"],
            sagaYasli: [2, 3, 4]);
        foreach (var satir in _fiyatlar)
        {
            tablo.Satir(
                Rozet(satir.Kapsam),
                Metin(satir.Liste.Length > 0 ? satir.Liste : "—"),
                Metin(satir.MinMiktar?.ToString("0.###", Tr) ?? "—", mono: true, sag: true),
                Metin(satir.Alis is { } alis ? ArkaOfisDialog.Para(alis) : "—", mono: true, sag: true),
                Metin(ArkaOfisDialog.Para(satir.Satis), mono: true, sag: true),
                Metin(satir.Para),
                Metin(satir.Formul.Length > 0 ? satir.Formul : "—", mono: true, boyut: 12),
                Metin(satir.Gecerlilik.Length > 0 ? satir.Gecerlilik : "—", soluk: true, boyut: 12));
        }
        _fiyatKayitlari.Content = tablo;
    }

    // ---------------- Birimler ----------------

    private Control BirimlerSekmesi()
    {
        // The add row sits under the unit table and is disabled as a whole when locked;
        // BirimEkleAsync also checks the lock.
        var ekle = KasaDugmesi("Plus", "UrunDetay.Ekle", () => BirimEkleAsync(), onay: true);
        ekle.VerticalAlignment = VerticalAlignment.Bottom;
        var satir = new Grid
        {
            Width = 600,
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(0, 16, 0, 0),
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto")
        };
        var birimAlani = Etiketli("UrunDetayPaneli.BirimAdi", _yeniBirim);
        var carpanAlani = Etiketli("UrunDetay.Carpan", _yeniCarpan);
        carpanAlani.Margin = new Thickness(8, 0);
        Grid.SetColumn(carpanAlani, 1);
        Grid.SetColumn(ekle, 2);
        satir.Children.AddRange([birimAlani, carpanAlani, ekle]);
        satir.IsEnabled = !_kilitli;

        // The note names the base unit as known at construction, which is the summary's unit or
        // "Adet" because the card is not loaded yet.
        var not = _kilitli ? Loc.Format("UrunDetay.BirimNotuKilitli", TabanBirim) : Loc.Format("UrunDetayPaneli.BirimNotu", TabanBirim);
        var icerik = new StackPanel { Children = { _birimTablosu, satir } };
        return new ScrollViewer { Content = Kart("UrunDetayPaneli.BirimTanimlari", not, icerik) };
    }

    /// <summary>
    /// One row per unit group: the name, the multiplier against the base unit (for example "12
    /// Adet"), the barcode count or a dash, and a delete button. An empty group list shows a dimmed
    /// message instead of a table.
    /// </summary>
    private void BirimTablosunuYaz()
    {
        if (_gruplar.Count == 0)
        {
            _birimTablosu.Content = Metin(Loc.Get("UrunDetayPaneli.EkBirimYok"), soluk: true, boyut: 14);
            return;
        }
        var tablo = new WebTablo("Auto,Auto,*,Auto", ["Urun.Birim", "UrunDetay.Carpan", "Urun.Barkod", null], [], maxGenislik: 672);
        foreach (UrunBirimGrubu g in _gruplar)
        {
            // True only for the group named in _silmeOnayi; that group's button then shows the
            // confirmation text with its barcode count.
            bool emin = _silmeOnayi == g.Birim;
            // The tooltip key says whether the group's barcodes are deleted with it. The click
            // runs BirimGrubuSilAsync, and the Action discards its task.
            Button sil = SilDugmesi(
                g.BarkodSayisi > 0 ? "UrunDetayPaneli.BirimiBarkodlarlaSil" : "UrunDetayPaneli.BirimiSil",
                emin ? Loc.Format("UrunDetayPaneli.BarkoduylaSilSoru", g.BarkodSayisi) : null,
                () => BirimGrubuSilAsync(g));
            tablo.Satir(Metin(g.Birim, kalin: true), Metin(UrunBirimKurallari.Carpim(g.Carpan) + " " + TabanBirim),
                Metin(g.BarkodSayisi > 0 ? g.BarkodSayisi.ToString(Tr) : "—", soluk: true), sil);
        }
        _birimTablosu.Content = tablo;
    }

    private Control BarkodlarSekmesi()
    {
        // Enter in the barcode box adds the barcode just as the add button does, and the key is
        // marked handled. These handlers are attached only once, because this method runs only
        // from the constructor.
        _yeniBarkod.KeyDown += (_, e) =>
        {
            if (e.Key != Key.Enter)
            {
                return;
            }
            e.Handled = true;
            _ = BarkodEkleAsync();
        };
        _barkodBirimi.SelectionChanged += (_, _) => BarkodBirimiDegisti();
        _yeniBirimNotu[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary");
        var satir = new Grid
        {
            Width = 860,
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(0, 16, 0, 0),
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto")
        };
        var barkodAlani = Etiketli("Urun.Barkod", _yeniBarkod);
        var birimAlani = Etiketli("Urun.Birim", _barkodBirimi);
        var carpimAlani = Etiketli("UrunDetayPaneli.Carpim", _barkodCarpimi);
        birimAlani.Margin = new Thickness(8, 0, 0, 0);
        carpimAlani.Margin = new Thickness(8, 0);
        Button ekle = KasaDugmesi("Plus", "UrunDetay.Ekle", () => BarkodEkleAsync(), onay: true);
        ekle.VerticalAlignment = VerticalAlignment.Bottom;
        Grid.SetColumn(birimAlani, 1);
        Grid.SetColumn(carpimAlani, 2);
        Grid.SetColumn(ekle, 3);
        satir.Children.AddRange([barkodAlani, birimAlani, carpimAlani, ekle]);
        satir.IsEnabled = !_kilitli;

        // When locked, the note carries no base unit. Otherwise it names the base unit known at
        // construction.
        var not = _kilitli ? Loc.Get("UrunDetay.BarkodNotuKilitli") : Loc.Format("UrunDetayPaneli.BarkodNotu", TabanBirim);
        var icerik = new StackPanel { Children = { _barkodTablosu, satir, _yeniBirimNotu } };
        return new ScrollViewer { Content = Kart("UrunDetayPaneli.Sekme.Barkodlar", not, icerik) };
    }

    /// <summary>
    /// Redraws the barcode list, showing rows with an empty unit name under the base unit, and then
    /// rebuilds the unit options for a new barcode.
    /// </summary>
    private void BarkodTablosunuYaz()
    {
        IReadOnlyList<BarkodSatiri> satirlar = BarkodSatirlari;
        if (satirlar.Count == 0)
        {
            _barkodTablosu.Content = Metin(Loc.Get("UrunDetayPaneli.YardimciBarkodYok"), soluk: true, boyut: 14);
        }
        else
        {
            // Only the multiplier column is right-aligned; the fixed width matches the unit table.
            var tablo = new WebTablo("*,Auto,Auto,Auto", ["Urun.Barkod", "Urun.Birim", "UrunDetayPaneli.Carpim", null], [2], maxGenislik: 672);
            foreach (BarkodSatiri b in satirlar)
            {
                tablo.Satir(
                    Metin(b.Barkod, mono: true),
                    Metin(b.Birim.Length > 0 ? b.Birim : TabanBirim),
                    Metin(UrunBirimKurallari.Carpim(b.Carpim), sag: true),
                    SilDugmesi("UrunDetayPaneli.BarkoduSil", null, () => BarkodSilAsync(b)));
            }
            _barkodTablosu.Content = tablo;
        }
        // The previous choice is remembered by unit name because the option objects are recreated.
        // If that unit no longer exists, the base option at index 0 is selected.
        string? onceki = (_barkodBirimi.SelectedItem as BirimSecenegi)?.Birim;
        // Options in order: the base unit (Birim null, multiplier fixed at 1), the product's
        // existing unit groups, and then the catalog units returned by DigerBirimler, marked as
        // new.
        var secenekler = new List<BirimSecenegi> { new(null, Loc.Format("UrunDetayPaneli.TabanSecenegi", TabanBirim), false) };
        secenekler.AddRange(_gruplar.Select(g => new BirimSecenegi(g.Birim, g.Birim, false)));
        secenekler.AddRange(UrunBirimKurallari.DigerBirimler(_pencere.Kabuk?.Katalog.Birimler() ?? [], TabanBirim, _gruplar).Select(b => new BirimSecenegi(b, Loc.Format("UrunDetayPaneli.YeniBirimSecenegi", b), true)));
        _barkodBirimi.ItemsSource = secenekler;
        _barkodBirimi.SelectedItem = secenekler.FirstOrDefault(s => s.Birim == onceki) ?? secenekler[0];
        // Called directly so the multiplier box and note match the selection even if no
        // SelectionChanged is raised.
        BarkodBirimiDegisti();
    }

    /// <summary>
    /// Keeps the multiplier box in step with the chosen option. The base unit locks it at "1". An
    /// existing group locks it at that group's multiplier, so 12 gives "12" and 0.5 gives "0,5", or
    /// it is left empty if the group is not found. A new unit makes it editable.
    /// </summary>
    private void BarkodBirimiDegisti()
    {
        BirimSecenegi? secilen = _barkodBirimi.SelectedItem as BirimSecenegi;
        UrunBirimGrubu? grup = UrunBirimKurallari.Grup(_gruplar, secilen?.Birim);
        bool yeni = secilen is { YeniBirim: true };
        _barkodCarpimi.IsEnabled = yeni;
        if (!yeni)
        {
            _barkodCarpimi.Text = secilen?.Birim is null ? "1" : grup?.Carpan.ToString("0.###", Tr) ?? "";
        }
        else if (_barkodCarpimi.Text == "1")
        {
            // A "1" left over from the base option is cleared so that the multiplier for the new
            // unit has to be typed.
            _barkodCarpimi.Text = "";
        }
        // secilen is non-null whenever yeni is true, so the null-forgiving operators here and
        // below hold.
        ToolTip.SetTip(_barkodCarpimi, yeni ? Loc.Format("UrunDetayPaneli.CarpimIpucuYeni", secilen!.Birim, TabanBirim) : Loc.Get("UrunDetayPaneli.CarpimIpucuKilitli"));
        _yeniBirimNotu.IsVisible = yeni;
        if (yeni)
        {
            _yeniBirimNotu.Text = Loc.Format("UrunDetayPaneli.YeniBirimNotu", secilen!.Birim);
        }
    }

    // ---------------- Hareketler ----------------

    private Control HareketlerSekmesi() => _hareketIzgarasi;

    // ---------------- Galeri ----------------

    private Control GaleriBolumu() => NotluKart("UrunDetayPaneli.Galeri", _galeriNotu, _galeriIcerik, _gorselYukle);

    /// <summary>
    /// Built once in the constructor; GorselYukleAsync disables it for the length of an upload.
    /// </summary>
    private Button GorselYukleDugmesi() => KasaDugmesi("Upload", "UrunDetayPaneli.GorselYukle", () => GorselYukleAsync());

    /// <summary>
    /// The note says whether the card defines a main image URL. With no images an icon placeholder
    /// is shown; otherwise there is one tile per image, in list order.
    /// </summary>
    private void GaleriyiYaz()
    {
        _galeriNotu.Text = Loc.Get(string.IsNullOrEmpty(_kart?.MainImageUrl) ? "UrunDetayPaneli.GaleriNotuBos" : "UrunDetayPaneli.GaleriNotuTanimli");
        if (_gorseller.Count == 0)
        {
            _galeriIcerik.Content = new Border
            {
                CornerRadius = new CornerRadius(8),
                BorderThickness = new Thickness(1),
                [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
                Padding = new Thickness(0, 32),
                Child = new StackPanel
                {
                    Spacing = 8,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Children =
                    {
                        new TbIcon { IconKey = "ImageOffOutline", Size = 24, [!TbIcon.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary"), HorizontalAlignment = HorizontalAlignment.Center },
                        Not(Loc.Get("UrunDetayPaneli.GaleriBos"))
                    }
                }
            };
            return;
        }
        var satir = new WrapPanel();
        for (int i = 0; i < _gorseller.Count; i++)
        {
            satir.Children.Add(GorselKarosu(i));
        }
        _galeriIcerik.Content = satir;
    }

    /// <summary>Galeri karosu: üzerine gelince beliren şeritte sola taşı, sil ve
    /// sağa taşı düğmeleri.</summary>
    private Control GorselKarosu(int i)
    {
        // Tiles are rebuilt from _gorseller after every gallery change, so the index captured by
        // the move handlers matches this tile's current position.
        UrunGorseli g = _gorseller[i];
        var resim = new Image { Width = 112, Height = 112, Stretch = Stretch.UniformToFill };
        // Not awaited: the tile is returned at once and the picture appears when the download
        // finishes, or stays blank if it fails.
        ResmiYukleAsync(resim, g.Url);

        // Move-left is disabled on the first tile and move-right on the last; the delete button in
        // the middle is always enabled.
        Button sol = KaroDugmesi("ArrowLeft", "UrunDetayPaneli.SolaTasi", i > 0, () => GorselKaydirAsync(i, -1));
        Button sag = KaroDugmesi(KasaSimgeleri.Cop, "UrunDetayPaneli.GorseliSil", true, () => GorselSilAsync(g.Uid));
        sag[!TemplatedControl.ForegroundProperty] = Kaynak("Tb.Brush.Danger");
        Button sonrak = KaroDugmesi("ArrowRight", "UrunDetayPaneli.SagaTasi", i < _gorseller.Count - 1, () => GorselKaydirAsync(i, 1));
        Grid.SetColumn(sag, 1);
        Grid.SetColumn(sonrak, 2);
        // The button strip starts fully transparent and becomes visible only while the pointer is
        // over the tile.
        var serit = new Border
        {
            CornerRadius = new CornerRadius(6),
            Padding = new Thickness(2),
            Margin = new Thickness(4),
            VerticalAlignment = VerticalAlignment.Bottom,
            Opacity = 0,
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.Surface"),
            Child = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"), Children = { sol, sag, sonrak } }
        };
        sag.HorizontalAlignment = HorizontalAlignment.Center;

        var kutu = new Border
        {
            Width = 112,
            Height = 112,
            CornerRadius = new CornerRadius(8),
            BorderThickness = new Thickness(1),
            Margin = new Thickness(0, 0, 12, 12),
            ClipToBounds = true,
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            Child = new Panel { Children = { resim, serit } }
        };
        // Shows the alt text as a tooltip when there is one; null leaves the tile without a
        // tooltip.
        ToolTip.SetTip(kutu, g.AltMetin.Length > 0 ? g.AltMetin : null);
        kutu.PointerEntered += (_, _) => serit.Opacity = 1;
        kutu.PointerExited += (_, _) => serit.Opacity = 0;
        return kutu;
    }

    /// <summary>
    /// Small icon-only button with a localized tooltip; etkin sets whether it is enabled when
    /// created.
    /// </summary>
    private static Button KaroDugmesi(string simge, string ipucu, bool etkin, Action tik)
    {
        var d = new Button
        {
            Content = new TbIcon { IconKey = simge, Size = 14 },
            Padding = new Thickness(4),
            IsEnabled = etkin,
            MinWidth = 0
        };
        d.Classes.Add("subtle");
        ToolTip.SetTip(d, Loc.Get(ipucu));
        d.Click += (_, _) => tik();
        return d;
    }

    /// <summary>Görseli HTTP ile indirip gösterir.</summary>
    private static async Task ResmiYukleAsync(Image hedef, string url)
    {
        try
        {
            // A new HttpClient with a 20-second timeout is created for each image and disposed
            // afterwards. An invalid URL, a failed request or undecodable bytes are logged and
            // leave the image empty.
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
            var bayt = await http.GetByteArrayAsync(new Uri(url));
            using MemoryStream akis = new(bayt);
            hedef.Source = new Bitmap(akis);
        }
        catch (Exception hata) when (hata is not OutOfMemoryException)
        {
            HataKaydi.Yakala(hata);
        }
    }

    /// <summary>Seçilen görselleri yükleyip ürüne ekler; sonunda galeriyi
    /// tazeler.</summary>
    private async Task GorselYukleAsync()
    {
        // Returns without doing anything if another gallery action is running, the window is
        // offline, or the shell has no uploader.
        if (_gorselMesgul || !_pencere.CevrimiciMi())
        {
            return;
        }
        if (_pencere.Kabuk?.Yukleyici is not { } yukleyici)
        {
            return;
        }
        IReadOnlyList<Avalonia.Platform.Storage.IStorageFile> dosyalar = await _pencere.StorageProvider.OpenFilePickerAsync(new Avalonia.Platform.Storage.FilePickerOpenOptions
        {
            AllowMultiple = true,
            FileTypeFilter =
            [
                new Avalonia.Platform.Storage.FilePickerFileType(Loc.Get("UrunDetayPaneli.Gorseller"))
                {
                    Patterns = ["*.jpg", "*.jpeg", "*.png", "*.webp", "*.gif"]
                }
            ]
        });
        // A cancelled picker returns no files.
        if (dosyalar.Count == 0)
        {
            return;
        }
        // The busy flag and the disabled button are set only after files are chosen, so cancelling
        // leaves both untouched.
        _gorselMesgul = true;
        _gorselYukle.IsEnabled = false;
        try
        {
            bool tamam = await _pencere.CalistirAsync(async () =>
            {
                // Files are handled one after another. Each is read fully into memory and uploaded
                // with the "urun" argument and the product uid, and the returned URL and key are
                // then attached to the product. An exception ends the loop, and earlier files stay
                // attached.
                foreach (Avalonia.Platform.Storage.IStorageFile dosya in dosyalar)
                {
                    await using Stream akis = await dosya.OpenReadAsync();
                    using MemoryStream bellek = new();
                    await akis.CopyToAsync(bellek);
                    YuklenenDosya yuklendi = await yukleyici.YukleAsync(dosya.Name, bellek.ToArray(), "urun", _urun.Uid);
                    await _pencere.Islemler!.GorselEkleAsync(_urun.Uid, yuklendi.Url, yuklendi.Anahtar);
                }
            }, dosyalar.Count > 1 ? Loc.Format("UrunDetayPaneli.GorselEklendiCoklu", dosyalar.Count) : Loc.Get("UrunDetayPaneli.GorselEklendi"));
            // On failure, the band's current message, or an empty string, is placed inside the
            // localized failure text.
            if (!tamam)
            {
                _pencere.Band.Show(Loc.Format("UrunDetayPaneli.GorselEklenemedi", _pencere.Band.Message ?? ""), MessageSeverity.Error);
            }
        }
        finally
        {
            // The finally block also rereads the gallery, so images attached before a failure
            // still appear.
            _gorselMesgul = false;
            _gorselYukle.IsEnabled = true;
            await GaleriyiYukleAsync();
        }
    }

    /// <summary>
    /// Deletes one image by uid and then rereads the gallery whether or not the delete succeeded.
    /// </summary>
    private async Task GorselSilAsync(string uid)
    {
        if (_gorselMesgul || !_pencere.CevrimiciMi())
        {
            return;
        }
        _gorselMesgul = true;
        try
        {
            // CalistirAsync reports success as a bool; on false the failure text is shown in the
            // band.
            bool tamam = await _pencere.CalistirAsync(() => _pencere.Islemler!.GorselSilAsync(uid));
            if (!tamam)
            {
                _pencere.Band.Show(Loc.Format("UrunDetayPaneli.GorselSilinemedi", _pencere.Band.Message ?? ""), MessageSeverity.Error);
            }
        }
        finally
        {
            _gorselMesgul = false;
        }
        await GaleriyiYukleAsync();
    }

    /// <summary>Sort — komşu görselle yer değiştir, tüm listeyi gönder.</summary>
    private async Task GorselKaydirAsync(int i, int yon)
    {
        // Swaps the image with its neighbour and sends the whole uid order. Example: for images A,
        // B, C, a left move on index 2 gives j = 1 and the order A, C, B. An out-of-range target,
        // a busy gallery or offline mode returns without a call.
        int j = i + yon;
        if (_gorselMesgul || j < 0 || j >= _gorseller.Count || !_pencere.CevrimiciMi())
        {
            return;
        }
        var uidler = _gorseller.Select(g => g.Uid).ToList();
        (uidler[i], uidler[j]) = (uidler[j], uidler[i]);
        _gorselMesgul = true;
        try
        {
            // The lambda captures the swapped local list; the view is redrawn only after rereading
            // from the server, not from this list.
            bool tamam = await _pencere.CalistirAsync(() => _pencere.Islemler!.GorselSiralaAsync(_urun.Uid, uidler));
            if (!tamam)
            {
                _pencere.Band.Show(Loc.Format("UrunDetayPaneli.SiralamaKaydedilemedi", _pencere.Band.Message ?? ""), MessageSeverity.Error);
            }
        }
        finally
        {
            _gorselMesgul = false;
        }
        await GaleriyiYukleAsync();
    }

    /// <summary>
    /// Without server operations, the list and view are left unchanged. A read error is logged and
    /// the gallery is shown empty.
    /// </summary>
    private async Task GaleriyiYukleAsync()
    {
        if (_pencere.Islemler is not { } islemler)
        {
            return;
        }
        try
        {
            _gorseller = await islemler.GorsellerAsync(_urun.Uid);
        }
        catch (Exception hata) when (hata is not OutOfMemoryException)
        {
            HataKaydi.Yakala(hata);
            _gorseller = [];
        }
        // Redrawn even after an error, so the empty state replaces stale tiles.
        GaleriyiYaz();
    }

    // ---------------- Yükleme ----------------

    private async Task SekmeleriYukleAsync()
    {
        // The card-based parts are redrawn first, because HepsiniYukleAsync has just set _kart.
        KartFiyatlariniYaz();
        GaleriyiYaz();
        // Price tiers, then units and barcodes, run inside one wrapper call. If the tier read
        // throws, the unit read is skipped and the previous lists are kept.
        await _pencere.CalistirAsync(async () =>
        {
            _fiyatlar = await _pencere.Islemler!.FiyatKatmanlariAsync(_urun.Uid);
            await BirimVeBarkodlariOkuAsync();
        });
        // Drawn outside the wrapper so the tier table replaces its loading text even after a
        // failure, with an empty list giving the no-records box. The gallery and movements then
        // load separately.
        FiyatKayitlariniYaz();
        await GaleriyiYukleAsync();
        await HareketleriYukleAsync();
    }

    /// <summary>
    /// Draws each list-based section from whatever its list holds, which on a first load is the
    /// empty state. The movements grid is not touched.
    /// </summary>
    private void BosGoster()
    {
        KartFiyatlariniYaz();
        GaleriyiYaz();
        FiyatKayitlariniYaz();
        BirimTablosunuYaz();
        BarkodTablosunuYaz();
    }

    /// <summary>
    /// Units are read before auxiliary barcodes, and the groups are rebuilt before redrawing,
    /// because the barcode table and its unit options depend on _gruplar. Exceptions propagate to
    /// the wrapper around each call.
    /// </summary>
    private async Task BirimVeBarkodlariOkuAsync()
    {
        SunucuIslemleri islemler = _pencere.Islemler!;
        _birimler = await islemler.BirimlerAsync(_urun.Uid);
        _yardimcilar = await islemler.YardimciBarkodlarAsync(_urun.Uid);
        _gruplar = UrunBirimKurallari.Gruplar(_birimler);
        BirimTablosunuYaz();
        BarkodTablosunuYaz();
    }

    /// <summary>Seçili tarih aralığındaki stok hareketleri (en çok 1000 satır)
    /// okunur ve ızgaraya ters sırada yazılır.</summary>
    internal async Task HareketleriYukleAsync()
    {
        if (!_pencere.CevrimiciMi())
        {
            return;
        }
        // An empty start falls back to 1 January of the current year, and an empty end falls back
        // to today.
        DateOnly bas = _aralik.Baslangic ?? new DateOnly(DateTime.Today.Year, 1, 1);
        DateOnly bit = _aralik.Bitis ?? DateOnly.FromDateTime(DateTime.Today);
        await _pencere.CalistirAsync(async () =>
        {
            TbDataGrid izgara = _hareketIzgarasi.Izgara;
            // At most 1000 movements are requested, by the product's Id rather than the Uid used
            // elsewhere. The rows pass through UrunHareketi.Yuru and are then reversed before
            // being shown.
            var satirlar = await _pencere.Islemler!.StokHareketAsync(bas, bit, _urun.Id, 1000);
            izgara.ItemsSource = UrunHareketi.Yuru(satirlar).Reverse().ToList();
        });
    }

    /// <summary>
    /// Sends the typed unit name and multiplier through UrunBirimi.Girdi, together with the base
    /// unit and existing group names, then rereads units and barcodes inside the same wrapper.
    /// Inputs are cleared only on success, so a rejected entry stays available to correct.
    /// </summary>
    internal async Task BirimEkleAsync()
    {
        if (_kilitli || !_pencere.CevrimiciMi())
        {
            return;
        }
        bool tamam = await _pencere.CalistirAsync(async () =>
        {
            await _pencere.Islemler!.BirimEkleAsync(UrunBirimi.Girdi(_urun.Uid, _yeniBirim.Text ?? "", _yeniCarpan.Text ?? "", "", TabanBirim, _gruplar.Select(g => g.Birim)));
            await BirimVeBarkodlariOkuAsync();
        }, Loc.Get("UrunDetay.BirimEklendi"));
        if (!tamam)
        {
            return;
        }
        Degisti = true;
        BirimDoldur("", "");
    }

    /// <summary>Barkodu olan birim ikinci tıklamada barkodlarıyla birlikte silinir.</summary>
    private async Task BirimGrubuSilAsync(UrunBirimGrubu g)
    {
        if (_kilitli || !_pencere.CevrimiciMi())
        {
            return;
        }
        // Two-step delete for groups that have barcodes. The first click arms this group and
        // redraws the table so its button shows the confirmation, and a second click on the same
        // group deletes it. Arming another group replaces the armed name. Groups without barcodes
        // are deleted on the first click.
        if (g.BarkodSayisi > 0 && _silmeOnayi != g.Birim)
        {
            _silmeOnayi = g.Birim;
            BirimTablosunuYaz();
            return;
        }
        _silmeOnayi = null;
        string bilgi = g.BarkodSayisi > 0 ? Loc.Format("UrunDetayPaneli.BirimBarkodlarlaSilindi", g.Birim) : Loc.Get("UrunDetayPaneli.BirimSilindi");
        bool tamam = await _pencere.CalistirAsync(async () =>
        {
            // Each unit row in the group is deleted in turn; an exception stops the remaining
            // deletes.
            foreach (UrunBirimi satir in g.Satirlar)
            {
                await _pencere.Islemler!.BirimSilAsync(satir.Uid);
            }
        }, bilgi);
        // The reread happens whether or not the delete succeeded, so the table shows what the
        // server kept.
        await _pencere.CalistirAsync(BirimVeBarkodlariOkuAsync);
        if (!tamam)
        {
            return;
        }
        Degisti = true;
    }

    internal async Task BarkodEkleAsync()
    {
        if (_kilitli || !_pencere.CevrimiciMi())
        {
            return;
        }
        // The selected unit is read before the wrapper runs; null means the base unit option.
        string? secilen = (_barkodBirimi.SelectedItem as BirimSecenegi)?.Birim;
        bool tamam = await _pencere.CalistirAsync(async () =>
        {
            string barkod = (_yeniBarkod.Text ?? "").Trim();
            // When BarkodIstegi returns no request, the barcode is saved as a plain auxiliary
            // barcode. Otherwise the returned unit save request is sent, carrying the chosen unit
            // and multiplier.
            ZalvoTro.Sozlesme.V1.ProductUnitSaveRequest? istek = UrunBirimKurallari.BarkodIstegi(
                _urun.Uid, barkod, secilen, _gruplar, _barkodCarpimi.Text ?? "", TabanBirim);
            if (istek is null)
            {
                await _pencere.Islemler!.YardimciBarkodEkleAsync(_urun.Uid, barkod);
            }
            else
            {
                await _pencere.Islemler!.BirimEkleAsync(istek);
            }
        }, Loc.Get("UrunDetay.BarkodEklendi"));
        // Reread regardless of outcome, as in the delete paths.
        await _pencere.CalistirAsync(BirimVeBarkodlariOkuAsync);
        if (!tamam)
        {
            return;
        }
        Degisti = true;
        // On success the barcode box is cleared. The multiplier is cleared only for a new-unit
        // choice, because the other choices keep a fixed value.
        _yeniBarkod.Text = "";
        if (_barkodBirimi.SelectedItem is BirimSecenegi { YeniBirim: true })
        {
            _barkodCarpimi.Text = "";
        }
    }

    /// <summary>Barkod bir birim satırındaysa satır silinmez, yalnız barkodu
    /// boşaltılır; birim kalır.</summary>
    private async Task BarkodSilAsync(BarkodSatiri b)
    {
        if (_kilitli || !_pencere.CevrimiciMi())
        {
            return;
        }
        // The rules decide before the call. With no request, the barcode row is deleted by uid.
        // With a request, the unit row is saved again and the message names the unit that remains.
        ZalvoTro.Sozlesme.V1.ProductUnitSaveRequest? bosalt = UrunBirimKurallari.BarkodSilIstegi(_urun.Uid, b, _gruplar);
        bool tamam = await _pencere.CalistirAsync(async () =>
        {
            if (bosalt is null)
            {
                await _pencere.Islemler!.BirimSilAsync(b.Uid);
            }
            else
            {
                await _pencere.Islemler!.BirimEkleAsync(bosalt);
            }
        }, bosalt is null ? Loc.Get("UrunDetayPaneli.BarkodSilindi") : Loc.Format("UrunDetayPaneli.BarkodSilindiBirimKalir", bosalt.Unit));
        await _pencere.CalistirAsync(BirimVeBarkodlariOkuAsync);
        if (tamam)
        {
            Degisti = true;
        }
    }

    // ---------------- Bileşen kurucuları ----------------

    private static TextBlock Yukleniyor() => Not(Loc.Get("UrunDetayPaneli.Yukleniyor"));

    /// <summary>
    /// Bordered, centred message used when there are no price records.
    /// </summary>
    private static Border BosKutu(string metin) => new()
    {
        CornerRadius = new CornerRadius(6),
        BorderThickness = new Thickness(1),
        [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
        Padding = new Thickness(12, 16),
        Child = new TextBlock { Text = metin, FontSize = 12, [!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary"), TextAlignment = TextAlignment.Center }
    };

    /// <summary>
    /// Puts a label above the given input. The input's Margin is overwritten, and the "kasaAlan"
    /// class is added only if it is not already present.
    /// </summary>
    private static StackPanel Etiketli(string anahtar, Control kutu)
    {
        kutu.Margin = new Thickness(0, 6, 0, 0);
        if (!kutu.Classes.Contains("kasaAlan"))
        {
            kutu.Classes.Add("kasaAlan");
        }
        return new StackPanel { VerticalAlignment = VerticalAlignment.Bottom, Children = { new TextBlock { Text = Loc.Get(anahtar), FontSize = 13, FontWeight = FontWeight.Medium }, kutu } };
    }

    /// <summary>Tablo hücresi metni.</summary>
    private static TextBlock Metin(string metin, bool mono = false, bool sag = false, bool soluk = false, bool kalin = false, double boyut = 14)
    {
        // sag right-aligns the text; the size defaults to 14.
        var t = new TextBlock { Text = metin, FontSize = boyut, VerticalAlignment = VerticalAlignment.Center, TextAlignment = sag ? TextAlignment.Right : TextAlignment.Left };
        if (mono)
        {
            t.FontFamily = Mono;
        }
        // Weight is always set: Medium when kalin is true, Normal otherwise.
        t.FontWeight = kalin ? FontWeight.Medium : FontWeight.Normal;
        if (soluk)
        {
            t[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary");
        }
        return t;
    }

    /// <summary>
    /// Small grey badge, used for a price tier's scope.
    /// </summary>
    private static Border Rozet(string metin) => new()
    {
        [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceSunken"),
        CornerRadius = new CornerRadius(4),
        Padding = new Thickness(6, 1),
        HorizontalAlignment = HorizontalAlignment.Left,
        VerticalAlignment = VerticalAlignment.Center,
        Child = new TextBlock { Text = metin, FontSize = 10, FontWeight = FontWeight.Medium }
    };

    /// <summary>Satır içi silme düğmesi; onay metni verilirse simgenin yanında
    /// gösterilir.</summary>
    private Button SilDugmesi(string ipucu, string? onayMetni, Action tik)
    {
        // Bin icon, plus the confirmation text when one is given. The button uses the danger
        // colour and is disabled when the panel is locked.
        var icerik = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            Children = { new TbIcon { IconKey = KasaSimgeleri.Cop, Size = 16, VerticalAlignment = VerticalAlignment.Center } }
        };
        if (onayMetni is not null)
        {
            icerik.Children.Add(new TextBlock { Text = onayMetni, VerticalAlignment = VerticalAlignment.Center });
        }
        var d = new Button
        {
            Content = icerik,
            Padding = new Thickness(8, 4),
            HorizontalAlignment = HorizontalAlignment.Right,
            IsEnabled = !_kilitli
        };
        d.Classes.Add("subtle");
        d[!TemplatedControl.ForegroundProperty] = Kaynak("Tb.Brush.Danger");
        ToolTip.SetTip(d, Loc.Get(ipucu));
        d.Click += (_, _) => tik();
        return d;
    }

    /// <summary>
    /// Fallback list of monospace fonts for codes, barcodes and figures.
    /// </summary>
    internal static FontFamily Mono { get; } = new("Consolas, Menlo, monospace");

    /// <summary>
    /// All numbers shown here use tr-TR formatting, so decimals use a comma: 8.5 prints as 8,5.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Money strings from the card are parsed with Para.Oku and formatted by ArkaOfisDialog.Para.
    /// Null or empty gives an empty string, which Alan shows as a dash.
    /// </summary>
    internal static string ParaMetni(string? v) => string.IsNullOrEmpty(v)
        ? "" : ArkaOfisDialog.Para(NorsaVio.Uygulama.Sunucu.Para.Oku(v));

    /// <summary>Barkod birimi seçeneği; YeniBirim: üründe henüz tanımlı olmayan
    /// birim.</summary>
    private sealed record BirimSecenegi(string? Birim, string Ad, bool YeniBirim)
    {
        /// <summary>
        /// The combo box displays Ad through ToString.
        /// </summary>
        public override string ToString() => Ad;
    }

    /// <summary>Basit tablo: başlık satırı ve satırlar arasında çizgiler; istenirse
    /// sabit genişlikte sola yaslı.</summary>
    private sealed class WebTablo : Grid
    {
        /// <summary>
        /// _sutun is the header count and caps how many cells a row takes. _satir is the index of
        /// the last row added, with 0 being the header.
        /// </summary>
        private readonly int _sutun;
        private readonly HashSet<int> _sag;
        private int _satir;

        /// <summary>
        /// A finite maxGenislik fixes the width and aligns the table left; infinity stretches it. A
        /// null header leaves its column untitled, but the column still counts toward the total.
        /// </summary>
        public WebTablo(string sutunlar, IReadOnlyList<string> basliklar, IReadOnlyCollection<int> sagaYasli, double maxGenislik = double.PositiveInfinity)
        {
            ColumnDefinitions = new ColumnDefinitions(sutunlar);
            if (double.IsPositiveInfinity(maxGenislik))
            {
                HorizontalAlignment = HorizontalAlignment.Stretch;
            }
            else
            {
                Width = maxGenislik;
                HorizontalAlignment = HorizontalAlignment.Left;
            }

            _sutun = basliklar.Count;
            _sag = new HashSet<int>(sagaYasli);
            RowDefinitions.Add(new RowDefinition(GridLength.Auto));

            // The first rule draws a line under the header row.
            Cizgi(0);
            for (int sutun = 0; sutun < basliklar.Count; sutun++)
            {
                if (basliklar[sutun] is not { } yazi)
                {
                    continue;
                }
                var baslik = new TextBlock
                {
                    Text = Loc.Get(yazi),
                    FontSize = 12,
                    [!TextBlock.ForegroundProperty] = UrunDetayPaneli.Kaynak("Tb.Brush.Text.Secondary"),
                    Margin = new Thickness(0, 6, 16, 6),
                    TextAlignment = _sag.Contains(sutun) ? TextAlignment.Right : TextAlignment.Left
                };
                Grid.SetColumn(baslik, sutun);
                Children.Add(baslik);
            }
        }

        /// <summary>
        /// Each call adds one row. From the second data row on, a rule is drawn under the previous
        /// row, so the header and every row except the last end with a line. Cells beyond the
        /// header count are dropped, the last column gets no right margin, and right-aligned
        /// columns align the whole cell.
        /// </summary>
        public void Satir(params Control[] hucreler)
        {
            _satir++;
            RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            if (_satir > 1)
            {
                Cizgi(_satir - 1);
            }
            for (int sutun = 0; sutun < hucreler.Length && sutun < _sutun; sutun++)
            {
                Control hucre = hucreler[sutun];
                hucre.Margin = new Thickness(0, 8, sutun == _sutun - 1 ? 0 : 16, 8);
                if (_sag.Contains(sutun))
                {
                    hucre.HorizontalAlignment = HorizontalAlignment.Right;
                }
                Grid.SetRow(hucre, _satir);
                Grid.SetColumn(hucre, sutun);
                Children.Add(hucre);
            }
        }

        /// <summary>
        /// The rule is a bottom-border Border in the given row. It spans all header columns, or all
        /// defined columns when there are no headers, and never fewer than one. It ignores pointer
        /// input.
        /// </summary>
        private void Cizgi(int satir)
        {
            var cizgi = new Border
            {
                BorderThickness = new Thickness(0, 0, 0, 1),
                [!Border.BorderBrushProperty] = UrunDetayPaneli.Kaynak("Tb.Brush.Border"),
                IsHitTestVisible = false
            };
            Grid.SetRow(cizgi, satir);
            Grid.SetColumnSpan(cizgi, Math.Max(1, _sutun == 0 ? ColumnDefinitions.Count : _sutun));
            Children.Add(cizgi);
        }
    }
}
