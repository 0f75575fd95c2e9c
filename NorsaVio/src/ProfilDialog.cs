/*
 * Loads the signed-in user's profile card from the server when the window opens and shows user
 * name, role and last login as read-only text. Name, e-mail and mobile phone can be edited and
 * saved back. Pressing OK does not close the window at once: the Accepting handler cancels the
 * close and starts KaydetAsync, which sets _bitti and calls Accept() again only after the server
 * returns the saved card. Loading and saving both first check that the profile service is
 * reachable, and otherwise show a warning band. The password is changed in a nested dialog opened
 * from the footer button.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Avalonia.Controls;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.ArkaOfis;
using NorsaVio.Uygulama.ArkaOfis;

namespace NorsaVio;

/// <summary>Profil bilgileri — sunucudaki kullanıcı kartı. Ad soyad, e-posta ve cep telefonu kaydedilir; şifre ayrı
/// `SifreDegistirDialog` ile değiştirilir. Sunucuya ulaşılamıyorsa uyarı bandı gösterilir. <i>Avalonia sürümü.</i></summary>
public sealed class ProfilDialog : ArkaOfisDialog
{
    public ProfilDialog(Kabuk kabuk) : base(kabuk, "Profil.Baslik", 480, 470)
    {
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");
        Description = Loc.Get("Profil.Aciklama");
        Govde.Content = Sutun(Alan("Giris.Kullanici", _kullaniciAdi), Alan("Kullanici.Rol", _rol),
            Alan("Profil.SonGiris", _sonGiris), Alan("Kullanici.AdSoyad", _adSoyad, true),
            Alan("Musteri.Email", _email), Alan("Kullanici.CepTel", _cepTel));
        FooterContent = Dugme("Cmd.SifreDegistir", SifreDegistirAsync);
        // The first OK press is cancelled and turned into an asynchronous save; once KaydetAsync
        // has set _bitti, the repeated Accept() passes through this handler and the dialog closes.
        Accepting += (_, e) => { if (_bitti) return; e.Cancel = true; _ = KaydetAsync(); };
        // Pencere açılınca yükle — ağ çağrısı async, UI bloklanmaz.
        Opened += (_, _) => { _ = YukleAsync(); };
    }

    /// <summary>Kaydedilen profil.</summary>
    public ProfilKarti? Sonuc { get; private set; }

    /// <summary>Kayıt tamamlandı; Accepting artık kesilmez.</summary>
    private bool _bitti;
    /// <summary>
    /// Stays null until a load succeeds; KaydetAsync returns without saving while it is null, so OK
    /// does nothing if the profile never loaded.
    /// </summary>
    private ProfilKarti? _kart;

    private readonly TextBlock _kullaniciAdi = new();
    private readonly TextBlock _rol = new();
    private readonly TextBlock _sonGiris = new();
    private readonly TextBox _adSoyad = new();
    private readonly TextBox _email = new();
    private readonly TextBox _cepTel = new();

    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";
    internal string KullaniciAdiMetni => _kullaniciAdi.Text ?? "";

    internal void Doldur(string adSoyad, string email, string cepTel)
    {
        _adSoyad.Text = adSoyad;
        _email.Text = email;
        _cepTel.Text = cepTel;
    }

    private bool Erisilebilir()
    {
        // A null Kabuk counts as unreachable, because the null-conditional comparison then yields
        // false.
        if (Kabuk?.ProfilErisilebilir == true) return true;
        Band.Show(Loc.Get("ArkaOfis.Cevrimdisi"), MessageSeverity.Warning);
        return false;
    }

    internal async Task YukleAsync()
    {
        if (!Erisilebilir()) return;
        // When CalistirAsync returns false, the fields keep their current text and focus is not
        // moved.
        if (!await CalistirAsync(async () => _kart = await Kabuk!.ProfilGetirAsync())) return;
        var k = _kart!;
        _kullaniciAdi.Text = k.KullaniciAdi;
        _rol.Text = Rol.Ad(k.Rol);
        // Formatted as day.month.year and 24-hour hour:minute with the tr-TR culture; a card with
        // no last login shows a dash.
        _sonGiris.Text = k.SonGiris?.ToString("dd.MM.yyyy HH:mm", CultureInfo.GetCultureInfo("tr-TR")) ?? "—";
        Doldur(k.AdSoyad, k.Email, k.CepTel);
        _adSoyad.Focus();
    }

    private async Task KaydetAsync()
    {
        if (_kart is null || !Erisilebilir()) return;
        // The record copy keeps every other field of the loaded card, such as user name and role,
        // and replaces only the three edited values, sending null box text as empty strings.
        var istenen = _kart with { AdSoyad = _adSoyad.Text ?? "", Email = _email.Text ?? "", CepTel = _cepTel.Text ?? "" };
        ProfilKarti? kayit = null;
        if (!await CalistirAsync(async () => kayit = await Kabuk!.ProfilKaydetAsync(istenen))) return;
        // Sonuc takes the server's reply rather than the requested copy, and _bitti must be set
        // before Accept() or the handler would cancel again.
        Sonuc = kayit;
        _bitti = true;
        Accept();
    }

    /// <summary>Şifre değiştirme diyaloğunu açar; başarılıysa bantta bildirir.</summary>
    private async Task SifreDegistirAsync()
    {
        if (Kabuk is null) return;
        if (await new SifreDegistirDialog(Kabuk, false).ShowDialogAsync(this))
            Band.Show(Loc.Get("Sifre.Degisti"), MessageSeverity.Success);
    }
}
