using System;

namespace NorsaVio.Satis;

// Acik/askidaki satislar listesinin ozet satiri.
public sealed record AskiSatiri(
    string No,
    DateTimeOffset Zaman,
    string Musteri,
    string Aciklama,
    decimal Toplam,
    bool AcikMi,
    string Uid = "");
