/*
 * Records carry data between the sale logic and the register drivers: sale lines priced in kuruş,
 * invoice and closing details, department readings, and results that pair success with an optional
 * error code. Department VAT rates read from a device can be normalised to percentages. A device's
 * optional features are worked out from the capability interfaces it implements. The result
 * factories fix the error codes, so callers can tell unsupported operations, rule violations and
 * card rejections apart.
 */
using System.Collections.Generic;
using System.Linq;

namespace NorsaVio.Cihaz.Abstractions;

/// <summary>Yazarkasada tanımlı kısım (departman): numara, ad ve KDV oranı.</summary>
public sealed record OkcKisimBilgisi(int No, string Ad, int Oran)
{
    /// <summary>Oranlardan biri 100'ü aşıyorsa (ör. 1800 = %18) hepsini yüzdeye çevirir.</summary>
    public static IReadOnlyList<int> OranlariYuzdeyeCevir(IReadOnlyList<int> ham)
    {
        // One value above 100 switches the whole list to integer division by 100, so [1800, 800,
        // 100] becomes [18, 8, 1] and 850 becomes 8.
        if (!ham.Any(o => o > 100))
        {
            // The same list instance comes back unchanged, and so does an empty list.
            return ham;
        }
        return [.. ham.Select(o => o / 100)];
    }
}

/// <summary>Kısım okuma sonucu.</summary>
public sealed record OkcKisimOkuma(bool Ok, string Message, IReadOnlyList<OkcKisimBilgisi> Kisimlar);

/// <summary>Cihazın uyguladığı arayüzlerden yetenek bayraklarını türetir.</summary>
public static class OkcYetenekYardimci
{
    /// <summary>
    /// Each capability interface the device implements ORs in its flag, and a device with none of
    /// them yields Yok.
    /// </summary>
    public static OkcYetenek Turet(IOkcDevice d)
    {
        var yetenek = OkcYetenek.Yok;
        if (d is IOkcKasiyerOturumu) yetenek |= OkcYetenek.KasiyerOturumu;
        if (d is IOkcTusKilidi) yetenek |= OkcYetenek.TusKilidi;
        if (d is IOkcFisNotu) yetenek |= OkcYetenek.FisNotu;
        if (d is IOkcKalemSilme) yetenek |= OkcYetenek.KalemSilme;
        if (d is IOkcRaporlar) yetenek |= OkcYetenek.Raporlar;
        if (d is IOkcHamDurum) yetenek |= OkcYetenek.HamDurumMakinesi;
        if (d is IOkcKisimlar) yetenek |= OkcYetenek.KisimOkuma;
        // One interface enables both external EFT-POS and meal-card flags.
        if (d is IOkcHariciUygulama) yetenek |= OkcYetenek.HariciEftPos | OkcYetenek.HariciYemekKarti;
        return yetenek;
    }
}

/// <summary>Cihaz işleminin sonucu.</summary>
public record OkcResult(bool Ok, int? ErrorCode = null, string Message = null)
{
    /// <summary>
    /// These fixed negative codes differ from Hata's default of -1.
    /// </summary>
    public const int DesteklenmiyorKodu = -200;
    public const int KuralIhlaliKodu = -201;
    public const int KartRedKodu = -202;

    public static OkcResult Basari() => new(true);

    public static OkcResult Hata(string mesaj, int kod = -1) => new(false, kod, mesaj);

    /// <summary>
    /// The message is the brand, then the fixed text, then the operation name.
    /// </summary>
    public static OkcResult Desteklenmiyor(string ne, string marka) =>
        new(false, DesteklenmiyorKodu, marka + " bu işlemi desteklemiyor: " + ne);

    public static OkcResult KuralIhlali(string mesaj) => new(false, KuralIhlaliKodu, mesaj);
}

/// <summary>Satış kalemi. Fiyat/tutar doğrudan kuruş (long).</summary>
public sealed record SatisKalemi(
    string Ad,
    decimal Miktar,
    long BirimFiyatKurus,
    int KdvBolum,
    Birim Birim = Birim.Adet,
    int IndirimOrani = 0,
    long IndirimTutarKurus = 0
);

/// <summary>Fatura bilgisi.</summary>
public sealed record FaturaBilgisi(
    FaturaTipi Tip,
    MusteriNoTipi MusteriNoTipi,
    string MusteriNo,
    string FaturaNo,
    int NushaSayisi = 1,
    bool IrsaliyeliBas = false
);

/// <summary>Satışın kapanışı: ödeme tipi ve isteğe bağlı fatura.</summary>
public sealed record SatisSonu(OdemeTipi OdemeTipi, FaturaBilgisi Fatura = null);
