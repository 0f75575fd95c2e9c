/*
 * The records of stock, money, shifts and reports that the stand-in keeps beside the shared ones:
 * stock vouchers, stock counts with their scans, customer payments and collections, cash and bank
 * vouchers and transfers, voided sales documents and the saved daily cash reports. Balances,
 * ledgers and report figures are never stored: Defter computes them from these and the sales.
 */
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu;

public sealed partial class Veri
{
    public List<StokFisiKaydi> StokFisleri { get; set; } = [];
    public List<SayimKaydi> Sayimlar { get; set; } = [];
    public List<OdemeKaydi> Odemeler { get; set; } = [];

    /// <summary>Kasa/banka dekontları; bir virman aynı işlem kimliğiyle iki kayıttır.</summary>
    public List<DekontKaydi> Dekontlar { get; set; } = [];

    /// <summary>İptal edilen satış belgeleri: belge kimliği → iptal.</summary>
    public Dictionary<string, FaturaIptalKaydi> FaturaIptalleri { get; set; } = [];

    public List<KasaRaporuKaydi> KasaRaporlari { get; set; } = [];
}

/// <summary>Stok giriş ya da çıkış fişi (satırları ürün ve stok yeriyle çözülmüş), kaydeden ve kayıt anı.</summary>
public sealed class StokFisiKaydi
{
    public StockVoucher Fis { get; set; } = new();
    public long KullaniciId { get; set; }
    public string Kayit { get; set; } = "";
}

/// <summary>Sayım fişi, okutmaları ve onaylandığında stoğa yazılan farkları.</summary>
public sealed class SayimKaydi
{
    public StockCount Sayim { get; set; } = new();
    public List<OkutmaKaydi> Okutmalar { get; set; } = [];

    /// <summary>Kapsamı sınırlı sayımda sayılacak ürünler (boşsa kapsam markalarla ya da tüm kataloğla çizilir).</summary>
    public List<string> UrunUidleri { get; set; } = [];
    public List<string> Markalar { get; set; } = [];
    public long KullaniciId { get; set; }
}

/// <summary>Bir okutma ve programın verdiği tekil okutma kimliği (tekrar gönderim bir kez sayılır).</summary>
public sealed class OkutmaKaydi
{
    public StockCountScan Okutma { get; set; } = new();
    public string IstemciId { get; set; } = "";
}

/// <summary>Cari tahsilat, ödeme ya da dekontu.</summary>
public sealed class OdemeKaydi
{
    public PaymentDetail Odeme { get; set; } = new();
    public long KullaniciId { get; set; }
    public string Kayit { get; set; } = "";
}

/// <summary>Kasa/banka hesabına giriş ya da çıkış; <see cref="Tur"/> dekontun işlem türüdür.</summary>
public sealed class DekontKaydi
{
    public PayAccountVoucherDetail Dekont { get; set; } = new();
    public int Tur { get; set; }
    public long KullaniciId { get; set; }
    public string Kayit { get; set; } = "";
}

/// <summary>Satış belgesinin iptali: gerekçe, sebep kodu, kasada mı iptal edildiği, eden ve an.</summary>
public sealed class FaturaIptalKaydi
{
    public string Gerekce { get; set; } = "";
    public string SebepKodu { get; set; } = "";
    public bool PosFisi { get; set; }
    public long KullaniciId { get; set; }
    public string Kayit { get; set; } = "";
}

/// <summary>Kaydedilen günlük kasa raporu: liste satırı ve programın verdiği içerik.</summary>
public sealed class KasaRaporuKaydi
{
    public DailyCashReportItem Kayit { get; set; } = new();
    public string Icerik { get; set; } = "";
}
