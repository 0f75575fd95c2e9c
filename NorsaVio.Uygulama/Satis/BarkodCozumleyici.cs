/*
 * Turns a raw scanned string into a BarkodSonucu by trying readings in a fixed priority order,
 * where the first match wins. Coz works out the active express prefixes, then checks GS1, prefixed
 * commands, a leading multiply character, scale definitions and quantity*code, and otherwise
 * returns the text as a plain barcode. MiktarCoz and TeraziCoz parse quantities, and TeraziCoz
 * cuts fields with the 1-based Kes helper.
 */
namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Okutulan metni çözer: GS1, ekspres önekleri, terazi barkodları ve miktar*kod girişleri.
/// </summary>
public static class BarkodCozumleyici
{
    /// <summary>
    /// Metni kırpar ve sırayla GS1, ekspres önekleri, çarpım başlangıcı, terazi tanımları ve
    /// miktar*kod kalıbını dener; hiçbiri uymazsa metni düz barkod olarak döndürür.
    /// </summary>
    public static BarkodSonucu Coz(string? metinRaw, BarkodAyarlari ayar, DateTime? bugun = null)
    {
        ArgumentNullException.ThrowIfNull(ayar);
        var metin = (metinRaw ?? "").Trim();
        bool Onek(EkspresKarakter l) =>
          l.Aktif && l.Karakter.Length > 0 && metin.StartsWith(l.Karakter, StringComparison.Ordinal);
        if (metin.Length == 0) return new BarkodSonucu(BarkodTipi.YokSay);
        // When Ekspres is null, the default prefixes are used with Carpim replaced by
        // CarpimKarakter, and an empty CarpimKarakter falls back to "*". When Ekspres is set,
        // CarpimKarakter is ignored.
        var m = ayar.Ekspres ?? EkspresKarakterleri.Varsayilan with { Carpim = new(string.IsNullOrEmpty(ayar.CarpimKarakter) ? "*" : ayar.CarpimKarakter, true) };
        var k = m;
        // An inactive multiply prefix leaves carp empty, which turns off both the
        // leading-character check and the quantity*code step.
        var carp = k.Carpim.Aktif ? k.Carpim.Karakter : "";

        // 1) GS1 önce.
        var g = Gs1Ayristirici.Ayristir(metin, bugun);
        // GS1 is accepted only when it yields a GTIN. A count above zero becomes the quantity, and
        // any other count gives 1.
        if (g?.Gtin is { } gt)
            return new BarkodSonucu(BarkodTipi.Normal, gt, false, g.Adet is > 0 ? g.Adet.Value : 1, "", g);
        // 2) Ekspres önekli komutlar.
        if (Onek(k.MusteriCagir)) return new BarkodSonucu(BarkodTipi.MusteriKodu, metin[k.MusteriCagir.Karakter.Length..]);
        if (Onek(k.UrunKoduCagir)) return new BarkodSonucu(BarkodTipi.UrunKodu, metin[k.UrunKoduCagir.Karakter.Length..], true);
        // For parked-sale, park and receipt commands the search text stays empty and the trimmed
        // remainder goes into No.
        if (Onek(k.AskidanCagir)) return new BarkodSonucu(BarkodTipi.AskidanCagir, "", false, 1, metin[k.AskidanCagir.Karakter.Length..].Trim());
        if (Onek(k.AskiyaAl)) return new BarkodSonucu(BarkodTipi.AskiyaEkle, "", false, 1, metin[k.AskiyaAl.Karakter.Length..].Trim());
        if (Onek(k.FisCagir)) return new BarkodSonucu(BarkodTipi.FisCagir, "", false, 1, metin[k.FisCagir.Karakter.Length..].Trim());
        // 3) Çarpım karakteriyle başlayan giriş yok sayılır.
        if (carp.Length > 0 && metin.StartsWith(carp, StringComparison.Ordinal)) return new BarkodSonucu(BarkodTipi.YokSay);
        // 4) Terazi: ilk 2 hane bayrak.
        if (metin.Length >= 2 && ayar.TeraziTanimlar is { Count: > 0 } tlr)
        {
            // The first definition whose flag equals the first two characters is used. If
            // TeraziCoz returns null because the barcode part is empty, control falls through to
            // quantity*code.
            var bayrak = metin[..2];
            if (tlr.FirstOrDefault(t => t.Bayrak == bayrak) is { } tm) if (TeraziCoz(metin, tm, ayar.BayrakBarkod) is { } trr) return trr;
        }
        // 5) miktar*kod.
        if (carp.Length > 0)
        {
            var i = metin.IndexOf(carp, StringComparison.Ordinal);
            // i > 0 needs text before the character and the upper bound needs text after it. For
            // example, "3*8690" with "*" gives i=1, quantity 3 and search "8690".
            if (i > 0 && i < metin.Length - carp.Length)
            {
                var at = metin[(i + carp.Length)..];
                // A quantity that does not parse or is not positive, such as "0*x", falls through
                // to a plain barcode.
                if (MiktarCoz(metin[..i]) is { } mk && mk > 0 && at.Length > 0)
                    return new BarkodSonucu(BarkodTipi.Carpim, at, false, mk);
            }
        }
        // 6) Düz barkod.
        return new BarkodSonucu(BarkodTipi.Normal, metin);
    }

    /// <summary>Nokta veya virgül ondalıklı sayıyı çözer; boş ya da geçersizse null.</summary>
    public static decimal? MiktarCoz(string? s)
    {
        // Turning commas into dots lets "1,5" parse as 1.5 under the invariant culture.
        var t = (s ?? "").Trim().Replace(',', '.');
        return t.Length > 0
          && decimal.TryParse(t, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : null;
    }

    /// <summary>1 tabanlı başlangıçtan parça alır; aralık dışıysa "".</summary>
    private static string Kes(string s, int basla1, int uzunluk)
    {
        var i = basla1 - 1;
        // The length is clipped to the text, so Kes("ABCDE", 4, 5) gives "DE".
        return i < 0 || i >= s.Length || uzunluk <= 0 ? "" : s.Substring(i, Math.Min(uzunluk, s.Length - i));
    }

    /// <summary>
    /// Terazi barkodunu tanıma göre barkod, tam ve ondalık hanelere böler; barkod boşsa null.
    /// </summary>
    private static BarkodSonucu? TeraziCoz(string metin, TeraziBarkodTanim t, bool bayrakBarkod)
    {
        // Reading starts at position 3, after the two-character flag. For "271234501250" with
        // 5/2/3 digits, the barcode is "12345", the whole part "01" and the decimal part "250", so
        // the quantity is 1.250. With bayrakBarkod the barcode is "2712345", and the later offsets
        // do not change.
        var p = 3;
        var barkod = bayrakBarkod ? Kes(metin, 1, t.BarkodHane + 2) : Kes(metin, p, t.BarkodHane);
        p += t.BarkodHane;
        var tam = Kes(metin, p, t.TamHane);
        p += t.TamHane;
        var ond = Kes(metin, p, t.OndalikHane);
        if (barkod.Length == 0) return null;
        // A missing part counts as "0", and an unparsable result gives quantity 0.
        var mk = decimal.TryParse((tam.Length == 0 ? "0" : tam) + "." + (ond.Length == 0 ? "0" : ond),
          System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0m;
        return new BarkodSonucu(BarkodTipi.Tarti, barkod, false, mk);
    }
}
