/*
 * UrunServisi: product cards. Olustur saves a product card (card type 0) from its input after
 * checking the required fields, the unique code and barcode (against every card's barcode, extra
 * unit barcodes and extra barcodes), and the category and VAT department it names; the point-of-sale
 * price is the VAT-inclusive sale price. Guncelle rewrites a card from the same input, Sil removes a
 * card that no document names, with its units, barcodes, images and price-list rows. Getir and
 * BarkodlaBul find one card (by a unit barcode with that unit's multiplier). Listele, SetListele and
 * MtoListele page through the saved cards of their card types with the status, text, category and
 * brand filters; Ara is the back office's search: text, status, card types and a category with its
 * sub-categories. TopluEkle and TopluGuncelle are the spreadsheet imports: one result per row
 * (created, skipped when the match field finds a card, updated, or error with the reason). The list
 * imports (*Aktar) stand in UrunHizmeti.Aktarim.cs. Every card change leaves an audit entry.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed partial class UrunHizmeti(Depo depo) : UrunServisi.UrunServisiBase
{
    /// <summary>Kart tipleri: 0 ürün, 1 hizmet, 3 varyantlı, 4 varyant, 5 set, 6 siparişe üretim.</summary>
    private static readonly int[] UrunTipleri = [0, 3, 4], SetTipleri = [5], MtoTipleri = [6];

    public override Task<ProductListResponse> Listele(ProductListRequest request, ServerCallContext context) =>
        Task.FromResult(Sayfala(request, UrunTipleri));

    public override Task<ProductListResponse> SetListele(ProductListRequest request, ServerCallContext context) =>
        Task.FromResult(Sayfala(request, SetTipleri));

    public override Task<ProductListResponse> MtoListele(ProductListRequest request, ServerCallContext context) =>
        Task.FromResult(Sayfala(request, MtoTipleri));

    /// <summary>Durum 1 aktif, 2 pasif, diğerleri hepsi; kategori uid'i alt kategorileriyle süzer.</summary>
    public override Task<ProductListResponse> Ara(ProductSearchRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var tipler = request.CardTypes.Count > 0 ? request.CardTypes.ToArray()
                : request.HasCardType ? [request.CardType] : null;
            var kategoriler = request.KategoriUid.Length == 0 ? null
                : AltKategoriler(v, v.Kategoriler.FirstOrDefault(k => k.Uid == request.KategoriUid)?.Id ?? -1);
            var uyan = v.Urunler.Where(p =>
                    (tipler is null || tipler.Contains(p.CardType))
                    && (request.Status switch { 1 => p.Status, 2 => !p.Status, _ => true })
                    && (kategoriler is null || p.HasCategoryId && kategoriler.Contains(p.CategoryId))
                    && Metin.Icerir(request.Aranan, p.Name, p.Code, p.Barcode, p.BrandName, p.MfrCode))
                .ToList();
            return new ProductListResponse
            {
                Products = { Sayfa.Al(uyan, request.Page, request.PageSize > 0 ? request.PageSize : request.Limit).Select(p => p.Clone()) },
                Total = uyan.Count,
            };
        }));

    public override Task<ProductGetResponse> Getir(ProductGetRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new ProductGetResponse { Product = Bul(v, request.Uid).Clone() }));

    /// <summary>Kartın barkodu çarpan 1, ek birim barkodu o birim ve çarpanıyla, yardımcı barkod çarpan 1.</summary>
    public override Task<ProductBarcodeResponse> BarkodlaBul(ProductBarcodeRequest request, ServerCallContext context)
    {
        new AlanDenetimi().Dolu("barcode", request.Barcode).Denetle();
        var barkod = request.Barcode.Trim();
        return Task.FromResult(depo.Oku(v =>
        {
            if (v.Urunler.FirstOrDefault(p => p.HasBarcode && p.Barcode == barkod) is { } kart)
                return new ProductBarcodeResponse { Product = kart.Clone(), Unit = kart.Unit, Multiply = "1", Matched = "barcode" };
            if (v.UrunBirimleri.FirstOrDefault(b => b.Birim.Barcode == barkod) is { } birim
                && v.Urunler.FirstOrDefault(p => p.Id == birim.UrunId) is { } birimli)
                return new ProductBarcodeResponse { Product = birimli.Clone(), Unit = birim.Birim.Unit, Multiply = birim.Birim.Multiply, Matched = "unit" };
            if (v.YardimciBarkodlar.FirstOrDefault(b => b.Barkod.Barcode == barkod) is { } ek
                && v.Urunler.FirstOrDefault(p => p.Id == ek.UrunId) is { } ekli)
                return new ProductBarcodeResponse { Product = ekli.Clone(), Unit = ekli.Unit, Multiply = "1", Matched = "aux" };
            throw Hata.Yok($"'{barkod}' barkodlu ürün");
        }));
    }

    public override Task<ProductSaveResponse> Olustur(ProductCardCreateRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        return Task.FromResult(depo.Yaz(v => new ProductSaveResponse { Product = KartYaz(v, request.Input, 0, context, null).Clone() }));
    }

    public override Task<ProductSaveResponse> Guncelle(ProductCardUpdateRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        return Task.FromResult(depo.Yaz(v =>
        {
            var eski = Bul(v, request.Uid);
            return new ProductSaveResponse { Product = KartYaz(v, request.Input, eski.CardType, context, eski).Clone() };
        }));
    }

    /// <summary>Satışta ya da stok hareketinde geçen kart silinmez (FailedPrecondition); silinen kartın bağlı kayıtları da gider.</summary>
    public override Task<ProductDeleteResponse> Sil(ProductDeleteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.delete");
        return Task.FromResult(depo.Yaz(v =>
        {
            var p = Bul(v, request.Uid);
            if (v.Faturalar.Any(f => f.Fatura.Lines.Any(s => s.ProductId == p.Id)) || Defter.StokHareketleri(v).Any(h => h.UrunId == p.Id))
                throw new RpcException(new Status(StatusCode.FailedPrecondition, $"'{p.Code}' kodlu ürün belgelerde geçtiği için silinemez."));
            Onay.Iste(v, context, Onay.KartSilme);
            v.Urunler.Remove(p);
            v.UrunBirimleri.RemoveAll(b => b.UrunId == p.Id);
            v.YardimciBarkodlar.RemoveAll(b => b.UrunId == p.Id);
            v.UrunGorselleri.RemoveAll(g => g.ProductId == p.Id);
            v.FiyatSatirlari.RemoveAll(s => s.UrunId == p.Id);
            v.HizliTuslar.RemoveAll(t => t.ProductId == p.Id);
            v.Reyonlar.Remove(p.Id);
            v.UrunTedarikcileri.Remove(p.Id);
            Denetim.Yaz(v, context, Denetim.Silme, "Product", p.Uid, p, null);
            return new ProductDeleteResponse();
        }));
    }

    /// <summary>Eşleşme alanı (barkod, kod, üretici kodu) kayıtlı bir kartı bulan satır atlanır.</summary>
    public override Task<CardImportResponse> TopluEkle(ProductImportRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        var alan = request.Options?.MatchField is { Length: > 0 } a ? a : "barcode";
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
        {
            var g = r.Input ?? new ProductCardInput();
            sonuc.Code = g.Code.Trim();
            if (EslesmeDegeri(g, alan) is { Length: > 0 } deger && UrunBul(v, alan, deger) is not null)
            {
                sonuc.Outcome = "skipped";
                return;
            }
            KartYaz(v, g, 0, context, null);
            sonuc.Outcome = "created";
        })));
    }

    /// <summary>Satır eşleşme alanıyla bir karta bağlanır; dolu alanları kartı değiştirir.</summary>
    public override Task<CardImportResponse> TopluGuncelle(ProductUpdateImportRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        var alan = request.Options?.MatchField is { Length: > 0 } a ? a : "code";
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
        {
            sonuc.Code = r.MatchValue;
            var p = UrunBul(v, alan, r.MatchValue) ?? throw Hata.Yok($"'{r.MatchValue}' ile eşleşen ürün");
            var g = Girdi(p);
            if (r.HasNewCode) g.Code = r.NewCode;
            if (r.HasNewBarcode) g.Barcode = r.NewBarcode;
            if (r.HasNewMfrCode) g.MfrCode = r.NewMfrCode;
            if (r.HasNewImageUrl) g.MainImageUrl = r.NewImageUrl;
            if (r.HasName) g.Name = r.Name;
            if (r.HasCategoryId) g.CategoryId = r.CategoryId;
            if (r.HasUnit) g.Unit = r.Unit;
            if (r.HasVatDepartment) g.VatDepartment = r.VatDepartment;
            if (r.HasVatRate) g.VatRate = r.VatRate;
            if (r.HasPurchasePrice) g.PurchasePrice = r.PurchasePrice;
            if (r.HasSalePrice) g.SalePrice = r.SalePrice;
            if (r.HasPriceVatIncluded) g.PriceVatIncluded = r.PriceVatIncluded;
            if (r.HasBrandName) g.BrandName = r.BrandName;
            if (r.HasModelName) g.ModelName = r.ModelName;
            if (r.HasProductionLocation) g.ProductionLocation = r.ProductionLocation;
            if (r.HasDescription) g.Description = r.Description;
            sonuc.Code = KartYaz(v, g, p.CardType, context, p).Code;
            sonuc.Outcome = "updated";
        })));
    }

    /// <summary>
    /// Kartı girdiden yazar: <paramref name="eski"/> null ise yeni kart ekler, değilse onun kimliğini,
    /// türünü ve oluşturma bilgisini koruyarak yerine yazar. Her ihlal RpcException'dır.
    /// </summary>
    public static Product KartYaz(Veri v, ProductCardInput? g, int kartTipi, ServerCallContext baglam, Product? eski)
    {
        new AlanDenetimi().Var("input", g is not null).Denetle();
        var denetim = new AlanDenetimi().Dolu("input.code", g!.Code).Dolu("input.name", g.Name);
        var satis = Fiyat(denetim, "input.sale_price", g.HasSalePrice ? g.SalePrice : "");
        var alis = Fiyat(denetim, "input.purchase_price", g.HasPurchasePrice ? g.PurchasePrice : "");
        denetim.Denetle();

        var kod = g.Code.Trim();
        var barkod = g.HasBarcode ? g.Barcode.Trim() : "";
        if (v.Urunler.Any(p => p != eski && string.Equals(p.Code, kod, StringComparison.OrdinalIgnoreCase)))
            throw Hata.Var($"'{kod}' kodlu ürün");
        if (barkod.Length > 0 && BarkodSahibi(v, barkod) is { } sahip && sahip != eski?.Id)
            throw Hata.Var($"'{barkod}' barkodlu ürün");
        if (g.CategoryId != 0 && v.Kategoriler.All(k => k.Id != g.CategoryId))
            new AlanDenetimi().Ekle("input.category_id", AlanDenetimi.Gecersiz, "Kategori bulunamadı.").Denetle();
        var kdv = g.HasVatDepartment ? v.KdvDepartmanlari.FirstOrDefault(d => d.Id == g.VatDepartment) : null;
        if (g.HasVatDepartment && kdv is null)
            new AlanDenetimi().Ekle("input.vat_department", AlanDenetimi.Gecersiz, "KDV departmanı bulunamadı.").Denetle();

        // The VAT rate comes from the request, else from the VAT department it names.
        double oran = g.HasVatRate ? g.VatRate : kdv?.VatRate ?? 0;
        var k = Yetki.Cagiran(baglam).Kullanici;
        var p = new Product
        {
            Uid = eski?.Uid ?? Guid.NewGuid().ToString(),
            Id = eski?.Id ?? v.YeniId("urun"),
            StoreId = eski?.StoreId ?? (k.HasStoreId ? k.StoreId : 0),
            CardType = kartTipi,
            Code = kod,
            Name = g.Name.Trim(),
            Status = g.Status,
            SortOrder = g.SortOrder,
            IsScale = g.IsScale,
            Weight = g.Weight,
            TrackMethod = g.TrackMethod,
            IsGoNegative = g.IsGoNegative,
            IsMadeToOrder = g.IsMadeToOrder,
            CurCode = g.CurCode,
            VatRate = oran,
            CollectionIds = { g.CollectionIds },
            AttributesJson = g.AttributesJson,
            GroupsJson = g.GroupsJson,
            ContentsJson = g.ContentsJson,
            UrlsJson = g.UrlsJson,
            TextsJson = g.TextsJson,
            CreatedAt = eski?.CreatedAt ?? Timestamp.FromDateTime(DateTime.UtcNow),
            CreatedBy = eski?.CreatedBy ?? k.Id,
            ProductionLeadDays = g.ProductionLeadDays,
            PriceApprovalRequired = g.PriceApprovalRequired,
            PurchasePrice = Tutar.Yaz(alis),
            PurchaseCost = eski?.PurchaseCost ?? Tutar.Yaz(alis),
            SalePrice = Tutar.Yaz(satis),
            PriceVatIncluded = g.PriceVatIncluded,
            PosPrice = Tutar.Yaz(g.PriceVatIncluded ? satis : satis * (1 + (decimal)oran / 100)),
            ParametersJson = g.ParametersJson,
            WarrantyMonths = g.WarrantyMonths,
            MinStock = g.MinStock,
        };
        if (eski is not null)
        {
            p.UpdatedAt = Timestamp.FromDateTime(DateTime.UtcNow);
            p.UpdatedBy = k.Id;
        }
        if (g.CategoryId != 0) p.CategoryId = g.CategoryId;
        if (g.HasParentId) p.ParentId = g.ParentId;
        if (kdv is not null) p.VatDepartment = (int)kdv.Id;
        if (barkod.Length > 0) p.Barcode = barkod;
        if (g.HasUnit) p.Unit = g.Unit;
        if (g.HasSubtitle) p.Subtitle = g.Subtitle;
        if (g.HasDescription) p.Description = g.Description;
        if (g.HasHandle) p.Handle = g.Handle;
        if (g.HasMainImageUrl) p.MainImageUrl = g.MainImageUrl;
        if (g.HasSubCode) p.SubCode = g.SubCode;
        if (g.HasMfrCode) p.MfrCode = g.MfrCode;
        if (g.HasProductionLocation) p.ProductionLocation = g.ProductionLocation;
        if (g.HasBrandName) p.BrandName = g.BrandName;
        if (g.HasModelName) p.ModelName = g.ModelName;
        if (g.HasPurchaseFormula) p.PurchaseFormula = g.PurchaseFormula;
        if (g.HasSaleFormula) p.SaleFormula = g.SaleFormula;
        if (g.HasMedical) p.Medical = g.Medical;
        if (g.HasMetaTitle) p.MetaTitle = g.MetaTitle;
        if (g.HasMetaDescription) p.MetaDescription = g.MetaDescription;
        if (eski is null) v.Urunler.Add(p);
        else v.Urunler[v.Urunler.IndexOf(eski)] = p;
        Denetim.Yaz(v, baglam, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "Product", p.Uid, eski, p);
        return p;
    }

    /// <summary>Kartın kendi değerlerinden girdisi (güncelleme satırları bunun üstüne yazar).</summary>
    private static ProductCardInput Girdi(Product p)
    {
        var g = new ProductCardInput
        {
            CategoryId = p.CategoryId, Code = p.Code, Name = p.Name, Status = p.Status, SortOrder = p.SortOrder,
            IsScale = p.IsScale, Weight = p.Weight, TrackMethod = p.TrackMethod, IsGoNegative = p.IsGoNegative,
            IsMadeToOrder = p.IsMadeToOrder, CurCode = p.CurCode, PurchasePrice = p.PurchasePrice, SalePrice = p.SalePrice,
            PriceVatIncluded = p.PriceVatIncluded, VatRate = p.VatRate, CollectionIds = { p.CollectionIds },
            AttributesJson = p.AttributesJson, ContentsJson = p.ContentsJson, GroupsJson = p.GroupsJson,
            UrlsJson = p.UrlsJson, TextsJson = p.TextsJson, ProductionLeadDays = p.ProductionLeadDays,
            PriceApprovalRequired = p.PriceApprovalRequired, ParametersJson = p.ParametersJson,
            WarrantyMonths = p.WarrantyMonths, MinStock = p.MinStock,
        };
        if (p.HasParentId) g.ParentId = p.ParentId;
        if (p.HasVatDepartment) g.VatDepartment = p.VatDepartment;
        if (p.HasBarcode) g.Barcode = p.Barcode;
        if (p.HasUnit) g.Unit = p.Unit;
        if (p.HasSubtitle) g.Subtitle = p.Subtitle;
        if (p.HasDescription) g.Description = p.Description;
        if (p.HasHandle) g.Handle = p.Handle;
        if (p.HasMainImageUrl) g.MainImageUrl = p.MainImageUrl;
        if (p.HasSubCode) g.SubCode = p.SubCode;
        if (p.HasMfrCode) g.MfrCode = p.MfrCode;
        if (p.HasProductionLocation) g.ProductionLocation = p.ProductionLocation;
        if (p.HasBrandName) g.BrandName = p.BrandName;
        if (p.HasModelName) g.ModelName = p.ModelName;
        if (p.HasPurchaseFormula) g.PurchaseFormula = p.PurchaseFormula;
        if (p.HasSaleFormula) g.SaleFormula = p.SaleFormula;
        if (p.HasMedical) g.Medical = p.Medical;
        if (p.HasMetaTitle) g.MetaTitle = p.MetaTitle;
        if (p.HasMetaDescription) g.MetaDescription = p.MetaDescription;
        return g;
    }

    /// <summary>Uid'i verilen kart; yoksa NotFound.</summary>
    public static Product Bul(Veri v, string uid) =>
        v.Urunler.FirstOrDefault(p => p.Uid == uid) ?? throw Hata.Yok("Ürün");

    /// <summary>Barkodu kullanan kartın kimliği: kart barkodu, ek birim barkodu ya da yardımcı barkod.</summary>
    public static long? BarkodSahibi(Veri v, string barkod) =>
        v.Urunler.FirstOrDefault(p => p.HasBarcode && p.Barcode == barkod)?.Id
        ?? v.UrunBirimleri.FirstOrDefault(b => b.Birim.Barcode == barkod)?.UrunId
        ?? v.YardimciBarkodlar.FirstOrDefault(b => b.Barkod.Barcode == barkod)?.UrunId;

    /// <summary>Eşleşme alanına göre kart: barcode (her barkodu), mfr_code, yoksa kod.</summary>
    public static Product? UrunBul(Veri v, string alan, string deger)
    {
        deger = deger.Trim();
        if (deger.Length == 0) return null;
        return alan switch
        {
            "barcode" => BarkodSahibi(v, deger) is { } id ? v.Urunler.FirstOrDefault(p => p.Id == id) : null,
            "mfr_code" => v.Urunler.FirstOrDefault(p => string.Equals(p.MfrCode, deger, StringComparison.OrdinalIgnoreCase)),
            _ => v.Urunler.FirstOrDefault(p => string.Equals(p.Code, deger, StringComparison.OrdinalIgnoreCase)),
        };
    }

    private static string EslesmeDegeri(ProductCardInput g, string alan) => alan switch
    {
        "barcode" => g.Barcode,
        "mfr_code" => g.MfrCode,
        _ => g.Code,
    };

    /// <summary>
    /// Aktarım satırlarını sırayla işler; satırın RpcException'ı o satırın hata sonucudur, diğer
    /// satırlar işlenmeye devam eder.
    /// </summary>
    public static CardImportResponse Satirlar<T>(IEnumerable<T> satirlar, Action<T, CardImportRowResult> isle)
    {
        var yanit = new CardImportResponse();
        var i = 0;
        foreach (var satir in satirlar)
        {
            var sonuc = new CardImportRowResult { Index = i++ };
            try { isle(satir, sonuc); }
            catch (RpcException ex)
            {
                sonuc.Outcome = "error";
                sonuc.Error = ex.Status.Detail;
            }
            yanit.Results.Add(sonuc);
        }
        return yanit;
    }

    /// <summary>Kategori ve bütün alt kategorilerinin kimlikleri.</summary>
    public static HashSet<long> AltKategoriler(Veri v, long kok)
    {
        var kume = new HashSet<long> { kok };
        for (var eklendi = true; eklendi;)
            eklendi = v.Kategoriler.Where(k => k.HasParentId && kume.Contains(k.ParentId)).Aggregate(false, (e, k) => kume.Add(k.Id) | e);
        return kume;
    }

    /// <summary>Boş fiyat sıfırdır; çözülemeyen fiyat alan ihlalidir.</summary>
    private static decimal Fiyat(AlanDenetimi denetim, string alan, string ham)
    {
        if (Tutar.Oku(ham) is { } d) return d;
        denetim.Ekle(alan, AlanDenetimi.Gecersiz, $"{alan}: tutar 1234.56 biçiminde olmalı.");
        return 0;
    }

    private ProductListResponse Sayfala(ProductListRequest r, int[] tipler) => depo.Oku(v =>
    {
        var istenen = r.CardTypes.Count > 0 ? r.CardTypes.Intersect(tipler).ToArray() : tipler;
        var uyan = v.Urunler.Where(p =>
                istenen.Contains(p.CardType)
                && (r.Status switch { 1 => p.Status, 2 => !p.Status, _ => true })
                && (r.CategoryId == 0 || p.CategoryId == r.CategoryId)
                && (r.BrandName.Length == 0 || string.Equals(p.BrandName, r.BrandName, StringComparison.OrdinalIgnoreCase))
                && Metin.Icerir(r.Query, p.Name, p.Code, p.Barcode))
            .ToList();
        return new ProductListResponse
        {
            Products = { Sayfa.Al(uyan, r.Page, r.PageSize).Select(p => p.Clone()) },
            Total = uyan.Count,
        };
    });
}
