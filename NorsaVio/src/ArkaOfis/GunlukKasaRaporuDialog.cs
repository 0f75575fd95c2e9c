/*
 * Builds a dialog that loads one cashier's sales summary for a single day and shows it in two
 * parts: payment-type cards, a card reconciliation panel, turnover cards and open-ended cards in a
 * scrolling left column, and three tables in tabs on the right. Day buttons and the date box go
 * through GunAsync, which writes the date and hands a one-day range to the base type. Cashier
 * changes call YukleAsync, the override of the base loader, which builds the cashier list once and
 * then fetches the summary for the selected user. Every fetched report goes through Goster, which
 * stores it in Rapor, rebinds the grids and rebuilds the left column. The typed POS count is
 * compared with Rapor.Kart on every keystroke, and KaydetAsync sends the last shown report with
 * that count and the note.
 */
using NorsaVio.AnaEkran;
using NorsaVio.Bilesenler;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.ArkaOfis;
using ZalvoTro.Sozlesme.V1;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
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

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Günlük Kasa Raporu: gün çubuğu ve kasiyer seçimi, ödeme türü kartları (Nakit / K.Kartı / Havale /
/// Veresiye), KART MUTABAKATI (POS sayımı + Fark), CİRO, AÇIK UÇLAR; sekmeler Hesap Detayı /
/// İşlem Türü Dökümü / Satış Fişleri. Kaydet, raporu açıklama ve POS sayımıyla birlikte sunucuya yollar.
/// </summary>
public sealed class GunlukKasaRaporuDialog : RaporDialog
{
    // ── Denetimler ──
    private readonly ComboBox _kasiyer;
    private readonly TarihKutusu _tarih;
    private readonly TextBox _posSayimi;
    private readonly TextBox _not;
    private readonly TextBlock _sistemKart;
    private readonly TextBlock _fark;
    private readonly TbDataGrid _detaylar;
    private readonly TbDataGrid _islemTurleri;
    private readonly TbDataGrid _fisler;
    private readonly SekmeSeridi _sekmeler;
    private readonly StackPanel _sol;
    /// <summary>
    /// Built once in the constructor and re-added to _sol on every Goster, so the typed POS count
    /// and note survive a reload.
    /// </summary>
    private readonly Border _mutabakatKarti;
    /// <summary>
    /// Parallel to the ComboBox items: the display name at index i belongs to the Id at index i.
    /// SeciliKasiyer depends on this, and it also copes with duplicate names.
    /// </summary>
    private IReadOnlyList<(long Id, string Ad)> _kasiyerSecenekleri = [];
    /// <summary>
    /// Raised while GunAsync writes the date itself, so the Degisti handler does not start a second
    /// load.
    /// </summary>
    private bool _tarihYaziliyor;

    public GunlukKasaRaporuDialog(Kabuk kabuk)
        : base(kabuk, "Rapor.GunlukKasa", 0, false, 1360, 840, true)
    {
        _kasiyer = new ComboBox { MinWidth = 240 };
        _tarih = new TarihKutusu { Width = 200, Tarih = DateOnly.FromDateTime(DateTime.Today) };
        // The 130 width here is cleared later, when the box is placed in the reconciliation grid.
        _posSayimi = new TextBox { Width = 130, PlaceholderText = "0,00", HorizontalContentAlignment = HorizontalAlignment.Right };
        _not = new TextBox();
        _sistemKart = BuyukSayi(16);
        _fark = BuyukSayi(16);
        _detaylar = RaporDialog.IzgaraKur(true, GridDensity.Normal);
        _islemTurleri = RaporDialog.IzgaraKur(false, GridDensity.Normal);
        _fisler = RaporDialog.IzgaraKur(true, GridDensity.Normal);
        _sekmeler = new SekmeSeridi();
        _sol = new StackPanel { Spacing = 10 };
        MinWidth = 1100;
        MinHeight = 640;
        IsFooterVisible = false;

        // Tip 1 is shown as a cash register and every other value as a bank. Count and amount
        // columns carry sum aggregates.
        _detaylar.Columns =
        [
            GridColumnFactory.For<SatisOzetiHesapDetay>("hesap", Loc.Get("Rapor.Hesap"), d => d.HesapAd, width: 180),
            GridColumnFactory.For<SatisOzetiHesapDetay>("tip", Loc.Get("PosEvraki.Tur"), d => Loc.Get(d.Tip == 1 ? "Vardiya.Kasa" : "Rapor.Banka"), width: 70),
            GridColumnFactory.For<SatisOzetiHesapDetay>("evrak", Loc.Get("Rapor.EvrakTuru"), d => d.EvrakAd, width: 200),
            GridColumnFactory.For<SatisOzetiHesapDetay>("adet", Loc.Get("Rapor.BelgeAdedi"), d => (decimal)d.Adet,
                kind: ColumnKind.Number, width: 70, aggregate: ColumnAggregate.Sum, decimals: 0),
            GridColumnFactory.For<SatisOzetiHesapDetay>("tutar", Loc.Get("Satis.Toplam"), d => d.Tutar,
                kind: ColumnKind.Money, width: 110, aggregate: ColumnAggregate.Sum),
        ];
        // This tab has no aggregates, so its grid shows no totals row.
        _islemTurleri.Columns =
        [
            GridColumnFactory.For<SatisOzetiEvrak>("evrak", Loc.Get("Rapor.IslemTuru"), e => e.Ad, width: 300),
            GridColumnFactory.For<SatisOzetiEvrak>("adet", Loc.Get("Rapor.BelgeAdedi"), e => (decimal)e.Adet,
                kind: ColumnKind.Number, width: 90, decimals: 0),
            GridColumnFactory.For<SatisOzetiEvrak>("tutar", Loc.Get("Satis.Toplam"), e => e.Tutar,
                kind: ColumnKind.Money, width: 130),
        ];
        // The time is converted to local time before HH:mm formatting. Refund rows tint only the
        // type cell with the danger tone.
        _fisler.Columns =
        [
            GridColumnFactory.For<SatisOzetiFis>("zaman", Loc.Get("GunlukKasa.Saat"), f => f.Zaman.LocalDateTime.ToString("HH:mm", RaporBicimi.Tr), width: 70),
            GridColumnFactory.For<SatisOzetiFis>("belge", Loc.Get("Ekstre.BelgeNo"), f => f.BelgeNo, width: 170),
            GridColumnFactory.For<SatisOzetiFis>("tur", Loc.Get("PosEvraki.Tur"),
                f => Loc.Get(f.Iade ? "PosEvraki.Iade" : "PosEvraki.Satis"), width: 70,
                conditional: f => f.Iade ? new CellFormat { Tone = CellTone.Danger } : null),
            GridColumnFactory.For<SatisOzetiFis>("odeme", Loc.Get("GunlukKasa.OdemeYontemi"), f => f.Odeme, width: 140),
            GridColumnFactory.For<SatisOzetiFis>("tutar", Loc.Get("Satis.Toplam"), f => f.Tutar, kind: ColumnKind.Money,
                width: 110, aggregate: ColumnAggregate.Sum),
        ];
        foreach (var izgara in new[] { _detaylar, _islemTurleri, _fisler })
        {
            izgara.AutoWidth = true;
            // A local resource overrides the theme's font size lookup inside each grid only.
            izgara.Resources["Tb.FontSize.M"] = 14.0;
        }
        _sekmeler.Ekle(Loc.Get("Rapor.HesapDetayi"), IzgaraKarti(_detaylar));
        _sekmeler.Ekle(Loc.Get("Rapor.IslemTuruDokumu"), IzgaraKarti(_islemTurleri));
        _sekmeler.Ekle(Loc.Get("Rapor.Fisler"), IzgaraKarti(_fisler));

        _kasiyer.Classes.Add("kasaFormAlan");
        _kasiyer.Resources["Tb.FontSize.M"] = 15.0;
        // The IsLoaded check skips selection changes raised before the dialog is attached. The
        // load task is not awaited.
        _kasiyer.SelectionChanged += (_, _) => { if (IsLoaded) YukleAsync(); };
        _tarih.Degisti += () =>
        {
            // An emptied date box (null Tarih) starts no load.
            if (_tarihYaziliyor || _tarih.Tarih is not { } d) return;
            _ = GunAsync(d);
        };

        // ── Üst şerit: gün seçimi + kasiyer ──
        var once = CubukDugmesi(null, "ChevronLeft");
        ToolTip.SetTip(once, Loc.Get("Rapor.OncekiGun"));
        // Steps from the date in the box, or from today when the box is empty. For example, a box
        // showing the 10th moves to the 9th.
        once.Click += (_, _) => _ = GunAsync((_tarih.Tarih ?? DateOnly.FromDateTime(DateTime.Today)).AddDays(-1));
        var sonraki = CubukDugmesi(null, "ChevronRight");
        ToolTip.SetTip(sonraki, Loc.Get("Rapor.SonrakiGun"));
        sonraki.Click += (_, _) => _ = GunAsync((_tarih.Tarih ?? DateOnly.FromDateTime(DateTime.Today)).AddDays(1));
        var bugun = CubukDugmesi(Loc.Get("Rapor.Bugun"), null);
        bugun.Click += (_, _) => _ = GunAsync(DateOnly.FromDateTime(DateTime.Today));
        var dun = CubukDugmesi(Loc.Get("Rapor.Dun"), null);
        dun.Click += (_, _) => _ = GunAsync(DateOnly.FromDateTime(DateTime.Today).AddDays(-1));
        var kasiyerSimge = new TbIcon { IconKey = "AccountOutline", Size = 22, VerticalAlignment = VerticalAlignment.Center, Opacity = 0.7 };
        // Columns 0–4 hold the day controls, star column 5 pushes the cashier icon and box to
        // columns 6 and 7 at the right edge.
        var cubuk = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,Auto,Auto,Auto,*,Auto,Auto"), ColumnSpacing = 8, Margin = new Thickness(0, 0, 0, 16) };
        var cubukIdx = 0;
        foreach (var oge in new Control[] { once, _tarih, sonraki, bugun, dun })
        {
            Grid.SetColumn(oge, cubukIdx++);
            cubuk.Children.Add(oge);
        }

        Grid.SetColumn(kasiyerSimge, 6);
        Grid.SetColumn(_kasiyer, 7);
        cubuk.Children.Add(kasiyerSimge);
        cubuk.Children.Add(_kasiyer);
        DockPanel.SetDock(cubuk, Dock.Top);

        // ── Dip şerit: dışa aktarma, kaydet, kapat ──
        var csvAktar = CubukDugmesi(Loc.Get("Rapor.Csv"), "FileDelimitedOutline");
        csvAktar.Click += async (_, _) => await DisaAktarAsync(false);
        var excelAktar = CubukDugmesi(Loc.Get("Rapor.Excel"), "MicrosoftExcel");
        excelAktar.Click += async (_, _) => await DisaAktarAsync(true);
        var kaydet = CubukDugmesi(Loc.Get("Rapor.Kaydet"), "ContentSaveOutline");
        kaydet.Click += async (_, _) => await KaydetAsync();
        var kapat = KasaKaynak.EylemDugmesi(Loc.Get("GunlukKasa.Kapat"), "Close", true);
        kapat.Height = 44;
        kapat.Click += (_, _) => Close();
        var dipCubuk = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto"),
            ColumnSpacing = 8,
            Margin = new Thickness(0, 16, 0, 0),
        };
        // CSV stays in the default column 0. Star column 2 splits export on the left from save and
        // close on the right.
        Grid.SetColumn(excelAktar, 1);
        Grid.SetColumn(kaydet, 3);
        Grid.SetColumn(kapat, 4);
        dipCubuk.Children.Add(csvAktar);
        dipCubuk.Children.Add(excelAktar);
        dipCubuk.Children.Add(kaydet);
        dipCubuk.Children.Add(kapat);
        DockPanel.SetDock(dipCubuk, Dock.Bottom);

        // ── Gövde: sol içerik (kaydırılır) + tam boy sağ sekme serisi ──
        var solKaydir = new ScrollViewer
        {
            Content = _sol,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            Padding = new Thickness(0, 0, 12, 0),
        };
        // The left column is fixed at 540 wide and the tab strip takes the rest. solKaydir stays
        // in the default column 0.
        var duzen = new Grid { ColumnDefinitions = new ColumnDefinitions("540,20,*") };
        Grid.SetColumn(_sekmeler, 2);
        duzen.Children.Add(solKaydir);
        duzen.Children.Add(_sekmeler);
        // Order matters: the top and bottom bars dock first, and the body, added last, fills the
        // remaining space.
        Govde.Content = new DockPanel
        {
            Children = { cubuk, dipCubuk, duzen },
        };

        // ── Kart mutabakatı ──
        _posSayimi.Classes.Add("kasaFormAlan");
        _not.Classes.Add("kasaFormAlan");
        _not.PlaceholderText = Loc.Get("GunlukKasa.AciklamaIpucu");
        _posSayimi.TextChanged += (_, _) => FarkiYaz();
        var sistemKutu = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Center };
        sistemKutu.Children.Add(SolukEtiket("GunlukKasa.Sistem"));
        sistemKutu.Children.Add(_sistemKart);
        // Columns are: system amount (0), POS label (1), count box in the star column (2),
        // difference label (3), difference value (4).
        var mutabakat = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto"), ColumnSpacing = 10 };
        var posSolu = SolukEtiket("Rapor.PosGunSonu");
        var farkSolu = SolukEtiket("GunlukKasa.Fark");
        // NaN clears the fixed 130 width so the box stretches across the star column.
        _posSayimi.Width = double.NaN;
        _posSayimi.HorizontalAlignment = HorizontalAlignment.Stretch;
        Grid.SetColumn(posSolu, 1);
        Grid.SetColumn(_posSayimi, 2);
        Grid.SetColumn(farkSolu, 3);
        Grid.SetColumn(_fark, 4);
        foreach (var oge in new Control[] { sistemKutu, posSolu, _posSayimi, farkSolu, _fark })
            mutabakat.Children.Add(oge);
        _mutabakatKarti = KartKutusu(new StackPanel { Spacing = 10, Children = { mutabakat, _not } });

        // Esc dialogu kapatır.
        AddHandler(KeyDownEvent, (_, e) =>
        {
            // Only a bare Escape closes the dialog. With a modifier held, the key falls through to
            // the focused control. The tunnel route catches it before child controls.
            if (e.Key != Key.Escape || e.KeyModifiers != KeyModifiers.None) return;
            e.Handled = true;
            Close();
        }, RoutingStrategies.Tunnel, handledEventsToo: false);

        // Shows an all-zero report parsed from an empty response, so Rapor and the cards exist
        // before the first fetch.
        Goster(BosRapor());
    }

    /// <summary>Son gösterilen rapor.</summary>
    public SatisOzetiRaporu Rapor { get; private set; }

    internal SekmeSeridi Sekmeler => _sekmeler;

    internal TextBox PosSayimi => _posSayimi;

    /// <summary>
    /// Returns an empty string when the difference text is null.
    /// </summary>
    internal string Fark => _fark.Text ?? "";

    /// <summary>Vardiyanın saat aralığı: "09:00 – açık" (açık vardiya), "09:00 – 17:40" (kapalı).</summary>
    internal static string SaatAraligi(SatisOzetiVardiya v)
    {
        ArgumentNullException.ThrowIfNull(v);
        // A missing Kapanis means the shift is still open. For example, opening at 09:00 with no
        // close gives "09:00 – " plus the localized open text.
        var bitis = v.Kapanis is { } k ? k.LocalDateTime.ToString("HH:mm", RaporBicimi.Tr) : Loc.Get("Vardiya.Acik");
        return $"{v.Acilis.LocalDateTime.ToString("HH:mm", RaporBicimi.Tr)} – {bitis}";
    }

    /// <summary>Dışa aktarma seçili sekmenin tablosunu alır.</summary>
    protected override TbDataGrid AktifIzgara =>
        _sekmeler.Secili switch
        {
            1 => _islemTurleri,
            2 => _fisler,
            _ => _detaylar,
        };

    protected override string DosyaAdi => "gunluk-kasa-raporu";

    private Task GunAsync(DateOnly gun)
    {
        // The flag is set only around the assignment, so a Degisti raised by it is ignored. A
        // change made by the user afterwards loads normally.
        _tarihYaziliyor = true;
        _tarih.Tarih = gun;
        _tarihYaziliyor = false;
        // Midnight of the chosen day is passed as both ends of the range.
        var baslangic = gun.ToDateTime(TimeOnly.MinValue);
        return AralikAsync(baslangic, baslangic);
    }

    // ── Gösterim ──────────────────────────────────────────────────────────

    public void Goster(SatisOzetiRaporu r)
    {
        ArgumentNullException.ThrowIfNull(r);
        // Set before FarkiYaz runs below, so the difference uses the new card total.
        Rapor = r;
        _detaylar.ItemsSource = r.HesapDetaylari;
        _islemTurleri.ItemsSource = r.IslemTuruDokumu;
        _fisler.ItemsSource = r.Fisler;
        // SelectedItem is the display name string, because the ComboBox is fed names. With no
        // selection, the logged-in username is used, or an empty string.
        var kasiyer = _kasiyer.SelectedItem as string ?? Kabuk?.Kullanici?.Username ?? "";
        Description = Loc.Format("GunlukKasa.AltBaslik",
            (_tarih.Tarih ?? DateOnly.FromDateTime(DateTime.Today)).ToString("dd.MM.yyyy", RaporBicimi.Tr),
            kasiyer);
        // Clear also detaches _mutabakatKarti, which lets the same instance be added again below.
        _sol.Children.Clear();

        // Counts are grouped with no decimals in the report culture.
        string Adet(long d) => d.ToString("N0", RaporBicimi.Tr);

        var nakitKutu = Kutu("CashMultiple", "Tahsilat.Nakit", TL(r.Nakit));
        var kartKutu = Kutu("CreditCardOutline", "GunlukKasa.KrediKarti", TL(r.Kart));
        var havaleKutu = Kutu("Bank", "Rapor.Havale", TL(r.Havale));
        // The Veresiye card shows VeresiyeCiro, the same value as the open/credit card in the
        // turnover section.
        var veresiyeKutu = Kutu("WalletOutline", "Rapor.Veresiye", TL(r.VeresiyeCiro));
        _sol.Children.Add(KartIzgarasi(2, nakitKutu, kartKutu, havaleKutu, veresiyeKutu));

        // ── KART MUTABAKATI ──
        _sol.Children.Add(Bolum("GunlukKasa.KartMutabakati"));
        // The system amount is the same r.Kart shown on the card payment box above.
        _sistemKart.Text = TL(r.Kart);
        _sol.Children.Add(_mutabakatKarti);
        _sol.Children.Add(new TextBlock
        {
            Text = Loc.Get("GunlukKasa.PosNotu"),
            FontSize = 12,
            Opacity = 0.65,
            TextWrapping = TextWrapping.Wrap,
        });
        // Recomputes the difference against the new report while keeping whatever POS count is
        // already typed.
        FarkiYaz();

        // ── CİRO ──
        _sol.Children.Add(Bolum("GunlukKasa.Ciro"));
        var kapaliSatis = Kutu("CashMultiple", "GunlukKasa.KapaliPesin", TL(r.PesinCiro));
        var acikSatis = Kutu("WalletOutline", "GunlukKasa.AcikVeresiye", TL(r.VeresiyeCiro));
        var iadeKutu = Kutu("Restore", "GunlukKasa.Iade", TL(r.Iadeler), Loc.Format("GunlukKasa.IadeAdedi", Adet(r.IadeAdedi)));
        // This box's main value is the sales count, not an amount. The average receipt goes in the
        // subtitle.
        var fisKutu = Kutu("ReceiptTextOutline", "Rapor.FisAdedi", Loc.Format("GunlukKasa.SatisAdedi", Adet(r.SatisAdedi)),
            Loc.Format("GunlukKasa.Ortalama", TL(r.OrtalamaFis)));
        _sol.Children.Add(KartIzgarasi(2, kapaliSatis, acikSatis, iadeKutu, fisKutu));

        // ── AÇIK UÇLAR ──
        _sol.Children.Add(Bolum("GunlukKasa.AcikUclar"));
        var askidaKutu = Kutu("PauseCircleOutline", "Rapor.Askida", TL(r.AskidaTutar),
            Loc.Format("GunlukKasa.SatisAdedi", Adet(r.AskidaAdet)));
        var silinenKutu = Kutu("TrashCanOutline", "Rapor.SilinenSatir", TL(r.SilinenTutar),
            Loc.Format("GunlukKasa.SatirAdedi", Adet(r.SilinenAdet)));
        var iptalKutu = Kutu("Restore", "Rapor.IptalFis", TL(r.IptalFisTutar),
            Loc.Format("GunlukKasa.FisAdediKisa", Adet(r.IptalFisAdet)));
        // Three boxes in three columns form one row. The 2-column grids above hold four boxes in a
        // 2×2 layout.
        _sol.Children.Add(KartIzgarasi(3, askidaKutu, silinenKutu, iptalKutu));
        _sol.Children.Add(new TextBlock
        {
            Text = Loc.Get("GunlukKasa.AskiNotu"),
            FontSize = 12,
            Opacity = 0.65,
            TextWrapping = TextWrapping.Wrap,
        });
    }

    // ── Hesaplamalar ──────────────────────────────────────────────────────

    /// <summary>POS Sayımı − Sistem Kart; metin boşsa ya da ayrıştırılamazsa null.</summary>
    internal static decimal? KartFarki(string posMetni, decimal sistemKart)
    {
        // Blank or whitespace-only text means no count was entered, so no difference is shown.
        if (string.IsNullOrWhiteSpace(posMetni)) return null;
        // NumberStyles.Number allows sign, thousands separators and a decimal point, but no
        // currency symbol, so "₺ 100" yields null. A positive result means the POS counted more
        // than the system: 1500 counted against 1450 gives 50.
        return decimal.TryParse(posMetni.Trim(), System.Globalization.NumberStyles.Number, RaporBicimi.Tr, out var pos)
            ? pos - sistemKart
            : null;
    }

    /// <summary>POS Sayımı metnini kayda uygun biçime çevirir: boşsa boş metin, aksi halde yuvarlanmış
    /// tutar. Ayrıştırılamazsa ArgumentException.</summary>
    internal static string PosSayimiTel(string metin)
    {
        var metin2 = (metin ?? "").Trim();
        // An empty count is saved as an empty string rather than zero.
        if (metin2.Length == 0) return "";
        // Same parse rules as KartFarki, but invalid input throws instead of returning null.
        if (!decimal.TryParse(metin2, System.Globalization.NumberStyles.Number, RaporBicimi.Tr, out var poR))
            throw new ArgumentException(Loc.Format("GunlukKasa.PosSayimiGecersiz", metin2));
        // The parsed amount is rounded with the basket rounding rule before being written in the
        // server money format.
        return NorsaVio.Uygulama.Sunucu.Para.Yaz(NorsaVio.Uygulama.Satis.SepetHesap.Yuvarla(poR));
    }

    private void FarkiYaz()
    {
        // Null covers three cases: no report, an empty box, or unparsable text.
        var fark = Rapor != null ? KartFarki(_posSayimi.Text, Rapor.Kart) : null;
        if (fark == null)
        {
            _fark.Text = "—";
            // Clearing the local value brings back the theme's default foreground for the dash.
            _fark.ClearValue(TextBlock.ForegroundProperty);
            return;
        }
        _fark.Text = TL(fark.Value);
        // Only an exact zero counts as success. Any shortfall or surplus, for example −0,01, is
        // shown in the danger brush. The binding is dynamic, so the brush follows theme changes.
        _fark[!TextBlock.ForegroundProperty] = new DynamicResourceExtension(fark.Value == 0 ? "Tb.Brush.Success" : "Tb.Brush.Danger");
    }

    // ── Parçalar ──────────────────────────────────────────────────────────

    private static SatisOzetiRaporu BosRapor() => SatisOzetiRaporu.Coz(new SalesSummaryResponse());

    /// <summary>Tutar, ₺ önekiyle.</summary>
    private static string TL(decimal v) => "₺ " + ArkaOfisDialog.Para(v);

    private static TextBlock BuyukSayi(double boy) => new()
    {
        FontSize = boy,
        FontWeight = FontWeight.Bold,
        VerticalAlignment = VerticalAlignment.Center,
    };

    private static TextBlock SolukEtiket(string anahtar) => new()
    {
        Text = Loc.Get(anahtar),
        FontSize = 14,
        Opacity = 0.7,
        VerticalAlignment = VerticalAlignment.Center,
    };

    private static TextBlock Bolum(string anahtar) => new()
    {
        Text = Loc.Get(anahtar).ToUpper(RaporBicimi.Tr),
        FontSize = 13,
        FontWeight = FontWeight.Bold,
        LetterSpacing = 1.2,
        Opacity = 0.7,
        Margin = new Thickness(0, 8, 0, 0),
    };

    /// <summary>
    /// The optional subtitle line is added only when alt is not null.
    /// </summary>
    private static Border Kutu(string simge, string anahtar, string deger, string alt = null)
    {
        var panel = new StackPanel { Spacing = 6 };
        panel.Children.Add(new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            Children =
            {
                new TbIcon { IconKey = simge, Size = 18, VerticalAlignment = VerticalAlignment.Center, Opacity = 0.7 },
                new TextBlock
                {
                    Text = Loc.Get(anahtar),
                    FontSize = 14,
                    Opacity = 0.75,
                    VerticalAlignment = VerticalAlignment.Center,
                },
            },
        });
        panel.Children.Add(new TextBlock
        {
            Text = deger,
            FontSize = 22,
            FontWeight = FontWeight.Bold,
        });
        if (alt != null) panel.Children.Add(new TextBlock { Text = alt, FontSize = 12, Opacity = 0.65 });
        return KartKutusu(panel);
    }

    /// <summary>
    /// Brushes are bound as dynamic resources, so cards follow theme switches without being
    /// rebuilt.
    /// </summary>
    private static Border KartKutusu(Control icerik) => new()
    {
        Padding = new Thickness(16, 14),
        CornerRadius = new CornerRadius(12),
        BorderThickness = new Thickness(1),
        [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
        [!Border.BackgroundProperty] = new DynamicResourceExtension("Kasa.Kart"),
        Child = icerik,
    };

    /// <summary>Kutuları verilen sütun sayısında eşit hücreli ızgaraya dizer.</summary>
    private static UniformGrid KartIzgarasi(int sutun, params Control[] kutular)
    {
        var izgara = new UniformGrid { Columns = sutun };
        foreach (var kutu in kutular)
        {
            // Overwrites each box's own margin so spacing stays even in the uniform grid.
            kutu.Margin = new Thickness(0, 0, 10, 10);
            izgara.Children.Add(kutu);
        }
        return izgara;
    }

    /// <summary>Izgarayı yuvarlak köşeli, kenarlıklı bir çerçeveye koyar.</summary>
    private static Border IzgaraKarti(TbDataGrid izgara) => new()
    {
        CornerRadius = new CornerRadius(10),
        ClipToBounds = true,
        BorderThickness = new Thickness(1),
        [!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border"),
        [!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface"),
        Child = izgara,
    };

    /// <summary>Tek satırlık araç çubuğu düğmesi; metni ya da simgesi olmayan parça gizlenir.</summary>
    private static Button CubukDugmesi(string metin, string simge)
    {
        // Missing text or icon is passed on as an empty string, and the empty part is hidden
        // below.
        var dugme = KasaKaynak.EylemDugmesi(metin ?? "", simge ?? "", onay: false);
        dugme.Height = 44;
        // Icon-only buttons come out as a 44×44 square, and buttons with text are at least 90
        // wide.
        dugme.MinWidth = metin == null ? 44 : 90;
        if (dugme.Content is StackPanel panel)
        {
            // This relies on the icon being child 0 and the text child 1 of EylemDugmesi's content
            // panel. Any other content type is left untouched.
            if (simge == null) panel.Children[0].IsVisible = false;
            if (metin == null) panel.Children[1].IsVisible = false;
        }
        return dugme;
    }

    /// <summary>Açıldığında kasiyer listesini kur (personel: yalnız kendi; diğerleri: tüm etkin
    /// kullanıcılar), sonra raporu yükle.</summary>
    protected override async Task YukleAsync()
    {
        // When offline, neither the cashier list nor the report is touched.
        if (!CevrimiciMi()) return;
        // Must finish before the fetch, because SeciliKasiyer reads the list built here.
        await KasiyerleriKurAsync();
        // Runs the fetch through CalistirAsync and shows the result only once the summary has
        // arrived.
        await CalistirAsync(async () => Goster(await Islemler.SatisOzetiAsync(Baslangic, Bitis, SeciliKasiyer)));
    }

    private async Task KasiyerleriKurAsync()
    {
        // Builds the list only once. An empty result leaves the cache empty, so the next load
        // tries again.
        if (_kasiyerSecenekleri.Count > 0 || Islemler == null) return;
        if (Kabuk?.Kullanici is not { } ben) return;
        // A user with RoleType 3 sees only themself, and the box is locked at the end. Everyone
        // else can pick any active user.
        var personel = ben.RoleType == 3;
        var liste = new List<(long Id, string Ad)>();
        if (personel)
        {
            liste.Add((ben.Id, ben.Username ?? ""));
        }
        else
        {
            // Only users with Status set are listed. A blank FullName falls back to Username, then
            // to an empty string.
            foreach (var k in (await Islemler.KullaniciListeleAsync()).Where(k => k.Status))
                liste.Add((k.Id, !string.IsNullOrWhiteSpace(k.FullName) ? k.FullName : k.Username ?? ""));
        }
        // Assigned before ItemsSource and SelectedIndex change. The SelectionChanged they raise
        // can start a nested YukleAsync, and this way it finds the list already built and skips
        // setup.
        _kasiyerSecenekleri = liste;
        _kasiyer.ItemsSource = liste.Select(k => k.Ad).ToList();
        var ben_pos = liste.FindIndex(k => k.Id == ben.Id);
        // Preselects the logged-in user. If that user is not in the list, for example because they
        // are inactive, the first entry is selected.
        _kasiyer.SelectedIndex = ben_pos >= 0 ? ben_pos : 0;
        _kasiyer.IsEnabled = !personel;
    }

    /// <summary>
    /// An index outside the list, such as −1 with no selection, falls back to the logged-in user's
    /// Id, or 0 without a user.
    /// </summary>
    private long SeciliKasiyer => _kasiyer.SelectedIndex >= 0 && _kasiyer.SelectedIndex < _kasiyerSecenekleri.Count
        ? _kasiyerSecenekleri[_kasiyer.SelectedIndex].Id
        : Kabuk?.Kullanici?.Id ?? 0;

    // ── Kaydet ────────────────────────────────────────────────────────────

    private async Task KaydetAsync()
    {
        if (!CevrimiciMi() || Rapor == null) return;
        // Serializes the last shown report as it stands. Nothing is fetched again at save time.
        var icerik = WebKasaRaporuJson.Yaz(Rapor);

        // The note and POS count are read when CalistirAsync invokes the delegate, so an invalid
        // count raises PosSayimiTel's ArgumentException inside that call and no save request is
        // made. The day start and the selected cashier identify the saved report.
        await CalistirAsync(() => Islemler.KasaRaporuKaydetAsync(SeciliKasiyer, Baslangic,
            _not.Text ?? "", PosSayimiTel(_posSayimi.Text), icerik), Loc.Get("Rapor.Kaydedildi"));
    }
}
