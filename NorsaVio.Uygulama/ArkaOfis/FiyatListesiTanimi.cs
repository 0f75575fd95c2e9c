/*
 * Maps a PriceList message into a display record that gives a period label, status text,
 * deletability and a validity check for a given day.
 */
using System;
using System.Globalization;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

public sealed record FiyatListesiTanimi(
    string Uid,
    long Id,
    string Ad,
    string Aciklama,
    bool Durum,
    string Baslangic,
    string Bitis,
    int FiyatSayisi,
    string VarsayilanFormul,
    bool NorsaViotaGoster = false,
    int NorsaVioSirasi = 0
)
{
    public static FiyatListesiTanimi Coz(PriceList l)
    {
        ArgumentNullException.ThrowIfNull(l);
        return new FiyatListesiTanimi(
            l.Uid,
            l.Id,
            l.Name,
            l.Description,
            l.Status,
            l.StartsAt,
            l.EndsAt,
            l.PriceCount,
            l.DefaultFormula,
            l.ShowInQuickSale,
            l.QuickSaleSortOrder
        );
    }

    /// <summary>
    /// Both bounds empty gives "Süresiz". If only one bound is empty, that side shows "…".
    /// </summary>
    public string DonemEtiketi =>
        Baslangic.Length == 0 && Bitis.Length == 0
            ? "Süresiz"
            : (Baslangic.Length > 0 ? Baslangic : "…") + " → " + (Bitis.Length > 0 ? Bitis : "…");

    public string DurumMetni => Durum ? "Aktif" : "Pasif";

    /// <summary>
    /// A list can be deleted only when it holds no prices.
    /// </summary>
    public bool Silinebilir => FiyatSayisi <= 0;

    /// <summary>
    /// Compares yyyy-MM-dd strings ordinally, so both bounds are inclusive and the stored dates
    /// must use that format. An inactive list is never valid.
    /// </summary>
    public bool Gecerli(DateOnly bugun)
    {
        var b = bugun.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        return Durum && (Baslangic.Length == 0 || string.CompareOrdinal(Baslangic, b) <= 0) && (Bitis.Length == 0 || string.CompareOrdinal(Bitis, b) >= 0);
    }

    public string SeciciAdi => Durum ? Ad : Ad + " (pasif)";

    public override string ToString() => SeciciAdi;
}
