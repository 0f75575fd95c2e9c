namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// İptal gerekçesi diyaloğu girdisi — arayüz projesinden önce.
///
/// Çözücü, arayüz ve test araçları aynı girdiye baksın diye bu tip burada durur.
/// </summary>
public sealed record IptalGerekceIstegi(
    string Aciklama,
    IReadOnlyList<IptalSebebi> Sebepler,
    bool SebepZorunlu,
    bool Hizli);
