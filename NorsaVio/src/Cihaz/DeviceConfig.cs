/*
 * Loads and saves a flat set of device, connection and display settings as string rows in a local
 * store, each key carrying a common prefix. Loading keeps only the prefixed rows, strips the
 * prefix, and sets every public read-write property by name through reflection, converting with
 * the invariant culture; saving walks the same property list the other way. When no prefixed row
 * exists, it tries an older SQLite file's key-value table and then an older JSON file beside the
 * executable, writes whichever succeeds back into the store, and otherwise returns defaults.
 * Property names are the storage keys, so renaming a property leaves its stored value unread.
 */
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using System.Text.Json.Serialization;
using NorsaVio.Uygulama.Depo;
using depo = NorsaVio.Uygulama.Depo;

namespace NorsaVio.Cihaz;

public sealed class DeviceConfig
{
    /// <summary>
    /// Matched case-insensitively on load, so "CIHAZ.Port" and "cihaz.Port" both reach Port.
    /// </summary>
    public const string Onek = "cihaz.";

    /// <summary>
    /// Passed only when reading the older JSON file.
    /// </summary>
    private static readonly JsonSerializerOptions Opt = new() { WriteIndented = true };

    /// <summary>Yerel ayar deposunun yolu.</summary>
    public static string DosyaYolu => depo.YerelDepo.VarsayilanYol;

    /// <summary>
    /// Older SQLite store under the roaming application data folder; opened only during the
    /// first-run move, never on later loads.
    /// </summary>
    public static string EskiKopruDeposu =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "SocketApp", "socketapp.db");

    /// <summary>
    /// Older JSON file next to the executable; it is renamed once it has been read.
    /// </summary>
    private static string EskiJsonYolu => Path.Combine(AppContext.BaseDirectory, "device-config.json");

    /// <summary>
    /// Ayarlar depodan okunur. Eksik satırlar varsayılan değerinde kalır; bozuk
    /// bir satır diğerlerini etkilemez. Depoda hiç ayar yoksa eski depolardan
    /// tek seferlik taşınır.
    /// </summary>
    public static DeviceConfig Yukle(depo.YerelDepo store) => Yukle(store, EskiKopruDeposu);

    /// <summary>
    /// Test edilebilirlik için eski köprü depo yolu enjekte edilebilir.
    /// Gerçek çağrı <see cref="EskiKopruDeposu"/>'nu geçirir (bkz. <see cref="Yukle(depo.YerelDepo)"/>).
    /// </summary>
    internal static DeviceConfig Yukle(depo.YerelDepo store, string eskiKopruDeposu)
    {
        ArgumentNullException.ThrowIfNull(store);

        // Two stored keys that differ only in letter case after the prefix map to the same
        // dictionary key, and ToDictionary throws on such a duplicate.
        var satirlar = store.AyarlariOku()
            .Where(kv => kv.Key.StartsWith(Onek, StringComparison.OrdinalIgnoreCase))
            .ToDictionary(kv => kv.Key[Onek.Length..], kv => kv.Value,
                StringComparer.OrdinalIgnoreCase);

        // Only a completely empty prefixed set triggers the move; a single stored row, even an
        // unparsable one, skips it, and every missing property keeps its default.
        if (satirlar.Count == 0)
        {
            // İlk çalıştırma: eski depolardan tek seferlik taşıma.
            // AppData altındaki SQLite ("ayar" tablosu)
            var eskiSqlite = EskiKopruDeposundanTasi(eskiKopruDeposu);
            // The moved values are written back so the next load finds rows and the move never
            // repeats; the SQLite source is preferred over the JSON one.
            if (eskiSqlite is not null) { eskiSqlite.Kaydet(store); return eskiSqlite; }

            // Daha eski: exe yanındaki device-config.json
            var eskiJson = EskiJsondanTasi();
            if (eskiJson is not null) { eskiJson.Kaydet(store); return eskiJson; }

            // Nothing is written here, so the move is attempted again on every load until
            // something is saved.
            return new DeviceConfig();
        }
        return Kur(satirlar);
    }

    /// <summary>
    /// Rows with no matching property name are ignored. Example: rows
    /// {"Port":"abc","TeraziBaud":"4800"} give TeraziBaud 4800, while "abc" throws FormatException,
    /// is logged, and Port stays 5189.
    /// </summary>
    private static DeviceConfig Kur(IReadOnlyDictionary<string, string> satirlar)
    {
        var c = new DeviceConfig();

        foreach (var p in Alanlar())
        {
            if (!satirlar.TryGetValue(p.Name, out var deger)) continue;
            // With the invariant culture, "9600" becomes an int and "True"/"False" become bools;
            // exceptions other than the three caught ones propagate to the caller.
            try { p.SetValue(c, Convert.ChangeType(deger, p.PropertyType,
                                System.Globalization.CultureInfo.InvariantCulture)); }
            catch (Exception ex) when (ex is FormatException or InvalidCastException
                                            or OverflowException)
            { HataKaydi.Yakala(ex); }   // tek bozuk satır, diğerleri akar
        }
        return c;
    }

    /// <summary>
    /// Every property is written, defaults included, so after one save the store always holds
    /// prefixed rows and no later load migrates again; a null string is stored as "".
    /// </summary>
    public void Kaydet(depo.YerelDepo store)
    {
        ArgumentNullException.ThrowIfNull(store);
        var satirlar = new Dictionary<string, string>();
        foreach (var p in Alanlar())
            satirlar[Onek + p.Name] = Convert.ToString(p.GetValue(this),
                System.Globalization.CultureInfo.InvariantCulture) ?? "";
        store.AyarlariYaz(satirlar);
    }

    /// <summary>
    /// Eski depodaki "ayar" tablosunu okur. Tablo yoksa
    /// (SqliteException: no such table) null. Yalnız tek seferlik taşımada
    /// kullanılır; her açılışta eski depoyu açmıyoruz.
    /// </summary>
    private static DeviceConfig? EskiKopruDeposundanTasi(string yol)
    {
        // A missing file returns null before any connection is made; read-only mode keeps the open
        // from creating a file, and disabling pooling lets the handle close with the connection.
        if (!File.Exists(yol)) return null;
        try
        {
            var cs = new SqliteConnectionStringBuilder
            {
                DataSource = yol,
                Mode = SqliteOpenMode.ReadOnly,
                Pooling = false,
            }.ToString();

            using var c = new SqliteConnection(cs);
            c.Open();

            using var cmd = c.CreateCommand();
            // The whole table is read unfiltered, and Kur looks rows up by bare property name, so
            // only keys equal to a property name take effect.
            cmd.CommandText = "SELECT anahtar, deger FROM ayar";

            using var rd = cmd.ExecuteReader();
            var satirlar = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            while (rd.Read()) satirlar[rd.GetString(0)] = rd.GetString(1);
            // An empty table yields null, so the JSON file is tried next.
            return satirlar.Count == 0 ? null : Kur(satirlar);
        }
        // "ayar" tablosu yaratılmamışsa: taşıyacak bir şey yok
        catch (SqliteException) { return null; }
    }

    /// <summary>
    /// EtkinMerkezUrl has only a getter, so it is neither saved nor loaded.
    /// </summary>
    private static IEnumerable<PropertyInfo> Alanlar() =>
        typeof(DeviceConfig).GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite);

    /// <summary>
    /// Any failure, whether unreadable file, invalid JSON or a failed rename, returns null; a
    /// failed rename therefore also discards values that were already parsed.
    /// </summary>
    private static DeviceConfig? EskiJsondanTasi()
    {
        try
        {
            if (!File.Exists(EskiJsonYolu)) return null;
            // System.Text.Json matches property names case-sensitively by default, and properties
            // absent from the file keep their initialisers.
            var c = JsonSerializer.Deserialize<DeviceConfig>(File.ReadAllText(EskiJsonYolu), Opt);
            if (c is null) return null;
            // kaynak silinmesin: yanlışlıkla taşındıysa elle geri alınabilsin
            File.Move(EskiJsonYolu, EskiJsonYolu + ".eski", overwrite: true);
            return c;
        }
        catch { return null; }
    }

    /// <summary>
    /// İzin verilen alan adları. Virgül, noktalı virgül ya da boşlukla ayrılır.
    /// Listede yalnız nokta içeren, harf/rakam/tire/noktadan oluşan adlar kalır.
    /// </summary>
    public string IzinliAlanAdlari { get; set; } = "evdariaonline.example";
    /// <summary>
    /// Example: " .Shop.Example.com; foo, a_b.com" yields only "shop.example.com": the leading dot
    /// is stripped and the text lowercased, "foo" is dropped for having no dot, and "a_b.com" for
    /// the underscore. A null setting yields an empty list.
    /// </summary>
    public IEnumerable<string> IzinliAlanAdlariListesi() =>
        (IzinliAlanAdlari ?? "")
            .Split(new[] { ',', ';', ' ', '\n', '\r', '\t' },
                   StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(a => a.TrimStart('.').ToLowerInvariant())
            .Where(a => a.Contains('.') && a.All(ch =>
                char.IsAsciiLetterOrDigit(ch) || ch is '-' or '.'));

    public string TokenFirma { get; set; } = "SocketApp";

    public int Port { get; set; } = 5189;
    /// <summary>
    /// Merkez sunucunun tam URL'si. Boşsa <see cref="EtkinMerkezUrl"/> varsayılan adresi kullanır.
    /// </summary>
    public string MerkezUrl { get; set; } = "";
    /// <summary>
    /// Sunucu etkin uç noktası: ayardaki değer, boşsa sunucu canlı adresi.
    /// </summary>
    [JsonIgnore]
    public string EtkinMerkezUrl =>
        string.IsNullOrWhiteSpace(MerkezUrl) ? "https://api.zalvotro.example" : MerkezUrl.Trim();

    public string SocketKey { get; set; } = "";

    // --- Yazar kasa ---
    public string YazarkasaIp { get; set; } = "192.168.1.100";
    /// <summary>
    /// The self-test falls back to this port and the app number below when its --port or --appno
    /// argument is absent or not an integer.
    /// </summary>
    public int YazarkasaPort { get; set; } = 9100;
    public int YazarkasaAppNo { get; set; } = 1;
    public string YazarkasaKasiyer { get; set; } = "Admin";
    public bool YazarkasaOtomatikBaglan { get; set; } = false;

    // --- Terazi ---
    public string TeraziProtokol { get; set; } = "Genel"; // Genel | Ohaus
    public string TeraziComPort { get; set; } = "COM2";
    public int TeraziBaud { get; set; } = 9600;

    // --- Ekran ---
    public string EkranComPort { get; set; } = "COM3";
    public int EkranBaud { get; set; } = 9600;

    // --- Çekmece (ESC/POS) ---
    public string CekmeceComPort { get; set; } = "COM3";
    /// <summary>
    /// Kept as plain text; nothing in this class parses or validates it.
    /// </summary>
    public string CekmeceKickHex { get; set; } = "1B 70 00 19 FA";

    // --- Ürün yerleşimi ---
    public string YerlesimDurumu { get; set; } = "";

    // --- Görünüm ---
    public bool KoyuGorunum { get; set; } = false;
}
