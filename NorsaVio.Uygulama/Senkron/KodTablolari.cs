namespace NorsaVio.Uygulama.Senkron;

/// <summary>Bir hesap özeti.</summary>
public sealed record HesapOzeti(string Uid, long Id, string Kod, string Ad, int Tip, bool Aktif);

/// <summary>Ürün ölçü birimi.</summary>
public sealed record BirimOzeti(int Sira, string Ad);

/// <summary>Döviz tablosundaki bir kur satırı.</summary>
public sealed record DovizOzeti(string Uid, int KurKodu, string Kod, string Ad, bool Secili, string Alis, string Satis);
