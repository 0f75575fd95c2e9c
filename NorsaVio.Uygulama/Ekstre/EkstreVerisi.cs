namespace NorsaVio.Uygulama.Ekstre;

/// <summary>Bir carinin donem icin hazirlanan hesap ozeti; yalnizca tasima + render icin.
/// <paramref name="Devir"/> donemden onceki net bakiye, her
/// <see cref="EkstreHareketi.YuruyenBakiye"/> onun ustune binen degerdir.</summary>
public sealed record EkstreVerisi(string FirmaAdi, EkstreCari Cari, DateOnly Baslangic, DateOnly Bitis,
                                  decimal Devir, IReadOnlyList<EkstreHareketi> Hareketler);
