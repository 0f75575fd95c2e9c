/*
 * Turns a stored price list definition into an editable form and turns the form back into a
 * PriceListInput save request. Coz copies the definition's fields and stores the quick-sale flag
 * twice, once as the editable value and once as the opening value, and Girdi later compares the
 * two. Girdi runs Dogrula first, so an invalid form never produces a request. It sets
 * ShowInQuickSale only when the flag differs from its opening value, or, if there is no opening
 * value, only when the flag is true.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Fiyat listesi temel bilgisinin düzenleme formu.</summary>
public sealed class FiyatListesiFormu
{
    /// <summary>Hızlı satış görünürlüğünün sınır kodu.</summary>
    public const string NorsaVioSiniriKodu = "QUICK_SALE_PRICE_LIST_LIMIT";

    /// <summary>Fiyat listesinin hızlı satışta gösterilip gösterilmeyeceği.</summary>
    public bool NorsaViotaGoster { get; set; }

    /// <summary>
    /// Form açıldığındaki <see cref="NorsaViotaGoster"/> değeri. Doluysa değer yalnızca
    /// değiştiğinde, boşsa yalnızca <c>true</c> olduğunda <see cref="Girdi"/>'de
    /// <c>ShowInQuickSale</c>'e yazılır.
    /// </summary>
    public bool? NorsaViotaGosterIlk { get; set; }

    /// <summary>Liste tanımından formun alanlarını doldurur.</summary>
    public static FiyatListesiFormu Coz(FiyatListesiTanimi l)
    {
        ArgumentNullException.ThrowIfNull(l);
        // Both quick-sale properties start from the same value, so Girdi sends no ShowInQuickSale
        // until the user changes the flag.
        return new FiyatListesiFormu
        {
            Ad = l.Ad,
            Aciklama = l.Aciklama,
            Durum = l.Durum,
            Baslangic = l.Baslangic,
            Bitis = l.Bitis,
            VarsayilanFormul = l.VarsayilanFormul,
            NorsaViotaGoster = l.NorsaViotaGoster,
            NorsaViotaGosterIlk = l.NorsaViotaGoster,
        };
    }

    public string Ad { get; set; } = "";
    public string Aciklama { get; set; } = "";
    public bool Durum { get; set; } = true;
    public string Baslangic { get; set; } = "";
    public string Bitis { get; set; } = "";
    public string VarsayilanFormul { get; set; } = "";

    /// <summary>
    /// Zorunlu alanı ve iki tarih de doluysa bitişin başlangıçtan önce olmadığını
    /// (sıralı string karşılaştırması) denetler. Dönüş <c>null</c> = geçerli.
    /// </summary>
    public string? Dogrula()
    {
        if (string.IsNullOrWhiteSpace(Ad))
            return "Liste adı zorunludur.";
        // The comparison is by character code, so it follows date order only when both strings
        // share one fixed layout. If either date is empty, the check is skipped and an open-ended
        // range passes.
        if (Baslangic.Length > 0 && Bitis.Length > 0 && string.CompareOrdinal(Bitis, Baslangic) < 0)
            return "Bitiş tarihi başlangıçtan önce olamaz.";
        return null;
    }

    /// <summary>
    /// Formdan kaydetme girdisini üretir; form geçersizse <see cref="ArgumentException"/> fırlatır.
    /// </summary>
    public PriceListInput Girdi()
    {
        string? hata = Dogrula();
        if (hata != null)
            throw new ArgumentException(hata);
        var girdi = new PriceListInput
        {
            Name = Ad.Trim(),
            Description = Aciklama,
            Status = Durum,
            StartsAt = Baslangic,
            EndsAt = Bitis,
            DefaultFormula = VarsayilanFormul,
        };
        // With an opening value of false and a current value of true, the condition holds and the
        // field is set to true. With no opening value and a current value of false, the field
        // stays unset, so a form built without Coz never sends false.
        if (NorsaViotaGosterIlk is { } ilk ? ilk != NorsaViotaGoster : NorsaViotaGoster)
            girdi.ShowInQuickSale = NorsaViotaGoster;
        return girdi;
    }
}
