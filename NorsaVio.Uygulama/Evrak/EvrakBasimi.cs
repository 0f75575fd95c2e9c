/*
 * Produces the printable data for a sales document. Ornek builds a fixed sample with company and
 * customer fields and eight line items, computing each line's amount and tax and the running
 * totals. It then formats every value as text through Sayi2 and Para, and writes the grand total
 * in words with TutarYaziyla. All values are stored as strings in ordinal-keyed dictionaries, so a
 * layout reads fields and item columns by exact key. The remaining records carry each page's item
 * slice, the vertical positions of its printed sections, and the complete print job that joins
 * layout, data and pages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NorsaVio.Uygulama.Evrak;

/// <summary>Evrak basımının veri tarafı: düzen tasarımıyla eşleyen alan değerleri ve kalem tablosu.</summary>
/// <param name="Alanlar">Alan adı → değer eşlemesi.</param>
/// <param name="Kalemler">Kalem satirlari (her biri sütun kimliği → değer eşlemesi).</param>
public sealed record EvrakVerisi(
    IReadOnlyDictionary<string, string> Alanlar,
    IReadOnlyList<IReadOnlyDictionary<string, string>> Kalemler)
{
    /// <summary>Örnek/önizleme evrak verisi üretir (<paramref name="tip"/>: EvrakSabitleri.TB* sabitlerinden biri).</summary>
    public static EvrakVerisi Ornek(string tip)
    {
        // (ad, kod, miktar, fiyat, kdv%)
        var urunler = new (string ad, string kod, decimal miktar, decimal fiyat, int kdv)[]
        {
            ("Portakal Suyu 1L", "URN-001", 5, 108.25m, 20),
            ("Elma Suyu 1L", "URN-002", 12, 33.25m, 20),
            ("Sütlü Çikolata 80g", "URN-003", 24, 37.92m, 10),
            ("Tam Yağlı Süt 1L", "URN-004", 6, 42.5m, 1),
            ("Beyaz Peynir 500g", "URN-005", 3, 189.9m, 1),
            ("Zeytinyağı 1L", "URN-006", 2, 419.0m, 20),
            ("Makarna 500g", "URN-007", 18, 24.75m, 1),
            ("Pirinç 1kg", "URN-008", 4, 96.4m, 1)
        };
        // Totals accumulate unrounded decimal values; rounding to two places happens only when a
        // value is formatted.
        decimal toplam = 0, kdvToplam = 0;
        var kalemler = new List<IReadOnlyDictionary<string, string>>();
        for (int i = 0; i < urunler.Length; i++)
        {
            var u = urunler[i];
            decimal tutar = u.miktar * u.fiyat;       // iskontosuz satır tutarı
            // For the first item, tutar is 5 × 108.25 = 541.25, and at 20% kdv = 541.25 × 20 / 100
            // = 108.25, so tutarKdvli shows "649,50".
            decimal kdv = tutar * u.kdv / 100m;
            toplam += tutar;
            kdvToplam += kdv;
            // The ordinal comparer means column ids must match the layout's keys exactly,
            // including case; sira is 1-based while i stays 0-based.
            kalemler.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["sira"] = (i + 1).ToString(CultureInfo.InvariantCulture),
                ["kod"] = u.kod,
                ["barkod"] = "869000000001" + i.ToString(CultureInfo.InvariantCulture),
                ["ad"] = u.ad,
                ["miktar"] = Sayi2(u.miktar),
                ["birim"] = "Adet",
                ["birimFiyat"] = Sayi2(u.fiyat),
                ["iskonto"] = "—",
                ["kdvOran"] = u.kdv.ToString(CultureInfo.InvariantCulture),
                ["kdvTutar"] = Sayi2(kdv),
                ["tutar"] = Sayi2(tutar),
                ["tutarKdvli"] = Sayi2(tutar + kdv)
            });
        }
        // The grand total is net plus tax and feeds genelToplam, the written-out amount, and
        // kalan, which subtracts a fixed paid amount of 1000.
        decimal genel = toplam + kdvToplam;
        // Keys are grouped by section: company, customer, totals and shipping. The iskonto field
        // is fixed at zero because line amounts are computed without discount.
        var alanlar = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            // Firma
            ["firmaAdi"] = "Örnek Yazılım Demo Ltd.",
            ["belgeAdi"] = EvrakSabitleri.BelgeAdi(tip),
            ["belgeNo"] = "FT-2026-0042",
            ["tarih"] = "24.07.2026",
            ["vade"] = "31.08.2026",
            // Cari
            ["cariUnvan"] = "Yıldız Market Ltd. Şti.",
            ["cariVkn"] = "1234567890",
            ["cariVergiDairesi"] = "Kadıköy",
            ["cariAdres"] = "Atatürk Cad. No:45 Kadıköy / İstanbul",
            ["cariTel"] = "0216 555 44 33",
            ["cariEposta"] = "muhasebe@market.example",
            ["belgeNotu"] = "Teslimat hafta içi 09:00-17:00 arasında yapılır.",
            // Toplamlar
            ["araToplam"] = Para(toplam),
            ["iskonto"] = Para(0m),
            ["kdv"] = Para(kdvToplam),
            ["genelToplam"] = Para(genel),
            ["genelToplamYaziyla"] = TutarYaziyla(genel),
            ["odenen"] = Para(1000m),
            ["kalan"] = Para(genel - 1000m),
            // Lojistik (sevkiyat)
            ["plaka"] = "34 ABC 123",
            ["sofor"] = "Mehmet Kaya",
            ["sevkAdresi"] = "Depo: Ankara Yolu 12. km No:8 Gebze / Kocaeli",
            ["sayfa"] = ""
        };
        return new EvrakVerisi(alanlar, kalemler);
    }

    // ----- basım yardımcıları -----

    /// <summary>Tutarı kuruşa yuvarlayıp binlik nokta + ondalık virgülle gösterir: 1234,5 → "1.234,50".</summary>
    public static string Sayi2(decimal v)
        => decimal.Round(v, 2, MidpointRounding.AwayFromZero).ToString("N2", Tr);

    /// <summary>Sayıyı 2 ondalıklı para gösterimine çevirip " ₺" ekler.</summary>
    public static string Para(decimal v) => Sayi2(v) + " ₺";

    /// <summary>
    /// A static read-only culture instance is shared by every formatting call.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
    /// <summary>
    /// Index 0 is empty in each table, so zero digits and empty groups add no text. Birler and
    /// Onlar are indexed by a single digit 0–9, and Gruplar by the thousand-group position.
    /// </summary>
    private static readonly string[] Birler = {"", "Bir", "İki", "Üç", "Dört", "Beş", "Altı", "Yedi", "Sekiz", "Dokuz"};
    private static readonly string[] Onlar = {"", "On", "Yirmi", "Otuz", "Kırk", "Elli", "Altmış", "Yetmiş", "Seksen", "Doksan"};
    private static readonly string[] Gruplar = {"", "Bin", "Milyon", "Milyar"};

    /// <summary>
    /// Writes one group of 0–999 as concatenated Turkish words; callers pass n % 1000 or a kuruş
    /// value of 0–99.
    /// </summary>
    private static string UcBasamak(long n)
    {
        string s = "";
        long y = n / 100;
        // A hundreds digit of 1 gives plain "Yüz" and larger digits prefix the count, so 100 →
        // "Yüz" and 300 → "ÜçYüz".
        if (y > 0) s += (y > 1 ? Birler[y] : "") + "Yüz";
        long k = n % 100;
        // Tens and units index the tables directly: 45 → "KırkBeş" and 40 → "Kırk".
        return s + Onlar[k / 10] + Birler[k % 10];
    }

    /// <summary>Tutarı Türkçe yazıyla üretir (ör. 1023,50 → "BinYirmiÜç TL Elli Kr").</summary>
    public static string TutarYaziyla(decimal tutar)
    {
        // Rounding first keeps kuruş an exact whole number and turns a tiny negative such as
        // -0.004 into zero before the sign test.
        tutar = decimal.Round(tutar, 2, MidpointRounding.AwayFromZero);
        bool eksi = tutar < 0;
        tutar = Math.Abs(tutar);
        // The whole lira and the kuruş are split here: 12.05 gives tl 12 and kr 5, written "Onİki
        // TL Beş Kr".
        decimal tl = decimal.Truncate(tutar);
        long kr = (long)((tutar - tl) * 100);
        string s = "";
        decimal n = tl;
        // Each pass takes the lowest three digits and prepends their words, since groups are read
        // from the units upward. The division sits in the iterator, so a skipped zero group still
        // advances, and at most four groups are read. For 2,100,000, group 0 is skipped, group 1
        // gives "YüzBin", and group 2 yields "İkiMilyonYüzBin".
        for (int g = 0; n > 0 && g < Gruplar.Length; n = decimal.Truncate(n / 1000), g++)
        {
            long grup = (long)(n % 1000);
            // A zero group adds nothing, not even its group word. Only the thousands group drops a
            // leading one, so 1000 → "Bin" but 1,000,000 → "BirMilyon".
            if (grup == 0) continue;
            // 1 bin → "Bin" (bir atlanır); diğer gruplarda "Bir" yazılır
            string ustu = g == 1 && grup == 1 ? "" : UcBasamak(grup);
            s = ustu + Gruplar[g] + s;
        }
        // With no whole part, 0.50 gives "Sıfır TL Elli Kr".
        if (s.Length == 0) s = "Sıfır";
        s += " TL";
        // Kuruş values 1–99 reuse UcBasamak, and zero kuruş adds no Kr part.
        if (kr > 0) s += " " + UcBasamak(kr) + " Kr";
        // The sign is applied last, as a prefix to the whole phrase.
        return (eksi ? "Eksi " : "") + s;
    }
}

/// <summary>Bir sayfa için kalem dilimi ve hangi bölümlerin (üst alan / alt toplam-dipnot) basılacağı.</summary>
/// <param name="KalemBaslangic">İlk kalem dizini.</param>
/// <param name="KalemAdet">Bu sayfada basılacak kalem adedi.</param>
/// <param name="BaslikVar">Üst alan bu sayfada basılacak mı.</param>
/// <param name="KuyrukVar">Alt toplam/dipnot basılacak mı.</param>
public sealed record EvrakSayfaPlani(int KalemBaslangic, int KalemAdet, bool BaslikVar, bool KuyrukVar);

/// <summary>Sayfalamadan sonra tek bir sayfanın basım planı (dikey konumlarla); null = o bölüm YOK.</summary>
/// <param name="No">1 tabanlı sayfa no.</param>
/// <param name="Toplam">Toplam sayfa sayısı.</param>
/// <param name="Plan">Bu sayfanın kalem/bölüm planı.</param>
/// <param name="BaslikY">Üst alanın Y'si (null = üst alan yok).</param>
/// <param name="TabloBaslikY">Tablo başlığının Y'si (null = yok).</param>
/// <param name="Satirlar">Kalem satırları: (kalem dizini, Y).</param>
/// <param name="ToplamY">Alt toplamın Y'si (null = yok).</param>
/// <param name="DipnotY">Dipnotun Y'si (null = yok).</param>
public sealed record EvrakSayfasi(
    int No, int Toplam, EvrakSayfaPlani Plan,
    double? BaslikY, double? TabloBaslikY, IReadOnlyList<(int KalemIndex, double Y)> Satirlar,
    double? ToplamY, double? DipnotY)
{
    /// <summary>"Sayfa N / M" gösterimi.</summary>
    public string SayfaMetni => $"Sayfa {No} / {Toplam}";
}

/// <summary>Bir basımın tam gövdesi: düzen tasarımı, alan/kalem verisi, sayfalar ve pencere/belge başlığı.</summary>
/// <param name="Tasarim">Düzen tasarımı.</param>
/// <param name="Veri">Alan ve kalem değerleri.</param>
/// <param name="Sayfalar">Sayfa dilimleri.</param>
/// <param name="Baslik">Pencere/belge başlığı.</param>
public sealed record EvrakBasimi(
    EvrakTasarimi Tasarim, EvrakVerisi Veri, IReadOnlyList<EvrakSayfasi> Sayfalar, string Baslik)
{
    /// <summary>Toplam sayfa sayısı.</summary>
    public int SayfaSayisi => Sayfalar.Count;
}
