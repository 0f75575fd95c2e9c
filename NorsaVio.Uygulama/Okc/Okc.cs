/*
 * Result and receipt records passed through the fiscal register contract; OkcSonuc carries
 * success, or failure with a message and optional code, and a shared success instance.
 */
namespace NorsaVio.Uygulama.Okc;

/// <summary>Yazarkasa sürücü işlemlerinin ortak sonuç tipi.</summary>
public sealed record OkcSonuc(bool Ok, string? Mesaj = null, int? Kod = null)
{
    public static readonly OkcSonuc Basari = new(true);
    public static OkcSonuc Hata(string mesaj, int? kod = null) => new(false, mesaj, kod);
}

/// <summary>Son fiş bilgisi — satış sonlandırıldıktan sonra.</summary>
public sealed record OkcFisBilgisi(long FisNo, int ZNo);

/// <summary>Fatura başlığı seçenekleri; null = temel fiş (fatura yok).</summary>
public sealed record OkcFaturaBasligi(bool EFatura, bool VknIle, string MusteriNo, string FaturaNo);
