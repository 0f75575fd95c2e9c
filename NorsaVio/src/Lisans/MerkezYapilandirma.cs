using System.Text.Json.Serialization;

namespace NorsaVio.Lisans;

/// <summary>
/// Sunucunun bu cihaz için verdiği yapılandırma. Alanların adı sunucunun JSON sözleşmesiyle birebir aynı;
/// PC anahtarı (okc_serial, pc_key) buradan gelir.
/// </summary>
public sealed record MerkezYapilandirma(
    [property: JsonPropertyName("device_id")] long DeviceId,
    [property: JsonPropertyName("device_name")] string DeviceName,
    [property: JsonPropertyName("tenant_code")] string TenantCode,
    [property: JsonPropertyName("okc_name")] string OkcName,
    [property: JsonPropertyName("okc_serial")] string OkcSerial,
    [property: JsonPropertyName("pc_key")] string PcKey,
    [property: JsonPropertyName("renewal_due_date")] string RenewalDueDate,
    [property: JsonPropertyName("server_time")] string ServerTime,
    [property: JsonPropertyName("first_seal")] bool FirstSeal)
{
    /// <summary>RenewalDueDate sunucudan ISO-8601 olarak gelir; çözümlenemezse null (hata verme).</summary>
    public DateTimeOffset? Vade =>
        DateTimeOffset.TryParse(RenewalDueDate, null, System.Globalization.DateTimeStyles.RoundtripKind, out var v)
            ? v : null;

    /// <summary>Bu bilgisayarda yazarkasa takılı mı (boş = yok).</summary>
    public bool YazarkasaVar => !string.IsNullOrWhiteSpace(OkcName);
}
