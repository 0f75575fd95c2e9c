/*
 * Theme colour maths: OKLCH to sRGB and back, and the palette the program writes into the theme
 * manager, with hover and pressed accents derived from the palette colour.
 */
using Avalonia;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Styling;
using NorsaVio.Uygulama.Tema;

namespace NorsaVio.Tests.Uygulama;

public class TemaTests
{
    [Fact]
    public void Oklch_converts_to_srgb_and_back()
    {
        Assert.Equal("#FF0000", Oklch.Hex("oklch(62.8% 0.2577 29.23)"));
        Assert.Equal("#FFFFFF", Oklch.Hex("oklch(1 0 0)"));
        Assert.Equal("#000000", Oklch.Hex("oklch(0 0 0)"));
        var r = Oklch.Olc(0x16, 0xA3, 0x4A);
        Assert.Equal("#16A34A", Oklch.Hex(r));
        // Half way between black and white in OKLCH is the perceptual middle grey.
        var orta = Oklch.Karistir(Oklch.Coz("oklch(0 0 0)"), Oklch.Coz("oklch(1 0 0)"), 0.5);
        Assert.Equal(0.5, orta.L, 6);
        Assert.Throws<FormatException>(() => Oklch.Coz("rgb(1 2 3)"));
    }

    [AvaloniaFact]
    public void Palette_accents_go_into_both_variants()
    {
        var app = Application.Current!;
        TbTemaUygulayici.Uygula(app, TemaAyari.Varsayilan with { Palet = "violet", Mod = Mod.Karanlik });
        Assert.Equal(ThemeVariant.Dark, app.RequestedThemeVariant);

        Color Oku(string anahtar, ThemeVariant v) => app.TryGetResource(anahtar, v, out var d) ? (Color)d! : default;
        var palet = Paletler.Bul("violet")!;
        Assert.Equal(TbTemaUygulayici.Renk(Oklch.Coz(palet.Aydinlik.Birincil)), Oku("Tb.Color.Accent", ThemeVariant.Light));
        Assert.Equal(TbTemaUygulayici.Renk(Oklch.Coz(palet.Karanlik.Birincil)), Oku("Tb.Color.Accent", ThemeVariant.Dark));
        double L(Color c) => Oklch.Olc(c.R, c.G, c.B).L;
        var vurgu = Oku("Tb.Color.Accent", ThemeVariant.Light);
        Assert.True(L(Oku("Tb.Color.AccentHover", ThemeVariant.Light)) > L(vurgu));
        Assert.True(L(Oku("Tb.Color.AccentPressed", ThemeVariant.Light)) < L(vurgu));

        TbTemaUygulayici.Uygula(app, TemaAyari.Varsayilan);
        Assert.Equal(ThemeVariant.Default, app.RequestedThemeVariant);
    }
}
