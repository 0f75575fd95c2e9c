/*
 * Decides whether a user holds a permission code. A null user is always refused. The mode gate
 * runs before the role check, so it can refuse even role 1 or 2. Role 1 or 2 then passes; anyone
 * else needs the code in the parsed `Permissions`. `GerekceGerekli` checks `ReasonPermissions` the
 * same way, with no role exception.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Kullanıcı yetkisi. Önce mod kapısı (<c>ModAynasi.ModYetkiGecerli</c>) bakılır; admin (rol 1/2) her şeye
/// yetkilidir; diğerleri kayıttaki <c>Permissions</c> listesinde istenen yetkiye (ör. <c>pos.delete</c>) bakar.
/// </summary>
public static class KullaniciYetkisi
{
    public const string PosSatirSil = "pos.delete";
    public const string PosFisIptal = "pos.void";
    public const string PosFiyatListesiSec = "pos.price_list.select";

    public static bool Yetkili(User? kullanici, string kod, OturumBaglami? baglam = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(kod);
        if (kullanici is null)
            return false;
        // With no `baglam`, null programs and modules are passed on to the mode check.
        if (!ModAynasi.ModYetkiGecerli(baglam?.Programlar, kod, baglam?.Moduller))
            return false;
        if (kullanici.RoleType is 1 or 2)
            return true;
        // If `HasPermissions` is false, null is passed to `YetkileriOku` instead of the field's
        // default value.
        return ArkaOfis.KullaniciKarti.YetkileriOku(kullanici.HasPermissions ? kullanici.Permissions : null).Contains(kod);
    }

    /// <summary>
    /// Bu işlem için gerekçe istenir mi: kullanıcının <c>ReasonPermissions</c> listesinde kod varsa evet.
    /// Admin için ayrıcalık yoktur.
    /// </summary>
    public static bool GerekceGerekli(User? kullanici, string kod)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(kod);
        return kullanici is not null && ArkaOfis.KullaniciKarti.YetkileriOku(
            kullanici.HasReasonPermissions ? kullanici.ReasonPermissions : null).Contains(kod);
    }
}
