/*
 * Edits one product's price in one price list, as a fixed price with an optional comparison price
 * or as a formula, and closes only after the service call succeeds. The constructor seeds the
 * fields from the row and builds the layout. It wires a 300 ms debounced formula preview, whose
 * replies are checked against a generation counter. It also loads the product's other tiers once
 * the dialog opens. OK is cancelled and replaced by an async save, and the revert button runs an
 * async delete. Each sets `_bitti` and calls `Accept()` only on success, so errors leave the
 * dialog open with a message in the band.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.Uygulama.ArkaOfis;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>Tek fiyat kalemi: bir ürünün sabit fiyatı ya da formülü, uygun şartıyla.</summary>
public sealed class FiyatSatiriDialog : ArkaOfisDialog
{
    /// <summary>
    /// Comma-separated family list, so the first installed monospace font is used on each platform.
    /// </summary>
    private static readonly FontFamily Mono = new("Consolas, Menlo, monospace");

    private readonly ToggleButton _sabit;
    private readonly ToggleButton _ifadeli;
    private readonly TextBox _deger;
    private readonly TextBox _karsilastirma;
    private readonly TextBox _ifade;
    private readonly TextBlock _onizleme;
    private readonly TextBox _kademe;
    private readonly CalendarDatePicker _baslangic;
    private readonly CalendarDatePicker _bitis;
    private readonly Control _sabitAlanlari;
    private readonly Control _ifadeAlanlari;
    private readonly StackPanel _digerleri;
    private readonly Control _digerKutusu;
    private readonly DispatcherTimer _onizlemeSaati;

    private readonly FiyatListesiTanimi _liste;
    private readonly FiyatSatiri _satir;
    /// <summary>
    /// Holds only the non-main tiers and is replaced wholesale on every load, never edited in
    /// place; it stays empty when loading fails.
    /// </summary>
    private System.Collections.Generic.List<FiyatKademesi> _kademeler = [];
    /// <summary>
    /// Generation counter for previews: every reschedule bumps it, and a reply is shown only if the
    /// count is unchanged since its request was sent.
    /// </summary>
    private int _onizlemeSirasi;
    /// <summary>
    /// Becomes true only after a successful save or revert, just before `Accept()`, so the
    /// Accepting handler stops cancelling and later clicks do nothing.
    /// </summary>
    private bool _bitti;

    public FiyatSatiriDialog(Kabuk kabuk, FiyatListesiTanimi liste, FiyatSatiri satir) : base(kabuk, "FiyatSatiri.Baslik", 560, 700)
    {
        ArgumentNullException.ThrowIfNull(liste);
        ArgumentNullException.ThrowIfNull(satir);
        _liste = liste;
        _satir = satir;
        Title = satir.Ad;
        Description = Loc.Format("FiyatSatiri.Aciklama", satir.Kod, FiyatSatirFormu.Bicim(satir.KartFiyati),
            FiyatSatirFormu.Bicim(satir.KartAlisi), liste.Ad);
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");

        // Parsed form values seed the text fields and the initial mode, so reopening shows what
        // was saved.
        var form = FiyatSatirFormu.Coz(satir);

        _sabit = new ToggleButton { Content = Loc.Get("FiyatSatiri.Sabit"), HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Center };
        _ifadeli = new ToggleButton { Content = Loc.Get("FiyatSatiri.Ifade"), HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Center };
        _deger = new TextBox { PlaceholderText = "0,00", TextAlignment = TextAlignment.Right, FontFamily = Mono };
        _karsilastirma = new TextBox { PlaceholderText = Loc.Get("FiyatSatiri.UstuCiziliIpucu"), TextAlignment = TextAlignment.Right, FontFamily = Mono };
        _ifade = new TextBox { PlaceholderText = Loc.Get("FiyatSatiri.IfadeIpucu"), FontFamily = Mono };
        _onizleme = new TextBlock { FontSize = 11, TextWrapping = TextWrapping.Wrap };
        _kademe = new TextBox { PlaceholderText = Loc.Get("FiyatSatiri.KademeIpucu"), TextAlignment = TextAlignment.Right, FontFamily = Mono };
        _baslangic = new CalendarDatePicker { HorizontalAlignment = HorizontalAlignment.Stretch };
        _bitis = new CalendarDatePicker { HorizontalAlignment = HorizontalAlignment.Stretch };
        _digerleri = new StackPanel { Spacing = 0 };
        _onizlemeSaati = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };

        _deger.Text = form.Deger;
        _karsilastirma.Text = form.Karsilastirma;
        _ifade.Text = form.Ifade;

        // ── Tür — iki büyük geçiş; seçili olan dolu durur ──
        var tur = new Grid { ColumnDefinitions = new ColumnDefinitions("*,8,*") };
        // `_sabit` stays in the default column 0; column 1 is the 8 px gap.
        Grid.SetColumn(_ifadeli, 2);
        tur.Children.Add(_sabit);
        tur.Children.Add(_ifadeli);
        // A ToggleButton flips its own IsChecked on click; `TipSec` overwrites both buttons
        // afterwards, so clicking the already selected mode cannot uncheck it.
        _sabit.Click += (_, _) => TipSec(false);
        _ifadeli.Click += (_, _) => TipSec(true);

        // ── Sabit fiyat alanları ──
        var fiyat = new Grid { ColumnDefinitions = new ColumnDefinitions("*,12,*") };
        // The comparison-price column goes in the right-hand grid column; the price column
        // defaults to the left.
        var alis = ArkaOfisDialog.Sutun(ArkaOfisDialog.Alan("FiyatSatiri.UstuCizili", _karsilastirma), Not("FiyatSatiri.UstuCiziliNotu"));
        Grid.SetColumn(alis, 2);
        fiyat.Children.Add(ArkaOfisDialog.Sutun(ArkaOfisDialog.Alan("FiyatSatiri.Fiyat", _deger), Not("FiyatSatiri.FiyatNotu")));
        fiyat.Children.Add(alis);
        _sabitAlanlari = fiyat;

        // ── İfade alanları ──
        _ifadeAlanlari = ArkaOfisDialog.Sutun(ArkaOfisDialog.Alan("FiyatSatiri.IfadeEtiket", _ifade), _onizleme);
        _onizleme.Opacity = 0.75;

        // ── Uygun şart ──
        var sart = new Grid { ColumnDefinitions = new ColumnDefinitions("*,10,*,10,*") };
        var baslangic = ArkaOfisDialog.Alan("FiyatSatiri.Baslangic", _baslangic);
        var bitis = ArkaOfisDialog.Alan("FiyatSatiri.Bitis", _bitis);
        Grid.SetColumn(baslangic, 2);
        Grid.SetColumn(bitis, 4);
        sart.Children.Add(ArkaOfisDialog.Alan("FiyatSatiri.Kademe", _kademe));
        sart.Children.Add(baslangic);
        sart.Children.Add(bitis);
        // The tier and the two dates share one grid with 10 px gaps, boxed together with their
        // explanatory note.
        var sartKutusu = Kutu(ArkaOfisDialog.Sutun(sart, Not("FiyatSatiri.KademeNotu")), 10);

        // ── Diğer kademeler — aynı ürünün ana satır dışındaki satırları listelenir ──
        _digerKutusu = ArkaOfisDialog.Sutun(
            new TextBlock { Text = Loc.Get("FiyatSatiri.Digerleri"), FontWeight = FontWeight.Medium },
            Kutu(_digerleri, 0));
        // Hidden until `DigerleriKur` finds at least one other tier.
        _digerKutusu.IsVisible = false;

        // ── Gövde ──
        Govde.Content = new ScrollViewer
        {
            Content = new StackPanel
            {
                Spacing = 12,
                Margin = new Thickness(0, 0, 4, 0),
                Children = { tur, _sabitAlanlari, _ifadeAlanlari, sartKutusu, _digerKutusu },
            }
        };

        // Reverting to the inherited price is offered only when this list already has a row for
        // the product.
        if (satir.SatirVar)
        {
            var gider = ArkaOfisDialog.Dugme("FiyatCalisma.MirasaDon", MirasaDonAsync, "danger");
            ToolTip.SetTip(gider, Loc.Get("FiyatCalisma.MirasIpucu"));
            FooterContent = gider;
        }

        // Each keystroke restarts the 300 ms wait, so only a pause in typing sends a preview
        // request.
        _ifade.TextChanged += (_, _) => OnizlemeyiZamanla();
        _onizlemeSaati.Tick += async (_, _) =>
        {
            // Stopped first so each schedule produces one tick and one request.
            _onizlemeSaati.Stop();
            await OnizleAsync();
        };

        // Runs after every control exists, because `TipSec` touches the field panels and the
        // preview.
        TipSec(form.Ifadeli);

        Accepting += (_, e) =>
        {
            // After a successful save `_bitti` is set, so the `Accept()` that follows passes
            // through here instead of starting another save.
            if (_bitti) return;
            // Closing is blocked here; `KabulAsync` validates and saves, then closes the dialog
            // itself.
            e.Cancel = true;
            _ = KabulAsync();
        };
        Opened += (_, _) =>
        {
            (form.Ifadeli ? (Control)_ifade : _deger).Focus();
            // Not awaited; `KademeleriYukleAsync` catches and logs its own failures.
            _ = KademeleriYukleAsync();
        };
        // Stops a pending preview so no request starts after the dialog is closed.
        Closed += (_, _) => _onizlemeSaati.Stop();
    }

    /// <summary>Ekranda görünen uyarı — sınama.</summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";

    /// <summary>Ekranda görünen önizleme — sınama.</summary>
    internal string OnizlemeMetni => _onizleme.Text ?? "";

    /// <summary>Formül mü, sabit mi — sınama.</summary>
    internal bool IfadeKipi => _ifadeli.IsChecked == true;

    /// <summary>Diğer kademelerin listesi — sınama.</summary>
    internal System.Collections.Generic.IReadOnlyList<FiyatKademesi> DigerSatirlar => _kademeler;

    /// <summary>Kayıt ya da silme yapıldıysa <c>true</c>.</summary>
    public bool Degisti { get; private set; }

    /// <summary>“Kaydedildi” / “Mirasa dönüldü” tarzı özet.</summary>
    public string? Sonuc { get; private set; }

    /// <summary>Sınama — kalemi elden doldurur.</summary>
    internal void Doldur(bool ifadeli, string deger = "", string ifade = "", string karsilastirma = "",
        string kademe = "", string baslangic = "", string bitis = "")
    {
        // The mode is set before the texts; setting `_ifade.Text` then fires TextChanged and
        // schedules a preview as typing would.
        TipSec(ifadeli);
        _deger.Text = deger;
        _ifade.Text = ifade;
        _karsilastirma.Text = karsilastirma;
        _kademe.Text = kademe;
        _baslangic.SelectedDate = FiyatListesiKartiDialog.TarihOku(baslangic);
        _bitis.SelectedDate = FiyatListesiKartiDialog.TarihOku(bitis);
    }

    /// <summary>Ekranın gerçek istediği — sınama ve “Kaydet” ile aynı temel.</summary>
    internal FiyatSatirFormu Form => new()
    {
        Ifadeli = IfadeKipi,
        Deger = _deger.Text ?? "",
        Ifade = _ifade.Text ?? "",
        Karsilastirma = _karsilastirma.Text ?? "",
        Kademe = _kademe.Text ?? "",
        Baslangic = FiyatListesiKartiDialog.TarihYaz(_baslangic.SelectedDate),
        Bitis = FiyatListesiKartiDialog.TarihYaz(_bitis.SelectedDate),
    };

    // ── Tür ───────────────────────────────────────────────────────────────

    private void TipSec(bool ifadeli)
    {
        _sabit.IsChecked = !ifadeli;
        _ifadeli.IsChecked = ifadeli;
        _sabitAlanlari.IsVisible = !ifadeli;
        _ifadeAlanlari.IsVisible = ifadeli;
        OnizlemeyiZamanla();
    }

    private void OnizlemeyiZamanla()
    {
        // Restarting rather than only starting resets the 300 ms wait.
        _onizlemeSaati.Stop();
        _onizlemeSirasi++;
        // Restores the hint and the primary colour, so a warning colour from an earlier failed
        // formula does not remain.
        _onizleme.Text = Loc.Get("FiyatSatiri.IfadeNotu");
        _onizleme[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Primary");
        // A timer starts only in formula mode with a non-blank formula; otherwise the hint
        // remains.
        if (IfadeKipi && (_ifade.Text ?? "").Trim().Length > 0) _onizlemeSaati.Start();
    }

    internal async Task OnizleAsync()
    {
        var ifade = (_ifade.Text ?? "").Trim();
        // Checked again at run time because the mode or text may have changed since scheduling,
        // and tests call this directly.
        if (!IfadeKipi || ifade.Length == 0 || Islemler == null) return;
        // Example: a request sent at generation 3 whose reply arrives after another keystroke made
        // it 4 is discarded below.
        var sira = _onizlemeSirasi;
        FormulOnizlemesi sonuc;
        try
        {
            sonuc = await Islemler.FiyatFormulOnizleAsync(_satir.UrunId, ifade);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // A failed request is logged only; the preview keeps the hint set when it was
            // scheduled.
            HataKaydi.Yakala(ex);
            return;
        }
        if (sira != _onizlemeSirasi) return;
        // A result shows the base price and the formula's price; otherwise a non-empty error is
        // shown in warning colour, and with neither the hint stays.
        if (sonuc.Sonuc is { } fiyat)
        {
            _onizleme.Text = Loc.Format("FiyatSatiri.Onizleme", FiyatSatirFormu.Bicim(sonuc.Taban),
                FiyatSatirFormu.Bicim(fiyat));
        }
        else if (sonuc.Hata.Length > 0)
        {
            _onizleme.Text = sonuc.Hata;
            _onizleme[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Warning");
        }
    }

    /// <summary>Aynı ürünün ana satır dışındaki kademelerini yükler ve listeler.</summary>
    internal async Task KademeleriYukleAsync()
    {
        if (Islemler == null) return;
        try
        {
            var satirlar = await Islemler.FiyatKademeleriAsync(_liste.Uid, _satir.UrunId);
            // The main row is left out because it is the one being edited in this dialog.
            _kademeler = satirlar.Where(k => !k.AnaSatir).ToList();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            // On failure the list is emptied, so the box below is hidden rather than showing old
            // tiers.
            _kademeler = [];
        }
        DigerleriKur();
    }

    private void DigerleriKur()
    {
        // Rebuilt from scratch on every load, so deleted tiers disappear.
        _digerleri.Children.Clear();
        _digerKutusu.IsVisible = _kademeler.Count > 0;
        for (var i = 0; i < _kademeler.Count; i++)
        {
            var satir = _kademeler[i];
            var sol = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Center };
            if (satir.KademeVar)
                sol.Children.Add(new TextBlock { Text = "≥ " + satir.MinMiktar, FontWeight = FontWeight.Medium });
            if (satir.Baslangic.Length > 0 || satir.Bitis.Length > 0)
                sol.Children.Add(new TextBlock
                {
                    Text = (satir.Baslangic.Length > 0 ? satir.Baslangic : "…") + " → " + (satir.Bitis.Length > 0 ? satir.Bitis : "…"),
                    Opacity = 0.7,
                });
            var fiyat = new TextBlock
            {
                Text = satir.Formul.Length > 0 ? satir.Formul : FiyatSatirFormu.Bicim(satir.SabitFiyat),
                FontFamily = Mono,
                VerticalAlignment = VerticalAlignment.Center,
            };
            if (satir.Formul.Length > 0) fiyat[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Info");
            var sil = new Button
            {
                Content = new TbIcon { IconKey = "Restore", Size = 14 },
                Padding = new Thickness(6, 2),
                VerticalAlignment = VerticalAlignment.Center,
            };
            ToolTip.SetTip(sil, Loc.Get("FiyatSatiri.SatiriSil"));
            AutomationProperties.SetName(sil, Loc.Get("FiyatSatiri.SatiriSil"));
            // Each button keeps the uid of its own row, so a click deletes exactly that tier.
            var uid = satir.SatirUid;
            sil.Click += async (_, _) => await KademeSilAsync(uid);
            var satirKonma = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
            satirKonma.Children.Add(fiyat);
            satirKonma.Children.Add(sil);
            var satirYol = new DockPanel { LastChildFill = true, Margin = new Thickness(8, 4) };
            DockPanel.SetDock(satirKonma, Dock.Right);
            satirYol.Children.Add(satirKonma);
            satirYol.Children.Add(sol);
            _digerleri.Children.Add(satirYol);
        }
    }

    /// <summary>Bir kademeyi siler — <paramref name="satirUid"/> boşsa fiyatın kendisi silinir, miras kalır.</summary>
    internal async Task<bool> KademeSilAsync(string satirUid)
    {
        // When `CevrimiciMi` returns false, nothing is sent.
        if (!CevrimiciMi()) return false;
        // While busy, `KabulAsync` and `MirasaDonAsync` refuse to start another action.
        Mesgul.IsBusy = true;
        try
        {
            await Islemler.FiyatSatirSilAsync(_liste.Uid, _satir.UrunId, satirUid);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            Band.Show(Loc.Format("FiyatSatiri.Silinemedi", ex.Message), MessageSeverity.Error);
            return false;
        }
        finally
        {
            Mesgul.IsBusy = false;
        }
        // The change is recorded before the reload, so a failed reload still counts as a change.
        Degisti = true;
        await KademeleriYukleAsync();
        Band.Show(Loc.Get("FiyatSatiri.SatirSilindi"), MessageSeverity.Success);
        return true;
    }

    // ── Kaydet ────────────────────────────────────────────────────────────

    /// <summary>Fiyatı kaydeder — başarıda <c>true</c>; hata olursa kutu açık kalır ki düzeltilebilsin.</summary>
    internal async Task<bool> KaydetDeneAsync()
    {
        if (!CevrimiciMi()) return false;
        // The form is read once, so the request and the `Sonuc` message come from the same values.
        var form = Form;
        PriceListRowSaveRequest istek;
        try
        {
            // `Istek` reports invalid input with ArgumentException; it becomes a warning, no save
            // is sent, and the dialog stays open.
            istek = form.Istek(_liste.Uid, _satir.UrunId);
        }
        catch (ArgumentException ex)
        {
            HataKaydi.Yakala(ex);
            Band.Show(ex.Message, MessageSeverity.Warning);
            return false;
        }
        Mesgul.IsBusy = true;
        try
        {
            await Islemler.FiyatSatirKaydetAsync(istek);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            Band.Show(Loc.Format("FiyatSatiri.Kaydedilemedi", ex.Message), MessageSeverity.Error);
            return false;
        }
        finally
        {
            Mesgul.IsBusy = false;
        }
        Degisti = true;
        // The summary names the saved mode: formula or fixed price.
        Sonuc = Loc.Get(form.Ifadeli ? "FiyatSatiri.FormulKaydedildi" : "FiyatSatiri.OzelKaydedildi");
        return true;
    }

    private async Task KabulAsync()
    {
        // The busy check keeps a second OK during a running save from sending another request.
        if (_bitti || Mesgul.IsBusy || !await KaydetDeneAsync()) return;
        _bitti = true;
        Accept();
    }

    /// <summary>Bu listedeki fiyatı siler; ürün miras fiyatına döner.</summary>
    internal async Task<bool> MirasaDonDeneAsync()
    {
        if (!CevrimiciMi()) return false;
        Mesgul.IsBusy = true;
        try
        {
            // Same delete call as a tier deletion but with an empty row uid; on success the dialog
            // closes instead of reloading.
            await Islemler.FiyatSatirSilAsync(_liste.Uid, _satir.UrunId, "");
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            Band.Show(Loc.Format("FiyatCalisma.MirasaDonulemedi", ex.Message), MessageSeverity.Error);
            return false;
        }
        finally
        {
            Mesgul.IsBusy = false;
        }
        Degisti = true;
        Sonuc = Loc.Format("FiyatCalisma.MirasaDondu", _satir.Kod);
        return true;
    }

    private async Task MirasaDonAsync()
    {
        // Button handler: closes the dialog only if the revert succeeded.
        if (_bitti || Mesgul.IsBusy || !await MirasaDonDeneAsync()) return;
        _bitti = true;
        Accept();
    }

    /// <summary>
    /// Small, faded, wrapping note text under a field.
    /// </summary>
    private static TextBlock Not(string anahtar) => new()
    {
        Text = Loc.Get(anahtar),
        FontSize = 11,
        Opacity = 0.7,
        TextWrapping = TextWrapping.Wrap,
    };

    /// <summary>
    /// Rounded box whose border and background are dynamic resources, so they follow theme changes.
    /// </summary>
    private static Border Kutu(Control icerik, double dolgu = 10) => new()
    {
        CornerRadius = new CornerRadius(8),
        BorderThickness = new Thickness(1),
        Padding = new Thickness(dolgu),
        Child = icerik,
        [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
        [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceSunken"),
    };

    /// <summary>
    /// Used with the `[!Property]` indexer to bind a property to a theme resource key rather than
    /// copying its current value.
    /// </summary>
    private static Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);
}
