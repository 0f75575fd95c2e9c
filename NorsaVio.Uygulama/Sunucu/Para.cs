/*
 * Converts money text to and from decimal using the invariant culture.
 */
using System.Globalization;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Parasal tutarlar metin olarak gider/döner ("1234.56" biçiminde, kültürden bağımsız);
/// double yuvarlama farkı olmasın diye decimal kullanılır.
/// </summary>
public static class Para
{
    public static decimal Oku(string ham)
    {
        // Null or blank input reads as zero; OkuIsteğeBagli returns null for it instead.
        if (string.IsNullOrWhiteSpace(ham)) return 0m;
        // NumberStyles.Number accepts group commas and a leading sign, so "1,234.56" reads as
        // 1234.56 and "1234,56" reads as 123456.
        if (decimal.TryParse(ham, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d))
            return d;
        throw new FormatException($"Parasal değer çözülemedi: '{ham}' (beklenen biçim: 1234.56)");
    }

    public static string Yaz(decimal deger) => deger.ToString(CultureInfo.InvariantCulture);

    /// <summary>İsteğe bağlı alan: boş ise null.</summary>
    public static decimal? OkuIsteğeBagli(string ham)
    {
        if (string.IsNullOrWhiteSpace(ham)) return null;
        return Oku(ham);
    }
}
