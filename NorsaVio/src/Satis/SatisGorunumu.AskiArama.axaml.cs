/*
 * Runs the sales screen's asynchronous commands: clearing carts with a logged deletion reason,
 * looking up and adding products, manual lines, line or receipt discounts, customer-specific
 * selling, finding receipts for returns, and parking, merging and recalling sales on the server.
 * Most commands first run guard checks such as KilitliyseUyar, SepetKilidindeyseUyar and BosUyar,
 * where a true result ends the command. They then open a modal dialog on Pencere, apply its result
 * to the current Sepet, and return focus to BarkodKutu. Server parking goes through
 * _kabuk.Askilar, and when it is null the commands warn that they are offline. Exceptions other
 * than OutOfMemoryException are passed to HataKaydi.Yakala and shown through Uyar instead of
 * propagating.
 */
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using BilesenSeti.Controls.Localization;
using NorsaVio.AnaEkran;
using NorsaVio.ArkaOfis;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Surface;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Satis;

/// <summary>
/// Hızlı satış ekranı.
/// </summary>
public partial class SatisGorunumu : UserControl, ISurfaceDescriptor
{
    /// <summary>
    /// Verilen sepetlerin tüm kalemlerini gerekçe sorup iptal kaydıyla siler;
    /// vazgeçilirse ya da silinemezse false döner.
    /// </summary>
    private async Task<bool> SepetleriBosaltAsync(IReadOnlyList<SatisSepeti> sepetler, string baslikAnahtari)
    {
        // Pairs each line with its own cart, so the deletion loop removes every line from the cart
        // it came from; ToList fixes the snapshot before any cart changes. For example, carts with
        // 2 and 3 lines give 5 pairs.
        var kalemler = sepetler.SelectMany(s => s.Kalemler.Select(k => (s, k))).ToList();
        // An empty selection counts as success and asks for no reason.
        if (kalemler.Count == 0) return true;
        if (KilitliyseUyar() || SilmeKapaliysaUyar()) return false;
        // A printed receipt on any one cart blocks the whole operation, so no other cart is
        // emptied either.
        if (sepetler.Any(x => x.BasilmisFis != null))
        {
            Uyar(Loc.Get("Satis.FisBasildiKilit"), MessageSeverity.Warning);
            return false;
        }
        // The prompt shows how many lines the single reason will cover.
        var gerekce = await GerekceSorAsync(baslikAnahtari, Loc.Format("Gerekce.SatirSayisi", kalemler.Count), false);
        if (gerekce == null) return false; // vazgeçildi

        // One timestamp is shared by every entry of the same clearing.
        var an = DateTimeOffset.Now;
        var girdiler = kalemler.Select(x => PosIptalGirdisi.Silme(x.k, gerekce, an)).ToList();
        // The log is written before anything is removed; if it fails, every cart stays intact.
        // Entry i belongs to pair i because both lists come from the same ordered list, so
        // KalemSil receives the ClientUid logged for that exact line.
        if (!await IzYazAsync(girdiler)) return false;

        for (var i = 0; i < kalemler.Count; i++)
            kalemler[i].s.KalemSil(kalemler[i].k.Kimlik, girdiler[i].ClientUid);
        return true;
    }

    /// <summary>Zorunlu geri yükleme gerekçeli iptal. Gerekçesiz satır düşmez.</summary>
    private async Task<bool> KurtarmadanVazgecAsync(IReadOnlyList<global::NorsaVio.Uygulama.Satis.Sepet> sepetler)
    {
        var satirlar = sepetler.SelectMany(s => s.Satirlar).ToList();
        if (satirlar.Count == 0) return true;
        // Without _kabuk the recovery is dropped with no reason asked and nothing logged.
        if (_kabuk == null) return true;
        // A missing Islemler or a lack of the "pos.delete" permission blocks dropping the
        // recovery, and the caller gets false.
        if (_kabuk.Islemler == null || !_kabuk.Yetkim("pos.delete"))
        {
            Uyar(Loc.Get("Kurtarma.Silinemedi"), MessageSeverity.Warning);
            return false;
        }
        var gerekce = await GerekceSorAsync("Gerekce.Kurtarma", Loc.Format("Gerekce.SatirSayisi", satirlar.Count), false);
        if (gerekce == null) return false;
        var an = DateTimeOffset.Now;
        // No lines are removed from the carts here; the result only reports whether the log
        // entries were written.
        return await IzYazAsync(satirlar.Select(s => PosIptalGirdisi.Silme(s, gerekce, an)).ToList());
    }

    /// <summary>Barkod kutusundaki değerle ürün bakar (sepete eklemez).</summary>
    private async Task FiyatGorAsync()
    {
        var win = Pencere;
        if (win == null) return;
        // The term is read and the box cleared before the dialog opens, so the typed text is not
        // left behind as a barcode entry.
        var terim = BarkodKutu.Text?.Trim() ?? "";
        BarkodKutu.Text = "";
        // The dialog's result is ignored, so nothing reaches the cart. When _kabuk is null it
        // opens with an empty product list.
        await new UrunAraDialog(_kabuk, _kabuk?.Katalog.Urunler() ?? System.Array.Empty<NorsaVio.Uygulama.Senkron.UrunOzeti>(), true, terim,
                AramaFiyatSaglayici()).ShowDialogAsync(win);
        BarkodKutu.Focus();
    }

    /// <summary>Stoğun tamamından ürün arar; seçilen sepete eklenir.</summary>
    private async Task UrunAraAsync()
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;
        var win = Pencere;
        if (win == null) return;
        var dialog = new UrunAraDialog(_kabuk, _kabuk?.Katalog.Urunler() ?? System.Array.Empty<NorsaVio.Uygulama.Senkron.UrunOzeti>(),
            false, listeFiyatlari: AramaFiyatSaglayici());
        // A product is added only when the dialog is confirmed and a product was selected.
        if (await dialog.ShowDialogAsync(win) && dialog.Secilen is { } secilen)
            UrunEkle(secilen, 1m);
        BarkodKutu.Focus();
    }

    /// <summary>
    /// Ürün seçmeden elle satır ekler. <paramref name="muhtelif"/> açıksa satır
    /// "Muhtelif Ürün" adıyla başlar.
    /// </summary>
    public async Task ManuelUrunAsync(bool muhtelif = false)
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;
        var win = Pencere;
        if (win == null) return;
        var dialog = new ManuelUrunDialog(muhtelif ? "Muhtelif Ürün" : "", _kabuk?.Katalog);
        if (await dialog.ShowDialogAsync(win) && dialog.Satir is { } satir)
        {
            // _odak is set to the index of the new line so OdagiGoster can bring it into view.
            var eklenen = Sepet.KalemEkle(satir);
            _odak = Sepet.Kalemler.IndexOf(eklenen);
            OdagiGoster();
        }
        BarkodKutu.Focus();
    }

    /// <summary>
    /// Verilen satıra, satır yoksa tüm fişe indirim uygular.
    /// </summary>
    private async Task IndirimAsync(SepetKalemi? satir, bool fisF3 = false)
    {
        if (Pencere is not { } win) return;
        if (SepetKilidindeyseUyar()) return;
        // The cast compares the reference directly, bypassing any overloaded equality. The
        // empty-cart warning applies only to a receipt discount started with fisF3.
        if ((object?)satir == null && fisF3 && BosUyar()) return;
        // The dialog opens prefilled with the current discount type and value of the receipt or
        // the line.
        var dialog = (object?)satir == null
            ? new IndirimDialog(Loc.Get("Indirim.FisAlt"), Sepet.IndirimTip, Sepet.IndirimDeger)
            : new IndirimDialog(Loc.Format("Indirim.SatirAlt", satir.Ad), satir.IndirimTip, satir.IndirimDeger);
        if (!await dialog.ShowDialogAsync(win)) return;
        if ((object?)satir == null)
            Sepet.FisIndirimi(dialog.Tip, dialog.Deger);
        else
            Sepet.KalemIndirimi(satir.Kimlik, dialog.Tip, dialog.Deger);
        BarkodKutu.Focus();
    }

    /// <summary>
    /// Müşteriye özel satış: sepette perakende dışı müşteri yoksa önce müşteri seçilip
    /// o müşterinin fiyatları uygulanır, sonra tahsilat ekranı açılır. Müşteri seçimi
    /// ya da tahsilat iptal edilirse önceki müşteri geri konur.
    /// </summary>
    private async Task MusteriyeSatisAsync()
    {
        if (KilitliyseUyar() || BosUyar()) return;
        // Fişi basılmış sepette müşteri seçilemez.
        if (Sepet.BasilmisFis != null
            && Sepet.Musteri == null
            && SepetKilidindeyseUyar()) return;
        if (Pencere is not { } win || _kabuk == null) return;
        var onceki = Sepet.Musteri;
        // An absent or "PERAKENDE" customer must be replaced by a chosen one before payment. A
        // named customer goes straight to payment.
        if (onceki == null || onceki.Kod == "PERAKENDE")
        {
            var msDialog = new MusteriSecDialog(_kabuk.Katalog.Musteriler(), false,
                            YeniMusteri.Ekleyici(_kabuk));
            if (!await msDialog.ShowDialogAsync(win)
                || msDialog.Secilen is not { } secilen) return;
            // The customer is set before pricing because MusteriIcinFiyatlaAsync reads it from the
            // cart. If pricing fails, the earlier customer is put back.
            Sepet.Musteri = secilen;
            if (!await MusteriIcinFiyatlaAsync(Sepet))
            {
                Sepet.Musteri = onceki;
                return;
            }
        }
        // A cancelled payment also restores the earlier customer, including when no new customer
        // was chosen.
        if (!await TahsilatAsync(default, true))
            Sepet.Musteri = onceki;
    }

    /// <summary>İade kipine geçip fiş bulma diyaloğunu açar; seçilen satırlar sepete eklenir.</summary>
    public Task FisBulAsync() => FisBulAsync(null);

    public async Task FisBulAsync(string? belgeNo)
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;
        var win = Pencere;
        if (win == null) return;
        // A cart that is not already a return cart is swapped for a new return cart, so returned
        // lines never mix with a sale.
        if (!Sepet.Iade) Kume.IadeSepeti(); // içeri fişle karışmasın — her zaman temiz iade sepeti
        var dialog = new ArkaOfis.FisBulDialog(_kabuk, belgeNo);
        // A cancelled dialog or an empty selection leaves the cart unchanged.
        if (!await dialog.ShowDialogAsync(win) || dialog.Secilenler.Count == 0) return;
        foreach (var satir in dialog.Secilenler)
            Sepet.KalemEkle(satir);
        BarkodKutu.Focus();
    }

    /// <summary>
    /// Sepeti sunucuda askıya alır; istenirse askı fişi basılır, ardından yerel
    /// sepet boşaltılır.
    /// </summary>
    private async Task AskiyaAlAsync()
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar() || BosUyar()) return;
        if (Pencere is not { } win || _kabuk == null) return;
        // Return carts and carts with an exchange (DegisimUid) cannot be parked.
        if (Sepet.Iade || !string.IsNullOrEmpty(Sepet.DegisimUid))
        {
            Uyar(Loc.Get("Aski.IadeOlmaz"), MessageSeverity.Warning);
            return;
        }
        var sepet = Sepet;
        // Only a non-"PERAKENDE" customer is passed as the selection. Otherwise the current
        // customer's name, if any, prefills the free-text field.
        var secilenMusteri = sepet.Musteri is { Kod: not "PERAKENDE" } m ? m : null;
        var dialog = new AskiyaAlDialog(
            secilenMusteri == null ? sepet.Musteri?.Ad ?? "" : "",
            _kabuk.Ayar.AskiFisiYazdir,
            _kabuk.Katalog.Musteriler(),
            SepetHesap.Toplam(sepet.Goruntu()), secilenMusteri);
        if (!await dialog.ShowDialogAsync(win)) return;
        // One snapshot, taken after the dialog closes, is both sent to the server and printed.
        var goruntu = sepet.Goruntu();
        // The offline check comes after the dialog, so the user fills it in before learning that
        // parking is unavailable.
        if (_kabuk.Askilar is not { } askilar)
        {
            Uyar(Loc.Get("Aski.Cevrimdisi"), MessageSeverity.Warning);
            return;
        }
        var secilen = dialog.SecilenMusteri;
        var musteri = secilen != null
            ? new AskiMusterisi(secilen.Id, secilen.Ad) : null;
        string no;
        // A TicariHatasi that is not Gecici shows its own message. A temporary one fails this
        // filter and falls to the general handler, which shows Aski.Alinamadi.
        try
        {
            (_, no) = await askilar.AskiyaAlAsync(
                goruntu, sepet.AskiUid, dialog.Aciklama, musteri,
                dialog.Telefon, musteri == null ? dialog.Musteri : "",
                DateTimeOffset.Now);
        }
        catch (TicariHatasi t) when (!t.Gecici)
        {
            Uyar(t.Message, MessageSeverity.Error);
            return;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            Uyar(Loc.Format("Aski.Alinamadi", ex.Message), MessageSeverity.Error);
            return;
        }
        if (dialog.Yazdir)
        {
            try
            {
                // The printed name prefers the selected customer's Unvan and otherwise uses the
                // free-text name. When both the name and the phone are empty, no customer block is
                // printed.
                var adSoyad = musteri?.Unvan is { Length: > 0 } u ? u : dialog.Musteri;
                await _kabuk.Tamamlayici().FisBasAsync(
                    goruntu, [], "", null, DateTimeOffset.Now,
                    askı: new FisAskiBilgisi(no, dialog.Aciklama),
                    musteri: adSoyad.Length == 0 && dialog.Telefon.Length == 0 ? null
                             : new FisMusteriBilgisi(adSoyad, "", dialog.Telefon, "", ""));
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                // A print failure does not undo the park, and the cart is still cleared below.
                HataKaydi.Yakala(ex);
                Uyar(Loc.Format("Satis.FisHatasi", ex.Message), MessageSeverity.Error);
            }
        }
        // The cart and its customer are cleared only after the server accepted the park.
        sepet.Temizle();
        sepet.Musteri = null;
        Uyar(Loc.Format("Aski.Alindi", no), MessageSeverity.Success);
        BarkodKutu.Focus();
    }

    /// <summary>
    /// Sepeti numarası verilen askıya ekler. Numara boşsa sepet boşken askıdan
    /// çağırır, doluysa sepeti askıya alır.
    /// </summary>
    private async Task AskiyaEkleAsync(string no)
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar() || _kabuk == null) return;
        // With an empty number, an empty cart recalls from the list and a filled cart is parked as
        // a new sale.
        if (no.Length == 0) { await (Sepet.Bos ? AskidanCagirAsync("") : AskiyaAlAsync()); return; }
        if (BosUyar()) return;
        if (Sepet.Iade || !string.IsNullOrEmpty(Sepet.DegisimUid))
        {
            Uyar(Loc.Get("Aski.IadeOlmaz"), MessageSeverity.Warning);
            return;
        }
        if (_kabuk.Askilar is not { } askilar)
        {
            Uyar(Loc.Get("Aski.EkleCevrimdisi"), MessageSeverity.Warning);
            return;
        }
        var sepet = Sepet;
        SunucuAskiOzeti ozet;
        try
        {
            // A number that is not found becomes an exception, so the shared catch reports it like
            // any server error.
            ozet = await askilar.NoIleBulAsync(no)
                   ?? throw new ArgumentException(Loc.Format("Aski.Yok", no));
            await askilar.EkleAsync(ozet.Uid, sepet.Goruntu());
            // Any park the cart held before is released without awaiting. The cart is cleared only
            // after EkleAsync succeeded.
            if (sepet.AskiUid is { } eski) askilar.GeriBirakAsync(eski);
            sepet.Temizle();
            sepet.Musteri = null;
            Uyar(Loc.Format("Aski.Eklendi", no), MessageSeverity.Success);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            Uyar(ex.Message, MessageSeverity.Warning);
        }
    }

    /// <summary>
    /// Askıdaki bir satışı geri çağırır. <paramref name="no"/> verilmişse doğrudan
    /// o kayıt, verilmemişse listeden seçilen askı yüklenir.
    /// </summary>
    private async Task AskidanCagirAsync(string no)
    {
        if (KilitliyseUyar() || SepetKilidindeyseUyar()) return;
        if (_kabuk == null) return;
        if (_kabuk.Askilar is not { } askilar)
        {
            Uyar(Loc.Get("Aski.Cevrimdisi"), MessageSeverity.Warning);
            return;
        }
        if (no.Length > 0)
        {
            SunucuAskiOzeti? hedef;
            try { hedef = await askilar.NoIleBulAsync(no); }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                HataKaydi.Yakala(ex);
                Uyar(ex.Message, MessageSeverity.Warning);
                return;
            }
            if (hedef == null) { Uyar(Loc.Format("Aski.Yok", no), MessageSeverity.Warning); return; }
            // Recall by number loads the sale without any payment choice.
            await OrtakAskiyiYukleAsync(askilar, hedef.Uid, hedef.No, hedef.AcikMi);
            return;
        }
        if (Pencere is not { } win) return;
        var dialog = new AskiDialog(_kabuk);
        // Recall from the list passes the payment method chosen in the dialog and asks to move on
        // to payment.
        if (!await dialog.ShowDialogAsync(win) || dialog.Secilen is not { } askı) return;
        await OrtakAskiyiYukleAsync(askilar, askı.Uid, askı.No, askı.AcikMi,
            dialog.Tahsilat, tahsilataGec: true);
    }

    /// <summary>
    /// Askıyı kasaya yükler. Askı başka kasada açıksa önce onay ister; açılacak bir
    /// ödeme yöntemi varsa tahsilata geçer.
    /// </summary>
    private async Task OrtakAskiyiYukleAsync(
        SunucuAski askilar, string uid, string no, bool acik,
        OdemeYontemi? tahsilat = null, bool tahsilataGec = false)
    {
        // Confirmation is asked only when the park is open elsewhere and a window exists. Without
        // a window the park loads without asking.
        if (acik && Pencere is { } w
            && !await TbMessageBox.ConfirmAsync(w, Loc.Get("Aski.Baslik"),
                Loc.Format("Aski.BaskaKasadaAcik", no), MessageSeverity.Warning)) return;
        try
        {
            var detay = await askilar.CagirAsync(uid);
            if (detay == null)
            {
                Uyar(Loc.Format("Aski.Yok", no), MessageSeverity.Warning);
                return;
            }
            // If the target cart holds a different park, that park is released. A cart holding
            // this same uid keeps it.
            var sepet = Kume.AskiIcinSepet();
            if (sepet.AskiUid is { } birakilacak && birakilacak != uid)
                askilar.GeriBirakAsync(birakilacak);
            // The park loads as a plain sale: the return flag is off, the exchange is cleared, and
            // the cart keeps its own Baslik.
            sepet.Yukle(detay.Sepet with { AskiUid = uid, Iade = false, DegisimUid = null, Baslik = sepet.Baslik });
            // The stored payment plan is combined with the method chosen in the dialog.
            sepet.AskiOdemeNiyeti = AskidanTahsilat.Plan(tahsilat, detay.OdemeNiyeti);
            // The customer is matched by Id in the catalog. If no match exists, a minimal
            // MusteriOzeti is built from the stored Id and Unvan.
            sepet.Musteri = detay.Musteri is { } m
                ? _kabuk!.Katalog.Musteriler().FirstOrDefault(x => x.Id == m.Id)
                  ?? new MusteriOzeti("", m.Id, "", m.Unvan, "", "", "0")
                : null;
            Uyar(Loc.Format("Aski.Cagrildi", no), MessageSeverity.Success);
            // When a method is to be opened, the payment screen takes over and focus is left to
            // it.
            if (AskidanTahsilat.AcilacakYontem(tahsilat, detay.OdemeNiyeti, tahsilataGec) is { } yontem)
            {
                await TahsilatAsync(yontem, false);
                return;
            }
            // Otherwise a stored payment plan is only announced, not started.
            if (detay.OdemeNiyeti.Count > 0)
                Uyar(Loc.Get("Aski.PlanVar"), MessageSeverity.Info);
            BarkodKutu.Focus();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            HataKaydi.Yakala(ex);
            Uyar(ex.Message, MessageSeverity.Error);
        }
    }

    /// <summary>Sepetin tuttuğu askıyı sunucuda serbest bırakır.</summary>
    private void KilidiBirak(SatisSepeti sepet)
    {
        // Release is not awaited. Nothing happens when the cart holds no park, or when _kabuk or
        // Askilar is null.
        if (sepet.AskiUid is { } uid) _kabuk?.Askilar?.GeriBirakAsync(uid);
    }
}
