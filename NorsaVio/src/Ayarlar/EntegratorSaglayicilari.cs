/*
 * Names the value provider that lists the e-document integrators in the account property grid;
 * EBelgeAyarlariDialog registers the provider under this key and EntegratorNesnesi asks for it.
 */
namespace NorsaVio.Ayarlar;

/// <summary>e-Belge entegratör seçeneklerinin değer sağlayıcı anahtarı.</summary>
public static class EntegratorSaglayicilari
{
    public const string Saglayici = "Saglayici";
}
