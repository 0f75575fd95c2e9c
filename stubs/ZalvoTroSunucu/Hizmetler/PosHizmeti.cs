/*
 * PosServisi: what the point of sale reads and writes around selling. Quick-key categories (pages
 * of a palette), keys (each with its product card as saved now, in their saved order within the
 * page), palettes and the default palette, each created, changed and deleted (a deleted page takes
 * its keys, a deleted palette its pages); shifts: a cashier opens one on a cash account (its
 * opening float is the account's balance then), and its Z sums the sales sent under it, by
 * payment method, with the sales summary of those sales; closing keeps the counted cash and its
 * difference from the expected cash; the caller's open shift and the shifts of a date range; the
 * price lists a cashier may pick at checkout and a list's price bundle; the void reasons; and the
 * line voids the cashier records, kept once per client uid (a repeat is answered as a duplicate).
 */
using System.Globalization;
using System.Security.Cryptography;
using Google.Protobuf;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class PosHizmeti(Depo depo) : PosServisi.PosServisiBase
{
    public override Task<QuickKeyCategoryListResponse> HizliTusKategoriListele(QuickKeyCategoryListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new QuickKeyCategoryListResponse { Categories = { v.HizliTusKategorileri.Select(k => k.Clone()) } }));

    public override Task<QuickKeyProductListResponse> HizliTusListele(QuickKeyProductListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new QuickKeyProductListResponse
        {
            Assignments =
            {
                v.HizliTuslar.OrderBy(t => t.CategoryId).ThenBy(t => t.SortOrder).Select(t =>
                {
                    var kopya = t.Clone();
                    kopya.Product = v.Urunler.FirstOrDefault(p => p.Id == t.ProductId)?.Clone();
                    return kopya;
                }),
            },
        }));

    public override Task<QuickKeyPaletteListResponse> HizliTusPaletListele(QuickKeyPaletteListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new QuickKeyPaletteListResponse { Palettes = { v.HizliTusPaletleri.Select(p => p.Clone()) } }));

    public override Task<QuickKeyDefaultPaletteResponse> HizliTusVarsayilanPaletOku(QuickKeyDefaultPaletteReadRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new QuickKeyDefaultPaletteResponse { PaletteId = v.VarsayilanPaletId }));

    /// <summary>Çağıranın açık vardiyası; yoksa boş yanıt.</summary>
    public override Task<PosSessionCurrentResponse> OturumAktif(PosSessionCurrentRequest request, ServerCallContext context)
    {
        var id = Yetki.Cagiran(context).Kullanici.Id;
        return Task.FromResult(depo.Oku(v => new PosSessionCurrentResponse
        {
            Session = v.PosOturumlari.LastOrDefault(s => s.OpenedBy == id && s.Status == PosSessionStatus.Open)?.Clone(),
        }));
    }

    /// <summary>Kasada seçilebilen listeler: etkin, hızlı satışta gösterilen ve bugün geçerli olanlar.</summary>
    public override Task<PosPriceListOptionsResponse> FiyatListesiSecenekleri(PosPriceListOptionsRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Cagiran(context).Kullanici;
        var bugun = DateTime.Today;
        return Task.FromResult(depo.Oku(v => new PosPriceListOptionsResponse
        {
            Options =
            {
                v.FiyatListeleri
                    .Where(l => l.Status && l.ShowInQuickSale
                                && (Tarih(l.StartsAt) is not { } bas || bas <= bugun)
                                && (Tarih(l.EndsAt) is not { } son || son >= bugun))
                    .OrderBy(l => l.QuickSaleSortOrder)
                    .Select(l => new PosPriceListOption { Uid = l.Uid, Name = l.Name, SortOrder = l.QuickSaleSortOrder, EndsAt = l.EndsAt }),
            },
            CanSelect = Yetki.Yetkili(kullanici, "pos.price_list.select"),
        }));
    }

    /// <summary>
    /// Listenin fiyat demeti: her ürünün bugün geçerli her kademesi için listenin (satır, kademe,
    /// varsayılan formül, kart fiyatı) fiyatı, fiyatı çıkmayan ürün eksiklerde; kayıtlı olmayan liste
    /// için gerekçeli boş demet.
    /// </summary>
    public override Task<PosPriceBundleResponse> FiyatDemetiOku(PosPriceBundleRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var liste = v.FiyatListeleri.FirstOrDefault(l => l.Uid == request.PriceListUid);
            if (liste is null)
                return new PosPriceBundleResponse
                {
                    PriceListUid = request.PriceListUid,
                    Reason = "not_found",
                    Message = "Fiyat listesi bulunamadı.",
                };
            // Prices are today's (dated rows included), so the bundle holds until the day's end, or
            // the list's end day if that has passed.
            var (bugun, gun) = (DateTime.Today, DateOnly.FromDateTime(DateTime.Today));
            var demet = new PosPriceBundleResponse
            {
                PriceListUid = liste.Uid,
                PriceListName = liste.Name,
                ValidUntil = new DateTimeOffset((Tarih(liste.EndsAt) is { } son && son < bugun ? son : bugun).AddDays(1)).ToString("O", CultureInfo.InvariantCulture),
            };
            foreach (var urun in v.Urunler)
                foreach (var esik in v.FiyatSatirlari.Where(s => s.ListeId == liste.Id && s.UrunId == urun.Id && Fiyatlama.Gecerli(s, gun))
                             .Select(Fiyatlama.Esik).Append(0m).Distinct().Order())
                {
                    var f = Fiyatlama.Coz(v, liste, urun, esik, gun);
                    demet.Segments.Add(new PosPriceBundleSegment
                    {
                        ProductId = urun.Id, MinQuantity = esik.ToString(CultureInfo.InvariantCulture), Source = f.Katman,
                        Price = Tutar.Yaz(Fiyatlama.Dahil(f.Fiyat ?? 0, urun)), PriceExcl = Tutar.Yaz(Fiyatlama.Haric(f.Fiyat ?? 0, urun)),
                        VatRate = urun.VatRate.ToString(CultureInfo.InvariantCulture),
                    });
                    if (f.Fiyat is not > 0)
                        demet.Missing.Add(new PosPriceBundleMissing
                        {
                            ProductId = urun.Id, Reason = f.Fiyat is null ? "FORMULA_ERROR" : "ZERO_PRICE",
                            Message = f.Fiyat is null ? f.Hata : $"'{urun.Name}' ürününün fiyatı sıfır.",
                        });
                }
            demet.Version = Convert.ToHexString(SHA256.HashData(demet.ToByteArray()))[..16];
            demet.GeneratedAt = DateTime.UtcNow.ToString("O", CultureInfo.InvariantCulture);
            return demet;
        }));

    public override Task<PosVoidReasonListResponse> IptalSebepListele(PosVoidReasonListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new PosVoidReasonListResponse { Reasons = { v.IptalSebepleri.Select(s => s.Clone()) } }));

    public override Task<PosLineVoidWriteResponse> SepetSatirIptalKaydet(PosLineVoidWriteRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "pos.delete").Kullanici;
        var denetim = new AlanDenetimi();
        for (var i = 0; i < request.Items.Count; i++)
        {
            denetim.Dolu($"items[{i}].client_uid", request.Items[i].ClientUid);
            if (request.Items[i].Kind is not ("removed" or "reduced"))
                denetim.Ekle($"items[{i}].kind", AlanDenetimi.Gecersiz, "Tür removed ya da reduced olmalı.");
        }
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            if (request.Items.Any(g => v.SatirIptalleri.All(s => s.Girdi.ClientUid != g.ClientUid))) Onay.Iste(v, context, Onay.PosSatirSilme);
            var yanit = new PosLineVoidWriteResponse();
            foreach (var g in request.Items)
            {
                var eski = v.SatirIptalleri.FirstOrDefault(s => s.Girdi.ClientUid == g.ClientUid);
                if (eski is null)
                {
                    eski = new SatirIptalKaydi
                    {
                        Uid = Guid.NewGuid().ToString(), Girdi = g.Clone(), KullaniciId = kullanici.Id, Kayit = DateTimeOffset.UtcNow,
                    };
                    v.SatirIptalleri.Add(eski);
                    Denetim.Yaz(v, context, Denetim.Ekleme, "PosLineVoid", eski.Uid, null, g);
                    yanit.Results.Add(new PosLineVoidResult { ClientUid = g.ClientUid, Uid = eski.Uid });
                }
                else
                    yanit.Results.Add(new PosLineVoidResult { ClientUid = g.ClientUid, Uid = eski.Uid, Duplicate = true });
            }
            return yanit;
        }));
    }

    public override Task<QuickKeyCategorySaveResponse> HizliTusKategoriOlustur(QuickKeyCategoryCreateRequest request, ServerCallContext context) =>
        KategoriYaz(context, "", request.Input);

    public override Task<QuickKeyCategorySaveResponse> HizliTusKategoriGuncelle(QuickKeyCategoryUpdateRequest request, ServerCallContext context) =>
        KategoriYaz(context, request.Uid, request.Input);

    private Task<QuickKeyCategorySaveResponse> KategoriYaz(ServerCallContext context, string uid, QuickKeyCategoryInput? g)
    {
        Yetki.Iste(context, "pos.setup");
        new AlanDenetimi().Var("input", g is not null).Dolu("input.name", g?.Name).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            Palet(v, g!.PaletteId);
            var k = uid.Length == 0 ? null : v.HizliTusKategorileri.FirstOrDefault(k => k.Uid == uid) ?? throw Hata.Yok("Hızlı tuş sayfası");
            var eski = k?.Clone();
            if (k is null)
            {
                k = new QuickKeyCategory { Id = v.YeniId("hizli_tus_kategori"), Uid = Guid.NewGuid().ToString() };
                v.HizliTusKategorileri.Add(k);
            }
            (k.Name, k.TextColor, k.BgColor, k.FontSize, k.IsBold, k.ImagePath, k.PaletteId, k.LayoutJson) =
                (g.Name.Trim(), g.TextColor, g.BgColor, g.FontSize, g.IsBold, g.ImagePath, g.PaletteId, g.LayoutJson);
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "QuickKeyCategory", k.Uid, eski, k);
            return new QuickKeyCategorySaveResponse { Category = k.Clone() };
        }));
    }

    /// <summary>Sayfayı tuşlarıyla birlikte siler.</summary>
    public override Task<QuickKeyCategoryDeleteResponse> HizliTusKategoriSil(QuickKeyCategoryDeleteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "pos.setup");
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = v.HizliTusKategorileri.FirstOrDefault(k => k.Uid == request.Uid) ?? throw Hata.Yok("Hızlı tuş sayfası");
            KategoriSil(v, k);
            Denetim.Yaz(v, context, Denetim.Silme, "QuickKeyCategory", k.Uid, k, null);
            return new QuickKeyCategoryDeleteResponse();
        }));
    }

    public override Task<QuickKeyProductSaveResponse> HizliTusOlustur(QuickKeyProductCreateRequest request, ServerCallContext context) =>
        TusYaz(context, "", request.Input);

    public override Task<QuickKeyProductSaveResponse> HizliTusGuncelle(QuickKeyProductUpdateRequest request, ServerCallContext context) =>
        TusYaz(context, request.Uid, request.Input);

    /// <summary>Tuşu yazar; sayfası değişen (ya da yeni) tuş sayfanın sonuna gelir (sıra 0'dan sayılır, programın ızgara sırası gibi). Yanıtta ürün kartıyla döner.</summary>
    private Task<QuickKeyProductSaveResponse> TusYaz(ServerCallContext context, string uid, QuickKeyProductInput? g)
    {
        Yetki.Iste(context, "pos.setup");
        new AlanDenetimi().Var("input", g is not null).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var t = uid.Length == 0 ? null : v.HizliTuslar.FirstOrDefault(t => t.Uid == uid) ?? throw Hata.Yok("Hızlı tuş");
            var urun = v.Urunler.FirstOrDefault(p => p.Id == g!.ProductId);
            var d = new AlanDenetimi();
            if (v.HizliTusKategorileri.All(k => k.Id != g!.CategoryId))
                d.Ekle("input.category_id", g!.CategoryId == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "Hızlı tuş sayfası bulunamadı.");
            if (urun is null)
                d.Ekle("input.product_id", g!.ProductId == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "Ürün bulunamadı.");
            d.Denetle();
            var eski = t?.Clone();
            if (t is null)
            {
                t = new QuickKeyProduct { Id = v.YeniId("hizli_tus"), Uid = Guid.NewGuid().ToString() };
                v.HizliTuslar.Add(t);
            }
            if (eski is null || t.CategoryId != g!.CategoryId)
                t.SortOrder = v.HizliTuslar.Where(x => x.CategoryId == g!.CategoryId && x != t).Select(x => x.SortOrder).DefaultIfEmpty(-1).Max() + 1;
            (t.CategoryId, t.ProductId, t.ProductName, t.TextColor, t.BgColor, t.FontSize, t.IsBold, t.ImagePath,
                t.DetailText, t.DetailColor, t.DetailSize, t.DetailBold) =
                (g!.CategoryId, g.ProductId, g.ProductName.Trim().Length > 0 ? g.ProductName.Trim() : urun!.Name, g.TextColor, g.BgColor,
                    g.FontSize, g.IsBold, g.ImagePath, g.DetailText, g.DetailColor, g.DetailSize, g.DetailBold);
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "QuickKeyProduct", t.Uid, eski, t);
            var kopya = t.Clone();
            kopya.Product = urun!.Clone();
            return new QuickKeyProductSaveResponse { Assignment = kopya };
        }));
    }

    public override Task<QuickKeyProductDeleteResponse> HizliTusSil(QuickKeyProductDeleteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "pos.setup");
        return Task.FromResult(depo.Yaz(v =>
        {
            var t = v.HizliTuslar.FirstOrDefault(t => t.Uid == request.Uid) ?? throw Hata.Yok("Hızlı tuş");
            v.HizliTuslar.Remove(t);
            Denetim.Yaz(v, context, Denetim.Silme, "QuickKeyProduct", t.Uid, t, null);
            return new QuickKeyProductDeleteResponse();
        }));
    }

    /// <summary>Sayfanın tuşlarını verilen sıraya dizer; listede olmayan tuşlar sonda, eski sıralarıyla kalır.</summary>
    public override Task<QuickKeyProductReorderResponse> HizliTusSirala(QuickKeyProductReorderRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "pos.setup");
        return Task.FromResult(depo.Yaz(v =>
        {
            if (v.HizliTusKategorileri.All(k => k.Id != request.CategoryId)) throw Hata.Yok("Hızlı tuş sayfası");
            var tuslar = v.HizliTuslar.Where(t => t.CategoryId == request.CategoryId)
                .OrderBy(t => request.Uids.IndexOf(t.Uid) is var i and >= 0 ? i : request.Uids.Count + t.SortOrder).ToList();
            for (var i = 0; i < tuslar.Count; i++)
            {
                var eski = tuslar[i].Clone();
                tuslar[i].SortOrder = i;
                Denetim.Yaz(v, context, Denetim.Guncelleme, "QuickKeyProduct", tuslar[i].Uid, eski, tuslar[i]);
            }
            return new QuickKeyProductReorderResponse();
        }));
    }

    public override Task<QuickKeyPaletteSaveResponse> HizliTusPaletOlustur(QuickKeyPaletteCreateRequest request, ServerCallContext context) =>
        PaletYaz(context, "", request.Name);

    public override Task<QuickKeyPaletteSaveResponse> HizliTusPaletGuncelle(QuickKeyPaletteUpdateRequest request, ServerCallContext context) =>
        PaletYaz(context, request.Uid, request.Name);

    private Task<QuickKeyPaletteSaveResponse> PaletYaz(ServerCallContext context, string uid, string ad)
    {
        Yetki.Iste(context, "pos.setup");
        new AlanDenetimi().Dolu("name", ad).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var p = uid.Length == 0 ? null : v.HizliTusPaletleri.FirstOrDefault(p => p.Uid == uid) ?? throw Hata.Yok("Palet");
            var eski = p?.Clone();
            if (p is null)
            {
                p = new QuickKeyPalette { Id = v.YeniId("hizli_tus_palet"), Uid = Guid.NewGuid().ToString() };
                v.HizliTusPaletleri.Add(p);
            }
            p.Name = ad.Trim();
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "QuickKeyPalette", p.Uid, eski, p);
            return new QuickKeyPaletteSaveResponse { Palette = p.Clone() };
        }));
    }

    /// <summary>Paleti sayfaları ve tuşlarıyla siler; varsayılansa genel palet (0) varsayılan olur.</summary>
    public override Task<QuickKeyPaletteDeleteResponse> HizliTusPaletSil(QuickKeyPaletteDeleteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "pos.setup");
        return Task.FromResult(depo.Yaz(v =>
        {
            var p = v.HizliTusPaletleri.FirstOrDefault(p => p.Uid == request.Uid) ?? throw Hata.Yok("Palet");
            v.HizliTusPaletleri.Remove(p);
            foreach (var k in v.HizliTusKategorileri.Where(k => k.PaletteId == p.Id).ToList()) KategoriSil(v, k);
            if (v.VarsayilanPaletId == p.Id) v.VarsayilanPaletId = 0;
            Denetim.Yaz(v, context, Denetim.Silme, "QuickKeyPalette", p.Uid, p, null);
            return new QuickKeyPaletteDeleteResponse();
        }));
    }

    public override Task<QuickKeyDefaultPaletteResponse> HizliTusVarsayilanPaletYaz(QuickKeyDefaultPaletteWriteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "pos.setup");
        return Task.FromResult(depo.Yaz(v =>
        {
            Palet(v, request.PaletteId);
            v.VarsayilanPaletId = request.PaletteId;
            return new QuickKeyDefaultPaletteResponse { PaletteId = v.VarsayilanPaletId };
        }));
    }

    private static void KategoriSil(Veri v, QuickKeyCategory k)
    {
        v.HizliTusKategorileri.Remove(k);
        v.HizliTuslar.RemoveAll(t => t.CategoryId == k.Id);
    }

    /// <summary>Palet 0 (genel) ya da kayıtlı bir palet olmalı.</summary>
    private static void Palet(Veri v, long id)
    {
        if (id != 0 && v.HizliTusPaletleri.All(p => p.Id != id))
            new AlanDenetimi().Ekle("palette_id", AlanDenetimi.Gecersiz, "Palet bulunamadı.").Denetle();
    }

    public override Task<PosSessionCurrentResponse> OturumAc(PosSessionOpenRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "pos.session").Kullanici;
        return Task.FromResult(depo.Yaz(v =>
        {
            if (v.Hesaplar.FirstOrDefault(h => h.Id == request.PayAccountId && h.CardType == 1) is null)
                new AlanDenetimi().Ekle("pay_account_id", request.PayAccountId == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz,
                    "Kasa hesabı bulunamadı.").Denetle();
            if (v.PosOturumlari.Any(s => s.OpenedBy == kullanici.Id && s.Status == PosSessionStatus.Open))
                throw Defter.Olmaz("Açık bir vardiyanız var; önce onu kapatın.");
            var devir = Tutar.Yaz(Defter.HesapBakiyesi(v, request.PayAccountId));
            var oturum = new PosSession
            {
                Id = v.YeniId("pos_oturum"), Uid = Guid.NewGuid().ToString(), Status = PosSessionStatus.Open,
                PayAccountId = request.PayAccountId, OpenedAt = Defter.Simdi(), OpenedBy = kullanici.Id, OpeningFloat = devir,
                ExpectedCash = devir, DocNote = request.Note.Trim(),
            };
            v.PosOturumlari.Add(oturum);
            Denetim.Yaz(v, context, Denetim.Ekleme, "PosSession", oturum.Uid, null, oturum);
            return new PosSessionCurrentResponse { Session = oturum.Clone() };
        }));
    }

    public override Task<PosSessionZResponse> OturumZ(PosSessionZRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "pos.session");
        return Task.FromResult(depo.Oku(v => new PosSessionZResponse { Summary = Z(v, Oturum(v, request.Uid)) }));
    }

    /// <summary>Vardiyayı kapatır: beklenen nakit Z'ninki, fark sayılanla beklenenin farkıdır.</summary>
    public override Task<PosSessionZResponse> OturumKapat(PosSessionCloseRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "pos.session");
        if (Tutar.Oku(request.CountedCash) is not decimal sayilan)
        {
            new AlanDenetimi().Ekle("counted_cash", AlanDenetimi.Gecersiz, "Sayılan nakit 1234.56 biçiminde olmalı.").Denetle();
            sayilan = 0;
        }
        return Task.FromResult(depo.Yaz(v =>
        {
            var oturum = Oturum(v, request.Uid);
            if (oturum.Status != PosSessionStatus.Open) throw Defter.Olmaz("Vardiya zaten kapalı.");
            var eski = oturum.Clone();
            var beklenen = Tutar.Oku(Z(v, oturum).ExpectedCash) ?? 0;
            oturum.Status = PosSessionStatus.Closed;
            oturum.ClosedAt = Defter.Simdi();
            oturum.ExpectedCash = Tutar.Yaz(beklenen);
            oturum.CountedCash = Tutar.Yaz(sayilan);
            oturum.CashDiff = Tutar.Yaz(sayilan - beklenen);
            if (request.Note.Trim().Length > 0) oturum.DocNote = request.Note.Trim();
            Denetim.Yaz(v, context, Denetim.Guncelleme, "PosSession", oturum.Uid, eski, oturum);
            return new PosSessionZResponse { Summary = Z(v, oturum) };
        }));
    }

    public override Task<PosSessionListResponse> OturumListele(PosSessionListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "pos.session");
        return Task.FromResult(depo.Oku(v => new PosSessionListResponse
        {
            Sessions =
            {
                v.PosOturumlari.Where(s => Defter.Aralikta(s.OpenedAt, request.FromDate, request.ToDate) && (request.UserId == 0 || s.OpenedBy == request.UserId))
                    .OrderByDescending(s => s.OpenedAt, StringComparer.Ordinal)
                    .Select(s => new PosSessionListItem
                    {
                        Session = Z(v, s).Session, PayAccountName = v.Hesaplar.FirstOrDefault(h => h.Id == s.PayAccountId)?.Name ?? "",
                        UserName = Defter.KullaniciAdi(v, s.OpenedBy),
                    }),
            },
        }));
    }

    private static PosSession Oturum(Veri v, string uid) =>
        v.PosOturumlari.FirstOrDefault(s => s.Uid == uid) ?? throw Hata.Yok("Vardiya");

    /// <summary>
    /// Vardiyanın Z'si: altında gönderilen satış ve iadeler, ödeme yöntemlerine göre (iadeler düşülür),
    /// belge türü başına nakit hareketleri (iadeler eksi) ve bu belgelerin satış özeti; beklenen nakit
    /// açılıştaki kasa bakiyesi ile nakit tahsilatın toplamıdır (kapanmış vardiyada kapanışta yazılan).
    /// </summary>
    internal static PosSessionZ Z(Veri v, PosSession oturum)
    {
        var rapor = RaporHizmeti.Ozet(v, "", "", 0, oturum);
        var belgeler = v.Faturalar.Where(f => f.Fatura.Header.PosSessionId == oturum.Id).Select(f => f.Fatura.Header.Uid).ToHashSet();
        var z = new PosSessionZ
        {
            Session = oturum.Clone(), SalesCount = rapor.SalesCount, ReturnCount = rapor.ReturnCount, GrossSales = rapor.Revenue,
            ReturnsTotal = rapor.ReturnsTotal, NetTotal = rapor.NetRevenue, CashTotal = rapor.CashTotal, CardTotal = rapor.CardTotal,
            WireTotal = rapor.WireTotal, Report = rapor,
            Movements =
            {
                Defter.HesapHareketleri(v).Where(h => belgeler.Contains(h.TransUid) && h.Yontem == Defter.Nakit).GroupBy(h => h.Tur).OrderBy(g => g.Key)
                    .Select(g => new PosSessionMovement
                    {
                        TransType = g.Key, Name = Defter.TurAdi(g.Key), Count = g.Select(h => h.TransUid).Distinct().Count(),
                        Amount = Tutar.Yaz(g.Sum(h => h.Borc - h.Alacak)),
                    }),
            },
        };
        z.ExpectedCash = oturum.Status == PosSessionStatus.Open
            ? Tutar.Yaz((Tutar.Oku(oturum.OpeningFloat) ?? 0) + (Tutar.Oku(rapor.CashTotal) ?? 0))
            : oturum.ExpectedCash;
        z.Session.ExpectedCash = z.ExpectedCash;
        return z;
    }

    private static DateTime? Tarih(string ham) =>
        DateTime.TryParse(ham, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t) ? t.Date : null;
}
