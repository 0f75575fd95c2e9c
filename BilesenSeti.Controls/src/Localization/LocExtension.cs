/*
 * Turns a markup key (positional or Key=...) into a one-way binding on the indexer of the Current service. The text
 * re-reads whenever that service raises its indexer change, and an Ambient service is not
 * consulted.
 */
using System;
using Avalonia.Data;
using Avalonia.Markup.Xaml;

namespace BilesenSeti.Controls.Localization;

/// <summary>
/// Binds to <see cref="LocalizationService.Current"/>, so every string updates
/// the moment the host switches culture instead of waiting for a rebuild.
/// Usage: <c>{loc:Loc Report.Designer.Menu.File}</c>.
/// </summary>
public sealed class LocExtension : MarkupExtension
{
    public LocExtension()
    {
    }

    public LocExtension(string key)
    {
        Key = key;
    }

    /// <summary>The string-table key; <c>{loc:Loc Key=...}</c> sets it through the parameterless constructor.</summary>
    public string Key { get; set; } = string.Empty;

    public override object ProvideValue(IServiceProvider serviceProvider)
        => new Binding($"[{Key}]")
        {
            Source = LocalizationService.Current,
            Mode = BindingMode.OneWay,
        };
}
