using NorsaVio.Uygulama.Satis;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using NorsaVio.Uygulama;

namespace NorsaVio.AnaEkran;

/// <summary>Sekme listesindeki bir kayıt.</summary>
public sealed record SepetSekmesi(string Baslik, int SatirSayisi, bool Iade, bool Etkin);
