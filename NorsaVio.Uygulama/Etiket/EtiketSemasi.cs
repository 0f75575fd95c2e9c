/*
 * Models the stored template JSON and converts it both ways with one shared options object. Coz
 * first checks the raw text as a JsonNode, then deserializes it, then restores defaults for keys
 * the raw object lacks, so a broken or partial design still yields a usable template instead of an
 * exception. Elements are read through EtiketElemaniDonusturucu by their tur value, and both the
 * template and each element keep unrecognised keys in Ekstra so a save writes them back.
 * YeniElemanId builds element ids from the current time and a process-wide counter.
 */
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace NorsaVio.Uygulama.Etiket;

/// <summary>
/// <c>etiket_sablonlari.design</c> kolonundaki JSON şemasının anlamı:
/// <c>{"tip","genislikMm","yukseklikMm","yatayBoslukMm","dikeyBoslukMm","kenarUstMm","kenarSolMm",
/// "cerceve","koseMm","yazici","sayfaTipi","sayfaGenislikMm","sayfaYukseklikMm","elemanlar":[...]}</c>,
/// her öğe <c>"tur"</c> alanıyla ayrımlanır (Alan, Metin, Fiyat, Barkod, Karekod, Kutu, Cizgi).
/// <b>Bilinmeyen alanlar sessizce temizlenmez</b>: üst düzeyde ve her öğede
/// <see cref="JsonExtensionDataAttribute"/> ile <see cref="EtiketTasarimi.Ekstra"/> /
/// <see cref="EtiketElemani.Ekstra"/> sözlüklerine toplanır; gelecekteki bir sürümün yazdığı bir alanı
/// eski sürüm alıp kaydederse o alan kaybolmaz.
/// </summary>
public sealed class EtiketTasarimi
{
    // UnsafeRelaxedJsonEscaping: Türkçe karakterler kaçışsız yazılır, kayıtlı JSON okunur kalır.
    public static readonly JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = null,
        WriteIndented = false,
        NumberHandling = JsonNumberHandling.AllowReadingFromString,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        Converters = { new EtiketElemaniDonusturucu() },
    };

    /// <summary>
    /// Initial values give the 3-up 70×36 mm sheet label and apply to any key the JSON leaves out.
    /// </summary>
    [JsonPropertyName("tip")] public string Tip { get; set; } = EtiketSabitleri.Tip3lu;
    [JsonPropertyName("genislikMm")] public double GenislikMm { get; set; } = 70;
    [JsonPropertyName("yukseklikMm")] public double YukseklikMm { get; set; } = 36;
    [JsonPropertyName("yatayBoslukMm")] public double YatayBoslukMm { get; set; }
    [JsonPropertyName("dikeyBoslukMm")] public double DikeyBoslukMm { get; set; }
    [JsonPropertyName("kenarUstMm")] public double KenarUstMm { get; set; } = 4.5;
    [JsonPropertyName("kenarSolMm")] public double KenarSolMm { get; set; }
    [JsonPropertyName("cerceve")] public bool Cerceve { get; set; } = true;
    [JsonPropertyName("koseMm")] public double KoseMm { get; set; }
    [JsonPropertyName("yazici")] public string Yazici { get; set; } = EtiketSabitleri.YaziciLazer;
    [JsonPropertyName("sayfaTipi")] public string SayfaTipi { get; set; } = EtiketSabitleri.SayfaA4;
    [JsonPropertyName("sayfaGenislikMm")] public double SayfaGenislikMm { get; set; } = EtiketSabitleri.SayfaGenislik;
    [JsonPropertyName("sayfaYukseklikMm")] public double SayfaYukseklikMm { get; set; } = EtiketSabitleri.SayfaYukseklik;
    /// <summary>
    /// Read through EtiketElemaniDonusturucu, so each entry becomes the concrete type its tur
    /// names.
    /// </summary>
    [JsonPropertyName("elemanlar")] public List<EtiketElemani> Elemanlar { get; set; } = [];

    // Tanınmayan üst düzey alanlar korunur ve kayıtta özgün hâliyle geri yazılır.
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ekstra { get; set; }

    /// <summary>
    /// Compact JSON with Turkish letters unescaped, used both for saving and for undo snapshots.
    /// </summary>
    public string Yaz() => JsonSerializer.Serialize(this, Json);

    /// <summary>
    /// design JSON'unu çözer; boş, bozuk ya da şekli tutmayan girdide varsayılan tasarımı döner.
    /// Eksik alanlar varsayılan değerleriyle doldurulur.
    /// </summary>
    public static EtiketTasarimi Coz(string? design)
    {
        // Null, empty or whitespace-only input gives the default template.
        if (string.IsNullOrWhiteSpace(design))
            return Varsayilan();
        try
        {
            // Kök bir nesne olmalı; dolu bir "tip" değeri ve bir "elemanlar" dizisi içermeli.
            if (JsonNode.Parse(design) is not JsonObject ham
                || ham["tip"] is not JsonValue hamTip
                || !hamTip.TryGetValue<string>(out var tipText)
                || tipText.Length == 0
                || ham["elemanlar"] is not JsonArray)
                return Varsayilan();
            // The same text is parsed again into the typed model; the node from the first parse
            // stays in use only to see which keys were present.
            if (JsonSerializer.Deserialize<EtiketTasarimi>(design, Json) is not { } tasarim)
                return Varsayilan();
            // A missing or zero width becomes 70 and height 36; e.g. {"tip":"2li","elemanlar":[]}
            // comes out 70×36 with A4 page fields, not the 2li suggested 105×48.
            if (tasarim.GenislikMm == 0 || !ham.ContainsKey("genislikMm"))
                tasarim.GenislikMm = 70;
            if (tasarim.YukseklikMm == 0 || !ham.ContainsKey("yukseklikMm"))
                tasarim.YukseklikMm = 36;
            // Unlike width and height, an explicit 0 here is kept; only an absent key is reset.
            if (!ham.ContainsKey("kenarUstMm"))
                tasarim.KenarUstMm = 4.5;
            if (!ham.ContainsKey("cerceve"))
                tasarim.Cerceve = true;
            if (!ham.ContainsKey("yazici"))
                tasarim.Yazici = EtiketSabitleri.YaziciLazer;
            // Sayfa alanları eksikse A4 varsayılanı uygulanır.
            if (!ham.ContainsKey("sayfaTipi"))
                tasarim.SayfaTipi = EtiketSabitleri.SayfaA4;
            if (!ham.ContainsKey("sayfaGenislikMm"))
                tasarim.SayfaGenislikMm = EtiketSabitleri.SayfaGenislik;
            if (!ham.ContainsKey("sayfaYukseklikMm"))
                tasarim.SayfaYukseklikMm = EtiketSabitleri.SayfaYukseklik;
            return tasarim;
        }
        catch (JsonException) { return Varsayilan(); }
    }

    /// <summary>
    /// Shared across threads, hence the Interlocked increment.
    /// </summary>
    private static int _idSayac;

    public static string YeniElemanId()
    {
        // The counter tells apart ids made in the same millisecond; e.g. a time of 71 ms and
        // counter 5 give "e" + "1z" + "5" = "e1z5".
        var n = Interlocked.Increment(ref _idSayac);
        return "e" + Taban36(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) + n.ToString(CultureInfo.InvariantCulture);
    }

    private static string Taban36(long v)
    {
        // Repeated division by 36 prepends each remainder's digit; e.g. 71 gives remainder 35
        // ("z") and then 1, so "1z". A negative value produces an empty string.
        if (v == 0) return "0";
        var s = new System.Text.StringBuilder();
        while (v > 0)
        {
            s.Insert(0, "0123456789abcdefghijklmnopqrstuvwxyz"[(int)(v % 36)]);
            v /= 36;
        }
        return s.ToString();
    }

    /// <summary>3'lü etiket taslağı (70×36).</summary>
    public static EtiketTasarimi Varsayilan() => new()
    {
        Tip = EtiketSabitleri.Tip3lu, GenislikMm = 70, YukseklikMm = 36, YatayBoslukMm = 0, DikeyBoslukMm = 0,
        KenarUstMm = 4.5, KenarSolMm = 0, Cerceve = true, KoseMm = 1.5, Yazici = EtiketSabitleri.YaziciLazer,
        SayfaTipi = EtiketSabitleri.SayfaA4, SayfaGenislikMm = EtiketSabitleri.SayfaGenislik, SayfaYukseklikMm = EtiketSabitleri.SayfaYukseklik,
        Elemanlar =
        [
            new AlanElemani { Id = YeniElemanId(), Alan = "urunAdi", X = 2, Y = 1.5, W = 66, H = 7, FontPt = 10, Kalin = true, Hiza = "sol", Renk = "#0f172a" },
            new CizgiElemani { Id = YeniElemanId(), X = 2, Y = 9, W = 66, H = 0.4, Renk = "#16a34a" },
            new FiyatElemani { Id = YeniElemanId(), X = 2, Y = 11, W = 34, H = 13, FontPt = 22, KurusGoster = true, Simge = "₺", SimgeOnde = false, Kalin = true, Renk = "#0f172a", Hiza = "sol" },
            new AlanElemani { Id = YeniElemanId(), Alan = "birim", OnEk = "Birim: ", X = 2, Y = 24.5, W = 26, H = 4, FontPt = 6.5, Hiza = "sol", Renk = "#475569" },
            new AlanElemani { Id = YeniElemanId(), Alan = "kdvOran", OnEk = "KDV dahil %", X = 2, Y = 28.5, W = 26, H = 4, FontPt = 6.5, Hiza = "sol", Renk = "#475569" },
            new BarkodElemani { Id = YeniElemanId(), Format = "EAN13", Kaynak = "barkod", MetinGoster = true, X = 37, Y = 11, W = 31, H = 14 },
            new AlanElemani { Id = YeniElemanId(), Alan = "urunKodu", OnEk = "Kod: ", X = 37, Y = 26, W = 31, H = 4, FontPt = 6.5, Hiza = "sol", Renk = "#475569" },
            new AlanElemani { Id = YeniElemanId(), Alan = "tarih", X = 37, Y = 30.5, W = 31, H = 4, FontPt = 6, Hiza = "sag", Renk = "#94a3b8" },
            new AlanElemani { Id = YeniElemanId(), Alan = "firma", X = 2, Y = 32.5, W = 33, H = 3, FontPt = 5.5, Hiza = "sol", Renk = "#94a3b8" },
        ],
    };

    /// <summary>
    /// Short description line, e.g. "3'lü Etiket · 70×36 mm · A4 sayfa"; the barcode printer
    /// replaces the page part and liste has its own fixed text.
    /// </summary>
    public string Kunye()
    {
        if (Tip == EtiketSabitleri.TipListe) return "Tablo döküm (liste)";
        var tip = EtiketSabitleri.TipAdi(Tip);
        var etiket = $"{Sayi(GenislikMm)}×{Sayi(YukseklikMm)} mm";
        if (Yazici == EtiketSabitleri.YaziciBarkod) return $"{tip} · {etiket} · barkod yazıcı (tek tek)";
        var sayfa = SayfaTipi == EtiketSabitleri.SayfaOzel ? $"{Sayi(SayfaGenislikMm)}×{Sayi(SayfaYukseklikMm)} mm" : SayfaTipi;
        return $"{tip} · {etiket} · {sayfa} sayfa";
    }

    /// <summary>
    /// Shortest round-trip form with a dot decimal whatever the UI culture, e.g. 52.5 stays "52.5"
    /// rather than "52,5".
    /// </summary>
    internal static string Sayi(double v) => v.ToString("R", CultureInfo.InvariantCulture);
}

/// <summary>
/// Tasarım düzlemindeki öğe; <see cref="Tur"/> şema alanı, <see cref="EtiketElemaniDonusturucu"/> hangi
/// somut türe okuyacağını buradan arıyor.
/// </summary>
public abstract class EtiketElemani
{
    /// <summary>
    /// Tur is fixed by the subclass constructor and has no setter, so the serializer writes it but
    /// the converter, not this property, decides the type when reading.
    /// </summary>
    protected EtiketElemani(string tur) => Tur = tur;
    /// <summary>Yazıldığı türün <c>"tur"</c> değeri (tanınmayan öğeler <see cref="BilinmeyenEleman"/>'a düşer).</summary>
    [JsonPropertyName("tur")][JsonPropertyOrder(-1)] public string Tur { get; }
    /// <summary>
    /// Orders -2 and -1 write id first and tur second, ahead of all other properties at the default
    /// order 0.
    /// </summary>
    [JsonPropertyName("id")][JsonPropertyOrder(-2)] public string Id { get; set; } = "";
    /// <summary>
    /// Position and size in mm inside the label; drags and nudges change these directly.
    /// </summary>
    [JsonPropertyName("x")] public double X { get; set; }
    [JsonPropertyName("y")] public double Y { get; set; }
    [JsonPropertyName("w")] public double W { get; set; }
    [JsonPropertyName("h")] public double H { get; set; }

    /// <summary>Öğenin kendi alanlarında olmayan (gelecekteki bir sürümün yazdığı) alanlar.</summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ekstra { get; set; }
}
