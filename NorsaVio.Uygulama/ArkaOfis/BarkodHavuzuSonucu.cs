/*
 * Wraps a barcode pool lookup reply in a record with trimmed text and a decimal VAT rate, then
 * picks the local VAT department whose rate matches exactly.
 */
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Barkod havuzundan ürün çözme sonucu — <c>BarcodePoolLookupResponse</c>'un uygulamadaki temsili.
/// </summary>
/// <remarks>
/// Sorgulanamadı ile bulunamadı ayrımı: ürün bulunamadıysa ve <see cref="KaynakHatasi"/> doluysa
/// <see cref="Sorgulanamadi"/> true olur.
/// </remarks>
public sealed record BarkodHavuzuSonucu(bool Bulundu, string UrunAdi, string Marka, string Birim, decimal KdvOrani, string KaynakHatasi)
{
    /// <summary>
    /// A found product never counts as unqueried, even if an error text came with it.
    /// </summary>
    public bool Sorgulanamadi => !Bulundu && KaynakHatasi.Length > 0;

    /// <summary>Yanıttan sonuç; proto string alanları varsayılanı "" — UI'da boş gösterilecek alanları normalize et.</summary>
    public static BarkodHavuzuSonucu Coz(BarcodePoolLookupResponse y)
    {
        // Departman compares the converted rate exactly and returns the first match, so a pool
        // rate of 20 matches a department with Oran 20 but not 20.5.
        ArgumentNullException.ThrowIfNull(y);
        // Ürün adı/marka/birim baş ve sondaki boşluklar olmadan.
        return new BarkodHavuzuSonucu(y.Found, y.ProductName.Trim(), y.Brand.Trim(), y.Unit.Trim(), (decimal)y.VatRate, y.SourceError);
    }

    /// <summary>Havuzdaki KDV oranına uyan departman; ürün bulunamadıysa ya da eşleşme yoksa null.</summary>
    public KdvDepartmani? Departman(IEnumerable<KdvDepartmani> departmanlar) =>
        Bulundu ? departmanlar.FirstOrDefault(d => d.Oran == KdvOrani) : null;
}
