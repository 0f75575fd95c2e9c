/*
 * Collects the old, new and repeated password, checks them locally with SifreKurali, then asks the
 * server through Kabuk to change the password. As in the profile dialog, the Accepting handler
 * cancels the first OK and runs KaydetAsync, which sets _bitti and calls Accept() only after a
 * successful change. In forced mode only OK is offered, and the footer button closes the dialog
 * without saving.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Avalonia.Controls;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.ArkaOfis;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio;

/// <summary>Şifre değiştirme diyaloğu. Kural `SifreKurali` ile denetlenir; zorunlu kipte iptal yerine oturumu kapatma
/// düğmesi bulunur.
/// <i>Avalonia sürümü.</i></summary>
public sealed class SifreDegistirDialog : ArkaOfisDialog
{
    public SifreDegistirDialog(Kabuk kabuk, bool zorunlu) : base(kabuk, "Sifre.Baslik", 440, 400)
    {
        _eski = new TextBox { PasswordChar = '●' };
        _yeni = new TextBox { PasswordChar = '●' };
        _tekrar = new TextBox { PasswordChar = '●' };
        Zorunlu = zorunlu;
        Buttons = zorunlu ? DialogButtons.OK : DialogButtons.OKCancel;
        OKText = Loc.Get("Sifre.Degistir");
        Description = Loc.Get(zorunlu ? "Sifre.ZorunluAciklama" : "Sifre.Aciklama");
        _eski.PlaceholderText = Loc.Get(zorunlu ? "Sifre.EskiIpucuZorunlu" : "Sifre.EskiIpucu");
        // The hint is formatted with the number 8, while the real check is done in SifreKurali.
        _yeni.PlaceholderText = Loc.Format("Sifre.YeniIpucu", 8);
        Govde.Content = Sutun(
            Alan("Sifre.Eski", _eski, true), Alan("Sifre.Yeni", _yeni, true), Alan("Sifre.Tekrar", _tekrar, true));
        // Dismiss closes the dialog without going through the save path.
        if (zorunlu) FooterContent = Dugme("Sifre.OturumuKapat", () => { Dismiss(); return System.Threading.Tasks.Task.CompletedTask; });
        // Enter in the last box submits the form through TryAccept.
        _tekrar.KeyDown += (_, e) => { if (e.Key == Avalonia.Input.Key.Enter) TryAccept(); };
        Accepting += (_, e) => { if (_bitti) return; e.Cancel = true; _ = KaydetAsync(); };
        // Açılışta çevrimdışıysa uyar; imleç eski şifre alanına.
        Opened += (_, _) => {
            // The property pattern fails for a null Kabuk, so no offline warning is shown then.
            if (Kabuk is { SifreDegistirilebilir: false })
                Band.Show(Loc.Get("ArkaOfis.Cevrimdisi"), MessageSeverity.Warning);
            _eski.Focus();
        };
    }

    /// <summary>Şifre değişikliği zorunlu; iptal düğmesi yok.</summary>
    public bool Zorunlu { get; }

    private readonly TextBox _eski;
    private readonly TextBox _yeni;
    private readonly TextBox _tekrar;

    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";
    internal void Doldur(string eski, string yeni, string tekrar)
    {
        _eski.Text = eski;
        _yeni.Text = yeni;
        _tekrar.Text = tekrar;
    }

    private async Task KaydetAsync()
    {
        if (Kabuk is null) return;
        // Rule failures arrive as ArgumentException; the message is logged and shown in the band,
        // and the server is not contacted.
        try { SifreKurali.Denetle(_eski.Text, _yeni.Text, _tekrar.Text); }
        catch (ArgumentException ex) { HataKaydi.Yakala(ex); Band.Show(ex.Message, MessageSeverity.Warning); return; }
        // Checked after validation, so input mistakes are reported even while offline.
        if (!Kabuk.SifreDegistirilebilir)
        {
            Band.Show(Loc.Get("ArkaOfis.Cevrimdisi"), MessageSeverity.Warning);
            return;
        }
        var ok = await CalistirAsync(() => Kabuk.SifreDegistirAsync(_eski.Text, _yeni.Text));
        // The old password is cleared after every server attempt. On failure focus returns there
        // and the new entries are kept, so only the old one must be retyped.
        _eski.Text = "";
        if (!ok) { _eski.Focus(); return; }
        // On success the remaining boxes are emptied before the dialog closes.
        _yeni.Text = _tekrar.Text = "";
        _bitti = true;
        Accept();
    }

    private bool _bitti;
}
