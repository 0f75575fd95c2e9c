/*
 * Turns back-office form input into server request messages for cash and bank account cards,
 * customer account movements, account vouchers and transfers. Each record is immutable and has one
 * method, Girdi or Istek, that checks its fields in order, throws ArgumentException at the first
 * rule that fails, and only then builds the message. A missing date becomes today's local date and
 * is sent as invariant yyyy-MM-dd text. Every amount goes through SepetHesap.Yuvarla and then
 * Para.Yaz, and the document number is always sent empty. HesapKarti also turns a loaded
 * PayAccount back into editable fields through Coz.
 */
using System.Globalization;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Kasa &amp; Banka Yönetimi formundaki tek kayıt.
/// </summary>
public sealed record HesapKarti
{
    /// <summary>
    /// Mevcut holds the server record this card was loaded from; when it is null the card is a new
    /// account and Uid is empty.
    /// </summary>
    public PayAccount? Mevcut { get; init; }
    public string Uid => Mevcut?.Uid ?? "";
    public string Kod { get; init; } = "";
    public string Ad { get; init; } = "";
    public string Grup { get; init; } = "";
    public string Iban { get; init; } = "";
    public string Aciklama { get; init; } = "";
    public bool Aktif { get; init; } = true;

    /// <summary>
    /// Only the fields shown on the form are copied out; Girdi later takes the rest back from
    /// Mevcut, so Mevcut must be kept when the card is edited.
    /// </summary>
    public static HesapKarti Coz(PayAccount p)
    {
        ArgumentNullException.ThrowIfNull(p);
        return new HesapKarti
        {
            Mevcut = p,
            Kod = p.Code, Ad = p.Name, Grup = p.GroupName,
            Iban = p.Iban, Aciklama = p.Description, Aktif = p.Status,
        };
    }

    public PayAccountInput Girdi()
    {
        if (string.IsNullOrWhiteSpace(Kod)) throw new ArgumentException("Hesap kodu boş olamaz.");
        if (string.IsNullOrWhiteSpace(Ad)) throw new ArgumentException("Hesap adı boş olamaz.");
        // A new account gets ShowOnList true; for an existing one the stored value replaces it
        // below, along with CurCode, ParentId and DataJson, which the form does not edit.
        var g = new PayAccountInput { ShowOnList = true };
        if (Mevcut is { } m)
        {
            g.CurCode = m.CurCode;
            // An existing account with no ParentId is sent with ParentId 0.
            g.ParentId = m.HasParentId ? m.ParentId : 0;
            g.ShowOnList = m.ShowOnList;
            g.DataJson = m.DataJson;
        }
        g.Code = Kod.Trim();
        g.Name = Ad.Trim();
        g.GroupName = Grup.Trim();
        // Spaces inside the IBAN are removed as well as at its ends, so "AB12 34" is sent as
        // "AB1234".
        g.Iban = Iban.Replace(" ", "", StringComparison.Ordinal).Trim();
        g.Description = Aciklama.Trim();
        g.Status = Aktif;
        return g;
    }
}

/// <summary>Müşteri cari hareketi (tahsilat, ödeme veya dekont).</summary>
public sealed record CariHareketGirdisi(
    long MusteriId,
    int EvrakTuru,
    long HesapId,
    decimal Tutar,
    string Aciklama = "",
    DateOnly? Tarih = null)
{
    public PaymentInput Girdi()
    {
        if (!CariHareketTuru.Gecerli(EvrakTuru)) throw new ArgumentException("Geçersiz hareket türü.");
        if (MusteriId <= 0) throw new ArgumentException("Müşteri seçilmeli.");
        // When DekontMu accepts the type, no account is required and PayAccountId is sent as 0
        // even if HesapId was set.
        var dekont = CariHareketTuru.DekontMu(EvrakTuru);
        if (!dekont && HesapId <= 0) throw new ArgumentException("Kasa/banka hesabı seçilmeli.");
        if (Tutar <= 0m) throw new ArgumentException("Tutar sıfırdan büyük olmalı.");

        var tarih = Tarih ?? DateOnly.FromDateTime(DateTime.Today);
        // CurCode and ExchRate are always 1 here, while the voucher and transfer requests send
        // ParaKodu, which defaults to 0.
        return new PaymentInput
        {
            DocNum = "",
            IssueDate = tarih.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            TransType = EvrakTuru,
            PartnerId = MusteriId,
            PayAccountId = dekont ? 0 : HesapId,
            Amount = Para.Yaz(SepetHesap.Yuvarla(Tutar)),
            CurCode = 1,
            ExchRate = 1,
            Description = Aciklama ?? "",
        };
    }
}

/// <summary>Hesaba gelen/giden para.</summary>
public sealed record HesapDekontuGirdisi(
    string HesapUid,
    bool Giris,
    decimal Tutar,
    string Aciklama = "",
    DateOnly? Tarih = null,
    int ParaKodu = 0)
{
    /// <summary>
    /// Entry carries Giris unchanged: true records money coming into the account and false records
    /// money going out.
    /// </summary>
    public PayAccountVoucherRequest Istek()
    {
        if (string.IsNullOrWhiteSpace(HesapUid)) throw new ArgumentException("Kasa/banka hesabı seçilmeli.");
        if (Tutar <= 0m) throw new ArgumentException("Tutar sıfırdan büyük olmalı.");
        var tarih = Tarih ?? DateOnly.FromDateTime(DateTime.Today);
        return new PayAccountVoucherRequest
        {
            PayAccountUid = HesapUid,
            Entry = Giris,
            IssueDate = tarih.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            DocNum = "",
            Amount = Para.Yaz(SepetHesap.Yuvarla(Tutar)),
            CurCode = ParaKodu,
            Description = Aciklama ?? "",
        };
    }
}

/// <summary>Hesaptan hesaba para (virman).</summary>
public sealed record VirmanGirdisi(
    string KaynakUid,
    string HedefUid,
    decimal Tutar,
    string Aciklama = "",
    DateOnly? Tarih = null,
    int ParaKodu = 0)
{
    public PayAccountTransferRequest Istek()
    {
        if (string.IsNullOrWhiteSpace(KaynakUid)) throw new ArgumentException("Çıkış hesabı seçilmeli.");
        if (string.IsNullOrWhiteSpace(HedefUid)) throw new ArgumentException("Giriş hesabı seçilmeli.");
        // The two uids are compared exactly as given, with no trimming or case folding.
        if (KaynakUid == HedefUid) throw new ArgumentException("Virmanın iki hesabı farklı olmalı.");
        if (Tutar <= 0m) throw new ArgumentException("Tutar sıfırdan büyük olmalı.");
        var tarih = Tarih ?? DateOnly.FromDateTime(DateTime.Today);
        return new PayAccountTransferRequest
        {
            FromPayAccountUid = KaynakUid,
            ToPayAccountUid = HedefUid,
            IssueDate = tarih.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            DocNum = "",
            Amount = Para.Yaz(SepetHesap.Yuvarla(Tutar)),
            CurCode = ParaKodu,
            Description = Aciklama ?? "",
        };
    }
}
