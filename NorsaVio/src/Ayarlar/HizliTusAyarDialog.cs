/*
 * A settings window for quick-sale keys, arranged as three levels: a palette combo box, that
 * palette's categories, and the keys of the selected category. A preview grid draws those keys.
 * Selection changes flow downward: choosing a palette lists its categories, and choosing a
 * category lists its keys and rebuilds the preview. Every change goes through YazAsync, which
 * first checks the connection, then runs the cloud operation and a sync, and on success calls
 * Yenile. Yenile rebuilds all lists while keeping the palette and category that were selected.
 * Palette Id 0 is the general palette, and SeciliPalet never returns it.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Layout;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.ArkaOfis;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Ayarlar;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Ayarlar;

/// <summary>Hızlı satış tuşları; masaüstü görünümleriyle.</summary>
public sealed class HizliTusAyarDialog : ArkaOfisDialog
{
    /// <summary>
    /// Holds PaletSecimi items; the first item is always the general entry with Id 0.
    /// </summary>
    private readonly ComboBox _palet = new() { MinWidth = 200 };
    private readonly TbDataGrid _kategoriler = new() { IsReadOnly = true, ShowFooter = false, Density = GridDensity.Compact };
    private readonly TbDataGrid _tuslar = new() { IsReadOnly = true, ShowFooter = false, Density = GridDensity.Compact };
    private readonly TbQuickKeyGrid _onizleme = new() { Columns = 6, Rows = 5, Height = 260 };
    private readonly TextBlock _varsayilan = new() { VerticalAlignment = VerticalAlignment.Center, Opacity = 0.7 };

    public HizliTusAyarDialog(Kabuk kabuk) : base(kabuk, "HizliTus.Baslik", 1040, 680)
    {
        _kategoriler.Columns =
        [
            GridColumnFactory.For<HizliTusKategorisi>("ad", Loc.Get("HizliTus.Kategori"), k => k.Ad, width: 230),
            GridColumnFactory.For<HizliTusKategorisi>("adet", Loc.Get("HizliTus.TusAdedi"), k => (decimal)(Kabuk?.Katalog.HizliTuslar(k.Id).Count ?? 0), ColumnKind.Number, 60, decimals: 0)
        ];
        _tuslar.Columns =
        [
            GridColumnFactory.For<HizliTusOzeti>("sira", "#", t => (decimal)(t.Sira + 1), ColumnKind.Number, 44, decimals: 0),
            GridColumnFactory.For<HizliTusOzeti>("ad", Loc.Get("HizliTus.Ad"), t => t.Ad, width: 200),
            GridColumnFactory.For<HizliTusOzeti>("urun", Loc.Get("Satis.Sutun.Urun"), t => Urun(t)?.Ad ?? "", width: 220),
            GridColumnFactory.For<HizliTusOzeti>("fiyat", Loc.Get("Urun.SatisFiyati"), t => Urun(t)?.Fiyat, ColumnKind.Money, 90),
            GridColumnFactory.For<HizliTusOzeti>("zemin", Loc.Get("HizliTus.ZeminRengi"), t => t.BgColor, width: 90)
        ];

        // Palette change → categories → keys → preview: each handler rebuilds only the levels
        // below it.
        _palet.SelectionChanged += (_, _) => KategorileriGoster();
        _kategoriler.SelectionChanged += (_, _) => TuslariGoster();
        // Event handlers cannot await, so the returned task is discarded.
        _kategoriler.RowActivated += (_, _) => _ = KategoriKartAsync(true);
        _tuslar.RowActivated += (_, _) => _ = TusDuzenleAsync();

        var palet = Satir(
            Alan("HizliTus.Palet", _palet),
            Dugme("HizliTus.PaletEkle", () => PaletAdAsync(null)),
            Dugme("HizliTus.PaletAdlandir", () => SeciliPalet is { } secili ? PaletAdAsync(secili) : Task.CompletedTask),
            Dugme("HizliTus.PaletSil", PaletSilAsync, "danger"),
            Dugme("HizliTus.VarsayilanYap", VarsayilanAsync),
            _varsayilan);
        palet.Margin = new Thickness(0, 0, 0, 8);
        DockPanel.SetDock(palet, Dock.Top);

        var kategoriDugmeleri = Satir(
            Dugme("HizliTus.KategoriEkle", () => KategoriKartAsync(false), "accent"),
            Dugme("Urunler.Duzenle", () => KategoriKartAsync(true)),
            Dugme("HizliTus.TusDuzeni", TusDuzeniAsync),
            Dugme("Terazi.Sil", KategoriSilAsync, "danger"));
        DockPanel.SetDock(kategoriDugmeleri, Dock.Bottom);
        Control kategoriler = new DockPanel { Children = { kategoriDugmeleri, _kategoriler } };

        var tusDugmeleri = Satir(
            Dugme("HizliTus.TusEkle", TusEkleAsync, "accent"),
            Dugme("Urunler.Duzenle", TusDuzenleAsync),
            Dugme("HizliTus.Yukari", () => TusTasiAsync(-1)),
            Dugme("HizliTus.Asagi", () => TusTasiAsync(1)),
            Dugme("Terazi.Sil", TusSilAsync, "danger"));
        DockPanel.SetDock(tusDugmeleri, Dock.Bottom);
        DockPanel.SetDock(_onizleme, Dock.Bottom);
        _onizleme.Margin = new Thickness(0, 8, 0, 8);
        Control kareler = new DockPanel { Children = { tusDugmeleri, _onizleme, _tuslar } };

        var govde = new Grid { ColumnDefinitions = new ColumnDefinitions("320,8,*") };
        Grid.SetColumn(kategoriler, 0);
        Grid.SetColumn(kareler, 2);
        govde.Children.Add(kategoriler);
        govde.Children.Add(kareler);

        Control icerik = new DockPanel { Children = { palet, govde } };
        Govde.Content = icerik;

        // Data is loaded on open rather than in the constructor, so the lists show the catalog as
        // it is when the window appears.
        Opened += (_, _) =>
        {
            Yenile();
            CevrimiciMi();
        };
    }

    public TbDataGrid Kategoriler => _kategoriler;

    public TbDataGrid Tuslar => _tuslar;

    public TbQuickKeyGrid Onizleme => _onizleme;
    /// <summary>Seçili palet; genel palet (0) sayılmaz.</summary>
    private PaletSecimi? SeciliPalet => _palet.SelectedItem is PaletSecimi secim && secim.Id > 0 ? secim : null;
    /// <summary>
    /// Returns 0 both for the general palette and for no selection, so either case lists the
    /// categories whose PaletId is 0.
    /// </summary>
    private long SeciliPaletId => (_palet.SelectedItem as PaletSecimi)?.Id ?? 0;
    private HizliTusKategorisi? SeciliKategori => _kategoriler.SelectedItem as HizliTusKategorisi;
    private HizliTusOzeti? SeciliTus => _tuslar.SelectedItem as HizliTusOzeti;

    private UrunOzeti? Urun(HizliTusOzeti t)
    {
        // A non-empty UrunUid takes precedence; the numeric UrunId is used only when the Uid is
        // empty.
        return Kabuk is null ? null : t.UrunUid.Length > 0 ? Kabuk.Katalog.UrunUidle(t.UrunUid) : Kabuk.Katalog.UrunIdle(t.UrunId);
    }

    /// <summary>Palet listesini ve seçili paletin kategorilerini kurar.</summary>
    public void Yenile()
    {
        // Captured before the lists are replaced, so the same palette and category can be selected
        // again afterwards.
        var oncekiPalet = (_palet.SelectedItem as PaletSecimi)?.Id;
        var oncekiKategori = SeciliKategori?.Id;

        var paletler = new List<PaletSecimi> { new(0, "", Loc.Get("HizliTus.Genel")) };
        paletler.AddRange((Kabuk?.Katalog.HizliTusPaletleri() ?? []).Select(p => new PaletSecimi(p.Id, p.Uid, p.Ad)));
        _palet.ItemsSource = paletler;
        var varsayilan = Kabuk?.Katalog.VarsayilanPaletId() ?? 0;
        // Fallback order is: the previous palette, then the default, then the general entry. For
        // example, if the selected palette was just deleted, the default is selected; if the
        // deleted one was also the default, the general entry is selected.
        _palet.SelectedItem = paletler.FirstOrDefault(p => p.Id == oncekiPalet)
            ?? paletler.FirstOrDefault(p => p.Id == varsayilan) ?? paletler[0];
        // If the default Id matches no palette in the list, the label names the general palette.
        _varsayilan.Text = Loc.Format("HizliTus.VarsayilanPalet", paletler.FirstOrDefault(p => p.Id == varsayilan)?.Ad ?? Loc.Get("HizliTus.Genel"));

        // Passes the earlier category so it stays selected; the palette SelectionChanged handler
        // calls the same method without one.
        KategorileriGoster(oncekiKategori);
    }

    private void KategorileriGoster(long? secilecek = null)
    {
        // Categories are filtered to the selected palette and shown in Sira order.
        var liste = (Kabuk?.Katalog.HizliTusKategorileri() ?? [])
            .Where(k => k.PaletId == SeciliPaletId).OrderBy(k => k.Sira).ToList();
        _kategoriler.ItemsSource = liste;
        // If the earlier category is gone, the first one is selected; an empty list leaves nothing
        // selected, and the keys and preview are cleared.
        _kategoriler.SelectedItem = liste.FirstOrDefault(k => k.Id == secilecek) ?? liste.FirstOrDefault();
        TuslariGoster();
    }

    private void TuslariGoster()
    {
        var k = SeciliKategori;
        // With no category or no Kabuk, the key grid gets an empty list.
        var tuslar = k is null || Kabuk is null ? [] : Kabuk.Katalog.HizliTuslar(k.Id).OrderBy(t => t.Sira).ToList();
        _tuslar.ItemsSource = tuslar;

        // Önizleme, kasada basılacak ızgaranın bire bir aynısı: aynı bileşen, seçili kategori.
        _onizleme.Pages = k is null ? null : [new QuickKeyPage(k.Ad,
            tuslar.Select(t => new QuickKeyItem { Text = t.Ad.Length > 0 ? t.Ad : Urun(t)?.Ad, Price = Urun(t)?.Fiyat is { } fiyat ? Para(fiyat) : null,
                Color = t.BgColor.Length > 0 ? t.BgColor : null, TextColor = t.TextColor.Length > 0 ? t.TextColor : null, Tag = t }))];
    }

    /// <summary>Seçili kategorinin tuş düzeni penceresi.</summary>
    private async Task TusDuzeniAsync()
    {
        if (SeciliKategori is not { } k)
        {
            return;
        }
        // The layout window starts from the layout parsed from the category's stored LayoutJson.
        var dialog = new TusDuzeniDialog(Kabuk, k.Ad, TusYerlesimi.Coz(k.LayoutJson));
        if (!await dialog.ShowDialog<bool>(this))
        {
            return;
        }

        var yerlesim = dialog.Secilen;
        var stil = HizliTusStili.Kategoriden(k);
        var girdi = stil.KategoriGirdisi(k.PaletId);
        // The default layout is stored as an empty string instead of being serialized.
        girdi.LayoutJson = yerlesim.VarsayilanMi ? "" : yerlesim.Yaz();
        await YazAsync(() => Islemler.HizliTusKategoriKaydetAsync(k.Uid, girdi), Loc.Get("HizliTus.Kaydedildi"));
    }

    /// <summary>İmlecin bulunduğu tuşu bir yukarı/aşağı taşır; bulut sıralamayı toptan alır.</summary>
    private async Task TusTasiAsync(int yon)
    {
        if (SeciliKategori is not { } k || SeciliTus is not { } t || Kabuk is null)
        {
            return;
        }
        // The category's key Uids are put in Sira order, two of them are swapped, and the whole
        // order is sent. For example, with [A,B,C], moving B with yon −1 gives i=1, hedef=0 and
        // sends [B,A,C].
        var sirali = Kabuk.Katalog.HizliTuslar(k.Id).OrderBy(x => x.Sira).Select(x => x.Uid).ToList();
        var i = sirali.IndexOf(t.Uid);
        var hedef = i + yon;
        // Moving the first key up or the last key down changes nothing and sends nothing.
        if (i < 0 || hedef < 0 || hedef >= sirali.Count)
        {
            return;
        }
        (sirali[i], sirali[hedef]) = (sirali[hedef], sirali[i]);
        await YazAsync(() => Islemler.HizliTusSiralaAsync(k.Id, sirali), Loc.Get("HizliTus.Kaydedildi"));
    }

    /// <summary>Buluta yazar, eşitler; başarılıysa listeyi yeniler.</summary>
    private async Task<bool> YazAsync(Func<Task> is_, string basari)
    {
        // When offline, nothing is run and false is returned.
        if (!CevrimiciMi())
        {
            return false;
        }
        // The write and the sync run together under CalistirAsync, which shows the success
        // message; the sync step is skipped when there is no Senkron.
        var ok = await CalistirAsync(async () => { await is_(); await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask); }, basari);
        if (ok)
        {
            // The lists refresh only after success, so a failed write leaves the screen as it was.
            Yenile();
        }
        return ok;
    }

    private async Task PaletAdAsync(PaletSecimi? palet)
    {
        if (!CevrimiciMi())
        {
            return;
        }
        // A null palette means a new one: the title says "add", the field starts empty, and an
        // empty Uid is sent.
        var dialog = new MetinDialog(Loc.Get(palet is null ? "HizliTus.PaletEkle" : "HizliTus.PaletAdlandir"), Loc.Get("HizliTus.PaletAdi"), palet?.Ad ?? "");
        if (!await dialog.ShowDialogAsync(this))
        {
            return;
        }
        await YazAsync(() => Islemler.HizliTusPaletKaydetAsync(palet?.Uid ?? "", dialog.Metin), Loc.Get("Ayar.Kaydedildi"));
    }

    private async Task PaletSilAsync()
    {
        // SeciliPalet is null for the general palette, so it is never offered for deletion.
        if (SeciliPalet is not { } palet || !CevrimiciMi())
        {
            return;
        }
        if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("HizliTus.PaletSil"), Loc.Format("HizliTus.PaletSilSoru", palet.Ad), MessageSeverity.Error))
        {
            return;
        }
        await YazAsync(() => Islemler.HizliTusPaletSilAsync(palet.Uid), Loc.Get("Ayar.Kaydedildi"));
    }

    private Task VarsayilanAsync()
    {
        // Sends SeciliPaletId, which can be 0, making the general palette the default.
        return YazAsync(() => Islemler.HizliTusVarsayilanPaletYazAsync(SeciliPaletId), Loc.Get("Ayar.Kaydedildi"));
    }

    private async Task KategoriKartAsync(bool duzenle)
    {
        if (!CevrimiciMi())
        {
            return;
        }
        var k = duzenle ? SeciliKategori : null;
        // Edit mode with no selected category does nothing.
        if (duzenle && k is null)
        {
            return;
        }
        // Tek kart hem ekler hem değiştirir.
        var stil = k is null ? new HizliTusStili { Ad = "" } : HizliTusStili.Kategoriden(k);
        // A new category belongs to the selected palette; an edited one keeps its own palette.
        var d = new HizliTusStilDialog(Kabuk, k is null ? "HizliTus.KategoriEkle" : "HizliTus.KategoriDuzenle", StilNesnesi.Kur(stil, k?.PaletId ?? SeciliPaletId), kategori: true);
        if (await d.ShowDialogAsync(this))
        {
            // An empty Uid creates a category. The image path is carried over (empty for a new
            // one), and the palette is read back from the dialog's object.
            await YazAsync(() => Islemler.HizliTusKategoriKaydetAsync(k?.Uid ?? "", d.Nesne.Stil(k?.ImagePath ?? "").KategoriGirdisi(d.Nesne.PaletId)), Loc.Get("Ayar.Kaydedildi"));
        }
    }

    private async Task KategoriSilAsync()
    {
        if (SeciliKategori is not { } k || !CevrimiciMi())
        {
            return;
        }
        if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("HizliTus.KategoriSil"), Loc.Format("HizliTus.KategoriSilSoru", k.Ad), MessageSeverity.Error))
        {
            return;
        }
        await YazAsync(() => Islemler.HizliTusKategoriSilAsync(k.Uid), Loc.Get("Ayar.Kaydedildi"));
    }

    private async Task TusEkleAsync()
    {
        if (SeciliKategori is not { } k || !CevrimiciMi() || Kabuk is null)
        {
            return;
        }
        // The picker offers every product in the catalog.
        var sec = new UrunSecDialog(Kabuk.Katalog.Urunler());
        if (!await sec.ShowDialogAsync(this) || sec.Secilen is not { } urun)
        {
            return;
        }
        // An empty Uid creates a key. Its name is copied from the product, and it is bound to the
        // category Id and product Id.
        await YazAsync(() => Islemler.HizliTusKaydetAsync("", new HizliTusStili { Ad = urun.Ad }.TusGirdisi(k.Id, urun.Id)),
            Loc.Format("HizliTus.TusEklendi", urun.Ad));
    }

    /// <summary>Seçili tuşun görünümünü düzenler.</summary>
    private async Task TusDuzenleAsync()
    {
        if (_tuslar.SelectedItem is not HizliTusOzeti t || !CevrimiciMi())
        {
            return;
        }
        // The style is taken from the key itself.
        var dialog = new HizliTusStilDialog(Kabuk, "HizliTus.TusDuzenle", StilNesnesi.Kur(HizliTusStili.Tustan(t), SeciliPaletId), kategori: false);
        if (!await dialog.ShowDialogAsync(this))
        {
            return;
        }
        // Only the look changes: the Uid, image path, category and product are passed back
        // unchanged.
        await YazAsync(() => Islemler.HizliTusKaydetAsync(t.Uid, dialog.Nesne.Stil(t.ImagePath).TusGirdisi(t.KategoriId, t.UrunId)),
            Loc.Get("Ayar.Kaydedildi"));
    }

    /// <summary>Seçili tuşu siler.</summary>
    private async Task TusSilAsync()
    {
        if (_tuslar.SelectedItem is not HizliTusOzeti t || !CevrimiciMi())
        {
            return;
        }
        // Deletion runs without a confirmation prompt, unlike palettes and categories.
        await YazAsync(() => Islemler.HizliTusSilAsync(t.Uid), Loc.Get("Ayar.Kaydedildi"));
    }

    /// <summary>Palet seçimi; Id 0 genel palettir.</summary>
    private sealed record PaletSecimi(long Id, string Uid, string Ad)
    {
        /// <summary>
        /// The combo box shows the palette name because it uses ToString.
        /// </summary>
        public override string ToString()
        {
            return Ad;
        }
    }
}
