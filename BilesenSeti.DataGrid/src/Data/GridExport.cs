/*
 * Turns a GridSource's visible columns and data rows into export text: semicolon CSV (optionally
 * as UTF-8 bytes with a BOM), an HTML table Excel can open, and column-aligned plain text.
 * DataRows leaves out group and detail rows. CSV and HTML write raw values through RawText with a
 * culture that defaults to tr-TR, while plain text uses each column's Format. CSV cells pass
 * through Escape and HTML text through HtmlEscape.
 */
using BilesenSeti.DataGrid.Columns;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BilesenSeti.DataGrid.Data;

/// <summary>Excel/CSV/çıktı için SAF metin üreticileri — UI'ya hiç dokunmuyor; yalnızca görünür kolonları ve veri satırlarını
/// **ham** değerle okuyor (metin biçimi <see cref="GridColumn.Format"/>'la belirleniyor).</summary>
public static class GridExport
{
    /// <summary>İhracat/çıktı dili: <b>tr-TR sabit</b>; arayüz dilinden bağımsızdır.</summary>
    public static readonly CultureInfo DefaultCulture = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>CSV (noktalı virgül ayraçlı, TR Excel'in açtığı biçim). <paramref name="culture"/> null ise
    /// <see cref="DefaultCulture"/> kullanılır.</summary>
    public static string Csv(GridSource source, bool includeHeader = true, CultureInfo? culture = null)
    {
        var locale = culture ?? DefaultCulture;
        // Visibility and order come from source.Columns at call time; hidden columns are left out
        // of the header and the rows alike.
        var columns = source.Columns.Where(c => c.IsVisible).ToList();
        var sb = new StringBuilder();
        if (includeHeader)
        {
            sb.AppendLine(string.Join(';', columns.Select(c => Escape(c.Header, locale))));
        }

        foreach (var row in DataRows(source))
        {
            // Cells use the raw value through RawText, not the on-screen format, so 1250.5 prints
            // as "1250,5" in tr-TR; that comma does not clash with the semicolon separator.
            sb.AppendLine(string.Join(';', columns.Select(c => Escape(RawText(c, row, locale), locale))));
        }

        return sb.ToString();
    }

    /// <summary>UTF-8 BOM'lu Csv — Excel Türkçe karakteri yanlış okumasın diye.</summary>
    public static byte[] CsvBytes(GridSource source, CultureInfo? culture = null)
    {
        // The three-byte UTF-8 preamble goes ahead of the CSV body, which always includes the
        // header row.
        var bom = Encoding.UTF8.GetPreamble();
        var body = Encoding.UTF8.GetBytes(Csv(source, culture: culture));
        var bytes = new byte[bom.Length + body.Length];
        var pos = 0;
        new System.ReadOnlySpan<byte>(bom).CopyTo(new System.Span<byte>(bytes).Slice(pos, bom.Length)); pos += bom.Length;
        new System.ReadOnlySpan<byte>(body).CopyTo(new System.Span<byte>(bytes).Slice(pos, body.Length)); pos += body.Length;
        return bytes;
    }

    /// <summary>Basit HTML tablosu — Excel doğrudan açabiliyor (xlsx kütüphanesi bağımlılığı getirmeden).</summary>
    public static string ExcelHtml(GridSource source, CultureInfo? culture = null)
    {
        var locale = culture ?? DefaultCulture;
        var columns = source.Columns.Where(c => c.IsVisible).ToList();
        var sb = new StringBuilder();
        // The Excel namespace declaration gives meaning to the x:num attributes that Cell writes.
        sb.AppendLine("<html xmlns:x=\"urn:schemas-microsoft-com:office:excel\"><head><meta charset=\"utf-8\"></head><body><table border=\"1\">");
        sb.Append("<tr>");
        foreach (var c in columns)
        {
            sb.Append("<th>").Append(HtmlEscape(c.Header)).Append("</th>");
        }
        sb.AppendLine("</tr>");

        foreach (var row in DataRows(source))
        {
            sb.Append("<tr>");
            foreach (var c in columns)
            {
                sb.Append(Cell(c, c.Value(row), locale, bold: false));
            }
            sb.AppendLine("</tr>");
        }

        // A totals row appears only when some visible column has an aggregate, but it gets a cell
        // for every visible column so it lines up with the header; a null total gives empty text.
        if (columns.Any(c => c.Aggregate != ColumnAggregate.None))
        {
            sb.Append("<tr>");
            foreach (var c in columns)
            {
                sb.Append(Cell(c, source.Total(c), locale, bold: true));
            }
            sb.AppendLine("</tr>");
        }

        sb.AppendLine("</table></body></html>");
        return sb.ToString();
    }

    /// <summary>
    /// A value that converts to a decimal, other than a string or bool, gets x:num in invariant
    /// form, such as "1250.5", while the visible text keeps the locale form "1250,5". Any other
    /// value becomes a plain cell, right-aligned when the column is.
    /// </summary>
    private static string Cell(GridColumn column, object? value, CultureInfo locale, bool bold)
    {
        var text = HtmlEscape(RawText(value, locale));
        if (bold)
        {
            text = "<b>" + text + "</b>";
        }

        // Sayı/para alanını Excel SAYI olarak görsün: değer x:num'a invariant biçimde, ondalık hane
        // mso-number-format ile yazılır. Adet toplamı tam sayı. Böylece Excel'de
        // toplama/sıralama çalışır.
        if (NumberParsing.ToDecimal(value) is { } num && value is not string and not bool)
        {
            var decimals = column.Aggregate == ColumnAggregate.Count ? 0 : column.Decimals;
            return $"<td align=\"right\" x:num=\"{num.ToString(CultureInfo.InvariantCulture)}\" style=\"mso-number-format:'{MsoFormat(decimals)}'\">{text}</td>";
        }

        var align = column.IsRightAligned ? " align=\"right\"" : string.Empty;
        return $"<td{align}>{text}</td>";
    }

    /// <summary>
    /// Two decimals give 0\.00, and zero or a negative count gives 0; the backslash makes the dot a
    /// literal character in the format.
    /// </summary>
    internal static string MsoFormat(int decimals) => decimals > 0 ? "0\\." + new string('0', decimals) : "0";

    /// <summary>Çıktı için düz yazı — her kolon en geniş içeriğine göre hizalanmış.</summary>
    public static string PrintText(GridSource source)
    {
        var columns = source.Columns.Where(c => c.IsVisible).ToList();
        var rows = DataRows(source);
        // Width is the longer of the header and the longest formatted cell; DefaultIfEmpty keeps
        // Max from throwing when there are no data rows. rows is a materialized list because it is
        // enumerated once per column and again below.
        var widths = columns.Select(c => Math.Max(c.Header.Length, rows.Select(r => c.Format(r).Length).DefaultIfEmpty(0).Max())).ToList();

        var sb = new StringBuilder();
        sb.AppendLine(string.Join("  ", columns.Select((c, i) => Align(c, c.Header, widths[i]))));
        // The rule spans all widths plus the two-space gaps: widths 5 and 8 give 5 + 8 + 2 = 15
        // dashes.
        sb.AppendLine(new string('-', widths.Sum() + (columns.Count - 1) * 2));
        foreach (var row in rows)
        {
            sb.AppendLine(string.Join("  ", columns.Select((c, i) => Align(c, c.Format(row), widths[i]))));
        }

        return sb.ToString();
    }

    // Yalnızca VERİ satırları — grup/detay satırları ihracata girmemeli
    private static List<object> DataRows(GridSource source) => source.View.Where(r => r is not GridGroupRow and not GridDetailRow).ToList();

    /// <summary>
    /// The other overload picks the form by type. It checks DateTime and the other date types
    /// before the IFormattable catch-all, because they implement that interface too, and writes a
    /// DateTimeOffset by its clock date with the offset dropped.
    /// </summary>
    private static string RawText(GridColumn column, object row, CultureInfo locale) => RawText(column.Value(row), locale);

    /// <summary>"Ham" değer için kültüre uygun yazı — sayılar verilen kültürle, tarihler ISO biçiminde, bool 1/0 olarak.</summary>
    internal static string RawText(object? value, CultureInfo locale) => value switch
    {
        null => string.Empty,
        decimal d => d.ToString(locale),
        double d => d.ToString(locale),
        float f => f.ToString(locale),
        System.DateTime dt => dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        // Tarih biçimi sabit ISO — locale'e göre DEĞİŞMEZ ki tarih sıralaması bozulmasın
        System.DateOnly d => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        System.DateTimeOffset dt => dt.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        System.TimeOnly t => t.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
        bool b => b ? "1" : "0",
        IFormattable f => f.ToString(null, locale),
        _ => value.ToString() ?? string.Empty,
    };

    /// <summary>
    /// Right-aligned columns pad on the left, so numbers line up by their last digit.
    /// </summary>
    private static string Align(GridColumn column, string text, int width) => column.IsRightAligned ? text.PadLeft(width) : text.PadRight(width);

    /// <summary>
    /// A value starting with tab, CR, +, -, = or @ gets a leading apostrophe unless the locale
    /// parses it as a number, so "-1250,50" stays as it is under tr-TR while "=A1" becomes "'=A1".
    /// The result is quoted, with inner quotes doubled, only if it holds a semicolon, quote, LF or
    /// CR.
    /// </summary>
    internal static string Escape(string value, CultureInfo locale)
    {
        // '=' / '+' / '-' / '@' / TAB / CR ile başlayan hücre FORMÜL enjeksiyonu: Excel hücreyi formül olarak YÜRÜTÜR
        // ('=cmd|...!A1'). Sayıya döndürülebilen değer
        // (örn. -1250.50) tarih/tutar sütunlarını bozmasın diye dokunulmuyor; aksi halde başına ' konur.
        if (value.Length > 0 && value[0] is '\t' or '\r' or '+' or '-' or '=' or '@'
            && !decimal.TryParse(value, NumberStyles.Number, locale, out _))
        {
            value = "'" + value;
        }

        if (!value.Contains(';', StringComparison.Ordinal) && !value.Contains('"', StringComparison.Ordinal)
            && !value.Contains('\n', StringComparison.Ordinal) && !value.Contains('\r', StringComparison.Ordinal))
        {
            return value;
        }

        return "\"" + value.Replace("\"", "\"\"", StringComparison.Ordinal) + "\"";
    }

    /// <summary>
    /// Ampersands are replaced first so the entities made by the later replacements are not escaped
    /// again.
    /// </summary>
    private static string HtmlEscape(string value) => value
        .Replace("&", "&amp;", StringComparison.Ordinal)
        .Replace("<", "&lt;", StringComparison.Ordinal)
        .Replace(">", "&gt;", StringComparison.Ordinal);
}
