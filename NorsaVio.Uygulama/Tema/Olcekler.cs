/*
 * Holds the theme's size scales as lookup tables keyed by step names, and turns a TemaAyari into
 * sizes. Font sizes multiply a ladder factor by the setting's Punto and Olcek. Corner radii add a
 * fixed step offset to Yaricap scaled by Punto, and spacing multiplies Bosluk by Punto. Shadow
 * presets are lists of one or two layers per step.
 */
using System;
using System.Collections.Generic;

namespace NorsaVio.Uygulama.Tema;

/// <summary>
/// One layer of a shadow preset; a step in GolgeRampasi may stack two of these.
/// </summary>
public readonly record struct GolgeKatmani(double X, double Y, double Bulanik, double Yayilma, double Alfa);

public static class Olcekler
{
    /// <summary>
    /// Factors are relative to "base" = 1. Keys are case-sensitive, so "LG" is not found and Punto
    /// throws KeyNotFoundException.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, double> PuntoMerdiveni =
        new Dictionary<string, double>(StringComparer.Ordinal)
        {
            ["2xs"] = 0.6875,
            ["xs"] = 0.75,
            ["sm"] = 0.875,
            ["base"] = 1,
            ["lg"] = 1.125,
            ["xl"] = 1.25,
            ["2xl"] = 1.5,
            ["3xl"] = 1.875,
            ["4xl"] = 2.25,
        };

    /// <summary>
    /// These offsets are added after scaling, so each step keeps a fixed gap from the "lg" radius
    /// instead of growing with it.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, double> YaricapFarklari =
        new Dictionary<string, double>(StringComparer.Ordinal)
        {
            ["xs"] = -6,
            ["sm"] = -4,
            ["md"] = -2,
            ["lg"] = 0,
            ["xl"] = 4,
            ["2xl"] = 8,
        };

    public static readonly IReadOnlyDictionary<string, IReadOnlyList<GolgeKatmani>> GolgeRampasi =
        new Dictionary<string, IReadOnlyList<GolgeKatmani>>(StringComparer.Ordinal)
        {
            ["xs"] = [new(0, 1, 2, 0, 0.05)],
            ["sm"] = [new(0, 1, 3, 0, 0.1), new(0, 1, 2, -1, 0.1)],
            ["md"] = [new(0, 4, 6, -1, 0.1), new(0, 2, 4, -2, 0.1)],
            ["lg"] = [new(0, 10, 15, -3, 0.1), new(0, 4, 6, -4, 0.1)],
            ["xl"] = [new(0, 20, 25, -5, 0.1), new(0, 8, 10, -6, 0.1)],
            ["2xl"] = [new(0, 25, 50, -12, 0.25)],
        };

    public static readonly IReadOnlyDictionary<string, double> BoslukKatlari =
        new Dictionary<string, double>
        {
            ["Half"] = 0.5,
            ["1"] = 1,
            ["2"] = 2,
            ["3"] = 3,
            ["4"] = 4,
            ["5"] = 5,
            ["6"] = 6,
            ["8"] = 8,
            ["10"] = 10,
            ["12"] = 12,
        };

    public const string GolgeRengiAydinlik = "240 5% 12%";
    public const string GolgeRengiKaranlik = "0 0% 0%";

    /// <summary>
    /// Any value outside the four named levels falls back to the same 1.0 as Varsayilan.
    /// </summary>
    public static double GolgeCarpani(GolgeGucu guc) => guc switch
    {
        GolgeGucu.Yok => 0.0,
        GolgeGucu.Yumusak => 0.6,
        GolgeGucu.Varsayilan => 1.0,
        GolgeGucu.Guclu => 1.7,
        _ => 1.0,
    };

    /// <summary>
    /// Example: step "lg" with Punto 16 and Olcek 1 gives 1.125 × 16 × 1 = 18.
    /// </summary>
    public static double Punto(TemaAyari ayar, string basamak) =>
        PuntoMerdiveni[basamak] * ayar.Punto * ayar.Olcek;

    /// <summary>
    /// Example: Yaricap 0.5 and Punto 16 give 8 for "lg" and 8 − 6 = 2 for "xs". With Yaricap 0.25,
    /// "xs" would be 4 − 6 = −2, which is clamped to 0.
    /// </summary>
    public static double Yaricap(TemaAyari ayar, string basamak) =>
        Math.Max(0.0, ayar.Yaricap * ayar.Punto + YaricapFarklari[basamak]);

    /// <summary>
    /// Olcek is not applied here. Example: Bosluk 0.25 with Punto 16 gives 4.
    /// </summary>
    public static double Bosluk(TemaAyari ayar) => ayar.Bosluk * ayar.Punto;
}
