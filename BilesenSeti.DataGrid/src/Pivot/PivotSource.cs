/*
 * Holds the pivot design (the field list), the display state and the bound records. From these it
 * lazily derives the engine result, the grid columns and the flattened rows. Result, Columns and
 * Rows are each cached on first access. Every mutator ends in Refresh, which drops all three
 * caches and raises Changed so the grid can rebuild. Data columns read their cell from a row's
 * Cells at index col * fieldCount + f, so Columns and Rows must come from the same Result. The CSV
 * and HTML exports reuse the same header layers and rows that the grid shows.
 */
using System.Globalization;
using System.Text;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.DataGrid.Data;

namespace BilesenSeti.DataGrid.Pivot;

/// <summary>Pivot durumu: tasarım, gösterim ve sonuç listeleri.</summary>
public sealed class PivotSource
{
    /// <summary>
    /// List order matters: within a role, the order of fields gives the level order used for row
    /// headers in BuildColumns and HeaderRows, and MoveField edits it.
    /// </summary>
    private readonly List<PivotField> _fields = new();
    private IReadOnlyList<object> _records = Array.Empty<object>();
    /// <summary>
    /// Null in these caches means stale; each is rebuilt on its next access.
    /// </summary>
    private PivotResult? _result;
    private List<GridColumn>? _columns;
    private List<PivotRow>? _rows;

    /// <summary>Tasarım. Alanlar doğrudan değiştirilirse <see cref="Refresh"/> çağrılmalıdır.</summary>
    public IReadOnlyList<PivotField> Fields => _fields;
    /// <summary>Gösterim durumu; düğüm açıp kapama ve toplam bayrakları burada yaşar.</summary>
    public PivotState State { get; } = new();

    /// <summary>Bağlanan kayıtlar; kopyalanmadan işlenir. Atanınca sonuç yenilenir.</summary>
    public IReadOnlyList<object> Items
    {
        get => _records;
        // The list is kept by reference, so later edits to the caller's list are not seen until
        // Refresh is called again.
        set { _records = value; Refresh(); }
    }

    /// <summary>Mevcut tasarıma göre hesaplama sonucu; yenilemeden sonra yeniden hesaplanır.</summary>
    public PivotResult Result => _result ??= PivotEngine.Compute(_records, _fields, State);

    /// <summary>Tasarım veya veri değişince tetiklenir.</summary>
    public event EventHandler? Changed;

    /// <summary>Abonelik davranışının testlerde doğrulanması için abone sayısı.</summary>
    internal int ChangedSubscriberCount => Changed?.GetInvocationList().Length ?? 0;

    /// <summary>Grid'in yaratacağı sütunlar; sonuç değişince yeniden üretilir.</summary>
    public IReadOnlyList<GridColumn> Columns => _columns ??= BuildColumns();

    /// <summary>Eksen ağacını düzleştirip her bitime bir veri satırı karşılık getirir.</summary>
    public IReadOnlyList<PivotRow> Rows => _rows ??= BuildRows();

    /// <summary>Sonucun hata mesajları.</summary>
    public IReadOnlyList<string> Errors => Result.Errors;

    /// <summary>Yalnız <see cref="PivotRow"/> olan ve bitimi toplam olan satırları özet sayar.</summary>
    public static bool IsSummaryRow(object? row) =>
        row is PivotRow { Leaf.IsTotal: true };

    /// <summary>
    /// Replaces the whole design, keeping the given order.
    /// </summary>
    public void SetFields(IEnumerable<PivotField> fields)
    {
        _fields.Clear();
        _fields.AddRange(fields);
        Refresh();
    }

    /// <summary>
    /// Appends the field to the end of the list, so it becomes the last field in its role.
    /// </summary>
    public void AddField(PivotField field)
    {
        _fields.Add(field);
        Refresh();
    }

    /// <summary>Alanı başka role veya rol içinde başka konuma taşır.</summary>
    public void MoveField(string name, PivotRole role, int? index = null)
    {
        // An unknown name is ignored and does not trigger a refresh.
        var field = _fields.FirstOrDefault(f => f.Name == name);
        if (field is null) return;
        var roleFields = _fields.Where(f => f.Role == role).ToList();
        // A missing or out-of-range index means "append to the role": with Row fields [A,B] and
        // index 5, the field ends up after B.
        var target = index is { } i && i >= 0 && i < roleFields.Count ? roleFields[i] : null;
        // Moving a field onto its own slot does nothing and raises no Changed event.
        if (ReferenceEquals(target, field)) return;
        field.Role = role;
        _fields.Remove(field);
        // The index counts the role's fields before removal, so moving A to index 2 in rows
        // [A,B,C] targets C and gives [B,A,C]. Without a target, the field goes right after the
        // last field that already has the role, or at the very end if no field has it.
        if (target is null)
            _fields.Insert(_fields.FindLastIndex(f => f.Role == role) is var last && last >= 0 ? last + 1 : _fields.Count, field);
        else
            _fields.Insert(_fields.IndexOf(target), field);
        Refresh();
    }

    public void ToggleNode(PivotNode node, bool columnAxis = false)
    {
        // Row and column axes keep separate sets. A key that is present is removed (expand);
        // otherwise it is added (collapse).
        var set = columnAxis ? State.CollapsedColumns : State.CollapsedRows;
        if (!set.Remove(node.Key)) set.Add(node.Key);
        Refresh();
    }

    /// <summary>Tasarım değiştikten sonra sonucu ve listeyi yeniden ürettirir.</summary>
    public void Refresh()
    {
        // Only clears the caches; the engine runs again the next time Result, Columns or Rows is
        // read, so Changed handlers that read them see fresh values.
        _result = null;
        _columns = null;
        _rows = null;
        Changed?.Invoke(this, EventArgs.Empty);
    }

    private List<GridColumn> BuildColumns()
    {
        var result = Result;
        var list = new List<GridColumn>();
        // Adds one left-frozen text column per row level, each showing that level's
        // PivotRow.Headers entry. A level without a matching row field gets an empty header.
        var depth = result.RowDepth;
        var rowFields = _fields.Where(f => f.Role == PivotRole.Row).ToList();
        for (var level = 0; level < depth; level++)
        {
            var l = level;
            list.Add(new GridColumn
            {
                Name = "__row" + level.ToString(CultureInfo.InvariantCulture),
                Header = rowFields.ElementAtOrDefault(level)?.Header ?? string.Empty,
                Kind = ColumnKind.Text,
                Freeze = ColumnFreeze.Left,
                Width = level == 0 ? 190 : 150,
                Value = row => row is PivotRow pr && l < pr.Headers.Count ? pr.Headers[l] : string.Empty,
            });
        }
        var fieldCount = result.DataFields.Count;
        // With no data fields, only the row header columns are produced.
        if (fieldCount == 0) return list;
        // With a single data field, a column leaf's last path label becomes the column header and
        // the rest of the path becomes bands. So path [A,B] gives header B under band A. With
        // several fields, the whole path is the bands and each field header is the column header.
        var single = fieldCount == 1;
        for (var col = 0; col < result.ColumnLeaves.Count; col++)
        {
            var leaf = result.ColumnLeaves[col];
            var path = PathOf(leaf);
            for (var f = 0; f < fieldCount; f++)
            {
                var field = result.DataFields[f];
                // Cells are laid out leaf by leaf: with 3 data fields, column leaf 2 and field 1
                // is index 2*3+1 = 7. The lambdas below capture this index and leaf separately for
                // each iteration.
                var index = col * fieldCount + f;
                var bands = single && path.Count > 0 ? path[..^1] : path;
                var header = single ? path.Count > 0 ? path[^1] : field.Header : field.Header;
                list.Add(new GridColumn
                {
                    Name = "__h" + index.ToString(CultureInfo.InvariantCulture),
                    Header = header,
                    Bands = bands,
                    Kind = field.Kind == ColumnKind.Money ? ColumnKind.Money : ColumnKind.Rate,
                    Decimals = field.Decimals,
                    Width = 132,
                    Value = row => row is PivotRow pr ? pr.Cells[index]?.Text : null,
                    SortKey = row => row is PivotRow pr ? pr.Cells[index]?.Display : null,
                    Conditional = row => Emphasis(row, index, leaf),
                });
            }
        }
        return list;
    }

    private static List<string> PathOf(PivotNode leaf)
    {
        // The top-level grand total has a single-entry path made of its own label. Other leaves
        // map empty entries to the empty label, and a subtotal replaces its last entry with its
        // own label.
        if (leaf.IsGrandTotal && leaf.Depth == 0) return new List<string> { leaf.Label };
        var path = leaf.LabelPath.Select(p => string.IsNullOrEmpty(p) ? PivotField.EmptyLabel : p).ToList();
        if (leaf.IsSubTotal && path.Count > 0) path[^1] = leaf.Label;
        return path;
    }

    private static CellFormat? Emphasis(object? row, int index, PivotNode columnLeaf)
    {
        if (row is not PivotRow pr) return null;
        var cell = pr.Cells[index];
        if (cell is null) return null;
        // A cell is bold when it, its column leaf or its row leaf is a total. A null cell gets no
        // format.
        if (!cell.IsTotal && !columnLeaf.IsTotal && !pr.Leaf.IsTotal) return null;
        return new CellFormat { IsBold = true };
    }

    private List<PivotRow> BuildRows()
    {
        var result = Result;
        var depth = result.RowDepth;
        var list = new List<PivotRow>(result.RowLeaves.Count);
        // Per level, lastLabel holds the latest ancestor label and written records whether it has
        // been printed yet. This way each group label appears only on its group's first leaf row.
        var lastLabel = new string?[depth];
        var written = new bool[depth];
        void Walk(PivotNode node)
        {
            if (node.LeafIndex >= 0)
            {
                var headers = new string[depth];
                for (var i = 0; i < depth; i++)
                {
                    // For depth 2, group G with leaves x and y gives headers [G, x] and then ["",
                    // y].
                    if (i < node.Depth && written[i]) headers[i] = string.Empty;
                    else if (i < node.Depth) { headers[i] = lastLabel[i] ?? string.Empty; written[i] = true; }
                    else if (i == node.Depth) headers[i] = node.Label;
                    else headers[i] = string.Empty;
                }
                // A subtotal's label moves up into its parent's column and its own level is
                // blanked, so the row reads as that group's total.
                if (node.IsSubTotal && node.Depth > 0 && node.Depth <= depth)
                {
                    headers[node.Depth - 1] = node.Label;
                    if (node.Depth < depth) headers[node.Depth] = string.Empty;
                }
                list.Add(new PivotRow
                {
                    Leaf = node,
                    Headers = headers,
                    Cells = result.Cells[node.LeafIndex] ?? new PivotCell?[result.ColumnLeaves.Count * Math.Max(1, result.DataFields.Count)],
                    Collapsible = node.IsCollapsible ? node : null,
                });
                return;
            }
            // Entering a group stores its label and clears written, so the label prints again on
            // the group's first leaf.
            if (node.Depth < depth) { lastLabel[node.Depth] = node.Label; written[node.Depth] = false; }
            foreach (var child in node.Children) Walk(child);
        }
        foreach (var root in result.RowTree) Walk(root);
        return list;
    }

    /// <summary>Düzleştirilmiş tabloyu <c>;</c> ayraçlı, başlık satırlarıyla CSV'ye döker.</summary>
    public string ExportCsv(CultureInfo? culture = null)
    {
        var locale = culture ?? GridExport.DefaultCulture;
        var sb = new StringBuilder();
        var result = Result;
        // Max(1, ...) keeps one slot per column leaf even when there are no data fields.
        var fieldCount = Math.Max(1, result.DataFields.Count);
        foreach (var headerRow in HeaderRows(result))
            sb.AppendLine(string.Join(';', headerRow.Select(h => GridExport.Escape(h, locale))));
        foreach (var row in Rows)
        {
            // Header texts go through GridExport.Escape. Numeric cells are written as Display
            // formatted in the export culture, and a missing cell leaves an empty field.
            var cells = new List<string>(row.Headers.Select(h => GridExport.Escape(h, locale)));
            for (var c = 0; c < result.ColumnLeaves.Count; c++)
                for (var f = 0; f < fieldCount; f++)
                {
                    var cell = row.Cells[c * fieldCount + f];
                    cells.Add(cell?.Display?.ToString(locale) ?? string.Empty);
                }
            sb.AppendLine(string.Join(';', cells));
        }
        return sb.ToString();
    }

    /// <summary>UTF-8 BOM'lu CSV baytı.</summary>
    public byte[] ExportCsvBytes(CultureInfo? culture = null)
    {
        // Prepends the UTF-8 byte order mark so readers can detect the encoding.
        var preamble = Encoding.UTF8.GetPreamble();
        var body = Encoding.UTF8.GetBytes(ExportCsv(culture));
        var output = new byte[preamble.Length + body.Length];
        var o = 0;
        preamble.CopyTo(output.AsSpan(o)); o += preamble.Length;
        body.CopyTo(output.AsSpan(o)); o += body.Length;
        return output;
    }

    /// <summary>Tabloyu ondalık sayıları sayı olarak tanıyan, kenarlıklı bir Excel HTML'sine döker.</summary>
    public string ExportExcelHtml(string title, CultureInfo? culture = null)
    {
        var c = culture ?? GridExport.DefaultCulture;
        var result = Result;
        var fieldCount = Math.Max(1, result.DataFields.Count);
        var sb = new StringBuilder();
        sb.AppendLine("<html xmlns:x=\"urn:schemas-microsoft-com:office:excel\"><head><meta charset=\"utf-8\"><title>"
                      + HtmlEscape(title) + "</title></head><body>");
        sb.AppendLine("<table border=\"1\" cellspacing=\"0\" style=\"border-collapse:collapse\">");
        foreach (var headerRow in HeaderRows(result))
        {
            sb.Append("<tr>");
            foreach (var h in headerRow) sb.Append("<th>").Append(HtmlEscape(h)).Append("</th>");
            sb.AppendLine("</tr>");
        }
        foreach (var row in Rows)
        {
            sb.Append("<tr>");
            foreach (var h in row.Headers) sb.Append("<td>").Append(HtmlEscape(h)).Append("</td>");
            for (var col = 0; col < result.ColumnLeaves.Count; col++)
                for (var f = 0; f < fieldCount; f++)
                {
                    var cell = row.Cells[col * fieldCount + f];
                    var field = result.DataFields.ElementAtOrDefault(f);
                    // x:num carries the invariant value so Excel reads it as a number, while the
                    // visible text uses the export culture. mso-number-format sets the decimals,
                    // with 0 for Count.
                    if (cell?.Display is { } v)
                    {
                        var decimals = field?.Aggregate == ColumnAggregate.Count ? 0 : (field?.Decimals ?? 2);
                        sb.Append("<td align=\"right\" x:num=\"").Append(v.ToString(CultureInfo.InvariantCulture))
                          .Append("\" style=\"mso-number-format:'").Append(GridExport.MsoFormat(decimals)).Append("'\">")
                          .Append(v.ToString(c)).Append("</td>");
                    }
                    else sb.Append("<td align=\"right\"></td>");
                }
            sb.AppendLine("</tr>");
        }
        sb.AppendLine("</table></body></html>");
        return sb.ToString();
    }

    private IEnumerable<List<string>> HeaderRows(PivotResult result)
    {
        var fieldCount = Math.Max(1, result.DataFields.Count);
        var single = result.DataFields.Count == 1;
        var depth = result.RowDepth;
        var rowFields = _fields.Where(f => f.Role == PivotRole.Row).ToList();
        // There is one layer per entry of the longest column path, plus one bottom layer for field
        // names when there are several data fields. Paths of length 2 with 3 fields give 3 header
        // rows. With no column leaves, a single row of row-field headers is produced.
        var layerCount = result.ColumnLeaves.Count == 0 ? 1
            : result.ColumnLeaves.Max(l => PathOf(l).Count) + (single ? 0 : 1);
        for (var layer = 0; layer < Math.Max(1, layerCount); layer++)
        {
            var row = new List<string>();
            // Row field headers appear only on the bottom layer; upper layers leave those cells
            // blank.
            for (var d = 0; d < depth; d++) row.Add(layer == layerCount - 1 ? rowFields.ElementAtOrDefault(d)?.Header ?? string.Empty : string.Empty);
            foreach (var leaf in result.ColumnLeaves)
            {
                var path = PathOf(leaf);
                for (var f = 0; f < fieldCount; f++)
                {
                    if (!single && layer == layerCount - 1) row.Add(result.DataFields.ElementAtOrDefault(f)?.Header ?? string.Empty);
                    else row.Add(layer < path.Count ? path[layer] : string.Empty);
                }
            }
            yield return row;
        }
    }

    /// <summary>
    /// Escapes &amp;, &lt; and &gt; for element text. &amp; is replaced first so that the entities
    /// added afterwards are not escaped again.
    /// </summary>
    private static string HtmlEscape(string value) =>
        value.Replace("&", "&amp;", StringComparison.Ordinal)
            .Replace("<", "&lt;", StringComparison.Ordinal)
            .Replace(">", "&gt;", StringComparison.Ordinal);
}
