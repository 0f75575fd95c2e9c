/*
 * Defines the licence statuses and the Turkish text shown for each status. Aciklama maps each
 * status to fixed text, and Bilinmiyor or any unlisted value gets the generic text.
 */
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;

namespace NorsaVio.Lisans;

public enum LisansDurum
{
    AnahtarYok,
    MerkezTanimsiz,
    Gecerli,
    /// <summary>Sorgulanmış ama geçersiz — kullanıcı anahtarı merkez panelinden KOPYALAYIP yeniden girmeli.</summary>
    AnahtarGecersiz,
    Iptal,
    VadeDoldu,
    TenantKapali,
    KimlikYok,
    Cakisma,
    /// <summary>
    /// Also used when the server answers but its body cannot be parsed, or when an unknown code
    /// comes with an HTTP 5xx status.
    /// </summary>
    Erisilemiyor,
    Bilinmiyor,
}

/// <summary>Durum→Türkçe açıklama.</summary>
public static class LisansMetin
{
    public static string Aciklama(LisansDurum d) => d switch
    {
        LisansDurum.AnahtarYok => "Socket anahtarı girilmedi",
        LisansDurum.MerkezTanimsiz => "Merkez adresi girilmedi",
        LisansDurum.Gecerli => "Lisans geçerli",
        LisansDurum.AnahtarGecersiz => "Anahtar tanınmadı — panelden kopyalayıp yeniden girin",
        LisansDurum.Iptal => "Bu cihaz merkezden iptal edilmiş",
        LisansDurum.VadeDoldu => "Yazarkasa yenileme vadesi doldu — bayinizle görüşün",
        LisansDurum.TenantKapali => "Firma lisansı kapalı ya da ödeme dondurmasında",
        LisansDurum.KimlikYok => "Disk seri numarası okunamadı — cihaz kimliği üretilemedi",
        LisansDurum.Cakisma => "Anahtar başka bir bilgisayara mühürlü — taşıma için panelden \"Kimliği bırak\"",
        LisansDurum.Erisilemiyor => "Merkeze ulaşılamadı",
        _ => "Beklenmeyen yanıt",
    };
}
