/*
 * Turns a server user record into an editable card and builds create and update requests from that
 * card. Coz reads the optional fields, the DataJson extras and two permission lists stored as JSON
 * arrays. YetkiJson, GerekceJson and VeriJson turn the card back into request strings. Updates
 * need a card made by Coz, because Mevcut supplies the Uid and the DataJson base. Any DataJson
 * keys the card does not edit are kept through a round trip.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Kullanıcı kartıdır: sunucudaki kullanıcı kaydını, yetki ve gerekçe yetkisi listelerini
/// ve ek verileri taşır; oluşturma ve güncelleme isteklerini üretir.
/// </summary>
public sealed record KullaniciKarti
{
    /// <summary>
    /// Only Coz sets this. GuncellemeGirdisi throws without it, and VeriJson starts from its
    /// DataJson.
    /// </summary>
    public ManagedUser? Mevcut { get; init; }
    public string KullaniciAdi { get; init; } = "";
    public string Sifre { get; init; } = "";
    public string AdSoyad { get; init; } = "";
    public string Email { get; init; } = "";
    public string CepTel { get; init; } = "";
    public string TelegramChatId { get; init; } = "";
    public int Rol { get; init; } = 3;
    public long MagazaId { get; init; }
    public long PersonelId { get; init; }
    public long VarsayilanKasaId { get; init; }
    public bool Aktif { get; init; } = true;
    public IReadOnlyCollection<string> Yetkiler { get; init; } = [];
    public IReadOnlyCollection<string> GerekceYetkileri { get; init; } = [];

    public static KullaniciKarti Coz(ManagedUser u)
    {
        ArgumentNullException.ThrowIfNull(u);
        // This is null when DataJson is blank, malformed or not a JSON object, and every extra
        // below then falls back to "" or 0.
        var esnek = Veri(u.DataJson);
        // personelId is read through ToString, so both 42 and "42" give 42. Anything that does not
        // parse, including a missing key, gives 0.
        return new KullaniciKarti
        {
            Mevcut = u,
            KullaniciAdi = u.HasUsername ? u.Username : "",
            AdSoyad = u.FullName,
            Email = u.HasEmail ? u.Email : "",
            CepTel = esnek?["cepTel"]?.GetValueKind() == JsonValueKind.String
                ? esnek["cepTel"]!.GetValue<string>() : "",
            TelegramChatId = esnek?["telegramChatId"]?.GetValueKind() == JsonValueKind.String
                ? esnek["telegramChatId"]!.GetValue<string>() : "",
            PersonelId = long.TryParse(esnek?["personelId"]?.ToString(),
                NumberStyles.Integer, CultureInfo.InvariantCulture, out var per) ? per : 0,
            Rol = u.RoleType,
            MagazaId = u.HasStoreId ? u.StoreId : 0,
            VarsayilanKasaId = u.HasDefaultPayAccountId ? u.DefaultPayAccountId : 0,
            Aktif = u.Status,
            Yetkiler = YetkileriOku(u.HasPermissions ? u.Permissions : null),
            GerekceYetkileri = YetkileriOku(u.HasReasonPermissions ? u.ReasonPermissions : null)
        };
    }

    private static JsonObject? Veri(string? ham)
    {
        if (string.IsNullOrWhiteSpace(ham)) return null;
        // A valid array or scalar also yields null through the as cast.
        try { return JsonNode.Parse(ham) as JsonObject; }
        catch (JsonException) { return null; } // bozuk satır kaydı okuma hatası değildir
    }

    /// <summary>Yetki listesini JSON dizisinden okur; noktalı olmayan anahtarlar atlanır.</summary>
    public static IReadOnlyCollection<string> YetkileriOku(string? ham)
    {
        // Blank input or text that is not an array returns empty without trying to parse.
        if (string.IsNullOrWhiteSpace(ham) || !ham.TrimStart().StartsWith('['))
            return Array.Empty<string>();
        try
        {
            // Null entries and keys without a dot are dropped, and duplicates are merged by
            // ordinal comparison. For example, ["satis.iade","x","satis.iade",null] gives
            // {"satis.iade"}.
            return JsonSerializer.Deserialize<List<string>>(ham)?
                .Where(k => k?.Contains('.', StringComparison.Ordinal) == true)
                .Select(k => k!)
                .ToHashSet(StringComparer.Ordinal)
                ?? [];
        }
        catch (JsonException) { return Array.Empty<string>(); }
    }

    /// <summary>
    /// Sorting and de-duplicating make the output stable, whatever order the set enumerates in.
    /// </summary>
    public string YetkiJson()
        => Rol == 3
            ? JsonSerializer.Serialize(Yetkiler.Distinct(StringComparer.Ordinal).OrderBy(k => k, StringComparer.Ordinal))
            : "[]"; // Diğer roller için yetki listesi gönderilmez.

    public string GerekceJson()
    {
        // With role 3, Yetkiler {a.b} and reasons {a.b, c.d}, the result is ["a.b"]. Other roles
        // keep ["a.b","c.d"].
        var istenen = GerekceYetkileri.Distinct(StringComparer.Ordinal);
        // Bu rolde yalnız sahip olunan yetkilerin gerekçeleri kalır.
        if (Rol == 3) istenen = istenen.Where(k => Yetkiler.Contains(k, StringComparer.Ordinal));
        return JsonSerializer.Serialize(istenen.OrderBy(k => k, StringComparer.Ordinal));
    }

    public string VeriJson()
    {
        // Only the three keys below are overwritten, so other stored keys survive. A new card
        // starts from an empty object.
        var veri = Veri(Mevcut?.DataJson) ?? new JsonObject();
        // The value is written as a string, for example 42 becomes "42", which Coz's ToString
        // parse reads back.
        veri["personelId"] = PersonelId.ToString(CultureInfo.InvariantCulture);
        veri["cepTel"] = CepTel.Trim();
        veri["telegramChatId"] = TelegramChatId.Trim();
        return veri.ToJsonString();
    }

    public UserCreateRequest OlusturmaGirdisi()
    {
        if (string.IsNullOrWhiteSpace(KullaniciAdi)) throw new ArgumentException("Kullanıcı adı zorunludur.");
        if (string.IsNullOrWhiteSpace(AdSoyad)) throw new ArgumentException("Ad soyad zorunludur.");
        if (string.IsNullOrWhiteSpace(Email)) throw new ArgumentException("E-posta zorunludur.");
        // Length is checked after trimming, so " abc1234 " counts as 7 and is rejected. The
        // trimmed value is also what gets sent.
        if (Sifre.Trim().Length < 8)
            throw new ArgumentException($"Şifre en az {8} karakter olmalıdır.");
        return new UserCreateRequest
        {
            Username = KullaniciAdi.Trim(),
            Password = Sifre.Trim(),
            Email = Email.Trim(),
            FullName = AdSoyad.Trim(),
            StoreId = MagazaId,
            RoleType = Rol,
            Permissions = YetkiJson(),
            ReasonPermissions = GerekceJson(),
            DefaultPayAccountId = VarsayilanKasaId,
            DataJson = VeriJson()
        };
    }

    /// <summary>Güncelleme isteğini üretir; şifre bu istekle güncellenmez.</summary>
    public UserUpdateRequest GuncellemeGirdisi()
    {
        // The Uid comes from Mevcut, so the card must have been built by Coz.
        if (Mevcut is null) throw new InvalidOperationException("Güncelleme mevcut kullanıcı ister.");
        if (string.IsNullOrWhiteSpace(KullaniciAdi)) throw new ArgumentException("Kullanıcı adı zorunludur.");
        if (string.IsNullOrWhiteSpace(AdSoyad)) throw new ArgumentException("Ad soyad zorunludur.");
        var istek = new UserUpdateRequest
        {
            Uid = Mevcut.Uid,
            Username = KullaniciAdi.Trim(),
            FullName = AdSoyad.Trim(),
            Email = Email.Trim(),
            Status = Aktif,
            RoleType = Rol,
            Permissions = YetkiJson(),
            ReasonPermissions = GerekceJson(),
            DefaultPayAccountId = VarsayilanKasaId,
            DataJson = VeriJson()
        };
        // A store id of 0 or less leaves StoreId unassigned rather than sending it.
        if (MagazaId > 0) istek.StoreId = MagazaId;
        return istek;
    }
}
