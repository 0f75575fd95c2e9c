/*
 * MusteriServisi: customer cards. Olustur and Guncelle write a customer from its input (a code and a
 * name or a company name are required, the code is unique), Sil removes one without movements;
 * Listele pages through the saved customers with the status and text filters and Getir gives one
 * card, each with its balance computed from its opening balance and its ledger movements (Defter).
 * TopluEkle is the spreadsheet import. The other partner services (suppliers, personnel, dealers,
 * marketplaces) write their cards and imports through CariYaz and CariAktar here: every partner
 * kind's input shares PartnerInput's field numbers. Every card change leaves an audit entry.
 */
using System.Globalization;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class MusteriHizmeti(Depo depo) : MusteriServisi.MusteriServisiBase
{
    public override Task<PartnerListResponse> Listele(CardListRequest request, ServerCallContext context)
        => Task.FromResult(depo.Oku(v =>
        {
            var bakiyeler = Defter.CariHareketleri(v).GroupBy(h => h.Id).ToDictionary(g => g.Key, g => g.Sum(h => h.Borc - h.Alacak));
            var uyan = v.Musteriler.Where(m =>
                    (request.Status switch { 1 => m.Status, 2 => !m.Status, _ => true })
                    && Metin.Icerir(request.Query, m.Code, m.Name, m.CompName, m.Gsm, m.TaxNumber))
                .ToList();
            return new PartnerListResponse
            {
                Partners = { Sayfa.Al(uyan, request.Page, request.PageSize).Select(m => ListeSatiri(m, Devir(v, m.Id) + bakiyeler.GetValueOrDefault(m.Id))) },
                Total = uyan.Count,
            };
        }));

    /// <summary>Tam kart; borç, alacak, bakiye ve hareketi olup olmadığı kayıtlı hareketlerden.</summary>
    public override Task<PartnerGetResponse> Getir(CardGetRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var m = Bul(v.Musteriler, request.Uid).Clone();
            var hareketler = Defter.CariHareketleri(v).Where(h => h.Id == m.Id).ToList();
            var devir = Devir(v, m.Id);
            var (borc, alacak) = (hareketler.Sum(h => h.Borc) + Math.Max(devir, 0), hareketler.Sum(h => h.Alacak) + Math.Max(-devir, 0));
            (m.TDebit, m.TReceivable, m.Balance) = (Tutar.Yaz(borc), Tutar.Yaz(alacak), Tutar.Yaz(borc - alacak));
            m.HasMovements = hareketler.Count > 0;
            return new PartnerGetResponse { Partner = m };
        }));

    public override Task<PartnerSaveResponse> Olustur(CustomerCardCreateRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.write");
        return Task.FromResult(depo.Yaz(v => new PartnerSaveResponse { Partner = CariYaz(v, context, v.Musteriler, Girdi(request.Input), null).Clone() }));
    }

    public override Task<PartnerSaveResponse> Guncelle(CustomerCardUpdateRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.write");
        return Task.FromResult(depo.Yaz(v =>
            new PartnerSaveResponse { Partner = CariYaz(v, context, v.Musteriler, Girdi(request.Input), Bul(v.Musteriler, request.Uid)).Clone() }));
    }

    /// <summary>Belgelerde geçen müşteri silinmez (FailedPrecondition).</summary>
    public override Task<CardDeleteResponse> Sil(CardDeleteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.delete");
        return Task.FromResult(depo.Yaz(v =>
        {
            var m = Bul(v.Musteriler, request.Uid);
            if (v.Faturalar.Any(f => f.Fatura.Header.PartnerId == m.Id) || Defter.CariHareketleri(v).Any(h => h.Id == m.Id))
                throw new RpcException(new Status(StatusCode.FailedPrecondition, $"'{m.Code}' kodlu müşterinin hareketleri olduğu için silinemez."));
            Onay.Iste(v, context, Onay.KartSilme);
            v.Musteriler.Remove(m);
            v.CariDevirleri.Remove(m.Id);
            Denetim.Yaz(v, context, Denetim.Silme, "Partner", m.Uid, m, null);
            return new CardDeleteResponse();
        }));
    }

    public override Task<CardImportResponse> TopluEkle(CustomerCardImportRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.write");
        return Task.FromResult(depo.Yaz(v =>
            CariAktar(v, context, v.Musteriler, request.Options, request.Rows.Select(r => ((IMessage?)r.Input, r.OpeningBalance)))));
    }

    /// <summary>
    /// Cari türlerinin girdileri (müşteri, tedarikçi, personel, bayi, pazaryeri) PartnerInput'un alan
    /// numaralarını paylaşır; her biri onun üzerinden okunur.
    /// </summary>
    public static PartnerInput Girdi(IMessage? g)
    {
        new AlanDenetimi().Var("input", g is not null).Denetle();
        return PartnerInput.Parser.ParseFrom(g!.ToByteString());
    }

    /// <summary>Kimliği verilen kart; yoksa NotFound.</summary>
    public static Partner Bul(List<Partner> liste, string uid) =>
        liste.FirstOrDefault(m => m.Uid == uid) ?? throw Hata.Yok("Cari kart");

    /// <summary>
    /// Cari kartı girdiden yazar: kod zorunlu ve listesinde tekil, ad ya da firma adı zorunlu.
    /// <paramref name="eski"/> doluysa onun kimliği ve oluşturma anı korunarak yerine yazılır.
    /// </summary>
    public static Partner CariYaz(Veri v, ServerCallContext baglam, List<Partner> liste, PartnerInput g, Partner? eski)
    {
        var denetim = new AlanDenetimi().Dolu("input.code", g.Code);
        if (string.IsNullOrWhiteSpace(g.Name) && string.IsNullOrWhiteSpace(g.CompName))
            denetim.Ekle("input.name", AlanDenetimi.Zorunlu, "Ad ya da firma adı zorunlu.");
        var dogum = Tarih(denetim, "input.date_of_birth", g.DateOfBirth);
        var giris = Tarih(denetim, "input.hire_date", g.HireDate);
        var cikis = Tarih(denetim, "input.leave_date", g.LeaveDate);
        denetim.Denetle();
        if (liste.Any(m => m != eski && string.Equals(m.Code, g.Code.Trim(), StringComparison.OrdinalIgnoreCase)))
            throw Hata.Var($"'{g.Code.Trim()}' kodlu cari");

        var m = new Partner
        {
            Id = eski?.Id ?? v.YeniId("musteri"),
            Uid = eski?.Uid ?? Guid.NewGuid().ToString(),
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
            IsSalesperson = g.IsSalesperson,
            TDebit = Tutar.Yaz(0),
            TReceivable = Tutar.Yaz(0),
            Balance = Tutar.Yaz(0),
            CreatedAt = eski?.CreatedAt ?? Timestamp.FromDateTime(DateTime.UtcNow),
            DataJson = g.Data,
        };
        if (eski is not null) m.UpdatedAt = Timestamp.FromDateTime(DateTime.UtcNow);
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
        if (g.HasDepartment) m.Department = g.Department;
        if (dogum is { } d) m.DateOfBirth = d;
        if (giris is { } gi) m.HireDate = gi;
        if (cikis is { } c) m.LeaveDate = c;
        foreach (var t in g.Phones)
        {
            var tel = new PartnerPhone { Id = t.Id != 0 ? t.Id : v.YeniId("musteri_telefon"), Phone = t.Phone };
            if (t.HasNote) tel.Note = t.Note;
            m.Phones.Add(tel);
        }
        foreach (var n in g.Notes)
        {
            var not = new PartnerNote { Id = n.Id != 0 ? n.Id : v.YeniId("musteri_not") };
            if (n.HasTitle) not.Title = n.Title;
            if (n.HasNote) not.Note = n.Note;
            m.Notes.Add(not);
        }
        foreach (var a in g.Addresses)
        {
            var adres = new PartnerAddress { Id = a.Id != 0 ? a.Id : v.YeniId("musteri_adres"), AddressType = a.AddressType, IsDefault = a.IsDefault };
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
        if (eski is null) liste.Add(m);
        else liste[liste.IndexOf(eski)] = m;
        Denetim.Yaz(v, baglam, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "Partner", m.Uid, eski, m);
        return m;
    }

    /// <summary>
    /// Cari aktarımı: eşleşme alanı (kod ya da vergi no) listede bir kartı bulan satır atlanır, diğeri
    /// devir bakiyesiyle birlikte eklenir.
    /// </summary>
    public static CardImportResponse CariAktar(Veri v, ServerCallContext baglam, List<Partner> liste, CardImportOptions? secenek,
        IEnumerable<(IMessage? Girdi, string Devir)> satirlar)
    {
        var vergiNo = secenek?.MatchField == "tax_number";
        return UrunHizmeti.Satirlar(satirlar, (satir, sonuc) =>
        {
            var g = Girdi(satir.Girdi);
            sonuc.Code = g.Code.Trim();
            var deger = (vergiNo ? g.TaxNumber : g.Code).Trim();
            if (deger.Length > 0 && liste.Any(m => string.Equals(vergiNo ? m.TaxNumber : m.Code, deger, StringComparison.OrdinalIgnoreCase)))
            {
                sonuc.Outcome = "skipped";
                return;
            }
            var devir = Tutar.Oku(satir.Devir);
            if (devir is null) new AlanDenetimi().Ekle("opening_balance", AlanDenetimi.Gecersiz, "Devir bakiyesi 1234.56 biçiminde olmalı.").Denetle();
            var m = CariYaz(v, baglam, liste, g, null);
            if (devir != 0) v.CariDevirleri[m.Id] = Tutar.Yaz(devir!.Value);
            sonuc.Outcome = "created";
        });
    }

    /// <summary>Boş tarih yoktur; dolu tarih yyyy-MM-dd (ya da çözülebilen bir tarih) olmalı.</summary>
    private static Timestamp? Tarih(AlanDenetimi denetim, string alan, string ham)
    {
        if (ham.Length == 0) return null;
        if (DateTime.TryParse(ham, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var t))
            return Timestamp.FromDateTime(t);
        denetim.Ekle(alan, AlanDenetimi.Gecersiz, $"{alan} yyyy-MM-dd biçiminde olmalı.");
        return null;
    }

    /// <summary>
    /// Carinin aktarımla gelen devir bakiyesi (pozitif: cari borçlu). Bakiye bunun üstüne defter
    /// hareketlerinin (satışlar, ödemeler, tahsilatlar) borç − alacak toplamıdır.
    /// </summary>
    public static decimal Devir(Veri v, long cariId) => Tutar.Oku(v.CariDevirleri.GetValueOrDefault(cariId)) ?? 0;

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
