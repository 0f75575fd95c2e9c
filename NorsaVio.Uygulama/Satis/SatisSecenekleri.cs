/*
 * Carries the options stored with a sale as an immutable record. Only MusteriId must be set in the
 * initializer. Every other value defaults to zero, null or empty, and Alici starts as a new
 * recipient whose Bos is true.
 */
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Satış kaydının seçenekleri: müşteri, yazarkasa fiş/Z numarası, POS oturumu, kanal,
/// alıcı, açıklama ve personel.</summary>
public sealed record SatisSecenekleri
{
    /// <summary>Satışın carisi.</summary>
    public required long MusteriId { get; init; }

    /// <summary>
    /// Starts empty rather than null when the initializer leaves it out.
    /// </summary>
    public string MusteriAd { get; init; } = "";

    /// <summary>Yazarkasa fiş numarası.</summary>
    public long? EcrFisNo { get; init; }

    /// <summary>Fişin ait olduğu Z raporu numarası.</summary>
    public int? EcrZNo { get; init; }

    /// <summary>Satışın yapıldığı POS oturumu.</summary>
    public long PosOturumId { get; init; }

    /// <summary>Belge kesim anı.</summary>
    public DateTimeOffset? KesimAni { get; init; }

    /// <summary>Satış kanalı.</summary>
    public long KanalId { get; init; }

    /// <summary>Resmi belgenin düzenleneceği alıcı.</summary>
    public FisAlicisi Alici { get; init; } = new();

    /// <summary>Satış açıklaması.</summary>
    public string Aciklama { get; init; } = "";

    /// <summary>Satışı yapan personel.</summary>
    public long PersonelId { get; init; }
}
