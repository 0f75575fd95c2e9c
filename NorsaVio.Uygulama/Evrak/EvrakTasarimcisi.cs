/*
 * Holds the editable state of a template design with no UI: the current design, the selected band,
 * element or table column, and any mouse drag in progress. Every change goes through Uygula or the
 * drag methods, so TasarimGecmisi can keep a JSON snapshot of the design from before the change.
 * Degisti fires after each change so a view can redraw. Undo replaces Tasarim with a newly
 * deserialised object, so selection is kept as band and id strings and looked up again on every
 * read.
 */
using NorsaVio.Uygulama.Etiket;
using NorsaVio.Uygulama.Ortak;

namespace NorsaVio.Uygulama.Evrak;

/// <summary>
/// Evrak tasarımcısı durumu; arayüzden bağımsızdır.
/// Pozisyon <b>milimetre</b>, ızgara <b>0,5 mm</b>. Grpc bağımlılığı yoktur.
/// Bu sınıf render etmez.
/// </summary>
public sealed class EvrakTasarimcisi
{
    public EvrakTasarimcisi(string tip = EvrakSabitleri.Fatura, EvrakTasarimi? tasarim = null,
        Func<DateTime>? saat = null)
    {
        Tip = tip;
        Tasarim = tasarim ?? EvrakTasarimi.Varsayilan(tip);
        // The snapshot and restore lambdas read and write Tasarim when they run, so they follow
        // the design even after Yukle replaces it. The optional clock is passed straight to the
        // history.
        _gecmis = new TasarimGecmisi(
            () => Tasarim.Yaz(),
            j => Tasarim = Geri(j),
            Bildir,
            saat);
    }

    public string Tip { get; private set; }
    public EvrakTasarimi Tasarim { get; private set; }

    public event Action? Degisti;

    public string? SeciliBant { get; private set; }
    public string? SeciliId { get; private set; }
    public string? SeciliKolonId { get; private set; }

    public EvrakElemani? Secili => Eleman(SeciliBant, SeciliId);
    /// <summary>
    /// A column counts as selected only while the table region is the selected band.
    /// </summary>
    public EvrakKolonu? SeciliKolon => SeciliBant == Tablo ? Kolon(SeciliKolonId) : null;

    /// <summary>"tablo" özel adıdır (bant değil, tablo bölgesi).</summary>
    public const string Tablo = "tablo";
    public const double KucukAdim = 0.5;
    public const double BuyukAdim = 2.0;

    private readonly TasarimGecmisi _gecmis;

    public bool GeriAlinabilir => _gecmis.GeriAlinabilir;
    public bool Yinelenebilir => _gecmis.Yinelenebilir;
    public int GecmisSayisi => _gecmis.Sayi;
    public bool Surukleniyor => _surukleId != null;

    private void Bildir() => Degisti?.Invoke();

    /// <summary>
    /// JSON that deserialises to null gives an empty design, so Tasarim is never set to null by an
    /// undo or redo.
    /// </summary>
    private static EvrakTasarimi Geri(string json)
        => System.Text.Json.JsonSerializer.Deserialize<EvrakTasarimi>(json, EvrakTasarimi.Json)
           ?? new EvrakTasarimi();

    /// <summary>Sunucudan gelen şablonla tasarımı değiştirir; geçmiş sıfırlanır.</summary>
    public void Yukle(string tip, EvrakTasarimi tasarim)
    {
        ArgumentNullException.ThrowIfNull(tip);
        ArgumentNullException.ThrowIfNull(tasarim);
        Tip = tip;
        Tasarim = tasarim;
        // Selection and drag state are cleared so no id refers into the old design. Clearing the
        // history stops undo from bringing back the previous template.
        SeciliBant = SeciliId = SeciliKolonId = null;
        _surukleId = null;
        _surukleOncesi = null;
        _gecmis.Temizle();
        Bildir();
    }

    /// <summary>
    /// Tasarıma tek bir değişim uygular.
    /// <paramref name="gecmiseYaz"/> true ise önce geçmişe kaydedilir.
    /// </summary>
    public void Uygula(Action<EvrakTasarimi> degisim, bool gecmiseYaz = true)
    {
        ArgumentNullException.ThrowIfNull(degisim);
        // The snapshot is taken before degisim runs, so undo returns to the state just before this
        // change. With gecmiseYaz false, the change is not recorded. Degisti fires even if degisim
        // changed nothing.
        if (gecmiseYaz) _gecmis.Kaydet();
        degisim(Tasarim);
        Bildir();
    }

    /// <summary>
    /// Birden çok adımı tek geri alma adımında birleştirir. Bitince <c>Dispose</c>.
    /// </summary>
    public IDisposable DuzenlemeBaslat(string? birlesimAnahtari = null)
        => _gecmis.DuzenlemeBaslat(birlesimAnahtari);

    public bool GeriAl() => _gecmis.GeriAl();
    public bool Yinele() => _gecmis.Yinele();

    public void BantSec(string bant)
    {
        // Unknown band names are ignored, but null and the table region are accepted. Selecting
        // the band that is already selected alone raises no event.
        if (bant != null && bant != Tablo && Tasarim.Bant(bant) == null) return;
        if (SeciliBant == bant && SeciliId == null && SeciliKolonId == null) return;
        SeciliBant = bant;
        SeciliId = null;
        SeciliKolonId = null;
        Bildir();
    }

    /// <summary>Düzenlenemeyen (bilinmeyen) eleman seçilmez; <c>false</c> döner.</summary>
    public bool ElemanSec(string bant, string? id)
    {
        // A null id selects only the band. Only a non-null id is checked for existence and
        // editability.
        if (id != null)
        {
            var e = Eleman(bant, id);
            if (e == null || !Duzenlenebilir(e)) return false;
        }
        SeciliBant = bant;
        SeciliId = id;
        SeciliKolonId = null;
        Bildir();
        return true;
    }

    /// <summary>Tablo kolonunu seçer; bulunamayan kolon yok sayılır.</summary>
    public void KolonSec(string? id)
    {
        // A null id selects the table region with no column.
        if (id != null && Kolon(id) == null) return;
        SeciliBant = Tablo;
        SeciliId = null;
        SeciliKolonId = id;
        Bildir();
    }

    public void SecimiBirak()
    {
        // Only the element is dropped; the band selection stays. Nothing fires when no element was
        // selected.
        if (SeciliId == null) return;
        SeciliId = null;
        Bildir();
    }

    public EvrakElemani? Eleman(string? bant, string? id)
        => id == null ? null
            : Tasarim.Bant(bant)?.Elemanlar.FirstOrDefault(e => e.Id == id);

    public EvrakKolonu? Kolon(string? id)
        => id == null ? null : Tasarim.Tablo.Kolonlar.FirstOrDefault(k => k.Id == id);

    public static bool Duzenlenebilir(EvrakElemani e) => e is not EvrakBilinmeyenEleman;

    /// <summary>
    /// Yeni elemanı seçili banda ekler ve seçer. Seçili bant yoksa ya da tablo seçiliyse başlık bandı.
    /// </summary>
    public EvrakElemani ElemanEkle(string tur)
    {
        // The table region holds only columns, so elements added while it is selected, or with
        // nothing selected, go to the header band.
        var bant = SeciliBant is null or Tablo ? EvrakSabitleri.BantBaslik : SeciliBant!;
        var e = YeniEleman(tur);
        Uygula(t => { t.Bant(bant).Elemanlar.Add(e); });
        ElemanSec(bant, e.Id);
        return e;
    }

    public bool ElemanSil(string bant, string id)
    {
        var e = Eleman(bant, id);
        if (e == null || !Duzenlenebilir(e)) return false;
        // A selection of the deleted element is cleared before Uygula, so the Degisti that Uygula
        // raises never sees a removed element selected.
        if (SeciliBant == bant && SeciliId == id) SeciliId = null;
        Uygula(t => t.Bant(bant).Elemanlar.RemoveAll(x => x.Id == id));
        return true;
    }

    /// <summary>Aynı sayfada hafifçe kaydırılmış kopya (+2 mm), seçili olur.</summary>
    public EvrakElemani? ElemanKopyala(string bant, string id)
    {
        var k = Eleman(bant, id);
        if (k == null || !Duzenlenebilir(k)) return null;

        // The JSON round trip gives a separate object, so later edits to the copy leave the source
        // alone. The offset is not snapped or clamped: a source at (10, 20) gives a copy at (12,
        // 22).
        var json = System.Text.Json.JsonSerializer.Serialize(k, EvrakTasarimi.Json);
        var kopya = System.Text.Json.JsonSerializer.Deserialize<EvrakElemani>(json, EvrakTasarimi.Json)!;
        kopya.Id = EvrakTasarimi.YeniElemanId();
        kopya.X += 2;
        kopya.Y += 2;

        Uygula(t => t.Bant(bant).Elemanlar.Add(kopya));
        ElemanSec(bant, kopya.Id);
        return kopya;
    }

    /// <summary>Seçili elemanı kaydırır. Düzenlenemiyorsa <c>false</c>.</summary>
    public bool It(double dxMm, double dyMm)
    {
        var e = Secili;
        if (e == null || !Duzenlenebilir(e)) return false;
        // Unlike dragging, keyboard moves are neither snapped nor clamped: one small step moves X
        // from 10.2 to 10.7.
        Uygula(_ =>
        {
            e.X += dxMm;
            e.Y += dyMm;
        });
        return true;
    }

    // --- sürükleme (tek geri alma adımı) --

    /// <summary>JS <c>Math.round(v*2)/2</c>.</summary>
    public static double Izgara(double v) => EtiketYapismasi.JsYuvarla(v * 2) / 2;

    /// <summary>
    /// A non-null _surukleId means a drag is active. _surukleBas is the element's starting X, Y, W
    /// and H. _surukleOncesi is the design JSON from the drag start and is nulled once it is pushed
    /// to history.
    /// </summary>
    private string? _surukleBant, _surukleId, _tutamac = "";
    private EtiketSurukleme _surukleKipi;
    private (double, double, double, double) _surukleBas;
    private string? _surukleOncesi;

    /// <summary>Taşıma, mm cinsinden.</summary>
    public static (double X, double Y) Tasi((double X, double Y, double W, double H) bas,
        double icerikGenisligi, double bantYuk, double dxMm, double dyMm)
    {
        // The snapped position is clamped so that x + W stays at least 2 mm and x at most 2 mm
        // short of the content width, and so that y stays between -H + 2 and the band height minus
        // 1. Example: X 10, W 40, dx -100 snaps to -90, which is raised to -38.
        var x = Math.Min(Math.Max(Izgara(bas.X + dxMm), -bas.W + 2), icerikGenisligi - 2);
        var y = Math.Min(Math.Max(Izgara(bas.Y + dyMm), -bas.H + 2), bantYuk - 1);
        return (x, y);
    }

    /// <summary>Tutamaca göre boyutlandırma, mm cinsinden; genişlik tabanı 1 mm, yükseklik tabanı 0,2 mm.</summary>
    public static (double X, double Y, double W, double H) Boyutla(
        (double X, double Y, double W, double H) bas, string tutamac, double dxMm, double dyMm)
    {
        ArgumentNullException.ThrowIfNull(tutamac);
        double x = bas.X, y = bas.Y, w = bas.W, h = bas.H;
        // Handle letters combine, so "se" changes both width and height. e and s keep the top-left
        // corner fixed. w and n move the left or top edge but keep the opposite edge fixed.
        if (tutamac.Contains('e', StringComparison.Ordinal)) w = Math.Max(1, Izgara(bas.W + dxMm));
        if (tutamac.Contains('s', StringComparison.Ordinal)) h = Math.Max(0.2, Izgara(bas.H + dyMm));
        if (tutamac.Contains('w', StringComparison.Ordinal))
        {
            // The left edge may not come closer than 1 mm to the right edge. Example: X 10, W 20,
            // dx 25 snaps to 35, which is capped at 29, giving W 1 and X 29.
            var nx = Math.Min(Izgara(bas.X + dxMm), bas.X + bas.W - 1);
            w = bas.W + (bas.X - nx);
            x = nx;
        }
        if (tutamac.Contains('n', StringComparison.Ordinal))
        {
            // The top edge may not come closer than 0.2 mm to the bottom edge. The height then
            // follows from the edge that moved.
            var ny = Math.Min(Izgara(bas.Y + dyMm), bas.Y + bas.H - 0.2);
            h = bas.H + (bas.Y - ny);
            y = ny;
        }
        return (x, y, w, h);
    }

    /// <summary>
    /// Elemanı sürüklemeye başlar. <b>Eleman düzenlenemiyorsa false</b>.
    /// Başlangıç tasarımı saklanır; geri alma adımı ilk gerçek değişimde <see cref="SurukleHareket"/>'te girilir.
    /// </summary>
    public bool SurukleBasla(string bant, string id, EtiketSurukleme kip = EtiketSurukleme.Tasi, string? tutamac = "")
    {
        var e = Eleman(bant, id);
        if (e == null || !Duzenlenebilir(e)) return false;
        _surukleBant = bant;
        _surukleId = id;
        _surukleKipi = kip;
        // A null handle becomes empty, which contains no handle letter, so Boyutla would return
        // the start geometry unchanged.
        _tutamac = tutamac ?? "";
        _surukleBas = (e.X, e.Y, e.W, e.H);
        // The snapshot is only kept here. It is pushed in SurukleHareket once the element really
        // changes, so a click without movement adds no undo step.
        _surukleOncesi = Tasarim.Yaz();
        _gecmis.BirlesimiKes();
        SeciliBant = bant;
        SeciliId = id;
        SeciliKolonId = null;
        Bildir();
        return true;
    }

    /// <summary>Her fare hareketinde; başlangıç + toplam fare farkı.</summary>
    public void SurukleHareket(double dxMm, double dyMm)
    {
        // dx and dy are totals since the drag started and are applied to _surukleBas, so repeated
        // calls do not add up. The element is looked up by id on every move, and the move is
        // ignored if the element no longer exists.
        if (_surukleId == null) return;
        var e = Eleman(_surukleBant, _surukleId);
        if (e == null) return;

        (double X, double Y, double W, double H) d;
        if (_surukleKipi == EtiketSurukleme.Tasi)
        {
            var (x, y) = Tasi(_surukleBas, Tasarim.IcerikGenisligi, Tasarim.Bant(_surukleBant!)!.YukMm, dxMm, dyMm);
            d = (x, y, _surukleBas.Item3, _surukleBas.Item4);
        }
        else
        {
            d = Boyutla(_surukleBas, _tutamac!, dxMm, dyMm);
        }

        // Gerçekten bir şey değiştiğinde bir geri al adımı.
        if (_surukleOncesi != null && (d.X != e.X || d.Y != e.Y || d.W != e.W || d.H != e.H))
        {
            // Pushing the snapshot from the drag start, not the current state, makes the whole
            // drag one undo step back to the geometry before the drag. Nulling it stops later
            // moves from adding more steps.
            _gecmis.Ekle(_surukleOncesi);
            _surukleOncesi = null;
        }
        (e.X, e.Y, e.W, e.H) = d;
        Bildir();
    }

    /// <summary>Fare bırakılınca.</summary>
    public void SurukleBitir()
    {
        // No history work is needed here, because a drag that changed nothing recorded nothing.
        // The selection made at drag start remains.
        if (_surukleId == null) return;
        _surukleId = null;
        _surukleBant = null;
        _surukleOncesi = null;
        Bildir();
    }

    // --- klavye kısayolları ---

    /// <summary>Ctrl+Z/Ctrl+Y her zaman işlenir. Delete, Escape, Ctrl+D ve ok tuşları yalnız bir eleman seçiliyken.</summary>
    public bool Tus(EtiketTusu tus, bool ctrl, bool shift)
    {
        // Undo and redo report the key as handled even when there was nothing to undo or redo.
        if (ctrl && tus == EtiketTusu.GeriAl) { GeriAl(); return true; }
        if (ctrl && tus == EtiketTusu.Yinele) { Yinele(); return true; }

        // Other keys are handled only with an element selected outside the table region; otherwise
        // false lets the key go elsewhere.
        if (SeciliId is not { } id || SeciliBant is not { } bant || bant == Tablo)
            return false;

        if (ctrl && tus == EtiketTusu.Cogalt)
        {
            ElemanKopyala(bant, id);
            return true;
        }
        if (ctrl) return false; // diğer Ctrl kısayolları işlenmez

        // Shift chooses the 2 mm step instead of the 0.5 mm step.
        var adim = shift ? BuyukAdim : KucukAdim;
        switch (tus)
        {
            // Delete and Escape report the key as handled whatever the result; arrow keys return
            // It's result.
            case EtiketTusu.Sil: ElemanSil(bant, id); return true;
            case EtiketTusu.Vazgec: SecimiBirak(); return true;
            case EtiketTusu.Sola: return It(-adim, 0);
            case EtiketTusu.Saga: return It(adim, 0);
            case EtiketTusu.Yukari: return It(0, -adim);
            case EtiketTusu.Asagi: return It(0, adim);
            default: return false;
        }
    }

    // --- tablo kolonları ---

    /// <summary>Varsayılan bir kolon ekler ve seçer.</summary>
    public EvrakKolonu KolonEkle()
    {
        // A new column shows the "ad" field, is 20 mm wide and left-aligned. Adding it is one undo
        // step, and selecting it afterwards is not recorded.
        var k = new EvrakKolonu { Id = EvrakTasarimi.YeniElemanId(), Alan = "ad", Baslik = "Yeni Kolon", GenislikMm = 20, Hiza = EvrakSabitleri.HizaSol };
        Uygula(t => t.Tablo.Kolonlar.Add(k));
        KolonSec(k.Id);
        return k;
    }

    /// <summary>Kolon yoksa <c>false</c>.</summary>
    public bool KolonSil(string id)
    {
        if (Kolon(id) == null) return false;
        // The column selection is cleared before Uygula, so listeners never see a removed column
        // selected; the table region stays selected.
        if (SeciliKolonId == id) SeciliKolonId = null;
        Uygula(t => t.Tablo.Kolonlar.RemoveAll(k => k.Id == id));
        return true;
    }

    /// <summary>Kenardaki kolon için <c>false</c> (no-op).</summary>
    public bool KolonTasi(string id, int yon)
    {
        var ks = Tasarim.Tablo.Kolonlar;
        var i = ks.FindIndex(k => k.Id == id);
        // yon is added to the index and the two columns are swapped, so -1 and 1 move one place. A
        // larger yon swaps with a farther column: moving a in [a, b, c] by 2 gives [c, b, a].
        var hedef = i + yon;
        if (i < 0 || hedef < 0 || hedef >= ks.Count) return false;

        Uygula(t =>
        {
            // i and hedef were found in the same Tasarim that the lambda gets right after the
            // snapshot, so they still point to the same columns.
            var (a, b) = (t.Tablo.Kolonlar[i], t.Tablo.Kolonlar[hedef]);
            t.Tablo.Kolonlar[i] = b;
            t.Tablo.Kolonlar[hedef] = a;
        });
        return true;
    }

    /// <summary>Kolon toplamı içerik genişliğini aşıyorsa <c>true</c>.</summary>
    public bool KolonlarTasiyor => Tasarim.Tablo.KolonToplami > Tasarim.IcerikGenisligi;

    /// <summary>Kolon toplamı / içerik genişliği özeti (mm).</summary>
    public static string KolonOzeti(EvrakTasarimi t)
    {
        ArgumentNullException.ThrowIfNull(t);
        return $"{EvrakTasarimi.Sayi(t.Tablo.KolonToplami)} / {EvrakTasarimi.Sayi(t.IcerikGenisligi)} mm";
    }

    /// <summary>
    /// <c>tur</c>: alan/metin/kutu/cizgi; bilinmeyen tür hata verir.
    /// </summary>
    public static EvrakElemani YeniEleman(string tur)
    {
        // Every new element starts at (2, 2) mm in its band with a new id. Any kind other than the
        // four listed throws ArgumentOutOfRangeException.
        var id = EvrakTasarimi.YeniElemanId();
        return tur switch
        {
            "alan" => new EvrakAlanElemani
            {
                Id = id, Alan = "firmaAdi", OnEk = "", SonEk = "", X = 2, Y = 2, W = 45, H = 5,
                FontPt = 8, Kalin = false, Italik = false, Hiza = "sol", Renk = "#0f172a"
            },
            "metin" => new EvrakMetinElemani
            {
                Id = id, Metin = "Metin", X = 2, Y = 2, W = 30, H = 5, FontPt = 8,
                Kalin = false, Italik = false, Hiza = "sol", Renk = "#0f172a"
            },
            "kutu" => new EvrakKutuElemani
            {
                Id = id, X = 2, Y = 2, W = 40, H = 15, KalinlikMm = 0.3, Renk = "#94a3b8",
                Dolgu = "", KoseMm = 1
            },
            "cizgi" => new EvrakCizgiElemani
            {
                Id = id, X = 2, Y = 2, W = 50, H = 0.4, Renk = "#0f172a"
            },
            _ => throw new ArgumentOutOfRangeException(nameof(tur), tur, "Bilinmeyen öğe türü.")
        };
    }

    /// <summary>Liste özeti: tip adı, sayfa tipi ve içerik genişliği.</summary>
    public static string Ozet(string tip, EvrakTasarimi t)
    {
        ArgumentNullException.ThrowIfNull(t);
        return $"{EvrakSabitleri.TipAdi(tip)} · {t.SayfaTipi} · içerik {EvrakTasarimi.Sayi(t.IcerikGenisligi)} mm";
    }

    /// <summary>
    /// These are exactly the kinds that YeniEleman accepts.
    /// </summary>
    public static readonly IReadOnlyList<string> Araclar = ["alan", "metin", "kutu", "cizgi"];

    /// <summary>
    /// Only these bands hold elements; the table region is not among them.
    /// </summary>
    public static readonly IReadOnlyList<string> Bantlar =
        [EvrakSabitleri.BantBaslik, EvrakSabitleri.BantToplam, EvrakSabitleri.BantDipnot];

    public EvrakBasimi OrnekBasim() => EvrakYerlesimi.OrnekBasim(Tasarim);
}
