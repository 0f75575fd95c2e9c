/*
 * Maps one document counter between the service Counter message and a grid row. Oku copies it in,
 * the grid edits name, prefix, next number, padding and active flag, and Girdi validates and
 * builds a CounterInput. Ornek previews the next number with the same padding clamp that Girdi
 * applies.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Ayarlar;

/// <summary>Sayaç tablosundaki ticari satır.</summary>
public sealed class SayacSatiri {
    /// <summary>Ticari kart sayaç türü (CounterType).</summary>
    public const int KartTipi = 20;

    /// <summary>
    /// Hidden; filled by Oku and not included in the CounterInput that Girdi builds.
    /// </summary>
    [Browsable(false)] public string Uid { get; init; } = "";

    [GridProperty(DisplayNameKey = "Ayar.SayacAd", Order = 1)]
    public string Ad { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.SayacOnek", Order = 2)]
    public string Onek { get; set; } = "";

    [GridProperty(DisplayNameKey = "Ayar.SayacSonraki", Order = 3)]
    public long Sonraki { get; set; } = 1;

    /// <summary>
    /// Width that Ornek pads to: prefix "FT", next 42 and padding 6 give "FT000042"; a number
    /// longer than the width is not cut.
    /// </summary>
    [GridProperty(DisplayNameKey = "Ayar.SayacDolgu", Order = 4, DescriptionKey = "Ayar.SayacDolgu.Aciklama")]
    public int Dolgu { get; set; } = 6;

    [GridProperty(DisplayNameKey = "Urun.Aktif", Order = 5)]
    public bool Aktif { get; set; } = true;

    /// <summary>
    /// Hidden from the grid; carries the loaded PostIncrement value through so Girdi sends it back
    /// unchanged.
    /// </summary>
    [Browsable(false)] public bool SonradanArtir { get; set; } = true;

    /// <summary>
    /// A missing prefix becomes an empty string; Padding is copied unclamped, since the clamp is
    /// applied in Girdi and Ornek.
    /// </summary>
    public static SayacSatiri Oku(Counter c) {
        ArgumentNullException.ThrowIfNull(c);
        return new SayacSatiri {
            Uid = c.Uid,
            Ad = c.Name,
            Onek = c.HasPrefix ? c.Prefix : "",
            Sonraki = c.Value,
            Dolgu = c.Padding,
            Aktif = c.Active,
            SonradanArtir = c.PostIncrement
        };
    }

    /// <summary>
    /// Throws ArgumentException on a blank name or a next number below 1. Every request carries
    /// CounterType KartTipi and a padding clamped into 0–12, so 15 goes out as 12 and -2 as 0.
    /// </summary>
    public CounterInput Girdi() {
        if (string.IsNullOrWhiteSpace(Ad))
            throw new System.ArgumentException("Sayaç adı boş olamaz.");
        if (Sonraki < 1)
            throw new System.ArgumentException("Sıradaki numara 1'den küçük olamaz.");
        return new CounterInput {
            CounterType = KartTipi,
            Name = Ad.Trim(),
            Prefix = Onek.Trim(),
            Value = Sonraki,
            Padding = System.Math.Clamp(Dolgu, 0, 12),
            PostIncrement = SonradanArtir,
            Active = Aktif
        };
    }

    /// <summary>Bir sıradaki numara (önizleme).</summary>
    [GridProperty(DisplayNameKey = "Terazi.Ornek", Order = 6)]
    public string Ornek => Onek.Trim() + Sonraki.ToString(CultureInfo.InvariantCulture).PadLeft(System.Math.Clamp(Dolgu, 0, 12), '0');
}
