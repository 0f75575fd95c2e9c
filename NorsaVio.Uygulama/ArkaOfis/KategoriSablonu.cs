/*
 * Converts a category's custom-field template between JSON text and editable KategoriAlani
 * objects, and derives field keys from labels. Coz reads a stored array leniently and accepts only
 * the type names in Tipler. Yaz writes the fields back with trimmed keys and labels. AnahtarUret
 * and SecenekleriAyir help fill in a field from what the user typed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Kategori özel alan şablonu (<c>attribute_template</c>). Şablon biçimi:
/// <c>[{"key","label","type","required","options"}]</c>,
/// <c>type</c> ∈ {text, number, boolean, date, select}. <see cref="KategoriSablonu.Coz"/>
/// anahtarı olmayan alanları atar ve bilinmeyen tipi metne düşürür; <see cref="KategoriSablonu.Yaz"/>
/// anahtarı olmayan alanı yazmaz.
/// </summary>
public sealed class KategoriAlani
{
    public string Anahtar { get; set; } = "";
    public string Etiket { get; set; } = "";
    public string Tip { get; set; } = "text";
    public bool Zorunlu { get; set; }
    public List<string> Secenekler { get; set; } = new();
}

/// <summary>Özel alan şablonu JSON çevirisi ve alan anahtarı türetme.</summary>
public static partial class KategoriSablonu
{
    /// <summary>
    /// Otomatik anahtar türetmede ASCII'ye aktarılan Türkçe harfler (Türkçe büyük
    /// harflerin <c>ToLowerInvariant</c> artığı noktalı i dahil).
    /// </summary>
    private static readonly Dictionary<char, char> TrHarf = new()
    {
        ['ç'] = 'c', ['ğ'] = 'g', ['ı'] = 'i', ['ö'] = 'o', ['ş'] = 's', ['ü'] = 'u',
        ['Ç'] = 'c', ['Ğ'] = 'g', ['İ'] = 'i', ['I'] = 'i', ['Ö'] = 'o', ['Ş'] = 's', ['Ü'] = 'u'
    };

    /// <summary>Yazılabilir tipler ve etiketleri.</summary>
    public static readonly IReadOnlyList<(string Anahtar, string Etiket)> Tipler = new[]
    {
        ("text", "Metin"),
        ("number", "Sayı"),
        ("boolean", "Evet / Hayır"),
        ("date", "Tarih"),
        ("select", "Seçenek listesi")
    };

    private static readonly JsonSerializerOptions Yazim = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    [GeneratedRegex("[^a-z0-9]+")]
    private static partial Regex Ayrac();

    /// <summary>Türkçe: <c>"Renk Pigment"</c> → <c>"renk_pigment"</c> (40 karakterle sınırlı).</summary>
    public static string AnahtarUret(string? etiket)
    {
        // For example, "Ürün Çeşidi!" becomes "urun cesidi!". The regex then turns each run of
        // other characters into "_", giving "urun_cesidi_", and the trim leaves "urun_cesidi".
        // Letters outside the map, such as "â", also become separators. Input with no a-z letter
        // or digit yields an empty key.
        var kucuk = new string((etiket ?? "")
            .Select(c => TrHarf.TryGetValue(c, out var h) ? h : c).ToArray()).ToLowerInvariant();
        var temiz = Ayrac().Replace(kucuk, "_").Trim('_');
        return temiz.Length <= 40 ? temiz : temiz[..40];
    }

    /// <summary>Boş/bozuk şablon boş liste döner; geçersiz alanlar atlanır.</summary>
    public static List<KategoriAlani> Coz(string? json)
    {
        if (string.IsNullOrWhiteSpace(json)) return new();
        JsonNode? kok;
        // Malformed JSON yields an empty list instead of an exception, as does a top-level value
        // that is not an array.
        try { kok = JsonNode.Parse(json); } catch (JsonException) { return new(); }
        if (kok is not JsonArray dizi) return new();
        var alanlar = new List<KategoriAlani>();
        // Entries that are not objects are skipped. An entry whose key is missing, empty or not a
        // JSON string is dropped.
        foreach (var dugum in dizi.OfType<JsonObject>())
        {
            var anahtar = Metin(dugum["key"]) ?? "";
            if (anahtar.Length == 0) continue;
            var etiket = Metin(dugum["label"]);
            var tip = Metin(dugum["type"]) ?? "";
            // Only a JSON true makes a field required; the string "true" does not. Options are
            // kept for any type: string elements as their text, other values as JSON text, and
            // null elements as empty strings.
            alanlar.Add(new KategoriAlani
            {
                Anahtar = anahtar,
                Etiket = string.IsNullOrEmpty(etiket) ? anahtar : etiket,
                Tip = Tipler.Any(t => t.Anahtar == tip) ? tip : "text",
                Zorunlu = dugum["required"] is JsonValue z && z.TryGetValue<bool>(out var zdeger) && zdeger,
                Secenekler = dugum["options"] is JsonArray sec
                    ? sec.Select(o => (o as JsonValue)?.ToString() ?? o?.ToJsonString() ?? "").ToList()
                    : new()
            });
        }
        return alanlar;
    }

    /// <summary>Anahtarı dolu alanlardan şablon JSON'u; yazılacak alan yoksa boş dize.</summary>
    public static string Yaz(IEnumerable<KategoriAlani> alanlar)
    {
        ArgumentNullException.ThrowIfNull(alanlar);
        var dizi = new JsonArray();
        // Fields whose key is blank after trimming are left out. An empty label is written as the
        // key.
        foreach (var alan in alanlar.Where(a => a.Anahtar.Trim().Length > 0))
        {
            var dugum = new JsonObject
            {
                ["key"] = alan.Anahtar.Trim(),
                ["label"] = alan.Etiket.Trim().Length > 0 ? alan.Etiket.Trim() : alan.Anahtar.Trim(),
                ["type"] = alan.Tip,
                ["required"] = alan.Zorunlu
            };
            // Options are written only for select fields, so options left on other types are
            // dropped on save.
            if (alan.Tip == "select" && alan.Secenekler.Count > 0)
                dugum["options"] = new JsonArray(alan.Secenekler.Select(s => (JsonNode)JsonValue.Create(s)!).ToArray());
            dizi.Add(dugum);
        }
        return dizi.Count == 0 ? "" : dizi.ToJsonString(Yazim);
    }

    /// <summary>"A,B , C" → ["A","B","C"]; boş girdi boş liste.</summary>
    public static List<string> SecenekleriAyir(string? metin) =>
        (metin ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();

    /// <summary>
    /// Returns a value only for JSON strings; numbers, booleans and null give null.
    /// </summary>
    private static string? Metin(JsonNode? dugum) => dugum is JsonValue v && v.TryGetValue<string>(out var s) ? s : null;
}
