/*
 * The rest of TextSearch: Normalize, the form every grid search, filter and value match compares.
 * It lower-cases with the tr-TR rules, folds the Turkish letters to their plain Latin forms, drops
 * every other accent and trims, so "  HAYIR " and "hayir" normalize alike.
 */
using System.Globalization;
using System.Text;

namespace BilesenSeti.DataGrid.Data;

public static partial class TextSearch
{
    /// <summary>Karşılaştırmaya hazır metin; <c>null</c> boş metin olur.</summary>
    public static string Normalize(string? text)
    {
        if (string.IsNullOrEmpty(text)) return string.Empty;
        var lower = text.ToLower(Culture).Normalize(NormalizationForm.FormD);
        var result = new StringBuilder(lower.Length);
        foreach (var c in lower)
        {
            if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark) continue;
            result.Append(c == 'ı' ? 'i' : c);
        }
        return result.ToString().Trim();
    }
}
