/*
 * Turns a batch of serialized spreadsheet rows into one bulk-import request and sends it to the
 * server client that matches the import kind. Each byte array is parsed as that kind's protobuf
 * row message, and the shared import options are copied onto the request. The awaited server
 * response is returned unchanged. Every kind uses the same Sure(120) deadline and the caller's
 * cancellation token.
 */
using System.Net.Http;
using System.Text.Json;
using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using NorsaVio.Uygulama.Aktarim;
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

public sealed partial class SunucuIslemleri : IFaturaliSatis
{
    /// <summary>
    /// Excel'den toplu içe aktarım: satırları aktarım türüne göre ilgili sunucu servisine gönderir.
    /// </summary>
    public async Task<CardImportResponse> KartEkleAsync(AktarimTuru tur, IEnumerable<byte[]> girdiler,
        CardImportOptions secenek, CancellationToken ct)
    {
        // The kind alone decides both the row message type used for parsing and the server client
        // that is called, so the bytes must have been serialized for that same kind.
        switch (tur)
        {
            case AktarimTuru.Musteri:
                {
                    CustomerCardImportRequest istek = new() { Options = secenek };
                    // AddRange enumerates girdiler here, so every row is parsed before any call is
                    // made. One malformed byte array throws a protobuf parse exception, and
                    // nothing is sent.
                    istek.Rows.AddRange(girdiler.Select(CustomerCardImportRow.Parser.ParseFrom));
                    return await _musteri.TopluEkleAsync(istek, deadline: Sure(120), cancellationToken: ct);
                }
            case AktarimTuru.Tedarikci:
                {
                    SupplierCardImportRequest istek = new() { Options = secenek };
                    istek.Rows.AddRange(girdiler.Select(SupplierCardImportRow.Parser.ParseFrom));
                    return await _tedarikci.TopluEkleAsync(istek, deadline: Sure(120), cancellationToken: ct);
                }
            case AktarimTuru.Personel:
                {
                    PersonnelCardImportRequest istek = new() { Options = secenek };
                    istek.Rows.AddRange(girdiler.Select(PersonnelCardImportRow.Parser.ParseFrom));
                    return await _personel.TopluEkleAsync(istek, deadline: Sure(120), cancellationToken: ct);
                }
            case AktarimTuru.Bayi:
                {
                    DealerCardImportRequest istek = new() { Options = secenek };
                    istek.Rows.AddRange(girdiler.Select(DealerCardImportRow.Parser.ParseFrom));
                    return await _bayi.TopluEkleAsync(istek, deadline: Sure(120), cancellationToken: ct);
                }
            case AktarimTuru.Pazaryeri:
                {
                    MarketplaceCardImportRequest istek = new() { Options = secenek };
                    istek.Rows.AddRange(girdiler.Select(MarketplaceCardImportRow.Parser.ParseFrom));
                    return await _pazaryeri.TopluEkleAsync(istek, deadline: Sure(120), cancellationToken: ct);
                }
            case AktarimTuru.YeniUrun:
                {
                    ProductImportRequest istek = new() { Options = secenek };
                    istek.Rows.AddRange(girdiler.Select(ProductImportRow.Parser.ParseFrom));
                    return await _urun.TopluEkleAsync(istek, deadline: Sure(120), cancellationToken: ct);
                }
            // Any kind not listed above falls through to a product update import, not only an
            // explicit update kind. That import goes to TopluGuncelleAsync instead of
            // TopluEkleAsync.
            default:
                {
                    ProductUpdateImportRequest istek = new() { Options = secenek };
                    istek.Rows.AddRange(girdiler.Select(ProductUpdateImportRow.Parser.ParseFrom));
                    return await _urun.TopluGuncelleAsync(istek, deadline: Sure(120), cancellationToken: ct);
                }
        }
    }
}
