/*
 * Shows the cash report of one till shift chosen from a combo box. YukleAsync loads the shift list
 * once through VardiyalariKurAsync, stores the selected row in _satir, fetches that shift's
 * summary and hands it to Goster. Goster rebinds the three grids and rebuilds the left panel's
 * card sections. While doing so it records each card's label key and shown text into Kutular.
 * Print and export act on whatever summary Goster last received, and the arrow buttons only move
 * the combo selection.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.DataGrid;
using BilesenSeti.Theme;
using NorsaVio.Uygulama.ArkaOfis;
using static BilesenSeti.Controls.Localization.Loc;

namespace NorsaVio.ArkaOfis;

public sealed class VardiyaKasaRaporuDialog : RaporDialog
{
    private readonly ComboBox _vardiya;
    /// <summary>
    /// Loaded once and kept in the same order as the combo items, so a combo index is also an index
    /// into this list. It starts empty, which tells VardiyalariKurAsync it still has to load.
    /// </summary>
    private IReadOnlyList<VardiyaSatiri> _vardiyalar = [];
    /// <summary>
    /// Shift currently shown. YukleAsync sets it before calling Goster, which reads it for
    /// Description. VardiyalariKurAsync uses its Uid to keep the same shift selected.
    /// </summary>
    private VardiyaSatiri? _satir;
    private readonly BilesenSeti.DataGrid.TbDataGrid _hareketler;
    private readonly BilesenSeti.DataGrid.TbDataGrid _islemTurleri;
    private readonly BilesenSeti.DataGrid.TbDataGrid _fisler;
    private readonly SekmeSeridi _sekmeler;
    private readonly StackPanel _sol;
    private readonly Button _fisiBas;

    /// <summary><paramref name="satir"/> verilirse o vardiya, yoksa açık vardiya (o da yoksa ilki) gösterilir.</summary>
    public VardiyaKasaRaporuDialog(Kabuk kabuk, VardiyaSatiri? satir = null)
        : base(kabuk, "Rapor.VardiyaKasaRaporu", 0, false, 1360, 840)
    {
        _satir = satir;
        MinWidth = 1100;
        MinHeight = 640;
        IsFooterVisible = false;
        _vardiya = new ComboBox { MinWidth = 460 };
        _vardiya.Classes.Add("kasaFormAlan");
        _hareketler = IzgaraKur(true, GridDensity.Normal);
        _islemTurleri = IzgaraKur(false, GridDensity.Normal);
        _fisler = IzgaraKur(true, GridDensity.Normal);
        _sekmeler = new SekmeSeridi();
        _sol = new StackPanel { Spacing = 10 };
        _hareketler.Columns =
        [
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<VardiyaHareketi>("ad", Get("Rapor.IslemTuru"), h => h.Ad, width: 300),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<VardiyaHareketi>("adet", Get("Rapor.BelgeAdedi"), h => (decimal)h.Adet,
                kind: BilesenSeti.DataGrid.Columns.ColumnKind.Number, width: 90, aggregate: BilesenSeti.DataGrid.Columns.ColumnAggregate.Sum, decimals: 0),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<VardiyaHareketi>("tutar", Get("Satis.Toplam"), h => h.Tutar,
                kind: BilesenSeti.DataGrid.Columns.ColumnKind.Money, width: 130, aggregate: BilesenSeti.DataGrid.Columns.ColumnAggregate.Sum),
        ];
        _islemTurleri.Columns =
        [
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SatisOzetiEvrak>("evrak", Get("Rapor.IslemTuru"), e => e.Ad, width: 300),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SatisOzetiEvrak>("adet", Get("Rapor.BelgeAdedi"), e => (decimal)e.Adet,
                kind: BilesenSeti.DataGrid.Columns.ColumnKind.Number, width: 90, decimals: 0),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SatisOzetiEvrak>("tutar", Get("Satis.Toplam"), e => e.Tutar,
                kind: BilesenSeti.DataGrid.Columns.ColumnKind.Money, width: 130),
        ];
        _fisler.Columns =
        [
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SatisOzetiFis>("zaman", Get("GunlukKasa.Saat"), f => f.Zaman.LocalDateTime.ToString("HH:mm", RaporBicimi.Tr), width: 70),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SatisOzetiFis>("belge", Get("Ekstre.BelgeNo"), f => f.BelgeNo, width: 170),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SatisOzetiFis>("tur", Get("PosEvraki.Tur"), f => Get(f.Iade ? "PosEvraki.Iade" : "PosEvraki.Satis"), width: 70,
                conditional: f => f.Iade ? new BilesenSeti.DataGrid.Columns.CellFormat { Tone = BilesenSeti.DataGrid.Columns.CellTone.Danger } : null),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SatisOzetiFis>("odeme", Get("GunlukKasa.OdemeYontemi"), f => f.Odeme, width: 140),
            BilesenSeti.DataGrid.Columns.GridColumnFactory.For<SatisOzetiFis>("tutar", Get("Satis.Toplam"), f => f.Tutar,
                kind: BilesenSeti.DataGrid.Columns.ColumnKind.Money, width: 110, aggregate: BilesenSeti.DataGrid.Columns.ColumnAggregate.Sum),
        ];
        foreach (var izgara in new[] { _hareketler, _islemTurleri, _fisler })
        {
            izgara.AutoWidth = true;
            izgara.Resources["Tb.FontSize.M"] = 14.0;
        }
        _sekmeler.Ekle(Get("Rapor.KasaHareketleri"), IzgaraKarti(_hareketler));
        _sekmeler.Ekle(Get("Rapor.IslemTuruDokumu"), IzgaraKarti(_islemTurleri));
        _sekmeler.Ekle(Get("Rapor.Fisler"), IzgaraKarti(_fisler));

        // ── Üst şerit: önceki / vardiya / sonraki ──
        var geri = CubukDugmesi(null, "ChevronLeft");
        geri.Click += GeriTikla;
        var ileri = CubukDugmesi(null, "ChevronRight");
        ileri.Click += IleriTikla;
        var cubuk = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Margin = new Thickness(0, 0, 0, 16), Children = { geri, _vardiya, ileri } };
        DockPanel.SetDock(cubuk, Dock.Top);

        // ── Dip şerit: dışa aktarma, fiş, kapat ──
        var csv = CubukDugmesi(Get("Rapor.Csv"), "FileDelimitedOutline");
        csv.Click += ExceleTikla;
        var excel = CubukDugmesi(Get("Rapor.Excel"), "MicrosoftExcel");
        excel.Click += PdfeTikla;
        _fisiBas = CubukDugmesi(Get("VardiyaRapor.ZFisi"), "PrinterOutline");
        _fisiBas.Click += FisiBasTikla;
        var kapat = AnaEkran.KasaKaynak.EylemDugmesi(Get("Common.Close"), "Close", true);
        kapat.Height = 44;
        kapat.Click += KapatTikla;
        var dip = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto"), ColumnSpacing = 8, Margin = new Thickness(0, 16, 0, 0) };
        Grid.SetColumn(excel, 1);
        Grid.SetColumn(_fisiBas, 3);
        Grid.SetColumn(kapat, 4);
        dip.Children.Add(csv);
        dip.Children.Add(excel);
        dip.Children.Add(_fisiBas);
        dip.Children.Add(kapat);
        DockPanel.SetDock(dip, Dock.Bottom);

        // ── Gövde: sol kartlar (kaydırılır) + sağda sekmeler ──
        var solKaydir = new ScrollViewer { Content = _sol, HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled, Padding = new Thickness(0, 0, 12, 0) };
        var duzen = new Grid { ColumnDefinitions = new ColumnDefinitions("540,20,*") };
        Grid.SetColumn(_sekmeler, 2);
        duzen.Children.Add(solKaydir);
        duzen.Children.Add(_sekmeler);
        Govde.Content = new DockPanel { Children = { cubuk, dip, duzen } };

        _vardiya.SelectionChanged += AlanSecimiDegisti;
        AddHandler(KeyDownEvent, TusBasildi, RoutingStrategies.Tunnel);
    }

    public VardiyaOzeti? Tutanak { get; private set; }

    internal SekmeSeridi Sekmeler => _sekmeler;

    /// <summary>
    /// Maps each card's localization key to the exact text displayed. Goster builds it anew on
    /// every call, and a repeated key would keep only the last card's value.
    /// </summary>
    internal IReadOnlyDictionary<string, string> Kutular { get; private set; } = new Dictionary<string, string>();

    /// <summary>
    /// Tab 1 gives the operation-type grid and tab 2 the receipts grid. Any other value, including
    /// 0, falls back to the movements grid.
    /// </summary>
    protected override TbDataGrid? AktifIzgara =>
        _sekmeler.Secili switch { 1 => _islemTurleri, 2 => _fisler, _ => _hareketler };

    protected override string DosyaAdi => "vardiya-kasa-raporu";

    /// <summary>
    /// A summary without a detailed Rapor still shows: the two detail grids get empty lists and the
    /// Rapor-based cards show a dash.
    /// </summary>
    public void Goster(VardiyaOzeti z)
    {
        ArgumentNullException.ThrowIfNull(z);
        Tutanak = z;
        _hareketler.ItemsSource = z.Hareketler;
        _islemTurleri.ItemsSource = z.Rapor?.IslemTuruDokumu ?? [];
        _fisler.ItemsSource = z.Rapor?.Fisler ?? [];
        // An open shift gets the X titles and labels, a closed one the Z titles.
        Title = Get(z.Acik ? "Rapor.VardiyaXRaporu" : "Rapor.VardiyaKasaRaporu");
        ((TextBlock)((StackPanel)_fisiBas.Content!).Children[1]).Text = Get(z.Acik ? "VardiyaRapor.XFisi" : "VardiyaRapor.ZFisi");
        // When Goster is called before any row was chosen, _satir is null and the description is
        // cleared.
        var s = _satir;
        Description = s != null
            ? s.Kasa + (string.IsNullOrWhiteSpace(s.Kasiyer) ? "" : " · " + s.Kasiyer) + " · " + Aralik(s)
            : null;
        // Cleared first so that switching shifts replaces the cards instead of appending to them.
        _sol.Children.Clear();
        _sol.Children.Add(Bolum("VardiyaRapor.Cekmece"));
        // Filled by every Kutu call and published only at the end, so Kutular never holds a
        // half-built set.
        var kutucuklar = new Dictionary<string, string>();
        _sol.Children.Add(KartIzgarasi(2,
            Kutu(kutucuklar, "LockOpenVariantOutline", "Vardiya.AcilisNakit", TL(z.AcilisNakit)),
            Kutu(kutucuklar, "CashMultiple", "Vardiya.BeklenenNakit", TL(z.BeklenenNakit)),
            Kutu(kutucuklar, "CashCheck", "Vardiya.SayilanNakit", z.Acik ? "—" : TL(z.SayilanNakit), z.Acik ? Get("VardiyaRapor.KapanistaSayilir") : null),
            Kutu(kutucuklar, "ScaleBalance", "Vardiya.Fark", z.Acik ? "—" : TL(z.Fark),
                vurgu: z.Acik ? null : z.Fark == 0m ? "Tb.Brush.Success" : "Tb.Brush.Danger")));
        _sol.Children.Add(new TextBlock
        {
            Text = Get("VardiyaRapor.CekmeceNotu"), FontSize = 12, Opacity = 0.65, TextWrapping = TextWrapping.Wrap,
        });
        _sol.Children.Add(Bolum("VardiyaRapor.OdemeYontemleri"));
        _sol.Children.Add(KartIzgarasi(2,
            Kutu(kutucuklar, "CashMultiple", "Tahsilat.Nakit", TL(z.Nakit)),
            Kutu(kutucuklar, "CreditCardOutline", "GunlukKasa.KrediKarti", TL(z.Kart)),
            Kutu(kutucuklar, "Bank", "Rapor.Havale", TL(z.Havale)),
            Kutu(kutucuklar, "WalletOutline", "Rapor.Veresiye", z.Rapor == null ? "—" : TL(z.Rapor.VeresiyeCiro))));
        _sol.Children.Add(Bolum("GunlukKasa.Ciro"));
        _sol.Children.Add(KartIzgarasi(2,
            Kutu(kutucuklar, "CashMultiple", "GunlukKasa.KapaliPesin", z.Rapor == null ? "—" : TL(z.Rapor.PesinCiro)),
            Kutu(kutucuklar, "WalletOutline", "GunlukKasa.AcikVeresiye", z.Rapor == null ? "—" : TL(z.Rapor.VeresiyeCiro)),
            Kutu(kutucuklar, "Restore", "GunlukKasa.Iade", TL(z.Iadeler),
                Format("GunlukKasa.IadeAdedi", Adet(z.IadeAdedi))),
            Kutu(kutucuklar, "ReceiptTextOutline", "Rapor.FisAdedi", Format("GunlukKasa.SatisAdedi", Adet(z.SatisAdedi)),
                z.Rapor == null ? null : Format("GunlukKasa.Ortalama", TL(z.Rapor.OrtalamaFis)))));
        // Deleted lines and cancelled receipts come only from the detailed report, so the section
        // is skipped without it.
        if (z.Rapor != null)
        {
            _sol.Children.Add(Bolum("GunlukKasa.AcikUclar"));
            _sol.Children.Add(KartIzgarasi(2,
                Kutu(kutucuklar, "TrashCanOutline", "Rapor.SilinenSatir", TL(z.Rapor.SilinenTutar), Format("GunlukKasa.SatirAdedi", Adet(z.Rapor.SilinenAdet))),
                Kutu(kutucuklar, "Restore", "Rapor.IptalFis", TL(z.Rapor.IptalFisTutar), Format("GunlukKasa.FisAdediKisa", Adet(z.Rapor.IptalFisAdet)))));
        }

        // Reads Not.Length directly, so Not must not be null.
        if (z.Not.Length > 0) _sol.Children.Add(new TextBlock
            { Text = Format("VardiyaRapor.KapanisNotu", z.Not), FontSize = 13, TextWrapping = TextWrapping.Wrap });
        Kutular = kutucuklar;

        string Adet(long n) => n.ToString("N0", RaporBicimi.Tr);
    }

    /// <summary>
    /// Does nothing without a summary, a connection or Kabuk. The second argument is true for a
    /// closed shift and false for an open one. A null result shows the plain "printed" message,
    /// otherwise the returned file name is shown.
    /// </summary>
    private async Task FisiBasAsync()
    {
        if (Tutanak == null || !CevrimiciMi() || Kabuk == null) return;
        await CalistirAsync(async () =>
        {
            var dosya = await Kabuk.Tamamlayici().ZFisiBasAsync(Tutanak, !Tutanak.Acik, _satir?.Kasa ?? "");
            Band.Show(dosya == null ? Get("Satis.FisBasildi") : Format("Satis.FisDosya", dosya));
        });
    }

    private void Kaydir(int yon)
    {
        // Out-of-range targets are ignored. For example, index 0 with yon -1 gives -1, and the
        // selection stays put.
        var i = _vardiya.SelectedIndex + yon;
        if (i >= 0 && i < _vardiyalar.Count) _vardiya.SelectedIndex = i;
    }

    private static string Aralik(VardiyaSatiri v)
    {
        // A missing opening or closing time shows a dash. An open shift shows the localized "open"
        // word in place of a closing time.
        var acilis = v.Acilis?.ToString("dd.MM HH:mm", RaporBicimi.Tr) ?? "—";
        var kapanis = v.Acik ? Get("Vardiya.Acik") : v.Kapanis?.ToString("HH:mm", RaporBicimi.Tr) ?? "—";
        return acilis + "–" + kapanis;
    }

    private static string VardiyaEtiketi(VardiyaSatiri v)
        => Aralik(v) + " · " + v.Kasa + (string.IsNullOrWhiteSpace(v.Kasiyer) ? "" : " · " + v.Kasiyer);

    private async Task VardiyalariKurAsync()
    {
        // Runs at most once per dialog. It covers the last year up to today.
        if (_vardiyalar.Count > 0 || Islemler == null) return;
        var liste = await Islemler.VardiyaGecmisiAsync(
            DateOnly.FromDateTime(DateTime.Today.AddYears(-1)), DateOnly.FromDateTime(DateTime.Today), 0);
        _vardiyalar = liste;
        _vardiya.ItemsSource = liste.Select(VardiyaEtiketi).ToList();
        if (liste.Count == 0) return;
        // Keeps the previously shown shift selected by Uid, otherwise the open shift, otherwise
        // the first entry.
        var secili = _satir != null
            ? liste.ToList().FindIndex(v => v.Uid == _satir.Uid)
            : liste.ToList().FindIndex(v => v.Acik);
        _vardiya.SelectedIndex = secili >= 0 ? secili : 0;
    }

    protected override async Task YukleAsync()
    {
        if (!CevrimiciMi()) return;
        await CalistirAsync(async () =>
        {
            await VardiyalariKurAsync();
            if (_vardiyalar.Count == 0) { Band.Show(Get("Rapor.VardiyaYok")); return; }
            var i = _vardiya.SelectedIndex;
            // Falls back to the first shift when the combo has no valid selection.
            _satir = i >= 0 && i < _vardiyalar.Count ? _vardiyalar[i] : _vardiyalar[0];
            Goster(await Islemler!.VardiyaZAsync(_satir.Uid));
        });
    }

    private static string TL(decimal v) => "₺ " + ArkaOfisDialog.Para(v);

    private static TextBlock Bolum(string anahtar) => new()
    {
        Text = Get(anahtar).ToUpper(RaporBicimi.Tr),
        FontSize = 13,
        FontWeight = FontWeight.Bold,
        LetterSpacing = 1.2,
        Opacity = 0.7,
        Margin = new Thickness(0, 8, 0, 0),
    };

    /// <summary>
    /// Besides building the card, records anahtar → deger in kayit. The vurgu brush, when given, is
    /// looked up as a dynamic resource.
    /// </summary>
    private static Border Kutu(Dictionary<string, string> kayit, string simge, string anahtar, string deger,
        string? alt = null, string? vurgu = null)
    {
        kayit[anahtar] = deger;
        var degerMetni = new TextBlock { Text = deger, FontSize = 22, FontWeight = FontWeight.Bold };
        // Binds the foreground to a dynamic resource, so the colour follows theme changes instead
        // of being fixed once.
        if (vurgu != null) degerMetni[!TextBlock.ForegroundProperty] = new DynamicResourceExtension(vurgu);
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
                        new TextBlock { Text = Get(anahtar), FontSize = 14, Opacity = 0.75, VerticalAlignment = VerticalAlignment.Center },
                    },
                },
                degerMetni,
            },
        };
        if (alt != null) icerik.Children.Add(new TextBlock { Text = alt, FontSize = 12, Opacity = 0.65 });
        var kart = new Border
        {
            Padding = new Thickness(16, 14),
            CornerRadius = new CornerRadius(12),
            BorderThickness = new Thickness(1),
            Margin = new Thickness(0, 0, 10, 10),
        };
        kart[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border");
        kart[!Border.BackgroundProperty] = new DynamicResourceExtension("Kasa.Kart");
        kart.Child = icerik;
        return kart;
    }

    /// <summary>
    /// Every card gets an equal cell. With 2 columns, four cards fill two rows and two cards fill
    /// one row.
    /// </summary>
    private static UniformGrid KartIzgarasi(int sutun, params Control[] kutular)
    {
        var izgara = new UniformGrid { Columns = sutun };
        foreach (var kutu in kutular) izgara.Children.Add(kutu);
        return izgara;
    }

    private static Border IzgaraKarti(TbDataGrid izgara)
    {
        // ClipToBounds keeps the grid's corners inside the rounded border.
        var kart = new Border { CornerRadius = new CornerRadius(10), ClipToBounds = true, BorderThickness = new Thickness(1) };
        kart[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Border");
        kart[!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Grid.Surface");
        kart.Child = izgara;
        return kart;
    }

    /// <summary>
    /// A null text or icon hides that part of the button. An icon-only button shrinks to a 44-pixel
    /// square.
    /// </summary>
    private static Button CubukDugmesi(string? metin, string? simge)
    {
        var dugme = AnaEkran.KasaKaynak.EylemDugmesi(metin ?? "", simge ?? "", false);
        dugme.Height = 44;
        dugme.MinWidth = metin == null ? 44 : 90;
        if (dugme.Content is StackPanel icerik)
        {
            if (simge == null) icerik.Children[0].IsVisible = false;
            if (metin == null) icerik.Children[1].IsVisible = false;
        }
        return dugme;
    }

    /// <summary>
    /// Reloads only after the window has loaded.
    /// </summary>
    private void AlanSecimiDegisti(object? sender, SelectionChangedEventArgs e) { if (IsLoaded) _ = YukleAsync(); }
    /// <summary>
    /// Steps one position forward in the shift list.
    /// </summary>
    private void IleriTikla(object? sender, RoutedEventArgs e) => Kaydir(1);
    /// <summary>
    /// Steps one position back in the shift list.
    /// </summary>
    private void GeriTikla(object? sender, RoutedEventArgs e) => Kaydir(-1);

    private async void ExceleTikla(object? sender, RoutedEventArgs e) => await DisaAktarAsync(false);
    private async void PdfeTikla(object? sender, RoutedEventArgs e) => await DisaAktarAsync(true);
    private async void FisiBasTikla(object? sender, RoutedEventArgs e) => await FisiBasAsync();
    private void KapatTikla(object? sender, RoutedEventArgs e) => Close();

    private void TusBasildi(object? sender, KeyEventArgs e)
    {
        // Only a bare Escape closes the dialog; Escape with any modifier is left to other
        // handlers.
        if (e.Key != Key.Escape || e.KeyModifiers != KeyModifiers.None) return;
        e.Handled = true;
        Close();
    }
}
