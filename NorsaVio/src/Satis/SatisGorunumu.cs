/*
 * Builds the interactive parts of the cashier sales screen. A toggled on-screen numpad types into
 * the barcode box. A pointer-dragged divider sets the cart card's width as a clamped percentage of
 * the body. Sale commands are registered under string keys with shortcuts, and the bottom-bar
 * buttons look them up by key. Repeating the last line, changing quantities, deleting lines and
 * clearing the cart all pass the lock checks and are repriced where needed. Reductions and
 * deletions first ask for a cancellation reason through GerekceSorAsync, then record it with
 * IzYazAsync, and change the cart only if the line still exists after both awaits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Surface;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Guncelleme;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Satis;

/// <summary>Kasa satış ekranı: hatasız, hızlı ve sade.</summary>
public partial class SatisGorunumu : UserControl, ISurfaceDescriptor
{

    /// <summary>Barkod kutusuna yazan, düğmeyle açılıp kapanan büyük tuşlu numpad.</summary>
    private void NumpadKur()
    {
        NumpadDugme.Click += (_, _) =>
        {
            // The toggle's "acik" class mirrors the box's visibility, so the button's styling
            // always follows the open state.
            NumpadKutu.IsVisible = !NumpadKutu.IsVisible;
            NumpadDugme.Classes.Set("acik", NumpadKutu.IsVisible);
        };

        // Comma and asterisk are appended to the barcode text as literal characters like the
        // digits; this code gives them no other meaning.
        string[] tuslar = { "7", "8", "9", "4", "5", "6", "1", "2", "3", ",", "0", "*" };
        foreach (string t in tuslar)
        {
            Button b = new() { Content = t };
            b.Classes.Add("kasa");
            b.Classes.Add("numTus");
            // Each key's handler captures its own loop variable t, because foreach gives every
            // iteration a fresh variable, so each button appends its own character.
            b.Click += (_, _) =>
            {
                // With a null Text, null + t yields just t, so the first press works on an empty
                // box; moving the caret to the end and refocusing lets typing or scanning continue
                // in the same field.
                BarkodKutu.Text = BarkodKutu.Text + t;
                BarkodKutu.CaretIndex = BarkodKutu.Text.Length;
                BarkodKutu.Focus();
            };
            NumpadIzgara.Children.Add(b);
        }

        Button sil = new() { Content = new TbIcon { IconKey = "BackspaceOutline", Size = 20 } };
        sil.Classes.Add("kasa");
        sil.Classes.Add("numTus");
        // The inner Bagla call's result is passed to the outer one, so both the background and the
        // foreground resource keys are bound to the same delete button.
        KasaKaynak.Bagla(KasaKaynak.Bagla(sil,
            BackgroundProperty, "Kasa.KirmiziZemin"), ForegroundProperty, "Kasa.Kirmizi");
        sil.Click += (_, _) =>
        {
            string metin = BarkodKutu.Text ?? "";
            // Only the last character is removed; on empty text the slice is never reached, so
            // nothing happens.
            if (metin.Length > 0) BarkodKutu.Text = metin[..^1];
        };
        NumpadIzgara.Children.Add(sil);

        Button ekle = new()
        {
            Content = KasaKaynak.Metin(Loc.Get("Satis.NumpadEkle"), 16, FontWeight.SemiBold, "Kasa.Beyaz")
        };
        ekle.Classes.Add("kasa");
        ekle.Classes.Add("numTus");
        KasaKaynak.Bagla(ekle, BackgroundProperty, "Kasa.DegradeYesil");
        ekle.Click += (_, _) => BarkodGonder();

        // The bottom row is star, 6, star, 6, star: delete stays in column 0, and add spans
        // columns 2–4, which makes it one gap wider than twice the delete key.
        Grid zemin = new() { ColumnDefinitions = new ColumnDefinitions("*,6,*,6,*") };
        Grid.SetColumn(ekle, 2);
        Grid.SetColumnSpan(ekle, 3);
        // The delete key was first added to the numpad grid, and a control can have only one
        // parent, so it is removed there before going into the bottom row.
        NumpadIzgara.Children.Remove(sil);
        zemin.Children.Add(sil);
        zemin.Children.Add(ekle);

        // The box's current child is detached first, so that NumpadIzgara, if it was that child,
        // has no parent when the new StackPanel adopts it.
        NumpadKutu.Child = null;
        NumpadKutu.Child = new StackPanel { Spacing = 6, Children = { NumpadIzgara, zemin } };
    }

    /// <summary>Sepet ile ürün vitrini arasındaki sürüklenebilir ayraç.</summary>
    private void AyraciKur()
    {
        // The drag flag is shared by the three closures below; only movement between a press and a
        // release on the divider changes the split.
        bool suruklenen = false;
        Ayrac.PointerPressed += (_, e) =>
        {
            suruklenen = true;
            // Capturing the pointer keeps move and release events arriving at Ayrac even when the
            // cursor leaves the thin divider during a drag.
            e.Pointer.Capture(Ayrac);
            e.Handled = true;
        };
        Ayrac.PointerMoved += (_, e) =>
        {
            // A zero-width body would divide by zero, so moves before layout are ignored.
            if (!suruklenen || Govde.Bounds.Width <= 0) return;
            // The pointer's X inside Govde becomes a percentage: 600 px in a 1200 px body gives
            // 50, while 1000 px gives 83.3, which the setter clamps to 70.
            SolYuzde = e.GetPosition(Govde).X / Govde.Bounds.Width * 100;
        };
        Ayrac.PointerReleased += (_, e) =>
        {
            suruklenen = false;
            e.Pointer.Capture(null);
        };

        // Gövde boyutlanınca sol kartın piksel genişliği yüzdeye göre yeniden yazılır.
        Govde.SizeChanged += (_, _) => SolGenisligiYaz();
        HizliTusIzgarasi.SizeChanged += (_, e) =>
        {
            // A height-only change leaves the width difference at 0, so the buttons and the price
            // panel are re-laid out only when the width really changes by more than half a pixel.
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) > 0.5)
                TusOlculeriniEsitle();
        };
        FiyatPaneli.SizeChanged += (_, e) =>
        {
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) > 0.5)
                FiyatPaneliniCiz();
        };
    }

    /// <summary>
    /// The cart card's share of the body width, in percent and kept between 30 and 70; every set
    /// writes the pixel width at once, so 25 becomes 30.
    /// </summary>
    internal double SolYuzde
    {
        get => _solYuzde;
        set { _solYuzde = Math.Clamp(value, 30, 70); SolGenisligiYaz(); }
    }

    private void SolGenisligiYaz()
    {
        // Before the first layout the body width is 0, so nothing is written; the
        // Govde.SizeChanged handler applies the stored percentage later.
        if (Govde.Bounds.Width <= 0) return;

        // A 380 px floor overrides the percentage on narrow bodies: at 30% of 1000 px the 300 px
        // result becomes 380.
        SolKart.Width = Math.Max(380, Govde.Bounds.Width * _solYuzde / 100);
    }

    /// <summary>
    /// Satış ekranının komutlarını simge ve kısayollarıyla kaydeder.
    /// </summary>
    private void KomutlariKur()
    {
        // DugmeleriBagla looks these string keys up at click time, so renaming a key means
        // changing it there as well. The predicates gate some commands: line delete needs a
        // focused line and SilmeAcik, quantity needs a focused line, and unlinking needs a
        // DegisimUid on the cart.
        Komutlar.AddRange([
            new TbCommand(
                "satis.barkodOdak", Loc.Get("Satis.BarkodOdak"), () => { BarkodKutu.Focus(); BarkodKutu.SelectAll(); },
                iconKey: "BarcodeScan", gestureText: "F1"),

            new TbAsyncCommand(
                "satis.fiyatGor", Loc.Get("Satis.FiyatGor"), FiyatGorAsync,
                iconKey: "TagOutline", gestureText: "F2"),

            new TbAsyncCommand(
                "satis.urunAra", Loc.Get("Satis.UrunAra"), UrunAraAsync,
                iconKey: "Magnify", gestureText: "Ctrl+F"),

            new TbAsyncCommand(
                "satis.manuelUrun", Loc.Get("Satis.ManuelUrun"), () => ManuelUrunAsync(false),
                iconKey: "Plus"),

            new TbAsyncCommand(
                "satis.indirim", Loc.Get("Satis.Indirim"), () => IndirimAsync(null, fisF3: true),
                iconKey: "Percent", gestureText: "F3"),

            new TbCommand(
                "satis.sonUrunTekrar", Loc.Get("Satis.SonUrunTekrar"), SonUrunTekrar,
                iconKey: "Repeat", gestureText: "F4"),

            new TbAsyncCommand(
                "satis.nakit", Loc.Get("Satis.Nakit"), () => TahsilatAsync(OdemeYontemi.Nakit, false),
                iconKey: "Cash", gestureText: "F5"),

            new TbAsyncCommand(
                "satis.kart", Loc.Get("Satis.Kart"), () => TahsilatAsync(OdemeYontemi.Kart, false),
                iconKey: "CreditCardOutline", gestureText: "F6"),

            new TbAsyncCommand(
                "satis.musteri", Loc.Get("Satis.Musteri"), MusteriyeSatisAsync,
                iconKey: "AccountOutline", gestureText: "F7"),

            new TbCommand(
                "satis.iade", Loc.Get("Satis.Iade"), IadeSepetiAc,
                iconKey: "UndoVariant", gestureText: "F8"),

            new TbAsyncCommand(
                "satis.askiyaAl", Loc.Get("Satis.AskiyaAl"), AskiyaAlAsync,
                iconKey: "Pause", gestureText: "F9"),

            new TbAsyncCommand(
                "satis.askidanCagir", Loc.Get("Satis.AskidanCagir"), () => AskidanCagirAsync(""),
                iconKey: "PlayOutline", gestureText: "Shift+F9"),

            new TbAsyncCommand(
                "satis.kupon", Loc.Get("Satis.Kupon"), KuponAsync,
                iconKey: "TicketPercentOutline", gestureText: "F10"),

            new TbAsyncCommand(
                "satis.yazdir", Loc.Get("Satis.Yazdir"), FisYazdirAsync,
                iconKey: "PrinterOutline", gestureText: "F12"),

            new TbAsyncCommand(
                "satis.satirSil", Loc.Get("Satis.SatirSil"), () => SatirSilAsync(null), () => OdakKalem is not null && SilmeAcik,
                iconKey: "TrashCanOutline", gestureText: "Delete"),

            new TbAsyncCommand(
                "satis.miktar", Loc.Get("Satis.Miktar"), () => MiktarAsync(null), () => OdakKalem is not null,
                iconKey: "Calculator", gestureText: "Ctrl+M"),

            new TbAsyncCommand(
                "satis.temizle", Loc.Get("Satis.Temizle"), TemizleAsync,
                iconKey: "TrashCanOutline", gestureText: "Ctrl+Delete"),

            new TbAsyncCommand(
                "satis.fisBul", Loc.Get("Satis.FisBul"), FisBulAsync,
                iconKey: "Magnify", gestureText: "Ctrl+F8"),

            new TbCommand(
                "satis.satisaBagla", Loc.Get("Satis.SatisaBagla"), SatisaBagla,
                iconKey: "LinkVariant"),

            new TbCommand(
                "satis.bagiCoz", Loc.Get("Satis.BagiCoz"), () => Kume.BagiCoz(),
                () => Sepet.DegisimUid is not null,
                iconKey: "LinkVariantOff"),

            new TbCommand(
                "satis.yeniSepet", Loc.Get("Satis.YeniSepet"), YeniSepet,
                iconKey: "Plus")
        ]);
    }

    /// <summary>
    /// Alt çubuk düğmelerini kayıtlı komutlara ya da doğrudan işleyicilerine bağlar.
    /// </summary>
    private void DugmeleriBagla()
    {
        // The command is looked up and CanExecute is checked on every click, so buttons obey the
        // same guards as the keyboard shortcuts.
        void Bagla(Button b, string komut) => b.Click += (_, _) =>
        {
            TbCommand c = Komutlar[komut];
            if (c.CanExecute(null)) c.Execute(null);
        };

        Bagla(NakitDugme, "satis.nakit");
        Bagla(KartDugme, "satis.kart");
        Bagla(SatisaBaglaDugme, "satis.satisaBagla");
        Bagla(MusteriDugme, "satis.musteri");
        Bagla(AskiDugme, "satis.askiyaAl");
        Bagla(YazdirDugme, "satis.yazdir");
        // These three buttons bypass the registry. Clear checks for an empty cart itself, and the
        // receipt-discount button passes fisF3: false where the F3 command passes true.
        TemizleDugme.Click += (_, _) => { if (!Sepet.Bos) _ = TemizleAsync(); };
        Bagla(UrunAraDugme, "satis.urunAra");
        ManuelEkleDugme.Click += (_, _) => _ = ManuelUrunAsync(false);
        FisIndirimDugme.Click += (_, _) => _ = IndirimAsync(null, fisF3: false);
        Bagla(FisBulDugme, "satis.fisBul");
        Bagla(BagiCozDugme, "satis.bagiCoz");
    }

    /// <summary>
    /// The running repeat task is kept in SonFiyatlama rather than being returned to a command
    /// wrapper.
    /// </summary>
    private void SonUrunTekrar() => SonFiyatlama = SonUrunTekrarAsync();

    private async Task SonUrunTekrarAsync()
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;
        // The cart is taken once, so every step after the awaits acts on this same cart instance
        // even if Sepet changes meanwhile.
        SatisSepeti s = Sepet;
        SepetKalemi? son = s.Kalemler.LastOrDefault();
        if (son is not null)
        {
            // The last line is repriced at one more unit: a last line of 2 asks for the price of
            // 3.
            FiyatlayiciyiHazirla();
            (SatirFiyati? f, FiyatUygulamaSonucu r, long rev) =
                await _fiyatlayici.MiktarFiyatiAsync(s, son.Kimlik, son.Miktar + 1m);
            // A pricing failure shows its error and stops, with no fallback to the plain repeat.
            if (!r.Basarili) { FiyatHatasiniGoster(r, son.Ad); return; }
            if (f is not null)
            {
                // A false return from the revision-checked write is reported with the
                // FiyatListesi.Bayat message, and the method stops there.
                if (!s.FiyatliMiktarYaz(son.Kimlik, son.Miktar + 1m, f, rev))
                {
                    Uyar(Loc.Get("FiyatListesi.Bayat"), MessageSeverity.Info);
                    return;
                }
                Uyar(Loc.Format("Satis.TekrarEklendi", son.Ad), MessageSeverity.Success);
                return;
            }
        }
        // This path runs when the cart has no lines or pricing returned no price; a null result is
        // reported as nothing to repeat.
        SepetKalemi? yeni = s.SonKalemiTekrarla();
        if (yeni is null) { Uyar(Loc.Get("Satis.TekrarYok"), MessageSeverity.Warning); return; }
        Uyar(Loc.Format("Satis.TekrarEklendi", yeni.Ad), MessageSeverity.Success);
    }

    private void SatisaBagla()
    {
        // Linking needs an unlocked, non-empty cart, and focus returns to the barcode box
        // afterwards.
        if (KilitliyseUyar() || BosUyar()) return;
        Kume.SatisaBagla();
        BarkodKutu.Focus();
    }

    /// <summary>
    /// Verilen ya da odaktaki kalemin miktarını diyalogla değiştirir; azaltma gerekçe yolundan geçer.
    /// </summary>
    public async Task MiktarAsync(SepetKalemi? kalem)
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;
        SepetKalemi? k = kalem ?? OdakKalem;
        // With no line to act on, or no window to host the dialog, the method returns without any
        // message.
        if (k is null || Pencere is not { } p) return;
        SatisSepeti s = Sepet;
        MiktarDialog d = new(k.Ad, k.Miktar);
        // Cancelling the dialog leaves the cart untouched.
        if (!await d.ShowDialogAsync(p)) return;
        FiyatlayiciyiHazirla();
        (SatirFiyati? f, FiyatUygulamaSonucu r, long rev) =
            await _fiyatlayici.MiktarFiyatiAsync(s, k.Kimlik, d.Miktar);
        if (!r.Basarili) { FiyatHatasiniGoster(r, k.Ad); return; }

        // Only a smaller quantity goes through the reason-and-log path, with the price and
        // revision passed along; 5 → 3 is a reduction, while 5 → 5 or 5 → 7 is written directly,
        // unpriced when f is null and revision-checked otherwise.
        if (d.Miktar < k.Miktar) await MiktarAzaltAsync(s, k, d.Miktar, f, rev);
        else if (f is null) s.MiktarYaz(k.Kimlik, d.Miktar);
        else if (!s.FiyatliMiktarYaz(k.Kimlik, d.Miktar, f, rev))
            Uyar(Loc.Get("FiyatListesi.Bayat"), MessageSeverity.Info);

        BarkodKutu.Focus();
    }

    /// <summary>
    /// Tüm sepeti temizler. Kasıtlı ve geri alınamaz olduğu için onay ister.
    /// </summary>
    private async Task TemizleAsync()
    {
        // Boş sepet Ctrl+Sil ile defalarca tetiklenince de diyalog açılmaz.
        if (Sepet.Bos) return;
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;

        SatisSepeti s = Sepet;

        // Kabuk yoksa yalnız onay istenir; varsa boşaltma gerekçe ve iz yolundan geçer.
        if (_kabuk is null)
        {
            // When Pencere is null, this condition is false, so the cart is cleared without a
            // prompt.
            if (Pencere is { } p &&
                !await TbMessageBox.ConfirmAsync(p, Loc.Get("Satis.TemizleBaslik"), Loc.Get("Satis.TemizleSoru"), MessageSeverity.Warning))
                return;
        }
        else if (!await SepetleriBosaltAsync([s], "Gerekce.SepetTemizle")) return;

        KilidiBirak(s);
        s.Temizle();
        BarkodKutu.Focus();
    }

    /// <summary>
    /// Atanmışsa iptal gerekçesi diyalog yerine bununla sorulur.
    /// </summary>
    internal Func<IptalGerekceIstegi, Task<IptalGerekcesi?>>? GerekceSorucu { get; set; }

    /// <summary>
    /// Without a shell, deletion is always allowed; with one, it needs the "pos.delete" permission.
    /// This also drives whether the Delete command can execute.
    /// </summary>
    public bool SilmeAcik => _kabuk is null || _kabuk.Yetkim("pos.delete");

    /// <summary>
    /// Silme yetkisi yoksa ya da sunucu işlemleri yoksa uyarır ve true döner.
    /// </summary>
    private bool SilmeKapaliysaUyar()
    {
        // The permission is checked before connectivity, so a user without permission sees
        // YetkiYok even when offline.
        if (_kabuk is null) return false;
        if (!_kabuk.Yetkim("pos.delete"))
        {
            Uyar(Loc.Get("Gerekce.YetkiYok"), MessageSeverity.Warning);
            return true;
        }
        if (_kabuk.Islemler is null)
        {
            Uyar(Loc.Get("Gerekce.Cevrimdisi"), MessageSeverity.Warning);
            return true;
        }
        return false;
    }

    private async Task<IptalGerekcesi?> GerekceSorAsync(
        string baslikAnahtari, string aciklama, bool hizli)
    {
        // Without a shell, a non-null Yok reason is returned, and IzYazAsync also returns true
        // then, so callers go ahead without logging anything.
        if (_kabuk is null) return IptalGerekcesi.Yok;
        bool zorunlu = _kabuk.GerekceGerekli("pos.delete");
        // The reasons are loaded before choosing between the injected asker and the dialog, so
        // both get the same list and the same required flag.
        IReadOnlyList<IptalSebebi> sebepler = await _kabuk.IptalSebepleriAsync();
        if (GerekceSorucu is { } sor)
            return await sor(new IptalGerekceIstegi(aciklama, sebepler, zorunlu, hizli));
        // A null result means the cashier cancelled; every caller treats it as an abort.
        if (Pencere is not { } p) return null;
        IptalGerekceDialog d = new(baslikAnahtari, aciklama, sebepler, zorunlu,
            false, hizli, "Gerekce.Sil");
        return await d.ShowDialogAsync(p) ? d.Gerekce : null;
    }

    /// <summary>İptal girdilerini sunucuya kaydeder; kaydedilemezse uyarır ve false döner.</summary>
    private async Task<bool> IzYazAsync(IReadOnlyList<PosIptalGirdisi> girdiler)
    {
        // Without a shell, nothing is recorded and the caller is allowed to go on.
        if (_kabuk is null) return true;
        if (_kabuk.Islemler is not { } islemler)
        {
            Uyar(Loc.Get("Gerekce.Cevrimdisi"), MessageSeverity.Warning);
            return false;
        }
        try
        {
            PosIptalSonucu sonuc = await islemler.SatirIptalKaydetAsync(girdiler);
            if (sonuc.Bildirildi) Uyar(Loc.Get("Gerekce.Bildirildi"), MessageSeverity.Info);
            return true;
        }
        catch (TicariHatasi ex)
        {
            // A temporary business error is shown as the offline warning; any other one shows the
            // server's own message as an error.
            Uyar(ex.Gecici ? Loc.Get("Gerekce.Cevrimdisi") : ex.Message,
                 ex.Gecici ? MessageSeverity.Warning : MessageSeverity.Error);
            return false;
        }
        catch (Exception ex) when (AgHatasi.Mi(ex))
        {
            Uyar(Loc.Get("Gerekce.Cevrimdisi"), MessageSeverity.Warning);
            return false;
        }
    }

    /// <summary>
    /// The Turkish culture gives a decimal comma with at most three decimals and no trailing zeros:
    /// 1.5 becomes "Name × 1,5" and 2 becomes "Name × 2".
    /// </summary>
    private static string KalemAciklamasi(SepetKalemi k, decimal miktar) =>
        k.Ad + " × " + miktar.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR"));

    public async Task SatirSilAsync(SepetKalemi? kalem)
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;
        SepetKalemi? k = kalem ?? OdakKalem;
        if (k is null) return;
        if (SilmeKapaliysaUyar()) return;
        SatisSepeti s = Sepet;

        // The quick flag comes from the line's last addition time compared with now, and it is
        // passed to the reason prompt.
        IptalGerekcesi? g = await GerekceSorAsync("Gerekce.SatirSil", KalemAciklamasi(k, k.Miktar),
            IptalGerekceCozucu.HizliMi(k.SonEklemeAni, DateTimeOffset.Now));
        // The line may have been removed while the prompt was open, so it is looked up again
        // before logging.
        if (g is null || s.Bul(k.Kimlik) is null) return;

        PosIptalGirdisi girdi = PosIptalGirdisi.Silme(k, g, DateTimeOffset.Now);
        // A failed log aborts the removal, and the line is checked once more because it could have
        // vanished during the server call.
        if (!await IzYazAsync([girdi]) || s.Bul(k.Kimlik) is null) return;

        // The log entry's ClientUid is passed along so that the removal is tied to the recorded
        // cancellation.
        s.KalemSil(k.Kimlik, girdi.ClientUid);
        BarkodKutu.Focus();
    }

    private async Task MiktarAzaltAsync(
        SatisSepeti s, SepetKalemi k, decimal yeniMiktar,
        SatirFiyati? fiyat = null, long revizyon = 0)
    {
        // Gerekçe önce sorulur; vazgeçilirse sepet dokunulmadan kalır.
        if (SilmeKapaliysaUyar()) return;
        // The description shows the removed amount, not the new one: going from 5 to 3 reads "Name
        // × 2".
        IptalGerekcesi? g = await GerekceSorAsync("Gerekce.MiktarAzalt", KalemAciklamasi(k, k.Miktar - yeniMiktar),
            IptalGerekceCozucu.HizliMi(k.SonEklemeAni, DateTimeOffset.Now));
        // The quantity is compared again after the await, because the line may have grown or
        // shrunk while the reason prompt was open.
        if (g is null || s.Bul(k.Kimlik) is null || yeniMiktar >= k.Miktar) return;

        PosIptalGirdisi girdi = PosIptalGirdisi.Azaltma(k, yeniMiktar, g, DateTimeOffset.Now);
        if (!await IzYazAsync([girdi]) || s.Bul(k.Kimlik) is null) return;
        // The priced, revision-checked write is preferred; without a price, or when that write is
        // refused, the plain write still applies the reduction under the same ClientUid.
        if (fiyat is null || !s.FiyatliMiktarYaz(k.Kimlik, yeniMiktar, fiyat, revizyon, girdi.ClientUid))
            s.MiktarYaz(k.Kimlik, yeniMiktar, girdi.ClientUid);
    }

}
