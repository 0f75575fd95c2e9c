/*
 * TaslakServisi: saved baskets (holds). Sil removes a saved basket once its sale is done; a basket
 * that is not saved answers NotFound, which the program takes as already deleted.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class TaslakHizmeti(Depo depo) : TaslakServisi.TaslakServisiBase
{
    public override Task<BasketDeleteResponse> Sil(BasketDeleteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "draft.write");
        return Task.FromResult(depo.Yaz(v =>
        {
            var t = v.Taslaklar.FirstOrDefault(t => t.Uid == request.Uid) ?? throw Hata.Yok("Askı");
            v.Taslaklar.Remove(t);
            Denetim.Yaz(v, context, Denetim.Silme, "Basket", t.Uid, t, null);
            return new BasketDeleteResponse();
        }));
    }
}
