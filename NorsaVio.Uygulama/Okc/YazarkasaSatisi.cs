/*
 * Sends one basket to the fiscal register in a fixed order. It first checks the inputs, rejects
 * refund invoices, checks the device link, and blocks VAT lines the device cannot sell and lines
 * with no department. Only then does it add the note, open the sale, write the items and payments,
 * close the sale and read the last receipt. Every refusal happens before the sale is opened. Once
 * items are being written, a failed item, payment or close cancels the sale.
 */
using System.Collections.Generic;
using System.Linq;

using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Uygulama.Okc;

/// <summary>
/// Bir belgenin yazarkasaya kesilmesini üstlenen tek giriş noktası.
/// </summary>
public static class YazarkasaSatisi
{
    /// <summary>
    /// Belgeyi yazarkasaya iletir: gerekirse OKC faturası açar, sepeti satışa geçirir,
    /// ödemeleri yazar, satışı kapatır ve fiş ile Z numarasını okur. İade faturalı kesilemez.
    /// </summary>
    public static YazarkasaSonucu Calistir(
        IYazarkasa? okc,
        Sepet sepet,
        IReadOnlyList<OdemeSatiri> odemeler,
        OkcKisimTablosu kisimlar,
        OkcFaturaBasligi? fatura = null,
        string? not = null)
    {
        System.ArgumentNullException.ThrowIfNull(sepet);
        System.ArgumentNullException.ThrowIfNull(odemeler);
        System.ArgumentNullException.ThrowIfNull(kisimlar);

        // Fatura, satış belgelerine kesilir; iade belgelerine kesilmez.
        if (sepet.Iade && fatura is not null)
        {
            return new YazarkasaSonucu(false, false, null, null, "İade belgesi faturalı satış olarak kesilemez.");
        }

        if (okc is null || !okc.Bagli)
        {
            // A missing or disconnected device is the only early exit that returns true for both
            // leading flags, and nothing is sent to the device.
            return new YazarkasaSonucu(true, true, null, null, "Yazarkasa bağlı değil");
        }

        // Yazarkasanın satamayacağı KDV'li satırlar varsa belge cihaza hiç gönderilmez.
        if (!sepet.Iade)
        {
            // VAT is checked only for sales, so refund lines skip this check.
            IReadOnlyList<SepetSatiri> satilamayan = OkcKdv.Satilamayanlar(sepet.Satirlar);
            if (satilamayan is { Count: > 0 })
            {
                return new YazarkasaSonucu(false, false, null, null, OkcKdv.EngelMesaji(satilamayan));
            }
        }

        // Çözüm bir kez yapılır.
        IReadOnlyList<OkcKisimEslemesi> cihazin = OkcKisimEslemesi.Cihazin(
            kisimlar.Eslemeler, okc.SicilNo);
        // Lines with zero or negative quantity or price are left out. kisimSonucu is built from
        // this same list, so index i refers to the same line in both lists later on.
        List<SepetSatiri> kalemler = sepet.Satirlar
            .Where(s => s.Miktar > 0m && s.Fiyat > 0m)
            .ToList();

        // Çözüm TAM olmalı: kısmı bulunamayan kalem varsa satış başlatılmaz.
        List<(int? Kisim, string Ad)> kisimSonucu = kalemler
            .Select(s => OkcKisimEslemesi.Coz(s, cihazin, kisimlar.Departmanlar))
            .ToList();
        List<string> kisimSiz = kisimSonucu.Where(c => !c.Kisim.HasValue)
            .Select(c => c.Ad).ToList();
        if (kisimSiz.Count > 0)
        {
            return new YazarkasaSonucu(false, false, null, null, OkcKisimEslemesi.EngelMesaji(kisimSiz));
        }

        if (!string.IsNullOrWhiteSpace(not))
        {
            okc.FisNotuEkle(not);
        }

        OkcSonuc faturaSonucu = okc.SatisBaslat(sepet.Iade, fatura);
        if (!faturaSonucu.Ok)
        {
            return new YazarkasaSonucu(false, false, null, null, faturaSonucu.Mesaj);
        }

        FisKirilim kirilim = Kirilim.Coz(sepet);

        for (int i = 0; i < kalemler.Count; i++)
        {
            SepetSatiri kalem = kalemler[i];
            // The VAT-inclusive flag comes from the breakdown line that is the same object as this
            // item. First throws if the breakdown lacks that line.
            var (brut, birimKdv) = OkcKalemi.Hesapla(
                kalem.Fiyat,
                kalem.Miktar,
                kirilim.Satirlar.First(k => ReferenceEquals(k.Satir, kalem)).KdvDahil);

            // Kisim is never null here, because any line without a department ended the method
            // earlier.
            OkcSonuc sonuc = okc.KalemEkle(kalem.Ad, kalem.Miktar, brut, kisimSonucu[i].Kisim!.Value, birimKdv);
            if (!sonuc.Ok)
            {
                okc.SatisIptal();
                return new YazarkasaSonucu(false, false, null, null, sonuc.Mesaj);
            }
        }

        // Payments of zero or less are dropped, and card payments sort first because true ranks
        // above false in descending order. Example: cash 50 and card 30 become card 30 then cash
        // 50, so card 30 is written in the loop and cash 50 is reported at close as non-card.
        var tahsil = odemeler
            .Where(o => o.Tutar > 0m)
            .OrderByDescending(o => Tahsilat.KartMi(o.Yontem))
            .ToList();

        // Son ödeme dışındakiler ayrı yazılır; son ödemenin kart olup olmadığı satış sonlandırılırken bildirilir.
        for (int i = 0; i < tahsil.Count - 1; i++)
        {
            OkcSonuc o = okc.OdemeEkle(Tahsilat.KartMi(tahsil[i].Yontem), tahsil[i].Tutar);
            if (!o.Ok)
            {
                okc.SatisIptal();
                return new YazarkasaSonucu(false, false, null, null, o.Mesaj);
            }
        }
        // With no payments the loop above does not run and kart is false.
        bool kart = tahsil.Count > 0 && Tahsilat.KartMi(tahsil[^1].Yontem);

        OkcSonuc satisSonuc = okc.SatisSonlandir(kart, sepet.Iade);
        if (!satisSonuc.Ok)
        {
            // Like item and payment failures, a failed close cancels the sale before returning.
            okc.SatisIptal();
            return new YazarkasaSonucu(false, false, null, null, satisSonuc.Mesaj);
        }

        OkcFisBilgisi? fis = okc.SonFis();
        // The receipt and Z numbers are null when SonFis returns null.
        return new YazarkasaSonucu(true, false, fis?.FisNo, fis?.ZNo, null);
    }
}
