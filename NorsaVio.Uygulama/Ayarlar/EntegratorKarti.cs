/*
 * Holds an e-invoice integrator's company and login details as immutable form state. Coz builds it
 * from the server's EInvIntegrator message, the form changes it through copies, and Girdi
 * validates it and builds the EInvIntegratorInput to send. Coz never fills the password or API
 * key, so on an existing record these stay empty unless the user types them, and Girdi requires
 * them only for new records. The optional provider description decides which login fields are
 * required.
 */
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Ayarlar;

/// <summary>
/// Entegratör kartı formunda gezinen hal. Mevcut kayıtta parola / API anahtarı
/// boş bırakılabilir.
/// </summary>
public sealed record EntegratorKarti
{
    /// <summary>
    /// An empty Uid marks a record that has not been saved yet; Girdi treats it as new.
    /// </summary>
    public string Uid { get; init; } = "";
    /// <summary>
    /// Integrator type code; Girdi rejects zero or negative values.
    /// </summary>
    public int Tur { get; init; }
    public string Baslik { get; init; } = "";
    public string Unvan { get; init; } = "";
    public string VergiNo { get; init; } = "";
    public string VergiDairesi { get; init; } = "";
    public string Telefon { get; init; } = "";
    public string Email { get; init; } = "";
    public string Adres { get; init; } = "";
    public string Ilce { get; init; } = "";
    public string Il { get; init; } = "";

    public string KullaniciAdi { get; init; } = "";
    /// <summary>
    /// Sifre and ApiAnahtari are never filled from the server and are sent without trimming.
    /// </summary>
    public string Sifre { get; init; } = "";
    public string ApiAnahtari { get; init; } = "";
    public string KaynakUygulama { get; init; } = "";
    public string EArsivEtiketi { get; init; } = "";
    public string EIrsaliyeEtiketi { get; init; } = "";

    public bool IrsaliyeKullan { get; init; }
    public bool MustahsilKullan { get; init; }
    public bool Varsayilan { get; init; }
    /// <summary>
    /// New cards start active unless told otherwise.
    /// </summary>
    public bool Aktif { get; init; } = true;
    public bool Test { get; init; }

    /// <summary>Ham gönderim parametreleri (JSON).</summary>
    public string GonderimParametreleri { get; init; } = "";

    /// <summary>
    /// Optional string fields are read through their Has checks, so an unset field becomes "". Uid,
    /// type, flags and the send parameters are copied directly.
    /// </summary>
    public static EntegratorKarti Coz(EInvIntegrator e)
    {
        ArgumentNullException.ThrowIfNull(e);
        return new()
        {
            Uid = e.Uid,
            Tur = e.IntegratorType,
            Baslik = e.HasTitle ? e.Title : "",
            Unvan = e.HasCompanyName ? e.CompanyName : "",
            VergiNo = e.HasTaxNumber ? e.TaxNumber : "",
            VergiDairesi = e.HasTaxOffice ? e.TaxOffice : "",
            Telefon = e.HasTelephone ? e.Telephone : "",
            Email = e.HasEmail ? e.Email : "",
            Adres = e.HasAddress ? e.Address : "",
            Ilce = e.HasDistrict ? e.District : "",
            Il = e.HasCity ? e.City : "",
            KullaniciAdi = e.HasUsername ? e.Username : "",
            KaynakUygulama = e.HasSourceApp ? e.SourceApp : "",
            EArsivEtiketi = e.HasSenderAliasInvoice ? e.SenderAliasInvoice : "",
            EIrsaliyeEtiketi = e.HasSenderAliasDespatch ? e.SenderAliasDespatch : "",
            IrsaliyeKullan = e.UseDespatch,
            MustahsilKullan = e.UseVoucher,
            Varsayilan = e.DefaultIntegrator,
            Aktif = e.Status,
            Test = e.IsTest,
            GonderimParametreleri = e.SendParamsJson,
        };
    }

    public EInvIntegratorInput Girdi(EInvProvider? saglayici)
    {
        // Checks run in order, and the first failure throws ArgumentException with a message meant
        // for the user.
        if (Tur <= 0) throw new ArgumentException("Entegratör seçilmeli.");
        if (string.IsNullOrWhiteSpace(Baslik)) throw new ArgumentException("Başlık boş olamaz.");

        var yeni = Uid.Length == 0;
        if (saglayici is not null)
        {
            // The username is required for both new and existing records whenever the provider
            // asks for it; the message uses the provider's label if it has one.
            if (saglayici.NeedsUsername && string.IsNullOrWhiteSpace(KullaniciAdi))
                throw new ArgumentException((saglayici.UsernameLabel.Length > 0 ? saglayici.UsernameLabel : "Kullanıcı adı") + " boş olamaz.");
            // IsNullOrEmpty rather than whitespace, so a password of spaces passes and is sent
            // unchanged.
            if (yeni && saglayici.NeedsPassword && string.IsNullOrEmpty(Sifre))
                throw new ArgumentException("Şifre boş olamaz.");
            if (yeni && saglayici.NeedsApiKey && string.IsNullOrEmpty(ApiAnahtari))
                throw new ArgumentException("API anahtarı boş olamaz.");
        }

        var vergi = VergiNo.Trim();
        // The tax number is optional; if given, it must be exactly 10 or 11 ASCII digits after
        // trimming the ends, e.g. "1234567890" passes and "12345 67890" fails.
        if (vergi.Length > 0 && (vergi.Length is not (10 or 11) || !vergi.All(char.IsAsciiDigit)))
            throw new ArgumentException("VKN 10, TCKN 11 haneli olmalı.");

        // The country is always set to "Türkiye". Text fields are trimmed, while Password, ApiKey
        // and SendParamsJson go unchanged, so an untouched password on an existing record is sent
        // as "".
        return new EInvIntegratorInput
        {
            IntegratorType = Tur,
            Title = Baslik.Trim(),
            CompanyName = Unvan.Trim(),
            TaxNumber = vergi,
            TaxOffice = VergiDairesi.Trim(),
            Telephone = Telefon.Trim(),
            Email = Email.Trim(),
            Address = Adres.Trim(),
            District = Ilce.Trim(),
            City = Il.Trim(),
            Country = "Türkiye",
            Username = KullaniciAdi.Trim(),
            Password = Sifre,
            ApiKey = ApiAnahtari,
            SourceApp = KaynakUygulama.Trim(),
            SenderAliasInvoice = EArsivEtiketi.Trim(),
            SenderAliasDespatch = EIrsaliyeEtiketi.Trim(),
            UseDespatch = IrsaliyeKullan,
            UseVoucher = MustahsilKullan,
            DefaultIntegrator = Varsayilan,
            Status = Aktif,
            IsTest = Test,
            SendParamsJson = GonderimParametreleri,
        };
    }
}
