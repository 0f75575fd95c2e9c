/*
 * TanimServisi: the definitions the point of sale reads at each sync. Product categories and cash
 * accounts come from their create calls here (a category's full name is built from its parents);
 * bank accounts, exchange rates, key-value lists and the firm and store settings bundles answer
 * with what was saved; sales channels are the stores' point-of-sale channels. The currency list is
 * the currencies the program knows by code (1 TL, 2 USD, 3 EUR), each marked with its saved choice.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class TanimHizmeti(Depo depo) : TanimServisi.TanimServisiBase
{
    /// <summary>Hesap kart tipleri.</summary>
    public const int Kasa = 1, Banka = 2;

    private static readonly (int Kod, string Iso, string Simge, string Ad)[] ParaBirimleri =
        [(1, "TRY", "₺", "Türk Lirası"), (2, "USD", "$", "ABD Doları"), (3, "EUR", "€", "Euro")];

    public override Task<ProductCategoryListResponse> KategoriListele(ProductCategoryListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new ProductCategoryListResponse
        {
            Categories =
            {
                v.Kategoriler
                    .Where(k => (!request.HasScope || request.Scope == ProductCategoryScope.ProductCategoryScopeAll || k.Scope == request.Scope)
                                && (!request.HasSalesChannelId || k.SalesChannelId == request.SalesChannelId))
                    .OrderBy(k => k.SortOrder).ThenBy(k => k.Id)
                    .Select(k => k.Clone()),
            },
        }));

    public override Task<ProductCategorySaveResponse> KategoriOlustur(ProductCategorySaveRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "catalog.write");
        var g = request.Input;
        new AlanDenetimi().Var("input", g is not null).Denetle();
        new AlanDenetimi().Dolu("input.name", g!.Name).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var ust = g.ParentId == 0 ? null : v.Kategoriler.FirstOrDefault(k => k.Id == g.ParentId);
            if (g.ParentId != 0 && ust is null)
                new AlanDenetimi().Ekle("input.parent_id", AlanDenetimi.Gecersiz, "Üst kategori bulunamadı.").Denetle();
            if (g.Code.Trim().Length > 0 && v.Kategoriler.Any(k => string.Equals(k.Code, g.Code.Trim(), StringComparison.OrdinalIgnoreCase)))
                throw Hata.Var($"'{g.Code.Trim()}' kodlu kategori");
            var k = new ProductCategory
            {
                Id = v.YeniId("kategori"),
                Uid = Guid.NewGuid().ToString(),
                SalesChannelId = g.SalesChannelId,
                Scope = g.Scope,
                Code = g.Code.Trim(),
                Name = g.Name.Trim(),
                FullName = ust is null ? g.Name.Trim() : $"{(ust.HasFullName ? ust.FullName : ust.Name)} > {g.Name.Trim()}",
                Status = !g.HasStatus || g.Status,
                SortOrder = g.SortOrder,
                AttributeTemplateJson = g.AttributeTemplateJson,
                ParameterTemplateJson = g.ParameterTemplateJson,
                AllowNegativeStock = g.AllowNegativeStock,
            };
            if (ust is not null)
            {
                k.ParentId = ust.Id;
                k.ParentStr = ust.HasFullName ? ust.FullName : ust.Name;
            }
            if (g.Handle.Length > 0) k.Handle = g.Handle;
            if (g.Description.Length > 0) k.Description = g.Description;
            if (g.ImageUrl.Length > 0) k.ImageUrl = g.ImageUrl;
            if (g.MetaTitle.Length > 0) k.MetaTitle = g.MetaTitle;
            if (g.MetaDescription.Length > 0) k.MetaDescription = g.MetaDescription;
            v.Kategoriler.Add(k);
            return new ProductCategorySaveResponse { Category = k.Clone() };
        }));
    }

    public override Task<PayAccountListResponse> KasaListele(PayAccountListRequest request, ServerCallContext context) =>
        Task.FromResult(Hesaplar(Kasa));

    public override Task<PayAccountListResponse> BankaListele(PayAccountListRequest request, ServerCallContext context) =>
        Task.FromResult(Hesaplar(Banka));

    public override Task<PayAccountSaveResponse> KasaOlustur(PayAccountSaveRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "account.write");
        return Task.FromResult(HesapOlustur(request.Input, Kasa, "kasa"));
    }

    /// <summary>Kasa ya da banka hesabı açar: ad zorunlu, kod kendi türünde tekil.</summary>
    private PayAccountSaveResponse HesapOlustur(PayAccountInput? g, int tur, string ne)
    {
        new AlanDenetimi().Var("input", g is not null).Denetle();
        new AlanDenetimi().Dolu("input.name", g!.Name).Denetle();
        return depo.Yaz(v =>
        {
            if (g.Code.Trim().Length > 0 && v.Hesaplar.Any(h => h.CardType == tur && string.Equals(h.Code, g.Code.Trim(), StringComparison.OrdinalIgnoreCase)))
                throw Hata.Var($"'{g.Code.Trim()}' kodlu {ne}");
            var h = new PayAccount
            {
                Id = v.YeniId("hesap"),
                Uid = Guid.NewGuid().ToString(),
                CardType = tur,
                Status = g.Status,
                Code = g.Code.Trim(),
                Name = g.Name.Trim(),
                Description = g.Description,
                CurCode = g.CurCode,
                GroupName = g.GroupName,
                Iban = g.Iban,
                ShowOnList = g.ShowOnList,
                DataJson = g.DataJson,
            };
            if (g.ParentId != 0) h.ParentId = g.ParentId;
            v.Hesaplar.Add(h);
            return new PayAccountSaveResponse { Account = h.Clone() };
        });
    }

    private PayAccountListResponse Hesaplar(int tur) => depo.Oku(v => new PayAccountListResponse
    {
        Accounts = { v.Hesaplar.Where(h => h.CardType == tur).Select(h => h.Clone()) },
    });

    public override Task<SettingDataResponse> AyarDemetiOku(SettingDataRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new SettingDataResponse { DataJson = v.FirmaAyarJson }));

    /// <summary>Çağıranın mağazasının ayar demeti.</summary>
    public override Task<StoreDataResponse> MagazaAyarDemetiOku(StoreDataRequest request, ServerCallContext context)
    {
        var k = Yetki.Cagiran(context).Kullanici;
        var magaza = k.HasStoreId ? k.StoreId : 0;
        return Task.FromResult(depo.Oku(v => new StoreDataResponse { DataJson = v.MagazaAyarJson.GetValueOrDefault(magaza, "") }));
    }

    public override Task<SalesChannelListResponse> KanalListele(SalesChannelListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new SalesChannelListResponse { Channels = { v.Kanallar.Select(k => k.Clone()) } }));

    public override Task<CurrencyListResponse> DovizListele(CurrencyListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new CurrencyListResponse
        {
            Currencies =
            {
                ParaBirimleri.Select(p => new Currency
                {
                    Uid = p.Iso, CurCode = p.Kod, Code = p.Iso, Symbol = p.Simge, Name = p.Ad,
                    IsSelected = v.DovizSecimleri.GetValueOrDefault(p.Kod),
                }),
            },
        }));

    public override Task<ExchRateListResponse> KurListele(ExchRateListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new ExchRateListResponse { Rates = { v.Kurlar.Select(k => k.Clone()) } }));

    public override Task<KeyValueListResponse> KeyValueListele(KeyValueListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new KeyValueListResponse
        {
            Values = { v.AnahtarDegerler.GetValueOrDefault(request.Key) ?? [] },
        }));
}
