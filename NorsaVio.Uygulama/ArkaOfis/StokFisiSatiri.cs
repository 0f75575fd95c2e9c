/*
 * Holds one editable voucher line: its quantity, an optional unit price and a note, plus product
 * fields that are set once when the line is created.
 */
namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Stok fişinin bir satırı.</summary>
public sealed class StokFisiSatiri
{
    public decimal Miktar { get; set; }

    /// <summary>null = fiyatsız satır.</summary>
    public decimal? Fiyat { get; set; }

    /// <summary>
    /// Rounds price times quantity to two places with halves away from zero, e.g. 1.005 × 1 gives
    /// 1.01; a line with no price counts as 0.
    /// </summary>
    public decimal Tutar => Fiyat is { } f ? Math.Round(f * Miktar, 2, MidpointRounding.AwayFromZero) : 0m;

    public string UrunUid { get; init; } = "";
    public string UrunKod { get; init; } = "";
    public string UrunAd { get; init; } = "";
    public string Barkod { get; init; } = "";
    public string Birim { get; init; } = "";

    public string SatirNotu { get; set; } = "";
}
