/*
 * Builds a window that loads receipts for a date range and an optional receipt number through
 * Islemler, keeps the whole result in _tumu, and shows a sale/return filtered view of it without
 * asking the server again. Loading starts when the window opens, when the date range changes, on
 * Enter in the number box and on the list button. Each row action reads the selected row through
 * Secili, returns early when offline, runs its own guard checks and then does its work inside
 * CalistirAsync. Cancel and edit reload the list after they succeed, and every change of selection
 * shows or hides the edit and cancel buttons.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Ortak;
using NorsaVio.Uygulama.Satis;
using System.Globalization;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Satış ve iade fişlerini listeler; seçili fiş için yeniden basma, değişim fişi basma,
/// düzeltme ve iptal eylemlerini sunar.
/// </summary>
public sealed class PosEvrakiDialog : ListePenceresi
{
    private readonly TarihAraligiKutusu _aralik = new() { Width = 320, Buyuk = true, VerticalAlignment = VerticalAlignment.Center };
    private readonly TextBox _belgeNo = new() { Padding = new Thickness(0) };
    /// <summary>
    /// The order of the options sets the indexes used in Goster(): 0 is all, 1 is sales and 2 is
    /// returns.
    /// </summary>
    private readonly HapSecici _tur = new([Loc.Get("PosEvraki.Filtre.Tumu"), Loc.Get("PosEvraki.Filtre.Satis"), Loc.Get("PosEvraki.Filtre.Iade")], buyuk: true);
    /// <summary>
    /// The footer shows totals for the columns declared with a Sum aggregate.
    /// </summary>
    private readonly TbDataGrid _izgara = new() { ShowFooter = true, IsReadOnly = true, Density = GridDensity.Comfortable, AutoWidth = true };
    private readonly StackPanel _bos;
    private readonly Button _duzelt;
    private readonly Button _iptal;
    /// <summary>
    /// Holds the last loaded list before filtering. It starts empty so that Goster() works before
    /// any load has finished.
    /// </summary>
    private IReadOnlyList<PosEvrakSatiri> _tumu = [];

    public PosEvrakiDialog(Kabuk kabuk) : base(kabuk, "PosEvraki.Baslik", "ReceiptTextOutline", 1240, 720)
    {
        MinWidth = 1000;
        MinHeight = 520;
        // The date column always uses the tr-TR culture, whatever the interface language is, and
        // shows local time as day.month.year hours:minutes.
        _izgara.Columns =
        [
            GridColumnFactory.For<PosEvrakSatiri>("zaman", Loc.Get("PosEvraki.Sutun.Tarih"), value: e => e.Zaman.LocalDateTime.ToString("dd.MM.yyyy HH:mm", CultureInfo.GetCultureInfo("tr-TR")), width: 140),
            GridColumnFactory.For<PosEvrakSatiri>("belge", Loc.Get("Ekstre.BelgeNo"), value: e => e.BelgeNo, width: 170),
            GridColumnFactory.For<PosEvrakSatiri>("tur", Loc.Get("PosEvraki.Tur"),
                value: e => Loc.Get(e.Iade ? "PosEvraki.Iade" : "PosEvraki.Satis"), width: 70,
                conditional: e => e.Iade ? new CellFormat { Tone = CellTone.Danger } : null),
            GridColumnFactory.For<PosEvrakSatiri>("kasiyer", Loc.Get("PosEvraki.Kasiyer"), value: e => e.Kasiyer, width: 110),
            GridColumnFactory.For<PosEvrakSatiri>("musteri", Loc.Get("Aski.Musteri"), value: e => e.Musteri, width: 130),
            GridColumnFactory.For<PosEvrakSatiri>("tutar", Loc.Get("Satis.Toplam"), value: e => e.Tutar, kind: ColumnKind.Number, width: 100, aggregate: ColumnAggregate.Sum, conditional: _ => new CellFormat { IsBold = true }),
            GridColumnFactory.For<PosEvrakSatiri>("nakit", Loc.Get("Tahsilat.Nakit"), value: e => e.Nakit, kind: ColumnKind.Number, width: 90, aggregate: ColumnAggregate.Sum),
            GridColumnFactory.For<PosEvrakSatiri>("kart", Loc.Get("Tahsilat.Kart"), value: e => e.Kart, kind: ColumnKind.Number, width: 90, aggregate: ColumnAggregate.Sum),
            GridColumnFactory.For<PosEvrakSatiri>("havale", Loc.Get("Tahsilat.Havale"), value: e => e.Havale, kind: ColumnKind.Number, width: 80, aggregate: ColumnAggregate.Sum),
            GridColumnFactory.For<PosEvrakSatiri>("acik", Loc.Get("PosEvraki.Acik"), value: e => e.Acik, kind: ColumnKind.Number, width: 90, aggregate: ColumnAggregate.Sum),
            GridColumnFactory.For<PosEvrakSatiri>("durum", Loc.Get("PosEvraki.Sutun.Durum"),
                value: e => e.IptalEdildi ? Loc.Get("PosEvraki.Durum.Iptal") : Loc.Get("PosEvraki.Durum.Gecerli"), width: 80,
                conditional: e => new CellFormat { Tone = e.IptalEdildi ? CellTone.Danger : CellTone.Success, FillBackground = true }),
        ];
        // This resource is set only on the grid, so only its cells get the larger font.
        _izgara.Resources["Tb.FontSize.M"] = 15d;
        _izgara.PropertyChanged += (_, e) =>
        {
            if (e.Property == TbDataGrid.SelectedItemProperty) SecimEylemleriniYaz();
        };
        // The range is written before the Degisti handler is attached, so writing it here cannot
        // start a load through that handler.
        var aralik = TarihAraliklari.OnAyar(TarihOnAyari.Son7Gun, DateOnly.FromDateTime(DateTime.Today));
        _aralik.Yaz(aralik.Baslangic, aralik.Bitis);
        // The load is started and not awaited; the discarded task keeps the event handler
        // synchronous.
        _aralik.Degisti += () => _ = YukleAsync();

        _belgeNo.PlaceholderText = Loc.Get("PosEvraki.BelgeNoAra");
        _belgeNo.Classes.Add("kasaAlan");
        _belgeNo.InnerLeftContent = KasaKaynak.Bagla(new TbIcon { IconKey = "Magnify", Size = 20, Margin = new Thickness(14, 0, 8, 0), IsHitTestVisible = false }, TbIcon.ForegroundProperty, "Kasa.MetinIkincil");
        // Enter is marked handled before the load starts, so no other handler reacts to the same
        // key press.
        _belgeNo.KeyDown += (_, e) => { if (e.Key == Key.Enter) { e.Handled = true; _ = YukleAsync(); } };
        // The method group binds to the parameterless Goster(), which only filters the cached list
        // again and does no load.
        _tur.Degisti += Goster;
        var yenile = KasaKaynak.EylemDugmesi(Loc.Get("PosEvraki.Listele"), "Magnify", onay: false);
        yenile.Classes.Remove("kenarli");
        KasaKaynak.Bagla(yenile, TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
        KasaKaynak.Bagla(yenile, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        yenile.Click += async (_, _) => await YukleAsync();
        // The date box and the button keep their natural width, and the receipt number box takes
        // the remaining space.
        var arac = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto"), ColumnSpacing = 8 };
        Grid.SetColumn(_belgeNo, 1); Grid.SetColumn(_tur, 2); Grid.SetColumn(yenile, 3);
        arac.Children.Add(_aralik); arac.Children.Add(_belgeNo); arac.Children.Add(_tur); arac.Children.Add(yenile);
        AracCubugu = arac;

        // This placeholder takes the grid's place when the filtered list is empty. It ignores hit
        // testing so it never catches clicks.
        _bos = new StackPanel
        {
            Spacing = 10, IsVisible = false, IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new TbIcon { IconKey = "ReceiptTextOutline", Size = 40, HorizontalAlignment = HorizontalAlignment.Center, Opacity = 0.5 },
                new TextBlock { Text = Loc.Get("PosEvraki.Bos"), Opacity = 0.7, HorizontalAlignment = HorizontalAlignment.Center },
            },
        };

        var yazdir = CubukDugmesi(Loc.Get("PosEvraki.Yazdir"), "Printer", null);
        yazdir.Click += async (_, _) => await YazdirAsync();
        var degisim = CubukDugmesi(Loc.Get("PosEvraki.DegisimFisi"), "GiftOutline", null);
        degisim.Click += async (_, _) => await DegisimFisiAsync();
        _duzelt = CubukDugmesi(Loc.Get("PosEvraki.Duzelt"), "PencilOutline", null);
        _duzelt.Click += async (_, _) => await DuzeltAsync();
        _iptal = CubukDugmesi(Loc.Get("PosEvraki.Iptal"), "CloseCircleOutline", "Tb.Brush.Danger");
        _iptal.Click += async (_, _) => await IptalAsync();
        var cubuk = new WrapPanel { Orientation = Orientation.Horizontal, ItemSpacing = 8, LineSpacing = 8, Margin = new Thickness(12, 10) };
        cubuk.Children.Add(yazdir); cubuk.Children.Add(degisim); cubuk.Children.Add(_duzelt); cubuk.Children.Add(_iptal);

        // Docked at the top, above the grid, with a bottom border that separates the action bar
        // from the rows.
        var alt = new Border { BorderThickness = new Thickness(0, 0, 0, 1), [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"), Child = cubuk };
        DockPanel.SetDock(alt, Dock.Top);
        Govde.Content = new Border
        {
            CornerRadius = new Avalonia.CornerRadius(10), ClipToBounds = true, BorderThickness = new Thickness(1),
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"), [!Border.BackgroundProperty] = Kaynak("Tb.Brush.Grid.Surface"),
            Child = new DockPanel { Children = { alt, new Panel { Children = { _izgara, _bos } } } },
        };
        // With tunnel routing the window sees Escape before the focused text box or grid does.
        // Only Escape with no modifier keys closes the window.
        AddHandler(InputElement.KeyDownEvent, (_, e) =>
        {
            if (e.Key != Key.Escape || e.KeyModifiers != KeyModifiers.None) return;
            e.Handled = true;
            Close();
        }, RoutingStrategies.Tunnel);

        // Sets up the empty state, a subtitle count of zero and hidden edit and cancel buttons
        // before any data arrives.
        Goster([]);
        Opened += (_, _) =>
        {
            _belgeNo.Focus();
            _ = YukleAsync();
        };
    }

    /// <summary>Tarih filtresi.</summary>
    internal TarihAraligiKutusu Aralik => _aralik;

    public TbDataGrid Izgara => _izgara;

    /// <summary>Satış/iade süzgeci.</summary>
    internal HapSecici TurSuzgeci => _tur;

    internal Button DuzeltDugmesi => _duzelt;

    internal Button IptalDugmesi => _iptal;

    /// <summary>
    /// This is null when no row is selected or when the selected item is not a PosEvrakSatiri.
    /// </summary>
    private PosEvrakSatiri? Secili => _izgara.SelectedItem as PosEvrakSatiri;

    /// <summary>Verilen fişleri seçili süzgece göre gösterir.</summary>
    public void Goster(IReadOnlyList<PosEvrakSatiri> fisler)
    {
        // A null list is rejected, but an empty list is valid and shows the placeholder.
        ArgumentNullException.ThrowIfNull(fisler);
        _tumu = fisler;
        Goster();
    }

    private void Goster()
    {
        // Any index other than 1 or 2 keeps every row. For example, if five receipts are loaded
        // and two are returns, choosing index 2 leaves those two rows.
        var sonuc = _tumu.Where(e => _tur.Secili switch { 1 => !e.Iade, 2 => e.Iade, _ => true }).ToList();
        _izgara.ItemsSource = sonuc;
        _bos.IsVisible = sonuc.Count == 0;
        _izgara.IsVisible = sonuc.Count > 0;
        // The subtitle counts the filtered rows, not all the loaded rows.
        AltBaslikYaz(Loc.Get("PosEvraki.AltBaslik"), sonuc.Count);
        // Replacing ItemsSource can change the selection, so the button visibility is worked out
        // again here.
        SecimEylemleriniYaz();
    }

    private void SecimEylemleriniYaz()
    {
        // Only edit and cancel are hidden. Print and exchange stay visible and return early on
        // their own when nothing is selected.
        var mevcut = Secili is not null;
        _duzelt.IsVisible = mevcut;
        _iptal.IsVisible = mevcut;
    }

    private async Task YukleAsync()
    {
        if (!CevrimiciMi()) return;
        var bugun = DateOnly.FromDateTime(DateTime.Today);
        // An empty start falls back to seven days before today, and an empty end falls back to
        // today.
        var baslangic = _aralik.Baslangic ?? bugun.AddDays(-7);
        var bitis = _aralik.Bitis ?? bugun;
        await CalistirAsync(async () =>
        {
            // A null Text becomes an empty string, and surrounding spaces are trimmed before the
            // search.
            var fisler = await Islemler.PosEvrakListeleAsync(baslangic, bitis, _belgeNo.Text?.Trim() ?? "");
            Goster(fisler);
        }, null);
    }

    /// <summary>Eylem çubuğu düğmesi; renk verilirse yazı ve kenar o renge bağlanır.</summary>
    private static Button CubukDugmesi(string metin, string simge, string? renk)
    {
        var dugme = KasaKaynak.EylemDugmesi(metin, simge, onay: false);
        dugme.Height = 44;
        // A MinWidth of zero lets the buttons shrink to their content inside the wrap panel.
        dugme.MinWidth = 0;
        if (renk is not null)
        {
            KasaKaynak.Bagla(dugme, TemplatedControl.ForegroundProperty, renk);
            KasaKaynak.Bagla(dugme, TemplatedControl.BorderBrushProperty, renk);
        }
        return dugme;
    }

    private async Task IptalAsync()
    {
        // The checks run in this order: selection, online, already cancelled, blocked, permission.
        // The first one that fails stops the method.
        if (Secili is not { } fis || !CevrimiciMi()) return;
        if (fis.IptalEdildi)
        {
            Band.Show(Loc.Get("PosEvraki.ZatenIptal"));
            return;
        }
        // Unlike editing, cancelling is blocked here only when the receipt has a non-empty block
        // reason, so a receipt that cannot be edited and has no reason can still be cancelled.
        if (!fis.Duzenlenebilir && fis.EngelNedeni.Length > 0)
        {
            Band.Show(fis.EngelNedeni, MessageSeverity.Warning);
            return;
        }
        // The permission check is skipped when Kabuk is null.
        if (Kabuk is not null && !Kabuk.Yetkim("pos.void"))
        {
            Band.Show(Loc.Get("PosEvraki.IptalYetkiYok"), MessageSeverity.Warning);
            return;
        }
        // With no Kabuk the reason list is empty and no written reason is required.
        var sebepler = Kabuk is null ? [] : await Kabuk.IptalSebepleriAsync();
        var dialog = new NorsaVio.Satis.IptalGerekceDialog(
            "PosEvraki.Iptal", Loc.Format("PosEvraki.IptalSoru", fis.BelgeNo),
            sebepler, Kabuk?.GerekceGerekli("pos.void") ?? false, true, false, "PosEvraki.Iptal");
        // The method stops when the dialog returns false or gives no reason.
        if (!await dialog.ShowDialogAsync(this) || dialog.Gerekce is not { } gerekce) return;
        // The list is reloaded only when CalistirAsync returns true.
        if (await CalistirAsync(() => Islemler.PosFisIptalAsync(fis.Uid, gerekce.Metin(sebepler), gerekce.SebepKodu), Loc.Format("PosEvraki.IptalEdildiMesaj", fis.BelgeNo)))
            await YukleAsync();
    }

    private async Task DuzeltAsync()
    {
        if (Secili is not { } fis || !CevrimiciMi()) return;
        if (fis.IptalEdildi)
        {
            Band.Show(Loc.Get("PosEvraki.ZatenIptal"));
            return;
        }
        if (!fis.Duzenlenebilir)
        {
            // The receipt's own block reason is shown when it has one, and a general message
            // otherwise.
            Band.Show(fis.EngelNedeni.Length > 0 ? fis.EngelNedeni : Loc.Get("PosDuzelt.Kapali"), MessageSeverity.Warning);
            return;
        }
        if (!await new PosFisiDuzeltDialog(Kabuk, fis.Uid, fis.BelgeNo).ShowDialogAsync(this)) return;
        Band.Show(Loc.Format("PosDuzelt.Kaydedildi", fis.BelgeNo), MessageSeverity.Success);
        await YukleAsync();
    }

    private async Task DegisimFisiAsync()
    {
        // Kabuk is required here because printing goes through Kabuk.Tamamlayici().
        if (Secili is not { } fis || !CevrimiciMi() || Kabuk is null) return;
        // Exchange slips are printed only for sales. A return is rejected with a warning.
        if (fis.Iade)
        {
            Band.Show(Loc.Get("PosEvraki.DegisimFisiIade"), MessageSeverity.Warning);
            return;
        }
        await CalistirAsync(async () =>
        {
            // A missing invoice becomes an ArgumentException with the not-found message, thrown
            // inside CalistirAsync.
            var fiyat = await Islemler.FaturaGetirAsync(fis.Uid) ?? throw new ArgumentException(Loc.Get("PosEvraki.Bulunamadi"));
            // The basket lines are rebuilt from the invoice, and Iade is left unset.
            var eslesen = new Sepet { Satirlar = FistenIade.Satirlar(fiyat) };
            var dosya = await Kabuk.Tamamlayici().DegisimFisiBasAsync(eslesen, fis.BelgeNo, fis.Zaman);
            // A null result means the slip went to the printer. Otherwise the message names the
            // returned file.
            Band.Show(dosya is null ? Loc.Get("Satis.FisBasildi") : Loc.Format("Satis.FisDosya", dosya), MessageSeverity.Success);
        }, null);
    }

    /// <summary>
    /// Seçili fişi yeniden basar; satırlar faturadan, ödeme dökümü nakit ve kart tutarlarından kurulur.
    /// </summary>
    private async Task YazdirAsync()
    {
        if (Secili is not { } fis || !CevrimiciMi() || Kabuk is null) return;
        await CalistirAsync(async () =>
        {
            var fiyat = await Islemler.FaturaGetirAsync(fis.Uid) ?? throw new ArgumentException(Loc.Get("PosEvraki.Bulunamadi"));
            // Iade is copied from the row so that a reprinted return is printed as a return.
            var eslesen = new Sepet { Iade = fis.Iade, Satirlar = FistenIade.Satirlar(fiyat) };
            var odemeler = new List<OdemeSatiri>();
            // Only positive amounts become payment lines, and Acik never does. For example, a
            // total of 100 with Nakit 60, Kart 0 and Acik 40 gives a single cash line of 60.
            if (fis.Nakit > 0) odemeler.Add(new OdemeSatiri(OdemeYontemi.Nakit, fis.Nakit, 0));
            if (fis.Kart > 0) odemeler.Add(new OdemeSatiri(OdemeYontemi.Kart, fis.Kart, 0));
            // The receipt's own number and time are passed on, so the reprint shows them rather
            // than the current ones.
            var dosya = await Kabuk.Tamamlayici().FisBasAsync(eslesen, odemeler, fis.BelgeNo, null, fis.Zaman);
            Band.Show(dosya is null ? Loc.Get("Satis.FisBasildi") : Loc.Format("Satis.FisDosya", dosya), MessageSeverity.Success);
        }, null);
    }
}
