/*
 * Runs the sales screen's display logic, built around the current cart `Sepet`. It shows the
 * linked exchange difference and lays out the action strip. It resolves campaign and coupon
 * discounts on the server, discarding answers that arrive after the cart has changed. It chooses a
 * button palette and saves it, giving the session's choice priority until the save succeeds. It
 * draws category pills and a grid of equal square quick keys, whose images come from the local
 * cache or are downloaded in the background and shown on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Surface;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Ayarlar;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Satis;

/// <summary>
/// Satış ekranı: sepet, hızlı tuşlar ve ürün paleti.
/// </summary>
public partial class SatisGorunumu : UserControl, ISurfaceDescriptor
{
    /// <summary>Değişimde bağlı eşi varsa kutuyu gösterip net farkı yazar; yoksa gizler.</summary>
    private void DegisimiGoster()
    {
        // The box is shown only while the current cart has a linked counterpart; with none, it is
        // hidden and nothing else is computed.
        var bagli = Kume.DegisimEsi();
        DegisimKutusu.IsVisible = bagli != null;
        if (bagli == null) return;
        // Whichever cart is the return always goes first into `Degisim.Net`, so the sign of `net`
        // does not depend on which side is on screen.
        var sepetinki = Sepet.Iade ? Sepet : bagli;
        var digerininki = Sepet.Iade ? bagli : Sepet;
        var net = Degisim.Net(sepetinki.Goruntu(), digerininki.Goruntu());
        // The lead-in names the other cart's total, worded by whether the screen shows the return
        // or the sale.
        var giris = Sepet.Iade
            ? Loc.Format("Degisim.BagliSatis", Para(bagli.Toplam))
            : Loc.Format("Degisim.DevredenIade", Para(bagli.Toplam));
        // The refund branch formats `-net`, so both texts show a positive amount.
        var sonuc = Degisim.Yonu(net) switch
        {
            DegisimYonu.MusteridenTahsil => Loc.Format("Degisim.FarkTahsil", Para(net)),
            DegisimYonu.MusteriyeOdeme => Loc.Format("Degisim.FarkIade", Para(-net)),
            _ => Loc.Get("Degisim.Denk"),
        };
        DegisimText.Text = giris + " · " + sonuc;
    }

    /// <summary>Satışa Bağla düğmesi yalnız değişimde (UID'siz iade) görünür;
    /// diğer düğmelerin sütunları buna göre kayar.</summary>
    private void EylemSeridiniKur()
    {
        // Exchange mode means a return cart that is not yet linked to a sale UID; only then is
        // there an extra column for the link button.
        var degisim = Sepet.Iade && Sepet.DegisimUid == null;
        SatisaBaglaDugme.IsVisible = degisim;
        // Seven columns in exchange mode and six otherwise, with the last two at half width in
        // both cases.
        EylemSeridi.ColumnDefinitions = new ColumnDefinitions(degisim ? "*,*,*,*,*,0.5*,0.5*" : "*,*,*,*,0.5*,0.5*");
        // For example, in exchange mode `MusteriDugme` moves from column 2 to 3 and `TemizleDugme`
        // from 5 to 6, the new half-width last column.
        int fark = degisim ? 1 : 0;
        Grid.SetColumn(MusteriDugme, 2 + fark);
        Grid.SetColumn(AskiDugme, 3 + fark);
        Grid.SetColumn(YazdirDugme, 4 + fark);
        Grid.SetColumn(TemizleDugme, 5 + fark);
    }

    /// <summary>Uyarıyı bildirim olarak gösterir; gösterilemezse stderr'e yazar.</summary>
    private void Uyar(string mesaj, MessageSeverity onem)
    {
        // The message is recorded before the toast is shown, so `SonUyari` holds it even when the
        // toast cannot be shown and stderr is used instead.
        SonUyari = mesaj;
        if (!TbToast.Show(this, mesaj, onem)) Console.Error.WriteLine(mesaj);
    }

    internal string SonUyari { get; private set; } = "";

    /// <summary>Sepet boş değilse false; boşsa "sepet boş" uyarısı verip true döner.</summary>
    private bool BosUyar()
    {
        // A true result means "stop": callers chain it with `||` so that an empty cart cancels the
        // action after a single warning.
        if (!Sepet.Bos) return false;
        Uyar(Loc.Get("Satis.SepetBosUyari"), MessageSeverity.Warning);
        return true;
    }

    /// <summary>Kampanya çözücü (testler için değiştirilebilir); boşsa kabuğun
    /// <see cref="SunucuIslemleri"/> üzerinden çözülür.</summary>
    internal Func<ZalvoTro.Sozlesme.V1.PosPromotionResolveRequest,
        System.Threading.Tasks.Task<ZalvoTro.Sozlesme.V1.PosPromotionResolveResponse>>? KampanyaSorgusu { get; set; }

    /// <summary>Testlerin çözüm bitişini beklemesi için.</summary>
    internal System.Threading.Tasks.Task SonKampanyaCozumu { get; private set; } = System.Threading.Tasks.Task.CompletedTask;

    /// <summary>Sepetteki müşterinin kimliği; müşteri yoksa 0.</summary>
    private long CariId => Sepet.Musteri?.Id ?? 0;

    /// <summary>Sepetin kampanya imzası değiştiyse gecikmeli çözüm zamanlayıcısını
    /// yeniden başlatır; değişmediyse hiç dokunulmaz.</summary>
    private void KampanyaSor()
    {
        // The signature covers the cart snapshot and the customer id, so changing customer also
        // counts as a change.
        var imza = SepetKampanyasi.Imza(Sepet.Goruntu(), CariId);
        if (imza == _kampanyaImzasi) return;
        _kampanyaImzasi = imza;
        // Stopping before starting restarts the delay, so each new signature pushes the pending
        // resolution back instead of queuing another.
        _kampanyaZamanlayici.Stop();
        _kampanyaZamanlayici.Start();
    }

    /// <summary>Sepeti sunucuya sorar ve dönen kampanya paylarını uygular. Sorgu
    /// yapılamaz ya da başarısız olursa uygulanmış kampanya kaldırılır.</summary>
    internal async System.Threading.Tasks.Task KampanyaCozAsync()
    {
        // The cart reference is captured so that, after the await, the code can tell whether
        // `Sepet` was swapped for another cart.
        var sepet = Sepet;
        var g = sepet.Goruntu();
        // İadede, boş sepette ya da aday satır yoksa çözüm atlanır; önceden
        // uygulanmış kampanya varsa geri alınır.
        if (g.Iade || g.Satirlar.Count == 0 || !g.Satirlar.Any(SepetKampanyasi.Aday))
        {
            // Clearing is done only when a promotion or a campaign-sourced line discount is
            // actually present, so an untouched cart is left alone.
            if (g.Promosyon != null || g.Satirlar.Any(s => s.IndirimKaynak == IndirimKaynak.Kampanya))
                sepet.KampanyaUygula(new Dictionary<string, decimal>(), null);
            return;
        }
        // An injected query takes precedence; otherwise the shell's operations are used, and with
        // neither the cart is handled as offline.
        var sorgu = KampanyaSorgusu;
        if (sorgu == null && _kabuk?.Islemler is { } islemler)
            sorgu = istek => islemler.SepetPromosyonCozAsync(istek);
        // The signature is taken before the request so that the response can be checked against it
        // afterwards.
        var imza = SepetKampanyasi.Imza(g, CariId);
        if (sorgu == null)
        {
            if (g.Promosyon != null || g.Satirlar.Any(s => s.IndirimKaynak == IndirimKaynak.Kampanya))
                sepet.KampanyaUygula(new Dictionary<string, decimal>(), null);
            // An entered coupon cannot be checked without a query, so the cashier is warned that
            // it was not applied.
            if (g.KuponKod.Length > 0)
                Uyar(Loc.Get("Kupon.Cevrimdisi"), MessageSeverity.Warning);
            return;
        }
        try
        {
            // With no store settings or no shell, channel id 0 is sent.
            var kanalId = _kabuk?.Katalog.MagazaAyarlari()?.PosKanalId ?? 0;
            var yanit = await sorgu(SepetKampanyasi.Istek(g, kanalId, CariId));
            // A response that arrives after the cart was replaced, or after its lines or customer
            // changed, is dropped. For example, if an item is added while the request is in
            // flight, the signatures differ and the newer resolution decides instead.
            if (!ReferenceEquals(sepet, Sepet)
                || SepetKampanyasi.Imza(sepet.Goruntu(), CariId) != imza) return;
            sepet.KampanyaUygula(SepetKampanyasi.Paylar(yanit), SepetKampanyasi.Promosyon(yanit));
            // The shares from the response are still applied when the coupon is invalid; only a
            // warning is added.
            if (yanit.CouponEntered && !yanit.CouponValid)
                Uyar(Loc.Get("Kupon.Gecersiz"), MessageSeverity.Warning);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            if (!ReferenceEquals(sepet, Sepet)
                || SepetKampanyasi.Imza(sepet.Goruntu(), CariId) != imza) return;
            sepet.KampanyaUygula(new Dictionary<string, decimal>(), null);
            Uyar(Loc.Get("Kupon.Cozulemedi"), MessageSeverity.Warning);
        }
    }

    /// <summary>Kupon kodunu diyalogla sorar.</summary>
    private async System.Threading.Tasks.Task KuponAsync()
    {
        // The checks run in order and stop at the first one that fails, so the cashier sees at
        // most one warning.
        if (KilitliyseUyar() || SepetKilidindeyseUyar() || BosUyar()) return;
        var pencere = Pencere;
        if (pencere == null) return;
        var diyalog = new KuponDialog(Sepet.KuponKod, Sepet.Promosyon?.Ad ?? "");
        // Cancelling the dialog leaves the existing coupon code unchanged.
        if (!await diyalog.ShowDialogAsync(pencere)) return;
        Sepet.KuponKod = diyalog.Kod;
        BarkodKutu.Focus();
    }

    // === Hızlı tuşlar ===

    /// <summary>Ağaçtaki kategori adları — ayar ekranı kategori seçicisi için.</summary>
    internal IReadOnlyList<string> KategoriAdlari => _kategoriler.Select(k => k.Ad).ToList();
    /// <summary>Etkin kategori.</summary>
    internal long EtkinKategoriId => _etkinKategoriId;
    /// <summary>Son çizilen hızlı tuşlar.</summary>
    internal IReadOnlyList<HizliTusGozu> HizliTusGozleri => _gozler;


    // === Paletler ===

    /// <summary>Aktif palet.</summary>
    public long AktifPalet { get; private set; }

    /// <summary>Palet yazıcı — testler sunucu olmadan sınar; boşsa kabuğun
    /// işlemleri üzerinden yazılır (<c>HizliTusVarsayilanPaletYaz</c>).</summary>
    internal Func<long, System.Threading.Tasks.Task>? PaletYazici { get; set; }

    /// <summary>Testlerin yazım bitişini beklemesi için.</summary>
    internal System.Threading.Tasks.Task SonPaletYazimi { get; private set; }
        = System.Threading.Tasks.Task.CompletedTask;

    /// <summary>Paleti seçer, kategorileri yeniden kurar, arama kutusuna döner ve
    /// seçimi varsayılan palet olarak sunucuya yazar.</summary>
    internal async System.Threading.Tasks.Task PaletSecAsync(long paletId)
    {
        // The session choice overrides the catalog default while the save is pending and, if the
        // save fails, for the rest of the session.
        _oturumPaleti = paletId; // yazım bitmeden yerleşim yenilenirse seçim yitmesin
        KategorileriKur(_kabuk?.Katalog);
        BarkodKutu.Focus();
        var yazici = PaletYazici;
        if (yazici == null && _kabuk?.Islemler is { } islemler)
            yazici = id => islemler.HizliTusVarsayilanPaletYazAsync(id);
        if (yazici == null)
        {
            Uyar(Loc.Get("Satis.PaletKaydedilemedi"), MessageSeverity.Warning);
            return;
        }
        try
        {
            // The catalog is updated only after the server write succeeds.
            await yazici(paletId);
            _kabuk?.Katalog.PaletSeciminiIsle(paletId);
            // The override is cleared only if no newer palette was picked meanwhile. For example,
            // if the user picks 5 and then 7, the save for 5 finishes with `_oturumPaleti` still
            // 7, so 7 is kept.
            if (_oturumPaleti == paletId) _oturumPaleti = null; // yazıldı; artık katalogdaki varsayılan geçerli
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // `_oturumPaleti` stays set, so the unsaved choice keeps governing the layout.
            HataKaydi.Yakala(ex);
            Uyar(Loc.Get("Satis.PaletKaydedilemedi"), MessageSeverity.Warning);
        }
    }

    private void KategorileriKur(Uygulama.Senkron.Katalog? katalog)
    {
        var tumu = katalog?.HizliTusKategorileri() ?? Array.Empty<Uygulama.Senkron.HizliTusKategorisi>();
        var paletler = katalog?.HizliTusPaletleri() ?? Array.Empty<Uygulama.Senkron.HizliTusPaleti>();
        // Priority: the session choice first, then the catalog default, then 0; `AcilisPaleti`
        // decides the final palette from these.
        AktifPalet = HizliTusPaletKurali.AcilisPaleti(tumu, paletler, _oturumPaleti ?? katalog?.VarsayilanPaletId() ?? 0);
        var secenekler = HizliTusPaletKurali.Secenekler(tumu, paletler, AktifPalet, Loc.Get("Satis.PaletGenel"));
        // The flag marks the programmatic change of source and selection. `finally` clears it even
        // if an assignment throws.
        _paletKuruluyor = true;
        try
        {
            // The source is replaced only when the options differ by `SequenceEqual`, so an
            // unchanged list keeps its instance.
            if (PaletSecici.ItemsSource is not IReadOnlyList<HizliTusPaletSecenegi> mevcut
                || !mevcut.SequenceEqual(secenekler))
                PaletSecici.ItemsSource = secenekler;
            var liste = (IReadOnlyList<HizliTusPaletSecenegi>)PaletSecici.ItemsSource!;
            // If no option has the active id, the selection becomes null.
            PaletSecici.SelectedItem = liste.FirstOrDefault(x => x.Id == AktifPalet);
        }
        finally
        {
            _paletKuruluyor = false;
        }
        // With one option or none there is nothing to choose, so the palette row is hidden.
        PaletSatiri.IsVisible = secenekler.Count > 1;
        _kategoriler = Uygulama.Satis.HizliTusPaletKurali.Kategoriler(tumu, AktifPalet);
        // If the active category is not in the new palette, the first category becomes active, or
        // 0 when there are none.
        if (_kategoriler.All(k => k.Id != _etkinKategoriId))
            _etkinKategoriId = _kategoriler.FirstOrDefault()?.Id ?? 0;
        KategoriYok.IsVisible = _kategoriler.Count == 0;
        KategoriKaydirici.IsVisible = _kategoriler.Count > 0;
        KategoriHaplariniCiz();
        HizliTuslariKur();
    }

    /// <summary>Kategoriyi etkin yapar; hapları ve tuşları yeniden çizer.</summary>
    public void KategoriSec(long kategoriId)
    {
        // The id is not checked against `_kategoriler`; an unknown id just leaves every pill
        // inactive.
        _etkinKategoriId = kategoriId;
        KategoriHaplariniCiz();
        HizliTuslariKur();
    }

    private void KategoriHaplariniCiz()
    {
        KategoriPaneli.Children.Clear();
        foreach (var k in _kategoriler)
        {
            var etkin = k.Id == _etkinKategoriId;
            var ic = new StackPanel { Orientation = Avalonia.Layout.Orientation.Horizontal, Spacing = 6 };
            var gorsel = Gorsel(k.ImagePath, 20, 20);
            if (gorsel != null) ic.Children.Add(gorsel);
            // `kasa` sınıfı yalnız görünümü verir.
            ic.Children.Add(new TextBlock
            {
                Text = k.Ad,
                FontSize = k.FontSize > 0 ? k.FontSize : 14,
                FontWeight = k.Bold ? Avalonia.Media.FontWeight.Bold : Avalonia.Media.FontWeight.SemiBold,
                VerticalAlignment = VerticalAlignment.Center,
                Classes = { "kasa" },
            });
            var hap = new Button { Content = ic, Classes = { "kasa", "kategori" } };
            // Only the active pill takes the category's colours, and only when `BgColor` yields a
            // brush; the text colour falls back to white.
            if (etkin)
            {
                hap.Classes.Add("etkin");
                if (KasaKaynak.Firca(k.BgColor) is { } doygun)
                {
                    hap.Background = doygun;
                    hap.Foreground = KasaKaynak.Firca(k.TextColor) ?? Avalonia.Media.Brushes.White;
                }
            }
            var kimlik = k.Id;
            // Each pill's handler captures its own category id.
            hap.Click += (_, _) => KategoriSec(kimlik);
            KategoriPaneli.Children.Add(hap);
        }
    }
    /// <summary>Etkin kategorinin hızlı tuşlarını yerleşime göre çizer.</summary>
    private void HizliTuslariKur()
    {
        var katalog = _kabuk?.Katalog;
        // With no catalog or no active category (id 0), the grid is cleared and left empty.
        var tuslar = katalog == null || _etkinKategoriId == 0
            ? new List<Uygulama.Senkron.HizliTusOzeti>()
            : katalog.HizliTuslar(_etkinKategoriId).ToList();
        var kategori = _kategoriler.FirstOrDefault(k => k.Id == _etkinKategoriId);
        var yerlesim = TusYerlesimi.Coz(kategori?.LayoutJson);
        var gozler = new List<HizliTusGozu>();
        HizliTusIzgarasi.Children.Clear();
        for (var i = 0; i < tuslar.Count; i++)
        {
            var t = tuslar[i];
            // Ürün önce kimliğiyle, bulunamazsa UID'siyle katalogdan aranır.
            var urun = katalog!.UrunIdle(t.UrunId)
                ?? (t.UrunUid.Length > 0 ? katalog.UrunUidle(t.UrunUid) : null);
            // Name fallback: the key's own name, then the product's name, then an empty string.
            var ad = t.Ad.Length > 0 ? t.Ad : urun?.Ad ?? "";
            gozler.Add(new HizliTusGozu(i, ad, t.DetayMetin, false, urun, t.ImagePath.Length > 0 ? t.ImagePath : null));
            HizliTusIzgarasi.Children.Add(DoluGoz(t, ad, urun, yerlesim));
        }
        _gozler = gozler;
        // Sizing and pricing run after the whole grid is rebuilt, because both act on the new
        // children.
        TusOlculeriniEsitle();
        EtiketFiyatlariniGuncelle();
    }

    /// <summary>Izgara genişliğine sığan sütun sayısını taban genişlikten hesaplar
    /// ve tüm tuşları eşit kare boyuta getirir.</summary>
    private void TusOlculeriniEsitle()
    {
        // The usable width excludes the grid's own left and right margins.
        double genislik = HizliTusIzgarasi.Bounds.Width - HizliTusIzgarasi.Margin.Left - HizliTusIzgarasi.Margin.Right;
        // Before the first layout pass the width is 0, so sizes stay as they are until a later
        // call.
        if (genislik <= 0 || HizliTusIzgarasi.Children.Count == 0) return;
        var goz = HizliTusIzgarasi.Children.OfType<Control>().FirstOrDefault();
        double dis = goz != null ? goz.Margin.Left + goz.Margin.Right : 0;
        // For example, with a width of 600, a base width of 120 and a margin of 8 on the first
        // key: 600/128 gives 4 columns, and `kare` is floor(600/4) − 8 = 142.
        int bol = Math.Max(1, (int)(genislik / (TusTabanEn + dis)));
        double kare = Math.Floor(genislik / bol) - dis;
        foreach (var c in HizliTusIzgarasi.Children.OfType<Control>())
        {
            c.Width = kare;
            // Height equals width, so every key is square.
            c.Height = Math.Floor(kare * 1.0);
        }
    }

    /// <summary>Hızlı tuş düğmesi — görsel, ad, detay ve fiyat yerleşime göre dizilir.</summary>
    private Button DoluGoz(Uygulama.Senkron.HizliTusOzeti t, string ad,
        Uygulama.Senkron.UrunOzeti? urun, TusYerlesimi yerlesim)
    {
        // NaN leaves the image without a fixed size; `ResmiOlcekle` sizes it later from the
        // layout.
        var resim = Gorsel(t.ImagePath, double.NaN, double.NaN);
        var yuz = new TusYuzuGirdisi
        {
            Etiket = ad,
            Detay = t.DetayMetin,
            Fiyat = EtiketFiyati(urun) is decimal fiyat
                ? Uygulama.Satis.ParaGosterimi.TlBicim(fiyat)
                : Sepet.AnlikFiyatYeterli ? "" : "—",
            Resim = resim,
            AdBoyu = t.FontSize,
            AdKalin = t.Bold,
            DetayBoyu = t.DetayBoyut,
            DetayKalin = t.DetayBold,
            DetayRengi = t.DetayRenk,
        };
        var icerik = TusYuzu.Kur(yuz, yerlesim);
        var goz = new Button { Content = icerik, ClipToBounds = true, Classes = { "kasa", "tus", "golgeSm" } };
        if (KasaKaynak.Firca(t.BgColor) is { } doygun)
        {
            goz.Background = doygun;
            goz.Foreground = KasaKaynak.Firca(t.TextColor) ?? Avalonia.Media.Brushes.White;
        }
        TusYuzu.ResmiOlcekle(goz, resim, yerlesim);
        // After every press, focus goes back to the barcode box so scanning can continue.
        goz.Click += (_, _) => { HizliTusaBasildi(ad, urun); BarkodKutu.Focus(); };
        return goz;
    }

    /// <summary>Ürün bağlıysa sepete ekler; değilse (kilitli değilken) uyarır.</summary>
    internal void HizliTusaBasildi(string ad, Uygulama.Senkron.UrunOzeti? urun)
    {
        if (urun == null)
        {
            // `KilitliyseUyar` already warns when the screen is locked, so the missing-price
            // warning is not stacked on top of it.
            if (!KilitliyseUyar()) Uyar(Loc.Format("HizliTus.FiyatYok", ad), MessageSeverity.Warning);
            return;
        }
        UrunEkle(urun, 1m);
    }

    /// <summary>Tuş ya da kategori görseli — yerel önbellekte yoksa gizli başlar,
    /// indirildiğinde gösterilir.</summary>
    private Image? Gorsel(string adres, double genislik, double yukseklik)
    {
        // A blank address or no shell means no image element at all; callers then skip adding it.
        if (string.IsNullOrWhiteSpace(adres) || _kabuk == null) return null;
        var resim = new Image { Stretch = Stretch.Uniform, HorizontalAlignment = HorizontalAlignment.Center,
            IsHitTestVisible = false }; // tıklama düğmeye geçsin
        // NaN means "leave unset", which is how `DoluGoz` asks for no fixed size.
        if (!double.IsNaN(genislik)) resim.Width = genislik;
        if (!double.IsNaN(yukseklik)) resim.Height = yukseklik;
        var yol = _kabuk.Gorseller.Yerel(adres);
        if (yol != null)
        {
            GorseliYukle(resim, yol);
            return resim;
        }
        // The image stays hidden until the download finishes, so an empty frame never takes up
        // space.
        resim.IsVisible = false;
        // The download is not awaited; the image is returned at once and filled in later.
        GorseliIndirAsync(resim, adres);
        return resim;
    }

    private async System.Threading.Tasks.Task GorseliIndirAsync(Image resim, string adres)
    {
        // `_kabuk` is non-null here, because `Gorsel` returns early without it.
        var yol = await _kabuk.Gorseller.GetirAsync(adres);
        if (yol == null) return;
        // The download may finish off the UI thread, so the control is updated through
        // `ArayuzIpligindeCalistir`.
        ArayuzIpligindeCalistir(() => GorseliYukle(resim, yol));
    }

    /// <summary>Önbellek dosyası okunamazsa hatayı kaydedip resmi gizler.</summary>
    private static void GorseliYukle(Image resim, string yol)
    {
        try
        {
            // A cached file that cannot be decoded throws here, and the image is hidden instead.
            resim.Source = new Avalonia.Media.Imaging.Bitmap(yol);
            resim.IsVisible = true;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            resim.IsVisible = false;
        }
    }
    /// <summary>Sayı tuş takımı kutusu açık mı.</summary>
    internal bool NumpadAcik => NumpadKutu.IsVisible;

}
