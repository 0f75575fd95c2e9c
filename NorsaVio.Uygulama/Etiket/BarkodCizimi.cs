/*
 * Plain label drawing models: a barcode as bar rectangles and text in label coordinates, and a QR
 * code as a grid of dark modules, each with an optional error.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace NorsaVio.Uygulama.Etiket;

/// <summary>Barkod çubuğu (etiket koordinat uzayında).</summary>
public readonly record struct BarkodCubugu(double X, double Y, double W, double H);

/// <summary>Barkod altı insan-okunur metin.</summary>
public readonly record struct BarkodYazisi(double X, double Y, string Metin, int Hiza);

/// <summary>
/// Barkod çizim çıktı modeli.
/// </summary>
public sealed record BarkodCizimi(
    double Genislik, double Yukseklik,
    IReadOnlyList<BarkodCubugu> Cubuklar, IReadOnlyList<BarkodYazisi> Yazilar,
    double FontBoyu, string? Hata)
{
    /// <summary>
    /// Carries only the message on a fixed 100 by 40 box with no bars or text.
    /// </summary>
    public static BarkodCizimi HataKutusu(string mesaj) =>
        new(100, 40, Array.Empty<BarkodCubugu>(), Array.Empty<BarkodYazisi>(), 8, mesaj);
}

/// <summary>Karekod modül matrisi (koyu=true).</summary>
public sealed record KarekodCizimi(int Kenar, int Modul, bool[,] Koyu, string? Hata);
