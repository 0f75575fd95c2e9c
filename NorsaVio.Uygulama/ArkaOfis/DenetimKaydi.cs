/*
 * Turns one audit log message into a display row. Coz parses the entry's changes JSON once with
 * Degisiklikler into (field, old, new) triples sorted by key. It hands those triples to Ozet for a
 * short summary, and to AlanAdi and DegerYaz for one labelled, formatted row per field. Every
 * lookup table is read-only and built at type initialisation. Any key a table lacks is shown as it
 * stands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Denetim kaydı ekranının saf yardımcıları — ad etiketleri, işlem adı,
/// satır özeti ve <c>changes_json</c>'un okunuşu.
/// </summary>
public static class DenetimKaydi
{
    // İşlem türleri.
    public const int Tumu = 0;
    /// <summary>
    /// These values are compared against RevType. Tumu exists only for the filter, and IslemAdi
    /// shows it as "—".
    /// </summary>
    public const int Ekleme = 1;
    public const int Guncelleme = 2;
    public const int Silme = 3;

    /// <remarks>Kullanıcı kayıtlarının varlık adı.</remarks>
    public const string KullaniciVarligi = "User";

    /// <summary>İşlemler filtresi — 0 Tümü, 1 Ekleme, 2 Güncelleme, 3 Silme.</summary>
    public static readonly IReadOnlyList<(int Deger, string Ad)> Islemler =
    [
        (Tumu, "Tümü"),
        (Ekleme, "Ekleme"),
        (Guncelleme, "Güncelleme"),
        (Silme, "Silme"),
    ];

    /// <summary>
    /// Varlıklar filtresi. Listede olmayan anahtar kendi adıyla gösterilir.
    /// </summary>
    public static readonly IReadOnlyList<(string Anahtar, string Ad)> Varliklar =
    [
        ("Invoice", "Fatura / POS fişi"),
        ("Basket", "Askı / Taslak"),
        ("PosLineVoid", "Sepetten silinen satır"),
        ("Product", "Ürün"),
        ("ProductCategory", "Kategori"),
        ("Partner", "Müşteri / Cari"),
        ("Payment", "Tahsilat / Ödeme"),
        ("PayAccountVoucher", "Kasa / Banka fişi"),
        ("CashAccount", "Kasa"),
        ("BankAccount", "Banka"),
        ("QuickKeyProduct", "Hızlı tuş"),
        ("QuickKeyCategory", "Hızlı tuş sayfası"),
        ("QuickKeyPalette", "Palet"),
        ("PosSession", "Vardiya"),
        ("StockCount", "Sayım"),
        ("User", "Kullanıcı")
    ];

    /// <summary>
    /// ToDictionary throws on a duplicate key, so every Anahtar in Varliklar must be unique.
    /// Lookups are case-sensitive, so "user" would not match "User".
    /// </summary>
    private static readonly Dictionary<string, string> VarlikEtiketi =
        Varliklar.ToDictionary(v => v.Anahtar, v => v.Ad);

    /// <summary>Alan adı → etiket.</summary>
    private static readonly Dictionary<string, string> AlanEtiketi = new()
    {
        ["DocNum"] = "Belge No", ["Title"] = "Başlık", ["Name"] = "Ad",
        ["Code"] = "Kod", ["PartnerName"] = "Cari", ["ProductName"] = "Ürün",
        ["IssueDate"] = "Tarih", ["TaxIncTotalAmount"] = "Tutar",
        ["DocAmount"] = "Belge Tutarı", ["Lines"] = "Satırlar",
        ["Payments"] = "Ödemeler", ["Status"] = "Durum",
        // Askı dalı ve silinen satır — sepet satırı alan adları, camelCase.
        ["docNum"] = "Belge No", ["productName"] = "Ürün", ["quantity"] = "Miktar",
        ["amount"] = "Tutar", ["kind"] = "Tür", ["reasonCode"] = "Sebep kodu",
        ["reasonLabel"] = "Sebep", ["reasonNote"] = "Açıklama", ["origin"] = "Kaynak",
    };

    /// <summary>
    /// The order here decides the summary, because Ozet keeps the first two non-empty values.
    /// PascalCase and camelCase variants both appear because basket and removed-line entries use
    /// camelCase names.
    /// </summary>
    private static readonly string[] OzetAlanlari =
        ["DocNum", "docNum", "Title", "Name", "Code", "PartnerName", "ProductName", "productName"];

    /// <summary>
    /// Only numeric values under these exact, case-sensitive names get two-decimal Turkish
    /// formatting. "Amount" has no entry in AlanEtiketi, so its label stays "Amount".
    /// </summary>
    private static readonly HashSet<string> ParaAlanlari =
        ["TaxIncTotalAmount", "DocAmount", "Amount", "amount"];

    // Para alanları Türkçe biçimle yazılır.
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Tumu and any value not listed fall through to "—".
    /// </summary>
    public static string IslemAdi(int islem) => islem switch
    {
        Ekleme => "Ekleme",
        Guncelleme => "Güncelleme",
        Silme => "Silme",
        _ => "—",
    };

    /// <summary>
    /// Unknown keys come back unchanged. The argument must not be null, because
    /// Dictionary.TryGetValue throws on a null key.
    /// </summary>
    public static string VarlikAdi(string varlik) =>
        VarlikEtiketi.TryGetValue(varlik, out var ad) ? ad : varlik;

    /// <summary>
    /// Any other value, including an empty string, is shown as "Kullanıcı".
    /// </summary>
    public static string AktorAdi(string aktor) => aktor switch
    {
        "islem_ai" => "İşlem AI",
        "mcp" => "MCP",
        "api" => "API",
        _ => "Kullanıcı",
    };

    /// <summary>
    /// Falls back to the raw field name, the same way VarlikAdi does.
    /// </summary>
    public static string AlanAdi(string alan) =>
        AlanEtiketi.TryGetValue(alan, out var ad) ? ad : alan;

    /// <summary>
    /// <c>changes_json</c> biçimi <b>{ alan: {"old","new"} }</b>. Alan adına göre
    /// sıralı döner; boş ya da bozuk JSON boş liste verir.
    /// </summary>
    public static IReadOnlyList<(string Alan, JsonNode? Eski, JsonNode? Yeni)> Degisiklikler(string? json)
    {
        try
        {
            // Null or blank input is parsed as "{}" and gives an empty list. A top-level array,
            // scalar or JSON null is not a JsonObject, so it also gives an empty list.
            if (JsonNode.Parse(string.IsNullOrWhiteSpace(json) ? "{}" : json!) is not JsonObject o)
                return [];
            // If a field's value is not an object, both old and new are null; a missing "old" or
            // "new" key also yields null. Ordinal sorting puts uppercase first, so "DocNum" comes
            // before "amount".
            return o.Select(p => (p.Key,
                    Eski: (p.Value as JsonObject)?["old"], Yeni: (p.Value as JsonObject)?["new"]))
                .OrderBy(d => d.Key, StringComparer.Ordinal).ToList();
        }
        catch (JsonException) { return []; }
    }

    /// <summary>
    /// Bir alan değerini okunaklı yazıya çevirir. Boş değer ve boş dizi "—",
    /// dizi öğe öğe satırlara, para alanları iki ondalıkla yazılır.
    /// </summary>
    public static string DegerYaz(JsonNode? v, string alan = "") => v switch
    {
        null => "—",
        JsonArray { Count: 0 } => "—",
        // Dizi öğe öğe satıra yazılır; iç içe nesne ham JSON kalır.
        JsonArray a => string.Join('\n', a.Select(DiziOgesi)),
        JsonObject => v.ToJsonString(),
        JsonValue x when x.GetValueKind() == JsonValueKind.String =>
            x.GetValue<string>() is { Length: > 0 } s ? s : "—",
        JsonValue n when n.GetValueKind() == JsonValueKind.Number &&
                         ParaAlanlari.Contains(alan) &&
                         n.TryGetValue<decimal>(out var d) => d.ToString("N2", Tr),
        _ => v.ToJsonString(),
    };

    // Sepet/satır dizisinde öğe nesnedir; ürün adı varsa ad (ve miktar)
    // yazılır, bilinmeyen nesne ham JSON.
    private static string DiziOgesi(JsonNode o)
    {
        // An array item that is not an object is written raw: strings without quotes, numbers and
        // booleans as JSON text.
        if (o is not JsonObject so)
            return o is JsonValue { } ov && ov.GetValueKind() == JsonValueKind.String
                ? ov.GetValue<string>() : o?.ToJsonString() ?? "—";
        // The first name key present wins, in this order. For example,
        // {"productName":"Çay","quantity":2} gives "Çay × 2".
        var ad = so["ProductName"] ?? so["Name"] ?? so["productName"];
        // An object without a name key stays as raw JSON.
        if (ad is null) return so.ToJsonString();
        var miktar = so["Quantity"] ?? so["quantity"];
        return miktar is null ? Duz(ad) : Duz(ad) + " × " + Duz(miktar);
    }

    /// <summary>
    /// String values come out without JSON quotes; every other kind keeps its JSON text, so 2.5
    /// becomes "2.5".
    /// </summary>
    private static string Duz(JsonNode n) =>
        n is JsonValue { } v && v.GetValueKind() == JsonValueKind.String
            ? v.GetValue<string>() : n.ToJsonString();

    /// <summary>
    /// Satırda gösterilen özet — belgeyi tanıtan alanlardan (DocNum/Title/
    /// Name/ProductName…) ilk ikisi. Silmede eski değer, diğer işlemlerde
    /// yeni değer (yoksa eskisi) kullanılır.
    /// </summary>
    internal static string Ozet(int islem,
        IReadOnlyList<(string Alan, JsonNode? Old, JsonNode? New)> alanlar)
    {
        var degerler = OzetAlanlari.Select(ad =>
                {
                    // When the field is missing, FirstOrDefault returns the default tuple with a
                    // null Alan. Keys coming from Degisiklikler are never null, so a null Alan
                    // means not found.
                    var (bulunan, eski, yeni) = alanlar.FirstOrDefault(x => x.Alan == ad);
                    if (bulunan is null) return "";
                    // A deletion uses the old value. Other operations prefer the new value and
                    // fall back to the old one when the new one is null.
                    var kaynak = islem == Silme ? eski : (yeni ?? eski);
                    // Only scalars contribute; objects, arrays and null become "" and are filtered
                    // out. Numbers stay as raw JSON and are not given N2 formatting.
                    return kaynak is JsonValue v
                        ? v.GetValueKind() switch
                        {
                            JsonValueKind.String => v.GetValue<string>(),
                            JsonValueKind.Number or JsonValueKind.True
                                or JsonValueKind.False => v.ToJsonString(),
                            _ => "",
                        }
                        : "";
                })
            .Where(s => s.Length > 0);
        // For example, DocNum "A1" and Name "Çay" give "A1 · Çay". If no summary field is found,
        // the result is an empty string.
        return string.Join(" · ", degerler.Take(2));
    }
}

/// <summary>
/// Denetim kaydının satır modeli; varlık adı ve kayıt Uid'i de taşır.
/// </summary>
public sealed record DenetimSatiri(
    string Uid,
    DateTime Zaman,
    int Islem,
    string Varlik,
    string KayitUid,
    long KullaniciId,
    string Kullanici,
    string Aktor,
    string Ozet,
    IReadOnlyList<DenetimAlani> Alanlar)
{
    /// <summary>
    /// These labels are recomputed on every read from the stored raw values.
    /// </summary>
    public string IslemAdi => DenetimKaydi.IslemAdi(Islem);
    public string VarlikAdi => DenetimKaydi.VarlikAdi(Varlik);
    public string AktorAdi => DenetimKaydi.AktorAdi(Aktor);

    /// <summary>
    /// Kullanıcı adı boşsa "#" ile kullanıcı numarası gösterilir.
    /// </summary>
    public string KullaniciAdi => Kullanici.Length > 0 ? Kullanici : "#" + KullaniciId.ToString(CultureInfo.InvariantCulture);

    public static DenetimSatiri Coz(AuditLog l)
    {
        // Throws if the message is null, before anything is parsed.
        ArgumentNullException.ThrowIfNull(l);
        // The changes JSON is parsed once, and the same sorted list feeds both the summary and the
        // field rows.
        var alanlar = DenetimKaydi.Degisiklikler(l.ChangesJson);
        // A missing CreatedAt becomes DateTime.MinValue; otherwise the UTC timestamp is converted
        // to local time. A missing entity name becomes "—". A missing user name becomes "", which
        // makes KullaniciAdi show "#" plus the user id.
        return new DenetimSatiri(
            l.Uid,
            l.CreatedAt is null ? DateTime.MinValue : l.CreatedAt.ToDateTime().ToLocalTime(),
            l.RevType,
            l.HasEntityName ? l.EntityName : "—",
            l.RecordUid,
            l.UserId,
            l.HasUserName ? l.UserName : "",
            l.Actor,
            DenetimKaydi.Ozet(l.RevType, alanlar),
            alanlar.Select(a => new DenetimAlani(
                a.Alan, DenetimKaydi.AlanAdi(a.Alan),
                DenetimKaydi.DegerYaz(a.Eski, a.Alan),
                DenetimKaydi.DegerYaz(a.Yeni, a.Alan))).ToList());
    }
}

/// <summary>
/// Holds one changed field: its raw key, its display label, and the old and new values already
/// formatted as text by DegerYaz.
/// </summary>
public sealed record DenetimAlani(string Alan, string Etiket, string Eski, string Yeni);
