/*
 * IsServisi: the state of a background job another service queued (e.g. a bulk price change):
 * 0 queued, 1 running, 2 done with its result JSON, 3 failed with the reason.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class IsHizmeti(Depo depo) : IsServisi.IsServisiBase
{
    public override Task<JobStatusResponse> Durum(JobStatusRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var i = v.Isler.FirstOrDefault(i => i.Uid == request.JobUid) ?? throw Hata.Yok("İş");
            return new JobStatusResponse
            {
                Status = i.Durum, ProgressDone = i.Yapilan, ProgressTotal = i.Toplam, ResultJson = i.SonucJson, Error = i.Hata,
            };
        }));
}
