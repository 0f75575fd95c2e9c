/*
 * UrunDetayServisi: the product card's detail tabs. Extra units (a unit name once per card, a
 * positive multiplier, an optional barcode no other card uses), extra barcodes, and images (an
 * uploaded file's address, listed in their sort order, which GorselSirala rewrites). FiyatDokumu is
 * the card's price breakdown: the card's own prices, then every row the saved price lists hold for
 * it with the price it gives. BarkodHavuzuSorgula looks a barcode up in the pool of the firm's
 * saved cards (every barcode they carry) and answers with the card's name, brand, category, VAT
 * rate and unit. Every change leaves an audit entry.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class UrunDetayHizmeti(Depo depo) : UrunDetayServisi.UrunDetayServisiBase
{
    public override Task<ProductUnitListResponse> BirimListele(ProductUnitListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var p = UrunHizmeti.Bul(v, request.ProductUid);
            return new ProductUnitListResponse { Units = { v.UrunBirimleri.Where(b => b.UrunId == p.Id).Select(b => b.Birim.Clone()) } };
        }));

    /// <summary>Boş uid yeni birim ekler, dolu uid o birimi günceller.</summary>
    public override Task<ProductUnitSaveResponse> BirimKaydet(ProductUnitSaveRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        var denetim = new AlanDenetimi().Dolu("unit", request.Unit);
        if (Tutar.Oku(request.Multiply) is not > 0)
            denetim.Ekle("multiply", AlanDenetimi.Gecersiz, "Çarpan sıfırdan büyük bir sayı olmalı (1234.56).");
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var p = UrunHizmeti.Bul(v, request.ProductUid);
            var kayit = request.Uid.Length == 0 ? null
                : v.UrunBirimleri.FirstOrDefault(b => b.UrunId == p.Id && b.Birim.Uid == request.Uid) ?? throw Hata.Yok("Birim");
            var birim = request.Unit.Trim();
            if (v.UrunBirimleri.Any(b => b != kayit && b.UrunId == p.Id && string.Equals(b.Birim.Unit, birim, StringComparison.OrdinalIgnoreCase)))
                throw Hata.Var($"'{birim}' birimi");
            var barkod = request.Barcode.Trim();
            if (barkod.Length > 0 && kayit?.Birim.Barcode != barkod && UrunHizmeti.BarkodSahibi(v, barkod) is not null)
                throw Hata.Var($"'{barkod}' barkodlu ürün");
            var eski = kayit?.Birim.Clone();
            kayit ??= new UrunBirimKaydi { UrunId = p.Id, Birim = new ProductUnit { Uid = Guid.NewGuid().ToString() } };
            if (!v.UrunBirimleri.Contains(kayit)) v.UrunBirimleri.Add(kayit);
            kayit.Birim.Unit = birim;
            kayit.Birim.Multiply = Tutar.Oku(request.Multiply)!.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            kayit.Birim.Barcode = barkod;
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "ProductUnit", kayit.Birim.Uid, eski, kayit.Birim);
            return new ProductUnitSaveResponse { Unit = kayit.Birim.Clone() };
        }));
    }

    public override Task<UrunDetayBosYanit> BirimSil(UrunDetayUidRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        return Task.FromResult(depo.Yaz(v =>
        {
            var kayit = v.UrunBirimleri.FirstOrDefault(b => b.Birim.Uid == request.Uid) ?? throw Hata.Yok("Birim");
            v.UrunBirimleri.Remove(kayit);
            Denetim.Yaz(v, context, Denetim.Silme, "ProductUnit", kayit.Birim.Uid, kayit.Birim, null);
            return new UrunDetayBosYanit();
        }));
    }

    public override Task<AuxBarcodeListResponse> YardimciBarkodListele(ProductUnitListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var p = UrunHizmeti.Bul(v, request.ProductUid);
            return new AuxBarcodeListResponse { Barcodes = { v.YardimciBarkodlar.Where(b => b.UrunId == p.Id).Select(b => b.Barkod.Clone()) } };
        }));

    public override Task<AuxBarcodeAddResponse> YardimciBarkodEkle(AuxBarcodeAddRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        new AlanDenetimi().Dolu("barcode", request.Barcode).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var p = UrunHizmeti.Bul(v, request.ProductUid);
            var barkod = request.Barcode.Trim();
            if (UrunHizmeti.BarkodSahibi(v, barkod) is not null) throw Hata.Var($"'{barkod}' barkodlu ürün");
            var kayit = new YardimciBarkodKaydi { UrunId = p.Id, Barkod = new AuxBarcode { Uid = Guid.NewGuid().ToString(), Barcode = barkod } };
            v.YardimciBarkodlar.Add(kayit);
            Denetim.Yaz(v, context, Denetim.Ekleme, "AuxBarcode", kayit.Barkod.Uid, null, kayit.Barkod);
            return new AuxBarcodeAddResponse { Barcode = kayit.Barkod.Clone() };
        }));
    }

    public override Task<ProductImageListResponse> GorselListele(ProductImageListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var p = UrunHizmeti.Bul(v, request.ProductUid);
            return new ProductImageListResponse { Images = { v.UrunGorselleri.Where(g => g.ProductId == p.Id).OrderBy(g => g.SortOrder).Select(g => g.Clone()) } };
        }));

    /// <summary>Yeni görsel ürünün görsellerinin sonuna eklenir.</summary>
    public override Task<ProductImageSaveResponse> GorselEkle(ProductImageAddRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        new AlanDenetimi().Dolu("url", request.Url).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var p = UrunHizmeti.Bul(v, request.ProductUid);
            var gorseller = v.UrunGorselleri.Where(g => g.ProductId == p.Id).ToList();
            var gorsel = new ProductImage
            {
                Id = v.YeniId("urun_gorsel"),
                Uid = Guid.NewGuid().ToString(),
                ProductId = p.Id,
                Url = request.Url.Trim(),
                StorageKey = request.StorageKey,
                AltText = request.AltText,
                SortOrder = gorseller.Count == 0 ? 0 : gorseller.Max(g => g.SortOrder) + 1,
            };
            v.UrunGorselleri.Add(gorsel);
            Denetim.Yaz(v, context, Denetim.Ekleme, "ProductImage", gorsel.Uid, null, gorsel);
            return new ProductImageSaveResponse { Image = gorsel.Clone() };
        }));
    }

    public override Task<UrunDetayBosYanit> GorselSil(UrunDetayUidRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        return Task.FromResult(depo.Yaz(v =>
        {
            var gorsel = v.UrunGorselleri.FirstOrDefault(g => g.Uid == request.Uid) ?? throw Hata.Yok("Görsel");
            v.UrunGorselleri.Remove(gorsel);
            Denetim.Yaz(v, context, Denetim.Silme, "ProductImage", gorsel.Uid, gorsel, null);
            return new UrunDetayBosYanit();
        }));
    }

    /// <summary>Verilen uid'ler sırayla 0, 1, 2...; listede olmayan görseller onların ardından eski sırasıyla.</summary>
    public override Task<UrunDetayBosYanit> GorselSirala(ProductImageSortRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        return Task.FromResult(depo.Yaz(v =>
        {
            var p = UrunHizmeti.Bul(v, request.ProductUid);
            var sira = 0;
            foreach (var g in v.UrunGorselleri.Where(g => g.ProductId == p.Id)
                         .OrderBy(g => request.Uids.IndexOf(g.Uid) is var i and >= 0 ? i : int.MaxValue).ThenBy(g => g.SortOrder).ToList())
            {
                var eski = g.Clone();
                g.SortOrder = sira++;
                Denetim.Yaz(v, context, Denetim.Guncelleme, "ProductImage", g.Uid, eski, g);
            }
            return new UrunDetayBosYanit();
        }));
    }

    /// <summary>Kartın fiyatları (kapsam 0) ve fiyat listelerindeki satırları (kapsam 1), bugünkü fiyatlarıyla.</summary>
    public override Task<ProductPriceRowListResponse> FiyatDokumu(ProductPriceRowListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var p = UrunHizmeti.Bul(v, request.ProductUid);
            var yanit = new ProductPriceRowListResponse
            {
                Rows =
                {
                    new ProductPriceRow
                    {
                        Scope = 0, ScopeName = "Kart", CurCode = p.CurCode, PurchasePrice = p.PurchasePrice,
                        SalePrice = p.SalePrice, Formula = p.HasSaleFormula ? p.SaleFormula : "",
                    },
                },
            };
            foreach (var s in v.FiyatSatirlari.Where(s => s.UrunId == p.Id).OrderBy(s => s.ListeId).ThenBy(Fiyatlama.Esik))
            {
                string fiyat;
                try { fiyat = Tutar.Yaz(Fiyatlama.SatirFiyati(s, p)); }
                catch (FormatException) { fiyat = ""; }
                yanit.Rows.Add(new ProductPriceRow
                {
                    Scope = 1, ScopeName = "Fiyat listesi", ListName = v.FiyatListeleri.FirstOrDefault(l => l.Id == s.ListeId)?.Name ?? "",
                    CurCode = s.ParaKodu != 0 ? s.ParaKodu : p.CurCode, SalePrice = fiyat, MinQuantity = s.MinMiktar,
                    Formula = s.Tur == "formul" ? s.Formul : "", ValidFrom = s.Baslangic, ValidTo = s.Bitis,
                    CompareAtPrice = s.KarsilastirmaFiyati,
                });
            }
            return yanit;
        }));

    /// <summary>Havuz, firmanın kayıtlı kartlarıdır; bulunamayan barkodda Found false.</summary>
    public override Task<BarcodePoolLookupResponse> BarkodHavuzuSorgula(BarcodePoolLookupRequest request, ServerCallContext context)
    {
        new AlanDenetimi().Dolu("barcode", request.Barcode).Denetle();
        return Task.FromResult(depo.Oku(v =>
        {
            if (UrunHizmeti.BarkodSahibi(v, request.Barcode.Trim()) is not { } id || v.Urunler.FirstOrDefault(p => p.Id == id) is not { } p)
                return new BarcodePoolLookupResponse();
            return new BarcodePoolLookupResponse
            {
                Found = true,
                ProductName = p.Name,
                Brand = p.BrandName,
                StockGroup = v.Kategoriler.FirstOrDefault(k => k.Id == p.CategoryId)?.Name ?? "",
                VatRate = p.VatRate,
                Unit = p.Unit,
                RecordStatus = p.Status ? 1 : 0,
            };
        }));
    }
}
