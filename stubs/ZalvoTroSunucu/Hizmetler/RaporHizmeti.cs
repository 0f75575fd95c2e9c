/*
 * RaporServisi: the back office's reports, each computed at the call from the saved sales, voids,
 * payments, vouchers, counts and shifts (through Defter), over a date range whose empty end is
 * open: the sales summary (also the report inside a shift's Z), product movements, the per-product
 * stock summary, the stock ledger, stock valuation at unit cost, profit per sales channel, the
 * line voids and the point-of-sale documents; the audit log as the data-changing calls wrote it;
 * and the daily cash reports the program saves (kept as sent) and reads back.
 */
using System.Globalization;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class RaporHizmeti(Depo depo) : RaporServisi.RaporServisiBase
{
    private const string Okuma = "report.read";

    public override Task<SalesSummaryResponse> SatisOzeti(SalesSummaryRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, Okuma);
        return Task.FromResult(depo.Oku(v => Ozet(v, request.FromDate, request.ToDate, request.CreatedBy, null)));
    }

    /// <summary>
    /// Satış özeti: aralıktaki (ya da <paramref name="vardiya"/> verilirse o vardiyanın) belgeleri,
    /// ödemeleri ve hesap hareketleri; <paramref name="kullaniciId"/> 0 değilse yalnız onun kayıtları.
    /// </summary>
    internal static SalesSummaryResponse Ozet(Veri v, string bas, string son, long kullaniciId, PosSession? vardiya)
    {
        bool Kapsamda(FaturaKaydi f) => vardiya is not null
            ? f.Fatura.Header.PosSessionId == vardiya.Id
            : Defter.Aralikta(f.Fatura.Header.IssueDate, bas, son) && (kullaniciId == 0 || f.KullaniciId == kullaniciId);
        var tumu = v.Faturalar.Where(Kapsamda).OrderBy(Defter.Kayit, StringComparer.Ordinal).ToList();
        var faturalar = tumu.Where(f => !v.FaturaIptalleri.ContainsKey(f.Fatura.Header.Uid)).ToList();
        var uidler = faturalar.Select(f => f.Fatura.Header.Uid).ToHashSet();
        var hareketler = Defter.HesapHareketleri(v).Where(h => vardiya is not null ? uidler.Contains(h.TransUid)
            : Defter.Aralikta(h.Tarih, bas, son) && (kullaniciId == 0 || h.KullaniciId == kullaniciId)).ToList();

        static decimal Tutari(FaturaKaydi f) => Tutar.Oku(f.Fatura.Header.DocAmount) ?? 0;
        static bool IadeMi(FaturaKaydi f) => f.Fatura.Header.TransType == Defter.Iade;
        static decimal Odenen(FaturaKaydi f, int? yontem = null) => f.Fatura.Header.Payments.Where(o => yontem is null || o.Method == yontem)
            .Sum(o => Tutar.Oku(o.AmountLocal.Length > 0 ? o.AmountLocal : o.Amount) ?? 0);
        // Net of returns: a return's payments went back out.
        static decimal Yontemle(IEnumerable<FaturaKaydi> l, int yontem) => l.Sum(f => (IadeMi(f) ? -1 : 1) * Odenen(f, yontem));

        var satislar = faturalar.Where(f => !IadeMi(f)).ToList();
        var iadeler = faturalar.Where(IadeMi).ToList();
        var ciro = satislar.Sum(Tutari);
        var pesin = satislar.Sum(f => Math.Min(Odenen(f), Tutari(f)));
        var r = new SalesSummaryResponse
        {
            TotalIn = Tutar.Yaz(hareketler.Sum(h => h.Borc)),
            TotalOut = Tutar.Yaz(hareketler.Sum(h => h.Alacak)),
            NetCashFlow = Tutar.Yaz(hareketler.Sum(h => h.Borc - h.Alacak)),
            Revenue = Tutar.Yaz(ciro),
            PaidRevenue = Tutar.Yaz(pesin),
            OnAccountRevenue = Tutar.Yaz(ciro - pesin),
            ReturnsTotal = Tutar.Yaz(iadeler.Sum(Tutari)),
            NetRevenue = Tutar.Yaz(ciro - iadeler.Sum(Tutari)),
            SalesCount = satislar.Count,
            ReturnCount = iadeler.Count,
            AverageReceipt = Tutar.Yaz(satislar.Count > 0 ? ciro / satislar.Count : 0),
            CashTotal = Tutar.Yaz(Yontemle(faturalar, Defter.Nakit)),
            CardTotal = Tutar.Yaz(Yontemle(faturalar, Defter.Kart)),
            WireTotal = Tutar.Yaz(Yontemle(faturalar, Defter.Havale)),
            ReceiptTotalCount = faturalar.Count,
        };
        foreach (var g in hareketler.GroupBy(h => h.Id).OrderBy(g => g.Key))
        {
            var hesap = v.Hesaplar.FirstOrDefault(h => h.Id == g.Key);
            bool SatisMi(DefterSatiri h) => h.Tur is Defter.Satis or Defter.Iade;
            var a = new SalesSummaryAccount
            {
                PayAccountId = g.Key, Code = hesap?.Code ?? "", Name = hesap?.Name ?? "", Kind = hesap?.CardType ?? 0,
                Sales = Tutar.Yaz(g.Where(SatisMi).Sum(h => h.Borc - h.Alacak)),
                Collections = Tutar.Yaz(g.Where(h => !SatisMi(h)).Sum(h => h.Borc)),
                Payments = Tutar.Yaz(g.Where(h => !SatisMi(h)).Sum(h => h.Alacak)),
                Net = Tutar.Yaz(g.Sum(h => h.Borc - h.Alacak)),
            };
            // The opening balance is what the account held before the range began.
            if (vardiya is null && bas.Length > 0)
            {
                var devir = Defter.HesapHareketleri(v).Where(h => h.Id == g.Key && string.CompareOrdinal(h.Tarih, bas) < 0).Sum(h => h.Borc - h.Alacak);
                a.Opening = Tutar.Yaz(devir);
                a.Closing = Tutar.Yaz(devir + g.Sum(h => h.Borc - h.Alacak));
            }
            r.Accounts.Add(a);
            r.AccountDetails.Add(g.GroupBy(h => h.Tur).OrderBy(t => t.Key).Select(t => new SalesSummaryAccountDetail
            {
                PayAccountId = g.Key, AccountName = a.Name, Kind = a.Kind, TransType = t.Key, TransTypeName = Defter.TurAdi(t.Key),
                Count = t.Select(h => h.TransUid).Distinct().Count(), Amount = Tutar.Yaz(t.Sum(h => h.Borc - h.Alacak)),
            }));
        }
        r.TransactionTypes.Add(hareketler.GroupBy(h => h.Tur).OrderBy(t => t.Key).Select(t => new SalesSummaryDocType
        {
            TransType = t.Key, Name = Defter.TurAdi(t.Key), Count = t.Select(h => h.TransUid).Distinct().Count(),
            Amount = Tutar.Yaz(t.Sum(h => h.Borc - h.Alacak)),
        }));
        r.RevenueByDocType.Add(faturalar.GroupBy(f => f.Fatura.Header.TransType).OrderBy(t => t.Key).Select(t => new SalesSummaryDocType
        {
            TransType = t.Key, Name = Defter.TurAdi(t.Key), Count = t.Count(), Amount = Tutar.Yaz(t.Sum(Tutari)),
        }));
        r.Buckets.Add(satislar.GroupBy(f => f.Fatura.Header.IssueTime.Length >= 2 ? f.Fatura.Header.IssueTime[..2] + ":00" : "")
            .OrderBy(g => g.Key, StringComparer.Ordinal)
            .Select(g => new SalesSummaryBucket { Bucket = g.Key, Revenue = Tutar.Yaz(g.Sum(Tutari)), SalesCount = g.Count() }));
        r.Cashiers.Add(faturalar.GroupBy(f => f.KullaniciId).OrderBy(g => g.Key).Select(g => new SalesSummaryCashier
        {
            UserId = g.Key, Name = Defter.KullaniciAdi(v, g.Key), SalesCount = g.Count(f => !IadeMi(f)),
            Revenue = Tutar.Yaz(g.Sum(f => (IadeMi(f) ? -1 : 1) * Tutari(f))),
            CashTotal = Tutar.Yaz(Yontemle(g, Defter.Nakit)), CardTotal = Tutar.Yaz(Yontemle(g, Defter.Kart)),
        }));
        r.Receipts.Add(Enumerable.Reverse(faturalar).Select(f => new SalesSummaryReceipt
        {
            DocNum = f.Fatura.Header.DocNum, Time = Defter.Kayit(f), Cashier = Defter.KullaniciAdi(v, f.KullaniciId),
            Amount = Tutar.Yaz(Tutari(f)), IsReturn = IadeMi(f),
            PaymentSummary = string.Join(" + ", f.Fatura.Header.Payments.GroupBy(o => o.Method).Select(o =>
                $"{YontemAdi(o.Key)} {o.Sum(p => Tutar.Oku(p.AmountLocal.Length > 0 ? p.AmountLocal : p.Amount) ?? 0).ToString("N2", CultureInfo.GetCultureInfo("tr-TR"))}")),
        }));

        var vardiyalar = vardiya is not null ? [vardiya]
            : v.PosOturumlari.Where(s => Defter.Aralikta(s.OpenedAt, bas, son) && (kullaniciId == 0 || s.OpenedBy == kullaniciId)).ToList();
        foreach (var s in vardiyalar)
            r.Shifts.Add(new SalesSummaryShift
            {
                Uid = s.Uid, Cashier = Defter.KullaniciAdi(v, s.OpenedBy), AccountName = v.Hesaplar.FirstOrDefault(h => h.Id == s.PayAccountId)?.Name ?? "",
                OpenedAt = s.OpenedAt, ClosedAt = s.HasClosedAt ? s.ClosedAt : "", Status = s.Status, OpeningFloat = s.OpeningFloat,
                ExpectedCash = s.ExpectedCash, CountedCash = s.CountedCash, Difference = s.CashDiff,
            });
        r.CashDifference = Tutar.Yaz(vardiyalar.Sum(s => Tutar.Oku(s.CashDiff) ?? 0));

        var askilar = vardiya is null
            ? v.Taslaklar.Where(t => t.Status == "suspended" && Defter.Aralikta(t.IssueDate, bas, son)).ToList() : [];
        r.SuspendedCount = askilar.Count;
        r.SuspendedTotal = Tutar.Yaz(askilar.Sum(t => Tutar.Oku(t.DocAmount) ?? 0));
        var silinenler = SatirIptalleri(v).Where(e => vardiya is not null ? e.SessionUid == vardiya.Uid
            : Defter.Aralikta(e.Time, bas, son) && (kullaniciId == 0 || e.UserId == kullaniciId)).ToList();
        r.VoidedLineCount = silinenler.Count;
        r.VoidedLineTotal = Tutar.Yaz(silinenler.Sum(e => Tutar.Oku(e.Amount) ?? 0));
        var iptaller = tumu.Where(f => v.FaturaIptalleri.ContainsKey(f.Fatura.Header.Uid)).ToList();
        r.VoidedReceiptCount = iptaller.Count;
        r.VoidedReceiptTotal = Tutar.Yaz(iptaller.Sum(Tutari));
        return r;
    }

    private static string YontemAdi(int yontem) => yontem switch
    {
        Defter.Nakit => "Nakit",
        Defter.Kart => "Kart",
        Defter.Havale => "Havale",
        _ => yontem.ToString(CultureInfo.InvariantCulture),
    };

    /// <summary>
    /// Sepetten silinen satırlar: kasada anında kaydedilenler ("live") ve yalnız satışla gelenler
    /// ("sale"); her biri satırın girdiği satış belgesiyle ve kaydedildiği vardiyayla. Silinen ürün
    /// belgede hiç satılmadıysa (ya da belge yoksa) satılmadı sayılır.
    /// </summary>
    internal static IEnumerable<PosVoidEntry> SatirIptalleri(Veri v)
    {
        var belgeler = new Dictionary<string, FaturaKaydi>();
        foreach (var f in v.Faturalar)
            foreach (var p in f.Girdi.PosVoids.Where(p => p.ClientUid.Length > 0))
                belgeler.TryAdd(p.ClientUid, f);
        static bool Satilmadi(string tur, long urunId, string ad, FaturaKaydi? f) =>
            tur == "removed" && (f is null || !f.Fatura.Lines.Any(l => urunId != 0 ? l.ProductId == urunId : l.ProductName == ad));
        string VardiyaUid(long id) => v.PosOturumlari.FirstOrDefault(s => s.Id == id)?.Uid ?? "";

        var canli = new HashSet<string>();
        foreach (var s in v.SatirIptalleri)
        {
            var g = s.Girdi;
            canli.Add(g.ClientUid);
            var f = belgeler.GetValueOrDefault(g.ClientUid);
            var an = g.OccurredAt.Length > 0 ? g.OccurredAt : s.Kayit.ToLocalTime().ToString("O", CultureInfo.InvariantCulture);
            var vardiya = f is not null ? VardiyaUid(f.Fatura.Header.PosSessionId)
                : v.PosOturumlari.LastOrDefault(o => o.OpenedBy == s.KullaniciId && string.CompareOrdinal(o.OpenedAt, an) <= 0
                    && (!o.HasClosedAt || string.CompareOrdinal(o.ClosedAt, an) >= 0))?.Uid ?? "";
            yield return new PosVoidEntry
            {
                Time = an, Cashier = Defter.KullaniciAdi(v, s.KullaniciId), DocNum = f?.Fatura.Header.DocNum ?? "",
                ProductName = g.ProductName, Kind = g.Kind, Amount = g.Amount, Uid = s.Uid, ReasonCode = g.ReasonCode,
                ReasonNote = g.ReasonNote, SessionUid = vardiya, Origin = "live", Quantity = g.Quantity, UserId = s.KullaniciId,
                Unsold = Satilmadi(g.Kind, g.ProductId, g.ProductName, f),
            };
        }
        foreach (var f in v.Faturalar)
            foreach (var p in f.Girdi.PosVoids.Where(p => !canli.Contains(p.ClientUid)))
                yield return new PosVoidEntry
                {
                    Time = p.OccurredAt, Cashier = Defter.KullaniciAdi(v, f.KullaniciId), DocNum = f.Fatura.Header.DocNum,
                    ProductName = p.ProductName, Kind = p.Kind, Amount = p.Amount, Uid = p.ClientUid,
                    SessionUid = VardiyaUid(f.Fatura.Header.PosSessionId), Origin = "sale",
                    Quantity = Defter.MiktarYaz((decimal)p.Quantity), UserId = f.KullaniciId, Unsold = Satilmadi(p.Kind, 0, p.ProductName, f),
                };
    }

    public override Task<PosVoidListResponse> PosIptalListele(PosVoidListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, Okuma);
        var asgari = Tutar.Oku(request.MinAmount) ?? 0;
        return Task.FromResult(depo.Oku(v =>
        {
            var yanit = new PosVoidListResponse
            {
                Entries =
                {
                    SatirIptalleri(v).Where(e => Defter.Aralikta(e.Time, request.FromDate, request.ToDate)
                            && (request.UserId == 0 || e.UserId == request.UserId)
                            && (request.ReasonCode.Length == 0 || e.ReasonCode == request.ReasonCode)
                            && (request.SessionUid.Length == 0 || e.SessionUid == request.SessionUid)
                            && (Tutar.Oku(e.Amount) ?? 0) >= asgari && (!request.UnsoldOnly || e.Unsold))
                        .OrderByDescending(e => e.Time, StringComparer.Ordinal),
                },
            };
            yanit.TotalCount = yanit.Entries.Count;
            return yanit;
        }));
    }

    /// <summary>Kasa belgeleri (satış ve iade), iptal edilenler de; belge numarası verilirse onu içerenler.</summary>
    /// <summary>Kasanın fişleri satış belgeleridir: listelemek, belgeyi okumak gibi invoice.read ister.</summary>
    public override Task<PosDocumentListResponse> PosEvrakListele(PosDocumentListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "invoice.read");
        var belgeNo = request.DocNum.Trim();
        return Task.FromResult(depo.Oku(v =>
        {
            var yanit = new PosDocumentListResponse();
            foreach (var f in v.Faturalar.Where(f => f.Fatura.Header.TransType is Defter.Satis or Defter.Iade
                             && Defter.Aralikta(f.Fatura.Header.IssueDate, request.FromDate, request.ToDate)
                             && (request.UserId == 0 || f.KullaniciId == request.UserId)
                             && f.Fatura.Header.DocNum.Contains(belgeNo, StringComparison.OrdinalIgnoreCase))
                         .OrderByDescending(Defter.Kayit, StringComparer.Ordinal))
            {
                var b = f.Fatura.Header;
                decimal Odenen(int yontem) => b.Payments.Where(o => o.Method == yontem).Sum(o => Tutar.Oku(o.AmountLocal.Length > 0 ? o.AmountLocal : o.Amount) ?? 0);
                var tutar = Tutar.Oku(b.DocAmount) ?? 0;
                var iptal = v.FaturaIptalleri.ContainsKey(b.Uid);
                var kapali = v.PosOturumlari.FirstOrDefault(s => s.Id == b.PosSessionId) is { Status: PosSessionStatus.Closed };
                yanit.Entries.Add(new PosDocumentEntry
                {
                    Uid = b.Uid, DocNum = b.DocNum, Time = Defter.Kayit(f), TransType = b.TransType,
                    Cashier = Defter.KullaniciAdi(v, f.KullaniciId),
                    PartnerName = b.PartnerName.Length > 0 ? b.PartnerName : Defter.CariAdi(v, b.PartnerId), Amount = Tutar.Yaz(tutar),
                    CashAmount = Tutar.Yaz(Odenen(Defter.Nakit)), CardAmount = Tutar.Yaz(Odenen(Defter.Kart)),
                    WireAmount = Tutar.Yaz(Odenen(Defter.Havale)),
                    OpenAmount = Tutar.Yaz(Math.Max(0, tutar - b.Payments.Sum(o => Tutar.Oku(o.AmountLocal.Length > 0 ? o.AmountLocal : o.Amount) ?? 0))),
                    IsVoid = iptal, SessionClosed = kapali, Editable = !iptal && !kapali,
                    BlockReason = iptal ? "Belge iptal edilmiş." : kapali ? "Vardiya kapanmış." : "",
                });
            }
            yanit.TotalCount = yanit.Entries.Count;
            return yanit;
        }));
    }

    /// <summary>Stok hareketleri satır satır, ürün kartının bilgileriyle; arama ürün ve belge alanlarında.</summary>
    public override Task<ProductMovementResponse> UrunHareketRaporu(ProductMovementRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, Okuma).Kullanici;
        var maliyet = Yetki.Yetkili(kullanici, "product.cost");
        return Task.FromResult(depo.Oku(v =>
        {
            var satirlar = Defter.StokHareketleri(v)
                .Where(h => Defter.Aralikta(h.Tarih, request.FromDate, request.ToDate)
                            && (request.ProductId == 0 || h.UrunId == request.ProductId)
                            && (request.StockStoreId == 0 || h.StokYeriId == request.StockStoreId)
                            && (request.TransType == 0 || h.Tur == request.TransType))
                .Select(h => (h, p: v.Urunler.FirstOrDefault(p => p.Id == h.UrunId) ?? new Product { Id = h.UrunId }))
                .Where(x => Metin.Icerir(request.Search, x.p.Name, x.p.Code, x.p.Barcode, x.p.BrandName, x.h.BelgeNo))
                .ToList();
            var yanit = new ProductMovementResponse { Total = satirlar.Count, CostHidden = !maliyet };
            foreach (var (h, p) in satirlar.Skip(Math.Max(0, request.Offset)).Take(request.Limit > 0 ? request.Limit : Sayfa.Varsayilan))
            {
                var birim = maliyet ? Defter.BirimMaliyet(v, p) : null;
                var miktar = Math.Abs(h.Miktar);
                var l = new ProductMovementLine
                {
                    Uid = h.TransUid, IssueDate = h.Tarih, TransType = h.Tur, TransName = Defter.TurAdi(h.Tur), DocNum = h.BelgeNo,
                    PartnerName = Defter.CariAdi(v, h.CariId), ProductId = p.Id, Barcode = p.Barcode, Code = p.Code,
                    Category = Defter.KategoriAdi(v, p), Name = p.Name, Unit = p.Unit, MfrCode = p.MfrCode, BrandName = p.BrandName,
                    StockStoreName = Defter.StokYeriAdi(v, h.StokYeriId),
                    QuantityIn = Defter.MiktarYaz(h.Miktar > 0 ? miktar : 0), QuantityOut = Defter.MiktarYaz(h.Miktar < 0 ? miktar : 0),
                    VatRate = h.KdvOrani, NetPrice = Tutar.Yaz(miktar > 0 ? h.NetTutar / miktar : 0), Price = Tutar.Yaz(h.Fiyat),
                    AmountIn = Tutar.Yaz(h.Miktar > 0 ? h.Tutar : 0), AmountOut = Tutar.Yaz(h.Miktar < 0 ? h.Tutar : 0),
                    NetAmount = Tutar.Yaz(h.NetTutar), VatAmount = Tutar.Yaz(h.Tutar - h.NetTutar), DiscountAmount = Tutar.Yaz(h.Indirim),
                    LineNote = h.SatirNotu,
                    CreatedByName = Defter.KullaniciAdi(v, h.KullaniciId), CreatedAt = h.Kayit,
                };
                if (maliyet)
                {
                    l.PurchasePrice = p.PurchasePrice;
                    l.PurchaseAmount = Tutar.Oku(p.PurchasePrice) is decimal a && p.PurchasePrice.Length > 0 ? Tutar.Yaz(a * miktar) : "";
                    l.UnitCost = birim is { } c ? Tutar.Yaz(c) : "";
                }
                yanit.Lines.Add(l);
            }
            return yanit;
        }));
    }

    /// <summary>Ürün başına aralık öncesi devir, aralıktaki giriş ve çıkış, dönem sonu ve bugünkü bakiye.</summary>
    public override Task<ProductSummaryResponse> UrunOzeti(ProductSummaryRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, Okuma).Kullanici;
        var maliyet = Yetki.Yetkili(kullanici, "product.cost");
        return Task.FromResult(depo.Oku(v =>
        {
            var yanit = new ProductSummaryResponse();
            foreach (var g in Defter.StokHareketleri(v).Where(h => request.StockStoreId == 0 || h.StokYeriId == request.StockStoreId)
                         .GroupBy(h => h.UrunId).OrderBy(g => g.Key))
            {
                var p = v.Urunler.FirstOrDefault(p => p.Id == g.Key) ?? new Product { Id = g.Key };
                var once = g.Where(h => request.FromDate.Length > 0 && string.CompareOrdinal(h.Tarih, request.FromDate) < 0).ToList();
                var donem = g.Where(h => Defter.Aralikta(h.Tarih, request.FromDate, request.ToDate)).ToList();
                var girisler = donem.Where(h => h.Miktar > 0).ToList();
                var cikislar = donem.Where(h => h.Miktar < 0).ToList();
                var devir = once.Sum(h => h.Miktar);
                var sonBakiye = devir + donem.Sum(h => h.Miktar);
                if (once.Count == 0 && donem.Count == 0 && sonBakiye == 0) continue;
                yanit.Rows.Add(new ProductSummaryRow
                {
                    ProductUid = p.Uid, ProductCode = p.Code, ProductName = p.Name, Category = Defter.KategoriAdi(v, p),
                    Devir = Defter.MiktarYaz(devir), Giris = Defter.MiktarYaz(girisler.Sum(h => h.Miktar)),
                    Cikis = Defter.MiktarYaz(-cikislar.Sum(h => h.Miktar)), SonBakiye = Defter.MiktarYaz(sonBakiye),
                    GuncelBakiye = Defter.MiktarYaz(g.Sum(h => h.Miktar)),
                    Deger = maliyet && Defter.BirimMaliyet(v, p) is { } c ? Tutar.Yaz(sonBakiye * c) : "",
                    Barkod = p.Barcode, MfrCode = p.MfrCode, BrandName = p.BrandName, Unit = p.Unit,
                    GirisTutar = Tutar.Yaz(girisler.Sum(h => h.Tutar)), CikisTutar = Tutar.Yaz(cikislar.Sum(h => h.Tutar)),
                    GirisNetTutar = Tutar.Yaz(girisler.Sum(h => h.NetTutar)), CikisNetTutar = Tutar.Yaz(cikislar.Sum(h => h.NetTutar)),
                });
            }
            return yanit;
        }));
    }

    /// <summary>Stok defteri: aralıktaki hareketler en yeniden başlayarak, en çok <c>limit</c> satır.</summary>
    public override Task<StockLedgerListResponse> StokDefteriListele(StockLedgerListRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, Okuma).Kullanici;
        var maliyet = Yetki.Yetkili(kullanici, "product.cost");
        return Task.FromResult(depo.Oku(v => new StockLedgerListResponse
        {
            Lines =
            {
                Defter.StokHareketleri(v)
                    .Where(h => Defter.Aralikta(h.Tarih, request.FromDate, request.ToDate)
                                && (request.ProductId == 0 || h.UrunId == request.ProductId)
                                && (request.StockStoreId == 0 || h.StokYeriId == request.StockStoreId))
                    .Reverse()
                    .Take(request.Limit > 0 ? request.Limit : Sayfa.EnBuyuk)
                    .Select(h =>
                    {
                        var p = v.Urunler.FirstOrDefault(p => p.Id == h.UrunId);
                        return new StockLedgerLine
                        {
                            Uid = h.TransUid + ":" + h.UrunId.ToString(CultureInfo.InvariantCulture), ProductId = h.UrunId,
                            StockStoreId = h.StokYeriId, StockStoreName = Defter.StokYeriAdi(v, h.StokYeriId), ProductName = p?.Name ?? "",
                            TransType = h.Tur, TransTypeName = Defter.TurAdi(h.Tur), TransUid = h.TransUid, DocNum = h.BelgeNo,
                            IssueDate = h.Tarih, PartnerName = Defter.CariAdi(v, h.CariId), Quantity = (double)h.Miktar,
                            Price = Tutar.Yaz(h.Fiyat),
                            PurchasePriceStamp = maliyet ? p?.PurchasePrice ?? "" : "",
                            UnitCost = maliyet && p is not null && Defter.BirimMaliyet(v, p) is { } c ? Tutar.Yaz(c) : "",
                        };
                    }),
            },
        }));
    }

    /// <summary>Bakiyeli ürünlerin birim maliyetle, kartın alış ve satış fiyatıyla değeri.</summary>
    public override Task<StockValuationResponse> StokDegerleme(StockValuationRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, Okuma).Kullanici;
        var maliyet = Yetki.Yetkili(kullanici, "product.cost");
        var yalnizStoklu = !request.HasOnlyInStock || request.OnlyInStock;
        return Task.FromResult(depo.Oku(v =>
        {
            var bakiyeler = Defter.StokHareketleri(v).Where(h => request.StockStoreId == 0 || h.StokYeriId == request.StockStoreId)
                .GroupBy(h => h.UrunId).ToDictionary(g => g.Key, g => g.Sum(h => h.Miktar));
            var d = new StockValuation();
            decimal toplam = 0, alis = 0, satis = 0;
            foreach (var p in v.Urunler.OrderBy(p => p.Code, StringComparer.Ordinal))
            {
                var miktar = bakiyeler.GetValueOrDefault(p.Id);
                if (yalnizStoklu ? miktar <= 0 : !bakiyeler.ContainsKey(p.Id)) continue;
                var birim = Defter.BirimMaliyet(v, p);
                var r = new StockValuationRow
                {
                    ProductUid = p.Uid, ProductCode = p.Code, ProductName = p.Name, CategoryId = p.CategoryId,
                    Category = Defter.KategoriAdi(v, p), Quantity = Defter.MiktarYaz(miktar),
                    AvgCost = maliyet && birim is { } c ? Tutar.Yaz(c) : "", Value = maliyet ? Tutar.Yaz(miktar * (birim ?? 0)) : "",
                };
                if (birim is null) d.UnpricedCount++;
                toplam += miktar * (birim ?? 0);
                if (maliyet && Tutar.Oku(p.PurchasePrice) is decimal a && p.PurchasePrice.Length > 0)
                {
                    r.PurchasePrice = Tutar.Yaz(a);
                    r.PurchaseValue = Tutar.Yaz(a * miktar);
                    alis += a * miktar;
                }
                if (Tutar.Oku(p.SalePrice) is decimal s && p.SalePrice.Length > 0)
                {
                    r.SalePrice = Tutar.Yaz(s);
                    r.SaleValue = Tutar.Yaz(s * miktar);
                    satis += s * miktar;
                }
                d.Rows.Add(r);
            }
            d.TotalValue = maliyet ? Tutar.Yaz(toplam) : "";
            d.TotalPurchaseValue = maliyet ? Tutar.Yaz(alis) : "";
            d.TotalSaleValue = Tutar.Yaz(satis);
            return new StockValuationResponse { Valuation = d };
        }));
    }

    /// <summary>
    /// Satış kanalı başına KDV hariç ciro, iadeler, satılan malın birim maliyetle maliyeti ve brüt kâr;
    /// maliyeti bilinmeyen ürünlerin miktarı ve cirosu ayrıca.
    /// </summary>
    public override Task<ChannelProfitResponse> KanalKarlilik(ChannelProfitRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, Okuma);
        return Task.FromResult(depo.Oku(v =>
        {
            var yanit = new ChannelProfitResponse { CostBasis = request.CostBasis, VatIncluded = false };
            var toplam = new Kar(0, "", "Toplam", 0);
            foreach (var g in Defter.GecerliFaturalar(v).Where(f => Defter.Aralikta(f.Fatura.Header.IssueDate, request.StartDate, request.EndDate))
                         .GroupBy(f => f.Fatura.Header.SalesChannelId).OrderBy(g => g.Key))
            {
                var kanal = v.Kanallar.FirstOrDefault(k => k.Id == g.Key);
                var kar = new Kar(g.Key, kanal?.Code ?? "", kanal?.Name ?? "", kanal?.ChannelType ?? 0);
                foreach (var f in g)
                {
                    kar.Ekle(v, f);
                    toplam.Ekle(v, f);
                }
                yanit.Rows.Add(kar.Satir());
            }
            yanit.Total = toplam.Satir();
            return yanit;
        }));
    }

    /// <summary>Bir kanalın (ya da toplamın) kâr hesabı.</summary>
    private sealed class Kar(long id, string kod, string ad, int tur)
    {
        private long _satis, _iade;
        private decimal _ciro, _iadeler, _maliyet, _maliyetsizMiktar, _maliyetsizCiro;

        public void Ekle(Veri v, FaturaKaydi f)
        {
            var yon = EvrakHizmeti.Yon(f.Fatura.Header.TransType);
            if (yon > 0) _satis++;
            else _iade++;
            foreach (var l in f.Fatura.Lines)
            {
                var net = Tutar.Oku(l.TaxExclAmount) ?? 0;
                var miktar = (decimal)(l.Quantity * (l.Multiply > 0 ? l.Multiply : 1));
                if (yon > 0) _ciro += net;
                else _iadeler += net;
                var p = v.Urunler.FirstOrDefault(p => p.Id == l.ProductId);
                if (p is not null && Defter.BirimMaliyet(v, p) is { } c) _maliyet += yon * c * miktar;
                else
                {
                    _maliyetsizMiktar += yon * miktar;
                    _maliyetsizCiro += yon * net;
                }
            }
        }

        public ChannelProfitRow Satir()
        {
            var net = _ciro - _iadeler;
            return new ChannelProfitRow
            {
                ChannelId = id, ChannelCode = kod, ChannelName = ad, ChannelType = tur, SalesCount = _satis, ReturnCount = _iade,
                GrossRevenue = Tutar.Yaz(_ciro), ReturnsTotal = Tutar.Yaz(_iadeler), NetRevenue = Tutar.Yaz(net),
                Cogs = Tutar.Yaz(_maliyet), GrossProfit = Tutar.Yaz(net - _maliyet),
                MarginPct = Tutar.Yaz(net != 0 ? (net - _maliyet) / net * 100 : 0),
                UncostedQty = Defter.MiktarYaz(_maliyetsizMiktar), UncostedRevenue = Tutar.Yaz(_maliyetsizCiro),
            };
        }
    }

    /// <summary>Denetim kayıtları, yeniden eskiye, sayfa sayfa; işlem türü, varlık ve (yerel) gün aralığıyla süzülür.</summary>
    public override Task<AuditListResponse> DenetimKayitlariListele(AuditListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, Okuma);
        return Task.FromResult(depo.Oku(v =>
        {
            var kayitlar = v.DenetimKayitlari
                .Where(k => (request.ActionType == 0 || k.RevType == request.ActionType)
                            && (request.EntityType.Length == 0 || k.EntityName == request.EntityType)
                            && Defter.Aralikta(k.CreatedAt.ToDateTime().ToLocalTime().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                                request.FromDate, request.ToDate))
                .Reverse().ToList();
            return new AuditListResponse
            {
                Items = { Sayfa.Al(kayitlar, request.Page, request.PageSize).Select(k => k.Clone()) },
                Total = kayitlar.Count,
            };
        }));
    }

    public override Task<DailyCashReportSaveResponse> GunlukKasaRaporuKaydet(DailyCashReportSaveRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "report.save").Kullanici;
        var d = new AlanDenetimi();
        if (!Defter.TarihMi(request.ReportDate))
            d.Ekle("report_date", request.ReportDate.Length == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "report_date yyyy-MM-dd biçiminde zorunlu.");
        d.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var kayit = new DailyCashReportItem
            {
                Uid = Guid.NewGuid().ToString(), ReportDate = request.ReportDate, UserId = request.UserId,
                Cashier = request.UserId != 0 ? Defter.KullaniciAdi(v, request.UserId) : "", SavedBy = Defter.KullaniciAdi(v, kullanici.Id),
                SavedAt = Defter.Simdi(), Note = request.Note, PosBatchTotal = request.PosBatchTotal,
            };
            v.KasaRaporlari.Add(new KasaRaporuKaydi { Kayit = kayit, Icerik = request.Data });
            return new DailyCashReportSaveResponse { Uid = kayit.Uid };
        }));
    }

    public override Task<DailyCashReportListResponse> GunlukKasaRaporuListele(DailyCashReportListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, Okuma);
        return Task.FromResult(depo.Oku(v => new DailyCashReportListResponse
        {
            Entries =
            {
                v.KasaRaporlari.Select(k => k.Kayit)
                    .Where(k => Defter.Aralikta(k.ReportDate, request.FromDate, request.ToDate) && (request.UserId == 0 || k.UserId == request.UserId))
                    .OrderByDescending(k => k.ReportDate, StringComparer.Ordinal).ThenByDescending(k => k.SavedAt, StringComparer.Ordinal)
                    .Select(k => k.Clone()),
            },
        }));
    }

    public override Task<DailyCashReportGetResponse> GunlukKasaRaporuGetir(DailyCashReportGetRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, Okuma);
        return Task.FromResult(depo.Oku(v =>
        {
            var k = v.KasaRaporlari.FirstOrDefault(k => k.Kayit.Uid == request.Uid) ?? throw Hata.Yok("Kasa raporu");
            return new DailyCashReportGetResponse { Entry = k.Kayit.Clone(), Data = k.Icerik };
        }));
    }
}
