/*
 * Reads double-valued spacing resources for a control's current theme variant and falls back to a
 * given number. Derive keeps a styled property computed from such a resource, first right away,
 * then again on attach to the visual tree and on every theme change.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Styling;

namespace BilesenSeti.DataGrid;

internal static class Tokens
{
    public const string UnitKey = "Tb.Space.XS";

    public static double Number(Control target, string key, double fallback)
        => target.TryFindResource(key, target.ActualThemeVariant, out var value) && value is double number ? number : fallback;

    public static double Unit(Control target) => Number(target, UnitKey, 4);

    public static void Derive<T>(Control target, StyledProperty<T> property, string key, double fallback, Func<double, T> make) {
        void Update() => target.SetValue(property, make(Number(target, key, fallback)));
        target.AttachedToVisualTree += (_, _) => Update();
        target.ActualThemeVariantChanged += (_, _) => Update();
        Update();
    }
}
