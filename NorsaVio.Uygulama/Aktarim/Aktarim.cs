using System;
using System.Collections.Generic;
using System.Linq;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Aktarim;

/// <summary>Desteklenen aktarım alanı.</summary>
public sealed record AktarimAlani(string Anahtar, string Etiket, bool Zorunlu, IReadOnlyList<string>? Esler = null, string DegerTuru = "")
{
    /// <summary>Alanın eş adları; tanımlı değilse boş liste.</summary>
    public IReadOnlyList<string> EsAdlari => Esler ?? Array.Empty<string>();
}

/// <summary>Tek satırın içe aktarım sonucu.</summary>
public sealed record AktarimSatirSonucu(int Sira, string Sonuc, string? Hata, string? Kod);

/// <summary>Yığın bazında toplu aktarım özeti.</summary>
public sealed record AktarimOzeti(int Acilan, int Atlanan, int Hatali,
    IReadOnlyList<AktarimSatirSonucu> Hatalar)
{
    public int Guncellenen { get; init; }

    public IReadOnlyList<AktarimSatirSonucu> Bildirimler { get; init; } = Array.Empty<AktarimSatirSonucu>();

    /// <summary>Sonuçlardan özet üretir; hata/uyarı satırlarını üst düzeye toplar.</summary>
    public static AktarimOzeti Kur(IEnumerable<AktarimSatirSonucu> sonuclar)
    {
        var liste = sonuclar.ToList();
        return new AktarimOzeti(
            liste.Count(s => s.Sonuc == "created"),
            liste.Count(s => s.Sonuc == "skipped"),
            liste.Count(s => s.Sonuc == "error"),
            liste.Where(s => s.Sonuc == "error").ToList())
        {
            Guncellenen = liste.Count(s => s.Sonuc == "updated"),
            Bildirimler = liste.Where(s => s.Sonuc is "error" or "warning").OrderBy(s => s.Sira).ToList(),
        };
    }
}

/// <summary>Fiyat/stok gönderisinin tek satırı.</summary>
public sealed record GuncellemeSatiri(int Sira, string Anahtar, ProductUpdateImportRow Girdi, string? Hata, string? Uyari);
