/*
 * Prepares the values to store for a label template: the trimmed, required name, the default flag,
 * and the design as serialized by Yaz.
 */

namespace NorsaVio.Uygulama.Etiket;

/// <summary>
/// Şablon kaydederken adı denetleyen ve varsayılan bayrağını ilk-şablon kuralıyla dolduran saf çekirdek.
/// </summary>
public static class EtiketSablonKaydi
{
    /// <summary>
    /// Ad boşsa hata verir. Mevcut kaydın varsayılan bayrağı korunur; yeni kayıtta yalnız ilk şablon
    /// varsayılan olur.
    /// </summary>
    public static (string Ad, bool Varsayilan, string DesignJson) Girdi(
        string? ad, EtiketTasarimi tasarim, EtiketSablonu? mevcut, int sablonSayisi)
    {
        ArgumentNullException.ThrowIfNull(tasarim);
        var adTemiz = (ad ?? "").Trim();
        if (adTemiz.Length == 0)
            throw new ArgumentException("Şablon adı zorunludur.");
        // An existing record keeps its flag; a new one is default only when no template exists
        // yet, e.g. 0 templates gives true and 2 gives false.
        var varsayilan = mevcut?.Varsayilan ?? sablonSayisi == 0;
        return (adTemiz, varsayilan, tasarim.Yaz());
    }
}
