/*
 * Converts FisSablon to and from JSON. It writes camelCase names and reads names in any case, so
 * templates written by Yaz and templates with PascalCase keys both load. Oku returns null for
 * blank or malformed input, which lets callers fall back to VarsayilanSablon.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// <see cref="FisSablon"/> için JSON okuma/yazma; okunan şablon genişliği ve bantları normalleştirilir.
/// </summary>
public static class FisSablonJson
{
    private static readonly JsonSerializerOptions Secenekler = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.Never,
    };

    public static string Yaz(FisSablon s) => JsonSerializer.Serialize(s, Secenekler);

    public static FisSablon? Oku(string ham)
    {
        if (string.IsNullOrWhiteSpace(ham)) return null;
        try
        {
            // A literal null document gives s == null, which is also returned as null below.
            var s = JsonSerializer.Deserialize<FisSablon>(ham, Secenekler);
            // 58 ve altındaki genişlikler 58'e, diğerleri 80'e oturtulur.
            return s is null ? null : s with
            {
                GenislikMm = s.GenislikMm <= 58 ? 58 : 80,
                Header = Normalle(s.Header),
                Content = Normalle(s.Content),
                Footer = Normalle(s.Footer),
            };
        }
        catch (JsonException) { return null; }
    }

    /// <summary>
    /// A null band or null line list becomes an empty list, so callers can iterate bands without
    /// null checks.
    /// </summary>
    private static FisBant Normalle(FisBant? b) => new() { Satirlar = b?.Satirlar ?? Array.Empty<FisSatir>() };
}
