/*
 * EvrakServisi: the sales documents the point of sale sends. FaturaDogrula checks an input and
 * FaturaOlustur checks and keeps it as an invoice with its own uid and, when the input carries none,
 * a document number of the sale channel's three-character prefix, the issue year and a nine-digit
 * running number (MRK2025000000001). An input whose client uid was already kept answers with the
 * kept invoice, so a sale replayed from the program's offline queue is stored once. FaturaGetir and
 * FaturaBelgeNoIleGetir return a kept invoice by uid or by document number, each line with the quantity
 * returned from it so far. FaturaGuncelle checks a
 * new input for a kept invoice and puts it in place, keeping its uid and number; FaturaIptal and
 * PosFisIptal void one with a reason (a voided document stays readable but no longer counts in
 * stock, ledgers or reports, and can be neither changed nor voided again).
 */
using System.Globalization;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class EvrakHizmeti(Depo depo) : EvrakServisi.EvrakServisiBase
{
    /// <summary>İade faturasının işlem türü; programın SatisFaturasi.IadeTuru.</summary>
    public const int IadeTuru = 1117;

    /// <summary>İade belgesi cariyi alacaklandırır (-1), diğerleri borçlandırır (+1).</summary>
    public static int Yon(int islemTuru) => islemTuru == IadeTuru ? -1 : 1;

    public override Task<InvoiceValidateResponse> FaturaDogrula(InvoiceCreateRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "invoice.write");
        depo.Oku(v => { Denetle(v, request.Input); return 0; });
        return Task.FromResult(new InvoiceValidateResponse());
    }

    public override Task<InvoiceSaveResponse> FaturaOlustur(InvoiceCreateRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "invoice.write").Kullanici;
        return Task.FromResult(depo.Yaz(v =>
        {
            var g = request.Input;
            Denetle(v, g);
            if (g.ClientUid.Length > 0 && v.Faturalar.FirstOrDefault(f => f.Girdi.ClientUid == g.ClientUid) is { } onceki)
                return new InvoiceSaveResponse { Invoice = onceki.Fatura.Header.Clone() };
            var belgeNo = g.DocNum.Trim();
            if (belgeNo.Length > 0 && v.Faturalar.Any(f => string.Equals(f.Fatura.Header.DocNum, belgeNo, StringComparison.OrdinalIgnoreCase)))
                throw Hata.Var($"'{belgeNo}' numaralı belge");

            var kanal = v.Kanallar.FirstOrDefault(k => k.Id == g.SalesChannelId)
                ?? v.Kanallar.FirstOrDefault(k => k.ChannelType == 1 && kullanici.HasStoreId && k.StoreId == kullanici.StoreId);
            if (belgeNo.Length == 0)
            {
                var onEk = new string((kanal?.DocPrefix ?? "").ToUpperInvariant().Where(char.IsAsciiLetterOrDigit).ToArray()).PadRight(3, 'X')[..3];
                var yil = g.IssueDate[..4];
                belgeNo = string.Create(CultureInfo.InvariantCulture, $"{onEk}{yil}{v.YeniId("belge_no:" + onEk + yil):D9}");
            }
            var fatura = Kur(v, g, v.YeniId("fatura"), Guid.NewGuid().ToString(), belgeNo, kanal);
            v.Faturalar.Add(new FaturaKaydi { Fatura = fatura, Girdi = g.Clone(), KullaniciId = kullanici.Id });
            Denetim.Yaz(v, context, Denetim.Ekleme, "Invoice", fatura.Header.Uid, null, fatura.Header);
            return new InvoiceSaveResponse { Invoice = fatura.Header.Clone() };
        }));
    }

    /// <summary>Girdiden belge kurar: başlık, satırlar, kurlar ve notlar, verilen kimlik ve numarayla.</summary>
    private static Invoice Kur(Veri v, InvoiceInput g, long id, string uid, string belgeNo, SalesChannel? kanal)
    {
        var fatura = new Invoice { Header = Baslik(g), Lines = { g.Lines.Select(s => Satir(v, s)) } };
        fatura.Header.Id = id;
        fatura.Header.Uid = uid;
        fatura.Header.DocNum = belgeNo;
        fatura.Header.SalesChannelId = kanal?.Id ?? 0;
        fatura.Header.SalesChannelName = kanal?.Name ?? "";
        fatura.Header.PartnerCode = v.Musteriler.FirstOrDefault(m => m.Id == g.PartnerId)?.Code ?? "";
        fatura.ExchRates.Add(g.ExchRates.Select(k => k.Clone()));
        fatura.Notes.Add(g.Notes.Select(n => new DocumentNote { Title = n.Title, Note = n.Note }));
        return fatura;
    }

    /// <summary>Belgeyi yeni girdiyle yeniden kurar; kimliği, numarası, kanalı ve kaydedeni kalır.</summary>
    public override Task<InvoiceSaveResponse> FaturaGuncelle(InvoiceUpdateRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "invoice.write");
        return Task.FromResult(depo.Yaz(v =>
        {
            var kayit = Iptalsiz(v, request.Uid);
            var g = request.Input;
            Denetle(v, g);
            Onay.Iste(v, context, Onay.BelgeDuzeltme);
            var eski = kayit.Fatura.Header;
            var kanal = v.Kanallar.FirstOrDefault(k => k.Id == (g.SalesChannelId != 0 ? g.SalesChannelId : eski.SalesChannelId));
            kayit.Fatura = Kur(v, g, eski.Id, eski.Uid, eski.DocNum, kanal);
            var istemci = kayit.Girdi.ClientUid;
            kayit.Girdi = g.Clone();
            kayit.Girdi.ClientUid = istemci;
            Denetim.Yaz(v, context, Denetim.Guncelleme, "Invoice", eski.Uid, eski, kayit.Fatura.Header);
            return new InvoiceSaveResponse { Invoice = kayit.Fatura.Header.Clone() };
        }));
    }

    public override Task<InvoiceSaveResponse> FaturaIptal(InvoiceVoidRequest request, ServerCallContext context) =>
        Iptal(context, "invoice.delete", request.Uid, request.Reason, request.ReasonCode, false);

    public override Task<InvoiceSaveResponse> PosFisIptal(PosReceiptVoidRequest request, ServerCallContext context) =>
        Iptal(context, "pos.void", request.Uid, request.Reason, request.ReasonCode, true);

    private Task<InvoiceSaveResponse> Iptal(ServerCallContext context, string yetki, string uid, string gerekce, string sebepKodu, bool posFisi)
    {
        var kullanici = Yetki.Iste(context, yetki).Kullanici;
        new AlanDenetimi().Dolu("reason", gerekce).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var kayit = Iptalsiz(v, uid);
            if (posFisi && kayit.Fatura.Header.TransType is not (Defter.Satis or IadeTuru))
                throw Defter.Olmaz("Belge bir kasa fişi değil.");
            Onay.Iste(v, context, posFisi ? Onay.PosFisIptali : Onay.BelgeIptali);
            v.FaturaIptalleri[uid] = new FaturaIptalKaydi
            {
                Gerekce = gerekce.Trim(), SebepKodu = sebepKodu, PosFisi = posFisi, KullaniciId = kullanici.Id, Kayit = Defter.Simdi(),
            };
            Denetim.Yaz(v, context, Denetim.Silme, "Invoice", uid, kayit.Fatura.Header, null);
            return new InvoiceSaveResponse { Invoice = kayit.Fatura.Header.Clone() };
        }));
    }

    /// <summary>Kayıtlı ve iptal edilmemiş belge.</summary>
    private static FaturaKaydi Iptalsiz(Veri v, string uid)
    {
        var kayit = v.Faturalar.FirstOrDefault(f => f.Fatura.Header.Uid == uid) ?? throw Hata.Yok("Belge");
        return v.FaturaIptalleri.ContainsKey(uid) ? throw Defter.Olmaz("Belge iptal edilmiş.") : kayit;
    }

    public override Task<InvoiceGetResponse> FaturaGetir(InvoiceGetRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "invoice.read");
        return Task.FromResult(depo.Oku(v => new InvoiceGetResponse
        {
            Invoice = Iadeleriyle(v, (v.Faturalar.FirstOrDefault(f => f.Fatura.Header.Uid == request.Uid) ?? throw Hata.Yok("Belge")).Fatura),
        }));
    }

    /// <summary>
    /// Belge numarası tam tutan belge ve aday olarak kendisi; tam tutan yoksa numarası aranan metni
    /// içeren belgeler yalnız aday olarak döner; hiçbiri yoksa NotFound.
    /// </summary>
    public override Task<InvoiceGetResponse> FaturaBelgeNoIleGetir(InvoiceByDocNumRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "invoice.read");
        new AlanDenetimi().Dolu("doc_num", request.DocNum).Denetle();
        var aranan = request.DocNum.Trim();
        return Task.FromResult(depo.Oku(v =>
        {
            var tam = v.Faturalar.FirstOrDefault(f => string.Equals(f.Fatura.Header.DocNum, aranan, StringComparison.OrdinalIgnoreCase));
            if (tam is not null)
                return new InvoiceGetResponse { Invoice = Iadeleriyle(v, tam.Fatura), Candidates = { tam.Fatura.Header.Clone() } };
            var adaylar = v.Faturalar.Where(f => f.Fatura.Header.DocNum.Contains(aranan, StringComparison.OrdinalIgnoreCase)).ToList();
            if (adaylar.Count == 0) throw Hata.Yok($"'{aranan}' numaralı belge");
            return new InvoiceGetResponse { Candidates = { adaylar.Select(f => f.Fatura.Header.Clone()) } };
        }));
    }

    /// <summary>
    /// Belgenin kopyası; her satırında iade edilen miktar (iptal edilmemiş iade belgelerinin o satırı
    /// anan satırlarının taban birimdeki miktarı) yazılı.
    /// </summary>
    private static Invoice Iadeleriyle(Veri v, Invoice fatura)
    {
        var kopya = fatura.Clone();
        var iadeler = v.Faturalar.Where(f => f.Fatura.Header.TransType == IadeTuru && !v.FaturaIptalleri.ContainsKey(f.Fatura.Header.Uid))
            .SelectMany(f => f.Fatura.Lines).Where(s => s.SrcInvoiceLineUid.Length > 0).ToList();
        foreach (var satir in kopya.Lines)
        {
            var iade = iadeler.Where(s => s.SrcInvoiceLineUid == satir.Uid)
                .Sum(s => (decimal)s.Quantity * (s.Multiply > 0 ? (decimal)s.Multiply : 1m));
            if (iade > 0) satir.ReturnedQuantity = iade.ToString(CultureInfo.InvariantCulture);
        }
        return kopya;
    }

    /// <summary>Belge girdisinin zorunlu alanları, tutarları ve andığı kayıtlar.</summary>
    private static void Denetle(Veri v, InvoiceInput? g)
    {
        new AlanDenetimi().Var("input", g is not null).Denetle();
        var d = new AlanDenetimi().Var("input.trans_type", g!.TransType != 0).Var("input.lines", g.Lines.Count > 0);
        if (!DateTime.TryParseExact(g.IssueDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
            d.Ekle("input.issue_date", g.IssueDate.Length == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "input.issue_date yyyy-MM-dd biçiminde zorunlu.");
        Tutarlar(d, "input", g.TaxExcTotalAmount, g.TaxIncTotalAmount, g.DiscountAmount, g.TaxExcAmount, g.TaxAmount, g.TaxIncAmount, g.DocAmount);
        for (var i = 0; i < g.Lines.Count; i++)
        {
            var s = g.Lines[i];
            var alan = $"input.lines[{i}]";
            if (s.ProductId == 0) d.Dolu(alan + ".product_name", s.ProductName);
            else if (v.Urunler.All(p => p.Id != s.ProductId)) d.Ekle(alan + ".product_id", AlanDenetimi.Gecersiz, "Ürün bulunamadı.");
            if (s.Quantity == 0) d.Ekle(alan + ".quantity", AlanDenetimi.Gecersiz, "Miktar sıfır olamaz.");
            Tutarlar(d, alan, s.Price, s.VatIncPrice, s.Amount, s.DiscountAmount, s.TaxExclAmount, s.TaxAmount, s.TaxInclAmount);
        }
        for (var i = 0; i < g.Payments.Count; i++)
        {
            if (v.Hesaplar.All(h => h.Id != g.Payments[i].PayAccountId))
                d.Ekle($"input.payments[{i}].pay_account_id", AlanDenetimi.Gecersiz, "Ödeme hesabı bulunamadı.");
            Tutarlar(d, $"input.payments[{i}]", g.Payments[i].Amount, g.Payments[i].AmountLocal);
        }
        if (g.PartnerId != 0 && v.Musteriler.All(m => m.Id != g.PartnerId))
            d.Ekle("input.partner_id", AlanDenetimi.Gecersiz, "Müşteri bulunamadı.");
        if (g.SalesChannelId != 0 && v.Kanallar.All(k => k.Id != g.SalesChannelId))
            d.Ekle("input.sales_channel_id", AlanDenetimi.Gecersiz, "Satış kanalı bulunamadı.");
        d.Denetle();
    }

    private static void Tutarlar(AlanDenetimi d, string yer, params string[] tutarlar)
    {
        if (tutarlar.Any(t => Tutar.Oku(t) is null))
            d.Ekle(yer, AlanDenetimi.Gecersiz, $"{yer}: tutarlar 1234.56 biçiminde olmalı.");
    }

    private static InvoiceListItem Baslik(InvoiceInput g) => new()
    {
        IssueDate = g.IssueDate, IssueTime = g.IssueTime, DueDate = g.DueDate, TransType = g.TransType,
        PartnerId = g.PartnerId, PartnerName = g.PartnerName, CompName = g.CompName, TaxNumber = g.TaxNumber,
        TaxOffice = g.TaxOffice, Phone = g.Phone, Email = g.Email,
        InvoiceAddress = g.InvoiceAddress, InvoiceDistrict = g.InvoiceDistrict, InvoiceCity = g.InvoiceCity,
        InvoiceCountry = g.InvoiceCountry, InvoicePostalCode = g.InvoicePostalCode,
        DespatchAddress = g.DespatchAddress, DespatchDistrict = g.DespatchDistrict, DespatchCity = g.DespatchCity,
        DespatchCountry = g.DespatchCountry, DespatchPostalCode = g.DespatchPostalCode, DespatchName = g.DespatchName,
        CurCode = g.CurCode, ExchRate = g.ExchRate, VatIncluded = g.VatIncluded, PaymentTermId = g.PaymentTermId,
        OrderingId = g.OrderingId, PosSessionId = g.PosSessionId, DocNote = g.DocNote,
        ShipperCompName = g.ShipperCompName, TrackingCode = g.TrackingCode, ShippingNote = g.ShippingNote,
        PersonnelId = g.HasPersonnelId ? g.PersonnelId : 0, PartnerLabel = g.PartnerLabel, GeneralLabel = g.GeneralLabel,
        ResponsibilityCenter = g.ResponsibilityCenter, ProjectCode = g.ProjectCode,
        TaxExcTotalAmount = g.TaxExcTotalAmount, TaxIncTotalAmount = g.TaxIncTotalAmount, DiscountAmount = g.DiscountAmount,
        TaxExcAmount = g.TaxExcAmount, TaxAmount = g.TaxAmount, TaxIncAmount = g.TaxIncAmount, DocAmount = g.DocAmount,
        PayableAmount = g.PayableAmount, ChargeAmount = g.ChargeAmount, CalcVersion = g.CalcVersion,
        PriceListUid = g.PriceListUid, PriceListName = g.PriceListName,
        Payments =
        {
            g.Payments.Select(o => new DocumentPayment
            {
                Method = o.Method, PayAccountId = o.PayAccountId, Amount = o.Amount, CurCode = o.CurCode,
                ExchRate = o.ExchRate, AmountLocal = o.AmountLocal, Description = o.Description,
            }),
        },
    };

    /// <summary>Belge satırı; KDV oranı gelmezse ürün kartınınki yazılır.</summary>
    private static InvoiceLine Satir(Veri v, InvoiceLineInput s)
    {
        var urun = v.Urunler.FirstOrDefault(p => p.Id == s.ProductId);
        return new InvoiceLine
        {
            Uid = Guid.NewGuid().ToString(), OrderLineUid = s.OrderLineUid, DespatchLineUid = s.DespatchLineUid,
            ProductId = s.ProductId, Barcode = s.Barcode, ProductName = s.ProductName, BrandName = s.BrandName,
            ModelName = s.ModelName, MfrCode = s.MfrCode, SpecialCode1 = s.SpecialCode1, SpecialCode2 = s.SpecialCode2,
            SpecialCode3 = s.SpecialCode3, Quantity = s.Quantity, Unit = s.Unit, Multiply = s.Multiply, Price = s.Price,
            VatIncPrice = s.VatIncPrice, CurCode = s.CurCode, ExchRate = s.ExchRate, Amount = s.Amount,
            DiscountAmount = s.DiscountAmount, TaxExclAmount = s.TaxExclAmount, TaxAmount = s.TaxAmount,
            TaxInclAmount = s.TaxInclAmount, LineNote = s.LineNote, BundleUid = s.BundleUid,
            BundleProductId = s.BundleProductId, WithholdingCode = s.WithholdingCode, ExemptionCode = s.ExemptionCode,
            PayableAmount = s.PayableAmount, ChargeAmount = s.ChargeAmount, SrcInvoiceLineUid = s.SrcInvoiceLineUid,
            VatRate = s.VatRate.Length > 0 ? s.VatRate
                : urun is { HasVatRate: true } ? urun.VatRate.ToString(CultureInfo.InvariantCulture) : "",
        };
    }
}
