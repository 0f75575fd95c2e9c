namespace NorsaVio.Uygulama.Evrak;

/// <summary>
/// Yazdır menüsünde gözüken şablon listesinin tek satırı.
/// </summary>
public sealed record EvrakSablonu(string Uid, string Ad, bool Varsayilan,
    string Tasarim, string Guncelleme)
{
    /// <summary>
    /// Şablon kartı başlığı: öntanımlıysa ad + " · varsayılan".
    /// </summary>
    public string Etiket => Varsayilan ? Ad + " · varsayılan" : Ad;
}
