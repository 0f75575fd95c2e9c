namespace NorsaVio.Kopru;

/// <summary>
/// Entegratöre gönderilecek fatura bilgileri — iç yapı.
/// </summary>
public sealed record FaturaIstek(
    string Tip,
    string MusteriNoTipi,
    string MusteriNo,
    string FaturaNo,
    int NushaSayisi = 1,
    bool IrsaliyeliBas = false);

/// <summary>
/// Satışı tamamlama: ödeme tipi + opsiyonel fatura.
/// </summary>
public sealed record SonlandirIstek(string OdemeTipi, FaturaIstek? Fatura = null);
