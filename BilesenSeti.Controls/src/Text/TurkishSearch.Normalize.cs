/*
 * The normal form search compares: lower case by Turkish rules (so I gives ı and İ gives i), the
 * Turkish letters folded to their plain Latin ones (ç→c, ğ→g, ı→i, ö→o, ş→s, ü→u), any other
 * accent dropped, runs of white space made one space and the ends trimmed. "  İSTANBUL  Şube"
 * and "istanbul sube" have the same form. Null gives the empty string.
 */
using System.Globalization;
using System.Text;

namespace BilesenSeti.Controls.Text
{
    public static partial class TurkishSearch
    {
        public static string Normalize(string? text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            var lower = text.ToLower(Turkish).Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder(lower.Length);
            bool space = false;
            foreach (char c in lower)
            {
                if (char.IsWhiteSpace(c))
                {
                    space = sb.Length > 0;
                    continue;
                }
                // Combining marks (the cedilla of ç, the dot of İ, ...) are dropped.
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                    continue;
                if (space)
                {
                    sb.Append(' ');
                    space = false;
                }
                sb.Append(c == 'ı' ? 'i' : c);
            }
            return sb.ToString();
        }
    }
}
