/*
 * Builds an editable view of a FilterGroup tree and writes every edit straight back into that
 * tree. Draw clears the PART_Body panel and rebuilds it as one flat list of rows: each group's
 * header row, then its conditions and subgroups, with nesting shown only by left indent. Adding,
 * deleting, re-joining and column changes go through OnChanged, which raises Changed and then
 * rebuilds every row. Operator and value edits only raise Changed, so the row being edited is
 * kept. Summarize is static and builds the caption from the tree alone, with no control needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Collections;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Rendering;
using Avalonia.VisualTree;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.DataGrid.Data;

namespace BilesenSeti.DataGrid;

/// <summary>
/// The filter-builder's guts: an indented tree of condition rows (column ·
/// operator · value) and nested groups, each group choosing AND or OR.
/// <see cref="Root"/> is the whole tree; <see cref="Summarize"/> turns it into
/// a readable caption.
/// </summary>
public class TbFilterBuilder : TemplatedControl {

    /// <summary>
    /// Setting this rebuilds the rows, because OnPropertyChanged redraws on both Columns and Root.
    /// </summary>
    public static readonly StyledProperty<IReadOnlyList<GridColumn>?> ColumnsProperty =
        AvaloniaProperty.Register<TbFilterBuilder, IReadOnlyList<GridColumn>?>(nameof(Columns));

    /// <summary>Columns to filter on; hidden ones are skipped.</summary>
    public IReadOnlyList<GridColumn>? Columns {
        get => GetValue(ColumnsProperty);
        set => SetValue(ColumnsProperty, value);
    }

    public static readonly StyledProperty<FilterGroup?> RootProperty =
        AvaloniaProperty.Register<TbFilterBuilder, FilterGroup?>(nameof(Root));

    /// <summary>The tree being edited; created on first show if null.</summary>
    public FilterGroup? Root {
        get => GetValue(RootProperty);
        set => SetValue(RootProperty, value);
    }

    /// <summary>Raised after any edit — structural or cosmetic.</summary>
    public event EventHandler? Changed;

    /// <summary>
    /// Indent per depth level, in multiples of the spacing unit. With a unit of 4, a row at depth 2
    /// gets a left margin of 2 × 5 × 4 = 40.
    /// </summary>
    private const double IndentUnits = 5;
    /// <summary>
    /// Stays null until the template supplies PART_Body, and Draw does nothing until then, so
    /// property changes made before that draw nothing.
    /// </summary>
    private Panel? _body;

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e) {
        base.OnApplyTemplate(e);
        _body = e.NameScope.Find<Panel>("PART_Body");
        Draw();
    }

    protected override void OnPropertyChanged(Avalonia.AvaloniaPropertyChangedEventArgs change) {
        base.OnPropertyChanged(change);
        if (change.Property == RootProperty || change.Property == ColumnsProperty)
            Draw();
    }

    /// <summary>
    /// Every row is rebuilt after each structural edit, so controls and closures from earlier rows
    /// must not be kept across this call.
    /// </summary>
    private void OnChanged() {
        Changed?.Invoke(this, EventArgs.Empty);
        Draw(); // re-derive captions/indent; Root's own props own the real state
    }

    /// <summary>
    /// Rows are never patched in place: the panel is emptied and the whole tree is drawn again from
    /// Root. A missing Root is created before the panel is emptied, since setting it draws once
    /// through OnPropertyChanged.
    /// </summary>
    private void Draw() {
        if (_body is null) return;
        Root ??= new FilterGroup();
        _body.Children.Clear();
        DrawGroup(Root, parent: null, depth: 0);
    }

    /// <summary>
    /// Pre-order walk: the group's header row sits at its own depth and its children one level
    /// deeper. Every row lands in the same flat panel.
    /// </summary>
    private void DrawGroup(FilterGroup group, FilterGroup? parent, int depth) {
        _body!.Children.Add(GroupRow(group, parent, depth));
        // Walks a copy of the child list, so rows are added from a fixed snapshot of the group.
        foreach (var node in group.Children.ToList()) {
            switch (node) {
                case FilterGroup g:
                    DrawGroup(g, group, depth + 1);
                    break;
                case FilterCondition c:
                    _body.Children.Add(ConditionRow(c, group, depth + 1));
                    break;
            }
        }
    }

    // The header row at the top of every group: its own AND/OR, add condition /
    // add group, and Delete for every group below the root.
    private StackPanel GroupRow(FilterGroup group, FilterGroup? parent, int depth) {
        var join = new Button {
            Content = group.Join == FilterJoin.And ? Loc.Get("DataGrid.FilterBuilder.And") : Loc.Get("DataGrid.FilterBuilder.Or"),
            MinWidth = 62,
            FontWeight = FontWeight.SemiBold
        };
        join.Click += (_, _) => { group.Join = group.Join == FilterJoin.And ? FilterJoin.Or : FilterJoin.And; OnChanged(); };
        var addRow = new Button { Content = Loc.Get("DataGrid.FilterBuilder.AddCondition") };
        addRow.Click += (_, _) => {
            // A new condition takes the first visible column's name, or an empty name when none is
            // visible. Its operator and value are left as FilterCondition sets them.
            group.Children.Add(new FilterCondition { Column = Columns?.FirstOrDefault(c => c.IsVisible)?.Name ?? "" });
            OnChanged();
        };
        var addGroup = new Button { Content = Loc.Get("DataGrid.FilterBuilder.AddGroup") };
        addGroup.Click += (_, _) => { group.Children.Add(new FilterGroup()); OnChanged(); };

        var row = Row(depth, join, addRow, addGroup);
        // Only groups with a parent get Delete, so the root can never be removed.
        if (parent is not null)
            row.Children.Add(DeleteButton(() => { parent.Children.Remove(group); OnChanged(); }));
        return row;
    }

    // The columns a condition row offers: every visible column, plus the
    // condition's own column when it is hidden or no longer exists.
    private List<ColumnChoice> ColumnChoices(FilterCondition condition) {
        // Only visible columns are offered, shown by header but matched by name.
        var list = (Columns ?? Array.Empty<GridColumn>())
            .Where(c => c.IsVisible)
            .Select(c => new ColumnChoice(c, c.Name, c.Header))
            .ToList();
        // A filter whose column is gone (a previous set of columns) keeps the name
        // as the picked entry — otherwise a builder opened to fix the error would
        // have nothing matching selected to save the old name back.
        if (!string.IsNullOrEmpty(condition.Column) && !list.Any(c => c.Name == condition.Column)) {
            // Example: a condition on "Status" whose column is hidden gets an entry showing the
            // Hidden caption. If no column named "Status" exists, the entry has a null column and
            // the Missing caption.
            var named = Columns?.FirstOrDefault(c => c.Name == condition.Column);
            list.Add(named is not null
                ? new ColumnChoice(named, named.Name, Loc.Format("DataGrid.FilterBuilder.Hidden", named.Header))
                : new ColumnChoice(null, condition.Column, Loc.Format("DataGrid.FilterBuilder.Missing", condition.Column)));
        }
        return list;
    }

    // column ▾, the column's legal operators, a value box (disabled for the two
    // empty-tests), Delete. The value box re-borders red when the value is the
    // wrong shape.
    private StackPanel ConditionRow(FilterCondition condition, FilterGroup parent, int depth) {
        var choices = ColumnChoices(condition);
        // When the condition's name matches no choice, FindIndex gives -1 and the box shows the
        // first entry. The condition's stored column is left as it is until the user picks one.
        var columnBox = new ComboBox {
            Width = 140,
            ItemsSource = choices.Select(c => c.Header).ToList(),
            SelectedIndex = Math.Max(0, choices.FindIndex(c => c.Name == condition.Column))
        };
        var operatorBox = new ComboBox { Width = 130 };
        var valueBox = new TextBox { Width = 150, Text = condition.Value };
        var error = new TextBlock {
            VerticalAlignment = VerticalAlignment.Center,
            IsVisible = false
        };
        error[!TextBlock.ForegroundProperty] = new DynamicResourceExtension("Tb.Brush.Danger");
        error[!TextBlock.FontSizeProperty] = new DynamicResourceExtension("Tb.FontSize.S");

        // Error returns null when the value is acceptable. In that case the red border is cleared
        // back to the template's brush instead of being overwritten.
        void UpdateError() {
            var message = condition.Error(Columns ?? Array.Empty<GridColumn>());
            error.Text = message;
            error.IsVisible = message is not null;
            if (message is null) valueBox.ClearValue(TemplatedControl.BorderBrushProperty);
            else valueBox[!TemplatedControl.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.Danger");
        }

        // A null column, such as the entry for a missing column, gets the text-style fallback
        // list. The value box is enabled from the condition's stored operator, not from the entry
        // the box displays.
        void RefreshOperators() {
            var column = choices.ElementAtOrDefault(columnBox.SelectedIndex)?.Column;
            var operators = OperatorsFor(column);
            operatorBox.ItemsSource = operators.Select(FilterCondition.OperatorName).ToList();
            // The index-to-operator list rides on Tag, so the selection handler maps through the
            // list that is currently shown, even after a column change swaps it.
            operatorBox.Tag = operators; // the list the operator box's handler maps its index through
            var at = operators.IndexOf(condition.Operator);
            operatorBox.SelectedIndex = at >= 0 ? at : 0;
            valueBox.IsEnabled = condition.Operator is not (FilterOperator.IsEmpty or FilterOperator.IsNotEmpty);
            UpdateError();
        }

        // The handlers below are not attached yet. So on this first call, a stored operator that
        // is not in the list shows as the first entry without changing the condition.
        RefreshOperators();

        columnBox.SelectionChanged += (_, _) => {
            // Picking the name already shown is no edit.
            if (choices.ElementAtOrDefault(columnBox.SelectedIndex)?.Column is { } picked && picked.Name != condition.Column) {
                condition.Column = picked.Name;
                RefreshOperators();
                OnChanged();
            }
        };
        operatorBox.SelectionChanged += (_, _) => {
            var operators = operatorBox.Tag as List<FilterOperator>;
            if (operators is not null) {
                var picked = operators.ElementAtOrDefault(operatorBox.SelectedIndex);
                // An index of -1, as when the item list is replaced, is ignored. Without this
                // check, ElementAtOrDefault would return the enum's default and write it into the
                // condition.
                if (operatorBox.SelectedIndex >= 0) {
                    condition.Operator = picked;
                    valueBox.IsEnabled = picked is not (FilterOperator.IsEmpty or FilterOperator.IsNotEmpty);
                    UpdateError();
                    Changed?.Invoke(this, EventArgs.Empty);
                }
            }
        };
        // Raises Changed without redrawing, so the text box being typed into is not replaced.
        valueBox.TextChanged += (_, _) => {
            condition.Value = valueBox.Text;
            UpdateError();
            Changed?.Invoke(this, EventArgs.Empty);
        };

        var row = Row(depth, columnBox, operatorBox, valueBox);
        row.Children.Add(DeleteButton(() => { parent.Children.Remove(condition); OnChanged(); }));
        row.Children.Add(error);
        return row;
    }

    /// <summary>
    /// A new list is built on every call, so the list stored on the operator box's Tag is never
    /// shared with another row.
    /// </summary>
    private static List<FilterOperator> OperatorsFor(GridColumn? column) => column?.Kind switch {
        ColumnKind.Text => new List<FilterOperator> {
            FilterOperator.Contains, FilterOperator.NotContains,
            FilterOperator.Equals, FilterOperator.NotEquals,
            FilterOperator.StartsWith, FilterOperator.EndsWith,
            FilterOperator.IsEmpty, FilterOperator.IsNotEmpty
        },
        ColumnKind.Number or ColumnKind.Money or ColumnKind.Rate or ColumnKind.Date or ColumnKind.Time => new List<FilterOperator> {
            FilterOperator.Equals, FilterOperator.NotEquals,
            FilterOperator.Greater, FilterOperator.GreaterOrEqual,
            FilterOperator.Less, FilterOperator.LessOrEqual,
            FilterOperator.IsEmpty, FilterOperator.IsNotEmpty
        },
        ColumnKind.Boolean => new List<FilterOperator> { FilterOperator.Equals, FilterOperator.NotEquals },
        // Any other kind, or no column at all: the text-style operators are the
        // fallback that at least lets the builder open cleanly.
        _ => new List<FilterOperator> {
            FilterOperator.Contains, FilterOperator.NotContains,
            FilterOperator.Equals, FilterOperator.NotEquals,
            FilterOperator.StartsWith, FilterOperator.EndsWith,
            FilterOperator.IsEmpty, FilterOperator.IsNotEmpty
        }
    };

    /// <summary>
    /// One indented strip: the depth indent at its left, then this row's contents
    /// — the indent grows with <see cref="IndentUnits"/> per level so the tree's
    /// shape reads without a line connector hanging off every row's labels.
    /// </summary>
    private static StackPanel Row(int depth, params Control[] items) {
        var row = new StackPanel { Orientation = Orientation.Horizontal };
        row[!StackPanel.SpacingProperty] = new DynamicResourceExtension("Tb.Space.XS");
        // The margin follows the "Tb.Space.XS" unit: the left indent is depth × 5 × unit and the
        // top and bottom are half a unit each. For example, depth 1 with unit 4 gives a left of 20
        // and a top and bottom of 2.
        Tokens.Derive<Thickness>(row, Layoutable.MarginProperty, "Tb.Space.XS", 4,
            unit => new Thickness(depth * IndentUnits * unit, unit / 2, 0, unit / 2));
        foreach (var item in items) row.Children.Add(item);
        return row;
    }

    private static Button DeleteButton(Action action) {
        // Whatever Delete does is left to the caller's action, and the caller also calls
        // OnChanged.
        var button = new Button { Content = "✕" };
        button[!TemplatedControl.ForegroundProperty] = new DynamicResourceExtension("Tb.Brush.Danger");
        button.Click += (_, _) => action();
        return button;
    }

    // The filter's readable caption: "CustomerName contains Acme
    // and (Status = Active or Status = Pending)" — built bottom-up so the parentheses
    // fall out of nesting rather than being guessed flat.
    public static string Summarize(FilterGroup group, IReadOnlyList<GridColumn> columns) {
        // An empty group yields an empty string, so a nested empty group appears as "()" inside
        // its parent's caption.
        if (group.Children.Count == 0) return "";
        var joiner = group.Join == FilterJoin.And ? Loc.Get("DataGrid.FilterBuilder.JoinAnd") : Loc.Get("DataGrid.FilterBuilder.JoinOr");
        // Each subgroup is wrapped in parentheses, so nesting shows without any operator
        // precedence being worked out. Any child that is neither a group nor a condition adds an
        // empty part.
        return string.Join(joiner, group.Children.Select(child => child switch {
            FilterGroup g => "(" + Summarize(g, columns) + ")",
            FilterCondition c => Phrase(c, columns),
            _ => ""
        }));
    }

    private static string Phrase(FilterCondition condition, IReadOnlyList<GridColumn> columns) {
        // The header is looked up among all columns, hidden ones included. When no column has that
        // name, the raw stored name is used instead.
        var columnName = columns.FirstOrDefault(col => col.Name == condition.Column)?.Header ?? condition.Column;
        var operatorName = FilterCondition.OperatorName(condition.Operator);
        // No value is shown for the two empty-tests or for an empty value. Any other value is
        // appended in curly quotes, so "Status = Active" reads as Status, the operator name, then
        // “Active”.
        var value = condition.Operator is FilterOperator.IsEmpty or FilterOperator.IsNotEmpty || string.IsNullOrEmpty(condition.Value)
            ? ""
            : " “" + condition.Value + "”";
        return columnName + " " + operatorName + value;
    }

    // One offered column: the entry itself (or null for a stand-in that keeps a
    // filter's picked name after its column has been removed).
    private sealed record ColumnChoice(GridColumn? Column, string Name, string Header);
}
