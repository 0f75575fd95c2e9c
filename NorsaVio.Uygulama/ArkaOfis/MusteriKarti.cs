/*
 * Converts between a stored Partner and an editable customer card, and from the card into a
 * CustomerCardInput update request. Coz fills the card from a Partner and keeps that Partner in
 * Mevcut. Girdi starts from TabanGirdi's full copy of Mevcut, so fields the card does not show
 * survive, then overwrites the edited fields and clears the ones left blank. Phones are told apart
 * by their "Telefon" and "Cep Tel" notes, the five extra fields are keys in the DataJson object,
 * and the card's address list replaces the stored one entirely.
 */
using System.Globalization;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

public sealed record MusteriKarti
{
    /// <summary>
    /// The record the card was read from; when null, Girdi starts from an empty input with CurCode
    /// 0 and no prior DataJson.
    /// </summary>
    public Partner? Mevcut { get; init; }
    public string Uid { get; init; } = "";
    public string Kod { get; init; } = "";
    /// <summary>
    /// Girdi rejects a blank title with ArgumentException, although Coz fills this with "" when the
    /// record has no name.
    /// </summary>
    public required string Unvan { get; init; }
    public string Telefon { get; init; } = "";
    public string Email { get; init; } = "";
    public string VergiNo { get; init; } = "";
    public string VergiDairesi { get; init; } = "";
    public string Not { get; init; } = "";
    public bool Aktif { get; init; } = true;
    public string FirmaAdi { get; init; } = "";
    public string YetkiliKisi { get; init; } = "";
    public string EFaturaEtiketi { get; init; } = "";
    public string CepTelefonu { get; init; } = "";
    public string Bolge { get; init; } = "";
    public string GrupAdi { get; init; } = "";
    public string AraGrupAdi { get; init; } = "";
    public string AltGrupAdi { get; init; } = "";
    public string UyariMesaji { get; init; } = "";
    // DataJson içinde tutulan ek alanlar.
    public string WebAdresi { get; init; } = "";
    public string FiyatSecenegi { get; init; } = "";
    public string Siniflandirma { get; init; } = "";
    public string IlgiliPersonel { get; init; } = "";
    public string RiskLimiti { get; init; } = "";
    /// <summary>
    /// Girdi sends this list as the complete address set, so an empty list sends no addresses at
    /// all.
    /// </summary>
    public IReadOnlyList<MusteriAdresi> Adresler { get; init; } = Array.Empty<MusteriAdresi>();

    /// <summary>
    /// Keys inside the DataJson object; VeriYaz writes and DemetMetni reads the five extra card
    /// fields under these names.
    /// </summary>
    public const string VeriWebAdresi = "web_site";
    public const string VeriFiyatSecenegi = "fiyat_secenegi";
    public const string VeriSiniflandirma = "siniflandirma";
    public const string VeriPersonel = "personel";
    public const string VeriRiskLimiti = "risk_limiti";

    /// <summary>
    /// Notes that tell the landline and mobile entries apart within Phones; matching is exact and
    /// case-sensitive.
    /// </summary>
    public const string TelefonNotu = "Telefon";
    public const string CepTelNotu = "Cep Tel";

    /// <summary>
    /// Gsm is passed only when it is set, so an unset Gsm falls back to "".
    /// </summary>
    public static string TelefonuOku(Partner p)
    {
        ArgumentNullException.ThrowIfNull(p);
        return TelefonuOku(p.Phones, p.HasGsm ? p.Gsm : "");
    }

    /// <summary>
    /// Prefers the first "Telefon"-noted number, then the first "Cep Tel"-noted one, then gsm; e.g.
    /// phones [555 noted "Cep Tel"] with gsm 532 gives 555, and no noted phones gives 532.
    /// </summary>
    public static string TelefonuOku(
        IEnumerable<PartnerPhone> telefonlar, string gsm)
    {
        ArgumentNullException.ThrowIfNull(telefonlar);
        var liste = telefonlar.ToList();
        return liste.FirstOrDefault(
            t => t.HasNote && t.Note == TelefonNotu)?.Phone
            ?? liste.FirstOrDefault(
                t => t.HasNote && t.Note == CepTelNotu)?.Phone
            ?? gsm
            ?? "";
    }

    /// <summary>
    /// Writes into the same entry TelefonuOku would have read, so an unchanged value read from the
    /// "Cep Tel" fallback stays in that entry and a changed one becomes a new "Telefon" entry; a
    /// blank value removes the entry.
    /// </summary>
    private static void TelefonuYaz(CustomerCardInput g, string telefon)
    {
        var deger = (telefon ?? "").Trim();
        var varOlan = g.Phones.FirstOrDefault(
                          t => t.HasNote && t.Note == TelefonNotu)
                      ?? g.Phones.FirstOrDefault(
                          t => t.HasNote && t.Note == CepTelNotu);
        if (varOlan is not null)
        {
            if (deger.Length == 0) g.Phones.Remove(varOlan);
            // A new number where the mobile was read is a landline of its own: it goes in front as
            // a "Telefon" entry, and the "Cep Tel" entry stays for CepTelefonuYaz.
            else if (varOlan.Note == CepTelNotu && varOlan.Phone != deger)
                g.Phones.Insert(0, new PartnerPhoneInput { Phone = deger, Note = TelefonNotu });
            else varOlan.Phone = deger;
            return;
        }
        // Reached only when no noted entry exists, so the value came from Gsm or is new: Gsm is
        // cleared and the number moves to the front of Phones as a "Telefon" entry. E.g. Gsm 532
        // with no noted phones becomes Phones[0] = 532 noted "Telefon" and no Gsm; a blank field
        // just drops the Gsm.
        g.ClearGsm();
        if (deger.Length > 0)
            g.Phones.Insert(0, new PartnerPhoneInput
            {
                Phone = deger, Note = TelefonNotu
            });
    }

    public CustomerCardInput Girdi()
    {
        // Checked first, so no input is built for a card with a blank title.
        if (string.IsNullOrWhiteSpace(Unvan)) throw new ArgumentException("Ünvan boş olamaz.");
        // Starting from the full copy keeps what this card never edits, such as notes, birth date
        // and the group, price list and payment ids.
        var g = Mevcut is not null
            ? TabanGirdi(Mevcut)
            : new CustomerCardInput { CurCode = 0 };
        g.Code = Kod.Trim();
        g.Name = Unvan.Trim();
        g.Status = Aktif;
        // Runs before CepTelefonuYaz, which then writes the mobile value into the "Cep Tel" entry.
        TelefonuYaz(g, Telefon);
        if (!string.IsNullOrWhiteSpace(Email)) g.Email = Email.Trim();
        else g.ClearEmail();
        if (!string.IsNullOrWhiteSpace(VergiNo)) g.TaxNumber = VergiNo.Trim();
        else g.ClearTaxNumber();
        if (!string.IsNullOrWhiteSpace(VergiDairesi)) g.TaxOffice = VergiDairesi.Trim();
        else g.ClearTaxOffice();
        if (!string.IsNullOrWhiteSpace(Not)) g.Note = Not.Trim();
        else g.ClearNote();

        // Boş bırakılan form alanı kasıtlı olarak silinir.
        Yaz(Mevcut, FirmaAdi, v => g.CompName = v, g.ClearCompName);
        Yaz(Mevcut, YetkiliKisi, v => g.AuthorityName = v, g.ClearAuthorityName);
        Yaz(Mevcut, EFaturaEtiketi, v => g.EInvoiceAlias = v, g.ClearEInvoiceAlias);
        Yaz(Mevcut, Bolge, v => g.Region = v, g.ClearRegion);
        Yaz(Mevcut, GrupAdi, v => g.GroupName = v, g.ClearGroupName);
        Yaz(Mevcut, AraGrupAdi, v => g.MediumGroupName = v, g.ClearMediumGroupName);
        Yaz(Mevcut, AltGrupAdi, v => g.SubGroupName = v, g.ClearSubGroupName);
        Yaz(Mevcut, UyariMesaji, v => g.WarningMessage = v, g.ClearWarningMessage);
        // If TelefonuYaz removed the "Cep Tel" entry for a blank phone, a non-blank mobile is
        // added back as a new entry with no Id.
        CepTelefonuYaz(g, CepTelefonu);
        // Merged from Mevcut's DataJson, so this replaces the Data that TabanGirdi copied.
        g.Data = VeriYaz();

        // Runs last and discards the addresses copied by TabanGirdi.
        AdresleriYaz(g);
        return g;
    }

    /// <summary>
    /// Formdaki adres listesini girdiye olduğu gibi yazar; tabandan gelen
    /// adresler önce temizlenir. Aynı adres türünde yalnız ilk "varsayılan"
    /// satır varsayılan bayrağıyla gönderilir.
    /// </summary>
    private void AdresleriYaz(CustomerCardInput g)
    {
        // Sets a field only for non-blank text, so blank address parts stay unset rather than
        // empty.
        static void Y(string deger, Action<string> yaz)
        {
            if (!string.IsNullOrWhiteSpace(deger)) yaz(deger.Trim());
        }
        // The card's list is the full new set, so rows copied from the stored record must not
        // remain.
        g.Addresses.Clear();
        var gorulen = new HashSet<int>();
        foreach (var a in Adresler)
        {
            // Add runs only for default rows and returns false for a type already seen; e.g. two
            // default rows of type 1 give true then false, while a non-default row never marks its
            // type.
            var varsayilan = a.Varsayilan && gorulen.Add(a.Tur);
            var satir = new PartnerAddressInput
            {
                Id = a.Id, AddressType = a.Tur, IsDefault = varsayilan
            };
            Y(a.Unvan, v => satir.Name = v);
            Y(a.Baslik, v => satir.Title = v);
            Y(a.Adres, v => satir.Address = v);
            Y(a.Ilce, v => satir.District = v);
            Y(a.Sehir, v => satir.City = v);
            Y(a.Ulke, v => satir.Country = v);
            Y(a.PostaKodu, v => satir.PostalCode = v);
            Y(a.Not, v => satir.Note = v);
            g.Addresses.Add(satir);
        }
    }

    /// <summary>
    /// Trims and sets a non-blank value, otherwise calls the clear action so the field is left
    /// unset in the request.
    /// </summary>
    private static void Yaz(Partner? mevcut, string deger, Action<string> yaz, Action temizle)
    {
        if (!string.IsNullOrWhiteSpace(deger)) yaz(deger.Trim());
        else temizle();
    }

    /// <summary>
    /// Cep telefonu Phones içinde "Cep Tel" notlu tek bir kayıt olarak tutulur;
    /// boşsa kayıt silinir.
    /// </summary>
    private static void CepTelefonuYaz(CustomerCardInput g, string cep)
    {
        // Only the first "Cep Tel" entry is touched; any later ones stay as copied.
        var varOlan = g.Phones.FirstOrDefault(
            t => t.HasNote && t.Note == CepTelNotu);
        var deger = (cep ?? "").Trim();
        if (deger.Length == 0)
        {
            if (varOlan is not null) g.Phones.Remove(varOlan);
            return;
        }
        // A new mobile entry is appended after the other phones and carries no Id.
        if (varOlan is not null) varOlan.Phone = deger;
        else g.Phones.Add(new PartnerPhoneInput { Phone = deger, Note = CepTelNotu });
    }

    /// <summary>
    /// Mevcut DataJson korunur; form değerleri üzerine yazılır, boş olanlar silinir.
    /// </summary>
    private string VeriYaz()
    {
        // Keys already in the stored JSON are kept; unreadable or non-object JSON starts from an
        // empty object, so its content is not carried over.
        var kok = Demet(Mevcut?.DataJson);
        void Y(string anahtar, string deger)
        {
            if (!string.IsNullOrWhiteSpace(deger)) kok[anahtar] = deger.Trim();
            else kok.Remove(anahtar);
        }
        Y(VeriWebAdresi, WebAdresi);
        Y(VeriFiyatSecenegi, FiyatSecenegi);
        Y(VeriSiniflandirma, Siniflandirma);
        Y(VeriPersonel, IlgiliPersonel);
        Y(VeriRiskLimiti, RiskLimiti);
        // An object with no keys is sent as "" rather than "{}"; e.g. {"a":1,"web_site":"x"} with
        // a blank web address gives {"a":1}.
        return kok.Count == 0 ? "" : kok.ToJsonString();
    }

    private static System.Text.Json.Nodes.JsonObject Demet(string? ham)
    {
        // Blank or null text gives an empty object without parsing.
        if (string.IsNullOrWhiteSpace(ham)) return new();
        try
        {
            // A valid document that is not an object, such as an array or null, also gives an
            // empty object.
            return System.Text.Json.Nodes.JsonNode.Parse(ham) as
                System.Text.Json.Nodes.JsonObject ?? new();
        }
        catch (System.Text.Json.JsonException)
        {
            return new();
        }
    }

    private static string DemetMetni(string? ham, string anahtar)
    {
        var d = Demet(ham);
        // A string value comes back without quotes and other values as their JSON text; a missing
        // key or a JSON null gives "". The JSON is parsed again on every call.
        return d[anahtar] is null ? "" : d[anahtar]!.ToString();
    }

    public static string CepTelefonuOku(Partner p)
    {
        ArgumentNullException.ThrowIfNull(p);
        // Unlike TelefonuOku there is no Gsm fallback, so a record holding only Gsm shows an empty
        // mobile.
        return p.Phones.FirstOrDefault(t => t.HasNote && t.Note == CepTelNotu)?.Phone ?? "";
    }

    /// <summary>
    /// Mevcut bir kaydın tüm alanlarından girdi üretir.
    /// </summary>
    public static CustomerCardInput TabanGirdi(Partner p)
    {
        ArgumentNullException.ThrowIfNull(p);
        // DateOfBirth becomes yyyy-MM-dd text in the invariant culture, or "" when absent; Data
        // takes DataJson unchanged.
        var g = new CustomerCardInput
        {
            Code = p.Code,
            Name = p.HasName ? p.Name : "",
            CurCode = p.CurCode,
            Status = p.Status,
            Data = p.DataJson,
            Classify = p.Classify,
            DateOfBirth = p.DateOfBirth?.ToDateTime().ToString(
                "yyyy-MM-dd", CultureInfo.InvariantCulture) ?? "",
            Gender = p.Gender,
            PaymentDay = p.PaymentDay,
            DoNotSendSms = p.DoNotSendSms,
            KvkkAccepted = p.KvkkAccepted,
            PartnerGroupId = p.PartnerGroupId,
            PriceListId = p.PriceListId,
            PaymentTermId = p.PaymentTermId,
            ResponsiblePersonnelId = p.ResponsiblePersonnelId
        };
        // Optional fields are copied only when set, so an unset field stays unset in the request
        // rather than becoming empty.
        if (p.HasCompName) g.CompName = p.CompName;
        if (p.HasTaxNumber) g.TaxNumber = p.TaxNumber;
        if (p.HasTaxOffice) g.TaxOffice = p.TaxOffice;
        if (p.HasEInvoiceAlias) g.EInvoiceAlias = p.EInvoiceAlias;
        if (p.HasEmail) g.Email = p.Email;
        if (p.HasGsm) g.Gsm = p.Gsm;
        if (p.HasNote) g.Note = p.Note;
        if (p.HasDescription) g.Description = p.Description;
        if (p.HasParentId) g.ParentId = p.ParentId;
        if (p.HasAuthorityName) g.AuthorityName = p.AuthorityName;
        if (p.HasGsmNote) g.GsmNote = p.GsmNote;
        if (p.HasRegion) g.Region = p.Region;
        if (p.HasGroupName) g.GroupName = p.GroupName;
        if (p.HasMediumGroupName) g.MediumGroupName = p.MediumGroupName;
        if (p.HasSubGroupName) g.SubGroupName = p.SubGroupName;
        if (p.HasWarningMessage) g.WarningMessage = p.WarningMessage;
        // Phones keep their Id and note, which is how TelefonuYaz and CepTelefonuYaz later find
        // the noted entries.
        foreach (var t in p.Phones)
        {
            var girdi = new PartnerPhoneInput { Id = t.Id, Phone = t.Phone };
            if (t.HasNote) girdi.Note = t.Note;
            g.Phones.Add(girdi);
        }
        // Notes are copied unchanged; Girdi never edits them.
        foreach (var n in p.Notes)
        {
            var girdi = new PartnerNoteInput { Id = n.Id };
            if (n.HasTitle) girdi.Title = n.Title;
            if (n.HasNote) girdi.Note = n.Note;
            g.Notes.Add(girdi);
        }
        // Copied with their default flags here, though Girdi clears this list and writes the
        // card's addresses instead.
        foreach (var a in p.Addresses)
        {
            var girdi = new PartnerAddressInput
            {
                Id = a.Id, AddressType = a.AddressType, IsDefault = a.IsDefault
            };
            if (a.HasName) girdi.Name = a.Name;
            if (a.HasTitle) girdi.Title = a.Title;
            if (a.HasAddress) girdi.Address = a.Address;
            if (a.HasDistrict) girdi.District = a.District;
            if (a.HasCity) girdi.City = a.City;
            if (a.HasCountry) girdi.Country = a.Country;
            if (a.HasPostalCode) girdi.PostalCode = a.PostalCode;
            if (a.HasNote) girdi.Note = a.Note;
            g.Addresses.Add(girdi);
        }
        return g;
    }

    /// <summary>
    /// Keeps p in Mevcut so Girdi can build on it; unset optional fields become "", and the five
    /// extra fields are read from DataJson.
    /// </summary>
    public static MusteriKarti Coz(Partner p)
    {
        ArgumentNullException.ThrowIfNull(p);
        return new MusteriKarti
        {
            Mevcut = p,
            Uid = p.Uid,
            Kod = p.Code,
            Unvan = p.HasName ? p.Name : "",
            Telefon = TelefonuOku(p),
            Email = p.HasEmail ? p.Email : "",
            VergiNo = p.HasTaxNumber ? p.TaxNumber : "",
            VergiDairesi = p.HasTaxOffice ? p.TaxOffice : "",
            Not = p.HasNote ? p.Note : "",
            Aktif = p.Status,
            FirmaAdi = p.HasCompName ? p.CompName : "",
            YetkiliKisi = p.HasAuthorityName ? p.AuthorityName : "",
            EFaturaEtiketi = p.HasEInvoiceAlias ? p.EInvoiceAlias : "",
            CepTelefonu = CepTelefonuOku(p),
            Bolge = p.HasRegion ? p.Region : "",
            GrupAdi = p.HasGroupName ? p.GroupName : "",
            AraGrupAdi = p.HasMediumGroupName ? p.MediumGroupName : "",
            AltGrupAdi = p.HasSubGroupName ? p.SubGroupName : "",
            UyariMesaji = p.HasWarningMessage ? p.WarningMessage : "",
            WebAdresi = DemetMetni(p.DataJson, VeriWebAdresi),
            FiyatSecenegi = DemetMetni(p.DataJson, VeriFiyatSecenegi),
            Siniflandirma = DemetMetni(p.DataJson, VeriSiniflandirma),
            IlgiliPersonel = DemetMetni(p.DataJson, VeriPersonel),
            RiskLimiti = DemetMetni(p.DataJson, VeriRiskLimiti),
            Adresler = p.Addresses.Select(a => new MusteriAdresi
            {
                Id = a.Id,
                Tur = a.AddressType,
                Varsayilan = a.IsDefault,
                Unvan = a.HasName ? a.Name : "",
                Baslik = a.HasTitle ? a.Title : "",
                Adres = a.HasAddress ? a.Address : "",
                Ilce = a.HasDistrict ? a.District : "",
                Sehir = a.HasCity ? a.City : "",
                Ulke = a.HasCountry ? a.Country : "",
                PostaKodu = a.HasPostalCode ? a.PostalCode : "",
                Not = a.HasNote ? a.Note : ""
            }).ToList()
        };
    }
}
