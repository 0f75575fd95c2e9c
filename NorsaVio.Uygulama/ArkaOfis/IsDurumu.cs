/*
 * Turns a gRPC job status reply into an immutable snapshot and reads the affected-row count from
 * its result JSON, falling back to 0 whenever that count can't be read.
 */
using System.Text.Json;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Toplu/arka plan işinin durumu — <c>JobStatusResponse</c>'un sade anlık görüntüsü.</summary>
public sealed record IsDurumu(int Durum, long Yapilan, long Toplam, string SonucJson, string Hata)
{
    public const int Bitti = 2, Basarisiz = 3;

    public static IsDurumu Coz(JobStatusResponse y)
    {
        ArgumentNullException.ThrowIfNull(y);
        return new IsDurumu(y.Status, y.ProgressDone, y.ProgressTotal, y.ResultJson, y.Error);
    }

    /// <summary>Sonuç JSON'unda "affected" alanı varsa onu döndürür (bitmemişse/yoksa 0).</summary>
    public int Etkilenen()
    {
        try
        {
            // An empty result is parsed as "{}", so it takes the same zero path as a missing
            // field; a count too large for int, such as 3000000000, also gives 0.
            using var doc = JsonDocument.Parse(SonucJson.Length > 0 ? SonucJson : "{}");
            return doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("affected", out var a) && a.TryGetInt32(out var n) ? n : 0;
        }
        catch (JsonException) { return 0; }
    }
}
