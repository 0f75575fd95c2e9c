/*
 * Holds one row of the product list: init-only fields taken from a product summary, plus computed
 * texts for card type, status and VAT. It also computes the shortage below the critical level and
 * the stock value at purchase and at sale price. A missing stock figure counts as zero in every
 * computed amount.
 */
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Ürün listesinin tek satırı.</summary>
public sealed record UrunListeSatiri
{
    public required string Uid { get; init; }

    public required UrunOzeti Ozet { get; init; }

    public long Id { get; init; }

    public int KartTipi { get; init; }

    public string Kod { get; init; } = "";

    public string Ad { get; init; } = "";

    public string Barkod { get; init; } = "";

    public long KategoriId { get; init; }

    public string Kategori { get; init; } = "";

    public string Marka { get; init; } = "";

    public string Model { get; init; } = "";

    public string UreticiKodu { get; init; } = "";

    public string UretimYeri { get; init; } = "";

    public string Birim { get; init; } = "";

    public int KdvDepartmani { get; init; }

    public string KdvDepartmanAdi { get; init; } = "";

    public decimal SatisFiyati { get; init; }

    public decimal AlisFiyati { get; init; }

    public string Doviz { get; init; } = "";

    /// <summary>
    /// KdvDahil and Aktif default to true when the initializer does not set them.
    /// </summary>
    public bool KdvDahil { get; init; } = true;

    public decimal KritikSeviye { get; init; }

    public bool Aktif { get; init; } = true;

    public DateTime? Olusturma { get; init; }

    public DateTime? Duzeltme { get; init; }

    /// <summary>
    /// A null value means no stock figure. For example, with KritikSeviye 10 and Mevcut 4,
    /// KritikMiktar is 6. It is null when Mevcut is 12 or when KritikSeviye is 0.
    /// </summary>
    public decimal? Mevcut { get; init; }

    /// <summary>
    /// Departmansız ürünün liste renginde belirtilmesi.
    /// </summary>
    public bool Departmansiz => KdvDepartmani <= 0;

    /// <summary>
    /// The name comes from UrunListesi.KartTipiAdi for the stored code.
    /// </summary>
    public string KartTipiAdi => UrunListesi.KartTipiAdi(KartTipi);

    public string DurumAdi => Aktif ? "Aktif" : "Pasif";

    public string KdvDurumu => KdvDahil ? "Dahil" : "Hariç";

    /// <summary>Eksik kalan miktar: kritik miktar ile mevcut miktar farkı. Mevcut yoksa sıfır sayılır.</summary>
    public decimal? KritikMiktar =>
        KritikSeviye > 0 && (Mevcut ?? 0) < KritikSeviye ? KritikSeviye - (Mevcut ?? 0) : null;

    /// <summary>
    /// For example, 5 in stock at a purchase price of 10 gives 50. A null stock gives 0, and
    /// SatisTutari below works the same way.
    /// </summary>
    public decimal AlisTutari => (Mevcut ?? 0) * AlisFiyati;

    public decimal SatisTutari => (Mevcut ?? 0) * SatisFiyati;
}
