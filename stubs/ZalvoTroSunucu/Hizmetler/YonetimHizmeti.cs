/*
 * YonetimServisi: VAT departments, which only a manager may save (an empty uid creates one, another
 * uid updates it), listed with how many product cards use each; and the saved mappings of VAT
 * departments to fiscal register departments.
 */
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class YonetimHizmeti(Depo depo) : YonetimServisi.YonetimServisiBase
{
    public override Task<VatDepartmentListResponse> KdvDepartmanListele(VatDepartmentListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new VatDepartmentListResponse
        {
            Departments =
            {
                v.KdvDepartmanlari.Select(d =>
                {
                    var kopya = d.Clone();
                    kopya.UsageCount = v.Urunler.Count(p => p.HasVatDepartment && p.VatDepartment == d.Id);
                    return kopya;
                }),
            },
        }));

    public override Task<VatDepartmentOkcListResponse> KdvDepartmanOkcListele(VatDepartmentOkcListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new VatDepartmentOkcListResponse { Mappings = { v.KdvOkcEslemeleri.Select(e => e.Clone()) } }));

    public override Task<VatDepartmentSaveResponse> KdvDepartmanKaydet(VatDepartmentSaveRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var denetim = new AlanDenetimi().Dolu("vat_name", request.VatName);
        if (request.VatRate is < 0 or > 100)
            denetim.Ekle("vat_rate", AlanDenetimi.Gecersiz, "KDV oranı 0 ile 100 arasında olmalı.");
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var d = request.Uid.Length == 0 ? null
                : v.KdvDepartmanlari.FirstOrDefault(x => x.Uid == request.Uid) ?? throw Hata.Yok("KDV departmanı");
            if (d is null)
            {
                d = new VatDepartment { Id = v.YeniId("kdv_departman"), Uid = Guid.NewGuid().ToString(), Status = true };
                v.KdvDepartmanlari.Add(d);
            }
            d.VatName = request.VatName.Trim();
            d.VatRate = request.VatRate;
            if (request.VatCode.Trim().Length > 0) d.VatCode = request.VatCode.Trim();
            else d.ClearVatCode();
            if (request.HasStatus) d.Status = request.Status;
            return new VatDepartmentSaveResponse { Department = d.Clone() };
        }));
    }
}
