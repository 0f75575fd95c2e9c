/*
 * Exposes each piece of offline terminal data through its own cancellable async call, so the parts
 * can be fetched separately. Currencies, units and tax-to-register mappings have default bodies
 * that return empty lists, so an implementer can leave them out. HizliTusKumesi bundles the
 * quick-key layout with the products embedded in those keys. TazelemeOzeti records the outcome of
 * one refresh round by part name.
 */
namespace NorsaVio.Uygulama.Senkron;

/// <summary>
/// El terminali için çevrimdışı çalışmanın başlangıcında alınan anlık görüntü
/// kaynağı: satış akışının ihtiyaç duyduğu veriler buradan içeri alınır; satış
/// kaydı anlık görüntünün kendisine karşı oluşur.
/// <para>
/// <b>Bu türler yalnızca <i>okunur.</i></b> Önbellek salt kolaylıktır,
/// güvenlik sınırı değil.
/// </para>
/// </summary>
public interface IAnlikGoruntuKaynagi
{
    /// <summary>
    /// Each part has its own call, so one failure can be listed under its part name in
    /// TazelemeOzeti.Hatalar while the other parts still refresh.
    /// </summary>
    Task<IReadOnlyList<UrunOzeti>> UrunlerAsync(CancellationToken iptal);
    Task<IReadOnlyList<MusteriOzeti>> MusterilerAsync(CancellationToken iptal);
    /// <summary>
    /// Quick keys come back as a single bundle rather than a list, so categories, keys, palettes
    /// and embedded products always arrive together.
    /// </summary>
    Task<HizliTusKumesi> HizliTuslarAsync(CancellationToken iptal);
    Task<IReadOnlyList<UrunKategorisi>> KategorilerAsync(CancellationToken iptal);
    Task<IReadOnlyList<KdvDepartmani>> KdvDepartmanlariAsync(CancellationToken iptal);
    Task<IReadOnlyList<HesapOzeti>> HesaplarAsync(CancellationToken iptal);
    Task<MagazaAyarDemeti> MagazaAyarlariAsync(CancellationToken iptal);

    /// <summary>
    /// Etkin dövizler — varsayılan boş.
    /// </summary>
    Task<IReadOnlyList<DovizOzeti>> DovizlerAsync(CancellationToken iptal)
        => Task.FromResult<IReadOnlyList<DovizOzeti>>([]);

    /// <summary>
    /// Etkin birim kodları — varsayılan boş.
    /// </summary>
    Task<IReadOnlyList<string>> BirimlerAsync(CancellationToken iptal)
        => Task.FromResult<IReadOnlyList<string>>([]);

    /// <summary>
    /// KDV ile ÖKC kısımları arasındaki eşlemeler — varsayılan boş, salt okunur.
    /// </summary>
    Task<IReadOnlyList<NorsaVio.Uygulama.Okc.OkcKisimEslemesi>> KdvOkcEslemeleriAsync(CancellationToken iptal)
        => Task.FromResult<IReadOnlyList<NorsaVio.Uygulama.Okc.OkcKisimEslemesi>>([]);
}

/// <summary>
/// Hızlı tuşların anlık görüntü hâli: kategoriler, düz tuş listesi, paletler,
/// varsayılan palet ve tuşlara gömülü ürünler.
/// </summary>
public sealed record HizliTusKumesi(
    IReadOnlyList<HizliTusKategorisi> Kategoriler,
    IReadOnlyList<HizliTusOzeti> Tuslar,
    IReadOnlyList<HizliTusPaleti> Paletler,
    long VarsayilanPaletId,
    IReadOnlyList<UrunOzeti> GomuluUrunler);

/// <summary>
/// Bir tazeleme turunun özeti: <c>Tazelenen</c> — anlık görüntüden tazelenen
/// parçalar; <c>Degismeyen</c> — değiştirilmeden bırakılan parçalar;
/// <c>Hatalar</c> — parça düzeyindeki hatalar; <c>AgKoptu</c> — ağ bağlantısı
/// koptu mu.
/// </summary>
public sealed record TazelemeOzeti(
    IReadOnlyList<string> Tazelenen,
    IReadOnlyList<string> Degismeyen,
    IReadOnlyList<(string Parca, string Hata)> Hatalar,
    bool AgKoptu)
{
    /// <summary>
    /// A round counts as successful only if there are no part errors and the network stayed up. For
    /// example, empty Hatalar with AgKoptu false gives true even when Tazelenen is empty and every
    /// part is in Degismeyen. One error with the network up gives false.
    /// </summary>
    public bool Basarili => Hatalar.Count == 0 && !AgKoptu;
}
