/*
 * Serves sales-screen lookups from the local snapshot tables in YerelDepo, deserialising each
 * row's JSON with the shared options from AnlikGoruntuSenkronu. Most lists load on first read and
 * stay in a field until Yenile nulls them all, which the sync round triggers when new rows arrive.
 * Every cached read and the reset share one lock, so concurrent callers load a list only once.
 * Barcode lookups, shop settings and the default palette go to the store on every call instead.
 * Static and derived helpers combine these lists into display choices.
 */
using System.Globalization;
using System.Text.Json;
using NorsaVio.Uygulama.Depo;

namespace NorsaVio.Uygulama.Senkron;

/// <summary>
/// Satış ekranının kataloğu: ürünler, müşteriler, hızlı tuş ağaçları, KDV
/// departmanları ve hesaplar. Anlık görüntülerden okunur — ağa gidilmez, çünkü
/// kasa çevrimdışı olabilir. Okunanlar bir kez tutulur; bağlı form her okuyuşta
/// veri tabanına inmez.
/// </summary>
public sealed class Katalog
{
    private readonly YerelDepo _depo;

    private IReadOnlyList<UrunOzeti>? _urunler;
    /// <summary>
    /// Index built from the cached product list and cleared in the same Yenile call.
    /// </summary>
    private Dictionary<string, UrunOzeti>? _urunUidle;
    private IReadOnlyList<MusteriOzeti>? _musteriler;
    private IReadOnlyList<HizliTusKategorisi>? _kategoriler;
    private IReadOnlyList<HizliTusOzeti>? _tuslar;
    private IReadOnlyList<HizliTusPaleti>? _paletler;
    private IReadOnlyList<KdvDepartmani>? _kdv;
    private IReadOnlyList<HesapOzeti>? _hesaplar;
    private IReadOnlyList<UrunKategorisi>? _urunKategorileri;
    private IReadOnlyList<DovizOzeti>? _dovizler;
    private IReadOnlyList<string>? _birimler;
    private IReadOnlyList<NorsaVio.Uygulama.Okc.OkcKisimEslemesi>? _kdvOkc;

    /// <summary>Perakende müşterisinin kodu.</summary>
    public const string PerakendeKodu = "PERAKENDE";

    /// <summary>
    /// Guards every cached field. C# locks are re-entrant, so UrunUidle can call Urunler while it
    /// already holds this lock.
    /// </summary>
    private readonly object _kilit = new();

    public Katalog(YerelDepo depo)
    {
        _depo = depo ?? throw new ArgumentNullException(nameof(depo));
    }

    /// <summary>
    /// Önbelleği atar. Anlık görüntü yeni veri getirdiğinde çağrılır; sonraki
    /// okuma tabloları yeniden yükler.
    /// </summary>
    public void Yenile()
    {
        // Clearing under the lock means no reader sees a half-cleared set; lists already handed
        // out keep their old contents.
        lock (_kilit)
        {
            _urunler = null;
            _urunUidle = null;
            _musteriler = null;
            _kategoriler = null;
            _tuslar = null;
            _paletler = null;
            _kdv = null;
            _hesaplar = null;
            _urunKategorileri = null;
            _dovizler = null;
            _birimler = null;
            _kdvOkc = null;
        }
    }

    public IReadOnlyList<UrunOzeti> Urunler()
    {
        lock (_kilit)
        {
            // ??= assigns only after OkuTablo returns, so a failed load leaves the field null and
            // the next call retries.
            return _urunler ??= OkuTablo<UrunOzeti>("urun");
        }
    }

    /// <summary>
    /// Uid'e göre ürün. Aramalar için sözlük bir kez kurulur, önbellek
    /// atılana kadar tutulur.
    /// </summary>
    public UrunOzeti? UrunUidle(string uid)
    {
        lock (_kilit)
        {
            _urunUidle ??= Urunler().ToDictionary(u => u.Uid, StringComparer.Ordinal);
            // An unknown uid gives null. Keys compare ordinally, so a case difference misses, and
            // ToDictionary throws on a duplicate Uid.
            return _urunUidle.GetValueOrDefault(uid);
        }
    }

    /// <summary>
    /// Linear scan over the cached list; the first match wins.
    /// </summary>
    public UrunOzeti? UrunIdle(long id) => Urunler().FirstOrDefault(u => u.Id == id);

    /// <summary>
    /// Barkod → ürün: yerel barkod eşlemesinden Uid çözülür, sonra <c>urun</c>
    /// anlık görüntüsünde o Uid'in kaydı okunur.
    /// </summary>
    public UrunOzeti? UrunBarkodla(string barkod)
    {
        // Blank or whitespace input returns null without a store call.
        if (string.IsNullOrWhiteSpace(barkod))
        {
            return null;
        }
        var uid = _depo.BarkodCoz(barkod);
        if (uid is null)
        {
            return null;
        }
        // Read from the store on each call, not from the cached list, so it reflects the snapshot
        // even before Yenile runs.
        var demet = _depo.AnlikGoruntuBul("urun", uid);
        return demet is null ? null : JsonSerializer.Deserialize<UrunOzeti>(demet, AnlikGoruntuSenkronu.Json);
    }

    public IReadOnlyList<MusteriOzeti> Musteriler()
    {
        lock (_kilit)
        {
            return _musteriler ??= OkuTablo<MusteriOzeti>("musteri");
        }
    }

    public IReadOnlyList<HizliTusKategorisi> HizliTusKategorileri()
    {
        lock (_kilit)
        {
            // Sorted once by Sira and cached already sorted.
            return _kategoriler ??= OkuTablo<HizliTusKategorisi>("hizli_tus_kategori").OrderBy(k => k.Sira).ToList();
        }
    }

    public IReadOnlyList<HizliTusOzeti> HizliTuslar(long kategoriId)
    {
        lock (_kilit)
        {
            _tuslar ??= OkuTablo<HizliTusOzeti>("hizli_tus");
            // Only the raw list is cached; the filtered, Sira-ordered list is rebuilt on each
            // call, and an unknown kategoriId gives an empty list.
            return _tuslar.Where(t => t.KategoriId == kategoriId).OrderBy(t => t.Sira).ToList();
        }
    }

    /// <summary>Hızlı tuş paletleri.</summary>
    public IReadOnlyList<HizliTusPaleti> HizliTusPaletleri()
    {
        lock (_kilit)
        {
            return _paletler ??= OkuTablo<HizliTusPaleti>("hizli_tus_palet");
        }
    }

    /// <summary>Operatörün "bunu açık tut" diye tuttuğu palet. 0 = yok.</summary>
    public long VarsayilanPaletId()
    {
        var ham = _depo.AyarOku("VarsayilanPaletId");
        // A missing or unparsable setting gives 0; the invariant culture matches how
        // PaletSeciminiIsle writes the value.
        return long.TryParse(ham, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id) ? id : 0;
    }

    /// <summary>
    /// Seçilen paleti varsayılan palet olarak yerel ayarlara yazar.
    /// </summary>
    public void PaletSeciminiIsle(long paletId)
    {
        _depo.AyarYaz("VarsayilanPaletId", paletId.ToString(CultureInfo.InvariantCulture));
    }

    public IReadOnlyList<KdvDepartmani> KdvDepartmanlari()
    {
        lock (_kilit)
        {
            return _kdv ??= OkuTablo<KdvDepartmani>("kdv");
        }
    }

    public IReadOnlyList<HesapOzeti> Hesaplar()
    {
        lock (_kilit)
        {
            return _hesaplar ??= OkuTablo<HesapOzeti>("hesap");
        }
    }

    public IReadOnlyList<UrunKategorisi> Kategoriler()
    {
        lock (_kilit)
        {
            return _urunKategorileri ??= OkuTablo<UrunKategorisi>("kategori");
        }
    }

    public IReadOnlyList<DovizOzeti> Dovizler()
    {
        lock (_kilit)
        {
            // Cached in KurKodu order, which GosterimDovizleri keeps.
            return _dovizler ??= OkuTablo<DovizOzeti>("doviz").OrderBy(d => d.KurKodu).ToList();
        }
    }

    /// <summary>Birim seçeneği listesi: <c>birim</c> tablosu, sıraya göre.</summary>
    public IReadOnlyList<string> Birimler()
    {
        lock (_kilit)
        {
            // Only the names are cached, in Sira order.
            return _birimler ??= OkuTablo<BirimOzeti>("birim").OrderBy(b => b.Sira).Select(b => b.Ad).ToList();
        }
    }

    /// <summary>KDV → ÖKC kısım eşlemelerinin tamamı.</summary>
    public IReadOnlyList<NorsaVio.Uygulama.Okc.OkcKisimEslemesi> KdvOkcEslemeleri()
    {
        lock (_kilit)
        {
            return _kdvOkc ??= OkuTablo<NorsaVio.Uygulama.Okc.OkcKisimEslemesi>("kdv_okc");
        }
    }

    /// <summary>
    /// Birim düğmesinde gösterilen liste: verilen birimlerin ardından kayıtta
    /// geçenler gelir; boşluklar kırpılır, boş olanlar atılır ve büyük/küçük
    /// harf ayırt edilmeden yinelenenlerden ilki kalır.
    /// </summary>
    public static IReadOnlyList<string> BirimSecenekleri(
        IEnumerable<string> liste, params string[] kayittakiler)
    {
        ArgumentNullException.ThrowIfNull(liste);

        // Yinelenenler Türkçe küçük harf kurallarıyla karşılaştırılır.
        var tr = CultureInfo.GetCultureInfo("tr-TR");
        // Keys are tr-TR lower-case forms, so "KG" and "kg" collide, while "KILO" lowers to "kılo"
        // and stays apart from "kilo".
        var gorulen = new HashSet<string>(StringComparer.Ordinal);
        var sonuc = new List<string>();

        // Length is tested before Add, so empty strings never take a slot. Example: ["adet", "Kg
        // "] plus "KG", "", "lt" trims to adet, Kg, KG, an empty string and lt, and the result
        // keeps adet, Kg, lt.
        sonuc.AddRange(liste
            .Concat(kayittakiler)
            .Select(b => b.Trim())
            .Where(b => b.Length > 0 && gorulen.Add(b.ToLower(tr))));
        return sonuc.AsReadOnly();
    }

    /// <summary>Tahsilat penceresinin ayarı; mağaza demetinden okunur.</summary>
    public Ayarlar.TahsilatFormAyari TahsilatFormAyari() =>
        Ayarlar.TahsilatFormAyari.Oku(MagazaAyarlari()?.MagazaDemeti);

    /// <summary>
    /// Bu mağazanın başlangıç KDV departmanı: <c>magaza_ayar</c>'ın firma
    /// demetindeki <c>Magaza.VarsayilanKdvDepartmani</c> kimliğe çözülür;
    /// kayıtlı değilse ya da o kimlikte departman yoksa oranı 20 olan, o da
    /// yoksa ilk departman.
    /// </summary>
    public KdvDepartmani? VarsayilanKdvDepartmani()
    {
        var kdvler = KdvDepartmanlari();
        long ayar = 0;
        var demet = MagazaAyarlari();
        // Only a non-empty firm bundle is parsed; otherwise ayar stays 0.
        if (demet is { FirmaDemeti.Length: > 0 })
        {
            ayar = (long)Ayarlar.Demet.Sayi(
                Ayarlar.Demet.Bolum(Ayarlar.Demet.Ac(demet.FirmaDemeti), "Magaza"),
                "VarsayilanKdvDepartmani");
        }
        // Example: departments Id 3 rate 10 and Id 7 rate 20 with setting 5 give Id 7; with no
        // rate-20 row the result is Id 3, and an empty list gives null.
        return kdvler.FirstOrDefault(d => d.Id == ayar)
               ?? kdvler.FirstOrDefault(d => d.Oran == 20)
               ?? kdvler.FirstOrDefault();
    }

    /// <summary>
    /// Gösterilecek dövizler ve kurları: TL dışındaki dövizlerden seçili
    /// olanlar gösterilir; kur listesine seçili ya da alış kuru girilmiş
    /// olanlar, <see cref="Satis.ParaGosterimi.EtkinKur"/> ile çevrilerek girer.
    /// </summary>
    public DovizGosterimi GosterimDovizleri()
    {
        var tum = Dovizler();
        // Display codes are those that are selected, have KurKodu other than 1, have a non-empty
        // code and are not TL.
        var gosterim = tum
            .Where(d => d.Secili && d.KurKodu != 1 && d.Kod.Length > 0 && !Satis.ParaGosterimi.TlMi(d.Kod))
            .Select(d => d.Kod)
            .ToList();
        // Rates use the same filter without requiring Secili. Alis parses with a dot as the
        // decimal mark, and unparsable text counts as 0. Example: a selected USD with empty Alis
        // stays at 0, an unselected EUR "35.2" gets a rate but no display slot, and an unselected
        // GBP "0" is dropped.
        var kurlar = tum
            .Where(d => d.KurKodu != 1 && d.Kod.Length > 0 && !Satis.ParaGosterimi.TlMi(d.Kod))
            .Select(d => (d.Kod, d.Secili, Deger: double.TryParse(d.Alis, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0))
            .Where(x => x.Secili || x.Deger > 0)
            .Select(x => new Satis.GosterimKuru(x.Kod, 1m, Satis.ParaGosterimi.EtkinKur(x.Deger)))
            .ToList();
        return new DovizGosterimi(gosterim, kurlar);
    }

    /// <summary>
    /// Kodu <see cref="PerakendeKodu"/> olan müşteri (büyük/küçük harf
    /// ayırt edilmez); yoksa null.
    /// </summary>
    public MusteriOzeti? PerakendeMusteri() =>
        Musteriler().FirstOrDefault(m => string.Equals(m.Kod, PerakendeKodu, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Mağaza ayar demetleri (<c>magaza_ayar</c>): anlık görüntüde "-"
    /// anahtarıyla tutulan tek satır; yoksa null.
    /// </summary>
    public MagazaAyarDemeti? MagazaAyarlari()
    {
        // Not cached: each call reads and deserialises the row, so TahsilatFormAyari and
        // VarsayilanKdvDepartmani see the latest snapshot.
        var demet = _depo.AnlikGoruntuBul("magaza_ayar", "-");
        return demet is null ? null : JsonSerializer.Deserialize<MagazaAyarDemeti>(demet, AnlikGoruntuSenkronu.Json);
    }

    private List<T> OkuTablo<T>(string tablo)
    {
        var liste = new List<T>();
        foreach (var satir in _depo.AnlikGoruntuOku(tablo))
        {
            // The null-forgiving operator assumes every row holds an object; a malformed row
            // throws and ends the whole load, so nothing is cached.
            liste.Add(JsonSerializer.Deserialize<T>(satir.Value, AnlikGoruntuSenkronu.Json)!);
        }
        return liste;
    }
}
