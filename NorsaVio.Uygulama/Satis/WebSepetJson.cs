/*
 * Converts a Sepet to and from the JSON cart shape shared with the web client. Yaz copies every
 * line item, every POS cancellation and the cart-level fields into a JsonObject, and writes
 * optional strings only when they are non-empty. Oku walks a JsonElement back into a Sepet. It
 * reads through Metin and Sayi, which turn any missing or wrongly typed property into null or 0,
 * so sparse input becomes default values.
 */
using System.Globalization;
using System.Text.Json.Nodes;

namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Sepetin web ile aynı şekilli JSON'u. <see cref="Yaz"/> ile <see cref="Oku"/> aynı şemayı
/// kullanır; biri yazdığını öteki geri okur.
/// </summary>
public static class WebSepetJson
{
    /// <summary>
    /// A null or empty askiUid leaves the askiUid key out.
    /// </summary>
    public static JsonObject Yaz(Sepet s, string? askiUid)
    {
        ArgumentNullException.ThrowIfNull(s);

        var jsItems = new JsonArray();
        foreach (var x in s.Satirlar)
        {
            var satir = new JsonObject
            {
                ["id"] = x.Kimlik,
                ["uid"] = x.Uid,
                ["urunId"] = x.UrunId,
                ["kod"] = x.Uid, // geriye dönük anahtar kalsın
                ["barkod"] = x.Barkod,
                ["ad"] = x.Ad,
                ["fiyat"] = x.Fiyat,
                ["miktar"] = x.Miktar,
                ["kdvOrani"] = x.KdvOrani,
                ["birim"] = x.Birim,
                ["indirimTip"] = (int)x.IndirimTip,
                ["indirimDeger"] = x.IndirimDeger,
                ["indirimKaynak"] = (int)x.IndirimKaynak,
                ["seriNolar"] = new JsonArray(x.SeriNolar.Select(n => (JsonNode?)JsonValue.Create(n)).ToArray()),
            };
            // A missing KdvDepartmani omits the key, while zero or a negative value writes JSON
            // null; Oku reads that null back as 0, so 0 survives a round trip and a missing value
            // stays missing.
            if (x.KdvDepartmani is { } k) satir["kdvDepartmani"] = k > 0 ? k : null;
            if (!string.IsNullOrEmpty(x.KampanyaUid)) satir["kampanyaUid"] = x.KampanyaUid;
            if (!string.IsNullOrEmpty(x.LotNo)) satir["lotNo"] = x.LotNo;
            if (!string.IsNullOrEmpty(x.Skt)) satir["skt"] = x.Skt;
            if (!string.IsNullOrEmpty(x.PersonelUid)) satir["personelUid"] = x.PersonelUid;
            if (!string.IsNullOrEmpty(x.PersonelAd)) satir["personelAd"] = x.PersonelAd;
            if (!string.IsNullOrEmpty(x.FiyatKaynagi)) satir["fiyatKaynagi"] = x.FiyatKaynagi;
            jsItems.Add(satir);
        }

        var jsPos = new JsonArray();
        foreach (var x in s.PosIptalleri)
        {
            var iptal = new JsonObject
            {
                ["ad"] = x.Ad,
                ["tur"] = x.Tur == PosIptalTuru.Silindi ? "silindi" : "azaltildi",
                ["miktar"] = x.Miktar,
                ["tutar"] = x.Tutar,
                ["an"] = x.An.ToString("O", CultureInfo.InvariantCulture),
            };
            if (!string.IsNullOrEmpty(x.ClientUid)) iptal["clientUid"] = x.ClientUid;
            jsPos.Add(iptal);
        }

        var js = new JsonObject
        {
            ["id"] = 1,
            ["baslik"] = s.Baslik,
            ["isIade"] = s.Iade,
            ["items"] = jsItems,
            ["posIptalleri"] = jsPos,
            ["indirimTip"] = (int)s.IndirimTip,
            ["indirimDeger"] = s.IndirimDeger,
            ["kuponKod"] = s.KuponKod,
        };
        if (!string.IsNullOrEmpty(s.DegisimUid)) js["degisimUid"] = s.DegisimUid;
        if (!string.IsNullOrEmpty(askiUid)) js["askiUid"] = askiUid;
        if (s.Promosyon is { } prm)
            js["promosyon"] = new JsonObject { ["uid"] = prm.Uid, ["ad"] = prm.Ad, ["indirim"] = prm.Indirim };
        if (!string.IsNullOrEmpty(s.FiyatListesiUid))
        {
            js["fiyatListesiUid"] = s.FiyatListesiUid;
            // A price list with no name still writes an empty fiyatListesiAdi, so both keys appear
            // together.
            js["fiyatListesiAdi"] = s.FiyatListesiAdi ?? "";
        }
        // A revision of 0 or below is omitted, and Oku returns 0 for the missing key.
        if (s.FiyatRevizyonu > 0) js["fiyatRevizyonu"] = s.FiyatRevizyonu;
        return js;
    }

    public static Sepet? Oku(System.Text.Json.JsonElement cart)
    {
        // Only a non-object root returns null; an object with no usable fields yields a Sepet of
        // defaults.
        if (cart.ValueKind != System.Text.Json.JsonValueKind.Object) return null;
        var items = new List<SepetSatiri>();
        if (cart.TryGetProperty("items", out var jsItems) && jsItems.ValueKind == System.Text.Json.JsonValueKind.Array)
        {
            foreach (var x in jsItems.EnumerateArray())
            {
                // Non-object entries in items are skipped, so one bad entry does not stop the rest
                // from loading.
                if (x.ValueKind != System.Text.Json.JsonValueKind.Object) continue;
                // Uid falls back to the legacy kod key when uid is missing or empty, and Birim
                // defaults to Adet. Enum fields cast their decimal through int, so 1.9 becomes 1.
                // A kdvDepartmani that is present but null, non-numeric or not positive reads as
                // 0, while an absent one reads as null. Serial numbers that are not strings are
                // dropped.
                items.Add(new SepetSatiri
                {
                    // Satır kimliği yoksa yenisi üretilir
                    Kimlik = Metin(x, "id") is { Length: > 0 } k ? k : Guid.NewGuid().ToString("N"),
                    UrunId = (long)Sayi(x, "urunId"),
                    Uid = Metin(x, "uid") is { Length: > 0 } ru ? ru : Metin(x, "kod") ?? "",
                    Barkod = Metin(x, "barkod") ?? "",
                    Ad = Metin(x, "ad") ?? "",
                    Fiyat = Sayi(x, "fiyat"),
                    Miktar = Sayi(x, "miktar"),
                    KdvOrani = Sayi(x, "kdvOrani"),
                    KdvDepartmani = x.TryGetProperty("kdvDepartmani", out var kd)
                        ? (kd.ValueKind == System.Text.Json.JsonValueKind.Number && kd.TryGetInt32(out var ki) && ki > 0 ? ki : 0)
                        : null,
                    Birim = Metin(x, "birim") is { Length: > 0 } b ? b : "Adet",
                    IndirimTip = (IndirimTip)(int)Sayi(x, "indirimTip"),
                    IndirimDeger = Sayi(x, "indirimDeger"),
                    IndirimKaynak = (IndirimKaynak)(int)Sayi(x, "indirimKaynak"),
                    KampanyaUid = Metin(x, "kampanyaUid"),
                    LotNo = Metin(x, "lotNo"),
                    Skt = Metin(x, "skt"),
                    PersonelUid = Metin(x, "personelUid"),
                    PersonelAd = Metin(x, "personelAd"),
                    FiyatKaynagi = Metin(x, "fiyatKaynagi"),
                    SeriNolar = x.TryGetProperty("seriNolar", out var sn) && sn.ValueKind == System.Text.Json.JsonValueKind.Array
                        ? sn.EnumerateArray().Where(n => n.ValueKind == System.Text.Json.JsonValueKind.String).Select(n => n.GetString()!).ToList()
                        : [],
                });
            }
        }

        var posIptalleri = new List<PosIptali>();
        if (cart.TryGetProperty("posIptalleri", out var jsPos) && jsPos.ValueKind == System.Text.Json.JsonValueKind.Array)
        {
            foreach (var x in jsPos.EnumerateArray())
            {
                if (x.ValueKind != System.Text.Json.JsonValueKind.Object) continue;
                // A missing or unparsable time becomes DateTimeOffset.MinValue, and a missing
                // clientUid becomes an empty string.
                posIptalleri.Add(new PosIptali(
                    Metin(x, "ad") ?? "",
                    Metin(x, "tur") == "silindi" ? PosIptalTuru.Silindi : PosIptalTuru.Azaltildi,
                    Sayi(x, "miktar"), Sayi(x, "tutar"),
                    DateTimeOffset.TryParse(Metin(x, "an"), CultureInfo.InvariantCulture,
                        DateTimeStyles.RoundtripKind, out var an) ? an : DateTimeOffset.MinValue,
                    Metin(x, "clientUid") ?? ""));
            }
        }

        SepetPromosyonu? prm = null;
        if (cart.TryGetProperty("promosyon", out var jsPrm) && jsPrm.ValueKind == System.Text.Json.JsonValueKind.Object)
        {
            var uid = Metin(jsPrm, "uid");
            // A promotion without a uid is dropped entirely.
            if (!string.IsNullOrEmpty(uid))
                prm = new SepetPromosyonu(uid, Metin(jsPrm, "ad") ?? "", Sayi(jsPrm, "indirim"));
        }

        // A missing baslik becomes Sepet. isIade is true only for the JSON literal true, so the
        // string "true" reads as false. An empty fiyatListesiUid becomes null.
        return new Sepet
        {
            Baslik = Metin(cart, "baslik") ?? "Sepet",
            Iade = cart.TryGetProperty("isIade", out var ir) && ir.ValueKind == System.Text.Json.JsonValueKind.True,
            Satirlar = items,
            PosIptalleri = posIptalleri,
            IndirimTip = (IndirimTip)(int)Sayi(cart, "indirimTip"),
            IndirimDeger = Sayi(cart, "indirimDeger"),
            DegisimUid = Metin(cart, "degisimUid"),
            KuponKod = Metin(cart, "kuponKod") ?? "",
            Promosyon = prm,
            FiyatListesiUid = Metin(cart, "fiyatListesiUid") is { Length: > 0 } flu ? flu : null,
            FiyatListesiAdi = Metin(cart, "fiyatListesiAdi"),
            FiyatRevizyonu = (long)Sayi(cart, "fiyatRevizyonu"),
        };
    }

    /// <summary>
    /// Returns null for a missing key and for any value that is not a string, numbers included.
    /// </summary>
    private static string? Metin(System.Text.Json.JsonElement o, string ad)
        => o.TryGetProperty(ad, out var v) && v.ValueKind == System.Text.Json.JsonValueKind.String ? v.GetString() : null;

    /// <summary>
    /// Returns 0 for a missing key, a non-number, or a number outside decimal range, where
    /// TryGetDecimal fails.
    /// </summary>
    private static decimal Sayi(System.Text.Json.JsonElement o, string ad)
        => o.TryGetProperty(ad, out var v) && v.ValueKind == System.Text.Json.JsonValueKind.Number && v.TryGetDecimal(out var d) ? d : 0;
}
