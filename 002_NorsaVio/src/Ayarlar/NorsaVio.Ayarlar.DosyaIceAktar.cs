using NorsaVio.Uygulama;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Ayarlar;

/// <summary>
/// Önizlemedeki tek bir satır.
/// </summary>
public sealed record OnizlemeSatiri(int No, string[] Degerler, bool Eksik);
