/*
 * Runs the payment step of a sale. Each payment row holds a method, an account combo, an amount
 * box and, when currency codes exist, a currency combo; rows are kept in _satirlar and shown as
 * cards in SatirPaneli. Adding or removing a row, or changing its account or currency, recomputes
 * the paid, remaining or change labels and their colour from Odemeler and the Tahsilat helpers.
 * TamamlaAsync checks the rows against _toplam and then passes them, with the basket or the return
 * and sale pair of an exchange, to the completer from _kabuk, keeping OK and cancel locked while
 * it runs. Account choices come from short lists filtered by the form settings, which can be
 * changed while the window stays open.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.Uygulama.Ayarlar;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NorsaVio.Satis;

/// <summary>Tahsilat penceresi: ödeme satırları eklenir, tahsilat tamamlanır.</summary>
public partial class TahsilatDialog : TbDialogWindow
{
    /// <summary>
    /// Re-expresses a row's amount when its currency combo changes: the TL value is read under the
    /// previous code (SonDoviz) and converted to the new code, unless the new code is TL. Picking
    /// the same code again, compared case-insensitively, returns early so the amount is not
    /// converted twice.
    /// </summary>
    private void DovizDegisti(Satir satir)
    {
        var yeniKod = SatirDovizi(satir);
        if (string.Equals(yeniKod, satir.SonDoviz, StringComparison.OrdinalIgnoreCase)) return;
        var tlTutar = SatirTl(satir, satir.SonDoviz);
        satir.SonDoviz = yeniKod;
        // The result is null when there is no TL value or no rate for the new code; in that case
        // the amount box and Cevrim keep their old values.
        decimal? degeri = tlTutar is { } t
            ? ParaGosterimi.TlMi(yeniKod) ? t : (KurBul(yeniKod) is { } k ? ParaGosterimi.Cevir(t, k) : null)
            : null;
        if (tlTutar is { } tl && degeri is { } gosterim)
        {
            // Keeps the TL figure, the shown figure and their code together, so the row's
            // displayed amount stays tied to the TL amount it came from.
            satir.Cevrim = new Cevrim(tl, gosterim, yeniKod);
            satir.Tutar.Value = gosterim;
        }
        ToplamlariGoster();
    }

    /// <summary>Seçilen yöntemle bir ödeme satırı ekler; aynı yöntemden satır varsa o satıra geçer.
    /// <paramref name="tutar"/> verilmezse satıra kalan tutar yazılır.</summary>
    public void SatirEkle(OdemeYontemi yontem, decimal? tutar = null)
    {
        // Only one row is allowed per method. A second request focuses the existing amount and
        // ignores tutar.
        var mevcut = _satirlar.FirstOrDefault(s => s.Yontem == yontem);
        if (mevcut is not null)
        {
            mevcut.Tutar.Focus(); mevcut.Tutar.SelectAll();
            return;
        }
        // With no amount given, the row starts with the remaining balance (Kalan).
        var tamTutar = tutar ?? Kalan;
        var hesaplar = Secenekler(yontem, null);
        var hesap = new ComboBox { ItemsSource = hesaplar, DisplayMemberBinding = new Avalonia.Data.Binding("Ad"),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            PlaceholderText = Loc.Get(yontem == OdemeYontemi.Nakit ? "Tahsilat.KasaSec" : "Tahsilat.BankaSec") };
        // A cash row gets a till chosen by Tahsilat.NakitOnSecimi from the shift till, the form's
        // cash default and the user's default pay account. Missing values are passed as 0. A
        // non-cash row selects the account whose Uid matches VarsayilanBanka; if none matches,
        // nothing is selected.
        if (yontem == OdemeYontemi.Nakit && hesaplar.Count > 0)
        {
            long ortakKasaId = _kabuk?.Kullanici is { HasDefaultPayAccountId: true } u
                ? u.DefaultPayAccountId : 0;
            hesap.SelectedItem = Tahsilat.NakitOnSecimi(
                _kasalar, _kabuk?.Ayar.VardiyaKasaId ?? 0, _formAyari.VarsayilanNakit, ortakKasaId);
        }
        else if (yontem != OdemeYontemi.Nakit && _formAyari.VarsayilanBanka.Length > 0)
            hesap.SelectedItem = hesaplar.FirstOrDefault(h => h.Uid == _formAyari.VarsayilanBanka);
        SecenekleriDegistirDugmesiniKur(yontem);
        hesap.SelectionChanged += (_, _) => ToplamlariGoster();
        ComboBox? hes = null;
        GosterimKuru? kur = null;
        // The currency combo exists only when currency codes are loaded. First throws unless some
        // item's Tag equals _etkinDoviz, so the active code must be among DovizOgeleri.
        if (_dovizKodlari.Count > 0)
        {
            var ogeler = DovizOgeleri();
            hes = new ComboBox { ItemsSource = ogeler,
                SelectedItem = ogeler.First(o => o.Tag is string k
                    && string.Equals(k, _etkinDoviz, StringComparison.OrdinalIgnoreCase)),
                HorizontalAlignment = HorizontalAlignment.Stretch };
            kur = KurBul(_etkinDoviz);
        }
        // The box shows the amount in the active currency when a rate was found, and in TL
        // otherwise.
        var gosterim = kur is null ? tamTutar : ParaGosterimi.Cevir(tamTutar, kur);
        var tutarKutu = new TbMoneyBox { Value = gosterim, HorizontalAlignment = HorizontalAlignment.Stretch };
        tutarKutu.PropertyChanged += TutarDegisti;
        foreach (Control c in new Control[] { hesap, tutarKutu })
            c.Bind(HeightProperty, new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Size.ControlXL"));
        hesap.FontSize = 16; tutarKutu.FontSize = 20; tutarKutu.FontWeight = FontWeight.SemiBold;
        tutarKutu.Bind(TemplatedControl.FontFamilyProperty,
            new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Font.UI"));
        if (hes is not null)
        {
            hes.Bind(HeightProperty, new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Size.ControlXL"));
            hes.FontSize = 16; hes.FontWeight = FontWeight.SemiBold;
        }
        var sil = new Button { Content = new TbIcon { IconKey = "TrashCanOutline", Size = 20 }, Classes = { "satirSil" } };
        sil.Bind(TemplatedControl.ForegroundProperty,
            new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Brush.Danger"));
        ToolTip.SetTip(sil, Loc.Get("Tahsilat.SatirSil"));
        // The columns are label, account, amount, an optional 120-wide currency column, and
        // delete, so the delete button moves from column 3 to 4 when a currency combo exists.
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions(hes is null ? "140,*,200,48" : "140,*,200,120,48"),
            ColumnSpacing = 12,
        };
        // Any method other than Kart or Havale, Nakit included, gets the wallet icon and the
        // success brush.
        var (ikonAdi, ikonFirca) = yontem switch
        {
            OdemeYontemi.Kart => ("CreditCardOutline", "Tb.Brush.Info"),
            OdemeYontemi.Havale => ("OfficeBuildingOutline", "Tb.Brush.Warning"),
            _ => ("WalletOutline", "Tb.Brush.Success"),
        };
        var ikon = new TbIcon
        {
            IconKey = ikonAdi, Size = 20, VerticalAlignment = VerticalAlignment.Center,
        };
        ikon.Bind(TemplatedControl.ForegroundProperty,
            new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension(ikonFirca));
        var yazi = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8,
            Margin = new Thickness(6, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center,
            Children = { ikon, new TextBlock { Text = Loc.Get($"Tahsilat.{yontem}"), FontSize = 16, FontWeight = FontWeight.Bold,
                VerticalAlignment = VerticalAlignment.Center } } };
        Grid.SetColumn(hesap, 1); Grid.SetColumn(tutarKutu, 2);
        grid.Children.Add(yazi);
        grid.Children.Add(hesap);
        grid.Children.Add(tutarKutu);
        if (hes is not null) { Grid.SetColumn(hes, 3); grid.Children.Add(hes); }
        Grid.SetColumn(sil, hes is null ? 3 : 4); grid.Children.Add(sil);
        var kart = new Border { Child = grid, Classes = { "odemeSatiri" } };
        // SonDoviz starts as TL when there is no currency combo. Cevrim is set only when the
        // amount was converted.
        var satir = new Satir
        {
            Yontem = yontem, Govde = kart, Hesap = hesap, Tutar = tutarKutu, Doviz = hes,
            SonDoviz = hes is null ? "TL" : _etkinDoviz,
            Cevrim = kur is null ? null : new Cevrim(tamTutar, gosterim, _etkinDoviz),
        };
        // These handlers capture satir, so they are attached only after the row object exists.
        if (hes is not null) hes.SelectionChanged += (_, _) => DovizDegisti(satir);
        // Deleting removes the row from both the list and the panel, then refreshes the totals.
        sil.Click += (_, _) =>
        {
            _satirlar.Remove(satir);
            SatirPaneli.Children.Remove(kart);
            ToplamlariGoster();
        };
        _satirlar.Add(satir);
        SatirPaneli.Children.Add(kart);
        ToplamlariGoster();
        tutarKutu.Focus(); tutarKutu.SelectAll();
    }

    private void ToplamlariGoster()
    {
        // Totals are rebuilt from the current rows on every call; nothing is accumulated between
        // calls.
        var odemeler = Odemeler();
        OdenenText.Text = ParaGosterimi.TlBicim(Tahsilat.Odenen(odemeler));
        var paraUstu = Tahsilat.ParaUstu(_toplam, odemeler);
        var kalan = Tahsilat.Kalan(_toplam, odemeler);
        // In _cariliKip any change due is shown as overpayment, which TamamlaAsync rejects.
        // Otherwise a positive amount is shown as change. With no change due, the remaining amount
        // is labelled as debt to the account when Carili and as remaining when not.
        if (_cariliKip && paraUstu > 0)
        {
            KalanEtiket.Text = Loc.Get("Tahsilat.FazlaOdeme") + ":";
            KalanText.Text = ParaGosterimi.TlBicim(paraUstu);
        }
        else if (paraUstu > 0)
        {
            KalanEtiket.Text = Loc.Get("Tahsilat.ParaUstu") + ":";
            KalanText.Text = ParaGosterimi.TlBicim(paraUstu);
        }
        else
        {
            KalanEtiket.Text = Loc.Get(Carili ? "Tahsilat.CariyeBorc" : "Tahsilat.Kalan") + ":";
            KalanText.Text = ParaGosterimi.TlBicim(kalan);
        }
        // && binds tighter than ||, so the brush is red for overpayment in cari mode, or for a
        // positive remaining amount without Carili; otherwise it is green. For example, a
        // remaining 20 without Carili shows red, and with Carili it shows green as debt.
        var firca = paraUstu > 0 && _cariliKip || paraUstu <= 0 && kalan > 0 && !Carili
            ? "Tb.Brush.Danger" : "Tb.Brush.Success";
        KalanEtiket.Bind(TextBlock.ForegroundProperty, new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension(firca));
        KalanText.Bind(TextBlock.ForegroundProperty, new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension(firca));
    }

    public async Task TamamlaAsync()
    {
        var odemeler = Odemeler();
        // The checks run in order: unpaid balance without Carili, overpayment in cari mode,
        // non-cash excess, and a positive row with no account. The first failing check warns and
        // returns before anything is saved.
        if (Kalan > 0 && !Carili)
        {
            HataBandi.Show(Loc.Format("Tahsilat.EksikMusteriSec", FisVerisi.Para(Kalan)), MessageSeverity.Warning);
            return;
        }

        if (_cariliKip && Tahsilat.Odenen(odemeler) > _toplam)      // cari + fazla ödeme yok
        {
            // The excess is rounded with SepetHesap.Yuvarla before it is shown.
            HataBandi.Show(Loc.Format("Tahsilat.MusteriFazla", FisVerisi.Para(SepetHesap.Yuvarla(Tahsilat.Odenen(odemeler) - _toplam))), MessageSeverity.Warning);
            return;
        }
        var nakitDisiFazla = Tahsilat.NakitDisiFazla(_toplam, odemeler);
        if (nakitDisiFazla > 0)
        {
            HataBandi.Show(Loc.Format("Tahsilat.KartFazla", FisVerisi.Para(nakitDisiFazla)), MessageSeverity.Warning);
            return;
        }
        if (_satirlar.Any(s => s.Tutar.Value is > 0 && s.Hesap.SelectedItem is null))
        {
            HataBandi.Show(Loc.Get("Tahsilat.HesapYok"), MessageSeverity.Warning);
            return;
        }
        // Without a shell, completion does nothing and shows no message.
        if (_kabuk is null) return;
        Mesgul.Message = Loc.Get("Tahsilat.Kaydediliyor");
        Mesgul.IsBusy = true; // pencere kapanana kadar bir daha basılmasın
        // OK and cancel stay disabled until the finally block re-enables them.
        IsOKEnabled = false; IptalDugmesiniAc(false);
        try
        {
            var yer = _kabuk.Tamamlayici();
            // Stage messages arrive through a post to the UI thread and apply only while the busy
            // overlay is up, so a late message cannot change the text after completion.
            yer.AsamaDegisti = m => Avalonia.Threading.Dispatcher.UIThread.Post(
                () => { if (Mesgul.IsBusy) Mesgul.Message = m; });
            yer.FisBas = FisBasKutu.IsChecked ?? false; yer.Alici = Alici(); yer.Aciklama = _aciklama.Text ?? "";
            yer.Faturali = Faturali; yer.DegisimFisiBas = DegisimFisiBas;
            yer.PersonelId = PersonelId;      // Tahsilatı alan personel (tahsilatı atar)
            SatisTamamlamaSonucu sonuc;
            // In an exchange, the basket whose Iade is true becomes the return side. Each basket
            // is passed with its own TahsilatAnahtari.
            if (_degisimEsi is not null)
            {
                (SatisSepeti iadeSepeti, SatisSepeti satisSepeti) = _sepet.Iade ? (_sepet, _degisimEsi) : (_degisimEsi, _sepet);
                // Değişimde de nakit hesabı ön seçilir.
                long ortakKasaId = _kabuk!.Kullanici is { HasDefaultPayAccountId: true } u ? u.DefaultPayAccountId : 0;
                yer.NakitHesap = Tahsilat.NakitOnSecimi(_kasalar, _kabuk.Ayar.VardiyaKasaId, _formAyari.VarsayilanNakit, ortakKasaId);
                sonuc = await yer.DegisimTamamlaAsync(iadeSepeti, satisSepeti, odemeler,
                    iadeSepeti.TahsilatAnahtari, satisSepeti.TahsilatAnahtari);
            }
            else
                sonuc = await yer.TamamlaAsync(_sepet, odemeler, _sepet.TahsilatAnahtari);
            // On a failed result the error is shown and the method returns, and finally unlocks
            // the window for another try.
            if (!sonuc.Basarili)
            {
                HataBandi.Show(sonuc.Hata ?? Loc.Get("Tahsilat.Hata"), MessageSeverity.Error); return;
            }
            // Busy is cleared before Accept, so the window closes without the overlay.
            Sonuc = sonuc; _tamamlandi = true;
            Mesgul.IsBusy = false;
            Accept();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            var baskiYazildi = _sepet.BasilmisFis is not null || _degisimEsi?.BasilmisFis is not null;
            HataBandi.Show(Loc.Get("Tahsilat.Hata") + " " + ex.Message
                + (baskiYazildi ? " " + Loc.Get("Tahsilat.FisBasildiYenidenDene") : ""), MessageSeverity.Error);

        }
        finally { Mesgul.IsBusy = false; IsOKEnabled = true; IptalDugmesiniAc(true); }
    }

    // Kayıt sürerken kilitlenebilmesi için şablondaki iptal düğmesi tutulur.
    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
        // If the template has no PART_Cancel, the field stays null and IptalDugmesiniAc does
        // nothing.
        _iptalDugmesi = e.NameScope.Find<Button>("PART_Cancel");
    }

    private void IptalDugmesiniAc(bool acik)
    {
        if (_iptalDugmesi is not null) _iptalDugmesi.IsEnabled = acik;
    }

    internal Button? IptalDugmesi => _iptalDugmesi;

    private async Task FormAyariniAcAsync()
    {
        // The settings dialog cannot open during saving. Cancelling it leaves the accounts
        // unchanged.
        if (Mesgul.IsBusy) return;
        var d = new TahsilatFormAyariDialog(_kabuk!);
        if (!await d.ShowDialogAsync(this)) return;
        HesapKutulariniTazele(d.Ayar);
        HataBandi.Show(Loc.Get("TahsilatFormAyari.Kaydedildi"), MessageSeverity.Success);
    }

    /// <summary>Kullanıcı tercihini güncel havuzu yeniden süzerek uygular: açık pencere kapanmaz.</summary>
    private void HesapKutulariniTazele(TahsilatFormAyari ayar)
    {
        // The short lists are rebuilt from the full pools, and each open row keeps its current
        // account even if the new settings filter it out.
        _formAyari = ayar;
        _kasalar = TahsilatFormAyari.KisaListe(_tumKasalar, ayar.NakitHesaplar, h => h.Uid);
        _bankalar = TahsilatFormAyari.KisaListe(_tumBankalar, ayar.BankaHesaplar, h => h.Uid);
        foreach (var s in _satirlar)
        {
            var secili = s.Hesap.SelectedItem as HesapOzeti;
            s.Hesap.ItemsSource = Secenekler(s.Yontem, secili);
            s.Hesap.SelectedItem = secili;
        }
    }

    /// <summary>
    /// Returns the method's short list, with the selected account appended when its Uid is missing.
    /// For example, a till removed from the settings still appears in a row that uses it.
    /// </summary>
    private IReadOnlyList<HesapOzeti> Secenekler(OdemeYontemi yontem, HesapOzeti? secili)
    {
        var kisa = yontem == OdemeYontemi.Nakit ? _kasalar : _bankalar;
        return secili is null || kisa.Any(h => h.Uid == secili.Uid)
            ? kisa
            : kisa.Concat(new[] { secili }).ToArray();
    }

    /// <summary>
    /// Invoicing is enabled only for a plain sale. The tooltip gives the reason: return or
    /// exchange.
    /// </summary>
    private void FaturaliKutusunuKur()
    {
        var acik = FaturaliMumkun;
        FaturaliKutu.IsEnabled = acik;
        ToolTip.SetTip(FaturaliKutu, Loc.Get(acik ? "Tahsilat.Faturali.Ipucu"
            : _sepet.Iade ? "Tahsilat.Faturali.IadeYok" : "Tahsilat.Faturali.DegisimYok"));
        FaturaliKutu.IsCheckedChanged += (_, _) =>
        {
            // Faturalı seçilince fiş bilgileri açılır.
            if (FaturaliKutu.IsChecked == true) FisBilgileriAcik = true;
        };
    }

    /// <summary>
    /// Faturali also requires FaturaliMumkun, so a checked box is ignored for returns and
    /// exchanges. DegisimFisiBas is never true for a return basket.
    /// </summary>
    public bool FaturaliMumkun => !_sepet.Iade && _degisimEsi is null;
    public bool Faturali => FaturaliMumkun && FaturaliKutu.IsChecked == true;
    public bool DegisimFisiBas => !_sepet.Iade && DegisimFisiKutu.IsChecked == true;
}
