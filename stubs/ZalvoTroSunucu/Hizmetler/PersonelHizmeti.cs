/*
 * PersonelServisi: personnel cards. Listele pages through them with the status and text filters
 * (the back office picks salespeople and responsible staff from it); TopluEkle is the card import.
 */
using Google.Protobuf;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class PersonelHizmeti(Depo depo) : PersonelServisi.PersonelServisiBase
{
    /// <summary>Durum 1 aktif, 2 pasif, diğerleri hepsi.</summary>
    public override Task<PersonnelListResponse> Listele(CardListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var uyan = v.Personeller.Where(m =>
                    (request.Status switch { 1 => m.Status, 2 => !m.Status, _ => true })
                    && Metin.Icerir(request.Query, m.Code, m.Name, m.CompName, m.Department))
                .ToList();
            return new PersonnelListResponse
            {
                Partners = { Sayfa.Al(uyan, request.Page, request.PageSize).Select(m => m.Clone()) },
                Total = uyan.Count,
            };
        }));

    public override Task<CardImportResponse> TopluEkle(PersonnelCardImportRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "partner.write");
        return Task.FromResult(depo.Yaz(v =>
            MusteriHizmeti.CariAktar(v, context, v.Personeller, request.Options, request.Rows.Select(r => ((IMessage?)r.Input, r.OpeningBalance)))));
    }
}
