/*
 * EBelgeAyarServisi: the firm's e-document settings, which a manager keeps. Integrator accounts
 * (one default; the login secrets are checked to be given where the provider needs them but are
 * not kept, since this server connects to no integrator, so the connection test answers that it
 * cannot reach one), each account's document series (a three-character prefix per document type,
 * one default per type) and its yearly cash-register counters (the next e-archive and e-invoice
 * number per year for the caller's store), from which EBelgeServisi numbers documents. The
 * providers are the kinds of integrator account this server knows.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class EBelgeAyarHizmeti(Depo depo) : EBelgeAyarServisi.EBelgeAyarServisiBase
{
    /// <summary>E-belge türleri (programın EBelgeTuru kodları).</summary>
    public const int EFatura = 1, EArsiv = 2, EIrsaliye = 3, EMustahsil = 4;

    private static readonly EInvProvider[] Saglayicilar =
    [
        new()
        {
            ProviderType = 1, Name = "Özel entegratör (kullanıcı adı ve şifre)", NeedsUsername = true, NeedsPassword = true,
            UsernameLabel = "Kullanıcı adı", OpensSession = true, SupportsCancel = true, SupportsDespatch = true, SupportsMustahsil = true,
        },
        new()
        {
            ProviderType = 2, Name = "Özel entegratör (API anahtarı)", NeedsApiKey = true, NeedsSourceApp = true,
            SupportsCancel = true, SupportsDespatch = true,
        },
    ];

    public override Task<EInvProviderListResponse> SaglayiciListele(EInvProviderListRequest request, ServerCallContext context) =>
        Task.FromResult(new EInvProviderListResponse { Providers = { Saglayicilar.Select(s => s.Clone()) } });

    public override Task<EInvIntegratorListResponse> EntegratorListele(EInvIntegratorListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "einvoice.read");
        return Task.FromResult(depo.Oku(v => new EInvIntegratorListResponse { Integrators = { v.Entegratorler.Select(e => e.Clone()) } }));
    }

    /// <summary>İlk hesap ya da varsayılan istenen hesap varsayılan olur.</summary>
    public override Task<EInvIntegratorSaveResponse> EntegratorOlustur(EInvIntegratorSaveRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var g = Girdi(request.Input, yeni: true);
        return Task.FromResult(depo.Yaz(v =>
        {
            var e = new EInvIntegrator { Uid = Guid.NewGuid().ToString(), Status = true };
            Yaz(e, g);
            var ilk = v.Entegratorler.Count == 0;
            v.Entegratorler.Add(e);
            if (g.DefaultIntegrator || ilk) Varsayilan(v, e);
            Denetim.Yaz(v, context, Denetim.Ekleme, "EInvIntegrator", e.Uid, null, e);
            return new EInvIntegratorSaveResponse { Integrator = e.Clone() };
        }));
    }

    public override Task<EInvIntegratorSaveResponse> EntegratorGuncelle(EInvIntegratorUpdateRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var g = Girdi(request.Input, yeni: false);
        return Task.FromResult(depo.Yaz(v =>
        {
            var e = Entegrator(v, request.Uid);
            var eski = e.Clone();
            Yaz(e, g);
            if (g.DefaultIntegrator) Varsayilan(v, e);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "EInvIntegrator", e.Uid, eski, e);
            return new EInvIntegratorSaveResponse { Integrator = e.Clone() };
        }));
    }

    /// <summary>Hesabın serileri ve sayaçları da silinir.</summary>
    public override Task<EInvBosYanit> EntegratorSil(EInvUidRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var e = Entegrator(v, request.Uid);
            v.Entegratorler.Remove(e);
            v.EBelgeSerileri.RemoveAll(s => s.EntegratorUid == e.Uid);
            v.OkcSayaclari.RemoveAll(s => s.EntegratorUid == e.Uid);
            Denetim.Yaz(v, context, Denetim.Silme, "EInvIntegrator", e.Uid, e, null);
            return new EInvBosYanit();
        }));
    }

    public override Task<EInvIntegratorSaveResponse> EntegratorVarsayilanYap(EInvUidRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var e = Entegrator(v, request.Uid);
            var eski = e.Clone();
            Varsayilan(v, e);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "EInvIntegrator", e.Uid, eski, e);
            return new EInvIntegratorSaveResponse { Integrator = e.Clone() };
        }));
    }

    public override Task<EInvTestResponse> EntegratorTest(EInvUidRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var baslik = depo.Oku(v => Entegrator(v, request.Uid) is { HasTitle: true } e ? e.Title : "");
        throw new RpcException(new Status(StatusCode.Unavailable,
            $"'{baslik}' hesabının entegratörüne bu sunucudan bağlanılamıyor; hesap bilgileri kayıtlı."));
    }

    /// <summary>Zorunlu alanları ve sağlayıcının istediği giriş bilgilerini denetler.</summary>
    private static EInvIntegratorInput Girdi(EInvIntegratorInput? g, bool yeni)
    {
        new AlanDenetimi().Var("input", g is not null).Denetle();
        var denetim = new AlanDenetimi().Dolu("input.title", g!.Title);
        var s = Saglayicilar.FirstOrDefault(s => s.ProviderType == g.IntegratorType);
        if (s is null) denetim.Ekle("input.integrator_type", AlanDenetimi.Gecersiz, "Entegratör türü tanınmadı.");
        else
        {
            if (s.NeedsUsername) denetim.Dolu("input.username", g.Username);
            if (yeni && s.NeedsPassword) denetim.Dolu("input.password", g.Password);
            if (yeni && s.NeedsApiKey) denetim.Dolu("input.api_key", g.ApiKey);
        }
        var vergi = g.TaxNumber.Trim();
        if (vergi.Length > 0 && (vergi.Length is not (10 or 11) || !vergi.All(char.IsAsciiDigit)))
            denetim.Ekle("input.tax_number", AlanDenetimi.Gecersiz, "VKN 10, TCKN 11 haneli olmalı.");
        denetim.Denetle();
        return g;
    }

    private static void Yaz(EInvIntegrator e, EInvIntegratorInput g)
    {
        e.IntegratorType = g.IntegratorType;
        e.Title = g.Title.Trim();
        e.CompanyName = g.CompanyName.Trim();
        e.TaxNumber = g.TaxNumber.Trim();
        e.TaxOffice = g.TaxOffice.Trim();
        e.Telephone = g.Telephone.Trim();
        e.Email = g.Email.Trim();
        e.Address = g.Address.Trim();
        e.District = g.District.Trim();
        e.City = g.City.Trim();
        e.Country = g.Country.Trim();
        e.PostalCode = g.PostalCode.Trim();
        e.Website = g.Website.Trim();
        e.Username = g.Username.Trim();
        e.SourceApp = g.SourceApp.Trim();
        e.SenderAliasInvoice = g.SenderAliasInvoice.Trim();
        e.SenderAliasDespatch = g.SenderAliasDespatch.Trim();
        e.UseDespatch = g.UseDespatch;
        e.UseVoucher = g.UseVoucher;
        if (g.HasStatus) e.Status = g.Status;
        e.IsTest = g.IsTest;
        e.SendParamsJson = g.SendParamsJson;
    }

    private static void Varsayilan(Veri v, EInvIntegrator e)
    {
        foreach (var x in v.Entegratorler) x.DefaultIntegrator = x == e;
    }

    public static EInvIntegrator Entegrator(Veri v, string uid) =>
        v.Entegratorler.FirstOrDefault(e => e.Uid == uid) ?? throw Hata.Yok("E-belge hesabı");

    // ---------- Belge serileri ----------

    public override Task<EInvDocPrefixListResponse> SeriListele(EInvDocPrefixListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "einvoice.read");
        return Task.FromResult(depo.Oku(v => Seriler(v, request.IntegratorUid)));
    }

    /// <summary>Türün ilk serisi ya da varsayılan istenen seri varsayılan olur.</summary>
    public override Task<EInvDocPrefixListResponse> SeriEkle(EInvDocPrefixCreateRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var onek = request.Prefix.Trim().ToUpperInvariant();
        var denetim = new AlanDenetimi();
        if (request.DocType is < EFatura or > EMustahsil)
            denetim.Ekle("doc_type", AlanDenetimi.Gecersiz, "Belge türü 1-4 olmalı.");
        if (onek.Length != 3 || !onek.All(char.IsAsciiLetterOrDigit))
            denetim.Ekle("prefix", AlanDenetimi.Gecersiz, "Seri öneki üç harf/rakam olmalı.");
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            Entegrator(v, request.IntegratorUid);
            var ayni = v.EBelgeSerileri.Where(s => s.EntegratorUid == request.IntegratorUid && s.Seri.DocType == request.DocType).ToList();
            if (ayni.Any(s => s.Seri.Prefix == onek)) throw Hata.Var($"'{onek}' serisi");
            var seri = new EInvDocPrefix { Uid = Guid.NewGuid().ToString(), DocType = request.DocType, Prefix = onek };
            v.EBelgeSerileri.Add(new SeriKaydi { EntegratorUid = request.IntegratorUid, Seri = seri });
            if (request.IsDefault || ayni.Count == 0) SeriVarsayilan(v, request.IntegratorUid, seri);
            Denetim.Yaz(v, context, Denetim.Ekleme, "EInvDocPrefix", seri.Uid, null, seri);
            return Seriler(v, request.IntegratorUid);
        }));
    }

    public override Task<EInvDocPrefixListResponse> SeriSil(EInvUidRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = Seri(v, request.Uid);
            v.EBelgeSerileri.Remove(k);
            Denetim.Yaz(v, context, Denetim.Silme, "EInvDocPrefix", k.Seri.Uid, k.Seri, null);
            return Seriler(v, k.EntegratorUid);
        }));
    }

    public override Task<EInvDocPrefixListResponse> SeriVarsayilanYap(EInvUidRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = Seri(v, request.Uid);
            var eski = k.Seri.Clone();
            SeriVarsayilan(v, k.EntegratorUid, k.Seri);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "EInvDocPrefix", k.Seri.Uid, eski, k.Seri);
            return Seriler(v, k.EntegratorUid);
        }));
    }

    private static SeriKaydi Seri(Veri v, string uid) =>
        v.EBelgeSerileri.FirstOrDefault(s => s.Seri.Uid == uid) ?? throw Hata.Yok("Belge serisi");

    private static void SeriVarsayilan(Veri v, string entegratorUid, EInvDocPrefix seri)
    {
        foreach (var s in v.EBelgeSerileri.Where(s => s.EntegratorUid == entegratorUid && s.Seri.DocType == seri.DocType))
            s.Seri.IsDefault = s.Seri == seri;
    }

    private static EInvDocPrefixListResponse Seriler(Veri v, string entegratorUid) => new()
    {
        Prefixes =
        {
            v.EBelgeSerileri.Where(s => s.EntegratorUid == entegratorUid)
                .OrderBy(s => s.Seri.DocType).ThenBy(s => s.Seri.Prefix, StringComparer.Ordinal).Select(s => s.Seri.Clone()),
        },
    };

    // ---------- Yazarkasa belge sayaçları ----------

    public override Task<EInvPosCounterListResponse> OkcSayacListele(EInvPosCounterListRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "einvoice.read");
        return Task.FromResult(depo.Oku(v => Sayaclar(v, request.IntegratorUid)));
    }

    /// <summary>Çağıranın mağazasında o yılın sayacı varsa güncellenir, yoksa açılır; sayaç sıradaki numaradır.</summary>
    public override Task<EInvPosCounterListResponse> OkcSayacKaydet(EInvPosCounterSaveRequest request, ServerCallContext context)
    {
        var magaza = Yetki.Yonetici(context).Kullanici is { HasStoreId: true } k ? k.StoreId : 0;
        var denetim = new AlanDenetimi();
        if (request.Year is < 2000 or > 2100) denetim.Ekle("year", AlanDenetimi.Gecersiz, "Yıl geçersiz.");
        foreach (var (alan, onek) in new[] { ("earchive_prefix", request.EarchivePrefix), ("einvoice_prefix", request.EinvoicePrefix) })
            if (onek.Length != 3 || !onek.All(char.IsAsciiLetterOrDigit))
                denetim.Ekle(alan, AlanDenetimi.Gecersiz, "Seri öneki üç harf/rakam olmalı.");
        if (request.EarchiveCounter < 1 || request.EinvoiceCounter < 1)
            denetim.Ekle("counter", AlanDenetimi.Gecersiz, "Sayaç 1'den küçük olamaz.");
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            Entegrator(v, request.IntegratorUid);
            var s = v.OkcSayaclari.FirstOrDefault(s => s.EntegratorUid == request.IntegratorUid && s.Sayac.StoreId == magaza && s.Sayac.Year == request.Year)?.Sayac;
            var eski = s?.Clone();
            if (s is null)
            {
                s = new EInvPosCounter { Uid = Guid.NewGuid().ToString(), StoreId = magaza, Year = request.Year };
                v.OkcSayaclari.Add(new OkcSayacKaydi { EntegratorUid = request.IntegratorUid, Sayac = s });
            }
            s.EarchivePrefix = request.EarchivePrefix.ToUpperInvariant();
            s.EarchiveCounter = request.EarchiveCounter;
            s.EinvoicePrefix = request.EinvoicePrefix.ToUpperInvariant();
            s.EinvoiceCounter = request.EinvoiceCounter;
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "EInvPosCounter", s.Uid, eski, s);
            return Sayaclar(v, request.IntegratorUid);
        }));
    }

    public override Task<EInvPosCounterListResponse> OkcSayacSil(EInvUidRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = v.OkcSayaclari.FirstOrDefault(s => s.Sayac.Uid == request.Uid) ?? throw Hata.Yok("Yazarkasa belge sayacı");
            v.OkcSayaclari.Remove(k);
            Denetim.Yaz(v, context, Denetim.Silme, "EInvPosCounter", k.Sayac.Uid, k.Sayac, null);
            return Sayaclar(v, k.EntegratorUid);
        }));
    }

    private static EInvPosCounterListResponse Sayaclar(Veri v, string entegratorUid) => new()
    {
        Counters =
        {
            v.OkcSayaclari.Where(s => s.EntegratorUid == entegratorUid)
                .OrderByDescending(s => s.Sayac.Year).ThenBy(s => s.Sayac.StoreId).Select(s => s.Sayac.Clone()),
        },
    };
}
