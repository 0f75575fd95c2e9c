namespace NorsaVio.Uygulama.Senkron;

/// <summary>Mağaza genel ayar demeti.</summary>
public sealed record MagazaAyarDemeti(
    string FirmaDemeti,
    string MagazaDemeti,
    long PosKanalId,
    long VarsayilanPaletId);
