/*
 * Provides the ordering used to sort grid values. SortKeyComparer orders normalized keys and falls
 * back to NaturalStringComparer for text and for keys of different types. NaturalStringComparer
 * walks both strings in step. It compares runs of digits by numeric size and compares every other
 * character one at a time with Turkish culture rules.
 */
using System.Globalization;

namespace BilesenSeti.DataGrid.Data;

/// <summary>
/// Türkçe doğal sırada karşılaştırma: "2", "10"dan önce gelir.
/// </summary>
public sealed class NaturalStringComparer : IComparer<string>
{
    public static readonly NaturalStringComparer Instance = new();
    private static readonly CompareInfo Locale =
        CultureInfo.GetCultureInfo("tr-TR").CompareInfo;

    public int Compare(string? x, string? y)
    {
        // A null string sorts before any non-null string.
        if (x is null || y is null) return string.CompareOrdinal(x, y);
        var index = 0;
        var other = 0;
        while (index < x.Length && other < y.Length)
        {
            if (char.IsDigit(x[index]) && char.IsDigit(y[other]))
            {
                var start = index;
                var otherStart = other;
                while (index < x.Length && char.IsDigit(x[index])) index++;
                while (other < y.Length && char.IsDigit(y[other])) other++;
                // Uzun sayılarda System.Numerics.BigInteger'a dönüştürmek hem gereksiz, hem yük.
                var left = x[start..index].TrimStart('0');
                var right = y[otherStart..other].TrimStart('0');
                // Leading zeros are dropped, and a longer digit run means a larger number, so "10"
                // sorts after "9" without parsing.
                if (left.Length != right.Length) return left.Length.CompareTo(right.Length);
                var numeric = string.CompareOrdinal(left, right);
                if (numeric != 0) return numeric;
                // Equal numbers move past both runs, so zero-padded and plain numbers tie: "a07"
                // and "a7" compare as 0.
                continue;
            }
            // Each non-digit is compared as a single char using tr-TR rules.
            var compared = Locale.Compare(x, index, 1, y, other, 1);
            if (compared != 0) return compared;
            index++;
            other++;
        }
        // When one string runs out, the string with characters left sorts after it, so "ab" comes
        // before "ab1".
        return (x.Length - index).CompareTo(y.Length - other);
    }
}

/// <summary>Aynı sütundaki değerlerin sıralama anahtarını normalleştirir ve karşılaştırır.</summary>
public sealed class SortKeyComparer : IComparer<IComparable?>
{
    public static readonly SortKeyComparer Instance = new();

    /// <summary>Değeri karşılaştırılabilir bir anahtara çevirir.</summary>
    public static IComparable? Normalize(object? value) => value switch
    {
        null => null,
        string s => s,
        decimal or int or long or short or byte or sbyte or uint or ulong or ushort or double or float
            => NumberParsing.ToDecimal(value),
        DateOnly d => d.ToDateTime(TimeOnly.MinValue),
        DateTimeOffset o => o.DateTime,
        IComparable c => c,
        _ => value.ToString(),
    };

    public int Compare(IComparable? x, IComparable? y)
    {
        if (ReferenceEquals(x, y)) return 0;
        // Null keys sort first.
        if (x is null || y is null) return x is null ? -1 : 1;
        if (x is string a && y is string b) return NaturalStringComparer.Instance.Compare(a, b);
        // Keys of the same type use their own CompareTo. Mixed types are compared naturally as
        // invariant strings, so decimal 5 sorts before "5a".
        if (x.GetType() == y.GetType()) return x.CompareTo(y);
        return NaturalStringComparer.Instance.Compare(
            Convert.ToString(x, CultureInfo.InvariantCulture),
            Convert.ToString(y, CultureInfo.InvariantCulture));
    }
}
