/*
 * What balances, ledgers and reports are computed from, read from the saved records as they stand
 * at each call; nothing of it is kept apart. Stock movements: stock vouchers, the lines of sales and
 * returns that are not voided (in the sale channel's store), and the differences of approved counts.
 * Money movements, once per cash or bank account and once per customer: sale payments, customer
 * payments and collections, account vouchers and transfers, and (on the cash account) the counted
 * difference of each closed shift. Also the transaction type codes and
 * names the stand-in gives its own documents (sale 1021 and return 1117 are the program's; the
 * voucher codes are among those the program's statement lets it delete), the unit cost a product
 * is valued at, document numbers, names and dates.
 */
using System.Globalization;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;
using ZalvoTroSunucu.Hizmetler;

namespace ZalvoTroSunucu;

/// <summary>Bir ürünün bir stok yerindeki hareketi; miktar girişte artı, çıkışta eksidir.</summary>
public sealed record StokHareketi(
    string TransUid, string Tarih, string Kayit, int Tur, string BelgeNo, long CariId, long UrunId, long StokYeriId,
    decimal Miktar, decimal Fiyat, decimal Tutar, decimal NetTutar, decimal Indirim, string KdvOrani, string SatirNotu,
    long KullaniciId);

/// <summary>Bir kasa/banka hesabının ya da bir carinin defter satırı (<see cref="Id"/> hesap ya da cari).</summary>
public sealed record DefterSatiri(
    string TransUid, string EntryNo, string Tarih, string Saat, string Kayit, int Tur, string BelgeNo, long Id,
    decimal Borc, decimal Alacak, string Aciklama, long CariId, int Yontem, long KullaniciId);

public static class Defter
{
    public const int Satis = 1021, Iade = EvrakHizmeti.IadeTuru;
    public const int StokGiris = 1090, StokCikis = 1091, SayimFazlasi = 1093, SayimEksigi = 1094;
    public const int NakitTahsilat = 1047, KartTahsilat = 1048, NakitOdeme = 1049, KartOdeme = 1050,
        HavaleGonder = 1051, HavaleAl = 1052, AlacakDekontu = 1053, BorcDekontu = 1054;
    public const int KasaGiris = 1060, KasaCikis = 1061, BankaGiris = 1062, BankaCikis = 1063, Virman = 1064;
    /// <summary>Kapanan vardiyanın sayım farkı (programın Z fişindeki 197 açık, 397 fazla).</summary>
    public const int KasaAcigi = 197, KasaFazlasi = 397;

    /// <summary>Ödeme yöntemleri (DocumentPayment.method).</summary>
    public const int Nakit = 1, Kart = 2, Havale = 3;

    public static string TurAdi(int tur) => tur switch
    {
        Satis => "Satış",
        Iade => "İade",
        StokGiris => "Stok Giriş Fişi",
        StokCikis => "Stok Çıkış Fişi",
        SayimFazlasi => "Sayım Fazlası",
        SayimEksigi => "Sayım Eksiği",
        NakitTahsilat => "Nakit Tahsilat",
        KartTahsilat => "Kredi Kartı Tahsilat",
        NakitOdeme => "Nakit Ödeme",
        KartOdeme => "Kredi Kartı Ödeme",
        HavaleGonder => "Havale Gönderme",
        HavaleAl => "Havale Alma",
        AlacakDekontu => "Alacak Dekontu",
        BorcDekontu => "Borç Dekontu",
        KasaGiris => "Kasa Giriş Dekontu",
        KasaCikis => "Kasa Çıkış Dekontu",
        BankaGiris => "Banka Giriş Dekontu",
        BankaCikis => "Banka Çıkış Dekontu",
        Virman => "Virman",
        KasaAcigi => "Kasa Açığı",
        KasaFazlasi => "Kasa Fazlası",
        _ => tur.ToString(CultureInfo.InvariantCulture),
    };

    /// <summary>Cariyi alacaklandıran, hesaba para sokan hareket türleri.</summary>
    public static bool TahsilatMi(int tur) => tur is NakitTahsilat or KartTahsilat or HavaleAl or AlacakDekontu;

    /// <summary>İptal edilmemiş satış belgeleri.</summary>
    public static IEnumerable<FaturaKaydi> GecerliFaturalar(Veri v) =>
        v.Faturalar.Where(f => !v.FaturaIptalleri.ContainsKey(f.Fatura.Header.Uid));

    public static string Kayit(FaturaKaydi f) => f.Fatura.Header.IssueDate + "T" + f.Fatura.Header.IssueTime;

    /// <summary>Bütün stok hareketleri, tarih ve kayıt sırasıyla.</summary>
    public static IEnumerable<StokHareketi> StokHareketleri(Veri v)
    {
        var liste = new List<StokHareketi>();
        foreach (var k in v.StokFisleri)
        {
            var f = k.Fis;
            var yon = f.TransType == StokGiris ? 1 : -1;
            foreach (var s in f.Lines)
            {
                var miktar = Tutar.Oku(s.Quantity) ?? 0;
                var fiyat = Tutar.Oku(s.Price) ?? 0;
                liste.Add(new StokHareketi(f.Uid, f.IssueDate, k.Kayit, f.TransType, f.DocNum, 0, s.ProductId, s.StockStoreId,
                    yon * miktar, fiyat, miktar * fiyat, miktar * fiyat, 0, "", s.LineNote, k.KullaniciId));
            }
        }
        foreach (var f in GecerliFaturalar(v))
        {
            var b = f.Fatura.Header;
            var yer = SatisYeri(v, f);
            foreach (var s in f.Fatura.Lines.Where(s => s.ProductId != 0))
                liste.Add(new StokHareketi(b.Uid, b.IssueDate, Kayit(f), b.TransType, b.DocNum, b.PartnerId, s.ProductId, yer,
                    -EvrakHizmeti.Yon(b.TransType) * (decimal)(s.Quantity * (s.Multiply > 0 ? s.Multiply : 1)),
                    Tutar.Oku(s.VatIncPrice) ?? 0, Tutar.Oku(s.TaxInclAmount) ?? 0, Tutar.Oku(s.TaxExclAmount) ?? 0,
                    Tutar.Oku(s.DiscountAmount) ?? 0, s.VatRate, s.LineNote, f.KullaniciId));
        }
        foreach (var k in v.Sayimlar.Where(k => k.Sayim.Status == SayimDurumu.Fislendi))
        {
            var c = k.Sayim;
            foreach (var s in c.Lines.Where(s => s.HasDiffQty && Tutar.Oku(s.DiffQty) is decimal d && d != 0))
            {
                var fark = Tutar.Oku(s.DiffQty) ?? 0;
                liste.Add(new StokHareketi(c.Uid, c.ApprovedAt[..10], c.ApprovedAt, fark > 0 ? SayimFazlasi : SayimEksigi, c.DocNum, 0,
                    s.ProductId, c.StockStoreId, fark, 0, 0, 0, 0, "", s.LineNote, k.KullaniciId));
            }
        }
        return liste.OrderBy(h => h.Tarih, StringComparer.Ordinal).ThenBy(h => h.Kayit, StringComparer.Ordinal);
    }

    /// <summary>Ürünün stok yerindeki (0: tüm yerlerdeki) bakiyesi.</summary>
    public static decimal Bakiye(Veri v, long urunId, long stokYeriId) =>
        StokHareketleri(v).Where(h => h.UrunId == urunId && (stokYeriId == 0 || h.StokYeriId == stokYeriId)).Sum(h => h.Miktar);

    /// <summary>Satışın stok yeri: satış kanalının mağazası, kanalsızsa satan kullanıcının mağazası.</summary>
    private static long SatisYeri(Veri v, FaturaKaydi f) =>
        v.Kanallar.FirstOrDefault(k => k.Id == f.Fatura.Header.SalesChannelId) is { StoreId: > 0 } kanal ? kanal.StoreId
        : v.Kullanicilar.FirstOrDefault(k => k.Kart.Id == f.KullaniciId)?.Kart.StoreId ?? 0;

    /// <summary>Kasa/banka hesaplarının hareketleri; borç hesaba giren, alacak hesaptan çıkan paradır.</summary>
    public static IEnumerable<DefterSatiri> HesapHareketleri(Veri v)
    {
        var liste = new List<DefterSatiri>();
        foreach (var f in GecerliFaturalar(v))
        {
            var b = f.Fatura.Header;
            var yon = EvrakHizmeti.Yon(b.TransType);
            foreach (var o in b.Payments.Where(o => o.PayAccountId != 0))
            {
                var tutar = Tutar.Oku(o.AmountLocal.Length > 0 ? o.AmountLocal : o.Amount) ?? 0;
                liste.Add(new DefterSatiri(b.Uid, b.DocNum, b.IssueDate, b.IssueTime, Kayit(f), b.TransType, b.DocNum, o.PayAccountId,
                    yon > 0 ? tutar : 0, yon > 0 ? 0 : tutar, o.Description, b.PartnerId, o.Method, f.KullaniciId));
            }
        }
        foreach (var k in v.Odemeler.Where(k => k.Odeme.PayAccountId != 0))
        {
            var o = k.Odeme;
            var tutar = Tutar.Oku(o.Amount) ?? 0;
            var giris = TahsilatMi(o.TransType);
            liste.Add(new DefterSatiri(o.Uid, o.DocNum, o.IssueDate, "", k.Kayit, o.TransType, o.DocNum, o.PayAccountId,
                giris ? tutar : 0, giris ? 0 : tutar, o.Description, o.PartnerId, 0, k.KullaniciId));
        }
        foreach (var k in v.Dekontlar)
        {
            var d = k.Dekont;
            var tutar = Tutar.Oku(d.Amount) ?? 0;
            liste.Add(new DefterSatiri(d.TransUid, d.EntryNo, d.IssueDate, "", k.Kayit, k.Tur, d.DocNum, d.PayAccountId,
                d.Entry ? tutar : 0, d.Entry ? 0 : tutar, d.Description, 0, 0, k.KullaniciId));
        }
        // A closed shift's counted cash replaces the expected: the difference goes in or out at closing.
        foreach (var s in v.PosOturumlari.Where(s => s.Status == PosSessionStatus.Closed && s.ClosedAt.Length >= 19))
        {
            var fark = Tutar.Oku(s.CashDiff) ?? 0;
            if (fark == 0) continue;
            liste.Add(new DefterSatiri(s.Uid, "", s.ClosedAt[..10], s.ClosedAt[11..19], s.ClosedAt, fark > 0 ? KasaFazlasi : KasaAcigi, "",
                s.PayAccountId, fark > 0 ? fark : 0, fark > 0 ? 0 : -fark, s.DocNote, 0, 0, s.OpenedBy));
        }
        return Sirala(liste);
    }

    /// <summary>Carilerin hareketleri; borç carinin borçlandığı, alacak alacaklandığı tutardır.</summary>
    public static IEnumerable<DefterSatiri> CariHareketleri(Veri v)
    {
        var liste = new List<DefterSatiri>();
        foreach (var f in GecerliFaturalar(v).Where(f => f.Fatura.Header.PartnerId != 0))
        {
            var b = f.Fatura.Header;
            var yon = EvrakHizmeti.Yon(b.TransType);
            var tutar = Tutar.Oku(b.DocAmount) ?? 0;
            liste.Add(new DefterSatiri(b.Uid, b.DocNum, b.IssueDate, b.IssueTime, Kayit(f), b.TransType, b.DocNum, b.PartnerId,
                yon > 0 ? tutar : 0, yon > 0 ? 0 : tutar, b.DocNote, b.PartnerId, 0, f.KullaniciId));
            // What was paid at the till settles the document at once.
            foreach (var o in b.Payments)
            {
                var odenen = Tutar.Oku(o.AmountLocal.Length > 0 ? o.AmountLocal : o.Amount) ?? 0;
                liste.Add(new DefterSatiri(b.Uid, b.DocNum, b.IssueDate, b.IssueTime, Kayit(f), b.TransType, b.DocNum, b.PartnerId,
                    yon > 0 ? 0 : odenen, yon > 0 ? odenen : 0, o.Description, b.PartnerId, o.Method, f.KullaniciId));
            }
        }
        foreach (var k in v.Odemeler)
        {
            var o = k.Odeme;
            var tutar = Tutar.Oku(o.Amount) ?? 0;
            var alacak = TahsilatMi(o.TransType);
            liste.Add(new DefterSatiri(o.Uid, o.DocNum, o.IssueDate, "", k.Kayit, o.TransType, o.DocNum, o.PartnerId,
                alacak ? 0 : tutar, alacak ? tutar : 0, o.Description, o.PartnerId, 0, k.KullaniciId));
        }
        return Sirala(liste);
    }

    private static IEnumerable<DefterSatiri> Sirala(List<DefterSatiri> liste) =>
        liste.OrderBy(h => h.Tarih, StringComparer.Ordinal).ThenBy(h => h.Kayit, StringComparer.Ordinal);

    /// <summary>Hesabın bugünkü bakiyesi (giren − çıkan).</summary>
    public static decimal HesapBakiyesi(Veri v, long hesapId) =>
        HesapHareketleri(v).Where(h => h.Id == hesapId).Sum(h => h.Borc - h.Alacak);

    /// <summary>
    /// Ürünün birim maliyeti: fiyatlı giriş fişlerinin ağırlıklı ortalaması; giriş yoksa kartın
    /// maliyeti ya da alış fiyatı; hiçbiri yoksa null (maliyetsiz).
    /// </summary>
    public static decimal? BirimMaliyet(Veri v, Product p)
    {
        decimal miktar = 0, tutar = 0;
        foreach (var s in v.StokFisleri.Where(k => k.Fis.TransType == StokGiris).SelectMany(k => k.Fis.Lines).Where(s => s.ProductId == p.Id))
            if (Tutar.Oku(s.Price) is decimal fiyat and > 0 && Tutar.Oku(s.Quantity) is decimal m and > 0)
            {
                miktar += m;
                tutar += m * fiyat;
            }
        if (miktar > 0) return tutar / miktar;
        return Tutar.Oku(p.PurchaseCost) is decimal c and > 0 ? c : Tutar.Oku(p.PurchasePrice) is decimal a and > 0 ? a : null;
    }

    /// <summary>Metnin ilk on karakterindeki gün [bas, son] aralığında mı; boş uç açıktır.</summary>
    public static bool Aralikta(string tarih, string bas, string son)
    {
        var gun = tarih.Length >= 10 ? tarih[..10] : tarih;
        return (bas.Length == 0 || string.CompareOrdinal(gun, bas) >= 0) && (son.Length == 0 || string.CompareOrdinal(gun, son) <= 0);
    }

    public static bool TarihMi(string metin) =>
        DateTime.TryParseExact(metin, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);

    /// <summary>Şimdiki yerel an, saat dilimiyle (ISO 8601).</summary>
    public static string Simdi() => DateTimeOffset.Now.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", CultureInfo.InvariantCulture);

    /// <summary>Yerel gün ve saatin anı; saat boşsa gün başı.</summary>
    public static Timestamp Zaman(string tarih, string saat) =>
        DateTime.TryParse(tarih + "T" + (saat.Length > 0 ? saat : "00:00:00"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var z)
            ? Timestamp.FromDateTime(z.ToUniversalTime()) : new Timestamp();

    public static string MiktarYaz(decimal miktar) => miktar.ToString("0.###", CultureInfo.InvariantCulture);

    /// <summary>Ön ek, yıl ve yıl içinde dokuz haneli sıra: SGF2025000000001.</summary>
    public static string BelgeNo(Veri v, string onEk, string tarih) =>
        string.Create(CultureInfo.InvariantCulture, $"{onEk}{tarih[..4]}{v.YeniId("belge_no:" + onEk + tarih[..4]):D9}");

    public static string KullaniciAdi(Veri v, long id) =>
        v.Kullanicilar.FirstOrDefault(k => k.Kart.Id == id)?.Kart is { } k ? (k.FullName.Length > 0 ? k.FullName : k.Username) : "";

    public static Partner? Cari(Veri v, long id) => v.Musteriler.Concat(v.Tedarikciler).Concat(v.Personeller).Concat(v.Bayiler).Concat(v.Pazaryerleri).FirstOrDefault(m => m.Id == id);

    public static string CariAdi(Veri v, long id) =>
        Cari(v, id) is { } p ? (p.HasName && p.Name.Length > 0 ? p.Name : p.CompName) : "";

    public static string StokYeriAdi(Veri v, long id) =>
        v.Magazalar.FirstOrDefault(m => m.Id == id) is { } m ? (m.HasStoreName ? m.StoreName : m.StoreCode) : "";

    public static string KategoriAdi(Veri v, Product p) =>
        p.HasCategoryId ? v.Kategoriler.FirstOrDefault(k => k.Id == p.CategoryId)?.Name ?? "" : "";

    /// <summary>Kaydın şimdiki hâliyle yapılamayan işlem.</summary>
    public static RpcException Olmaz(string mesaj) => new(new Status(StatusCode.FailedPrecondition, mesaj));
}
