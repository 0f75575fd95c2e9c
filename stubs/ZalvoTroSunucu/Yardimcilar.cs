/*
 * Small shared pieces of the services: money text as the contract carries it (invariant "1234.56",
 * decimal arithmetic), page cutting for the paged list calls, and the Turkish-aware text search the
 * list filters use.
 */
using System.Globalization;

namespace ZalvoTroSunucu;

public static class Tutar
{
    /// <summary>Boş metin sıfırdır; çözülemeyen metinde null.</summary>
    public static decimal? Oku(string? ham) =>
        string.IsNullOrWhiteSpace(ham) ? 0m
        : decimal.TryParse(ham, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : null;

    public static string Yaz(decimal deger) =>
        Math.Round(deger, 2, MidpointRounding.AwayFromZero).ToString("0.00", CultureInfo.InvariantCulture);
}

public static class Sayfa
{
    /// <summary>Varsayılan ve en büyük sayfa boyu.</summary>
    public const int Varsayilan = 100, EnBuyuk = 1000;

    /// <summary>1'den sayılan sayfayı keser; 1'den küçük sayfa 1, boyu 0 ya da altı varsayılandır.</summary>
    public static List<T> Al<T>(IEnumerable<T> liste, int sayfa, int boy)
    {
        boy = boy <= 0 ? Varsayilan : Math.Min(boy, EnBuyuk);
        return liste.Skip((Math.Max(sayfa, 1) - 1) * boy).Take(boy).ToList();
    }
}

public static class Metin
{
    private static readonly CompareInfo Tr = CultureInfo.GetCultureInfo("tr-TR").CompareInfo;

    /// <summary>Aranan boşsa her şey tutar; değilse alanlardan biri onu büyük/küçük harf gözetmeden içermeli.</summary>
    public static bool Icerir(string? aranan, params string?[] alanlar) =>
        string.IsNullOrWhiteSpace(aranan)
        || alanlar.Any(a => a is not null && Tr.IndexOf(a, aranan.Trim(), CompareOptions.IgnoreCase) >= 0);
}
