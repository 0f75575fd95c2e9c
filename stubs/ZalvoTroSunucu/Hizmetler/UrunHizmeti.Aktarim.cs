/*
 * UrunServisi's list imports, one result per row like the card imports. Stock and service cards are
 * created from their rows (a row whose match field finds a card is skipped; a stock card takes the
 * VAT department of its rate). Vehicle models, brand-models and definition items are added to their
 * lists (a repeat is skipped). A salesperson assignment points a customer at a personnel card.
 * Code, barcode, brand-supplier and shelf rows find their card by the match field (a service shelf
 * row by a service card's code) and change it: a new code, an extra barcode, the brand and supplier,
 * the shelf. Changes of cards and partners leave audit entries.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed partial class UrunHizmeti
{
    /// <summary>Hizmet kartının kart tipi.</summary>
    private const int Hizmet = 1;

    public override Task<CardImportResponse> StokKartiniAktar(CardImportStockRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        var alan = Alan(request.Options);
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
        {
            sonuc.Code = r.Code.Trim();
            if (UrunBul(v, alan, alan == "barcode" ? r.Barcode : r.Code) is not null)
            {
                sonuc.Outcome = "skipped";
                return;
            }
            var g = KartGirdisi(v, r.Code, r.Name, r.Unit, r.VatRate, r.PurchasePrice, r.SalePrice);
            if (r.Barcode.Trim().Length > 0) g.Barcode = r.Barcode;
            KartYaz(v, g, 0, context, null);
            sonuc.Outcome = "created";
        })));
    }

    public override Task<CardImportResponse> HizmetKartiniAktar(CardImportServiceRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
        {
            sonuc.Code = r.Code.Trim();
            if (UrunBul(v, "code", r.Code) is not null)
            {
                sonuc.Outcome = "skipped";
                return;
            }
            KartYaz(v, KartGirdisi(v, r.Code, r.Name, r.Unit, r.VatRate, "", r.SalePrice), Hizmet, context, null);
            sonuc.Outcome = "created";
        })));
    }

    public override Task<CardImportResponse> TasitModeliniAktar(CardImportVehicleModelRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "catalog.write");
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
            MarkaModelEkle(v, true, r.BrandName, r.ModelName, r.Code, sonuc))));
    }

    public override Task<CardImportResponse> MarkaModeliAktar(CardImportBrandModelRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "catalog.write");
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
            MarkaModelEkle(v, false, r.BrandName, r.ModelName, "", sonuc))));
    }

    /// <summary>Müşteri kartının sorumlu personeli satırdaki plasiyer olur.</summary>
    public override Task<CardImportResponse> PlasiyerAtamaAktar(CardImportSalesAssignmentRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.write");
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
        {
            sonuc.Code = r.PartnerCode.Trim();
            var musteri = v.Musteriler.FirstOrDefault(m => Ayni(m.Code, r.PartnerCode)) ?? throw Hata.Yok($"'{r.PartnerCode.Trim()}' kodlu müşteri");
            var plasiyer = v.Personeller.FirstOrDefault(m => Ayni(m.Code, r.SalespersonCode)) ?? throw Hata.Yok($"'{r.SalespersonCode.Trim()}' kodlu personel");
            var (eskiMusteri, eskiPlasiyer) = (musteri.Clone(), plasiyer.Clone());
            musteri.ResponsiblePersonnelId = plasiyer.Id;
            plasiyer.IsSalesperson = true;
            Denetim.Yaz(v, context, Denetim.Guncelleme, "Partner", musteri.Uid, eskiMusteri, musteri);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "Partner", plasiyer.Uid, eskiPlasiyer, plasiyer);
            sonuc.Outcome = "updated";
        })));
    }

    public override Task<CardImportResponse> TanimKalemiAktar(CardImportDefinitionItemRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "catalog.write");
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
        {
            new AlanDenetimi().Dolu("kind", r.Kind).Dolu("name", r.Name).Denetle();
            sonuc.Code = r.Code.Trim();
            if (v.TanimKalemleri.Any(t => Ayni(t.Tur, r.Kind) && (r.Code.Trim().Length > 0 ? Ayni(t.Kod, r.Code) : Ayni(t.Ad, r.Name))))
            {
                sonuc.Outcome = "skipped";
                return;
            }
            v.TanimKalemleri.Add(new TanimKalemiKaydi { Tur = r.Kind.Trim(), Kod = r.Code.Trim(), Ad = r.Name.Trim() });
            sonuc.Outcome = "created";
        })));
    }

    public override Task<CardImportResponse> StokKodlariniAktar(CardImportStockCodeRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        var alan = Alan(request.Options);
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
        {
            sonuc.Code = r.MatchValue;
            var p = Eslesen(v, alan, r.MatchValue, stok: true);
            var g = Girdi(p);
            g.Code = r.Code;
            sonuc.Code = KartYaz(v, g, p.CardType, context, p).Code;
            sonuc.Outcome = "updated";
        })));
    }

    /// <summary>Barkod kartın yardımcı barkodu olur; kartın zaten kullandığı barkod atlanır.</summary>
    public override Task<CardImportResponse> BarkodlariAktar(CardImportBarcodeRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        var alan = Alan(request.Options);
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
        {
            sonuc.Code = r.MatchValue;
            new AlanDenetimi().Dolu("barcode", r.Barcode).Denetle();
            var p = Eslesen(v, alan, r.MatchValue, stok: true);
            var barkod = r.Barcode.Trim();
            var sahip = BarkodSahibi(v, barkod);
            if (sahip == p.Id)
            {
                sonuc.Outcome = "skipped";
                return;
            }
            if (sahip is not null) throw Hata.Var($"'{barkod}' barkodlu ürün");
            var ek = new AuxBarcode { Uid = Guid.NewGuid().ToString(), Barcode = barkod };
            v.YardimciBarkodlar.Add(new YardimciBarkodKaydi { UrunId = p.Id, Barkod = ek });
            Denetim.Yaz(v, context, Denetim.Ekleme, "AuxBarcode", ek.Uid, null, ek);
            sonuc.Outcome = "created";
        })));
    }

    public override Task<CardImportResponse> StokMarkaTedarikciAktar(CardImportStockBrandSupplierRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        var alan = Alan(request.Options);
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
        {
            sonuc.Code = r.MatchValue;
            var p = Eslesen(v, alan, r.MatchValue, stok: true);
            var tedarikci = r.SupplierCode.Trim().Length == 0 ? null
                : v.Tedarikciler.FirstOrDefault(t => Ayni(t.Code, r.SupplierCode)) ?? throw Hata.Yok($"'{r.SupplierCode.Trim()}' kodlu tedarikçi");
            var eski = p.Clone();
            if (r.BrandName.Trim().Length > 0) p.BrandName = r.BrandName.Trim();
            Denetim.Yaz(v, context, Denetim.Guncelleme, "Product", p.Uid, eski, p);
            if (tedarikci is not null) v.UrunTedarikcileri[p.Id] = tedarikci.Id;
            sonuc.Outcome = "updated";
        })));
    }

    public override Task<CardImportResponse> StokReyonuAktar(CardImportStockShelfRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        var alan = Alan(request.Options);
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
            ReyonYaz(v, Eslesen(v, alan, r.MatchValue, stok: true), r.MatchValue, r.Shelf, sonuc))));
    }

    public override Task<CardImportResponse> HizmetReyonuAktar(CardImportServiceShelfRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.write");
        return Task.FromResult(depo.Yaz(v => Satirlar(request.Rows, (r, sonuc) =>
            ReyonYaz(v, Eslesen(v, "code", r.MatchValue, stok: false), r.MatchValue, r.Shelf, sonuc))));
    }

    private static string Alan(CardImportOptions? o) => o?.MatchField is { Length: > 0 } a ? a : "code";

    private static bool Ayni(string a, string b) => string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

    /// <summary>Eşleşen stok kartı (ya da hizmet kartı); bulunamayan ya da türü tutmayan kart NotFound.</summary>
    private static Product Eslesen(Veri v, string alan, string deger, bool stok) =>
        UrunBul(v, alan, deger) is { } p && (p.CardType == Hizmet) != stok ? p
            : throw Hata.Yok($"'{deger.Trim()}' ile eşleşen {(stok ? "stok" : "hizmet")} kartı");

    /// <summary>Aktarılan satırdan kart girdisi: KDV oranına uyan departman bağlanır, fiyatlar KDV dahildir.</summary>
    private static ProductCardInput KartGirdisi(Veri v, string kod, string ad, string birim, double oran, string alis, string satis)
    {
        var g = new ProductCardInput
        {
            Code = kod, Name = ad, Status = true, VatRate = oran, PriceVatIncluded = true, MinStock = "0",
            PurchasePrice = alis, SalePrice = satis, Unit = birim.Trim().Length > 0 ? birim.Trim() : "Adet",
        };
        if (v.KdvDepartmanlari.FirstOrDefault(d => d.VatRate == oran) is { } kdv) g.VatDepartment = (int)kdv.Id;
        return g;
    }

    private static void MarkaModelEkle(Veri v, bool tasit, string marka, string model, string kod, CardImportRowResult sonuc)
    {
        new AlanDenetimi().Dolu("brand_name", marka).Dolu("model_name", model).Denetle();
        sonuc.Code = kod.Trim().Length > 0 ? kod.Trim() : $"{marka.Trim()} {model.Trim()}";
        if (v.MarkaModelleri.Any(m => m.Tasit == tasit && Ayni(m.Marka, marka) && Ayni(m.Model, model)))
        {
            sonuc.Outcome = "skipped";
            return;
        }
        v.MarkaModelleri.Add(new MarkaModelKaydi { Tasit = tasit, Marka = marka.Trim(), Model = model.Trim(), Kod = kod.Trim() });
        sonuc.Outcome = "created";
    }

    private static void ReyonYaz(Veri v, Product p, string eslesme, string reyon, CardImportRowResult sonuc)
    {
        sonuc.Code = eslesme;
        new AlanDenetimi().Dolu("shelf", reyon).Denetle();
        v.Reyonlar[p.Id] = reyon.Trim();
        sonuc.Outcome = "updated";
    }
}
