/*
 * Tax department records for the register, with a display label, and the item calculation that
 * sends a unit price plus a gross amount computed against the line's net. All rounding goes
 * through SepetHesap.Yuvarla. Hesapla never returns a negative gross: when the net exceeds price
 * times quantity, the unit price is derived from the net and the gross becomes zero.
 */
using System.Globalization;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Uygulama.Okc;

/// <summary>Yazarkasa KDV kısmı — saf veri, test edilebilir.</summary>
public sealed record OkcKisim(int No, string Ad, int Oran)
{
    /// <summary>Gösterim metni (<c>1 · Gıda %10</c>); ad boşsa <c>1 · %10</c>.</summary>
    public string Etiket => string.IsNullOrWhiteSpace(Ad)
        ? string.Create(CultureInfo.InvariantCulture, $"{No} · %{Oran}")
        : string.Create(CultureInfo.InvariantCulture, $"{No} · {Ad.Trim()} %{Oran}");
}

/// <summary>Kalem hesaplama — yazarkasa için birim fiyat ve brüt tutar. Negatif brüt → sıfır.</summary>
public static class OkcKalemi
{
    /// <summary>Birim fiyat yuvarlanır; brüt = yuvarlanmış (fiyat × miktar) − net. Brüt negatifse birim net / miktar, brüt 0 olur.</summary>
    public static (decimal Birim, decimal Brut) Hesapla(decimal fiyat, decimal miktar, decimal net)
    {
        // Rejecting zero quantity also protects the division by miktar below.
        if (miktar <= 0) throw new ArgumentOutOfRangeException(nameof(miktar), "Miktar 0'dan büyük olmalı.");
        // Price 10, quantity 3 and net 25 give a gross of 30 − 25 = 5 before rounding.
        var f = SepetHesap.Yuvarla(fiyat); var brut = SepetHesap.Yuvarla(SepetHesap.Yuvarla(f * miktar) - net);
        // With net 35 the gross would be −5, so the unit becomes 35/3 rounded and the gross 0.
        return brut >= 0 ? (f, brut) : (SepetHesap.Yuvarla(net / miktar), 0);
    }
}
