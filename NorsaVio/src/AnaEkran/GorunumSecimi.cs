/*
 * The appearance the drawer offers: day (light), night (dark) or the system's choice. AnaPencere
 * maps it to and from the saved "aydinlik", "karanlik" and "sistem" setting.
 */
namespace NorsaVio.AnaEkran;

/// <summary>Çekmecedeki görünüm seçimi.</summary>
public enum GorunumSecimi
{
    Gunduz,
    Gece,
    Sistem,
}
