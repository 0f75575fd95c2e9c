/*
 * Keeps a table's columns, raw rows and all view settings, and derives the displayed row list on
 * demand. Every setter and toggle only clears a cached view, and the next read of View rebuilds it
 * in fixed steps: column text filters, value filters, the filter tree, free-text search, multi-key
 * sorting, nested grouping with per-group totals, and finally detail rows placed after their data
 * rows. Collapsed groups are tracked by path keys built during grouping, and open details by row
 * object identity. Column totals are computed over the data rows that are currently visible.
 */
using System.Globalization;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid.Columns;

namespace BilesenSeti.DataGrid.Data;

/// <summary>
/// Verinin, sütun tanımlarıyla birlikte tek kaynakta tutulduğu model.
/// Başlık ve satırlar aynı model üzerinden çizildiğinden, sütun sırası değişse bile hizalama doğal olarak bozulmaz.
/// </summary>
public sealed class GridSource
{
    /// <summary>
    /// Cached result of Resolve; null means stale, so many changes in a row cost only one rebuild
    /// on the next View read.
    /// </summary>
    private IReadOnlyList<object>? _view;
    private string? _search;
    private FilterGroup? _filterTree;
    private bool _hasDetail;
    private IReadOnlyList<object> _rows = [];
    private readonly Dictionary<string, string> _columnFilters = new(StringComparer.Ordinal);
    /// <summary>
    /// Each value set is copied into a new HashSet, so later changes to the caller's collection do
    /// not affect the filter.
    /// </summary>
    private readonly Dictionary<string, HashSet<string>> _valueFilters = new(StringComparer.Ordinal);
    /// <summary>
    /// A column with no entry is grouped ascending.
    /// </summary>
    private readonly Dictionary<string, bool> _groupDirection = new(StringComparer.Ordinal);
    /// <summary>
    /// Matched by reference, so two equal but distinct row objects keep separate detail states.
    /// </summary>
    private readonly HashSet<object> _openDetails = new(ReferenceEqualityComparer.Instance);
    private readonly List<string> _groups = [];
    /// <summary>
    /// Holds group path keys built in Group, such as "/Region=North/City=Oslo". A parent and its
    /// child groups therefore collapse independently.
    /// </summary>
    private readonly HashSet<string> _collapsedGroups = new(StringComparer.Ordinal);
    private readonly List<SortState> _sorts = [];
    /// <summary>
    /// Maps a grouping column to the aggregate column whose total orders its groups.
    /// </summary>
    private readonly Dictionary<string, string> _groupSummarySort = new(StringComparer.Ordinal);

    public GridSource(IReadOnlyList<GridColumn> columns)
    {
        Columns = columns;
    }

    public IReadOnlyList<GridColumn> Columns { get; }

    /// <summary>
    /// Ham kaynak veri; gridin gösterdiği satırlar buradan filtre, sıralama ve konumsal düzenlemelerle türetilir (<see cref="View"/>).
    /// </summary>
    public IReadOnlyList<object> Rows
    {
        get => _rows;
        // Open details are not pruned when rows are replaced; PruneDetails drops those whose rows
        // have left the source.
        set { _rows = value; Invalidate(); }
    }

    public string? Search
    {
        get => _search;
        set { _search = value; Invalidate(); }
    }

    /// <summary>
    /// Verilen satırın "toplam satırı" olup olmadığını söyler. Doluysa toplam satırları sıralamaya
    /// katılmaz, sıralanan verinin sonuna eklenir; boşsa hiç var sayılmaz.
    /// </summary>
    public Func<object, bool>? IsSummaryRow { get; set; }

    // -- filtre -------------------------------------------------------------

    /// <summary>Sütun metin filtresi: yalnız ilgili sütunun biçimli değerinde arar.</summary>
    public void SetColumnFilter(string column, string? text)
    {
        // Whitespace-only text removes the filter instead of storing it.
        if (string.IsNullOrWhiteSpace(text)) _columnFilters.Remove(column);
        else _columnFilters[column] = text;
        Invalidate();
    }

    public IReadOnlyDictionary<string, string> ColumnFilters => _columnFilters;

    /// <summary>
    /// Çoklu değer filtresi. <c>null</c> ya da boş küme filtreyi siler; aksi hâlde o sütundaki biçimli
    /// değerin kümede bulunması gerekir.
    /// </summary>
    public void SetValueFilter(string column, IReadOnlyCollection<string>? values)
    {
        if (values is null || values.Count == 0) _valueFilters.Remove(column);
        else _valueFilters[column] = [..values];
        Invalidate();
    }

    public IReadOnlyCollection<string>? ValueFilter(string column) =>
        _valueFilters.TryGetValue(column, out var set) ? set : null;

    /// <summary>Sütunun distinct biçimli değerleri, doğal (insan) sırasıyla (bkz. <see cref="NaturalStringComparer"/>).</summary>
    public IReadOnlyList<string> DistinctValues(GridColumn column) =>
        [.. _rows.Select(column.Format)
            .Distinct(StringComparer.Ordinal)
            .OrderBy(v => v, NaturalStringComparer.Instance)];

    /// <summary>Kayıt filtresi ağacı. <c>null</c> filtre yok.</summary>
    public FilterGroup? FilterTree
    {
        get => _filterTree;
        set { _filterTree = value; Invalidate(); }
    }

    /// <summary>Filtre ağacının içinde bir şey değiştiyse görünümü yeniden kurdurur.</summary>
    public void RefreshFilterTree() => Invalidate();

    // -- gruplama ----------------------------------------------------------

    /// <summary>Gruplanmışken grup düzeyindeki sıralama ters mi.</summary>
    public bool GroupDescending(string column) => _groupDirection.TryGetValue(column, out var d) && d;

    public void ToggleGroupSort(string column)
    {
        // The first toggle of a column with no entry makes it descending.
        _groupDirection[column] = !GroupDescending(column);
        Invalidate();
    }

    // -- detay -------------------------------------------------------------

    /// <summary>Açık detay satırının yüksekliği; verilmezse 0.</summary>
    public Func<object, double>? DetailHeightOf { get; set; }

    public bool IsDetailOpen(object row) => _openDetails.Contains(row);

    /// <summary>Açık detay sayısı.</summary>
    public int OpenDetailCount => _openDetails.Count;

    /// <summary>Açık detay satırları.</summary>
    public IReadOnlyList<object> OpenDetails => _openDetails.ToArray();

    /// <summary>Açık detay satırlarının görünüme eklenip eklenmeyeceği.</summary>
    public bool HasDetail
    {
        get => _hasDetail;
        set
        {
            _hasDetail = value;
            Invalidate();
        }
    }

    public bool ToggleDetail(object row) => SetDetail(row, !_openDetails.Contains(row));

    public bool SetDetail(object row, bool open)
    {
        // HashSet Add and Remove return false when nothing changes, so the view is only
        // invalidated on a real change, and the caller learns whether it happened.
        var changed = open ? _openDetails.Add(row) : _openDetails.Remove(row);
        if (changed) Invalidate();
        return changed;
    }

    /// <summary>
    /// Görünümdeki tüm veri satırlarının detayını açar; yeni açılanları döndürür.
    /// </summary>
    public IReadOnlyList<object> ExpandAllDetails()
    {
        var opened = new List<object>();
        // DataRows reads View, so only rows that pass the filters and sit under expanded groups
        // are opened; rows hidden in collapsed groups stay closed.
        foreach (var row in DataRows)
            if (_openDetails.Add(row)) opened.Add(row);
        if (opened.Count > 0) Invalidate();
        return opened;
    }

    public IReadOnlyList<object> CollapseAllDetails()
    {
        if (_openDetails.Count == 0) return [];
        // The rows are copied before clearing so the returned list still holds the closed rows.
        var closed = _openDetails.ToList();
        _openDetails.Clear();
        Invalidate();
        return closed;
    }

    /// <summary>
    /// Closes detail panels of rows that are no longer in the source.
    /// </summary>
    public IReadOnlyList<object> PruneDetails()
    {
        if (_openDetails.Count == 0) return [];
        // Uses the same reference comparer as _openDetails, so a row counts as alive only if the
        // same object is still in the source.
        var alive = new HashSet<object>(_rows, ReferenceEqualityComparer.Instance);
        // Materialized first because the set cannot be changed while it is being enumerated.
        var orphans = _openDetails.Where(r => !alive.Contains(r)).ToList();
        foreach (var orphan in orphans) _openDetails.Remove(orphan);
        if (orphans.Count > 0) Invalidate();
        return orphans;
    }

    /// <summary>
    /// Gruplama sütunları, düzey sırasıyla.
    /// </summary>
    public IReadOnlyList<string> GroupBy => _groups;

    /// <summary>
    /// Sütunu gruplamaya ekler ya da gruplamadan çıkarır; kapalı gruplar sıfırlanır.
    /// </summary>
    public void ToggleGroup(string column)
    {
        // A column that is already grouped is removed. Otherwise it is added as the deepest level,
        // but only if a column with that name exists. Collapsed keys are cleared because the group
        // paths change.
        if (!_groups.Remove(column) && Columns.Any(c => c.Name == column)) _groups.Add(column);
        _collapsedGroups.Clear();
        Invalidate();
    }

    /// <summary>Tüm gruplamayı kaldırır.</summary>
    public void ClearGroups()
    {
        _groups.Clear();
        _collapsedGroups.Clear();
        Invalidate();
    }

    public void ToggleGroupRow(GridGroupRow group)
    {
        // Remove returns false when the group was expanded, so the same call either expands or
        // collapses it.
        if (!_collapsedGroups.Remove(group.Key)) _collapsedGroups.Add(group.Key);
        Invalidate();
    }

    // -- sıralama ------------------------------------------------------------

    /// <summary>Birincil sıralama; atanınca diğer sıralamalar silinir.</summary>
    public SortState? Sort
    {
        get => _sorts.Count > 0 ? _sorts[0] : null;
        set
        {
            _sorts.Clear();
            if (value is not null) _sorts.Add(value);
            Invalidate();
        }
    }

    public IReadOnlyList<SortState> Sorts => _sorts;

    public void SetSorts(IEnumerable<SortState> sorts)
    {
        _sorts.Clear();
        foreach (var sort in sorts)
            if (Columns.Any(c => c.Name == sort.Column) && _sorts.All(s => s.Column != sort.Column)) _sorts.Add(sort);
        Invalidate();
    }

    public void ToggleSort(string column, bool append = false)
    {
        // Each call moves a column from unsorted to ascending, then descending, then unsorted.
        // Without append, the result replaces every sort through the Sort setter. With append,
        // only this column changes: a new column is added last as the lowest priority, and the
        // others keep their order.
        var at = _sorts.FindIndex(s => s.Column == column);
        if (!append)
            Sort = at < 0 ? new SortState(column, false)
                : _sorts[at].Descending ? null
                : new SortState(column, true);
        else if (at < 0)
        {
            if (Columns.Any(c => c.Name == column)) _sorts.Add(new SortState(column, false));
        }
        else if (_sorts[at].Descending) _sorts.RemoveAt(at);
        else _sorts[at] = new SortState(column, true);
        Invalidate();
    }

    public void ExpandAllGroups()
    {
        _collapsedGroups.Clear();
        Invalidate();
    }

    public void CollapseAllGroups()
    {
        // With no grouping there are no group rows to collapse.
        if (_groups.Count == 0) return;
        _collapsedGroups.Clear();
        // Nested group rows only appear under expanded parents, so everything is expanded first to
        // reveal every level's key. Those keys are then collected from the rebuilt view.
        Invalidate();  // önce tam satır görünümü
        foreach (var group in View.OfType<GridGroupRow>()) _collapsedGroups.Add(group.Key);
        Invalidate();
    }

    /// <summary>Grupların, anahtar yerine hangi toplam sütununun değerine göre sıralanacağı.</summary>
    public string? GroupSortBySummary(string column) =>
        _groupSummarySort.TryGetValue(column, out var by) ? by : null;

    public void SetGroupSortBySummary(string column, string? summaryColumn)
    {
        // A missing or unknown summary column removes the setting, and groups go back to ordering
        // by key.
        if (summaryColumn is null || Columns.All(c => c.Name != summaryColumn)) _groupSummarySort.Remove(column);
        else _groupSummarySort[column] = summaryColumn;
        Invalidate();
    }

    // -- görünüm -------------------------------------------------------------

    /// <summary>Görüntülenen satırlar: arama, grup, sıralama ve grup özetleri uygulandıktan sonraki hâli.</summary>
    public IReadOnlyList<object> View => _view ??= Resolve();

    public int TotalCount => _rows.Count;

    public void Refresh() => Invalidate();

    private void Invalidate() => _view = null;

    /// <summary>
    /// Each filter adds a lazy Where, so a row must pass all of them. Nothing is evaluated until
    /// sorting or the ToList below.
    /// </summary>
    private List<object> Resolve()
    {
        IEnumerable<object> set = _rows;

        foreach (var (columnName, text) in _columnFilters)
        {
            var column = Columns.FirstOrDefault(c => c.Name == columnName);
            // A filter on a column that no longer exists is ignored instead of hiding every row.
            if (column is null) continue;
            // The needle is normalized once, and each cell is normalized the same way, so matching
            // follows TextSearch.Normalize and then an ordinal substring check.
            var needle = Normalize(text);
            set = set.Where(r => Normalize(column.Format(r)).Contains(needle, StringComparison.Ordinal));
        }

        foreach (var (columnName, values) in _valueFilters)
        {
            var column = Columns.FirstOrDefault(c => c.Name == columnName);
            if (column is null) continue;
            // Needs an exact match with the column's formatted text.
            set = set.Where(r => values.Contains(column.Format(r)));
        }

        if (_filterTree is { } tree)
            set = set.Where(r => tree.Matches(r, Columns));

        if (!string.IsNullOrWhiteSpace(_search))
        {
            var needle = Normalize(_search);
            // Search only looks at columns visible when the view is built.
            var visible = Columns.Where(c => c.IsVisible).ToList();
            set = set.Where(r => visible.Any(c => Normalize(c.Format(r)).Contains(needle, StringComparison.Ordinal)));
        }

        // Sort entries whose column no longer exists are dropped, and the remaining keys keep
        // their priority order.
        var keys = _sorts.Select(s => (Column: Columns.FirstOrDefault(c => c.Name == s.Column), s.Descending))
            .Where(k => k.Column is not null)
            .Select(k => (Column: k.Column!, k.Descending))
            .ToList();
        if (keys.Count > 0) set = SortRows(set, keys);

        var rows = set.ToList();
        // Grouping starts at level 0 with an empty path prefix.
        var result = _groups.Count == 0 ? rows : Group(rows, 0, string.Empty);

        return HasDetail && _openDetails.Count > 0 ? InterleaveDetails(result) : result;
    }

    private IEnumerable<object> SortRows(
        IEnumerable<object> stream, List<(GridColumn Column, bool Descending)> keys)
    {
        // Summary rows are taken out before sorting and added after the sorted data rows in their
        // original order. Without a predicate every row is sorted. When no sort is active, summary
        // rows stay where they are.
        var isSummary = IsSummaryRow;
        var loaded = stream.ToList();
        var data = isSummary is null ? loaded : loaded.Where(r => !isSummary(r));
        var summaries = isSummary is null ? [] : loaded.Where(isSummary).ToList();

        var (firstColumn, firstDescending) = keys[0];
        // The first key puts rows whose comparable value is null last in both directions, because
        // false orders before true. For example, descending over 3, null, 1 gives 3, 1, null.
        IOrderedEnumerable<object> ordered = firstDescending
            ? data.OrderBy(r => firstColumn.Comparable(r) is null).ThenByDescending(firstColumn.Comparable, SortKeyComparer.Instance)
            : data.OrderBy(r => firstColumn.Comparable(r) is null).ThenBy(firstColumn.Comparable, SortKeyComparer.Instance);

        foreach (var (column, descending) in keys.Skip(1))
        {
            // Each later key keeps the same nulls-last rule within ties of the earlier keys.
            ordered = ordered.ThenBy(r => column.Comparable(r) is null);
            ordered = descending
                ? ordered.ThenByDescending(column.Comparable, SortKeyComparer.Instance)
                : ordered.ThenBy(column.Comparable, SortKeyComparer.Instance);
        }

        return ordered.Concat(summaries);
    }

    private List<object> InterleaveDetails(List<object> rows)
    {
        // Sized for the worst case, where every open detail is visible.
        var result = new List<object>(rows.Count + _openDetails.Count);
        foreach (var row in rows)
        {
            result.Add(row);
            // Group rows never get detail rows. When DetailHeightOf is not set, the detail height
            // is 0.
            if (row is not GridGroupRow && _openDetails.Contains(row))
                result.Add(new GridDetailRow { Item = row, Height = DetailHeightOf?.Invoke(row) ?? 0 });
        }
        return result;
    }

    private static object? GroupKey(GridColumn column, object row)
    {
        // Date columns group by calendar day, so different times on one day share a group. A
        // DateTimeOffset uses its own clock time, not UTC.
        var raw = column.Value(row);
        return column.Kind == ColumnKind.Date ? raw switch
        {
            DateTime d => d.Date,
            DateOnly d => d.ToDateTime(TimeOnly.MinValue),
            DateTimeOffset d => d.DateTime.Date,
            _ => raw,
        } : raw;
    }

    private List<object> Group(List<object> rows, int level, string pathPrefix)
    {
        // At the deepest level the data rows themselves are returned.
        if (level >= _groups.Count) return rows;
        var column = Columns.FirstOrDefault(c => c.Name == _groups[level]);
        // If a grouping column no longer exists, grouping stops at this level and the rows are
        // returned flat.
        if (column is null) return rows;

        var result = new List<object>();
        var grouped = rows.GroupBy(r => GroupKey(column, r));

        var summaryColumn = GroupSortBySummary(column.Name);
        // Totals use each group's full member list, whether or not the group is collapsed.
        var entries = grouped
            .Select(g => (g.Key, Rows: g.ToList()))
            .Select(g => (g.Key, g.Rows, Totals: ResolveTotals(g.Rows)))
            .ToList();

        // Groups whose metric is null always come last. The rest are ordered by the metric in the
        // column's group direction.
        var orderedEntries = GroupDescending(column.Name) ? entries
            .OrderBy(g => GroupMetric(summaryColumn, g.Key, g.Totals) is null)
            .ThenByDescending(g => GroupMetric(summaryColumn, g.Key, g.Totals), SortKeyComparer.Instance)
            : entries
                .OrderBy(g => GroupMetric(summaryColumn, g.Key, g.Totals) is null)
                .ThenBy(g => GroupMetric(summaryColumn, g.Key, g.Totals), SortKeyComparer.Instance);

        foreach (var (key, members, totals) in orderedEntries)
        {
            // The label is the first member's formatted value. Text that is empty after formatting
            // is replaced by the localized empty-value label.
            var label = column.Format(members[0]);
            // For example, level 0 Region "North" gets "/Region=North", and a City "Oslo" inside
            // it gets "/Region=North/City=Oslo". Invariant culture keeps the keys the same
            // whatever the UI culture is.
            var path = pathPrefix + "/" + column.Name + "=" +
                       Convert.ToString(key, CultureInfo.InvariantCulture);
            var expanded = !_collapsedGroups.Contains(path);

            result.Add(new GridGroupRow
            {
                Column = column,
                Value = key,
                Label = string.IsNullOrEmpty(label) ? Loc.Get("DataGrid.EmptyValue") : label,
                Depth = level,
                Count = members.Count,
                Key = path,
                IsExpanded = expanded,
                Totals = totals,
            });

            // A collapsed group hides all of its members, including nested group rows.
            if (expanded) result.AddRange(Group(members, level + 1, path));
        }

        return result;
    }

    private Dictionary<string, decimal?> ResolveTotals(List<object> set)
    {
        var totals = new Dictionary<string, decimal?>(StringComparer.Ordinal);
        // Only columns with an aggregate get an entry, keyed by column name.
        foreach (var column in Columns.Where(c => c.Aggregate != ColumnAggregate.None))
            totals[column.Name] = Aggregate(column, set);
        return totals;
    }

    /// <summary>
    /// Görünümdeki veri satırları üzerindeki toplam.
    /// </summary>
    public decimal? Total(GridColumn column) => Aggregate(column, DataRows);

    /// <summary>
    /// Görünüm satırları içindeki <b>veri</b> satırları — grup ve detay satırları elenir.
    /// </summary>
    private List<object> DataRows =>
        View.Where(r => r is not (GridGroupRow or GridDetailRow)).ToList();

    /// <summary>
    /// Grup satırlarının sıralama anahtarı: seçili toplam sütununun değeri; yoksa grubun anahtarı.
    /// </summary>
    private static IComparable? GroupMetric(string? summaryColumn, object? key, Dictionary<string, decimal?> totals) =>
        summaryColumn is not null && totals.TryGetValue(summaryColumn, out var v) ? v : SortKeyComparer.Normalize(key);

    private static decimal? Aggregate(GridColumn column, List<object> set)
    {
        if (column.Aggregate == ColumnAggregate.None) return null;
        // Count counts every row, including rows without a numeric value, and gives 0 for an empty
        // set.
        if (column.Aggregate == ColumnAggregate.Count) return set.Count;
        if (set.Count == 0) return null;

        // Values that NumberParsing.ToDecimal cannot turn into a number are left out.
        var numbers = set.Select(r => NumberParsing.ToDecimal(column.Value(r)))
            .Where(d => d.HasValue).Select(d => d!.Value).ToList();
        // When no value is numeric, Sum gives 0 while Average, Min and Max give null.
        if (numbers.Count == 0) return column.Aggregate == ColumnAggregate.Sum ? 0m : null;

        return column.Aggregate switch
        {
            ColumnAggregate.Sum => numbers.Sum(),
            ColumnAggregate.Average => Math.Round(numbers.Average(), column.Decimals, MidpointRounding.AwayFromZero),
            ColumnAggregate.Min => numbers.Min(),
            ColumnAggregate.Max => numbers.Max(),
            _ => null,
        };
    }

    internal static string Normalize(string? text) => TextSearch.Normalize(text);
}
