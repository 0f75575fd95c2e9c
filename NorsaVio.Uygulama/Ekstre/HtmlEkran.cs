/*
 * Turns CSS text into drawing values and drives page layout. Lengths become CSS pixels at 96 per
 * inch, with em-based units scaled by a font size the caller passes in. Colours become SKColor
 * values from hex, rgb/rgba, hsl/hsla or a fixed name table. Both parsers return null instead of
 * throwing on text they cannot read. HtmlCizici runs the steps in order: parse the markup, compute
 * styles under a block-level root, turn the page settings into a usable width in pixels, then lay
 * out from the origin.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SkiaSharp;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>CSS uzunluklarını CSS pikseline (96 dpi) çevirir.</summary>
internal static class Uzunluklar {
    public static Uzunluk? Coz(string metin, double emPx) {
        // Lower-casing lets units like "PX" or "Mm" match the switch below.
        string s = metin.Trim().ToLowerInvariant();
        if (s.Length == 0) return null;
        if (s == "auto") return Uzunluk.Oto;

        int i = 0;
        // Takes the numeric prefix: digits and dots anywhere, a sign only as the first character.
        // For "12.5mm" the scan stops at 4, leaving "mm". An exponent such as "1e3px" stops at
        // "e", so the unit "e3px" is rejected.
        while (i < s.Length && (char.IsAsciiDigit(s[i]) || s[i] == '.' || (i == 0 && s[i] is '+' or '-')))
            i++;

        // Covers input with no leading number (e.g. "px") and prefixes with extra dots such as
        // "1.2.3", which TryParse refuses.
        if (i == 0 || !double.TryParse(s[..i], NumberStyles.Float, CultureInfo.InvariantCulture, out double sayi))
            return null;

        // A unitless number counts as pixels. rem and pc are fixed at 16 px no matter what emPx
        // is. ex and ch are taken as half an em. Percentages stay unresolved because the reference
        // size is not known here. Example: "12.5mm" gives 12.5 × 96 / 25.4 ≈ 47.24 px.
        return s[i..] switch {
            "" or "px" => Uzunluk.Px(sayi),
            "pt" => Uzunluk.Px(sayi * 96 / 72),
            "pc" => Uzunluk.Px(sayi * 16),
            "in" => Uzunluk.Px(sayi * 96),
            "cm" => Uzunluk.Px(sayi * 96 / 2.54),
            "mm" => Uzunluk.Px(sayi * 96 / 25.4),
            "q" => Uzunluk.Px(sayi * 96 / 101.6),
            "em" => Uzunluk.Px(sayi * emPx),
            "rem" => Uzunluk.Px(sayi * 16),
            "ex" or "ch" => Uzunluk.Px(sayi * emPx / 2),
            "%" => new Uzunluk(sayi, UzunlukBirimi.Yuzde),
            _ => null
        };
    }
}

/// <summary>CSS renkleri: #onaltılık, rgb()/rgba(), hsl()/hsla() ve adlı renkler.</summary>
internal static class Renkler {
    public static SKColor? Coz(string metin) {
        string s = metin.Trim();
        if (s.Length == 0) return null;
        if (s[0] == '#') return Onaltilik(s[1..]);

        int parantez = s.IndexOf('(');
        if (parantez > 0 && s.EndsWith(')')) {
            string islev = s[..parantez].Trim().ToLowerInvariant();
            // Commas and slashes both become separators, so "rgb(255, 0, 0, 0.5)" and "rgb(255 0 0
            // / 50%)" produce the same four tokens.
            string[] p = s[(parantez + 1)..^1].Replace(',', ' ').Replace('/', ' ')
                .Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Any tokens past the fourth are ignored.
            if (p.Length < 3) return null;

            // Alpha is read on a 0–1 scale, so "0.5" and "50%" both give 0.5, which Bayt turns
            // into 128.
            double alfa = p.Length > 3 ? Kanal(p[3], 1) : 1;
            if (islev is "rgb" or "rgba")
                return new SKColor(Bayt(Kanal(p[0], 255)), Bayt(Kanal(p[1], 255)), Bayt(Kanal(p[2], 255)), Bayt(alfa * 255));
            if (islev is "hsl" or "hsla") {
                // Only a "deg" suffix is stripped. A hue that still fails to parse, e.g. one in
                // "turn", falls back to 0.
                double ton = double.TryParse(p[0].Replace("deg", "", StringComparison.Ordinal), NumberStyles.Float,
                    CultureInfo.InvariantCulture, out double t) ? t : 0;
                // Brings any hue into 0–360: −30 % 360 is −30, plus 360 gives 330. Saturation and
                // lightness percentages are scaled to 0–100 for FromHsl. Alpha is applied
                // afterwards with WithAlpha.
                return SKColor.FromHsl((float)((ton % 360 + 360) % 360), (float)Kanal(p[1], 100), (float)Kanal(p[2], 100), 255)
                    .WithAlpha(Bayt(alfa * 255));
            }
            return null;
        }

        // The dictionary's comparer makes named colours case-insensitive.
        return Adli.TryGetValue(s, out SKColor renk) ? renk : null;
    }

    /// <summary>
    /// Rounds half away from zero, then clamps: 127.5 becomes 128, 300 becomes 255, −5 becomes 0.
    /// </summary>
    static byte Bayt(double v) => (byte)Math.Clamp(Math.Round(v, MidpointRounding.AwayFromZero), 0, 255);

    /// <summary>Yüzde değer ölçeğe göre, düz sayı olduğu gibi alınır.</summary>
    static double Kanal(string p, double olcek) {
        // A percentage is scaled to olcek. Any other token that fails to parse counts as 0 instead
        // of rejecting the colour.
        if (p.EndsWith('%') && double.TryParse(p[..^1], NumberStyles.Float, CultureInfo.InvariantCulture, out double yuzde))
            return yuzde / 100 * olcek;
        return double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out double deger) ? deger : 0;
    }

    static SKColor? Onaltilik(string h) {
        static string Cift(char c) => new string(c, 2);

        // Non-hex characters are rejected here, so FromHexString below only ever gets valid
        // digits.
        if (!h.All(char.IsAsciiHexDigit)) return null;

        // Short forms double each digit: "f0a" becomes "ff00aaff". A missing alpha is filled in as
        // opaque "ff". The byte order is red, green, blue, alpha.
        string? tam = h.Length switch {
            3 => Cift(h[0]) + Cift(h[1]) + Cift(h[2]) + "ff",
            4 => Cift(h[0]) + Cift(h[1]) + Cift(h[2]) + Cift(h[3]),
            6 => h + "ff",
            8 => h,
            _ => null
        };
        if (tam is null) return null;

        byte[] b = Convert.FromHexString(tam);
        return new SKColor(b[0], b[1], b[2], b[3]);
    }

    static readonly Dictionary<string, SKColor> Adli = new(StringComparer.OrdinalIgnoreCase) {
        ["black"] = new SKColor(0, 0, 0),
        ["white"] = new SKColor(255, 255, 255),
        ["red"] = new SKColor(255, 0, 0),
        ["green"] = new SKColor(0, 128, 0),
        ["blue"] = new SKColor(0, 0, 255),
        ["yellow"] = new SKColor(255, 255, 0),
        ["orange"] = new SKColor(255, 165, 0),
        ["purple"] = new SKColor(128, 0, 128),
        ["gray"] = new SKColor(128, 128, 128),
        ["grey"] = new SKColor(128, 128, 128),
        ["silver"] = new SKColor(192, 192, 192),
        ["maroon"] = new SKColor(128, 0, 0),
        ["navy"] = new SKColor(0, 0, 128),
        ["teal"] = new SKColor(0, 128, 128),
        ["olive"] = new SKColor(128, 128, 0),
        ["lime"] = new SKColor(0, 255, 0),
        ["aqua"] = new SKColor(0, 255, 255),
        ["cyan"] = new SKColor(0, 255, 255),
        ["fuchsia"] = new SKColor(255, 0, 255),
        ["magenta"] = new SKColor(255, 0, 255),
        ["darkgray"] = new SKColor(169, 169, 169),
        ["darkgrey"] = new SKColor(169, 169, 169),
        ["lightgray"] = new SKColor(211, 211, 211),
        ["lightgrey"] = new SKColor(211, 211, 211),
        ["gainsboro"] = new SKColor(220, 220, 220),
        ["whitesmoke"] = new SKColor(245, 245, 245),
        ["dimgray"] = new SKColor(105, 105, 105),
        ["dimgrey"] = new SKColor(105, 105, 105),
        ["darkred"] = new SKColor(139, 0, 0),
        ["darkgreen"] = new SKColor(0, 100, 0),
        ["darkblue"] = new SKColor(0, 0, 139),
        ["brown"] = new SKColor(165, 42, 42),
        ["pink"] = new SKColor(255, 192, 203),
        ["gold"] = new SKColor(255, 215, 0),
        ["beige"] = new SKColor(245, 245, 220),
        ["ivory"] = new SKColor(255, 255, 240),
        ["crimson"] = new SKColor(220, 20, 60),
        ["tomato"] = new SKColor(255, 99, 71),
        ["coral"] = new SKColor(255, 127, 80),
        ["salmon"] = new SKColor(250, 128, 114),
        ["steelblue"] = new SKColor(70, 130, 180),
        ["royalblue"] = new SKColor(65, 105, 225),
        ["slategray"] = new SKColor(112, 128, 144),
        ["slategrey"] = new SKColor(112, 128, 144),
        ["forestgreen"] = new SKColor(34, 139, 34),
        ["seagreen"] = new SKColor(46, 139, 87),
        ["indigo"] = new SKColor(75, 0, 130),
        ["violet"] = new SKColor(238, 130, 238),
        ["lightblue"] = new SKColor(173, 216, 230),
        ["lightgreen"] = new SKColor(144, 238, 144),
        ["lightyellow"] = new SKColor(255, 255, 224),
        ["aliceblue"] = new SKColor(240, 248, 255),
        ["transparent"] = SKColors.Transparent,
    };
}

/// <summary>Sayfa boyutu ve kenar boşluğu, milimetre.</summary>
public sealed record HtmlSayfaAyari(double GenislikMm = 210, double YukseklikMm = 297, double KenarMm = 12) {
    /// <summary>
    /// Holds the same values as the constructor defaults.
    /// </summary>
    public static HtmlSayfaAyari A4 { get; } = new(210, 297, 12);
}

public static class HtmlCizici {
    /// <summary>Bir CSS pikselinin milimetre karşılığı.</summary>
    public const double PxMm = 0.26458333333333334;
    /// <summary>Bir milimetrenin nokta (pt) karşılığı.</summary>
    public const double MmNokta = 2.834645669291339;

    /// <summary>Belgeyi sayfanın kenar boşlukları dışındaki genişliğine yerleştirir.</summary>
    public static HtmlBelgesi Yerlestir(string html, HtmlSayfaAyari? ayar = null) {
        ayar ??= HtmlSayfaAyari.A4;
        // A null input is parsed as empty markup.
        HtmlDugum kok = HtmlAyristirici.Ayristir(html ?? "");
        CssHesabi.Hesapla(kok, new CssStil { Gorunum = Gorunum.Blok });
        // The usable width is the page width minus both margins. For A4, (210 − 24) / 0.2646 ≈ 703
        // px.
        double genislikPx = (ayar.GenislikMm - 2 * ayar.KenarMm) / PxMm;
        return new HtmlBelgesi(new HtmlYerlesimi().Yerlestir(kok, 0, 0, genislikPx, null), ayar);
    }
}
