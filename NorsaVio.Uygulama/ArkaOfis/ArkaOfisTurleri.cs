/*
 * The value sets of the back-office lists and forms. The screens cast a selector's index straight
 * to UrunDurumSuzgeci, KategoriDurumSuzgeci, StokFisAramaAlani, KdvGorunumu, FiyatTopluKapsami,
 * FiyatTopluIslemi and FiyatSatirDurumu, so their order follows the options shown.
 */
namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Ürün listesinin durum süzgeci.</summary>
public enum UrunDurumSuzgeci
{
    Hepsi,
    Aktif,
    Pasif,
}

/// <summary>Kategori listesinin durum süzgeci.</summary>
public enum KategoriDurumSuzgeci
{
    Hepsi,
    Aktif,
    Pasif,
}

/// <summary>Ekstre satırının belgesinin hangi servisle silineceği.</summary>
public enum HareketSilmeTuru
{
    /// <summary>Ekstreden silinemez.</summary>
    Yok,
    /// <summary>Tahsilat/ödeme belgesi.</summary>
    Odeme,
    /// <summary>Kasa/banka dekontu.</summary>
    Dekont,
}

/// <summary>Okutulan metnin stok fişinde/sayımda arandığı alan.</summary>
public enum StokFisAramaAlani
{
    Barkod,
    UrunKodu,
    UreticiKodu,
}

/// <summary>Fiyat çalışma sayfasında liste fiyatının KDV gösterimi.</summary>
public enum KdvGorunumu
{
    Orijinal,
    Dahil,
    Haric,
}

/// <summary>Toplu fiyat işleminin kapsadığı ürünler.</summary>
public enum FiyatTopluKapsami
{
    Tumu,
    Kategori,
    Secili,
}

/// <summary>Toplu fiyat işleminin türü.</summary>
public enum FiyatTopluIslemi
{
    Formul,
    Sabitle,
    Miras,
}

/// <summary>Fiyat listesi satırının durumu.</summary>
public enum FiyatSatirDurumu
{
    /// <summary>Listede satır yok; fiyat kalıtılır.</summary>
    Miras,
    /// <summary>Satır formülle hesaplanır.</summary>
    Formul,
    /// <summary>Satırda sabit fiyat var.</summary>
    Ozel,
}
