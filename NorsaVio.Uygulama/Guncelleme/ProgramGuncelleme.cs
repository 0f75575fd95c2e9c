/*
 * Checks an HTTPS vendor server for a newer program version and downloads the installer it names,
 * verifying it before anything can run it. The info address is built from a domain name by
 * BilgiAdresiniKur or passed to the constructor, and it must be HTTPS. DenetleAsync fetches the
 * JSON, validates it through Coz and compares versions with DahaYeni. IndirAsync takes the
 * resulting GuncellemeBilgisi and streams the installer from the same host into a temporary file.
 * That file is checked against the expected size and SHA-256 and only then renamed into place.
 * Both calls share one HttpClient that the instance owns.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace NorsaVio.Uygulama.Guncelleme;

public sealed class ProgramGuncelleme
{
    /// <summary>
    /// When a handler is given, the client is built with disposeHandler false, so the handler stays
    /// owned by the caller. The 30-minute timeout covers both the small info request and the large
    /// installer download, because both go through this one client.
    /// </summary>
    public ProgramGuncelleme(Uri bilgiAdresi, Version kurulu, HttpMessageHandler? isleyici = null)
    {
        ArgumentNullException.ThrowIfNull(bilgiAdresi);
        ArgumentNullException.ThrowIfNull(kurulu);
        if (bilgiAdresi.Scheme != Uri.UriSchemeHttps)
        {
            throw new GuncellemeHatasi("Güncelleme adresi https olmalı: " + bilgiAdresi);
        }

        this.BilgiAdresi = bilgiAdresi;
        this.Kurulu = kurulu;
        this._http = isleyici == null ? new HttpClient() : new HttpClient(isleyici, false);
        this._http.Timeout = TimeSpan.FromMinutes(30);
    }

    public Uri BilgiAdresi { get; }
    public Version Kurulu { get; }

    /// <summary>
    /// Alan adından bilgi dosyasının yolu: https://alan/prog/norsavio.json.
    /// Alan adı geçersizse null.
    /// </summary>
    public static Uri? BilgiAdresiniKur(string? alanAdi)
    {
        // Null becomes empty and then fails the pattern. For example, " Pos.Example.COM " is
        // trimmed and lowercased to "pos.example.com", which matches and yields the https path
        // /prog/norsavio.json on that host. "localhost" has no dot, so it gives null.
        var alan = (alanAdi ?? "").Trim().ToLowerInvariant();
        return AlanAdi.IsMatch(alan) ? new Uri("https://" + alan + "/prog/" + BilgiDosyasi) : null;
    }
    public const string BilgiDosyasi = "norsavio.json";

    private readonly HttpClient _http;
    /// <summary>
    /// Each label must start and end with a lowercase letter or digit, and at least one dot is
    /// required. Only lowercase is listed because BilgiAdresiniKur lowercases its input before
    /// matching.
    /// </summary>
    private static readonly Regex AlanAdi = new(@"^[a-z0-9]([a-z0-9-]*[a-z0-9])?(\.[a-z0-9]([a-z0-9-]*[a-z0-9])?)+$", RegexOptions.CultureInvariant);

    /// <summary>Kurulum dosyasının adı sunucudan gelir; yalnız klasör içi düz bir .exe adına izin verilir.</summary>
    private static readonly Regex DosyaAdi = new(@"^[A-Za-z0-9][A-Za-z0-9._-]{0,99}\.exe$", RegexOptions.CultureInvariant);
    /// <summary>
    /// 64 hex digits is a 32-byte SHA-256 value written in hex. Either case passes here, and Coz
    /// lowercases it for the later comparison.
    /// </summary>
    private static readonly Regex Ozet = new(@"^[0-9a-fA-F]{64}$", RegexOptions.CultureInvariant);

    #region Saf mantık — ağ/kurulum yok, kapsamı bunlara dar
    /// <summary>Bilgi dosyasını okur.</summary>
    /// <exception cref="GuncellemeHatasi">Sürüm, dosya adı, özet ya da boyut okunamazsa ya da JSON bozuksa.</exception>
    public static GuncellemeBilgisi Coz(string json)
    {
        try
        {
            // The leading U+FEFF is stripped so that a file saved with a byte-order mark still
            // parses.
            using var belge = JsonDocument.Parse((json ?? "").TrimStart('\uFEFF'));
            var kok = belge.RootElement;
            // A missing or non-string property reads as "". The checks below then reject it with a
            // readable GuncellemeHatasi instead of throwing a JSON access error.
            string Metin(string alan) => kok.TryGetProperty(alan, out var j) && j.ValueKind == JsonValueKind.String ? j.GetString() ?? "" : "";

            var surum = Metin("surum");
            if (!Version.TryParse(surum, out var v))
            {
                throw new GuncellemeHatasi("Bilgi dosyasında sürüm okunamadı: " + surum);
            }
            var dosya = Metin("dosya");
            if (!DosyaAdi.IsMatch(dosya))
            {
                throw new GuncellemeHatasi("Bilgi dosyasındaki kurulum adı geçersiz: " + dosya);
            }
            var sha = Metin("sha256");
            if (!Ozet.IsMatch(sha))
            {
                throw new GuncellemeHatasi("Bilgi dosyasında SHA-256 özeti yok ya da bozuk.");
            }
            // IndirAsync treats boyut as the exact expected byte count and divides by it for
            // progress, so it must be present and above zero.
            if (!kok.TryGetProperty("boyut", out var boyutJ) || boyutJ.ValueKind != JsonValueKind.Number || !boyutJ.TryGetInt64(out var boyut) || boyut <= 0)
            {
                throw new GuncellemeHatasi("Bilgi dosyasında boyut yok.");
            }
            // The digest is stored lowercase so it compares directly with Convert.ToHexStringLower
            // in IndirAsync. Notlar is optional and becomes "" when absent.
            return new GuncellemeBilgisi(v, dosya, sha.ToLowerInvariant(), boyut, Metin("notlar"));
        }
        catch (JsonException oz)
        {
            // JSON syntax errors are rethrown as GuncellemeHatasi, so callers such as DenetleAsync
            // only need to handle one failure type.
            throw new GuncellemeHatasi("Bilgi dosyası okunamadı: " + oz.Message);
        }
    }
    #endregion

    /// <summary>Sürümler yalnız büyük.küçük.derleme üzerinden karşılaştırılır; revizyon yok sayılır, eksik parçalar 0 sayılır.</summary>
    public static bool DahaYeni(Version yayindaki, Version kurulu)
        => Uc(yayindaki) > Uc(kurulu);

    private static Version Uc(Version v)
        => new Version(v.Major, Math.Max(v.Minor, 0), Math.Max(v.Build, 0));

    /// <summary>
    /// Bilgi dosyasını okur ve kurulu sürümle karşılaştırır; güncellemeyi uygulamaz.
    /// </summary>
    // Ağ denetimi — geçici ağ kesintisini güncelleme yok diye sunmayalım.
    public async Task<GuncellemeDenetimi> DenetleAsync(CancellationToken iptal = default)
    {
        try
        {
            using var istek = new HttpRequestMessage(HttpMethod.Get, BilgiAdresi);
            // No-cache asks caches on the way to revalidate, so a just-published info file is
            // seen.
            istek.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue { NoCache = true };
            using var yanit = await _http.SendAsync(istek, iptal).ConfigureAwait(false);
            // A non-success status is reported as Denetlenemedi with a note such as "HTTP 503",
            // not as "up to date".
            if (!yanit.IsSuccessStatusCode)
            {
                return new GuncellemeDenetimi(GuncellemeDurumu.Denetlenemedi, Kurulu, null,
                    $"HTTP {(int)yanit.StatusCode}");
            }
            var bilgi = Coz(await yanit.Content.ReadAsStringAsync(iptal).ConfigureAwait(false));
            var durum = DahaYeni(bilgi.Surum, Kurulu) ? GuncellemeDurumu.GuncelleVar : GuncellemeDurumu.Guncel;
            return new GuncellemeDenetimi(durum, Kurulu, bilgi, null);
        }
        catch (Exception oz) when (oz is HttpRequestException or TaskCanceledException or GuncellemeHatasi)
        {
            // Network errors, timeouts, caller cancellation and bad info files all end up here as
            // Denetlenemedi carrying the exception message. Any other exception type propagates.
            return new GuncellemeDenetimi(GuncellemeDurumu.Denetlenemedi, Kurulu, null, oz.Message);
        }
    }

    /// <summary>
    /// Kurulum dosyasını bilgi dosyasıyla aynı https sunucusundan <paramref name="klasor"/> içine indirir.
    /// Boyut ya da SHA-256 özeti tutmazsa geçici dosya silinir ve hata verilir. İndirilen dosyanın yolunu döndürür.
    /// </summary>
    public async Task<string> IndirAsync(GuncellemeBilgisi bilgi, string klasor, IProgress<double>? ilerleme = null, CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(bilgi);
        ArgumentException.ThrowIfNullOrWhiteSpace(klasor);
        // The name is checked again because the GuncellemeBilgisi passed in need not have come
        // from Coz. The pattern allows no slashes, so the file cannot land outside klasor.
        if (!DosyaAdi.IsMatch(bilgi.Dosya))
        {
            throw new GuncellemeHatasi("Kurulum adı geçersiz: " + bilgi.Dosya);
        }
        var adres = new Uri(BilgiAdresi, bilgi.Dosya);
        if (adres.Scheme != Uri.UriSchemeHttps || adres.Host != BilgiAdresi.Host)
        {
            throw new GuncellemeHatasi("Kurulum adresi bilgi dosyasıyla aynı https sunucusunda olmalı: " + adres);
        }

        Directory.CreateDirectory(klasor);
        var hedef = Path.Combine(klasor, bilgi.Dosya);
        // The installer is written under a temporary name, so a file with the final name only ever
        // appears after every check has passed.
        var gecici = hedef + ".indiriliyor";
        try
        {
            // ResponseHeadersRead lets the body be streamed and hashed chunk by chunk instead of
            // being buffered whole in memory.
            using (var yanit = await _http.GetAsync(adres, HttpCompletionOption.ResponseHeadersRead, iptal).ConfigureAwait(false))
            {
                yanit.EnsureSuccessStatusCode();
                await using var kaynak = await yanit.Content.ReadAsStreamAsync(iptal).ConfigureAwait(false);
                await using var dosya = new FileStream(gecici, FileMode.Create, FileAccess.Write, FileShare.None, 81920, true);
                using var sha = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
                var tampon = new byte[81920];
                long toplam = 0;
                int okunan;
                while ((okunan = await kaynak.ReadAsync(tampon, iptal).ConfigureAwait(false)) > 0)
                {
                    toplam += okunan;
                    // The running total is checked before the chunk is hashed or written. For
                    // example, with Boyut 1000, the chunk that brings the total to 1200 throws
                    // right away and nothing beyond 1000 bytes is kept.
                    if (toplam > bilgi.Boyut)
                    {
                        throw new GuncellemeHatasi("İndirilen dosya beklenenden büyük — kurulum çalıştırılmadı.");
                    }
                    sha.AppendData(tampon, 0, okunan);
                    await dosya.WriteAsync(tampon.AsMemory(0, okunan), iptal).ConfigureAwait(false);
                    // Reports the fraction done, from 0 to 1. It reaches exactly 1 only when the
                    // total equals Boyut.
                    ilerleme?.Report((double)toplam / bilgi.Boyut);
                }
                // Catches a stream that ended early. The loop alone only guards against too many
                // bytes.
                if (toplam != bilgi.Boyut)
                {
                    throw new GuncellemeHatasi("İndirme eksik kaldı — kurulum çalıştırılmadı.");
                }
                if (Convert.ToHexStringLower(sha.GetHashAndReset()) != bilgi.Sha256)
                {
                    throw new GuncellemeHatasi("İndirilen dosyanın özeti bilgi dosyasıyla tutmadı — kurulum çalıştırılmadı.");
                }
            }
            // This runs after the using block has closed the FileStream, which was opened with
            // FileShare.None. The move overwrites an installer left by an earlier download.
            File.Move(gecici, hedef, true);
            return hedef;
        }
        catch
        {
            try
            {
                // On any failure, including cancellation or a size or hash mismatch, the partial
                // temporary file is removed. An IOException from the delete is ignored so that the
                // original exception is the one rethrown.
                File.Delete(gecici);
            }
            catch (IOException)
            {
            }
            throw;
        }
    }
}
