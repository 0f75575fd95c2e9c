/*
 * Looks up localized strings in an ordered list of resource managers for one selected culture. It
 * raises change notifications so that bound UI refreshes when the culture or the list changes. The
 * shared library strings are registered first and host-added managers after them, and lookups walk
 * the list from the end, so later managers override earlier ones. The static Current instance also
 * sets the process UI culture. An async-flowing Ambient slot lets a host put another service in
 * place for code that reads Effective.
 */
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace BilesenSeti.Controls.Localization;

public sealed class LocalizationService : ILocalizationService, INotifyPropertyChanged
{
    private readonly List<ResourceManager> _managers = [];
    private readonly bool _ownsProcessCulture;
    /// <summary>
    /// Taken from the thread's UI culture when the instance is created, not when it is first read.
    /// </summary>
    private CultureInfo _culture = CultureInfo.CurrentUICulture;

    public LocalizationService(bool ownsProcessCulture = false)
    {
        _ownsProcessCulture = ownsProcessCulture;
        _managers.Add(new ResourceManager(SharedResourceBaseName, typeof(LocalizationService).Assembly));
    }

    /// <summary>
    /// Only this shared instance writes its culture into the process-wide UI culture settings.
    /// </summary>
    public static LocalizationService Current { get; } = new(ownsProcessCulture: true);

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Stays null (falling back to <see cref="Current"/>) until a host assigns it.
    /// The value flows with the current asynchronous context.
    /// </summary>
    public static ILocalizationService? Ambient
    {
        get => _ambient.Value;
        set => _ambient.Value = value;
    }

    /// <summary>
    /// The service in effect right now: the <see cref="Ambient"/> one when a host has
    /// installed it, otherwise <see cref="Current"/>.
    /// </summary>
    public static ILocalizationService Effective => Ambient ?? Current;

    public CultureInfo Culture
    {
        get => _culture;
        set
        {
            ArgumentNullException.ThrowIfNull(value);
            // Setting an equal culture does nothing: the process culture is not touched and no
            // events are raised.
            if (_culture.Equals(value)) return;

            _culture = value;

            if (_ownsProcessCulture)
            {
                CultureInfo.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Culture)));
            // The "Item[]" name tells bindings on the string indexer, such as those LocExtension
            // creates, to re-read every key.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }
    }

    public string this[string key] => TryGet(key) ?? "[" + key + "]";

    public void AddResources(ResourceManager manager)
    {
        ArgumentNullException.ThrowIfNull(manager);
        _managers.Add(manager);
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
    }

    /// <summary>
    /// <see cref="string.Format(IFormatProvider?, string, object[])"/> with
    /// <see cref="Culture"/>: a bad format item returns the unformatted value
    /// instead of throwing out of the binding.
    /// </summary>
    public string Format(string key, params object?[] args)
    {
        var pattern = this[key];
        try
        {
            // The pattern may be the "[key]" fallback. A malformed placeholder such as "{x}" lands
            // in the catch, and the raw pattern is returned.
            return string.Format(_culture, pattern, args);
        }
        catch (FormatException)
        {
            return pattern;
        }
    }

    /// <summary>
    /// Every key (unformatted) that starts with <paramref name="prefix"/>, with its
    /// value looked up through every registered manager exactly like <see cref="TryGet"/>.
    /// </summary>
    public IReadOnlyDictionary<string, string> Enumerate(string prefix)
    {
        ArgumentNullException.ThrowIfNull(prefix);

        var keys = new Dictionary<string, string>(StringComparer.Ordinal);

        foreach (var manager in _managers)
        {
            // Keys come from the invariant resource set, which lists what exists; the values still
            // come from TryGet at the selected culture.
            ResourceSet? set;
            try
            {
                set = manager.GetResourceSet(CultureInfo.InvariantCulture, createIfNotExists: true, tryParents: true);
            }
            catch (MissingManifestResourceException)
            {
                // A manager without resources is skipped, as in TryGet.
                continue;
            }

            if (set is null) continue;

            foreach (DictionaryEntry entry in set)
            {
                if (entry.Key is not string key || !key.StartsWith(prefix, StringComparison.Ordinal)) continue;
                // A key already seen is skipped, because TryGet already returned the
                // highest-priority value for it the first time.
                if (keys.ContainsKey(key)) continue;

                var value = TryGet(key);
                if (value is not null) keys[key] = value;
            }
        }

        return keys;
    }

    public string? TryGet(string key)
    {
        if (string.IsNullOrEmpty(key)) return null;

        for (int i = _managers.Count - 1; i >= 0; i--)
        {
            try
            {
                // A null answer moves the loop on to the manager registered before this one.
                var value = _managers[i].GetString(key, _culture);
                if (value is not null) return value;
            }
            catch (MissingManifestResourceException)
            {
                // A manager without resources is skipped; the others still answer.
            }
        }

        return null;
    }

    private static readonly AsyncLocal<ILocalizationService?> _ambient = new();

    public const string SharedResourceBaseName = "BilesenSeti.Controls.Localization.Strings";
}
