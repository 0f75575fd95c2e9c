/*
 * Turns product records into UrunListeSatiri display rows, from either server Product messages or
 * cached UrunOzeti summaries. Category, VAT department and currency names are looked up in a
 * UrunListesiSozlugu that is built once and only read afterwards. StokIsle then attaches stock
 * totals by product Id, and YerelSuz filters the finished rows in memory by status, category
 * subtree and search text. The only state shared across calls is the read-only Turkish culture and
 * the card-type array.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// Ürün listesi: sunucu durum süzgeci, gösterim adlarının çözümlenmesi,
/// stok iliştirme ve yerel ara + kategori alt ağacı. Saf fonksiyonlar.
public static class UrunListesi
{
    /// Liste sayfa boyu.
    public const int SayfaBoyu = 100;

    /// Durum süzgeci → sunucu seçeneği (1 aktif / 2 pasif / 3 hepsi).
    public static int SunucuDurumu(UrunDurumSuzgeci s) => s switch
    {
        UrunDurumSuzgeci.Aktif => 1,
        UrunDurumSuzgeci.Pasif => 2,
        _ => 3
    };

    /// Kart tipi sayısı → etiket.
    public static string KartTipiAdi(int tip) => tip switch
    {
        0 => "Ürün",
        1 => "Hizmet",
        2 => "Masraf",
        3 => "Varyantlı",
        4 => "Varyant",
        5 => "Set",
        6 => "Siparişe Üretim",
        _ => string.Create(CultureInfo.InvariantCulture, $"Tip {tip}")
    };

    /// Kur kodu → döviz kodu: 1 ve altı TL; eşleşmeyen kur kodu tam sayı
    /// olarak gösterilir.
    public static string DovizAdi(int kurKodu, IEnumerable<DovizOzeti> dovizler)
    {
        // Every code of 1 or less, including 0 and negatives, counts as the local currency, so the
        // currency list is never searched for it.
        if (kurKodu <= 1)
        {
            return "TL";
        }
        // The first entry with a matching code wins; for example, code 3 with no entry, or with an
        // entry whose Kod is empty, shows as "3".
        var kod = dovizler.FirstOrDefault(d => d.KurKodu == kurKodu)?.Kod;
        return string.IsNullOrEmpty(kod)
            ? kurKodu.ToString(CultureInfo.InvariantCulture)
            : kod;
    }

    /// Sunucunun Product iletisini gösterim satırına çevirir (adlar sözlükten).
    public static UrunListeSatiri Coz(Product p, UrunListesiSozlugu s)
    {
        ArgumentNullException.ThrowIfNull(p);
        ArgumentNullException.ThrowIfNull(s);
        // A missing optional category or department becomes 0, which the dictionary shows as ""
        // and "Departmansız".
        long kategoriId = p.HasCategoryId ? p.CategoryId : 0;
        int kdvDepartmani = p.HasVatDepartment ? p.VatDepartment : 0;
        // Minimum stock text is parsed with the invariant culture, and text that fails to parse
        // gives 0. Missing timestamps stay null, and present ones are converted to local time.
        return new UrunListeSatiri
        {
            Uid = p.Uid,
            Ozet = GrpcAnlikGoruntuKaynagi.Ozet(p),
            Id = p.Id,
            KartTipi = p.CardType,
            Kod = p.Code,
            Ad = p.Name,
            Barkod = p.Barcode ?? "",
            KategoriId = kategoriId,
            Kategori = s.KategoriAdi(kategoriId),
            Marka = p.BrandName ?? "",
            Model = p.ModelName ?? "",
            UreticiKodu = p.MfrCode ?? "",
            UretimYeri = p.ProductionLocation ?? "",
            Birim = string.IsNullOrEmpty(p.Unit) ? "Adet" : p.Unit,
            KdvDepartmani = kdvDepartmani,
            KdvDepartmanAdi = s.DepartmanAdi(kdvDepartmani),
            SatisFiyati = Para.Oku(p.SalePrice),
            AlisFiyati = Para.Oku(p.PurchasePrice),
            Doviz = DovizAdi(p.CurCode, s.Dovizler),
            KdvDahil = p.PriceVatIncluded,
            KritikSeviye = decimal.TryParse(p.MinStock, NumberStyles.Number, CultureInfo.InvariantCulture,
                out var ks) ? ks : 0m,
            Aktif = p.Status,
            Olusturma = p.CreatedAt?.ToDateTime().ToLocalTime(),
            Duzeltme = p.UpdatedAt?.ToDateTime().ToLocalTime()
        };
    }

    /// Anlık görüntü kaynağından gelen ürün özetini gösterim satırına çevirir;
    /// satış fiyatı boşsa POS fiyatı kullanılır, döviz boş kalır.
    public static UrunListeSatiri Coz(UrunOzeti u, UrunListesiSozlugu s)
    {
        ArgumentNullException.ThrowIfNull(u);
        ArgumentNullException.ThrowIfNull(s);
        // Model, maker code, production place, purchase price, critical level and dates keep their
        // defaults here. The currency is left empty. If SatisFiyat is "" and PosFiyat is "25.00",
        // the POS string is what Para.Oku reads.
        return new UrunListeSatiri
        {
            Uid = u.Uid,
            Ozet = u,
            Id = u.Id,
            KartTipi = u.KartTipi,
            Kod = u.Kod,
            Ad = u.Ad,
            Barkod = u.Barkod,
            KategoriId = u.KategoriId,
            Kategori = s.KategoriAdi(u.KategoriId),
            Marka = u.Marka,
            Birim = string.IsNullOrEmpty(u.Birim) ? "Adet" : u.Birim,
            KdvDepartmani = u.KdvDepartmani,
            KdvDepartmanAdi = s.DepartmanAdi(u.KdvDepartmani),
            SatisFiyati = Para.Oku(u.SatisFiyat.Length > 0 ? u.SatisFiyat : u.PosFiyat),
            Doviz = "",
            Aktif = u.Aktif
        };
    }

    /// Stok toplamlarını ürün kimliğine göre satırlara iliştirir; toplamı
    /// olmayan satır 0 alır.
    public static IReadOnlyList<UrunListeSatiri> StokIsle(
        IEnumerable<UrunListeSatiri> satirlar, IReadOnlyDictionary<long, decimal> toplamlar)
    {
        // The `with` expression makes copies, so the input rows keep their old Mevcut values. A
        // row whose Id has no total gets 0.
        return satirlar.Select(r => r with
        {
            Mevcut = toplamlar.TryGetValue(r.Id, out var t) ? t : 0m
        }).ToList();
    }

    /// Kök + bağlı tüm alt kategoriler.
    public static HashSet<long> AltAgac(long kokId, IEnumerable<UrunKategorisi> kategoriler)
    {
        // The input is materialized once because it is scanned again for each parent taken from
        // the queue.
        var tum = kategoriler.ToList();
        var kume = new HashSet<long> { kokId };
        var kuyruk = new Queue<long>();
        kuyruk.Enqueue(kokId);
        while (kuyruk.Count > 0)
        {
            long ata = kuyruk.Dequeue();
            // kume.Add inside the filter returns false for ids already collected, so each child is
            // queued only once and a ParentId cycle cannot loop forever. Root 5 with children 7
            // and 8, and 9 under 8, yields {5, 7, 8, 9}.
            foreach (var c in tum.Where(c => c.ParentId == ata && kume.Add(c.Id)))
            {
                kuyruk.Enqueue(c.Id);
            }
        }
        // The root is always in the result, even when no category with that id exists.
        return kume;
    }

    /// Büyük/küçük harf duyarsız içerir (TR kültürü).
    private static bool Icerir(string? metin, string aranan)
        => Tr.CompareInfo.IndexOf(metin ?? "", aranan, CompareOptions.IgnoreCase) >= 0;

    /// <summary>
    /// Under tr-TR the case-insensitive compare pairs dotted "i" with "İ" and dotless "ı" with "I".
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// Kart tipi süzgecinin tipleri.
    public static readonly int[] KartTipleri = [0, 3, 5, 6];

    /// Yerel ara: metin (ad/kod/barkod/marka, büyük-küçük duyarsız),
    /// kategori kökü (alt ağaç dahil) ve durum.
    public static IReadOnlyList<UrunListeSatiri> YerelSuz(
        IEnumerable<UrunListeSatiri> satirlar, string? arama, UrunDurumSuzgeci durum,
        long kategoriId, IEnumerable<UrunKategorisi> kategoriler)
    {
        // A null, empty or whitespace-only search matches every row.
        var aranan = (arama ?? "").Trim();
        // The subtree is built once before filtering rather than once per row. A kategoriId of 0
        // or less turns the category filter off.
        var kapsam = kategoriId > 0 ? AltAgac(kategoriId, kategoriler) : null;
        // Any status other than Hepsi compares Aktif against whether Aktif was chosen, so Pasif
        // keeps only rows with Aktif false.
        return satirlar.Where(r =>
            (durum == UrunDurumSuzgeci.Hepsi || r.Aktif == (durum == UrunDurumSuzgeci.Aktif))
            && (kapsam is null || kapsam.Contains(r.KategoriId))
            && (aranan.Length == 0
                || Icerir(r.Ad, aranan) || Icerir(r.Kod, aranan)
                || Icerir(r.Barkod, aranan) || Icerir(r.Marka, aranan))).ToList();
    }
}

/// Kategori/departman kimliği → gösterim adı sözlüğü. Kategori adı tam addır,
/// tam ad boşsa kısa ad kullanılır.
public sealed class UrunListesiSozlugu
{
    public UrunListesiSozlugu(IEnumerable<UrunKategorisi> kategoriler,
        IEnumerable<KdvDepartmani> departmanlar, IEnumerable<DovizOzeti> dovizler)
    {
        // Duplicate ids keep their first entry, which stops ToDictionary from throwing.
        _kategoriler = kategoriler.GroupBy(k => k.Id)
            .ToDictionary(g => g.Key, g =>
            {
                var k = g.First();
                return string.IsNullOrEmpty(k.TamAd) ? k.Ad : k.TamAd;
            });
        _departmanlar = departmanlar.GroupBy(d => d.Id)
            .ToDictionary(g => g.Key, g => g.First().Etiket);
        Dovizler = dovizler.ToList();
    }

    private readonly Dictionary<long, string> _kategoriler;
    private readonly Dictionary<long, string> _departmanlar;

    /// Döviz listesi.
    public IReadOnlyList<DovizOzeti> Dovizler { get; }

    /// <summary>
    /// An id of 0 or less, or an id that is not in the dictionary, gives an empty name.
    /// </summary>
    public string KategoriAdi(long id)
        => id > 0 && _kategoriler.TryGetValue(id, out var ad) ? ad : "";

    /// <summary>
    /// An unknown positive id shows as "#12" for id 12, and 0 or less shows as "Departmansız".
    /// </summary>
    public string DepartmanAdi(long id)
        => id > 0 ? (_departmanlar.TryGetValue(id, out var ad) ? ad
            : string.Create(CultureInfo.InvariantCulture, $"#{id}")) : "Departmansız";
}
