/*
 * Turns a flat list of records into a pivot result. Compute builds a row axis and a column axis as
 * node trees. Each axis records, for every record, the leaf indices it falls into. The value
 * fields are turned into numbered measure slots and per-field plans. One pass over the records
 * then fills an accumulator for each row leaf, column leaf and slot. The accumulators are reduced
 * to raw cell values, rewritten for percentage or difference display, and finally given text. Each
 * step reads what the step before it wrote, so the order of the calls in Compute must stay as it
 * is.
 */
using System.Globalization;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.DataGrid.Data;

namespace BilesenSeti.DataGrid.Pivot;

/// <summary>
/// Verilen kayıtlardan satır ve sütun eksenlerinin düğüm ağaçlarını kurar, her kaydı
/// düştüğü yapraklara tek geçişte biriktirir, hücre değerlerini toplama kuralına göre
/// çözer, yüzde/fark gösterimlerini uygular ve hücre metinlerini biçimlendirir.
/// </summary>
public static class PivotEngine
{
    /// <summary>
    /// Used as the path and key of grand-total nodes, and as the last path segment of subtotal
    /// nodes, so total keys stay apart from keys built from field values.
    /// </summary>
    private const string TotalKey = "\u0001T";

    /// <summary>
    /// Düğüm anahtarında yol parçalarını ayıran, görünür bir alan değerinde bulunmayan
    /// ayraç.
    /// </summary>
    private const char Separator = '\u001F';

    public static PivotResult Compute(
        IReadOnlyList<object> records,
        IReadOnlyList<PivotField> fields,
        PivotState state)
    {
        // Formula problems such as undefined names, parse errors and cycles are collected here as
        // localized messages instead of being thrown, and they are returned in the result.
        var errors = new List<string>();
        var rowFields = fields.Where(f => f.Role == PivotRole.Row).ToList();
        var columnFields = fields.Where(f => f.Role == PivotRole.Column).ToList();
        var dataFields = fields.Where(f => f.Role == PivotRole.Value).ToList();
        // The row and column axes are built independently from the same records, so record i has a
        // row-leaf list and a column-leaf list, and Accumulate pairs them up.
        var rows = BuildAxis(records, rowFields, state.CollapsedRows, state.ShowRowSubTotals, state.ShowRowGrandTotals);
        var columns = BuildAxis(records, columnFields, state.CollapsedColumns, state.ShowColumnSubTotals, state.ShowColumnGrandTotals);
        // This can add more measure slots than there are data fields, because a calculated field
        // that aggregates first takes one slot per referenced field.
        var measurement = ResolveMeasures(fields, dataFields, errors);
        // The column count passed here is the width of each row's accumulator block, given in
        // column leaves.
        var cells = Accumulate(records, rows, columns, measurement, dataFields, columns.Leaves.Count);
        var result = new PivotResult
        {
            RowTree = rows.Tree,
            RowLeaves = rows.Leaves,
            ColumnTree = columns.Tree,
            ColumnLeaves = columns.Leaves,
            DataFields = dataFields,
            RowDepth = Math.Max(1, rowFields.Count),
            ColumnDepth = columnFields.Count,
            Cells = cells,
            Errors = errors
        };
        // ApplyDisplay reads the Raw values that Accumulate wrote, and WriteText formats the
        // Display values that ApplyDisplay wrote, so these two calls must stay in this order.
        ApplyDisplay(result);
        WriteText(result);
        return result;
    }

    // --- Eksen -----------------------------------------------------------------

    /// <summary>
    /// Eksendeki alanlardan düğüm ağacını kurar. Yaprak sırası ağaçtaki iniş sırasıyla
    /// aynıdır; her kaydın düştüğü yaprak indeksleri (alt toplam ve genel toplam
    /// yaprakları dahil) dağıtım listesine yazılır.
    /// </summary>
    private static Axis BuildAxis(
        IReadOnlyList<object> records,
        List<PivotField> fields,
        ISet<string> collapsed,
        bool subTotals,
        bool grandTotal)
    {
        // The leaves are collected in depth-first order, and each node's LeafIndex equals its
        // position in this list. The accumulator and cell arrays are indexed by that position.
        var leaves = new List<PivotNode>();
        // For each record, this holds the list of leaf indices it counts towards: its deepest
        // visible node, every expanded ancestor's subtotal, and the grand total.
        var distribution = new List<int>[records.Count];
        for (var i = 0; i < distribution.Length; i++)
        {
            distribution[i] = new List<int>();
        }

        if (fields.Count == 0)
        {
            // Alansız bir eksen, tüm kayıtları içeren tek bir toplam düğümü verir.
            var totalLabel = Loc.Get("Pivot.Total");
            // This branch ignores the subtotal and grand-total flags. Even with zero records the
            // axis has this one leaf, so the leaf count is at least 1.
            var total = new PivotNode
            {
                Path = [TotalKey],
                Labels = [totalLabel],
                Key = TotalKey,
                Label = totalLabel,
                FieldName = string.Empty,
                Depth = 0,
                LeafCount = 1,
                IsGrandTotal = true,
                LeafIndex = 0
            };
            leaves.Add(total);
            for (var i = 0; i < records.Count; i++)
            {
                // Every record counts towards leaf 0, so a field-less column axis gives one column
                // that holds whole-row totals.
                distribution[i].Add(0);
            }

            return Pack([total], leaves, distribution);
        }

        // Eksen değerleri kayıt ve seviye başına bir kez hesaplanır; ağaç kurulurken
        // yeniden çağrılmaz.
        var tuples = new (string Raw, string Display)[records.Count][];
        for (var i = 0; i < records.Count; i++)
        {
            var tuple = new (string Raw, string Display)[fields.Count];
            for (var level = 0; level < fields.Count; level++)
            {
                // AxisValue gives a raw string, used for grouping, sorting and the node key, and a
                // display string, used only for the label.
                tuple[level] = fields[level].AxisValue(records[i]);
            }
            tuples[i] = tuple;
        }

        // The recursion starts with every record index at level 0, with an empty parent path and
        // empty labels. It appends leaves and distribution entries as it goes.
        var tree = BuildLevel(
            [.. Enumerable.Range(0, records.Count)], 0,
            [], [], fields, tuples, collapsed, subTotals, leaves, distribution);
        // With no records the grand total is left out, so an empty data set gives an empty tree
        // and no leaves.
        if (grandTotal && records.Count > 0)
        {
            var grandTotalLabel = Loc.Get("Pivot.GrandTotal");
            var total = new PivotNode
            {
                Path = [TotalKey],
                Labels = [grandTotalLabel],
                Key = TotalKey,
                Label = grandTotalLabel,
                FieldName = string.Empty,
                Depth = 0,
                LeafCount = 1,
                IsGrandTotal = true,
                LeafIndex = leaves.Count
            };
            for (var i = 0; i < records.Count; i++)
            {
                distribution[i].Add(total.LeafIndex);
            }

            leaves.Add(total);
            tree.Add(total);
        }

        return Pack(tree, leaves, distribution);
    }

    /// <summary>
    /// Packs the tree, the leaves and the frozen distribution into one Axis value.
    /// </summary>
    private static Axis Pack(List<PivotNode> tree, List<PivotNode> leaves, List<int>[] distribution)
    {
        // Dağıtım listeleri, toplama sırasında hızlı dolaşım için dizilere dondurulur.
        var distributed = new int[distribution.Length][];
        for (var i = 0; i < distribution.Length; i++)
        {
            distributed[i] = distribution[i].ToArray();
        }

        return new Axis { Tree = tree, Leaves = leaves, Distribution = distributed };
    }

    private static List<PivotNode> BuildLevel(
        List<int> records,
        int level,
        string[] parentPath,
        string[] parentLabels,
        List<PivotField> fields,
        (string Raw, string Display)[][] paths,
        ISet<string> collapsed,
        bool subTotals,
        List<PivotNode> leaves,
        List<int>[] distribution)
    {
        var field = fields[level];
        // Records are grouped by their raw value at this level using ordinal comparison. Two raw
        // values that differ only in case therefore become separate nodes.
        var byValue = new Dictionary<string, List<int>>(StringComparer.Ordinal);
        foreach (var record in records)
        {
            var raw = paths[record][level].Raw;
            if (!byValue.TryGetValue(raw, out var bucket))
            {
                bucket = [];
                byValue[raw] = bucket;
            }

            bucket.Add(record);
        }

        // Boş değer sıralamaya katılmaz ve her zaman sonda yer alır.
        var values = byValue.Keys
            .Where(k => k.Length > 0)
            .OrderBy(k => k, NaturalStringComparer.Instance)
            .ToList();
        // Reversing after the natural sort gives a descending order. The empty value is added only
        // after this step, so it stays last in both directions.
        if (field.SortDescending)
        {
            values.Reverse();
        }

        if (byValue.ContainsKey(string.Empty))
        {
            values.Add(string.Empty);
        }

        var nodes = new List<PivotNode>(values.Count);
        // Nodes at the last level can never expand, so they are always leaves, whatever the
        // collapsed set contains.
        var isLast = level == fields.Count - 1;
        foreach (var value in values)
        {
            var bucket = byValue[value];
            var path = new string[parentPath.Length + 1];
            Array.Copy(parentPath, path, parentPath.Length);
            path[^1] = value;
            var labels = new string[parentLabels.Length + 1];
            Array.Copy(parentLabels, labels, parentLabels.Length);
            // The label comes from the first record in the bucket. Records that share a raw value
            // but have a different display string show that first record's text.
            labels[^1] = paths[bucket[0]][level].Display;
            // For example, a path of "A" then "B" gives the key A, separator, B. The collapsed set
            // is matched against keys of this form.
            var key = string.Join(Separator, path);
            // A node is expanded unless its key is in the collapsed set. A collapsed node becomes
            // a leaf that holds every record of its bucket.
            var expanded = !isLast && !collapsed.Contains(key);
            var node = new PivotNode
            {
                Path = path,
                Labels = labels,
                Key = key,
                Label = labels[^1],
                FieldName = field.Name,
                Depth = level,
                IsExpanded = expanded,
                IsCollapsible = !isLast
            };
            if (expanded)
            {
                // The children are built before the subtotal, so the subtotal's leaf index comes
                // after all of its descendants' leaf indices.
                foreach (var child in BuildLevel(bucket, level + 1, path, labels,
                             fields, paths, collapsed, subTotals, leaves, distribution))
                {
                    node.Children.Add(child);
                }

                if (subTotals)
                {
                    // The subtotal's path is the parent path plus TotalKey, and its depth is one
                    // level below the parent, so it sits beside the node's children.
                    var subTotalPath = new string[path.Length + 1];
                    Array.Copy(path, subTotalPath, path.Length);
                    subTotalPath[^1] = TotalKey;
                    var subTotalLabel = Loc.Format("Pivot.SubTotal", node.Label);
                    var subTotalLabels = new string[labels.Length + 1];
                    Array.Copy(labels, subTotalLabels, labels.Length);
                    subTotalLabels[^1] = subTotalLabel;
                    var subTotal = new PivotNode
                    {
                        Path = subTotalPath,
                        Labels = subTotalLabels,
                        Key = string.Join(Separator, subTotalPath),
                        Label = subTotalLabel,
                        FieldName = field.Name,
                        Depth = level + 1,
                        LeafCount = 1,
                        IsSubTotal = true,
                        LeafIndex = leaves.Count
                    };
                    foreach (var record in bucket)
                    {
                        // Every record in the bucket is added to the subtotal leaf, on top of the
                        // deeper leaf it already received.
                        distribution[record].Add(subTotal.LeafIndex);
                    }

                    leaves.Add(subTotal);
                    node.Children.Add(subTotal);
                }

                // For example, three child leaves plus a subtotal give a LeafCount of 4. Expanded
                // nodes get no LeafIndex of their own, because they are not leaves.
                node.LeafCount = node.Children.Sum(c => c.LeafCount);
            }
            else
            {
                // A collapsed or last-level node is a single leaf that collects every record of
                // its group.
                node.LeafCount = 1;
                node.LeafIndex = leaves.Count;
                foreach (var record in bucket)
                {
                    distribution[record].Add(node.LeafIndex);
                }

                leaves.Add(node);
            }

            nodes.Add(node);
        }

        return nodes;
    }

    // --- Ölçü ve toplama -------------------------------------------------------

    private static Measurement ResolveMeasures(
        IReadOnlyList<PivotField> allFields,
        IReadOnlyList<PivotField> dataFields,
        List<string> errors)
    {
        // Each measure slot has a per-record value function and the aggregate it is reduced with.
        // Both lists share the same slot index.
        var measures = new List<Measure>();
        var slotAggregates = new List<ColumnAggregate>();
        var plans = new List<Plan>();
        // Formulas are cached by field name, including failures stored as null. A field is
        // therefore compiled and reported at most once, however many plans reference it.
        var compiled = new Dictionary<string, PivotExpression?>(StringComparer.Ordinal);
        var calculatedPlans = new Dictionary<string, Plan>(StringComparer.Ordinal);

        // Adds a slot and returns its index. Slots are numbered in the order they are created.
        int NewMeasure(Func<object, decimal?> value, ColumnAggregate aggregate)
        {
            measures.Add(new Measure { Value = value });
            slotAggregates.Add(aggregate);
            return measures.Count - 1;
        }

        PivotField? Find(string name)
            => allFields.FirstOrDefault(f => f.Name == name);

        PivotExpression? Compile(PivotField field)
        {
            if (compiled.TryGetValue(field.Name, out var cached))
            {
                return cached;
            }

            PivotExpression? expression;
            try
            {
                expression = PivotExpression.Compile(field.Expression);
                // A formula that names a field not present among all fields is rejected here.
                // Later code that calls Find on a formula reference can therefore use the
                // null-forgiving operator.
                var undefined = expression.References.Where(r => Find(r) is null).ToList();
                if (undefined.Count > 0)
                {
                    errors.Add(string.Format(
                        CultureInfo.InvariantCulture,
                        Loc.Get("Pivot.Error.Undefined"),
                        field.Header,
                        string.Join(", ", undefined)));
                    expression = null;
                }
            }
            catch (FormatException ex)
            {
                errors.Add(string.Format(
                    CultureInfo.InvariantCulture, Loc.Get("Pivot.Error.Message"), field.Header, ex.Message));
                expression = null;
            }

            compiled[field.Name] = expression;
            return expression;
        }

        // Resolves a field to a per-record value function; calculated fields evaluate their
        // formula on each record. A cyclic dependency is reported and yields null.
        Func<object, decimal?>? ResolvePerRow(PivotField field, HashSet<string> trail)
        {
            if (!field.IsCalculated)
            {
                return Number(field);
            }

            // If the name is already on the trail, this field is being resolved while it is still
            // in progress. For example, A referencing B and B referencing A ends here with an
            // error and null.
            if (!trail.Add(field.Name))
            {
                errors.Add(string.Format(
                    CultureInfo.InvariantCulture,
                    Loc.Get("Pivot.Error.Cyclic"),
                    field.Header,
                    string.Join(" → ", trail), field.Name));
                return null;
            }

            try
            {
                var formula = Compile(field);
                if (formula is null)
                {
                    return null;
                }

                var sources = new Dictionary<string, Func<object, decimal?>>(StringComparer.Ordinal);
                foreach (var reference in formula.References)
                {
                    // The trail is passed down, so a cycle through any number of calculated fields
                    // is caught. A null from any reference makes the whole field unresolvable.
                    var resolved = ResolvePerRow(Find(reference)!, trail);
                    if (resolved is null)
                    {
                        return null;
                    }

                    sources[reference] = resolved;
                }

                // The returned function evaluates the formula for one record, asking each
                // referenced source for that record's value. Names without a source evaluate as
                // null.
                return record => formula.Evaluate(name => sources.TryGetValue(name, out var source) ? source(record) : null);
            }
            finally
            {
                // The name is removed again when this field is finished. Two references that share
                // a dependency, such as A using B and C where both use D, are then not mistaken
                // for a cycle.
                trail.Remove(field.Name);
            }
        }

        // Resolves calculated fields to the engine plan. Calculated fields referenced by
        // other calculated fields are planned recursively; cyclic dependency is detected.
        Plan PlanFor(PivotField field, HashSet<string> trail)
        {
            // Finished plans are reused, so a calculated field referenced by several others is
            // planned once and its slots are shared. A plan that failed a cycle check returns
            // before it is stored.
            if (calculatedPlans.TryGetValue(field.Name, out var plan))
            {
                return plan;
            }

            if (!trail.Add(field.Name))
            {
                errors.Add(string.Format(
                    CultureInfo.InvariantCulture,
                    Loc.Get("Pivot.Error.Cyclic"),
                    field.Header,
                    string.Join(" → ", trail), field.Name));
                return new Plan { Field = field, IsInvalid = true };
            }

            try
            {
                plan = BuildPlan(field, trail);
            }
            finally
            {
                trail.Remove(field.Name);
            }

            calculatedPlans[field.Name] = plan;
            return plan;
        }

        Plan BuildPlan(PivotField field, HashSet<string> trail)
        {
            var formula = Compile(field);
            if (formula is null)
            {
                return new Plan { Field = field, IsInvalid = true };
            }

            // In per-row mode the formula is turned into one per-record function, and that
            // function gets a single slot reduced with the field's own aggregate.
            if (field.CalcMode == PivotCalcMode.PerRow)
            {
                // Per-row mode: the formula is evaluated for each record and the results are
                // aggregated with the field's own aggregate.
                var sources = new Dictionary<string, Func<object, decimal?>>(StringComparer.Ordinal);
                foreach (var reference in formula.References)
                {
                    // Calculated references are evaluated per record here too, even when they use
                    // a different mode themselves.
                    var resolved = ResolvePerRow(Find(reference)!, trail);
                    if (resolved is null)
                    {
                        errors.Add(string.Format(
                            CultureInfo.InvariantCulture,
                            Loc.Get("Pivot.Error.Unresolved"),
                            field.Header, reference));
                        return new Plan { Field = field, IsInvalid = true };
                    }

                    sources[reference] = resolved;
                }

                return new Plan
                {
                    Field = field,
                    Formula = formula,
                    Slot = NewMeasure(record => formula.Evaluate(name => sources.TryGetValue(name, out var s) ? s(record) : null), field.Aggregate)
                };
            }

            // The other mode evaluates the formula on values that are already aggregated. For
            // example, a ratio of two fields divides the group's summed values instead of summing
            // per-record ratios.
            var references = new Dictionary<string, int>(StringComparer.Ordinal);
            var dependencies = new Dictionary<string, Plan>(StringComparer.Ordinal);
            foreach (var reference in formula.References)
            {
                var source = Find(reference)!;
                if (source.IsCalculated)
                {
                    var dependency = PlanFor(source, trail);
                    if (dependency.IsInvalid)
                    {
                        errors.Add(string.Format(
                            CultureInfo.InvariantCulture,
                            Loc.Get("Pivot.Error.Unresolved"),
                            field.Header, source.Header));
                        return new Plan { Field = field, IsInvalid = true };
                    }

                    dependencies[reference] = dependency;
                }
                else
                {
                    // A plain reference is reduced with the aggregate of a matching non-calculated
                    // data field, or with Sum if there is none. Each reference gets its own slot,
                    // even when that field is already measured elsewhere.
                    var aggregate = dataFields.FirstOrDefault(v => v.Name == reference && !v.IsCalculated)?.Aggregate
                        ?? ColumnAggregate.Sum;
                    references[reference] = NewMeasure(Number(source), aggregate);
                }
            }

            return new Plan { Field = field, Formula = formula, References = references, Dependencies = dependencies };
        }

        // Plans are added in data-field order, so Plans[k] belongs to DataFields[k]. Each
        // calculated field starts with a fresh, empty trail.
        foreach (var field in dataFields)
        {
            plans.Add(field.IsCalculated
                ? PlanFor(field, new HashSet<string>(StringComparer.Ordinal))
                : new Plan { Field = field, Slot = NewMeasure(Number(field), field.Aggregate) });
        }

        return new Measurement { Measures = measures, Plans = plans, SlotAggregates = slotAggregates };
    }

    /// <summary>
    /// Wraps the field's value in NumberParsing.ToDecimal. A null result still counts the record in
    /// Records but leaves it out of Sum, Count, Min and Max.
    /// </summary>
    private static Func<object, decimal?> Number(PivotField field)
        => record => NumberParsing.ToDecimal(field.Value(record));

    private static PivotCell?[][] Accumulate(
        IReadOnlyList<object> records,
        Axis rows,
        Axis columns,
        Measurement measurement,
        IReadOnlyList<PivotField> dataFields,
        int columnCount)
    {
        var measureCount = measurement.Measures.Count;
        var valueCount = dataFields.Count;
        var cells = new PivotCell?[rows.Leaves.Count][];
        // With nothing to measure, every row stays null, and the later steps skip these rows.
        if (measureCount == 0 || columnCount == 0 || valueCount == 0)
        {
            return cells;
        }

        // Accumulators for each row leaf are allocated only when a record first reaches that row.
        // Rows that no record reaches stay null, and so do their cell rows.
        var accumulators = new Accumulator[rows.Leaves.Count][];
        var raw = new decimal?[measureCount];
        for (var i = 0; i < records.Count; i++)
        {
            var rowLeaves = rows.Distribution[i];
            var columnLeaves = columns.Distribution[i];
            // A record that reaches no leaf on either axis adds nothing to any cell.
            if (rowLeaves.Length == 0 || columnLeaves.Length == 0)
            {
                continue;
            }

            // Each measure is evaluated once per record, however many row and column leaves the
            // record is added to.
            for (var m = 0; m < measureCount; m++)
            {
                raw[m] = measurement.Measures[m].Value(records[i]);
            }

            foreach (var row in rowLeaves)
            {
                var slots = accumulators[row] ??= new Accumulator[columnCount * measureCount];
                foreach (var column in columnLeaves)
                {
                    // The slots of one row are laid out as column by measure. For example, with 3
                    // measures, column leaf 2 uses slots 6 to 8.
                    var offset = column * measureCount;
                    for (var m = 0; m < measureCount; m++)
                    {
                        ref var acc = ref slots[offset + m];
                        // Records is counted before the null check, so it counts every record that
                        // reaches the slot, while Count counts only records with a numeric value.
                        acc.Records++;
                        if (raw[m] is not { } value)
                        {
                            continue;
                        }

                        // The first numeric value sets both Min and Max, because the default of
                        // zero is not a real observation.
                        if (acc.Count == 0)
                        {
                            acc.Min = value;
                            acc.Max = value;
                        }
                        else if (value < acc.Min)
                        {
                            acc.Min = value;
                        }
                        else if (value > acc.Max)
                        {
                            acc.Max = value;
                        }

                        acc.Sum += value;
                        acc.Count++;
                    }
                }
            }
        }

        for (var rowLeaf = 0; rowLeaf < rows.Leaves.Count; rowLeaf++)
        {
            var source = accumulators[rowLeaf];
            if (source is null)
            {
                continue;
            }

            // Cells are laid out as column by value field, not column by measure. For example,
            // with 2 value fields, column leaf 3 and value field 1 go to index 7.
            var row = new PivotCell?[columnCount * valueCount];
            cells[rowLeaf] = row;
            var rowNode = rows.Leaves[rowLeaf];
            for (var columnLeaf = 0; columnLeaf < columnCount; columnLeaf++)
            {
                var offset = columnLeaf * measureCount;
                // A column that no record reaches in this row keeps null cells rather than zero
                // cells.
                if (!HasRecords(source, offset, measureCount))
                {
                    continue;
                }

                var columnNode = columns.Leaves[columnLeaf];
                for (var valueField = 0; valueField < valueCount; valueField++)
                {
                    var value = RawValue(measurement, measurement.Plans[valueField], source, offset);
                    row[columnLeaf * valueCount + valueField] = new PivotCell
                    {
                        Raw = value,
                        Display = value,
                        Text = string.Empty,
                        IsGrandTotal = rowNode.IsGrandTotal || columnNode.IsGrandTotal,
                        IsSubTotal = rowNode.IsSubTotal || columnNode.IsSubTotal
                    };
                }
            }
        }

        return cells;
    }

    /// <summary>
    /// Reports whether any slot of this column block was reached by at least one record, even one
    /// whose value was null.
    /// </summary>
    private static bool HasRecords(Accumulator[] source, int offset, int measureCount)
    {
        for (var m = 0; m < measureCount; m++)
        {
            if (source[offset + m].Records > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ham hücre değerini çözer. Hesaplanmış bir alan, formülünü toplanmış ölçüler ve
    /// bağımlı olduğu planlar üzerinden değerlendirir.
    /// </summary>
    private static decimal? RawValue(Measurement measurement, Plan plan, Accumulator[] source, int offset)
    {
        if (plan.IsInvalid)
        {
            return null;
        }

        // A directly measured plan reduces its own slot. Slot stays -1 for calculated plans that
        // aggregate first.
        if (plan.Slot >= 0)
        {
            return Resolve(source[offset + plan.Slot], measurement.SlotAggregates[plan.Slot]);
        }

        // Formula names are looked up among the referenced slots first, then among dependent
        // plans, which are resolved recursively in the same cell. Any other name gives null.
        return plan.Formula?.Evaluate(name =>
            plan.References.TryGetValue(name, out var slot)
                ? Resolve(source[offset + slot], measurement.SlotAggregates[slot])
                : plan.Dependencies.TryGetValue(name, out var dependency)
                    ? RawValue(measurement, dependency, source, offset) : null);
    }

    /// <summary>
    /// Biriktiriciyi toplama kuralına göre ölçü değerine indirger.
    /// </summary>
    private static decimal? Resolve(Accumulator accumulator, ColumnAggregate aggregate)
    {
        // The Count branch comes first so that records with only null values still count. For
        // example, 5 records of which 2 are null give 5.
        if (aggregate == ColumnAggregate.Count)
        {
            // Count, değeri boş olanlar dahil tüm kayıtları sayar.
            return accumulator.Records;
        }

        if (accumulator.Count == 0)
        {
            // When no record had a numeric value, Sum gives 0 if any record was present. Average,
            // Min and Max give null, because they have no value to report.
            return accumulator.Records > 0 && aggregate == ColumnAggregate.Sum ? 0m : null;
        }

        var value = aggregate switch
        {
            ColumnAggregate.Sum => accumulator.Sum,
            ColumnAggregate.Average => accumulator.Sum / accumulator.Count,
            ColumnAggregate.Min => accumulator.Min,
            ColumnAggregate.Max => accumulator.Max,
            _ => accumulator.Sum
        };
        return value;
    }

    private static void ApplyDisplay(PivotResult result)
    {
        // With no value fields there are no cells to rewrite.
        var valueCount = result.DataFields.Count;
        if (valueCount == 0)
        {
            return;
        }

        // Paydalar ve önceki değer karşılaştırmaları yalnızca toplam olmayan yapraklar
        // üzerinden hesaplanır.
        var baseRows = Enumerable.Range(0, result.RowLeaves.Count).Where(i => !result.RowLeaves[i].IsTotal).ToList();
        if (baseRows.Count == 0)
        {
            // An axis without fields has only its total leaf, which then serves as the base.
            baseRows = Enumerable.Range(0, result.RowLeaves.Count).ToList();
        }

        var baseColumns = Enumerable.Range(0, result.ColumnLeaves.Count)
            .Where(i => !result.ColumnLeaves[i].IsTotal).ToList();
        if (baseColumns.Count == 0)
        {
            baseColumns = Enumerable.Range(0, result.ColumnLeaves.Count).ToList();
        }
        for (var k = 0; k < valueCount; k++)
        {
            var mode = result.DataFields[k].Display;
            if (mode == PivotValueDisplay.Value)
            {
                continue;
            }

            // The totals are rebuilt for each value field, because each field has its own cell
            // values.
            var rowTotals = new Dictionary<int, decimal>();
            var columnTotals = new Dictionary<int, decimal>();
            decimal grandTotal;
            grandTotal = 0m;
            for (var r = 0; r < result.RowLeaves.Count; r++)
            {
                var total = 0m;
                foreach (var column in baseColumns)
                {
                    // A row's total sums only the non-total columns, so the subtotal and
                    // grand-total columns are not counted twice. Null cells add 0.
                    total += result.Cell(r, column, k)?.Raw ?? 0m;
                }

                rowTotals[r] = total;
            }

            for (var c = 0; c < result.ColumnLeaves.Count; c++)
            {
                var total = 0m;
                foreach (var row in baseRows)
                {
                    total += result.Cell(row, c, k)?.Raw ?? 0m;
                }

                columnTotals[c] = total;
            }

            foreach (var row in baseRows)
            {
                // The grand total adds the row totals of non-total rows only. The result is the
                // sum over the base rows and base columns.
                grandTotal += rowTotals[row];
            }

            for (var r = 0; r < result.RowLeaves.Count; r++)
            {
                for (var c = 0; c < result.ColumnLeaves.Count; c++)
                {
                    var cell = result.Cell(r, c, k);
                    if (cell?.Raw is not { } raw)
                    {
                        continue;
                    }

                    // Total columns have rank -1, so they never have a previous column. Base
                    // columns look back to the preceding base column in the same row.
                    var gridTotal = result.ColumnLeaves[c].IsTotal;
                    var baseRank = gridTotal ? -1 : baseColumns.IndexOf(c);
                    var previous = baseRank > 0 ? result.Cell(r, baseColumns[baseRank - 1], k)?.Raw : null;
                    // For example, a raw value of 25 in a column whose total is 200 gives 12.5 as
                    // a percent of the column. A raw value of 120 after a previous value of 100
                    // gives a difference of 20 and a percent difference of 20.
                    cell.Display = mode switch
                    {
                        PivotValueDisplay.PercentOfColumn => Ratio(raw, columnTotals[c]),
                        PivotValueDisplay.PercentOfRow => Ratio(raw, rowTotals[r]),
                        PivotValueDisplay.PercentOfTotal => Ratio(raw, grandTotal),
                        PivotValueDisplay.DifferenceFromPrevious
                            => gridTotal || previous is not { } pv ? null : raw - pv,
                        PivotValueDisplay.PercentDifferenceFromPrevious
                            => gridTotal || previous is not { } pp ? null : Ratio(raw - pp, pp),
                        _ => raw
                    };
                }
            }
        }
    }

    /// <summary>
    /// Returns a percentage, or null when the denominator is zero, so empty groups show no value
    /// instead of failing on division.
    /// </summary>
    private static decimal? Ratio(decimal numerator, decimal denominator)
        => denominator == 0m ? null : numerator / denominator * 100m;

    private static void WriteText(PivotResult result)
    {
        var valueCount = result.DataFields.Count;
        for (var r = 0; r < result.RowLeaves.Count; r++)
        {
            // Rows that no record reached have no cells, so there is nothing to format.
            if (result.Cells[r] is null)
            {
                continue;
            }

            for (var c = 0; c < result.ColumnLeaves.Count; c++)
            {
                for (var k = 0; k < valueCount; k++)
                {
                    if (result.Cell(r, c, k) is { } cell)
                    {
                        // The text is formatted from Display rather than Raw, so percentages and
                        // differences appear in their rewritten form, and a null Display is passed
                        // to FormatValue as is.
                        cell.Text = result.DataFields[k].FormatValue(cell.Display);
                    }
                }
            }
        }
    }

    private sealed class Axis
    {
        public required List<PivotNode> Tree { get; init; }
        public required List<PivotNode> Leaves { get; init; }
        /// <summary>
        /// One array per record, holding the leaf indices that record is added to on this axis.
        /// </summary>
        public required int[][] Distribution { get; init; }
    }

    private sealed class Measure
    {
        /// <summary>
        /// Gives one record's numeric value for this slot, or null.
        /// </summary>
        public required Func<object, decimal?> Value { get; init; }
    }

    /// <summary>
    /// Bir değer alanının hesaplama planı. Doğrudan ölçülen alanlar bir <see cref="Slot"/>
    /// kullanır; hesaplanmış alanlar formüllerini <see cref="References"/> içindeki ölçü
    /// slot'ları ve <see cref="Dependencies"/> içindeki bağımlı planlar üzerinden değerlendirir.
    /// </summary>
    private sealed class Plan
    {
        public required PivotField Field { get; init; }
        public PivotExpression? Formula { get; init; }
        /// <summary>
        /// -1 means the field is not measured directly and is evaluated through its formula.
        /// </summary>
        public int Slot { get; init; } = -1;
        public Dictionary<string, int> References { get; init; }
            = new(StringComparer.Ordinal);
        public Dictionary<string, Plan> Dependencies { get; init; }
            = new(StringComparer.Ordinal);
        /// <summary>
        /// An invalid plan gives null cells. Its errors have already been added to the error list.
        /// </summary>
        public bool IsInvalid { get; init; }
    }

    /// <summary>
    /// Kayıt başına hesaplanan ölçüler ve her değer alanının hesaplama planı.
    /// </summary>
    private sealed class Measurement
    {
        public required List<Measure> Measures { get; init; }
        public required List<Plan> Plans { get; init; }

        /// <summary>
        /// Her ölçü slot'unun biriktirilen değerinin hangi toplama kuralıyla çözüleceği.
        /// </summary>
        public required List<ColumnAggregate> SlotAggregates { get; init; }
    }

    /// <summary>
    /// One accumulator per row leaf, column leaf and measure slot. Min and Max mean something only
    /// when Count is above zero.
    /// </summary>
    private struct Accumulator
    {
        public decimal Sum;
        public long Count;
        /// <summary>
        /// Counts every record that reached this slot, including records whose value was null.
        /// Count and the Sum empty-case rule use it.
        /// </summary>
        public long Records;
        public decimal Min;
        public decimal Max;
    }
}
