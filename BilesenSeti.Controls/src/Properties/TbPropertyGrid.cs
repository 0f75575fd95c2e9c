/*
 * Shows and edits the common properties of the current selection, building one PropertyItem per
 * property through PropertyItemBuilder and wrapping each in a PropertyRow. Refresh is the full
 * pipeline: it resolves targets, re-subscribes to their change events, rebuilds items and top
 * rows, and then calls RebuildRows. RebuildRows only regroups, filters and flattens the existing
 * top rows into Rows, so search, sort mode and expand or collapse never rebuild items. Target
 * change notifications are merged into one posted RefreshValues call. Expansion state lives in
 * _categoryStates and _expandedPaths, which outlast each Refresh.
 */
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Interactivity;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace BilesenSeti.Controls.Properties {

    /// <summary>
    /// A Studio inspector: a searchable, filterable, resizable list of properties for one or more targets.
    /// </summary>
    [TemplatePart("PART_Rows", typeof(ListBox))]
    [TemplatePart("PART_Search", typeof(TbSearchBox))]
    [TemplatePart("PART_Splitter", typeof(Thumb))]
    [TemplatePart("PART_Categorized", typeof(ToggleButton))]
    [TemplatePart("PART_Alphabetical", typeof(ToggleButton))]
    public sealed class TbPropertyGrid : TemplatedControl {
        /// <summary>
        /// Key for the favourites header in _categoryStates, so its collapsed state is remembered
        /// like any other category's.
        /// </summary>
        public const string FavoritesCategory = "Favorites";

        /// <summary>The object, or a readonly collection of objects, whose common properties are shown.</summary>
        public static readonly StyledProperty<IEnumerable?> SelectedObjectsProperty =
            AvaloniaProperty.Register<TbPropertyGrid, IEnumerable?>(nameof(SelectedObjects));

        /// <summary>Convenience form of SelectedObjects for one target.</summary>
        public static readonly StyledProperty<object?> SelectedObjectProperty =
            AvaloniaProperty.Register<TbPropertyGrid, object?>(nameof(SelectedObject));

        public static readonly StyledProperty<IPropertyGridHost> HostProperty =
            AvaloniaProperty.Register<TbPropertyGrid, IPropertyGridHost>(nameof(Host), DefaultPropertyGridHost.Instance);

        public static readonly StyledProperty<PropertyEditorRegistry> EditorsProperty =
            AvaloniaProperty.Register<TbPropertyGrid, PropertyEditorRegistry>(nameof(Editors), PropertyEditorRegistry.Default);

        public static readonly StyledProperty<bool> IsCategorizedProperty =
            AvaloniaProperty.Register<TbPropertyGrid, bool>(nameof(IsCategorized), true);

        /// <summary>
        /// Two-way by default, so a bound search box and the grid stay in step; each change
        /// rebuilds the visible rows.
        /// </summary>
        public static readonly StyledProperty<string?> SearchTextProperty =
            AvaloniaProperty.Register<TbPropertyGrid, string?>(nameof(SearchText), null, defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

        public static readonly StyledProperty<bool> ShowDescriptionProperty =
            AvaloniaProperty.Register<TbPropertyGrid, bool>(nameof(ShowDescription), true);

        /// <summary>Width of the name column, adjustable with the splitter.</summary>
        public static readonly StyledProperty<double> NameColumnWidthProperty =
            AvaloniaProperty.Register<TbPropertyGrid, double>(nameof(NameColumnWidth), 120d);

        public static readonly StyledProperty<PropertyGridRow?> SelectedRowProperty =
            AvaloniaProperty.Register<TbPropertyGrid, PropertyGridRow?>(
                nameof(SelectedRow), null, defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

        /// <summary>The visible rows, after categorization and search.</summary>
        public static readonly DirectProperty<TbPropertyGrid, IReadOnlyList<PropertyGridRow>> RowsProperty =
            AvaloniaProperty.RegisterDirect<TbPropertyGrid, IReadOnlyList<PropertyGridRow>>(
                nameof(Rows), o => o.Rows);

        public static readonly DirectProperty<TbPropertyGrid, bool> HasItemsProperty =
            AvaloniaProperty.RegisterDirect<TbPropertyGrid, bool>(nameof(HasItems), o => o.HasItems);

        public static readonly DirectProperty<TbPropertyGrid, string?> SelectionSummaryProperty =
            AvaloniaProperty.RegisterDirect<TbPropertyGrid, string?>(nameof(SelectionSummary), o => o.SelectionSummary);

        public static readonly DirectProperty<TbPropertyGrid, string?> SelectedDescriptionProperty =
            AvaloniaProperty.RegisterDirect<TbPropertyGrid, string?>(nameof(SelectedDescription), o => o.SelectedDescription);

        public static readonly DirectProperty<TbPropertyGrid, string?> SelectedTitleProperty =
            AvaloniaProperty.RegisterDirect<TbPropertyGrid, string?>(nameof(SelectedTitle), o => o.SelectedTitle);

        public event EventHandler<PropertyItem>? ValueChanged;

        public TbPropertyGrid() {
            // Created once and handed to PART_Rows when the template is applied; it holds this
            // grid so row templates can call back into it.
            RowTemplate = new PropertyGridRowTemplate(this);
        }

        public IEnumerable? SelectedObjects {
            get => GetValue(SelectedObjectsProperty);
            set => SetValue(SelectedObjectsProperty, value);
        }

        public object? SelectedObject {
            get => GetValue(SelectedObjectProperty);
            set => SetValue(SelectedObjectProperty, value);
        }

        public IPropertyGridHost Host {
            get => GetValue(HostProperty);
            set => SetValue(HostProperty, value);
        }

        public PropertyEditorRegistry Editors {
            get => GetValue(EditorsProperty);
            set => SetValue(EditorsProperty, value);
        }

        public bool IsCategorized {
            get => GetValue(IsCategorizedProperty);
            set => SetValue(IsCategorizedProperty, value);
        }

        public string? SearchText {
            get => GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        public bool ShowDescription {
            get => GetValue(ShowDescriptionProperty);
            set => SetValue(ShowDescriptionProperty, value);
        }

        public double NameColumnWidth {
            get => GetValue(NameColumnWidthProperty);
            set => SetValue(NameColumnWidthProperty, value);
        }

        public PropertyGridRow? SelectedRow {
            get => GetValue(SelectedRowProperty);
            set => SetValue(SelectedRowProperty, value);
        }

        IReadOnlyList<PropertyGridRow> _rows = Array.Empty<PropertyGridRow>();
        public IReadOnlyList<PropertyGridRow> Rows {
            get => _rows;
            private set {
                // HasItems is raised with every real change of Rows, with the negation of its
                // current value passed as the old value.
                if (SetAndRaise(RowsProperty, ref _rows, value))
                    RaisePropertyChanged(HasItemsProperty, !HasItems, HasItems);
            }
        }

        /// <summary>
        /// Counts built items, not visible rows, so it stays true when a search hides every row.
        /// </summary>
        public bool HasItems => _items.Count > 0;

        string? _selectionSummary = string.Empty;
        public string? SelectionSummary {
            get => _selectionSummary;
            private set => SetAndRaise(SelectionSummaryProperty, ref _selectionSummary, value);
        }

        /// <summary>
        /// Null when nothing is selected or the selected row is a category header; the same holds
        /// for SelectedDescription.
        /// </summary>
        public string? SelectedTitle => (SelectedRow as PropertyRow)?.Item.DisplayName;
        public string? SelectedDescription => (SelectedRow as PropertyRow)?.Item.Description;

        public IReadOnlyList<PropertyItem> Items => _items;

        public IDataTemplate RowTemplate { get; }

        public void Refresh() {
            // Detach from the previous targets first, or old objects would keep queueing refreshes
            // after they leave the selection.
            foreach (var old in _targets.OfType<INotifyPropertyChanged>())
                old.PropertyChanged -= OnTargetPropertyChanged;

            _targets = ResolveTargets();
            foreach (var target in _targets.OfType<INotifyPropertyChanged>())
                target.PropertyChanged += OnTargetPropertyChanged;

            // New PropertyRows are made for every item, so row expansion survives only through
            // _expandedPaths, matched by item name on top-level rows.
            _items = PropertyItemBuilder.Build(_targets, Host);
            foreach (var item in _items)
                item.PropertyChanged += OnItemPropertyChanged;

            _topRows = _items.Select(i => new PropertyRow(i, this)).ToList();
            foreach (var row in _topRows.Where(r => _expandedPaths.Contains(r.Item.Name)))
                row.IsExpanded = true;

            // Zero targets gives the no-selection text, one gives its name and type from
            // FormatTarget, and more give a localized count such as three objects.
            SelectionSummary = _targets.Count switch {
                0 => Loc.Get("PropertyGrid.NoSelection"),
                1 => FormatTarget(_targets[0]),
                _ => Loc.Format("PropertyGrid.Objects", _targets.Count)
            };
            RebuildRows();
        }

        public void RefreshValues() {
            foreach (var item in _items)
                item.Refresh();
        }

        public PropertyItem? FindItem(string name) =>
            _items.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Selects a row and puts the cursor into its editor.
        /// A property the current search hides is revealed rather than refused: asking for it is unambiguous.
        /// </summary>
        public PropertyItem? FocusProperty(string? name = null) {
            // With no name, the first favourite is chosen, else the first row; a name is matched
            // case-insensitively against top-level rows only.
            var row = name == null
                ? _topRows.FirstOrDefault(r => r.IsFavorite) ?? _topRows.FirstOrDefault()
                : _topRows.FirstOrDefault(r => string.Equals(r.Item.Name, name, StringComparison.OrdinalIgnoreCase));
            if (row == null)
                return null;

            // A row outside the visible list gets the search cleared; SetCurrentValue keeps any
            // binding on SearchText in place.
            if (!_rows.Contains(row)) {
                SetCurrentValue(SearchTextProperty, null);
                _categoryStates[row.IsFavorite ? FavoritesCategory : row.Item.Category] = true;
                RebuildRows();
            }

            SetCurrentValue(SelectedRowProperty, row);
            _list?.ScrollIntoView(row);
            row.Editor.Focus();
            return row.Item;
        }

        public void ToggleFavorite(PropertyRow row) {
            ArgumentNullException.ThrowIfNull(row);
            // Nothing changes unless the host reports the favourite was set; the item is then
            // refreshed and rows rebuilt so the row moves between Favorites and its own category.
            if (Host.SetFavorite(row.Item, !row.Item.IsFavorite)) {
                row.Item.Refresh();
                RebuildRows();
            }
        }

        public void SetAllCategories(bool expanded) {
            // Only categories visible now are stored, and the list is copied first because
            // RebuildRows replaces Rows.
            foreach (var category in Rows.OfType<CategoryRow>().ToList())
                _categoryStates[category.Key] = expanded;
            RebuildRows();
        }

        internal void RebuildRows() {
            // The filter is trimmed, so a search of only spaces counts as empty and shows
            // everything.
            var filter = SearchText?.Trim();
            var rows = new List<PropertyGridRow>();

            if (IsCategorized) {
                var favorites = _topRows.Where(r => r.IsFavorite && Matches(r, filter)).ToList();
                if (favorites.Count > 0) {
                    // A header is expanded when it has no remembered state, when it was remembered
                    // open, or while a search runs; searching never overwrites the stored state,
                    // so clearing the search restores a collapsed header.
                    var expanded = !_categoryStates.TryGetValue(FavoritesCategory, out var remembered) || remembered
                        || !string.IsNullOrEmpty(filter);
                    var header = new CategoryRow(FavoritesCategory, Loc.Get("PropertyGrid.Favorites"), favorites) {
                        IsExpanded = expanded
                    };
                    header.PropertyChanged += OnCategoryChanged;
                    rows.Add(header);
                    if (expanded)
                        foreach (var row in favorites)
                            AddRow(rows, row);
                }

                // Favourites are left out here so they appear only under the Favorites header, and
                // groups are ordered by the CategoryRank of their first row.
                var groups = _topRows
                    .Where(r => !r.IsFavorite)
                    .GroupBy(r => r.Item.Category)
                    .OrderBy(g => g.First().Item.CategoryRank);
                foreach (var group in groups) {
                    var members = group.Where(r => Matches(r, filter)).ToList();
                    // Categories with no matching row get no header at all.
                    if (members.Count == 0)
                        continue;

                    var expanded = !_categoryStates.TryGetValue(group.Key, out var remembered) || remembered
                        || !string.IsNullOrEmpty(filter);
                    var header = new CategoryRow(group.Key, group.First().Item.CategoryDisplay, members) {
                        IsExpanded = expanded
                    };
                    // Headers are rebuilt on every pass, so each new one is subscribed to keep the
                    // user's expand or collapse in _categoryStates.
                    header.PropertyChanged += OnCategoryChanged;
                    rows.Add(header);

                    if (expanded)
                        foreach (var row in members)
                            AddRow(rows, row);
                }
            }
            else {
                // Alphabetical mode has no headers, so favourites sort in among all rows by
                // display name, culture-aware and case-insensitive.
                foreach (var row in _topRows.Where(r => Matches(r, filter)).OrderBy(r => r.DisplayName, StringComparer.CurrentCultureIgnoreCase))
                    AddRow(rows, row);
            }

            Rows = rows;

            // A selection that is no longer visible, whether filtered out or inside a collapsed
            // group, is dropped so the editor and description never refer to a hidden row.
            if (SelectedRow != null && !rows.Contains(SelectedRow))
                SetCurrentValue(SelectedRowProperty, null);
        }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e) {
            base.OnApplyTemplate(e);

            _list = e.NameScope.Find<ListBox>("PART_Rows");
            if (_list != null) {
                _list.ItemTemplate = RowTemplate;
                // Tunnel routing lets header clicks be seen before the list box acts on them.
                _list.AddHandler(PointerPressedEvent, OnRowsPointerPressed, RoutingStrategies.Tunnel);
            }

            if (e.NameScope.Find<Thumb>("PART_Splitter") is { } splitter) {
                // Each drag adds its horizontal delta: a width of 450 dragged by 50 stops at 480.
                splitter.DragDelta += (_, args) =>
                    SetCurrentValue(NameColumnWidthProperty, Math.Clamp(NameColumnWidth + args.Vector.X, 60d, 480d));
            }

            if (e.NameScope.Find<ToggleButton>("PART_Categorized") is { } categorized)
                categorized.Click += (_, _) => IsCategorized = true;
            if (e.NameScope.Find<ToggleButton>("PART_Alphabetical") is { } alphabetical)
                alphabetical.Click += (_, _) => IsCategorized = false;

            // Rows are built once the template exists so the list box shows them straight away.
            Refresh();
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change) {
            base.OnPropertyChanged(change);
            // Changes of target, host or editor registry need new items; changes of sort mode or
            // search need only regrouping.
            if (change.Property == SelectedObjectsProperty || change.Property == SelectedObjectProperty
                || change.Property == HostProperty || change.Property == EditorsProperty)
                Refresh();
            else if (change.Property == IsCategorizedProperty || change.Property == SearchTextProperty) {
                RebuildRows();
            }
            else if (change.Property == SelectedRowProperty) {
                // The computed title and description follow SelectedRow, so they are raised here
                // with null as the old value.
                RaisePropertyChanged(SelectedTitleProperty, null, SelectedTitle);
                RaisePropertyChanged(SelectedDescriptionProperty, null, SelectedDescription);
            }
        }

        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e) {
            base.OnAttachedToVisualTree(e);
            // Subscriptions dropped on detach are restored; removing first avoids a double handler.
            foreach (var target in _targets.OfType<INotifyPropertyChanged>()) {
                target.PropertyChanged -= OnTargetPropertyChanged;
                target.PropertyChanged += OnTargetPropertyChanged;
            }
        }

        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e) {
            base.OnDetachedFromVisualTree(e);
            // Target subscriptions are dropped when the control leaves the tree; _targets is kept.
            foreach (var target in _targets.OfType<INotifyPropertyChanged>())
                target.PropertyChanged -= OnTargetPropertyChanged;
        }

        private string FormatTarget(object element) {
            var type = Host.Types.Describe(element).DisplayName;
            // The name is read by reflection from a public Name property and used only when it is
            // a non-empty string, giving "name — type" or the bare type name.
            var name = element.GetType().GetProperty("Name")?.GetValue(element) as string;
            return string.IsNullOrEmpty(name) ? type : $"{name} — {type}";
        }

        /// <summary>
        /// A parent row matches when any descendant does, so the parent stays visible; AddRow then
        /// shows all of its children when expanded, not only the ones that matched.
        /// </summary>
        private static bool Matches(PropertyRow row, string? filter) =>
            string.IsNullOrEmpty(filter)
            || row.DisplayName.Contains(filter, StringComparison.CurrentCultureIgnoreCase)
            || row.Item.Name.Contains(filter, StringComparison.OrdinalIgnoreCase)
            || row.HasChildren && row.Children.Any(c => Matches(c, filter));

        /// <summary>
        /// Flattens depth-first: each row comes before its children, and a collapsed row hides its
        /// whole subtree.
        /// </summary>
        private static void AddRow(List<PropertyGridRow> rows, PropertyRow row) {
            rows.Add(row);
            if (row.HasChildren && row.IsExpanded)
                foreach (var child in row.Children)
                    AddRow(rows, child);
        }

        private List<object> ResolveTargets() {
            var targets = new List<object>();
            // SelectedObjects wins whenever it is set, even when empty; SelectedObject is used
            // only when SelectedObjects is null.
            if (SelectedObjects != null) {
                foreach (var element in SelectedObjects) {
                    // Nulls and repeats by Equals are dropped, so passing the same object twice
                    // shows it once and counts it once in the summary.
                    if (element != null && !targets.Contains(element))
                        targets.Add(element);
                }
            }
            else if (SelectedObject != null) {
                targets.Add(SelectedObject);
            }

            return targets;
        }

        private void OnCategoryChanged(object? sender, PropertyChangedEventArgs e) {
            if (sender is CategoryRow category && e.PropertyName == nameof(CategoryRow.IsExpanded)) {
                // The user's choice is stored before rebuilding, because the rebuild replaces this
                // header with a new one.
                _categoryStates[category.Key] = category.IsExpanded;
                RebuildRows();
            }
        }

        private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e) {
            // Only Value changes are forwarded to ValueChanged; other item notifications are
            // ignored.
            if (sender is PropertyItem item && e.PropertyName == nameof(PropertyItem.Value))
                ValueChanged?.Invoke(this, item);
        }

        private void OnTargetPropertyChanged(object? sender, PropertyChangedEventArgs e) =>
            QueueRefreshValues();

        private void QueueRefreshValues() {
            // Many target notifications before the posted call runs lead to a single
            // RefreshValues.
            if (_refreshQueued)
                return;

            _refreshQueued = true;
            Avalonia.Threading.Dispatcher.UIThread.Post(() => {
                // The flag is cleared before refreshing, so a target change caused by the refresh
                // queues one more pass rather than being lost.
                _refreshQueued = false;
                RefreshValues();
            }, Avalonia.Threading.DispatcherPriority.Render);
        }

        private void OnRowsPointerPressed(object? sender, PointerPressedEventArgs e) {
            if (e.Source is not StyledElement source)
                return;

            // Only presses inside a category header are handled; property rows keep normal list
            // behaviour.
            if (source.DataContext is not CategoryRow category)
                return;

            // Presses in an element named PART_Editor are left alone so it can be used without
            // toggling the group.
            if (source is Control control && control.Name == "PART_Editor")
                return;

            // Only text, icon or border parts of the header toggle it; marking the press handled
            // stops it from going further.
            if (source is TextBlock or TbIcon or Border) {
                category.IsExpanded = !category.IsExpanded;
                e.Handled = true;
            }
        }

        internal void ToggleRow(PropertyRow row) {
            if (!row.HasChildren)
                return;

            row.IsExpanded = !row.IsExpanded;
            // Expansion is remembered by item name, so Refresh can reopen the same top-level rows
            // after the items are rebuilt.
            if (row.IsExpanded)
                _expandedPaths.Add(row.Item.Name);
            else
                _expandedPaths.Remove(row.Item.Name);
        }


        /// <summary>
        /// Keyed by category key, compared ordinally, and kept across Refresh calls.
        /// </summary>
        private readonly Dictionary<string, bool> _categoryStates = new(StringComparer.Ordinal);
        private readonly HashSet<string> _expandedPaths = new(StringComparer.Ordinal);
        private ListBox? _list;
        /// <summary>
        /// The objects now subscribed to; Refresh and detaching rely on this list to unsubscribe
        /// the same instances.
        /// </summary>
        private List<object> _targets = new();
        private IReadOnlyList<PropertyItem> _items = Array.Empty<PropertyItem>();
        /// <summary>
        /// One row per item, in builder order; RebuildRows groups and filters these without making
        /// new property rows.
        /// </summary>
        private List<PropertyRow> _topRows = new();
        private bool _refreshQueued;
    }
}
