/*
 * Holds one queued sale as stored locally. The basket, payments and options are kept as plain
 * strings, while Durum, FisNo and Hata record what happened to the sale.
 */
namespace NorsaVio.Uygulama.Kuyruk;

/// <summary>
/// Bir satışın yerel veritabanındaki hâli. Sepet ve ödemeler gönderime kadar JSON olarak kendi
/// sütunlarında taşınır.
/// </summary>
public sealed record KuyrukKaydi
{
    /// <summary>Satışın PC'deki kimliği.</summary>
    public required string IstemciUid { get; init; }

    /// <summary>Satışın ait olduğu tenant; kayıtla birlikte saklanır.</summary>
    public required string TenantUid { get; init; }

    /// <summary>Satışı yapan kullanıcı.</summary>
    public string Kullanici { get; init; } = "";

    /// <summary>
    /// These are serialized text and must be parsed before use.
    /// </summary>
    public required string Sepet { get; init; }
    public required string Odemeler { get; init; }

    /// <summary>Satışın seçenekleri.</summary>
    public required string Secenekler { get; init; }

    public KuyrukDurumu Durum { get; init; }

    /// <summary>Unix ms; oluşturma anı.</summary>
    public required long OlusturmaAni { get; init; }

    /// <summary>
    /// Sira is not required and is 0 unless set.
    /// </summary>
    public long Sira { get; init; }

    public string? FisNo { get; init; }
    public string? Hata { get; init; }
}
