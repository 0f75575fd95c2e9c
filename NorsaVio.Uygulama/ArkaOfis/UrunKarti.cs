/*
 * Converts between a server product record and an editable product card, and builds the update
 * request from that card. Coz fills the card from a Product, Bos creates an empty card, and Girdi
 * checks the card and turns it into a ProductCardInput. Girdi starts from TabanGirdi's copy of the
 * existing product, so fields the form never shows are sent back unchanged, and then writes the
 * edited fields over that copy. Mevcut ties the steps together: it decides whether there is a base
 * copy and whether prices are written.
 */
using System.Globalization;
using ZalvoTro.Sozlesme.V1;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Ürün kartı düzenleme ekranının düzenlenen kaydı. Düz alanlar UI'a aittir; <see cref="Mevcut"/>'un tutmadığı alanlar geri yazılırken tabandan korunur.</summary>
public sealed record UrunKarti
{
    /// <summary>Yeni kayıtta boş, düzenlemede seçilen ürün.</summary>
    public Product? Mevcut { get; init; }

    /// <summary>True ise alış/satış fiyatı gönderilir. False iken mevcut üründe fiyatlar tabandaki değerleriyle korunur.</summary>
    public bool FiyatYazilir { get; init; } = true;

    /// <summary>Fiyat alanlarının yazılıp yazılmayacağı; yeni kayıtta her zaman yazılır.</summary>
    public bool FiyatGirilir => FiyatYazilir || Mevcut is null;

    /// <summary>Sistem kodu.</summary>
    public string Uid { get; init; } = "";

    public required string Kod { get; init; }

    public required string Ad { get; init; }

    /// <summary>İlk barkod. Boşsa temizlenir.</summary>
    public string Barkod { get; init; } = "";

    /// <summary>
    /// Bos and Coz can leave this at 0 when no category is chosen or the product has none. Girdi
    /// then throws until a positive id is set.
    /// </summary>
    public required long KategoriId { get; init; }

    /// <summary>% olarak.</summary>
    public decimal KdvOrani { get; init; } = 20m;

    /// <summary>
    /// Girdi treats 0 or less as "no department" and clears the field instead of sending 0.
    /// </summary>
    public int KdvDepartmani { get; init; }

    public string Birim { get; init; } = "Adet";

    public decimal AlisFiyati { get; init; }

    public decimal SatisFiyati { get; init; }

    public bool FiyatKdvDahil { get; init; } = true;

    public bool Tartili { get; init; }

    public string Marka { get; init; } = "";

    public bool Aktif { get; init; } = true;

    public string Model { get; init; } = "";

    public string UreticiKodu { get; init; } = "";

    public string UretimYeri { get; init; } = "";

    public string Aciklama { get; init; } = "";

    public string GorselAdresi { get; init; } = "";

    public decimal KritikSeviye { get; init; }

    /// <summary>CurCode.</summary>
    public int DovizKodu { get; init; }

    /// <summary>
    /// This is false for a new card, because Mevcut is null. It is also false when the existing
    /// product's sale formula is absent or empty.
    /// </summary>
    public bool SatisFormullu => Mevcut is { HasSaleFormula: true, SaleFormula.Length: > 0 };

    public bool AlisFormullu => Mevcut is { HasPurchaseFormula: true, PurchaseFormula.Length: > 0 };

    public ProductCardInput Girdi()
    {
        if (string.IsNullOrWhiteSpace(Kod)) throw new ArgumentException("Ürün kodu boş olamaz.");
        if (string.IsNullOrWhiteSpace(Ad)) throw new ArgumentException("Ürün adı boş olamaz.");
        if (KategoriId <= 0) throw new ArgumentException("Kategori seçilmeli.");

        // For an existing product, starting from TabanGirdi keeps weights, JSON blobs, formulas,
        // collections and other unedited fields. For a new product, the request starts from an
        // empty message, and CurCode is set again further down.
        var girdi = Mevcut is null ? new ProductCardInput { CurCode = 0 } : TabanGirdi(Mevcut);

        girdi.CategoryId = KategoriId;
        girdi.Code = Kod.Trim();
        girdi.Name = Ad.Trim();
        girdi.Status = Aktif;
        // A blank unit falls back to "Adet", the same default Coz uses, so a card that is loaded
        // and saved unchanged keeps its unit.
        girdi.Unit = string.IsNullOrWhiteSpace(Birim) ? "Adet" : Birim.Trim();
        girdi.IsScale = Tartili;

        // When FiyatGirilir is false, the prices TabanGirdi copied from the existing product go
        // out unchanged, and the form's price values are ignored.
        if (FiyatGirilir)
        {
            // Each price is rounded with SepetHesap.Yuvarla and then converted to the message's
            // price form with Para.Yaz.
            girdi.PurchasePrice = Para.Yaz(SepetHesap.Yuvarla(AlisFiyati));
            girdi.SalePrice = Para.Yaz(SepetHesap.Yuvarla(SatisFiyati));
        }

        girdi.PriceVatIncluded = FiyatKdvDahil;
        // The percentage goes over as a double, so 20m becomes 20.0.
        girdi.VatRate = (double)KdvOrani;
        if (KdvDepartmani > 0) girdi.VatDepartment = KdvDepartmani;
        else girdi.ClearVatDepartment();

        // A blank barcode clears the field, so the request marks it as not set rather than sending
        // an empty value.
        if (!string.IsNullOrWhiteSpace(Barkod)) girdi.Barcode = Barkod.Trim();
        else girdi.ClearBarcode();

        // Whitespace-only text such as "  " counts as empty and clears the optional field. Any
        // other text is trimmed before it is written.
        Yaz(Marka, v => girdi.BrandName = v, girdi.ClearBrandName);
        Yaz(Model, v => girdi.ModelName = v, girdi.ClearModelName);
        Yaz(UreticiKodu, v => girdi.MfrCode = v, girdi.ClearMfrCode);
        Yaz(UretimYeri, v => girdi.ProductionLocation = v, girdi.ClearProductionLocation);
        Yaz(Aciklama, v => girdi.Description = v, girdi.ClearDescription);
        Yaz(GorselAdresi, v => girdi.MainImageUrl = v, girdi.ClearMainImageUrl);

        // With invariant culture the separator is always a dot, so 5.5m becomes "5.5" whatever the
        // UI culture is. Zero or a negative value sends an empty string. Coz parses with the same
        // culture, so the value survives a load and save.
        girdi.MinStock = KritikSeviye > 0m ? KritikSeviye.ToString(CultureInfo.InvariantCulture) : "";
        girdi.CurCode = DovizKodu;

        return girdi;
    }

    /// <summary>
    /// Uses the callbacks so that each optional string field is either set with a trimmed value or
    /// cleared, in one place.
    /// </summary>
    private static void Yaz(string deger, Action<string> yaz, Action temizle)
    {
        if (!string.IsNullOrWhiteSpace(deger)) yaz(deger.Trim());
        else temizle();
    }

    /// <summary>Korunan alanlar.</summary>
    public static ProductCardInput TabanGirdi(Product p)
    {
        ArgumentNullException.ThrowIfNull(p);

        // Plain fields are copied every time. CategoryId uses 0 when the product has no category.
        var girdi = new ProductCardInput
        {
            CategoryId = p.HasCategoryId ? p.CategoryId : 0,
            Code = p.Code,
            Name = p.Name,
            Status = p.Status,
            SortOrder = p.SortOrder,
            IsScale = p.IsScale,
            Weight = p.Weight,
            TrackMethod = p.TrackMethod,
            IsGoNegative = p.IsGoNegative,
            IsMadeToOrder = p.IsMadeToOrder,
            CurCode = p.CurCode,
            PurchasePrice = p.PurchasePrice,
            SalePrice = p.SalePrice,
            PriceVatIncluded = p.PriceVatIncluded,
            AttributesJson = p.AttributesJson,
            ContentsJson = p.ContentsJson,
            GroupsJson = p.GroupsJson,
            UrlsJson = p.UrlsJson,
            TextsJson = p.TextsJson,
            ParametersJson = p.ParametersJson,
            ProductionLeadDays = p.ProductionLeadDays,
            PriceApprovalRequired = p.PriceApprovalRequired,
            WarrantyMonths = p.WarrantyMonths,
            MinStock = p.MinStock
        };

        // Optional fields are copied only when present. A field the product lacks therefore stays
        // unset in the request and is not set to a default value.
        if (p.HasParentId) girdi.ParentId = p.ParentId;
        if (p.HasSubtitle) girdi.Subtitle = p.Subtitle;
        if (p.HasDescription) girdi.Description = p.Description;
        if (p.HasHandle) girdi.Handle = p.Handle;
        if (p.HasMainImageUrl) girdi.MainImageUrl = p.MainImageUrl;
        if (p.HasSubCode) girdi.SubCode = p.SubCode;
        if (p.HasUnit) girdi.Unit = p.Unit;
        if (p.HasPurchaseFormula) girdi.PurchaseFormula = p.PurchaseFormula;
        if (p.HasSaleFormula) girdi.SaleFormula = p.SaleFormula;
        if (p.HasBarcode) girdi.Barcode = p.Barcode;
        if (p.HasMedical) girdi.Medical = p.Medical;
        if (p.HasMfrCode) girdi.MfrCode = p.MfrCode;
        if (p.HasProductionLocation) girdi.ProductionLocation = p.ProductionLocation;
        if (p.HasBrandName) girdi.BrandName = p.BrandName;
        if (p.HasModelName) girdi.ModelName = p.ModelName;
        if (p.HasVatDepartment) girdi.VatDepartment = p.VatDepartment;
        if (p.HasVatRate) girdi.VatRate = p.VatRate;
        if (p.HasMetaTitle) girdi.MetaTitle = p.MetaTitle;
        if (p.HasMetaDescription) girdi.MetaDescription = p.MetaDescription;

        // CollectionIds is a repeated protobuf field whose property cannot be assigned, so its ids
        // are added to the list instead.
        girdi.CollectionIds.AddRange(p.CollectionIds);

        return girdi;
    }

    /// <summary>Düzenleme ekranı için — okunamayan kritik seviye 0 sayılır.</summary>
    public static UrunKarti Coz(Product p, bool fiyatYazilir)
    {
        ArgumentNullException.ThrowIfNull(p);

        // Missing optional fields become form defaults: VAT rate 20, unit "Adet", department 0 and
        // empty strings. Girdi later turns empty strings and department 0 back into cleared
        // fields.
        return new()
        {
            Mevcut = p,
            FiyatYazilir = fiyatYazilir,
            Uid = p.Uid,
            Kod = p.Code,
            Ad = p.Name,
            Barkod = p.HasBarcode ? p.Barcode : "",
            KategoriId = p.HasCategoryId ? p.CategoryId : 0,
            KdvOrani = p.HasVatRate ? (decimal)p.VatRate : 20m,
            KdvDepartmani = p.HasVatDepartment ? p.VatDepartment : 0,
            Birim = p.HasUnit && p.Unit.Length > 0 ? p.Unit : "Adet",
            AlisFiyati = Para.Oku(p.PurchasePrice),
            SatisFiyati = Para.Oku(p.SalePrice),
            FiyatKdvDahil = p.PriceVatIncluded,
            Tartili = p.IsScale,
            Marka = p.HasBrandName ? p.BrandName : "",
            Aktif = p.Status,
            Model = p.HasModelName ? p.ModelName : "",
            UreticiKodu = p.HasMfrCode ? p.MfrCode : "",
            UretimYeri = p.HasProductionLocation ? p.ProductionLocation : "",
            Aciklama = p.HasDescription ? p.Description : "",
            GorselAdresi = p.HasMainImageUrl ? p.MainImageUrl : "",
            KritikSeviye = decimal.TryParse(p.MinStock, NumberStyles.Number, CultureInfo.InvariantCulture, out var ks) ? ks : 0m,
            DovizKodu = p.CurCode
        };
    }

    /// <summary>
    /// Mevcut stays null, so FiyatGirilir is true and Girdi builds its request without a base copy.
    /// Kod and Ad are blank, so Girdi rejects the card until they are filled in.
    /// </summary>
    public static UrunKarti Bos(long kategoriId = 0) => new()
    {
        Kod = "",
        Ad = "",
        KategoriId = kategoriId
    };
}
