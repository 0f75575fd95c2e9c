/*
 * PazaryeriServisi: the marketplace card import.
 */
using Google.Protobuf;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class PazaryeriHizmeti(Depo depo) : PazaryeriServisi.PazaryeriServisiBase
{
    public override Task<CardImportResponse> TopluEkle(MarketplaceCardImportRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.write");
        return Task.FromResult(depo.Yaz(v =>
            MusteriHizmeti.CariAktar(v, context, v.Pazaryerleri, request.Options, request.Rows.Select(r => ((IMessage?)r.Input, r.OpeningBalance)))));
    }
}
