namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Terazi barkod tanımı: girdinin başı tanım bayrağıyla eşleşirse aşağıdaki
/// hanelerle ürün kodu ve ağırlık ayrışır.
/// </summary>
/// <param name="Bayrak">Tanım bayrağı — girdi başlangıcıyla eşleşecek (ör. "20").</param>
/// <param name="BarkodHane">Ürün kodu hane sayısı.</param>
/// <param name="TamHane">Ağırlığın tam kısmı hane sayısı.</param>
/// <param name="OndalikHane">Ağırlığın ondalık kısmı hane sayısı.</param>
public sealed record TeraziBarkodTanim(string Bayrak, int BarkodHane, int TamHane, int OndalikHane);
