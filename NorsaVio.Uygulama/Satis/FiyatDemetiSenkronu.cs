/*
 * Refreshes the locally stored price bundles for one tenant, store and user scope. It reads each
 * list from the server through the supplied callback, then writes, stamps or releases bundles in
 * the store. The scope string built by Kapsam is the key for every store call, so callers must
 * pass that same string to TazeleAsync. Lists are read one by one in the given order. A network
 * failure stops the loop early and skips the final release, so bundles for lists not yet read stay
 * in the store.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

/// <summary> Fiyat demetlerinin sunucudan okunup yerel depoda tazelenmesi. </summary>
public static class FiyatDemetiSenkronu
{
    /// <summary> Demet kapsami = tenant|magaza|kullanici — bir kullanicinin demeti baska kullanicinin
    /// kapsamina yazilmaz. </summary>
    public static string Kapsam(string tenantUid, long magazaId, string kullanici) =>
        string.Create(System.Globalization.CultureInfo.InvariantCulture, $"{tenantUid}|{magazaId}|{kullanici}");

    /// <summary> Her liste icin demeti bir kez okur ve depoya yazar; surumu degismemis demet yalniz damgalanir,
    /// tutulmayan demetler birakilir. Ag hatasinda o ana kadar yazilan sayi doner; yetki yoksa kapsamin tum
    /// demetleri birakilir. <paramref name="saat"/> test dikisi. </summary>
    public static async Task<int> TazeleAsync(Depo.YerelDepo depo, string kapsam, IReadOnlyList<string> listeler,
        Func<string, Task<PosPriceBundleResponse>> oku, Func<DateTimeOffset>? saat = null)
    {
        ArgumentNullException.ThrowIfNull(depo);
        ArgumentNullException.ThrowIfNull(listeler);
        ArgumentNullException.ThrowIfNull(oku);
        var simdi = saat ?? (() => DateTimeOffset.UtcNow);
        var yazilan = 0;
        var tutulan = new List<string>();
        // Duplicate list ids are compared ordinally and read only once.
        foreach (var uid in listeler.Distinct(StringComparer.Ordinal))
        {
            PosPriceBundleResponse b;
            try { b = await oku(uid).ConfigureAwait(false); }
            catch (Exception ex) when (Sunucu.AgHatasi.Mi(ex)) { return yazilan; }
            catch (Sunucu.TicariHatasi ex) when (ex.YetkiYok) { depo.FiyatDemetleriniBirak(kapsam, Array.Empty<string>()); return yazilan; }
            // A null result from FiyatDemeti.Oku leaves the list out of tutulan, so the final
            // release drops that list's stored bundle.
            var demet = FiyatDemeti.Oku(b, simdi());
            if (demet is not null)
            {
                tutulan.Add(uid);
                // Surum ayniysa demet yeniden yazilmaz, yalniz damgalanir.
                if (depo.FiyatDemetiSurumu(kapsam, uid) == demet.Surum && demet.Surum.Length > 0)
                    depo.FiyatDemetiDamgala(kapsam, demet);
                else
                {
                    // An empty version never counts as unchanged, so a bundle without a version is
                    // always rewritten and counted.
                    depo.FiyatDemetiYaz(kapsam, demet);
                    yazilan++;
                }
            }
        }
        // Reached only when every read succeeded. Bundles in the scope whose list is not in
        // tutulan are released, so an empty tutulan releases all of them, the same as the
        // no-permission case.
        depo.FiyatDemetleriniBirak(kapsam, tutulan);
        return yazilan;
    }
}
