/*
 * Holds the product and customer summaries kept during sync; products expose a parsed price and a
 * till price state, and customers are built from a Partner contract message.
 */
using System;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Senkron;

/// <summary>
/// Senkron sırasında tutulan ürün özeti.
/// </summary>
public sealed record UrunOzeti(string Uid, long Id, int KartTipi, string Kod,
    string Ad, string Barkod,
    string PosFiyat, string SatisFiyat, // Ondalık dizge
    double KdvOrani, int KdvDepartmani,
    string Birim, long KategoriId, string Marka, bool Tartili, bool Aktif)
{
    /// <summary>
    /// <see cref="PosFiyat"/> dizgesinin <see cref="decimal"/> karşılığı; dizge boşsa <c>null</c>.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public decimal? Fiyat => PosFiyat.Length > 0 ? Para.Oku(PosFiyat) : null;

    /// <summary>
    /// Three states: Cozulemedi when Fiyat is null, as with an empty PosFiyat; Satilir for a price
    /// above zero, such as 12.50; Fiyatsiz for zero or below.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public KasaFiyatDurumu FiyatDurumu => Fiyat is null ? KasaFiyatDurumu.Cozulemedi
        : Fiyat > 0m ? KasaFiyatDurumu.Satilir : KasaFiyatDurumu.Fiyatsiz;
}

public sealed record MusteriOzeti(string Uid, long Id, string Kod, string Ad,
    string Telefon, string Email, string Bakiye)
{
    public static MusteriOzeti Coz(Partner m)
    {
        ArgumentNullException.ThrowIfNull(m);
        // The name falls back from a non-empty Name to CompName and then to an empty string; a
        // missing Gsm, Email or Balance also becomes an empty string.
        return new MusteriOzeti(m.Uid, m.Id, m.Code,
            m.HasName && m.Name.Length > 0 ? m.Name : (m.HasCompName ? m.CompName : ""),
            ArkaOfis.MusteriKarti.TelefonuOku(m.Phones, m.HasGsm ? m.Gsm : ""),
            m.HasEmail ? m.Email : "", m.Balance ?? "");
    }
}
