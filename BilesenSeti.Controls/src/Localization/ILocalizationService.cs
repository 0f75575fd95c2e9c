/*
 * What code needs from a string source: a lookup that falls back to "[key]", one that gives null,
 * and culture-aware formatting. LocalizationService is the library's implementation; a host may
 * put another one in place through LocalizationService.Ambient.
 */
using System.Globalization;

namespace BilesenSeti.Controls.Localization;

/// <summary>A source of localized strings for one culture.</summary>
public interface ILocalizationService
{
    CultureInfo Culture { get; }

    /// <summary>The value for <paramref name="key"/>, or "[key]" when unknown.</summary>
    string this[string key] { get; }

    /// <summary>The value for <paramref name="key"/>, or null when unknown.</summary>
    string? TryGet(string key);

    /// <summary>The value for <paramref name="key"/> formatted with <paramref name="args"/>.</summary>
    string Format(string key, params object?[] args);
}
