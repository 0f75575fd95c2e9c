/*
 * Keeps remote pictures in a local directory, naming each file after a SHA-256 hash of its
 * http/https address so that every lookup of the same address gets the same path. Yerel only
 * checks the disk. GetirAsync returns a file that is already on disk, or else starts a download
 * (or joins one already running). IndirAsync writes the file through a temporary file, and any
 * failure it expects gives null instead of an exception.
 */
namespace NorsaVio.Uygulama.Senkron;

using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Uzak görselleri yerel diskte tutar. Yalnız http/https kabul
/// edilir, dosya adı kaynak adresin özetidir.
/// </summary>
public sealed class GorselOnbellegi : IDisposable
{
    /// <summary>
    /// 4 MiB (4,194,304 bytes); both the declared Content-Length and the bytes actually read are
    /// checked against it, because the header may be missing.
    /// </summary>
    public const int Tavan = 4 * 1024 * 1024;

    private readonly string _dizin;
    private readonly HttpClient _http;

    /// <summary>
    /// In-flight downloads keyed by target path, so concurrent callers for one address share a
    /// single task.
    /// </summary>
    private readonly ConcurrentDictionary<string, Task<string?>> _suren
        = new(StringComparer.Ordinal);

    public GorselOnbellegi(string dizin, HttpMessageHandler? isleyici = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(dizin);
        _dizin = dizin;
        // With disposeHandler false, a supplied handler outlives this client and stays the
        // caller's to dispose.
        _http = isleyici is null ? new HttpClient() : new HttpClient(isleyici, disposeHandler: false);
        // Çok yavaş bir akış indirmeyi bitmek bilmeyen bir işe çevirmesin.
        _http.Timeout = TimeSpan.FromSeconds(15);
    }

    /// Görsel diskteyse yerel yolunu, değilse null döndürür.
    public string? Yerel(string adres)
    {
        var dosya = DosyaAdi(adres);
        if (dosya is null)
            return null;
        var tam = Path.Combine(_dizin, dosya);
        return File.Exists(tam) ? tam : null;
    }

    /// <summary>
    /// The entry is removed when the download ends, so a failed address is tried again on the next
    /// call rather than cached as null.
    /// </summary>
    public Task<string?> GetirAsync(string adres, CancellationToken iptal = default)
    {
        var dosya = DosyaAdi(adres);
        if (dosya is null)
            return Task.FromResult<string?>(null);
        var yol = Path.Combine(_dizin, dosya);
        if (File.Exists(yol))
            return Task.FromResult<string?>(yol);

        var gorev = _suren.GetOrAdd(yol, _ => IndirAsync(adres, yol, CancellationToken.None));
        if (gorev.IsCompleted)
            _suren.TryRemove(new KeyValuePair<string, Task<string?>>(yol, gorev));
        return BekleAsync(gorev, iptal);
    }

    private static async Task<string?> BekleAsync(Task<string?> gorev, CancellationToken iptal)
    {
        try
        {
            return await gorev.WaitAsync(iptal).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (iptal.IsCancellationRequested)
        {
            return null;
        }
    }

    private async Task<string?> IndirAsync(string adres, string yol, CancellationToken iptal)
    {
        try
        {
            using var yanit = await _http.GetAsync(
                adres, HttpCompletionOption.ResponseHeadersRead, iptal).ConfigureAwait(false);
            if (!yanit.IsSuccessStatusCode)
                return null;
            if (yanit.Content.Headers.ContentLength is { } boy && boy > Tavan)
                return null;

            var bayt = await yanit.Content.ReadAsByteArrayAsync(iptal).ConfigureAwait(false);
            if (bayt.Length == 0 || bayt.Length > Tavan)
                return null;

            Directory.CreateDirectory(_dizin);
            // Writing to a temporary file and then moving it keeps a partly written file from ever
            // appearing under the final name that File.Exists checks.
            var gecici = yol + ".tmp";
            await File.WriteAllBytesAsync(gecici, bayt, iptal).ConfigureAwait(false);
            File.Move(gecici, yol, overwrite: true);
            return yol;
        }
        catch (Exception hata) when (hata is HttpRequestException or TaskCanceledException or IOException
                                         or UnauthorizedAccessException or InvalidOperationException
                                         or UriFormatException)
        {
            // Timeouts, cancellation, network errors and disk errors all give null; any other
            // exception propagates to the caller.
            return null;
        }
        finally
        {
            _suren.TryRemove(yol, out _);
        }
    }

    /// <summary>
    /// Example: an address whose path ends in photo.JPEG gives 64 hex chars plus .jpeg (five chars,
    /// kept), while one ending in .tiff2 (six chars) gets .img; the query string changes the hash
    /// but not the extension.
    /// </summary>
    internal static string? DosyaAdi(string? adres)
    {
        // Surrounding whitespace is trimmed before parsing, so addresses that differ only by
        // padding map to the same file.
        if (string.IsNullOrWhiteSpace(adres) || !Uri.TryCreate(adres.Trim(), UriKind.Absolute, out var uri))
            return null;
        if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            return null;

        var ozet = Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(uri.AbsoluteUri)));
        var uzanti = Path.GetExtension(uri.AbsolutePath).ToLowerInvariant();
        // Uzantı Content-Type'tan değil URI'den alınır; tanınmayan uzantı ".img" olur.
        if (uzanti.Length > 5 || uzanti.Length == 0 || uzanti.Any(c => !char.IsAsciiLetterOrDigit(c) && c != '.'))
            uzanti = ".img";
        return ozet + uzanti;
    }

    public void Dispose()
    {
        _http.Dispose();
    }
}
