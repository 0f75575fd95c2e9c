/*
 * Exposes the fiscal register to hub clients as callable methods and passes each call to the
 * injected IOkcDevice. Every connection is first checked against the licence, and connects,
 * disconnects and key sale steps are reported to BridgeMonitor. Client input arrives as strings
 * and doubles: names are parsed case-insensitively into the device enums, and amounts are checked
 * and turned into whole kuruş before the device sees them. Optional device features are reached
 * through OkcYuvasi.Coz and the Yetenek helper. Those calls return a "not supported" result
 * instead of failing when the device lacks the feature. The legacy methods only build the newer
 * request objects and reuse the same paths.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Kopru;

/// <summary>
/// İstemcilerin yazarkasa üzerinde çalışmasını sağlayan SignalR metotları.
///
/// Değer taşıyan ve bir alan açıklaması gereken işlemler (satış kalemi, ödeme, sonlandırma gibi)
/// tek parametreli nesne alır.
/// </summary>
public sealed class OkcHub : Hub
{
    /// <summary>
    /// May be an OkcYuvasi wrapper, so every feature-interface check unwraps it with OkcYuvasi.Coz.
    /// The wrapper itself implements only IOkcDevice, and a direct type test on it would never
    /// match.
    /// </summary>
    private readonly IOkcDevice _dev;
    private readonly BridgeMonitor _monitor;
    private readonly LisansYoneticisi _lisans;

    public OkcHub(IOkcDevice dev, BridgeMonitor monitor, LisansYoneticisi lisans)
    {
        _dev = dev;
        _monitor = monitor;
        _lisans = lisans;
    }

    /// Bağlanan istemci yalnız geçerli lisansla kabul edilir.
    public override Task OnConnectedAsync()
    {
        // Geçerli lisans olmadan yazarkasa yetkisi yok : bağlantı reddedilir.
        if (!_lisans.Gecerli)
        {
            // The status is logged before the abort so the reason for the rejection is kept.
            _monitor.Log($"Yazarkasa (/okc): bağlantı REDDEDİLDİ — lisans {_lisans.Durum}");
            // Abort ends the connection. The method returns without calling ClientConnected or
            // base.OnConnectedAsync, so a rejected client is not counted as connected.
            Context.Abort();
            return Task.CompletedTask;
        }
        Context.Items["kabul"] = true;
        _monitor.ClientConnected();
        _monitor.Log("Yazarkasa (/okc): istemci bağlandı");
        return base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception? exception)
    {
        // Only a counted connection is uncounted, as on /hardware: a refused one never was.
        if (Context.Items.Remove("kabul"))
        {
            _monitor.ClientDisconnected();
            _monitor.Log("Yazarkasa (/okc): istemci ayrıldı");
        }
        return base.OnDisconnectedAsync(exception);
    }

    #region Bağlantı yapısı

    /// <summary>
    /// Turns the device description into plain strings for the client. The flags value from
    /// Yetenekler prints as comma-separated names and is split into an array, so a device with
    /// OkcYetenek.Yok yields ["Yok"]. The sets are sorted so their order is the same on every call.
    /// </summary>
    public object GetCapabilities() => new
    {
        marka = _dev.Marka,
        yetenekler = _dev.Yetenekler.ToString().Split(", ", StringSplitOptions.RemoveEmptyEntries),
        odemeTipleri = _dev.DesteklenenOdemeTipleri.Select(x => x.ToString()).OrderBy(x => x).ToArray(),
        belgeTipleri = _dev.DesteklenenBelgeTipleri.Select(x => x.ToString()).OrderBy(x => x).ToArray(),
        yemekKartiSaglayicilari = Enum.GetNames<YemekKartiSaglayici>(),
        bagli = _dev.Bagli,
        durum = _dev.Durum.ToString(),
    };

    public string GetDurum() => _dev.Durum.ToString();

    /// <summary>
    /// The device result is returned to the caller unchanged, and only the log line differs between
    /// success and failure.
    /// </summary>
    public OkcResult Initialize(string seri, string ip, int port, int appNo, string kasiyer)
    {
        var sonuc = _dev.Baglan(new OkcBaglantiParam(seri, ip, port, appNo, kasiyer));
        _monitor.Log(sonuc.Ok ? $"Yazarkasa: bağlandı ({_dev.Marka})" : $"Yazarkasa: bağlanamadı — {sonuc.Message}");
        return sonuc;
    }

    public void Close()
    {
        _dev.Kapat();
        _monitor.Log("Yazarkasa: bağlantı kapatıldı");
    }

    /// <summary>Cihazın ham ECR/satış durumunu tazeler.</summary>
    public OkcResult RefreshEcrSaleState() => Yetenek<IOkcHamDurum>("Durum sorgulama", d => d.HamDurumTazele());

    /// <summary>Cihazın en son bildirdiği HAM ECR/Sale durumu — yorumlanmamış.</summary>
    public object? GetRawState() => OkcYuvasi.Coz(_dev) is IOkcHamDurum ham ? new { ecrState = ham.HamEcrState, saleState = ham.HamSaleState } : null;
    #endregion

    #region Önyüz

    /// <summary>Kasiyer adını ayarlar.</summary>
    public OkcResult SetCashierName(string ad) => Yetenek<IOkcKasiyerOturumu>("Kasiyer adı", d => d.KasiyerAdiAyarla(ad));

    /// <summary>Kasiyer girişi yapar.</summary>
    public OkcResult Login() => Yetenek<IOkcKasiyerOturumu>("Login", d => { var r = d.Login(); _monitor.Log("Yazarkasa: login"); return r; });

    /// <summary>Kasiyer çıkışı yapar.</summary>
    public OkcResult Logout() => Yetenek<IOkcKasiyerOturumu>("Logout", d => { var r = d.Logout(); _monitor.Log("Yazarkasa: logout"); return r; });

    /// <summary>Cihaz tuşlarını kilitler.</summary>
    public OkcResult BlockKeys() => Yetenek<IOkcTusKilidi>("Tuş kilitleme", d => d.TuslariKilitle());

    /// <summary>Cihaz tuşlarının kilidini açar.</summary>
    public OkcResult UnblockKeys() => Yetenek<IOkcTusKilidi>("Tuş açma", d => d.TuslariAc());
    #endregion

    #region Satış

    /// <summary>
    /// Parametreli satış başlatma — belge türü adıyla gelir (<em>"Fis"</em> gibi).
    /// </summary>
    public OkcResult StartSaleEx(string belgeTipi)
    {
        // Parsing ignores case, so "fis" and "FIS" both select BelgeTipi.Fis. On failure the error
        // message lists every valid name so the client can correct its request.
        if (!Enum.TryParse<BelgeTipi>(belgeTipi, ignoreCase: true, out var tip))
            return OkcResult.Hata($"Geçersiz belge tipi: '{belgeTipi}'. Geçerli: " + string.Join(", ", Enum.GetNames<BelgeTipi>()));
        var sonuc = _dev.SatisBaslat(tip);
        _monitor.Log(sonuc.Ok ? $"Yazarkasa: satış başladı ({tip})" : $"Yazarkasa: satış başlamadı — {sonuc.Message}");
        return sonuc;
    }

    /// <summary>
    /// Tek parametreli "Satış Kalem Ekle" (ad, miktar, fiyat, kdv bölümü, birim, indirim oranı, indirim tutarı).
    /// </summary>
    public OkcResult AddSaleItemEx(KalemIstek i)
    {
        // A null request object gets an error result instead of an exception.
        if (i is null) return OkcResult.Hata("Kalem bilgisi boş.");
        // NaN, infinity and values of 1e12 or more would make the later decimal conversion throw
        // or the kuruş value overflow, so they are rejected here.
        if (!TutarGecerli(i.Miktar) || !TutarGecerli(i.Fiyat) || !TutarGecerli(i.IndirimTutar))
            return OkcResult.Hata("Geçersiz sayısal değer.");
        // A missing or blank unit falls back to Adet, and only a non-empty unit that fails to
        // parse is an error.
        var birim = Birim.Adet;
        if (!string.IsNullOrWhiteSpace(i.Birim) && !Enum.TryParse(i.Birim, ignoreCase: true, out birim))
            return OkcResult.Hata($"Geçersiz birim: '{i.Birim}'. Geçerli: " + string.Join(", ", Enum.GetNames<Birim>()));
        // Quantity is kept as a decimal while prices and discounts become kuruş. For example, a
        // price of 12.345 becomes 1235 and a discount of 0.5 becomes 50.
        return _dev.KalemEkle(new SatisKalemi(i.Ad, (decimal)i.Miktar, Kurus(i.Fiyat), i.KdvBolum, birim, i.IndirimOrani, Kurus(i.IndirimTutar)));
    }

    /// Tek parametreli "Ödeme Ekle" — ödeme tipi, tutar ve isteğe bağlı yemek kartı sağlayıcısı.
    public OkcResult AddPaymentEx(OdemeIstek i)
    {
        // A null request object gets an error result instead of an exception.
        if (i is null) return OkcResult.Hata("Ödeme bilgisi boş.");
        if (!Enum.TryParse<OdemeTipi>(i.OdemeTipi, ignoreCase: true, out var tip))
            return OkcResult.Hata($"Geçersiz ödeme tipi: '{i.OdemeTipi}'. Geçerli: " + string.Join(", ", Enum.GetNames<OdemeTipi>()));
        if (!TutarGecerli(i.Tutar)) return OkcResult.Hata("Geçersiz tutar.");
        // The provider stays null unless one is given, and a blank string counts as no provider.
        YemekKartiSaglayici? saglayici = null;
        if (!string.IsNullOrWhiteSpace(i.Saglayici))
        {
            if (!Enum.TryParse<YemekKartiSaglayici>(i.Saglayici, ignoreCase: true, out var s))
                return OkcResult.Hata($"Geçersiz yemek kartı sağlayıcısı: '{i.Saglayici}'. Geçerli: " + string.Join(", ", Enum.GetNames<YemekKartiSaglayici>()));
            saglayici = s;
        }
        // The amount goes to the device in whole kuruş, so 25.50 is passed as 2550.
        return _dev.OdemeEkle(tip, Kurus(i.Tutar), saglayici);
    }

    /// Tek parametreli "Satış Sonlandırma" — ödeme tipi ve isteğe bağlı fatura bilgisi.
    public OkcResult EndSaleEx(SonlandirIstek i)
    {
        if (i is null) return OkcResult.Hata("Sonlandırma bilgisi boş.");
        if (!Enum.TryParse<OdemeTipi>(i.OdemeTipi, ignoreCase: true, out var tip))
            return OkcResult.Hata($"Geçersiz ödeme tipi: '{i.OdemeTipi}'. Geçerli: " + string.Join(", ", Enum.GetNames<OdemeTipi>()));
        // Invoice data is optional. Without it the device receives only the payment type.
        FaturaBilgisi? fatura = null;
        if (i.Fatura is { } f)
        {
            if (!Enum.TryParse<FaturaTipi>(f.Tip, ignoreCase: true, out var ft))
                return OkcResult.Hata($"Geçersiz fatura tipi: '{f.Tip}'. Geçerli: " + string.Join(", ", Enum.GetNames<FaturaTipi>()));
            // A missing customer-number type becomes an empty string. That empty string fails to
            // parse, so an invoice without one is rejected with the list of valid types.
            if (!Enum.TryParse<MusteriNoTipi>(f.MusteriNoTipi ?? "", ignoreCase: true, out var no))
                return OkcResult.Hata($"Geçersiz müşteri no tipi: '{f.MusteriNoTipi}'. Geçerli: " + string.Join(", ", Enum.GetNames<MusteriNoTipi>()));
            // Missing customer and invoice numbers are passed as empty strings rather than null.
            fatura = new FaturaBilgisi(ft, no, f.MusteriNo ?? "", f.FaturaNo ?? "", f.NushaSayisi, f.IrsaliyeliBas);
        }
        var sonuc = _dev.SatisSonlandir(new SatisSonu(tip, fatura));
        _monitor.Log(sonuc.Ok ? $"Yazarkasa: belge kesildi ({tip})" : $"Yazarkasa: sonlandırılamadı — {sonuc.Message}");
        return sonuc;
    }

    /// Aktif satış toplamı (tutarlar kuruş, tamsayı); aktif satış yoksa null.
    public object? GetSaleTotals()
    {
        // The device returns null when no sale is active, and the client then receives null too.
        var t = _dev.AktifSatisToplami();
        return t == null ? null : new
        {
            toplamKurus = t.ToplamKurus,
            toplamKdvKurus = t.ToplamKdvKurus,
            kalanKurus = t.KalanKurus,
            kalemSayisi = t.KalemSayisi,
            odemeler = t.Odemeler.ToDictionary(x => x.Key.ToString(), x => x.Value)
        };
    }
    #endregion

    #region Raporlar

    /// Harici uygulama — EFT-POS uygulamasını açar.
    public OkcResult OpenEftPos() => Yetenek<IOkcHariciUygulama>("EFT-POS uygulaması", d => d.EftPosAc());

    /// Harici uygulama — yemek kartı uygulamasını açar.
    public OkcResult OpenMealCard() => Yetenek<IOkcHariciUygulama>("Yemek kartı uygulaması", d => d.YemekKartiAc());

    /// Cihazdaki kısımları okur; cihaz desteklemiyorsa boş liste ve açıklama döner.
    public OkcKisimOkuma KisimlariOku()
    {
        // Without the feature the client still gets a well-formed reply: success false, the
        // standard "not supported" message and an empty list.
        if (OkcYuvasi.Coz(_dev) is not IOkcKisimlar oku)
        {
            var ozet = OkcResult.Desteklenmiyor("Kısım okuma", _dev.Marka);
            return new OkcKisimOkuma(false, ozet.Message, Array.Empty<OkcKisimBilgisi>());
        }
        return oku.KisimlariOku();
    }

    /// X raporu.
    public OkcResult XReport() => Yetenek<IOkcRaporlar>("X raporu", d => d.XRaporu());

    /// Z raporu.
    public OkcResult ZReport() => Yetenek<IOkcRaporlar>("Z raporu", d => d.ZRaporu());
    #endregion

    #region Geriye uyum

    /// <summary>Eski (parametresiz) satış başlatma; fiş belgesi açar.</summary>
    public OkcResult StartSale() => _dev.SatisBaslat(BelgeTipi.Fis);

    /// <summary>Eski (parametresi açık) kalem ekleme.</summary>
    public OkcResult AddSaleItem(string ad, double miktar, double fiyat, int kdvBolum) =>
        AddSaleItemEx(new KalemIstek(ad, miktar, fiyat, kdvBolum, null, 0, 0));

    /// <summary>Son kalemi siler.</summary>
    public OkcResult DeleteLastSaleItem() => Yetenek<IOkcKalemSilme>("Kalem silme", d => d.SonKalemiSil());

    /// <summary>
    /// Eski (kart/nakit bayraklı) ödeme ekleme.
    /// </summary>
    public OkcResult AddPayment(bool kart, double tutar) =>
        AddPaymentEx(new OdemeIstek(EskiTip(kart), tutar, null));

    /// <summary>Eski (kart/nakit bayraklı) satış sonlandırma.</summary>
    public OkcResult EndSale(bool kart) => EndSaleEx(new SonlandirIstek(EskiTip(kart), null));

    /// <summary>
    /// Maps the old card/cash flag onto the enum name that the newer methods parse back, so the
    /// legacy calls share their validation.
    /// </summary>
    private static string EskiTip(bool kart) => kart ? nameof(OdemeTipi.KrediKarti) : nameof(OdemeTipi.Nakit);

    /// <summary>Kullanımdan kaldırılmış iade fişli sonlandırma; düz sonlandırma yapar.</summary>
    public OkcResult EndSaleWithReturnedItemsSlip(bool kart)
    {
        // The call is logged so clients still using this entry point can be spotted in the log.
        _monitor.Log("Yazarkasa: EndSaleWithReturnedItemsSlip çağrıldı (kullanımdan kaldırıldı)");
        return EndSaleEx(new SonlandirIstek(EskiTip(kart), null));
    }

    /// <summary>Aktif satışı iptal eder.</summary>
    public OkcResult CancelSale() => _dev.SatisIptal();

    /// <summary>Son fişin bilgisi.</summary>
    public FisBilgisi? GetReceiptInfo() => _dev.SonFisBilgisi();

    /// <summary>Yazıcıda kâğıt olup olmadığı.</summary>
    public bool CheckPrinterPaper() => _dev.KagitVarMi();

    /// <summary>Fişe not satırı ekler.</summary>
    public OkcResult AddReceiptNote(string not) => Yetenek<IOkcFisNotu>("Fiş notu", d =>
        {
            // The note text is included in the success log so it can be traced back to the
            // receipt.
            var r = d.FisNotuEkle(not);
            _monitor.Log(r.Ok ? $"Yazarkasa: fiş notu eklendi (“{not}”)" : $"Yazarkasa: fiş notu eklenemedi — {r.Message}");
            return r;
        });
    #endregion

    /// Sarmayı açıp cihazın yeteneği destekleyip desteklemediğine bakar; desteklemiyorsa net HATA döner.
    private OkcResult Yetenek<T>(string ne, Func<T, OkcResult> f) where T : class
        => OkcYuvasi.Coz(_dev) is T d ? f(d) : OkcResult.Desteklenmiyor(ne, _dev.Marka);

    /// <summary>
    /// The bound keeps the value well within decimal and long range after the later ×100
    /// conversion.
    /// </summary>
    private static bool TutarGecerli(double d) => !double.IsNaN(d) && !double.IsInfinity(d) && Math.Abs(d) < 1e12;
    /// <summary>
    /// Converting to decimal before multiplying keeps values like 19.99 exact, giving 1999.
    /// Midpoints round away from zero, so 2.345 becomes 235 and -2.345 becomes -235.
    /// </summary>
    private static long Kurus(double tl) => (long)Math.Round((decimal)tl * 100, MidpointRounding.AwayFromZero);
}
