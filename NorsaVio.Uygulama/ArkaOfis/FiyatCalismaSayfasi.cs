/*
 * Pure helpers for the price worksheet. Say, Suz, ListeSuz and IlkSecim count, filter and pick
 * price rows and lists, lower-casing both sides of every text match with tr-TR. FiyatSatirFormu
 * moves one row between the form and the server: Coz fills the editable texts from a FiyatSatiri,
 * and Istek turns them back into a PriceListRowSaveRequest. Istek checks the price, expression and
 * date order first and throws ArgumentException with a user-facing message instead of building a
 * bad request.
 */
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Fiyat çalışma sayfasının salt (UI'sız) mantığı: liste/satır süzme, durum sayımı ve
/// ilk liste seçimi. Karşılaştırmalar tr-TR küçük harfle yapılır.
/// </summary>
public static class FiyatCalismaSayfasi
{
    /// <summary>Durum filtresi/özeti için sayım — liste çıtasının "bir bakışta" sayaçları.</summary>
    public static (int Miras, int Formul, int Ozel) Say(IEnumerable<FiyatSatiri> satirlar)
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        int miras = 0, formul = 0, ozel = 0;
        // Any state other than Miras or Formul counts as Ozel, so the three counts always add up
        // to the number of rows.
        foreach (FiyatSatiri s in satirlar) switch (s.Durum)
        {
            case FiyatSatirDurumu.Miras: miras++; break;
            case FiyatSatirDurumu.Formul: formul++; break;
            default: ozel++; break;
        }
        return (miras, formul, ozel);
    }

    /// <summary>
    /// Satırları durum ve arama ile süzer (kod/ad'da tr-TR küçük harf içerir).
    /// </summary>
    public static List<FiyatSatiri> Suz(
        IEnumerable<FiyatSatiri> satirlar, FiyatSatirDurumu? durum, string? arama)
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        IEnumerable<FiyatSatiri> sonuc = satirlar;
        // Filters stack lazily, so a null state skips state filtering and only the search below
        // applies.
        if (durum is { } d) sonuc = sonuc.Where(s => s.Durum == d);
        // Null or whitespace-only search text becomes empty and disables the text filter. tr-TR
        // lowering maps "I" to "ı", so "IŞIK" becomes "ışık" and matches a row name lowered the
        // same way.
        string q = (arama ?? "").Trim().ToLower(Tr);
        if (q.Length > 0)
            sonuc = sonuc.Where(s =>
                s.Kod.ToLower(Tr).Contains(q, StringComparison.Ordinal) ||
                s.Ad.ToLower(Tr).Contains(q, StringComparison.Ordinal));
        // Materialises the lazy query into a new list, so the caller can change it without
        // touching the source.
        return sonuc.ToList();
    }

    /// <summary>Listeleri ad/varsayılan formülde tr-TR küçük harf içerme ile süzer; arama
    /// boşsa tüm listeler döner.</summary>
    public static List<FiyatListesiTanimi> ListeSuz(
        IEnumerable<FiyatListesiTanimi> listeler, string? arama)
    {
        ArgumentNullException.ThrowIfNull(listeler);
        string q = (arama ?? "").Trim().ToLower(Tr);
        return q.Length == 0
            ? listeler.ToList()
            : listeler.Where(l =>
                l.Ad.ToLower(Tr).Contains(q, StringComparison.Ordinal) ||
                l.VarsayilanFormul.ToLower(Tr).Contains(q, StringComparison.Ordinal))
                .ToList();
    }

    /// <summary>İlk seçilecek liste: istenen uid varsa o; yoksa durumu açık olan ilk liste;
    /// o da yoksa ilk liste (liste boşsa null).</summary>
    public static FiyatListesiTanimi IlkSecim(
        IReadOnlyList<FiyatListesiTanimi> listeler, string? istenen)
    {
        ArgumentNullException.ThrowIfNull(listeler);
        // Fallbacks run in order: exact uid, then the first list whose Durum is true, then the
        // first list. With an empty list the result is null, so callers must check it.
        return listeler.FirstOrDefault(l => l.Uid == istenen)
            ?? listeler.FirstOrDefault(l => l.Durum)
            ?? listeler.FirstOrDefault()!;
    }

    /// <summary>
    /// One shared tr-TR culture for all lower-casing in this class.
    /// </summary>
    private static readonly System.Globalization.CultureInfo Tr =
        System.Globalization.CultureInfo.GetCultureInfo("tr-TR");
}

/// <summary>
/// Fiyat satırı formunun düzenlenen metinleri ↔ alanlar.
/// <see cref="Coz"/> satırdan ilk dolumu, <see cref="Istek"/> isteği yazar; formül satırında
/// ifade boşsa istek kurulmaz.
/// </summary>
public sealed class FiyatSatirFormu
{
    public string Deger { get; set; } = "";
    public bool Ifadeli { get; set; }
    public string Ifade { get; set; } = "";
    public string Karsilastirma { get; set; } = "";
    public string Kademe { get; set; } = "";
    public string Baslangic { get; set; } = "";
    public string Bitis { get; set; } = "";
    private static readonly System.Globalization.CultureInfo Tr =
        System.Globalization.CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Fiyatı gösterim biçimi (N2, tr-TR); değer yoksa "—".</summary>
    public static string Bicim(decimal? v) => v?.ToString("N2", Tr) ?? "—";

    /// <summary>Mevcut satırdan ilk form dolumu: sabit fiyat yoksa efektif fiyat, N2 biçiminde.</summary>
    public static FiyatSatirFormu Coz(FiyatSatiri r)
    {
        ArgumentNullException.ThrowIfNull(r);
        // Fixed price wins, and the effective price is only the fallback. When both are null, the
        // value text stays empty.
        decimal? deger = r.SabitFiyat ?? r.EfektifFiyat;
        return new FiyatSatirFormu
        {
            Ifadeli = r.Durum == FiyatSatirDurumu.Formul,
            Deger = deger is { } d ? d.ToString("N2", Tr) : "",
            Ifade = r.Formul,
            Karsilastirma = r.KarsilastirmaFiyati is { } k
                ? k.ToString("N2", Tr) : "",
        };
    }

    /// <summary>Form değerlerinden kaydet isteği (ifade/fiyat zorunlu).</summary>
    public PriceListRowSaveRequest Istek(string listeUid, long urunId)
    {
        ArgumentNullException.ThrowIfNull(listeUid);
        var istek = new PriceListRowSaveRequest
        {
            ListUid = listeUid,
            ProductId = urunId,
            Kind = Ifadeli ? "formul" : "net",
            MinQuantity = MiktarTeli(Kademe),
            ValidFrom = Baslangic,
            ValidTo = Bitis,
        };
        // Net branch: the price is parsed and must not be negative. The compare-at price is
        // optional and is sent as an empty string when left blank, and any formula is cleared.
        if (!Ifadeli)
        {
            decimal fiyat = FiyatOku(Deger);
            if (fiyat < 0)
                throw new ArgumentException("Geçerli bir fiyat girin (negatif olamaz).");
            istek.Value = Para.Yaz(fiyat);
            istek.CompareAtPrice = Karsilastirma.Trim().Length > 0
                ? Para.Yaz(FiyatOku(Karsilastirma)) : "";
            istek.Formula = "";
        }
        else
        {
            // Formula branch: the value goes as zero and the trimmed expression must not be empty.
            // CompareAtPrice is not set here.
            istek.Value = Para.Yaz(0m);
            istek.Formula = Ifade.Trim();
            if (istek.Formula.Length == 0)
                throw new ArgumentException("İfade boş olamaz.");
        }
        // Dates are compared as ordinal strings and only when both are given. This orders
        // correctly only for fixed-width, year-first text.
        if (Baslangic.Length > 0 && Bitis.Length > 0 &&
            string.CompareOrdinal(Bitis, Baslangic) < 0)
            throw new ArgumentException("Bitiş tarihi başlangıçtan önce olamaz.");
        return istek;
    }

    private static decimal FiyatOku(string metin)
    {
        // Every parse failure is rethrown with one uniform message, whatever ParaCoz reported.
        try { return Aktarim.KartAktarimi.ParaCoz(metin); }
        catch (ArgumentException) { throw new ArgumentException("Geçerli bir fiyat girin (negatif olamaz)."); }
    }

    /// <summary>Kademe: "" ya da çözülebilen sayı → std ondalık metin; aksi metin olduğu gibi
    /// sunucu doğrulamasına gönderilir.</summary>
    private static string MiktarTeli(string metin)
    {
        // Null or blank tier text means no minimum quantity. Parseable text is normalised through
        // Para.Yaz, and anything else goes to the server unchanged.
        string m = (metin ?? "").Trim();
        if (m.Length == 0) return "";
        try
        {
            return Para.Yaz(Aktarim.KartAktarimi.ParaCoz(m));
        }
        catch (ArgumentException)
        {
            return m;
        }
    }
}

/// <summary>
/// Formül önizleme sonucu: hesaplanan fiyat, taban fiyat ve hata metni.
/// </summary>
public sealed record FormulOnizlemesi(decimal? Sonuc, decimal? Taban, string Hata);
