namespace NorsaVio.Uygulama.Okc;

/// <summary>Yazarkasa işlem sonucu: Ok = başarılı, Atlandi = işlem yapılmadı; FisNo = fiş no, ZNo = Z raporu sayacı; Mesaj = açıklama.</summary>
public sealed record YazarkasaSonucu(
    bool Ok, bool Atlandi, long? FisNo = null, int? ZNo = null, string? Mesaj = null);
