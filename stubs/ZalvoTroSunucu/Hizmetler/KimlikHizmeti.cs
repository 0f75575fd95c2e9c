/*
 * KimlikServisi: login with firm code (x-tenant-code header), user name and password, which opens a
 * session whose bearer token every other call needs; the firm's program set, modules and
 * parameters; session renewal (a new token replaces the old one), logout, password change and the
 * user's own profile. Users and passwords are the ones the data store holds: the manager and cashier
 * of the settings file and the users YonetimServisi creates.
 */
using System.Globalization;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class KimlikHizmeti(Depo depo) : KimlikServisi.KimlikServisiBase
{
    /// <summary>Programın şifre kuralıyla aynı alt sınır.</summary>
    public const int SifreEnAz = 8;

    public override Task<LoginResponse> GirisYap(LoginRequest request, ServerCallContext context)
    {
        new AlanDenetimi().Dolu("username", request.Username).Dolu("password", request.Password).Denetle();
        if (!Yetki.FirmaTutar(depo, context.RequestHeaders.GetValue("x-tenant-code")))
            throw new RpcException(new Status(StatusCode.Unauthenticated, "Firma kodu tanınmadı."));
        var kayit = depo.Yaz(v =>
        {
            var k = v.Kullanicilar.FirstOrDefault(k =>
                string.Equals(k.Kart.Username, request.Username.Trim(), StringComparison.OrdinalIgnoreCase));
            if (k is null || !k.Kart.Status || !Depo.SifreDogru(k.SifreOzeti, request.Password))
                throw new RpcException(new Status(StatusCode.Unauthenticated, "Kullanıcı adı ya da şifre hatalı."));
            k.Kart.LastLogin = Timestamp.FromDateTime(DateTime.UtcNow);
            return (Kart: k.Kart.Clone(), k.SifreDegismeli, v.TenantUid);
        });
        var oturum = depo.OturumAc(kayit.Kart.Id);
        var a = depo.Ayarlar;
        return Task.FromResult(new LoginResponse
        {
            Token = oturum.Jeton,
            TenantUid = kayit.TenantUid,
            User = Kullanici(kayit.Kart),
            MustChangePassword = kayit.SifreDegismeli,
            RunApp = a.Programlar,
            Modules = { a.Moduller },
            Parameters = { a.Parametreler },
        });
    }

    public override Task<CurrentUserResponse> Ben(CurrentUserRequest request, ServerCallContext context)
    {
        var a = depo.Ayarlar;
        return Task.FromResult(new CurrentUserResponse
        {
            RunApp = a.Programlar,
            Modules = { a.Moduller },
            Parameters = { a.Parametreler },
        });
    }

    public override Task<SessionRenewResponse> OturumYenile(SessionRenewRequest request, ServerCallContext context)
    {
        var eski = Yetki.Cagiran(context).Oturum;
        var yeni = depo.OturumAc(eski.KullaniciId);
        depo.OturumKapat(eski.Jeton);
        return Task.FromResult(new SessionRenewResponse
        {
            Token = yeni.Jeton,
            ExpiresAt = yeni.Bitis.UtcDateTime.ToString("O", CultureInfo.InvariantCulture),
        });
    }

    public override Task<KimlikBosYanit> CikisYap(LogoutRequest request, ServerCallContext context)
    {
        depo.OturumKapat(Yetki.Cagiran(context).Oturum.Jeton);
        return Task.FromResult(new KimlikBosYanit());
    }

    public override Task<KimlikBosYanit> SifreDegistir(PasswordChangeRequest request, ServerCallContext context)
    {
        var denetim = new AlanDenetimi().Dolu("old_password", request.OldPassword).Dolu("new_password", request.NewPassword);
        if (request.NewPassword.Length is > 0 and < SifreEnAz)
            denetim.Ekle("new_password", AlanDenetimi.Gecersiz, $"Yeni şifre en az {SifreEnAz} karakter olmalı.");
        else if (request.NewPassword.Length > 0 && request.NewPassword == request.OldPassword)
            denetim.Ekle("new_password", AlanDenetimi.Gecersiz, "Yeni şifre mevcut şifreyle aynı olamaz.");
        denetim.Denetle();
        var id = Yetki.Cagiran(context).Kullanici.Id;
        depo.Yaz(v =>
        {
            var k = v.Kullanicilar.First(k => k.Kart.Id == id);
            if (!Depo.SifreDogru(k.SifreOzeti, request.OldPassword))
                new AlanDenetimi().Ekle("old_password", AlanDenetimi.Gecersiz, "Mevcut şifre yanlış.").Denetle();
            var eski = k.Kart.Clone();
            k.SifreOzeti = Depo.SifreOzeti(request.NewPassword);
            k.SifreDegismeli = false;
            k.Kart.PasswordChangedAt = Timestamp.FromDateTime(DateTime.UtcNow);
            Denetim.Yaz(v, context, Denetim.Guncelleme, Denetim.Kullanici, k.Kart.Uid, eski, k.Kart);
            return k;
        });
        return Task.FromResult(new KimlikBosYanit());
    }

    public override Task<ProfileResponse> ProfilGetir(ProfileGetRequest request, ServerCallContext context)
    {
        var id = Yetki.Cagiran(context).Kullanici.Id;
        return Task.FromResult(depo.Oku(v => Profil(v.Kullanicilar.First(k => k.Kart.Id == id))));
    }

    public override Task<ProfileResponse> ProfilGuncelle(ProfileUpdateRequest request, ServerCallContext context)
    {
        new AlanDenetimi().Dolu("full_name", request.FullName).Denetle();
        var id = Yetki.Cagiran(context).Kullanici.Id;
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = v.Kullanicilar.First(k => k.Kart.Id == id);
            var eski = k.Kart.Clone();
            k.Kart.FullName = request.FullName.Trim();
            if (request.Email.Trim().Length > 0) k.Kart.Email = request.Email.Trim();
            else k.Kart.ClearEmail();
            KullaniciVerisi.Yaz(k.Kart, "cepTel", request.CepTel.Trim());
            k.Kart.UpdatedAt = Timestamp.FromDateTime(DateTime.UtcNow);
            Denetim.Yaz(v, context, Denetim.Guncelleme, Denetim.Kullanici, k.Kart.Uid, eski, k.Kart);
            return Profil(k);
        }));
    }

    /// <summary>Cep telefonu, yöneticinin kullanıcı kartında yazdığı yerde, kartın ek verisinde durur.</summary>
    private static ProfileResponse Profil(KullaniciKaydi k) => new() { User = Kullanici(k.Kart), CepTel = KullaniciVerisi.Oku(k.Kart, "cepTel") };

    /// <summary>Yönetimdeki kullanıcı kartının kimlik servisindeki biçimi.</summary>
    public static User Kullanici(ManagedUser m)
    {
        var u = new User { Uid = m.Uid, Id = m.Id, FullName = m.FullName, RoleType = m.RoleType };
        if (m.HasStoreId) u.StoreId = m.StoreId;
        if (m.HasUsername) u.Username = m.Username;
        if (m.HasEmail) u.Email = m.Email;
        if (m.HasPermissions) u.Permissions = m.Permissions;
        if (m.HasReasonPermissions) u.ReasonPermissions = m.ReasonPermissions;
        if (m.HasDefaultPayAccountId) u.DefaultPayAccountId = m.DefaultPayAccountId;
        if (m.LastLogin is not null) u.LastLogin = m.LastLogin.Clone();
        return u;
    }
}
