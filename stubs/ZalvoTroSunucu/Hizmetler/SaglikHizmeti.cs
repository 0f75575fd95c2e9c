/*
 * SaglikServisi: the health check the program makes before each sync round and from the server
 * settings dialog. It needs no login and answers with the server's own clock.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class SaglikHizmeti : SaglikServisi.SaglikServisiBase
{
    public override Task<StatusResponse> Durum(StatusRequest request, ServerCallContext context) =>
        Task.FromResult(new StatusResponse { Status = "ok", ServerTime = Timestamp.FromDateTime(DateTime.UtcNow) });
}
