/*
 * BayiServisi: the dealer card import.
 */
using Google.Protobuf;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class BayiHizmeti(Depo depo) : BayiServisi.BayiServisiBase
{
    public override Task<CardImportResponse> TopluEkle(DealerCardImportRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.write");
        return Task.FromResult(depo.Yaz(v =>
            MusteriHizmeti.CariAktar(v, context, v.Bayiler, request.Options, request.Rows.Select(r => ((IMessage?)r.Input, r.OpeningBalance)))));
    }
}
