/*
 * Runs a fiscal cash register through a native library. Public methods validate their input, then
 * hand the native calls to a single background worker thread through a blocking queue and wait for
 * the result, so device calls never overlap. A sale runs in this order: Baglan, then SatisBaslat,
 * then KalemEkle and OdemeEkle, then SatisSonlandir or SatisIptal. The document type, the
 * sale-type flag, the cashier name and the receipt note are kept between these calls. Device state
 * arrives two ways: a native callback and explicit polls. Both go through SetState, which raises
 * DurumDegisti.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Cihaz;

/// <summary>
/// Gerçek Inpos ECR cihaz sürücüsü. Tüm yerel çağrılar tek bir işçi iş parçacığında sırayla yürütülür.
/// </summary>
public sealed class RealInposDevice : IOkcDevice, IDisposable, IOkcKasiyerOturumu, IOkcTusKilidi,
    IOkcFisNotu, IOkcKalemSilme, IOkcHariciUygulama, IOkcRaporlar, IOkcHamDurum
{
    /// <summary>
    /// Timeout passed to most native calls. SonFisBilgisi uses the longer ReceiptTimeoutMs when it
    /// reads the receipt identity.
    /// </summary>
    private const uint DefaultTimeoutMs = 5000;
    private const uint ReceiptTimeoutMs = 30000;
    /// <summary>
    /// Baglan passes InitStepMs to each initialize attempt and keeps retrying until InitDeadlineMs
    /// has passed.
    /// </summary>
    private const uint InitStepMs = 700;
    private const int InitDeadlineMs = 20000;

    /// <summary>
    /// The only thread that runs native calls. Invoke checks against it so that nested calls made
    /// on the worker run inline instead of waiting on themselves.
    /// </summary>
    private readonly Thread _worker;
    private readonly InposNative.EcrStateChangeCallback _callback; // GC'ye teslim edilmez
    private readonly BlockingCollection<Action> _queue = new();

    /// <summary>
    /// These fields are volatile because Bagli and Durum read them from caller threads while the
    /// worker or the native callback writes them.
    /// </summary>
    private volatile bool _connected;
    private volatile int _ecrState;
    private volatile int _saleState;
    /// <summary>
    /// Receipt identity captured during or after SatisSonlandir. SatisBaslat clears it, and
    /// SonFisBilgisi prefers it over the device's current counters.
    /// </summary>
    private FisBilgisi? _sonFis;

    /// <summary>
    /// Document type of the current sale. It holds the enum default until SatisBaslat sets it.
    /// OdemeEkle, SatisSonlandir and SaleTypeUygula branch on it.
    /// </summary>
    private BelgeTipi _belge;
    private bool _saleTypeUygulandi;
    private string _cashier = "";
    /// <summary>
    /// Free text printed with the cashier name. It is used once: it is cleared after a sale ends,
    /// is cancelled, or has its card payment rejected.
    /// </summary>
    private string _receiptNote = "";

    // --- Kart ödemesi sonuç bekleme döngüsü ---
    private const int KartBeklemeMs = 120_000;
    /// <summary>
    /// KartSonucuBekle sleeps KartYoklamaMs between state polls. With a 120 000 ms limit, that
    /// gives at most about 240 polls.
    /// </summary>
    private const int KartYoklamaMs = 500;
    // İlk yoklamalarda cihaz henüz kart işlemine geçmemiş olabilir.
    private const int KartBaslamaPayiMs = 5_000;

    /// <summary>
    /// OdemeEkle and SatisSonlandir check this set first and return Desteklenmiyor for any type
    /// outside it. Native maps every member.
    /// </summary>
    public IReadOnlySet<OdemeTipi> DesteklenenOdemeTipleri { get; } = new HashSet<OdemeTipi>
    {
        OdemeTipi.Nakit, OdemeTipi.KrediKarti, OdemeTipi.YemekKarti, OdemeTipi.Havale,
        OdemeTipi.Veresiye, OdemeTipi.AcikHesap, OdemeTipi.Kredili,
    };

    /// <summary>
    /// SatisBaslat rejects any document type outside this set before it touches the connection.
    /// </summary>
    public IReadOnlySet<BelgeTipi> DesteklenenBelgeTipleri { get; } = new HashSet<BelgeTipi>
    {
        BelgeTipi.Fis, BelgeTipi.Faturali, BelgeTipi.Avans, BelgeTipi.CariHesap, BelgeTipi.Iade,
    };

    public RealInposDevice()
    {
        // The delegate is stored in a field so the same instance stays alive for as long as native
        // code may call it. Baglan registers it, and Kapat or a failed Baglan unregisters it.
        _callback = OnNativeStateChange;
        _worker = new Thread(WorkerLoop) { IsBackground = true, Name = "InPOS-Worker" };
        _worker.Start();
    }

    public string Marka => "Inpos";

    /// <summary>
    /// Computed again on every read by passing this instance to OkcYetenekYardimci.Turet.
    /// </summary>
    public OkcYetenek Yetenekler => OkcYetenekYardimci.Turet(this);
    public bool Bagli => _connected;

    /// <summary>
    /// The raw ECR state only counts while connected. After Kapat, Durum is always BagliDegil,
    /// whatever was last stored.
    /// </summary>
    public OkcDurum Durum => _connected ? Normalle(_ecrState) : OkcDurum.BagliDegil;
    public event Action<OkcDurum>? DurumDegisti;

    // InPOS'un ham durumu — yalnız gösterim için.
    public int HamEcrState => _ecrState;
    public int HamSaleState => _saleState;

    /// <summary>
    /// Maps the native ECR state onto OkcDurum. Idle and main menu both mean ready, both sale
    /// states mean in sale, and any unlisted state, such as a card payment in progress, reports as
    /// Mesgul.
    /// </summary>
    private static OkcDurum Normalle(int ecr)
    {
        return (InposNative.InposEcrState) ecr switch
        {
            InposNative.InposEcrState.InposEcrInitialization => OkcDurum.BagliDegil,
            InposNative.InposEcrState.InposEcrIdle => OkcDurum.Hazir,
            InposNative.InposEcrState.InposEcrMainMenu => OkcDurum.Hazir,
            InposNative.InposEcrState.InposEcrLogin => OkcDurum.KasiyerGirisiGerekli,
            InposNative.InposEcrState.InposEcrSale => OkcDurum.Satista,
            InposNative.InposEcrState.InposEcrSaleWithInvoice => OkcDurum.Satista,
            InposNative.InposEcrState.InposEcrZReportRequired => OkcDurum.ZRaporuGerekli,
            InposNative.InposEcrState.InposEcrError => OkcDurum.Hata,
            _ => OkcDurum.Mesgul,
        };
    }

    // ----- Ömür döngüsü, bağlantı, durum -------------------------------------------

    public OkcResult Baglan(OkcBaglantiParam p)
        => Invoke(() =>
        {
            // Validation runs on the worker before any native call, so bad input never reaches the
            // device.
            if (string.IsNullOrWhiteSpace(p.Ip)) return OkcResult.Hata("IP boş olamaz.");
            // The serial number must be exactly 12 characters after trimming. A null serial has
            // length 0 and fails the same way.
            if ((p.Seri?.Trim().Length ?? 0) != 12) return OkcResult.Hata("Sicil no 12 hane olmalı.");

            // The state callback is registered before initializing, so state changes during
            // startup are delivered too.
            InposNative.inposext_set_ecr_state_callback(_callback);
            var seri = Ascii(p.Seri!.Trim());
            var ip = Ascii(p.Ip.Trim());

            // Only InposConnectionError is retried. Any other error leaves the loop at once. A
            // device that stays unreachable causes repeated 700 ms attempts until 20 s have
            // passed.
            var sw = Stopwatch.StartNew();
            InposNative.InposExtError r;
            do
            {
                r = InposNative.inposext_initialize((uint) p.AppNo, seri, ip, (ushort) p.Port, InitStepMs);
            }
            while (r == InposNative.InposExtError.InposConnectionError && sw.ElapsedMilliseconds < InitDeadlineMs);

            // On failure the callback is removed again, so no state events arrive for a connection
            // that never opened.
            if (r != InposNative.InposExtError.InposNoError)
            {
                InposNative.inposext_set_ecr_state_callback(null);
                // ConnectionError'a özel mesaj.
                return r == InposNative.InposExtError.InposConnectionError
                    ? OkcResult.Hata("Cihaz bağlanmadı — cihazın bu PC'ye bağlanacak şekilde ayarlandığını ve portun firewall'da açık olduğunu kontrol edin.", (int) r)
                    : Fail("Bağlan", r);
            }

            // A null cashier becomes an empty string. It is only sent to the device later, by
            // SatisBaslat, FisNotuEkle or KasiyerAdiniAyarla.
            _connected = true;
            _cashier = p.Kasiyer ?? "";
            DurumTazele();
            return OkcResult.Basari();
        });

    public void Kapat()
        => Post(() =>
        {
            // The callback is removed before close, so close cannot trigger events for a
            // disconnected device.
            InposNative.inposext_set_ecr_state_callback(null);
            InposNative.inposext_close();
            _connected = false;
            // Resets the raw state to zero and raises DurumDegisti. Because _connected is already
            // false, subscribers receive BagliDegil.
            SetState(0, 0);
        });

    // ----- Ham cihaz durumu ------------------------------------------------------

    public OkcResult HamDurumTazele()
        => Invoke(() =>
        {
            var baglan = BagliMi();
            if (!baglan.Ok) return baglan;
            // Reads the ECR and sale state directly. Unlike DurumTazele, a failed read is returned
            // to the caller as an error.
            var r = InposNative.inposext_ecr_sale_state(DefaultTimeoutMs, out var ecr, out var sale);
            if (r != InposNative.InposExtError.InposNoError) return Fail("Durum Sorgula", r);
            SetState((int) ecr, (int) sale);
            return OkcResult.Basari();
        });

    public OkcResult Login()
        => Basit("Login", () => InposNative.inposext_login(DefaultTimeoutMs));

    public OkcResult Logout()
        => Basit("Logout", () => InposNative.inposext_logout(DefaultTimeoutMs));

    /// <summary>Fiş satırındaki kasiyer adı.</summary>
    public OkcResult KasiyerAdiAyarla(string? ad)
        => Invoke(() =>
        {
            var baglan = BagliMi();
            if (!baglan.Ok) return baglan;
            // The name is stored even if the device call that follows fails, so the next
            // SatisBaslat sends it again.
            _cashier = ad ?? "";
            return KasiyerAdiniUygula();
        });

    /// <summary>
    /// These one-call operations go through Basit: check the connection, run the native call, then
    /// turn a non-zero error into Fail.
    /// </summary>
    public OkcResult TuslariKilitle() => Basit("Tuş Kilitle", InposNative.inposext_block_ecr_keys);
    public OkcResult TuslariAc() => Basit("Tuş Aç", InposNative.inposext_unblock_ecr_keys);
    public OkcResult XRaporu() => Basit("X Raporu", InposNative.inposext_x_report);
    public OkcResult ZRaporu() => Basit("Z Raporu", InposNative.inposext_z_report);
    public OkcResult EftPosAc() => Basit("EFT-POS Aç", () => InposNative.inposext_open_eftpos_application(DefaultTimeoutMs));
    public OkcResult YemekKartiAc() => Basit("Yemek Kartı Aç", () => InposNative.inposext_open_mealcard_application(DefaultTimeoutMs));

    // ----- Satışın kendisi — başlat, kalem, ödeme ----------------------------------

    public OkcResult SatisBaslat(BelgeTipi belge)
        => Invoke(() =>
        {
            // Document support is checked before the connection check, so an unsupported type
            // reports Desteklenmiyor even when disconnected.
            if (!DesteklenenBelgeTipleri.Contains(belge))
                return OkcResult.Desteklenmiyor(belge.ToString(), Marka);
            var baglan = BagliMi();
            if (!baglan.Ok) return baglan;

            // Its result is not checked, so a failure to set the cashier name or note does not
            // stop the sale from starting.
            KasiyerAdiniUygula();
            // Only Faturali starts an invoice sale on the device. CariHesap, Avans and Iade start
            // a plain sale and are told apart later by the sale type or the ending call.
            var r = belge == BelgeTipi.Faturali
                ? InposNative.inposext_start_sale_with_invoice(DefaultTimeoutMs)
                : InposNative.inposext_start_sale(DefaultTimeoutMs);
            if (r != InposNative.InposExtError.InposNoError) return Fail("Satış Başlat", r);

            // New-sale state: the sale type must be applied again, and any receipt identity from
            // the previous sale is dropped.
            _belge = belge;
            _saleTypeUygulandi = false;
            _sonFis = null;
            DurumTazele();
            return OkcResult.Basari();
        });

    public OkcResult KalemEkle(SatisKalemi k)
        => Invoke(() =>
        {
            // Input checks: quantity above zero, price not negative, VAT section 1 to 8 (the
            // section goes into a byte).
            if (k.Miktar <= 0) return OkcResult.Hata("Miktar 0'dan büyük olmalı.");
            if (k.BirimFiyatKurus < 0) return OkcResult.Hata("Birim fiyat negatif olamaz.");
            if (k.KdvBolum is < 1 or > 8) return OkcResult.Hata("KDV bölümü 1-8 arasında olmalı.");
            var baglan = BagliMi();
            if (!baglan.Ok) return baglan;

            // Quantity is sent in thousandths: 1.5 becomes 1500, and 0.0005 rounds away from zero
            // to 1. A negative discount amount is sent as 0, and the name is cut to a 97-byte
            // NUL-terminated buffer.
            var item = new InposNative.InposEcrSaleItem
            {
                unitPrice = (ulong) k.BirimFiyatKurus,
                multiplier = (uint) decimal.Round(k.Miktar * 1000m, MidpointRounding.AwayFromZero),
                discountRate = k.IndirimOrani,
                discountAmount = (ulong) Math.Max(0, k.IndirimTutarKurus),
                name = NameBuffer(k.Ad),
                section = (byte) k.KdvBolum,
                unit = (InposNative.Unit) k.Birim,
            };
            // The device fills in the updated sale totals, but this method does not read them.
            // Callers use AktifSatisToplami for totals.
            var totals = default(InposNative.InposEcrSaleTotals);
            var r = InposNative.inposext_add_sale_item(DefaultTimeoutMs, ref item, ref totals);
            if (r != InposNative.InposExtError.InposNoError) return Fail("Kalem Ekle", r);
            return OkcResult.Basari();
        });

    public OkcResult SonKalemiSil()
        => Invoke(() =>
        {
            var baglan = BagliMi();
            if (!baglan.Ok) return baglan;
            var totals = default(InposNative.InposEcrSaleTotals);
            // Removes the last item added to the open sale. The totals the device fills in are not
            // read.
            var r = InposNative.inposext_delete_last_sale_item(DefaultTimeoutMs, ref totals);
            if (r != InposNative.InposExtError.InposNoError) return Fail("Son Kalemi Sil", r);
            return OkcResult.Basari();
        });

    public OkcResult OdemeEkle(OdemeTipi tip, long kurus, YemekKartiSaglayici? saglayici = null)
        => Invoke(() =>
        {
            // Check order: supported type, positive amount, provider for meal card, then the
            // refund rule, and only then the connection.
            if (!DesteklenenOdemeTipleri.Contains(tip))
                return OkcResult.Desteklenmiyor(tip.ToString(), Marka);
            if (kurus <= 0) return OkcResult.Hata("Ödeme tutarı 0'dan büyük olmalı.");
            if (tip == OdemeTipi.YemekKarti && saglayici is null)
                return OkcResult.Hata("Yemek kartı ödemesi için sağlayıcı (Multinet, Sodexo, Setcard…) zorunludur.");
            // Gider pusulasında ödeme tipi yalnız sonlandırmada bilgi olarak basılır.
            if (_belge == BelgeTipi.Iade)
                return OkcResult.KuralIhlali("İade (gider pusulası) fişine ödeme eklenemez; ödeme tipi yalnız sonlandırmada bilgi olarak basılır. Karta iade için EftPosAc() kullanın.");
            var baglan = BagliMi();
            if (!baglan.Ok) return baglan;
            // The sale type, advance or delayed, is sent before the first payment. It can also be
            // sent at the end of a sale that has no payments.
            var tipHazirlik = SaleTypeUygula();
            if (!tipHazirlik.Ok) return tipHazirlik;

            var nativeType = Native(tip);
            // Kartın ödeme ÖNCESİ toplamı; sonuç beklenirken artıp artmadığına bakılır.
            var kartOnce = tip == OdemeTipi.KrediKarti ? KartToplami() : 0UL;
            // With a meal card provider, the provider enum value goes to the extended call as its
            // id. Every other payment uses the plain call.
            var r = saglayici is { } saglayiciId
                ? InposNative.inposext_add_payment_ext(nativeType, (ulong) kurus, (uint) saglayiciId, 0u)
                : InposNative.inposext_add_payment(nativeType, (ulong) kurus);
            if (r != InposNative.InposExtError.InposNoError) return Fail("Ödeme Ekle", r);

            // Only credit card payments wait for the terminal's result. All other payment types
            // count as done once the device accepts them.
            if (tip != OdemeTipi.KrediKarti) return OkcResult.Basari();
            return KartSonucuBekle(kartOnce, sonlandirma: false);
        });

    public OkcResult SatisSonlandir(SatisSonu sonu)
        => Invoke(() =>
        {
            if (!DesteklenenOdemeTipleri.Contains(sonu.OdemeTipi))
                return OkcResult.Desteklenmiyor(sonu.OdemeTipi.ToString(), Marka);
            // Invoice-based endings: Faturali, CariHesap and Iade all need valid FaturaBilgisi
            // before the connection is checked.
            var faturali = _belge is BelgeTipi.Faturali or BelgeTipi.CariHesap or BelgeTipi.Iade;
            if (faturali && sonu.Fatura is null)
                return OkcResult.KuralIhlali($"{_belge} belgesi fatura bilgisi olmadan sonlandırılamaz (bilgi fişi fatura ile kesilir).");
            if (faturali)
            {
                var dogrHata = FaturaDogrula(sonu.Fatura!);
                if (!dogrHata.Ok) return dogrHata;
            }
            var baglan = BagliMi();
            if (!baglan.Ok) return baglan;
            var tipHazirlik = SaleTypeUygula();
            if (!tipHazirlik.Ok) return tipHazirlik;

            // Captures the receipt identity while the sale is still open. The capture after the
            // end replaces it only if the device then reports a non-zero receipt number.
            KimlikYakala();

            InposNative.InposExtError r;
            var kartOnce = 0UL;
            // Iade is tested first, so a refund closes with a returned-items slip and its payment
            // type. The invoice data it was checked against is not sent.
            if (_belge == BelgeTipi.Iade)
            {
                r = InposNative.inposext_end_sale_with_returned_items_slip(Native(sonu.OdemeTipi));
            }
            else if (faturali)
            {
                var fatura = FaturaData(sonu.Fatura!);
                r = InposNative.inposext_end_sale_with_invoice(ref fatura);
            }
            else
            {
                // Plain receipts: the card total is taken before end_sale. An InvalidEcrState
                // error is treated as success when SatisTamamlandiMi finds the sale idle,
                // finalized or with no sale state.
                kartOnce = sonu.OdemeTipi == OdemeTipi.KrediKarti ? KartToplami() : 0UL;
                r = InposNative.inposext_end_sale(Native(sonu.OdemeTipi));
                // Cihaz geçersiz durum dese de satış zaten tamamlandıysa başarı sayılır.
                if (r == InposNative.InposExtError.InposInvalidEcrStateError && SatisTamamlandiMi())
                    r = InposNative.InposExtError.InposNoError;
                // Kart yolu: cihaz sonucu bildirene kadar bekle.
                if (r == InposNative.InposExtError.InposNoError && sonu.OdemeTipi == OdemeTipi.KrediKarti)
                {
                    // When closing, the wait only succeeds once the device leaves the sale. On a
                    // card failure KartRed has already tried to cancel, so only the note is
                    // cleared here.
                    var kapanis = KartSonucuBekle(kartOnce, sonlandirma: true);
                    if (!kapanis.Ok)
                    {
                        _receiptNote = "";
                        return kapanis;
                    }
                }
            }

            // Errors from all three ending paths end up here. The note is kept on failure so it
            // can still be printed if the sale is ended again.
            if (r != InposNative.InposExtError.InposNoError) return Fail("Sonlandır", r);

            KimlikYakala();
            _receiptNote = ""; // tek kullanımlık
            return OkcResult.Basari();
        });

    public OkcResult SatisIptal()
        => Invoke(() =>
        {
            var baglan = BagliMi();
            if (!baglan.Ok) return baglan;
            // Cancelling clears the one-use note. It does not clear _belge, which SatisBaslat sets
            // again.
            var r = InposNative.inposext_cancel_sale(DefaultTimeoutMs);
            if (r != InposNative.InposExtError.InposNoError) return Fail("Satış İptal", r);
            _receiptNote = "";
            DurumTazele();
            return OkcResult.Basari();
        });

    // Satış tipi belgeye göre satış başına bir kez uygulanır.
    private OkcResult SaleTypeUygula()
    {
        // SatisBaslat resets the flag, so the sale type is sent at most once per sale, from
        // whichever of OdemeEkle or SatisSonlandir runs first.
        if (_saleTypeUygulandi) return OkcResult.Basari();
        var type = _belge switch
        {
            BelgeTipi.Avans => InposNative.InposSaleType.AdvancePaymentType,
            BelgeTipi.CariHesap => InposNative.InposSaleType.DelayedPaymentType,
            _ => (InposNative.InposSaleType?) null, // Fiş, Faturalı, Iade
        };
        // The flag is set once the native call succeeds, and also when no type needs sending (Fis,
        // Faturali, Iade). Later payments in the same sale then skip this step.
        if (type is null)
        {
            _saleTypeUygulandi = true;
            return OkcResult.Basari();
        }

        var r = InposNative.inposext_set_sale_type(DefaultTimeoutMs, type.Value);
        if (r != InposNative.InposExtError.InposNoError) return Fail($"Satış Tipi ({_belge})", r);
        _saleTypeUygulandi = true;
        return OkcResult.Basari();
    }

    // ----- Sonlandırma çeşitleri, fiş notu -----------------------------------------

    public OkcResult FisNotuEkle(string not)
        => Invoke(() =>
        {
            // set_cashier_name hem kasiyer adını hem fiş notunu tek çağrıda basar.
            _receiptNote = (not ?? "").Replace("\r\n", "\n").Trim();
            // When not connected, the note is only stored. It reaches the device with the cashier
            // name at the next SatisBaslat.
            if (!_connected) return OkcResult.Basari();
            return KasiyerAdiniUygula();
        });

    /// <summary>Fiş altı metni = kasiyer adı + serbest not — tek cihaz çağrısı.</summary>
    private OkcResult KasiyerAdiniUygula()
    {
        // Builds the printed text. With cashier A and note N it sends "A\nN". With only one of
        // them it sends that one. With both empty it sends an empty string.
        var isaret = string.IsNullOrEmpty(_receiptNote) ? _cashier
            : string.IsNullOrEmpty(_cashier) ? _receiptNote
            : _cashier + "\n" + _receiptNote;
        // Sent as NUL-terminated UTF-8, so Turkish characters in the name or note are kept.
        var r = InposNative.inposext_set_cashier_name(DefaultTimeoutMs, Utf8(isaret));
        if (r != InposNative.InposExtError.InposNoError) return Fail("Kasiyer/Not", r);
        return OkcResult.Basari();
    }

    // ----- Fiş ID'si ----------------------------------------------------------------

    public FisBilgisi? SonFisBilgisi() => Invoke<FisBilgisi?>(() =>
    {
        // Tries again to capture the identity with the longer 30 s timeout before falling back to
        // the device counters.
        KimlikYakala(ReceiptTimeoutMs);
        if (_sonFis is { } sonFis) return sonFis;
        // Kimlik yakalanamadıysa cihazın güncel Z ve fiş numarasına düşülür.
        if (InposNative.inposext_current_z(DefaultTimeoutMs, out var z) == InposNative.InposExtError.InposNoError)
        {
            // In the fallback, the slip number result is not checked. The returned FisBilgisi has
            // the current Z number, 0 for the third field and no time.
            InposNative.inposext_current_slip_no(DefaultTimeoutMs, out var fis);
            return new FisBilgisi(fis, (int) z, 0, null);
        }
        return null;
    });

    private void KimlikYakala(uint timeout = DefaultTimeoutMs)
    {
        var totals = default(InposNative.InposEcrSaleTotals);
        var fis = default(InposNative.InposSaleReceipt);
        // Only a successful read with a non-zero receipt number replaces _sonFis. Otherwise the
        // earlier capture stays.
        if (InposNative.inposext_sale_state(timeout, out _, ref totals, ref fis) == InposNative.InposExtError.InposNoError
            && fis.receiptNo != 0)
        {
            _sonFis = new FisBilgisi(fis.receiptNo, (int) fis.zNo, (int) fis.eruNo, Zaman(fis.dateTime));
        }
    }

    private ulong KartToplami()
    {
        var totals = default(InposNative.InposEcrSaleTotals);
        var fis = default(InposNative.InposSaleReceipt);
        // If the read fails this returns 0. A failed read after the payment therefore looks like
        // no increase, and KartSonucuBekle rejects the card.
        if (InposNative.inposext_sale_state(DefaultTimeoutMs, out _, ref totals, ref fis) != InposNative.InposExtError.InposNoError)
            return 0;
        return totals.creditCardPaymentAmount;
    }

    /// <summary>Kart işleminin sonucunu yoklayarak bekler; red, iptal ya da zaman aşımında fiş iptal edilir.</summary>
    private OkcResult KartSonucuBekle(ulong kartOnce, bool sonlandirma)
    {
        // Polls until the device either reports the card step finished or the 120 s limit runs
        // out. basladi records that a card step was seen at least once.
        var sw = Stopwatch.StartNew();
        var basladi = false;
        while (sw.ElapsedMilliseconds < KartBeklemeMs)
        {
            Thread.Sleep(KartYoklamaMs);
            // A failed state read is skipped and does not count as a result. Only the overall time
            // limit ends the loop then.
            if (InposNative.inposext_ecr_sale_state(DefaultTimeoutMs, out var ecr, out var sale) != InposNative.InposExtError.InposNoError)
                continue;
            SetState((int) ecr, (int) sale);

            // While the terminal is handling a card or meal card, or the sale waits for the
            // transaction to complete, the wait goes on and the card step counts as started.
            var kartIsleminde = ecr is InposNative.InposEcrState.InposEcrPaymentApplicationActive
                or InposNative.InposEcrState.InposEcrMealcardApplicationSelection
                or InposNative.InposEcrState.InposEcrInsertedCardCheck;
            if (kartIsleminde || sale == InposNative.InposEcrSaleState.InposSaleWaitingForTransactionCompleted)
            {
                basladi = true;
                continue;
            }

            // An explicit card-cancelled state ends the wait at once and cancels the receipt.
            if (ecr == InposNative.InposEcrState.InposEcrSaleWithCardPaymentCanceled)
                return KartRed("Kart işlemi reddedildi ya da iptal edildi");

            // The device going back to idle or main menu, having no sale state, or a finalized
            // sale counts as success for both adding a payment and closing.
            if (ecr is InposNative.InposEcrState.InposEcrIdle or InposNative.InposEcrState.InposEcrMainMenu
                || sale == default || sale == InposNative.InposEcrSaleState.InposSaleDataFinalized)
                return OkcResult.Basari();

            // Back at sale input only counts as a result once the card step was seen or 5 s have
            // passed. Before that, the device may not have started the card step yet.
            if (ecr is InposNative.InposEcrState.InposEcrSale or InposNative.InposEcrState.InposEcrSaleWithInvoice
                && sale == InposNative.InposEcrSaleState.InposSaleWaitingForInput
                && (basladi || sw.ElapsedMilliseconds > KartBaslamaPayiMs))
            {
                // Example: kartOnce 0 and the device now reports 15000 kuruş on card, so the
                // payment was approved. A total still at 0 means it was not approved.
                if (KartToplami() <= kartOnce)
                    return KartRed("Kart işlemi tamamlanamadı (onay alınamadı)");
                // When closing, an approved card total is not enough. The loop goes on until the
                // device reports idle, finalized or no sale state.
                if (!sonlandirma)
                    return OkcResult.Basari();
            }
        }
        return KartRed($"Kart işlemi zaman aşımı ({KartBeklemeMs / 1000} sn)");
    }

    private OkcResult KartRed(string neden)
    {
        // Every card failure cancels the whole receipt, not just the payment. The result says
        // whether the cancel worked, so the cashier knows if they must cancel on the device.
        var r = InposNative.inposext_cancel_sale(DefaultTimeoutMs);
        _receiptNote = "";
        DurumTazele();
        var iptal = r == InposNative.InposExtError.InposNoError
            ? "fiş iptal edildi"
            : $"fiş iptal edilemedi ({r}) — cihazdan iptal edin";
        // All card failures return the same error code, -202, whatever the reason.
        return OkcResult.Hata(neden + " — " + iptal + ".", -202);
    }

    private bool SatisTamamlandiMi()
    {
        if (InposNative.inposext_ecr_sale_state(DefaultTimeoutMs, out var ecr, out var sale) != InposNative.InposExtError.InposNoError)
            return false;
        // Uses the same finished test as the success branch of KartSonucuBekle: idle or main menu,
        // no sale state, or data finalized.
        return ecr is InposNative.InposEcrState.InposEcrIdle or InposNative.InposEcrState.InposEcrMainMenu
            || sale == default || sale == InposNative.InposEcrSaleState.InposSaleDataFinalized;
    }

    public SatisToplami? AktifSatisToplami()
        => Invoke<SatisToplami?>(() =>
        {
            // Returns null, not a failure, when disconnected or when the sale state cannot be
            // read.
            if (!_connected) return null;
            var fis = default(InposNative.InposSaleReceipt);
            var totals = default(InposNative.InposEcrSaleTotals);
            if (InposNative.inposext_sale_state(DefaultTimeoutMs, out _, ref totals, ref fis) != InposNative.InposExtError.InposNoError)
                return null;

            // Extended totals need a receipt number. With none, or if the extended read fails, the
            // basic totals from sale_state are used.
            var ext = YeniExt();
            if (fis.receiptNo != 0
                && InposNative.inposext_receipt_data_ext(DefaultTimeoutMs, ref fis, ref ext) == InposNative.InposExtError.InposNoError)
            {
                var odemeler = new Dictionary<OdemeTipi, long>();
                // Adds up amounts per payment type and skips zeros, so a type appears in the
                // dictionary only if it has a positive amount.
                void Topla(OdemeTipi tip, ulong tutar)
                {
                    if (tutar > 0) odemeler[tip] = odemeler.GetValueOrDefault(tip) + (long) tutar;
                }

                Topla(OdemeTipi.Nakit, ext.cashPaymentAmount);
                Topla(OdemeTipi.KrediKarti, ext.creditCardPayment.totalAmount);
                Topla(OdemeTipi.YemekKarti, ext.mealCardPayment.totalAmount);
                // Extra payment entries are mapped through Yerel. Entries with no local type are
                // dropped, and an entry whose type is already listed is added to its total.
                foreach (var diger in ext.others ?? Array.Empty<InposNative.InposEcrPaymentOther>())
                {
                    if (diger.totalAmount > 0 && Yerel(diger.type) is { } tip)
                        Topla(tip, diger.totalAmount);
                }
                return new SatisToplami((long) ext.totalAmount, (long) ext.totalVat, (long) ext.amountToPay,
                    (int) ext.itemCount, odemeler);
            }

            // The basic fallback only knows cash and credit card amounts. Other payment types do
            // not appear in it.
            var basit = new Dictionary<OdemeTipi, long>();
            if (totals.cashPaymentAmount > 0) basit[OdemeTipi.Nakit] = (long) totals.cashPaymentAmount;
            if (totals.creditCardPaymentAmount > 0) basit[OdemeTipi.KrediKarti] = (long) totals.creditCardPaymentAmount;
            return new SatisToplami((long) totals.totalAmount, (long) totals.totalVat, (long) totals.amountToPay,
                (int) totals.itemCount, basit);
        });

    public bool KagitVarMi()
        => Invoke(() => InposNative.inposext_check_printer_paper(DefaultTimeoutMs) == InposNative.InposExtError.InposNoError);

    public void DiagnoseTotals(Action<string> log)
        => Post(() =>
        {
            // Diagnostic output: it logs the sale state, then the receipt data and extended data
            // for a zeroed receipt identity. Each line includes the error detail code.
            var fis = default(InposNative.InposSaleReceipt);
            var totals = default(InposNative.InposEcrSaleTotals);
            var durum = InposNative.inposext_sale_state(DefaultTimeoutMs, out var saleState, ref totals, ref fis);
            log($"  sale_state           → {durum} (detay={InposNative.inposext_error_detail()})  saleState={saleState} " +
                $"toplam={totals.totalAmount} kalan={totals.amountToPay} fisNo={fis.receiptNo}");

            var bosFis = default(InposNative.InposSaleReceipt);
            var bosTotals = default(InposNative.InposEcrSaleTotals);
            var veri = InposNative.inposext_receipt_data(DefaultTimeoutMs, ref bosFis, ref bosTotals);
            log($"  receipt_data(no=0)   → {veri} (detay={InposNative.inposext_error_detail()})  toplam={bosTotals.totalAmount} kalan={bosTotals.amountToPay}");

            var bosFisExt = default(InposNative.InposSaleReceipt);
            var bosExt = YeniExt();
            var veriExt = InposNative.inposext_receipt_data_ext(DefaultTimeoutMs, ref bosFisExt, ref bosExt);
            log($"  receipt_data_ext(0)  → {veriExt} (detay={InposNative.inposext_error_detail()})  toplam={bosExt.totalAmount} kalan={bosExt.amountToPay} nakit={bosExt.cashPaymentAmount}");

            // Only when sale_state succeeded is the extended data queried again, this time with
            // the receipt identity sale_state returned.
            if (durum == InposNative.InposExtError.InposNoError)
            {
                var kimlik = fis;
                var ext = YeniExt();
                var kimlikVeri = InposNative.inposext_receipt_data_ext(DefaultTimeoutMs, ref kimlik, ref ext);
                log($"  receipt_data_ext(sale_state kimliği fisNo={fis.receiptNo} zNo={fis.zNo}) → {kimlikVeri} (detay={InposNative.inposext_error_detail()})  " +
                    $"toplam={ext.totalAmount} kalan={ext.amountToPay} nakit={ext.cashPaymentAmount} " +
                    $"kart={ext.creditCardPayment.totalAmount} yemek={ext.mealCardPayment.totalAmount} " +
                    $"digerler=[{string.Join(", ", (ext.others ?? Array.Empty<InposNative.InposEcrPaymentOther>()).Where(o => o.totalAmount != 0).Select(o => $"{o.type}={o.totalAmount}"))}]");
            }
        });

    /// <summary>
    /// Each call returns a fresh struct with 8-element arrays for card acquirers, meal card
    /// acquirers and other payments, so the native extended data calls get arrays to fill.
    /// </summary>
    private static InposNative.InposEcrSaleTotalsExt YeniExt()
        => new()
        {
            creditCardPayment = new InposNative.InposEcrPayment { acquirers = new InposNative.InposAcquirerAmount[8] },
            mealCardPayment = new InposNative.InposEcrPayment { acquirers = new InposNative.InposAcquirerAmount[8] },
            others = new InposNative.InposEcrPaymentOther[8],
        };

    /// <summary>
    /// Maps local payment types to native ones. Veresiye becomes NoPayment. Any type outside the
    /// listed ones throws, and Invoke passes that exception back to the caller.
    /// </summary>
    private static InposNative.PaymentType Native(OdemeTipi t)
        => t switch
        {
            OdemeTipi.Nakit => InposNative.PaymentType.CashPayment,
            OdemeTipi.KrediKarti => InposNative.PaymentType.CreditCardPayment,
            OdemeTipi.YemekKarti => InposNative.PaymentType.MealCardPayment,
            OdemeTipi.Havale => InposNative.PaymentType.MoneyTransfer,
            OdemeTipi.Veresiye => InposNative.PaymentType.NoPayment,
            OdemeTipi.AcikHesap => InposNative.PaymentType.OpenAccount,
            OdemeTipi.Kredili => InposNative.PaymentType.CreditPayment,
            _ => throw new ArgumentOutOfRangeException(nameof(t), t, "InPOS'ta karşılığı yok."),
        };

    /// <summary>
    /// Reverse of Native. Any native type without a local match gives null, so AktifSatisToplami
    /// leaves that amount out.
    /// </summary>
    private static OdemeTipi? Yerel(InposNative.PaymentType p)
        => p switch
        {
            InposNative.PaymentType.CashPayment => OdemeTipi.Nakit,
            InposNative.PaymentType.CreditCardPayment => OdemeTipi.KrediKarti,
            InposNative.PaymentType.MealCardPayment => OdemeTipi.YemekKarti,
            InposNative.PaymentType.MoneyTransfer => OdemeTipi.Havale,
            InposNative.PaymentType.NoPayment => OdemeTipi.Veresiye,
            InposNative.PaymentType.OpenAccount => OdemeTipi.AcikHesap,
            InposNative.PaymentType.CreditPayment => OdemeTipi.Kredili,
            _ => null,
        };

    private static OkcResult FaturaDogrula(FaturaBilgisi f)
    {
        // A VKN must be 10 digits. Every other number type is checked as 11 digits. A null number
        // becomes empty and fails the length check.
        var hane = f.MusteriNoTipi == MusteriNoTipi.Vkn ? 10 : 11;
        var no = (f.MusteriNo ?? "").Trim();
        if (no.Length != hane || !no.All(char.IsAsciiDigit))
            return OkcResult.Hata($"{f.MusteriNoTipi} {hane} haneli rakam olmalı (gelen: '{no}').");
        if (string.IsNullOrWhiteSpace(f.FaturaNo))
            return OkcResult.Hata("Fatura no boş olamaz.");
        // The limit is counted in UTF-8 bytes, not characters, so that the number plus its NUL
        // terminator fits the 17-byte field FaturaData fills.
        if (Encoding.UTF8.GetByteCount(f.FaturaNo) > 16)
            return OkcResult.Hata("Fatura no en çok 16 bayt olabilir.");
        // Only 1 or 2 copies are accepted. The same value is later passed on as slipCount.
        if (f.NushaSayisi is < 1 or > 2)
            return OkcResult.Hata("Nüsha sayısı 1 veya 2 olmalı.");
        // Printing with a delivery note needs a non-default invoice type. The default invoice type
        // is rejected here.
        if (f.IrsaliyeliBas && f.Tip == default)
            return OkcResult.KuralIhlali("İrsaliyeli basım yalnız e-Fatura/e-Arşiv'de geçerlidir.");
        return OkcResult.Basari();
    }

    private static InposNative.InposInvoiceData FaturaData(FaturaBilgisi f)
    {
        var data = default(InposNative.InposInvoiceData);
        data.invoiceType = f.Tip switch
        {
            FaturaTipi.EFatura => InposNative.InvoiceType.EInvoice,
            FaturaTipi.EArsiv => InposNative.InvoiceType.EArchiveInvoice,
            _ => InposNative.InvoiceType.Invoice,
        };
        data.noType = f.MusteriNoTipi == MusteriNoTipi.Vkn
            ? InposNative.CustomerNoType.TaxNo
            : InposNative.CustomerNoType.Id;
        // MusteriNo is not null here, because FaturaDogrula only passes 10 or 11 digits. An
        // 11-digit number plus its terminator fits the 12-byte field.
        data.customerNo = FixedUtf8(f.MusteriNo.Trim(), 12);
        // The invoice number was limited to 16 UTF-8 bytes, so it fits the 17-byte field without
        // being cut.
        data.invoiceNo = FixedUtf8(f.FaturaNo.Trim(), 17);
        data.slipCount = (uint) f.NushaSayisi;
        data.printDeliveryNote = f.IrsaliyeliBas ? 1u : 0u;
        return data;
    }

    /// <summary>
    /// A device time of 0 means no time and gives null. Otherwise the value is read as Unix seconds
    /// in UTC.
    /// </summary>
    private static DateTimeOffset? Zaman(uint saniye)
        => saniye != 0 ? DateTimeOffset.FromUnixTimeSeconds(saniye) : null;

    // ----- İşçi iş parçacığı ---------------------------------------------------------

    private void WorkerLoop()
    {
        // Runs queued actions one at a time until Dispose completes the queue. A throwing action
        // does not stop the loop.
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            try { action(); }
            catch { }
        }
    }

    private T Invoke<T>(Func<T> func)
    {
        // Called on the worker itself, for example from inside another queued action, it runs
        // inline. Waiting in the queue there would block the thread that has to run it.
        if (Thread.CurrentThread == _worker) return func();

        // The caller blocks on this event until the worker has run func. The result or exception
        // is taken from the closure.
        using var done = new ManualResetEventSlim(false);
        T result = default!;
        Exception? error = null;
        try
        {
            // Exceptions are logged through HataKaydi.Yakala on the worker, then thrown again on
            // the caller thread after the wait.
            _queue.Add(() =>
            {
                try
                {
                    result = func();
                }
                catch (Exception ex)
                {
                    HataKaydi.Yakala(ex, "Invoke");
                    error = ex;
                }
                finally
                {
                    done.Set();
                }
            });
        }
        catch (InvalidOperationException)
        {
            // After Dispose the queue refuses new actions. The call then returns default(T)
            // without running, so OkcResult callers receive default.
            return default!;
        }
        done.Wait();
        if (error is not null) throw error;
        return result;
    }

    /// <summary>
    /// Post waits like Invoke. The action has finished, and any exception it threw has been thrown
    /// again, before Post returns.
    /// </summary>
    private void Post(Action action)
        => Invoke(() =>
        {
            action();
            return true;
        });

    /// <summary>
    /// Shared shape for single native calls that only return an error code: check the connection,
    /// call, then map the error through Fail.
    /// </summary>
    private OkcResult Basit(string ad, Func<InposNative.InposExtError> op)
        => Invoke(() =>
        {
            var baglan = BagliMi();
            if (!baglan.Ok) return baglan;
            var r = op();
            if (r != InposNative.InposExtError.InposNoError) return Fail(ad, r);
            return OkcResult.Basari();
        });

    private static OkcResult Fail(string op, InposNative.InposExtError err)
    {
        // The error text adds the device's error detail code only when it is non-zero. The result
        // code is the native error value.
        var detay = InposNative.inposext_error_detail();
        return OkcResult.Hata($"{op}: {err}" + (detay != 0 ? $" (detay={detay})" : ""), (int) err);
    }

    private OkcResult BagliMi()
        => _connected ? OkcResult.Basari() : OkcResult.Hata("Cihaz bağlı değil. Önce 'Bağla'.");

    private void DurumTazele()
    {
        // Best-effort refresh: a failed read leaves the stored state and raises no event.
        if (InposNative.inposext_ecr_sale_state(DefaultTimeoutMs, out var ecr, out var sale) == InposNative.InposExtError.InposNoError)
            SetState((int) ecr, (int) sale);
    }

    /// <summary>
    /// Raises DurumDegisti on whichever thread calls it: the worker during device calls, or the
    /// thread the native callback runs on.
    /// </summary>
    private void SetState(int ecr, int sale)
    {
        _ecrState = ecr;
        _saleState = sale;
        // Subscribers receive the normalized Durum, not the raw values, so while disconnected they
        // always see BagliDegil.
        DurumDegisti?.Invoke(Durum);
    }

    private void OnNativeStateChange(int ecr, int sale) => SetState(ecr, sale);

    /// <summary>
    /// These helpers append a NUL character so the native side receives NUL-terminated strings.
    /// </summary>
    private static byte[] Ascii(string s) => Encoding.ASCII.GetBytes(s + "\0");

    private static byte[] Utf8(string s) => Encoding.UTF8.GetBytes(s + "\0");

    /// <summary>
    /// Returns a buffer of exactly boyut bytes that is NUL-padded. Characters are dropped from the
    /// end until the UTF-8 length is at most boyut minus 1, so the last byte stays zero and no
    /// character is split.
    /// </summary>
    private static byte[] FixedUtf8(string? s, int boyut)
    {
        var buf = new byte[boyut];
        var metin = s ?? "";
        // Example with boyut 12: a 12-character ASCII string loses one character and keeps 11
        // bytes. A trailing two-byte character such as ş is removed as a whole.
        while (metin.Length > 0 && Encoding.UTF8.GetByteCount(metin) > boyut - 1)
            metin = metin[..^1];
        Encoding.UTF8.GetBytes(metin, 0, metin.Length, buf, 0);
        return buf;
    }

    /// <summary>
    /// Item names get a 97-byte buffer, so at most 96 UTF-8 bytes of the name are printed.
    /// </summary>
    private static byte[] NameBuffer(string ad) => FixedUtf8(ad, 97);

    public void Dispose()
    {
        // The worker finishes the actions already queued, then leaves its loop. The join waits at
        // most 2 s; the queue is disposed only if the worker has left its loop. Dispose does not
        // call Kapat or remove the native callback.
        _queue.CompleteAdding();
        var bitti = false;
        try { bitti = _worker.Join(TimeSpan.FromSeconds(2)); }
        catch { }
        if (bitti) _queue.Dispose();
    }
}
