namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Satış tamamlanma sonucu.
///
/// Kuyruğa eklenen satışta OkcFisNo null olabilir; fiş mutabakat görevi sonradan Z
/// raporundan doldurur. OKC hiç yoksa (yok_bayragi) Basarili true + Kuyrukta false +
/// BelgeNo dolu olur.
/// </summary>
public sealed record SatisTamamlamaSonucu(
    bool Basarili,
    bool Kuyrukta,
    string? BelgeNo,
    long? OkcFisNo,
    int? OkcZNo,
    string? Hata,
    string? FisDosyasi = null);
