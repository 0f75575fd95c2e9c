/*
 * Maps a server product unit to an immutable record, and validates user input for a new extra unit
 * before building its save request. Coz reads the server message. Girdi checks the unit name
 * against the base unit and against the names already on the product, then parses the multiplier
 * from text. It throws ArgumentException with a user-facing message on the first rule broken.
 */
using System.Globalization;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Bir ürünün ek birimi: "koli" gibi. Taban birim (stok adedinin birimi) değildir;
/// <see cref="Carpan"/> bir ek birimin kaç taban birim ettiğini gösterir ve ondalık
/// olarak geçer (<see cref="Para"/> ile okunup yazılır).
/// </summary>
public sealed record UrunBirimi(string Uid, string Birim, decimal Carpan, string Barkod)
{
    public static UrunBirimi Coz(ProductUnit u)
    {
        ArgumentNullException.ThrowIfNull(u);
        return new UrunBirimi(u.Uid, u.Unit, Para.Oku(u.Multiply), u.Barcode);
    }

    /// <summary>Girdi — <paramref name="mevcutBirimler"/>: zaten tanımlı ek birim adları
    /// (baştaki/sondaki boşluklar ve büyük/küçük harf yok sayılarak karşılaştırılır). Aynı
    /// ürüne aynı birim adının ikinci kez eklenmesi net bir hata mesajıyla reddedilir.</summary>
    public static ProductUnitSaveRequest Girdi(string urunUid, string birim, string carpan, string barkod,
        string tabanBirim = "", IEnumerable<string>? mevcutBirimler = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(urunUid);
        if (string.IsNullOrWhiteSpace(birim)) throw new ArgumentException("Birim adı boş olamaz.");

        string b = birim.Trim();

        // Ek birim, ürünün taban birimiyle aynı adı taşıyamaz.
        if (tabanBirim.Length > 0 && string.Compare(b, tabanBirim.Trim(), CultureInfo.GetCultureInfo("tr-TR"), CompareOptions.IgnoreCase) == 0)
            throw new ArgumentException($"Ek birim taban birimle ({tabanBirim.Trim()}) aynı olamaz.");

        // Null entries in mevcutBirimler never match. Name checks run before the multiplier is
        // parsed, so a duplicate name is reported even when the multiplier is also invalid.
        if (mevcutBirimler != null && mevcutBirimler.Any(m => string.Compare(m?.Trim(), b, CultureInfo.GetCultureInfo("tr-TR"), CompareOptions.IgnoreCase) == 0))
            throw new ArgumentException($"\"{b}\" birimi bu üründe zaten tanımlı.");

        // "12" de, "12,5" de, "1.250,50" de kabul — "," ondalık ayırıcı sayılır. Hem virgül
        // hem nokta geçerse noktalar binlik ayırıcı sayılıp silinir, ardından virgül noktaya
        // çevrilir.
        string cc = (carpan ?? "").Trim().Replace(" ", "", StringComparison.Ordinal);
        // Trace: "1.250,50" has both separators, so it becomes "1250,50", then "1250.50", and is
        // read as 1250.50. "1,250" has only a comma and reads as 1.25, while "1.5" keeps its dot
        // as the decimal point.
        if (cc.Contains(',') && cc.Contains('.')) cc = cc.Replace(".", "", StringComparison.Ordinal);
        cc = cc.Replace(',', '.');
        // Zero and negative values are rejected with the same message as unparsable text. Only
        // empty input gets the prompt that names the unit and the base unit.
        if (!decimal.TryParse(cc, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal m) || m <= 0m)
        {
            string mesaj = cc.Length == 0
                ? $"{b} için çarpan girin (1 {b} kaç {(tabanBirim.Length > 0 ? tabanBirim.Trim() : "taban birim")}?)."
                : $"Çarpan sıfırdan büyük bir sayı olmalı: '{carpan}'.";
            throw new ArgumentException(mesaj);
        }

        // Uid is sent empty, and the name and barcode go out trimmed.
        return new ProductUnitSaveRequest
        {
            ProductUid = urunUid,
            Uid = "",
            Unit = b,
            Multiply = Para.Yaz(m),
            Barcode = (barkod ?? "").Trim(),
        };
    }
}
