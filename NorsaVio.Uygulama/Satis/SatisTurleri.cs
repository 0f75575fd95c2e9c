/*
 * The small value sets of the sales screen: discount kind and source, price-list failure kinds,
 * the price-bundle lookup result, scanned-code kinds, payment methods, the direction of an
 * exchange difference and of a customer balance, and the kind of a void made during payment.
 * IndirimTip and IndirimKaynak travel by number in the web basket JSON, so their order is fixed.
 */
namespace NorsaVio.Uygulama.Satis;

/// <summary>Satır ya da fiş indiriminin türü.</summary>
public enum IndirimTip
{
    Yok,
    Yuzde,
    Tutar,
    /// <summary>Satırın brüt tamamı indirilir (fiş indiriminde kullanılmaz).</summary>
    Bedava,
}

/// <summary>Satırdaki indirimin nereden geldiği.</summary>
public enum IndirimKaynak
{
    Yok,
    Manuel,
    Kampanya,
    Sepet,
}

/// <summary>Fiyat listesi uygulamasının sonucu; <see cref="Yok"/> başarıdır.</summary>
public enum FiyatHataTuru
{
    Yok,
    Bayat,
    Kilitli,
    IadeKapali,
    ListeGecersiz,
    SatirCozulemedi,
    SatirEksik,
    IndirimAsimi,
    Cevrimdisi,
    DemetYok,
    DemetteYok,
    YetkiYok,
    Sunucu,
    Vazgecildi,
}

/// <summary>Fiyat demetinde bir ürünün aranma sonucu.</summary>
public enum DemetFiyatDurumu
{
    Yok,
    Eksik,
    Bulundu,
}

/// <summary>Okutulan metnin çözümlendiği tür.</summary>
public enum BarkodTipi
{
    YokSay,
    Normal,
    Carpim,
    Tarti,
    MusteriKodu,
    UrunKodu,
    AskidanCagir,
    AskiyaEkle,
    FisCagir,
}

/// <summary>Tahsilatın ödeme yöntemi.</summary>
public enum OdemeYontemi
{
    Nakit,
    Kart,
    Havale,
    HediyeCeki,
    YemekKarti,
    MobilOdeme,
}

/// <summary>Değişimde fark tutarının yönü.</summary>
public enum DegisimYonu
{
    Denk,
    MusteridenTahsil,
    MusteriyeOdeme,
}

/// <summary>Cari bakiyenin yönü.</summary>
public enum BakiyeYonu
{
    Kapali,
    Borclu,
    Alacakli,
}

/// <summary>Ödeme sırasında yapılan ara iptalin türü.</summary>
public enum PosIptalTuru
{
    Silindi,
    Azaltildi,
}
