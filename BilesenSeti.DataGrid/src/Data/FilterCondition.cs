/*
 * Holds one user filter condition and decides whether a grid row passes it. Matches finds the
 * column by name and reads the raw cell value. It branches first on the operator, then on the
 * column kind, and runs a numeric, date, yes/no or text comparison; a cell that doesn't fit its
 * kind falls back to its formatted text. Filter text is read with the fixed tr-TR culture, with
 * dates falling back to invariant culture. Error returns localized text when the column's kind
 * cannot read the value.
 */
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid.Columns;
using System.Globalization;

namespace BilesenSeti.DataGrid.Data;

/// <summary>Tek bir filtre koşulu; <see cref="FilterNode"/>un yaprak düğümü, bir grubun içinde de görünür.</summary>
public sealed class FilterCondition : FilterNode
{
    /// <summary><b>Kültür tr-TR olarak sabit.</b> Sayı ve tarih değerleri arayüz dilinden bağımsız olarak bu kültürle okunur.</summary>
    private static readonly CultureInfo Culture = CultureInfo.GetCultureInfo("tr-TR");
    /// <summary>Kolon adı (<see cref="GridColumn.Name"/>).</summary>
    public string Column { get; set; } = string.Empty;
    public FilterOperator Operator { get; set; } = FilterOperator.Contains;
    /// <summary>Karşılaştırma değeri (<see cref="FilterOperator.IsEmpty"/> gibi işlemcilerde yok sayılır).</summary>
    public string Value { get; set; } = string.Empty;
    /// <summary>Değer kolonun tipine göre okunabiliyorsa true; bilinmeyen kolon geçerli sayılır.</summary>
    public bool IsValid(System.Collections.Generic.IReadOnlyList<GridColumn> columns) => Error(columns) is null;

    /// <summary>Değer kolonun tipine göre okunamıyorsa kullanıcıya gösterilecek hata metni, aksi halde null.
    /// <see cref="IsValid"/> bundan gider.</summary>
    public string? Error(System.Collections.Generic.IReadOnlyList<GridColumn> columns)
    {
        // A blank value or an emptiness operator needs nothing parsed, so there is nothing to
        // report; Matches likewise lets every row through when Value is blank.
        if (string.IsNullOrEmpty(Value) || Operator is FilterOperator.IsEmpty or FilterOperator.IsNotEmpty) return null;
        // Columns are looked up by exact, case-sensitive name, and the first match wins if names
        // repeat; an unknown name makes the condition count as valid.
        var column = columns.FirstOrDefault(c => c.Name == Column);
        if (column is null) return null;

        return column.Kind switch
        {
            ColumnKind.Number or ColumnKind.Money or ColumnKind.Rate
                when NumberParsing.Parse(Value) is null
                    => Loc.Format("DataGrid.Filter.NumberUnreadable", Value),
            ColumnKind.Date when ParseDate(Value) is null
                => Loc.Format("DataGrid.Filter.DateUnreadable", Value),
            ColumnKind.Boolean when ParseBoolean(Value) is null
                => Loc.Format("DataGrid.Filter.BooleanExpected", Value),
            _ => null,
        };
    }

    /// <summary>
    /// A condition naming a column that is not in the list matches every row, so it hides nothing.
    /// </summary>
    public override bool Matches(object row, System.Collections.Generic.IReadOnlyList<GridColumn> columns)
    {
        var column = columns.FirstOrDefault(c => c.Name == Column);
        if (column is null) return true;

        var raw = column.Value(row);
        // Emptiness is judged on both the raw value and the formatted text, so a non-null value
        // that formats to blanks still counts as empty. For the other operators a blank Value
        // matches every row before the column kind is considered.
        return Operator switch
        {
            FilterOperator.IsEmpty => raw is null || string.IsNullOrWhiteSpace(column.Format(row)),
            FilterOperator.IsNotEmpty => raw is not null && !string.IsNullOrWhiteSpace(column.Format(row)),
            _ when string.IsNullOrEmpty(Value) => true,
            _ => column.Kind switch
            {
                ColumnKind.Number or ColumnKind.Money or ColumnKind.Rate => CompareNumber(raw, column, row),
                ColumnKind.Date => CompareDate(raw, column, row),
                ColumnKind.Boolean => CompareBoolean(raw, column, row),
                _ => CompareText(column.Format(row)),
            },
        };
    }

    /// <summary>Hücrede değer yoksa yalnızca 'eşit değil' işlemcisi eşleşir.</summary>
    private bool EmptyCell() => Operator is FilterOperator.NotEquals;

    /// <summary>
    /// If Value is not a number, every row fails, including empty cells; otherwise an empty cell
    /// matches only NotEquals. Text operators such as Contains match against the cell written in
    /// tr-TR, so 1250.5 becomes "1250,5" and a Value of 250 is looked for in that text.
    /// </summary>
    private bool CompareNumber(object? raw, GridColumn column, object row)
    {
        if (NumberParsing.Parse(Value) is not { } expected) return false;
        if (raw is null) return EmptyCell();
        if (NumberParsing.ToDecimal(raw) is not { } actual)
            // Sayıya çevrilemeyen değerde biçimlenmiş metinle karşılaştırılır
            return CompareText(column.Format(row));
        return Operator switch
        {
            FilterOperator.Equals => actual == expected,
            FilterOperator.NotEquals => actual != expected,
            FilterOperator.Greater => actual > expected,
            FilterOperator.GreaterOrEqual => actual >= expected,
            FilterOperator.Less => actual < expected,
            FilterOperator.LessOrEqual => actual <= expected,
            _ => CompareText(actual.ToString(Culture)),
        };
    }

    /// <summary>
    /// An unreadable Value fails every row. Ordering uses the full value, so a cell at 14:30 on the
    /// filter day is Greater than a Value parsed at midnight, while Equals still matches it; text
    /// operators such as Contains match every row.
    /// </summary>
    private bool CompareDate(object? raw, GridColumn column, object row)
    {
        if (ParseDate(Value) is not { } expected) return false;
        if (raw is null) return EmptyCell();
        if (AsDate(raw) is not { } actual) return CompareText(column.Format(row)); // tarih okunamazsa biçimlenmiş metinle karşılaştırılır

        // <b>Eşit/Eşit değil gün olarak karşılaştırılır</b> (saat bilgisi yok sayılır);
        // >/</>=/<= tam değerle karşılaştırır.
        return Operator switch
        {
            FilterOperator.Equals => actual.Date == expected.Date,
            FilterOperator.NotEquals => actual.Date != expected.Date,
            FilterOperator.Greater => actual > expected,
            FilterOperator.GreaterOrEqual => actual >= expected,
            FilterOperator.Less => actual < expected,
            FilterOperator.LessOrEqual => actual <= expected,
            _ => true,
        };
    }

    /// <summary>
    /// Only Equals and NotEquals compare; once Value reads as yes/no, every other operator matches
    /// all rows. A non-bool cell is compared through its formatted text.
    /// </summary>
    private bool CompareBoolean(object? raw, GridColumn column, object row)
    {
        if (ParseBoolean(Value) is not { } expected) return false;
        if (raw is null) return EmptyCell();
        if (raw is not bool actual) return CompareText(column.Format(row));
        return Operator switch
        {
            FilterOperator.Equals => actual == expected,
            FilterOperator.NotEquals => actual != expected,
            _ => true,
        };
    }

    /// <summary>
    /// DateOnly becomes midnight of that day, and DateTimeOffset keeps its clock time with the
    /// offset dropped. Strings go through the same parser as filter values, and other types yield
    /// null, which sends the caller to text comparison.
    /// </summary>
    private static System.DateTime? AsDate(object raw) => raw switch
    {
        System.DateTime d => d,
        System.DateOnly d => d.ToDateTime(System.TimeOnly.MinValue),
        System.DateTimeOffset d => d.DateTime,
        string s => ParseDate(s),
        _ => null,
    };

    /// <summary>
    /// The fixed tr-TR culture is tried first, so its day-first order wins when text reads under
    /// both cultures; invariant culture only catches text that tr-TR rejects. Blank or unreadable
    /// text yields null.
    /// </summary>
    internal static System.DateTime? ParseDate(string? text)
    {
        if (string.IsNullOrWhiteSpace(text)) return null;
        if (System.DateTime.TryParse(text, Culture, System.Globalization.DateTimeStyles.None, out var tr)) return tr;
        return System.DateTime.TryParse(text, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var inv) ? inv : null;
    }

    /// <summary>
    /// Tokens are matched after GridSource.Normalize, so each listed word must be spelled as
    /// Normalize produces it; anything else is null, which Error reports and CompareBoolean treats
    /// as no match.
    /// </summary>
    private static bool? ParseBoolean(string? text) => GridSource.Normalize(text) switch
    {
        "evet" or "true" or "yes" or "1" or "e" or "y" => true,
        "hayir" or "false" or "no" or "0" or "h" or "n" => false,
        _ => null,
    };

    /// <summary>
    /// Both sides pass through GridSource.Normalize, so matching follows its rules. After that,
    /// substring and equality checks are ordinal and the ordering operators use
    /// NaturalStringComparer.Instance; the order is computed even for operators that ignore it.
    /// </summary>
    private bool CompareText(string text)
    {
        // Normalize edilmiş metinler karşılaştırılır
        var left = GridSource.Normalize(text);
        var right = GridSource.Normalize(Value);
        var order = NaturalStringComparer.Instance.Compare(left, right);
        return Operator switch
        {
            FilterOperator.Contains => left.Contains(right, System.StringComparison.Ordinal),
            FilterOperator.NotContains => !left.Contains(right, System.StringComparison.Ordinal),
            FilterOperator.Equals => left == right,
            FilterOperator.NotEquals => left != right,
            FilterOperator.StartsWith => left.StartsWith(right, System.StringComparison.Ordinal),
            FilterOperator.EndsWith => left.EndsWith(right, System.StringComparison.Ordinal),
            // <b>Büyüktür/Küçüktür</b> metinde doğal sıralamayla karşılaştırır
            FilterOperator.Greater => order > 0,
            FilterOperator.GreaterOrEqual => order >= 0,
            FilterOperator.Less => order < 0,
            FilterOperator.LessOrEqual => order <= 0,
            _ => true,
        };
    }

    /// <summary>İşlemcinin yerelleştirilmiş etiketi.</summary>
    public static string OperatorName(FilterOperator op) => op switch
    {
        FilterOperator.Contains => Loc.Get("DataGrid.Operator.Contains"),
        FilterOperator.NotContains => Loc.Get("DataGrid.Operator.NotContains"),
        FilterOperator.Equals => Loc.Get("DataGrid.Operator.Equals"),
        FilterOperator.NotEquals => Loc.Get("DataGrid.Operator.NotEquals"),
        FilterOperator.StartsWith => Loc.Get("DataGrid.Operator.StartsWith"),
        FilterOperator.EndsWith => Loc.Get("DataGrid.Operator.EndsWith"),
        FilterOperator.Greater => Loc.Get("DataGrid.Operator.Greater"),
        FilterOperator.GreaterOrEqual => Loc.Get("DataGrid.Operator.GreaterOrEqual"),
        FilterOperator.Less => Loc.Get("DataGrid.Operator.Less"),
        FilterOperator.LessOrEqual => Loc.Get("DataGrid.Operator.LessOrEqual"),
        FilterOperator.IsEmpty => Loc.Get("DataGrid.Operator.IsEmpty"),
        FilterOperator.IsNotEmpty => Loc.Get("DataGrid.Operator.IsNotEmpty"),
        _ => System.Enum.GetName(op) ?? string.Empty,
    };
}
