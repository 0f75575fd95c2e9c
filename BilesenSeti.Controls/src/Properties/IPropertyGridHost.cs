/*
 * Defines the callbacks the property grid makes into its embedding app, plus a default
 * implementation that answers each with a neutral result. DefaultPropertyGridHost opens no undo
 * scope, reports every picker as cancelled and offers no favorites editing. Choice lists are the
 * exception: a registered provider is tried first, and the "Cultures" key falls back to the
 * built-in culture list. Embedders override the virtual members they need. The shared Instance is
 * one mutable object, so changing its Unit or providers affects every grid that uses it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls.Properties;

/// <summary>Value, display pair used by the Choice and Color editor dropdowns.</summary>
/// <param name="Value">The stored value the dropdown commits.</param>
/// <param name="Display">Human-readable label shown to the user.</param>
public sealed record ValueChoice(object? Value, string Display);

/// <summary>
/// Editor-propagation contract for the property grid. The grid calls into the host
/// for unit selection, undo/redo coalescing, choice providers and the expression
/// editor popup; embedders subclass <see cref="DefaultPropertyGridHost"/> and
/// override what they want to customize.
/// </summary>
public interface IPropertyGridHost
{
    /// <summary>Display unit the grid shows lengths in.</summary>
    ReportUnit Unit { get; set; }

    /// <summary>The registry the grid reads the member sets of its targets from.</summary>
    GridTypeRegistry Types { get; }

    /// <summary>
    /// Opens an undo batch that lasts until the returned scope is disposed, optionally
    /// coalesced by <paramref name="coalesceKey"/>. May return null when the host keeps no undo history.
    /// </summary>
    IDisposable? BeginEdit(string description, string? coalesceKey = null);

    /// <summary>
    /// Choices for the Choice and Color editor dropdowns, looked up by
    /// <c>GridPropertyAttribute.ValueProviderKey</c>.
    /// </summary>
    IReadOnlyList<ValueChoice> GetChoices(string providerKey, PropertyItem item);

    /// <summary>
    /// Opens the expression (formula) editor for the item's current value. Returns the
    /// expression, or null when the edit was cancelled. The default returns
    /// <see langword="null"/> (cancelled), so expression editing only takes effect on a
    /// host that supports it.
    /// </summary>
    Task<string?> EditExpressionAsync(PropertyItem item);

    /// <summary>
    /// Opens the collection editor for a collection item. Returns true
    /// if the user accepted a modification, false if the edit was cancelled.
    /// </summary>
    Task<bool> EditCollectionAsync(PropertyItem item);

    /// <summary>
    /// Opens an image picker. Returns the chosen asset, or null when cancelled. The
    /// default returns <see langword="null"/> (cancelled), so image editing only takes
    /// effect on a host that supports it. No token is passed — the host owns the picker.
    /// </summary>
    Task<ImageData?> PickImageAsync(PropertyItem item);

    /// <summary>True when this host supports the favorites toggle.</summary>
    bool CanEditFavorites { get; }

    /// <summary>True when <paramref name="item"/> should appear at the top of its category and be highlighted.</summary>
    bool IsFavorite(PropertyItem item);

    /// <summary>Toggles or sets favorite status. Returns true if the value changed.</summary>
    bool SetFavorite(PropertyItem item, bool favorite);

    /// <summary>True when a string-valued editor should present its text in a monospaced font.</summary>
    bool PrefersMonospaceFonts(PropertyItem item);
}

/// <summary>Default no-op host: Millimeter, no undo coalescing, no libraries.</summary>
public class DefaultPropertyGridHost : IPropertyGridHost
{
    public static DefaultPropertyGridHost Instance { get; } = new();

    public virtual ReportUnit Unit { get; set; } = ReportUnit.Millimeter;

    /// <summary>
    /// Registry the grid reads member sets from. Defaults to
    /// <see cref="GridTypeRegistry.Default"/>; an embedder can point a host at its own.
    /// </summary>
    public virtual GridTypeRegistry Types { get; set; } = GridTypeRegistry.Default;

    /// <summary>
    /// A null scope means no undo batch; a using statement over the result still works, since using
    /// skips disposal of null.
    /// </summary>
    public virtual IDisposable? BeginEdit(string description, string? coalesceKey = null) => null;

    /// <summary>Keyed providers. "Cultures" fills in automatically; embedders add their own.</summary>
    public IDictionary<string, Func<PropertyItem, IReadOnlyList<ValueChoice>>> ChoiceProviders { get; }
        = new Dictionary<string, Func<PropertyItem, IReadOnlyList<ValueChoice>>>(StringComparer.OrdinalIgnoreCase);

    public virtual IReadOnlyList<ValueChoice> GetChoices(string providerKey, PropertyItem item)
    {
        ArgumentNullException.ThrowIfNull(item);
        // Lookup is case-insensitive through the dictionary comparer, and a registered "Cultures"
        // provider replaces the built-in list. A null providerKey makes TryGetValue throw
        // ArgumentNullException.
        if (ChoiceProviders.TryGetValue(providerKey, out var provider))
            return provider(item);
        // This comparison is case-sensitive, unlike the dictionary: "cultures" gets an empty list
        // unless a provider is registered under that key.
        return providerKey == "Cultures"
            ? CultureChoices()
            : [];
    }

    /// <summary>
    /// Builds a new list on each call from specific cultures only (en-US, not neutral en), ordered
    /// by name; the stored value is the culture name and the label joins it to the culture's
    /// DisplayName.
    /// </summary>
    public static IReadOnlyList<ValueChoice> CultureChoices() =>
        [.. System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures)
            .OrderBy(c => c.Name, StringComparer.Ordinal)
            .Select(c => new ValueChoice(c.Name, c.Name + " — " + c.DisplayName))];

    /// <summary>
    /// Completed tasks carrying null or false read as cancelled, so callers keep the current value.
    /// </summary>
    public virtual Task<string?> EditExpressionAsync(PropertyItem item) => Task.FromResult<string?>(null);

    public virtual Task<bool> EditCollectionAsync(PropertyItem item) => Task.FromResult(false);

    public virtual Task<ImageData?> PickImageAsync(PropertyItem item) => Task.FromResult<ImageData?>(null);

    /// <summary>
    /// False tells the grid not to offer the toggle; SetFavorite here changes nothing anyway.
    /// </summary>
    public virtual bool CanEditFavorites => false;

    public virtual bool IsFavorite(PropertyItem item)
    {
        ArgumentNullException.ThrowIfNull(item);
        // Answers from the descriptor's IsFavorite flag, which SetFavorite here never changes.
        return item.Descriptor.IsFavorite;
    }

    public virtual bool SetFavorite(PropertyItem item, bool favorite) => false;

    public virtual bool PrefersMonospaceFonts(PropertyItem item) => false;
}
