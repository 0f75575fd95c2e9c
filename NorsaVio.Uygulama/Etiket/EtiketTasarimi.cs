/*
 * Defines the element kinds of a label template and how they are read from and written to JSON.
 * Each kind is a subclass of EtiketElemani and passes its kind name to the base constructor.
 * EtiketElemaniDonusturucu reads each element whole, looks at its "tur" value and deserializes the
 * matching subclass. Any other kind becomes a BilinmeyenEleman, which keeps the raw JSON and takes
 * only id and geometry from it. On write, known kinds are serialized by their runtime type and
 * unknown ones are copied back from that raw JSON.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace NorsaVio.Uygulama.Etiket;

/// <summary>
/// Metin basan öğelerin ortak yazı özellikleri.
/// </summary>
public abstract class MetinliEleman : EtiketElemani
{
    protected MetinliEleman(string tur) : base(tur) { }

    [JsonPropertyName("kalin")] public bool Kalin { get; set; }
    [JsonPropertyName("italik")] public bool Italik { get; set; }
    /// <summary>
    /// Text defaults to 10 pt and "sol" alignment.
    /// </summary>
    [JsonPropertyName("fontPt")] public double FontPt { get; set; } = 10;
    [JsonPropertyName("hiza")] public string Hiza { get; set; } = "sol";
    [JsonPropertyName("renk")] public string Renk { get; set; } = "#0f172a";
}

public sealed class AlanElemani : MetinliEleman
{
    [JsonPropertyName("alan")] public string Alan { get; set; } = "urunAdi";
    [JsonPropertyName("onEk")] public string OnEk { get; set; } = "";
    [JsonPropertyName("sonEk")] public string SonEk { get; set; } = "";
    public AlanElemani() : base("alan") { }
}

public sealed class MetinElemani : MetinliEleman
{
    [JsonPropertyName("metin")] public string Metin { get; set; } = "";
    public MetinElemani() : base("metin") { }
}

/// <summary>
/// This class does not derive from MetinliEleman, so it declares its own text properties, with
/// larger bold defaults (22 pt, Kalin true).
/// </summary>
public sealed class FiyatElemani : EtiketElemani
{
    [JsonPropertyName("kurusGoster")] public bool KurusGoster { get; set; } = true;
    [JsonPropertyName("simge")] public string Simge { get; set; } = "₺";
    [JsonPropertyName("simgeOnde")] public bool SimgeOnde { get; set; }
    [JsonPropertyName("kalin")] public bool Kalin { get; set; } = true;
    [JsonPropertyName("fontPt")] public double FontPt { get; set; } = 22;
    [JsonPropertyName("renk")] public string Renk { get; set; } = "#0f172a";
    [JsonPropertyName("hiza")] public string Hiza { get; set; } = "sol";
    public FiyatElemani() : base("fiyat") { }
}

public sealed class BarkodElemani : EtiketElemani
{
    [JsonPropertyName("format")] public string Format { get; set; } = "EAN13";
    [JsonPropertyName("kaynak")] public string Kaynak { get; set; } = "barkod";
    [JsonPropertyName("metinGoster")] public bool MetinGoster { get; set; } = true;

    public BarkodElemani() : base("barkod") { }
}

public sealed class KarekodElemani : EtiketElemani
{
    /// <summary>
    /// Both barcode and QR elements default their source to "barkod".
    /// </summary>
    [JsonPropertyName("kaynak")] public string Kaynak { get; set; } = "barkod";
    [JsonPropertyName("sabit")] public string Sabit { get; set; } = "";
    public KarekodElemani() : base("karekod") { }
}

public sealed class KutuElemani : EtiketElemani
{
    [JsonPropertyName("koseMm")] public double KoseMm { get; set; }
    [JsonPropertyName("kalinlikMm")] public double KalinlikMm { get; set; } = 0.3;
    [JsonPropertyName("renk")] public string Renk { get; set; } = "#0f172a";

    [JsonPropertyName("dolgu")] public string Dolgu { get; set; } = "";
    public KutuElemani() : base("kutu") { }
}

public sealed class CizgiElemani : EtiketElemani
{
    [JsonPropertyName("renk")] public string Renk { get; set; } = "#0f172a";
    public CizgiElemani() : base("cizgi") { }
}

/// <summary>
/// Tanınmayan tür: parçalanmaz, yazarken aynen geri yazılır.
/// </summary>
public sealed partial class BilinmeyenEleman : EtiketElemani
{
    /// <summary>
    /// Excluded from property serialization because the converter writes this value directly
    /// instead of the object's properties.
    /// </summary>
    [JsonIgnore] public JsonElement Ham { get; }

    /// <summary>
    /// Only id and geometry are lifted out of the raw object, so the element can be placed and
    /// listed like a known kind. An id that is not a JSON string is ignored.
    /// </summary>
    public static BilinmeyenEleman Oku(JsonElement ham)
    {
        var e = new BilinmeyenEleman(ham);
        if (ham.TryGetProperty("id", out var v) && v.ValueKind == JsonValueKind.String)
            e.Id = v.GetString() ?? "";
        e.X = Sayi(ham, "x"); e.Y = Sayi(ham, "y");
        e.W = Sayi(ham, "w"); e.H = Sayi(ham, "h");
        return e;
    }

    /// <summary>
    /// A missing, non-numeric or unreadable value gives 0; for example {"x":"5"} yields X = 0
    /// because the value is a string.
    /// </summary>
    private static double Sayi(JsonElement ham, string ad) =>
        ham.TryGetProperty(ad, out var v)
        && v.ValueKind == JsonValueKind.Number
        && v.TryGetDouble(out var sayi)
            ? sayi
            : 0;
}

/// <summary>
/// tur alanına göre doğru sınıfı seçer ve okurken Ekstra'dan 'tur'u
/// düşürür; tanınmayan öğeyi aynen geri yazar.
/// </summary>
public sealed class EtiketElemaniDonusturucu : JsonConverter<EtiketElemani>
{
    /// <summary>
    /// The value is loaded as a whole document first, so "tur" can be inspected wherever it appears
    /// among the properties. A missing or non-string "tur" falls through to BilinmeyenEleman.
    /// Deserializing a concrete subtype does not re-enter this converter, because
    /// JsonConverter&lt;T&gt; by default only claims EtiketElemani itself.
    /// </summary>
    public override EtiketElemani Read(
        ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options
    )
    {
        using var doc = JsonDocument.ParseValue(ref reader);
        var ham = doc.RootElement;
        if (ham.ValueKind != JsonValueKind.Object)
            throw new JsonException("Etiket öğesi nesne olmalı.");

        var tur = ham.TryGetProperty("tur", out var t) && t.ValueKind == JsonValueKind.String
            ? t.GetString() : null;
        EtiketElemani eleman = tur switch
        {
            "alan" => JsonSerializer.Deserialize<AlanElemani>(ham, options)!,
            "metin" => JsonSerializer.Deserialize<MetinElemani>(ham, options)!,
            "fiyat" => JsonSerializer.Deserialize<FiyatElemani>(ham, options)!,
            "barkod" => JsonSerializer.Deserialize<BarkodElemani>(ham, options)!,
            "karekod" => JsonSerializer.Deserialize<KarekodElemani>(ham, options)!,
            "kutu" => JsonSerializer.Deserialize<KutuElemani>(ham, options)!,
            "cizgi" => JsonSerializer.Deserialize<CizgiElemani>(ham, options)!,
            _ => BilinmeyenEleman.Oku(ham),
        };
        // 'tur' kökte: Ekstra'da tutmuyoruz.
        eleman?.Ekstra?.Remove("tur");
        return eleman!;
    }

    public override void Write(
        Utf8JsonWriter writer, EtiketElemani value, JsonSerializerOptions options
    )
    {
        // Unknown elements are written exactly as they were read, including "tur" and every
        // unmodelled field. Changes made to their Id or X/Y/W/H on the object do not appear in the
        // output.
        if (value is BilinmeyenEleman b) { b.Ham.WriteTo(writer); return; }
        // Using the runtime type writes the subclass properties and keeps this converter from
        // being picked again for the same value.
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}
