/*
 * Turns a list of paths into numbered image entries, then uploads them in packs of 100 and sends
 * each pack's successful uploads as one batch update. The update matches products by the file-name
 * stem and points their new image address at the uploaded URL. Results from skipped, failed and
 * updated files go into one shared list that is re-sorted by Sira whenever it is reported.
 * Cancellation aborts the run with an exception, while the stop callback ends it quietly after the
 * current file.
 */
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Aktarim;

/// <summary>Aktarıma alınan tek resim dosyası.</summary>
/// <param name="Sira">Dosyanın listedeki sırası (1 tabanlı) — durum raporu bu numarayı gösterir.</param>
/// <param name="Yol">Dosyanın tam yolu.</param>
/// <param name="Kimlik">Uzantısız dosya adı — eşleme değerine gider.</param>
public sealed record ResimDosyasi(int Sira, string Yol, string Kimlik)
{
    /// <summary>Raporda gösterilen dosya adı.</summary>
    public string Ad => Path.GetFileName(Yol);
}

/// <summary>
/// Ürün resmi toplu aktarımının terimsiz çekirdeği: görsel dosyalarını sunucuya yükler ve
/// ürünlerin "Yeni görsel URL'si" alanını o yükleme adreslerine işaret edecek şekilde toplu günceller.
/// </summary>
public static class UrunResmiAktarimi
{
    /// <summary>Aktarıma alınan görsel uzantıları (büyük/küçük harf duyarsız).</summary>
    public static readonly IReadOnlySet<string> Uzantilar = new HashSet<string>(
        [".jpg", ".jpeg", ".png", ".webp", ".gif"], StringComparer.OrdinalIgnoreCase);

    /// <summary>Bir dosya adından uzantısız kimlik kökünü çıkarır.</summary>
    public static string AdKoku(string dosyaAdi)
    {
        // The text after the last dot is dropped only when that dot is not the first character, so
        // "kapak.v2.jpg" gives "kapak.v2" but ".png" stays ".png".
        string ad = Path.GetFileName(dosyaAdi ?? "");
        int nokta = ad.LastIndexOf('.');
        return (nokta > 0 ? ad.Substring(0, nokta) : ad).Trim();
    }

    /// <summary>
    /// Yol listesini aktarım dosya listesine çevirir: yalnız görsel uzantıları alınır, yinelenen
    /// yollar atılır, dosya adına göre sıralanıp 1 tabanlı sıra verilir.
    /// </summary>
    public static IReadOnlyList<ResimDosyasi> Hazirla(IEnumerable<string> yollar)
    {
        ArgumentNullException.ThrowIfNull(yollar);
        // Duplicates are removed by exact full path, so paths that differ only in case are both
        // kept. Numbering happens after sorting, so Sira follows the alphabetical order of file
        // names.
        return yollar
            .Where(y => Uzantilar.Contains(Path.GetExtension(y)))
            .Distinct(StringComparer.Ordinal)
            .OrderBy(y => Path.GetFileName(y), StringComparer.CurrentCultureIgnoreCase)
            .Select((y, i) => new ResimDosyasi(i + 1, y, AdKoku(y)))
            .ToList();
    }

    /// <summary>
    /// Aktarımı yürütür: dosyaları 100'lük paketler halinde sırayla sunucuya yükler ve her paketin
    /// yüklenen görsellerini toplu olarak "Yeni görsel URL'si"ne işler. <paramref name="ilerleme"/>
    /// işlenen dosya sayısını alır; <paramref name="paketSonucu"/>ne her paketten sonra şu ana
    /// kadarki sonuçlar sıraya göre verilir. <paramref name="durdur"/> true dönerse sıradaki
    /// dosyadan önce durulur. Çıkışta sıraya göre sonuçlar döner.
    /// </summary>
    public static async Task<IReadOnlyList<AktarimSatirSonucu>> KosturAsync(
        IReadOnlyList<ResimDosyasi> dosyalar,
        string eslesmeAlani,
        Func<ResimDosyasi, CancellationToken, Task<YuklenenDosya>> yukle,
        Func<IReadOnlyList<GuncellemeSatiri>, string, CancellationToken,
            Task<IReadOnlyList<AktarimSatirSonucu>>> guncelle,
        IProgress<int>? ilerleme = null,
        CancellationToken iptal = default,
        Func<bool>? durdur = null,
        IProgress<IReadOnlyList<AktarimSatirSonucu>>? paketSonucu = null)
    {
        ArgumentNullException.ThrowIfNull(dosyalar);
        ArgumentNullException.ThrowIfNull(yukle);
        ArgumentNullException.ThrowIfNull(guncelle);

        // Error rows are added as they occur and update rows only at the end of a pack, so the
        // list is not in Sira order until it is sorted.
        var sonuclar = new List<AktarimSatirSonucu>(dosyalar.Count);
        // İlerleme = işlenen dosya sayısı (eşleşme/hata fark etmez).
        int islenen = 0;

        // Güncelleme adımı paketlenir.
        const int Paket = 100;
        for (int baslangic = 0; baslangic < dosyalar.Count; baslangic += Paket)
        {
            iptal.ThrowIfCancellationRequested();
            // The stop check here prevents a new pack from starting at all.
            if (durdur?.Invoke() == true) break;

            var hazir = new List<GuncellemeSatiri>();
            foreach (ResimDosyasi d in dosyalar.Skip(baslangic).Take(Paket))
            {
                // Breaking here still lets files already uploaded in this pack be sent for update
                // and reported below.
                if (durdur?.Invoke() == true) break;

                // A stem that trims to nothing cannot be matched, so the file is reported as an
                // error and is never uploaded.
                if (d.Kimlik.Length == 0)
                {
                    sonuclar.Add(new AktarimSatirSonucu(d.Sira, "error", "dosya adı boş", d.Ad));
                }
                else
                {
                    // Only the listed exception types become error rows. Any other exception,
                    // including cancellation, leaves the loop and ends the whole run.
                    try
                    {
                        YuklenenDosya y = await yukle(d, iptal).ConfigureAwait(false);
                        hazir.Add(new GuncellemeSatiri(d.Sira, d.Kimlik,
                            new ProductUpdateImportRow { MatchValue = d.Kimlik, NewImageUrl = y.Url }, "", ""));
                    }
                    catch (Exception ex) when (ex is TicariHatasi or ArgumentException
                        or IOException or HttpRequestException or UnauthorizedAccessException)
                    {
                        HataKaydi.Yakala(ex);
                        sonuclar.Add(new AktarimSatirSonucu(d.Sira, "error",
                            "görsel yüklenemedi: " + ex.Message, d.Kimlik));
                    }
                }

                // Every handled file counts, whether it was skipped, failed or uploaded.
                ilerleme?.Report(++islenen);
            }

            if (hazir.Count > 0)
                await PaketiIsleAsync(hazir).ConfigureAwait(false);
            // A fresh sorted copy is reported, so the receiver never sees the list change while it
            // is still being filled.
            paketSonucu?.Report(sonuclar.OrderBy(s => s.Sira).ToList());
        }

        return sonuclar.OrderBy(s => s.Sira).ToList();

        async Task PaketiIsleAsync(List<GuncellemeSatiri> hazir)
        {
            IReadOnlyList<AktarimSatirSonucu> paket;
            // If the batch call fails for any reason other than cancellation, every row in the
            // pack is marked as an error under its own key, and the run continues with the next
            // pack.
            try { paket = await guncelle(hazir, eslesmeAlani, iptal).ConfigureAwait(false); }
            catch (Exception ex) when (ex is not OperationCanceledException)
            { HataKaydi.Yakala(ex); paket = hazir.Select(h => new AktarimSatirSonucu(h.Sira, "error", "paket gönderilemedi: " + ex.Message, h.Anahtar)).ToList(); }
            sonuclar.AddRange(paket);
        }
    }
}
