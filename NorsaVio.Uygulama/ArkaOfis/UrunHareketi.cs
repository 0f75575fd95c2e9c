/*
 * Turns stock movement rows, given newest first, into display rows. Each row's signed quantity
 * goes into the in or out column, alongside the balance after that row.
 */
using System;
using System.Collections.Generic;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Urunhareketleri satirinin stok karti baglaminda goruntusu: miktar artiyorsa giris, eksiliyorsa cikis; <see cref="Bakiye"/> her satirin ardindaki kosu toplami.</summary>
public sealed record UrunHareketi(StokHareketSatiri Satir, decimal? Giris, decimal? Cikis, decimal Bakiye)
{
    public static IReadOnlyList<UrunHareketi> Yuru(IReadOnlyList<StokHareketSatiri> enYeniOnce)
    {
        ArgumentNullException.ThrowIfNull(enYeniOnce);
        var sonuc = new List<UrunHareketi>(enYeniOnce.Count);
        decimal toplam = 0;
        // En eskiden baslayarak ilerle: bakiye kosar; gosterim ise en yeni basta kalir.
        for (int i = enYeniOnce.Count - 1; i >= 0; i--)
        {
            var s = enYeniOnce[i];
            toplam += s.Miktar;
            sonuc.Add(new UrunHareketi(s, s.Miktar > 0 ? s.Miktar : null, s.Miktar < 0 ? -s.Miktar : null, toplam));
        }
        // The balance starts at zero. For example, newest-first +2, -5, +10 runs oldest-first to
        // 10, 5, 7 and is returned as 7, 5, 10.
        sonuc.Reverse();
        return sonuc;
    }
}
