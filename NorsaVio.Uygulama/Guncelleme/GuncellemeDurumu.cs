/*
 * What a check of the published update info found: the installed version is current, a newer one
 * is published, or the check could not be made.
 */
namespace NorsaVio.Uygulama.Guncelleme;

/// <summary>Güncelleme denetiminin sonucu.</summary>
public enum GuncellemeDurumu
{
    Guncel,
    GuncelleVar,
    Denetlenemedi,
}
