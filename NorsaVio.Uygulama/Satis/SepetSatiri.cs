/*
 * Immutable basket line record whose properties are all init-only, so any change creates a copy
 * with a with-expression. Product ID, name, price, quantity and VAT rate must be set at creation;
 * everything else defaults to empty strings, zero or none.
 */
using System;
using System.Collections.Generic;

namespace NorsaVio.Uygulama.Satis;

public sealed record SepetSatiri
{
    /// <summary>
    /// Unless supplied, each line gets a fresh GUID as 32 hex digits without hyphens, so two lines
    /// for the same product stay distinct.
    /// </summary>
    public string Kimlik { get; init; } = Guid.NewGuid().ToString("N");
    public required long UrunId { get; init; }
    public string Uid { get; init; } = "";
    public string Kod { get; init; } = "";
    public string Barkod { get; init; } = "";
    public required string Ad { get; init; }
    public required decimal Fiyat { get; init; }
    public required decimal Miktar { get; init; }
    public required decimal KdvOrani { get; init; }
    public int? KdvDepartmani { get; init; }
    public string Birim { get; init; } = "Adet";
    public IndirimTip IndirimTip { get; init; } = IndirimTip.Yok;
    public decimal IndirimDeger { get; init; }
    public IndirimKaynak IndirimKaynak { get; init; } = IndirimKaynak.Yok;
    public string KampanyaUid { get; init; } = "";
    public string LotNo { get; init; } = "";
    public string Skt { get; init; } = "";
    /// <summary>
    /// Defaults to an empty list rather than null, so callers can enumerate serial numbers without
    /// a null check.
    /// </summary>
    public IReadOnlyList<string> SeriNolar { get; init; } = [];
    public string PersonelUid { get; init; } = "";
    public string PersonelAd { get; init; } = "";
    public string KaynakSatirUid { get; init; } = "";
    public long KaynakCariId { get; init; }
    public string FiyatKaynagi { get; init; } = "";
}
