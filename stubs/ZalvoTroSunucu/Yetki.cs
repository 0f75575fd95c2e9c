/*
 * Who is calling, and may they. KimlikDenetimi runs before every gRPC call except the health check
 * and the login: it checks the x-tenant-code header against the firm code and the bearer token
 * against the open sessions, and leaves the caller's session and user card in the call's UserState.
 * The services then ask Yetki for the caller and for permissions: roles 1 and 2 may do everything,
 * role 3 only what its permission list names. Every refusal is an RpcException with the status
 * code the program sorts errors by (Unauthenticated, PermissionDenied).
 */
using System.Text.Json;
using Grpc.Core;
using Grpc.Core.Interceptors;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu;

/// <summary>Çağıranın oturumu ve kullanıcı kartı (çağrı anındaki kopya).</summary>
public sealed record Cagiran(OturumKaydi Oturum, ManagedUser Kullanici);

/// <summary>Oturum ve yetki denetimi.</summary>
public static class Yetki
{
    private const string Anahtar = "cagiran";

    /// <summary>Jeton istemeyen çağrılar.</summary>
    private static readonly HashSet<string> Acik = new(StringComparer.Ordinal)
    {
        "/ticari.v1.SaglikServisi/Durum",
        "/ticari.v1.KimlikServisi/GirisYap",
    };

    /// <summary>Çağıranı bulur ve çağrıya bağlar; bulunamazsa Unauthenticated.</summary>
    public static void Dogrula(Depo depo, ServerCallContext baglam)
    {
        if (Acik.Contains(baglam.Method)) return;
        var cagiran = Bul(depo, baglam.RequestHeaders.GetValue("x-tenant-code"), baglam.RequestHeaders.GetValue("authorization"))
            ?? throw Oturumsuz();
        baglam.UserState[Anahtar] = cagiran;
    }

    /// <summary>
    /// Firma kodu ve <c>Bearer</c> jetonundan çağıranı bulur; firma tutmaz, jeton yok ya da süresi
    /// dolmuşsa, kullanıcı pasifse null. Yükleme ucu da bunu kullanır.
    /// </summary>
    public static Cagiran? Bul(Depo depo, string? firmaKodu, string? yetkilendirme)
    {
        if (!FirmaTutar(depo, firmaKodu)) return null;
        const string onEk = "Bearer ";
        if (yetkilendirme is null || !yetkilendirme.StartsWith(onEk, StringComparison.OrdinalIgnoreCase)) return null;
        var oturum = depo.OturumBul(yetkilendirme[onEk.Length..].Trim());
        if (oturum is null) return null;
        var kart = depo.Oku(v => v.Kullanicilar.FirstOrDefault(k => k.Kart.Id == oturum.KullaniciId)?.Kart.Clone());
        return kart is { Status: true } ? new Cagiran(oturum, kart) : null;
    }

    /// <summary>Firma kodu başlığı bu sunucunun firmasını mı gösteriyor.</summary>
    public static bool FirmaTutar(Depo depo, string? firmaKodu) =>
        string.Equals(firmaKodu?.Trim(), depo.Oku(v => v.FirmaKodu), StringComparison.OrdinalIgnoreCase);

    public static Cagiran Cagiran(ServerCallContext baglam) =>
        baglam.UserState.TryGetValue(Anahtar, out var c) ? (Cagiran)c : throw Oturumsuz();

    /// <summary>Yönetici rolleri (1, 2) her şeye, rol 3 yalnız yetki listesindekilere yetkilidir.</summary>
    public static bool Yetkili(ManagedUser kullanici, string kod) =>
        kullanici.RoleType is 1 or 2 || Kodlar(kullanici.HasPermissions ? kullanici.Permissions : "").Contains(kod);

    /// <summary>Çağıranın <paramref name="kod"/> yetkisi yoksa PermissionDenied.</summary>
    public static Cagiran Iste(ServerCallContext baglam, string kod)
    {
        var cagiran = Cagiran(baglam);
        if (!Yetkili(cagiran.Kullanici, kod))
            throw new RpcException(new Status(StatusCode.PermissionDenied, $"Bu işlem için yetkiniz yok ({kod})."));
        return cagiran;
    }

    /// <summary>Yalnız yöneticinin (rol 1, 2) yapabileceği işlem.</summary>
    public static Cagiran Yonetici(ServerCallContext baglam)
    {
        var cagiran = Cagiran(baglam);
        if (cagiran.Kullanici.RoleType is not (1 or 2))
            throw new RpcException(new Status(StatusCode.PermissionDenied, "Bu işlemi yalnız yönetici yapabilir."));
        return cagiran;
    }

    /// <summary>Yetki listesi bir JSON dizisidir (ör. <c>["invoice.write"]</c>).</summary>
    private static IReadOnlyCollection<string> Kodlar(string ham)
    {
        try { return JsonSerializer.Deserialize<string[]>(ham) ?? []; }
        catch (JsonException) { return []; }
    }

    private static RpcException Oturumsuz() =>
        new(new Status(StatusCode.Unauthenticated, "Oturum yok ya da süresi doldu — yeniden giriş yapın."));
}

/// <summary>Jeton isteyen her gRPC çağrısını <see cref="Yetki.Dogrula"/> ile denetler.</summary>
public sealed class KimlikDenetimi(Depo depo) : Interceptor
{
    public override Task<TResponse> UnaryServerHandler<TRequest, TResponse>(TRequest request,
        ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
    {
        Yetki.Dogrula(depo, context);
        return continuation(request, context);
    }
}
