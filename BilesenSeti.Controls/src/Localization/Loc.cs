using System.Resources;

namespace BilesenSeti.Controls.Localization;

/// <summary>
/// Static, culture-aware key lookup for code that has no DataContext to bind through.
/// Every call re-reads <see cref="LocalizationService.Effective"/>, so a host that
/// switches the active service (or its culture) gets fresh strings the next time the
/// code runs.
/// </summary>
/// <remarks>
/// Use this only where binding is impossible. Anything a XAML page can reference
/// with a <c>{loc:Loc X}</c> binding should stay a binding, which updates as soon as
/// <see cref="LocalizationService.Culture"/> changes.
/// </remarks>
public static class Loc
{
    /// <summary>The value for <paramref name="key"/>, or <c>"[" + <paramref name="key"/> + "]"</c> when unknown.</summary>
    public static string Get(string key) => LocalizationService.Effective[key];

    /// <summary>The value for <paramref name="key"/>, or <c>null</c> when unknown.</summary>
    public static string? TryGet(string key) => LocalizationService.Effective.TryGet(key);

    /// <see cref="LocalizationService.Format(string, object[])"/>.
    public static string Format(string key, params object[] args)
        => LocalizationService.Effective.Format(key, args);
}
