/*
 * Reads the embedded resource whose name ends in kimlik.json and builds a MarkaKimligi from its
 * top-level ad, uzunAd and alanAdi fields and from the norsavio block, with its nested giris,
 * slogan and kutular entries. Every lookup goes through Metin, which yields a value only for a
 * non-empty JSON string. Each field therefore falls back in a chain: the product name tries
 * posAdi, then uygulamaAdi, then ad, and the login title tries baslik, then the product name. When
 * the resource is absent, the static Varsayilan record is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace NorsaVio.Uygulama.Tema;

/// <summary>Bir giriş kutucuğu (ör. HIZLI/SATIŞ).</summary>
public sealed record GirisKutusu(string Deger, string Etiket);

/// <summary>
/// Giriş ekranının yazı içeriği — gömülü kimlik.json'daki giris bloğundan gelir.
/// Bulunamayan alanlar boş ya da varsayılan kalır.
/// </summary>
public sealed record GirisIcerigi(
    string BasHarfler, string Baslik, string AltBaslik, string UstSerit,
    string SloganMetin, string SloganVurgu, string Aciklama,
    IReadOnlyList<GirisKutusu> Kutular, string Telif);

/// <summary>
/// Markanın tanıtıcı künyesi. <see cref="PosAdi"/> ürünün adı, <see cref="Ad"/> markanın adı,
/// <see cref="UzunAd"/> uzun biçimi; <see cref="AlanAdi"/> bilinmiyorsa boştur.
/// </summary>
public sealed record MarkaKimligi(
    string PosAdi,
    string Ad,
    string UzunAd,
    GirisIcerigi Giris,
    string AlanAdi = "")
{
    private const string KaynakAdi = "kimlik.json";

    /// <summary>Gömülü kimlik.json bulunamazsa dönen değerler.</summary>
    public static MarkaKimligi Varsayilan { get; } = new(
        PosAdi: "HızlıSatış",
        Ad: "HızlıSatış",
        UzunAd: "HızlıSatış",
        Giris: new GirisIcerigi("HS", "HızlıSatış", "HIZLI SATIŞ · POS", "", "", "", "", [], ""));

    /// <summary>Okunamayan alanlar varsayılana düşer; dosya bulunamazsa Varsayilan döner.</summary>
    public static MarkaKimligi Oku()
    {
        // Takes the first manifest resource whose name ends with KaynakAdi, compared ordinally and
        // case-sensitively; if none matches, the stream is null.
        using var akim = typeof(MarkaKimligi).Assembly
            .GetManifestResourceNames()
            .FirstOrDefault(a => a.EndsWith(KaynakAdi, StringComparison.Ordinal)) is { } ad
            ? typeof(MarkaKimligi).Assembly.GetManifestResourceStream(ad) : null;

        if (akim is null) return Varsayilan;

        // Only a missing resource falls back to Varsayilan; an exception from Parse is not caught
        // here and reaches the caller.
        using var belge = JsonDocument.Parse(akim);
        var kok = belge.RootElement;
        // Returns default(JsonElement) when the parent is not an object or lacks the key; such an
        // element also fails Metin's object check, so nested lookups chain down to their fallbacks
        // without throwing.
        static JsonElement Blok(JsonElement r, string alan) =>
            r.ValueKind == JsonValueKind.Object && r.TryGetProperty(alan, out var e) ? e
            : default; // ValueKind Undefined → yukarısı null döndürür

        var ad_ = Metin(kok, "ad") ?? Varsayilan.Ad;
        // The long name falls back to the resolved short name, not to Varsayilan.UzunAd.
        var uzun = Metin(kok, "uzunAd") ?? ad_;

        var hs = Blok(kok, "norsavio");
        // For example, a norsavio block with uygulamaAdi "Kasa" and no posAdi gives pos "Kasa";
        // with neither key, pos equals ad_.
        var pos = Metin(hs, "posAdi") ?? Metin(hs, "uygulamaAdi") ?? ad_;
        var giris = Blok(hs, "giris");
        var slogan = Blok(giris, "slogan");
        var kutulariElemani = Blok(giris, "kutular");
        // Tiles whose deger is missing or empty are dropped, while a missing etiket becomes an
        // empty string; a kutular value that is not an array yields an empty list.
        var kutular = kutulariElemani.ValueKind == JsonValueKind.Array
            ? kutulariElemani.EnumerateArray()
                .Select(k => new GirisKutusu(Metin(k, "deger") ?? "", Metin(k, "etiket") ?? ""))
                .Where(k => k.Deger.Length > 0)
                .ToList()
            : [];

        // BasHarfler and AltBaslik fall back to the default texts, Baslik falls back to the
        // resolved product name, and all other texts fall back to empty strings.
        var girisIcerigi = new GirisIcerigi(
            BasHarfler: Metin(giris, "basHarfler") ?? Varsayilan.Giris.BasHarfler,
            Baslik: Metin(giris, "baslik") ?? pos,
            AltBaslik: Metin(giris, "altBaslik") ?? Varsayilan.Giris.AltBaslik,
            UstSerit: Metin(giris, "ustSerit") ?? "",
            SloganMetin: Metin(slogan, "metin") ?? "",
            SloganVurgu: Metin(slogan, "vurgu") ?? "",
            Aciklama: Metin(giris, "aciklama") ?? "",
            Kutular: kutular,
            Telif: Metin(giris, "telif") ?? "");

        // Kiracıya ait alan adı; bilinmiyorsa boş.
        return new MarkaKimligi(pos, ad_, uzun, girisIcerigi, AlanAdi: Metin(kok, "alanAdi") ?? "");
    }

    /// <summary>
    /// Returns the value only when e is an object and the property is a non-empty JSON string; a
    /// wrong type, an empty string or an absent key all give null, which the callers replace with
    /// ??.
    /// </summary>
    internal static string Metin(JsonElement e, string alan) =>
        e.ValueKind == JsonValueKind.Object && e.TryGetProperty(alan, out var d)
        && d.ValueKind == JsonValueKind.String && d.GetString() is { Length: > 0 } s ? s : null!;
}
