using NorsaVio.Uygulama;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Ayarlar;

/// <summary>
/// Önizlemedeki tek bir satır.
/// </summary>
public sealed record OnizlemeSatiri(int No, string[] Degerler, bool Eksik);

/// <summary>
/// Sihirbazın giriş kipi; sıra sekmelerin sırasıdır (Harf Dosya, Harf Pano, CSV).
/// </summary>
public enum AktarimKipi { HarfDosya, HarfPano, Csv }
