/*
 * Keeps this terminal's settings as plain properties and moves them to and from the local store as
 * pairs of names and text. Yukle and Kaydet both go through every public read-write instance
 * property returned by Alanlar, so a new property of that kind is saved under its own name without
 * further code. A remembered password is stored beside a scope string from SifreKapsami.
 */
using System.Globalization;
using System.Reflection;
using NorsaVio.Uygulama.Kuyruk;

namespace NorsaVio.Uygulama.Depo;

/// <summary>
/// Bu bilgisayarın kendi ayarı; yerel depoda tutulur.
/// </summary>
public sealed class KasaAyarlari
{
    public string SunucuAdresi { get; set; } = "";

    public string FirmaKodu { get; set; } = "";

    public CalismaModu CalismaModu { get; set; } = CalismaModu.Hibrit;

    public string Palet { get; set; } = "";

    public string Gorunum { get; set; } = "";

    public string YerlesimDurumu { get; set; } = "";

    public string SonKullanici { get; set; } = "";
    public bool KullaniciHatirla { get; set; } = true;
    public bool SifreHatirla { get; set; } = false;
    public bool TeraziBayrakBarkod { get; set; } = false;

    public bool AskiFisiYazdir { get; set; } = false;

    public string FisYazicisi { get; set; } = "";
    public string FisYaziciAdresi { get; set; } = "";
    public int FisYaziciPort { get; set; } = 9100;
    public bool FisOtomatikBas { get; set; } = true;
    public int FisGenislikMm { get; set; } = 80;

    public bool DegisimFisiOtomatikBas { get; set; } = false;

    public bool BarkodKodArama { get; set; } = true;

    /// <summary>Şifre, hangi sunucu, firma ve kullanıcı için saklandığıyla yan yana tutulur.</summary>
    public string HatirlananSifre { get; set; } = "";

    public string HatirlananSifreKapsami { get; set; } = "";

    public static string SifreKapsami(string sunucu, string firma, string kullanici) =>
        string.Join(
            '|',
            sunucu.Trim().TrimEnd('/').ToLowerInvariant(),
            firma.Trim().ToLowerInvariant(),
            kullanici.Trim().ToLowerInvariant());

    /// <summary>
    /// Clears the password and its scope together, so a scope is never left behind without its
    /// password.
    /// </summary>
    public void HatirlananSifreyiSil()
    {
        HatirlananSifre = "";
        HatirlananSifreKapsami = "";
    }

    public long VardiyaId { get; set; }

    public long VardiyaKasaId { get; set; }

    public string VardiyaUid { get; set; } = "";

    public bool SunucuAyarliMi => !string.IsNullOrWhiteSpace(SunucuAdresi)
                               && !string.IsNullOrWhiteSpace(FirmaKodu);

    // ----- depo üzerinde -----

    public static KasaAyarlari Yukle(YerelDepo depo)
    {
        var d = depo.AyarlariOku();
        var sonuc = new KasaAyarlari();
        foreach (var prop in Alanlar())
        {
            // A key missing from the store leaves the property at its initialiser default.
            if (!d.TryGetValue(prop.Name, out var deger))
                continue;
            try
            {
                // Enums are parsed by name without regard to case, which matches the name text
                // that Kaydet writes. Other types use the invariant culture, so "True" becomes
                // true and "9100" becomes 9100.
                prop.SetValue(sonuc, prop.PropertyType.IsEnum
                    ? Enum.Parse(prop.PropertyType, deger, ignoreCase: true)
                    : Convert.ChangeType(deger, prop.PropertyType, CultureInfo.InvariantCulture));
            }
            catch (Exception e) when (e is FormatException or InvalidCastException or ArgumentException or OverflowException)
            {
                // Bozuk bir değer varsayılana düşer; tercihler yüzünden kasa açılmaz.
            }
        }
        return sonuc;
    }

    public void Kaydet(YerelDepo depo)
    {
        var d = new Dictionary<string, string>();
        foreach (var prop in Alanlar())
            d[prop.Name] = Convert.ToString(prop.GetValue(this), CultureInfo.InvariantCulture) ?? "";
        depo.AyarlariYaz(d);
    }

    /// <summary>
    /// Requiring both a getter and a setter leaves out computed read-only properties such as
    /// SunucuAyarliMi.
    /// </summary>
    private static IEnumerable<PropertyInfo> Alanlar() =>
        typeof(KasaAyarlari).GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite);
}
