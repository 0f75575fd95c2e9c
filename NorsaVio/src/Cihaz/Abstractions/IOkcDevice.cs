/*
 * Defines the brand-neutral register driver: connection and status with a change event, the sale
 * steps from start through items and payments to finish or cancel, and queries for receipt, totals
 * and paper. Amounts are long kurus. The meal-card provider is optional and defaults to null.
 */
namespace NorsaVio.Cihaz.Abstractions;

// Suruculerin ortak cekirdegi.
public interface IOkcDevice : IDisposable
{
    string Marka { get; }

    // Cekirdek disindaki islemleri cagirmadan soran yetenek matrisi.
    OkcYetenek Yetenekler { get; }

    IReadOnlySet<OdemeTipi> DesteklenenOdemeTipleri { get; }
    IReadOnlySet<BelgeTipi> DesteklenenBelgeTipleri { get; }

    OkcResult Baglan(OkcBaglantiParam p);
    void Kapat();
    bool Bagli { get; }

    OkcDurum Durum { get; }
    event Action<OkcDurum>? DurumDegisti;

    OkcResult SatisBaslat(BelgeTipi belge);
    OkcResult KalemEkle(SatisKalemi kalem);
    /// <summary>
    /// The provider values match the native acquirer numbers, so they can be passed on unchanged.
    /// </summary>
    OkcResult OdemeEkle(OdemeTipi tip, long kurus, YemekKartiSaglayici? saglayici = null);
    OkcResult SatisSonlandir(SatisSonu sonu);
    OkcResult SatisIptal();

    FisBilgisi? SonFisBilgisi();
    SatisToplami AktifSatisToplami();
    bool KagitVarMi();
}
