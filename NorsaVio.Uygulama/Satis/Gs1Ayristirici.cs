/*
 * Parses raw GS1 barcode text into application identifier values and picks out GTIN, lot, serial,
 * expiry, production date and quantity. Ayristir strips an optional symbology prefix and leading
 * FNC1 separators, then loops over the text. In each pass AiOku reads an identifier whose length
 * depends on its first two digits. The Sabit table then decides whether the value has a fixed
 * length or runs to the next FNC1. Dates are converted by TarihCoz, and GtinVaryantlari turns a
 * found GTIN into lookup keys. Any malformed piece makes the whole parse return null rather than a
 * partial result.
 */
using System.Text.RegularExpressions;

namespace NorsaVio.Uygulama.Satis;

/// <summary> GS1 barkod verisinden cozulen alanlar: GTIN (01), lot (10), seri (21), son kullanma (17),
/// uretim tarihi (11), adet (30); tum AI degerleri ve ham metin ile. </summary>
public sealed record Gs1Verisi(string? Gtin, string? Lot, string? Seri, string? Skt, string? Uretim, int? Adet,
    IReadOnlyDictionary<string, string> Tumu, string Ham);

public static partial class Gs1Ayristirici
{
    /// <summary>
    /// ASCII group separator, which stands for FNC1 between values.
    /// </summary>
    public const char Gs = '\u001D';

    /// <summary> Sabit olculu AI'lerin ilk iki hanesine gore deger uzunlugu. </summary>
    private static readonly Dictionary<string, int> Sabit = new(StringComparer.Ordinal)
    {
        ["00"] = 18, ["01"] = 14, ["02"] = 14, ["03"] = 14, ["04"] = 16, ["11"] = 6, ["12"] = 6, ["13"] = 6,
        ["14"] = 6, ["15"] = 6, ["16"] = 6, ["17"] = 6, ["18"] = 6, ["19"] = 6, ["20"] = 2,
        ["31"] = 6, ["32"] = 6, ["33"] = 6, ["34"] = 6, ["35"] = 6, ["36"] = 6, ["41"] = 13,
    };

    /// <summary> Dort haneli AI'lerin ilk iki hanesi. </summary>
    private static readonly HashSet<string> DortHaneli = ["31", "32", "33", "34", "35", "36", "39", "43", "80", "81", "82"];

    /// <summary> Uc haneli AI'lerin ilk iki hanesi. </summary>
    private static readonly HashSet<string> UcHaneli = ["24", "25", "40", "41", "42"];

    /// <summary> Barkod okuyucunun sembol oneki (<c>]d2</c>, <c>]C1</c>, <c>]e0</c>, <c>]Q3</c>). </summary>
    [GeneratedRegex("^\\](d2|C1|e0|Q3)", RegexOptions.IgnoreCase)]
    private static partial Regex SembolOneki();

    /// <summary> Ham barkod metnini (AI)deger dizisi olarak cozer. Sembol oneki ya da FNC1 ayraci olmayan
    /// metin en az iki AI tasimiyorsa GS1 sayilmaz; cozulemeyen metin icin null doner. </summary>
    public static Gs1Verisi? Ayristir(string? ham, DateTime? bugun = null)
    {
        if (string.IsNullOrEmpty(ham)) return null;
        var metin = ham;
        var sembol = false;
        // A matched three-character prefix such as ]d2 is cut off and marks the text as GS1 even
        // when only one AI follows.
        if (SembolOneki().IsMatch(metin)) { metin = metin[3..]; sembol = true; }
        // Separator presence is recorded before trimming, because any FNC1 also counts as proof of
        // GS1 content.
        var ayrac = metin.Contains(Gs, StringComparison.Ordinal);
        metin = metin.TrimStart(Gs); // bas FNC1
        if (metin.Length == 0) return null;
        var tumu = new Dictionary<string, string>(StringComparer.Ordinal);
        var i = 0;
        while (i < metin.Length)
        {
            var ai = AiOku(metin, i);
            if (ai is null) return null;
            i += ai.Length;
            string deger;
            // Lookup uses only the first two digits of an AI that is two to four digits long. For
            // example, 3103 takes six digits, 01 takes fourteen and 410 takes thirteen.
            if (Sabit.TryGetValue(ai[..2], out var olcu) && ai.Length <= 4)
            {
                // A fixed value shorter than its table length fails the whole parse, for example
                // 01 followed by only 13 digits.
                if (metin.Length - i < olcu) return null;
                deger = metin.Substring(i, olcu);
                i += olcu;
                if (i < metin.Length && metin[i] == Gs) i++; // sabit olculu degerden sonra gelen FNC1 atlanir
            }
            else
            {
                // A variable value runs to the next FNC1 or to the end of the text, and the
                // separator itself is skipped.
                var son = metin.IndexOf(Gs, i);
                deger = son == -1 ? metin[i..] : metin[i..son];
                i = son == -1 ? metin.Length : son + 1;
            }
            // An empty value, such as a variable AI directly followed by a separator, rejects the
            // text.
            if (deger.Length == 0) return null;
            // A repeated AI keeps its last value.
            tumu[ai] = deger;
        }
        if (tumu.Count == 0) return null;
        // Text with no prefix and no separator needs at least two AIs, so a lone number that
        // merely starts like an AI is not taken as GS1.
        if (!sembol && !ayrac && tumu.Count < 2) return null;
        // NumberStyles.None rejects signs and spaces, and a value too large for int also leaves
        // Adet null. The raw value still stays in Tumu.
        int? adet = tumu.TryGetValue("30", out var a) && int.TryParse(a, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var sayi) ? sayi : null;
        // A date that TarihCoz rejects becomes null in Skt or Uretim but stays in Tumu as raw
        // digits. Ham keeps the original text with its prefix.
        return new Gs1Verisi(tumu.GetValueOrDefault("01"), tumu.GetValueOrDefault("10"),
            tumu.GetValueOrDefault("21"), tumu.TryGetValue("17", out var s) ? TarihCoz(s, bugun) : null,
            tumu.TryGetValue("11", out var u) ? TarihCoz(u, bugun) : null, adet, tumu, ham);
    }

    /// <summary> Arama adaylari: GTIN'in kendisi ve bastaki sifirlari tek tek atilmis halleri (8 haneye kadar). </summary>
    public static IReadOnlyList<string> GtinVaryantlari(string gtin)
    {
        ArgumentNullException.ThrowIfNull(gtin);
        var liste = new List<string> { gtin };
        var tam = gtin;
        // For example, 00012345678905 also yields 0012345678905, 012345678905 and 12345678905.
        // Stripping stops at eight characters or at the first non-zero digit.
        while (tam.Length > 8 && tam.StartsWith('0')) { tam = tam[1..]; liste.Add(tam); }
        return liste;
    }

    /// <summary> <paramref name="i"/> konumundaki AI'yi okur; ilk iki haneye gore AI iki, uc ya da dort
    /// hanelidir. Rakam olmayan ya da eksik AI icin null doner. </summary>
    private static string? AiOku(string s, int i)
    {
        // Fewer than two remaining characters means a truncated AI.
        if (s.Length - i < 2) return null;
        var iki = s.Substring(i, 2);
        if (!Rakam(iki)) return null;
        if (DortHaneli.Contains(iki))
        {
            if (s.Length - i < 4) return null;
            var dort = s.Substring(i, 4);
            return Rakam(dort) ? dort : null;
        }
        if (UcHaneli.Contains(iki))
        {
            if (s.Length - i < 3) return null;
            var uc = s.Substring(i, 3);
            return Rakam(uc) ? uc : null;
        }
        // Every other two-digit prefix is taken as a complete two-digit AI.
        return iki;
    }

    private static bool Rakam(string s) => s.All(char.IsAsciiDigit);

    /// <summary> GS1 <c>YYMMDD</c> tarihini <c>yyyy-MM-dd</c> olarak cozer: yil, bugunun yilina en yakin
    /// 100 yillik pencereden secilir; gun 00 = ayin son gunu; gecersiz ay/gun icin null. bugun null iken
    /// DateTime.Today kullanilir. </summary>
    internal static string? TarihCoz(string yymmdd, DateTime? bugun = null)
    {
        if (yymmdd.Length != 6 || !Rakam(yymmdd)) return null;
        var yy = int.Parse(yymmdd[..2], System.Globalization.CultureInfo.InvariantCulture);
        var ay = int.Parse(yymmdd.Substring(2, 2), System.Globalization.CultureInfo.InvariantCulture);
        var gun = int.Parse(yymmdd.Substring(4, 2), System.Globalization.CultureInfo.InvariantCulture);
        if (ay is < 1 or > 12) return null;
        var simdiki = (bugun ?? DateTime.Today).Year;
        // Example: in 2025, yy 99 gives 2099, which is more than 50 years ahead, so the year
        // becomes 1999. yy 30 stays 2030.
        var yil = simdiki / 100 * 100 + yy;
        if (yil - simdiki > 50) yil -= 100;
        else if (simdiki - yil > 50) yil += 100;
        // Day 00 means the last day of the month, so 240200 read in 2025 gives 2024-02-29.
        if (gun == 0) gun = DateTime.DaysInMonth(yil, ay);
        else if (gun > DateTime.DaysInMonth(yil, ay)) return null;
        return $"{yil:D4}-{ay:D2}-{gun:D2}";
    }
}
