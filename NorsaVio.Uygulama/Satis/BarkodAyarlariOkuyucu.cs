/*
 * Builds the barcode settings from the two JSON strings of a store settings bundle. The express
 * command characters come from the company JSON and the weighing-scale barcode definitions from
 * the store JSON. Each is parsed separately, so a broken company JSON leaves the scale definitions
 * intact, and the reverse also holds. Failures never throw outward: unreadable express settings
 * give null, unreadable scale settings give an empty list, and missing fields fall back to
 * defaults.
 */
using System.Text.Json;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Barkod ayarlarını mağaza ayar demetinin JSON'larından okur:
/// <list type="bullet">
/// <item>FirmaDemeti.posBarkodKarakterleri → ekspres karakterler
/// (her biri karakter + aktif; eksik alan varsayılandan),</item>
/// <item>MagazaDemeti.scaleBarcodeDefs → terazi barkod tanımları
/// (iki haneli bayrak; hane sayıları 5/2/3 varsayılan).</item>
/// </list>
/// Bozuk/eksik JSON → null/boş liste.
/// </summary>
public static class BarkodAyarlariOkuyucu
{
    /// <param name="demet">Ayar demeti (null → Varsayilan).</param>
    public static BarkodAyarlari Oku(MagazaAyarDemeti? demet)
    {
        if (demet is null)
        {
            return BarkodAyarlari.Varsayilan;
        }

        EkspresKarakterleri? ekspres = Ekspres(demet.FirmaDemeti);
        IReadOnlyList<TeraziBarkodTanim> teraziTanimlar = Terazi(demet.MagazaDemeti);
        // The with expression keeps every other property of Varsayilan and replaces only these
        // two, so Ekspres can be null here even though a null bundle returns Varsayilan unchanged.
        return BarkodAyarlari.Varsayilan with
        {
            Ekspres = ekspres,
            TeraziTanimlar = teraziTanimlar,
        };
    }

    /// <summary>FirmaDemeti.posBarkodKarakterleri okunur; JSON/anahtar yoksa null.</summary>
    private static EkspresKarakterleri? Ekspres(string? firmaDemeti)
    {
        // Only JsonException is caught; JsonDocument.Parse raises it for malformed text, and that
        // becomes null.
        try
        {
            if (string.IsNullOrWhiteSpace(firmaDemeti))
            {
                return null;
            }

            using JsonDocument doc = JsonDocument.Parse(firmaDemeti);
            if (doc.RootElement.ValueKind != JsonValueKind.Object
                || !doc.RootElement.TryGetProperty("posBarkodKarakterleri", out JsonElement kok)
                || kok.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            // The six keys are read independently: a JSON holding only "carpim" still gets the
            // other five characters from the defaults.
            EkspresKarakterleri varsayilan = EkspresKarakterleri.Varsayilan;
            return new EkspresKarakterleri(
                Karakter(kok, "musteriCagir", varsayilan.MusteriCagir),
                Karakter(kok, "carpim", varsayilan.Carpim),
                Karakter(kok, "askidanCagir", varsayilan.AskidanCagir),
                Karakter(kok, "askiyaAl", varsayilan.AskiyaAl),
                Karakter(kok, "urunKoduCagir", varsayilan.UrunKoduCagir),
                Karakter(kok, "fisCagir", varsayilan.FisCagir));
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// Bir karakter anahtarı: {karakter,aktif} nesnesi; eksik/bozuk → varsayılan,
    /// eksik alan → varsayılan alanı (aktif/karakter bağımsız okunur).
    /// </summary>
    private static EkspresKarakter Karakter(
        JsonElement kok, string ad, EkspresKarakter varsayilan)
    {
        if (!kok.TryGetProperty(ad, out JsonElement nesne) || nesne.ValueKind != JsonValueKind.Object)
        {
            return varsayilan;
        }

        // Character and flag fall back separately. For example, {"aktif": false} under
        // musteriCagir keeps "+" but disables it, while a wrongly typed value such as "aktif":
        // "false" keeps the default flag.
        string karakter = nesne.TryGetProperty("karakter", out JsonElement k)
            && k.ValueKind == JsonValueKind.String
            ? k.GetString() ?? varsayilan.Karakter
            : varsayilan.Karakter;
        bool aktif = nesne.TryGetProperty("aktif", out JsonElement a)
            && (a.ValueKind == JsonValueKind.True || a.ValueKind == JsonValueKind.False)
            ? a.GetBoolean()
            : varsayilan.Aktif;
        return new EkspresKarakter(karakter, aktif);
    }

    /// <summary>
    /// MagazaDemeti.scaleBarcodeDefs okunur ({flag (ya da bayrak), barcodeDigits
    /// (ya da barkodHane), integerDigits (tamHane), decimalDigits (ondalikHane)};
    /// eksik hane: 5/2/3) — bozuk/eksik → boş liste, iki haneli olmayan bayrak atlanır.
    /// </summary>
    public static IReadOnlyList<TeraziBarkodTanim> Terazi(string? magazaDemeti)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(magazaDemeti))
            {
                return [];
            }

            using JsonDocument doc = JsonDocument.Parse(magazaDemeti);
            // A missing key or a non-array value yields an empty list rather than null.
            if (doc.RootElement.ValueKind != JsonValueKind.Object
                || !doc.RootElement.TryGetProperty("scaleBarcodeDefs", out JsonElement dizi)
                || dizi.ValueKind != JsonValueKind.Array)
            {
                return [];
            }

            var liste = new List<TeraziBarkodTanim>();
            foreach (JsonElement oge in dizi.EnumerateArray())
            {
                // Entries that are not objects are skipped silently, so one bad entry does not
                // discard the others.
                if (oge.ValueKind != JsonValueKind.Object)
                {
                    continue;
                }

                // "flag" is tried before "bayrak", and a non-string "flag" falls through to
                // "bayrak". After trimming, the flag must be exactly two characters: " 20 " is
                // kept as "20", while "2" is skipped.
                string bayrak = (Metin(oge, "flag") ?? Metin(oge, "bayrak") ?? "").Trim();
                if (bayrak.Length != 2)
                {
                    continue;
                }

                // When neither the new nor the old digit name is usable, the digits default to 5
                // for the product code, 2 for whole weight and 3 for decimals.
                liste.Add(new TeraziBarkodTanim(
                    bayrak,
                    Sayi(oge, "barcodeDigits", eskiAd: "barkodHane") ?? 5,
                    Sayi(oge, "integerDigits", eskiAd: "tamHane") ?? 2,
                    Sayi(oge, "decimalDigits", eskiAd: "ondalikHane") ?? 3));
            }

            return liste;
        }
        catch (JsonException)
        {
            return [];
        }
    }

    private static string? Metin(JsonElement o, string ad)
    {
        return o.TryGetProperty(ad, out JsonElement e) && e.ValueKind == JsonValueKind.String
            ? e.GetString()
            : null;
    }

    /// <summary>
    /// The new name wins over the old one. {"barcodeDigits": 6, "barkodHane": 4} gives 6, and
    /// {"barkodHane": 4} alone gives 4.
    /// </summary>
    private static int? Sayi(JsonElement o, string ad, string eskiAd, int? varsayilan = null)
    {
        int? yeni = Sayi(o, ad);
        if (yeni.HasValue)
        {
            return yeni;
        }

        return Sayi(o, eskiAd) ?? varsayilan;
    }

    private static int? Sayi(JsonElement o, string ad)
    {
        // TryGetInt32 rejects fractions and values outside int range, so 5.5 counts as absent and
        // the caller tries the old name or the default.
        return o.TryGetProperty(ad, out JsonElement e)
            && e.ValueKind == JsonValueKind.Number
            && e.TryGetInt32(out int v)
            ? v
            : null;
    }
}
