/*
 * The records of the card and pricing services beside the shared ones of Depo.cs: the other partner
 * kinds and their opening balances, a product's extra units, extra barcodes and images, the lists
 * that the card imports fill, the definition counters, the price-list rows, the background jobs and
 * the basket promotions (which only the data file can hold: no call of the program saves one).
 */
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu;

public sealed partial class Veri
{
    public List<Partner> Tedarikciler { get; set; } = [];
    public List<Partner> Personeller { get; set; } = [];
    public List<Partner> Bayiler { get; set; } = [];
    public List<Partner> Pazaryerleri { get; set; } = [];

    /// <summary>Cari kimliği → aktarımla gelen devir bakiyesi (pozitif: cari borçlu).</summary>
    public Dictionary<long, string> CariDevirleri { get; set; } = [];

    public List<UrunBirimKaydi> UrunBirimleri { get; set; } = [];
    public List<YardimciBarkodKaydi> YardimciBarkodlar { get; set; } = [];
    public List<ProductImage> UrunGorselleri { get; set; } = [];

    /// <summary>Ürün kimliği → reyon.</summary>
    public Dictionary<long, string> Reyonlar { get; set; } = [];

    /// <summary>Ürün kimliği → tedarikçi kimliği.</summary>
    public Dictionary<long, long> UrunTedarikcileri { get; set; } = [];

    public List<MarkaModelKaydi> MarkaModelleri { get; set; } = [];
    public List<TanimKalemiKaydi> TanimKalemleri { get; set; } = [];

    /// <summary>Numara veren tanımlar (kod, belge, askı sayaçları).</summary>
    public List<Counter> SayacTanimlari { get; set; } = [];

    public List<FiyatSatiriKaydi> FiyatSatirlari { get; set; } = [];
    public List<IsKaydi> Isler { get; set; } = [];
    public List<Promotion> Promosyonlar { get; set; } = [];
}

/// <summary>Ürünün ek birimi (koli, paket...) ve çarpanı.</summary>
public sealed class UrunBirimKaydi
{
    public long UrunId { get; set; }
    public ProductUnit Birim { get; set; } = new();
}

public sealed class YardimciBarkodKaydi
{
    public long UrunId { get; set; }
    public AuxBarcode Barkod { get; set; } = new();
}

/// <summary>Aktarılan marka-model (taşıt modeli ya da ürün markası ve modeli).</summary>
public sealed class MarkaModelKaydi
{
    public bool Tasit { get; set; }
    public string Marka { get; set; } = "";
    public string Model { get; set; } = "";
    public string Kod { get; set; } = "";
}

/// <summary>Aktarılan tanım kalemi: türü, kodu ve adı.</summary>
public sealed class TanimKalemiKaydi
{
    public string Tur { get; set; } = "";
    public string Kod { get; set; } = "";
    public string Ad { get; set; } = "";
}

/// <summary>
/// Fiyat listesinde bir ürünün satırı: sabit fiyat ("net") ya da formül ("formul"); en az miktarı
/// dolu satır bir kademedir, tarihleri dolu satır yalnız o aralıkta geçerlidir.
/// </summary>
public sealed class FiyatSatiriKaydi
{
    public string Uid { get; set; } = "";
    public long ListeId { get; set; }
    public long UrunId { get; set; }
    public string Tur { get; set; } = "net";
    public string Deger { get; set; } = "";
    public string Formul { get; set; } = "";
    public string MinMiktar { get; set; } = "";
    public string Baslangic { get; set; } = "";
    public string Bitis { get; set; } = "";
    public string KarsilastirmaFiyati { get; set; } = "";
    public int ParaKodu { get; set; }
}

/// <summary>Arka plan işi: 0 sırada, 1 çalışıyor, 2 bitti, 3 başarısız.</summary>
public sealed class IsKaydi
{
    public string Uid { get; set; } = "";
    public long KullaniciId { get; set; }
    public int Durum { get; set; }
    public long Yapilan { get; set; }
    public long Toplam { get; set; }
    public string SonucJson { get; set; } = "";
    public string Hata { get; set; } = "";
}
