/*
 * PosServisi: what the point of sale reads and writes around selling. Quick-key categories, keys
 * (each with its product card as saved now), palettes and the default palette; the caller's open
 * shift; the price lists a cashier may pick at checkout and a list's price bundle; the void
 * reasons; and the line voids the cashier records, kept once per client uid (a repeat is answered
 * as a duplicate).
 */
using System.Globalization;
using System.Security.Cryptography;
using Google.Protobuf;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class PosHizmeti(Depo depo) : PosServisi.PosServisiBase
{
    public override Task<QuickKeyCategoryListResponse> HizliTusKategoriListele(QuickKeyCategoryListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new QuickKeyCategoryListResponse { Categories = { v.HizliTusKategorileri.Select(k => k.Clone()) } }));

    public override Task<QuickKeyProductListResponse> HizliTusListele(QuickKeyProductListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new QuickKeyProductListResponse
        {
            Assignments =
            {
                v.HizliTuslar.OrderBy(t => t.CategoryId).ThenBy(t => t.SortOrder).Select(t =>
                {
                    var kopya = t.Clone();
                    kopya.Product = v.Urunler.FirstOrDefault(p => p.Id == t.ProductId)?.Clone();
                    return kopya;
                }),
            },
        }));

    public override Task<QuickKeyPaletteListResponse> HizliTusPaletListele(QuickKeyPaletteListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new QuickKeyPaletteListResponse { Palettes = { v.HizliTusPaletleri.Select(p => p.Clone()) } }));

    public override Task<QuickKeyDefaultPaletteResponse> HizliTusVarsayilanPaletOku(QuickKeyDefaultPaletteReadRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new QuickKeyDefaultPaletteResponse { PaletteId = v.VarsayilanPaletId }));

    /// <summary>Çağıranın açık vardiyası; yoksa boş yanıt.</summary>
    public override Task<PosSessionCurrentResponse> OturumAktif(PosSessionCurrentRequest request, ServerCallContext context)
    {
        var id = Yetki.Cagiran(context).Kullanici.Id;
        return Task.FromResult(depo.Oku(v => new PosSessionCurrentResponse
        {
            Session = v.PosOturumlari.LastOrDefault(s => s.OpenedBy == id && s.Status == PosSessionStatus.Open)?.Clone(),
        }));
    }

    /// <summary>Kasada seçilebilen listeler: etkin, hızlı satışta gösterilen ve bugün geçerli olanlar.</summary>
    public override Task<PosPriceListOptionsResponse> FiyatListesiSecenekleri(PosPriceListOptionsRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Cagiran(context).Kullanici;
        var bugun = DateTime.Today;
        return Task.FromResult(depo.Oku(v => new PosPriceListOptionsResponse
        {
            Options =
            {
                v.FiyatListeleri
                    .Where(l => l.Status && l.ShowInQuickSale
                                && (Tarih(l.StartsAt) is not { } bas || bas <= bugun)
                                && (Tarih(l.EndsAt) is not { } son || son >= bugun))
                    .OrderBy(l => l.QuickSaleSortOrder)
                    .Select(l => new PosPriceListOption { Uid = l.Uid, Name = l.Name, SortOrder = l.QuickSaleSortOrder, EndsAt = l.EndsAt }),
            },
            CanSelect = Yetki.Yetkili(kullanici, "pos.price_list.select"),
        }));
    }

    /// <summary>Listenin fiyat demeti; kayıtlı olmayan liste için gerekçeli boş demet.</summary>
    public override Task<PosPriceBundleResponse> FiyatDemetiOku(PosPriceBundleRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            var liste = v.FiyatListeleri.FirstOrDefault(l => l.Uid == request.PriceListUid);
            if (liste is null)
                return new PosPriceBundleResponse
                {
                    PriceListUid = request.PriceListUid,
                    Reason = "not_found",
                    Message = "Fiyat listesi bulunamadı.",
                };
            return new PosPriceBundleResponse
            {
                PriceListUid = liste.Uid,
                PriceListName = liste.Name,
                GeneratedAt = DateTime.UtcNow.ToString("O", CultureInfo.InvariantCulture),
                ValidUntil = liste.EndsAt,
                Version = Convert.ToHexString(SHA256.HashData(liste.ToByteArray()))[..16],
            };
        }));

    public override Task<PosVoidReasonListResponse> IptalSebepListele(PosVoidReasonListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new PosVoidReasonListResponse { Reasons = { v.IptalSebepleri.Select(s => s.Clone()) } }));

    public override Task<PosLineVoidWriteResponse> SepetSatirIptalKaydet(PosLineVoidWriteRequest request, ServerCallContext context)
    {
        var kullanici = Yetki.Iste(context, "pos.delete").Kullanici;
        var denetim = new AlanDenetimi();
        for (var i = 0; i < request.Items.Count; i++)
        {
            denetim.Dolu($"items[{i}].client_uid", request.Items[i].ClientUid);
            if (request.Items[i].Kind is not ("removed" or "reduced"))
                denetim.Ekle($"items[{i}].kind", AlanDenetimi.Gecersiz, "Tür removed ya da reduced olmalı.");
        }
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var yanit = new PosLineVoidWriteResponse();
            foreach (var g in request.Items)
            {
                var eski = v.SatirIptalleri.FirstOrDefault(s => s.Girdi.ClientUid == g.ClientUid);
                if (eski is null)
                {
                    eski = new SatirIptalKaydi
                    {
                        Uid = Guid.NewGuid().ToString(), Girdi = g.Clone(), KullaniciId = kullanici.Id, Kayit = DateTimeOffset.UtcNow,
                    };
                    v.SatirIptalleri.Add(eski);
                    yanit.Results.Add(new PosLineVoidResult { ClientUid = g.ClientUid, Uid = eski.Uid });
                }
                else
                    yanit.Results.Add(new PosLineVoidResult { ClientUid = g.ClientUid, Uid = eski.Uid, Duplicate = true });
            }
            return yanit;
        }));
    }

    private static DateTime? Tarih(string ham) =>
        DateTime.TryParse(ham, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t) ? t.Date : null;
}
