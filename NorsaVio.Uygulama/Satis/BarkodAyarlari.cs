namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Barkod çözümleme ayarları: çarpım karakteri, kod ile arama, terazi barkod tanımları ve ekspres önekleri.
/// </summary>
public sealed record BarkodAyarlari
{
    /// <summary>Miktar/fiyat çarpma karakteri. Varsayılan "*".</summary>
    public string CarpimKarakter { get; init; } = "*";

    /// <summary>Kod ile arama açık mı. Varsayılan true.</summary>
    public bool KodArama { get; init; } = true;

    /// <summary>Terazi barkodunun başındaki 2 haneli bayrak barkoda dahil edilir mi.</summary>
    public bool BayrakBarkod { get; init; }

    /// <summary>Terazi barkod tanımları (satır başına 2 hane bayrak). Boşsa terazi çözümü yapılmaz.</summary>
    public IReadOnlyList<TeraziBarkodTanim> TeraziTanimlar { get; init; } = System.Array.Empty<TeraziBarkodTanim>();

    /// <summary>
    /// Ekspres önekleri; <c>null</c> ise varsayılan önekler kullanılır, çarpım karakteri <see cref="CarpimKarakter"/>'den alınır.
    /// </summary>
    public EkspresKarakterleri? Ekspres { get; init; }

    /// <summary>Varsayılan ayarlar.</summary>
    public static readonly BarkodAyarlari Varsayilan = new();
}
