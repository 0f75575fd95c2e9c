/*
 * Three checkout dialogs built on TbDialogWindow: one for a coupon code, one for a hand-priced
 * cart line and one for editing a quantity. Each constructor builds its controls. It then hooks
 * Accepting to check the input and store the result in a property the caller reads after closing,
 * and hooks Opened to focus and select the first box. The manual product dialog puts its checks in
 * Kur, whose ArgumentException is turned into a warning bar. The quantity and manual dialogs
 * cancel acceptance on bad input, so the window stays open for correction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Satis;

/// <summary>
/// Kupon kodu penceresi.
/// </summary>
public sealed class KuponDialog : TbDialogWindow
{
    /// <summary>
    /// The only input; its text is read once, when the dialog accepts.
    /// </summary>
    readonly TextBox _kod = new();

    /// <summary>Kapanınca kırpılmış ve büyük harfe çevrilmiş kupon kodu.</summary>
    public string Kod { get; private set; } = "";

    /// <summary><paramref name="uygulananKampanya"/>: halihazırda uygulanmış kampanya adı, yoksa boş.</summary>
    public KuponDialog(string mevcutKod, string uygulananKampanya)
    {
        Title = Loc.Get("Kupon.Baslik");
        Width = 400;
        SizeToContent = SizeToContent.Height;
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Kupon.Uygula");
        _kod.Text = mevcutKod;
        var icerik = new StackPanel { Spacing = 8 };
        // A non-empty campaign name is shown through the Kupon.Uygulanan format; otherwise the
        // general explanation appears. The argument must not be null, since its Length is read.
        icerik.Children.Add(new TextBlock
        {
            Text = uygulananKampanya.Length > 0 ? Loc.Format("Kupon.Uygulanan", uygulananKampanya) : Loc.Get("Kupon.Aciklama"),
            TextWrapping = TextWrapping.Wrap,
        });
        icerik.Children.Add(_kod);
        Content = icerik;
        // Enter, kutu onu işlemeden önce (tünel aşamasında) yakalanır ve kupon uygulanır. Kod,
        // kapanırken kırpılıp büyük harfe çevrilerek saklanır.
        _kod.AddHandler(InputElement.KeyDownEvent, (_, e) =>
        {
            if (e.Key != Key.Enter)
                return;
            // Handling Enter in the tunnel phase keeps the TextBox from also acting on it.
            e.Handled = true;
            TryAccept();
        }, RoutingStrategies.Tunnel);
        // Kod is set only on acceptance: " abc12 " becomes "ABC12", and null text becomes "".
        Accepting += (_, _) => Kod = (_kod.Text ?? "").Trim().ToUpperInvariant();
        Opened += (_, _) =>
        {
            _ = _kod.Focus();
            // Selecting all lets a new code replace the pre-filled one as soon as typing starts.
            _kod.SelectAll();
        };
    }

    /// <summary>Test/otomasyon erişimi: kutu elle doldurulabilsin diye.</summary>
    public TextBox KodKutu => _kod;
}

/// <summary>
/// Builds a cart line for a product priced by hand, using its own Cancel and Add buttons instead of
/// the dialog footer.
/// </summary>
public sealed class ManuelUrunDialog : TbDialogWindow
{
    /// <summary>Boşlukla açılınca gelen ad: barkoddan okunmayan, elle fiyatlanan ürün.</summary>
    public const string MuhtelifUrun = "Muhtelif Ürün";
    /// <summary>
    /// The unit preferred as the initial choice and used in Kur when no unit is selected.
    /// </summary>
    const string VarsayilanBirim = "Adet";

    /// <summary>
    /// Parallel to the _kdv items: the combo shows labels built from this list in the same order,
    /// so SelectedIndex indexes straight into it.
    /// </summary>
    readonly System.Collections.Generic.IReadOnlyList<KdvDepartmani> _departmanlar;
    readonly TextBox _ad;
    readonly TbMoneyBox _fiyat;
    readonly TbMoneyBox _miktar;
    readonly ComboBox _birim;
    readonly ComboBox _kdv;
    readonly TbMessageBar _uyari;

    /// <summary>Kapanınca kurulmuş satır.</summary>
    public NorsaVio.Uygulama.Satis.SepetSatiri? Satir { get; private set; }

    /// <summary><paramref name="baslangicAd"/>: ad alanının ilk değeri. <paramref name="katalog"/> verilirse
    /// birim ve KDV departmanı listeleri ondan dolar; verilmezse birim adet, KDV boş gelir.</summary>
    public ManuelUrunDialog(string? baslangicAd = MuhtelifUrun, Katalog? katalog = null)
    {
        _ad = new TextBox();
        _fiyat = new TbMoneyBox { HorizontalAlignment = HorizontalAlignment.Stretch };
        // Three decimals allow fractional quantities such as 0.250 for weighed goods.
        _miktar = new TbMoneyBox { Decimals = 3, HorizontalAlignment = HorizontalAlignment.Stretch };
        _birim = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch };
        _kdv = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch };
        _uyari = new TbMessageBar { IsOpen = false, IsClosable = true };
        // With no catalog this list is empty, so _kdv has no items and Kur always rejects the line
        // for a missing department.
        _departmanlar = katalog?.KdvDepartmanlari() ?? System.Array.Empty<KdvDepartmani>();

        Title = Loc.Get("ManuelUrun.Baslik");
        Width = 760;
        SizeToContent = SizeToContent.Height;
        // The built-in buttons and footer are turned off; the iptal/ekle row built below replaces
        // them.
        Buttons = DialogButtons.None;
        IsFooterVisible = false;
        _ad.Text = baslangicAd;
        _miktar.Value = 1m;
        IReadOnlyList<string> birimler = Katalog.BirimSecenekleri(katalog?.Birimler() ?? System.Array.Empty<string>(), new[] { VarsayilanBirim });
        _birim.ItemsSource = birimler;
        // Öncelik Adet; listede yoksa ilk seçeneğe düşülür.
        _birim.SelectedItem = birimler.FirstOrDefault(b => string.Equals(b, VarsayilanBirim, StringComparison.OrdinalIgnoreCase))
            ?? birimler[0];
        // Keeps the label order identical to _departmanlar, which Kur relies on.
        _kdv.ItemsSource = _departmanlar.Select(d => d.Etiket).ToList();
        _kdv.PlaceholderText = Loc.Get("ManuelUrun.DepartmanYok");
        // The catalog default is found by Id; when it is absent or not in the list, FindIndex
        // gives -1, which leaves the placeholder showing.
        _kdv.SelectedIndex = katalog?.VarsayilanKdvDepartmani() is { } on
            ? _departmanlar.ToList().FindIndex(d => d.Id == on.Id) : -1;

        // Fiyat/Miktar/Birim/KDV tek satırda, eşit dörtlü.
        var bes = new Grid { ColumnDefinitions = new ColumnDefinitions("*,8,*,8,*,8,*") };
        TbFormField fiyatAlani = FormAlani("ManuelUrun.Fiyat", _fiyat, zorunlu: true);
        TbFormField miktarAlani = FormAlani("Satis.Sutun.Miktar", _miktar);
        TbFormField birimAlani = FormAlani("Urun.Birim", _birim);
        TbFormField kdvAlani = FormAlani("ManuelUrun.Kdv", _kdv);
        // The price field stays in column 0; columns 1, 3 and 5 are the 8-pixel gaps.
        Grid.SetColumn(miktarAlani, 2);
        Grid.SetColumn(birimAlani, 4);
        Grid.SetColumn(kdvAlani, 6);
        bes.Children.Add(fiyatAlani);
        bes.Children.Add(miktarAlani);
        bes.Children.Add(birimAlani);
        bes.Children.Add(kdvAlani);

        _ad.PlaceholderText = Loc.Get("ManuelUrun.AdIpucu");
        // Overrides the font-size resource for this window only.
        Resources["Tb.FontSize.M"] = 15d;
        foreach (Control alan in new Control[] { _ad, _fiyat, _miktar, _birim, _kdv })
            alan.Classes.Add("kasaAlan");

        Button iptal = KasaKaynak.EylemDugmesi(Loc.Get("Musteri.Iptal"), "Close", false);
        iptal.Click += (_, _) => Dismiss();
        Button ekle = KasaKaynak.EylemDugmesi(Loc.Get("UrunAra.SepeteEkle"), "CartOutline", true);
        ekle.Click += (_, _) =>
        {
            // The price is committed before accepting so Kur works from the value just entered.
            _fiyat.Commit();
            TryAccept();
        };
        var alt = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            HorizontalAlignment = HorizontalAlignment.Right,
            Children = { iptal, ekle },
        };

        // Enter in the name box moves on to the price instead of accepting, so the line is never
        // added without a price.
        _ad.AddHandler(InputElement.KeyDownEvent, (_, e) =>
        {
            if (e.Key != Key.Enter)
                return;
            e.Handled = true;
            FiyataGec();
        }, RoutingStrategies.Tunnel);
        // Boş ad alanında boşluk = "muhtelif ürün": ad doldurulur ve fiyata geçilir.
        _ad.AddHandler(InputElement.TextInputEvent, (_, e) =>
        {
            // Only a single space typed into an empty name is intercepted; a space inside a name
            // passes through as normal text.
            if (e.Text != " " || !string.IsNullOrEmpty(_ad.Text))
                return;
            e.Handled = true;
            _ad.Text = MuhtelifUrun;
            FiyataGec();
        }, RoutingStrategies.Tunnel);
        // Enter in the price box accepts, just as the Add button does.
        _fiyat.AddHandler(InputElement.KeyDownEvent, (_, e) =>
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                _fiyat.Commit();
                TryAccept();
            }
        }, RoutingStrategies.Tunnel);
        // Any ArgumentException from Kur is logged, cancels acceptance and is shown in the warning
        // bar; Satir keeps its earlier value, null at first.
        Accepting += (_, e) =>
        {
            try
            {
                Satir = Kur();
            }
            catch (System.ArgumentException a)
            {
                HataKaydi.Yakala(a);
                e.Cancel = true;
                _uyari.Show(a.Message, MessageSeverity.Error);
            }
        };
        Opened += (_, _) =>
        {
            _ = _ad.Focus();
            _ad.SelectAll();
        };

        Content = new StackPanel
        {
            Spacing = 20,
            Margin = new Thickness(0, 4, 0, 8),
            Children =
            {
                _uyari,
                FormAlani("ManuelUrun.Ad", _ad, zorunlu: true),
                bes,
                alt,
            },
        };
    }
    /// <summary>Etiketli form alanı kurar.</summary>
    internal static TbFormField FormAlani(string anahtar, Control c, bool zorunlu = false) => new()
    {
        Label = Loc.Get(anahtar),
        Content = c,
        IsRequired = zorunlu,
    };

    /// <summary>
    /// Selecting all lets the typed price replace whatever the box held.
    /// </summary>
    void FiyataGec()
    {
        _ = _fiyat.Focus();
        _fiyat.SelectAll();
    }

    /// <summary>Test/otomasyon erişimi: kutular elle doldurulabilsin diye.</summary>
    public TextBox Ad => _ad;

    public TbMoneyBox Fiyat => _fiyat;

    public TbMoneyBox MiktarKutu => _miktar;

    public ComboBox BirimKutu => _birim;

    public ComboBox DepartmanKutu => _kdv;

    /// <summary>Kutulardaki değerlerden satır kurar; ad, fiyat ya da KDV departmanı eksikse
    /// <see cref="System.ArgumentException"/> atar.</summary>
    public NorsaVio.Uygulama.Satis.SepetSatiri Kur()
    {
        // Checks run in order: name, price, then department, and the first failure throws; a name
        // of only spaces trims to "" and fails.
        string ad = (_ad.Text ?? "").Trim();
        if (ad.Length == 0)
            throw new System.ArgumentException(Loc.Get("ManuelUrun.AdYok"));
        // An empty price box counts as 0 and is rejected like any non-positive price.
        decimal fiyat = _fiyat.Value ?? 0m;
        if (fiyat <= 0m)
            throw new System.ArgumentException(Loc.Get("ManuelUrun.FiyatYok"));
        // A missing, zero or negative quantity becomes 1 without an error, unlike the price: −2
        // gives 1.
        decimal miktar = _miktar.Value is { } m && m > 0m ? m : 1m;
        // This bound check covers both "nothing selected" (-1) and an empty department list.
        if (_kdv.SelectedIndex < 0 || _kdv.SelectedIndex >= _departmanlar.Count)
            throw new System.ArgumentException(Loc.Get("ManuelUrun.DepartmanYok"));
        KdvDepartmani dept = _departmanlar[_kdv.SelectedIndex];
        // When no unit is selected, the default Adet is used.
        string birim = _birim.SelectedItem as string ?? VarsayilanBirim;
        // Ürün numarası yok (0): elle eklenen satır.
        return new()
        {
            UrunId = 0,
            Ad = ad,
            Fiyat = fiyat,
            Miktar = miktar,
            Birim = birim,
            KdvOrani = dept.Oran,
            KdvDepartmani = (int)dept.Id,
        };
    }
}

/// <summary>
/// Ürünün miktarını düzenleyen ufak pencere.
/// </summary>
public sealed class MiktarDialog : TbDialogWindow
{
    /// <summary>
    /// Holds the edited quantity; its Value is read only on acceptance.
    /// </summary>
    readonly TbMoneyBox _kutu;
    readonly TextBlock _uyari;

    public MiktarDialog(string urunAdi, decimal mevcut)
    {
        // Three decimals match the quantity box of the manual product dialog.
        _kutu = new TbMoneyBox { Decimals = 3, MinWidth = 160, HorizontalAlignment = HorizontalAlignment.Stretch };
        _uyari = new TextBlock { IsVisible = false, TextWrapping = TextWrapping.Wrap };
        Title = Loc.Get("Miktar.Baslik");
        Width = 360;
        SizeToContent = SizeToContent.Height;
        Buttons = DialogButtons.OKCancel;
        // Opens showing the current quantity, which Opened then selects for overwriting.
        _kutu.Value = mevcut;
        Content = new StackPanel
        {
            Spacing = 8,
            Children = { new TextBlock { Text = urunAdi, TextWrapping = TextWrapping.Wrap, FontWeight = FontWeight.SemiBold }, _kutu, _uyari },
        };
        Accepting += (_, e) =>
        {
            // An empty box counts as 0; 0 or less keeps the window open with the Miktar.Pozitif
            // text, while 0.5 is accepted.
            decimal d = _kutu.Value ?? 0m;
            if (d <= 0m)
            {
                e.Cancel = true;
                _uyari.Text = Loc.Get("Miktar.Pozitif");
                _uyari.IsVisible = true;
                return;
            }
            Miktar = d;
        };
        Opened += (_, _) =>
        {
            _ = _kutu.Focus();
            _kutu.SelectAll();
        };
    }

    public TbMoneyBox Kutu => _kutu;

    /// <summary>
    /// Stays 0 until a positive value is accepted, so callers should read it only after a confirmed
    /// close.
    /// </summary>
    public decimal Miktar { get; private set; }
}
