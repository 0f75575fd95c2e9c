/*
 * Validates a password change locally; the rules are checked in a fixed order, so the first one
 * that fails sets the message.
 */
namespace NorsaVio.Uygulama.Sunucu;

/// <summary>
/// Şifre değişikliği denetimi: en az 8 karakter, yeni şifre ile tekrarı aynı,
/// yeni şifre eskisinden farklı.
/// </summary>
public static class SifreKurali
{
    public const int EnAzUzunluk = 8;

    /// <summary>Sunucuya gitmeden önceki denetim: geçersizse ArgumentException.</summary>
    public static void Denetle(string eski, string yeni, string tekrar)
    {
        if (string.IsNullOrEmpty(eski) || string.IsNullOrEmpty(yeni))
            throw new ArgumentException("Mevcut ve yeni şifre zorunlu.");
        // Length counts UTF-16 characters.
        if (yeni.Length < EnAzUzunluk)
            throw new ArgumentException($"Yeni şifre en az {EnAzUzunluk} karakter olmalı.");
        // The comparison is ordinal, so a case difference counts as a mismatch and a null repeat
        // never matches the non-empty new password.
        if (!string.Equals(yeni, tekrar, StringComparison.Ordinal))
            throw new ArgumentException("Yeni şifreler uyuşmuyor.");
        // Also ordinal: a new password that differs from the current one only in case is accepted.
        if (string.Equals(yeni, eski, StringComparison.Ordinal))
            throw new ArgumentException("Yeni şifre mevcut şifreyle aynı olamaz.");
    }
}
