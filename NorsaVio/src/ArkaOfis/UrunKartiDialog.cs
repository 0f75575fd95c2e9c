/*
 * Builds a product card dialog from code and keeps the on-screen fields as the single source of
 * the edited product. Layout helpers (Kutu, Yan, Yatay, OnekliYatay, Sola, Saga, Etiket) arrange
 * the fields into rounded boxes and rows. Manager dialogs and server calls refresh the VAT
 * department, category and prefix lists and fill code, barcode, name, brand and unit. Kart()
 * copies the original _kart record and overlays every field value to produce the card that is
 * saved. Save runs at most once per dialog; a successful save stores the returned product in Sonuc
 * and accepts the dialog.
 */
namespace NorsaVio.ArkaOfis;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.Theme;
using NorsaVio.Ayarlar;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

/// <summary>
/// Ürün kartı formu — temel bilgiler, fiyat ve vergi, tanımlama ve stok.
/// </summary>
public sealed class UrunKartiDialog : ArkaOfisDialog
{
    /// <summary>
    /// Fixed label column width that Yan applies to every form field, so labels in different boxes
    /// line up.
    /// </summary>
    private const double EtiketGenisligi = 112;
    private readonly TextBox _kod = Yay(new TextBox());
    private readonly TextBox _ad = Yay(new TextBox());
    private readonly TextBox _barkod = Yay(new TextBox());
    private readonly ComboBox _kategori = Yay(new ComboBox
    {
        ItemTemplate = KategoriAgaci.Sablonu(),
        ItemContainerTheme = KategoriAgaci.Seridi(),
    });
    /// <summary>
    /// The VAT department box's items come from _kdvler, which is refilled in place rather than
    /// replaced, so the reference stays the same.
    /// </summary>
    private readonly ComboBox _kdv = new() { Width = 110, ItemTemplate = KdvSablonu() };
    private readonly Button _kdvListesi = IconButton("Settings", "Common.Manage");
    private readonly Button _kategoriListesi = IconButton("Settings", "Common.Manage");
    /// <summary>
    /// Options built from server categories by KategoriSecenekleriniKur, cleared and refilled so
    /// the same list object stays bound to _kategori.
    /// </summary>
    private readonly List<UrunKategorisi> _kategoriler = [];
    private readonly ComboBox _birim = new()
    {
        Width = 92,
        ItemsSource = new[] { "Adet", "Kg", "Lt", "Mt", "M²", "Metre Küp", "Koli", "Paket", "Kutu" },
        SelectedIndex = 0,
        IsEditable = true,
        IsTextSearchEnabled = true,
    };
    private readonly TbMoneyBox _alis = TutarKutusu();
    private readonly TbMoneyBox _satis = TutarKutusu();
    private readonly ComboBox _kdvDurumu = new()
    {
        ItemsSource = LocalizedText.Values("UrunKarti.KdvSecenekleri"),
        SelectedIndex = 0,
    };
    private readonly ToggleSwitch _tartili = new() { OnContent = "", OffContent = "" };
    private readonly ToggleSwitch _aktif = new() { OnContent = "", OffContent = "", IsChecked = true };
    private readonly TextBlock _fiyatNotu = new()
    {
        TextWrapping = TextWrapping.Wrap,
        FontSize = 12.5,
        Margin = new Thickness(266, 4, 0, 0),
        IsVisible = false,
        [!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary"),
    };
    private readonly TextBox _kar = Yay(new TextBox { IsReadOnly = true, Width = 78 });
    private readonly Button _barkodUret = IconButton("Plus", "UrunKarti.KodUret");
    private readonly Button _kodUret = IconButton("Plus", "UrunKarti.KodUret");
    /// <summary>
    /// Shows each SayacSecenegi by its Onek text; it stays empty when editing an existing card
    /// because the counters are then never loaded.
    /// </summary>
    private readonly ComboBox _kodOneki = new() { MinWidth = 120, DisplayMemberBinding = new Binding { Path = "Onek" } };
    /// <summary>
    /// Replaced as a whole on each load rather than mutated; it always holds only active counters
    /// of type UrunSayacTuru.
    /// </summary>
    private List<SayacSecenegi> _sayaclar = [];
    private readonly TextBox _marka = Yay(new TextBox());
    private readonly TextBox _model = Yay(new TextBox());
    private readonly TextBox _ureticiKodu = Yay(new TextBox());
    private readonly TextBox _uretimYeri = Yay(new TextBox());
    private readonly TbMoneyBox _kritikSeviye = TutarKutusu();
    private readonly TextBox _gorselAdresi = Yay(new TextBox());
    private readonly TextBox _aciklama = Yay(new TextBox { AcceptsReturn = true, Height = 64, TextWrapping = TextWrapping.Wrap });
    private readonly ComboBox _doviz = new() { Width = 110, ItemTemplate = DovizSablonu() };
    private readonly TextBlock _mevcutStok = new() { FontWeight = FontWeight.SemiBold, VerticalAlignment = VerticalAlignment.Center };
    private readonly TextBlock _kritikBirimi = new() { Opacity = 0.7, VerticalAlignment = VerticalAlignment.Center };
    private readonly Control _mevcutAlani;
    /// <summary>
    /// Starting record for the dialog: Kart() copies it with `with`, so any of its properties that
    /// no field edits are kept as they were, and an empty Uid marks a new product throughout this
    /// class.
    /// </summary>
    private readonly UrunKarti _kart;
    /// <summary>
    /// Shared by the department dialog refresh, the barcode-pool match and the save check; when it
    /// is non-empty, saving requires a selected department.
    /// </summary>
    private readonly List<KdvDepartmani> _kdvler = [];
    /// <summary>
    /// Counter type sent both when filtering the prefix list and when consuming a code, so both
    /// calls target the same counter type.
    /// </summary>
    private const int UrunSayacTuru = 3;
    /// <summary>
    /// Set only after a successful save, and checked first in KaydetAsync, so a repeated save
    /// request after success does nothing.
    /// </summary>
    private bool _kaydedildi;

    /// <summary>Boş Uid'li kart yeni ürün açar; fiyat yetkisi kartın <c>FiyatYazilir</c>'ından gelir.</summary>
    public UrunKartiDialog(Kabuk kabuk, UrunKarti kart)
        : base(kabuk, kart.Uid.Length == 0 ? "UrunKarti.YeniBaslik" : "UrunKarti.Duzenle", 860, 860)
    {
        ArgumentNullException.ThrowIfNull(kart);
        _kart = kart;
        var katalog = kabuk?.Katalog;
        bool yeni = kart.Uid.Length == 0;
        _kod.Text = kart.Kod;
        _ad.Text = kart.Ad;
        _barkod.Text = kart.Barkod;
        _kategoriler.AddRange(katalog?.Kategoriler() ?? []);
        _kategori.ItemsSource = _kategoriler;
        _kategori.SelectedItem = _kategoriler.FirstOrDefault(k => k.Id == kart.KategoriId);
        _kdvler.AddRange(katalog?.KdvDepartmanlari() ?? []);
        _kdv.ItemsSource = _kdvler;
        // A new card starts on the store's default department; an existing one on its own.
        _kdv.SelectedItem = yeni && kart.KdvDepartmani <= 0 ? katalog?.VarsayilanKdvDepartmani()
            : _kdvler.FirstOrDefault(k => k.Id == kart.KdvDepartmani);
        BirimSec(kart.Birim);
        _alis.Value = kart.AlisFiyati;
        _satis.Value = kart.SatisFiyati;
        _alis.IsEnabled = _satis.IsEnabled = kart.FiyatGirilir;
        _fiyatNotu.Text = !kart.FiyatGirilir ? Loc.Get("UrunKarti.FiyatYetkisiz")
            : kart.SatisFormullu || kart.AlisFormullu ? Loc.Get("UrunKarti.Formullu") : "";
        _fiyatNotu.IsVisible = _fiyatNotu.Text.Length > 0;
        _kdvDurumu.SelectedIndex = kart.FiyatKdvDahil ? 0 : 1;
        _tartili.IsChecked = kart.Tartili;
        _aktif.IsChecked = kart.Aktif;
        _marka.Text = kart.Marka;
        _model.Text = kart.Model;
        _ureticiKodu.Text = kart.UreticiKodu;
        _uretimYeri.Text = kart.UretimYeri;
        _kritikSeviye.Value = kart.KritikSeviye;
        _gorselAdresi.Text = kart.GorselAdresi;
        _aciklama.Text = kart.Aciklama;
        // The home currency is code 0; the catalogue's other currencies follow in rate-code order.
        var dovizler = new List<DovizSecenegi> { new(0, "TL") };
        dovizler.AddRange((katalog?.Dovizler() ?? []).Where(d => d.KurKodu > 0).Select(d => new DovizSecenegi(d.KurKodu, d.Kod)));
        _doviz.ItemsSource = dovizler;
        _doviz.SelectedItem = dovizler.FirstOrDefault(d => d.Kod == kart.DovizKodu) ?? dovizler[0];
        _kodOneki.IsVisible = _kodUret.IsVisible = yeni;
        _mevcutAlani = Yan("UrunListe.Mevcut", _mevcutStok);
        _mevcutAlani.IsVisible = kart.Mevcut is not null;
        KariGoster();
        _kritikBirimi.Text = _birim.SelectedItem as string;

        var kdvSatiri = new DockPanel { LastChildFill = false, Children = { Sola(_kdv), Sola(_kdvListesi, 6), Sola(Etiket("Urun.Birim", 18)), Sola(_birim, 8) } };
        var fiyatSatiri = new DockPanel { LastChildFill = false, Children = { Sola(_alis), Sola(Etiket("UrunListe.SatisFiyati", 18)), Sola(_satis, 8),
            Sola(_kdvDurumu, 8), Sola(Etiket("UrunKarti.Kar", 18)), Sola(_kar, 8) } };
        var kritikSatiri = new DockPanel { LastChildFill = false, Children = { Sola(_kritikSeviye), Sola(_kritikBirimi, 8) } };
        var govde = new StackPanel
        {
            Spacing = 12,
            Margin = new Thickness(0, 0, 4, 0),
            Children =
            {
                BaslikSeridi(kart),
                Kutu(Yan("Urun.Kod", OnekliYatay(_kodOneki, _kod, _kodUret), true), Yan("Urun.Ad", _ad, true),
                    Yan("Urun.Barkod", Yatay(_barkod, _barkodUret)), Yan("UrunKarti.Kategori", Yatay(_kategori, _kategoriListesi), true)),
                Kutu(Yan("Urun.Kdv", kdvSatiri), Yan("UrunListe.AlisFiyati", fiyatSatiri), _fiyatNotu,
                    Yan("UrunListe.Doviz", new DockPanel { LastChildFill = false, Children = { Sola(_doviz) } }),
                    Yan("UrunKarti.Tartili", _tartili), Yan("Urun.Aktif", _aktif)),
                Kutu(Yan("UrunListe.Marka", _marka), Yan("UrunListe.Model", _model), Yan("UrunListe.UreticiKodu", _ureticiKodu),
                    Yan("UrunListe.UretimYeri", _uretimYeri), Yan("UrunKarti.Gorsel", _gorselAdresi), Yan("UrunKarti.Aciklama", _aciklama)),
                Kutu(Yan("UrunListe.KritikSeviye", kritikSatiri), _mevcutAlani),
            },
        };
        Govde.Content = new ScrollViewer { Content = govde };
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");

        _kodUret.Click += async (_, _) => await KodUretAsync();
        _barkodUret.Click += async (_, _) => await BarkodUretAsync();
        _kdvListesi.Click += async (_, _) => await KdvDepartmanlariAsync();
        _kategoriListesi.Click += async (_, _) => await KategorilerAsync();
        // Enter in the barcode box of a new card asks the barcode pool for the product.
        _barkod.KeyDown += async (_, e) =>
        {
            if (e.Key != Avalonia.Input.Key.Enter) return;
            e.Handled = true;
            await HavuzdanDoldurAsync();
        };
        _alis.PropertyChanged += (_, e) => { if (e.Property == TbMoneyBox.ValueProperty) KariGoster(); };
        _satis.PropertyChanged += (_, e) => { if (e.Property == TbMoneyBox.ValueProperty) KariGoster(); };
        _birim.SelectionChanged += (_, _) => _kritikBirimi.Text = _birim.SelectedItem as string;
        Accepting += (_, e) =>
        {
            // The dialog closes only through a successful save, which accepts it again.
            if (_kaydedildi) return;
            e.Cancel = true;
            _ = KaydetAsync();
        };
        Opened += async (_, _) =>
        {
            (yeni ? _kod : _ad).Focus();
            await SayaclariYukleAsync();
            await MevcutStokuGosterAsync();
        };
    }

    /// <summary>Denetimi satırın kalan genişliğine yayar.</summary>
    private static T Yay<T>(T denetim) where T : Control
    {
        denetim.HorizontalAlignment = HorizontalAlignment.Stretch;
        return denetim;
    }

    /// <summary>Sağa yaslı tutar kutusu.</summary>
    private static TbMoneyBox TutarKutusu() => new() { Width = 130 };

    /// <summary>Departmanı "Ad %Oran" etiketiyle gösterir.</summary>
    private static Avalonia.Controls.Templates.IDataTemplate KdvSablonu()
        => new Avalonia.Controls.Templates.FuncDataTemplate<KdvDepartmani>((k, _) => new TextBlock { Text = k?.Etiket });

    private static Avalonia.Controls.Templates.IDataTemplate DovizSablonu()
        => new Avalonia.Controls.Templates.FuncDataTemplate<DovizSecenegi>((d, _) => new TextBlock { Text = d?.Ad });

    /// <summary>İpucu dizgi tablosundan gelen, yalnız simgeli küçük düğme.</summary>
    private static Button IconButton(string simge, string ipucu)
    {
        var dugme = new Button { Content = new TbIcon { IconKey = simge, Size = 16 }, Padding = new Thickness(8, 6), MinWidth = 0 };
        ToolTip.SetTip(dugme, Loc.Get(ipucu));
        return dugme;
    }

    /// <summary>
    /// En üst başlık — ikon rozeti + ad + seçili kayıtın özeti.
    /// </summary>
    private static Control BaslikSeridi(UrunKarti kart)
    {
        Border rozet = new()
        {
            Width = 38,
            Height = 38,
            CornerRadius = new CornerRadius(10),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.AccentSubtle"),
            Child = new TbIcon
            {
                IconKey = "PackageVariantClosed",
                Size = 20,
                [!TbIcon.ForegroundProperty] = Kaynak("Tb.Brush.Accent"),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            },
        };

        // An empty Uid means a new product and shows the localized hint; otherwise blank parts are
        // dropped before joining, e.g. Kod "A12" with an empty Ad gives "A12" with no dangling
        // separator.
        string ozet = kart.Uid.Length == 0
            ? Loc.Get("UrunKarti.YeniBilgi")
            : string.Join(" · ", new[] { kart.Kod, kart.Ad }.Where(s => !string.IsNullOrWhiteSpace(s)));
        StackPanel ad = new() { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
        ad.Children.Add(new TextBlock
        {
            Text = Loc.Get(kart.Uid.Length == 0 ? "UrunKarti.YeniBaslik" : "UrunKarti.Duzenle"),
            FontSize = 17,
            FontWeight = FontWeight.SemiBold,
        });
        ad.Children.Add(new TextBlock { Text = ozet, FontSize = 12, Opacity = 0.7, TextTrimming = TextTrimming.CharacterEllipsis });

        return new StackPanel { Orientation = Avalonia.Layout.Orientation.Horizontal, Spacing = 12, Children = { rozet, ad } };
    }

    /// <summary>
    /// Bir alan grubu kutusu — ince kenarlı, yuvarlak köşeli kart.
    /// </summary>
    private static Border Kutu(params Control[] satirlar)
    {
        StackPanel panel = new() { Spacing = 10 };
        foreach (Control satir in satirlar)
        {
            panel.Children.Add(satir);
        }

        // Border and background are dynamic resources, so the box repaints when the theme changes.
        return new Border
        {
            CornerRadius = new CornerRadius(10),
            BorderThickness = new Thickness(1),
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceRaised"),
            Padding = new Thickness(14, 12),
            Child = panel,
        };
    }

    /// <summary>
    /// Etiket genişliği sabit olan form alanı.
    /// </summary>
    private static TbFormField Yan(string anahtar, Control icerik, bool zorunlu = false)
    {
        // Same as Alan but with the label width forced to EtiketGenisligi; the required flag is
        // passed through unchanged.
        TbFormField alan = Alan(anahtar, icerik, zorunlu);
        alan.LabelWidth = EtiketGenisligi;
        return alan;
    }

    /// <summary>
    /// Puts the main control in a row with the given controls docked to its right; the main control
    /// is added last, so LastChildFill gives it all remaining width.
    /// </summary>
    private static DockPanel Yatay(Control ana, params Control[] sag)
    {
        DockPanel pencere = new() { LastChildFill = true };

        // Right-docked children stack from the right edge in the order they are added, so adding
        // in reverse keeps the given order on screen: for sag = [a, b], b goes to the edge and the
        // row reads ana, a, b.
        for (int i = sag.Length - 1; i >= 0; i--)
        {
            sag[i].Margin = new Thickness(6, 0, 0, 0);
            sag[i].VerticalAlignment = VerticalAlignment.Center;
            DockPanel.SetDock(sag[i], Dock.Right);
            pencere.Children.Add(sag[i]);
        }

        pencere.Children.Add(ana);
        return pencere;
    }

    /// <summary>Sola yaslı bir öğeyle başlayan yatay satır.</summary>
    private static DockPanel OnekliYatay(Control sol, Control ana, params Control[] sag)
    {
        // Reuses Yatay, then puts the left control first in the child list so it docks before the
        // right-side controls and the main control stays last and fills the rest.
        DockPanel pencere = Yatay(ana, sag);
        sol.Margin = new Thickness(0, 0, 6, 0);
        DockPanel.SetDock(sol, Dock.Left);
        pencere.Children.Insert(0, sol);
        return pencere;
    }

    /// <summary>
    /// Sets the left dock and an optional left gap on the control and returns the same instance, so
    /// it can be used inline in a collection initializer.
    /// </summary>
    private static Control Sola(Control c, double bosluk = 0)
    {
        c.Margin = new Thickness(bosluk, 0, 0, 0);
        DockPanel.SetDock(c, Dock.Left);
        return c;
    }

    /// <summary>
    /// Only sets the dock side; unlike Sola it leaves the margin untouched.
    /// </summary>
    private static Control Saga(Control c)
    {
        DockPanel.SetDock(c, Dock.Right);
        return c;
    }

    private static TextBlock Etiket(string anahtar, double solBosluk = 0) => new()
    {
        Text = Loc.Get(anahtar),
        FontWeight = FontWeight.Medium,
        Opacity = 0.7,
        Margin = new Thickness(solBosluk, 0, 0, 0),
        VerticalAlignment = VerticalAlignment.Center,
    };

    /// <summary>XAML dışı dinamik kaynak bağı — temaya göre yeniden boyanır.</summary>
    private static DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);

    /// <summary>Kaydedilen ürün.</summary>
    public ZalvoTro.Sozlesme.V1.Product? Sonuc { get; private set; }

    /// <summary>Dışarı açılan alan kutuları.</summary>
    internal TbMoneyBox AlisKutusu => _alis;

    internal TbMoneyBox SatisKutusu => _satis;

    internal TextBox KodKutusu => _kod;

    internal TextBox AdKutusu => _ad;

    /// <summary>
    /// Departman yönetimi diyaloğunu açar; değişiklik varsa liste tazelenir. Eklenen kayıt varsa
    /// o, yoksa önceki seçim yeniden seçilir.
    /// </summary>
    private async Task KdvDepartmanlariAsync()
    {
        if (!CevrimiciMi())
        {
            return;
        }

        // The selection is read before the dialog opens because refilling the list and resetting
        // ItemsSource clears it.
        long? secili = (_kdv.SelectedItem as KdvDepartmani)?.Id;
        KdvDepartmanlariDialog diyalog = new(Kabuk);
        await diyalog.ShowDialogAsync(this);
        if (!diyalog.Degisti)
        {
            return;
        }

        _kdvler.Clear();
        _kdvler.AddRange(diyalog.Departmanlar);
        // Setting ItemsSource to null first makes the box reread the same list object, which was
        // refilled in place; assigning the same reference again would not count as a change.
        _kdv.ItemsSource = null;
        _kdv.ItemsSource = _kdvler;
        // A department added in the dialog wins over the old selection; if neither id is in the
        // new list, FirstOrDefault gives null and nothing stays selected.
        long? hedef = diyalog.Eklenen?.Id ?? secili;
        _kdv.SelectedItem = _kdvler.FirstOrDefault(k => k.Id == hedef);
    }

    /// <summary>
    /// Kategori yönetimi diyaloğunu açar; değişiklik varsa seçenekler tazelenir, eklenen öğe seçilir.
    /// </summary>
    private async Task KategorilerAsync()
    {
        if (!CevrimiciMi())
        {
            return;
        }

        KategorilerDialog diyalog = new(Kabuk);
        await diyalog.ShowDialogAsync(this);
        if (!diyalog.Degisti)
        {
            return;
        }

        KategoriSecenekleriniKur(diyalog.Kategoriler, diyalog.Eklenen?.Id);
    }

    /// <summary>
    /// Kategori listesini <see cref="KategoriKutusu"/> seçeneklerine çevirir; seçimi
    /// <paramref name="eklenenId"/> varsa ona, yoksa eski seçime geri kurar.
    /// </summary>
    internal void KategoriSecenekleriniKur(IReadOnlyList<ProductCategory> liste, long? eklenenId)
    {
        // Captured before the list is cleared, so the old choice can be restored if it still
        // exists after the refresh.
        long? onceki = (_kategori.SelectedItem as UrunKategorisi)?.Id;
        _kategoriler.Clear();
        // Each server category is turned into the UrunKategorisi shape the box displays; the list
        // instance itself is kept.
        _kategoriler.AddRange(liste.Select(KategoriAgaci.Ozet));
        _kategori.ItemsSource = null;
        _kategori.ItemsSource = _kategoriler;
        // For eklenenId = 7, category 7 is selected even if another was chosen before; with null
        // the previous id is tried, and an id missing from the new list leaves no selection.
        long? hedef = eklenenId ?? onceki;
        _kategori.SelectedItem = _kategoriler.FirstOrDefault(k => k.Id == hedef);
    }

    internal ComboBox KategoriKutusu => _kategori;

    /// <summary>
    /// Ekrandaki alanlardan kartın güncel hâlini üretir.
    /// </summary>
    public UrunKarti Kart()
    {
        KdvDepartmani? departman = _kdv.SelectedItem as KdvDepartmani;
        // Every field is read fresh at call time, so KaydetAsync always saves what is on screen.
        // Empty texts become "", empty money boxes become 0, and no selected category or
        // department becomes id 0. FiyatKdvDahil is false only when the second option (index 1) is
        // chosen, so no selection counts as VAT-included. If no unit is typed or selected, "Adet"
        // is used.
        return _kart with
        {
            Kod = _kod.Text ?? "",
            Ad = _ad.Text ?? "",
            Barkod = _barkod.Text ?? "",
            KategoriId = (_kategori.SelectedItem as UrunKategorisi)?.Id ?? 0,
            // KDV oranı seçili departmandan gelir; departman yoksa kartın oranı kalır.
            KdvOrani = departman?.Oran is int onay ? onay : _kart.KdvOrani,
            KdvDepartmani = (int)(departman?.Id ?? 0),
            Birim = string.IsNullOrWhiteSpace(_birim.Text) ? _birim.SelectedItem as string ?? "Adet" : _birim.Text.Trim(),
            AlisFiyati = _alis.Value ?? 0m,
            SatisFiyati = _satis.Value ?? 0m,
            FiyatKdvDahil = _kdvDurumu.SelectedIndex != 1,
            Tartili = _tartili.IsChecked == true,
            Aktif = _aktif.IsChecked == true,
            Marka = _marka.Text ?? "",
            Model = _model.Text ?? "",
            UreticiKodu = _ureticiKodu.Text ?? "",
            UretimYeri = _uretimYeri.Text ?? "",
            KritikSeviye = _kritikSeviye.Value ?? 0m,
            GorselAdresi = _gorselAdresi.Text ?? "",
            Aciklama = _aciklama.Text ?? "",
            // Hiçbir seçenek işaretli değil → 0 = yerli.
            DovizKodu = (_doviz.SelectedItem as DovizSecenegi)?.Kod ?? 0,
        };
    }

    /// <summary>
    /// Ürün kodu önekleri — Ürün sayacı tipli, aktif satırlar; yalnızca önek olarak gösterilir.
    /// Düzenlenen kartta sayaçlar yüklenmez.
    /// </summary>
    private async Task SayaclariYukleAsync()
    {
        // Prefixes are only offered for new cards; without Islemler, or when editing, the prefix
        // box stays empty.
        if (Islemler is null || _kart.Uid.Length > 0)
        {
            return;
        }

        try
        {
            IReadOnlyList<Counter> tumu = await Islemler.SayacListeleAsync();
            // A counter without a prefix, or with an empty one, is still offered under a localized
            // placeholder text, so it can still be chosen.
            _sayaclar = tumu.Where(c => c.CounterType == UrunSayacTuru && c.Active)
                .Select(c => new SayacSecenegi(c.Uid, c.HasPrefix && c.Prefix.Length > 0 ? c.Prefix : Loc.Get("UrunKarti.Oneksiz")))
                .ToList();
            _kodOneki.ItemsSource = _sayaclar;
            // The first matching counter is preselected; with no matches FirstOrDefault gives null
            // and no prefix is selected.
            _kodOneki.SelectedItem = _sayaclar.FirstOrDefault();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // A failed load is only logged; the dialog stays usable, with an empty prefix list.
            HataKaydi.Yakala(ex);
        }
    }

    #region Çağrılar

    /// <summary>Seçili önekten kod çeker ve göster.</summary>
    internal async Task KodUretAsync()
    {
        if (!CevrimiciMi())
        {
            return;
        }

        // With no prefix selected an empty uid is still sent, and the server response decides the
        // result.
        string uid = (_kodOneki.SelectedItem as SayacSecenegi)?.Uid ?? "";
        string? kod = null;
        // The code is captured from the lambda; when CalistirAsync reports failure, the code box
        // is left unchanged.
        bool tamam = await CalistirAsync(async () => kod = await Islemler.SayacTuketAsync(uid, UrunSayacTuru));
        if (!tamam)
        {
            return;
        }

        _kod.Text = kod;
        Band.Show(Loc.Format("UrunKarti.KodUretildi", kod ?? ""), MessageSeverity.Success);
    }

    /// <summary>Birimi seçer; listede yoksa birim kutusunun seçeneklerine ekler.</summary>
    private void BirimSec(string birim)
    {
        // The items are copied into a new list, so adding a unit never changes the original array
        // and the box only gets a new source when a unit is actually added.
        List<string> secenekler = _birim.ItemsSource as IEnumerable<string> is { } kaynak ? kaynak.ToList() : [];
        if (!secenekler.Any(b => string.Equals(b, birim, StringComparison.OrdinalIgnoreCase)))
        {
            secenekler.Add(birim);
            _birim.ItemsSource = secenekler;
        }

        // Matching ignores case, so a pool value "kg" selects the existing "Kg" instead of adding
        // a duplicate; First cannot fail because the unit was added above when missing.
        _birim.SelectedItem = secenekler.First(b => string.Equals(b, birim, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Mevcut stoku birim bakiyelerinin toplamı olarak gösterir; eksideyse tehlike, kritik
    /// seviyenin altındaysa uyarı rengiyle boyanır.
    /// </summary>
    private async Task MevcutStokuGosterAsync()
    {
        // Only a card with an existing product can have stock; new cards, or no Islemler, show the
        // offline text instead.
        Product? mevcut = _kart.Mevcut;
        if (mevcut is null || Islemler is null)
        {
            _mevcutStok.Text = Loc.Get("UrunKarti.MevcutCevrimdisi");
            return;
        }

        _mevcutStok.Text = Loc.Get("Common.Loading");
        IReadOnlyList<(string Birim, decimal Bakiye)> birimler;
        try
        {
            birimler = await Islemler.StokBakiyeleriAsync(mevcut.Id);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            _mevcutStok.Text = Loc.Get("UrunKarti.MevcutOkunamadi");
            return;
        }

        // Balances of all units are summed as plain numbers and shown with the currently selected
        // unit's name, e.g. 3 and 2 with Adet selected show 5 Adet.
        decimal top = birimler.Sum(b => b.Bakiye);
        _mevcutStok.Text = ParaGosterimi.Miktar(top) + " " + (_birim.SelectedItem as string);
        decimal kritik = _kritikSeviye.Value ?? 0;
        // Negative stock is always danger. Warning applies only when a positive critical level is
        // set and stock is strictly below it. With a critical level of 10, stock 4 warns but stock
        // 10 does not; with level 0 it never warns.
        _mevcutStok[!TextBlock.ForegroundProperty] = Kaynak(
            top < 0 ? "Tb.Brush.Danger"
            : kritik > 0 && top < kritik ? "Tb.Brush.Warning"
            : "Tb.Brush.Text.Primary");
    }

    /// <summary>Hesaplama satırı: ((satış − alış) / alış) × 100, iki hanede.</summary>
    private void KariGoster()
    {
        // Empty money boxes count as 0.
        decimal alis = _alis.Value ?? 0;
        decimal satis = _satis.Value ?? 0;
        // A purchase price of zero or less leaves the box empty instead of dividing. Buying at 80
        // and selling at 100 gives 20 / 80 × 100 = 25, shown as "25". Buying at 3 and selling at 4
        // gives 33.333…, shown as "33,33" with the Turkish decimal comma.
        _kar.Text = alis > 0
            ? ((satis - alis) / alis * 100m).ToString("0.##", System.Globalization.CultureInfo.GetCultureInfo("tr-TR"))
            : "";
    }

    /// <summary>Tartılı bilgisiyle sunucudan barkod üretir.</summary>
    internal async Task BarkodUretAsync()
    {
        if (!CevrimiciMi())
        {
            return;
        }

        string? barkod = null;
        // The current weighed switch is sent with the request, so it must be set before generating
        // for the barcode to match the product type.
        bool tamam = await CalistirAsync(async () => barkod = await Islemler.BarkodUretAsync(_tartili.IsChecked == true));
        if (!tamam)
        {
            return;
        }

        _barkod.Text = barkod;
        Band.Show(Loc.Format("UrunKarti.BarkodUretildi", barkod ?? ""), MessageSeverity.Success);
    }

    /// <summary>Barkod alanındaki kodu veri havuzuna sorar; yeni kayıtta bulduğunu doldurur.</summary>
    internal async Task HavuzdanDoldurAsync()
    {
        string barkod = (_barkod.Text ?? "").Trim();
        // Only new cards with a non-blank, trimmed barcode are looked up, so an existing product's
        // fields are never overwritten from the pool.
        if (barkod.Length == 0 || _kart.Uid.Length > 0 || !CevrimiciMi())
        {
            return;
        }

        BarkodHavuzuSonucu? sonuc = null;
        bool tamam = await CalistirAsync(async () => sonuc = await Islemler.BarkodHavuzuSorgulaAsync(barkod));
        if (!tamam)
        {
            return;
        }

        // A null or not-found result shows a warning; a result marked Sorgulanamadi gets its own
        // message, and otherwise the barcode is named in the warning.
        if (sonuc is null || !sonuc.Bulundu)
        {
            Band.Show(sonuc is { Sorgulanamadi: true } ? Loc.Get("UrunKarti.HavuzSorgulanamadi") : Loc.Format("UrunKarti.HavuzdaYok", barkod), MessageSeverity.Warning);
            return;
        }

        // Each pool value replaces the field only when it is non-empty, so blanks in the pool keep
        // what the user already typed.
        if (sonuc.UrunAdi.Length > 0)
        {
            _ad.Text = sonuc.UrunAdi;
        }

        if (sonuc.Marka.Length > 0)
        {
            _marka.Text = sonuc.Marka;
        }

        if (sonuc.Birim.Length > 0)
        {
            BirimSec(sonuc.Birim);
        }

        // The pool result is matched against the loaded department list; when nothing matches, the
        // current selection is kept.
        KdvDepartmani? departman = sonuc.Departman(_kdvler);
        if (departman is not null)
        {
            _kdv.SelectedItem = departman;
        }

        Band.Show(Loc.Get("UrunKarti.HavuzdanDolduruldu"), MessageSeverity.Success);
    }

    private async Task KaydetAsync()
    {
        // A second call after a successful save, or while offline, returns without contacting the
        // server.
        if (_kaydedildi || !CevrimiciMi())
        {
            return;
        }

        // Departmanlar gelmiş ama seçili değilse kayıt departmansız giderdi.
        if (_kdvler.Count > 0 && _kdv.SelectedItem is not KdvDepartmani)
        {
            Band.Show(Loc.Get("UrunKarti.DepartmanSecin"), MessageSeverity.Warning);
            _kdv.Focus();
            return;
        }

        // Sonuc is assigned inside the call, so it is only set once the server has returned the
        // saved product; on failure the dialog stays open for another try.
        bool tamam = await TekYazimAsync(async () =>
        {
            Sonuc = await Islemler.UrunKaydetAsync(Kart());
        });
        if (!tamam)
        {
            return;
        }

        // The flag is set before Accept, so any later save request on this instance stops at the
        // guard above.
        _kaydedildi = true;
        Accept();
    }

    #endregion

    /// <summary>Ürün kodu öneki seçeneği; önek metniyle gösterilir.</summary>
    public sealed record SayacSecenegi(string Uid, string Onek)
    {
        /// <summary>
        /// Returns the prefix text, so the option shows as its prefix wherever it is turned into a
        /// string.
        /// </summary>
        public override string ToString() => Onek;
    }

    /// <summary>Döviz seçeneği; adıyla gösterilir.</summary>
    public sealed record DovizSecenegi(int Kod, string Ad)
    {
        /// <summary>
        /// Returns the name, so the currency option shows by name wherever it is turned into a
        /// string.
        /// </summary>
        public override string ToString() => Ad;
    }
}
