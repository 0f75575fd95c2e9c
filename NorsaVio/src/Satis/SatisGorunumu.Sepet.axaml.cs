/*
 * Drives the till's sales screen on top of a basket model held in `Kume`, which owns one basket
 * per tab. A scanned or typed code flows through `BarkodIsle`. It is sorted by
 * `BarkodCozumleyici`, then looked up in the local catalogue, then in the cache of earlier server
 * hits, and last on the server. The product then reaches `UrunEkleAsync`, which prices it through
 * `_fiyatlayici` and moves the row focus to the new line. Card rows are kept one per basket line
 * by `SatirlariEsitle`. Focus lives in `_odak` and `_klavyeOdagi`, separate from the basket.
 * Amounts are formatted in the chosen display currency through `Para`.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using NorsaVio.AnaEkran;
using NorsaVio;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Sunucu;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Surface;

namespace NorsaVio.Satis;

public partial class SatisGorunumu : UserControl, ISurfaceDescriptor
{
    public bool MusteriSepetiAc(MusteriOzeti musteri, bool iade)
    {
        // For a return basket the warning uses the return-specific lock text. Otherwise
        // `KilitliyseUyar` falls back to its general locked message.
        if (KilitliyseUyar(iade ? Loc.Get("Satis.IadeKilitli") : null)) return false;
        Kume.MusteriSepeti(musteri, iade);
        BarkodKutu.Focus();
        return true;
    }

    /// <summary>
    /// Returns true and warns when the active basket must not change, because its own receipt or
    /// its exchange partner's receipt is already printed.
    /// </summary>
    private bool SepetKilidindeyseUyar()
    {
        var s = Sepet;
        // Fiş basıldıysa, ya da bu sekmenin değişim eşinin fişi basıldıysa
        // işlem yapılamaz.
        if (s.BasilmisFis is not null || Kume.DegisimEsi(s)?.BasilmisFis is not null)
        { Uyar(Loc.Get("Satis.FisBasildiKilit"), MessageSeverity.Warning); return true; }
        return false;
    }

    public void SekmeSec(int sira) { Kume.Sec(sira); BarkodKutu.Focus(); }
    public void SekmeKapat(int sira) => _ = SekmeKapatAsync(sira);
    internal async Task SekmeKapatAsync(int sira)
    {
        // Only the first basket in the returned list is located and closed here. An empty list
        // means there is nothing to close.
        var kapanacak = Kume.KapanacakSepetler(sira);
        if (kapanacak.Count == 0) return;
        // If the baskets cannot be emptied, the tab stays open. Without a shell there is no
        // clearing step and the tab closes directly.
        if (_kabuk is not null && !await SepetleriBosaltAsync(kapanacak, "Gerekce.SekmeKapat")) return;
        // The index is looked up again after the await, because the tab list may have changed in
        // the meantime. A basket that is no longer present gives -1 and nothing is closed.
        var dizin = Kume.Sepetler.ToList().IndexOf(kapanacak[0]);
        if (dizin >= 0) Kume.Kapat(dizin);
    }
    public Task AskidanCagirAc() => AskidanCagirAsync("");

    internal System.Collections.Generic.IReadOnlyList<SepetKartSatiri> Satirlar => _satirlar;

    /// <summary>Odaktaki kalem; geçerli odak yoksa son kalem.</summary>
    internal SepetKalemi OdakKalem =>
        (_odak >= 0 && _odak < Sepet.Kalemler.Count) ? Sepet.Kalemler[_odak] : Sepet.Kalemler.LastOrDefault();

    /// <summary>
    /// Decides whether rows get the staff button, from the shell's programs and modules. A missing
    /// shell passes nulls.
    /// </summary>
    private bool PersonelAcik => ModAynasi.ModServisAcik(
        _kabuk?.Baglam.Programlar, "PersonelServisi", _kabuk?.Baglam.Moduller);

    private async Task PersonelAsync(SepetKalemi kalem)
    {
        // Needs a line, an owning window for the dialog and a shell, and silently does nothing if
        // any of them is missing.
        if (kalem is null || Pencere is not { } p || _kabuk is not { } ks) return;
        var sunucu = ks.Islemler;
        if (sunucu is null) { Uyar(Loc.Get("Personel.Cevrimdisi"), MessageSeverity.Warning); return; }
        // The staff list is fetched once and cached in `_personeller`. After a failed fetch the
        // field stays null, so the next call tries again.
        if (_personeller is null)
            try
            {
                // A staff member with an empty name is shown by code instead.
                _personeller = [..
                    (await sunucu.PersonellerAsync()).Select(
                        x => new PersonelSatiri(x.Id, x.Uid, x.Code, x.Name is { Length: > 0 } ad ? ad : x.Code))];
            }
            catch (Exception ex) when (ex is not OutOfMemoryException) { HataKaydi.Yakala(ex); Uyar(Loc.Get("Tahsilat.FisBilgileri.PersonelHatasi") + " " + ex.Message, MessageSeverity.Warning); return; }
        var dialog = new PersonelSecDialog(_personeller);
        if (!await dialog.ShowDialogAsync(p)) return;
        // If the dialog is confirmed with no selection, both the staff uid and the name are passed
        // as null.
        Sepet.KalemPersoneli(kalem.Kimlik, dialog.Secilen?.Uid, dialog.Secilen?.Ad);
        BarkodKutu.Focus();
    }

    /// <summary>Satırlar yalnız kurulurken ayrılır/yeniden kurulur; iptal/yükleme
    /// gibi uç durumlarda. Normal satış yolu EŞİTLEMEYE gider.</summary>
    private void SatirlariYenidenKur()
    {
        // Every row is detached before the list is cleared, so that no row stays attached to its
        // old line.
        foreach (var s in _satirlar) s.Ayril();
        _satirlar.Clear();
        SepetListesi.Children.Clear();
        SatirlariEsitle();
    }

    /// <summary>Kalem başına kart satırı korunur; sepetten çıkan kalemlerin
    /// satırları ayrılır, kalanlar kalem sırasıyla yeniden dizilir.</summary>
    private void SatirlariEsitle()
    {
        var kalemler = Sepet.Kalemler;
        // Maps each existing row to its line, so that lines still in the basket keep their row
        // object and its event handlers.
        var esle = _satirlar.ToDictionary(s => s.Kalem, s => s);
        // Rows whose line has left the basket are detached. The panel and the list are then
        // rebuilt in basket order from the map.
        foreach (var s in _satirlar.Where(s => !kalemler.Contains(s.Kalem)).ToList())
        {
            s.Ayril();
            _satirlar.Remove(s);
        }
        SepetListesi.Children.Clear();
        _satirlar.Clear();
        for (var i = 0; i < kalemler.Count; i++)
        {
            if (!esle.TryGetValue(kalemler[i], out var satir))
            {
                // A row is created and wired only for a line seen for the first time, so reused
                // rows never get their handlers twice.
                satir = new SepetKartSatiri(kalemler[i], i, Para, PersonelAcik);
                satir.MiktarIstendi += s => MiktarAsync(s.Kalem);
                satir.IndirimIstendi += s => IndirimAsync(s.Kalem, false);
                satir.PersonelIstendi += s => _ = PersonelAsync(s.Kalem);
                satir.SilIstendi += s => _ = SatirSilAsync(s.Kalem);
                // İmleçle basınca klavye odağı vurgusu kalkar.
                satir.PointerPressed += (_, _) => { _klavyeOdagi = false; OdagiGoster(); };
            }
            // The index is refreshed on every pass, because removals shift later lines up.
            satir.Sira = i;
            _satirlar.Add(satir);
            SepetListesi.Children.Add(satir);
        }
        // Keeps the focus inside the list. An empty basket sets it to -1, which `OdakKalem` treats
        // as no focus.
        if (_odak >= kalemler.Count) _odak = kalemler.Count - 1;
        OdagiGoster();
        BosSepet.IsVisible = kalemler.Count == 0;
        SepetKaydirici.IsVisible = kalemler.Count > 0;
    }

    /// <summary>Yukarı/aşağı — basış başına bir satır. Odak ayrı durum; sepet
    /// bununla değişmez.</summary>
    private void OdakTusu(object? sender, KeyEventArgs e)
    {
        if (e.KeyModifiers != KeyModifiers.None
            || e.Key is not (Key.Up or Key.Down)
            || Sepet.Kalemler.Count == 0) return;
        var n = Sepet.Kalemler.Count;
        // With no focus yet, the last line is the starting point. Example: with 3 lines, `_odak`
        // at -1 and no keyboard focus, Up gives `mevcut` 2 and `_odak` 2 and only highlights that
        // line. A second Up then moves to 1.
        var mevcut = _odak < 0 ? n - 1 : _odak;
        // İlk basışta yalnız mevcut satır vurgulanır, odak kaymaz.
        _odak = e.Key == Key.Up
            ? Math.Max(0, mevcut - (_klavyeOdagi ? 1 : 0))
            : Math.Min(n - 1, mevcut + (_klavyeOdagi ? 1 : 0));
        _klavyeOdagi = true;
        OdagiGoster();
        // The bound check guards against the row list lagging behind the basket.
        if (_odak < _satirlar.Count) _satirlar[_odak].BringIntoView();
        e.Handled = true;
    }

    private void OdagiGoster()
    {
        // A row is highlighted only while focus came from the keyboard, so mouse use or a newly
        // added line shows no highlight.
        for (var i = 0; i < _satirlar.Count; i++) _satirlar[i].Odakta = _klavyeOdagi && i == _odak;
        // Command states are invalidated after every focus change.
        Komutlar.InvalidateAll();
    }

    /// <summary>Kasiyer satış ekranı kilitli (rol tipi 1).</summary>
    public bool SatisKilitli => _kabuk?.Kullanici?.RoleType == 1;

    /// <summary>Kilitliyse kullanıcıyı ilgilendiren bir uyarı — action'lar artık
    /// butondan bağımsız erişilebiliyor (kısayol/arayüz), işlemleri buraya dayadık.</summary>
    public bool KilitliyseUyar(string? mesaj = null)
    {
        if (!SatisKilitli) return false;
        Uyar(mesaj ?? Loc.Get("Satis.Kilitli"), MessageSeverity.Warning);
        return true;
    }

    private void BarkodGonder()
    {
        var metin = BarkodKutu.Text ?? "";
        // The box is cleared before processing, so the next scan starts empty even if handling
        // returns early.
        BarkodKutu.Text = "";
        BarkodIsle(metin);
        BarkodKutu.Focus();
    }

    public void BarkodIsle(string ham)
    {
        if (string.IsNullOrWhiteSpace(ham)) return;
        // Both the role lock and the printed-receipt lock stop every kind of scan, including
        // customer and held-basket codes.
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;
        var sonuc = BarkodCozumleyici.Coz(ham, _barkodAyarlari);
        switch (sonuc.Tip)
        {
            // This type is recognised and deliberately ignored. The special types are handled and
            // return before any product lookup.
            case BarkodTipi.YokSay: return;
            case BarkodTipi.MusteriKodu:
                MusteriCagir(sonuc.Arama); return;
            case BarkodTipi.AskidanCagir:
                _ = AskidanCagirAsync(sonuc.No); return;
            case BarkodTipi.AskiyaEkle:
                _ = AskiyaEkleAsync(sonuc.No); return;
            case BarkodTipi.FisCagir:
                _ = FisBulAsync(sonuc.No); return;
        }
        var u = UrunBul(sonuc);
        // Yerelde yoksa daha önce sunucudan bulunanlara bakılır.
        if (u is null && !sonuc.KodIle)
        {
            foreach (var aday in sonuc.AramaAdaylari)
                if (_sunucudanBulunan.TryGetValue(aday, out var sunucuda))
                {
                    // A cached hit multiplies the scanned quantity by the stored factor. Example:
                    // quantity 2 with factor 6 adds 12.
                    UrunEkle(sunucuda.Urun, sonuc.Miktar * sunucuda.Katsayi, sonuc.Gs1?.Lot, sonuc.Gs1?.Skt);
                    return;
                }
            // Yereldeki önbellekte yoksa sunucudan sorulur.
            var sorgu = BarkodSorgusu;
            // An injected `BarkodSorgusu` takes priority. Otherwise the shell's server operations
            // are used when they are available.
            if (sorgu is null && _kabuk?.Islemler is { } islemler)
                sorgu = b => islemler.UrunBarkodlaBulAsync(b);
            if (sorgu is not null)
            {
                // Control returns at once. The pending task is kept in `SonSunucuSorgusu` so it
                // can be awaited.
                SonSunucuSorgusu = SunucudanEkleAsync(sorgu, sonuc);
                return;
            }
        }
        // Reached when there is no server query or when the search was by code.
        if (u is null) { BulunamadiBildir(sonuc.Arama); return; }
        UrunEkle(u, sonuc.Miktar, sonuc.Gs1?.Lot, sonuc.Gs1?.Skt);
    }

    /// <summary>Barkod için sunucu sorgusu; boşsa sunucu işlemleri kullanılır.</summary>
    internal Func<string, Task<(global::ZalvoTro.Sozlesme.V1.Product, decimal)?>>? BarkodSorgusu { get; set; }
    internal Task? SonSunucuSorgusu { get; private set; }

    private async Task SunucudanEkleAsync(Func<string, Task<(global::ZalvoTro.Sozlesme.V1.Product, decimal)?>> sorgu, BarkodSonucu sonuc)
    {
        // Candidates are tried in order. A null answer moves on to the next one, while an
        // exception logs the error and ends the search, which leads to the not-found message.
        foreach (var aday in sonuc.AramaAdaylari)
        try
        {
            var bulunan = await sorgu(aday);
            if (bulunan is null) continue;
            var ozet = GrpcAnlikGoruntuKaynagi.Ozet(bulunan.Value.Item1);
            // Caches the summary and factor under the candidate that matched, so the next scan of
            // it skips the server.
            _sunucudanBulunan[aday] = (ozet, bulunan.Value.Item2);
            await UrunEkleAsync(ozet, sonuc.Miktar * bulunan.Value.Item2, sonuc.Gs1?.Lot, sonuc.Gs1?.Skt);
            return;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException) { HataKaydi.Yakala(ex); break; }
        BulunamadiBildir(sonuc.Arama);
    }

    private UrunOzeti? UrunBul(BarkodSonucu s)
    {
        var k = _kabuk?.Katalog;
        if (k is null) return null;
        // A code search compares the product code case-insensitively and ignores barcodes.
        if (s.KodIle) return k.Urunler().FirstOrDefault(u => string.Equals(u.Kod, s.Arama, StringComparison.OrdinalIgnoreCase));

        foreach (var aday in s.AramaAdaylari)
        {
            var urun = k.UrunBarkodla(aday);
            if (urun is not null) return urun;
        }
        // The code fallback applies only when the barcode settings allow code search.
        if (!_barkodAyarlari.KodArama) return null;
        return k.Urunler().FirstOrDefault(u => string.Equals(u.Kod, s.Arama, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Ürünü sepete ekler; fiyatlama görevi <c>SonFiyatlama</c>'da tutulur.
    /// Lot/SKT GS1'den gelir.</summary>
    public void UrunEkle(UrunOzeti u, decimal miktar, string? lot = null, string? skt = null) =>
        SonFiyatlama = UrunEkleAsync(u, miktar, lot, skt);

    internal async Task UrunEkleAsync(UrunOzeti u, decimal miktar, string? lot = null, string? skt = null)
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;
        if (!u.Aktif) { Uyar(Loc.Format("Satis.UrunPasif", u.Ad), MessageSeverity.Warning); return; }
        var sepet = Sepet;
        FiyatlayiciyiHazirla();
        // When instant prices are not enough, the line goes through the pricer's asynchronous
        // path, unless the basket is in standard mode and the pricer has no query. A null line
        // there shows the pricing error.
        if (!sepet.AnlikFiyatYeterli && (!sepet.StandartKip || _fiyatlayici.Sorgu is not null))
        {
            var (k, sonuc) = await _fiyatlayici.EkleAsync(sepet, u, miktar, lot, skt);
            if (k is null) { FiyatHatasiniGoster(sonuc, u.Ad); return; }
            if (u.KdvDepartmani <= 0) Uyar(Loc.Format("Satis.KdvDepartmansiz", u.Ad), MessageSeverity.Warning);
            // Focus moves only if the same basket is still active after the await, so switching
            // tabs mid-pricing does not move focus in the new tab.
            if (sepet == Sepet) OdagaGetir(k);
            return;
        }
        // The local path rejects products with no price or an unresolved price before adding them.
        switch (u.FiyatDurumu)
        {
            case KasaFiyatDurumu.Fiyatsiz: Uyar(Loc.Format("Satis.Fiyatsiz", u.Ad), MessageSeverity.Warning); return;
            case KasaFiyatDurumu.Cozulemedi: Uyar(Loc.Format("Satis.FiyatCozulemedi", u.Ad), MessageSeverity.Warning); return;
        }
        if (u.KdvDepartmani <= 0) Uyar(Loc.Format("Satis.KdvDepartmansiz", u.Ad), MessageSeverity.Warning);
        var kalem = (await _fiyatlayici.EkleAsync(sepet, u, miktar, lot, skt)).Kalem;
        if (kalem is not null && sepet == Sepet) OdagaGetir(kalem);
        // The line was added but priced without the customer-specific price, so the cashier is
        // warned.
        if (kalem is not null && !sepet.AnlikFiyatYeterli)
            Uyar(Loc.Format("FiyatListesi.MusteriCevrimdisi", u.Ad), MessageSeverity.Warning);
    }

    private void OdagaGetir(SepetKalemi k)
    {
        _odak = Sepet.Kalemler.IndexOf(k);
        // The new line becomes the focus, but without a keyboard highlight. The next arrow press
        // then highlights it without moving.
        _klavyeOdagi = false;
        OdagiGoster();
        if (_odak >= 0 && _odak < _satirlar.Count) _satirlar[_odak].BringIntoView();
    }

    private void MusteriCagir(string kod)
    {
        var m = _kabuk?.Katalog.Musteriler().FirstOrDefault(x => string.Equals(x.Kod, kod, StringComparison.OrdinalIgnoreCase));
        if (m is null) { Uyar(Loc.Format("Satis.MusteriYok", kod), MessageSeverity.Warning); return; }
        var sepet = Sepet;
        var onceki = sepet.Musteri;
        // The customer is set before repricing, so that pricing sees the new customer.
        sepet.Musteri = m;
        Uyar(Loc.Format("Satis.MusteriSecildi", m.Ad), MessageSeverity.Info);
        SonFiyatlama = MusteriSonrasiFiyatlaAsync(sepet, onceki);
    }

    private async Task MusteriSonrasiFiyatlaAsync(SatisSepeti sepet, MusteriOzeti? onceki)
    {
        // If repricing for the customer fails, the previous customer is restored. This may be
        // null.
        if (!await MusteriIcinFiyatlaAsync(sepet)) sepet.Musteri = onceki;
    }

    // ── Gösterim dövizi ────

    /// <summary>Gösterim dövizinin kodu.</summary>
    public string EtkinDoviz => _etkinDoviz;

    /// <summary>TL değil ise gösterim dövizinin kuru; TL ise null.</summary>
    public GosterimKuru? EtkinKur => ParaGosterimi.TlMi(_etkinDoviz)
        ? null : _kurlar.FirstOrDefault(k => string.Equals(k.Kod, _etkinDoviz, StringComparison.OrdinalIgnoreCase));

    /// <summary>Tutarı ayarlı gösterim dövizinde yaz (fiş üzerinde TL kalır).</summary>
    public string Para(decimal tl) => ParaGosterimi.Goster(tl, _etkinDoviz, _kurlar);

    private void DovizleriKur()
    {
        var v = _kabuk?.Katalog.GosterimDovizleri();
        // Without a shell or catalogue there are no rates and TL is the only code.
        _kurlar = v?.Kurlar ?? System.Array.Empty<GosterimKuru>();
        // TL her zaman en sonda.
        _dovizKodlari = [.. (v?.Kodlar ?? System.Array.Empty<string>()).Where(k => !ParaGosterimi.TlMi(k)), "TL"];
        // A previously chosen code that is no longer offered falls back to TL.
        if (!_dovizKodlari.Contains(_etkinDoviz, StringComparer.OrdinalIgnoreCase)) _etkinDoviz = "TL";
        DovizPaneli.Children.Clear();
        foreach (var kod in _dovizKodlari)
        {
            var buton = new Button { Content = kod };
            buton.Classes.Add("kasa");
            buton.Classes.Add("doviz");
            if (string.Equals(kod, _etkinDoviz, StringComparison.OrdinalIgnoreCase)) buton.Classes.Add("etkin");
            var kur = _kurlar.FirstOrDefault(k => string.Equals(k.Kod, kod, StringComparison.OrdinalIgnoreCase));
            if (kur is not null)
                ToolTip.SetTip(buton, Loc.Format("Doviz.KurIpucu", kur.Kod, kur.Alis.ToString("N4",
                    System.Globalization.CultureInfo.GetCultureInfo("tr-TR"))));
            var cekilen = kod;
            buton.Click += (_, _) => DovizSec(cekilen);
            DovizPaneli.Children.Add(buton);
        }
    }

    public void DovizSec(string kod)
    {
        // The code is not checked against the offered list. Every row and the totals are redrawn
        // at once in the new currency.
        _etkinDoviz = kod;
        foreach (var buton in DovizPaneli.Children.OfType<Button>())
            buton.Classes.Set("etkin", string.Equals(buton.Content as string, kod, StringComparison.OrdinalIgnoreCase));
        foreach (var s in _satirlar) s.Guncelle();
        ToplamlariGoster();
        BarkodKutu.Focus();
    }

    private void ToplamlariGoster()
    {
        var s = Sepet;
        AdetText.Text = Loc.Format("Satis.UrunAdet", s.Kalemler.Count,
            ParaGosterimi.Miktar(s.AdetSayisi));
        var indirim = s.ToplamIndirim;
        // Discounts below half a kuruş hide the discount rows. Example: 0.004 is hidden and 0.01
        // is shown.
        IndirimSatirlari.IsVisible = indirim > 0.005m;
        AraToplamText.Text = Loc.Format("Satis.AraToplamSatiri", Para(s.BrutToplam));
        IndirimText.Inlines = new Avalonia.Controls.Documents.InlineCollection
        {
            new Avalonia.Controls.Documents.Run(Loc.Format("Satis.IndirimSatiri", Para(indirim))),
        };
        // The promotion name, when present, is appended in normal weight after the discount
        // amount.
        if (s.Promosyon is { Ad.Length: > 0 } promosyon)
            IndirimText.Inlines.Add(new Avalonia.Controls.Documents.Run(" (" + promosyon.Ad + ")") { FontWeight = Avalonia.Media.FontWeight.Normal });
        ToplamText.Text = Para(s.Toplam);

        // yalnız iade sepetinde "fiş bul" satırı
        FisBulSatiri.IsVisible = s.Iade;
        DegisimiGoster();
        Komutlar.InvalidateAll();
    }
}
