/*
 * TedarikciServisi: the supplier card import, kept beside the customers and read by the stock and
 * card imports that name a supplier by its code.
 */
using Google.Protobuf;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class TedarikciHizmeti(Depo depo) : TedarikciServisi.TedarikciServisiBase
{
    public override Task<CardImportResponse> TopluEkle(SupplierCardImportRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.write");
        return Task.FromResult(depo.Yaz(v =>
            MusteriHizmeti.CariAktar(v, context, v.Tedarikciler, request.Options, request.Rows.Select(r => ((IMessage?)r.Input, r.OpeningBalance)))));
    }
}
