/*
 * Price arithmetic shared by the pricing services. Formul evaluates the price formulas the program
 * offers ("Alis * 1,25", "Fiyat * 1,05": numbers with a comma or a point, + - * / and brackets, and
 * the card's Alis, Maliyet, Satis and Fiyat). Fiyatlama gives the price a saved price list sets for
 * a product at a quantity on a day: the list's row for the largest tier the quantity reaches (a row
 * dated for the day before an undated one), else the list's default formula, else the card's own
 * sale price. Prices stand on the card's VAT basis; Dahil and Haric turn them VAT-inclusive or not.
 * Ornek shows what a payment-term formula makes of a price of 100.
 */
using System.Globalization;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu;

public static class Formul
{
    /// <summary>Formülü kartın değerleriyle hesaplar; çözülemeyen formülde <see cref="FormatException"/>.</summary>
    public static decimal Hesapla(string ifade, Product urun)
    {
        var c = new Cozucu(ifade, urun);
        var sonuc = c.Toplam();
        if (c.Kalan) throw new FormatException($"Formülde beklenmeyen karakter: '{ifade[c.Konum..]}'.");
        return sonuc;
    }

    /// <summary>Formülde geçebilen değişkenin kart değeri; bilinmeyen adda null.</summary>
    private static decimal? Degisken(string ad, Product urun) =>
        ad.ToLower(CultureInfo.GetCultureInfo("tr-TR")).Replace('ı', 'i').Replace('ş', 's') switch
        {
            "alis" => Tutar.Oku(urun.PurchasePrice) ?? 0,
            "maliyet" => Tutar.Oku(urun.PurchaseCost) ?? 0,
            "satis" or "fiyat" => Tutar.Oku(urun.SalePrice) ?? 0,
            _ => null,
        };

    private sealed class Cozucu(string metin, Product urun)
    {
        public int Konum;

        public bool Kalan { get { Bosluk(); return Konum < metin.Length; } }

        public decimal Toplam()
        {
            var d = Carpim();
            while (Al('+') || Al('-'))
                d = metin[Konum - 1] == '+' ? d + Carpim() : d - Carpim();
            return d;
        }

        private decimal Carpim()
        {
            var d = Oge();
            while (Al('*') || Al('/'))
            {
                var carpan = metin[Konum - 1];
                var sag = Oge();
                if (carpan == '/' && sag == 0) throw new FormatException("Formülde sıfıra bölme var.");
                d = carpan == '*' ? d * sag : d / sag;
            }
            return d;
        }

        private decimal Oge()
        {
            if (Al('-')) return -Oge();
            if (Al('+')) return Oge();
            if (Al('('))
            {
                var d = Toplam();
                if (!Al(')')) throw new FormatException("Formülde kapanmayan parantez var.");
                return d;
            }
            Bosluk();
            var bas = Konum;
            if (Konum < metin.Length && char.IsAsciiDigit(metin[Konum]))
            {
                while (Konum < metin.Length && (char.IsAsciiDigit(metin[Konum]) || metin[Konum] is ',' or '.')) Konum++;
                return decimal.TryParse(metin[bas..Konum].Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var sayi)
                    ? sayi : throw new FormatException($"Formülde geçersiz sayı: '{metin[bas..Konum]}'.");
            }
            while (Konum < metin.Length && char.IsLetter(metin[Konum])) Konum++;
            if (Konum == bas)
                throw new FormatException(Konum < metin.Length ? $"Formülde beklenmeyen karakter: '{metin[Konum]}'." : "Formül eksik bitiyor.");
            return Degisken(metin[bas..Konum], urun) ?? throw new FormatException($"Formülde bilinmeyen ad: '{metin[bas..Konum]}'.");
        }

        private bool Al(char c)
        {
            Bosluk();
            if (Konum >= metin.Length || metin[Konum] != c) return false;
            Konum++;
            return true;
        }

        private void Bosluk()
        {
            while (Konum < metin.Length && char.IsWhiteSpace(metin[Konum])) Konum++;
        }
    }
}

/// <summary>Bir ürünün fiyatı: kartın KDV esasında tutar, geldiği katman ("liste", "temel"), varsa formül hatası.</summary>
public sealed record ListeFiyati(decimal? Fiyat, string Katman, string Hata, FiyatSatiriKaydi? Satir);

public static class Fiyatlama
{
    public const string Liste = "liste", Temel = "temel";

    /// <summary>Kartın satış fiyatı (kartın KDV esasında).</summary>
    public static decimal TemelFiyat(Product urun) => Tutar.Oku(urun.SalePrice) ?? 0;

    public static decimal Dahil(decimal fiyat, Product urun) =>
        urun.PriceVatIncluded ? fiyat : fiyat * (1 + (decimal)urun.VatRate / 100);

    public static decimal Haric(decimal fiyat, Product urun) =>
        urun.PriceVatIncluded ? fiyat / (1 + (decimal)urun.VatRate / 100) : fiyat;

    /// <summary>Satırın kademe eşiği; boş ya da okunamayan eşik 0'dır.</summary>
    public static decimal Esik(FiyatSatiriKaydi s) => Tutar.Oku(s.MinMiktar) ?? 0;

    /// <summary>Satırın günü kapsayıp kapsamadığı (yyyy-MM-dd, iki uç dahil).</summary>
    public static bool Gecerli(FiyatSatiriKaydi s, DateOnly gun)
    {
        var g = gun.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        return (s.Baslangic.Length == 0 || string.CompareOrdinal(s.Baslangic, g) <= 0)
               && (s.Bitis.Length == 0 || string.CompareOrdinal(s.Bitis, g) >= 0);
    }

    /// <summary>Satırın kendi fiyatı: sabit değer ya da kartla hesaplanan formül.</summary>
    public static decimal SatirFiyati(FiyatSatiriKaydi s, Product urun) =>
        s.Tur == "formul" ? Formul.Hesapla(s.Formul, urun) : Tutar.Oku(s.Deger) ?? 0;

    /// <summary>
    /// Listenin (null ise yalnız kartın) ürüne miktar ve günde verdiği fiyat; <paramref name="haric"/>
    /// satırı yokmuş gibi.
    /// </summary>
    public static ListeFiyati Coz(Veri v, PriceList? liste, Product urun, decimal miktar, DateOnly gun, FiyatSatiriKaydi? haric = null)
    {
        try
        {
            if (liste is null) return new ListeFiyati(TemelFiyat(urun), Temel, "", null);
            var satir = v.FiyatSatirlari
                .Where(s => s != haric && s.ListeId == liste.Id && s.UrunId == urun.Id && Gecerli(s, gun) && Esik(s) <= miktar)
                .OrderBy(Esik).ThenBy(s => s.Baslangic.Length + s.Bitis.Length > 0)
                .LastOrDefault();
            if (satir is not null) return new ListeFiyati(SatirFiyati(satir, urun), Liste, "", satir);
            if (liste.DefaultFormula.Trim().Length > 0)
                return new ListeFiyati(Formul.Hesapla(liste.DefaultFormula, urun), Liste, "", null);
            return new ListeFiyati(TemelFiyat(urun), Temel, "", null);
        }
        catch (FormatException ex)
        {
            return new ListeFiyati(null, Liste, ex.Message, null);
        }
    }

    /// <summary>
    /// Fiyata uygulanan formülün örneği: 100 fiyata ne verdiği ("100,00 → 105,00"); boş ya da
    /// hesaplanamayan formülde boş metin.
    /// </summary>
    public static string Ornek(string formul)
    {
        if (formul.Trim().Length == 0) return "";
        var tr = CultureInfo.GetCultureInfo("tr-TR");
        try { return $"{100m.ToString("N2", tr)} → {Formul.Hesapla(formul, new Product { SalePrice = "100", PurchasePrice = "100", PurchaseCost = "100" }).ToString("N2", tr)}"; }
        catch (FormatException) { return ""; }
    }

    /// <summary>Listenin o gün geçerli olup olmadığı (etkin ve tarih aralığında).</summary>
    public static bool DonemIcinde(PriceList l, DateOnly gun)
    {
        var g = gun.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        return (l.StartsAt.Length == 0 || string.CompareOrdinal(l.StartsAt, g) <= 0)
               && (l.EndsAt.Length == 0 || string.CompareOrdinal(l.EndsAt, g) >= 0);
    }
}
