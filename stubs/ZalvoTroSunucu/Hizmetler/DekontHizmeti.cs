/*
 * DekontServisi: money put into or taken out of a cash or bank account by hand, and transfers
 * between two accounts. A voucher is kept with its account, direction, an entry number and a
 * document number (DKT, or VRM for a transfer); its trans type says cash or bank, in or out
 * (1060-1063), and a transfer (1064) is two vouchers, out of one account and into the other, under
 * one trans uid, so deleting it removes both.
 */
using System.Globalization;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class DekontHizmeti(Depo depo) : DekontServisi.DekontServisiBase
{
    public override Task<PayAccountVoucherResponse> Olustur(PayAccountVoucherRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "payment.write").Kullanici;
        return Task.FromResult(depo.Yaz(v =>
        {
            var d = new AlanDenetimi();
            var hesap = Hesap(v, d, "pay_account_uid", request.PayAccountUid);
            var tutar = Denetle(d, request.Amount, request.IssueDate);
            var tur = hesap?.CardType == 1 ? (request.Entry ? Defter.KasaGiris : Defter.KasaCikis) : request.Entry ? Defter.BankaGiris : Defter.BankaCikis;
            var dekont = Kaydet(v, kullanici.Id, Guid.NewGuid().ToString(), tur, hesap!, request.Entry, tutar, request.IssueDate,
                request.DocNum.Trim().Length > 0 ? request.DocNum.Trim() : Defter.BelgeNo(v, "DKT", request.IssueDate),
                request.CurCode, request.ExchRate, request.Description, request.GeneralLabel, request.ResponsibilityCenter, request.ProjectCode);
            Denetim.Yaz(v, context, Denetim.Ekleme, "PayAccountVoucher", dekont.TransUid, null, dekont);
            return Yanit(dekont);
        }));
    }

    public override Task<PayAccountVoucherResponse> Virman(PayAccountTransferRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "payment.transfer").Kullanici;
        return Task.FromResult(depo.Yaz(v =>
        {
            var d = new AlanDenetimi();
            var kaynak = Hesap(v, d, "from_pay_account_uid", request.FromPayAccountUid);
            var hedef = Hesap(v, d, "to_pay_account_uid", request.ToPayAccountUid);
            if (kaynak is not null && kaynak == hedef)
                d.Ekle("to_pay_account_uid", AlanDenetimi.Gecersiz, "Virmanın iki hesabı farklı olmalı.");
            var tutar = Denetle(d, request.Amount, request.IssueDate);
            var uid = Guid.NewGuid().ToString();
            var belgeNo = request.DocNum.Trim().Length > 0 ? request.DocNum.Trim() : Defter.BelgeNo(v, "VRM", request.IssueDate);
            Kaydet(v, kullanici.Id, uid, Defter.Virman, kaynak!, false, tutar, request.IssueDate, belgeNo, request.CurCode,
                request.ExchRate, request.Description, request.GeneralLabel, request.ResponsibilityCenter, request.ProjectCode);
            var giris = Kaydet(v, kullanici.Id, uid, Defter.Virman, hedef!, true, tutar, request.IssueDate, belgeNo, request.CurCode,
                request.ExchRate, request.Description, request.GeneralLabel, request.ResponsibilityCenter, request.ProjectCode);
            Denetim.Yaz(v, context, Denetim.Ekleme, "PayAccountVoucher", uid, null, giris);
            return Yanit(giris);
        }));
    }

    /// <summary>İşlem kimliğinin bütün kayıtlarını (virmanın iki ucunu) siler.</summary>
    public override Task<PayAccountVoucherDeleteResponse> Sil(PayAccountVoucherDeleteRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "payment.delete");
        return Task.FromResult(depo.Yaz(v =>
        {
            var ilk = v.Dekontlar.FirstOrDefault(k => k.Dekont.TransUid == request.TransUid) ?? throw Hata.Yok("Dekont");
            Onay.Iste(v, context, Onay.BelgeSilme);
            v.Dekontlar.RemoveAll(k => k.Dekont.TransUid == request.TransUid);
            Denetim.Yaz(v, context, Denetim.Silme, "PayAccountVoucher", request.TransUid, ilk.Dekont, null);
            return new PayAccountVoucherDeleteResponse();
        }));
    }

    private static PayAccount? Hesap(Veri v, AlanDenetimi d, string alan, string uid)
    {
        var hesap = v.Hesaplar.FirstOrDefault(h => h.Uid == uid);
        if (hesap is null) d.Ekle(alan, uid.Length == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "Kasa/banka hesabı bulunamadı.");
        return hesap;
    }

    /// <summary>Tutarı ve tarihi denetler, bütün ihlalleri fırlatır; geçerli tutarı döndürür.</summary>
    private static decimal Denetle(AlanDenetimi d, string tutar, string tarih)
    {
        if (Tutar.Oku(tutar) is not (decimal t and > 0))
        {
            d.Ekle("amount", AlanDenetimi.Gecersiz, "Tutar sıfırdan büyük olmalı.");
            t = 0;
        }
        if (!Defter.TarihMi(tarih))
            d.Ekle("issue_date", tarih.Length == 0 ? AlanDenetimi.Zorunlu : AlanDenetimi.Gecersiz, "issue_date yyyy-MM-dd biçiminde zorunlu.");
        d.Denetle();
        return t;
    }

    private static PayAccountVoucherDetail Kaydet(Veri v, long kullaniciId, string uid, int tur, PayAccount hesap, bool giris,
        decimal tutar, string tarih, string belgeNo, int paraKodu, double kur, string aciklama, string etiket, string merkez, string proje)
    {
        var dekont = new PayAccountVoucherDetail
        {
            TransUid = uid, EntryNo = v.YeniId("dekont").ToString(CultureInfo.InvariantCulture), DocNum = belgeNo, IssueDate = tarih,
            PayAccountId = hesap.Id, AccountName = hesap.Name, Entry = giris, Amount = Tutar.Yaz(tutar), CurCode = paraKodu,
            ExchRate = kur, Description = aciklama.Trim(), GeneralLabel = etiket, ResponsibilityCenter = merkez, ProjectCode = proje,
        };
        v.Dekontlar.Add(new DekontKaydi { Dekont = dekont, Tur = tur, KullaniciId = kullaniciId, Kayit = Defter.Simdi() });
        return dekont;
    }

    private static PayAccountVoucherResponse Yanit(PayAccountVoucherDetail d) => new()
    {
        EntryUid = d.TransUid, EntryNo = d.EntryNo, DocNum = d.DocNum,
        AmountLocal = Tutar.Yaz((Tutar.Oku(d.Amount) ?? 0) * (d.ExchRate > 0 ? (decimal)d.ExchRate : 1)),
    };
}
