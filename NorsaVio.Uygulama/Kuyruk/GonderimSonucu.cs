/*
 * Reports one send attempt. Basarili and Kuyrukta must always be given, while FisNo and Uid
 * default to empty strings and Hata to null.
 */
namespace NorsaVio.Uygulama.Kuyruk;

/// <summary>Sunucuya gönderim denemesinin sonucu.</summary>
public sealed record GonderimSonucu
{
    /// <summary>Sunucu kabul etti.</summary>
    public required bool Basarili { get; init; }

    /// <summary>Satır kuyrukta kaldı; daha sonra yeniden denenecek.</summary>
    public required bool Kuyrukta { get; init; }

    public string FisNo { get; init; } = "";
    public string Uid { get; init; } = "";
    public string? Hata { get; init; }
}
