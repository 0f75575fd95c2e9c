/*
 * Immutable sale totals record whose value equality compares Odemeler only by dictionary
 * reference.
 */
namespace NorsaVio.Cihaz.Abstractions;

public sealed record SatisToplami(
    long ToplamKurus,
    long ToplamKdvKurus,
    long KalanKurus,
    int KalemSayisi,
    IReadOnlyDictionary<OdemeTipi, long> Odemeler);
