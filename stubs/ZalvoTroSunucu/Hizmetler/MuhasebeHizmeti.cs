/*
 * MuhasebeServisi: a customer's statement and a cash or bank account's statement over a date range
 * (an empty end is open), computed from the sales, payments and vouchers (Defter) in date order,
 * after a customer's imported opening balance, with a running balance (debit minus credit) that
 * starts from zero at the first entry returned.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class MuhasebeHizmeti(Depo depo) : MuhasebeServisi.MuhasebeServisiBase
{
    public override Task<LedgerResponse> CariEkstre(PartnerLedgerRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.balance");
        new AlanDenetimi().Var("partner_id", request.PartnerId != 0).Denetle();
        return Task.FromResult(depo.Oku(v =>
        {
            // An imported opening balance stands before every dated entry, so it reaches the
            // statement as part of the carried-over balance.
            var satirlar = Defter.CariHareketleri(v).Where(h => h.Id == request.PartnerId);
            if (MusteriHizmeti.Devir(v, request.PartnerId) is var devir and not 0)
                satirlar = satirlar.Prepend(new DefterSatiri("", "", "", "", "", 0, "", request.PartnerId,
                    Math.Max(devir, 0), Math.Max(-devir, 0), "Devir bakiyesi", 0, 0, 0));
            return Ekstre(v, satirlar, request.FromDate, request.ToDate);
        }));
    }

    public override Task<LedgerResponse> KasaBankaEkstre(PayAccountLedgerRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "payment.read");
        new AlanDenetimi().Var("pay_account_id", request.PayAccountId != 0).Denetle();
        return Task.FromResult(depo.Oku(v => Ekstre(v, Defter.HesapHareketleri(v).Where(h => h.Id == request.PayAccountId), request.FromDate, request.ToDate)));
    }

    private static LedgerResponse Ekstre(Veri v, IEnumerable<DefterSatiri> satirlar, string bas, string son)
    {
        var yanit = new LedgerResponse();
        var bakiye = 0m;
        foreach (var h in satirlar.Where(h => Defter.Aralikta(h.Tarih, bas, son)))
        {
            bakiye += h.Borc - h.Alacak;
            var e = new LedgerEntry
            {
                IssueDate = Defter.Zaman(h.Tarih, h.Saat), EntryNo = h.EntryNo, DocNum = h.BelgeNo, Debit = Tutar.Yaz(h.Borc),
                Credit = Tutar.Yaz(h.Alacak), RunningBalance = Tutar.Yaz(bakiye), TransUid = h.TransUid, TransType = h.Tur,
            };
            e.Description = h.Aciklama.Length > 0 ? h.Aciklama : Defter.TurAdi(h.Tur);
            if (h.CariId != 0) e.PartnerName = Defter.CariAdi(v, h.CariId);
            yanit.Entries.Add(e);
        }
        return yanit;
    }
}
