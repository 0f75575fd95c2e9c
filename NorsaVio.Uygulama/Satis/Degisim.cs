/*
 * Computes the money side of a customer exchange, where returned goods offset goods taken. Net and
 * Yonu give the signed difference and its direction. Notu and SatisFisNotu build the document
 * texts. Kir splits the two cart totals into a cash refund line, an offset line and the payment
 * lines that cover any excess of the sale over the return.
 */
using System.Globalization;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Değişim (müşteri stok değişimi): bir müşteri, almadığı/beğenmediği bir ürünü
/// iade edip karşılığında istediği ürünü alır. Net fark, alınan ürünlerin toplamı ile iade
/// edilenlerin toplamının farkıdır.</summary>
public static class Degisim
{
    /// <summary>Değişim belgelerinin açıklama başlığı (bkz. <see cref="Notu"/>).</summary>
    public const string NotBasligi = "DEĞİŞİM";

    /// <summary>Ödeme verilen belgede düşülen not satırı sabiti.</summary>
    public const string IadeFisNotu = "Değişim — bağlı satışa mahsup edilmiştir";

    /// <summary>Alınanların toplamından iade edilenlerin toplamı çıkarılır; fark yuvarlanır.</summary>
    public static decimal Net(Sepet iade, Sepet satis)
    {
        // A positive result means the taken goods cost more: returning 80 and taking 120 gives
        // +40, and the reverse gives -40.
        return SepetHesap.Yuvarla(SepetHesap.Toplam(satis) - SepetHesap.Toplam(iade));
    }

    /// <summary>Net farkın yönü: 0,004'ten büyükse MusteridenTahsil, -0,004'ten küçükse MusteriyeOdeme,
    /// aradaki değerler Denk.</summary>
    public static DegisimYonu Yonu(decimal net)
    {
        // Values within 0.004 of zero, such as 0.003 or -0.002, fall through to Denk, while 0.005
        // is already MusteridenTahsil.
        if (net > 0.004m) return DegisimYonu.MusteridenTahsil;
        if (net < -0.004m) return DegisimYonu.MusteriyeOdeme;
        return DegisimYonu.Denk;
    }

    /// <summary>Değişim belgesinin açıklaması ve değişim numarasıyla eş belgeyi gösteren notu.</summary>
    public static (string Aciklama, string Not) Notu(string degisimUid, bool karsiTarafIade)
    {
        return (NotBasligi, $"Değişim No: {degisimUid} · Eş belge: " + (karsiTarafIade ? "iade faturası" : "satış faturası"));
    }

    /// <summary>
    /// With Turkish formatting, N2 renders 1234.5 as 1.234,50, while the document number uses the
    /// invariant culture and gets no group separators.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Satış fişinin değişim notu: gider pusulası no yoksa yalnız mahsup tutarı,
    /// varsa numarasıyla birlikte yazılır.</summary>
    public static string SatisFisNotu(decimal mahsup, long? giderPusulasiNo)
        => giderPusulasiNo is null
            ? $"Değişim — {mahsup.ToString("N2", Tr)} TL iade mahsup edilmiştir"
            : $"Değişim — {mahsup.ToString("N2", Tr)} TL iade (gider pusulası no {giderPusulasiNo.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}) mahsup edilmiştir";

    /// <summary>Değişimin ödeme kırılımı: iade toplamı nakit olarak belgeye konur, iki toplamın
    /// küçüğü nakit mahsup olur, satışın iadeyi aşan kısmı (fark) verilen ödeme satırlarıyla
    /// karşılanır.</summary>
    public static DegisimKirilimi Kir(
        Sepet iade,
        Sepet satis,
        IReadOnlyList<OdemeSatiri> odemeler,
        OdemeSatiri nakit)
    {
        ArgumentNullException.ThrowIfNull(iade);
        ArgumentNullException.ThrowIfNull(odemeler);
        ArgumentNullException.ThrowIfNull(nakit);
        // İki toplam ayrı ayrı yuvarlanır; satış yoksa satış toplamı sıfırdır.
        var iadeToplam = SepetHesap.Yuvarla(SepetHesap.Toplam(iade));
        // A null or empty sale cart gives 0 without calling Toplam, so a pure return yields a
        // refund line but no offset line.
        var satisToplam = satis is null || satis.Satirlar.Count == 0
            ? 0m
            : SepetHesap.Yuvarla(SepetHesap.Toplam(satis));
        var iadeTutarlari = iadeToplam;
        var satisTutarlari = satisToplam;
        // Return 100 and sale 150 give mahsup 100 and fark 50. Return 150 and sale 100 give mahsup
        // 100 and fark 0, so a return surplus creates no payment lines.
        var mahsup = Math.Min(iadeToplam, satisToplam);
        var fark = Math.Max(0m, SepetHesap.Yuvarla(satisToplam - iadeToplam));
        // The with expression copies the supplied line with its method forced to Nakit, and every
        // generated line derives from this copy.
        var nakitForm = nakit with { Yontem = OdemeYontemi.Nakit };
        // Belgeye yansıyan nakit = iade edilenlerin karşılığı.
        IReadOnlyList<OdemeSatiri> belgeNakit = iadeTutarlari > 0m
            ? [nakitForm with { Tutar = iadeTutarlari, Aciklama = "Değişim iadesi" }]
            : [];
        var mahsupSatirlari = mahsup > 0m
            ? new[] { nakitForm with { Tutar = mahsup, Aciklama = "Değişim mahsubu" } }
            : Array.Empty<OdemeSatiri>();
        // Fark varsa tutarı pozitif ödeme satırları fark için belgeye dağıtılır.
        var farkSatirlari = fark > 0m ? odemeler.Where(o => o.Tutar > 0m).ToList() : new List<OdemeSatiri>();
        // The sixth argument receives the caller's positive lines unchanged. The seventh receives
        // what Tahsilat.BelgeOdemeleri derives from those lines for fark, with non-positive
        // amounts dropped. Both lists start with the same offset line.
        var farkOdemeleri = fark > 0m ? Tahsilat.BelgeOdemeleri(fark, farkSatirlari).Where(o => o.Tutar > 0m).ToList() : new List<OdemeSatiri>();
        return new DegisimKirilimi(
            iadeTutarlari,
            satisTutarlari,
            mahsup,
            fark,
            belgeNakit,
            [.. mahsupSatirlari, .. farkSatirlari],
            [.. mahsupSatirlari, .. farkOdemeleri]);
    }
}
