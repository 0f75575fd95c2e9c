/*
 * Turns a label design and product rows into a page layout that preview and printing both use.
 * SatirVerisi converts each row to label data, and Basim repeats it by quantity and then pages it
 * one of three ways. List designs are split into table pages, with the page header only on the
 * first page. Barcode-printer designs get one label per page, sized to the label. All other
 * designs fill a grid whose size comes from SayfaIzgara and whose cell positions come from
 * HucreKonumu. The remaining helpers format prices and pick the text each label element shows.
 */
using System.Globalization;

namespace NorsaVio.Uygulama.Etiket;

/// <summary>Bir sayfa dolusu. Izgara hücreleri ya da liste satırları, ikisinden biri dolu olur.</summary>
/// <param name="ListeBasligi">Liste düzeninde bu sayfa başlıkla mı başlar.</param>
public sealed record EtiketSayfasi(double GenislikMm, double YukseklikMm, IReadOnlyList<EtiketHucresi> Hucreler, IReadOnlyList<EtiketVerisi>? ListeSatirlari = null, bool ListeBasligi = false);

/// <summary>Tüm baskı: bir tasarım, birkaç sayfa.</summary>
public sealed record EtiketBasimi(EtiketTasarimi Tasarim, IReadOnlyList<EtiketSayfasi> Sayfalar)
{
    public int SayfaSayisi => Sayfalar.Count;
    /// <summary>
    /// List pages count their table rows, and grid or barcode pages count their cells, so the total
    /// includes every quantity repeat.
    /// </summary>
    public int EtiketSayisi => Sayfalar.Sum(s => s.ListeSatirlari?.Count ?? s.Hucreler.Count);
}

/// <summary>Tasarımı baskıya çevirir. Yan etkisiz — önizleme de baskı da aynı çıktıyı kullanır.</summary>
public static class EtiketYerlesimi
{
    /// <summary>Tablo liste düzeninde sayfa kenar boşluğu.</summary>
    public const double ListeKenarMm = 10;
    /// <summary>Tablo liste düzeninde sayfa başlığının yüksekliği, mm.</summary>
    public const double ListeBaslikMm = 7.820833333333333;
    /// <summary>Tablo liste düzeninde tablo başlık satırının yüksekliği, mm.</summary>
    public const double ListeTabloBaslikMm = 6.879166666666666;
    /// <summary>Tablo liste düzeninde bir veri satırının yüksekliği, mm.</summary>
    public const double ListeSatirMm = 11.910416666666666;

    public const double Px = 25.4 / 96;

    /// <summary>Sayfa ölçüsü. Barkod yazıcıda, liste dışında, sayfa etiketle bir olur.</summary>
    public static (double Genislik, double Yukseklik) SayfaBoyutu(EtiketTasarimi t)
    {
        ArgumentNullException.ThrowIfNull(t);
        // Outside list layout, a barcode printer's page is exactly one label; list layout always
        // uses a sheet size.
        if (t.Yazici == "barkod" && t.Tip != "liste")
            return (t.GenislikMm, t.YukseklikMm);
        // For a custom page type, each zero dimension falls back on its own, so a width of 100
        // with height 0 gives 100 × 297.
        return t.SayfaTipi == "ozel"
            ? (t.SayfaGenislikMm != 0 ? t.SayfaGenislikMm : 210,
               t.SayfaYukseklikMm != 0 ? t.SayfaYukseklikMm : 297)
            : EtiketSabitleri.SayfaBoyutu(t.SayfaTipi);
    }

    /// <summary>Sayfaya kaç sütun × kaç satır sığar. Sütun sayısı sayfa genişliğinden gelir,
    /// <see cref="EtiketSabitleri.TipKolonu"/> tavandır.</summary>
    public static (int Kolon, int Satir) SayfaIzgara(EtiketTasarimi t)
    {
        ArgumentNullException.ThrowIfNull(t);
        // List layout reports zero rows because Basim sizes list pages with ListeSayfaSatiri
        // instead.
        if (t.Tip == "liste") return (1, 0);
        if (t.Yazici == "barkod") return (1, 1);
        var (gen, yuk) = SayfaBoyutu(t);
        double ug = t.GenislikMm + t.YatayBoslukMm;
        // One gap is added back because the last column needs none after it: page 210, left margin
        // 5, label 50, gap 2 gives floor(207 / 52) = 3 columns. A zero pitch yields one column
        // instead of dividing by zero.
        int kolAyr = ug > 0 ? (int)Math.Floor((gen - t.KenarSolMm + t.YatayBoslukMm) / ug) : 1;
        // The count is capped by the type's column limit and never drops below one.
        int kol = Math.Max(1, Math.Min(EtiketSabitleri.TipKolonu(t.Tip), kolAyr));
        double uy = t.YukseklikMm + t.DikeyBoslukMm;
        // Rows follow the same rule vertically, with a floor of one: page 297, top margin 10,
        // label 30, no gap gives floor(287 / 30) = 9 rows.
        int sat = uy > 0 ? Math.Max(1, (int)Math.Floor((yuk - t.KenarUstMm + t.DikeyBoslukMm) / uy)) : 1;
        return (kol, sat);
    }

    /// <summary>Bir satırın etiket verisine çevrilmiş hali — hem önizleme hem baskı bunu kullanır.</summary>
    public static EtiketVerisi SatirVerisi(EtiketSatiri s, string firma, DateTime bugun)
    {
        ArgumentNullException.ThrowIfNull(s);
        // An empty barcode falls back to the product code and an empty unit to "Adet". The date
        // uses the invariant culture, so its separators are always dots.
        return new EtiketVerisi(
            s.UrunAdi, s.UrunKodu,
            s.Barkod.Length > 0 ? s.Barkod : s.UrunKodu,
            s.Birim.Length > 0 ? s.Birim : "Adet",
            s.KdvOrani, s.SatisFiyati,
            bugun.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture),
            firma);
    }

    /// <summary>Liste: kenarlar, tablo başlığı ve varsa sayfa başlığı düşüldükten sonra sayfaya sığan satır sayısı.</summary>
    public static int ListeSayfaSatiri(double sayfaYukseklikMm, bool baslikli)
    {
        // For a 297 mm page with the header: 297 - 20 - 6.88 - 7.82 ≈ 262.3 mm, which holds
        // floor(262.3 / 11.91) = 22 rows.
        double uretilebilir = sayfaYukseklikMm - ListeKenarMm * 2 - ListeTabloBaslikMm - (baslikli ? ListeBaslikMm : 0);
        // At least one row is returned, so Basim's list loop always advances, even on a page too
        // short for any row.
        return Math.Max(1, (int)Math.Floor(uretilebilir / ListeSatirMm));
    }

    /// <summary>Satırları adetleri kadar çoğaltıp baskıya çevirir.</summary>
    public static EtiketBasimi Basim(EtiketTasarimi t, IEnumerable<EtiketSatiri> satirlar, string firma, DateTime bugun)
    {
        ArgumentNullException.ThrowIfNull(t);
        ArgumentNullException.ThrowIfNull(satirlar);
        var veri = new List<EtiketVerisi>();
        foreach (var s in satirlar)
        {
            var v = SatirVerisi(s, firma, bugun);
            // A quantity of zero or less still prints one label, and every copy shares the same
            // EtiketVerisi instance.
            for (int n = 0; n < Math.Max(1, s.Adet); n++) veri.Add(v);
        }
        return Basim(t, veri);
    }

    public static EtiketBasimi Basim(EtiketTasarimi t, IReadOnlyList<EtiketVerisi> veriler)
    {
        ArgumentNullException.ThrowIfNull(t);
        ArgumentNullException.ThrowIfNull(veriler);
        var (gen, yuk) = SayfaBoyutu(t);
        var sayfalar = new List<EtiketSayfasi>();
        if (t.Tip == "liste")
        {
            // Başlık yalnız ilk sayfada.
            int n = 0;
            // Empty data yields no pages. Each pass takes up to the page capacity and advances by
            // what it took, so the last page may be short.
            while (n < veriler.Count)
            {
                // Only the first page carries the header, so its capacity is computed per page and
                // can be lower than the others.
                bool baslikli = sayfalar.Count == 0;
                int kapasite = ListeSayfaSatiri(yuk, baslikli);
                var tablo = veriler.Skip(n).Take(kapasite).ToList();
                sayfalar.Add(new EtiketSayfasi(gen, yuk, [], tablo, baslikli));
                n += tablo.Count;
            }
        }
        else if (t.Yazici == "barkod")
        {
            // Her sayfa bir etiket.
            foreach (var v in veriler)
                sayfalar.Add(new EtiketSayfasi(t.GenislikMm, t.YukseklikMm, [new EtiketHucresi(0, 0, v, false)], null, false));
        }
        else
        {
            var (kol, sat) = SayfaIzgara(t);
            // Kept at one or more so the loop always advances.
            int basina = Math.Max(1, kol * sat);
            int n = 0;
            while (n < veriler.Count)
            {
                var hucreler = new List<EtiketHucresi>();
                // The inner bound stops at the end of the data, so the last page holds only the
                // remaining labels; n still jumps a full page, which ends the loop.
                for (int j = 0; j < basina && n + j < veriler.Count; j++)
                {
                    var (gx, gy) = HucreKonumu(t, kol, j);
                    hucreler.Add(new EtiketHucresi(gx, gy, veriler[n + j], true));
                }
                sayfalar.Add(new EtiketSayfasi(gen, yuk, hucreler, null, false));
                n += basina;
            }
        }
        return new EtiketBasimi(t, sayfalar);
    }

    /// <summary>j. hücrenin sayfa içindeki konumu. <paramref name="kolon"/> dışarıdan verilir ki
    /// <see cref="SayfaIzgara"/> bir kez çağrılsın.</summary>
    public static (double X, double Y) HucreKonumu(EtiketTasarimi t, int kolon, int j)
    {
        ArgumentNullException.ThrowIfNull(t);
        // Cells fill left to right, then top to bottom; kolon must be at least one. With 3
        // columns, cell 7 sits in column 1, row 2, at KenarSolMm + 1 × (width + horizontal gap).
        int ni = j % kolon, si = j / kolon;
        return (t.KenarSolMm + ni * (t.GenislikMm + t.YatayBoslukMm),
                t.KenarUstMm + si * (t.YukseklikMm + t.DikeyBoslukMm));
    }

    /// <summary>"3 sayfa (3×5/sayfa)".</summary>
    public static string SayfaBilgisi(EtiketTasarimi t, int toplamEtiket)
    {
        ArgumentNullException.ThrowIfNull(t);
        // Zero labels gives empty text, and so does a grid with no capacity.
        if (toplamEtiket == 0) return "";
        if (t.Tip == "liste") return "tablo döküm";
        if (t.Yazici == "barkod") return $"{toplamEtiket} etiket tek tek basılır";
        var (kol, sat) = SayfaIzgara(t);
        int basina = kol * sat;
        if (basina <= 0) return "";
        // The page count is a ceiling division: 37 labels at 3×5 = 15 per page gives (37 + 14) /
        // 15 = 3 pages.
        return $"{(toplamEtiket + basina - 1) / basina} sayfa ({kol}×{sat}/sayfa)";
    }

    /// <summary>Türkçe bin ayracı tam sayı — 18.000.</summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Türkçe para biçimi: binlik nokta, ondalık virgül, iki hane. 1.490,00</summary>
    public static string Para(decimal v) => v.ToString("N2", Tr);

    /// <summary>Alanın etiket verisindeki değeri.</summary>
    public static string AlanDegeri(string alan, EtiketVerisi v)
    {
        ArgumentNullException.ThrowIfNull(v);
        // An unknown field name gives an empty string rather than an error. The price appends the
        // lira sign to the Turkish amount, as in 1.490,00 ₺.
        return alan switch
        {
            "urunAdi" => v.UrunAdi,
            "urunKodu" => v.UrunKodu,
            "barkod" => v.Barkod,
            "birim" => v.Birim,
            "kdvOran" => EtiketTasarimi.Sayi(v.KdvOran),
            "fiyat" => Para(v.Fiyat) + " ₺",
            "tarih" => v.Tarih,
            "firma" => v.Firma,
            _ => ""
        };
    }

    /// <summary>Etiket fiyatın iki parçaya ayrılmış hali (1.234 / 56).</summary>
    public static (string Tam, string Kurus) FiyatParcalari(decimal fiyat)
    {
        // The sign is dropped, and the value is rounded to two places away from zero before
        // splitting. So 1234.565 becomes 1234.57 and splits into "1.234" and "57", and -5.5 gives
        // "5" and "50".
        decimal mutlak = Math.Round(Math.Abs(fiyat), 2, MidpointRounding.AwayFromZero);
        decimal tam = decimal.Truncate(mutlak);
        // After rounding, the fraction has at most two decimals, so the cents always fall between
        // 0 and 99; "00" pads them to two digits.
        int kurus = (int)((mutlak - tam) * 100m);
        return (tam.ToString("#,0", Tr), kurus.ToString("00", CultureInfo.InvariantCulture));
    }

    /// <summary>Barkod öğesinin kaynağı: ürün kodu seçilmişse ürün kodu, değilse barkod.</summary>
    public static string BarkodDegeri(BarkodElemani e, EtiketVerisi v)
        => e.Kaynak == "urunKodu" ? v.UrunKodu : v.Barkod;

    /// <summary>Karekodun içeriği: sabit metin, ürün kodu ya da barkod.</summary>
    public static string KarekodDegeri(KarekodElemani e, EtiketVerisi v)
        => e.Kaynak switch { "sabit" => e.Sabit, "urunKodu" => v.UrunKodu, _ => v.Barkod };
}
