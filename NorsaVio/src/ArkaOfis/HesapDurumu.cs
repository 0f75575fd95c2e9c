/*
 * The status filter of the cash and bank account list: every account, active ones or passive ones.
 */
namespace NorsaVio.ArkaOfis;

/// <summary>Hesap listesinin durum süzgeci.</summary>
public enum HesapDurumu
{
    Tumu,
    Aktif,
    Pasif,
}
