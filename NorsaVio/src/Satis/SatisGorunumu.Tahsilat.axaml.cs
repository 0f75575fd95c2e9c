/*
 * Takes payment for the current cart, prints a draft receipt, describes the cart as a list
 * surface, and reprices the cart against a chosen price list. All repricing goes through one
 * shared _fiyatlayici. FiyatlayiciyiHazirla re-wires its query, bundle reader, product lookup and
 * clock before each use. Its Mesgul flag blocks payment and new list choices while a repricing
 * runs. _hesaplananListe marks which price-list button shows the calculating caption, and
 * FiyatPaneliniCiz rebuilds the buttons and summary after every change. Payment first settles any
 * pending campaign calculation, then keeps the cart's prices locked while the dialog is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Automation;
using System.Globalization;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Threading;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Fis;
using ZalvoTro.Sozlesme.V1;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using SkiaSharp;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Surface;
using BilesenSeti.Controls.Localization;

namespace NorsaVio.Satis;

/// <summary>Satış sepeti: barkod, fiyat listesi ve tahsilat.</summary>
public partial class SatisGorunumu : UserControl, ISurfaceDescriptor
{
    /// <summary>Tahsilat penceresini açar; satış tamamlanınca sonucu bildirir, değişim sepetini kapatır ya da
    /// müşteriyi sepetten kaldırır.</summary>
    private async Task<bool> TahsilatAsync(OdemeYontemi yontem, bool carili = false)
    {
        // Returns false without opening the dialog when either guard reports true, so callers can
        // read false as "no sale made".
        if (KilitliyseUyar() || BosUyar()) return false;
        // The dialog needs an owning window to be modal, and the shell supplies the account list,
        // so either missing ends the attempt.
        if (Pencere is not { } p || _kabuk is null) return false;
        // A repricing in progress would change totals underneath the dialog, so payment is refused
        // until it finishes.
        if (_fiyatlayici.Mesgul)
        {
            Uyar(Loc.Get("FiyatListesi.Mesgul"), MessageSeverity.Warning);
            return false;
        }
        // Bekleyen kampanya hesabı ödemeden önce çözülür.
        if (_kampanyaZamanlayici.IsEnabled)
        {
            // Stopping the timer and starting the calculation right away means the scheduled run
            // cannot fire later and recalculate after payment.
            _kampanyaZamanlayici.Stop();
            SonKampanyaCozumu = KampanyaCozAsync();
        }
        // Waits only while the task is still running; a finished task or a null one passes
        // straight through.
        if (SonKampanyaCozumu is { IsCompleted: false } bekleyen) await bekleyen;
        var sepet = Sepet;
        var os = _kabuk.Katalog.Hesaplar();
        // Active accounts of type 1 are passed as the till list; active accounts of type 2 are
        // passed as the second list.
        var kasalar = os.Where(h => h.Aktif && h.Tip == 1).ToList();
        // A non-null result marks an exchange. It is price-locked together with the cart, and
        // later decides whether the tab is closed and which messages are shown.
        var satisYapani = Kume.DegisimEsi(sepet);
        var d = new TahsilatDialog(_kabuk, sepet, yontem, kasalar,
            os.Where(h => h.Aktif && h.Tip == 2).ToList(),
            carili: carili, degisimEsi: satisYapani, kurlar: _kurlar,
            etkinDoviz: _etkinDoviz, dovizKodlari: _dovizKodlari);
        // Tahsilat penceresi açıkken sepetlerin fiyatı kilitli kalır.
        sepet.FiyatKilitle();
        satisYapani?.FiyatKilitle();
        bool tamam;
        // Unlocking in finally keeps a failing dialog from leaving prices locked, which would also
        // leave every price-list button disabled.
        try { tamam = await d.ShowDialogAsync(p); }
        finally { sepet.FiyatKilidiniAc(); satisYapani?.FiyatKilidiniAc(); }
        // Cancelling, or a dialog that produced no result, returns false and leaves the cart as it
        // was.
        if (!tamam || d.Sonuc is not { } sonuc) return false;
        SatisTamamlandi?.Invoke(sonuc);
        // Carili tahsilatta ödenmeyen kalan, müşterinin adıyla bildirilir.
        var cariBorc = d.Carili && d.Kalan > 0m ? (Kalan: d.Kalan, Musteri: sepet.Musteri?.Ad ?? "") : default;
        // An exchange closes its own tab, found by index in Kume.Sepetler; a plain sale keeps the
        // tab and only drops its customer.
        if (satisYapani is not null) Kume.Kapat(Kume.Sepetler.ToList().IndexOf(sepet));
        else sepet.Musteri = null;
        // A queued result is reported without a document number; a saved result includes BelgeNo.
        var not = sonuc.Kuyrukta ? Loc.Get(satisYapani is null ? "Satis.Kuyruklandi" : "Degisim.Kuyruklandi")
            : Loc.Format(satisYapani is null ? "Satis.Kaydedildi" : "Degisim.Kaydedildi", sonuc.BelgeNo);
        if (sonuc.Hata is not null) not += " · " + sonuc.Hata;
        if (cariBorc is { Kalan: > 0m } b) not += " · " + Loc.Format("Tahsilat.CariyeYazildi", FisVerisi.Para(b.Kalan), b.Musteri);
        // Any error text downgrades the message to a warning, even though the sale itself is
        // reported as done.
        Uyar(not, sonuc.Hata is null ? MessageSeverity.Success : MessageSeverity.Warning);
        // Sync is notified after every completed payment, whether the result was saved or queued.
        _kabuk.Senkron?.KuyrukDegisti();
        BarkodKutu.Focus();
        return true;
    }

    private async Task FisYazdirAsync()
    {
        if (BosUyar() || _kabuk is null) return;
        try
        {
            // Prints the cart as a draft, with no payment lines, an empty text, null and the
            // current time. A non-null return is a file path and switches to the file message.
            var yol = await _kabuk.Tamamlayici().FisBasAsync(Sepet.Goruntu(), Array.Empty<OdemeSatiri>(), "", null, DateTimeOffset.Now);
            Uyar(yol is null ? Loc.Get("Satis.FisBasildi") : Loc.Format("Satis.FisDosya", yol), MessageSeverity.Info);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex, "FisYazdirAsync"); Uyar(Loc.Format("Satis.FisHatasi", ex.Message), MessageSeverity.Error);
        }
    }

    /// <summary>
    /// SelectedCount is 1 only when the keyboard is in the list and an item has focus. The notes
    /// always carry the tab count and the currency, plus one line each when the cart is a return or
    /// an exchange.
    /// </summary>
    public SurfaceDescription Describe() => new()
    {
        Kind = SurfaceKind.List,
        Name = "SatisSepeti",
        Columns =
        [
            new ColumnDescription { Name = "ad",     Label = Loc.Get("Satis.Sutun.Urun"),     Kind = "metin" },
            new ColumnDescription { Name = "miktar", Label = Loc.Get("Satis.Sutun.Miktar"), Kind = "sayı" },
            new ColumnDescription { Name = "birim",  Label = Loc.Get("Satis.Sutun.Birim"), Kind = "metin" },
            new ColumnDescription { Name = "tutar",  Label = Loc.Get("Satis.Sutun.Tutar"),    Kind = "para" }
        ],
        RowCount = Sepet.Kalemler.Count,
        SelectedCount = _klavyeOdagi && OdakKalem is not null ? 1 : 0,
        Step = Sepet.Baslik,
        Notes = new List<string>(
        [
            Loc.Format("Satis.Tanitim.Sekmeler", Kume.Sepetler.Count),
            Loc.Format("Satis.Tanitim.Doviz", _etkinDoviz),
            .. (Sepet.Iade ? new[] { Loc.Get("Satis.Tanitim.Iade") } : Array.Empty<string>()),
            .. (Sepet.DegisimUid is not null ? new[] { Loc.Get("Satis.Tanitim.Degisim") } : Array.Empty<string>())
        ])
    };

    // ───────────────────── fiyat listesi ─────────────────────

    /// <summary>Kasa sepeti fiyatlama sorgusunun yerine geçer; boşsa sunucu işlemleri kullanılır.</summary>
    internal Func<PosBasketPriceRequest, Task<PosBasketPriceResponse>>? FiyatlamaSorgusu { get; set; }

    /// <summary>Fiyat listesi seçeneklerini getiren sorgu.</summary>
    internal Func<Task<FiyatListesiSecenekleri>>? FiyatSecenekSorgusu { get; set; }

    /// <summary>Yeniden fiyatlama teklifini eski ve yeni toplamla onaylatır; boşsa onay kutusu gösterilir.</summary>
    internal Func<FiyatTeklifi, decimal, decimal?, Task<bool>>? FiyatOnaySorucu { get; set; }

    /// <summary>Son fiyat listesi seçiminin görevi.</summary>
    internal Task? SonFiyatlama { get; private set; }

    /// <summary>
    /// Takes each button's caption whether its content is a string or a TextBlock, and an empty
    /// string otherwise; buttons built by FiyatPaneliniCiz hold a TextBlock.
    /// </summary>
    internal IReadOnlyList<string> FiyatDugmeMetinleri =>
        [.. FiyatDugmeleri.Children.OfType<Button>().Select(b => b.Content as string ?? (b.Content as TextBlock)?.Text ?? "")];

    /// <summary>
    /// The active button is the one carrying the "etkin" class, and only a TextBlock caption is
    /// reported.
    /// </summary>
    internal string? SeciliFiyatDugmesi =>
        FiyatDugmeleri.Children.OfType<Button>().FirstOrDefault(b => b.Classes.Contains("etkin")) is { } secili
            ? (secili.Content as TextBlock)?.Text
            : null;

    internal string FiyatOzetMetni => FiyatOzeti.Text ?? "";

    internal SepetFiyatlayici Fiyatlayici => _fiyatlayici;

    /// <summary>Ayarlanmış sorgu yoksa sunucu işlemlerinin kasa sepeti fiyatlaması kullanılır; ikisi de yoksa null döner.</summary>
    private Func<PosBasketPriceRequest, Task<PosBasketPriceResponse>>? FiyatSorgusu()
    {
        // An injected query always takes priority over the shell's server operations.
        if (FiyatlamaSorgusu is { } sorgu) return sorgu;
        return _kabuk?.Islemler is { } islemler
            ? i => islemler.KasaSepetiFiyatlaAsync(i) : null;
    }

    /// <summary>Fiyat demetini okuyan işlev; boşsa kabuktan okunur.</summary>
    internal Func<string, FiyatDemeti?>? DemetOkuyucu { get; set; }

    /// <summary>Fiyatlayıcının saati; boşsa UTC şimdiki zaman kullanılır.</summary>
    internal Func<DateTimeOffset>? FiyatSaati { get; set; }

    /// <summary>Fiyatlandırıcıyı o anki kaynak ve sorgu işlevleriyle eşler. Mağaza ayarı sonradan değişse de
    /// bir sonraki fiyatlama güncel değeri kullanır.</summary>
    private void FiyatlayiciyiHazirla()
    {
        _fiyatlayici.Sorgu = FiyatSorgusu();
        _fiyatlayici.DemetOku = DemetOkuyucu ?? (_kabuk is { } k ? new Func<string, FiyatDemeti?>(k.FiyatDemetiGetir) : null);
        // The shell is read when each lookup runs, not when the lookup is wired, so a missing
        // shell yields null instead of a stale catalogue.
        _fiyatlayici.AnlikUrun = id => _kabuk?.Katalog.UrunIdle(id);
        _fiyatlayici.Saat = FiyatSaati ?? (() => DateTimeOffset.UtcNow);
    }

    private void FiyatPaneliniKur()
    {
        // Both events redraw through the UI thread. InvalidateAll refreshes commands whose
        // availability follows the busy flag.
        _fiyatlayici.MesgulDegisti += () => ArayuzIpligindeCalistir(() => { FiyatPaneliniCiz(); Komutlar.InvalidateAll(); });
        if (_kabuk is not null)
            _kabuk.FiyatDemetleriDegisti += () => ArayuzIpligindeCalistir(() =>
            {
                FiyatPaneliniCiz();
                // Dropping the cached label prices forces a rebuild against the new bundles; until
                // then EtiketFiyati returns null for carts that need computed prices.
                _etiket = null;
                EtiketFiyatlariniGuncelle();
            });
        FiyatPaneliniCiz();
    }

    private void FiyatPaneliniCiz()
    {
        var sepet = Sepet;
        // At most five lists are offered, and none when selection is not allowed; the standard
        // option with an empty uid always comes first.
        var listeler = _fiyatSecenekleri.SecebilirMi
            ? _fiyatSecenekleri.Listeler.Take(5).ToList()
            : new List<FiyatListesiSecenegi>();
        var secenekler = new List<(string Uid, string Ad)> { ("", Loc.Get("FiyatListesi.Standart")) };
        secenekler.AddRange(listeler.Select(l => (l.Uid, l.Ad)));
        // The panel stays visible for a cart on a non-standard list even when no lists are
        // offered, so the cashier can switch back to standard.
        FiyatPaneli.IsVisible = listeler.Count > 0 || !sepet.StandartKip;
        FiyatDugmeleri.Children.Clear();
        // A null list uid maps to "", which matches the standard option's uid.
        var etkinUid = sepet.FiyatListesiUid ?? "";
        var mesgul = _fiyatlayici.Mesgul;
        for (var i = 0; i < secenekler.Count; i++)
        {
            var (uid, ad) = secenekler[i];
            // Only the button of the list being calculated gets the calculating caption; the
            // others keep their names.
            var hesaplaniyor = mesgul && _hesaplananListe == uid;
            var metin = new TextBlock
            {
                Text = hesaplaniyor ? Loc.Get("FiyatListesi.Hesaplaniyor") : ad,
                TextTrimming = TextTrimming.CharacterEllipsis,
                TextWrapping = TextWrapping.NoWrap,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                FontSize = 13,
                FontWeight = FontWeight.SemiBold
            };
            metin.Classes.Add("kasa");
            // All buttons are disabled while repricing runs, while prices are locked by the
            // payment dialog, and for return carts.
            var dugme = new Button
            {
                Content = metin,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                MaxWidth = FiyatDugmesiEnGenisi(secenekler.Count),
                IsEnabled = !mesgul && !sepet.FiyatKilitli && !sepet.Iade
            };
            dugme.Classes.Add("kasa");
            dugme.Classes.Add("segment");
            if (uid == etkinUid) dugme.Classes.Add("etkin");
            ToolTip.SetTip(dugme, uid.Length == 0 ? Loc.Get("FiyatListesi.StandartIpucu") : ad);
            AutomationProperties.SetName(dugme, Loc.Format("FiyatListesi.ErisilebilirAd", ad));
            var hedefUid = uid;
            var hedefAd = ad;
            // The click stores its task in SonFiyatlama so the selection can be awaited from
            // outside.
            dugme.Click += (_, _) => SonFiyatlama = FiyatListesiSecAsync(hedefUid, hedefAd);
            FiyatDugmeleri.Children.Add(dugme);
        }
        FiyatOzeti.Text = FiyatOzetiMetni(sepet, listeler);
    }

    private double FiyatDugmesiEnGenisi(int adet)
    {
        // Usable width is the panel width minus padding and 8. With width 500, padding 10 on each
        // side and 4 buttons, this gives 472, then floor((472 − 6) / 4) = 116, capped by
        // FiyatDugmesiEnGenis and never below 56. Before layout the width is 0, so the cap itself
        // is returned.
        var genislik = FiyatPaneli.Bounds.Width - FiyatPaneli.Padding.Left - FiyatPaneli.Padding.Right - 8;
        if (genislik <= 0 || adet <= 0) return FiyatDugmesiEnGenis;
        return Math.Max(56, Math.Min(FiyatDugmesiEnGenis, Math.Floor((genislik - 2 * (adet - 1)) / adet)));
    }

    private string FiyatOzetiMetni(NorsaVio.Uygulama.Satis.SatisSepeti sepet, IReadOnlyList<FiyatListesiSecenegi> listeler)
    {
        if (sepet.StandartKip) return Loc.Get("FiyatListesi.OzetStandart");
        // Counts the lines priced from the list and the lines that fell back to their base price.
        var (listeden, temelden) = sepet.FiyatKaynakSayilari();
        var metin = Loc.Format("FiyatListesi.Ozet", sepet.FiyatListesiAdi ?? "", listeden, temelden);
        var kapsamDisi = sepet.Kalemler.Count(k => KasaSepetFiyati.KapsamDisi(k.Satir()));
        if (kapsamDisi > 0) metin += Loc.Format("FiyatListesi.OzetKapsamDisi", kapsamDisi);
        // Flags an active list that has no button, for example one beyond the first five; with no
        // offered lists this is always appended.
        if (listeler.All(l => l.Uid != sepet.FiyatListesiUid)) metin += Loc.Get("FiyatListesi.PaneldeYok");
        metin += DemetGecerlilikMetni(sepet.FiyatListesiUid);
        return metin;
    }

    private string DemetGecerlilikMetni(string? listeUid)
    {
        // Wired first so that DemetOku and Saat reflect the current settings; Saat is never null
        // afterwards.
        FiyatlayiciyiHazirla();
        var demet = _fiyatlayici.DemetOku?.Invoke(listeUid);
        if (demet is null) return Loc.Get("FiyatListesi.DemetOzetYok");
        // A bundle that is no longer valid by the pricing clock gives the stale text. Otherwise
        // its validity end is shown as local HH:mm.
        if (!demet.Gecerli(_fiyatlayici.Saat())) return Loc.Get("FiyatListesi.DemetOzetEski");
        return Loc.Format("FiyatListesi.DemetOzet",
            demet.GecerlilikSonu.ToLocalTime().ToString("HH:mm", CultureInfo.GetCultureInfo("tr-TR")));
    }

    internal async Task FiyatListesiSecAsync(string listeUid, string listeAdi)
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;
        var sepet = Sepet;
        if (_fiyatlayici.Mesgul)
        {
            Uyar(Loc.Get("FiyatListesi.Mesgul"), MessageSeverity.Warning);
            return;
        }
        FiyatlayiciyiHazirla();
        // Set before the await so that redraws triggered by the busy flag put the calculating
        // caption on this button.
        _hesaplananListe = listeUid;
        // The empty uid of the standard option becomes null, and its name is dropped with it.
        var uid = listeUid.Length == 0 ? null : listeUid;
        var ad = uid is null ? null : listeAdi;
        // The old total is taken before repricing so the confirmation can compare the two totals.
        var eskiToplam = sepet.Toplam;
        var sonuc = await _fiyatlayici.YenidenFiyatlaAsync(sepet, uid, ad, async teklif =>
        {
            // The new total can be null, in which case the question shows a dash.
            var yeniToplam = sepet.TeklifToplami(teklif);
            if (FiyatOnaySorucu is { } sorucu) return await sorucu(teklif, eskiToplam, yeniToplam);
            // With no window to ask in, the offer is accepted without confirmation.
            if (Pencere is not { } pencere) return true;
            var soru = Loc.Format("FiyatListesi.OnaySoru",
                uid is null ? Loc.Get("FiyatListesi.Standart") : listeAdi,
                Para(eskiToplam),
                yeniToplam is { } yeni ? Para(yeni) : "—",
                teklif.ListedenSayisi,
                teklif.TemeldenSayisi);
            return await TbMessageBox.ConfirmAsync(pencere, Loc.Get("FiyatListesi.OnayBaslik"), soru, MessageSeverity.Warning);
        });
        // Cleared whatever the outcome, so the redraw below restores every button's normal
        // caption.
        _hesaplananListe = null;
        ArayuzIpligindeCalistir(() =>
        {
            FiyatPaneliniCiz();
            if (sonuc.Basarili)
            {
                // Informs the cashier only when some lines took list prices and some stayed out of
                // scope.
                if (sonuc.KapsamDisi > 0 && sonuc.Uygulanan > 0)
                    Uyar(Loc.Format("FiyatListesi.KapsamDisiKaldi", sonuc.KapsamDisi), MessageSeverity.Info);
            }
            else if (sonuc.Tur != FiyatHataTuru.Vazgecildi)
            {
                FiyatHatasiniGoster(sonuc);
            }
            // The campaign check runs after every selection attempt, successful or not.
            KampanyaSor();
            BarkodKutu.Focus();
        });
    }

    internal async Task<bool> MusteriIcinFiyatlaAsync(NorsaVio.Uygulama.Satis.SatisSepeti sepet)
    {
        // Empty carts and return carts count as done without repricing.
        if (sepet.Bos || sepet.Iade) return true;
        FiyatlayiciyiHazirla();
        // With no query and the cart on the standard list there is nothing to recompute.
        if (_fiyatlayici.Sorgu is null && sepet.StandartKip) return true;
        _hesaplananListe = sepet.FiyatListesiUid ?? "";
        // Passing null instead of a confirmer reprices the cart on its current list without asking
        // the cashier.
        var sonuc = await _fiyatlayici.YenidenFiyatlaAsync(sepet, sepet.FiyatListesiUid, sepet.FiyatListesiAdi, null);
        _hesaplananListe = null;
        ArayuzIpligindeCalistir(FiyatPaneliniCiz);
        if (sonuc.Basarili) return true;
        FiyatHatasiniGoster(sonuc);
        return false;
    }

    internal Task? SonEtiketTazelemesi { get; private set; }

    /// <summary>
    /// The key joins the list uid, the customer's account id, the active category and whether any
    /// pricing query exists; a change in any of them makes the cached label prices unusable.
    /// </summary>
    private string EtiketAnahtari()
        => $"{Sepet.FiyatListesiUid}|{KasaSepetFiyati.CariId(Sepet.Musteri)}|{_etkinKategoriId}|{_kabuk?.Islemler is not null || FiyatlamaSorgusu is not null}";

    /// <summary>Ürün etiketinde gösterilecek fiyat: anlık fiyat yetiyorsa ürünün kendi fiyatı, değilse güncel anahtarla
    /// hesaplanmış etiket fiyatı.</summary>
    internal decimal? EtiketFiyati(NorsaVio.Uygulama.Senkron.UrunOzeti? u)
    {
        if (u is null) return null;
        // When the instant price is enough, the product's own price is shown and the cache is
        // ignored.
        if (Sepet.AnlikFiyatYeterli) return u.Fiyat;
        // Cached prices count only while their key matches the current one; a stale key or a
        // product missing from the cache gives null.
        return _etiket is (var anahtar, var fiyatlar) && anahtar == EtiketAnahtari()
            && fiyatlar.TryGetValue(u.Id, out var f) ? f : null;
    }
}
