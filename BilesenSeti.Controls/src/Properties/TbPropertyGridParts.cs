/*
 * Gathers the properties that all selected objects share into sorted PropertyItem entries, formats
 * their values for display, converts typed input to each property's type, and writes values or
 * expressions to every target inside one host edit scope. PropertyItemBuilder asks the host's type
 * describer for each target's browsable properties. It keeps the ones present on every target with
 * the same name and type, and wraps each such set in a PropertyItem. Expandable items call the
 * builder again on their nested values. Debouncer holds back a commit on the UI dispatcher until
 * input pauses, and the small helper classes supply a placeholder setter, a monospace-font check
 * and a splitter-margin converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using BilesenSeti.Controls.Localization;
using CommunityToolkit.Mvvm.ComponentModel;
namespace BilesenSeti.Controls.Properties;
/// <summary>Yazma gecikmesi: peş peşe gelen değişikliklerde her tuş vuruşunda kayıt yapılmasın; yazma
/// kesilince kaydedilsin.</summary>
internal sealed class Debouncer
{
    /// <summary>Gecikme. Varsayılan 150 ms; sıfır ya da negatifse kayıt beklemeden yapılır.</summary>
    public static TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(150);

    private readonly DispatcherTimer _timer;
    private readonly Action _commit;

    /// <summary>
    /// The interval is read from Delay here and read again on every Schedule, so a later change to
    /// the static Delay still takes effect.
    /// </summary>
    private Debouncer(Action commit)
    {
        _commit = commit;
        _timer = new DispatcherTimer { Interval = Delay < TimeSpan.Zero ? TimeSpan.Zero : Delay };
        // Stopping inside Tick makes each Schedule produce at most one commit instead of a
        // repeating timer.
        _timer.Tick += (_, _) => { _timer.Stop(); _commit(); };
    }

    /// <summary><paramref name="owner"/> mantıksal ağaçtan ayrılırken bekleyen kayıt iptal edilir.</summary>
    public static Debouncer Attach(Control owner, Action commit)
    {
        ArgumentNullException.ThrowIfNull(owner);
        var debouncer = new Debouncer(commit);
        // Once the owner leaves the logical tree, a commit that was scheduled but has not fired is
        // dropped, not run.
        owner.DetachedFromLogicalTree += (_, _) => debouncer.Cancel();
        return debouncer;
    }

    /// <summary>Zamanlayıcıyı (yeniden) başlatır; gecikme dolunca kayıt yapılır.</summary>
    public void Schedule()
    {
        // Stopping first restarts the countdown on every call: with a 150 ms delay and three calls
        // 100 ms apart, only one commit runs, 150 ms after the last call.
        _timer.Stop();
        // A zero or negative delay commits synchronously on the calling thread and leaves the
        // timer stopped.
        if (Delay <= TimeSpan.Zero) { _commit(); return; }
        _timer.Interval = Delay;
        _timer.Start();
    }

    public void Cancel() => _timer.Stop();
}

internal static class EditorExtensions
{
    public static void Watermark(this TextBox box, string text) => box.PlaceholderText = text;
}

/// <summary>Eş aralıklı (monospace) yazı tipi ailelerini tanır.</summary>
internal static class MonospaceFonts
{
    private static readonly string[] FamiliesList =
    {
        "Courier New", "Courier", "Consolas", "Lucida Console", "Liberation Mono", "DejaVu Sans Mono",
        "Noto Sans Mono", "Cousine", "Menlo", "Monaco", "Roboto Mono", "Source Code Pro", "Fira Mono",
        "IBM Plex Mono", "JetBrains Mono", "Cascadia Mono", "Cascadia Code", "Monospace", "OCR A", "OCR B"
    };

    public static bool IsMonospace(string family)
    {
        if (string.IsNullOrWhiteSpace(family)) return false;
        // Names in the list match ignoring case; any other family counts as monospace only if its
        // name contains "Mono" in any casing.
        foreach (string candidate in FamiliesList)
            if (string.Equals(candidate, family, StringComparison.OrdinalIgnoreCase)) return true;
        return family.Contains("Mono", StringComparison.OrdinalIgnoreCase);
    }
}

/// <summary>
/// The margin is the column width minus 3, so a 200-wide column puts the splitter's left edge at
/// 197.
/// </summary>
public static class PropertyGridConverters
{
    /// <summary>Sütun genişliğinden ayırıcının sol boşluğu.</summary>
    public static IValueConverter SplitterMargin { get; } =
        new FuncValueConverter<double, Thickness>(width => new Thickness(width - 3, 0, 0, 0));
}

public sealed class PropertyItem : ObservableObject
{
    /// <summary>
    /// Categories not in this list share the rank after the last entry and are sorted after all
    /// listed ones.
    /// </summary>
    private static readonly string[] CategoryOrder =
        { "Data", "Appearance", "Behavior", "Layout", "Navigation", "Page", "Printing", "Design", "Misc" };

    /// <summary>
    /// Holds one descriptor per target at the same index as Targets, since each object may expose
    /// its own descriptor for the shared property; index 0 stands for the whole item.
    /// </summary>
    private readonly GridPropertyDescriptor[] _descriptors;
    private IReadOnlyList<PropertyItem>? _children;

    internal PropertyItem(IPropertyGridHost host, IReadOnlyList<object> targets,
        IReadOnlyList<GridPropertyDescriptor> descriptors, PropertyItem? parent)
    {
        Host = host;
        Targets = targets;
        _descriptors = descriptors.ToArray();
        // Needs at least one descriptor; the builder always passes one per target.
        Descriptor = _descriptors[0];
        Parent = parent;
        DisplayName = PropertyGridLocalizer.GetPropertyName(Descriptor);
        Description = PropertyGridLocalizer.GetPropertyDescription(Descriptor);
        CategoryDisplay = PropertyGridLocalizer.GetCategoryName(Descriptor.Category);
    }

    public IPropertyGridHost Host { get; }

    public IReadOnlyList<object> Targets { get; }

    public GridPropertyDescriptor Descriptor { get; }
    public PropertyItem? Parent { get; }

    public string Name => Descriptor.Name;
    public string DisplayName { get; }
    public string Description { get; }
    public string Category => Descriptor.Category;
    public string CategoryDisplay { get; }

    /// <summary>Kategori düzeninde kullanılan sıra; sıranın dışındakiler sona konur.</summary>
    public int CategoryRank
    {
        get
        {
            // For example "Layout" ranks 3, while a category outside the list ranks 9.
            int index = Array.IndexOf(CategoryOrder, Category);
            return index < 0 ? CategoryOrder.Length : index;
        }
    }

    public Type PropertyType => Descriptor.PropertyType;
    public Type UnderlyingType => Descriptor.UnderlyingType;
    /// <summary>
    /// True for Nullable&lt;T&gt; value types and for every reference type, so a null value is
    /// allowed.
    /// </summary>
    public bool IsNullable => Descriptor.IsNullableValueType || !PropertyType.IsValueType;

    /// <summary>
    /// Child elements, collections and property bags are shown but never written directly through
    /// this item.
    /// </summary>
    public bool IsReadOnly =>
        Descriptor.IsReadOnly || Descriptor.IsChildElement || Descriptor.IsCollection ||
        Descriptor.IsPropertyBag;

    /// <summary>Mülk başka bir ifadenin sonucu olabilir mi (ve seçili nesnelerin tamamı ifade taşıyıcısı mı)?</summary>
    public bool IsBindable =>
        Descriptor.IsBindable && Targets.All(t => GetExpressions(t) != null);

    public bool IsLength => Descriptor.IsLength;
    public string? EditorKey => Descriptor.EditorKey;
    public string? ValueProviderKey => Descriptor.ValueProviderKey;
    public bool IsExpandable => Descriptor.IsExpandable && Descriptor.IsChildElement;
    public int Order => Descriptor.Order;

    public bool IsFavorite => Host.IsFavorite(this);
    /// <summary>
    /// Combines the owner type's short CLR name with the property name, so type Foo and property
    /// Width give "Foo.Width".
    /// </summary>
    public string FavoriteKey => Descriptor.Owner.ClrType.Name + "." + Name;

    /// <summary>
    /// Built once on first access; Refresh later re-notifies these cached children but never
    /// rebuilds the list.
    /// </summary>
    public IReadOnlyList<PropertyItem> Children => _children ??= BuildChildren();

    /// <summary>İlk nesnenin değeri.</summary>
    public object? Value
    {
        // Reads only the first target; IsMixed tells whether the other targets differ.
        get => _descriptors[0].GetValue(Targets[0]);
        set => SetValue(value);
    }

    /// <summary>Seçili nesnelerin değeri farklı mı?</summary>
    public bool IsMixed
    {
        get
        {
            if (Targets.Count < 2) return false;
            object? first = Value;
            // Each target is read through its own descriptor and compared with the first target's
            // value.
            for (int i = 1; i < Targets.Count; i++)
                if (!ValuesEqual(first, _descriptors[i].GetValue(Targets[i]))) return true;
            return false;
        }
    }

    /// <summary>Varsayılandan farklı mı?</summary>
    public bool IsModified
    {
        get
        {
            // A single target that is away from its default makes the whole item count as
            // modified.
            for (int i = 0; i < Targets.Count; i++)
                if (!_descriptors[i].HasDefaultValue(Targets[i])) return true;
            return false;
        }
    }

    /// <summary>Mülkün ifade metni; yoksa null.</summary>
    public string? Expression
    {
        // Read from the first target only, and null when that target does not carry expressions.
        get => GetExpressions(Targets[0])?.GetExpression(Name);
        set => SetExpression(value);
    }

    public bool HasExpression => !string.IsNullOrWhiteSpace(Expression);

    /// <summary>Seçili nesnelerin ifadeleri farklı mı?</summary>
    public bool IsExpressionMixed =>
        Targets.Count > 1 &&
        Targets.Select(t => GetExpressions(t)?.GetExpression(Name) ?? string.Empty)
               .Distinct(StringComparer.Ordinal).Count() > 1;

    /// <summary>Değerin görüntülenen metni.</summary>
    public string FormatValue(object? value) => value switch
    {
        null => IsNullable && Descriptor.IsAppearance ? Loc.Get("Picker.Inherit") : string.Empty,
        string s => s,
        bool b => b ? Loc.Get("Common.Yes") : Loc.Get("Common.No"),
        Enum e => PropertyGridLocalizer.GetEnumName(UnderlyingType, e),
        double d when IsLength => UnitFormatter.Format(d, Host.Unit),
        IFormattable f => f.ToString(null, CultureInfo.CurrentCulture),
        ImageData img => $"{img.MediaType}, {img.Length / 1024d:0.#} KB",
        System.Collections.ICollection c => Loc.Format("PropertyGrid.Items", c.Count),
        _ => Descriptor.IsChildElement ? string.Empty : value.ToString() ?? string.Empty
    };

    /// <summary>Aynı mülkün aynı nesnelerdeki ardışık düzenlemelerini tek kayıtta birleştiren anahtar.</summary>
    internal string CoalesceKey
    {
        get
        {
            // Uses identity hash codes, so two distinct objects that are equal still give
            // different keys, such as "Width@12,34".
            string ids = string.Join(',', Targets.Select(t =>
                RuntimeHelpers.GetHashCode(t).ToString(CultureInfo.InvariantCulture)));
            // The key changes when the property or the set of targets changes, so only repeated
            // edits of the same property on the same objects share a key.
            return $"{Name}@{ids}";
        }
    }

    /// <summary>Değeri uygular (seçili tüm nesnelere; günlükte tek bir kayıt olarak).</summary>
    public void SetValue(object? value)
    {
        // Writes to read-only items are ignored silently.
        if (IsReadOnly) return;
        // Conversion runs before the edit scope opens, so a parse or conversion exception leaves
        // every target unchanged and opens no edit.
        object? coerced = Coerce(value);
        // Every target is written inside one scope, which makes the change a single undo step.
        using (Host.BeginEdit(Loc.Format("PropertyGrid.EditDescription", DisplayName), CoalesceKey))
        {
            for (int i = 0; i < Targets.Count; i++)
                _descriptors[i].SetValue(Targets[i], coerced);
        }
        // Notifications are raised after the scope has been disposed.
        Refresh();
    }

    /// <summary>Değeri bir ifadenin sonucu yapar (null/boş ifadeyi kaldırır); yalnızca ifade taşıyıcıları.</summary>
    public void SetExpression(string? expression)
    {
        // Ignored unless the descriptor is bindable and every target carries expressions.
        if (!IsBindable) return;
        // Blank or whitespace-only text becomes null, which removes the expression; any other text
        // is trimmed.
        string? normalized = string.IsNullOrWhiteSpace(expression) ? null : expression.Trim();
        // The "!" suffix keeps expression edits from sharing a coalesce key with value edits of
        // the same property.
        using (Host.BeginEdit(Loc.Format("PropertyGrid.EditExpressionDescription", DisplayName), CoalesceKey + "!"))
        {
            foreach (object target in Targets)
                GetExpressions(target)?.SetExpression(Name, normalized);
        }
        Refresh();
    }

    /// <summary>Varsayılan değere döner.</summary>
    public void ResetValue()
    {
        if (IsReadOnly) return;
        // Nullable and reference types reset to null, except non-appearance strings, which reset
        // to the descriptor's default; plain value types always reset to the default.
        SetValue(Descriptor.IsNullableValueType || !PropertyType.IsValueType
            ? (PropertyType == typeof(string) && !Descriptor.IsAppearance ? Descriptor.DefaultValue : null)
            : Descriptor.DefaultValue);
    }

    /// <summary>Değişiklik bildirimlerini yayar; oluşturulmuş alt öğeleri de yeniler.</summary>
    public void Refresh()
    {
        OnPropertyChanged(nameof(Value));
        OnPropertyChanged(nameof(IsMixed));
        OnPropertyChanged(nameof(IsModified));
        OnPropertyChanged(nameof(Expression));
        OnPropertyChanged(nameof(HasExpression));
        OnPropertyChanged(nameof(IsExpressionMixed));
        OnPropertyChanged(nameof(IsFavorite));
        // Only children that were already built are refreshed, so an unexpanded item never builds
        // them here.
        if (_children != null)
            foreach (PropertyItem child in _children) child.Refresh();
    }

    public static IExpressionBindable? GetExpressions(object? target) =>
        target as IExpressionBindable;

    public override string ToString() => Name + " = " + FormatValue(Value);

    private static bool ValuesEqual(object? a, object? b)
    {
        // Values count as equal when they are the same reference, or Equals says so, or they are a
        // value type or string of the same type with ordinal-equal ToString text.
        if (ReferenceEquals(a, b)) return true;
        if (a == null || b == null) return false;
        if (a.Equals(b)) return true;
        if (a.GetType() != b.GetType()) return false;
        return (a.GetType().IsValueType || a is string)
            && string.Equals(a.ToString(), b.ToString(), StringComparison.Ordinal);
    }

    private IReadOnlyList<PropertyItem> BuildChildren()
    {
        // Children appear only when every target has a non-null nested value; if any value is null
        // the list is empty, not partial.
        if (!IsExpandable) return Array.Empty<PropertyItem>();
        var values = new List<object>(Targets.Count);
        for (int i = 0; i < Targets.Count; i++)
        {
            object? value = _descriptors[i].GetValue(Targets[i]);
            if (value != null) values.Add(value);
        }
        // The nested values become targets of a new builder run, with this item as their parent.
        return values.Count == Targets.Count ? PropertyItemBuilder.Build(values, Host, this) : Array.Empty<PropertyItem>();
    }

    /// <summary>Gelen değeri mülkün tipine çevirir; metinler geçerli kültürle, uzunluklar birimle okunur.</summary>
    private object? Coerce(object? value)
    {
        if (value == null)
        {
            // Null clears a nullable property; for a non-nullable one it falls back to the
            // descriptor default.
            return IsNullable ? null : Descriptor.DefaultValue;
        }

        Type target = UnderlyingType;
        // A value that is already of the target type is returned as it is.
        if (target.IsInstanceOfType(value)) return value;

        if (target.IsEnum)
        {
            // Non-string values are converted numerically, and names are parsed ignoring case, so
            // "center" matches a member named Center.
            if (value is not string name) return Enum.ToObject(target, value);
            return Enum.Parse(target, name, ignoreCase: true);
        }

        if (value is string text)
        {
            if (target == typeof(string)) return text;
            // Empty text clears the value, or falls back to the default, in the same way as null.
            if (text.Length == 0)
                return IsNullable ? null : Descriptor.DefaultValue;
            // Length text is first parsed in the host's current unit; if that fails, plain number
            // parsing follows.
            if (target == typeof(double) && IsLength &&
                UnitFormatter.TryParse(text, Host.Unit, out double length))
            {
                return length;
            }
            // Other text is parsed with the current culture, so "1,5" reads as 1.5 where the comma
            // is the decimal separator.
            return Convert.ChangeType(text, target, CultureInfo.CurrentCulture);
        }

        // Non-string values are turned into strings with the current culture but converted to
        // other types with the invariant culture.
        if (target == typeof(string)) return Convert.ToString(value, CultureInfo.CurrentCulture);
        return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
    }
}

/// <summary>Seçili nesnelerin ortak mülklerinden (aynı ad ve tip) sıralı <see cref="PropertyItem"/> listesi kurar.</summary>
public static class PropertyItemBuilder
{
    public static IReadOnlyList<PropertyItem> Build(IReadOnlyList<object> targets,
        IPropertyGridHost host, PropertyItem? parent = null)
    {
        ArgumentNullException.ThrowIfNull(targets);
        ArgumentNullException.ThrowIfNull(host);
        // No targets give an empty list without asking the describer.
        if (targets.Count == 0) return Array.Empty<PropertyItem>();

        // One browsable-property list per target, in target order.
        var perTarget = targets.Select(target => host.Types.Describe(target).BrowsableProperties).ToList();

        var items = new List<PropertyItem>();
        // The first target's properties set which candidates exist; a property missing from any
        // other target is dropped.
        foreach (GridPropertyDescriptor descriptor in perTarget[0])
        {
            var siblings = new List<GridPropertyDescriptor>(targets.Count) { descriptor };
            bool allOwn = true;
            for (int i = 1; i < perTarget.Count && allOwn; i++)
            {
                // The match needs an ordinal-equal name and the exact same type, so Width as
                // double on one object and as int on another is dropped.
                GridPropertyDescriptor? match = perTarget[i].FirstOrDefault(d =>
                    string.Equals(d.Name, descriptor.Name, StringComparison.Ordinal) &&
                    d.PropertyType == descriptor.PropertyType);
                if (match == null) allOwn = false;
                else siblings.Add(match);
            }
            if (allOwn) items.Add(new PropertyItem(host, targets, siblings, parent));
        }

        // Sorted by category rank, then descriptor Order, then display name compared ignoring case
        // in the current culture.
        return [.. items.OrderBy(i => i.CategoryRank)
            .ThenBy(i => i.Order).ThenBy(i => i.DisplayName, StringComparer.CurrentCultureIgnoreCase)];
    }
}
