/*
 * Formats lira and foreign amounts with tr-TR separators and converts between them with a rate
 * record. In Goster, a blank, TL or TRY choice prints lira. Any other code is looked up by KurBul,
 * converted by Cevir and printed by Yabanci. A bad rate or unit becomes 1 in every conversion, so
 * a missing rate shows the lira figure under the foreign sign.
 */
using System.Globalization;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Tutarların ekranda TL ya da seçili para biriminde gösterimi ve çevrimi.
/// Kur kaydı yoksa birim kur (1) kullanılır.</summary>
public static class ParaGosterimi
{
    public const string Tl = "TL";

    /// <summary>TL tutar, ekranda: ₺ simgesi + tr-TR biçimi.</summary>
    public static string TlBicim(decimal tutar) =>
        "₺ " + tutar.ToString("N2", Tr);

    /// <summary>Yabancı para tutar, ekranda: kodun simgesi (varsa) ya da kodun kendisi +
    /// tr-TR biçimi.</summary>
    public static string Yabanci(string kod, decimal tutar)
    {
        string sembol = Sembol(kod);
        return (sembol.Length > 0 ? sembol : kod) + " " + tutar.ToString("N2", Tr);
    }

    /// <summary>0/negatif/NaN/sonsuz kur → güvenli birim kur (1).</summary>
    public static double EtkinKur(double alis) =>
        alis > 0 && double.IsFinite(alis) ? alis : 1d;

    /// <summary>Kod → kur (büyük/küçük harf duyarsız, ilk eşleşen); listede yoksa birim kur.</summary>
    public static GosterimKuru KurBul(string kod, IReadOnlyList<GosterimKuru> kurlar)
    {
        ArgumentNullException.ThrowIfNull(kurlar);
        GosterimKuru? kur = kurlar
            .FirstOrDefault(k => string.Equals(k.Kod, kod, StringComparison.OrdinalIgnoreCase));
        // A code not in the list gets a record with Birim 1 and Alis 1, which makes Cevir return
        // the lira amount unchanged. A null code becomes an empty code.
        return kur ?? new((kod ?? "").ToUpperInvariant(), 1m, 1.0, null);
    }

    /// <summary>TL tutarı seçili para birimine çevirip biçimler; seçim yoksa ya da TL seçiliyse
    /// <see cref="TlBicim"/>.</summary>
    public static string Goster(decimal tl, string? etkinDoviz, IReadOnlyList<GosterimKuru> kurlar)
    {
        ArgumentNullException.ThrowIfNull(kurlar);
        if (string.IsNullOrWhiteSpace(etkinDoviz) || TlMi(etkinDoviz))
        {
            return TlBicim(tl);
        }
        GosterimKuru kur = KurBul(etkinDoviz, kurlar);
        return Yabanci(etkinDoviz.ToUpperInvariant(), Cevir(tl, kur));
    }

    /// <summary>TL tutarı yabancı para birimine çevirir: birimle çarpar, etkin kura böler,
    /// iki haneye yuvarlar.</summary>
    public static decimal Cevir(decimal tl, GosterimKuru kur)
    {
        ArgumentNullException.ThrowIfNull(kur);
        decimal birim = kur.Birim > 0 ? kur.Birim : 1m;
        // 100 TL at Birim 1 and Alis 32.5 gives 3.0769…, shown as 3.08. JPY at Birim 100 and Alis
        // 22 gives 454.55. A rate beyond decimal's range makes the cast throw OverflowException.
        return Math.Round(tl * birim / (decimal)EtkinKur(kur.Alis), 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>Yabancı tutarı TL'ye çevirir: etkin kurla çarpar, birime böler, iki haneye yuvarlar.</summary>
    public static decimal TlKarsiligi(decimal yabanci, GosterimKuru kur)
    {
        ArgumentNullException.ThrowIfNull(kur);
        decimal birim = kur.Birim > 0 ? kur.Birim : 1m;
        // Both directions round, so a round trip need not restore the start: 3.08 at 32.5 comes
        // back as 100.10, not 100.
        return Math.Round(yabanci * (decimal)EtkinKur(kur.Alis) / birim, 2, MidpointRounding.AwayFromZero);
    }

    public static bool TlMi(string kod) =>
        kod.Equals(Tl, StringComparison.OrdinalIgnoreCase) || kod.Equals("TRY", StringComparison.OrdinalIgnoreCase);

    /// <summary>Miktar biçimi: tam sayı → ayraçsız düz metin; ondalık → en çok üç hane, tr-TR.</summary>
    public static string Miktar(decimal m)
    {
        // Whole values print without grouping or trailing zeros, so 1500 gives 1500 and 2.000
        // gives 2. Fractions round to three places, so 1.23456 prints as 1,235.
        if (m == decimal.Truncate(m))
        {
            return decimal.Truncate(m).ToString(CultureInfo.InvariantCulture);
        }
        return m.ToString("0.###", Tr);
    }

    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Matching ignores case. Unlisted codes return empty, so Yabanci prints the code itself.
    /// </summary>
    private static string Sembol(string kod) => kod.ToUpperInvariant() switch
    {
        "USD" => "$",
        "EUR" => "€",
        "GBP" => "£",
        "JPY" or "CNY" => "¥",
        "CHF" => "₣",
        "RUB" => "₽",
        "KRW" => "₩",
        _ => "",
    };
}
