/*
 * Immutable receipt record whose EkuNo defaults to 0 and Tarih to null when omitted.
 */
namespace NorsaVio.Cihaz.Abstractions;

public sealed record FisBilgisi(
    long FisNo,
    int ZNo,
    int EkuNo = 0,
    DateTimeOffset? Tarih = null);
