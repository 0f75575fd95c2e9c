using System;
using System.Globalization;
using System.Text.Json.Serialization;

namespace NorsaVio.Uygulama.Senkron;

/// <summary>
/// Buluttan gelen KDV departmanı.
/// </summary>
public sealed record KdvDepartmani(string Uid, long Id, string Ad, string Kod, int Oran)
{
    /// <summary>UI dropdown'ı için tek etiket — "Ad %Oran" (Ad boşsa sadece "%Oran").</summary>
    [JsonIgnore]
    public string Etiket => string.IsNullOrWhiteSpace(Ad)
        ? string.Create(CultureInfo.InvariantCulture, $"%{Oran}")
        : string.Create(CultureInfo.InvariantCulture, $"{Ad.Trim()} %{Oran}");
}

/// <summary>
/// Buluttan gelen hızlı satış paleti (kafe menüsü).
/// </summary>
public sealed record HizliTusPaleti(string Uid, long Id, string Ad);

/// <summary>
/// Buluttan gelen hızlı satış kategorisi (palet içindeki sekme).
/// </summary>
public sealed record HizliTusKategorisi(
    string Uid,
    long Id,
    string Ad,
    int Sira,
    string TextColor,
    string BgColor,
    double FontSize,
    bool Bold,
    string ImagePath,
    long PaletId,
    string LayoutJson = "");

/// <summary>
/// Buluttan gelen hızlı satış tuşunun özet hali.
/// Ürün ilişkisi <see cref="UrunUid"/> ile gelir.
/// </summary>
public sealed record HizliTusOzeti(
    string Uid,
    long Id,
    long KategoriId,
    long UrunId,
    string UrunUid,
    string Ad,
    int Sira,
    string TextColor,
    string BgColor,
    double FontSize,
    bool Bold,
    string ImagePath,
    string DetayMetin,
    string DetayRenk,
    double DetayBoyut,
    bool DetayBold);
