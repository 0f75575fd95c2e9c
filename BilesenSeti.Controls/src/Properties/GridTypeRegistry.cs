/*
 * Reflects each CLR type once into a GridTypeDescriptor and keeps it in a thread-safe cache, so
 * every later lookup for that type returns the same object. The type descriptor builds one
 * GridPropertyDescriptor per public, non-indexed instance property with a public getter, sorts
 * them by metadata token, then keeps a second list without the non-browsable ones. Each property
 * descriptor resolves its attributes once, at construction: GridPropertyAttribute first, then the
 * standard ComponentModel attributes, then fixed fallbacks. Its default value is held back until
 * first read. Reads and writes go through the stored PropertyInfo, and writes are skipped for
 * read-only properties.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Reflection;

namespace BilesenSeti.Controls.Properties;

/// <summary>
/// Caches a <see cref="GridTypeDescriptor"/> per CLR type. Descriptors are immutable
/// and type-driven, so every instance of a type shares one.
/// </summary>
public sealed class GridTypeRegistry
{
    /// <summary>
    /// Shared process-wide cache; DefaultPropertyGridHost.Types points here unless an embedder
    /// replaces it.
    /// </summary>
    public static GridTypeRegistry Default { get; } = new();

    /// <summary>
    /// Keyed by exact runtime type, so a derived type gets its own descriptor with its own property
    /// list.
    /// </summary>
    private readonly ConcurrentDictionary<Type, GridTypeDescriptor> _types = new();

    /// <summary>The descriptor for <paramref name="type"/>, computed once and cached.</summary>
    public GridTypeDescriptor Describe(Type type)
    {
        ArgumentNullException.ThrowIfNull(type);
        // GetOrAdd may run the factory twice when two threads race on a new type, but only one
        // result is stored and returned to both, so callers always share a single descriptor.
        return _types.GetOrAdd(type, t => new GridTypeDescriptor(t));
    }

    /// <summary>The descriptor for an instance's type.</summary>
    public GridTypeDescriptor Describe(object instance)
    {
        ArgumentNullException.ThrowIfNull(instance);
        // Uses the runtime type, so an object held as a base class still gets its most-derived
        // descriptor.
        return Describe(instance.GetType());
    }
}

/// <summary>
/// The cached member sets of one CLR type: the metadata-token order, in <see cref="Properties"/>,
/// and the browsable subset the grid lists, in <see cref="BrowsableProperties"/>.
/// </summary>
public sealed class GridTypeDescriptor
{
    /// <summary>
    /// DisplayNameAttribute text read once here; DisplayName consults it only when no translation
    /// is registered.
    /// </summary>
    private readonly string? _displayName;

    internal GridTypeDescriptor(Type clrType)
    {
        ClrType = clrType;
        // Built from the short Name without namespace; for a generic type Name carries the arity
        // suffix, e.g. "Type.List`1".
        DisplayNameKey = "Type." + clrType.Name;
        _displayName = clrType.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName;

        // Passes this while still under construction; GridPropertyDescriptor only stores the
        // reference, so it must not read Properties from its constructor. Sorting by MetadataToken
        // gives a stable order, since GetProperties promises none.
        Properties =
        [
            .. clrType.GetProperties(System.Reflection.BindingFlags.Public
                                   | System.Reflection.BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.GetMethod?.IsPublic == true)
                .OrderBy(p => p.MetadataToken)
                .Select(p => new GridPropertyDescriptor(this, p)),
        ];

        // Computed once from each IsBrowsable; a [Browsable(false)] property stays in Properties
        // for code but is not listed.
        BrowsableProperties = [.. Properties.Where(p => p.IsBrowsable)];
    }

    public Type ClrType { get; }

    /// <summary>The localizer key for the type's display name. Looks up as "Type.&lt;T&gt;".</summary>
    public string DisplayNameKey { get; }

    /// <summary>
    /// The type's display name: the translation for <see cref="DisplayNameKey"/>, else the
    /// <c>DisplayNameAttribute</c> value, else the humanized type name.
    /// </summary>
    public string DisplayName => Localization.Loc.TryGet(DisplayNameKey)
        ?? _displayName
        ?? PropertyGridLocalizer.Humanize(ClrType.Name);

    /// <summary>Every public, non-indexed instance property with a public getter, in metadata-token order.</summary>
    public IReadOnlyList<GridPropertyDescriptor> Properties { get; }

    /// <summary>The browsable subset of <see cref="Properties"/>, which the grid lists.</summary>
    public IReadOnlyList<GridPropertyDescriptor> BrowsableProperties { get; }
}

/// <summary>
/// One property of a <see cref="GridTypeDescriptor"/>: the CLR member plus
/// its metadata and the resolved localizer keys.
/// </summary>
public sealed class GridPropertyDescriptor
{
    private readonly System.Reflection.PropertyInfo _property;
    /// <summary>
    /// Lazy, so the DefaultValueAttribute lookup and Activator call happen only on first read of
    /// DefaultValue, and only once.
    /// </summary>
    private readonly Lazy<object?> _defaultValue;

    /// <summary>
    /// Every flag comes from the property's type and attributes and never changes, which is what
    /// lets one descriptor serve all instances.
    /// </summary>
    internal GridPropertyDescriptor(GridTypeDescriptor owner, System.Reflection.PropertyInfo property)
    {
        Owner = owner;
        _property = property;
        Metadata = property.GetCustomAttribute<GridPropertyAttribute>();

        Name = property.Name;
        PropertyType = property.PropertyType;
        // For int?, underlying is int, so IsNullableValueType is true and UnderlyingType is int;
        // for string, underlying is null and UnderlyingType stays string.
        var underlying = Nullable.GetUnderlyingType(PropertyType);
        IsNullableValueType = underlying is not null;
        UnderlyingType = underlying ?? PropertyType;
        // Bags are tested first and excluded from IsCollection because IDictionary is also
        // IEnumerable; string is excluded since it enumerates chars. Dictionary<string, object> is
        // a bag, List<int> a collection, string neither.
        IsPropertyBag = typeof(System.Collections.IDictionary).IsAssignableFrom(UnderlyingType);
        IsCollection = !IsPropertyBag
                    && UnderlyingType != typeof(string)
                    && typeof(System.Collections.IEnumerable).IsAssignableFrom(UnderlyingType);

        IsExpandable = Metadata?.IsExpandable == true;
        // Needs the expandable flag plus a reference type that is not string, a collection or a
        // bag; an expandable struct stays a plain value.
        IsChildElement = IsExpandable
                      && !UnderlyingType.IsValueType
                      && UnderlyingType != typeof(string)
                      && !IsCollection
                      && !IsPropertyBag;
        // A property without a public setter has no value to commit, so it renders read-only.
        IsReadOnly = property.GetCustomAttribute<ReadOnlyAttribute>()?.IsReadOnly == true
                  || property.SetMethod?.IsPublic != true;

        // GridPropertyAttribute category first, then CategoryAttribute, else "Misc", which
        // GetCategoryName turns into the Other category.
        Category = Metadata?.Category
                ?? property.GetCustomAttribute<CategoryAttribute>()?.Category
                ?? "Misc";
        // Convention keys: a property Left maps to "Property.Left" and
        // "Property.Left.Description".
        DisplayNameKey = Metadata?.DisplayNameKey ?? "Property." + Name;
        DescriptionKey = Metadata?.DescriptionKey ?? "Property." + Name + ".Description";
        // Read whether or not Metadata exists; they serve only as fallbacks when no translation is
        // registered.
        FallbackDisplayName = property.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName;
        FallbackDescription = property.GetCustomAttribute<DescriptionAttribute>()?.Description;

        IsBindable = Metadata?.IsBindable == true;
        IsLength = Metadata?.IsLength == true;
        IsAppearance = Metadata?.IsAppearance == true;
        EditorKey = Metadata?.EditorKey;
        ValueProviderKey = Metadata?.ValueProviderKey;
        IsFavorite = Metadata?.IsFavorite == true;
        // Browsable unless [Browsable(false)] is present.
        IsBrowsable = property.GetCustomAttribute<BrowsableAttribute>()?.Browsable ?? true;
        Order = Metadata?.Order ?? 0;

        // DefaultValueAttribute wins; otherwise a non-nullable struct gets its zero value (0 for
        // int, false for bool, the zero member for an enum), and reference types and Nullable<T>
        // get null.
        _defaultValue = new Lazy<object?>(() =>
        {
            var attr = property.GetCustomAttribute<DefaultValueAttribute>();
            return attr is not null
                ? attr.Value
                : UnderlyingType.IsValueType && !IsNullableValueType
                    ? Activator.CreateInstance(UnderlyingType)
                    : null;
        });
    }

    /// <summary>The type this property belongs to.</summary>
    public GridTypeDescriptor Owner { get; }

    /// <summary>The <see cref="GridPropertyAttribute"/> on this member, or null when bare.</summary>
    public GridPropertyAttribute? Metadata { get; }

    public string Name { get; }
    public Type PropertyType { get; }
    public Type UnderlyingType { get; }
    public bool IsNullableValueType { get; }
    public bool IsReadOnly { get; }
    public bool IsChildElement { get; }
    public bool IsPropertyBag { get; }
    public bool IsCollection { get; }

    // Resolved metadata, with Metadata winning over the standard attributes.
    public string Category { get; }
    public string DisplayNameKey { get; }
    public string DescriptionKey { get; }
    public string? FallbackDisplayName { get; }
    public string? FallbackDescription { get; }
    public bool IsBindable { get; }
    public bool IsLength { get; }
    public bool IsAppearance { get; }
    public string? EditorKey { get; }
    public string? ValueProviderKey { get; }
    public bool IsExpandable { get; }
    public bool IsFavorite { get; }
    public bool IsBrowsable { get; }
    public int Order { get; }

    /// <summary>
    /// The <c>DefaultValueAttribute</c>'s value, else the underlying struct's zero value.
    /// Always <c>null</c> for collections, child elements and property bags.
    /// </summary>
    public object? DefaultValue =>
        IsCollection || IsChildElement || IsPropertyBag ? null : _defaultValue.Value;

    /// <summary>Gets the property's value on <paramref name="instance"/>.</summary>
    public object? GetValue(object instance) => _property.GetValue(instance);

    /// <summary>Sets the property's value on <paramref name="instance"/>.</summary>
    public void SetValue(object instance, object? value)
    {
        // A write to a read-only property is ignored without an exception; a value of the wrong
        // type still throws from PropertyInfo.SetValue.
        if (!IsReadOnly)
            _property.SetValue(instance, value);
    }

    /// <summary>
    /// True when the property is unset on <paramref name="instance"/>: a null or empty
    /// collection, a child element, or the <see cref="DefaultValue"/>.
    /// </summary>
    public bool HasDefaultValue(object instance)
    {
        var value = GetValue(instance);
        // Null, or an ICollection with Count 0, counts as default; a non-null enumerable that is
        // not an ICollection never does.
        if (IsCollection || IsPropertyBag)
            return value is null or System.Collections.ICollection { Count: 0 };
        // Child elements always report default, so they never show as changed at this level.
        if (IsChildElement)
            return true;
        // Static Equals handles null on either side and compares boxed values, so a boxed int 0
        // equals a DefaultValue of 0.
        return Equals(value, DefaultValue);
    }

    /// <summary>
    /// Debug text such as "Band.Height : Double".
    /// </summary>
    public override string ToString() => $"{Owner.ClrType.Name}.{Name} : {PropertyType.Name}";
}
