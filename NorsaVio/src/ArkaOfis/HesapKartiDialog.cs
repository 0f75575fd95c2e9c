/*
 * Edits one account card. Kart builds an updated copy of the loaded card from the inputs, turning
 * null texts into empty strings, and KaydetAsync sends that copy. Kapaniyor intercepts every
 * accept (Kaydet), cancels it and starts a save, so the window only closes accepted once a save
 * has succeeded; İptal closes it without saving.
 */
using System.ComponentModel;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls;
using NorsaVio.Uygulama.ArkaOfis;

namespace NorsaVio.ArkaOfis;

/// <summary>Tek hesabın ekleme/düzenleme penceresi.</summary>
/// <remarks>
/// Kaydet → <c>HesapKaydetAsync</c>; başarıda pencere kapanıyor.
/// </remarks>
public sealed class HesapKartiDialog : ArkaOfisDialog
{
    private readonly int _tip;
    private readonly HesapKarti _kart;
    private readonly TextBox _kod;
    private readonly TextBox _ad;
    private readonly TextBox _grup;
    private readonly TextBox _iban;
    private readonly TextBox _aciklama;
    private readonly CheckBox _aktif;
    private bool _kaydedildi;

    /// <summary><paramref name="tip"/>: 1 kasa, 2 banka; <paramref name="kart"/> boş (Uid'siz) ise yeni hesap.</summary>
    public HesapKartiDialog(Kabuk kabuk, int tip, HesapKarti kart)
        : base(kabuk, tip == 1 ? "HesapKarti.Baslik.Kasa" : "HesapKarti.Baslik.Banka", 520, 520)
    {
        ArgumentNullException.ThrowIfNull(kart);
        _tip = tip;
        _kart = kart;
        _kod = new TextBox { Text = kart.Kod };
        _ad = new TextBox { Text = kart.Ad };
        _grup = new TextBox { Text = kart.Grup };
        _iban = new TextBox { Text = kart.Iban, PlaceholderText = "TR00 0000 0000 0000 0000 0000 00" };
        _aciklama = new TextBox { Text = kart.Aciklama, AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, MinHeight = 56 };
        _aktif = new CheckBox { Content = BilesenSeti.Controls.Localization.Loc.Get("Hesaplar.Aktif"), IsChecked = kart.Aktif };
        var alanlar = Sutun(Alan("Hesaplar.Sutun.Kod", _kod, true), Alan("Hesaplar.Sutun.Ad", _ad, true),
            Alan("Hesaplar.Sutun.Grup", _grup), Alan("HesapKarti.Iban", _iban), Alan("Hesaplar.Sutun.Aciklama", _aciklama), _aktif);
        // A cash drawer has no IBAN; the field is shown for bank accounts only.
        alanlar.Children[3].IsVisible = tip != 1;
        Govde.Content = new ScrollViewer { Content = alanlar };
        Buttons = DialogButtons.OKCancel;
        OKText = BilesenSeti.Controls.Localization.Loc.Get("Common.Save");
        Accepting += Kapaniyor;
        Opened += Acildi;
    }

    /// <summary>Düzenlenen alanlardan güncel kart.</summary>
    public HesapKarti Kart() => _kart with
    {
        Kod = _kod.Text ?? "",
        Ad = _ad.Text ?? "",
        Grup = _grup.Text ?? "",
        Iban = _iban.Text ?? "",
        Aciklama = _aciklama.Text ?? "",
        Aktif = _aktif.IsChecked == true,
    };

    private async Task KaydetAsync()
    {
        // A second call after a successful save, or one made while offline, does nothing; one made
        // while a save is still running is refused by TekYazimAsync.
        if (_kaydedildi || !CevrimiciMi()) return;
        HesapKarti simdiki = Kart();
        if (!await TekYazimAsync(() => Islemler!.HesapKaydetAsync(_tip, simdiki.Uid, simdiki.Girdi()))) return;
        // Set before Accept so that if the window closes, Kapaniyor lets the close go through
        // instead of cancelling it and saving again.
        _kaydedildi = true;
        Accept();
    }

    private void Kapaniyor(object? sender, CancelEventArgs e)
    {
        if (_kaydedildi) return;
        // The accept is always held back until a save succeeds.
        e.Cancel = true;
        _ = KaydetAsync();
    }

    /// <summary>
    /// A new card has an empty Uid, so focus starts on the code box; an existing card starts on the
    /// name box.
    /// </summary>
    private void Acildi(object? sender, System.EventArgs e) => (_kart.Uid.Length == 0 ? _kod : _ad).Focus();
}
