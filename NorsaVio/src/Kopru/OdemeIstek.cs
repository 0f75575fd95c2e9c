namespace NorsaVio.Kopru;

/// <summary>Fiş kapatırken tahsilat — iç yapı.</summary>
public sealed record OdemeIstek(string OdemeTipi, double Tutar, string? Saglayici = null);
