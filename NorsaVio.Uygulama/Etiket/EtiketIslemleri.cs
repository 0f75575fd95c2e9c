/*
 * Wraps the management service's gRPC client to read and edit the label print list, to list, save,
 * set default and delete label templates, and to read a store name for labels. Every call except
 * the store-name lookup goes through Cagir, which awaits it and turns an RpcException into
 * TicariHatasi. Each request gets its own 30-second deadline from Sure. All list-editing calls
 * return the server's whole updated list, mapped row by row through Satir, so callers replace
 * their copy instead of patching it.
 */
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;
using YonServis = ZalvoTro.Sozlesme.V1.YonetimServisi;

namespace NorsaVio.Uygulama.Etiket;

/// <summary>Bir etiket şablonu; <c>Etiket</c>, <c>·varsayılan</c> son eki ile seçici satırıdır.</summary>
public sealed record EtiketSablonu(string Uid, string Ad, bool Varsayilan, string Tasarim, string Guncelleme)
{
    public string Etiket => Varsayilan ? Ad + " · varsayılan" : Ad;
}

/// <summary>
/// Etiket işlemleri: etiket listesi ve etiket şablonları, <b>Yonetim</b> servisi üzerinden.
/// gRPC hataları <c>TicariHatasi</c>'na çevrilir.
/// </summary>
public sealed class EtiketIslemleri
{
    /// <summary>
    /// One client built from the channel's invoker and shared by every call in this class.
    /// </summary>
    private readonly YonServis.YonetimServisiClient _yonetim;

    /// <summary>
    /// Returns an absolute UTC deadline, which gRPC deadlines expect; it is evaluated when each
    /// call starts, so retries or late calls get a fresh 30-second window.
    /// </summary>
    private static DateTime Sure(int sn = 30) => DateTime.UtcNow.AddSeconds(sn);

    public EtiketIslemleri(TicariKanal kanal)
    {
        ArgumentNullException.ThrowIfNull(kanal);
        _yonetim = new YonServis.YonetimServisiClient(kanal.Invoker);
    }

    /// <summary>
    /// Wrapping the call in a lambda lets the exception be caught here whether the request fails
    /// when it is sent or while its response is awaited; other exception types pass through
    /// unchanged.
    /// </summary>
    private static async Task<T> Cagir<T>(Func<Task<T>> cagri)
    {
        try
        {
            return await cagri().ConfigureAwait(false);
        }
        catch (Grpc.Core.RpcException ex)
        {
            throw TicariHatasi.Cevir(ex);
        }
    }

    /// <summary>
    /// Public so other code can map single rows the same way; a server quantity of 0 or below
    /// becomes 1, and the sale price is read through Para.Oku rather than used raw.
    /// </summary>
    public static EtiketSatiri Satir(LabelQueueLine s)
    {
        ArgumentNullException.ThrowIfNull(s);
        return new EtiketSatiri
        {
            UrunId = s.ProductId,
            Adet = Math.Max(1, s.Quantity),
            Sira = s.SortOrder,
            UrunKodu = s.ProductCode,
            UrunAdi = s.ProductName,
            Birim = s.Unit,
            KdvOrani = s.VatRate,
            Barkod = s.Barcode,
            SatisFiyati = Para.Oku(s.SalePrice),
        };
    }

    private static IReadOnlyList<EtiketSatiri> Satirlar(LabelQueueResponse y) =>
        y.Lines.Select(Satir).ToList();

    /// <summary>
    /// Sends an empty request; the server answers with the current list, which Satirlar maps in
    /// server order.
    /// </summary>
    public Task<IReadOnlyList<EtiketSatiri>> ListemAsync(CancellationToken ct = default) => Cagir(async () =>
        Satirlar(await _yonetim.EtiketListemAsync(new LabelQueueGetRequest(), cancellationToken: ct,
            deadline: Sure())));

    /// <summary>
    /// The input is enumerated once, here, before the call; an empty sequence still sends a request
    /// with no lines, and quantities are sent as given without the minimum of 1 that Satir applies.
    /// </summary>
    public Task<IReadOnlyList<EtiketSatiri>> EkleAsync(IEnumerable<(long UrunId, int Adet)> satirlar, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        var istek = new LabelQueueAddRequest();
        foreach (var (urunId, adet) in satirlar) istek.Lines.Add(new LabelQueueLineInput { ProductId = urunId, Quantity = adet });
        return Cagir(async () => Satirlar(await _yonetim.EtiketListemeEkleAsync(istek, cancellationToken: ct, deadline: Sure())));
    }

    public Task<IReadOnlyList<EtiketSatiri>> AdetAsync(long urunId, int adet, CancellationToken ct = default) => Cagir(async () =>
        Satirlar(await _yonetim.EtiketListemAdetAsync(new LabelQueueQuantityRequest { ProductId = urunId, Quantity = adet },
            cancellationToken: ct, deadline: Sure())));

    /// <summary>
    /// Duplicate ids are sent as they are, since AddRange copies the sequence without filtering it.
    /// </summary>
    public Task<IReadOnlyList<EtiketSatiri>> SilAsync(IEnumerable<long> urunIdler, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(urunIdler);
        var istek = new LabelQueueRemoveRequest();
        istek.ProductIds.AddRange(urunIdler);
        return Cagir(async () => Satirlar(await _yonetim.EtiketListemdenSilAsync(istek, cancellationToken: ct, deadline: Sure())));
    }

    // ── Şablonlar (belge-geneli, tür='label') ──
    public const string SablonTuru = "label";

    /// <summary>
    /// Templates are listed with a label-specific request, but saving, setting the default and
    /// deleting use the generic document-template calls tagged with SablonTuru.
    /// </summary>
    public Task<IReadOnlyList<EtiketSablonu>> SablonlariListeleAsync(CancellationToken ct = default) => Cagir<IReadOnlyList<EtiketSablonu>>(async () =>
        (await _yonetim.EtiketSablonListeleAsync(new LabelTemplateListRequest(), cancellationToken: ct,
                deadline: Sure()))
            .Templates.Select(t => new EtiketSablonu(t.Uid, t.Name, t.IsDefault, t.Design, t.UpdatedAt)).ToList());

    private static EtiketSablonu Sablon(DocTemplate t) => new(t.Uid, t.Name, t.IsDefault, t.Design, t.UpdatedAt);

    /// <summary>Uid boşsa yeni oluşturulur; doluysa o güncellenir.</summary>
    public Task<EtiketSablonu> SablonKaydetAsync(string? uid, string ad, bool varsayilan, string tasarim, CancellationToken ct = default) => Cagir(async () =>
    {
        // The same input is used for both create and update; only the request type and the
        // presence of Uid differ.
        var girdi = new DocTemplateInput { Name = ad, IsDefault = varsayilan, Design = tasarim };
        DocTemplateSaveResponse y;
        if (string.IsNullOrEmpty(uid))
            y = await _yonetim.EvrakSablonOlusturAsync(
                new DocTemplateCreateRequest { Kind = SablonTuru, Input = girdi }, cancellationToken: ct,
                deadline: Sure());
        else
            y = await _yonetim.EvrakSablonGuncelleAsync(
                new DocTemplateUpdateRequest { Kind = SablonTuru, Uid = uid!, Input = girdi },
                cancellationToken: ct, deadline: Sure());
        // A response without a template counts as a failure and raises TicariHatasi with Internal
        // status; the message says whether creation or update failed.
        return Sablon(y.Template ?? throw new TicariHatasi(Grpc.Core.StatusCode.Internal,
            string.IsNullOrEmpty(uid) ? "Etiket şablonu oluşturulamadı." : "Etiket şablonu güncellenemedi."));
    });

    /// <summary>
    /// No result is returned; any other template that was the default is left to the server to
    /// handle.
    /// </summary>
    public Task SablonVarsayilanYapAsync(string uid, CancellationToken ct = default) => Cagir(async () =>
        await _yonetim.EvrakSablonVarsayilanYapAsync(
            new DocTemplateRefRequest { Kind = SablonTuru, Uid = uid }, cancellationToken: ct, deadline: Sure()));

    public Task SablonSilAsync(string uid, CancellationToken ct = default) => Cagir(async () =>
        await _yonetim.EvrakSablonSilAsync(
            new DocTemplateRefRequest { Kind = SablonTuru, Uid = uid }, cancellationToken: ct, deadline: Sure()));

    /// <summary>
    /// Etiketlerdeki firma adı için mağaza listesindeki (yalnız mağazalar) ilk kaydın adı.
    /// Ad yoksa, boşsa ya da servise ulaşılamazsa null.
    /// </summary>
    public async Task<string?> FirmaAdiAsync(CancellationToken ct = default)
    {
        // Not wrapped in Cagir: here a gRPC failure yields null instead of TicariHatasi, so a
        // missing store name never blocks label printing.
        try
        {
            var y = await _yonetim.MagazaListeleAsync(new StoreListRequest { OnlyStores = true },
                cancellationToken: ct, deadline: Sure()).ConfigureAwait(false);
            var magaza = y.Stores.FirstOrDefault();
            // HasStoreName tells an unset field apart from an empty one; both cases, and an empty
            // store list, give null.
            return magaza != null && magaza.HasStoreName && magaza.StoreName.Length > 0 ? magaza.StoreName : null;
        }
        catch (Grpc.Core.RpcException)
        {
            return null;
        }
    }
}
