/*
 * Gives the back-office screens one object through which every remote call to the commercial
 * services is made. The constructor builds one generated gRPC client per service over a single
 * shared call invoker. Each public method builds a request message, sends it with a fresh UTC
 * deadline from Sure, and either maps the response into app types or returns it as is. Every call
 * runs inside Cagir, which turns a server failure, awaited directly or wrapped, into a TicariHatasi
 * carrying the gRPC status code, so callers can branch on codes such as NotFound. Apart from the clients and the
 * settable approval hook, the methods share no state, so they may be called in any order.
 */
using System.Globalization;
using Google.Protobuf;
using Grpc.Core;
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Arka ofis ekranlarının canlı ZalvoTro gRPC servislerine erişim yolu. Her servis için bir
/// istemci tutar; çağrılar ortak hata sarıcısından ve çağrı başına son-tarihle geçer.
/// </summary>
public sealed partial class SunucuIslemleri : IFaturaliSatis
{
    /// <summary>
    /// Each client is created once in the constructor over the same invoker and never reassigned,
    /// so all calls go through one underlying channel.
    /// </summary>
    private readonly UrunServisi.UrunServisiClient _urun;
    private readonly MusteriServisi.MusteriServisiClient _musteri;
    private readonly MuhasebeServisi.MuhasebeServisiClient _muhasebe;
    private readonly OdemeServisi.OdemeServisiClient _odeme;
    private readonly EvrakServisi.EvrakServisiClient _evrak;
    private readonly RaporServisi.RaporServisiClient _rapor;
    private readonly SayimServisi.SayimServisiClient _sayim;
    private readonly YonetimServisi.YonetimServisiClient _yonetim;
    // POS operasyon hattı: fiyat demeti ve fiyat listesi seçenekleri
    private readonly PosServisi.PosServisiClient _pos;
    private readonly TanimServisi.TanimServisiClient _tanim;

    // Onay kodu gönderme/doğrulama (yönetici onayı akışı).
    private readonly OnayServisi.OnayServisiClient _onay;
    private readonly TedarikciServisi.TedarikciServisiClient _tedarikci;
    private readonly PersonelServisi.PersonelServisiClient _personel;
    private readonly BayiServisi.BayiServisiClient _bayi;
    private readonly PazaryeriServisi.PazaryeriServisiClient _pazaryeri;
    private readonly EBelgeAyarServisi.EBelgeAyarServisiClient _ebelge;

    private readonly EBelgeServisi.EBelgeServisiClient _eBelgeAkis;

    private readonly StokServisi.StokServisiClient _stok;
    private readonly FiyatServisi.FiyatServisiClient _fiyat;
    private readonly DekontServisi.DekontServisiClient _dekont;
    private readonly SatisYapisiServisi.SatisYapisiServisiClient _satisYapisi;
    private readonly IsServisi.IsServisiClient _is;
    private readonly AktarimServisi.AktarimServisiClient _aktarim;

    // Ürün detay-sekmeleri hattı: fiyat dökümü/birimler/görseller/yardımcı barkodlar/barkod havuzu.
    private readonly UrunDetayServisi.UrunDetayServisiClient _urunDetay;

    /// <summary>
    /// Her çağrı için UTC son-tarih üretir (varsayılan 30 sn).
    /// </summary>
    private static DateTime Sure(int sn = 30) => DateTime.UtcNow.AddSeconds(sn);

    public SunucuIslemleri(TicariKanal kanal)
    {
        // Checked first so that a missing channel fails here with ArgumentNullException, instead
        // of with a NullReferenceException on the first kanal.Invoker read.
        ArgumentNullException.ThrowIfNull(kanal);
        _urun = new UrunServisi.UrunServisiClient(kanal.Invoker);
        _musteri = new MusteriServisi.MusteriServisiClient(kanal.Invoker);
        _muhasebe = new MuhasebeServisi.MuhasebeServisiClient(kanal.Invoker);
        _odeme = new OdemeServisi.OdemeServisiClient(kanal.Invoker);
        _evrak = new EvrakServisi.EvrakServisiClient(kanal.Invoker);
        _rapor = new RaporServisi.RaporServisiClient(kanal.Invoker);
        _sayim = new SayimServisi.SayimServisiClient(kanal.Invoker);
        _yonetim = new YonetimServisi.YonetimServisiClient(kanal.Invoker);
        _pos = new PosServisi.PosServisiClient(kanal.Invoker);
        _tanim = new TanimServisi.TanimServisiClient(kanal.Invoker);
        _onay = new OnayServisi.OnayServisiClient(kanal.Invoker);
        _tedarikci = new TedarikciServisi.TedarikciServisiClient(kanal.Invoker);
        _personel = new PersonelServisi.PersonelServisiClient(kanal.Invoker);
        _bayi = new BayiServisi.BayiServisiClient(kanal.Invoker);
        _pazaryeri = new PazaryeriServisi.PazaryeriServisiClient(kanal.Invoker);
        _ebelge = new EBelgeAyarServisi.EBelgeAyarServisiClient(kanal.Invoker);
        _eBelgeAkis = new EBelgeServisi.EBelgeServisiClient(kanal.Invoker);
        _stok = new StokServisi.StokServisiClient(kanal.Invoker);
        _fiyat = new FiyatServisi.FiyatServisiClient(kanal.Invoker);
        _urunDetay = new UrunDetayServisi.UrunDetayServisiClient(kanal.Invoker);
        _dekont = new DekontServisi.DekontServisiClient(kanal.Invoker);
        _satisYapisi = new SatisYapisiServisi.SatisYapisiServisiClient(kanal.Invoker);
        _is = new IsServisi.IsServisiClient(kanal.Invoker);
        _aktarim = new AktarimServisi.AktarimServisiClient(kanal.Invoker);
    }

    /// <summary>
    /// Onay gerektiren işlemlerde çağrılan kanca.
    /// </summary>
    public Func<ApprovalRequiredDetail, Task<bool>>? OnayKancasi { get; set; }

    /// <summary>
    /// Tüm çağrılar bu sarıcıdan geçer: sunucu hatasını (doğrudan ya da kanalın <c>AggregateException</c>
    /// paketinde) <see cref="TicariHatasi"/>'na çevirir, böylece çağıranlar gRPC durum kodlarına
    /// (ör. NotFound "barkod bulunamadı") göre ayrım yapabilir. Sunucu onay isterse
    /// <see cref="OnayKancasi"/> sorulur; onay verilirse çağrı yinelenir.
    /// </summary>
    private async Task<T> Cagir<T>(Func<Task<T>> cagri)
    {
        // The delegate is invoked inside the try, so a failure raised while starting the call is
        // handled the same way as one raised while awaiting it.
        try
        {
            // ConfigureAwait(false) lets the continuation resume on any thread, so results may
            // complete off the UI thread.
            return await cagri().ConfigureAwait(false);
        }
        catch (RpcException ex)
        {
            // An approval request goes to the hook; once the approval is given the same call is
            // made again, and a refusal reaches the caller as the server's error.
            if (OnayGereksinimi.Coz(ex) is { } detay && OnayKancasi is { } kanca
                && await kanca(detay).ConfigureAwait(false))
                return await Cagir(cagri).ConfigureAwait(false);
            throw TicariHatasi.Cevir(ex);
        }
        catch (AggregateException ex) when (KanalYardimcisi.SunucuHatasiMi(ex))
        {
            // Only AggregateExceptions that SunucuHatasiMi accepts are rewritten, and everything
            // else propagates unchanged. When TicariHataSec finds no typed error inside, a
            // TicariHatasi with StatusCode.Internal and the message from MesajCoz is thrown
            // instead, so a server failure always reaches callers with a status code.
            throw KanalYardimcisi.TicariHataSec(ex) ?? new TicariHatasi(StatusCode.Internal, TicariHatasi.MesajCoz(ex));
        }
    }

    /// <summary>
    /// The reason is trimmed but the purpose is sent as given. The verify call below sends the same
    /// purpose and reason fields alongside the trimmed code.
    /// </summary>
    public Task<ApprovalCodeSendResponse> OnayKoduGonderAsync(string amac, string gerekce, CancellationToken ct = default) =>
        Cagir(async () => await _onay.KodGonderAsync(new ApprovalCodeSendRequest
        {
            Purpose = amac,
            Reason = gerekce.Trim(),
        }, cancellationToken: ct, deadline: Sure()));

    /// <summary>
    /// Code and reason are trimmed so that whitespace around typed input is not sent.
    /// </summary>
    public Task<ApprovalVerifyResponse> OnayKoduDogrulaAsync(string amac, string kod, string gerekce, CancellationToken ct = default) =>
        Cagir(async () => await _onay.DogrulaAsync(new ApprovalVerifyRequest
        {
            Purpose = amac,
            Code = kod.Trim(),
            Reason = gerekce.Trim(),
        }, cancellationToken: ct, deadline: Sure()));

    /// <summary>
    /// Formats dates as year-month-day with the invariant culture, so the text sent does not depend
    /// on the machine's regional settings.
    /// </summary>
    private static string T(DateOnly d) => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    // ---------- Ürün kartı ----------

    /// <summary>
    /// Ürün kartını kaydeder: uid boşsa yeni kart oluşturur, değilse mevcut kartı günceller.
    /// </summary>
    public Task<Product> UrunKaydetAsync(UrunKarti k, CancellationToken ct = default)
    {
        // Fails synchronously on a null card, before any task is returned.
        ArgumentNullException.ThrowIfNull(k);
        // The request input is built once, outside the wrapper, so any exception from Girdi
        // surfaces directly to the caller rather than through Cagir.
        var girdi = k.Girdi();
        return Cagir(async () =>
        {
            // An empty Uid means a card not yet stored, so it goes to OlusturAsync, and any other
            // Uid updates that card. Both paths return the Product from the response.
            var yanit = k.Uid.Length == 0
                ? await _urun.OlusturAsync(new ProductCardCreateRequest { Input = girdi }, cancellationToken: ct, deadline: Sure())
                : await _urun.GuncelleAsync(new ProductCardUpdateRequest { Uid = k.Uid, Input = girdi }, cancellationToken: ct, deadline: Sure());
            return yanit.Product;
        });
    }

    /// <summary>
    /// The terazi flag is passed as Scale to the definition service, and only the barcode string of
    /// the reply is returned.
    /// </summary>
    public Task<string> BarkodUretAsync(bool terazi, CancellationToken ct = default) =>
        Cagir(async () => (await _tanim.BarkodUretAsync(new BarcodeNextRequest { Scale = terazi }, cancellationToken: ct, deadline: Sure())).Barcode);

    /// <summary>Barkodu barkod havuzunda sorgular.</summary>
    public Task<BarkodHavuzuSonucu> BarkodHavuzuSorgulaAsync(string barkod, CancellationToken ct = default)
    {
        // Null, empty or blank barcodes throw ArgumentException at once, before any request.
        // Otherwise the barcode is trimmed before the lookup, and the raw response is turned into
        // a BarkodHavuzuSonucu by Coz.
        ArgumentException.ThrowIfNullOrWhiteSpace(barkod);
        return Cagir(async () => BarkodHavuzuSonucu.Coz(await _urunDetay.BarkodHavuzuSorgulaAsync(new BarcodePoolLookupRequest { Barcode = barkod.Trim() }, cancellationToken: ct, deadline: Sure())));
    }

    /// <summary>
    /// Ürünün fiyat dökümü satırları.
    /// </summary>
    public Task<IReadOnlyList<FiyatKatmani>> FiyatKatmanlariAsync(string urunUid, CancellationToken ct = default) =>
        Cagir<IReadOnlyList<FiyatKatmani>>(async () => (await _urunDetay.FiyatDokumuAsync(new ProductPriceRowListRequest { ProductUid = urunUid }, cancellationToken: ct, deadline: Sure())).Rows.Select(FiyatKatmani.Coz).ToList());

    /// <summary>Ürünün birimleri.</summary>
    public Task<IReadOnlyList<UrunBirimi>> BirimlerAsync(string urunUid, CancellationToken ct = default) =>
        Cagir<IReadOnlyList<UrunBirimi>>(async () => (await _urunDetay.BirimListeleAsync(new ProductUnitListRequest { ProductUid = urunUid }, cancellationToken: ct, deadline: Sure())).Units.Select(UrunBirimi.Coz).ToList());

    /// <summary>
    /// Sends the caller's request unchanged. When the response has no Unit the result is null;
    /// otherwise the unit is mapped by UrunBirimi.Coz.
    /// </summary>
    public Task<UrunBirimi?> BirimEkleAsync(ProductUnitSaveRequest girdi, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(girdi);
        return Cagir(async () => (await _urunDetay.BirimKaydetAsync(girdi, cancellationToken: ct, deadline: Sure())).Unit is { } u ? UrunBirimi.Coz(u) : null);
    }

    /// <summary>Birim satırını siler.</summary>
    public Task BirimSilAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () => await _urunDetay.BirimSilAsync(new UrunDetayUidRequest { Uid = uid }, cancellationToken: ct, deadline: Sure()));

    /// <summary>Ürünün görselleri, servis sırasıyla (SortOrder artan).</summary>
    public Task<IReadOnlyList<UrunGorseli>> GorsellerAsync(string urunUid, CancellationToken ct = default) =>
        Cagir<IReadOnlyList<UrunGorseli>>(async () => (await _urunDetay.GorselListeleAsync(new ProductImageListRequest { ProductUid = urunUid }, cancellationToken: ct, deadline: Sure())).Images
            .OrderBy(g => g.SortOrder).Select(g => new UrunGorseli(g.Uid, g.Url, g.AltText)).ToList());

    /// <summary>Ürüne URL ve depo anahtarıyla görsel kaydı ekler.</summary>
    public Task GorselEkleAsync(string urunUid, string url, string depoAnahtari, CancellationToken ct = default) =>
        Cagir(async () => await _urunDetay.GorselEkleAsync(new ProductImageAddRequest { ProductUid = urunUid, Url = url, StorageKey = depoAnahtari }, cancellationToken: ct, deadline: Sure()));

    /// <summary>
    /// Deletes by the image row's own uid, not the product uid, using the same uid request message
    /// as BirimSilAsync.
    /// </summary>
    public Task GorselSilAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () => await _urunDetay.GorselSilAsync(new UrunDetayUidRequest { Uid = uid }, cancellationToken: ct, deadline: Sure()));

    /// <summary>Görselleri verilen uid sırasına göre tek çağrıda sıralar.</summary>
    public Task GorselSiralaAsync(string urunUid, IEnumerable<string> uidler, CancellationToken ct = default)
    {
        // The request is filled before Cagir runs, so uidler is enumerated exactly once, at call
        // time. The position of each uid in that sequence is the order sent to the server.
        var istek = new ProductImageSortRequest { ProductUid = urunUid };
        istek.Uids.AddRange(uidler);
        return Cagir(async () => await _urunDetay.GorselSiralaAsync(istek, cancellationToken: ct, deadline: Sure()));
    }

    /// <summary>Ürünün yardımcı barkodları.</summary>
    public Task<IReadOnlyList<YardimciBarkod>> YardimciBarkodlarAsync(string urunUid, CancellationToken ct = default) =>
        Cagir<IReadOnlyList<YardimciBarkod>>(async () => (await _urunDetay.YardimciBarkodListeleAsync(new ProductUnitListRequest { ProductUid = urunUid }, cancellationToken: ct, deadline: Sure())).Barcodes
            .Select(b => new YardimciBarkod(b.Uid, b.Barcode)).ToList());

    public Task<YardimciBarkod> YardimciBarkodEkleAsync(string urunUid, string barkod, CancellationToken ct = default)
    {
        // Checked outside the wrapper, so a blank barcode throws ArgumentException at once and no
        // request is sent. A valid barcode is trimmed before sending.
        if (string.IsNullOrWhiteSpace(barkod))
        {
            throw new ArgumentException("Barkod boş olamaz.");
        }
        return Cagir(async () =>
        {
            var satir = (await _urunDetay.YardimciBarkodEkleAsync(new AuxBarcodeAddRequest { ProductUid = urunUid, Barcode = barkod.Trim() }, cancellationToken: ct, deadline: Sure())).Barcode;
            return satir is null ? null! : new YardimciBarkod(satir.Uid, satir.Barcode);
        });
    }

    /// <summary>
    /// Server failures, including a missing card, reach the caller as TicariHatasi from Cagir.
    /// Unlike UrunBarkodlaBulAsync, a NotFound here is not turned into null.
    /// </summary>
    public Task<Product> UrunGetirAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () => (await _urun.GetirAsync(new ProductGetRequest { Uid = uid }, cancellationToken: ct, deadline: Sure())).Product);

    /// <summary>Barkoda ait ürün ve barkodun miktar çarpanı; ürün bulunamazsa null.</summary>
    public async Task<(Product Urun, decimal Miktar)?> UrunBarkodlaBulAsync(string barkod, CancellationToken ct = default)
    {
        // Two cases yield null: the server answers NotFound, or it answers with no product. Every
        // other error propagates. This lookup uses a 10-second deadline instead of the default 30.
        try
        {
            var yanit = await Cagir(async () => await _urun.BarkodlaBulAsync(new ProductBarcodeRequest { Barcode = barkod }, cancellationToken: ct, deadline: Sure(10)))
                .ConfigureAwait(false);
            if (yanit.Product is null)
            {
                return null;
            }
            // Multiply arrives as text and is parsed with the invariant culture. A value that
            // fails to parse, or is zero or negative, falls back to 1. For example "6" gives 6,
            // while "" or "0" gives 1.
            var carpan = decimal.TryParse(yanit.Multiply, NumberStyles.Number, CultureInfo.InvariantCulture, out var m) && m > 0 ? m : 1m;
            return (yanit.Product, carpan);
        }
        catch (TicariHatasi ex) when (ex.Kod == StatusCode.NotFound)
        {
            return null;
        }
    }

    /// <summary>Kasa sepeti için promosyon çözümü.</summary>
    public Task<PosPromotionResolveResponse> SepetPromosyonCozAsync(
        PosPromotionResolveRequest istek,
        CancellationToken ct = default) =>
        Cagir(async () => await _fiyat.SepetPromosyonCozAsync(istek, cancellationToken: ct, deadline: Sure(8)));

    /// <summary>Kasa sepetini tek çağrıda fiyatlar.</summary>
    public Task<PosBasketPriceResponse> KasaSepetiFiyatlaAsync(
        PosBasketPriceRequest istek,
        CancellationToken ct = default) =>
        Cagir(async () => await _fiyat.KasaSepetiFiyatlaAsync(istek, cancellationToken: ct, deadline: Sure(10)));

    /// <summary>Verilen fiyat listesinin fiyat demetini okur.</summary>
    public Task<PosPriceBundleResponse> FiyatDemetiOkuAsync(string listeUid, CancellationToken ct = default) =>
        Cagir(async () => await _pos.FiyatDemetiOkuAsync(new PosPriceBundleRequest { PriceListUid = listeUid }, cancellationToken: ct, deadline: Sure(60)));

    /// <summary>Fiyat listesi seçenekleri.</summary>
    public async Task<FiyatListesiSecenekleri> FiyatListesiSecenekleriAsync(CancellationToken ct = default) =>
        FiyatListesiSecenekleri.Oku(await Cagir(async () => await _pos.FiyatListesiSecenekleriAsync(new PosPriceListOptionsRequest(), cancellationToken: ct, deadline: Sure(8)))
            .ConfigureAwait(false));

    public Task<IReadOnlyList<(string Ad, decimal Miktar)>> StokBakiyeleriAsync(long urunId, CancellationToken ct = default)
    {
        return Cagir(async () =>
        {
            var listeYaniti = await _stok.BakiyeListeleAsync(new StockBalanceListRequest { ProductId = urunId }, cancellationToken: ct, deadline: Sure(10));
            // Rows for the one product are summed per store name, so two rows for the same store
            // with 4 and 1 become one pair with 5. A product with no balance rows gives an empty
            // list.
            return (IReadOnlyList<(string, decimal)>)listeYaniti.Balances
                .GroupBy(b => b.StockStoreName)
                .Select(g => (g.Key, (decimal)g.Sum(b => b.Quantity)))
                .ToList();
        });
    }

    /// <summary>
    /// Ürün kartı ızgarası: ad araması, durum süzgeci, kategori ve sayfalama.
    /// </summary>
    public Task<(IReadOnlyList<Product> Sayfa, long Toplam)> UrunAraSayfaliAsync(
        string arama, UrunDurumSuzgeci durum, string kategoriUid, int sayfa, CancellationToken ct = default) =>
        Cagir(async () =>
        {
            // The page number is clamped, so 0 or a negative value asks for page 1. The page size
            // is fixed at 100, the search text is trimmed, and the UI status filter is translated
            // by UrunListesi.SunucuDurumu.
            var istek = new ProductSearchRequest { Aranan = arama.Trim(), KategoriUid = kategoriUid, Status = UrunListesi.SunucuDurumu(durum), Page = Math.Max(1, sayfa), PageSize = 100 };
            // Card types come from UrunListesi.KartTipleri, so the search covers only those card
            // types.
            istek.CardTypes.AddRange(UrunListesi.KartTipleri);
            var yanit = await _urun.AraAsync(istek, cancellationToken: ct, deadline: Sure());
            // The products are copied into a list. Total is the count the server reports, not the
            // size of this page.
            return ((IReadOnlyList<Product>)yanit.Products.ToList(), yanit.Total);
        });

    /// <summary>
    /// Ürün ızgarası stok sütunu: sayfadaki ürünler için tek stok çağrısı, ürün başına toplam miktar.
    /// </summary>
    public Task<IReadOnlyDictionary<long, decimal>> StokToplamlariAsync(IReadOnlyCollection<long> urunIdleri, CancellationToken ct = default) =>
        Cagir<IReadOnlyDictionary<long, decimal>>(async () =>
        {
            var istek = new StockBalanceListRequest();
            // All ids from the page go into one request instead of one call per product.
            istek.ProductIds.AddRange(urunIdleri);
            // Rows are grouped by ProductId, and each quantity is converted to decimal before
            // summing, e.g. rows of 3 and 2 for product 7 give 7 → 5. Products without balance
            // rows are absent from the dictionary, so a lookup for them finds no key.
            return (await _stok.BakiyeListeleAsync(istek, cancellationToken: ct, deadline: Sure(10)))
                .Balances.GroupBy(b => b.ProductId).ToDictionary(g => g.Key, g => g.Sum(b => (decimal)b.Quantity));
        });
}
