/*
 * The kinds of cash and bank account voucher: money in, money out, or a transfer between two
 * accounts.
 */
namespace NorsaVio.ArkaOfis;

/// <summary>Kasa/banka hesap hareketinin türü.</summary>
public enum HesapHareketi
{
    Giris,
    Cikis,
    Virman,
}
