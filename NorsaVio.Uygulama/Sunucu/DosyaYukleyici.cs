/*
 * Uploads one file over plain HTTP as a multipart POST to "upload" under the given address. The
 * session's bearer token and tenant code go in the headers. Size is checked before anything is
 * sent. A non-success status becomes a TicariHatasi, with the HTTP code mapped to a gRPC code and
 * the message taken from the body's errors array. A success body must be JSON carrying a url, plus
 * an optional key. One instance reuses its HttpClient until disposed.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using Grpc.Core;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Düz HTTP üzerinden dosya yükleme: gövde çok parçalı form olarak <c>upload</c>
/// adresine gönderilir, en çok 8 MB.
/// </summary>
public sealed class DosyaYukleyici : IDisposable
{
    /// <summary>
    /// 8 × 1024 × 1024 = 8,388,608 bytes. A file of exactly that size passes, and one byte more is
    /// rejected.
    /// </summary>
    public const int Tavan = 8 * 1024 * 1024;

    private readonly HttpClient _http;
    private readonly Oturum _oturum;

    public DosyaYukleyici(string adres, Oturum oturum, HttpMessageHandler? isleyici = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(adres);
        _oturum = oturum ?? throw new ArgumentNullException(nameof(oturum));
        // An injected handler is not disposed with the client, so the caller keeps ownership of
        // it.
        _http = isleyici is null ? new HttpClient() : new HttpClient(isleyici, disposeHandler: false);
        _http.BaseAddress = new Uri(adres.TrimEnd('/') + "/");
        _http.Timeout = TimeSpan.FromSeconds(60);
    }

    public async Task<YuklenenDosya> YukleAsync(string dosyaAdi, byte[] icerik,
        string kapsam = "urun", string? refUid = null, CancellationToken iptal = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(dosyaAdi);
        ArgumentNullException.ThrowIfNull(icerik);
        // Boş ve tavanı aşan dosya gönderilmeden durdurulur.
        if (icerik.Length == 0) throw new ArgumentException($"'{dosyaAdi}' boş dosya.");
        if (icerik.Length > Tavan) throw new ArgumentException($"'{dosyaAdi}' 8 MB'tan büyük; küçültüp yeniden deneyin.");

        using var form = new MultipartFormDataContent();
        var body = new ByteArrayContent(icerik);
        body.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        // Only the last path segment is sent, so a path like "dir/a.png" uploads as "a.png".
        form.Add(body, "file", Path.GetFileName(dosyaAdi));
        if (!string.IsNullOrWhiteSpace(kapsam)) form.Add(new StringContent(kapsam), "kapsam");
        if (!string.IsNullOrWhiteSpace(refUid)) form.Add(new StringContent(refUid), "ref");

        using var istek = new HttpRequestMessage(HttpMethod.Post, "upload") { Content = form };
        var token = _oturum.Token;
        // An empty token or tenant code simply leaves that header off.
        if (token.Length > 0) istek.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        if (_oturum.FirmaKodu.Length > 0) istek.Headers.Add("x-tenant-code", _oturum.FirmaKodu);

        using var yanit = await _http.SendAsync(istek, iptal).ConfigureAwait(false);
        // The body is read before the status check so that an error response can supply its
        // message.
        var govde = await yanit.Content.ReadAsStringAsync(iptal).ConfigureAwait(false);
        if (!yanit.IsSuccessStatusCode)
            throw new TicariHatasi(Kod(yanit.StatusCode), HataMesaji(govde, yanit.StatusCode));

        try
        {
            using var json = JsonDocument.Parse(govde);
            // A missing or null url becomes empty and is rejected. An empty key is accepted.
            var url = json.RootElement.TryGetProperty("url", out var u) ? u.GetString() ?? "" : "";
            var key = json.RootElement.TryGetProperty("key", out var k) ? k.GetString() ?? "" : "";
            if (url.Length == 0) throw new TicariHatasi(Grpc.Core.StatusCode.Internal, "Yükleme yanıtında adres yok.");
            return new YuklenenDosya(url, key);
        }
        catch (JsonException)
        {
            // Only malformed JSON lands here. The TicariHatasi thrown for a missing url passes
            // through untouched.
            throw new TicariHatasi(Grpc.Core.StatusCode.Internal, "Yükleme yanıtı okunamadı.");
        }
    }

    /// <summary>Sunucunun HTTP kodu → gRPC kodu.</summary>
    private static Grpc.Core.StatusCode Kod(HttpStatusCode h) => h switch
    {
        HttpStatusCode.Unauthorized => Grpc.Core.StatusCode.Unauthenticated,
        HttpStatusCode.Forbidden => Grpc.Core.StatusCode.PermissionDenied,
        HttpStatusCode.BadRequest or HttpStatusCode.RequestEntityTooLarge
            or HttpStatusCode.UnsupportedMediaType => Grpc.Core.StatusCode.InvalidArgument,
        HttpStatusCode.ServiceUnavailable or HttpStatusCode.GatewayTimeout or HttpStatusCode.BadGateway
            => Grpc.Core.StatusCode.Unavailable,
        _ => Grpc.Core.StatusCode.Internal,
    };

    /// <summary>Hata gövdesindeki ilk mesajı döndürür; yoksa HTTP koduna düşer.</summary>
    private static string HataMesaji(string govde, HttpStatusCode kod)
    {
        try
        {
            using var json = JsonDocument.Parse(govde);
            // With a body like {"errors":[{"message":"x"}]}, the method returns "x". Otherwise it
            // falls back, for example to "Yükleme başarısız (HTTP 500)."
            if (json.RootElement.TryGetProperty("errors", out var hatalar)
                && hatalar.ValueKind == JsonValueKind.Array && hatalar.GetArrayLength() > 0
                && hatalar[0].TryGetProperty("message", out var m))
            {
                var s = m.GetString();
                if (!string.IsNullOrEmpty(s)) return s;
            }
        }
        catch (JsonException) { }
        return $"Yükleme başarısız (HTTP {(int)kod}).";
    }

    /// <summary>
    /// Disposes only the client, never the injected handler.
    /// </summary>
    public void Dispose() => _http.Dispose();
}

public sealed record YuklenenDosya(string Url, string Anahtar);
