/*
 * Numeric codes for the four electronic document types, their display names, and a check that
 * normalizes a document series prefix or rejects it.
 */
using System.Globalization;
using System.Linq;

namespace NorsaVio.Uygulama.Ayarlar;

/// <summary>E-belge türleri.</summary>
public static class EBelgeTuru
{
    public const int EFatura = 1;
    public const int EArsiv = 2;
    public const int EIrsaliye = 3;
    public const int EMustahsil = 4;

    public static readonly IReadOnlyList<int> Hepsi = [EFatura, EArsiv, EIrsaliye, EMustahsil];

    /// <summary>
    /// Unknown codes are shown as invariant digits, e.g. 7 gives "7".
    /// </summary>
    public static string Ad(int tur) => tur switch
    {
        EFatura => "e-Fatura",
        EArsiv => "e-Arşiv",
        EIrsaliye => "e-İrsaliye",
        EMustahsil => "e-Müstahsil",
        _ => tur.ToString(CultureInfo.InvariantCulture),
    };

    /// <summary>Seri öneki üç harf/rakam olmalı.</summary>
    public static string Onek(string onek)
    {
        // Trimming and upper-casing come before the check, so " ab1 " becomes "AB1". Null counts
        // as empty and is rejected. Only ASCII letters and digits pass.
        var temizlenmis = (onek ?? "").Trim().ToUpperInvariant();
        if (temizlenmis.Length != 3
            || !temizlenmis.All(ch => char.IsAsciiLetterOrDigit(ch)))
            throw new ArgumentException($"Seri öneki üç harf/rakam olmalı ('{onek}').");
        return temizlenmis;
    }
}
