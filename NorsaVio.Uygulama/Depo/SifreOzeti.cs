/*
 * Produces and checks salted password hashes stored as text that describes itself. Uret derives 32
 * bytes with PBKDF2-SHA256 from a random 16-byte salt. It joins the algorithm, iteration count,
 * salt and hash with '$'. Dogrula splits that text and repeats the derivation with the parameters
 * it holds.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace NorsaVio.Uygulama.Depo;

/// <summary>
/// Kasa girişinde denetlenen kullanıcı şifresini kasada açık tutmayı önler. Şifre, rastgele
/// tuzla PBKDF2-SHA256 özeti olarak saklanır.
/// </summary>
public static class SifreOzeti
{
    private const string Algoritma = "pbkdf2-sha256";
    private const int Yineleme = 100_000;
    private const int TuzBoyu = 16;
    private const int OzetBoyu = 32;

    public static string Uret(string sifre)
    {
        ArgumentNullException.ThrowIfNull(sifre);
        byte[] tuz = RandomNumberGenerator.GetBytes(TuzBoyu);
        byte[] ozet = Rfc2898DeriveBytes.Pbkdf2(
            sifre,
            tuz,
            Yineleme,
            HashAlgorithmName.SHA256,
            OzetBoyu);
        // The result has four fields, for example pbkdf2-sha256$100000$ followed by 24 and then 44
        // Base64 characters. Base64 never contains '$', so splitting on '$' can't go wrong.
        return string.Join('$',
            Algoritma,
            Yineleme.ToString(CultureInfo.InvariantCulture),
            Convert.ToBase64String(tuz),
            Convert.ToBase64String(ozet));
    }

    public static bool Dogrula(string sifre, string ozet)
    {
        if (sifre is null || string.IsNullOrEmpty(ozet))
            return false;
        var parcalar = ozet.Split('$');
        if (parcalar.Length != 4 || parcalar[0] != Algoritma)
            return false;
        // NumberStyles.None rejects signs, spaces and separators. The iteration count is taken
        // from the record, so a hash made with a different count still verifies.
        if (!int.TryParse(parcalar[1], System.Globalization.NumberStyles.None,
            CultureInfo.InvariantCulture, out int yineleme) || yineleme <= 0)
            return false;
        byte[] tuz, beklenen;
        try
        {
            tuz = Convert.FromBase64String(parcalar[2]);
            beklenen = Convert.FromBase64String(parcalar[3]);
        }
        catch (FormatException)
        {
            return false;
        }
        // Derives as many bytes as the stored hash holds. The comparison takes fixed time, so its
        // timing doesn't show how many leading bytes match.
        byte[] hesaplanan = Rfc2898DeriveBytes.Pbkdf2(
            sifre,
            tuz,
            yineleme,
            HashAlgorithmName.SHA256,
            beklenen.Length);
        return CryptographicOperations.FixedTimeEquals(hesaplanan, beklenen);
    }
}
