/*
 * The server side of a sale printed as an invoice on the fiscal register: reserve the register's
 * invoice number for the sale's invoice, write the register's receipt and Z numbers back onto it,
 * and send it as an e-document. SunucuIslemleri implements it.
 */
namespace NorsaVio.Uygulama.Okc;

/// <summary>Yazarkasada faturalı satışın sunucu adımları.</summary>
public interface IFaturaliSatis
{
    /// <summary>Faturaya yazarkasa fatura numarası ayırır.</summary>
    Task<OkcFaturaBasligi> OkcFaturaNoAyirAsync(string faturaUid, CancellationToken ct = default);

    /// <summary>Yazarkasanın fiş ve Z numarasını faturaya yazar.</summary>
    Task OkcFisBilgisiYazAsync(string faturaUid, long? fisNo, int? zNo, CancellationToken ct = default);

    /// <summary>E-belgeyi gönderir.</summary>
    Task EBelgeGonderAsync(string faturaUid, CancellationToken ct = default);
}
