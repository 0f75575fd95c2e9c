/*
 * Defines the colour palettes as fixed, read-only data. Each Palet pairs a light (Aydinlik) and a
 * dark (Karanlik) set of five colour strings, and Hepsi lists the seven palettes in a fixed order.
 * Bul finds a palette by its code. Callers then read the chosen mode's Jetonlar strings, for
 * example to hand them to Oklch.Coz.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorsaVio.Uygulama.Tema;

/// <summary>
/// Bir paletin bir modda kullandığı renkler. Hepsi <c>oklch(&lt;parlaklık&gt; &lt;doygunluk&gt;
/// &lt;derece&gt;)</c> biçiminde yazılır.
/// </summary>
public sealed record Jetonlar
{
    /// <summary>
    /// Within one palette, every string uses the palette's single hue, e.g. 295 in every violet
    /// value. The zero-chroma 0.985 BirincilUstu entries are the only exception.
    /// </summary>
    public required string Birincil { get; init; }
    /// <summary>
    /// Used as the text colour on the accent. In light mode it is a near-white 0.985, except in
    /// amber: there Birincil is a brighter 0.72, so this colour is a dark 0.24. In every dark mode
    /// it is dark, about 0.18–0.2.
    /// </summary>
    public required string BirincilUstu { get; init; }
    public required string Vurgu { get; init; }
    public required string VurguUstu { get; init; }
    /// <summary>
    /// In every palette this matches Birincil of the same mode.
    /// </summary>
    public required string Halka { get; init; }
}

/// <summary>
/// Both Jetonlar sets are required, so a palette cannot be built without a dark set. Dark Birincil
/// is always lighter than light Birincil, e.g. violet goes from 0.55 to 0.7 and neutral from 0.32
/// to 0.92.
/// </summary>
public sealed record Palet
{
    /// <summary>
    /// This is the lower-case key that Bul matches, ignoring case, against TemaAyari.Palet.
    /// </summary>
    public required string Kod { get; init; }
    public required string Etiket { get; init; }
    /// <summary>
    /// In every palette this equals the light-mode Birincil string.
    /// </summary>
    public required string Ornek { get; init; }
    public required Jetonlar Aydinlik { get; init; }
    public required Jetonlar Karanlik { get; init; }
}

public static class Paletler
{
    /// <summary>
    /// Order here is the order callers see. Bul returns the first code match, so a repeated code
    /// would hide the later palette.
    /// </summary>
    public static readonly IReadOnlyList<Palet> Hepsi =
    [
        new Palet
        {
            Kod = "violet", Etiket = "Violet", Ornek = "oklch(0.55 0.22 295)",
            Aydinlik = new Jetonlar { Birincil = "oklch(0.55 0.22 295)", BirincilUstu = "oklch(0.985 0 0)", Vurgu = "oklch(0.95 0.03 295)", VurguUstu = "oklch(0.42 0.14 295)", Halka = "oklch(0.55 0.22 295)" },
            Karanlik = new Jetonlar { Birincil = "oklch(0.7 0.17 295)", BirincilUstu = "oklch(0.18 0.02 295)", Vurgu = "oklch(0.3 0.04 295)", VurguUstu = "oklch(0.92 0.04 295)", Halka = "oklch(0.7 0.17 295)" },
        },
        new Palet
        {
            Kod = "blue", Etiket = "Blue", Ornek = "oklch(0.55 0.2 255)",
            Aydinlik = new Jetonlar { Birincil = "oklch(0.55 0.2 255)", BirincilUstu = "oklch(0.985 0 0)", Vurgu = "oklch(0.95 0.03 255)", VurguUstu = "oklch(0.42 0.13 255)", Halka = "oklch(0.55 0.2 255)" },
            Karanlik = new Jetonlar { Birincil = "oklch(0.7 0.16 255)", BirincilUstu = "oklch(0.18 0.02 255)", Vurgu = "oklch(0.3 0.04 255)", VurguUstu = "oklch(0.92 0.04 255)", Halka = "oklch(0.7 0.16 255)" },
        },
        new Palet
        {
            Kod = "teal", Etiket = "Teal", Ornek = "oklch(0.6 0.13 195)",
            Aydinlik = new Jetonlar { Birincil = "oklch(0.6 0.13 195)", BirincilUstu = "oklch(0.985 0 0)", Vurgu = "oklch(0.95 0.03 195)", VurguUstu = "oklch(0.4 0.08 195)", Halka = "oklch(0.6 0.13 195)" },
            Karanlik = new Jetonlar { Birincil = "oklch(0.72 0.12 195)", BirincilUstu = "oklch(0.18 0.02 195)", Vurgu = "oklch(0.3 0.04 195)", VurguUstu = "oklch(0.92 0.04 195)", Halka = "oklch(0.72 0.12 195)" },
        },
        new Palet
        {
            Kod = "emerald", Etiket = "Emerald", Ornek = "oklch(0.6 0.15 155)",
            Aydinlik = new Jetonlar { Birincil = "oklch(0.6 0.15 155)", BirincilUstu = "oklch(0.985 0 0)", Vurgu = "oklch(0.95 0.04 155)", VurguUstu = "oklch(0.4 0.09 155)", Halka = "oklch(0.6 0.15 155)" },
            Karanlik = new Jetonlar { Birincil = "oklch(0.72 0.14 155)", BirincilUstu = "oklch(0.18 0.02 155)", Vurgu = "oklch(0.3 0.05 155)", VurguUstu = "oklch(0.92 0.05 155)", Halka = "oklch(0.72 0.14 155)" },
        },
        new Palet
        {
            Kod = "amber", Etiket = "Amber", Ornek = "oklch(0.72 0.16 65)",
            Aydinlik = new Jetonlar { Birincil = "oklch(0.72 0.16 65)", BirincilUstu = "oklch(0.24 0.04 65)", Vurgu = "oklch(0.95 0.05 65)", VurguUstu = "oklch(0.42 0.1 65)", Halka = "oklch(0.72 0.16 65)" },
            Karanlik = new Jetonlar { Birincil = "oklch(0.8 0.15 65)", BirincilUstu = "oklch(0.2 0.03 65)", Vurgu = "oklch(0.32 0.05 65)", VurguUstu = "oklch(0.92 0.06 65)", Halka = "oklch(0.8 0.15 65)" },
        },
        new Palet
        {
            Kod = "rose", Etiket = "Rose", Ornek = "oklch(0.6 0.21 15)",
            Aydinlik = new Jetonlar { Birincil = "oklch(0.6 0.21 15)", BirincilUstu = "oklch(0.985 0 0)", Vurgu = "oklch(0.95 0.03 15)", VurguUstu = "oklch(0.45 0.15 15)", Halka = "oklch(0.6 0.21 15)" },
            Karanlik = new Jetonlar { Birincil = "oklch(0.7 0.18 15)", BirincilUstu = "oklch(0.18 0.02 15)", Vurgu = "oklch(0.3 0.05 15)", VurguUstu = "oklch(0.92 0.05 15)", Halka = "oklch(0.7 0.18 15)" },
        },
        new Palet
        {
            Kod = "neutral", Etiket = "Neutral", Ornek = "oklch(0.32 0.01 270)",
            Aydinlik = new Jetonlar { Birincil = "oklch(0.32 0.01 270)", BirincilUstu = "oklch(0.985 0 0)", Vurgu = "oklch(0.95 0.005 270)", VurguUstu = "oklch(0.32 0.01 270)", Halka = "oklch(0.32 0.01 270)" },
            Karanlik = new Jetonlar { Birincil = "oklch(0.92 0.005 270)", BirincilUstu = "oklch(0.2 0.01 270)", Vurgu = "oklch(0.3 0.01 270)", VurguUstu = "oklch(0.92 0.005 270)", Halka = "oklch(0.92 0.005 270)" },
        },
    ];

    /// <summary>
    /// Uses OrdinalIgnoreCase, so "Violet" and "VIOLET" both find the violet palette. An unknown
    /// code returns null rather than throwing.
    /// </summary>
    public static Palet? Bul(string kod) =>
        Hepsi.FirstOrDefault(p => string.Equals(p.Kod, kod, StringComparison.OrdinalIgnoreCase));
}
