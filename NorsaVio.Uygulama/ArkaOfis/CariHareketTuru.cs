/*
 * Classifies account money and voucher movement codes: whether a code is a collection, whether it
 * is a voucher, which account type it uses, and whether it is a known code.
 */
namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Cari para/dekont hareket türü kodları (current_transaction_types).</summary>
public static class CariHareketTuru
{
    /// <summary>
    /// The eight codes are consecutive, which lets Gecerli check them as the single inclusive range
    /// 1047–1054; a code added outside that run would not count as valid.
    /// </summary>
    public const int NakitTahsilat = 1047;
    public const int KartTahsilat = 1048;
    public const int NakitOdeme = 1049;
    public const int KartOdeme = 1050;
    public const int HavaleGonder = 1051;
    public const int HavaleAl = 1052;
    public const int AlacakDekontu = 1053;
    public const int BorcDekontu = 1054;

    /// <summary>Tahsilat yönündeki türler (nakit/kart tahsilat, bankadan havale, alacak dekontu).</summary>
    public static bool TahsilatMi(int tur) =>
        tur is NakitTahsilat or KartTahsilat or HavaleAl or AlacakDekontu;

    /// <summary>Dekont türleri (alacak / borç).</summary>
    public static bool DekontMu(int tur) => tur is AlacakDekontu or BorcDekontu;

    /// <summary>Hareketin hesap tipi: nakit hareketler 1, dekontlar 0, diğerleri 2.</summary>
    public static int HesapTipi(int tur) => tur switch
    {
        NakitTahsilat or NakitOdeme => 1,
        AlacakDekontu or BorcDekontu => 0,
        _ => 2,
    };

    /// <summary>Kodu bilinen türlerden biri mi?</summary>
    public static bool Gecerli(int tur) => tur >= NakitTahsilat && tur <= BorcDekontu;
}
