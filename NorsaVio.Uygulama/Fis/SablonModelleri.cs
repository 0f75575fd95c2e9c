/*
 * Turns a sale into the flat string values a receipt layout needs: one dictionary of single fields
 * keyed by bracket names such as MAGAZA_ADI, plus one dictionary per basket line. Olustur gets tax
 * totals from Kirilim.Coz and splits payments into cash and card sums. It formats money,
 * quantities and tax rates in Turkish culture and stamps the local date and time in fixed
 * patterns. Ornek builds a fixed demo basket, store, card payment, customer and hold-ticket data
 * and sends it through the same Olustur path, so layouts can be previewed with realistic values.
 */
namespace NorsaVio.Uygulama.Fis;

/// <summary>Fişte gösterilen müşteri bilgileri.</summary>
public sealed record FisMusteriBilgisi(
    string Ad = "",
    string Kod = "",
    string Telefon = "",
    string Email = "",
    string Adres = "");

/// <summary>Fişte gösterilen askı bilgileri.</summary>
public sealed record FisAskiBilgisi(
    string No = "",
    string Aciklama = "");

/// <summary>
/// Fiş şablonunu render etmek için gereken değerler.
/// </summary>
/// <param name="FisDegerleri">[MAGAZA_ADI] gibi tek alanlar.</param>
/// <param name="UrunDegerleri">Her satır için [URUN_ADI] gibi alanlar.</param>
public sealed record FisVerisi(
    IReadOnlyDictionary<string, string> FisDegerleri,
    IReadOnlyList<IReadOnlyDictionary<string, string>> UrunDegerleri)
{
    /// <summary>
    /// Two decimals with tr-TR separators, so 1234.5m becomes "1.234,50".
    /// </summary>
    public static string Para(decimal v) => v.ToString("N2", Tr);

    /// <summary>
    /// Up to three decimals with trailing zeros dropped, so 2m gives "2" and 1.25m gives "1,25".
    /// </summary>
    private static string Adet(decimal v) => v.ToString("0.###", Tr);

    /// <summary>
    /// Up to two decimals, so a rate of 20m gives "20" and 0.5m gives "0,5".
    /// </summary>
    private static string Kdv(decimal v) => v.ToString("0.##", Tr);

    /// <summary>
    /// It is declared after the formatters that use it, but as a static field it is set before any
    /// of them can run.
    /// </summary>
    private static readonly System.Globalization.CultureInfo Tr
        = System.Globalization.CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Satıştan render verisi.</summary>
    public static FisVerisi Olustur(
        Satis.Sepet sepet,
        IReadOnlyList<Satis.OdemeSatiri> odemeler,
        MagazaBilgisi magaza,
        string kasiyerAd,
        DateTimeOffset an,
        string fisNo,
        string zNo,
        FisMusteriBilgisi? musteri = null,
        FisAskiBilgisi? aski = null)
    {
        // Only these three arguments are checked; a null cashier name, receipt number or Z number
        // becomes an empty string further down.
        ArgumentNullException.ThrowIfNull(sepet);
        ArgumentNullException.ThrowIfNull(odemeler);
        ArgumentNullException.ThrowIfNull(magaza);

        var kirilim = Satis.Kirilim.Coz(sepet);
        // Only Nakit payments count as cash, and only methods that Tahsilat.KartMi accepts count
        // as card. A payment of any other method reaches neither NAKIT nor KART, so the two need
        // not add up to TOPLAM.
        var nakit = odemeler.Where(o => o.Yontem == Satis.OdemeYontemi.Nakit).Sum(o => o.Tutar);
        var kart = odemeler.Where(o => Satis.Tahsilat.KartMi(o.Yontem)).Sum(o => o.Tutar);
        // "TRY" in any letter case, or an empty code, prints as "TL"; any other code, such as
        // "EUR", is printed unchanged.
        var pb = string.Equals(magaza.ParaBirimi, "TRY", StringComparison.OrdinalIgnoreCase) || magaza.ParaBirimi.Length == 0
            ? "TL" : magaza.ParaBirimi;

        // The instant is converted to the machine's time zone, so a time given with a different
        // offset prints as local clock time.
        var t = an.ToLocalTime();

        var fis = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["MAGAZA_ADI"] = magaza.Ad,
            ["VERGI_NO"] = magaza.VergiNo,
            ["VERGI_DAIRESI"] = magaza.VergiDairesi,
            ["MAGAZA_TELEFON"] = magaza.Telefon,
            ["MAGAZA_GSM"] = magaza.Gsm,
            ["MAGAZA_EMAIL"] = magaza.Email,
            ["MAGAZA_ADRES"] = magaza.Adres,
            ["MAGAZA_IL_ILCE"] = magaza.IlIlce,
        };
        fis["KASIYER_ADI"] = kasiyerAd ?? "";
        // The invariant culture with explicit patterns gives dotted dates and 24-hour times
        // whatever the machine's culture is.
        fis["TARIH"] = t.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture);
        fis["SAAT"] = t.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        fis["FIS_NO"] = fisNo ?? "";
        fis["Z_NO"] = zNo ?? "";
        // Subtotal, tax and grand total all come from the tax breakdown, not from adding up the
        // SATIR_TOPLAM values of the lines.
        fis["ARA_TOPLAM"] = Para(kirilim.ToplamMatrah);
        fis["KDV_TOPLAM"] = Para(kirilim.ToplamKdv);
        fis["TOPLAM"] = Para(kirilim.ToplamKdvDahil);
        fis["NAKIT"] = Para(nakit);
        fis["KART"] = Para(kart);
        fis["ADET_SAYISI"] = Adet(Satis.SepetHesap.AdetSayisi(sepet));
        fis["PARA_BIRIMI"] = pb;

        // Askı fişi gibi müşteri bağlı fişlerde boş bırakmak yerine aynı alan
        // isimlerini gerçek bilgiyle dolduruyoruz.
        fis["MUSTERI_ADI"] = musteri?.Ad ?? "";
        // Missing customer or hold-ticket data yields empty strings, so every key is always
        // present in the dictionary.
        fis["MUSTERI_KODU"] = musteri?.Kod ?? "";
        fis["MUSTERI_TELEFON"] = musteri?.Telefon ?? "";
        fis["MUSTERI_EMAIL"] = musteri?.Email ?? "";
        fis["MUSTERI_ADRES"] = musteri?.Adres ?? "";
        fis["ASKI_NO"] = aski?.No ?? "";
        fis["ASKI_ACIKLAMA"] = aski?.Aciklama ?? "";

        // One dictionary per basket line, in basket order, with case-sensitive ordinal keys.
        // ToList builds them once, so the projection is not run again when the list is read.
        var urunler = sepet.Satirlar
            .Select(s => (IReadOnlyDictionary<string, string>)new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["URUN_ADI"] = s.Ad,
                ["URUN_KODU"] = s.Kod,
                ["BARKOD"] = s.Barkod,
                ["ADET"] = Adet(s.Miktar),
                ["BIRIM"] = s.Birim,
                ["BIRIM_FIYAT"] = Para(s.Fiyat),
                ["SATIR_TOPLAM"] = Para(Satis.SepetHesap.SatirTutar(s)),
                ["KDV_ORANI"] = "%" + Kdv(s.KdvOrani),
            })
            .ToList();

        return new FisVerisi(fis, urunler);
    }

    /// <summary>Tasarım örneği.</summary>
    public static FisVerisi Ornek()
    {
        // Three lines at two tax rates (1 and 20), so the demo breakdown has more than one rate.
        var sepet = new Satis.Sepet
        {
            Satirlar =
            [
                new Satis.SepetSatiri { UrunId = 1, Kod = "1001", Barkod = "8690000000011", Ad = "Su 0.5 LT",   Fiyat = 7.5m,  Miktar = 2m, KdvOrani = 1m  },
                new Satis.SepetSatiri { UrunId = 2, Kod = "1002", Barkod = "8690000000028", Ad = "Ekmek",        Fiyat = 12m,   Miktar = 1m, KdvOrani = 1m  },
                new Satis.SepetSatiri { UrunId = 3, Kod = "1003", Barkod = "8690000000035", Ad = "Deterjan 2.5 KG", Fiyat = 149.9m, Miktar = 1m, KdvOrani = 20m },
            ],
        };
        var magaza = new MagazaBilgisi(
            Ad: "DEMO MARKET",
            VergiNo: "1234567890",
            VergiDairesi: "Merkez",
            Telefon: "0212 000 00 00",
            Gsm: "0530 000 00 00",
            Email: "info@demo.example",
            Adres: "Atatürk Cad. No:1",
            IlIlce: "İstanbul Kadıköy",
            ParaBirimi: "TRY");
        // One card payment equal to the basket total, so the sample prints NAKIT as "0,00" and
        // KART carries the whole total.
        var odemeler = new[] { new Satis.OdemeSatiri(Satis.OdemeYontemi.Kart, Satis.SepetHesap.Toplam(sepet), 1) };
        // The sample instant carries a +3 offset, but Olustur converts it to local time, so the
        // printed hour depends on the machine's zone.
        return Olustur(
            sepet, odemeler, magaza, "Ahmet Yılmaz",
            new DateTimeOffset(2026, 6, 29, 14, 35, 0, TimeSpan.FromHours(3)),
            "000123", "0042",
            musteri: new FisMusteriBilgisi(
                Ad: "Ayşe Demir",
                Kod: "CR-0001",
                Telefon: "0532 000 00 00",
                Email: "ayse@ornek.example",
                Adres: "Bağdat Cad. No:5 Kadıköy"),
            aski: new FisAskiBilgisi(
                No: "42",
                Aciklama: "Öğleden sonra gelecek"));
    }
}
