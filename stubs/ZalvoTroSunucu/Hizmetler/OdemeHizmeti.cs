/*
 * OdemeServisi: a customer's payments, collections and account vouchers (trans types 1047-1054).
 * A payment names the customer and, except the two account vouchers, the cash or bank account the
 * money goes through; it is kept with the customer's name and a document number (THS for a
 * collection, ODM otherwise) unless the program gives one. The ledgers (MuhasebeServisi) and the
 * reports read them through Defter.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class OdemeHizmeti(Depo depo) : OdemeServisi.OdemeServisiBase
{
    public override Task<PaymentCreateResponse> Olustur(PaymentCreateRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "payment.write").Kullanici;
        new AlanDenetimi().Var("input", request.Input is not null).Denetle();
        var g = request.Input!;
        return Task.FromResult(depo.Yaz(v =>
        {
            var dekont = g.TransType is Defter.AlacakDekontu or Defter.BorcDekontu;
            var d = new AlanDenetimi();
            if (g.TransType is < Defter.NakitTahsilat or > Defter.BorcDekontu)
                d.Ekle("input.trans_type", g.TransType == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "Hareket türü 1047-1054 olmalı.");
            if (Defter.Cari(v, g.PartnerId) is null)
                d.Ekle("input.partner_id", g.PartnerId == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "Cari bulunamadı.");
            if (!dekont && v.Hesaplar.All(h => h.Id != g.PayAccountId))
                d.Ekle("input.pay_account_id", g.PayAccountId == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "Kasa/banka hesabı bulunamadı.");
            if (Tutar.Oku(g.Amount) is not (decimal tutar and > 0))
            {
                d.Ekle("input.amount", AlanDenetimi.Gecersiz, "Tutar sıfırdan büyük olmalı.");
                tutar = 0;
            }
            if (!Defter.TarihMi(g.IssueDate))
                d.Ekle("input.issue_date", g.IssueDate.Length == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "input.issue_date yyyy-MM-dd biçiminde zorunlu.");
            d.Denetle();
            var odeme = new PaymentDetail
            {
                Uid = Guid.NewGuid().ToString(),
                DocNum = g.DocNum.Trim().Length > 0 ? g.DocNum.Trim() : Defter.BelgeNo(v, Defter.TahsilatMi(g.TransType) ? "THS" : "ODM", g.IssueDate),
                IssueDate = g.IssueDate, TransType = g.TransType, PartnerId = g.PartnerId, PartnerName = Defter.CariAdi(v, g.PartnerId),
                PayAccountId = dekont ? 0 : g.PayAccountId, Amount = Tutar.Yaz(tutar), CurCode = g.CurCode, ExchRate = g.ExchRate,
                Description = g.Description.Trim(), PartnerLabel = g.PartnerLabel, GeneralLabel = g.GeneralLabel,
                ResponsibilityCenter = g.ResponsibilityCenter, ProjectCode = g.ProjectCode,
            };
            if (g.HasPersonnelId) odeme.PersonnelId = g.PersonnelId;
            v.Odemeler.Add(new OdemeKaydi { Odeme = odeme, KullaniciId = kullanici.Id, Kayit = Defter.Simdi() });
            Denetim.Yaz(v, context, Denetim.Ekleme, "Payment", odeme.Uid, null, odeme);
            return new PaymentCreateResponse { Uid = odeme.Uid, DocNum = odeme.DocNum };
        }));
    }

    public override Task<PaymentDeleteResponse> Sil(PaymentDeleteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "payment.delete");
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = v.Odemeler.FirstOrDefault(k => k.Odeme.Uid == request.Uid) ?? throw Hata.Yok("Ödeme");
            Onay.Iste(v, context, Onay.BelgeSilme);
            v.Odemeler.Remove(k);
            Denetim.Yaz(v, context, Denetim.Silme, "Payment", k.Odeme.Uid, k.Odeme, null);
            return new PaymentDeleteResponse();
        }));
    }
}
