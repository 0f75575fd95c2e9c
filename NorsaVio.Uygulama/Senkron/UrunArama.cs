/*
 * Filters products for the sales screen search. Inactive products are dropped and the text is
 * split on spaces. A product passes only when every word appears, case-insensitively under Turkish
 * rules, in its name, code, barcode or brand. Products whose barcode or code equals the whole
 * trimmed text move to the top, and the list is capped. TamEslesen applies the same exact-match
 * rule to pick one product.
 */
using System.Globalization;

namespace NorsaVio.Uygulama.Senkron;

/// <summary>
/// Satış ekranı ürün araması: pasifler hariç, boş arama = tüm aktifler;
/// dolu aramada her kelime ad, kod, barkod ya da markada geçmelidir.
/// Tam kod/barkod eşleşmesi üstte sıralanır.
/// </summary>
public static class UrunArama
{
    /// <summary>En fazla dönen satır.</summary>
    public const int EnFazla = 200;

    /// <summary>Arama metnini boşluklara göre kelimelere ayırıp uygun olanları süzer.</summary>
    /// <param name="urunler">Yerel ürün deposu.</param>
    /// <param name="metin">Arama metni.</param>
    /// <param name="enFazla">En fazla döndürülecek eşleşme sayısı.</param>
    public static IReadOnlyList<UrunOzeti> Suz(
        IEnumerable<UrunOzeti> urunler, string metin, int enFazla = EnFazla)
    {
        ArgumentNullException.ThrowIfNull(urunler);

        var aktifler = urunler.Where(u => u.Aktif);
        string[] kelimeler = (metin ?? "")
            .Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // Null, empty or all-space text gives no words, so the first enFazla active products come
        // back in source order, unfiltered.
        if (kelimeler.Length == 0)
        {
            return aktifler.Take(enFazla).ToList();
        }

        // The exact-match check uses the whole trimmed text, not single words: " 8690 " can rank a
        // product with barcode "8690" first, while "8690 x" never matches exactly.
        string ham = (metin ?? "").Trim();
        return aktifler
            .Where(u => kelimeler.All(k => Icerir(u, k)))
            .OrderByDescending(u => TamEslesir(u, ham))
            .Take(enFazla)
            .ToList();
    }

    /// <summary>
    /// Enter'da akıllı seçim için: metnin barkod/kod'la birebir tuttuğu ilk aktif
    /// ürün (yoksa null) — kelime araması yoktur; ham metin trim'lenir.
    /// </summary>
    public static UrunOzeti? TamEslesen(
        IEnumerable<UrunOzeti> urunler, string metin)
    {
        ArgumentNullException.ThrowIfNull(urunler);

        string ham = (metin ?? "").Trim();
        return ham.Length == 0 ? null
            : urunler.FirstOrDefault(u => u.Aktif && TamEslesir(u, ham));
    }

    /// <summary>
    /// The barcode must match ordinally, so case counts. The code is compared ignoring case under
    /// Turkish rules, where "i" pairs with "İ" and "ı" with "I".
    /// </summary>
    private static bool TamEslesir(UrunOzeti u, string ham) =>
        (u.Barkod.Length > 0 && string.Equals(u.Barkod, ham, StringComparison.Ordinal))
        || Tr.Compare(u.Kod, ham, CompareOptions.IgnoreCase) == 0;

    private static bool Icerir(UrunOzeti u, string kelime) =>
        Var(u.Ad, kelime) || Var(u.Kod, kelime) || Var(u.Barkod, kelime) || Var(u.Marka, kelime);

    private static bool Var(string alan, string kelime) =>
        alan.Length > 0 && Tr.IndexOf(alan, kelime, CompareOptions.IgnoreCase) >= 0;

    private static readonly CompareInfo Tr = CultureInfo.GetCultureInfo("tr-TR").CompareInfo;
}
