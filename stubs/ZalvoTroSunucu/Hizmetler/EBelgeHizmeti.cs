/*
 * EBelgeServisi: the e-documents of the saved sales, numbered by this server itself. A sale to a
 * customer with an e-invoice address is an e-invoice, any other an e-archive invoice; the customer
 * is named by the tax number (ten digits VKN, eleven TCKN; none is the final consumer's
 * 11111111111). OkcFaturaNoAyir gives a sale printed on the cash register the next number of the
 * account's register counter for the sale's year and store; Gonder gives a sale without one the
 * next number of the account's default series for its type; a number is PREFIX + year + nine
 * digits and is given once per sale. OkcFisBilgisiYaz keeps the register's receipt and Z number.
 * Gonder keeps the document as sent: there is no integrator behind this server, and the answer
 * says so.
 */
using System.Globalization;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class EBelgeHizmeti(Depo depo) : EBelgeServisi.EBelgeServisiBase
{
    public const string EFatura = "EFATURA", EArsiv = "EARSIV";

    /// <summary>Vergi numarası olmayan nihai tüketicinin kimlik numarası.</summary>
    private const string NihaiTuketici = "11111111111";

    public override Task<EDocPosInvoiceNoResponse> OkcFaturaNoAyir(EDocPosInvoiceNoRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "invoice.write").Kullanici;
        return Task.FromResult(depo.Yaz(v =>
        {
            var (fatura, kayit) = Belge(v, request.Uid);
            if (kayit.BelgeNo.Length == 0)
            {
                var e = Hesap(v, request.AccountUid);
                var yil = Yil(fatura);
                var magaza = v.Kanallar.FirstOrDefault(k => k.Id == fatura.Fatura.Header.SalesChannelId)?.StoreId
                    ?? (kullanici.HasStoreId ? kullanici.StoreId : 0);
                var sayac = v.OkcSayaclari.FirstOrDefault(s => s.EntegratorUid == e.Uid && s.Sayac.StoreId == magaza && s.Sayac.Year == yil)?.Sayac
                    ?? throw new RpcException(new Status(StatusCode.FailedPrecondition, $"{yil} yılı için yazarkasa belge sayacı tanımlı değil."));
                var eski = sayac.Clone();
                kayit.BelgeNo = kayit.Tur == EFatura
                    ? Numara(sayac.EinvoicePrefix, yil, sayac.EinvoiceCounter++)
                    : Numara(sayac.EarchivePrefix, yil, sayac.EarchiveCounter++);
                kayit.Durum = "reserved";
                Denetim.Yaz(v, context, Denetim.Guncelleme, "EInvPosCounter", sayac.Uid, eski, sayac);
            }
            return new EDocPosInvoiceNoResponse
            {
                DocType = kayit.Tur, InvoiceNo = kayit.BelgeNo, Ettn = kayit.Ettn,
                CustomerNo = kayit.MusteriNo, CustomerNoType = kayit.MusteriNoTuru,
            };
        }));
    }

    /// <summary>Boş gelen numara eskisini korur.</summary>
    public override Task<EInvBosYanit> OkcFisBilgisiYaz(EDocPosEcrRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "invoice.write");
        return Task.FromResult(depo.Yaz(v =>
        {
            var (_, kayit) = Belge(v, request.Uid);
            if (request.EcrDocNo.Trim().Length > 0) kayit.EcrFisNo = request.EcrDocNo.Trim();
            if (request.EcrZNo.Trim().Length > 0) kayit.EcrZNo = request.EcrZNo.Trim();
            return new EInvBosYanit();
        }));
    }

    public override Task<EDocStatusResponse> Gonder(EDocSendRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "einvoice.send");
        return Task.FromResult(depo.Yaz(v =>
        {
            var (fatura, kayit) = Belge(v, request.Uid);
            if (kayit.Gonderim is null)
            {
                if (kayit.BelgeNo.Length == 0)
                {
                    var e = Hesap(v, request.AccountUid);
                    var tur = kayit.Tur == EFatura ? EBelgeAyarHizmeti.EFatura : EBelgeAyarHizmeti.EArsiv;
                    var seri = v.EBelgeSerileri.FirstOrDefault(s => s.EntegratorUid == e.Uid && s.Seri.DocType == tur && s.Seri.IsDefault)?.Seri
                        ?? throw new RpcException(new Status(StatusCode.FailedPrecondition,
                            $"'{(e.HasTitle ? e.Title : e.Uid)}' hesabında {(tur == EBelgeAyarHizmeti.EFatura ? "e-Fatura" : "e-Arşiv")} serisi tanımlı değil."));
                    var yil = Yil(fatura);
                    kayit.BelgeNo = Numara(seri.Prefix, yil, v.YeniId($"ebelge:{e.Uid}:{seri.Prefix}{yil}"));
                }
                kayit.Durum = "sent";
                kayit.Gonderim = Timestamp.FromDateTime(DateTime.UtcNow);
                Denetim.Yaz(v, context, Denetim.Ekleme, "EDocument", kayit.FaturaUid, null,
                    new EDocResult { Ettn = kayit.Ettn, OfficialDocNo = kayit.BelgeNo, DocKind = kayit.Tur, Status = kayit.Durum });
            }
            return new EDocStatusResponse
            {
                Result = new EDocResult
                {
                    Ettn = kayit.Ettn, OfficialDocNo = kayit.BelgeNo, DocKind = kayit.Tur, Status = kayit.Durum,
                    Message = "Belge bu sunucunun numarasıyla kaydedildi; arkasında entegratör olmadığından GİB'e iletilmedi.",
                },
            };
        }));
    }

    /// <summary>Satış belgesi ve e-belge kaydı; kayıt ilk istendiğinde türü, ETTN'si ve alıcısıyla açılır.</summary>
    private static (FaturaKaydi Fatura, EBelgeKaydi Kayit) Belge(Veri v, string uid)
    {
        new AlanDenetimi().Dolu("uid", uid).Denetle();
        var f = v.Faturalar.FirstOrDefault(f => f.Fatura.Header.Uid == uid) ?? throw Hata.Yok("Belge");
        var kayit = v.EBelgeler.FirstOrDefault(e => e.FaturaUid == uid);
        if (kayit is not null) return (f, kayit);
        var cari = v.Musteriler.FirstOrDefault(m => m.Id == f.Fatura.Header.PartnerId);
        var vergi = f.Fatura.Header.TaxNumber.Trim();
        if (vergi.Length == 0 && cari is { HasTaxNumber: true }) vergi = cari.TaxNumber.Trim();
        if (vergi.Length == 0) vergi = NihaiTuketici;
        kayit = new EBelgeKaydi
        {
            FaturaUid = uid,
            Tur = cari is { HasEInvoiceAlias: true } && cari.EInvoiceAlias.Trim().Length > 0 ? EFatura : EArsiv,
            Ettn = Guid.NewGuid().ToString(),
            MusteriNo = vergi,
            MusteriNoTuru = vergi.Length == 10 ? "VKN" : "TCKN",
        };
        v.EBelgeler.Add(kayit);
        return (f, kayit);
    }

    /// <summary>İstenen hesap, yoksa etkin varsayılan hesap.</summary>
    private static EInvIntegrator Hesap(Veri v, string uid) => uid.Length > 0
        ? EBelgeAyarHizmeti.Entegrator(v, uid)
        : v.Entegratorler.FirstOrDefault(e => e.DefaultIntegrator && e.Status)
          ?? throw new RpcException(new Status(StatusCode.FailedPrecondition, "Varsayılan e-belge hesabı tanımlı değil."));

    private static int Yil(FaturaKaydi f) =>
        f.Fatura.Header.IssueDate.Length >= 4 && int.TryParse(f.Fatura.Header.IssueDate[..4], NumberStyles.None, CultureInfo.InvariantCulture, out var y)
            ? y : DateTime.Today.Year;

    private static string Numara(string onek, int yil, long sira) =>
        string.Create(CultureInfo.InvariantCulture, $"{onek}{yil:D4}{sira:D9}");
}
