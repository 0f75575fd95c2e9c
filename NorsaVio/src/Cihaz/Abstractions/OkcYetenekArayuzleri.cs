/*
 * Declares the optional driver capabilities as separate interfaces. Each has a flag in OkcYetenek
 * with a matching name, and both HariciEftPos and HariciYemekKarti correspond to
 * IOkcHariciUygulama.
 */
namespace NorsaVio.Cihaz.Abstractions;

public interface IOkcFisNotu
{
    OkcResult FisNotuEkle(string not);
}

public interface IOkcHamDurum
{
    /// <summary>
    /// These two integers have the same shape as the native state callback arguments.
    /// </summary>
    int HamEcrState { get; }
    int HamSaleState { get; }
    OkcResult HamDurumTazele();
}

public interface IOkcHariciUygulama
{
    OkcResult EftPosAc();
    OkcResult YemekKartiAc();
}

public interface IOkcKalemSilme
{
    OkcResult SonKalemiSil();
}

public interface IOkcKasiyerOturumu
{
    OkcResult Login();
    OkcResult Logout();
    OkcResult KasiyerAdiAyarla(string ad);
}

public interface IOkcKisimlar
{
    OkcKisimOkuma KisimlariOku();
}

public interface IOkcRaporlar
{
    OkcResult XRaporu();
    OkcResult ZRaporu();
}

public interface IOkcTusKilidi
{
    OkcResult TuslariKilitle();
    OkcResult TuslariAc();
}
