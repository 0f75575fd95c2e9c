/*
 * Acts as the register when none is configured: it reports no brand features, no payment or
 * document types and a disconnected state. Every sale operation returns the same error, and
 * queries return null or false.
 */
using System;
using System.Collections.Generic;
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Kopru;

/// <summary>
/// Yazarkasa tanımlı değilken kullanılan boş cihaz: daima bağlı değildir, hiçbir yazarkasa
/// işlemi çalıştırılmaz ve her işlem "Yazarkasa tanımlı değil" hatası döner.
/// </summary>
public sealed class BosOkcDevice : IOkcDevice
{
    public const string MarkaAdi = "Yok";

    /// <summary>
    /// Every operation shares this one error message and code, so clients get the same response
    /// whichever call they make.
    /// </summary>
    private static OkcResult Yok() => OkcResult.Hata("Yazarkasa tanımlı değil — merkezden lisans/yazarkasa yapılandırması bekleniyor", -300);

    public string Marka => MarkaAdi;
    /// <summary>
    /// Because this class implements none of the feature interfaces, hub feature calls get the "not
    /// supported" result rather than this error.
    /// </summary>
    public OkcYetenek Yetenekler => OkcYetenek.Yok;
    public IReadOnlySet<OdemeTipi> DesteklenenOdemeTipleri { get; } = new HashSet<OdemeTipi>();
    public IReadOnlySet<BelgeTipi> DesteklenenBelgeTipleri { get; } = new HashSet<BelgeTipi>();

    // Bağlantı.
    public OkcResult Baglan(OkcBaglantiParam p) => Yok();
    /// <summary>
    /// Close and Dispose do nothing, so OkcYuvasi.Degistir can retire this placeholder without side
    /// effects.
    /// </summary>
    public void Kapat() { }
    public bool Bagli => false;
    public OkcDurum Durum => OkcDurum.BagliDegil;
#pragma warning disable CS0067 // arayüzün parçası, hiç tetiklenmiyor
    public event Action<OkcDurum>? DurumDegisti;
#pragma warning restore CS0067

    // Satış yaşam döngüsü.
    public OkcResult SatisBaslat(BelgeTipi belge) => Yok();
    public OkcResult KalemEkle(SatisKalemi kalem) => Yok();
    public OkcResult OdemeEkle(OdemeTipi tip, long kurus, YemekKartiSaglayici? saglayici = null) => Yok();
    public OkcResult SatisSonlandir(SatisSonu sonu) => Yok();
    public OkcResult SatisIptal() => Yok();
    public FisBilgisi? SonFisBilgisi() => null;
    public SatisToplami? AktifSatisToplami() => null;
    public bool KagitVarMi() => false;

    public void Dispose() { }
}
