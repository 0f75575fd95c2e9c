/*
 * Overrides theme colours at run time. The manager adds one resource dictionary to the
 * application's resources, with a light and a dark theme dictionary; SetColor writes a Tb.Color.*
 * there for one variant together with the Tb.Brush.* derived from it (Tb.Color.Accent gives
 * Tb.Brush.Accent), so everything bound to those keys with DynamicResource follows at once. The
 * application's resources come before its styles, so these values win over the theme's own.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Styling;

namespace BilesenSeti.Theme.Studio;

/// <summary>Writes colour overrides for the light and dark variants into an application.</summary>
public sealed class TbThemeManager
{
	private const string ColorPrefix = "Tb.Color.";
	private const string BrushPrefix = "Tb.Brush.";

	private readonly ResourceDictionary _overrides = new();

	public TbThemeManager(Application application)
	{
		ArgumentNullException.ThrowIfNull(application);
		_overrides.ThemeDictionaries[ThemeVariant.Light] = new ResourceDictionary();
		_overrides.ThemeDictionaries[ThemeVariant.Dark] = new ResourceDictionary();
		application.Resources.MergedDictionaries.Add(_overrides);
	}

	/// <summary>
	/// Sets a colour for one variant; a Tb.Color.* key also sets the matching Tb.Brush.* key.
	/// </summary>
	public void SetColor(string key, ThemeVariant variant, Color color)
	{
		ArgumentException.ThrowIfNullOrEmpty(key);
		ArgumentNullException.ThrowIfNull(variant);
		if (!_overrides.ThemeDictionaries.TryGetValue(variant, out var provider) || provider is not ResourceDictionary dictionary)
			_overrides.ThemeDictionaries[variant] = dictionary = new ResourceDictionary();
		dictionary[key] = color;
		if (key.StartsWith(ColorPrefix, StringComparison.Ordinal))
			dictionary[BrushPrefix + key[ColorPrefix.Length..]] = new SolidColorBrush(color);
	}
}
