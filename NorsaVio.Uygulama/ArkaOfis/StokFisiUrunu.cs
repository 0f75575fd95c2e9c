/*
 * Maps a server Product message to a catalogue card, which the stock voucher form uses to add
 * lines and to search.
 */
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Stok fişine eklenebilecek ürün kartı.</summary>
public sealed record StokFisiUrunu(string Uid, long Id, string Kod, string Ad, string Barkod, string UreticiKodu, string Birim, decimal AlisFiyati)
{
    public static StokFisiUrunu Coz(Product p)
    {
        ArgumentNullException.ThrowIfNull(p);
        // A barcode, maker code or unit that the message lacks becomes an empty string, so Bul and
        // the lines never meet null here.
        return new StokFisiUrunu(
            p.Uid,
            p.Id,
            p.Code,
            p.Name,
            p.HasBarcode ? p.Barcode : "",
            p.HasMfrCode ? p.MfrCode : "",
            p.HasUnit ? p.Unit : "",
            Para.Oku(p.PurchaseCost));
    }
}
