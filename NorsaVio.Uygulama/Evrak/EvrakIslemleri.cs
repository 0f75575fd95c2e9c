/*
 * Wraps the management gRPC service so templates of one document kind can be listed, created or
 * updated, made default and deleted. Every call goes through Cagir, which turns an RpcException
 * into a TicariHatasi. Each request gets a deadline from Sure. Protobuf template messages are
 * turned into EvrakSablonu records by Sablon before they leave the class.
 */
using Grpc.Core;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;
using YonetimIstemcisi = ZalvoTro.Sozlesme.V1.YonetimServisi.YonetimServisiClient;

namespace NorsaVio.Uygulama.Evrak;

/// <summary>Evrak tasarım istemcisi.</summary>
public sealed class EvrakIslemleri
{
    private readonly YonetimIstemcisi _yonetim;

    /// <summary>
    /// The deadline is computed in UTC when each request is built, so a call started at 12:00:00
    /// UTC with the default must finish by 12:00:30.
    /// </summary>
    private static DateTime Sure(int sn = 30) => DateTime.UtcNow.AddSeconds(sn);

    public EvrakIslemleri(TicariKanal kanal)
    {
        ArgumentNullException.ThrowIfNull(kanal);
        _yonetim = new YonetimIstemcisi(kanal.Invoker);
    }

    /// <summary>
    /// Only RpcException is translated; any other exception passes through unchanged.
    /// ConfigureAwait(false) means the continuation does not need the caller's context.
    /// </summary>
    private static async Task<T> Cagir<T>(Func<Task<T>> cagri)
    {
        try { return await cagri().ConfigureAwait(false); }
        catch (RpcException rpc) { throw TicariHatasi.Cevir(rpc); }
    }

    private static EvrakSablonu Sablon(DocTemplate t)
        => new(t.Uid, t.Name, t.IsDefault, t.Design, t.UpdatedAt);

    public Task<IReadOnlyList<EvrakSablonu>> SablonlariListeleAsync(string tip, CancellationToken ct = default)
        => Cagir(async () =>
        {
            var yanit = await _yonetim.EvrakSablonListeleAsync(
                new DocTemplateListRequest { Kind = tip },
                cancellationToken: ct, deadline: Sure());
            // ToList materialises the mapped records, so the caller gets a finished list rather
            // than a lazy query over the reply.
            return (IReadOnlyList<EvrakSablonu>)yanit.Templates.Select(Sablon).ToList();
        });

    /// <summary>Yeni şablon (uid boş) veya var olanın <b>adı + tasarımı</b>.</summary>
    public Task<EvrakSablonu> SablonKaydetAsync(string tip, string uid, string ad,
        bool varsayilan, string tasarim, CancellationToken ct = default)
        => Cagir(async () =>
        {
            var girdi = new DocTemplateInput { Name = ad, IsDefault = varsayilan, Design = tasarim };
            // A null or empty uid chooses create; any other uid updates that template of the given
            // kind with the same name, default flag and design input.
            var yanit = string.IsNullOrEmpty(uid)
                ? await _yonetim.EvrakSablonOlusturAsync(
                    new DocTemplateCreateRequest { Kind = tip, Input = girdi },
                    cancellationToken: ct, deadline: Sure())
                : await _yonetim.EvrakSablonGuncelleAsync(
                    new DocTemplateUpdateRequest { Kind = tip, Uid = uid, Input = girdi },
                    cancellationToken: ct, deadline: Sure());

            // A reply without a template becomes an Internal error, and its message says whether
            // creating or updating failed.
            return Sablon(yanit.Template ?? throw new TicariHatasi(StatusCode.Internal,
                string.IsNullOrEmpty(uid) ? "Şablon oluşturulamadı." : "Şablon güncellenemedi."));
        });

    public Task SablonVarsayilanYapAsync(string tip, string uid, CancellationToken ct = default)
        => Cagir(async () => await _yonetim.EvrakSablonVarsayilanYapAsync(
            new DocTemplateRefRequest { Kind = tip, Uid = uid },
            cancellationToken: ct, deadline: Sure()));

    public Task SablonSilAsync(string tip, string uid, CancellationToken ct = default)
        => Cagir(async () => await _yonetim.EvrakSablonSilAsync(
            new DocTemplateRefRequest { Kind = tip, Uid = uid },
            cancellationToken: ct, deadline: Sure()));
}
