/*
 * Carries one activation attempt's status, code, message and configuration.
 */
namespace NorsaVio.Lisans;

/// <summary>
/// Bir aktivasyon denemesinin sonucu. Başarıda Yapilandirma dolu gelir — bunu kaydetmek çağıranın işi.
/// </summary>
public sealed record LisansSonucu(
    LisansDurum Durum,
    string Kod,
    string Mesaj,
    MerkezYapilandirma? Yapilandirma)
{
    /// <summary>
    /// Valid only when the status is Gecerli and a configuration is also present.
    /// </summary>
    public bool Gecerli => Durum == LisansDurum.Gecerli && Yapilandirma is not null;
}
