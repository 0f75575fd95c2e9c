namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Barkod çözümünün sonucu: tip, aranacak metin, kod ile arama, miktar, belge numarası ve GS1 verisi.
/// </summary>
public sealed record BarkodSonucu(BarkodTipi Tip, string Arama = "", bool KodIle = false, decimal Miktar = 1m, string No = "", Gs1Verisi? Gs1 = null)
{
    /// <summary>Aranacak adaylar: GS1 GTIN varsa onun varyantları, yoksa yalnız <see cref="Arama"/>.</summary>
    public IReadOnlyList<string> AramaAdaylari
        => Gs1?.Gtin is { } gtin ? Gs1Ayristirici.GtinVaryantlari(gtin) : [Arama];
}
