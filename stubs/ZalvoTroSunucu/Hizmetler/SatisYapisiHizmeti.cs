/*
 * SatisYapisiServisi: price lists and their rows. A list has a name, an optional period
 * (yyyy-MM-dd), a default formula and a place among the at most eight lists the till offers. A row
 * gives one product in one list a fixed price ("net") or a formula ("formul"); a row with a minimum
 * quantity is a tier, a dated row holds only for its days. FiyatSatirListele shows every card with
 * its main row and the price the list gives it today (Fiyatlama). FiyatFormulOnizle evaluates a
 * formula on a card. FiyatTopluUygula previews or applies one change to the cards of a list (all of
 * them, a category with its sub-categories, or chosen ones): a formula, a fixed price moved by a
 * percentage or an amount and rounded, or back to inheriting (the main row removed). FiyatTopluKuyrukla
 * runs the same change as a background job that IsServisi.Durum reports. Lists, rows and bulk
 * changes leave audit entries (a bulk change one entry with what was asked).
 */
using System.Globalization;
using System.Text.Json;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class SatisYapisiHizmeti(Depo depo) : SatisYapisiServisi.SatisYapisiServisiBase
{
    /// <summary>Kasada gösterilebilen en çok liste.</summary>
    public const int KasaSiniri = 8;

    /// <summary>Toplu işlem yanıtındaki en çok örnek.</summary>
    private const int OrnekSayisi = 20;

    public override Task<PriceListListResponse> FiyatListesiListele(PriceListListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new PriceListListResponse { PriceLists = { v.FiyatListeleri.Select(l => Kopya(v, l)) } }));

    public override Task<PriceListSaveResponse> FiyatListesiOlustur(PriceListSaveRequest request, ServerCallContext context) =>
        Task.FromResult(ListeYaz(context, request.Input, null));

    public override Task<PriceListSaveResponse> FiyatListesiGuncelle(PriceListUpdateRequest request, ServerCallContext context) =>
        Task.FromResult(ListeYaz(context, request.Input, request.Uid));

    /// <summary>Fiyat satırı olan liste silinmez (FailedPrecondition).</summary>
    public override Task<BosYanit> FiyatListesiSil(UidRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.price");
        return Task.FromResult(depo.Yaz(v =>
        {
            var l = Liste(v, request.Uid);
            if (v.FiyatSatirlari.Any(s => s.ListeId == l.Id))
                throw new RpcException(new Status(StatusCode.FailedPrecondition, $"'{l.Name}' listesinde fiyatlar var; önce fiyatları kaldırın."));
            v.FiyatListeleri.Remove(l);
            Denetim.Yaz(v, context, Denetim.Silme, "PriceList", l.Uid, l, null);
            return new BosYanit();
        }));
    }

    /// <summary>Her kart: listedeki ana satırı, kademe sayısı ve listenin bugün verdiği fiyat.</summary>
    public override Task<PriceListRowListResponse> FiyatSatirListele(PriceListRowListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var l = Liste(v, request.ListUid);
            var bugun = DateOnly.FromDateTime(DateTime.Now);
            var yanit = new PriceListRowListResponse();
            foreach (var p in v.Urunler)
            {
                var satirlar = v.FiyatSatirlari.Where(s => s.ListeId == l.Id && s.UrunId == p.Id).ToList();
                var ana = satirlar.FirstOrDefault(AnaSatir) ?? satirlar.FirstOrDefault();
                var etkin = Fiyatlama.Coz(v, l, p, 1, bugun);
                var r = new PriceListRow
                {
                    ProductId = p.Id, Code = p.Code, Name = p.Name, BasePrice = p.SalePrice, BasePurchasePrice = p.PurchasePrice,
                    HasRow = ana is not null, RowUid = ana?.Uid ?? "", PriceOpt = ana?.Tur == "formul" ? 1 : 0,
                    SalePrice = ana is { Tur: "net" } ? ana.Deger : "", Formula = ana?.Formul ?? "",
                    CompareAtPrice = ana?.KarsilastirmaFiyati ?? "", TierCount = satirlar.Count(s => Fiyatlama.Esik(s) > 0),
                    EffectiveLayer = etkin.Katman, FormulaError = etkin.Hata,
                    VatRate = p.VatRate.ToString(CultureInfo.InvariantCulture), VatIncluded = p.PriceVatIncluded,
                };
                if (etkin.Fiyat is { } f)
                {
                    r.EffectivePrice = Tutar.Yaz(f);
                    r.PriceVatInc = Tutar.Yaz(Fiyatlama.Dahil(f, p));
                    r.PriceVatExc = Tutar.Yaz(Fiyatlama.Haric(f, p));
                }
                yanit.Rows.Add(r);
            }
            return yanit;
        }));

    public override Task<PriceListTierListResponse> FiyatSatirKademeleri(PriceListTierListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var l = Liste(v, request.ListUid);
            var p = v.Urunler.FirstOrDefault(p => p.Id == request.ProductId) ?? throw Hata.Yok("Ürün");
            return new PriceListTierListResponse
            {
                Tiers =
                {
                    v.FiyatSatirlari.Where(s => s.ListeId == l.Id && s.UrunId == p.Id).OrderBy(Fiyatlama.Esik).ThenBy(s => s.Baslangic)
                        .Select(s => new PriceListTier
                        {
                            RowUid = s.Uid, MinQuantity = s.MinMiktar, SaleFormula = s.Formul, ValidFrom = s.Baslangic,
                            ValidTo = s.Bitis, CompareAtPrice = s.KarsilastirmaFiyati, SalePrice = SatirFiyati(s, p),
                        }),
                },
            };
        }));

    /// <summary>
    /// Satırı yazar: aynı ürün, eşik ve tarih aralığındaki satır yenilenir, yoksa yeni satır açılır.
    /// Sabit fiyat sıfır ya da üstü, formül kartla hesaplanabilir olmalı.
    /// </summary>
    public override Task<BosYanit> FiyatSatirKaydet(PriceListRowSaveRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.price");
        var denetim = new AlanDenetimi();
        if (request.Kind is not ("net" or "formul")) denetim.Ekle("kind", AlanDenetimi.Gecersiz, "Tür net ya da formul olmalı.");
        if (request.Kind == "net" && Tutar.Oku(request.Value) is not >= 0)
            denetim.Ekle("value", AlanDenetimi.Gecersiz, "Fiyat sıfır ya da üstünde bir sayı olmalı (1234.56).");
        if (request.Kind == "formul") denetim.Dolu("formula", request.Formula);
        if (Tutar.Oku(request.MinQuantity) is not >= 0)
            denetim.Ekle("min_quantity", AlanDenetimi.Gecersiz, "Kademe miktarı sıfır ya da üstünde bir sayı olmalı.");
        if (Tutar.Oku(request.CompareAtPrice) is not >= 0)
            denetim.Ekle("compare_at_price", AlanDenetimi.Gecersiz, "Karşılaştırma fiyatı 1234.56 biçiminde olmalı.");
        Tarihler(denetim, "valid_from", request.ValidFrom, "valid_to", request.ValidTo);
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var l = Liste(v, request.ListUid);
            var p = v.Urunler.FirstOrDefault(p => p.Id == request.ProductId) ?? throw Hata.Yok("Ürün");
            var esik = Tutar.Oku(request.MinQuantity)!.Value;
            var satir = new FiyatSatiriKaydi
            {
                ListeId = l.Id, UrunId = p.Id, Tur = request.Kind,
                Deger = request.Kind == "net" ? Tutar.Yaz(Tutar.Oku(request.Value)!.Value) : "",
                Formul = request.Kind == "formul" ? request.Formula.Trim() : "",
                MinMiktar = esik > 0 ? esik.ToString(CultureInfo.InvariantCulture) : "",
                Baslangic = request.ValidFrom, Bitis = request.ValidTo,
                KarsilastirmaFiyati = request.CompareAtPrice.Trim().Length > 0 ? Tutar.Yaz(Tutar.Oku(request.CompareAtPrice)!.Value) : "",
                ParaKodu = request.EntryCurCode,
            };
            try { Fiyatlama.SatirFiyati(satir, p); }
            catch (FormatException ex) { new AlanDenetimi().Ekle("formula", AlanDenetimi.Gecersiz, ex.Message).Denetle(); }
            var eski = v.FiyatSatirlari.FirstOrDefault(s => s.ListeId == l.Id && s.UrunId == p.Id && Fiyatlama.Esik(s) == esik
                                                              && s.Baslangic == satir.Baslangic && s.Bitis == satir.Bitis);
            satir.Uid = eski?.Uid ?? Guid.NewGuid().ToString();
            if (eski is null) v.FiyatSatirlari.Add(satir);
            else v.FiyatSatirlari[v.FiyatSatirlari.IndexOf(eski)] = satir;
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "PriceListRow", satir.Uid, Kayit(eski), Kayit(satir));
            return new BosYanit();
        }));
    }

    /// <summary>Satır uid'i verilirse o satır, verilmezse ürünün listedeki bütün satırları silinir.</summary>
    public override Task<BosYanit> FiyatSatirSil(PriceListRowDeleteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.price");
        return Task.FromResult(depo.Yaz(v =>
        {
            var l = Liste(v, request.ListUid);
            var silinen = v.FiyatSatirlari.Where(s => s.ListeId == l.Id && s.UrunId == request.ProductId
                                                      && (request.RowUid.Length == 0 || s.Uid == request.RowUid)).ToList();
            if (silinen.Count == 0) throw Hata.Yok("Fiyat satırı");
            foreach (var s in silinen)
            {
                v.FiyatSatirlari.Remove(s);
                Denetim.Yaz(v, context, Denetim.Silme, "PriceListRow", s.Uid, Kayit(s), null);
            }
            return new BosYanit();
        }));
    }

    /// <summary>Formülün karttaki sonucu; hesaplanamayan formülün nedeni Error'da döner.</summary>
    public override Task<PriceFormulaPreviewResponse> FiyatFormulOnizle(PriceFormulaPreviewRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var p = v.Urunler.FirstOrDefault(p => p.Id == request.ProductId) ?? throw Hata.Yok("Ürün");
            var yanit = new PriceFormulaPreviewResponse { BasePrice = p.SalePrice };
            try { yanit.SalePrice = Tutar.Yaz(Formul.Hesapla(request.Formula, p)); }
            catch (FormatException ex) { yanit.Error = ex.Message; }
            return yanit;
        }));

    /// <summary>Önizlemede hiçbir şey değişmez; uygulamada satırlar yazılır.</summary>
    public override Task<PriceListBulkResponse> FiyatTopluUygula(PriceListBulkRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.price");
        Denetle(request);
        return Task.FromResult(request.Preview
            ? depo.Oku(v => Toplu(v, request, uygula: false))
            : depo.Yaz(v =>
            {
                Denetim.Yaz(v, context, Denetim.Ekleme, "PriceListBulk", request.ListUid, null, request);
                return Toplu(v, request, uygula: true);
            }));
    }

    /// <summary>Toplu işlemi arka planda çalıştırır; iş durumu IsServisi.Durum ile izlenir.</summary>
    public override Task<JobRef> FiyatTopluKuyrukla(PriceListBulkRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "product.price").Kullanici;
        Denetle(request);
        var istek = request.Clone();
        istek.Preview = false;
        var uid = depo.Yaz(v =>
        {
            Liste(v, istek.ListUid);
            var is_ = new IsKaydi { Uid = Guid.NewGuid().ToString(), KullaniciId = kullanici.Id };
            v.Isler.Add(is_);
            Denetim.Yaz(v, context, Denetim.Ekleme, "PriceListBulk", istek.ListUid, null, istek);
            return is_.Uid;
        });
        _ = Task.Run(() =>
        {
            try
            {
                depo.Yaz(v => Is(v, uid).Durum = 1);
                depo.Yaz(v =>
                {
                    var sonuc = Toplu(v, istek, uygula: true);
                    var is_ = Is(v, uid);
                    (is_.Durum, is_.Yapilan, is_.Toplam) = (2, sonuc.Affected + sonuc.Skipped, sonuc.Affected + sonuc.Skipped);
                    is_.SonucJson = JsonSerializer.Serialize(new { affected = sonuc.Affected, skipped = sonuc.Skipped });
                    return 0;
                });
            }
            catch (Exception ex)
            {
                depo.Yaz(v =>
                {
                    var is_ = Is(v, uid);
                    (is_.Durum, is_.Hata) = (3, ex is RpcException r ? r.Status.Detail : ex.Message);
                    return 0;
                });
            }
        });
        return Task.FromResult(new JobRef { JobUid = uid });
    }

    private static IsKaydi Is(Veri v, string uid) => v.Isler.First(i => i.Uid == uid);

    private static void Denetle(PriceListBulkRequest r)
    {
        var denetim = new AlanDenetimi();
        if (r.Operation is not ("formul" or "sabitle" or "miras"))
            denetim.Ekle("operation", AlanDenetimi.Gecersiz, "İşlem formul, sabitle ya da miras olmalı.");
        if (r.Operation == "formul") denetim.Dolu("formula", r.Formula);
        if (r.Operation == "sabitle" && Tutar.Oku(r.Value) is null)
            denetim.Ekle("value", AlanDenetimi.Gecersiz, "Değer 1234.56 biçiminde olmalı.");
        denetim.Denetle();
    }

    /// <summary>Kapsamdaki her kart için eski ve yeni fiyat; hesaplanamayan kart atlanır.</summary>
    private static PriceListBulkResponse Toplu(Veri v, PriceListBulkRequest r, bool uygula)
    {
        var l = Liste(v, r.ListUid);
        var bugun = DateOnly.FromDateTime(DateTime.Now);
        var kategoriler = r.CategoryId > 0 ? UrunHizmeti.AltKategoriler(v, r.CategoryId) : null;
        var kapsam = v.Urunler.Where(p =>
            (kategoriler is null || p.HasCategoryId && kategoriler.Contains(p.CategoryId))
            && (r.ProductIds.Count == 0 || r.ProductIds.Contains(p.Id))).ToList();
        var yanit = new PriceListBulkResponse { Preview = !uygula };
        foreach (var p in kapsam)
        {
            var eski = Fiyatlama.Coz(v, l, p, 1, bugun).Fiyat;
            var ana = v.FiyatSatirlari.FirstOrDefault(s => s.ListeId == l.Id && s.UrunId == p.Id && AnaSatir(s));
            FiyatSatiriKaydi? yeni = null;
            decimal? yeniFiyat;
            try
            {
                switch (r.Operation)
                {
                    case "miras":
                        if (ana is null) { yanit.Skipped++; continue; }
                        yeniFiyat = Fiyatlama.Coz(v, l, p, 1, bugun, haric: ana).Fiyat;
                        break;
                    case "sabitle":
                        if (eski is null) { yanit.Skipped++; continue; }
                        var deger = Tutar.Oku(r.Value)!.Value;
                        yeniFiyat = Yuvarla(r.ValueKind == "tutar" ? eski.Value + deger : eski.Value * (1 + deger / 100), r.Rounding);
                        if (yeniFiyat < 0) { yanit.Skipped++; continue; }
                        yeni = new FiyatSatiriKaydi { Tur = "net", Deger = Tutar.Yaz(yeniFiyat.Value) };
                        break;
                    default:
                        yeniFiyat = Formul.Hesapla(r.Formula, p);
                        yeni = new FiyatSatiriKaydi { Tur = "formul", Formul = r.Formula.Trim() };
                        break;
                }
            }
            catch (FormatException)
            {
                yanit.Skipped++;
                continue;
            }
            yanit.Affected++;
            if (yanit.Samples.Count < OrnekSayisi)
                yanit.Samples.Add(new BulkSample
                {
                    ProductId = p.Id, Code = p.Code, Name = p.Name,
                    OldPrice = eski is { } e ? Tutar.Yaz(e) : "", NewPrice = yeniFiyat is { } y ? Tutar.Yaz(y) : "",
                });
            if (!uygula) continue;
            if (ana is not null) v.FiyatSatirlari.Remove(ana);
            if (yeni is null) continue;
            yeni.Uid = ana?.Uid ?? Guid.NewGuid().ToString();
            yeni.ListeId = l.Id;
            yeni.UrunId = p.Id;
            yeni.KarsilastirmaFiyati = ana?.KarsilastirmaFiyati ?? "";
            v.FiyatSatirlari.Add(yeni);
        }
        return yanit;
    }

    /// <summary>0 yok; 90, 99, 50 kuruş kısmını o değere getirir; 100 tam sayıya yuvarlar.</summary>
    private static decimal Yuvarla(decimal fiyat, int yuvarlama) => yuvarlama switch
    {
        100 => Math.Round(fiyat, 0, MidpointRounding.AwayFromZero),
        > 0 and < 100 => Math.Floor(fiyat) + yuvarlama / 100m,
        _ => fiyat,
    };

    /// <summary>Kademesiz ve tarihsiz satır ürünün listedeki ana satırıdır.</summary>
    private static bool AnaSatir(FiyatSatiriKaydi s) => Fiyatlama.Esik(s) == 0 && s.Baslangic.Length == 0 && s.Bitis.Length == 0;

    private static string SatirFiyati(FiyatSatiriKaydi s, Product p)
    {
        try { return Tutar.Yaz(Fiyatlama.SatirFiyati(s, p)); }
        catch (FormatException) { return ""; }
    }

    /// <summary>Satırın denetim kaydındaki hali.</summary>
    private static PriceListTier? Kayit(FiyatSatiriKaydi? s) => s is null ? null : new PriceListTier
    {
        RowUid = s.Uid, MinQuantity = s.MinMiktar, SalePrice = s.Deger, SaleFormula = s.Formul, ValidFrom = s.Baslangic,
        ValidTo = s.Bitis, CompareAtPrice = s.KarsilastirmaFiyati,
    };

    public static PriceList Liste(Veri v, string uid) =>
        v.FiyatListeleri.FirstOrDefault(l => l.Uid == uid) ?? throw Hata.Yok("Fiyat listesi");

    /// <summary>Listenin kopyası; fiyat sayısı listede satırı olan kart sayısıdır.</summary>
    private static PriceList Kopya(Veri v, PriceList l)
    {
        var k = l.Clone();
        k.PriceCount = v.FiyatSatirlari.Where(s => s.ListeId == l.Id).Select(s => s.UrunId).Distinct().Count();
        return k;
    }

    /// <summary>
    /// Listeyi açar (uid null) ya da günceller: ad zorunlu ve tekil, tarihler yyyy-MM-dd ve sıralı,
    /// varsayılan formül hesaplanabilir; kasada gösterilen liste sayısı <see cref="KasaSiniri"/>'ni aşamaz.
    /// </summary>
    private PriceListSaveResponse ListeYaz(ServerCallContext context, PriceListInput? g, string? uid)
    {
        Yetki.Iste(context, "product.price");
        new AlanDenetimi().Var("input", g is not null).Denetle();
        var denetim = new AlanDenetimi().Dolu("input.name", g!.Name);
        Tarihler(denetim, "input.starts_at", g.StartsAt, "input.ends_at", g.EndsAt);
        if (g.DefaultFormula.Trim().Length > 0)
            try { Formul.Hesapla(g.DefaultFormula, new Product()); }
            catch (FormatException ex) { denetim.Ekle("input.default_formula", AlanDenetimi.Gecersiz, ex.Message); }
        denetim.Denetle();
        return depo.Yaz(v =>
        {
            var l = uid is null ? null : Liste(v, uid);
            if (v.FiyatListeleri.Any(x => x != l && string.Equals(x.Name, g.Name.Trim(), StringComparison.OrdinalIgnoreCase)))
                throw Hata.Var($"'{g.Name.Trim()}' adlı fiyat listesi");
            var goster = g.HasShowInQuickSale ? g.ShowInQuickSale : l?.ShowInQuickSale ?? false;
            if (goster && l is not { ShowInQuickSale: true } && v.FiyatListeleri.Count(x => x.ShowInQuickSale) >= KasaSiniri)
                new AlanDenetimi().Ekle("input.show_in_quick_sale", "QUICK_SALE_PRICE_LIST_LIMIT",
                    $"Kasada en çok {KasaSiniri} liste gösterilebilir.").Denetle();
            var eski = l?.Clone();
            if (l is null) v.FiyatListeleri.Add(l = new PriceList { Uid = Guid.NewGuid().ToString(), Id = v.YeniId("fiyat_listesi") });
            if (goster && !l.ShowInQuickSale)
                l.QuickSaleSortOrder = v.FiyatListeleri.Where(x => x.ShowInQuickSale).Select(x => x.QuickSaleSortOrder).DefaultIfEmpty(0).Max() + 1;
            l.Name = g.Name.Trim();
            l.Description = g.Description;
            l.Status = g.HasStatus ? g.Status : uid is null || l.Status;
            l.StartsAt = g.StartsAt;
            l.EndsAt = g.EndsAt;
            l.DefaultFormula = g.DefaultFormula.Trim();
            l.ShowInQuickSale = goster;
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "PriceList", l.Uid, eski, l);
            return new PriceListSaveResponse { PriceList = Kopya(v, l) };
        });
    }

    /// <summary>Boş ya da yyyy-MM-dd tarih; ikisi de doluysa bitiş başlangıçtan önce olamaz.</summary>
    private static void Tarihler(AlanDenetimi denetim, string basAlan, string bas, string sonAlan, string son)
    {
        foreach (var (alan, deger) in new[] { (basAlan, bas), (sonAlan, son) })
            if (deger.Length > 0 && !DateOnly.TryParseExact(deger, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                denetim.Ekle(alan, AlanDenetimi.Gecersiz, $"{alan} yyyy-MM-dd biçiminde olmalı.");
        if (bas.Length > 0 && son.Length > 0 && string.CompareOrdinal(son, bas) < 0)
            denetim.Ekle(sonAlan, AlanDenetimi.Gecersiz, "Bitiş tarihi başlangıçtan önce olamaz.");
    }
}
