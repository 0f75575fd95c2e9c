/*
 * MusteriServisi: customer cards. Olustur saves a customer from its input (a code and a name or a
 * company name are required, the code is unique); Listele pages through the saved customers with
 * the status and text filters, each with its balance computed from the saved sales documents.
 */
using System.Globalization;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class MusteriHizmeti(Depo depo) : MusteriServisi.MusteriServisiBase
{
    public override Task<PartnerListResponse> Listele(CardListRequest request, ServerCallContext context)
        => Task.FromResult(depo.Oku(v =>
        {
            var uyan = v.Musteriler.Where(m =>
                    (request.Status switch { 1 => m.Status, 2 => !m.Status, _ => true })
                    && Metin.Icerir(request.Query, m.Code, m.Name, m.CompName, m.Gsm, m.TaxNumber))
                .ToList();
            return new PartnerListResponse
            {
                Partners = { Sayfa.Al(uyan, request.Page, request.PageSize).Select(m => ListeSatiri(m, Bakiye(v, m.Id))) },
                Total = uyan.Count,
            };
        }));

    public override Task<PartnerSaveResponse> Olustur(CustomerCardCreateRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.write");
        var g = request.Input;
        new AlanDenetimi().Var("input", g is not null).Denetle();
        var denetim = new AlanDenetimi().Dolu("input.code", g!.Code);
        if (string.IsNullOrWhiteSpace(g.Name) && string.IsNullOrWhiteSpace(g.CompName))
            denetim.Ekle("input.name", AlanDenetimi.Zorunlu, "Ad ya da firma adı zorunlu.");
        DateTime dogum = default;
        if (g.DateOfBirth.Length > 0 && !DateTime.TryParse(g.DateOfBirth, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dogum))
            denetim.Ekle("input.date_of_birth", AlanDenetimi.Gecersiz, "Doğum tarihi yyyy-MM-dd biçiminde olmalı.");
        denetim.Denetle();

        return Task.FromResult(depo.Yaz(v =>
        {
            if (v.Musteriler.Any(m => string.Equals(m.Code, g.Code.Trim(), StringComparison.OrdinalIgnoreCase)))
                throw Hata.Var($"'{g.Code.Trim()}' kodlu müşteri");
            var m = new Partner
            {
                Id = v.YeniId("musteri"),
                Uid = Guid.NewGuid().ToString(),
                Code = g.Code.Trim(),
                Classify = g.Classify,
                Gender = g.Gender,
                PaymentDay = g.PaymentDay,
                DoNotSendSms = g.DoNotSendSms,
                KvkkAccepted = g.KvkkAccepted,
                CurCode = g.CurCode,
                Status = g.Status,
                PartnerGroupId = g.PartnerGroupId,
                PriceListId = g.PriceListId,
                PaymentTermId = g.PaymentTermId,
                ResponsiblePersonnelId = g.ResponsiblePersonnelId,
                TDebit = Tutar.Yaz(0),
                TReceivable = Tutar.Yaz(0),
                Balance = Tutar.Yaz(0),
                CreatedAt = Timestamp.FromDateTime(DateTime.UtcNow),
                DataJson = g.Data,
            };
            if (g.HasParentId) m.ParentId = g.ParentId;
            if (g.HasName) m.Name = g.Name.Trim();
            if (g.HasCompName) m.CompName = g.CompName.Trim();
            if (g.HasAuthorityName) m.AuthorityName = g.AuthorityName;
            if (g.HasDescription) m.Description = g.Description;
            if (g.HasTaxNumber) m.TaxNumber = g.TaxNumber;
            if (g.HasTaxOffice) m.TaxOffice = g.TaxOffice;
            if (g.HasGsm) m.Gsm = g.Gsm;
            if (g.HasGsmNote) m.GsmNote = g.GsmNote;
            if (g.HasEmail) m.Email = g.Email;
            if (g.HasRegion) m.Region = g.Region;
            if (g.HasGroupName) m.GroupName = g.GroupName;
            if (g.HasMediumGroupName) m.MediumGroupName = g.MediumGroupName;
            if (g.HasSubGroupName) m.SubGroupName = g.SubGroupName;
            if (g.HasNote) m.Note = g.Note;
            if (g.HasWarningMessage) m.WarningMessage = g.WarningMessage;
            if (g.HasEInvoiceAlias) m.EInvoiceAlias = g.EInvoiceAlias;
            if (g.DateOfBirth.Length > 0) m.DateOfBirth = Timestamp.FromDateTime(dogum);
            foreach (var t in g.Phones)
            {
                var tel = new PartnerPhone { Id = v.YeniId("musteri_telefon"), Phone = t.Phone };
                if (t.HasNote) tel.Note = t.Note;
                m.Phones.Add(tel);
            }
            foreach (var n in g.Notes)
            {
                var not = new PartnerNote { Id = v.YeniId("musteri_not") };
                if (n.HasTitle) not.Title = n.Title;
                if (n.HasNote) not.Note = n.Note;
                m.Notes.Add(not);
            }
            foreach (var a in g.Addresses)
            {
                var adres = new PartnerAddress { Id = v.YeniId("musteri_adres"), AddressType = a.AddressType, IsDefault = a.IsDefault };
                if (a.HasName) adres.Name = a.Name;
                if (a.HasTitle) adres.Title = a.Title;
                if (a.HasAddress) adres.Address = a.Address;
                if (a.HasDistrict) adres.District = a.District;
                if (a.HasCity) adres.City = a.City;
                if (a.HasCountry) adres.Country = a.Country;
                if (a.HasPostalCode) adres.PostalCode = a.PostalCode;
                if (a.HasNote) adres.Note = a.Note;
                m.Addresses.Add(adres);
            }
            // The card's own address fields repeat its default address (else its first one).
            if ((m.Addresses.FirstOrDefault(a => a.IsDefault) ?? m.Addresses.FirstOrDefault()) is { } varsayilan)
            {
                if (varsayilan.HasAddress) m.Address = varsayilan.Address;
                if (varsayilan.HasDistrict) m.District = varsayilan.District;
                if (varsayilan.HasCity) m.City = varsayilan.City;
                if (varsayilan.HasCountry) m.Country = varsayilan.Country;
                if (varsayilan.HasPostalCode) m.PostalCode = varsayilan.PostalCode;
            }
            v.Musteriler.Add(m);
            return new PartnerSaveResponse { Partner = m.Clone() };
        }));
    }

    /// <summary>
    /// Müşterinin bakiyesi: satışların KDV dahil toplamı (iadeler eksi) eksi belgelerle alınan
    /// ödemeler; pozitif bakiye müşterinin borcudur.
    /// </summary>
    public static decimal Bakiye(Veri v, long musteriId) => v.Faturalar
        .Where(f => f.Fatura.Header.PartnerId == musteriId)
        .Sum(f => EvrakHizmeti.Yon(f.Fatura.Header.TransType)
                  * ((Tutar.Oku(f.Fatura.Header.TaxIncAmount) ?? 0)
                     - f.Fatura.Header.Payments.Sum(o => Tutar.Oku(o.AmountLocal) ?? 0)));

    private static PartnerListItem ListeSatiri(Partner m, decimal bakiye)
    {
        var s = new PartnerListItem
        {
            Id = m.Id, Uid = m.Uid, Code = m.Code, CurCode = m.CurCode, Status = m.Status,
            Balance = Tutar.Yaz(bakiye), DataJson = m.DataJson,
            Phones = { m.Phones.Select(t => t.Clone()) },
        };
        if (m.HasName) s.Name = m.Name;
        if (m.HasCompName) s.CompName = m.CompName;
        if (m.HasTaxNumber) s.TaxNumber = m.TaxNumber;
        if (m.HasAuthorityName) s.AuthorityName = m.AuthorityName;
        if (m.HasGsm) s.Gsm = m.Gsm;
        if (m.HasEmail) s.Email = m.Email;
        if (m.HasRegion) s.Region = m.Region;
        if (m.HasGroupName) s.GroupName = m.GroupName;
        if (m.HasCity) s.City = m.City;
        return s;
    }
}
