namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// Mağaza kimliği: fişte her zaman görünen bilgiler.
/// </summary>
public sealed record MagazaBilgisi(
    string Ad = "",
    string VergiNo = "",
    string VergiDairesi = "",
    string Telefon = "",
    string Gsm = "",
    string Email = "",
    string Adres = "",
    string IlIlce = "",
    string ParaBirimi = "TL");
