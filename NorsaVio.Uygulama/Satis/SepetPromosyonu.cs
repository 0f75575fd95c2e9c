namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Sepet seviyesindeki bir promosyonun (sepet kampanyası/kuponu) tekili.
/// </summary>
public sealed record SepetPromosyonu(
    string Uid,
    string Ad,
    decimal Indirim);
