/*
 * Turns a password into a text record marked by a prefix, and turns it back. On Windows the bytes
 * are protected for the current user with ProtectedData. On other systems they are encrypted with
 * AES-GCM under a 32-byte key file kept in the given folder. Coz returns null instead of throwing
 * whenever a record can't be opened.
 */
using System.Security.Cryptography;
using System.Text;

namespace NorsaVio.Uygulama.Depo;

/// <summary>
/// "Şifreyi Hatırla" için şifre kasası. Windows'ta DPAPI, diğer sistemlerde yerel anahtar
/// dosyasıyla AES-GCM kullanılır; çözülemeyen kayıt için yeniden girilmesi istenir.
/// </summary>
public static class SifreKasasi
{
    private const string DpapiOnEki = "dpapi:";
    private const string AesOnEki = "aes:";

    private const int AnahtarBitlik = 256;

    public static string Sifrele(string sifre, string anahtarKlasoru)
    {
        var baytlar = Encoding.UTF8.GetBytes(sifre);
        if (OperatingSystem.IsWindows())
        {
            return DpapiOnEki + Convert.ToBase64String(
                ProtectedData.Protect(baytlar, Ek, DataProtectionScope.CurrentUser));
        }
        // Encryption is allowed to create the key file, so the key is never null here.
        byte[] anahtar = AnahtarOku(anahtarKlasoru, olustur: true)!;
        // A fresh random 12-byte nonce for every record means two encryptions under the same key
        // never share a nonce by design.
        byte[] nonce = RandomNumberGenerator.GetBytes(AesGcm.NonceByteSizes.MaxSize);
        byte[] sifreli = new byte[baytlar.Length];
        byte[] etiket = new byte[AesGcm.TagByteSizes.MaxSize];
        using (var gcm = new AesGcm(anahtar, etiket.Length))
            gcm.Encrypt(nonce, baytlar, sifreli, etiket, Ek);

        // The record is laid out as nonce, then tag, then ciphertext, and Coz slices it in that
        // order. For example, a 5-byte password gives 12 + 16 + 5 = 33 bytes before Base64.
        return AesOnEki + Convert.ToBase64String(nonce.Concat(etiket).Concat(sifreli).ToArray());
    }

    public static string? Coz(string kayit, string anahtarKlasoru)
    {
        try
        {
            if (kayit.StartsWith(DpapiOnEki, StringComparison.Ordinal))
            {
                // Records made with DPAPI open only on Windows, so on other systems they count as
                // unreadable.
                if (!OperatingSystem.IsWindows())
                    return null;
                byte[] baytlar = Convert.FromBase64String(kayit[DpapiOnEki.Length..]);
                return Encoding.UTF8.GetString(
                    ProtectedData.Unprotect(baytlar, Ek, DataProtectionScope.CurrentUser));
            }
            if (kayit.StartsWith(AesOnEki, StringComparison.Ordinal))
            {
                byte[]? anahtar = AnahtarOku(anahtarKlasoru, olustur: false);
                if (anahtar is null)
                    return null;
                byte[] paket = Convert.FromBase64String(kayit[AesOnEki.Length..]);
                int nonceBoyu = AesGcm.NonceByteSizes.MaxSize;
                int etiketBoyu = AesGcm.TagByteSizes.MaxSize;
                // A shorter packet can't hold both the nonce and the tag. A packet of exactly 28
                // bytes decodes to an empty password.
                if (paket.Length < nonceBoyu + etiketBoyu)
                    return null;
                byte[] sifre = new byte[paket.Length - nonceBoyu - etiketBoyu];
                using var gcm = new AesGcm(anahtar, etiketBoyu);
                // The arguments go in the order nonce, ciphertext, tag, plaintext, associated
                // data. A different key, changed bytes or a different Ek makes the tag check throw
                // CryptographicException, which is caught below.
                gcm.Decrypt(paket.AsSpan(0, nonceBoyu),
                    paket.AsSpan(nonceBoyu + etiketBoyu),
                    paket.AsSpan(nonceBoyu, etiketBoyu),
                    sifre, Ek);
                return Encoding.UTF8.GetString(sifre);
            }
            return null;
        }
        catch (Exception e) when (e is CryptographicException or FormatException or IOException or UnauthorizedAccessException)
        {
            return null;
        }
    }

    private static byte[]? AnahtarOku(string klasor, bool olustur)
    {
        string yol = Path.Combine(klasor, "giris.anahtar");
        if (File.Exists(yol))
        {
            byte[] mevcut = File.ReadAllBytes(yol);
            // A key file of any other length is not used. Reading then returns null, while
            // encryption overwrites the file with a new key, after which earlier aes records can't
            // be opened.
            if (mevcut.Length == AnahtarBitlik / 8)
                return mevcut;
            if (!olustur)
                return null;
        }
        if (!olustur)
            return null;

        Directory.CreateDirectory(klasor);
        byte[] yeni = RandomNumberGenerator.GetBytes(AnahtarBitlik / 8);
        File.WriteAllBytes(yol, yeni);
        // On Unix-like systems the key file is limited to read and write by its owner.
        if (!OperatingSystem.IsWindows())
            File.SetUnixFileMode(yol, UnixFileMode.UserRead | UnixFileMode.UserWrite);
        return yeni;
    }

    /// <summary>
    /// Bound as associated data in both directions, so a record decrypts only with this exact
    /// context.
    /// </summary>
    private static readonly byte[] Ek = Encoding.UTF8.GetBytes("NorsaVio.Giris.Sifre");
}
