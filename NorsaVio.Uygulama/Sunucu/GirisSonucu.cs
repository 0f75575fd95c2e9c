using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Sunucu;

/// <summary>Girişin sonucu: kullanıcı, oturum bağlamı, çevrimdışı mı ve şifre değişmeli mi.</summary>
public sealed record GirisSonucu(
    User Kullanici,
    OturumBaglami Baglam,
    bool Cevrimdisi,
    bool SifreDegismeli,
    string TenantUid = "");
