/*
 * Rebuilds an issued cash-sale receipt as a new invoice input from edited lines and payments. Each
 * edited line becomes a basket line that carries its VAT rate and its original discount as a
 * percentage. Kirilim.Coz then resolves the basket into per-line and total amounts, and the
 * payment sum must match the VAT-inclusive total within one cent. Girdi copies the header, the
 * line identities, the notes and the exchange rates from the source invoice, takes every amount
 * from the breakdown, and adds only the positive payments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

public sealed record DuzeltmeSatiri(InvoiceLine Kaynak, decimal Miktar);

public sealed record DuzeltmeOdemesi(DocumentPayment Kaynak, decimal Tutar);

public static class FaturaDuzeltme
{
    /// <summary>
    /// Uses the stored VAT rate when one is present. Otherwise it derives the rate from the line's
    /// amounts, rounded to a whole percent: tax 18 on a base of 100 gives 18. A zero or negative
    /// base gives 0.
    /// </summary>
    public static decimal SatirKdvOrani(InvoiceLine l)
    {
        ArgumentNullException.ThrowIfNull(l);
        if (!string.IsNullOrWhiteSpace(l.VatRate))
            return Para.Oku(l.VatRate);
        var matrah = Para.Oku(l.TaxExclAmount);
        var kdv = Para.Oku(l.TaxAmount);
        return matrah > 0 ? Math.Round(kdv / matrah * 100m, 0, MidpointRounding.AwayFromZero) : 0;
    }

    /// <summary>
    /// The gross is the VAT-inclusive unit price times the original quantity, not the new one.
    /// Restating the discount as a percentage of that gross makes the discount scale with the
    /// edited quantity. For example, price 50, original quantity 2 and discount 10 give 10 / 100 *
    /// 100 = 10 percent. An empty unit falls back to "Adet".
    /// </summary>
    public static SepetSatiri SepetSatiri(InvoiceLine l, decimal miktar)
    {
        ArgumentNullException.ThrowIfNull(l);
        var birimKdv = Para.Oku(l.VatIncPrice);
        var brut = birimKdv * (decimal)l.Quantity;
        var gercekInd = Para.Oku(l.DiscountAmount);
        return new SepetSatiri
        {
            UrunId = l.ProductId,
            Ad = l.ProductName,
            Barkod = l.Barcode,
            Birim = l.Unit.Length > 0 ? l.Unit : "Adet",
            Fiyat = birimKdv,
            Miktar = miktar,
            KdvOrani = SatirKdvOrani(l),
            IndirimTip = gercekInd > 0 && brut > 0 ? IndirimTip.Yuzde : IndirimTip.Yok,
            IndirimDeger = gercekInd > 0 && brut > 0 ? gercekInd / brut * 100m : 0m,
        };
    }

    /// <summary>
    /// Girdi pairs the rows this returns with kalemler by index.
    /// </summary>
    public static FisKirilim Kirilimi(IReadOnlyList<DuzeltmeSatiri> kalemler)
    {
        ArgumentNullException.ThrowIfNull(kalemler);
        var sepet = new Sepet { Satirlar = kalemler.Select(k => SepetSatiri(k.Kaynak, k.Miktar)).ToList() };
        return Kirilim.Coz(sepet);
    }

    /// <summary>
    /// Returns null when the payment is acceptable and a user-facing message otherwise. A payment
    /// of zero or less always fails. Otherwise a difference of up to 0.01 passes: a total of 100.00
    /// accepts 99.99 but rejects 99.98.
    /// </summary>
    public static string? TahsilatHatasi(decimal belgeToplami, decimal odenen)
    {
        if (odenen <= 0m)
            return "Kasa fişinde tahsilat zorunludur — en az bir ödeme satırı girin.";
        if (Math.Abs(odenen - belgeToplami) > 0.01m)
            return $"Tahsilat toplamı ({FisVerisi.Para(odenen)}) belge toplamına ({FisVerisi.Para(belgeToplami)}) eşit olmalı — kasa fişi peşin satıştır.";
        return null;
    }

    public static InvoiceInput Girdi(
        Invoice fatura,
        IReadOnlyList<DuzeltmeSatiri> kalemler,
        IReadOnlyList<DuzeltmeOdemesi> odemeler,
        string not
    )
    {
        ArgumentNullException.ThrowIfNull(fatura);
        ArgumentNullException.ThrowIfNull(kalemler);
        ArgumentNullException.ThrowIfNull(odemeler);
        // An empty receipt is rejected outright, and so is any line with a quantity of zero or
        // less.
        if (kalemler.Count == 0)
            throw new ArgumentException("Fiş boş kalamaz — düzeltme yerine fişi iptal edin.");
        if (kalemler.Any(k => k.Miktar <= 0m))
            throw new ArgumentException("Miktar sıfır olamaz — satırı silin ya da miktarı düzeltin.");

        var h = fatura.Header ?? throw new ArgumentException("Fiş başlığı okunamadı.");
        // The payment check runs against the recomputed total, not the receipt's stored one.
        var kirilim = Kirilimi(kalemler);
        var hata = TahsilatHatasi(kirilim.ToplamKdvDahil, odemeler.Sum(o => o.Tutar));
        if (hata != null)
            throw new ArgumentException(hata);

        // The header fields are copied unchanged, but the note is replaced by not. The two
        // Total*Amount fields take the gross before discount, and DocAmount repeats the
        // VAT-inclusive total.
        var girdi = new InvoiceInput
        {
            DocNum = h.DocNum,
            IssueDate = h.IssueDate,
            IssueTime = h.IssueTime,
            DueDate = h.DueDate,
            TransType = h.TransType,
            PartnerId = h.PartnerId,
            PartnerName = h.PartnerName,
            CompName = h.CompName,
            TaxNumber = h.TaxNumber,
            TaxOffice = h.TaxOffice,
            Phone = h.Phone,
            Email = h.Email,
            InvoiceAddress = h.InvoiceAddress,
            InvoiceDistrict = h.InvoiceDistrict,
            InvoiceCity = h.InvoiceCity,
            InvoiceCountry = h.InvoiceCountry,
            InvoicePostalCode = h.InvoicePostalCode,
            DespatchAddress = h.DespatchAddress,
            DespatchDistrict = h.DespatchDistrict,
            DespatchCity = h.DespatchCity,
            DespatchCountry = h.DespatchCountry,
            DespatchPostalCode = h.DespatchPostalCode,
            DespatchName = h.DespatchName,
            CurCode = h.CurCode,
            ExchRate = h.ExchRate,
            VatIncluded = h.VatIncluded,
            PaymentTermId = h.PaymentTermId,
            SalesChannelId = h.SalesChannelId,
            PosSessionId = h.PosSessionId,
            DocNote = not ?? "",
            ShipperCompName = h.ShipperCompName,
            TrackingCode = h.TrackingCode,
            ShippingNote = h.ShippingNote,
            PartnerLabel = h.PartnerLabel,
            GeneralLabel = h.GeneralLabel,
            ResponsibilityCenter = h.ResponsibilityCenter,
            ProjectCode = h.ProjectCode,
            PriceListUid = h.PriceListUid,
            PriceListName = h.PriceListName,
            TaxExcTotalAmount = Para.Yaz(kirilim.BrutMatrah),
            TaxIncTotalAmount = Para.Yaz(kirilim.BrutToplam),
            DiscountAmount = Para.Yaz(kirilim.ToplamIndirim),
            TaxExcAmount = Para.Yaz(kirilim.ToplamMatrah),
            TaxAmount = Para.Yaz(kirilim.ToplamKdv),
            TaxIncAmount = Para.Yaz(kirilim.ToplamKdvDahil),
            DocAmount = Para.Yaz(kirilim.ToplamKdvDahil),
        };
        // PersonnelId is set only when it is positive, so otherwise it is left unset.
        if (h.PersonnelId > 0)
            girdi.PersonnelId = h.PersonnelId;

        // Breakdown row i and kalemler[i] must describe the same line, so this depends on Kirilim
        // keeping both the order and the count of the lines.
        for (var i = 0; i < kirilim.Satirlar.Count; i++)
        {
            var kir = kirilim.Satirlar[i];
            var ks = kalemler[i].Kaynak;
            // Price is the net unit price from the breakdown, while VatIncPrice keeps the source
            // value. Currency and exchange rate fall back to the header when the line's values are
            // not positive, and Multiply falls back to 1.
            var satir = new InvoiceLineInput
            {
                ProductId = ks.ProductId,
                Barcode = ks.Barcode,
                ProductName = ks.ProductName,
                BrandName = ks.BrandName,
                ModelName = ks.ModelName,
                MfrCode = ks.MfrCode,
                SpecialCode1 = ks.SpecialCode1,
                SpecialCode2 = ks.SpecialCode2,
                SpecialCode3 = ks.SpecialCode3,
                Quantity = (double)kir.Satir.Miktar,
                Unit = kir.Satir.Birim,
                Multiply = ks.Multiply > 0 ? ks.Multiply : 1,
                Price = Para.Yaz(kir.NetBirimFiyat),
                VatIncPrice = ks.VatIncPrice,
                CurCode = ks.CurCode > 0 ? ks.CurCode : h.CurCode,
                ExchRate = ks.ExchRate > 0 ? ks.ExchRate : h.ExchRate,
                Amount = Para.Yaz(kir.Brut),
                DiscountAmount = Para.Yaz(kir.Indirim),
                TaxExclAmount = Para.Yaz(kir.Matrah),
                TaxAmount = Para.Yaz(kir.Kdv),
                TaxInclAmount = Para.Yaz(kir.KdvDahil),
                LineNote = ks.LineNote,
                OrderLineUid = ks.OrderLineUid,
                DespatchLineUid = ks.DespatchLineUid,
                BundleUid = ks.BundleUid,
                BundleProductId = ks.BundleProductId,
                SrcInvoiceLineUid = ks.SrcInvoiceLineUid,
            };
            foreach (var p in ks.Params)
                satir.Params.Add(new InvoiceLineParamInput { ParamKey = p.ParamKey, NumValue = p.NumValue });
            girdi.Lines.Add(satir);
        }

        foreach (var n in fatura.Notes)
            girdi.Notes.Add(new InvoiceNoteInput { Title = n.Title, Note = n.Note });
        girdi.ExchRates.AddRange(fatura.ExchRates);

        // Payments of zero or less are dropped. Each remaining payment is rounded by
        // SepetHesap.Yuvarla and booked in the header currency with equal Amount and AmountLocal.
        // The earlier tolerance check used the unrounded sum.
        foreach (var o in odemeler.Where(o => o.Tutar > 0m))
        {
            var yerel = Para.Yaz(SepetHesap.Yuvarla(o.Tutar));
            girdi.Payments.Add(new InvoicePaymentInput
            {
                Method = o.Kaynak.Method,
                PayAccountId = o.Kaynak.PayAccountId,
                Amount = yerel,
                CurCode = h.CurCode,
                ExchRate = h.ExchRate,
                AmountLocal = yerel,
                Description = o.Kaynak.Description,
            });
        }
        return girdi;
    }
}
