/*
 * Models a printable document layout as a tree of page settings, three named bands of positioned
 * elements and a line-item table, and converts it to and from JSON. Coz is the entry point for
 * stored text. It checks the outer shape, strips top-level nulls and deserializes through the
 * shared Json options, then patches in bands and columns from Varsayilan. On a parse failure it
 * falls back to the whole default layout. Elements are polymorphic on their "tur" key, resolved by
 * EvrakElemaniDonusturucu, and every model class keeps unmatched keys in an Ekstra dictionary that
 * Yaz writes out again. Ids for new elements and columns come from one shared static counter, so
 * every Varsayilan call hands out fresh ids.
 */
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace NorsaVio.Uygulama.Evrak;

/// <summary>
/// Bir evrak tasarımı — JSON olarak saklanır; anahtar adları olduğu gibi korunur.
/// <para>
/// Bilinmeyen alan ve tip SAKLANIR (EvrakElemani.Ekstra, EvrakBilinmeyenEleman.Ham);
/// okuyup kaydetmek onu silmez.
/// </para>
/// </summary>
public sealed class EvrakTasarimi
{
    /// <summary>Ortak serileştirme ayarları: adlar olduğu gibi yazılır, sayılar metinden de
    /// okunur, elemanlar "tur" alanına göre dönüştürücüyle ayrışır.</summary>
    public static readonly JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = null,
        WriteIndented = false,
        NumberHandling = JsonNumberHandling.AllowReadingFromString,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        Converters = { new EvrakElemaniDonusturucu() },
    };

    /// <summary>Tanınmayan üst düzey alanlar — okunup kaydedilen belge onları sessizce
    /// silmesin diye saklanır.</summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ekstra { get; set; }

    /// <summary>
    /// Coz always overwrites this with its tip argument, so a stored "evrak" value is never kept
    /// and this default only matters for objects built in code.
    /// </summary>
    [JsonPropertyName("evrak")]
    public string Evrak { get; set; } = "invoice";

    /// <summary>
    /// Coz narrows this to exactly "A5" or "A4": any other text, including "a5" or an unknown size,
    /// is read back as "A4".
    /// </summary>
    [JsonPropertyName("sayfaTipi")]
    public string SayfaTipi { get; set; } = "A4";

    /// <summary>
    /// All four margins default to 10 mm, the same values Varsayilan sets; a key absent from stored
    /// JSON keeps this initializer because the deserializer only assigns keys it finds.
    /// </summary>
    [JsonPropertyName("kenarUstMm")]
    public double KenarUstMm { get; set; } = 10;

    [JsonPropertyName("kenarAltMm")]
    public double KenarAltMm { get; set; } = 10;

    [JsonPropertyName("kenarSolMm")]
    public double KenarSolMm { get; set; } = 10;

    [JsonPropertyName("kenarSagMm")]
    public double KenarSagMm { get; set; } = 10;

    /// <summary>
    /// In stored JSON Coz requires "bantlar" to be an object before deserializing; a band missing
    /// inside it is refilled from Varsayilan rather than left as an empty EvrakBandi.
    /// </summary>
    [JsonPropertyName("bantlar")]
    public EvrakBantlari Bantlar { get; set; } = new();

    /// <summary>
    /// "tablo" must likewise be an object; only its "kolonlar" list is refilled from the default
    /// when absent, while other missing table settings take the EvrakTablosu initializers.
    /// </summary>
    [JsonPropertyName("tablo")]
    public EvrakTablosu Tablo { get; set; } = new();

    /// <summary>Tasarımı JSON'a yazar.</summary>
    public string Yaz() => JsonSerializer.Serialize(this, Json);

    /// <summary>Sayfa boyutu, mm — geçerli tip için (dönüşüm EvrakSabitleri'nde).</summary>
    [JsonIgnore]
    public (double G, double Y) Sayfa => EvrakSabitleri.SayfaBoyutu(SayfaTipi);

    /// <summary>Yazdırılabilir genişlik/yükseklik, mm — sayfadan kenarlar düşülmüş.</summary>
    [JsonIgnore]
    public double IcerikGenisligi => Sayfa.G - KenarSolMm - KenarSagMm;

    /// <summary>
    /// For a page that SayfaBoyutu reports as 210 mm wide, the default 10 mm side margins give an
    /// IcerikGenisligi of 190 mm, the width the default divider lines span.
    /// </summary>
    [JsonIgnore]
    public double IcerikYuksekligi => Sayfa.Y - KenarUstMm - KenarAltMm;

    /// <summary>Bant adından (baslik | toplam | dipnot); bilinmiyorsa null.</summary>
    public EvrakBandi? Bant(string ad) => ad switch
    {
        "baslik" => Bantlar.Baslik,
        "toplam" => Bantlar.Toplam,
        "dipnot" => Bantlar.Dipnot,
        _ => null,
    };

    /// <summary>
    /// Bir tasarım JSON'unu çözer; boş veya geçersizse geçerli tipin varsayılan
    /// düzenine döner. Eksik bantlar ve kolonlar varsayılandan tamamlanır.
    /// </summary>
    public static EvrakTasarimi Coz(string tip, string? design)
    {
        // Null, empty or whitespace-only input counts as no saved design.
        if (string.IsNullOrWhiteSpace(design))
        {
            return Varsayilan(tip);
        }

        try
        {
            // Parse throws JsonException on malformed text; a valid JSON array, string or number
            // is not a JsonObject, so ham becomes null.
            JsonObject? ham = JsonNode.Parse(design) as JsonObject;
            // The outer value, "bantlar" and "tablo" must all be objects; if either child is
            // missing, null or another kind, the stored design is dropped entirely rather than
            // patched.
            if (ham is not JsonObject nesne || nesne["bantlar"] is not JsonObject bantlarNesne ||
                nesne["tablo"] is not JsonObject tabloNesne)
            {
                return Varsayilan(tip);
            }

            // JSON `null` değerli alanlar atılır; okuyucu böylece modelin kendi
            // varsayılanını korur.
            NulleriAt(nesne);
            // Only these three levels are cleaned; a null inside an element or column still
            // reaches the deserializer, and for a number property that throws JsonException, which
            // the catch below turns into the default layout.
            NulleriAt(bantlarNesne);
            NulleriAt(tabloNesne);
            // Deserializing the cleaned node tree rather than the original text lets the removed
            // keys fall back to property initializers.
            EvrakTasarimi? d = ham.Deserialize<EvrakTasarimi>(Json);
            if (d is null)
            {
                return Varsayilan(tip);
            }

            // The default is built even when nothing is missing, so each successful call also
            // consumes ids from the shared counter.
            EvrakTasarimi v = Varsayilan(tip);
            d.Evrak = tip;
            d.SayfaTipi = d.SayfaTipi is "A5" ? "A5" : "A4";
            // Presence is checked on the cleaned node, so "baslik": null was removed above and is
            // replaced here by the default band, whereas a band with an empty "elemanlar" list is
            // kept as it is.
            if (!bantlarNesne.ContainsKey("baslik")) { d.Bantlar.Baslik = v.Bantlar.Baslik; }
            if (!bantlarNesne.ContainsKey("toplam")) { d.Bantlar.Toplam = v.Bantlar.Toplam; }
            if (!bantlarNesne.ContainsKey("dipnot")) { d.Bantlar.Dipnot = v.Bantlar.Dipnot; }
            // Same rule for columns: a missing or null "kolonlar" restores the eight default
            // columns, while an empty array keeps the table without columns.
            if (!tabloNesne.ContainsKey("kolonlar")) { d.Tablo.Kolonlar = v.Tablo.Kolonlar; }
            return d;
        }
        catch (JsonException)
        {
            // Malformed JSON and the JsonException the element converter throws for a non-object
            // element both end here, discarding the whole stored design.
            return Varsayilan(tip);
        }
        catch (InvalidOperationException)
        {
            // InvalidOperationException from parsing or deserializing is mapped to the default
            // layout in the same way.
            return Varsayilan(tip);
        }
    }

    /// <summary>Değeri JSON <c>null</c> olan anahtarları siler. Düzeyler: üst, bantlar, tablo.</summary>
    private static void NulleriAt(JsonObject o)
    {
        // Keys are copied to a list first because the object cannot be changed while it is being
        // enumerated; a JSON null shows up as a null node value.
        foreach (string? anahtar in o.Where(p => p.Value is null).Select(p => p.Key).ToList())
        {
            o.Remove(anahtar);
        }
    }

    /// <summary>Yeni eleman id'si — zaman (taban 36) + artan sayaç.</summary>
    public static string YeniElemanId()
    {
        // Interlocked keeps the shared counter consistent when ids are made on several threads;
        // the counter starts at zero, so the first id ends in 1.
        int sira = Interlocked.Increment(ref _idSayac);
        // Example: at 71 ms after the Unix epoch with counter value 3 the id is "v1z3", since 71
        // is 1·36+35; the counter is appended in decimal with no separator.
        return "v" + Taban36(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) + sira.ToString(CultureInfo.InvariantCulture);
    }

    private static int _idSayac;

    /// <summary>
    /// Converts a non-negative value by repeated division by 36, prepending each remainder's digit
    /// so the most significant digit ends up first.
    /// </summary>
    private static string Taban36(long v)
    {
        // Zero needs its own case because the loop below would not run and the result would be an
        // empty string.
        if (v == 0) { return "0"; }
        StringBuilder sb = new();
        for (; v > 0; v /= 36)
        {
            sb.Insert(0, "0123456789abcdefghijklmnopqrstuvwxyz"[(int)(v % 36)]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Builds a data-bound field element with a fresh id; unless overridden it is left-aligned,
    /// regular, dark text with no prefix or suffix.
    /// </summary>
    private static EvrakAlanElemani Alan(string alan, double x, double y, double w, double h, double fontPt,
        bool kalin = false, bool italik = false, string hiza = "sol", string renk = "#0f172a",
        string onEk = "", string sonEk = "")
    {
        return new EvrakAlanElemani
        {
            Id = YeniElemanId(), Alan = alan, OnEk = onEk, SonEk = sonEk,
            X = x, Y = y, W = w, H = h, FontPt = fontPt, Kalin = kalin, Italik = italik, Hiza = hiza, Renk = renk,
        };
    }

    /// <summary>
    /// Same as Alan but for fixed literal text, with no field binding and no prefix or suffix.
    /// </summary>
    private static EvrakMetinElemani Metin(string metin, double x, double y, double w, double h, double fontPt,
        bool kalin = false, bool italik = false, string hiza = "sol", string renk = "#0f172a")
    {
        return new EvrakMetinElemani { Id = YeniElemanId(), Metin = metin, X = x, Y = y, W = w, H = h, FontPt = fontPt, Kalin = kalin, Italik = italik, Hiza = hiza, Renk = renk };
    }

    /// <summary>
    /// Each column also gets a fresh id from the shared counter; alignment defaults to "sol".
    /// </summary>
    private static EvrakKolonu Kolon(string alan, string baslik, double genislik, string hiza = "sol")
    {
        return new EvrakKolonu { Id = YeniElemanId(), Alan = alan, Baslik = baslik, GenislikMm = genislik, Hiza = hiza };
    }

    // --- Varsayılan üretici ---
    private const string Koyu = "#0f172a";
    private const string Yesil = "#16a34a";
    private const string Gri = "#94a3b8";
    private const string Ikincil = "#475569";
    private const string Soluk = "#64748b";

    /// <summary>
    /// Element Y values stay within the height given to their band below; "invoice", "offer" and
    /// "despatch" get special cases, and any other tip gets the shared base layout.
    /// </summary>
    public static EvrakTasarimi Varsayilan(string tip)
    {
        // Only offers label the due-date field as validity; every other tip, including unknown
        // ones, uses "Vade: ".
        string vadeEk = tip == "offer" ? "Geçerlilik: " : "Vade: ";

        // Belge adı/No/Tarih/Vade sayfa sağında (110-190mm), cari kutusu solda.
        var baslik = new List<EvrakElemani>
        {
            Alan("firmaAdi", 0, 1, 95, 8, 14, kalin: true, renk: Koyu),
            Metin("Tel/Vergi bilgileri mağaza kartından gelir", 0, 9, 95, 4, 6.5, italik: true, renk: Gri),
            Alan("belgeAdi", 110, 0, 80, 9, 17, kalin: true, hiza: "sag", renk: Yesil),
            Alan("belgeNo", 110, 10, 80, 5, 9, kalin: true, hiza: "sag", renk: Koyu, onEk: "Belge No: "),
            Alan("tarih", 110, 15.5, 80, 5, 8, hiza: "sag", renk: Koyu, onEk: "Tarih: "),
            Alan("vade", 110, 20.5, 80, 5, 8, hiza: "sag", renk: Koyu, onEk: vadeEk),
            new EvrakKutuElemani { Id = YeniElemanId(), X = 0, Y = 16, W = 100, H = 26, KalinlikMm = 0.3, Renk = "#cbd5e1", Dolgu = "#f8fafc", KoseMm = 1.5 },
            Metin("SAYIN", 3, 18, 40, 4, 6.5, kalin: true, renk: Gri),
            Alan("cariUnvan", 3, 22, 94, 5.5, 10, kalin: true, renk: Koyu),
            Alan("cariAdres", 3, 27.5, 94, 5, 7, renk: Ikincil),
            Alan("cariVkn", 3, 32.5, 45, 4.5, 7, renk: Ikincil, onEk: "VKN/TC: "),
            Alan("cariVergiDairesi", 50, 32.5, 47, 4.5, 7, renk: Ikincil, onEk: "V.D.: "),
            Alan("cariTel", 3, 37, 94, 4.5, 7, renk: Ikincil, onEk: "Tel: "),
            new EvrakCizgiElemani { Id = YeniElemanId(), X = 0, Y = 44.5, W = 190, H = 0.6, Renk = Yesil },
        };
        // Delivery notes add plate and driver lines in the right column under the due date, ending
        // at 31 + 4.5 = 35.5 mm, still inside the 47 mm header band.
        if (tip == "despatch")
        {
            baslik.Add(Alan("plaka", 110, 26, 80, 4.5, 7.5, hiza: "sag", renk: Koyu, onEk: "Plaka: "));
            baslik.Add(Alan("sofor", 110, 31, 80, 4.5, 7.5, hiza: "sag", renk: Koyu, onEk: "Şoför: "));
        }

        // The left side holds the amount in words and the note; each right-side caption is paired
        // with a value at x 157 and 33 mm wide, so values end at 190 mm.
        var toplam = new List<EvrakElemani>
        {
            Alan("genelToplamYaziyla", 0, 2, 105, 5, 7.5, italik: true, renk: Ikincil, onEk: "Yalnız: "),
            Alan("belgeNotu", 0, 8, 105, 14, 7, renk: Soluk),
            Metin("Ara Toplam", 120, 1, 35, 5, 8, hiza: "sag", renk: Soluk), Alan("araToplam", 157, 1, 33, 5, 8, hiza: "sag", renk: Koyu),
            Metin("İskonto", 120, 6.5, 35, 5, 8, hiza: "sag", renk: Soluk), Alan("iskonto", 157, 6.5, 33, 5, 8, hiza: "sag", renk: Koyu),
            Metin("KDV", 120, 12, 35, 5, 8, hiza: "sag", renk: Soluk), Alan("kdv", 157, 12, 33, 5, 8, hiza: "sag", renk: Koyu),
            new EvrakCizgiElemani { Id = YeniElemanId(), X = 120, Y = 18, W = 70, H = 0.4, Renk = Yesil },
            Metin("GENEL TOPLAM", 110, 19.5, 45, 6, 9.5, kalin: true, hiza: "sag", renk: Koyu),
            Alan("genelToplam", 157, 19.5, 33, 6, 11, kalin: true, hiza: "sag", renk: Yesil),
        };
        // These rows end at 31 + 4.5 = 35.5 mm, which is why the invoice total band is 37 mm while
        // other types stop at 19.5 + 6 = 25.5 mm and use 27 mm.
        if (tip == "invoice")
        {
            // Ödenen/Kalan yalnız faturada.
            toplam.Add(Metin("Ödenen", 120, 26.5, 35, 4.5, 7.5, hiza: "sag", renk: Soluk));
            toplam.Add(Alan("odenen", 157, 26.5, 33, 4.5, 7.5, hiza: "sag", renk: Koyu));
            toplam.Add(Metin("Kalan", 120, 31, 35, 4.5, 7.5, hiza: "sag", renk: Soluk));
            toplam.Add(Alan("kalan", 157, 31, 33, 4.5, 7.5, kalin: true, hiza: "sag", renk: Koyu));
        }

        // The header band is 47 mm because the divider at 44.5 mm, 0.6 mm thick, ends at 45.1 mm.
        var d = new EvrakTasarimi
        {
            Evrak = tip,
            SayfaTipi = "A4",
            KenarUstMm = 10,
            KenarAltMm = 10,
            KenarSolMm = 10,
            KenarSagMm = 10,
            Bantlar = new EvrakBantlari
            {
                Baslik = new EvrakBandi { YukMm = 47, Elemanlar = baslik },
                Toplam = new EvrakBandi { YukMm = tip == "invoice" ? 37 : 27, Elemanlar = toplam },
                Dipnot = new EvrakBandi
                {
                    YukMm = 10,
                    Elemanlar = new List<EvrakElemani>
                    {
                        new EvrakCizgiElemani { Id = YeniElemanId(), X = 0, Y = 1, W = 190, H = 0.2, Renk = "#e2e8f0" },
                        Alan("sayfa", 160, 3, 30, 4, 6.5, hiza: "sag", renk: Gri),
                        Alan("firmaAdi", 0, 3, 120, 4, 6.5, renk: Gri, sonEk: " — bu belge elektronik ortamda oluşturulmuştur."),
                    },
                },
            },
            Tablo = new EvrakTablosu
            {
                Kolonlar = new List<EvrakKolonu>
                {
                Kolon("sira", "#", 8, "orta"),
                Kolon("kod", "Kod", 22),
                Kolon("ad", "Ürün / Açıklama", 61),
                Kolon("miktar", "Miktar", 15, "sag"),
                Kolon("birim", "Birim", 12, "orta"),
                Kolon("birimFiyat", "B.Fiyat", 22, "sag"),
                Kolon("kdvOran", "KDV %", 12, "sag"),
                Kolon("tutar", "Tutar", 26, "sag"),
                },
                BaslikYukMm = 7,
                SatirYukMm = 6,
                BaslikFontPt = 7.5,
                SatirFontPt = 7.5,
                Izgara = true,
                BaslikArkaplan = "#f1f5f9",
            },
        };
        // The eight default columns sum to 8+22+61+15+12+22+12+26 = 178 mm, so KolonToplami starts
        // 12 mm below the 190 mm the band lines span.
        return d;
    }

    /// <summary>Sayı biçimi — kültürden bağımsız (ondalık ayırıcı her zaman nokta).</summary>
    public static string Sayi(double v) => v.ToString("R", CultureInfo.InvariantCulture);
}

/// <summary>
/// Bant maps the names "baslik", "toplam" and "dipnot" to these three properties and returns null
/// for any other name.
/// </summary>
public sealed class EvrakBantlari
{
    /// <summary>Bkz. EvrakTasarimi.Ekstra.</summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ekstra { get; set; }

    [JsonPropertyName("baslik")]
    public EvrakBandi Baslik { get; set; } = new();

    [JsonPropertyName("toplam")]
    public EvrakBandi Toplam { get; set; } = new();

    [JsonPropertyName("dipnot")]
    public EvrakBandi Dipnot { get; set; } = new();
}

/// <summary>
/// A band is a height plus its positioned elements; each entry of Elemanlar is read and written
/// through EvrakElemaniDonusturucu.
/// </summary>
public sealed class EvrakBandi
{
    /// <summary>Bkz. EvrakTasarimi.Ekstra.</summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ekstra { get; set; }

    [JsonPropertyName("yukMm")]
    public double YukMm { get; set; } = 10;

    [JsonPropertyName("elemanlar")]
    public List<EvrakElemani> Elemanlar { get; set; } = new();
}

/// <summary>
/// Sizes here are in millimetres except the two font sizes, which are in points.
/// </summary>
public sealed class EvrakTablosu
{
    /// <summary>Bkz. EvrakTasarimi.Ekstra.</summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ekstra { get; set; }

    /// <summary>
    /// KolonToplami sums GenislikMm over this list and gives 0 when it is empty.
    /// </summary>
    [JsonPropertyName("kolonlar")]
    public List<EvrakKolonu> Kolonlar { get; set; } = new();

    [JsonPropertyName("baslikYukMm")]
    public double BaslikYukMm { get; set; } = 7;

    [JsonPropertyName("satirYukMm")]
    public double SatirYukMm { get; set; } = 6;

    [JsonPropertyName("baslikFontPt")]
    public double BaslikFontPt { get; set; } = 7.5;

    [JsonPropertyName("satirFontPt")]
    public double SatirFontPt { get; set; } = 7.5;

    [JsonPropertyName("izgara")]
    public bool Izgara { get; set; } = true;

    [JsonPropertyName("baslikArkaplan")]
    public string BaslikArkaplan { get; set; } = "#f1f5f9";

    /// <summary>Kolon genişlikleri toplamı, mm.</summary>
    [JsonIgnore]
    public double KolonToplami => Kolonlar.Sum(k => k.GenislikMm);
}

/// <summary>
/// Columns have their own Ekstra, so unknown column keys survive a Coz and Yaz round trip.
/// </summary>
public sealed class EvrakKolonu
{
    /// <summary>Bkz. EvrakTasarimi.Ekstra.</summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ekstra { get; set; }

    [JsonPropertyName("id")]
    public string Id { get; set; } = "";

    /// <summary>Kalemlerden okunacak alan: sira, kod, ad, miktar, birim, birimFiyat, kdvOran, tutar.</summary>
    [JsonPropertyName("alan")]
    public string Alan { get; set; } = "ad";

    /// <summary>Sütun üstü yazısı.</summary>
    [JsonPropertyName("baslik")]
    public string Baslik { get; set; } = "";

    [JsonPropertyName("genislikMm")]
    public double GenislikMm { get; set; } = 20;

    [JsonPropertyName("hiza")]
    public string Hiza { get; set; } = "sol";
}

/// <summary>Bir bant üzerinde duran eleman — "tur" alanıyla ayırt edilir.</summary>
public abstract class EvrakElemani
{
    /// <summary>Bkz. EvrakTasarimi.Ekstra.</summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ekstra { get; set; }

    /// <summary>
    /// JsonPropertyOrder -2 and -1 put "id" and then "tur" ahead of the geometry and style keys in
    /// written JSON.
    /// </summary>
    [JsonPropertyName("id")]
    [JsonPropertyOrder(-2)]
    public string Id { get; set; } = "";

    /// <summary>alan | metin | kutu | cizgi — okuyucu buna göre ayrışır.</summary>
    [JsonPropertyName("tur")]
    [JsonPropertyOrder(-1)]
    public string Tur { get; }

    /// <summary>
    /// Each concrete subclass passes its fixed discriminator here; Tur has no setter, so the
    /// subclass, not the JSON, decides the written "tur" value.
    /// </summary>
    protected EvrakElemani(string tur) => Tur = tur;

    [JsonPropertyName("x")]
    public double X { get; set; }

    [JsonPropertyName("y")]
    public double Y { get; set; }

    [JsonPropertyName("w")]
    public double W { get; set; }

    [JsonPropertyName("h")]
    public double H { get; set; }
}

/// <summary>Metin taşıyan elemanların (alan, metin) ortak alanları — yazı tipi varsayılanı 8 pt.</summary>
public abstract class EvrakMetinliEleman : EvrakElemani
{
    /// <summary>
    /// FontPt defaults to 8 pt when a stored text element omits it, while Varsayilan always passes
    /// an explicit size.
    /// </summary>
    protected EvrakMetinliEleman(string tur) : base(tur) { }

    [JsonPropertyName("fontPt")]
    public double FontPt { get; set; } = 8;

    [JsonPropertyName("kalin")]
    public bool Kalin { get; set; }

    [JsonPropertyName("italik")]
    public bool Italik { get; set; }

    [JsonPropertyName("hiza")]
    public string Hiza { get; set; } = "sol";

    [JsonPropertyName("renk")]
    public string Renk { get; set; } = "#0f172a";
}

/// <summary>Belge verisine bağlı alan — ön/son ek ile yazılır.</summary>
public sealed class EvrakAlanElemani : EvrakMetinliEleman
{
    /// <summary>
    /// Written with "tur" "alan"; OnEk and SonEk default to empty strings when a stored element
    /// omits them.
    /// </summary>
    public EvrakAlanElemani() : base("alan") { }

    [JsonPropertyName("alan")]
    public string Alan { get; set; } = "firmaAdi";

    [JsonPropertyName("onEk")]
    public string OnEk { get; set; } = "";

    [JsonPropertyName("sonEk")]
    public string SonEk { get; set; } = "";
}

public sealed class EvrakMetinElemani : EvrakMetinliEleman
{
    public EvrakMetinElemani() : base("metin") { }

    [JsonPropertyName("metin")]
    public string Metin { get; set; } = "";
}

public sealed class EvrakKutuElemani : EvrakElemani
{
    public EvrakKutuElemani() : base("kutu") { }

    [JsonPropertyName("kalinlikMm")]
    public double KalinlikMm { get; set; } = 0.3;

    [JsonPropertyName("renk")]
    public string Renk { get; set; } = "#94a3b8";

    [JsonPropertyName("dolgu")]
    public string Dolgu { get; set; } = "";

    /// <summary>Köşe yuvarlama, mm (0 = düz köşe).</summary>
    [JsonPropertyName("koseMm")]
    public double KoseMm { get; set; }
}

public sealed class EvrakCizgiElemani : EvrakElemani
{
    public EvrakCizgiElemani() : base("cizgi")
    {
    }

    [JsonPropertyName("renk")]
    public string Renk { get; set; } = "#0f172a";
}

/// <summary>Okuyucunun bilmediği bir eleman tipini KAYBETMEDEN taşır: ham JsonElement
/// olarak tutulur ve Write'ta olduğu gibi geri yazılır.</summary>
public sealed partial class EvrakBilinmeyenEleman : EvrakElemani
{
    /// <summary>Kaydederken olduğu gibi geri yazılır.</summary>
    [JsonIgnore]
    public JsonElement Ham { get; }

    /// <summary>
    /// Keeps the raw element as Ham and copies only id and the four geometry values, so it carries
    /// Id, X, Y, W and H like the known element types.
    /// </summary>
    public static EvrakBilinmeyenEleman Oku(JsonElement ham)
    {
        EvrakBilinmeyenEleman e = new(ham);
        // An id that is missing or not a JSON string leaves Id as the empty default.
        if (ham.TryGetProperty("id", out JsonElement id) && id.ValueKind == JsonValueKind.String)
        {
            e.Id = id.GetString() ?? "";
        }
        e.X = Sayi(ham, "x");
        e.Y = Sayi(ham, "y");
        e.W = Sayi(ham, "w");
        e.H = Sayi(ham, "h");
        return e;
    }

    /// <summary>
    /// No string-to-number reading happens here, unlike for typed elements under the shared
    /// options: "x": "5" or a missing key gives 0.
    /// </summary>
    private static double Sayi(JsonElement ham, string ad)
    {
        return ham.TryGetProperty(ad, out JsonElement p) && p.ValueKind == JsonValueKind.Number && p.TryGetDouble(out double sayi)
            ? sayi : 0d;
    }
}

/// <summary>Elemanları "tur" alanına göre ilgili tipe okur; tanınmayan tip
/// EvrakBilinmeyenEleman olarak saklanır.</summary>
public sealed class EvrakElemaniDonusturucu : JsonConverter<EvrakElemani>
{
    /// <summary>
    /// Buffers the whole element into a JsonDocument so "tur" can be read wherever it appears in
    /// the object before the concrete type is chosen.
    /// </summary>
    public override EvrakElemani? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        using JsonDocument belge = JsonDocument.ParseValue(ref reader);
        JsonElement k = belge.RootElement;
        // A non-object element throws; inside Coz that makes the whole design fall back to the
        // default layout.
        if (k.ValueKind != JsonValueKind.Object)
        {
            throw new JsonException("Evrak öğesi nesne olmalı.");
        }

        // A missing or non-string "tur" goes to the unknown branch, the same as an unrecognised
        // value such as "resim".
        string? tur = k.TryGetProperty("tur", out JsonElement turEl) && turEl.ValueKind == JsonValueKind.String
            ? turEl.GetString() : null;

        // Deserializing to the concrete types does not re-enter this converter, because a
        // JsonConverter<EvrakElemani> only matches the exact base type.
        EvrakElemani? sonuc = tur switch
        {
            "alan" => k.Deserialize<EvrakAlanElemani>(options),
            "metin" => k.Deserialize<EvrakMetinElemani>(options),
            "kutu" => k.Deserialize<EvrakKutuElemani>(options),
            "cizgi" => k.Deserialize<EvrakCizgiElemani>(options),
            _ => EvrakBilinmeyenEleman.Oku(k),
        };
        // "tur" eleman türünün kendi alanı — ekstra sözlüğünde tekrar taşınırsa
        // kaydedilince aynı değer iki kez yazılırdı.
        sonuc?.Ekstra?.Remove("tur");
        return sonuc;
    }

    public override void Write(Utf8JsonWriter writer, EvrakElemani value, JsonSerializerOptions options)
    {
        ArgumentNullException.ThrowIfNull(writer);
        ArgumentNullException.ThrowIfNull(value);
        // Unknown elements are written from Ham, so their Id and geometry properties are not
        // serialized from the object.
        if (value is EvrakBilinmeyenEleman bilinmeyen)
        {
            bilinmeyen.Ham.WriteTo(writer);
            return;
        }

        // Serializing with the runtime type writes the subclass's own properties and, as in Read,
        // does not loop back into this converter.
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}
