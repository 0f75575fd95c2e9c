/*
 * Turns descriptor keys, categories and enum values into display text by asking Loc for a
 * translation, falling back to attribute text or a humanized identifier when none is registered.
 * Humanize is the shared last resort and is also used by GridTypeDescriptor.DisplayName. Nothing
 * is cached in this class, so a translation registered later shows up on the next call.
 */
using System.Text;
using BilesenSeti.Controls.Localization;

namespace BilesenSeti.Controls.Properties;

/// <summary>
/// Resolves display names, categories and enum names through <see cref="Loc"/>, with a
/// humanized-identifier fallback when no translation is registered.
///
/// <list type="bullet">
/// <item>Type names:        <c>Type.&lt;TypeName&gt;</c>, else the humanized type name.</item>
/// <item>Property names:    <c>Property.&lt;Name&gt;</c>, else humanized.</item>
/// <item>Property blurbs:   <c>Property.&lt;Name&gt;.Description</c>, else none.</item>
/// <item>Categories:        <c>Category.&lt;Name&gt;</c>, else humanized.</item>
/// <item>Enum members:      <c>Enum.&lt;EnumType&gt;.&lt;Member&gt;</c>, else humanized.</item>
/// </list>
/// </summary>
public static class PropertyGridLocalizer
{
    /// <summary>Display name for a property descriptor.</summary>
    public static string GetPropertyName(GridPropertyDescriptor descriptor)
    {
        ArgumentNullException.ThrowIfNull(descriptor);
        // Translation, then DisplayNameAttribute, then the humanized name; a bare BackColor shows
        // as "Back Color".
        return Loc.TryGet(descriptor.DisplayNameKey)
            ?? descriptor.FallbackDisplayName
            ?? Humanize(descriptor.Name);
    }

    /// <summary>Optional description / blurb for a property descriptor.</summary>
    public static string? GetPropertyDescription(GridPropertyDescriptor descriptor)
    {
        ArgumentNullException.ThrowIfNull(descriptor);
        // No humanized fallback: with neither a translation nor a DescriptionAttribute the result
        // is null, and callers must handle that.
        return Loc.TryGet(descriptor.DescriptionKey) ?? descriptor.FallbackDescription;
    }

    /// <summary>Display name for a category, with <c>Misc</c> normalized to <c>Other</c>.</summary>
    public static string GetCategoryName(string? category)
    {
        // Uses Get rather than TryGet, so no humanized fallback applies on this path.
        if (string.IsNullOrEmpty(category))
            return Loc.Get("Category.Other");
        // Only exact-case "Misc" is mapped, and the fallback humanizes the original text, so an
        // untranslated "Misc" still displays as "Misc".
        var normalized = string.Equals(category, "Misc", StringComparison.Ordinal) ? "Other" : category;
        return Loc.TryGet("Category." + normalized) ?? Humanize(category);
    }

    /// <summary>Display name for an enum value, scoped to its type.</summary>
    public static string GetEnumName(Type enumType, object value)
    {
        ArgumentNullException.ThrowIfNull(enumType);
        ArgumentNullException.ThrowIfNull(value);
        // Enum ToString gives the member name, a comma list for flags, or the number for an
        // undefined value, e.g. 7 becomes "7" and Humanize leaves it as is.
        var name = value.ToString() ?? string.Empty;
        // Scoped first so two enums sharing a member name stay distinct.
        var scoped = Loc.TryGet("Enum." + enumType.Name + "." + name);
        if (scoped is not null)
            return scoped;

        // A flags combination renders "Left, Right, Top" and is split per member.
        if (name.Contains(',', StringComparison.Ordinal))
        {
            var parts = name.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            // Each flag part is looked up on its own, so with only Left translated, "Left, Top"
            // shows the Left translation followed by ", Top".
            var humanized = parts.Select(p => Loc.TryGet("Enum." + enumType.Name + "." + p) ?? Humanize(p));
            return string.Join(", ", humanized);
        }
        return Humanize(name);
    }

    /// <summary>
    /// Inserts a space before an uppercase letter that follows a lowercase one ("BackgroundColor"
    /// → "Background Color") or that ends an acronym and starts a new word ("XMLParser" →
    /// "XML Parser"), preserves casing, returns an empty string for null or empty input and
    /// the input unchanged when it is all uppercase.
    /// </summary>
    public static string Humanize(string identifier)
    {
        if (string.IsNullOrEmpty(identifier))
            return string.Empty;
        // Reserves room for four inserted spaces; the builder grows if more are needed.
        var sb = new StringBuilder(identifier.Length + 4);
        for (var i = 0; i < identifier.Length; i++)
        {
            var c = identifier[i];
            // The first character never gets a space in front.
            if (i > 0 && char.IsUpper(c))
            {
                // Insert a space at the boundary of a new word: after a lower-to-upper
                // transition ("BackgroundColor" → "Background Color") and before the capital
                // that starts a word after an acronym ("XMLParser" → "XML Parser").
                if (char.IsLower(identifier[i - 1])
                    || (i + 1 < identifier.Length && char.IsLower(identifier[i + 1]) && char.IsUpper(identifier[i - 1])))
                {
                    sb.Append(' ');
                }
            }
            sb.Append(c);
        }
        return sb.ToString();
    }
}
