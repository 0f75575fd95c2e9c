/*
 * Builds the user's own profile card from the profile reply and turns an edited card back into the
 * update request.
 */
using Google.Protobuf.WellKnownTypes;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Kendi profilindeki görünüm — proto User alanlarındaki sarıcı-tip null/önemsiz-varsayılan farkları burada karara bağlanır, UI'da tekrar yok.</summary>
public sealed record ProfilKarti(string KullaniciAdi, string AdSoyad, string Email, string CepTel, int Rol, DateTime? SonGiris)
{
    public static ProfilKarti Coz(ProfileResponse y)
    {
        ArgumentNullException.ThrowIfNull(y);
        // A missing User becomes an empty one, so an unset username or email reads as "" and a
        // missing last login leaves SonGiris null; a present last login is converted from the
        // timestamp to local time.
        var u = y.User ?? new User();
        return new ProfilKarti(
            u.HasUsername ? u.Username : "",
            u.FullName,
            u.HasEmail ? u.Email : "",
            y.CepTel,
            u.RoleType,
            u.LastLogin?.ToDateTime().ToLocalTime());
    }

    /// <summary>Düzenleme formundan (trim'lenmiş) güncelleme gövdesi; ad soyad boşsa <see cref="ArgumentException"/>.</summary>
    public ProfileUpdateRequest Girdi()
    {
        // A name made only of spaces is rejected as well.
        if (string.IsNullOrWhiteSpace(AdSoyad))
            throw new ArgumentException("Ad soyad boş olamaz.");
        // Proto alanlarına null atanamaz.
        return new ProfileUpdateRequest { FullName = AdSoyad.Trim(), Email = (Email ?? "").Trim(), CepTel = (CepTel ?? "").Trim() };
    }
}
