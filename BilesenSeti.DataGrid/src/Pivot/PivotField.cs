/*
 * Describes one pivot field. A delegate reads the raw value from a record, and the settings for
 * role, aggregate, display and date grouping decide how the field is used. AxisValue turns a raw
 * value into a grouping key and a display label. Keys are invariant strings used for grouping,
 * while labels are shown in Turkish culture. FormatValue turns an aggregated decimal into display
 * text as a percent, money or plain number. Role and Aggregate are settable, so the field can be
 * reassigned in place, for example by PivotSource.MoveField.
 */
using System.Globalization;
using BilesenSeti.DataGrid.Columns;

namespace BilesenSeti.DataGrid.Pivot;

/// <summary>
/// Pivot ekranındaki bir alan: bir kaynak verinin boyut, değer veya filtre olarak kullanımı.
/// </summary>
public sealed class PivotField
{
    /// <summary>Alan anahtarı.</summary>
    public required string Name { get; init; }
    /// <summary>Pivot ekranındaki görünen başlık.</summary>
    public required string Header { get; init; }
    /// <summary>Kaynak kaydın değerini alan delegate.</summary>
    public required Func<object, object?> Value { get; init; }
    /// <summary>Biçimleme ve (tarih / sayı) sıralama ipucu için kolon türü.</summary>
    public ColumnKind Kind { get; init; }
    /// <summary>Değer alanının toplama yöntemi; boyutlarda yok sayılır.</summary>
    public ColumnAggregate Aggregate { get; set; } = ColumnAggregate.Sum;
    /// <summary>Biçimleme ve CSV hassasiyeti.</summary>
    public int Decimals { get; init; } = 2;
    /// <summary>Satır / sütun / filtre / değer rolü.</summary>
    public PivotRole Role { get; set; }
    /// <summary>Değer alanının gösterim biçimi.</summary>
    public PivotValueDisplay Display { get; set; }
    /// <summary>Tarih boyut alanlarının gruplama düzeyi.</summary>
    public PivotDateGrouping DateGrouping { get; set; }
    public bool SortDescending { get; set; }
    /// <summary>Hesaplanan alanın ifadesi.</summary>
    public string? Expression { get; set; }
    /// <summary>Hesaplanan alanın hesaplama kipi.</summary>
    public PivotCalcMode CalcMode { get; set; }
    /// <summary>Alan bir ifadeden mi hesaplanıyor.</summary>
    public bool IsCalculated => !string.IsNullOrWhiteSpace(Expression);

    /// <summary>Toplanmış değeri görüntüleme dizgisine çevirir.</summary>
    public string FormatValue(decimal? value)
    {
        // A missing aggregate (null) is shown as an empty string, not as zero.
        if (!value.HasValue) return string.Empty;
        var v = value.Value;
        switch (Display)
        {
            // All four percent display modes share one format: one decimal place in tr-TR plus a
            // percent sign, so 12.345 shows as "12,3%". Kind and Decimals are ignored in this
            // case.
            case PivotValueDisplay.PercentOfRow:
            case PivotValueDisplay.PercentOfColumn:
            case PivotValueDisplay.PercentOfTotal:
            case PivotValueDisplay.PercentDifferenceFromPrevious:
                return v.ToString("N1", Locale) + "%";
        }
        // Counts are whole numbers, so Count drops decimals and the lira sign: with Decimals=2, a
        // count of 7 shows as "7", not "7,00".
        var decimals = Aggregate == ColumnAggregate.Count ? 0 : Decimals;
        // Money puts a lira sign after the number and uses tr-TR separators, so 1234.5 with
        // Decimals=2 gives "1.234,50 ₺".
        return Kind == ColumnKind.Money && Aggregate != ColumnAggregate.Count ? v.ToString("N" + Decimals.ToString(Invariant), Locale) + " ₺"
            : Kind == ColumnKind.Rate ? v.ToString("N" + decimals.ToString(Invariant), Locale)
            : v.ToString("N" + decimals.ToString(Invariant), Locale);
    }

    /// <summary>Kaydın bu alandaki görünen etiketi.</summary>
    public string LabelOf(object record) => AxisValue(record).Label;

    /// <summary>Kaydın bu alandaki gruplama anahtarı ve etiketi.</summary>
    public (string Key, string Label) AxisValue(object record)
    {
        // Calls the caller-supplied delegate directly, so any exception it throws leaves AxisValue
        // unchanged.
        var raw = Value(record);
        // All null values fall into one group with an empty key and the localized empty label.
        if (raw is null) return (EmptyKey, EmptyLabel);
        // Tarih alanının grubu aya / çeyreğe / yıla indirgenir.
        DateTime? date = raw switch { DateTime d => d, DateOnly d => d.ToDateTime(TimeOnly.MinValue), DateTimeOffset o => o.DateTime, _ => null };
        // DateOnly becomes midnight, and DateTimeOffset keeps its clock time without applying the
        // offset.
        if (date is { } dt)
        {
            // Grouped levels use the same invariant string as key and label; Quarter is computed
            // as (month-1)/3+1, so month 5 gives quarter 2. With no grouping, the key keeps the
            // full time in sortable form, so distinct timestamps stay apart. In that case the
            // label leaves out the time when it is midnight or the value was a DateOnly.
            return DateGrouping switch
            {
                PivotDateGrouping.Year => Same(dt.ToString("yyyy", Invariant)),
                PivotDateGrouping.Quarter => Same(BilesenSeti.Controls.Localization.Loc.Format("Pivot.Quarter", dt.Year, (dt.Month - 1) / 3 + 1)),
                PivotDateGrouping.Month => Same(dt.ToString("yyyy-MM", Invariant)),
                PivotDateGrouping.Day => Same(dt.ToString("yyyy-MM-dd", Invariant)),
                _ => (dt.ToString("yyyy-MM-dd HH:mm:ss", Invariant),
                      raw is DateOnly || dt.TimeOfDay == TimeSpan.Zero
                          ? dt.ToString("dd.MM.yyyy", Locale)
                          : dt.ToString("dd.MM.yyyy HH:mm", Locale)),
            };
        }
        // Booleans get the fixed keys "1" and "0" with localized yes/no labels, so grouping does
        // not change when the UI language changes.
        if (raw is bool b) return (b ? "1" : "0", b ? BilesenSeti.Controls.Localization.Loc.Get("Common.Yes") : BilesenSeti.Controls.Localization.Loc.Get("Common.No"));
        // Numbers are keyed by their invariant text and labelled in tr-TR, so 1.5 has key "1.5"
        // and label "1,5". Types not listed here, such as uint or sbyte, fall through to ToString.
        if (raw is decimal or double or float or int or long or short or byte)
            return (Convert.ToString(raw, Invariant) ?? "", Convert.ToString(raw, Locale) ?? EmptyLabel);
        // Any other type uses ToString as both key and label, so distinct objects with equal text
        // merge into one group.
        return Same(raw.ToString() ?? "");
    }

    internal static (string Key, string Label) Same(string s) => (s, s);
    /// <summary>
    /// The empty key marks null values; PivotSource.PathOf maps empty path entries back to
    /// EmptyLabel.
    /// </summary>
    internal const string EmptyKey = "";
    /// <summary>Boş değer etiketi; kaynaktan okunur, kültür ile değişir.</summary>
    internal static string EmptyLabel => BilesenSeti.Controls.Localization.Loc.Get("DataGrid.EmptyValue");

    /// <summary>
    /// Labels and formatting always use Turkish culture, whatever the current thread culture is.
    /// </summary>
    private static readonly CultureInfo Locale = CultureInfo.GetCultureInfo("tr-TR");
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
}
