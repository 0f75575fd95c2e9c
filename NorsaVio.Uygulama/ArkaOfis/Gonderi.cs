namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Bir urunun barkod satiri: barkod, birim ve carpim.</summary>
public sealed record BarkodSatiri(string Uid, string Barkod, string Birim, decimal Carpim);

/// <summary>Bir urunun gorseli: adres ve alternatif metin.</summary>
public sealed record UrunGorseli(string Uid, string Url, string AltMetin);
