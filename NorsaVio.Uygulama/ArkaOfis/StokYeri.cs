/*
 * Builds a stock location from a Store record and gives it a display label. A depot's label is
 * prefixed with its parent store's name.
 */
using System.Globalization;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Mağaza/depo kartı seçimidir.
/// Üst mağazası olan depo "Mağaza · Depo" olarak gösterilir.
/// </summary>
public sealed record StokYeri(long Id, string Ad, long MagazaId, string MagazaAdi)
{
    /// <summary>
    /// Store 5 "Merkez" with depot "Depo A" gives "Merkez · Depo A". A top-level store has MagazaId
    /// equal to Id, and shows only Ad.
    /// </summary>
    public string Etiket => MagazaId != Id && MagazaAdi.Length > 0 ? $"{MagazaAdi} · {Ad}" : Ad;

    public static StokYeri Coz(Store s)
    {
        ArgumentNullException.ThrowIfNull(s);
        // The name falls back from the store name to the code, then to the id text.
        var ad = s.HasStoreName ? s.StoreName : s.HasStoreCode ? s.StoreCode : s.Id.ToString(CultureInfo.InvariantCulture);
        // ParentId of 0 or less marks a top-level store, which becomes its own store.
        return s.ParentId <= 0 ? new StokYeri(s.Id, ad, s.Id, ad) : new StokYeri(s.Id, ad, s.ParentId, s.ParentName);
    }
}

/// <summary>Vardiya kapatma özeti hareket kalemi.</summary>
public sealed record VardiyaHareketi(int EvrakTuru, string Ad, long Adet, decimal Tutar);
