/*
 * Builds and saves a staff user card from form controls, both for new accounts (the card's Mevcut
 * is null) and for edits of an existing one. When the window opens, Acildi starts
 * SecenekleriYukleAsync, which fills the store, personnel and permission lists from the server.
 * Permission checkboxes write straight into two code sets, and Kart() later copies those sets. An
 * accept is cancelled by Kabul and turned into KaydetAsync, which sends one create or update call.
 * Only on success does it mark the card saved and call Accept again, so that close goes through.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Sunucu;
using System.ComponentModel;
using System.Globalization;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>Kullanıcı kartı (yeni veya düzenleme): hesap bilgisi + rol + mağaza + SATIŞA_YANSIT
/// personeli + varsayılan kasa + izinler. Kaydet tek RPC
/// (KullaniciOlustur/KullaniciGuncelle).</summary>
public sealed class KullaniciKartiDialog : ArkaOfisDialog
{
    /// <summary>
    /// Starting card; its Mevcut, MagazaId, PersonelId and VarsayilanKasaId seed the selections and
    /// serve as fallbacks in Kart(), and fields not on the form are carried over from it by the
    /// with expression.
    /// </summary>
    private readonly KullaniciKarti _kart;

    private readonly TextBox _kullanici;
    private readonly TextBox _adSoyad;
    private readonly TextBox _email;
    private readonly TextBox _sifre;
    private readonly TextBox _cepTel;
    private readonly TextBox _telegram;
    private readonly ComboBox _rol;
    private readonly ComboBox _magaza;
    private readonly ComboBox _personel;
    private readonly ComboBox _kasa;
    private readonly CheckBox _aktif;
    private readonly StackPanel _yetkiPaneli;
    /// <summary>
    /// Granted permission codes; checkbox handlers add and remove entries here, and the checked
    /// states are rebuilt from this set whenever the panel is redrawn.
    /// </summary>
    private readonly HashSet<string> _yetkiler;
    /// <summary>
    /// Codes that should prompt for a reason; stays a subset of _yetkiler because unchecking a
    /// permission also removes its code here.
    /// </summary>
    private readonly HashSet<string> _gerekceler = [];
    private readonly Border _yetkiKutusu;
    /// <summary>
    /// Set only after a successful save; it lets the second Accept pass through Kabul and stops
    /// repeat saves.
    /// </summary>
    private bool _kaydedildi;

    /// <summary><paramref name="kullanici"/> null ise yeni kullanıcı açılır.</summary>
    public KullaniciKartiDialog(Kabuk kabuk, ManagedUser? kullanici) : base(kabuk, "KullaniciKarti.Baslik", 640, 760)
    {
        _kart = kullanici is null ? new KullaniciKarti() : KullaniciKarti.Coz(kullanici);
        if (kullanici is not null) Title = kullanici.FullName;
        _yetkiler = [.. _kart.Yetkiler];
        _gerekceler.UnionWith(_kart.GerekceYetkileri);
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");

        _kullanici = new TextBox { Text = _kart.KullaniciAdi };
        _adSoyad = new TextBox { Text = _kart.AdSoyad };
        _email = new TextBox { Text = _kart.Email };
        _sifre = new TextBox { PasswordChar = '•' };
        _cepTel = new TextBox { Text = _kart.CepTel };
        _telegram = new TextBox { Text = _kart.TelegramChatId };
        _rol = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch,
            ItemsSource = new[] { Rol.Admin, Rol.MagazaYoneticisi, Rol.Personel }.Select(Rol.Ad).ToList(),
            SelectedIndex = Math.Clamp(_kart.Rol, 1, 3) - 1 };
        var ad = new Avalonia.Data.Binding(nameof(Secenek.Ad));
        _magaza = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch, DisplayMemberBinding = ad };
        _personel = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch, DisplayMemberBinding = ad };
        // The default till is one of the cash accounts (Tip 1) the catalogue holds.
        var kasalar = (kabuk?.Katalog.Hesaplar() ?? []).Where(h => h.Tip == 1).ToList();
        _kasa = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch, ItemsSource = kasalar,
            DisplayMemberBinding = new Avalonia.Data.Binding(nameof(Uygulama.Senkron.HesapOzeti.Ad)),
            SelectedItem = kasalar.FirstOrDefault(VarsayilanKasaMi) };
        _aktif = new CheckBox { Content = Loc.Get("Urun.Aktif"), IsChecked = _kart.Aktif, IsVisible = kullanici is not null };
        _yetkiPaneli = new StackPanel { Spacing = 4 };
        _yetkiKutusu = new Border { BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(8), Padding = new Thickness(12, 10),
            Child = Sutun(new TextBlock { Text = Loc.Get("KullaniciKarti.Yetkiler"), FontWeight = FontWeight.SemiBold }, _yetkiPaneli),
            IsVisible = SeciliRol == 3 };
        _yetkiKutusu[!Border.BorderBrushProperty] = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Brush.Border");

        var alanlar = Sutun(
            Alan("Giris.Kullanici", _kullanici, true), Alan("Kullanici.AdSoyad", _adSoyad, true),
            Alan("Musteri.Email", _email, kullanici is null));
        // The password is set only when the account is created; later changes go through the
        // list's password reset.
        if (kullanici is null) alanlar.Children.Add(Alan("Giris.Sifre", _sifre, true));
        foreach (var c in new Control[] { Alan("Kullanici.CepTel", _cepTel), Alan("KullaniciKarti.Telegram", _telegram),
            Alan("Kullanici.Rol", _rol), Alan("KullaniciKarti.Magaza", _magaza), Alan("KullaniciKarti.Personel", _personel),
            Alan("KullaniciKarti.VarsayilanKasa", _kasa), _aktif, _yetkiKutusu })
            alanlar.Children.Add(c);
        Govde.Content = new ScrollViewer { Content = alanlar };

        _rol.SelectionChanged += RolDegisti;
        Accepting += Kabul;
        Opened += Acildi;
    }

    /// <summary>ComboBox index'i → Rol (1=Patron, 2=Yönetici, 3=Satış).</summary>
    private int SeciliRol => _rol.SelectedIndex + 1;

    private sealed record Secenek(long Id, string Ad);

    /// <summary>Formun o anki durumunu kart değeri olarak toplar.</summary>
    public KullaniciKarti Kart() => _kart with
    {
        KullaniciAdi = _kullanici.Text ?? "",
        AdSoyad = _adSoyad.Text ?? "",
        Email = _email.Text ?? "",
        Sifre = _sifre.Text ?? "",
        CepTel = _cepTel.Text ?? "",
        TelegramChatId = _telegram.Text ?? "",
        Rol = SeciliRol,
        MagazaId = (_magaza.SelectedItem as Secenek)?.Id ?? _kart.MagazaId,
        PersonelId = (_personel.SelectedItem as Secenek)?.Id ?? _kart.PersonelId,
        VarsayilanKasaId = (_kasa.SelectedItem as Uygulama.Senkron.HesapOzeti)?.Id ?? _kart.VarsayilanKasaId,
        Aktif = _kart.Mevcut == null || _aktif.IsChecked == true,
        Yetkiler = [.. _yetkiler],
        GerekceYetkileri = [.. _gerekceler],
    };

    public IReadOnlyCollection<string> GerekceYetkileri => _gerekceler;

    public void YetkileriGoster(IReadOnlyList<PermissionCategory> katalog)
    {
        ArgumentNullException.ThrowIfNull(katalog);
        // Without a shell, the empty session context is used for the mode check.
        var baglam = Kabuk?.Baglam ?? OturumBaglami.Bos;
        // Clearing first lets the panel be redrawn safely; checked states come back from the two
        // sets, not from the old controls.
        _yetkiPaneli.Children.Clear();
        foreach (var kat in katalog)
        {
            var kalemler = kat.Items
                .Where(i => ModAynasi.ModYetkiGecerli(baglam.Programlar, i.Code, baglam.Moduller))
                .ToList();
            // A category whose items are all filtered out gets no header at all.
            if (kalemler.Count == 0) continue;
            // The header starts checked only if every shown item is already granted; for example,
            // two of three granted gives an unchecked header.
            var tumu = new CheckBox
            {
                Content = kat.Category,
                FontWeight = FontWeight.SemiBold,
                IsChecked = kalemler.All(i => _yetkiler.Contains(i.Code)),
            };
            var satirlar = kalemler.Select(i =>
            {
                var onay = new CheckBox { Content = i.Label, Tag = i.Code, IsChecked = _yetkiler.Contains(i.Code) };
                var gerekce = i.ReasonCapable
                    ? new CheckBox
                    {
                        Content = Loc.Get("Kullanici.GerekceSor"),
                        Tag = i.Code,
                        IsChecked = _gerekceler.Contains(i.Code),
                        IsEnabled = onay.IsChecked == true,
                        Opacity = .85,
                        Margin = new Thickness(12, 0, 0, 0),
                    }
                    : null;
                if (gerekce != null) ToolTip.SetTip(gerekce, Loc.Get("Kullanici.GerekceSorIpucu"));
                return (onay, gerekce);
            }).ToList();
            tumu.IsCheckedChanged += (_, _) =>
            {
                // An indeterminate state is ignored; otherwise every row box is set to match, and
                // each row's own handler then updates the sets.
                if (tumu.IsChecked is not { } d) return;
                foreach (var (onay, _) in satirlar) onay.IsChecked = d;
            };
            foreach (var (onay, gerekce) in satirlar)
            {
                onay.IsCheckedChanged += (_, _) =>
                {
                    // Unchecking a permission also drops its reason code and unticks its reason
                    // box, and the reason box is enabled only while the permission is granted.
                    var kod = (string)onay.Tag!;
                    if (onay.IsChecked == true) _yetkiler.Add(kod);
                    else
                    {
                        _yetkiler.Remove(kod);
                        _gerekceler.Remove(kod);
                        if (gerekce != null) gerekce.IsChecked = false;
                    }
                    if (gerekce != null) gerekce.IsEnabled = onay.IsChecked == true;
                };
                if (gerekce != null)
                    gerekce.IsCheckedChanged += (_, _) =>
                    {
                        if (gerekce.IsChecked == true) _gerekceler.Add((string)gerekce.Tag!);
                        else _gerekceler.Remove((string)gerekce.Tag!);
                    };
            }
            _yetkiPaneli.Children.Add(tumu);
            // Rows without a reason box are indented directly; rows with one sit side by side in
            // an indented horizontal panel.
            foreach (var (onay, gerekce) in satirlar)
            {
                if (gerekce is null)
                {
                    onay.Margin = new Thickness(20, 0, 0, 0);
                    _yetkiPaneli.Children.Add(onay);
                    continue;
                }
                _yetkiPaneli.Children.Add(new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Margin = new Thickness(20, 0, 0, 0),
                    Children = { onay, gerekce },
                });
            }
        }
    }

    private async Task SecenekleriYukleAsync()
    {
        // When offline nothing loads, and the lists stay empty.
        if (!CevrimiciMi()) return;
        await CalistirAsync(async () =>
        {
            // The label falls back from store name to store code, then to the id as invariant
            // text.
            var magazalar = (await Islemler.MagazalarAsync()).Select(m => new Secenek(m.Id,
                m.HasStoreName ? m.StoreName : m.HasStoreCode ? m.StoreCode
                    : m.Id.ToString(CultureInfo.InvariantCulture))).ToList();
            _magaza.ItemsSource = magazalar;
            // Picks the card's store; for a new card with no match, the signed-in user's store;
            // otherwise leaves nothing selected.
            _magaza.SelectedItem = magazalar.FirstOrDefault(m => m.Id == _kart.MagazaId)
                ?? (_kart.Mevcut == null && Kabuk?.Kullanici is { HasStoreId: true } ben
                    ? magazalar.FirstOrDefault(m => m.Id == ben.StoreId) : null);
            var katalog = await Islemler.YetkiKataloguAsync();
            YetkileriGoster(katalog);

            // SATIŞA_YANSIT personeli: kart değeriyle eşleşmeyen (ör. pasif kayıt) kayıt
            // düzenlemede korunur — liste sahte 0'a düşürmez.
            var personeller = new List<Secenek> { new(0, Loc.Get("Kullanici.PersonelYok")) };
            var baglam = Kabuk?.Baglam;
            // With no context, the personnel service is treated as available.
            var personelAcik = baglam == null
                || ModAynasi.ModServisAcik(baglam.Programlar, "PersonelServisi", baglam.Moduller);
            if (personelAcik)
            {
                var personelListesi = await Islemler.PersonellerAsync();
                personeller.AddRange(personelListesi.Select(p => new Secenek(p.Id, p.HasName ? p.Name : p.Code)));
            }
            // For example, with PersonelId 42 and the service off, the list becomes the 'none'
            // entry plus (42, formatted label), and 42 is selected.
            if (_kart.PersonelId > 0 && personeller.All(p => p.Id != _kart.PersonelId))
                personeller.Add(new Secenek(_kart.PersonelId, Loc.Format("Kullanici.PersonelMevcut", _kart.PersonelId)));
            _personel.ItemsSource = personeller;
            // Falls back to the leading 'none' entry, whose id is 0.
            _personel.SelectedItem = personeller.FirstOrDefault(p => p.Id == _kart.PersonelId) ?? personeller[0];
            // When the personnel service is closed, the list stays visible but locked.
            _personel.IsEnabled = personelAcik;
        });
    }

    private async Task KaydetAsync()
    {
        // Returns early if the card is already saved, the dialog is offline or there is no shell.
        if (_kaydedildi || !CevrimiciMi() || Kabuk == null) return;
        var kart = Kart();
        var tamam = await CalistirAsync(async () =>
        {
            if (kart.Mevcut == null) await Islemler.KullaniciOlusturAsync(kart.OlusturmaGirdisi());
            else await Islemler.KullaniciGuncelleAsync(kart.GuncellemeGirdisi());
        });
        // On failure Accept is not called, so the dialog stays open with the form as entered.
        if (!tamam) return;
        _kaydedildi = true;
        Accept();
    }

    /// <summary>
    /// Compares with the incoming card's till, not with the current combo selection.
    /// </summary>
    private bool VarsayilanKasaMi(Uygulama.Senkron.HesapOzeti kasa) => kasa.Id == _kart.VarsayilanKasaId;

    /// <summary>İzin kutusu yalnızca Satış rolünde görünür.</summary>
    private void RolDegisti(object? sender, SelectionChangedEventArgs e) =>
        _yetkiKutusu.IsVisible = SeciliRol == 3;

    private void Kabul(object? sender, CancelEventArgs e)
    {
        if (_kaydedildi) return;
        // The close is always cancelled here; KaydetAsync calls Accept again after a successful
        // save, and _kaydedildi lets that call through.
        e.Cancel = true;
        _ = KaydetAsync();
    }

    private void Acildi(object? sender, EventArgs e)
    {
        _kullanici.Focus();
        // Loading starts without being awaited, so the handler returns at once.
        _ = SecenekleriYukleAsync();
    }
}
