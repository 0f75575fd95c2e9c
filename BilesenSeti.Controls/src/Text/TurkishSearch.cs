/*
 * Search matching passes both texts through Normalize and then compares them ordinally, so the
 * final comparison does not depend on the current culture.
 */
using System;
using System.Globalization;

namespace BilesenSeti.Controls.Text
{
    public static partial class TurkishSearch
    {
        private static readonly CultureInfo Turkish = CultureInfo.GetCultureInfo("tr-TR");

        public static bool Contains(string? target, string? query)
        {
            // If the normalized query is empty, ordinal Contains returns true for every target.
            return Normalize(target).Contains(Normalize(query), StringComparison.Ordinal);
        }

        public static bool StartsWith(string? target, string? query)
        {
            return Normalize(target).StartsWith(Normalize(query), StringComparison.Ordinal);
        }

        public static bool AreEqual(string? a, string? b)
        {
            return string.Equals(Normalize(a), Normalize(b), StringComparison.Ordinal);
        }
    }
}
