/*
 * Builds the sales summary and Z report JSON text from a SatisOzetiRaporu. Yaz fills a single
 * JsonObject with totals and arrays, and a small helper maps each row type to its array elements.
 * The object is then serialized in one call. All money passes through S, which rounds to two
 * places, and times are written in the round-trip "O" format.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio.Uygulama.ArkaOfis;

/// Z raporu/satış özeti JSON biçimi. Para tutarları 2 basamağa yuvarlanır.
public static class WebKasaRaporuJson
{
    public static string Yaz(SatisOzetiRaporu r)
    {
        // The key names set the output shape exactly, so renaming one changes the JSON text.
        ArgumentNullException.ThrowIfNull(r);
        var o = new JsonObject
        {
            ["girisToplam"] = S(r.ToplamGiris),
            ["cikisToplam"] = S(r.ToplamCikis),
            ["netPara"] = S(r.NetNakitAkisi),
            ["hesaplar"] = new JsonArray(r.Hesaplar.Select(Hesap).ToArray()),
            ["ciro"] = S(r.Ciro),
            ["pesin"] = S(r.PesinCiro),
            ["veresiye"] = S(r.VeresiyeCiro),
            ["iade"] = S(r.Iadeler),
            ["netCiro"] = S(r.NetCiro),
            ["fisSayisi"] = r.SatisAdedi,
            ["iadeSayisi"] = r.IadeAdedi,
            ["ortalamaFis"] = S(r.OrtalamaFis),
            ["nakit"] = S(r.Nakit), ["kart"] = S(r.Kart), ["havale"] = S(r.Havale),
            ["dilimler"] = new JsonArray(),
            ["kasiyerler"] = new JsonArray(r.Kasiyerler.Select(Kasiyer).ToArray()),
            ["fisler"] = new JsonArray(r.Fisler.Select(Fis).ToArray()),
            ["fisToplam"] = r.FisToplamSayisi,
            ["hesapDetaylari"] = new JsonArray(r.HesapDetaylari.Select(HesapDetay).ToArray()),
            ["ciroKirilim"] = new JsonArray(r.CiroKirilim.Select(Evrak).ToArray()),
            ["islemTuruDokumu"] = new JsonArray(r.IslemTuruDokumu.Select(Evrak).ToArray()),
            ["vardiyalar"] = new JsonArray(r.Vardiyalar.Select(Vardiya).ToArray()),
            ["nakitFark"] = S(r.NakitFarki),
            ["askidaAdet"] = r.AskidaAdet, ["askidaTutar"] = S(r.AskidaTutar),
            ["silinenAdet"] = r.SilinenAdet, ["silinenTutar"] = S(r.SilinenTutar),
            ["iptalFisAdet"] = r.IptalFisAdet, ["iptalFisTutar"] = S(r.IptalFisTutar)
        };
        // ToJsonString with default options produces compact output without indentation.
        return o.ToJsonString();
    }

    /// <summary>
    /// decimal.Round uses banker's rounding by default, so 2.345 becomes 2.34 and 2.355 becomes
    /// 2.36.
    /// </summary>
    private static JsonNode S(decimal v) => JsonValue.Create(decimal.Round(v, 2));

    /// <summary>
    /// Missing opening and closing balances are still written, as JSON null.
    /// </summary>
    private static JsonObject Hesap(SatisOzetiHesap h) => new()
    {
        ["payAccountId"] = h.Id,
        ["kod"] = h.Kod,
        ["ad"] = h.Ad,
        ["tip"] = h.Tip,
        ["satis"] = S(h.Satis),
        ["tahsilat"] = S(h.Tahsilat),
        ["odeme"] = S(h.Odeme),
        ["net"] = S(h.Net),
        ["devir"] = h.Devir is { } de ? S(de) : null,
        ["kapanis"] = h.Kapanis is { } ka ? S(ka) : null,
        ["doviz"] = h.Doviz,
        ["dovizSimgesi"] = h.DovizSimgesi,
        ["satisDoviz"] = S(h.SatisDoviz),
        ["tahsilatDoviz"] = S(h.TahsilatDoviz),
        ["odemeDoviz"] = S(h.OdemeDoviz),
        ["netDoviz"] = S(h.NetDoviz)
    };

    private static JsonObject HesapDetay(SatisOzetiHesapDetay d) => new()
    {
        ["payAccountId"] = d.HesapId,
        ["hesapAd"] = d.HesapAd,
        ["tip"] = d.Tip,
        ["transType"] = d.EvrakTuru,
        ["evrakAd"] = d.EvrakAd,
        ["adet"] = d.Adet,
        ["tutar"] = S(d.Tutar),
        ["tutarDoviz"] = S(d.TutarDoviz)
    };

    /// <summary>
    /// This helper is shared by both the revenue breakdown and the transaction type listing.
    /// </summary>
    private static JsonObject Evrak(SatisOzetiEvrak e) => new()
    {
        ["transType"] = e.EvrakTuru, ["ad"] = e.Ad, ["adet"] = e.Adet, ["tutar"] = S(e.Tutar)
    };

    private static JsonObject Kasiyer(SatisOzetiKasiyer k) => new()
    {
        ["userId"] = k.Id, ["ad"] = k.Ad, ["fisSayisi"] = k.FisAdedi,
        ["ciro"] = S(k.Ciro), ["nakit"] = S(k.Nakit), ["kart"] = S(k.Kart)
    };

    /// <summary>
    /// The time is written in ISO 8601 round-trip form with the invariant culture, so the output
    /// does not depend on the machine's locale.
    /// </summary>
    private static JsonObject Fis(SatisOzetiFis f) => new()
    {
        ["docNum"] = f.BelgeNo, ["zaman"] = f.Zaman.ToString("O", CultureInfo.InvariantCulture),
        ["kasiyer"] = f.Kasiyer, ["tutar"] = S(f.Tutar), ["iadeMi"] = f.Iade,
        ["odemeOzeti"] = f.Odeme
    };

    /// <summary>
    /// A missing close time is written as an empty string, while missing counted cash and
    /// difference are written as null.
    /// </summary>
    private static JsonObject Vardiya(SatisOzetiVardiya v) => new()
    {
        ["uid"] = v.Uid, ["kasiyer"] = v.Kasiyer, ["hesapAd"] = v.HesapAd,
        ["acilis"] = v.Acilis.ToString("O", CultureInfo.InvariantCulture),
        ["kapanis"] = v.Kapanis?.ToString("O", CultureInfo.InvariantCulture) ?? "",
        ["durum"] = v.Durum,
        ["acilisNakit"] = S(v.AcilisNakdi), ["beklenen"] = S(v.Beklenen),
        ["sayilan"] = v.Sayilan is { } s2 ? S(s2) : null,
        ["fark"] = v.Fark is { } f ? S(f) : null
    };
}
