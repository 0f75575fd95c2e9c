/*
 * Wraps two gRPC clients that share one channel to manage partner-statement report templates and
 * to build statement data for a partner and a date range. Every remote call runs through Cagir,
 * which turns an RpcException into the error from Sunucu.TicariHatasi.Cevir, and every call gets
 * its own deadline from Sure. VeriGetirAsync makes two ledger calls one after the other. The first
 * ends the day before the start date and gives the carried-over balance. The second covers the
 * period. Both results go into EkstreVerisi.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>Cari ekstresi şablonlarını (`partner-statement`) ve ZalvoTro cari ekstre
/// çağrılarını yönetir; <see cref="EkstreVerisi"/>'ni üretir.</summary>
public sealed class EkstreIslemleri
{
    private readonly YonetimServisi.YonetimServisiClient _yonetim;
    private readonly MuhasebeServisi.MuhasebeServisiClient _muhasebe;

    /// <summary>
    /// Returns an absolute UTC deadline sn seconds from the moment of each call, so every request
    /// gets its own window: 30 seconds by default and 60 for ledger calls.
    /// </summary>
    private static DateTime Sure(int sn = 30) => DateTime.UtcNow.AddSeconds(sn);

    /// <summary>
    /// Both clients use the same channel invoker, and a null channel throws during construction.
    /// </summary>
    public EkstreIslemleri(Sunucu.TicariKanal kanal)
    {
        ArgumentNullException.ThrowIfNull(kanal);
        _yonetim = new YonetimServisi.YonetimServisiClient(kanal.Invoker);
        _muhasebe = new MuhasebeServisi.MuhasebeServisiClient(kanal.Invoker);
    }

    /// <summary>
    /// Only RpcException is translated; any other exception type passes through unchanged.
    /// ConfigureAwait(false) keeps the continuation off the caller's context.
    /// </summary>
    private static async Task<T> Cagir<T>(Func<Task<T>> cagri)
    {
        try
        {
            return await cagri().ConfigureAwait(false);
        }
        catch (Grpc.Core.RpcException x)
        {
            throw Sunucu.TicariHatasi.Cevir(x);
        }
    }

    public Task<IReadOnlyList<EkstreSablonu>> SablonlariListeleAsync(CancellationToken ct = default)
        => Cagir<IReadOnlyList<EkstreSablonu>>(async () =>
        {
            ReportTemplateListResponse yanit = await _yonetim.RaporSablonListeleAsync(new ReportTemplateListRequest
            {
                ReportType = "partner-statement",
            }, deadline: Sure(), cancellationToken: ct);
            // The mapped list is built before returning, so EkstreSablonu.Coz runs inside Cagir
            // and its failures are not deferred to enumeration.
            return yanit.Templates.Select(EkstreSablonu.Coz).ToList();
        });

    /// <summary>`uid` boşsa yeni şablon (`RaporSablonOlustur`), doluysa güncelleme.</summary>
    public Task<EkstreSablonu> SablonKaydetAsync(string? uid, EkstreSablonGirdisi girdi, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(girdi);
        return Cagir(async () =>
        {
            // A null or empty uid selects create. Any other value, including whitespace, is sent
            // as an update.
            bool yeni = string.IsNullOrEmpty(uid);
            ReportTemplateSaveResponse yanit = yeni
                ? await _yonetim.RaporSablonOlusturAsync(new ReportTemplateCreateRequest { Input = girdi.Tel() }, deadline: Sure(), cancellationToken: ct)
                : await _yonetim.RaporSablonGuncelleAsync(new ReportTemplateUpdateRequest { Uid = uid, Input = girdi.Tel() }, deadline: Sure(), cancellationToken: ct);
            // A save response with no template is raised as an Internal error, and the message
            // names the operation that ran.
            ReportTemplate sablon = yanit.Template ?? throw new Sunucu.TicariHatasi(
                Grpc.Core.StatusCode.Internal,
                yeni ? "Rapor şablonu oluşturulamadı." : "Rapor şablonu güncellenemedi.");
            return EkstreSablonu.Coz(sablon);
        });
    }

    public Task SablonVarsayilanYapAsync(string? uid, CancellationToken ct = default)
        => Cagir(async () => await _yonetim.RaporSablonVarsayilanYapAsync(new YonetimUidRequest { Uid = uid }, deadline: Sure(), cancellationToken: ct));

    public Task SablonSilAsync(string? uid, CancellationToken ct = default)
        => Cagir(async () => await _yonetim.RaporSablonSilAsync(new YonetimUidRequest { Uid = uid }, deadline: Sure(), cancellationToken: ct));

    /// <summary>
    /// Dates go on the wire as yyyy-MM-dd with invariant culture, so the UI culture cannot change
    /// the digits or separators.
    /// </summary>
    private static string T(DateOnly d) => d.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>`CariEkstre`'yi iki kez çağırır: başlangıçtan önceki hareketlerden devreden
    /// bakiyeyi, dönem içindeki hareketlerden ekstre satırlarını alır.</summary>
    public async Task<EkstreVerisi> VeriGetirAsync(EkstreCari cari, string firmaAdi, DateOnly baslangic, DateOnly bitis, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(cari);

        // Devreden bakiye: başlangıçtan önceki tüm hareketlerin son yürüyen bakiyesi.
        LedgerResponse oncesi = await Cagir(async () => await _muhasebe.CariEkstreAsync(
            new PartnerLedgerRequest { PartnerId = cari.Id, FromDate = "", ToDate = T(baslangic.AddDays(-1)) },
            deadline: Sure(60), cancellationToken: ct)).ConfigureAwait(false);

        // The period request only starts after the earlier-balance request has completed.
        LedgerResponse detay = await Cagir(async () => await _muhasebe.CariEkstreAsync(
            new PartnerLedgerRequest { PartnerId = cari.Id, FromDate = T(baslangic), ToDate = T(bitis) },
            deadline: Sure(60), cancellationToken: ct)).ConfigureAwait(false);

        // Takes the running balance of the last returned entry, so it depends on entries arriving
        // in chronological order. If the last earlier entry shows 1250.00, the statement opens at
        // 1250.00. If there are no earlier entries, the balance is zero.
        decimal devreden = oncesi.Entries.Count > 0
            ? Sunucu.Para.Oku(oncesi.Entries[oncesi.Entries.Count - 1].RunningBalance)
            : 0m;

        return new EkstreVerisi(firmaAdi, cari, baslangic, bitis, devreden,
            detay.Entries.Select(EkstreHareketi.Coz).ToList());
    }

    /// <summary>
    /// When p.Id is 0, yedekId is used as the Id. Optional fields that are absent on the message
    /// become empty strings, and the phone is read by MusteriKarti.TelefonuOku.
    /// </summary>
    public static EkstreCari Cari(Partner p, long yedekId = 0)
    {
        ArgumentNullException.ThrowIfNull(p);
        return new(p.Id != 0 ? p.Id : yedekId, p.Code, p.HasName ? p.Name : "",
            p.HasTaxNumber ? p.TaxNumber : "", p.HasCity ? p.City : "",
            ArkaOfis.MusteriKarti.TelefonuOku(p), p.HasEmail ? p.Email : "");
    }
}
