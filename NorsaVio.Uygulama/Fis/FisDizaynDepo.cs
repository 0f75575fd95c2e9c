/*
 * Reads, saves, deletes and picks receipt designs for each receipt kind. Each design is stored as
 * an envelope JSON string {Iid, Data} in the key-value store, under a numeric key per kind.
 * ListeleAsync parses the stored strings and rebuilds an in-memory uid-to-raw-string map.
 * KaydetAsync, SilAsync and VarsayilanYapAsync find rows only through that map, so a listing must
 * come first or they find nothing to replace or delete. Saving always removes the old row and
 * appends a new one under a fresh uid. BaskiSablonuAsync and Yeni fall back to VarsayilanSablon
 * when no usable layout exists.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// Fiş tasarımı deposu. Tasarımlar <c>IAnahtarDegerDepo</c> içinde zarflanmış JSON olarak tutulur.
/// Anahtar: 9103 (satış/kasa) / 9104 (iade) / 9105 (askı) / 9106 (değişim).
/// </summary>
public sealed class FisDizaynDepo
{
    /// <summary>
    /// Every value not listed falls to 9103, so each kind reads and writes only its own list in the
    /// store.
    /// </summary>
    public static int Anahtar(FisTuru tur) => tur switch
    {
        FisTuru.Iade => 9104,
        FisTuru.Aski => 9105,
        FisTuru.Degisim => 9106,
        _ => 9103,
    };

    private readonly IAnahtarDegerDepo _depo;
    /// <summary>
    /// Produces the uid for each saved design and for envelopes whose iid is not a string; it
    /// defaults to a new Guid string when none is passed.
    /// </summary>
    private readonly Func<string> _uidUret;
    // UID → ham JSON (liste anlık görüntüsü; Sil/Varsayılan buradan okur).
    private readonly Dictionary<FisTuru, Dictionary<string, string>> _hamDeger = new();

    public FisDizaynDepo(IAnahtarDegerDepo depo, Func<string>? uidUret = null)
    {
        _depo = depo;
        _uidUret = uidUret ?? (() => Guid.NewGuid().ToString());
        // One map per enum value is created up front, so the other methods can index
        // _hamDeger[tur] without checking for a missing key.
        foreach (FisTuru tur in Enum.GetValues<FisTuru>())
            _hamDeger[tur] = new(StringComparer.Ordinal);
    }

    public async Task<IReadOnlyList<FisDizayn>> ListeleAsync(FisTuru tur, CancellationToken iptal = default)
    {
        IReadOnlyList<string> ham = await _depo.ListeleAsync(Anahtar(tur), iptal);
        Dictionary<string, string> harita = _hamDeger[tur];
        // Clearing first makes the map mirror exactly this listing: rows removed elsewhere drop
        // out, and unparseable rows are never entered, so this class can never replace or delete
        // them.
        harita.Clear();
        var sonuc = new List<FisDizayn>();
        foreach (string sarmalanmis in ham)
        {
            FisDizayn? d = Coz(sarmalanmis, tur);
            if (d is null) continue;
            // The exact stored string is kept because the store deletes by value; if two envelopes
            // share an iid, the later string wins here while both still appear in the result.
            harita[d.Uid] = sarmalanmis;
            sonuc.Add(d);
        }
        return sonuc;
    }

    /// <summary>Uid doluysa ve listede varsa eski satırı siler; tasarım her kayıtta yeni bir uid ile eklenir.</summary>
    public async Task<string> KaydetAsync(FisDizayn d, FisTuru tur, CancellationToken iptal = default)
    {
        Dictionary<string, string> harita = _hamDeger[tur];
        // A non-empty Uid that is not in the map (never listed, or listed under another kind)
        // skips deletion, so the save becomes a plain insert.
        if (!string.IsNullOrEmpty(d.Uid) && harita.TryGetValue(d.Uid, out string? eskiHam))
        {
            try { await _depo.SilAsync(Anahtar(tur), eskiHam, iptal); }
            catch (Exception e) when (e is not OperationCanceledException) { }   // zaten yoksa önemli değil
            harita.Remove(d.Uid);
        }
        string iid = _uidUret();
        // The record's Uid and the envelope's Iid get the same new value, and Coz later reads the
        // uid back from Iid; a design saved with uid X comes back under the returned id, and the
        // caller must use that id from then on.
        FisDizayn tohum = d with { Uid = iid };
        string zarflanmis = JsonSerializer.Serialize(new Zarf { Iid = iid, Data = tohum }, Yazim);
        await _depo.EkleAsync(Anahtar(tur), zarflanmis, iptal);
        harita[iid] = zarflanmis;
        return iid;
    }

    public async Task SilAsync(string uid, FisTuru tur, CancellationToken iptal = default)
    {
        if (string.IsNullOrEmpty(uid)) return;
        Dictionary<string, string> harita = _hamDeger[tur];
        // Uids absent from the map are ignored without error; unlike KaydetAsync, a store failure
        // here propagates and leaves the map entry in place.
        if (!harita.TryGetValue(uid, out string? ham)) return;
        await _depo.SilAsync(Anahtar(tur), ham, iptal);
        harita.Remove(uid);
    }

    /// <summary>Verilen uid'yi tek varsayılan yapar; varsayılanlığı değişen tasarımlar yeniden kaydedilir.</summary>
    public async Task VarsayilanYapAsync(string uid, FisTuru tur, CancellationToken iptal = default)
    {
        if (string.IsNullOrEmpty(uid)) return;
        // Re-listing refreshes the map, so each KaydetAsync below finds and deletes the old row.
        // Only designs whose flag actually changes are rewritten, and each rewrite gets a new uid.
        // If uid matches no design, every current default is cleared.
        IReadOnlyList<FisDizayn> liste = await this.ListeleAsync(tur, iptal);
        foreach (FisDizayn d in liste)
        {
            bool olmasiGereken = d.Uid == uid;
            if (d.Varsayilan != olmasiGereken)
                await this.KaydetAsync(d with { Varsayilan = olmasiGereken }, tur, iptal);
        }
    }

    /// <summary>
    /// Tur için baskıda kullanılacak <see cref="FisSablon"/> — varsayılan (yoksa ilk) tasarımın JSON'u,
    /// okunamazsa ya da tasarım yoksa bellekte üretilen varsayılan şablon; depoya bir şey yazılmaz.
    /// </summary>
    public async Task<FisSablon> BaskiSablonuAsync(FisTuru tur, CancellationToken iptal = default)
    {
        IReadOnlyList<FisDizayn> liste;
        // A failing store, except on cancellation, is treated as an empty list, so printing still
        // gets the built-in layout.
        try { liste = await ListeleAsync(tur, iptal); }
        catch (Exception e) when (e is not OperationCanceledException) { liste = Array.Empty<FisDizayn>(); }
        // Picks the first design flagged as default, or else the first one in store order.
        FisDizayn? secili = liste.FirstOrDefault(x => x.Varsayilan) ?? liste.FirstOrDefault();
        // A blank or malformed LayoutJson falls back to a layout built from the design's own
        // width, header text and footer text.
        return secili is not null
            ? FisSablonJson.Oku(secili.LayoutJson) ?? VarsayilanSablon.Uret(tur, secili.GenislikMm, secili.UstYazi, secili.AltYazi)
            : VarsayilanSablon.Uret(tur, 80, VarsayilanSablon.UstYazi(tur), "Teşekkür ederiz!");
    }

    /// <summary>Yeni tasarımın başlangıç değeri — tura göre üst yazı ve varsayılan şablon ile.</summary>
    public static FisDizayn Yeni(FisTuru tur)
    {
        string baslik = VarsayilanSablon.UstYazi(tur);
        var d = new FisDizayn { UstYazi = baslik };
        // The built layout is serialized into LayoutJson, so a new design starts with a layout
        // matching its 80 mm width, its header text for the kind and its footer.
        FisSablon sablon = VarsayilanSablon.Uret(tur, d.GenislikMm, baslik, d.AltYazi);
        return d with { LayoutJson = FisSablonJson.Yaz(sablon) };
    }

    // Zarf nesne olmalı, iid ve data (nesne) bulunmalı; özellik adları büyük ya da küçük baş harfli olabilir.
    private FisDizayn? Coz(string ham, FisTuru tur)
    {
        // Only JSON parse errors and JsonElement type errors become null, and ListeleAsync then
        // skips the entry; other exceptions propagate.
        try
        {
            using JsonDocument dok = JsonDocument.Parse(ham);
            JsonElement kok = dok.RootElement;
            if (kok.ValueKind != JsonValueKind.Object) return null;
            if (!Alan(kok, "Iid", "iid", out JsonElement iidAlan)) return null;
            if (!Alan(kok, "Data", "data", out JsonElement dataAlan) || dataAlan.ValueKind != JsonValueKind.Object) return null;
            // A non-string iid (a number, for example) still yields a design, but with a fresh uid
            // on every listing, so its map key changes between listings.
            string uid = iidAlan.ValueKind == JsonValueKind.String
                ? iidAlan.GetString() ?? _uidUret()
                : _uidUret();
            // Fields are read one by one instead of deserializing Data, so a missing or wrongly
            // typed field takes its default rather than rejecting the whole design; any Uid stored
            // inside Data is ignored.
            return new FisDizayn
            {
                Uid = uid,
                Ad = Metin(dataAlan, "Ad", "ad", ""),
                Varsayilan = Mantik(dataAlan, "Varsayilan", "varsayilan"),
                GenislikMm = Sayi(dataAlan, "GenislikMm", "genislikMm", 80),
                FontBoyutu = Sayi(dataAlan, "FontBoyutu", "fontBoyutu", 12),
                LogoGoster = Mantik(dataAlan, "LogoGoster", "logoGoster"),
                UstYazi = Metin(dataAlan, "UstYazi", "ustYazi", VarsayilanSablon.UstYazi(tur)),
                AltYazi = Metin(dataAlan, "AltYazi", "altYazi", "Teşekkür ederiz!"),
                LayoutJson = Metin(dataAlan, "LayoutJson", "layoutJson", ""),
            };
        }
        catch (Exception e) when (e is JsonException or InvalidOperationException) { return null; }
    }

    /// <summary>
    /// Tries the exact PascalCase name first, then camelCase; any other casing is not found.
    /// </summary>
    private static bool Alan(JsonElement o, string pascal, string camel, out JsonElement deger)
        => o.TryGetProperty(pascal, out deger) || o.TryGetProperty(camel, out deger);

    private static string Metin(JsonElement o, string p, string c, string varsayilan)
        => Alan(o, p, c, out JsonElement a) && a.ValueKind == JsonValueKind.String ? a.GetString() ?? varsayilan : varsayilan;

    /// <summary>
    /// Only a JSON true counts; the string "true", the number 1 or a missing field all give false.
    /// </summary>
    private static bool Mantik(JsonElement o, string p, string c)
        => Alan(o, p, c, out JsonElement a) && a.ValueKind == JsonValueKind.True;

    /// <summary>
    /// A number with a fraction or outside Int32, such as 80.5, fails TryGetInt32 and yields the
    /// default.
    /// </summary>
    private static int Sayi(JsonElement o, string p, string c, int varsayilan)
        => Alan(o, p, c, out JsonElement a) && a.ValueKind == JsonValueKind.Number && a.TryGetInt32(out int sayi)
            ? sayi : varsayilan;

    private static readonly JsonSerializerOptions Yazim = new() { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

    /// <summary>
    /// Written with PascalCase names, since Yazim sets no naming policy; Coz also accepts camelCase
    /// names when reading.
    /// </summary>
    private sealed class Zarf
    {
        public string Iid { get; set; } = "";
        public FisDizayn? Data { get; set; }
    }
}
