/*
 * Drives a fiscal cash register through the IntegrationHub POSCommunication singleton and turns
 * each receipt into one JSON basket. The constructor registers two callbacks. The device-state
 * callback sets the connection flags and reloads section tax rates. The serial-in callback stores
 * the receipt result and wakes a waiting finalize call. SatisBaslat opens a fresh basket;
 * KalemEkle, SonKalemiSil, OdemeEkle and FisNotuEkle edit it; SatisSonlandir serializes and sends
 * it, then blocks outside the lock until the result arrives or the timeout passes. Shared state is
 * guarded by _gate, and fields written from callbacks are volatile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorsaVio.Cihaz.Abstractions;
using IntegrationHub;

namespace NorsaVio.Cihaz;

/// <summary>
/// Token X30 ÖKC adaptörü — IntegrationHub SDK ile doğrudan cihazla konuşur.
///
/// <code>
///   POSCommunication.getInstance(firma)   // → tekil nesne
///   comm.setDeviceStateCallback(cb)       // (isConnected, fiscalId)
///   comm.setSerialInCallback(cb)          // type 3: value = JSON satış sonucu
///   // sepet JSON'u → comm.sendBasket(); satış sonucu serialInCallback'te gelir.
/// </code>
///
/// Fiş notu satış sepetinin Note alanı olarak sendBasket'e iliştirilir.
/// İade sepeti IsVoid ile gönderilir. Fiş ve iade dışındaki belge türleri desteklenmez.
///
/// Sepet modeli: Her satış tek bir sepettir; satır indirim tutarı kalem fiyatına
/// dağıtılarak uygulanır.
/// </summary>
public sealed class TokenX30Device : IOkcDevice, IDisposable, IOkcFisNotu, IOkcKalemSilme, IOkcHamDurum, IOkcKisimlar
{
    /// <summary>
    /// Firm name passed to getInstance; a blank configured value falls back to "SocketApp".
    /// </summary>
    string _firma;

    /// <summary>Cihaz bağlantısı bu süre içinde kurulamazsa Bağlan hata döner.</summary>
    const int ConnectDeadlineMs = 15000;

    /// <summary>Satış sonucu (type-3 JSON) bu süre içinde gelmezse zaman aşımı
    /// döner.</summary>
    const int SaleResultTimeoutMs = 120_000;

    /// <summary>
    /// Writing uses camelCase names and drops null properties, so an absent note is not sent at
    /// all. Reading ignores name case, so the device's result JSON maps whatever casing it uses.
    /// </summary>
    static readonly System.Text.Json.JsonSerializerOptions JsonOpt = new()
    {
        PropertyNamingPolicy = System.Text.Json.JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
        DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull,
    };

    /// <summary>
    /// The callback delegates are kept in fields so that the instances handed to the SDK stay
    /// referenced for the lifetime of this object.
    /// </summary>
    readonly POSCommunication.DeviceStateCallback _deviceCb;
    readonly POSCommunication.SerialInCallback _serialCb;
    /// <summary>
    /// Null when SDK setup failed. In that case _connected never becomes true, because only the
    /// registered callback sets it, so the connection checks also keep the _comm! calls from
    /// running on null.
    /// </summary>
    readonly POSCommunication? _comm;
    /// <summary>
    /// Type and message of the setup exception, reported by Baglan and Diagnose.
    /// </summary>
    readonly string? _loadError;

    /// <summary>
    /// Written by the device-state callback and cleared by Kapat. It is volatile because Baglan
    /// polls it in a sleep loop while the callback writes it.
    /// </summary>
    volatile bool _connected;
    volatile int _ecrState;                     // 0 bağlı değil · 1 bağlı
    /// <summary>
    /// SatisBaslat sets 1. A status 0 or 99 result or a cancel resets it to 0, and any other or
    /// unreadable result sets -1. Durum maps these to Satista, Hazir and Hata.
    /// </summary>
    volatile int _saleState;                    // -1 hata · 0 boş · 1 aktif satış
    string? _cashier;
    string? _pendingNote;
    BelgeTipi _belge;
    /// <summary>
    /// True from the send until SatisSonlandir finishes waiting. It refuses new sales and finalizes
    /// and makes Durum report Mesgul.
    /// </summary>
    bool _satisGonderiliyor;
    /// <summary>
    /// Event of the finalize call currently waiting. OnSerialIn sets it; it is null when no result
    /// is awaited, so a late result wakes nothing.
    /// </summary>
    volatile System.Threading.ManualResetEventSlim? _saleDone;
    /// <summary>
    /// Latest receipt result from OnSerialIn, cleared whenever a sale starts or a basket is sent.
    /// </summary>
    volatile TokenReceiptInfo? _lastReceipt;
    readonly object _gate = new();
    /// <summary>
    /// Fiscal id from the device-state callback, empty when the callback passes none.
    /// </summary>
    string _fiscalId = "";
    TokenBasket _basket = new();

    public IReadOnlySet<OdemeTipi> DesteklenenOdemeTipleri { get; } =
        new HashSet<OdemeTipi> { OdemeTipi.Nakit, OdemeTipi.KrediKarti };

    public IReadOnlySet<BelgeTipi> DesteklenenBelgeTipleri { get; } =
        new HashSet<BelgeTipi> { BelgeTipi.Fis, BelgeTipi.Iade };

    public TokenX30Device(DeviceConfig config)
    {
        _firma = string.IsNullOrWhiteSpace(config.TokenFirma)
            ? "SocketApp"
            : config.TokenFirma.Trim();
        _cashier = config.YazarkasaKasiyer ?? "";
        _deviceCb = OnDeviceState;
        _serialCb = OnSerialIn;
        // If getInstance or a setter throws, the error is logged and kept in _loadError; the
        // object still constructs but can never connect.
        try
        {
            _comm = POSCommunication.getInstance(_firma);
            _comm.setDeviceStateCallback(_deviceCb);
            _comm.setSerialInCallback(_serialCb);
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex);
            _loadError = $"{ex.GetType().Name}: {ex.Message}";
        }
    }

    public string Marka => "TokenX30";

    public OkcYetenek Yetenekler => OkcYetenekYardimci.Turet(this);

    public bool Bagli => _connected;

    /// <summary>
    /// Order matters: a disconnected device reports BagliDegil even mid-send, and an in-flight send
    /// reports Mesgul before the sale state is looked at.
    /// </summary>
    public OkcDurum Durum => !_connected
        ? OkcDurum.BagliDegil
        : _satisGonderiliyor ? OkcDurum.Mesgul
        : _saleState == 1 ? OkcDurum.Satista
        : _saleState == -1 ? OkcDurum.Hata
        : OkcDurum.Hazir;

    public event Action<OkcDurum>? DurumDegisti;

    /// <summary>OKC tanılama ekranı için: ham ecrState/saleState.</summary>
    public int HamEcrState => _ecrState;
    public int HamSaleState => _saleState;

    /// <summary>Token tanılama ekranı yalnız ham DLL durumunu gösterir; bu çağrı
    /// fake command, ping veya kasiyer girişi üretmez.</summary>
    public OkcResult HamDurumTazele()
    {
        // Listeners receive the state computed from cached flags, and the result is always
        // success.
        DurumDegisti?.Invoke(Durum);
        return OkcResult.Basari();
    }

    public string? LoadError => _loadError;
    public string FiscalId => _fiscalId;

    // ───────────────── Bağlantı / devir ─────────────────

    /// <summary>
    /// deviceStateCallback'in bağlantıyı bildirmesini ConnectDeadlineMs kadar
    /// bekler; gelmezse Hata döner. Bağlanınca kısım KDV oranları yüklenir.
    /// </summary>
    public OkcResult Baglan(OkcBaglantiParam p)
    {
        lock (_gate)
        {
            try
            {
                if (_comm is null)
                    return OkcResult.Hata(
                        "Token SDK yüklenemedi: " + (_loadError ?? "IntegrationHub.dll/IntegrationHubCpp.dll bulunamadı."));
                // A blank cashier in the parameters keeps the one from config.
                if (!string.IsNullOrWhiteSpace(p.Kasiyer)) _cashier = p.Kasiyer;

                var watch = System.Diagnostics.Stopwatch.StartNew();
                bool reconnected = false;
                // Polls every 100 ms for up to 15 s while holding _gate, so other sale calls wait
                // meanwhile. Success depends only on the callback flipping _connected, never on
                // reConnect's outcome.
                while (!_connected && watch.ElapsedMilliseconds < ConnectDeadlineMs)
                {
                    // 2 sn içinde bağlantı bildirimi gelmediyse reConnect ile bir kez tetikle.
                    if (!reconnected && watch.ElapsedMilliseconds > 2000)
                    {
                        try { _comm.reConnect(); } catch { }
                        reconnected = true;
                    }
                    Thread.Sleep(100);
                }
                if (!_connected)
                    return OkcResult.Hata(
                        "Token cihazı bağlanmadı — USB kablosunu ve ÖKC uygulamasının " +
                        "'kablolu bağlantı bekleniyor' modunda olduğunu kontrol edin.");
                // Loads section tax rates synchronously so the first KalemEkle already sees them.
                // The callback also starts a background load, and whichever finishes last replaces
                // the map.
                LoadFiscalSections();
                return OkcResult.Basari();
            }
            catch (Exception ex)
            {
                HataKaydi.Yakala(ex);
                return OkcResult.Hata("Token bağlan hata: " + ex.Message);
            }
        }
    }

    public void Kapat()
    {
        // Flags are cleared here directly, so Durum reports BagliDegil at once without waiting for
        // a callback.
        lock (_gate)
        {
            try { _comm?.deleteCommunication(); } catch { }
            _connected = false;
            _ecrState = 0;
            _saleState = 0;
            DurumDegisti?.Invoke(Durum);
        }
    }

    /// <summary>Ham SDK teşhisi: reConnect tetik → deviceStateCallback bekleme,
    /// aktif cihaz endeksi ve getFiscalInfo çıktısı dahil.</summary>
    public void Diagnose(Action<string> log)
    {
        // The local helpers log instead of throwing, so the diagnostic run always reaches the
        // final summary.
        void TryReconnect(string ne)
        {
            try { _comm!.reConnect(); log($"  reConnect() çağrıldı ({ne})"); }
            catch (Exception ex)
            {
                HataKaydi.Yakala(ex);
                log($"  reConnect() EX ({ne}): {ex.GetType().Name}: {ex.Message}");
            }
        }
        int Idx()
        {
            try { return _comm!.getActiveDeviceIndex(); }
            catch (Exception ex)
            {
                HataKaydi.Yakala(ex);
                log("  getActiveDeviceIndex EX: " + ex.GetType().Name + ": " + ex.Message);
                // -999 marks a failed index read in the log.
                return -999;
            }
        }

        if (_comm is null) { log("  _comm NULL — SDK yüklenemedi: " + (_loadError ?? "?")); return; }
        TryReconnect("başlangıç");
        var watch = System.Diagnostics.Stopwatch.StartNew();
        int lastIdx = int.MinValue;
        bool r1 = false, r2 = false;
        // Polls every 200 ms for up to 20 s, with reconnects at the start, after 7 s and after 13
        // s.
        while (watch.ElapsedMilliseconds < 20_000)
        {
            int idx = Idx();
            // A line is logged whenever the index changes. While disconnected, one is also logged
            // when the clock falls in the first 220 ms of each 4 s cycle, which with 200 ms sleeps
            // gives roughly one line per 4 s.
            if (idx != lastIdx || (!_connected && watch.ElapsedMilliseconds % 4000 < 220))
            {
                log($"  t={watch.ElapsedMilliseconds,5}ms  activeIndex={idx}  connected={_connected}  fiscalId='{_fiscalId}'");
                lastIdx = idx;
            }
            if (_connected) { log("  → deviceStateCallback GELDİ, bağlandı."); break; }
            if (!r1 && watch.ElapsedMilliseconds > 7000) { TryReconnect("7s"); r1 = true; }
            if (!r2 && watch.ElapsedMilliseconds > 13000) { TryReconnect("13s"); r2 = true; }
            Thread.Sleep(200);
        }
        log($"  SON DURUM: connected={_connected}  activeIndex={Idx()}  fiscalId='{_fiscalId}'");
        try
        {
            // Queried even when the connection never came, to show what the SDK returns in that
            // state.
            var fi = _comm.getFiscalInfo();
            log("  getFiscalInfo() => " + (string.IsNullOrWhiteSpace(fi) ? "(boş/null)" : fi));
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex);
            log("  getFiscalInfo() EX: " + ex.GetType().Name + ": " + ex.Message);
        }
    }

    // ───────────────── Satış (sepet) ─────────────────

    public OkcResult SatisBaslat(BelgeTipi belge)
    {
        lock (_gate)
        {
            // The checks run in this order, so an unsupported type is reported even while offline.
            if (!DesteklenenBelgeTipleri.Contains(belge))
                return OkcResult.Desteklenmiyor(belge.ToString(), Marka);
            if (!_connected) return NotConnected();
            if (_satisGonderiliyor) return OkcResult.Hata("Önceki satışın sonucu bekleniyor.");

            _belge = belge;
            // The basket starts with any note given before the sale began, and each basket gets a
            // new id.
            _basket = new TokenBasket { BasketID = Guid.NewGuid().ToString(), Note = _pendingNote };
            // Clearing the last result makes SonFisBilgisi return null until this sale's result
            // arrives.
            _lastReceipt = null;
            _saleState = 1;
            DurumDegisti?.Invoke(Durum);
            return OkcResult.Basari();
        }
    }

    public OkcResult KalemEkle(SatisKalemi k)
    {
        lock (_gate)
        {
            if (k.Miktar <= 0m) return OkcResult.Hata("Miktar 0'dan büyük olmalı.");
            if (k.BirimFiyatKurus < 0) return OkcResult.Hata("Birim fiyat negatif olamaz.");
            if (!_connected) return NotConnected();

            // Out-of-range section numbers are clamped, so 0 becomes 1 and 40 becomes 32. A
            // section missing from the loaded map gets tax 0, because TryGetValue leaves kdvOran
            // at its default.
            int bolum = Math.Clamp(k.KdvBolum, 1, 32);   // kısım no: 1-32
            _sectionTax.TryGetValue(bolum, out int kdvOran);

            // Oranlı indirim desteklenmez; satır indirim tutarı kalem birim
            // fiyatına dağıtılır: (satır tutarı − indirim) / miktar.
            if (k.IndirimOrani != 0)
                return OkcResult.Hata("Bu yazarkasa oranlı kalem indirimini desteklemiyor.");
            long birimFiyat = k.BirimFiyatKurus;
            // Example: price 1000 kuruş, quantity 3, discount 500 give a line of 3000 and 2500
            // after the discount. The unit price is 2500 / 3 = 833.33, rounded to 833, so the
            // device total is 2499. A discount larger than the line floors the price at 0.
            if (k.IndirimTutarKurus > 0)
            {
                decimal satirTutari = decimal.Round(
                    (decimal)k.BirimFiyatKurus * k.Miktar, MidpointRounding.AwayFromZero);
                decimal yeniSatir = Math.Max(0m, satirTutari - k.IndirimTutarKurus);
                birimFiyat = (long)decimal.Round(yeniSatir / k.Miktar, MidpointRounding.AwayFromZero);
            }

            // The device line amount is Price × Quantity / 1000, the same formula the totals below
            // use.
            _basket.Items.Add(new TokenItem
            {
                Name = k.Ad ?? "",
                // Fiyat kuruş; miktar 3 ondalık ölçekli tamsayı (2,5 adet → 2500).
                Price = (int)birimFiyat,
                Quantity = (int)decimal.Round(k.Miktar * 1000m, MidpointRounding.AwayFromZero),
                SectionNo = bolum,
                TaxPercent = kdvOran,
                Unit = k.Birim == Birim.Adet ? "Adet" : k.Birim.ToString(),
                Type = 0,
            });
            return OkcResult.Basari();
        }
    }

    public OkcResult SonKalemiSil()
    {
        lock (_gate)
        {
            // Removes only the newest item, and works offline since it edits just the local
            // basket.
            if (_basket.Items.Count == 0) return OkcResult.Hata("Silinecek kalem yok.");
            _basket.Items.RemoveAt(_basket.Items.Count - 1);
            return OkcResult.Basari();
        }
    }

    public OkcResult OdemeEkle(OdemeTipi tip, long kurus, YemekKartiSaglayici? saglayici = null)
    {
        lock (_gate)
        {
            if (!DesteklenenOdemeTipleri.Contains(tip))
                return OkcResult.Desteklenmiyor(tip.ToString(), Marka);
            if (kurus <= 0) return OkcResult.Hata("Ödeme tutarı 0'dan büyük olmalı.");
            // A return basket is therefore sent with no payment items, because none can be added
            // here and SatisSonlandir adds none for returns.
            if (_belge == BelgeTipi.Iade)
                return OkcResult.KuralIhlali(
                    "İade fişine ödeme eklenemez; ödeme tipi yalnız sonlandırmada bilgi olarak basılır.");
            if (!_connected) return NotConnected();

            _basket.PaymentItems.Add(TokenOdeme(tip, kurus));
            return OkcResult.Basari();
        }
    }

    public OkcResult SatisSonlandir(SatisSonu sonu)
    {
        System.Threading.ManualResetEventSlim done;
        lock (_gate)
        {
            if (!_connected) return NotConnected();
            if (_satisGonderiliyor) return OkcResult.Hata("Önceki satışın sonucu bekleniyor.");
            if (_basket.Items.Count == 0) return OkcResult.Hata("Sepet boş — önce ürün ekleyin.");
            if (!DesteklenenOdemeTipleri.Contains(sonu.OdemeTipi))
                return OkcResult.Desteklenmiyor(sonu.OdemeTipi.ToString(), Marka);

            // Without explicit payments, one payment of the full item total is created. Example:
            // items 833×3000 and 500×2000 give 2499 + 1000 = 3499 kuruş, with integer division per
            // item.
            if (_basket.PaymentItems.Count == 0 && _belge != BelgeTipi.Iade)
            {
                long kalemToplam = _basket.Items.Sum(i => (long)i.Price * i.Quantity / 1000L);
                _basket.PaymentItems.Add(TokenOdeme(sonu.OdemeTipi, kalemToplam));
            }
            if (_belge == BelgeTipi.Iade) _basket.IsVoid = true;

            _lastReceipt = null;
            // The event is published before sendBasket, so a result arriving during the call still
            // finds it.
            done = new System.Threading.ManualResetEventSlim(false);
            _saleDone = done;
            _satisGonderiliyor = true;
            string basket;
            basket = System.Text.Json.JsonSerializer.Serialize(_basket, JsonOpt);
            try
            {
                int response = _comm!.sendBasket(basket);
                // Any response other than 1 undoes the in-flight state and leaves the basket
                // intact, so the sale can be finalized again.
                if (response != 1)
                {
                    _satisGonderiliyor = false;
                    _saleDone = null;
                    done.Dispose();
                    return OkcResult.Hata(
                        "Sepet POS'a ulaşmadı (kuyruğa alındı) — cihaz bağlantısını / ÖKC uygulamasını kontrol edin.", response);
                }
            }
            catch (Exception ex)
            {
                HataKaydi.Yakala(ex);
                _satisGonderiliyor = false;
                _saleDone = null;
                done.Dispose();
                return OkcResult.Hata("Sepet gönderilemedi: " + ex.Message);
            }
        }

        // The wait runs outside _gate so that OnSerialIn and Durum stay responsive. SatisBaslat
        // and SatisSonlandir meanwhile see the in-flight flag and are refused.
        try
        {
            // Waits up to 120 s. _lastReceipt is read after the wait, so a timeout and a null
            // result from unreadable JSON give different messages.
            bool timedOut = !done.Wait(SaleResultTimeoutMs);
            var rec = _lastReceipt;
            if (timedOut)
                return OkcResult.Hata("Satış sonucu zaman aşımına uğradı — cihazdan yanıt gelmedi.");
            if (rec is null)
                return OkcResult.Hata("Satış sonucu alınamadı.");

            // Status 99 counts as success only for returns, while status 0 counts for both. A
            // type-9 notice carries -9 and ends here as a failure with its message.
            bool iadeOlduDedi = _belge == BelgeTipi.Iade && rec.Status == 99;
            if (rec.Status == 0 || iadeOlduDedi)
            {
                // Only the note is cleared on success; the basket is replaced by the next
                // SatisBaslat.
                lock (_gate) _pendingNote = null;   // satış-arası notu temizle
                return OkcResult.Basari();
            }

            string mesaj = $"Satış başarısız (status={rec.Status})" +
                (string.IsNullOrEmpty(rec.Message) ? "" : $": {rec.Message}") + ".";
            return OkcResult.Hata(mesaj, rec.Status);
        }
        finally
        {
            // Runs on every exit path, including a timeout, so a stale flag cannot block the next
            // sale.
            lock (_gate)
            {
                _satisGonderiliyor = false;
                _saleDone = null;
            }
            done.Dispose();
        }
    }

    public OkcResult SatisIptal()
    {
        lock (_gate)
        {
            // The new basket gets no note because the pending note is dropped too. _belge keeps
            // its value until the next SatisBaslat.
            _basket = new TokenBasket { BasketID = Guid.NewGuid().ToString() };
            _pendingNote = null;
            _saleState = 0;
            DurumDegisti?.Invoke(Durum);
            return OkcResult.Basari();
        }
    }

    public OkcResult FisNotuEkle(string not)
    {
        // Not satış sepetine iliştirilir → SatisSonlandir'da sendBasket note alanına basılır.
        lock (_gate)
        {
            // Blank text clears the note; otherwise CRLF becomes LF and outer whitespace is
            // trimmed. The note is stored for both the current basket and the next SatisBaslat, so
            // a note set before a sale starts is kept.
            _pendingNote = string.IsNullOrWhiteSpace(not) ? null : not.Replace("\r\n", "\n").Trim();
            _basket.Note = _pendingNote;
            return OkcResult.Basari();
        }
    }

    public FisBilgisi? SonFisBilgisi()
    {
        var rec = _lastReceipt;
        // Only the receipt and Z numbers come from the device; the other fields are fixed.
        return rec is null ? null : new FisBilgisi(rec.ReceiptNo, rec.ZNo, 0, null);
    }

    public SatisToplami? AktifSatisToplami()
    {
        lock (_gate)
        {
            if (!_connected) return null;
            // Gross is the sum of each item's Price × Quantity / 1000, matching the device line
            // amount.
            long brut = _basket.Items.Sum(i => (long)i.Price * i.Quantity / 1000L);
            long kdv = _basket.Items.Sum(i =>
            {
                long bedel = (long)i.Price * i.Quantity / 1000L;   // brüt
                // Tax is extracted from the gross, with TaxPercent in hundredths of a percent.
                // Example: a 1200-kuruş line at 2000 yields 1200 × 2000 / 12000 = 200. Integer
                // division truncates per item.
                return i.TaxPercent > 0 ? bedel * i.TaxPercent / (10000 + i.TaxPercent) : 0L;
            });
            var odemeler = new Dictionary<OdemeTipi, long>();
            foreach (var p in _basket.PaymentItems)
            {
                // Payments of unmapped types are left out of the breakdown but still count toward
                // the amount paid.
                if (YerelOdeme(p.Type) is OdemeTipi t)
                    odemeler[t] = odemeler.GetValueOrDefault(t) + p.Amount;
            }
            long tahs = _basket.PaymentItems.Sum(p => (long)p.Amount);
            // The remaining amount is floored at zero, so an overpayment shows as 0.
            return new SatisToplami(brut, kdv, Math.Max(0L, brut - tahs), _basket.Items.Count, odemeler);
        }
    }

    /// <summary>
    /// Answers with the connection flag; no paper query is made.
    /// </summary>
    public bool KagitVarMi() => _connected;

    // ───────────────── Yardımcılar ─────────────────

    static TokenPayment TokenOdeme(OdemeTipi tip, long kurus) => new()
    {
        Type = TokenOdemeTipi(tip),
        Description = tip == OdemeTipi.KrediKarti ? "KREDI KARTI" : "NAKIT",
        Amount = (int)kurus,
    };

    /// <summary>Token PaymentItem.Type numaraları: 1 = Nakit, 3 = Kredi kartı.</summary>
    static int TokenOdemeTipi(OdemeTipi tip) => tip switch
    {
        OdemeTipi.Nakit => 1,
        OdemeTipi.KrediKarti => 3,
        _ => throw new ArgumentOutOfRangeException(nameof(tip), tip, "Token X30'da karşılığı yok."),
    };

    /// <summary>
    /// Inverse of TokenOdemeTipi for reading payment items back; unknown codes map to null.
    /// </summary>
    static OdemeTipi? YerelOdeme(int tokenType) => tokenType switch
    {
        1 => OdemeTipi.Nakit,
        3 => OdemeTipi.KrediKarti,
        _ => null,
    };

    /// <summary>
    /// Runs without taking _gate, because Baglan holds _gate while waiting for exactly this flag.
    /// Section rates load on a pool thread so the callback returns quickly.
    /// </summary>
    void OnDeviceState(bool isConnected, string? id)
    {
        _connected = isConnected;
        _fiscalId = id ?? "";
        _ecrState = isConnected ? 1 : 0;
        if (isConnected) Task.Run(LoadFiscalSections);
        DurumDegisti?.Invoke(Durum);
    }

    /// <summary>
    /// No exception escapes into the SDK. JSON that fails to parse leaves info null, which fails
    /// both status tests, sets the sale state to -1 and makes SatisSonlandir report a missing
    /// result.
    /// </summary>
    void OnSerialIn(int type, string? value)
    {
        try
        {
            // type 3 = satış sonucu (JSON fiş bilgisi), type 9 = sepet işlenemedi.
            if (type == 3)
            {
                TokenReceiptInfo? info = null;
                try { info = System.Text.Json.JsonSerializer.Deserialize<TokenReceiptInfo>(value!, JsonOpt); }
                catch { }
                _lastReceipt = info;
                _saleState = info?.Status == 0 || info?.Status == 99 ? 0 : -1;
                DurumDegisti?.Invoke(Durum);
                _saleDone?.Set();   // bekleyen SatisSonlandir'ı sonuçla uyandır
            }
            else if (type == 9)
            {
                // Sepet işlenmedi, fiş kesilmez — kasiyere bilgi olarak verilir.
                _lastReceipt = new TokenReceiptInfo
                {
                    Status = -9,
                    Message = "Sepet işlenemedi — POS satış ekranı kapalı.",
                };
                // The sale state is left unchanged here; only the waiting finalize call is woken.
                _saleDone?.Set();
            }
        }
        catch { }
    }

    // ───────────────── Kısım okuma (IOkcKisimlar) ─────────────────

    /// <summary>Kısımları getFiscalInfo() JSON'unun sections alanından okur.</summary>
    public OkcKisimOkuma KisimlariOku()
    {
        lock (_gate)
        {
            // Rates are read fresh from the device rather than from the cached map, and
            // _sectionTax is not updated.
            if (!_connected) return new OkcKisimOkuma(false, NotConnected().Message, []);
            try
            {
                var probe = _comm?.getFiscalInfo() ?? "";
                var info = string.IsNullOrWhiteSpace(probe)
                    ? null
                    : System.Text.Json.JsonSerializer.Deserialize<TokenFiscalInfo>(probe, JsonOpt);
                if (info?.Sections is not { Count: > 0 })
                    return new OkcKisimOkuma(false, "Cihaz kısım bilgisi döndürmedi.", []);
                var raw = new List<int>();
                // Raw rates are collected in device order. The converted list is indexed by the
                // same position before sorting by section number, so each name keeps its own rate.
                raw.AddRange(info.Sections.Select(section => section.TaxPercent));
                var percents = OkcKisimBilgisi.OranlariYuzdeyeCevir(raw);
                bool hepsiHazir = true;
                var list = new List<OkcKisimBilgisi>();
                list.AddRange(info.Sections
                    .Select((section, index) => new OkcKisimBilgisi(
                        section.SectionNo, section.Name ?? "", percents[index]))
                    .OrderBy(b => b.No));
                return new OkcKisimOkuma(hepsiHazir, null, list);
            }
            catch (Exception ex)
            {
                HataKaydi.Yakala(ex);
                return new OkcKisimOkuma(false,
                    "Kısım bilgisi okunamadı: " + ex.Message, []);
            }
        }
    }

    /// <summary>
    /// The map is replaced whole rather than edited, so KalemEkle reads either the old or the new
    /// map; volatile publishes the new reference.
    /// </summary>
    volatile Dictionary<int, int> _sectionTax = new();

    /// <summary>
    /// Called under _gate from Baglan and without it from the callback's task. Any failure leaves
    /// the previous map in place.
    /// </summary>
    void LoadFiscalSections()
    {
        try
        {
            string info = _comm?.getFiscalInfo() ?? "";
            if (string.IsNullOrWhiteSpace(info)) return;
            var fiscal = System.Text.Json.JsonSerializer.Deserialize<TokenFiscalInfo>(info, JsonOpt);
            if (fiscal?.Sections is not { Count: > 0 }) return;
            var map = new Dictionary<int, int>();
            // Duplicate section numbers keep the last rate seen.
            foreach (var s in fiscal.Sections) map[s.SectionNo] = s.TaxPercent;
            _sectionTax = map;
        }
        catch { /* oran bilinmezse 0 kullanılır */ }
    }

    // ───────────────── Yardımcılar ─────────────────

    static OkcResult NotConnected() =>
        OkcResult.Hata("Token cihazı bağlı değil. Önce 'Bağla'.");

    /// <summary>
    /// Closes the SDK link only while connected and leaves the flags as they are.
    /// </summary>
    public void Dispose()
    {
        if (_comm is not null && _connected)
        {
            try { _comm.deleteCommunication(); } catch { }
        }
    }
}
