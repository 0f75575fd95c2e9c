/*
 * Reads amounts the way people type them at a Turkish till: "1.234,56", "1234,56", "12.5",
 * "₺ 1.500" or "1500 TL". Currency marks and spaces are ignored. When both separators occur the
 * last one is the decimal separator; a lone comma is always decimal; a lone dot is decimal unless
 * it is followed by exactly three digits or occurs more than once, when it groups thousands
 * ("1.500" is 1500, "1.5" is 1.5). Text with no digits, or with anything else in it, gives null.
 */
using System.Globalization;

namespace BilesenSeti.Controls;

/// <summary>Para tutarı metnini okur.</summary>
public static class MoneyParsing
{
    public static decimal? Parse(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return null;

        var raw = text.Replace("₺", "", StringComparison.Ordinal)
            .Replace("TL", "", StringComparison.OrdinalIgnoreCase)
            .Replace(" ", "", StringComparison.Ordinal)
            .Replace("\u00A0", "", StringComparison.Ordinal)
            .Trim();
        if (raw.Length == 0 || !raw.Any(char.IsDigit))
            return null;

        int lastComma = raw.LastIndexOf(',');
        int lastDot = raw.LastIndexOf('.');
        string normal;
        if (lastComma >= 0 && lastDot >= 0)
        {
            // The later separator is the decimal one; the other only groups.
            normal = lastComma > lastDot
                ? raw.Replace(".", "", StringComparison.Ordinal).Replace(',', '.')
                : raw.Replace(",", "", StringComparison.Ordinal);
        }
        else if (lastComma >= 0)
        {
            normal = raw.Replace(',', '.');
        }
        else if (lastDot >= 0 && (raw.IndexOf('.') != lastDot || raw.Length - lastDot - 1 == 3))
        {
            normal = raw.Replace(".", "", StringComparison.Ordinal);
        }
        else
        {
            normal = raw;
        }

        return decimal.TryParse(normal, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
            CultureInfo.InvariantCulture, out var value) ? value : null;
    }
}
