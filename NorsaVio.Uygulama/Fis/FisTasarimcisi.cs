/*
 * Holds the template being designed and the selected row, and applies each edit by building a new
 * template record rather than changing the old one in place. Every edit copies a band's rows into
 * a mutable list, changes the list, and writes it back through BantYaz. It then updates Secim and
 * raises Degisti. Onizleme, SeciliSatir and Palet are recomputed on every read from the current
 * template and selection. Until Yukle supplies a template, every edit is ignored, because Satirlar
 * returns an empty list.
 */
using System.Globalization;

namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// Fiş şablon tasarımcısının motoru: şablonu yükler, satır düzenleme komutlarını
/// uygular ve önizlemeyi çizer.
/// </summary>
public sealed class FisTasarimcisi
{
    /// <summary>Motorun çalıştıracağı örnek fiş: önizleme ve çizim kaynağı.</summary>
    public FisVerisi Ornek { get; } = FisVerisi.Ornek();

    /// <summary>Şablon ya da seçim değiştiğinde ateşlenir.</summary>
    public event Action? Degisti;

    /// <summary>
    /// Only Yukle and BantYaz assign this field, and every change replaces the whole record.
    /// </summary>
    private FisSablon? _sablon;

    public FisTasarimcisi(FisTuru tur = FisTuru.Satis)
    {
        Tur = tur;
    }

    /// <summary>Bu belgenin türü; palet türe göre şekillenir.</summary>
    public FisTuru Tur { get; }

    /// <summary>Düzenlenen şablon; henüz yüklenmediyse <c>null</c>.</summary>
    public FisSablon? Sablon => _sablon;

    /// <summary>Önizlemeden seçili satır; seçim yoksa <c>null</c>.</summary>
    public FisSecim? Secim { get; private set; }

    /// <summary>Önizlemenin sütun genişliği.</summary>
    public int Sutun => FisCizici.Sutun(_sablon?.GenislikMm ?? 80);

    /// <summary>Şablon, örnek veriyle yazıcısız çizilir.</summary>
    public IReadOnlyList<FisCiktiSatiri> Onizleme => FisCizici.Ciz(_sablon, Ornek);

    /// <summary>Seçili satır; seçim yoksa null.</summary>
    public FisSatir? SeciliSatir => _sablon is not null && Secim is { } s
        && s.Satir >= 0 && s.Satir < Satirlar(s.Bant).Count
        ? Satirlar(s.Bant)[s.Satir]
        : null;

    /// <summary>Seçili satırın düzenleyicisinde önerilen yer tutucular.</summary>
    public IReadOnlyList<FisYerTutucusu> Palet =>
        FisYerTutuculari.Palet(Secim is { } s && s.Bant == FisBantTuru.Kalemler, Tur);

    /// <summary>
    /// Şablonu yükler; genişlik 58/80 dışındaysa 80'e çeker, seçimi kaldırır.
    /// </summary>
    public void Yukle(FisSablon? sablon)
    {
        // Any width other than 58 becomes 80; for example 76 gives 80 and 58 stays 58. A null
        // argument unloads the template.
        _sablon = sablon is null
            ? null
            : sablon with { GenislikMm = sablon.GenislikMm is 58 ? 58 : 80 };
        // The old row indices may not exist in the new template, so the selection is dropped.
        Secim = null;
        Degisti?.Invoke();
    }

    /// <summary>
    /// Bantın satır listesi (şablon yüklü değilse boş).
    /// </summary>
    public IReadOnlyList<FisSatir> Satirlar(FisBantTuru bant) =>
        _sablon is null ? [] : Bant(_sablon, bant).Satirlar;

    /// <summary>
    /// Önizlemede satır seçer.
    /// </summary>
    public void Sec(FisBantTuru bant, int satir)
    {
        // An out-of-range index leaves the selection unchanged and raises no event. With no
        // template loaded, every index is out of range.
        if (satir < 0 || satir >= Satirlar(bant).Count)
            return;
        Secim = new FisSecim(bant, satir);
        Degisti?.Invoke();
    }

    /// <summary>
    /// Seçimi kaldırır.
    /// </summary>
    public void SecimiBirak()
    {
        // Returning early avoids raising Degisti when nothing has changed.
        if (Secim is null)
            return;
        Secim = null;
        Degisti?.Invoke();
    }

    /// <summary>
    /// Fiş genişliğini ayarlar.
    /// </summary>
    public void GenislikAyarla(int mm)
    {
        if (_sablon is null)
            return;
        // Uses the same 58-or-80 rule as Yukle, so the width can never become anything else.
        _sablon = _sablon with { GenislikMm = mm is 58 ? 58 : 80 };
        Degisti?.Invoke();
    }

    /// <summary>
    /// Bantın sonuna boş satır ekler ve onu seçer.
    /// </summary>
    public void SatirEkle(FisBantTuru bant, FisSatirTipi tip)
    {
        if (_sablon is null)
            return;
        // Satirlar returns a read-only list, so a copy is edited and then written back whole.
        var liste = Satirlar(bant).ToList();
        liste.Add(new FisSatir { Tip = tip });
        BantYaz(bant, liste);
        // The new row is last, so its index is Count − 1; a band with 3 rows selects index 3.
        Secim = new FisSecim(bant, liste.Count - 1);
        Degisti?.Invoke();
    }

    /// <summary>
    /// Seçili bantın sonuna araç satırı ekler.
    /// </summary>
    public void AracEkle(FisSatirTipi tip) =>
        SatirEkle(Secim?.Bant ?? FisBantTuru.Baslik, tip);

    /// <summary>
    /// Satırı siler; aralık dışındakini yok sayar.
    /// </summary>
    public void SatirSil(FisBantTuru bant, int i)
    {
        // No template check is needed here: with no template the list is empty, so the range check
        // returns before BantYaz dereferences the template.
        var liste = Satirlar(bant).ToList();
        if (i < 0 || i >= liste.Count)
            return;
        liste.RemoveAt(i);
        BantYaz(bant, liste);
        // Deleting shifts the later indices, so the selection is cleared even when another row was
        // deleted.
        Secim = null;
        Degisti?.Invoke();
    }

    /// <summary>
    /// Satırın hemen altına bir kopyasını ekler.
    /// </summary>
    public void SatirKopyala(FisBantTuru bant, int i)
    {
        var liste = Satirlar(bant).ToList();
        if (i < 0 || i >= liste.Count)
            return;
        // The with expression makes a separate record instance, placed directly after the original
        // and then selected.
        liste.Insert(i + 1, liste[i] with { });
        BantYaz(bant, liste);
        Secim = new FisSecim(bant, i + 1);
        Degisti?.Invoke();
    }

    /// <summary>
    /// Satırı yukarı (−1) ya da aşağı (+1) taşır.
    /// </summary>
    public void SatirTasi(FisBantTuru bant, int i, int yon)
    {
        var liste = Satirlar(bant).ToList();
        // Math.Sign limits the step to one, so yon = 5 moves one row down. With yon = 0, hedef
        // equals i: the row is swapped with itself, selected, and the event still fires.
        var hedef = i + Math.Sign(yon);
        if (i < 0 || i >= liste.Count || hedef < 0 || hedef >= liste.Count)
            return;
        (liste[i], liste[hedef]) = (liste[hedef], liste[i]);
        BantYaz(bant, liste);
        Secim = new FisSecim(bant, hedef);
        Degisti?.Invoke();
    }

    /// <summary>
    /// Seçili satırı verilen dönüşümle değiştirir; seçim yoksa false.
    /// </summary>
    public bool SatirGuncelle(Func<FisSatir, FisSatir> degisim)
    {
        ArgumentNullException.ThrowIfNull(degisim);
        // SeciliSatir returns null when no template is loaded or the stored index no longer fits
        // the band, so both cases return false.
        if (Secim is not { } secim || SeciliSatir is not { } satir)
            return false;
        var liste = Satirlar(secim.Bant).ToList();
        // The row is replaced at the same index, so the selection stays valid.
        liste[secim.Satir] = degisim(satir);
        BantYaz(secim.Bant, liste);
        Degisti?.Invoke();
        return true;
    }

    /// <summary>
    /// Seçili satırın sonuna yer tutucu ekler; seçili yoksa false.
    /// </summary>
    public bool YerTutucuEkle(string belirtec, FisAlan alan)
    {
        if (Secim is null)
            return false;
        // For example, belirtec "TARIH" produces "[TARIH]". It is appended to Sag only when alan
        // is Sag; every other value appends to Sol.
        var ek = $"[{belirtec}]";
        return SatirGuncelle(x => alan == FisAlan.Sag ? x with { Sag = x.Sag + ek } : x with { Sol = x.Sol + ek });
    }

    /// <summary>
    /// Satırın tasarımcı listesinde görünen kısa etiketi.
    /// </summary>
    public static string SatirEtiketi(FisSatir s)
    {
        ArgumentNullException.ThrowIfNull(s);
        // An empty left text is shown as a dash, so the label is never blank.
        var sol = s.Sol.Length > 0 ? s.Sol : "—";
        return s.Tip switch
        {
            FisSatirTipi.Ayrac => "───────────",
            FisSatirTipi.Bosluk => "(boş satır)",
            FisSatirTipi.Barkod => $"▮▯▮ {sol}",
            _ => s.Sag.Length > 0 ? $"{sol}  ⟩  {s.Sag}" : sol,
        };
    }

    /// <summary>
    /// Solda satır tipini gösteren işaret; yalnız ekran, fişe basılmaz.
    /// </summary>
    public static string SatirIsareti(FisSatir s, int sira) => s.Tip switch
    {
        FisSatirTipi.Ayrac => "─",
        FisSatirTipi.Bosluk => "␣",
        FisSatirTipi.Barkod => "▮",
        _ => (sira + 1).ToString(CultureInfo.InvariantCulture),
    };

    /// <summary>
    /// Every band value other than Kalemler and Alt, including Baslik, maps to the header.
    /// </summary>
    private static FisBant Bant(FisSablon s, FisBantTuru b) => b switch
    {
        FisBantTuru.Kalemler => s.Content,
        FisBantTuru.Alt => s.Footer,
        _ => s.Header,
    };

    /// <summary>
    /// Bantın satırlarını şablona yazar.
    /// </summary>
    private void BantYaz(FisBantTuru bant, List<FisSatir> liste)
    {
        // Replaces the whole band object. Callers must check that a template is loaded first,
        // because _sablon is dereferenced with the null-forgiving operator.
        var bolum = new FisBant { Satirlar = liste };
        _sablon = bant switch
        {
            FisBantTuru.Kalemler => _sablon! with { Content = bolum },
            FisBantTuru.Alt => _sablon! with { Footer = bolum },
            _ => _sablon! with { Header = bolum },
        };
    }
}
