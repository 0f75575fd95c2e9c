/*
 * Shows the login form, fills it from the shell's saved settings and hands a successful login
 * result back to the caller. The constructor builds the brand panel from MarkaKimligi, loads the
 * remembered username and password, then wires the events. When the window opens, server settings
 * are requested first if none are set. GirisAsync checks the input, calls the shell's
 * GirisYapAsync, asks for a password change when one is required, and saves the remember choices.
 * It then sets SonSonuc and raises GirisBasarili. Loading, username edits and failed logins share
 * the _hatirlananSifre field.
 */
using Avalonia;
using Avalonia.Controls;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.Bilesenler;
using NorsaVio.Uygulama.Sunucu;
using NorsaVio.Uygulama.Tema;
using Avalonia.Layout;
using Avalonia.Media;

namespace NorsaVio;

/// <summary>
/// Açılış ekranı. XAML iki sütunluk düzenin iskeletidir; çalışma anındaki
/// marka ve sunucu bilgisiyle dolum kabuktan gelir.
/// </summary>
public partial class GirisPenceresi : Window
{
    /// <summary>
    /// Null when the parameterless constructor is used; the remember options then fall back to
    /// defaults and GirisAsync stops after the field check.
    /// </summary>
    readonly Kabuk? _kabuk;
    /// <summary>
    /// The stored password loaded for _hatirlananKullanici. It is non-null only from loading until
    /// the username changes or a login attempt ends.
    /// </summary>
    string? _hatirlananSifre;
    string _hatirlananKullanici = "";

    public GirisPenceresi() : this(null)
    {
    }

    public GirisPenceresi(Kabuk? kabuk)
    {
        _kabuk = kabuk;
        InitializeComponent();
        MarkaPaneliniKur(MarkaKimligi.Oku());
        HatirlananlariYukle();
        // Wired after HatirlananlariYukle, so setting the boxes during loading does not trigger
        // the handler; loading calls HatirlaKutulariniYaz itself instead.
        KullaniciHatirlaKutu.IsCheckedChanged += (_, _) => HatirlaKutulariniYaz();
        // The comparison trims and ignores case, so with a stored user "ayse", typing "AYSE "
        // keeps the hidden password, while "ays" clears it.
        KullaniciKutu.PropertyChanged += (_, e) =>
        {
            // Kullanıcı adı, şifresi saklı olan hesaptan farklı bir değere
            // döndüğünde gizli şifreyi temizle — aksi hâlde yanlış kombinasyon
            // gönderilir.
            if (e.Property == TextBox.TextProperty && _hatirlananSifre is not null
                && !string.Equals(KullaniciKutu.Text?.Trim() ?? "", _hatirlananKullanici,
                    StringComparison.OrdinalIgnoreCase))
            {
                _hatirlananSifre = null;
                SifreKutu.Text = "";
            }
        };
        SunucuGoster();
        AyarDugme.Click += async (_, _) => await SunucuAyarlariAsync();
        GirisDugme.Click += async (_, _) => await GirisAsync();
        SifreAlani.BaglantiTiklandi += () =>
            HataBandi.Show(Loc.Get("Giris.SifremiUnuttumBilgi"), MessageSeverity.Info);

        // Focus goes to the login button when a password was filled in, otherwise to the password
        // box if a username exists, else to the username box.
        Opened += async (_, _) =>
        {
            // İlk açılışta sunucu tanımlı değilse doğrudan sunucu ayarları sorulur.
            if (_kabuk is not null && !_kabuk.Ayar.SunucuAyarliMi)
            {
                await SunucuAyarlariAsync();
            }

            // Hatırlanan şifre doluysa odak doğrudan giriş düğmesine verilir.
            if (_hatirlananSifre is not null)
                GirisDugme.Focus();
            else
                (KullaniciKutu.Text?.Length > 0 ? (Control)SifreKutu : KullaniciKutu).Focus();
        };
    }

    void HatirlananlariYukle()
    {
        var ayar = _kabuk?.Ayar;
        // With no settings, remembering the user defaults to on, and the password can only be
        // remembered if the user is.
        var hatirla = ayar?.KullaniciHatirla ?? true;
        KullaniciHatirlaKutu.IsChecked = hatirla;
        SifreHatirlaKutu.IsChecked = hatirla && (ayar?.SifreHatirla ?? false);
        KullaniciKutu.Text = hatirla ? (ayar?.SonKullanici ?? "") : "";
        _hatirlananKullanici = (KullaniciKutu.Text ?? "").Trim();
        // The stored password is only looked up for a non-empty username.
        _hatirlananSifre = _hatirlananKullanici.Length > 0
            ? _kabuk?.HatirlananSifre(_hatirlananKullanici) : null;
        if (_hatirlananSifre is not null)
            SifreKutu.Text = _hatirlananSifre;
        HatirlaKutulariniYaz();
    }

    /// Şifre, kullanıcı hatırlanmadan saklanamaz; şifre kutusu duruma göre
    /// kilitlenir ve ipucu nedeni açıklayacak şekilde yazılır.
    void HatirlaKutulariniYaz()
    {
        // Unchecking the user box also unchecks and locks the password box, so a password is never
        // saved without its user.
        var kullanici = KullaniciHatirlaKutu.IsChecked == true;
        if (!kullanici)
            SifreHatirlaKutu.IsChecked = false;
        SifreHatirlaKutu.IsEnabled = kullanici;
        ToolTip.SetTip(SifreHatirlaKutu, Loc.Get(kullanici
            ? "Giris.SifreHatirlaIpucu" : "Giris.SifreHatirlaKapali"));
    }

    public TextBox KullaniciKutu => KullaniciAlani.Metin;
    public TextBox SifreKutu => SifreAlani.Metin;
    /// <summary>
    /// When set, this replaces the built-in SifreDegistirDialog; it must return true only if the
    /// password was changed.
    /// </summary>
    internal System.Func<Task<bool>>? SifreDegistirmeSorusu { get; set; }

    /// Başarılı girişten sonra (şifre değiştirildiyse değiştirme işareti
    /// kaldırılmış hâliyle) dolan son yanıt. Dinleyici çağrıldığı anda hazır olur.
    public GirisSonucu? SonSonuc { get; private set; }

    /// <summary>
    /// Raised only after the remember choices are written and SonSonuc is set.
    /// </summary>
    public event Action<GirisSonucu>? GirisBasarili;

    /// Marka kimliğini çalışma anındaki dolum noktalarına işler.
    void MarkaPaneliniKur(MarkaKimligi marka)
    {
        var giris = marka.Giris;

        UstSeritText.Text = giris.UstSerit;
        UstSeritText.IsVisible = giris.UstSerit.Length > 0;

        MarkaPaneli.SloganYaz(SloganText, giris.SloganMetin, giris.SloganVurgu);

        AciklamaText.Text = giris.Aciklama;
        AciklamaText.IsVisible = giris.Aciklama.Length > 0;

        KutuPaneli.Children.Clear();
        // Each brand box shows its value in large white text with its label beneath.
        foreach (var k in giris.Kutular)
        {
            KutuPaneli.Children.Add(new StackPanel
            {
                Children =
                {
                    new TextBlock
                    {
                        Text = k.Deger, FontSize = 22, FontWeight = FontWeight.Bold,
                        Foreground = Brushes.White
                    },
                    new TextBlock { Text = k.Etiket, FontSize = 11, Margin = new Thickness(0, 2, 0, 0), Foreground = MarkaPaneli.SolukYazi }
                }
            });
        }
    }

    /// Sağ üstteki küçük sunucu satırını en güncel ayara göre yazar.
    void SunucuGoster()
    {
        var ayar = _kabuk?.Ayar;
        // Shows "FirmaKodu @ SunucuAdresi" only when a server is set, otherwise a localized "no
        // server" text.
        SunucuText.Text = ayar is not null && ayar.SunucuAyarliMi
            ? ayar.FirmaKodu + " @ " + ayar.SunucuAdresi
            : Loc.Get("Durum.SunucuYok");
    }

    /// Sunucu ayarları penceresini açar; onaylanırsa sunucu satırı yenilenir
    /// ve hata bandı kapanır.
    public async Task SunucuAyarlariAsync()
    {
        var dialog = new SunucuAyarlariDialog(_kabuk);
        // A cancelled dialog leaves the server line and message bar as they were.
        if (await dialog.ShowDialogAsync(this))
        {
            SunucuGoster();
            HataBandi.IsOpen = false;
        }
    }

    public async Task GirisAsync()
    {
        var kullanici = (KullaniciKutu.Text ?? "").Trim();
        var sifre = SifreKutu.Text ?? "";

        // The username is trimmed but the password is taken exactly as typed.
        if (kullanici.Length == 0 || sifre.Length == 0)
        {
            HataBandi.Show(Loc.Get("Giris.Alanlar"), MessageSeverity.Warning);
            return;
        }

        if (_kabuk is null) return;
        if (!_kabuk.Ayar.SunucuAyarliMi)
        {
            HataBandi.Show(Loc.Get("Giris.SunucuAyarlanmadi"), MessageSeverity.Warning);
            return;
        }

        // The busy overlay and disabled button block a second attempt while one is running;
        // finally restores both.
        Mesgul.IsBusy = true;
        GirisDugme.IsEnabled = false;
        try
        {
            var hatirlanacak = sifre;
            var sonuc = await _kabuk.GirisYapAsync(kullanici, sifre);

            // Şifresi değişmesi gereken hesapta önce şifre değiştirme sorulur;
            // vazgeçilirse oturum kapatılır.
            if (sonuc.SifreDegismeli)
            {
                // The overlay is removed so the password-change dialog can be used.
                Mesgul.IsBusy = false;
                if (!await (SifreDegistirmeSorusu ?? (() =>
                        new SifreDegistirDialog(_kabuk, true).ShowDialogAsync(this)))())
                {
                    // Declining the change logs the session out again, so no login that still
                    // needs a new password stays open.
                    await _kabuk.CikisAsync();
                    HataBandi.Show(Loc.Get("Giris.SifreDegismeli"), MessageSeverity.Warning);
                    return;
                }
                sonuc = sonuc with { SifreDegismeli = false };
                // The typed password is now outdated, so it is not handed over for remembering.
                hatirlanacak = null;
            }

            _kabuk.HatirlamayiYaz(kullanici, hatirlanacak,
                KullaniciHatirlaKutu.IsChecked == true,
                SifreHatirlaKutu.IsChecked == true);
            SonSonuc = sonuc;
            // An offline login still succeeds; the bar only informs.
            if (sonuc.Cevrimdisi)
            {
                HataBandi.Show(Loc.Get("Giris.Cevrimdisi"), MessageSeverity.Info);
            }
            GirisBasarili?.Invoke(sonuc);
        }
        catch (Exception ex) when (AgHatasi.Mi(ex))
        {
            HataBandi.Show(Loc.Get("Giris.CevrimdisiYok"), MessageSeverity.Error);
        }
        catch (TicariHatasi ex)
        {
            // Hatırlanan şifre kalıcı olarak reddedildiyse unutulur.
            if (!ex.Gecici && _hatirlananSifre is not null && sifre == _hatirlananSifre)
            {
                _kabuk.HatirlananSifreyiUnut();
                _hatirlananSifre = null;
            }
            HataBandi.Show(ex.Message, MessageSeverity.Error);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Unexpected errors are logged and shown, while OutOfMemoryException is not caught.
            HataKaydi.Yakala(ex);
            HataBandi.Show(ex.Message, MessageSeverity.Error);
        }
        finally
        {
            Mesgul.IsBusy = false;
            GirisDugme.IsEnabled = true;
            // Every attempt, successful or not, clears the password box and the stored copy, so
            // the next try needs the password typed again.
            SifreKutu.Text = "";
            _hatirlananSifre = null;
        }
    }
}
