/*
 * The named date ranges a report filter offers; TarihAraliklari.OnAyar turns one into start and
 * end dates against a given today.
 */
namespace NorsaVio.Uygulama.Ortak;

/// <summary>Tarih aralığı ön ayarı.</summary>
public enum TarihOnAyari
{
    Bugun,
    Dun,
    Son7Gun,
    Son30Gun,
    BuHafta,
    GecenHafta,
    BuAy,
    GecenAy,
    BuYil,
    /// <summary>Bugünden geriye sekiz ay.</summary>
    SonSekizAy,
}
