/*
 * Holds one complete appearance preference as an immutable record: mode, palette and grid palette
 * names, four numeric sizes, three font names and shadow strength. Every member is required and
 * init-only, so each instance sets all of them when it is created. Variants are made with `with`,
 * starting from Varsayilan or another value, and two equal settings compare equal.
 */
namespace NorsaVio.Uygulama.Tema;

/// <summary>
/// Görünüm tercihi: mod, palet, ızgara paleti, boyutlar, yazı tipleri ve gölge bir arada.
/// </summary>
public sealed record TemaAyari
{
    /// <summary>
    /// Fonts come from the first entry of each FontSecenekleri list, so those lists need at least
    /// one entry when this type first loads. Body and heading text share that font.
    /// </summary>
    public static readonly TemaAyari Varsayilan = new()
    {
        Mod = Mod.Sistem,
        Palet = "emerald",
        IzgaraPaleti = "tema",
        Yaricap = 0.625,
        Olcek = 1.0,
        Punto = 16.0,
        Bosluk = 0.25,
        FontDuz = FontSecenekleri.Duz[0].Deger,
        FontBaslik = FontSecenekleri.Duz[0].Deger,
        FontTek = FontSecenekleri.Tek[0].Deger,
        Golge = GolgeGucu.Varsayilan,
    };

    public required Mod Mod { get; init; }

    /// <summary>Palet adı.</summary>
    public required string Palet { get; init; }

    /// <summary>Izgara paleti.</summary>
    public required string IzgaraPaleti { get; init; }

    public required double Yaricap { get; init; }
    public required double Olcek { get; init; }
    public required double Punto { get; init; }
    public required double Bosluk { get; init; }

    /// <summary>Düz metin yazı tipi adı.</summary>
    public required string FontDuz { get; init; }

    /// <summary>Başlık yazı tipi adı.</summary>
    public required string FontBaslik { get; init; }

    /// <summary>Tek genişlikli yazı tipi adı.</summary>
    public required string FontTek { get; init; }

    /// <summary>Gölge gücü.</summary>
    public required GolgeGucu Golge { get; init; }
}
