/*
 * Holds the user role codes and maps each one to a display name.
 */
namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Rol kodları (users.role_type). Kural testleri oluşturma/filtreleme/zorunluluk için bunları kullanır.</summary>
public static class Rol
{
    /// <summary>
    /// Ad returns the names for these three codes; any other code, such as 7, is shown as its
    /// invariant-culture digits, "7".
    /// </summary>
    public const int Admin = 1, MagazaYoneticisi = 2, Personel = 3;

    /// <summary>Rol kodunun ekranda görünen adı.</summary>
    public static string Ad(int rol) => rol switch
    {
        Admin => "Admin",
        MagazaYoneticisi => "Mağaza Yöneticisi",
        Personel => "Personel",
        _ => rol.ToString(System.Globalization.CultureInfo.InvariantCulture),
    };
}
