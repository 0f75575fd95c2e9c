/*
 * Contract for driving a fiscal register. A sale opens with SatisBaslat (optionally as a return or
 * an invoice), takes items through KalemEkle and payments through OdemeEkle, then ends with
 * SatisSonlandir or SatisIptal. SonFis then reads the receipt and Z numbers.
 */
namespace NorsaVio.Uygulama.Okc;

/// <summary>Yazarkasa (ÖKC) sürücü soyutlaması.</summary>
public interface IYazarkasa
{
    /// <summary>ÖKC bağlı mı.</summary>
    bool Bagli { get; }

    /// <summary>Sicil numarası.</summary>
    string SicilNo { get; }

    /// <summary>Satış başlat.</summary>
    OkcSonuc SatisBaslat(bool iade, OkcFaturaBasligi? fatura = null);

    /// <summary>Kalem ekle.</summary>
    OkcSonuc KalemEkle(string ad, decimal miktar, decimal birimFiyat, int kdvBolumu, decimal indirim);

    /// <summary>Ödeme ekle.</summary>
    OkcSonuc OdemeEkle(bool kart, decimal tutar);

    /// <summary>Satışı sonlandır.</summary>
    OkcSonuc SatisSonlandir(bool kart, bool iade);

    /// <summary>Açık satışı iptal et.</summary>
    OkcSonuc SatisIptal();

    /// <summary>
    /// Returns receipt data directly instead of an OkcSonuc, so it has no failure result.
    /// </summary>
    OkcFisBilgisi SonFis();

    /// <summary>Fiş notu — varsayılan: desteklenmiyor hatası.</summary>
    OkcSonuc FisNotuEkle(string not) => OkcSonuc.Hata("Bu yazarkasa fiş notunu desteklemiyor.");
}
