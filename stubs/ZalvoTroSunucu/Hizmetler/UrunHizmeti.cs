/*
 * UrunServisi: product cards. Olustur saves a product card (card type 0) from its input after
 * checking the required fields, the unique code and barcode, and the category and VAT department
 * it names; the point-of-sale price is the VAT-inclusive sale price. Listele, SetListele and
 * MtoListele page through the saved cards of their card types (products and variants, sets,
 * made-to-order) with the status, text, category and brand filters the request carries.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class UrunHizmeti(Depo depo) : UrunServisi.UrunServisiBase
{
    /// <summary>Kart tipleri: 0 ürün, 3 varyantlı, 4 varyant, 5 set, 6 siparişe üretim.</summary>
    private static readonly int[] UrunTipleri = [0, 3, 4], SetTipleri = [5], MtoTipleri = [6];

    public override Task<ProductListResponse> Listele(ProductListRequest request, ServerCallContext context) =>
        Task.FromResult(Sayfala(request, UrunTipleri));

    public override Task<ProductListResponse> SetListele(ProductListRequest request, ServerCallContext context) =>
        Task.FromResult(Sayfala(request, SetTipleri));

    public override Task<ProductListResponse> MtoListele(ProductListRequest request, ServerCallContext context) =>
        Task.FromResult(Sayfala(request, MtoTipleri));

    public override Task<ProductSaveResponse> Olustur(ProductCardCreateRequest request, ServerCallContext context)
    {
        var cagiran = Yetki.Iste(context, "product.write");
        var g = request.Input;
        var denetim = new AlanDenetimi().Var("input", g is not null);
        denetim.Denetle();
        denetim.Dolu("input.code", g!.Code).Dolu("input.name", g.Name);
        var satis = Fiyat(denetim, "input.sale_price", g.HasSalePrice ? g.SalePrice : "");
        var alis = Fiyat(denetim, "input.purchase_price", g.HasPurchasePrice ? g.PurchasePrice : "");
        denetim.Denetle();

        return Task.FromResult(depo.Yaz(v =>
        {
            if (v.Urunler.Any(p => string.Equals(p.Code, g.Code.Trim(), StringComparison.OrdinalIgnoreCase)))
                throw Hata.Var($"'{g.Code.Trim()}' kodlu ürün");
            if (g.HasBarcode && g.Barcode.Trim().Length > 0 && v.Urunler.Any(p => p.HasBarcode && p.Barcode == g.Barcode.Trim()))
                throw Hata.Var($"'{g.Barcode.Trim()}' barkodlu ürün");
            if (g.CategoryId != 0 && v.Kategoriler.All(k => k.Id != g.CategoryId))
                new AlanDenetimi().Ekle("input.category_id", AlanDenetimi.Gecersiz, "Kategori bulunamadı.").Denetle();
            var kdv = g.HasVatDepartment ? v.KdvDepartmanlari.FirstOrDefault(d => d.Id == g.VatDepartment) : null;
            if (g.HasVatDepartment && kdv is null)
                new AlanDenetimi().Ekle("input.vat_department", AlanDenetimi.Gecersiz, "KDV departmanı bulunamadı.").Denetle();

            // The VAT rate comes from the request, else from the VAT department it names.
            double oran = g.HasVatRate ? g.VatRate : kdv?.VatRate ?? 0;
            var p = new Product
            {
                Uid = Guid.NewGuid().ToString(),
                Id = v.YeniId("urun"),
                StoreId = cagiran.Kullanici.HasStoreId ? cagiran.Kullanici.StoreId : 0,
                CardType = 0,
                Code = g.Code.Trim(),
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
                CreatedAt = Timestamp.FromDateTime(DateTime.UtcNow),
                CreatedBy = cagiran.Kullanici.Id,
                ProductionLeadDays = g.ProductionLeadDays,
                PriceApprovalRequired = g.PriceApprovalRequired,
                PurchasePrice = Tutar.Yaz(alis),
                PurchaseCost = Tutar.Yaz(alis),
                SalePrice = Tutar.Yaz(satis),
                PriceVatIncluded = g.PriceVatIncluded,
                PosPrice = Tutar.Yaz(g.PriceVatIncluded ? satis : satis * (1 + (decimal)oran / 100)),
                ParametersJson = g.ParametersJson,
                WarrantyMonths = g.WarrantyMonths,
                MinStock = g.MinStock,
            };
            if (g.CategoryId != 0) p.CategoryId = g.CategoryId;
            if (g.HasParentId) p.ParentId = g.ParentId;
            if (kdv is not null) p.VatDepartment = (int)kdv.Id;
            if (g.HasBarcode && g.Barcode.Trim().Length > 0) p.Barcode = g.Barcode.Trim();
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
            v.Urunler.Add(p);
            return new ProductSaveResponse { Product = p.Clone() };
        }));
    }

    /// <summary>Boş fiyat sıfırdır; çözülemeyen fiyat alan ihlalidir.</summary>
    private static decimal Fiyat(AlanDenetimi denetim, string alan, string ham)
    {
        if (Tutar.Oku(ham) is { } d) return d;
        denetim.Ekle(alan, AlanDenetimi.Gecersiz, $"{alan}: tutar 1234.56 biçiminde olmalı.");
        return 0;
    }

    /// <summary>Durum 1 aktif, 2 pasif, diğerleri hepsi.</summary>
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
