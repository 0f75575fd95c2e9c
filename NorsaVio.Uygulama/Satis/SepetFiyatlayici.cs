/*
 * Prices basket lines and whole baskets by asking the server through Sorgu when it is set. When
 * Sorgu is unset, or the server counts as unreachable, it builds prices locally from a bundle read
 * through DemetOku or from current item prices through AnlikUrun. Every public pricing call waits
 * on one semaphore, so pricing steps never overlap. Each step captures the basket's price revision
 * before awaiting, so an answer computed for an older basket state is rejected. Server exceptions
 * are sorted into permission, offline and server errors, and only the offline case falls through
 * to local pricing.
 */
using Grpc.Core;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

public sealed class SepetFiyatlayici
{
    /// <summary>
    /// A null Sorgu selects offline pricing. Each method copies it into a local before awaiting, so
    /// a change during a call does not affect that call.
    /// </summary>
    public Func<PosBasketPriceRequest, Task<PosBasketPriceResponse>>? Sorgu { get; set; }
    public Func<string, FiyatDemeti?>? DemetOku { get; set; }
    public Func<long, UrunOzeti?>? AnlikUrun { get; set; }
    /// <summary>
    /// The clock used to decide whether a bundle is still valid. It is replaceable so validity
    /// checks can use a chosen time.
    /// </summary>
    public Func<DateTimeOffset> Saat { get; set; } = () => DateTimeOffset.UtcNow;

    public bool Mesgul { get; private set; }
    public event Action? MesgulDegisti;
    /// <summary>
    /// MesgulDegisti fires only on a real change, so setting the same value twice raises no event.
    /// </summary>
    void MesgulYaz(bool deger)
    {
        if (Mesgul == deger) return;
        Mesgul = deger;
        MesgulDegisti?.Invoke();
    }

    public async Task<(SepetKalemi? Kalem, FiyatUygulamaSonucu Sonuc)> EkleAsync(
        SatisSepeti sepet, UrunOzeti u, decimal miktar, string? lot = null, string? skt = null)
    {
        ArgumentNullException.ThrowIfNull(sepet);
        ArgumentNullException.ThrowIfNull(u);
        // ConfigureAwait(true) resumes on the captured context, so basket changes after the await
        // run where the caller started.
        await _sira.WaitAsync().ConfigureAwait(true);
        try
        {
            // When the current price is enough, or the basket is in standard mode with no server,
            // the line is added without any price query.
            if (sepet.AnlikFiyatYeterli || (sepet.StandartKip && Sorgu is null))
                return (sepet.UrunEkle(u, miktar, lot, skt), FiyatUygulamaSonucu.Tamam(1, 0));

            // The price is asked for the merged quantity. For example, an existing matching line
            // of 2 plus an addition of 3 is priced at 5 under that line's Kimlik. With no matching
            // line, the quantity is 3 under the key "yeni".
            var hedef = sepet.FiyatliBirlesmeHedefi(u.Id, lot);
            var miktarToplam = (hedef?.Miktar ?? 0m) + miktar;
            var anahtar = hedef?.Kimlik ?? "yeni";

            var (fiyat, hata, revizyon) = await SatirFiyatiAsync(sepet, anahtar, u.Id, miktarToplam).ConfigureAwait(true);
            if (fiyat is null) return (null, hata);
            // FiyatliEkle receives the revision captured before the query. A null result means the
            // basket changed meanwhile and is reported as Bayat.
            var yeniKalem = sepet.FiyatliEkle(u, miktar, fiyat, lot, skt,
                hedef?.Kimlik, revizyon);
            if (yeniKalem is null)
                return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.Bayat));
            return (yeniKalem, FiyatUygulamaSonucu.Tamam(1, 0));
        }
        finally
        {
            _sira.Release();
        }
    }

    public async Task<(SatirFiyati? Fiyat, FiyatUygulamaSonucu Sonuc, long Revizyon)>
        MiktarFiyatiAsync(SatisSepeti sepet, string kimlik, decimal yeniMiktar)
    {
        ArgumentNullException.ThrowIfNull(sepet);
        await _sira.WaitAsync().ConfigureAwait(true);
        try
        {
            var kalem = sepet.Bul(kimlik);
            if (kalem == null)
                return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.Bayat), sepet.FiyatRevizyonu);
            // A null price with Tamam(0,0) means no repricing is needed. A quantity of zero or
            // less also takes this path.
            if (sepet.AnlikFiyatYeterli || KasaSepetFiyati.KapsamDisi(kalem.Satir())
                || (sepet.StandartKip && Sorgu is null) || yeniMiktar <= 0)
                return (null, FiyatUygulamaSonucu.Tamam(0, 0), sepet.FiyatRevizyonu);
            // The lock check comes after the no-pricing cases, so out-of-scope lines can still
            // change quantity while prices are locked.
            if (sepet.FiyatKilitli)
                return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.Kilitli), sepet.FiyatRevizyonu);
            return await SatirFiyatiAsync(sepet, kalem.Kimlik, kalem.UrunId, yeniMiktar).ConfigureAwait(true);
        }
        finally
        {
            _sira.Release();
        }
    }

    public async Task<FiyatUygulamaSonucu> YenidenFiyatlaAsync(
        SatisSepeti sepet, string? listeUid, string? listeAdi,
        Func<FiyatTeklifi, Task<bool>>? onay = null)
    {
        ArgumentNullException.ThrowIfNull(sepet);
        await _sira.WaitAsync().ConfigureAwait(true);
        // Busy is raised only after the semaphore is acquired, and it is cleared in finally before
        // the release.
        MesgulYaz(true);
        try
        {
            if (sepet.FiyatKilitli)
                return FiyatUygulamaSonucu.Hata(FiyatHataTuru.Kilitli);
            if (sepet.Iade)
                return FiyatUygulamaSonucu.Hata(FiyatHataTuru.IadeKapali);
            // When no line is in scope, an empty basket only records the list choice. Otherwise an
            // empty, applicable offer with the current key and revision is applied, which reports
            // zero priced lines and all lines as the second count.
            if (sepet.Kalemler.Count(k => !KasaSepetFiyati.KapsamDisi(k.Satir())) == 0)
            {
                if (sepet.Bos) sepet.FiyatSeciminiYaz(listeUid, listeAdi);
                else sepet.FiyatlariUygula(new FiyatTeklifi(
                    sepet.SepetAnahtari, sepet.FiyatRevizyonu, listeUid ?? "", listeAdi ?? "",
                    true, "", "", Array.Empty<FiyatTeklifSatiri>(), 0, 0), listeUid);
                return FiyatUygulamaSonucu.Tamam(0, sepet.Kalemler.Count);
            }

            var sorgu = Sorgu;
            FiyatTeklifi teklif;
            if (sorgu is null)
            {
                var (ev, hazirsonuc) = CevrimdisiTeklif(sepet, listeUid, listeAdi);
                if (ev is null) return hazirsonuc!;
                teklif = ev;
            }
            else
            {
                try
                {
                    var cevap = await sorgu(KasaSepetFiyati.Istek(sepet, listeUid)).ConfigureAwait(true);
                    teklif = FiyatTeklifi.Oku(cevap);
                }
                catch (Exception e) when (e is not OutOfMemoryException)
                {
                    var sonuc = SunucuHatasi(e);
                    // Only an offline error falls back to a locally built offer. Permission and
                    // server errors are returned as they are.
                    if (sonuc.Tur != FiyatHataTuru.Cevrimdisi)
                        return sonuc;
                    var (ev, hazirsonuc) = CevrimdisiTeklif(sepet, listeUid, listeAdi);
                    if (ev is null) return hazirsonuc!;
                    teklif = ev;
                }
            }

            // A non-applicable offer goes straight to FiyatlariUygula without asking onay. The
            // confirmation callback is consulted only for applicable offers, and a false answer
            // yields Vazgecildi.
            if (!teklif.Uygulanabilir)
                return sepet.FiyatlariUygula(teklif, listeUid);
            if (onay is not null && !await onay(teklif).ConfigureAwait(true))
                return FiyatUygulamaSonucu.Hata(FiyatHataTuru.Vazgecildi);
            return sepet.FiyatlariUygula(teklif, listeUid);
        }
        finally
        {
            MesgulYaz(false);
            _sira.Release();
        }
    }

    async Task<(SatirFiyati? Fiyat, FiyatUygulamaSonucu Sonuc, long Revizyon)>
        SatirFiyatiAsync(SatisSepeti sepet, string anahtar, long urunId, decimal miktar)
    {
        // This revision is captured before the await and compared with the offer's revision below
        // to detect a changed basket.
        var revizyon = sepet.FiyatRevizyonu;
        var sorgu = Sorgu;
        if (sorgu is null)
            return DemettenFiyat(sepet, urunId, miktar, revizyon);
        FiyatTeklifi teklif;
        try
        {
            var cevap = await sorgu(KasaSepetFiyati.TekSatir(sepet, anahtar, urunId, miktar))
                .ConfigureAwait(true);
            teklif = FiyatTeklifi.Oku(cevap);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            var sonuc = SunucuHatasi(e);
            return sonuc.Tur == FiyatHataTuru.Cevrimdisi
                ? DemettenFiyat(sepet, urunId, miktar, revizyon)
                : (null, sonuc, revizyon);
        }

        // The answer is stale if the basket key, the revision or the list uid differ. A null
        // basket list uid is compared as "".
        if (teklif.SepetAnahtari != sepet.SepetAnahtari
            || teklif.Revizyon != revizyon || teklif.ListeUid != (sepet.FiyatListesiUid ?? ""))
            return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.Bayat), revizyon);
        if (!teklif.Uygulanabilir)
        {
            var hatali = teklif.IlkHataliSatir();
            // A reason of LINE_ERRORS or "" blames the first failing line, with the offer message
            // used when that line has no message. Any other reason marks the whole list as
            // invalid.
            return (null, teklif.Neden is "LINE_ERRORS" or ""
                ? FiyatUygulamaSonucu.Hata(FiyatHataTuru.SatirCozulemedi, hatali?.Neden ?? "", hatali?.Mesaj ?? teklif.Mesaj)
                : FiyatUygulamaSonucu.Hata(FiyatHataTuru.ListeGecersiz, teklif.Neden, teklif.Mesaj), revizyon);
        }
        var tekil = teklif.Satir(anahtar);
        // The line must exist, carry a price and have an empty reason. A price of zero or less is
        // also rejected rather than accepted.
        if (tekil is not { Fiyat: { } f, Neden: "" } || f <= 0)
            return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.SatirCozulemedi, teklif.Satir(anahtar)?.Neden ?? "", teklif.Satir(anahtar)?.Mesaj ?? ""), revizyon);
        return (new SatirFiyati(f, tekil.Kaynak), FiyatUygulamaSonucu.Tamam(1, 0), revizyon);
    }

    public FiyatDemeti? GecerliDemet(string? listeUid)
    {
        // A null listeUid still reaches DemetOku as null; the null-forgiving operator does not
        // change the value.
        var demet = DemetOku?.Invoke(listeUid!);
        // A bundle that is not valid at Saat() is treated the same as having no bundle.
        if (demet is null || !demet.Gecerli(Saat())) return null;
        return demet;
    }

    (SatirFiyati? Fiyat, FiyatUygulamaSonucu Sonuc, long Revizyon)
        DemettenFiyat(SatisSepeti sepet, long urunId, decimal miktar, long revizyon)
    {
        // Single-line offline pricing is refused in standard mode and for a basket whose customer
        // has a nonzero CariId, and both cases are reported as Cevrimdisi.
        if (sepet.StandartKip || KasaSepetFiyati.CariId(sepet.Musteri) != 0)
            return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.Cevrimdisi), revizyon);
        var demet = GecerliDemet(sepet.FiyatListesiUid);
        if (demet is null)
            return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.DemetYok), revizyon);
        // Only a Bulundu status yields a price. Any other status returns the bundle's missing-price
        // reason and message.
        var (durum, segment, eksik) = demet.Fiyat(urunId, miktar);
        if (durum != DemetFiyatDurumu.Bulundu)
            return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.DemetteYok, eksik?.Neden ?? "", eksik?.Mesaj ?? ""), revizyon);
        return (new SatirFiyati(segment!.Fiyat, segment.Kaynak), FiyatUygulamaSonucu.Tamam(1, 0), revizyon);
    }

    (FiyatTeklifi? Teklif, FiyatUygulamaSonucu Sonuc)
        CevrimdisiTeklif(SatisSepeti sepet, string? listeUid, string? listeAdi)
    {
        // A basket with a customer is never priced offline.
        if (KasaSepetFiyati.CariId(sepet.Musteri) != 0)
            return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.Cevrimdisi));
        FiyatDemeti? demet = null;
        // A named list requires a valid bundle, and DemetYok is returned without one. With no list
        // named, the current item prices are used instead.
        if (!string.IsNullOrEmpty(listeUid))
            if ((demet = GecerliDemet(listeUid)) is null)
                return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.DemetYok));
        var satirlar = new List<FiyatTeklifSatiri>();
        foreach (var k in sepet.Kalemler)
        {
            if (KasaSepetFiyati.KapsamDisi(k.Satir())) continue;
            if (demet != null)
            {
                var (durum, segment, eksik) = demet.Fiyat(k.UrunId, k.Miktar);
                // The first line the bundle cannot fully price aborts the whole offer, and the
                // result carries that item's name.
                if (durum != DemetFiyatDurumu.Bulundu)
                    return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.DemetteYok, eksik?.Neden ?? "", eksik?.Mesaj ?? "", k.Ad));
                satirlar.Add(new FiyatTeklifSatiri(k.Kimlik, k.UrunId, segment!.Fiyat, segment.Kaynak, "", ""));
            }
            else
            {
                // Demet yoksa ürünün anlık birim fiyatı kullanılır; fiyatı
                // tanımsız ürün sessiz sıfır üretmez, teklif hatayla durur.
                var anlik = AnlikUrun?.Invoke(k.UrunId);
                if (anlik is not { FiyatDurumu: KasaFiyatDurumu.Satilir, Fiyat: { } fiyat })
                    return (null, FiyatUygulamaSonucu.Hata(FiyatHataTuru.SatirCozulemedi, "PRICE_UNRESOLVED", "", k.Ad));
                satirlar.Add(new FiyatTeklifSatiri(k.Kimlik, k.UrunId, fiyat, "", "", ""));
            }
        }
        // Lines taken from current item prices have an empty Kaynak, so they count toward neither
        // the "liste" nor the "temel" total.
        var teklif = new FiyatTeklifi(sepet.SepetAnahtari, sepet.FiyatRevizyonu,
            listeUid ?? "", demet?.ListeAdi ?? listeAdi ?? "", true, "", "", satirlar,
            satirlar.Count(s => s.Kaynak == "liste"), satirlar.Count(s => s.Kaynak == "temel"));
        return (teklif, null);
    }

    /// <summary>
    /// The checks run in order: TicariHatasi with YetkiYok first, then network errors, then
    /// PermissionDenied RPC errors. Anything else becomes Sunucu with the exception's message.
    /// </summary>
    static FiyatUygulamaSonucu SunucuHatasi(Exception e) =>
        e is TicariHatasi { YetkiYok: true } t
            ? FiyatUygulamaSonucu.Hata(FiyatHataTuru.YetkiYok, mesaj: t.Message)
        : AgHatasi.Mi(e)
            ? FiyatUygulamaSonucu.Hata(FiyatHataTuru.Cevrimdisi)
        : e is RpcException { StatusCode: StatusCode.PermissionDenied } k
            ? FiyatUygulamaSonucu.Hata(FiyatHataTuru.YetkiYok, mesaj: k.Status.Detail)
            : FiyatUygulamaSonucu.Hata(FiyatHataTuru.Sunucu, mesaj: e.Message);

    /// <summary>
    /// A single-slot semaphore, shared by all public pricing methods, so at most one of them runs
    /// at a time.
    /// </summary>
    readonly SemaphoreSlim _sira = new(1, 1);
}
