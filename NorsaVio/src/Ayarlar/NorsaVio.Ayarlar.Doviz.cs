/*
 * Represents one currency in the selection list. Oku builds the row from a Currency message, the
 * user toggles it through SecimYaz, and IlkSecili keeps the loaded selection for comparison. The
 * base currency with code TabanKod is always shown as selected and SecimYaz cannot unselect it.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Ayarlar;

/// <summary>Döviz türlerini yerelde (Türkiye'nin kendi parası = 1) işaretleyip seçer.</summary>
public sealed class DovizSatiri {
    /// <summary>Türk Lirası.</summary>
    public const int TabanKod = 1;

    public int Kod { get; init; }
    public string KodAdi { get; init; } = "";
    public string Ad { get; init; } = "";
    public string Simge { get; init; } = "";
    public bool Secili { get; set; }

    public bool IlkSecili { get; init; }

    /// <summary>Türkiye'nin kendi parası Türk Lirası seçimden düşürülemez.</summary>
    public bool Kilitli => Kod == TabanKod;

    public static DovizSatiri Oku(Currency c) {
        ArgumentNullException.ThrowIfNull(c);
        // The base row is forced to selected even when the service says otherwise, while IlkSecili
        // keeps the service value, so the two can differ for that row right after loading.
        var taban = c.CurCode == TabanKod;
        return new DovizSatiri {
            Kod = c.CurCode,
            KodAdi = c.Code,
            Ad = c.Name,
            Simge = c.HasSymbol ? c.Symbol : "",
            Secili = c.IsSelected || taban,
            IlkSecili = c.IsSelected
        };
    }

    /// <summary>Satırı seçildi/seçilmedi yapar; kilitli satırda hiçbir şey yapmaz.</summary>
    public bool SecimYaz(bool secili) {
        // A false result tells the caller that Secili was left as it was.
        if (Kilitli) return false;
        Secili = secili;
        return true;
    }
}
