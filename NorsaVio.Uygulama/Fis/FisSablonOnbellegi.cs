/*
 * Caches the print template for each receipt kind as JSON in YerelDepo settings, so Oku can read
 * it without going to the design store. TazeleAsync walks every FisTuru value and picks the same
 * design BaskiSablonuAsync would: the first default, or else the first listed. It writes that
 * design's layout, or a layout built from its texts. A kind with no designs gets an empty string,
 * which Oku reads as null. A kind whose listing fails keeps its previous cached value.
 */
using NorsaVio.Uygulama.Depo;

namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// Baskıda kullanılacak şablonların yerel ayarlardaki önbelleği.
///
/// Anahtarlar <c>fis.sablon.&lt;tur&gt;</c> biçiminde küçük harfle tutulur; boş değer "önbellekte şablon yok" demektir.
/// </summary>
public static class FisSablonOnbellegi
{
    public static string Anahtar(FisTuru tur)
    {
        // For example, FisTuru.Iade gives fis.sablon.iade.
        return "fis.sablon." + tur.ToString().ToLowerInvariant();
    }

    public static FisSablon? Oku(YerelDepo depo, FisTuru tur)
    {
        ArgumentNullException.ThrowIfNull(depo, nameof(depo));
        string ham = depo.AyarOku(Anahtar(tur));
        // A stored value that no longer parses also gives null.
        return string.IsNullOrEmpty(ham) ? null : FisSablonJson.Oku(ham);
    }

    /// <summary>Her fiş türü için seçili tasarımın şablonunu yerel ayarlara yazar; tasarım yoksa değer boşaltılır.</summary>
    public static async Task TazeleAsync(FisDizaynDepo tasarimlar, YerelDepo depo, CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(tasarimlar, nameof(tasarimlar));
        ArgumentNullException.ThrowIfNull(depo, nameof(depo));
        foreach (FisTuru tur in Enum.GetValues<FisTuru>())
        {
            IReadOnlyList<FisDizayn> liste;
            // Because of ConfigureAwait(false), the settings writes after this await may run off
            // the calling thread.
            try { liste = await tasarimlar.ListeleAsync(tur, iptal).ConfigureAwait(false); }
            catch (Exception e) when (e is not OperationCanceledException and not OutOfMemoryException) { continue; }
            FisDizayn? secili = liste.FirstOrDefault(d => d.Varsayilan) ?? liste.FirstOrDefault();
            if (secili is null)
            {
                depo.AyarYaz(Anahtar(tur), "");
                continue;
            }
            FisSablon sablon = FisSablonJson.Oku(secili.LayoutJson)
                ?? VarsayilanSablon.Uret(tur, secili.GenislikMm, secili.UstYazi, secili.AltYazi);
            depo.AyarYaz(Anahtar(tur), FisSablonJson.Yaz(sablon));
        }
    }
}
