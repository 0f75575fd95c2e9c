/*
 * Counts the sent, remaining and failed sales of one round, and all three counts are required.
 */
namespace NorsaVio.Uygulama.Kuyruk;

/// <summary>Bir senkron turunun özeti.</summary>
public sealed record SenkronOzeti
{
    public required int Gonderilen { get; init; }
    public required int Kalan { get; init; }
    public required int Hata { get; init; }
}
