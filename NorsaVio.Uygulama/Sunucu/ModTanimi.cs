namespace NorsaVio.Uygulama.Sunucu;

/// <summary>Bir modun yetki/metot/servis filtresi.</summary>
public sealed record ModTanimi(
    string Ad,
    int Bitler,
    IReadOnlyList<string> Yetkiler,
    IReadOnlyList<string> KapaliYontemler,
    IReadOnlyList<string> AcikServisler,
    IReadOnlyList<string> Moduller);
