/*
 * Reads list-valued strings: one string-table entry holds the items of a choice list separated by
 * '|', so a translation can change the items without code.
 */
namespace BilesenSeti.Controls.Localization;

/// <summary>Helpers for string-table entries that hold more than one text.</summary>
public static class LocalizedText
{
    /// <summary>The '|'-separated items of the entry <paramref name="key"/>, trimmed; empty when the key is unknown.</summary>
    public static IReadOnlyList<string> Values(string key) =>
        Loc.TryGet(key) is { } value
            ? value.Split('|', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
            : [];
}
