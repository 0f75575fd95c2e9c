/*
 * SayimServisi: stock counts of one stock place. A count is created as a draft (0); starting it
 * (1, counting) takes a line for every product in its scope (the listed products, the listed
 * brands, or every active card) with the book quantity of that moment. Scans name a product by uid
 * or barcode (the card's, a unit's with its multiplier, an extra one, or the card code); each
 * accepted scan is kept once per client scan id and the line's counted quantity is the sum of its
 * scans (times their multipliers) that are not undone. Review (2) sets each line's book quantity,
 * final quantity (a line never scanned counts as zero when the count says so) and difference;
 * reopening goes back to counting. Approving (3) sets them once more from the book quantity of that
 * moment and posts the differences to stock (Defter reads them as count surplus and shortage
 * movements). A count not yet approved can be cancelled (9).
 */
using System.Globalization;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

/// <summary>Sayım fişi durumları (StockCount.status).</summary>
public static class SayimDurumu
{
    public const int Taslak = 0, Sayimda = 1, Incelemede = 2, Fislendi = 3, Iptal = 9;

    public static string Ad(int durum) => durum switch
    {
        Taslak => "Taslak",
        Sayimda => "Sayımda",
        Incelemede => "İncelemede",
        Fislendi => "Fişlendi",
        _ => "İptal",
    };
}

public sealed class SayimHizmeti(Depo depo) : SayimServisi.SayimServisiBase
{
    /// <summary>Sayım satırı durumları (StockCountLine.line_status).</summary>
    private const int Sayilmadi = 0, Sayildi = 1;

    private const string YetkiKodu = "stock.count";

    public override Task<StockCountListResponse> Listele(StockCountListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, YetkiKodu);
        return Task.FromResult(depo.Oku(v => new StockCountListResponse
        {
            Counts =
            {
                Sayfa.Al(Enumerable.Reverse(v.Sayimlar).Select(k => k.Sayim).Where(s => !request.HasStatus || s.Status == request.Status), 1, request.Limit)
                    .Select(s =>
                    {
                        var kopya = s.Clone();
                        kopya.Lines.Clear();
                        return kopya;
                    }),
            },
        }));
    }

    public override Task<StockCountGetResponse> Getir(StockCountGetRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, YetkiKodu);
        return Task.FromResult(depo.Oku(v => new StockCountGetResponse { Count = Bul(v, request.Uid).Sayim.Clone() }));
    }

    public override Task<StockCountScanListResponse> OkutmaListele(StockCountScanListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, YetkiKodu);
        return Task.FromResult(depo.Oku(v => new StockCountScanListResponse
        {
            Scans = { Enumerable.Reverse(Bul(v, request.Uid).Okutmalar).Select(o => o.Okutma.Clone()) },
        }));
    }

    public override Task<StockCountGetResponse> Olustur(StockCountCreateRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, YetkiKodu).Kullanici;
        new AlanDenetimi().Var("input", request.Input is not null).Denetle();
        var g = request.Input!;
        return Task.FromResult(depo.Yaz(v =>
        {
            var d = new AlanDenetimi();
            if (v.Magazalar.All(m => m.Id != g.StockStoreId))
                d.Ekle("input.stock_store_id", g.StockStoreId == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "Stok yeri bulunamadı.");
            if (g.PlannedDate.Length > 0 && !Defter.TarihMi(g.PlannedDate))
                d.Ekle("input.planned_date", AlanDenetimi.Gecersiz, "input.planned_date yyyy-MM-dd biçiminde olmalı.");
            foreach (var uid in g.ProductUids.Where(u => v.Urunler.All(p => p.Uid != u)))
                d.Ekle("input.product_uids", AlanDenetimi.Gecersiz, $"Ürün bulunamadı: {uid}.");
            d.Denetle();
            var sayim = new StockCount
            {
                Uid = Guid.NewGuid().ToString(),
                DocNum = Defter.BelgeNo(v, "SYM", g.PlannedDate.Length > 0 ? g.PlannedDate : Defter.Simdi()),
                CountType = g.CountType, CountMode = g.CountMode, StockStoreId = g.StockStoreId,
                StockStoreName = Defter.StokYeriAdi(v, g.StockStoreId), Blind = g.Blind,
                // Without a product or brand list the whole catalogue is counted.
                ScopeComplete = g.HasScopeComplete ? g.ScopeComplete : g.ProductUids.Count == 0 && g.BrandNames.Count == 0,
                CountPendingAsZero = g.CountPendingAsZero, PostToGl = g.PostToGl, RecountThresholdPct = g.RecountThresholdPct,
                PlannedDate = g.PlannedDate, DocNote = g.DocNote.Trim(),
            };
            Durum(sayim, SayimDurumu.Taslak);
            v.Sayimlar.Add(new SayimKaydi
            {
                Sayim = sayim, UrunUidleri = [.. g.ProductUids], Markalar = [.. g.BrandNames], KullaniciId = kullanici.Id,
            });
            Denetim.Yaz(v, context, Denetim.Ekleme, "StockCount", sayim.Uid, null, sayim);
            return new StockCountGetResponse { Count = sayim.Clone() };
        }));
    }

    /// <summary>Kapsamdaki her ürüne o anki defter miktarıyla bir satır açar.</summary>
    public override Task<StockCountGetResponse> Baslat(StockCountUidRequest request, ServerCallContext context) =>
        Degistir(request, context, SayimDurumu.Taslak, (v, k) =>
        {
            var s = k.Sayim;
            foreach (var p in v.Urunler.Where(p => p.Status && Kapsamda(k, p))) SatirAc(v, s, p, Sayilmadi);
            s.SnapshotAt = s.StartedAt = Defter.Simdi();
            Durum(s, SayimDurumu.Sayimda);
        });

    public override Task<StockCountEntryResponse> Okut(StockCountEntryRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, YetkiKodu).Kullanici;
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = Bul(v, request.Uid);
            var s = k.Sayim;
            if (s.Status != SayimDurumu.Sayimda) throw Defter.Olmaz($"Sayım {SayimDurumu.Ad(s.Status)}; okutma yalnız sayımdayken yapılır.");
            var eski = s.Clone();
            var yanit = new StockCountEntryResponse();
            foreach (var g in request.Scans)
            {
                if (g.ClientScanId.Length > 0 && k.Okutmalar.Any(o => o.IstemciId == g.ClientScanId))
                {
                    yanit.Duplicates++;
                    continue;
                }
                var barkod = g.Barcode.Trim();
                var (urun, carpan) = g.ProductUid.Length > 0 ? (v.Urunler.FirstOrDefault(p => p.Uid == g.ProductUid), 1m) : Barkodla(v, barkod);
                if (Tutar.Oku(g.Qty) is not (decimal miktar and >= 0))
                {
                    yanit.Rejected++;
                    yanit.Warnings.Add($"{barkod}{g.ProductUid}: miktar geçersiz ({g.Qty}).");
                    continue;
                }
                var satir = urun is null ? null : s.Lines.FirstOrDefault(l => l.ProductId == urun.Id);
                if (urun is not null && satir is null)
                {
                    // A card in scope without a line (added or activated since the start) gets one.
                    if (!Kapsamda(k, urun))
                    {
                        yanit.Rejected++;
                        yanit.Warnings.Add($"{urun.Name} bu sayımın kapsamında değil.");
                        continue;
                    }
                    satir = SatirAc(v, s, urun, Sayilmadi);
                }
                var okutma = new StockCountScan
                {
                    Uid = Guid.NewGuid().ToString(), RawBarcode = barkod, Qty = Defter.MiktarYaz(miktar), Multiply = Defter.MiktarYaz(carpan),
                    ScannedBy = kullanici.Id, ScannedByName = Defter.KullaniciAdi(v, kullanici.Id),
                    ScannedAt = g.ScannedAt.Length > 0 ? g.ScannedAt : Defter.Simdi(), DeviceId = g.DeviceId,
                };
                if (urun is null) yanit.Unresolved++;
                else
                {
                    okutma.ProductId = urun.Id;
                    yanit.Accepted++;
                }
                k.Okutmalar.Add(new OkutmaKaydi { Okutma = okutma, IstemciId = g.ClientScanId });
                if (satir is not null) Say(k, satir);
            }
            Ozetle(s);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "StockCount", s.Uid, eski, s);
            return yanit;
        }));
    }

    public override Task<StockCountScanCancelResponse> OkutmaGeriAl(StockCountScanCancelRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, YetkiKodu);
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = Bul(v, request.Uid);
            var s = k.Sayim;
            if (s.Status != SayimDurumu.Sayimda) throw Defter.Olmaz($"Sayım {SayimDurumu.Ad(s.Status)}; okutma yalnız sayımdayken geri alınır.");
            var okutma = k.Okutmalar.FirstOrDefault(o => o.Okutma.Uid == request.ScanUid)?.Okutma ?? throw Hata.Yok("Okutma");
            if (okutma.Cancelled) throw Defter.Olmaz("Okutma zaten geri alınmış.");
            var eski = s.Clone();
            okutma.Cancelled = true;
            if (okutma.HasProductId && s.Lines.FirstOrDefault(l => l.ProductId == okutma.ProductId) is { } satir) Say(k, satir);
            Ozetle(s);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "StockCount", s.Uid, eski, s);
            return new StockCountScanCancelResponse();
        }));
    }

    public override Task<StockCountGetResponse> Incele(StockCountUidRequest request, ServerCallContext context) =>
        Degistir(request, context, SayimDurumu.Sayimda, (v, k) =>
        {
            Farklar(v, k.Sayim, request.HasPendingAsZero ? request.PendingAsZero : k.Sayim.CountPendingAsZero);
            k.Sayim.CompletedAt = Defter.Simdi();
            Durum(k.Sayim, SayimDurumu.Incelemede);
        });

    public override Task<StockCountGetResponse> YenidenAc(StockCountUidRequest request, ServerCallContext context) =>
        Degistir(request, context, SayimDurumu.Incelemede, (_, k) =>
        {
            foreach (var l in k.Sayim.Lines)
            {
                l.ClearBookQty();
                l.ClearFinalQty();
                l.ClearDiffQty();
            }
            k.Sayim.CompletedAt = "";
            Durum(k.Sayim, SayimDurumu.Sayimda);
        });

    /// <summary>Farkları onay anının defter miktarına göre kurar ve stoğa yazar.</summary>
    public override Task<StockCountGetResponse> Onayla(StockCountUidRequest request, ServerCallContext context) =>
        Degistir(request, context, SayimDurumu.Incelemede, (v, k) =>
        {
            Farklar(v, k.Sayim, request.HasPendingAsZero ? request.PendingAsZero : k.Sayim.CountPendingAsZero);
            k.Sayim.ApprovedAt = Defter.Simdi();
            Durum(k.Sayim, SayimDurumu.Fislendi);
        });

    public override Task<StockCountGetResponse> Iptal(StockCountUidRequest request, ServerCallContext context) =>
        Degistir(request, context, null, (_, k) =>
        {
            if (k.Sayim.Status is SayimDurumu.Fislendi or SayimDurumu.Iptal)
                throw Defter.Olmaz($"Sayım {SayimDurumu.Ad(k.Sayim.Status)}; iptal edilemez.");
            Durum(k.Sayim, SayimDurumu.Iptal);
        });

    /// <summary>Sayımı <paramref name="gereken"/> durumdaysa (null: her durumda) değiştirir ve son hâlini döndürür.</summary>
    private Task<StockCountGetResponse> Degistir(StockCountUidRequest request, ServerCallContext context, int? gereken, Action<Veri, SayimKaydi> degisiklik)
    {
        Yetki.Iste(context, YetkiKodu);
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = Bul(v, request.Uid);
            if (gereken is { } d && k.Sayim.Status != d)
                throw Defter.Olmaz($"Sayım {SayimDurumu.Ad(k.Sayim.Status)}; bu işlem için {SayimDurumu.Ad(d)} olmalı.");
            var eski = k.Sayim.Clone();
            degisiklik(v, k);
            Ozetle(k.Sayim);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "StockCount", k.Sayim.Uid, eski, k.Sayim);
            return new StockCountGetResponse { Count = k.Sayim.Clone() };
        }));
    }

    /// <summary>
    /// Okutulan barkodun ürünü ve çarpanı: kartın barkodu 1, ek birimin barkodu o birimin çarpanı,
    /// yardımcı barkod ve kart kodu 1.
    /// </summary>
    private static (Product?, decimal) Barkodla(Veri v, string barkod)
    {
        if (barkod.Length == 0) return (null, 1);
        if (v.Urunler.FirstOrDefault(p => p.HasBarcode && p.Barcode == barkod) is { } kart) return (kart, 1);
        if (v.UrunBirimleri.FirstOrDefault(b => b.Birim.Barcode == barkod) is { } birim)
            return (v.Urunler.FirstOrDefault(p => p.Id == birim.UrunId), Tutar.Oku(birim.Birim.Multiply) is decimal c and > 0 ? c : 1);
        var ek = v.YardimciBarkodlar.FirstOrDefault(b => b.Barkod.Barcode == barkod)?.UrunId;
        return (v.Urunler.FirstOrDefault(p => ek is { } id ? p.Id == id : p.Code == barkod), 1);
    }

    /// <summary>Ürün listesi ya da marka listesi verilmemiş sayım bütün kataloğu kapsar.</summary>
    private static bool Kapsamda(SayimKaydi k, Product p) =>
        k.UrunUidleri.Count == 0 && k.Markalar.Count == 0
        || k.UrunUidleri.Contains(p.Uid) || k.Markalar.Contains(p.BrandName, StringComparer.CurrentCultureIgnoreCase);

    private static SayimKaydi Bul(Veri v, string uid) =>
        v.Sayimlar.FirstOrDefault(k => k.Sayim.Uid == uid) ?? throw Hata.Yok("Sayım");

    private static StockCountLine SatirAc(Veri v, StockCount s, Product p, int durum)
    {
        var satir = new StockCountLine
        {
            Uid = Guid.NewGuid().ToString(), LineNum = s.Lines.Count + 1, ProductId = p.Id, ProductCode = p.Code,
            ProductName = p.Name, Barcode = p.Barcode, Unit = p.Unit, LineStatus = durum,
            SnapshotQty = Defter.MiktarYaz(Defter.Bakiye(v, p.Id, s.StockStoreId)),
        };
        s.Lines.Add(satir);
        return satir;
    }

    /// <summary>Satırın sayılan miktarı: ürünün geri alınmamış okutmalarının toplamı.</summary>
    private static void Say(SayimKaydi k, StockCountLine satir)
    {
        var okutmalar = k.Okutmalar.Select(o => o.Okutma).Where(o => !o.Cancelled && o.HasProductId && o.ProductId == satir.ProductId).ToList();
        satir.LineStatus = okutmalar.Count > 0 ? Sayildi : Sayilmadi;
        satir.CountedQty = okutmalar.Count > 0 ? Defter.MiktarYaz(okutmalar.Sum(o => (Tutar.Oku(o.Qty) ?? 0) * (Tutar.Oku(o.Multiply) ?? 1))) : "";
        satir.CountedAt = okutmalar.Count > 0 ? okutmalar[^1].ScannedAt : "";
    }

    /// <summary>Defter miktarı şimdiki bakiye; son miktar sayılan (ya da istenirse sayılmayan satırda sıfır); fark ikisinin farkı.</summary>
    private static void Farklar(Veri v, StockCount s, bool bekleyenSifir)
    {
        foreach (var l in s.Lines)
        {
            var defter = Defter.Bakiye(v, l.ProductId, s.StockStoreId);
            l.BookQty = Defter.MiktarYaz(defter);
            decimal? son = l.LineStatus == Sayildi ? Tutar.Oku(l.CountedQty) ?? 0 : bekleyenSifir ? 0 : null;
            if (son is { } m)
            {
                l.FinalQty = Defter.MiktarYaz(m);
                l.DiffQty = Defter.MiktarYaz(m - defter);
            }
            else
            {
                l.ClearFinalQty();
                l.ClearDiffQty();
            }
        }
    }

    private static void Durum(StockCount s, int durum)
    {
        s.Status = durum;
        s.StatusName = SayimDurumu.Ad(durum);
    }

    private static void Ozetle(StockCount s)
    {
        s.LineCount = s.Lines.Count;
        s.CountedLines = s.Lines.Count(l => l.LineStatus == Sayildi);
        s.PendingLines = s.Lines.Count(l => l.LineStatus == Sayilmadi);
    }
}
