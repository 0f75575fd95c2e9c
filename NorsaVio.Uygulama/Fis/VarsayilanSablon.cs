/*
 * Builds the built-in receipt layouts as header, content and footer bands of FisSatir rows whose
 * texts hold bracketed field names, which are later replaced by FisVerisi values. Uret picks a
 * layout by receipt type: hold tickets get a fixed layout, exchanges get their own, and every
 * other type, sales and returns included, shares one layout. Any width up to 58 becomes 58 and
 * anything above becomes 80. The content band holds the rows repeated for each product line. Small
 * helpers build text, separator and blank rows.
 */
namespace NorsaVio.Uygulama.Fis;

using NorsaVio.Uygulama.Satis;
/// <summary>
/// Yerleşik (hard-coded) fiş şablonları.
/// Alan adları "[...]" köşeli parantezle gösterilecek; Şablon bunları önizlemede değerle değiştirir.
/// </summary>
public static class VarsayilanSablon
{
    /// <summary>Varsayılan alt yazı metni.</summary>
    public const string VarsayilanAltYazi = "Teşekkür ederiz!";

    /// <summary>Üst satır metni — fiş türüne göre.</summary>
    public static string UstYazi(FisTuru tur) => tur switch
    {
        FisTuru.Iade => "İADE FİŞİ",
        FisTuru.Aski => "ASKI FİŞİ",
        FisTuru.Degisim => "DEĞİŞİM FİŞİ",
        _ => "SATIŞ FİŞİ",
    };

    /// <summary>
    /// Ayarlar ekranından girilen özel metinleri şablona yansıtır.
    /// </summary>
    public static FisSablon Uret(FisTuru tur, int genislikMm, string ustYazi, string altYazi) => tur switch
    {
        FisTuru.Aski => Aski(genislikMm),
        FisTuru.Degisim => Degisim(genislikMm, ustYazi, altYazi),
        _ => SatisVeIade(genislikMm, ustYazi, altYazi),
    };

    /// <summary>
    /// Exchange layout: a blank custom header falls back to the default exchange title, and the
    /// product rows show only name, quantity and unit, with no prices or totals.
    /// </summary>
    private static FisSablon Degisim(int genislikMm, string ustYazi, string altYazi)
    {
        // Width is snapped: 57 or 58 gives 58, 59 or 100 gives 80, and zero or negative values
        // give 58. The receipt number appears both as large text and as a barcode row with a "#"
        // prefix, and custom footer text is added after trimming only when it is not blank.
        return new FisSablon
        {
            GenislikMm = genislikMm <= 58 ? 58 : 80,
            Header = new FisBant
            {
                Satirlar =
                [
                    S(ustYazi.Trim().Length > 0 ? ustYazi.Trim() : UstYazi(FisTuru.Degisim), hiza: FisHizalama.Orta, kalin: true, buyuk: true),
                    S("[MAGAZA_ADI]", hiza: FisHizalama.Orta, kalin: true),
                    S("[MAGAZA_ADRES]", hiza: FisHizalama.Orta),
                    S("[MAGAZA_IL_ILCE]", hiza: FisHizalama.Orta),
                    S("Tel: [MAGAZA_TELEFON]", hiza: FisHizalama.Orta),
                    Ayrac(),
                    S("Tarih: [TARIH]", "[SAAT]"),
                    S("BELGE NO", hiza: FisHizalama.Orta),
                    S("[FIS_NO]", hiza: FisHizalama.Orta, kalin: true, buyuk: true),
                    S("#[FIS_NO]", tip: FisSatirTipi.Barkod),
                    Ayrac(),
                ],
            },
            Content = new FisBant
            {
                Satirlar =
                [
                    S("[URUN_ADI]"),
                    S("  [ADET] [BIRIM]"),
                ],
            },
            Footer = new FisBant
            {
                Satirlar =
                [
                    Ayrac(),
                    S("Bu fiş satış belgesi değildir."),
                    S("Değişimde bu fişi getiriniz."),
                    .. (altYazi.Trim().Length > 0 ? new[] { S(altYazi.Trim()) } : Array.Empty<FisSatir>()),
                    Bosluk(),
                ],
            },
        };
    }

    // --- yardımcılar ---

    private static FisSatir S(
        string sol = "", string sag = "",
        FisHizalama hiza = FisHizalama.Sol,
        bool kalin = false, bool buyuk = false,
        FisSatirTipi tip = FisSatirTipi.Metin)
        => new() { Tip = tip, Sol = sol, Sag = sag, Hizalama = hiza, Kalin = kalin, Buyuk = buyuk };

    /// <summary>
    /// A separator row carries no text; only its Tip tells the renderer what to draw.
    /// </summary>
    private static FisSatir Ayrac() => S(tip: FisSatirTipi.Ayrac);

    /// <summary>
    /// A blank row; every layout ends with one.
    /// </summary>
    private static FisSatir Bosluk() => S(tip: FisSatirTipi.Bosluk);

    /// <summary>
    /// Shared layout for sales, returns and any type other than hold or exchange.
    /// </summary>
    private static FisSablon SatisVeIade(int genislikMm, string ustYazi, string altYazi)
    {
        var header = new List<FisSatir>();
        // A null or whitespace-only header leaves out the title row completely, with no default
        // title. Otherwise the text is used untrimmed.
        if (!string.IsNullOrWhiteSpace(ustYazi))
            header.Add(S(ustYazi, hiza: FisHizalama.Orta, kalin: true, buyuk: true));
        // The store block and the date, receipt number and cashier rows always follow the optional
        // title.
        header.AddRange([
            S("[MAGAZA_ADI]", hiza: FisHizalama.Orta, kalin: true),
            S("[MAGAZA_ADRES]", hiza: FisHizalama.Orta),
            S("[MAGAZA_IL_ILCE]", hiza: FisHizalama.Orta),
            S("Tel: [MAGAZA_TELEFON]", hiza: FisHizalama.Orta),
            Ayrac(),
            S("Tarih: [TARIH]", "[SAAT]"),
            S("Fiş No: [FIS_NO]", "[KASIYER_ADI]"),
            Ayrac(),
        ]);

        // Totals and the cash and card split come straight from the FisVerisi fields. Other
        // payment methods have no row here.
        var footer = new List<FisSatir>
        {
            Ayrac(),
            S("ARA TOPLAM", "[ARA_TOPLAM]"),
            S("KDV", "[KDV_TOPLAM]"),
            S("TOPLAM", "[TOPLAM] [PARA_BIRIMI]", kalin: true),
            S("NAKİT", "[NAKIT]"),
            S("KART", "[KART]"),
            Ayrac(),
        };
        // Custom footer text is centred and added only when it is not blank. The blank row is
        // still appended in either case.
        if (!string.IsNullOrWhiteSpace(altYazi)) footer.Add(S(altYazi, hiza: FisHizalama.Orta));
        footer.Add(Bosluk());

        // The content band uses Kalemler: two rows per product, the name with its line total, then
        // quantity times unit price.
        return new FisSablon
        {
            GenislikMm = genislikMm <= 58 ? 58 : 80,
            Header = new FisBant { Satirlar = header },
            Content = new FisBant { Satirlar = Kalemler() },
            Footer = new FisBant { Satirlar = footer },
        };
    }

    /// <summary>
    /// Hold-ticket layout: it takes no custom header or footer text, so the texts passed to Uret
    /// are ignored for this type.
    /// </summary>
    private static FisSablon Aski(int genislikMm)
    {
        // The header lists the hold number, customer name, customer phone and note, and the footer
        // shows only the grand total. Empty customer fields print as bare labels.
        return new FisSablon
        {
            GenislikMm = genislikMm <= 58 ? 58 : 80,
            Header = new FisBant
            {
                Satirlar =
                [
                    S("ASKI FİŞİ", hiza: FisHizalama.Orta, kalin: true, buyuk: true),
                    S("[MAGAZA_ADI]", hiza: FisHizalama.Orta),
                    Ayrac(),
                    S("ASKI NO: [ASKI_NO]", hiza: FisHizalama.Orta, kalin: true, buyuk: true),
                    Ayrac(),
                    S("Tarih: [TARIH]", "[SAAT]"),
                    S("Müşteri: [MUSTERI_ADI]"),
                    S("Tel: [MUSTERI_TELEFON]"),
                    S("Not: [ASKI_ACIKLAMA]"),
                    Ayrac(),
                ],
            },
            Content = new FisBant { Satirlar = Kalemler() },
            Footer = new FisBant
            {
                Satirlar =
                [
                    Ayrac(),
                    S("TOPLAM", "[TOPLAM] [PARA_BIRIMI]", kalin: true),
                    Ayrac(),
                    S("Bu fiş satış belgesi değildir.", hiza: FisHizalama.Orta),
                    Bosluk(),
                ],
            },
        };
    }

    // Satış, iade ve askı fişlerinin ürün satırları: URUN_ADI+SATIR_TOPLAM, sonra miktar ve birim fiyat.
    private static List<FisSatir> Kalemler()
        => [
            S("[URUN_ADI]", "[SATIR_TOPLAM]"),
            S("  [ADET] [BIRIM] x [BIRIM_FIYAT]"),
        ];
}
