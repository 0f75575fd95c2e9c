/*
 * Holds one sale's cart as an immutable record whose init-only properties start as empty lists,
 * empty strings, no discount and no return flag, so every change produces a new instance through a
 * with-expression. SepetHesap reads the lines and the receipt-wide discount type and value from it
 * to compute totals. A null Promosyon or BasilmisFis means there is no promotion or no printed
 * receipt.
 */
namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Aktif sepet (tek satış). Değişmez kayıt: her değişiklik yeni örnek üretir (<c>with</c>), böylece
/// geriye/ileri sarma anlık görüntüyle kolayca yapılır; mutasyon yüzeyi yok.
/// </summary>
public sealed record Sepet
{
    // Boş koleksiyon/başlık varsayılanları; init-only yüzeyi Sepet initializer veya with-expression
    // ile son değeri atanana dek tutulur.
    public IReadOnlyList<SepetSatiri> Satirlar { get; init; } = [];
    public IndirimTip IndirimTip { get; init; } = IndirimTip.Yok;

    /// <summary>
    /// Read according to IndirimTip: a percentage for Yuzde, capped at 100, or an amount for Tutar,
    /// capped at the subtotal in SepetHesap.
    /// </summary>
    public decimal IndirimDeger { get; init; } = 0m;

    /// <summary>Sepet iade satışı mı.</summary>
    public bool Iade { get; init; } = false;

    public string Baslik { get; init; } = "Sepet";
    public IReadOnlyList<PosIptali> PosIptalleri { get; init; } = [];

    public string DegisimUid { get; init; } = "";
    public string AskiUid { get; init; } = "";
    public string KuponKod { get; init; } = "";

    /// <summary>Sepete uygulanmış promosyon. <c>null</c> ise promosyon yok.</summary>
    public SepetPromosyonu? Promosyon { get; init; }

    public string FiyatListesiUid { get; init; } = "";
    public string FiyatListesiAdi { get; init; } = "";
    public long FiyatRevizyonu { get; init; } = 0;

    public string TahsilatAnahtari { get; init; } = "";

    // Basılmış fiş (fiş no + Z no)
    public BasilmisFis? BasilmisFis { get; init; }
}

/// <summary>Basılmış fiş numarası ve Z raporu numarası.</summary>
public sealed record BasilmisFis(long? FisNo, int? ZNo);
