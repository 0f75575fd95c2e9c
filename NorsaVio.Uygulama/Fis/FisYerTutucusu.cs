namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// Paletteki bir düğme: belirteci ve düğmede görünen adı.
/// </summary>
public sealed record FisYerTutucusu(string Belirtec, string Etiket);
