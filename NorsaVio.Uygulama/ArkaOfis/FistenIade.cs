/*
 * Builds return-basket lines from an invoice, one for each line that still has a positive quantity
 * left to return. Every line is tagged with the header's partner id, or 0 when the header is
 * missing.
 */
using ZalvoTro.Sozlesme.V1;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Fişten iade: faturanın her satırı için iade edilmemiş kalan miktardan bir sepet satırı üretir;
/// kalan sıfır ya da daha azsa satır atlanır.
/// </summary>
public static class FistenIade
{
    public static IReadOnlyList<SepetSatiri> Satirlar(Invoice fatura)
    {
        ArgumentNullException.ThrowIfNull(fatura);
        List<SepetSatiri> liste = [];
        long cari = fatura.Header?.PartnerId ?? 0;
        foreach (InvoiceLine satir in fatura.Lines)
        {
            decimal toplam = (decimal)satir.Quantity;
            // Skipping non-positive quantities also keeps the later price division from dividing
            // by zero.
            if (toplam <= 0) continue;
            decimal carpan = satir.Multiply > 0 ? (decimal)satir.Multiply : 1m;
            // ReturnedQuantity is divided by the multiplier (1 when that is not positive) before
            // subtracting, e.g. quantity 5, multiplier 2 and returned 4 leave 3.
            decimal kalan = toplam - Para.Oku(satir.ReturnedQuantity) / carpan;
            if (kalan <= 0) continue;
            decimal kdv = FaturaDuzeltme.SatirKdvOrani(satir);
            // The unit price is the tax-inclusive line total divided by the original quantity,
            // rounded to four places away from zero. An empty unit falls back to Adet.
            liste.Add(new SepetSatiri
            {
                UrunId = satir.ProductId, Ad = satir.ProductName, Barkod = satir.Barcode,
                Fiyat = Math.Round(Para.Oku(satir.TaxInclAmount) / toplam, 4, MidpointRounding.AwayFromZero),
                Miktar = kalan, KdvOrani = kdv, Birim = satir.Unit.Length > 0 ? satir.Unit : "Adet",
                KaynakSatirUid = satir.Uid, KaynakCariId = cari,
            });
        }
        return liste;
    }
}
