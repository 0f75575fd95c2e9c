/*
 * Edits one account card. Kart builds an updated copy of the loaded card from the inputs, turning
 * null texts into empty strings, and KaydetAsync sends that copy. Kapaniyor intercepts every
 * close, cancels it and starts a save, so the window only closes once a save has succeeded.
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
        // A second call after a successful save, or one made while offline, does nothing.
        if (_kaydedildi || !CevrimiciMi()) return;
        HesapKarti simdiki = Kart();
        if (!await CalistirAsync(() => Islemler!.HesapKaydetAsync(_tip, simdiki.Uid, simdiki.Girdi()))) return;
        // Set before Accept so that if the window closes, Kapaniyor lets the close go through
        // instead of cancelling it and saving again.
        _kaydedildi = true;
        Accept();
    }

    private void Kapaniyor(object? sender, CancelEventArgs e)
    {
        if (_kaydedildi) return;
        // The close is always held back until a save succeeds.
        e.Cancel = true;
        _ = KaydetAsync();
    }

    /// <summary>
    /// A new card has an empty Uid, so focus starts on the code box; an existing card starts on the
    /// name box.
    /// </summary>
    private void Acildi(object? sender, System.EventArgs e) => (_kart.Uid.Length == 0 ? _kod : _ad).Focus();
}
