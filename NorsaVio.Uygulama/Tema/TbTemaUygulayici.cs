/*
 * Writes the chosen palette into a TbThemeManager and sets the application's requested variant. It
 * resolves the palette named in the setting, writes accent colours for both the light and the dark
 * variant, then picks the variant from the mode. Each Application gets one manager, created on
 * first use and reused by later calls.
 */
using System;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Media;
using Avalonia.Styling;
using BilesenSeti.Theme.Studio;

namespace NorsaVio.Uygulama.Tema;

/// <summary>
/// Seçili paletin vurgu renklerini her uygulama için tek tutulan <see cref="TbThemeManager"/>
/// üzerinden aydınlık ve karanlık varyantlara yazar ve istenen modu uygular.
/// </summary>
public static class TbTemaUygulayici
{
    /// <summary>
    /// The weak keys do not keep an Application alive. GetValue runs the factory only when no
    /// manager exists yet, so repeated Uygula calls write into the same manager.
    /// </summary>
    private static readonly ConditionalWeakTable<Application, TbThemeManager> Yoneticiler = new();

    public static TbThemeManager Yonetici(Application uygulama)
    {
        ArgumentNullException.ThrowIfNull(uygulama);
        return Yoneticiler.GetValue(uygulama, u => new TbThemeManager(u));
    }

    public static void Uygula(Application uygulama, TemaAyari ayar)
    {
        ArgumentNullException.ThrowIfNull(uygulama);
        ArgumentNullException.ThrowIfNull(ayar);

        // An unknown code falls back to the default setting's palette. The ! relies on that code
        // being in Paletler.Hepsi; otherwise palet is null and the palet.Aydinlik access below
        // throws.
        var palet = Paletler.Bul(ayar.Palet) ?? Paletler.Bul(TemaAyari.Varsayilan.Palet)!;
        var yonetici = Yonetici(uygulama);

        // Both variants are written on every call, so their colours are already set for whichever
        // variant the mode below selects, including Default.
        Varyant(yonetici, ThemeVariant.Light, palet.Aydinlik);
        Varyant(yonetici, ThemeVariant.Dark, palet.Karanlik);

        // Any mode other than Aydinlik or Karanlik maps to ThemeVariant.Default.
        uygulama.RequestedThemeVariant = ayar.Mod switch
        {
            Mod.Aydinlik => ThemeVariant.Light,
            Mod.Karanlik => ThemeVariant.Dark,
            _ => ThemeVariant.Default,
        };
    }

    private static void Varyant(TbThemeManager y, ThemeVariant varyant, Jetonlar j)
    {
        var birincil = Oklch.Coz(j.Birincil);
        y.SetColor("Tb.Color.Accent", varyant, Renk(birincil));
        // Hover and pressed change only lightness: violet light 0.55 becomes 0.60 for hover and
        // 0.48 for pressed.
        y.SetColor("Tb.Color.AccentHover", varyant, Renk(Aciklik(birincil, +0.05)));
        y.SetColor("Tb.Color.AccentPressed", varyant, Renk(Aciklik(birincil, -0.07)));
        y.SetColor("Tb.Color.AccentSubtle", varyant, Renk(Oklch.Coz(j.Vurgu)));
        y.SetColor("Tb.Color.AccentText", varyant, Renk(Oklch.Coz(j.BirincilUstu)));
        y.SetColor("Tb.Color.Text.Link", varyant, Renk(birincil));
    }

    public static Color Renk(Oklch.Renk r)
    {
        var (R, G, B) = Oklch.Rgb(r);
        return Color.FromRgb(R, G, B);
    }

    /// <summary>
    /// The with expression keeps the other channels and clamps L to 0–1, so 0.97 + 0.05 gives 1.
    /// </summary>
    internal static Oklch.Renk Aciklik(Oklch.Renk r, double fark) => r with
    {
        L = Math.Clamp(r.L + fark, 0, 1),
    };
}
