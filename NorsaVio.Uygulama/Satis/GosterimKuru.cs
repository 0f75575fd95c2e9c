namespace NorsaVio.Uygulama.Satis;

/// <summary>Gösterim için para birimi kuru: kod, birim, alış kuru ve tarih.</summary>
public sealed record GosterimKuru(string Kod, decimal Birim, double Alis, DateTimeOffset? Tarih = null);
