/*
 * StokServisi: stock in and out vouchers and stock balances. A voucher's lines name a product by
 * uid and a stock place (the store of the line or of the voucher); it is kept with its lines
 * resolved to the product card and store, a document number (SGF for in, SCF for out, the issue
 * year and a running number) and trans type 1090 (in) or 1091 (out). BakiyeListele sums the stock
 * movements (Defter: vouchers, sales and returns, approved counts) per product and stock place.
 * Stock place 0, the program's default depot, is the caller's own store.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class StokHizmeti(Depo depo) : StokServisi.StokServisiBase
{
    /// <summary>Ürün ve stok yeri başına bakiye; sıfır bakiyeler yalnız istenirse.</summary>
    public override Task<StockBalanceListResponse> BakiyeListele(StockBalanceListRequest request, ServerCallContext context)
    {
        var urunler = request.ProductIds.Append(request.ProductId).Where(id => id != 0).ToHashSet();
        return Task.FromResult(depo.Oku(v =>
        {
            var yanit = new StockBalanceListResponse();
            foreach (var g in Defter.StokHareketleri(v)
                         .Where(h => (urunler.Count == 0 || urunler.Contains(h.UrunId)) && (request.StockStoreId == 0 || h.StokYeriId == request.StockStoreId))
                         .GroupBy(h => (h.UrunId, h.StokYeriId)).OrderBy(g => g.Key))
            {
                var miktar = g.Sum(h => h.Miktar);
                if (miktar == 0 && !request.IncludeZero) continue;
                var urun = v.Urunler.FirstOrDefault(p => p.Id == g.Key.UrunId);
                yanit.Balances.Add(new StockBalance
                {
                    ProductId = g.Key.UrunId, StockStoreId = g.Key.StokYeriId, ProductCode = urun?.Code ?? "",
                    ProductName = urun?.Name ?? "", Unit = urun?.Unit ?? "", StockStoreName = Defter.StokYeriAdi(v, g.Key.StokYeriId),
                    Quantity = (double)miktar,
                });
            }
            return yanit;
        }));
    }

    /// <summary>Tarih aralığındaki fişler, yeniden eskiye, satırsız.</summary>
    public override Task<StockVoucherListResponse> FisListele(StockVoucherListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "stock.read");
        return Task.FromResult(depo.Oku(v => new StockVoucherListResponse
        {
            Vouchers =
            {
                Sayfa.Al(v.StokFisleri.Select(k => k.Fis).Where(f => Defter.Aralikta(f.IssueDate, request.FromDate, request.ToDate))
                    .OrderByDescending(f => f.IssueDate, StringComparer.Ordinal).ThenByDescending(f => f.DocNum, StringComparer.Ordinal), 1, request.Limit)
                    .Select(f =>
                    {
                        var kopya = f.Clone();
                        kopya.Lines.Clear();
                        return kopya;
                    }),
            },
        }));
    }

    public override Task<StockVoucherGetResponse> FisGetir(StockVoucherGetRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "stock.read");
        return Task.FromResult(depo.Oku(v => new StockVoucherGetResponse { Voucher = Bul(v, request.Uid).Fis.Clone() }));
    }

    public override Task<StockVoucherGetResponse> FisOlustur(StockVoucherCreateRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "stock.write").Kullanici;
        return Task.FromResult(depo.Yaz(v =>
        {
            var fis = Kur(v, request.Input, kullanici.StoreId);
            fis.Uid = Guid.NewGuid().ToString();
            fis.TransType = request.Inbound ? Defter.StokGiris : Defter.StokCikis;
            fis.TransTypeName = Defter.TurAdi(fis.TransType);
            fis.DocNum = Defter.BelgeNo(v, request.Inbound ? "SGF" : "SCF", fis.IssueDate);
            v.StokFisleri.Add(new StokFisiKaydi { Fis = fis, KullaniciId = kullanici.Id, Kayit = Defter.Simdi() });
            Denetim.Yaz(v, context, Denetim.Ekleme, "StockVoucher", fis.Uid, null, fis);
            return new StockVoucherGetResponse { Voucher = fis.Clone() };
        }));
    }

    /// <summary>Fişin tarihini, notunu ve satırlarını yeniler; numarası ve türü kalır.</summary>
    public override Task<StockVoucherGetResponse> FisGuncelle(StockVoucherUpdateRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "stock.write").Kullanici;
        return Task.FromResult(depo.Yaz(v =>
        {
            var kayit = Bul(v, request.Uid);
            var eski = kayit.Fis;
            var fis = Kur(v, request.Input, kullanici.StoreId);
            Onay.Iste(v, context, Onay.BelgeDuzeltme);
            fis.Uid = eski.Uid;
            fis.DocNum = eski.DocNum;
            fis.TransType = eski.TransType;
            fis.TransTypeName = eski.TransTypeName;
            kayit.Fis = fis;
            Denetim.Yaz(v, context, Denetim.Guncelleme, "StockVoucher", fis.Uid, eski, fis);
            return new StockVoucherGetResponse { Voucher = fis.Clone() };
        }));
    }

    public override Task<StockVoucherDeleteResponse> FisSil(StockVoucherDeleteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "stock.delete");
        return Task.FromResult(depo.Yaz(v =>
        {
            var kayit = Bul(v, request.Uid);
            Onay.Iste(v, context, Onay.BelgeSilme);
            v.StokFisleri.Remove(kayit);
            Denetim.Yaz(v, context, Denetim.Silme, "StockVoucher", kayit.Fis.Uid, kayit.Fis, null);
            return new StockVoucherDeleteResponse();
        }));
    }

    private static StokFisiKaydi Bul(Veri v, string uid) =>
        v.StokFisleri.FirstOrDefault(k => k.Fis.Uid == uid) ?? throw Hata.Yok("Stok fişi");

    /// <summary>Girdiyi denetler ve satırları ürün kartı ile stok yerine (0: <paramref name="varsayilan"/>) çözülmüş fişe çevirir.</summary>
    private static StockVoucher Kur(Veri v, StockVoucherInput? g, long varsayilan)
    {
        new AlanDenetimi().Var("input", g is not null).Denetle();
        var d = new AlanDenetimi().Var("input.lines", g!.Lines.Count > 0);
        if (!Defter.TarihMi(g.IssueDate))
            d.Ekle("input.issue_date", g.IssueDate.Length == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "input.issue_date yyyy-MM-dd biçiminde zorunlu.");
        var fis = new StockVoucher { IssueDate = g.IssueDate, DocNote = g.DocNote.Trim() };
        for (var i = 0; i < g.Lines.Count; i++)
        {
            var s = g.Lines[i];
            var alan = $"input.lines[{i}]";
            var urun = v.Urunler.FirstOrDefault(p => p.Uid == s.ProductUid);
            if (urun is null) d.Ekle(alan + ".product_uid", s.ProductUid.Length == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "Ürün bulunamadı.");
            var yerId = s.StockStoreId != 0 ? s.StockStoreId : g.StockStoreId != 0 ? g.StockStoreId : varsayilan;
            if (v.Magazalar.All(m => m.Id != yerId))
                d.Ekle(alan + ".stock_store_id", yerId == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "Stok yeri bulunamadı.");
            if (Tutar.Oku(s.Quantity) is not (decimal miktar and > 0))
            {
                d.Ekle(alan + ".quantity", AlanDenetimi.Gecersiz, "Miktar sıfırdan büyük olmalı.");
                miktar = 0;
            }
            if (Tutar.Oku(s.Price) is not (decimal fiyat and >= 0))
            {
                d.Ekle(alan + ".price", AlanDenetimi.Gecersiz, "Fiyat 1234.56 biçiminde olmalı.");
                fiyat = 0;
            }
            if (urun is null) continue;
            fis.Lines.Add(new StockVoucherLine
            {
                ProductId = urun.Id, ProductUid = urun.Uid, ProductCode = urun.Code, ProductName = urun.Name, Unit = urun.Unit,
                StockStoreId = yerId, StockStoreName = Defter.StokYeriAdi(v, yerId), Quantity = Defter.MiktarYaz(miktar),
                Price = s.Price.Trim().Length > 0 ? Tutar.Yaz(fiyat) : "", LineNote = s.LineNote.Trim(),
            });
        }
        d.Denetle();
        fis.LineCount = fis.Lines.Count;
        fis.TotalQuantity = Defter.MiktarYaz(fis.Lines.Sum(s => Tutar.Oku(s.Quantity) ?? 0));
        return fis;
    }
}
