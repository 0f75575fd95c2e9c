/*
 * Sends one licence activation request and turns every outcome into a LisansSonucu. BaglanAsync
 * first checks the base address and the key locally, then posts the key, hardware fields and
 * client version as snake_case JSON. A success body is parsed as MerkezYapilandirma. An error body
 * is parsed as HataGovdesi, and its code is mapped to a status by KoddanDurum. Network, HTTP and
 * parse failures become results and are logged; only cancellation requested through the token
 * propagates.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace NorsaVio.Lisans;

/// <summary>
/// Cihaz aktivasyonu: <c>POST /api/device/v1/activate</c>. Başarılı yanıt merkez yapılandırmasının
/// kendisidir; hata yanıtı <c>{ "error": ..., "code": ... }</c> biçimindedir.
/// </summary>
public sealed class LisansIstemcisi
{
    /// <summary>Sabit merkez adresi.</summary>
    public const string SabitMerkez = "https://api.zalvotro.example";

    /// <summary>Lisans kontrolleri arasındaki süre.</summary>
    public static readonly TimeSpan KontrolAraligi = TimeSpan.FromHours(24);

    /// <summary>
    /// Supplied by the caller and never disposed here.
    /// </summary>
    private readonly HttpClient _http;
    private readonly string _taban;
    private readonly string _surum;

    public LisansIstemcisi(HttpClient http, string merkezUrl, string clientVersion)
    {
        _http = http;
        _taban = (merkezUrl ?? "").Trim().TrimEnd('/');
        _surum = clientVersion;
    }

    public async Task<LisansSonucu> BaglanAsync(string socketKey, DonanimBilgisi d, CancellationToken ct = default)
    {
        // Checked before the key, so MerkezTanimsiz is reported when both are missing.
        if (string.IsNullOrWhiteSpace(_taban))
            return new LisansSonucu(LisansDurum.MerkezTanimsiz, "", LisansMetin.Aciklama(LisansDurum.MerkezTanimsiz), null);
        socketKey = (socketKey ?? "").Trim().ToUpperInvariant();
        if (socketKey.Length == 0)
            return new LisansSonucu(LisansDurum.AnahtarYok, "", LisansMetin.Aciklama(LisansDurum.AnahtarYok), null);

        var istek = new Istek(socketKey, d.DiskSerial, d.DiskModel, d.BaseboardManufacturer,
            d.BaseboardSerial, d.SmbiosUuid, d.Hostname, _surum);
        try
        {
            // The body is read before the status check so both branches can parse it.
            using var res = await _http.PostAsJsonAsync(_taban + "/api/device/v1/activate", istek, ct);
            var metin = await res.Content.ReadAsStringAsync(ct);
            if (res.IsSuccessStatusCode)
            {
                var cfg = Coz<MerkezYapilandirma>(metin);
                // An empty or malformed success body is reported as unreachable, not as a valid
                // licence.
                if (cfg is null)
                    return new LisansSonucu(LisansDurum.Erisilemiyor, "",
                        LisansMetin.Aciklama(LisansDurum.Erisilemiyor) + ": merkez yanıtı çözülemedi", null);
                return new LisansSonucu(LisansDurum.Gecerli, "", LisansMetin.Aciklama(LisansDurum.Gecerli), cfg);
            }
            var h = Coz<HataGovdesi>(metin);
            // An error body that does not parse means Erisilemiyor whatever the status. An unknown
            // code falls back on the status, so 503 gives Erisilemiyor and 400 gives Bilinmiyor.
            var durum = h is null ? LisansDurum.Erisilemiyor : KoddanDurum(h.Code, (int)res.StatusCode);
            // The server's own error text wins; otherwise the result reads like "Beklenmeyen yanıt
            // (HTTP 400)".
            var hata = string.IsNullOrWhiteSpace(h?.Error)
                ? $"{LisansMetin.Aciklama(durum)} (HTTP {(int)res.StatusCode})"
                : h!.Error;
            return new LisansSonucu(durum, h?.Code ?? "", hata, null);
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            // Only caller-requested cancellation is rethrown; a cancellation not tied to ct falls
            // through to the general handler and becomes Erisilemiyor.
            throw;
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex);
            return new LisansSonucu(LisansDurum.Erisilemiyor, "",
                LisansMetin.Aciklama(LisansDurum.Erisilemiyor) + ": " + ex.Message, null);
        }
    }

    /// <summary>
    /// Sunucu hata kodunu lisans durumuna çevirir; tanınmayan kodlarda HTTP 5xx erişilemiyor,
    /// diğerleri bilinmiyor sayılır.
    /// </summary>
    public static LisansDurum KoddanDurum(string? kod, int http) => kod switch
    {
        "invalid_key" => LisansDurum.AnahtarGecersiz,
        "revoked" => LisansDurum.Iptal,
        "tenant_inactive" or "tenant_frozen" => LisansDurum.TenantKapali,
        "license_expired" => LisansDurum.VadeDoldu,
        "no_identity" => LisansDurum.KimlikYok,
        "identity_mismatch" => LisansDurum.Cakisma,
        _ => http >= 500 ? LisansDurum.Erisilemiyor : LisansDurum.Bilinmiyor,
    };

    private static readonly JsonSerializerOptions Opt = new() { PropertyNameCaseInsensitive = true };

    /// <summary>
    /// Blank text, invalid JSON and a JSON null literal all yield null, which callers read as an
    /// unreadable reply.
    /// </summary>
    private static T? Coz<T>(string metin) where T : class
    {
        if (string.IsNullOrWhiteSpace(metin)) return null;
        try { return JsonSerializer.Deserialize<T>(metin, Opt); }
        catch (JsonException) { return null; }
    }

    private sealed record Istek(
        [property: JsonPropertyName("socket_key")] string SocketKey,
        [property: JsonPropertyName("disk_serial")] string DiskSerial,
        [property: JsonPropertyName("disk_model")] string DiskModel,
        [property: JsonPropertyName("baseboard_manufacturer")] string BaseboardManufacturer,
        [property: JsonPropertyName("baseboard_serial")] string BaseboardSerial,
        [property: JsonPropertyName("smbios_uuid")] string SmbiosUuid,
        [property: JsonPropertyName("hostname")] string Hostname,
        [property: JsonPropertyName("client_version")] string ClientVersion);

    private sealed record HataGovdesi(
        [property: JsonPropertyName("error")] string? Error,
        [property: JsonPropertyName("code")] string? Code);
}
