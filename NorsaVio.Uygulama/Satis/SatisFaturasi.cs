/*
 * Builds the back-office InvoiceInput for one sale or return from a basket, its payments and the
 * sale options. Kur first resolves the basket into per-line and total amounts through Kirilim.Coz,
 * then writes those amounts into the header and lines through Para.Yaz. Buyer, price-list and id
 * fields are written only when they hold a value. Exchange and ECR notes, voided POS items and
 * accepted payments are added after that, and LotNotu supplies each line's note.
 */
using System.Globalization;
using Google.Protobuf.Collections;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Sepeti, tahsilatları ve seçenekleri ticari servisin <see cref="InvoiceInput"/> sözleşmesine kurar.
/// </summary>
public static class SatisFaturasi
{
    /// <summary>
    /// These are TransType codes: Kur uses IadeTuru when the basket is a return and SatisTuru
    /// otherwise, and every amount is sent in ParaKoduTl at rate 1.0.
    /// </summary>
    public const int SatisTuru = 1021;
    public const int IadeTuru = 1117;
    public const int ParaKoduTl = 1;

    public static InvoiceInput Kur(
        Sepet sepet,
        IReadOnlyList<OdemeSatiri> odemeler,
        SatisSecenekleri s,
        string clientUid)
    {
        ArgumentNullException.ThrowIfNull(sepet);
        ArgumentNullException.ThrowIfNull(odemeler);
        ArgumentNullException.ThrowIfNull(s);
        ArgumentException.ThrowIfNullOrWhiteSpace(clientUid);

        // Without a KesimAni the current time is used. IssueDate, DueDate and IssueTime all come
        // from this one local instant, so the due date always equals the issue date.
        var an = (s.KesimAni ?? DateTimeOffset.Now).ToLocalTime();
        var tarih = an.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        var sepetK = Kirilim.Coz(sepet);

        // PartnerName takes the trimmed buyer name and falls back to MusteriAd when there is no
        // buyer or the name is blank. DocAmount repeats the VAT-inclusive total, and DocNum is
        // sent empty.
        var girdi = new InvoiceInput
        {
            ClientUid = clientUid,
            TransType = sepet.Iade ? IadeTuru : SatisTuru,
            PartnerId = s.MusteriId,
            PartnerName = s.Alici?.Ad.Trim() is { Length: > 0 } ad ? ad : s.MusteriAd,
            IssueDate = tarih,
            IssueTime = an.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
            DueDate = tarih,
            CurCode = ParaKoduTl,
            ExchRate = 1.0,
            VatIncluded = true,
            DocNum = "",
            DocNote = s.Aciklama.Trim(),
            TaxExcTotalAmount = Para.Yaz(sepetK.BrutMatrah),
            TaxIncTotalAmount = Para.Yaz(sepetK.BrutToplam),
            DiscountAmount = Para.Yaz(sepetK.ToplamIndirim),
            TaxExcAmount = Para.Yaz(sepetK.ToplamMatrah),
            TaxAmount = Para.Yaz(sepetK.ToplamKdv),
            TaxIncAmount = Para.Yaz(sepetK.ToplamKdvDahil),
            DocAmount = Para.Yaz(sepetK.ToplamKdvDahil),
            PromotionUid = sepet.Promosyon?.Uid ?? "",
            CouponCode = sepet.KuponKod,
        };

        // Alıcı: yalnızca dolu alanlar yazılır.
        if (s.Alici is { } alici)
        {
            // Blank or whitespace-only values are skipped, so the matching fields are left unset
            // rather than written.
            if (alici.Unvan.Trim() is { Length: > 0 } unvan) girdi.CompName = unvan;
            if (alici.VergiNo.Trim() is { Length: > 0 } vn) girdi.TaxNumber = vn;
            if (alici.VergiDairesi.Trim() is { Length: > 0 } vd) girdi.TaxOffice = vd;
            if (alici.Telefon.Trim() is { Length: > 0 } tel) girdi.Phone = tel;
            if (alici.Email.Trim() is { Length: > 0 } email) girdi.Email = email;
            if (alici.Adres.Trim() is { Length: > 0 } adres) girdi.InvoiceAddress = adres;
        }

        // The price-list name is sent only together with a non-empty uid, and a missing name
        // becomes "".
        if (sepet.FiyatListesiUid is { Length: > 0 } fl)
        {
            girdi.PriceListUid = fl;
            girdi.PriceListName = sepet.FiyatListesiAdi ?? "";
        }

        // Ids of zero or below count as absent and are left unset.
        if (s.PersonelId > 0) girdi.PersonnelId = s.PersonelId;
        if (s.KanalId > 0) girdi.SalesChannelId = s.KanalId;
        if (s.PosOturumId > 0) girdi.PosSessionId = s.PosOturumId;

        foreach (var k in sepetK.Satirlar)
        {
            // Price is the net unit price from the breakdown, while VatIncPrice is the line's own
            // Fiyat, and an empty Birim is sent as "Adet". SrcInvoiceLineUid is filled only on a
            // return whose source line belongs to the same customer: a line with KaynakCariId 5 in
            // a return for MusteriId 7 is sent with "".
            girdi.Lines.Add(new InvoiceLineInput
            {
                ProductId = k.Satir.UrunId,
                Barcode = k.Satir.Barkod,
                ProductName = k.Satir.Ad,
                Quantity = (double)k.Satir.Miktar,
                Unit = k.Satir.Birim.Length > 0 ? k.Satir.Birim : "Adet",
                Multiply = 1.0,
                Price = Para.Yaz(k.NetBirimFiyat),
                VatIncPrice = Para.Yaz(k.Satir.Fiyat),
                CurCode = ParaKoduTl,
                ExchRate = 1.0,
                Amount = Para.Yaz(k.Brut),
                DiscountAmount = Para.Yaz(k.Indirim),
                TaxExclAmount = Para.Yaz(k.Matrah),
                TaxAmount = Para.Yaz(k.Kdv),
                TaxInclAmount = Para.Yaz(k.KdvDahil),
                SrcInvoiceLineUid = sepet.Iade && k.Satir.KaynakSatirUid is { Length: > 0 } kaynak
                    && k.Satir.KaynakCariId == s.MusteriId ? kaynak : "",
                LineNote = LotNotu(k.Satir),
            });
        }

        // Değişim notu.
        if (!string.IsNullOrEmpty(sepet.DegisimUid))
        {
            // The second argument is true for a sale and false for a return.
            var (baslik, not) = Degisim.Notu(sepet.DegisimUid, !sepet.Iade);
            girdi.Notes.Add(new InvoiceNoteInput { Title = baslik, Note = not });
        }

        // ÖKC fiş/Z-rapor no.
        if (s.EcrFisNo is not null || s.EcrZNo is not null)
        {
            // The note is added when either number exists, and the missing one is shown as "-".
            // For example, FisNo 12 with no ZNo gives "Fiş No: 12 · Z No: -".
            girdi.Notes.Add(new InvoiceNoteInput
            {
                Title = "ÖKC",
                Note = $"Fiş No: {s.EcrFisNo?.ToString(CultureInfo.InvariantCulture) ?? "-"} · Z No: {s.EcrZNo?.ToString(CultureInfo.InvariantCulture) ?? "-"}",
            });
        }

        // Vazgeçilen ürünler.
        foreach (var i in sepet.PosIptalleri)
        {
            // Silindi voids map to "removed" and every other kind to "reduced". The amount is
            // rounded and written with two decimals, and the time in round-trip "O" format.
            girdi.PosVoids.Add(new PosVoidInput
            {
                ProductName = i.Ad,
                Kind = i.Tur == PosIptalTuru.Silindi ? "removed" : "reduced",
                Quantity = (double)i.Miktar,
                Amount = SepetHesap.Yuvarla(i.Tutar).ToString("0.00", CultureInfo.InvariantCulture),
                OccurredAt = i.An.ToString("O", CultureInfo.InvariantCulture),
                ClientUid = i.ClientUid,
            });
        }

        foreach (var o in odemeler)
        {
            var yontem = Tahsilat.SunucuYontemi(o.Yontem);
            // A payment is dropped without error when its amount is not positive, it has no
            // account, or its method has no server mapping.
            if (o.Tutar <= 0 || o.HesapId <= 0 || yontem is null) continue;
            // The amount is rounded once and reused, so Amount and AmountLocal always match at the
            // fixed 1.0 rate.
            var tutar = Para.Yaz(SepetHesap.Yuvarla(o.Tutar));
            girdi.Payments.Add(new InvoicePaymentInput
            {
                Method = yontem.Value,
                PayAccountId = o.HesapId,
                Amount = tutar,
                CurCode = ParaKoduTl,
                ExchRate = 1.0,
                AmountLocal = tutar,
                Description = o.Aciklama,
            });
        }

        return girdi;
    }

    /// <summary>
    /// Joins the present parts with " · ": LotNo "A1" with an empty Skt gives "Lot: A1", and
    /// neither value gives "".
    /// </summary>
    public static string LotNotu(SepetSatiri s)
    {
        var bilgiler = new List<string>(2);
        if (!string.IsNullOrEmpty(s.LotNo)) bilgiler.Add("Lot: " + s.LotNo);
        if (!string.IsNullOrEmpty(s.Skt)) bilgiler.Add("SKT: " + s.Skt);
        return string.Join(" · ", bilgiler);
    }
}
