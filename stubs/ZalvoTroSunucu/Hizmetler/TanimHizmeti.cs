/*
 * TanimServisi: the definitions. Product categories (with their attribute and parameter templates,
 * the custom fields of their cards) from their create and update calls; a category's full name is
 * built from its parents, and one with sub-categories or cards is not deleted. Cash and bank
 * accounts (only one without movements can be deleted). Numbering counters: SayacTuket hands
 * out a counter's next number (prefix, zero padding) and advances it. Key-value lists, the
 * currencies the program knows by code (1 TL, 2 USD, 3 EUR) with the saved choices, and exchange
 * rates one per currency; the central bank cannot be reached from here, so TcmbKurlariCek answers
 * Unavailable. The firm and store settings bundles keep the JSON they are given. BarkodUret gives
 * the next barcode no card uses: an in-store EAN-13, or for a scale product a code of the store's
 * scale-barcode length. Sales channels are the stores' point-of-sale channels. Every change of
 * saved data leaves an audit entry.
 */
using System.Globalization;
using System.Text.Json;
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
        return Task.FromResult(depo.Yaz(v => new ProductCategorySaveResponse { Category = KategoriYaz(v, context, request.Input, null).Clone() }));
    }

    public override Task<ProductCategorySaveResponse> KategoriGuncelle(ProductCategoryGuncelleRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "catalog.write");
        return Task.FromResult(depo.Yaz(v => new ProductCategorySaveResponse
        {
            Category = KategoriYaz(v, context, request.Input, v.Kategoriler.FirstOrDefault(k => k.Id == request.Id) ?? throw Hata.Yok("Kategori")).Clone(),
        }));
    }

    /// <summary>Alt kategorisi ya da kartı olan kategori silinmez (FailedPrecondition).</summary>
    public override Task<ProductCategoryDeleteResponse> KategoriSil(ProductCategoryIdRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "catalog.write");
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = v.Kategoriler.FirstOrDefault(k => k.Id == request.Id) ?? throw Hata.Yok("Kategori");
            if (v.Kategoriler.Any(a => a.HasParentId && a.ParentId == k.Id))
                throw Kullanimda($"'{k.Name}' kategorisinin alt kategorileri var.");
            if (v.Urunler.Any(p => p.HasCategoryId && p.CategoryId == k.Id))
                throw Kullanimda($"'{k.Name}' kategorisindeki kartlar var.");
            v.Kategoriler.Remove(k);
            Denetim.Yaz(v, context, Denetim.Silme, "ProductCategory", k.Uid, k, null);
            return new ProductCategoryDeleteResponse();
        }));
    }

    /// <summary>
    /// Kategoriyi girdiden yazar: ad zorunlu, kod tekil, üst kategori var olmalı ve kendisi ya da
    /// alt kategorisi olamaz. Güncellemede alt kategorilerin tam adları da yenilenir.
    /// </summary>
    private static ProductCategory KategoriYaz(Veri v, ServerCallContext baglam, ProductCategoryInput? g, ProductCategory? eski)
    {
        new AlanDenetimi().Var("input", g is not null).Denetle();
        new AlanDenetimi().Dolu("input.name", g!.Name).Denetle();
        var ust = g.ParentId == 0 ? null : v.Kategoriler.FirstOrDefault(k => k.Id == g.ParentId);
        if (g.ParentId != 0 && ust is null)
            new AlanDenetimi().Ekle("input.parent_id", AlanDenetimi.Gecersiz, "Üst kategori bulunamadı.").Denetle();
        if (eski is not null && ust is not null && UrunHizmeti.AltKategoriler(v, eski.Id).Contains(ust.Id))
            new AlanDenetimi().Ekle("input.parent_id", AlanDenetimi.Gecersiz, "Kategori kendi altına taşınamaz.").Denetle();
        if (g.Code.Trim().Length > 0 && v.Kategoriler.Any(k => k != eski && string.Equals(k.Code, g.Code.Trim(), StringComparison.OrdinalIgnoreCase)))
            throw Hata.Var($"'{g.Code.Trim()}' kodlu kategori");
        var k = new ProductCategory
        {
            Id = eski?.Id ?? v.YeniId("kategori"),
            Uid = eski?.Uid ?? Guid.NewGuid().ToString(),
            SalesChannelId = g.SalesChannelId,
            Scope = g.Scope,
            Code = g.Code.Trim(),
            Name = g.Name.Trim(),
            Status = !g.HasStatus || g.Status,
            SortOrder = g.SortOrder,
            AttributeTemplateJson = g.AttributeTemplateJson,
            ParameterTemplateJson = g.ParameterTemplateJson,
            AllowNegativeStock = g.AllowNegativeStock,
        };
        if (ust is not null) k.ParentId = ust.Id;
        if (g.Handle.Length > 0) k.Handle = g.Handle;
        if (g.Description.Length > 0) k.Description = g.Description;
        if (g.ImageUrl.Length > 0) k.ImageUrl = g.ImageUrl;
        if (g.MetaTitle.Length > 0) k.MetaTitle = g.MetaTitle;
        if (g.MetaDescription.Length > 0) k.MetaDescription = g.MetaDescription;
        if (eski is null) v.Kategoriler.Add(k);
        else v.Kategoriler[v.Kategoriler.IndexOf(eski)] = k;
        TamAdlar(v, k);
        Denetim.Yaz(v, baglam, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "ProductCategory", k.Uid, eski, k);
        return k;
    }

    /// <summary>Kategorinin ve alt kategorilerinin tam adı ("Üst > Alt") ile üst kategori adı.</summary>
    private static void TamAdlar(Veri v, ProductCategory k)
    {
        var ust = k.HasParentId ? v.Kategoriler.FirstOrDefault(u => u.Id == k.ParentId) : null;
        k.FullName = ust is null ? k.Name : $"{ust.FullName} > {k.Name}";
        if (ust is not null) k.ParentStr = ust.FullName;
        foreach (var alt in v.Kategoriler.Where(a => a.HasParentId && a.ParentId == k.Id).ToList())
            TamAdlar(v, alt);
    }

    private static RpcException Kullanimda(string mesaj) => new(new Status(StatusCode.FailedPrecondition, mesaj));

    public override Task<PayAccountListResponse> KasaListele(PayAccountListRequest request, ServerCallContext context) =>
        Task.FromResult(Hesaplar(Kasa));

    public override Task<PayAccountListResponse> BankaListele(PayAccountListRequest request, ServerCallContext context) =>
        Task.FromResult(Hesaplar(Banka));

    public override Task<PayAccountSaveResponse> KasaOlustur(PayAccountSaveRequest request, ServerCallContext context) =>
        Task.FromResult(HesapYaz(context, request.Input, Kasa, null));

    public override Task<PayAccountSaveResponse> KasaGuncelle(PayAccountUpdateRequest request, ServerCallContext context) =>
        Task.FromResult(HesapYaz(context, request.Input, Kasa, request.Uid));

    public override Task<PayAccountDeleteResponse> KasaSil(PayAccountDeleteRequest request, ServerCallContext context) =>
        Task.FromResult(HesapSil(context, Kasa, request.Uid));

    public override Task<PayAccountSaveResponse> BankaOlustur(PayAccountSaveRequest request, ServerCallContext context) =>
        Task.FromResult(HesapYaz(context, request.Input, Banka, null));

    public override Task<PayAccountSaveResponse> BankaGuncelle(PayAccountUpdateRequest request, ServerCallContext context) =>
        Task.FromResult(HesapYaz(context, request.Input, Banka, request.Uid));

    public override Task<PayAccountDeleteResponse> BankaSil(PayAccountDeleteRequest request, ServerCallContext context) =>
        Task.FromResult(HesapSil(context, Banka, request.Uid));

    /// <summary>
    /// Kasa ya da banka hesabını açar (uid null) ya da günceller: ad zorunlu, kod kendi türünde tekil.
    /// </summary>
    private PayAccountSaveResponse HesapYaz(ServerCallContext context, PayAccountInput? g, int tur, string? uid)
    {
        Yetki.Iste(context, "account.write");
        new AlanDenetimi().Var("input", g is not null).Denetle();
        new AlanDenetimi().Dolu("input.name", g!.Name).Denetle();
        var ne = tur == Kasa ? "kasa" : "banka";
        return depo.Yaz(v =>
        {
            var eski = uid is null ? null : v.Hesaplar.FirstOrDefault(h => h.CardType == tur && h.Uid == uid) ?? throw Hata.Yok(tur == Kasa ? "Kasa" : "Banka");
            if (g.Code.Trim().Length > 0 && v.Hesaplar.Any(h => h != eski && h.CardType == tur && string.Equals(h.Code, g.Code.Trim(), StringComparison.OrdinalIgnoreCase)))
                throw Hata.Var($"'{g.Code.Trim()}' kodlu {ne}");
            var h = new PayAccount
            {
                Id = eski?.Id ?? v.YeniId("hesap"),
                Uid = eski?.Uid ?? Guid.NewGuid().ToString(),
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
            if (eski is null) v.Hesaplar.Add(h);
            else v.Hesaplar[v.Hesaplar.IndexOf(eski)] = h;
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, tur == Kasa ? "CashAccount" : "BankAccount", h.Uid, eski, h);
            return new PayAccountSaveResponse { Account = h.Clone() };
        });
    }

    /// <summary>Hareketi (satış ödemesi, dekont, virman, tahsilat) olan hesap silinmez (FailedPrecondition).</summary>
    private PayAccountDeleteResponse HesapSil(ServerCallContext context, int tur, string uid)
    {
        Yetki.Iste(context, "account.write");
        return depo.Yaz(v =>
        {
            var h = v.Hesaplar.FirstOrDefault(h => h.CardType == tur && h.Uid == uid) ?? throw Hata.Yok(tur == Kasa ? "Kasa" : "Banka");
            if (v.Faturalar.Any(f => f.Fatura.Header.Payments.Any(o => o.PayAccountId == h.Id)) || Defter.HesapHareketleri(v).Any(x => x.Id == h.Id))
                throw Kullanimda($"'{h.Name}' hesabının hareketleri var.");
            Onay.Iste(v, context, Onay.KartSilme);
            v.Hesaplar.Remove(h);
            Denetim.Yaz(v, context, Denetim.Silme, tur == Kasa ? "CashAccount" : "BankAccount", h.Uid, h, null);
            return new PayAccountDeleteResponse();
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

    /// <summary>Değer listeye bir kez girer; yanıt listenin son halidir.</summary>
    public override Task<KeyValueListResponse> KeyValueEkle(KeyValueMutateRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "catalog.write");
        new AlanDenetimi().Dolu("value", request.Value).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            if (!v.AnahtarDegerler.TryGetValue(request.Key, out var liste)) v.AnahtarDegerler[request.Key] = liste = [];
            if (liste.Contains(request.Value.Trim(), StringComparer.CurrentCultureIgnoreCase)) throw Hata.Var($"'{request.Value.Trim()}'");
            liste.Add(request.Value.Trim());
            Denetim.Yaz(v, context, Denetim.Ekleme, "KeyValue", "", null, new KeyValueMutateRequest { Key = request.Key, Value = request.Value.Trim() });
            return new KeyValueListResponse { Values = { liste } };
        }));
    }

    public override Task<KeyValueListResponse> KeyValueSil(KeyValueMutateRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "catalog.write");
        return Task.FromResult(depo.Yaz(v =>
        {
            var liste = v.AnahtarDegerler.GetValueOrDefault(request.Key) ?? [];
            if (!liste.Remove(request.Value)) throw Hata.Yok($"'{request.Value}'");
            Denetim.Yaz(v, context, Denetim.Silme, "KeyValue", "", request, null);
            return new KeyValueListResponse { Values = { liste } };
        }));
    }

    public override Task<CurrencySelectionSaveResponse> DovizSecimKaydet(CurrencySelectionSaveRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var denetim = new AlanDenetimi();
        foreach (var s in request.Selections.Where(s => ParaBirimleri.All(p => p.Kod != s.CurCode)))
            denetim.Ekle("selections.cur_code", AlanDenetimi.Gecersiz, $"Bilinmeyen para kodu: {s.CurCode}.");
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            foreach (var s in request.Selections)
            {
                var eski = new CurrencySelection { CurCode = s.CurCode, IsSelected = v.DovizSecimleri.GetValueOrDefault(s.CurCode) };
                v.DovizSecimleri[s.CurCode] = s.IsSelected;
                Denetim.Yaz(v, context, Denetim.Guncelleme, "CurrencySelection", "", eski, s);
            }
            return new CurrencySelectionSaveResponse();
        }));
    }

    /// <summary>Bir para biriminin tek kuru vardır: boş uid o paranın kurunu yazar (yoksa açar).</summary>
    public override Task<ExchRateSaveResponse> KurKaydet(ExchRateSaveRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var denetim = new AlanDenetimi();
        if (request.CurCode == 1 || ParaBirimleri.All(p => p.Kod != request.CurCode))
            denetim.Ekle("cur_code", AlanDenetimi.Gecersiz, "Kur yalnız yabancı para birimine girilir.");
        foreach (var (alan, deger) in new[] { ("purchase_rate", request.PurchaseRate), ("sale_rate", request.SaleRate) })
            if (Tutar.Oku(deger) is not > 0)
                denetim.Ekle(alan, AlanDenetimi.Gecersiz, $"{alan} sıfırdan büyük bir sayı olmalı (1234.56).");
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var kur = request.Uid.Length > 0
                ? v.Kurlar.FirstOrDefault(k => k.Uid == request.Uid) ?? throw Hata.Yok("Kur")
                : v.Kurlar.FirstOrDefault(k => k.CurCode == request.CurCode);
            if (v.Kurlar.Any(k => k != kur && k.CurCode == request.CurCode)) throw Hata.Var("Bu para biriminin kuru");
            var eski = kur?.Clone();
            if (kur is null) v.Kurlar.Add(kur = new ExchRate { Uid = Guid.NewGuid().ToString() });
            kur.CurCode = request.CurCode;
            kur.PurchaseRate = Tutar.Oku(request.PurchaseRate)!.Value.ToString(CultureInfo.InvariantCulture);
            kur.SaleRate = Tutar.Oku(request.SaleRate)!.Value.ToString(CultureInfo.InvariantCulture);
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "ExchRate", kur.Uid, eski, kur);
            return new ExchRateSaveResponse { Rate = kur.Clone() };
        }));
    }

    public override Task<ExchRateDeleteResponse> KurSil(ExchRateDeleteRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var kur = v.Kurlar.FirstOrDefault(k => k.Uid == request.Uid) ?? throw Hata.Yok("Kur");
            v.Kurlar.Remove(kur);
            Denetim.Yaz(v, context, Denetim.Silme, "ExchRate", kur.Uid, kur, null);
            return new ExchRateDeleteResponse();
        }));
    }

    /// <summary>Merkez bankasına buradan ulaşılamaz: kurlar elle girilir.</summary>
    public override Task<TcmbRateFetchResponse> TcmbKurlariCek(TcmbRateFetchRequest request, ServerCallContext context) =>
        throw new RpcException(new Status(StatusCode.Unavailable,
            "Merkez bankası kur servisine bu sunucudan ulaşılamıyor; kurları elle girin."));

    /// <summary>Firma ayar demeti JSON olarak saklanır; JSON olmayan metin reddedilir.</summary>
    public override Task<SettingDataResponse> AyarDemetiYaz(SettingDataWriteRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var json = Json(request.DataJson);
        return Task.FromResult(depo.Yaz(v =>
        {
            Denetim.Yaz(v, context, Denetim.Guncelleme, "SettingData", "", new SettingDataResponse { DataJson = v.FirmaAyarJson }, new SettingDataResponse { DataJson = json });
            v.FirmaAyarJson = json;
            return new SettingDataResponse { DataJson = json };
        }));
    }

    /// <summary>Çağıranın mağazasının ayar demeti.</summary>
    public override Task<StoreDataResponse> MagazaAyarDemetiYaz(StoreDataWriteRequest request, ServerCallContext context)
    {
        var k = Yetki.Yonetici(context).Kullanici;
        var json = Json(request.DataJson);
        return Task.FromResult(depo.Yaz(v =>
        {
            var magaza = k.HasStoreId ? k.StoreId : 0;
            Denetim.Yaz(v, context, Denetim.Guncelleme, "StoreData", "", new StoreDataResponse { DataJson = v.MagazaAyarJson.GetValueOrDefault(magaza, "") }, new StoreDataResponse { DataJson = json });
            v.MagazaAyarJson[magaza] = json;
            return new StoreDataResponse { DataJson = json };
        }));
    }

    private static string Json(string ham)
    {
        if (ham.Trim().Length == 0) return "";
        try { using var _ = JsonDocument.Parse(ham); }
        catch (JsonException) { new AlanDenetimi().Ekle("data_json", AlanDenetimi.Gecersiz, "Ayar demeti geçerli bir JSON olmalı.").Denetle(); }
        return ham;
    }

    public override Task<CounterListResponse> SayacListele(CounterListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new CounterListResponse { Counters = { v.SayacTanimlari.Select(c => c.Clone()) } }));

    public override Task<CounterSaveResponse> SayacOlustur(CounterSaveRequest request, ServerCallContext context) =>
        Task.FromResult(SayacYaz(context, request.Input, null));

    public override Task<CounterSaveResponse> SayacGuncelle(CounterUpdateRequest request, ServerCallContext context) =>
        Task.FromResult(SayacYaz(context, request.Input, request.Uid));

    public override Task<CounterDeleteResponse> SayacSil(CounterDeleteRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var c = v.SayacTanimlari.FirstOrDefault(c => c.Uid == request.Uid) ?? throw Hata.Yok("Sayaç");
            v.SayacTanimlari.Remove(c);
            Denetim.Yaz(v, context, Denetim.Silme, "Counter", c.Uid, c, null);
            return new CounterDeleteResponse();
        }));
    }

    /// <summary>Sayaç tanımı: ad zorunlu, sıradaki numara en az 1, dolgu 0-12.</summary>
    private CounterSaveResponse SayacYaz(ServerCallContext context, CounterInput? g, string? uid)
    {
        Yetki.Yonetici(context);
        new AlanDenetimi().Var("input", g is not null).Denetle();
        var denetim = new AlanDenetimi().Dolu("input.name", g!.Name);
        if (g.Value < 1) denetim.Ekle("input.value", AlanDenetimi.Gecersiz, "Sıradaki numara 1'den küçük olamaz.");
        if (g.Padding is < 0 or > 12) denetim.Ekle("input.padding", AlanDenetimi.Gecersiz, "Dolgu 0 ile 12 arasında olmalı.");
        denetim.Denetle();
        return depo.Yaz(v =>
        {
            var c = uid is null ? new Counter { Id = v.YeniId("sayac"), Uid = Guid.NewGuid().ToString() }
                : v.SayacTanimlari.FirstOrDefault(c => c.Uid == uid) ?? throw Hata.Yok("Sayaç");
            var eski = uid is null ? null : c.Clone();
            c.CounterType = g.CounterType;
            c.Name = g.Name.Trim();
            c.Prefix = g.Prefix.Trim();
            c.Value = g.Value;
            c.Padding = g.Padding;
            c.PostIncrement = g.PostIncrement;
            c.Active = g.Active;
            if (uid is null) v.SayacTanimlari.Add(c);
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "Counter", c.Uid, eski, c);
            return new CounterSaveResponse { Counter = c.Clone() };
        });
    }

    /// <summary>
    /// Uid'i verilen sayaçtan, uid boşsa türünün ilk etkin sayacından numara verir: önek ve dolgulu
    /// numara. Sonradan artıran sayaç sıradaki numarayı verip artar, diğeri artıp yeni numarayı verir.
    /// </summary>
    public override Task<CounterConsumeResponse> SayacTuket(CounterConsumeRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Yaz(v =>
        {
            var c = request.Uid.Length > 0
                ? v.SayacTanimlari.FirstOrDefault(c => c.Uid == request.Uid) ?? throw Hata.Yok("Sayaç")
                : v.SayacTanimlari.FirstOrDefault(c => c.Active && c.CounterType == request.CounterType)
                  ?? throw new RpcException(new Status(StatusCode.FailedPrecondition, "Bu tür için etkin bir sayaç tanımlı değil."));
            if (!c.Active) throw new RpcException(new Status(StatusCode.FailedPrecondition, $"'{c.Name}' sayacı etkin değil."));
            var eski = c.Clone();
            var no = c.PostIncrement ? c.Value++ : ++c.Value;
            Denetim.Yaz(v, context, Denetim.Guncelleme, "Counter", c.Uid, eski, c);
            return new CounterConsumeResponse { Value = c.Prefix + no.ToString(CultureInfo.InvariantCulture).PadLeft(c.Padding, '0') };
        }));

    /// <summary>
    /// Hiçbir kartın kullanmadığı sıradaki barkod. Terazi ürünü için mağazanın ilk terazi barkod
    /// tanımının ürün kodu uzunluğunda (varsayılan 5) bir kod; diğerleri için mağaza içi EAN-13:
    /// terazi bayraklarının kullanmadığı ilk "2x" öneki, dokuz haneli sıra ve denetim hanesi.
    /// </summary>
    public override Task<BarcodeNextResponse> BarkodUret(BarcodeNextRequest request, ServerCallContext context)
    {
        var k = Yetki.Iste(context, "product.write").Kullanici;
        return Task.FromResult(depo.Yaz(v =>
        {
            var tanimlar = TeraziTanimlari(v.MagazaAyarJson.GetValueOrDefault(k.HasStoreId ? k.StoreId : 0, ""));
            var hane = tanimlar.Select(t => t.Hane).FirstOrDefault(5);
            var onEk = Enumerable.Range(20, 10).Select(i => i.ToString(CultureInfo.InvariantCulture))
                .FirstOrDefault(o => tanimlar.All(t => t.Bayrak != o))
                ?? throw new RpcException(new Status(StatusCode.FailedPrecondition, "Mağaza içi barkod için boş önek kalmadı."));
            while (true)
            {
                var sira = v.YeniId(request.Scale ? "terazi_barkod" : "barkod");
                var barkod = request.Scale
                    ? sira.ToString(CultureInfo.InvariantCulture).PadLeft(hane, '0')
                    : Ean13(onEk + sira.ToString("D10", CultureInfo.InvariantCulture)[^10..]);
                if (request.Scale && barkod.Length > hane)
                    throw new RpcException(new Status(StatusCode.ResourceExhausted, "Terazi ürün kodları tükendi."));
                if (UrunHizmeti.BarkodSahibi(v, barkod) is null) return new BarcodeNextResponse { Barcode = barkod };
            }
        }));
    }

    /// <summary>Mağaza demetindeki terazi barkod tanımlarının bayrağı ve ürün kodu uzunluğu.</summary>
    private static List<(string Bayrak, int Hane)> TeraziTanimlari(string magazaDemeti)
    {
        var liste = new List<(string, int)>();
        try
        {
            using var doc = JsonDocument.Parse(magazaDemeti.Length > 0 ? magazaDemeti : "{}");
            if (doc.RootElement.ValueKind != JsonValueKind.Object
                || !doc.RootElement.TryGetProperty("scaleBarcodeDefs", out var dizi) || dizi.ValueKind != JsonValueKind.Array) return liste;
            foreach (var t in dizi.EnumerateArray().Where(t => t.ValueKind == JsonValueKind.Object))
            {
                var bayrak = (Metin(t, "flag") ?? Metin(t, "bayrak") ?? "").Trim();
                var hane = Sayi(t, "barcodeDigits") ?? Sayi(t, "barkodHane") ?? 5;
                if (bayrak.Length == 2) liste.Add((bayrak, hane));
            }
        }
        catch (JsonException) { }
        return liste;

        static string? Metin(JsonElement o, string ad) => o.TryGetProperty(ad, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : null;
        static int? Sayi(JsonElement o, string ad) => o.TryGetProperty(ad, out var e) && e.TryGetInt32(out var n) && n > 0 ? n : null;
    }

    /// <summary>On iki haneye EAN-13 denetim hanesini ekler.</summary>
    private static string Ean13(string oniki)
    {
        var toplam = oniki.Select((c, i) => (c - '0') * (i % 2 == 0 ? 1 : 3)).Sum();
        return oniki + (char)('0' + (10 - toplam % 10) % 10);
    }
}
