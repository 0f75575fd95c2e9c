/*
 * Saves and loads a Sepet as camelCase JSON with enums written as names. Reading ignores the case
 * of property names and returns null for blank input or malformed JSON instead of throwing.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace NorsaVio.Uygulama.Satis;

public static class SepetJson
{
    static readonly JsonSerializerOptions Secenekler = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
        Converters = { new JsonStringEnumConverter() }
    };

    public static string Yaz(Sepet s) => JsonSerializer.Serialize(s, Secenekler);

    public static Sepet? Oku(string? ham)
    {
        if (string.IsNullOrWhiteSpace(ham)) return null;
        try { return JsonSerializer.Deserialize<Sepet>(ham, Secenekler); }
        catch (JsonException) { return null; }
    }
}
