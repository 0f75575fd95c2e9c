/*
 * TaslakServisi: saved baskets (holds). Olustur keeps a basket as the program sends it (lines,
 * payments and the program's own JSON data) with its own id and uid; Guncelle puts a new input in
 * place (the program moves a hold between waiting and recalled this way); Getir returns one and
 * Listele those of a trans type, status, date range and search text, newest first, with their sum.
 * Sil removes a saved basket once its sale is done; a basket that is not saved answers NotFound,
 * which the program takes as already deleted.
 */
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class TaslakHizmeti(Depo depo) : TaslakServisi.TaslakServisiBase
{
    public override Task<BasketSaveResponse> Olustur(BasketCreateRequest request, ServerCallContext context) =>
        Yaz(context, "", request.Input);

    public override Task<BasketSaveResponse> Guncelle(BasketUpdateRequest request, ServerCallContext context) =>
        Yaz(context, request.Uid, request.Input);

    private Task<BasketSaveResponse> Yaz(ServerCallContext context, string uid, BasketInput? g)
    {
        Yetki.Iste(context, "draft.write");
        new AlanDenetimi().Var("input", g is not null).Var("input.trans_type", g?.TransType is > 0).Denetle();
        var d = new AlanDenetimi();
        if (g!.IssueDate.Length > 0 && !Defter.TarihMi(g.IssueDate))
            d.Ekle("input.issue_date", AlanDenetimi.Gecersiz, "input.issue_date yyyy-MM-dd biçiminde olmalı.");
        if (Tutar.Oku(g.DocAmount) is null || Tutar.Oku(g.TaxIncTotalAmount) is null)
            d.Ekle("input", AlanDenetimi.Gecersiz, "input: tutarlar 1234.56 biçiminde olmalı.");
        d.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var eski = uid.Length == 0 ? null : v.Taslaklar.FirstOrDefault(t => t.Uid == uid) ?? throw Hata.Yok("Askı");
            var t = new Basket
            {
                Id = eski?.Id ?? v.YeniId("taslak"), Uid = eski?.Uid ?? Guid.NewGuid().ToString(), TransType = g.TransType,
                Status = g.Status, DocNum = g.DocNum, Title = g.Title, PartnerId = g.PartnerId, PartnerName = g.PartnerName,
                TaxNumber = g.TaxNumber, IssueDate = g.IssueDate, TaxIncTotalAmount = g.TaxIncTotalAmount, DocAmount = g.DocAmount,
                Data = g.Data, CreatedAt = eski?.CreatedAt ?? Timestamp.FromDateTime(DateTime.UtcNow),
                PartnerCode = Defter.Cari(v, g.PartnerId)?.Code ?? "",
                // The line and payment messages are the inputs' fields under the same numbers.
                Lines = { g.Lines.Select(l => BasketLine.Parser.ParseFrom(l.ToByteString())) },
                Payments = { g.Payments.Select(o => BasketPayment.Parser.ParseFrom(o.ToByteString())) },
            };
            if (eski is null) v.Taslaklar.Add(t);
            else
            {
                t.UpdatedAt = Timestamp.FromDateTime(DateTime.UtcNow);
                v.Taslaklar[v.Taslaklar.IndexOf(eski)] = t;
            }
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "Basket", t.Uid, eski, t);
            return new BasketSaveResponse { Basket = t.Clone() };
        }));
    }

    public override Task<BasketGetResponse> Getir(BasketGetRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new BasketGetResponse
        {
            Basket = (v.Taslaklar.FirstOrDefault(t => t.Uid == request.Uid) ?? throw Hata.Yok("Askı")).Clone(),
        }));

    public override Task<BasketListResponse> Listele(BasketListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var liste = v.Taslaklar
                .Where(t => (!request.HasTransType || t.TransType == request.TransType)
                            && (request.TransTypes.Count == 0 || request.TransTypes.Contains(t.TransType))
                            && (request.Status.Length == 0 || t.Status == request.Status)
                            && Defter.Aralikta(t.IssueDate, request.FromDate, request.ToDate)
                            && Metin.Icerir(request.Query, t.Title, t.DocNum, t.PartnerName))
                .OrderByDescending(t => t.UpdatedAt ?? t.CreatedAt).ToList();
            return new BasketListResponse
            {
                Baskets = { Sayfa.Al(liste, request.Page, request.PageSize).Select(t => t.Clone()) },
                Total = liste.Count,
                SumAmount = Tutar.Yaz(liste.Sum(t => Tutar.Oku(t.DocAmount) ?? 0)),
            };
        }));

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
