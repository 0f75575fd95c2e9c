/*
 * The records of the administration services: document, report and label templates, each user's
 * label print list, the price lists' per-term formulas and the payment terms they refer to, the
 * error reports the program sends, the approval settings with the codes sent and the approvals
 * given, and the e-document settings (integrator accounts, document series, register counters)
 * with the numbers given to sent documents.
 */
using Google.Protobuf.WellKnownTypes;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu;

public sealed partial class Veri
{
    /// <summary>Evrak ve etiket şablonları; tür evrak türüdür (etiket için "label").</summary>
    public List<EvrakSablonKaydi> EvrakSablonlari { get; set; } = [];
    public List<ReportTemplate> RaporSablonlari { get; set; } = [];
    public List<EtiketKaydi> EtiketListeleri { get; set; } = [];

    public List<PaymentTerm> OdemeKosullari { get; set; } = [];
    public List<ListeKosulKaydi> ListeKosullari { get; set; } = [];

    public List<ErrorLog> HataKayitlari { get; set; } = [];

    /// <summary>Onay ayarı; <c>Code</c> sabit kodun özetini tutar. Kaydedilmemişse null.</summary>
    public ApprovalSettingInput? OnayAyari { get; set; }
    public List<OnayKaydi> Onaylar { get; set; } = [];

    public List<EInvIntegrator> Entegratorler { get; set; } = [];
    public List<SeriKaydi> EBelgeSerileri { get; set; } = [];
    public List<OkcSayacKaydi> OkcSayaclari { get; set; } = [];
    public List<EBelgeKaydi> EBelgeler { get; set; } = [];
}

public sealed class EvrakSablonKaydi
{
    public string Tur { get; set; } = "";
    public DocTemplate Sablon { get; set; } = new();
}

/// <summary>Kullanıcının etiket listesindeki bir ürün ve adedi.</summary>
public sealed class EtiketKaydi
{
    public long KullaniciId { get; set; }
    public long UrunId { get; set; }
    public int Adet { get; set; }
    public int Sira { get; set; }
}

/// <summary>Bir fiyat listesinin bir ödeme koşulundaki fiyat formülü.</summary>
public sealed class ListeKosulKaydi
{
    public string ListeUid { get; set; } = "";
    public string KosulUid { get; set; } = "";
    public string Formul { get; set; } = "";
}

/// <summary>
/// Bir kullanıcının bir amaç için onayı: gönderilen kodun özeti ve geçerlilik sonu; kod
/// doğrulanınca <see cref="Verildi"/> olur ve korunan işlem bir kez geçer.
/// </summary>
public sealed class OnayKaydi
{
    public long KullaniciId { get; set; }
    public string Amac { get; set; } = "";
    public string KodOzeti { get; set; } = "";
    public DateTimeOffset Bitis { get; set; }
    public bool Verildi { get; set; }
}

public sealed class SeriKaydi
{
    public string EntegratorUid { get; set; } = "";
    public EInvDocPrefix Seri { get; set; } = new();
}

public sealed class OkcSayacKaydi
{
    public string EntegratorUid { get; set; } = "";
    public EInvPosCounter Sayac { get; set; } = new();
}

/// <summary>Bir satış belgesinin e-belge kaydı: türü, numarası, ETTN'si, alıcısı, yazarkasa bilgisi ve durumu.</summary>
public sealed class EBelgeKaydi
{
    public string FaturaUid { get; set; } = "";
    public string Tur { get; set; } = "";
    public string BelgeNo { get; set; } = "";
    public string Ettn { get; set; } = "";
    public string MusteriNo { get; set; } = "";
    public string MusteriNoTuru { get; set; } = "";
    public string EcrFisNo { get; set; } = "";
    public string EcrZNo { get; set; } = "";
    public string Durum { get; set; } = "";
    public Timestamp? Gonderim { get; set; }
}
