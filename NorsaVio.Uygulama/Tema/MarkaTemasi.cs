/*
 * Reads the tema section under the top-level property named by head in the embedded kimlik.json
 * and overlays it on TemaAyari.Varsayilan. The defaults are returned when the resource, the head
 * block or the tema section is absent. Each setting is applied through a with-expression only when
 * it is recognised, so unknown values leave the defaults in place.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace NorsaVio.Uygulama.Tema;

/// <summary>
/// Markanın <c>kimlik.json</c> dosyasındaki <c>tema</c> bölümünü okur.
/// Dosya ya da bölüm eksikse varsayılanlara düşer.
/// </summary>
public static class MarkaTemasi
{
    private const string KaynakAdi = "kimlik.json";

    public static TemaAyari Oku(string head)
    {
        var varsayilan = TemaAyari.Varsayilan;
        var ad = typeof(MarkaTemasi).Assembly.GetManifestResourceNames()
            .FirstOrDefault(a => a.EndsWith(KaynakAdi, StringComparison.Ordinal));
        using var akim = ad is null ? null : typeof(MarkaTemasi).Assembly.GetManifestResourceStream(ad);
        if (akim is null) return varsayilan;

        using var belge = JsonDocument.Parse(akim);
        if (!belge.RootElement.TryGetProperty(head, out var blok)
            || !blok.TryGetProperty("tema", out var tema))
            return varsayilan;

        var ayar = varsayilan;

        // Bilinmeyen onAyar yok sayılır; varsayılan palet kalır.
        if (tema.TryGetProperty("onAyar", out var onAyar)
            && onAyar.GetString() is { } onAd
            && Paletler.Bul(onAd) is not null)
            ayar = ayar with { Palet = onAd };

        // Only the exact strings light, dark and system are recognised; any other string keeps the
        // current mode.
        if (tema.TryGetProperty("mod", out var modElemani)) ayar = ayar with
        {
            Mod = modElemani.GetString() switch
            {
                "light" => Mod.Aydinlik,
                "dark"  => Mod.Karanlik,
                "system" => Mod.Sistem,
                _       => ayar.Mod,
            },
        };

        return ayar;
    }
}
