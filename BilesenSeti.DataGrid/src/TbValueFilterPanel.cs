/*
 * Shows a title, a search box, a virtualized list of checkboxes and a row of action buttons, with
 * one Choice per column value kept in _all as the source of truth for ticks. Setting Values
 * rebuilds the choices and setting Selected re-ticks them. Both then rebuild the shown list from
 * the current search text. Checkboxes write back into their Choice, so ticks survive searching.
 * Callers read SelectedValues or AllSelected when ApplyRequested fires, and handle ClearRequested
 * themselves.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using BilesenSeti.DataGrid.Data;

namespace BilesenSeti.DataGrid;

public sealed class TbValueFilterPanel : StackPanel
{
    private readonly TextBlock _title;
    private readonly TextBox _search;
    private readonly ListBox _list;
    private IReadOnlyCollection<string>? _selected;
    private List<Choice> _all = new();
    private IReadOnlyList<string> _values = Array.Empty<string>();

    public TbValueFilterPanel() {
        Width = 240;
        this[!SpacingProperty] = new DynamicResourceExtension("Tb.Space.M");
        _title = new TextBlock { FontWeight = Avalonia.Media.FontWeight.SemiBold };
        _search = new TextBox { PlaceholderText = Controls.Localization.Loc.Get("DataGrid.ValueFilter.Search") };
        _search.TextChanged += (_, _) => Filter();
        _list = new ListBox { MaxHeight = 240, ItemsPanel = new FuncTemplate<Panel?>(() => new VirtualizingStackPanel()) };
        _list.ItemTemplate = new FuncDataTemplate<Choice?>((choice, _) => {
            if (choice is null)
                return null;
            var box = new CheckBox {
                Content = string.IsNullOrEmpty(choice.Value) ? Controls.Localization.Loc.Get("DataGrid.EmptyValue") : choice.Value,
                IsChecked = choice.IsChecked,
                MinHeight = 0
            };
            // Writing into the Choice matters because Filter recreates the checkboxes from the
            // choices; a tick kept only on the control would be lost on the next search.
            box.IsCheckedChanged += (_, _) => choice.IsChecked = box.IsChecked == true;
            return box;
        });
        var only = new Button { Content = Controls.Localization.Loc.Get("DataGrid.ValueFilter.OnlyThese") };
        only.Click += (_, _) => {
            // Reference comparison ticks exactly the Choice instances now shown, even when Values
            // holds duplicate strings. For example, a search for "an" over Ankara and Bursa leaves
            // only Ankara ticked and unticks the hidden Bursa.
            var visible = Visible().ToHashSet(ReferenceEqualityComparer.Instance);
            foreach (var c in _all) c.IsChecked = visible.Contains(c);
            Filter();
        };
        var apply = new Button { Content = Controls.Localization.Loc.Get("Common.Apply"), HorizontalAlignment = HorizontalAlignment.Left };
        apply.Click += (_, _) => ApplyRequested?.Invoke(this, EventArgs.Empty);
        var clear = new Button { Content = Controls.Localization.Loc.Get("Common.Clear"), HorizontalAlignment = HorizontalAlignment.Left };
        clear.Click += (_, _) => ClearRequested?.Invoke(this, EventArgs.Empty);
        var actions = new StackPanel { Orientation = Orientation.Horizontal, Children = { only, apply, clear } };
        actions[!StackPanel.SpacingProperty] = new DynamicResourceExtension("Tb.Space.XS");
        Children.Add(_title);
        Children.Add(_search);
        Children.Add(_list);
        Children.Add(actions);
    }

    public event EventHandler? ApplyRequested;
    public event EventHandler? ClearRequested;

    public string? Title
    {
        get => _title.Text;
        set => _title.Text = value;
    }

    public string? SearchText
    {
        get => _search.Text;
        set => _search.Text = value;
    }

    public IReadOnlyList<string> Values
    {
        get => _values;
        set {
            _values = value;
            // New choices start ticked, but Mark re-ticks them right away from the current
            // Selected, so Selected may be set before or after Values.
            _all = value.Select(v => new Choice(v)).ToList();
            Mark();
            Filter();
        }
    }

    public IReadOnlyCollection<string>? Selected
    {
        get => _selected;
        set {
            _selected = value;
            Mark();
            Filter();
        }
    }

    public IReadOnlyList<string> SelectedValues
    {
        get {
            var list = new List<string>();
            // Only ticked choices are returned, in the order of Values, whether or not the current
            // search hides them.
            list.AddRange(_all.Where(c => c.IsChecked).Select(c => c.Value));
            return new NonNullList<string>(list);
        }
    }

    /// <summary>
    /// True when no values are loaded, since All holds on an empty list.
    /// </summary>
    public bool AllSelected => _all.All(c => c.IsChecked);

    /// <summary>
    /// Filter always assigns a List of choices, so this counts the rows that pass the search. It is
    /// 0 until the first Filter runs.
    /// </summary>
    public int VisibleCount => (_list.ItemsSource as IReadOnlyCollection<Choice>)?.Count ?? 0;

    private void Mark() {
        foreach (var c in _all)
            c.IsChecked = _selected is null || _selected.Contains(c.Value);
    }

    private IEnumerable<Choice> Visible() {
        var search = _search.Text;
        // Blank or whitespace-only search text shows every choice.
        return string.IsNullOrWhiteSpace(search) ? _all : _all.Where(c => TextSearch.Contains(c.Value, search));
    }

    private void Filter() => _list.ItemsSource = Visible().ToList();

    private sealed class Choice(string? value)
    {
        public string? Value { get; } = value;
        public bool IsChecked { get; set; } = true;
    }
}
