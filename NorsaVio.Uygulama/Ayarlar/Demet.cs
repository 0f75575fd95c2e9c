/*
 * Parses a settings JSON string into a mutable JsonObject, hands out named sections, reads typed
 * values from them and writes values back before serializing compactly. Every read goes through
 * Bul, which tries the given key and then its camelCase form (first letter lowered). Koy and Bolum
 * remove the camelCase form when they store, so each key ends up once, in PascalCase. Callers pass
 * PascalCase names, and a value found only under a camelCase key stays there until it is written.
 */
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace NorsaVio.Uygulama.Ayarlar;

/// <summary>
/// İstemci JSON bölümleri için ham erişici. Anahtarlar PascalCase yazılır;
/// camelCase saklanmış eski anahtarlar da okunur.
/// </summary>
public static class Demet
{
    private static readonly JsonSerializerOptions YazimSecenekleri = new()
    {
        WriteIndented = false,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    public static JsonObject Ac(string json)
    {
        // Empty or whitespace input, malformed JSON, and a top-level array, scalar or null all
        // give a new empty object, so callers never receive null.
        if (string.IsNullOrWhiteSpace(json)) return new();
        try
        {
            return JsonNode.Parse(json) as JsonObject ?? new JsonObject();
        }
        catch (JsonException)
        {
            return new();
        }
    }

    public static string Yaz(JsonObject kok) => kok.ToJsonString(YazimSecenekleri);

    public static JsonObject Bolum(JsonObject kok, string ad)
    {
        ArgumentNullException.ThrowIfNull(kok);
        var camel = Camel(ad);
        // When both forms exist, the PascalCase section wins and the camelCase copy is left as it
        // is.
        if (kok[ad] is JsonObject pascal) return pascal;
        if (kok[camel] is JsonObject dusuk)
        {
            // The section moves to the PascalCase key as a copy, e.g. "kasa" becomes "Kasa" on
            // first access.
            kok.Remove(camel);
            var standart = (JsonObject)dusuk.DeepClone();
            kok[ad] = standart;
            return standart;
        }
        // A missing section is attached before it is returned, so edits to it land in kok.
        var yeni = new JsonObject();
        kok[ad] = yeni;
        return yeni;
    }

    public static string Metin(JsonObject o, string anahtar, string varsayilan = "")
    {
        if (Bul(o, anahtar) is not JsonValue v) return varsayilan;
        // Non-string values come back as their JSON text with quotes trimmed, e.g. 42 gives "42"
        // and true gives "true".
        return v.TryGetValue<string>(out var s) ? s : v.ToJsonString().Trim('"');
    }

    public static bool Bayrak(JsonObject o, string anahtar, bool varsayilan = false)
    {
        if (Bul(o, anahtar) is not JsonValue v) return varsayilan;
        if (v.TryGetValue<bool>(out var b)) return b;
        // Only these three exact strings count as true; "TRUE" or "yes" give false, not the
        // default.
        if (v.TryGetValue<string>(out var s)) return s is "true" or "1" or "True";
        return varsayilan;
    }

    public static decimal Sayi(JsonObject o, string anahtar, decimal varsayilan = 0m)
    {
        if (Bul(o, anahtar) is not JsonValue v) return varsayilan;
        if (v.TryGetValue<decimal>(out var ondalik)) return ondalik;
        // A number too large for decimal reaches this path, and the cast then throws
        // OverflowException.
        if (v.TryGetValue<double>(out var kesir)) return (decimal)kesir;
        // Any style with the invariant culture treats comma as a thousands separator, so "1,234.5"
        // gives 1234.5 and "12,5" gives 125.
        if (v.TryGetValue<string>(out var s) && decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var t))
            return t;
        return varsayilan;
    }

    public static IReadOnlyList<string> Liste(JsonObject o, string anahtar)
    {
        // A missing key or a non-array value gives an empty list; non-string items become their
        // JSON text, and null or empty items are dropped.
        if (Bul(o, anahtar) is not JsonArray dizi) return new List<string>();
        return dizi
            .Select(x => x is JsonValue v && v.TryGetValue<string>(out var s) ? s : x?.ToJsonString().Trim('"') ?? "")
            .Where(s => s.Length > 0)
            .ToList();
    }

    public static void Koy(JsonObject o, string anahtar, JsonNode? deger)
    {
        ArgumentNullException.ThrowIfNull(o);
        // Removing the camelCase key first leaves one copy of the value, stored under the given
        // name.
        o.Remove(Camel(anahtar));
        o[anahtar] = deger;
    }

    public static void Koy(JsonObject o, string anahtar, string? deger) => Koy(o, anahtar, JsonValue.Create(deger));
    public static void Koy(JsonObject o, string anahtar, bool deger) => Koy(o, anahtar, JsonValue.Create(deger));
    public static void Koy(JsonObject o, string anahtar, decimal deger) => Koy(o, anahtar, JsonValue.Create(deger));
    public static void Koy(JsonObject o, string anahtar, IEnumerable<string> deger) =>
        Koy(o, anahtar, new JsonArray([.. deger.Select(s => JsonValue.Create(s))]));

    public static JsonNode? Bul(JsonObject o, string anahtar)
    {
        ArgumentNullException.ThrowIfNull(o);
        // A JSON null under the PascalCase key also falls through to the camelCase key.
        return o[anahtar] ?? o[Camel(anahtar)];
    }

    /// <summary>
    /// Only the first character is lowered, e.g. "KasaNo" becomes "kasaNo"; an empty name is
    /// returned unchanged.
    /// </summary>
    private static string Camel(string ad) =>
        ad.Length == 0 ? ad : char.ToLowerInvariant(ad[0]) + ad[1..];
}
