/*
 * How a category choice looks in a selection box: the item shows the category's full path name on
 * one line, cut with an ellipsis when narrow, and the item container is the application's own
 * combo-box item look with a little more room, so long category lists read as even strips.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Uygulama.ArkaOfis;

public static partial class KategoriAgaci
{
    /// <summary>Seçim kutusunda kategorinin tam yol adını gösteren öğe şablonu.</summary>
    public static IDataTemplate Sablonu() => new FuncDataTemplate<UrunKategorisi>((k, _) => new TextBlock
    {
        Text = k?.TamAd ?? "",
        TextTrimming = TextTrimming.CharacterEllipsis,
        VerticalAlignment = VerticalAlignment.Center,
    });

    /// <summary>Kategori seçeneklerinin kabı: uygulamanın açılır kutu öğesi görünümü, biraz daha geniş dolguyla.</summary>
    public static ControlTheme Seridi()
    {
        object? taban = null;
        Application.Current?.TryFindResource(typeof(ComboBoxItem), out taban);
        return new ControlTheme(typeof(ComboBoxItem))
        {
            BasedOn = taban as ControlTheme,
            Setters = { new Setter(ComboBoxItem.PaddingProperty, new Thickness(10, 6)) },
        };
    }
}
