/*
 * Holds the driver-level enums: status, capability flags and the sale, payment, document, invoice,
 * customer and unit types used by the driver contract.
 */
namespace NorsaVio.Cihaz.Abstractions;

public enum OkcDurum { BagliDegil, Hazir, Satista, Mesgul, KasiyerGirisiGerekli, ZRaporuGerekli, KagitYok, Hata }

/// <summary>
/// Each member is a distinct bit, so flags combine. For example, KalemSilme and Raporlar together
/// give 8 + 64 = 72.
/// </summary>
[Flags]
public enum OkcYetenek
{
    Yok = 0,
    KasiyerOturumu = 1 << 0,
    TusKilidi = 1 << 1,
    FisNotu = 1 << 2,
    KalemSilme = 1 << 3,
    HariciEftPos = 1 << 4,
    HariciYemekKarti = 1 << 5,
    Raporlar = 1 << 6,
    HamDurumMakinesi = 1 << 7,
    KisimOkuma = 1 << 8,
}

public enum OdemeTipi
{
    /// <summary>
    /// These numbers do not follow the native PaymentType order, so conversions must map members by
    /// name.
    /// </summary>
    Nakit = 0, KrediKarti = 1, YemekKarti = 2, Havale = 3, Veresiye = 4, AcikHesap = 5,
    Kredili = 6, HediyeCeki = 7,
}

public enum BelgeTipi { Fis = 0, Faturali = 1, Avans = 2, CariHesap = 3, Iade = 4 }

public enum FaturaTipi { Kagit = 0, EFatura = 1, EArsiv = 2 }

public enum MusteriNoTipi { Tckn = 0, Vkn = 1 }

public enum Birim
{
    Adet = 0, Gram = 1, Kilogram = 2, Ton = 3, Mililitre = 4, Litre = 5, Metre = 6, Kilometre = 7, Porsiyon = 8,
}

public enum YemekKartiSaglayici
{
    MetropolCard = 10001, Multinet = 10002, Setcard = 10003, Sodexo = 10004, Edenred = 10005,
    TokenFlex = 10006, Paycell = 10007, iWallet = 10008,
}
