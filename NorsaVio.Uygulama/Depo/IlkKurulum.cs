/*
 * Holds preset values offered during first-time setup, and decides from the local store whether
 * that setup still has to run.
 */
namespace NorsaVio.Uygulama.Depo;

/// <summary>
/// İlk kurulumda verilen zorunlu alanların çoğunu önceden doldurur.
/// </summary>
public static class IlkKurulum
{
    public const string SunucuAdresi = "https://api.sunucu.example";
    public const string FirmaKodu = "demo";
    public const string Kullanici = "Personel";
    public const string Sifre = "<parola>";

    /// <summary>Hiç bağlantı kurulmamış demektir.</summary>
    public static bool Gerekli(YerelDepo depo)
    {
        ArgumentNullException.ThrowIfNull(depo);
        // Setup is needed only when this read yields null; the key is the property name, the same
        // key that KasaAyarlari.Kaydet writes.
        return depo.AyarOku(nameof(KasaAyarlari.SunucuAdresi)) is null;
    }
}
