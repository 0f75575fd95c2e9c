/*
 * Keeps the editable label template and drives every edit in the designer window: selection,
 * adding, deleting, copying and nudging elements, template type changes, handle drags with guide
 * snapping, and key shortcuts. Most changes go through Uygula, which asks the shared history to
 * record before the change runs. A drag instead saves one snapshot and then writes the element box
 * directly. The history holds the template only as JSON strings made by Anlik and read back by
 * Geri, so undo replaces Tasarim with a fresh object and the selection survives only as an element
 * id. Every visible change ends in the Degisti event, and static helpers build badge texts and a
 * sample print from a template.
 */
using System.Globalization;
using System.Text.Json;

namespace NorsaVio.Uygulama.Etiket;

/// <summary>Tasarım penceresinin UI'dan bağımsız çekirdeği: seçim, geri-al geçmişi, sürükleme.</summary>
/// <remarks>Geçmiş tutma <see cref="NorsaVio.Uygulama.Ortak.TasarimGecmisi"/> altyapısına devredilir;
/// etiketin anlık görüntüsü (<see cref="Anlik"/>/<see cref="Geri"/>) burada alınır.</remarks>
public sealed class EtiketTasarimcisi
{
    public const int GecmisSiniri = 50;
    /// <summary>
    /// Arrow-key nudge steps in mm used by Tus; BuyukAdim is the step with Shift.
    /// </summary>
    public const double KucukAdim = 0.5;
    public const double BuyukAdim = 2d;

    /// <summary>
    /// Owns undo/redo; it reads and replaces Tasarim only through the delegates given in the
    /// constructor.
    /// </summary>
    private readonly NorsaVio.Uygulama.Ortak.TasarimGecmisi _gecmis;

    public EtiketTasarimi Tasarim { get; private set; }

    /// <summary>
    /// Only the id is held, so the selection outlives undo replacing Tasarim; Secili looks it up
    /// anew each time and gives null once that id is gone.
    /// </summary>
    private string? _seciliId;
    public string? SeciliId
    {
        get => _seciliId;
        set
        {
            // Setting the same id again raises no event.
            if (_seciliId == value) return;
            _seciliId = value;
            Bildir();
        }
    }

    public EtiketElemani? Secili => Eleman(_seciliId);

    /// <summary>
    /// Snap guides of the drag in progress; the list is always replaced whole, and it is emptied
    /// when a drag ends or when the drag is a resize.
    /// </summary>
    private List<EtiketKilavuzu> _kilavuzlar = [];
    public IReadOnlyList<EtiketKilavuzu> Kilavuzlar => _kilavuzlar;

    public bool GeriAlinabilir => _gecmis.GeriAlinabilir;
    public bool Yinelenebilir => _gecmis.Yinelenebilir;
    public int GecmisSayisi => _gecmis.Sayi;

    public bool ListeDuzeni => Tasarim.Tip == EtiketSabitleri.TipListe;

    /// <summary>
    /// A null template starts from the default 3-up draft; saat goes straight to the history
    /// together with the snapshot, restore and notify delegates.
    /// </summary>
    public EtiketTasarimcisi(EtiketTasarimi? tasarim = null, Func<DateTime>? saat = null)
    {
        Tasarim = tasarim ?? EtiketTasarimi.Varsayilan();
        _gecmis = new NorsaVio.Uygulama.Ortak.TasarimGecmisi(
            () => Anlik(Tasarim),
            json => Tasarim = Geri(json),
            Bildir,
            saat);
    }

    public event Action? Degisti;

    private void Bildir() => Degisti?.Invoke();

    // ---- Geçmiş --------------------------------------------------------

    /// <summary>Geçmişin aynı birleşim anahtarıyla gelen düzenlemeleri tek geri-al adımında topladığı süre.</summary>
    public static readonly TimeSpan BirlesimSuresi = NorsaVio.Uygulama.Ortak.TasarimGecmisi.BirlesimSuresi;

    /// <summary>
    /// The snapshot is the same compact JSON used for saving, so undo also brings back unknown
    /// fields kept in Ekstra.
    /// </summary>
    private static string Anlik(EtiketTasarimi t) => t.Yaz();

    /// <summary>
    /// A JSON null gives the default template, so Tasarim never becomes null after undo.
    /// </summary>
    private static EtiketTasarimi Geri(string json) =>
        JsonSerializer.Deserialize<EtiketTasarimi>(json, EtiketTasarimi.Json) ?? EtiketTasarimi.Varsayilan();

    /// <summary>Geçmişi sıfırla ve yeni bir şablon yükle.</summary>
    public void Yukle(EtiketTasarimi tasarim)
    {
        ArgumentNullException.ThrowIfNull(tasarim);
        Tasarim = tasarim;
        // Fields are cleared directly and a single Bildir fires at the end; the leftover drag
        // snapshot is dropped so it cannot be pushed into the fresh history by a later move.
        _seciliId = null;
        _gecmis.Temizle();
        _kilavuzlar = [];
        _surukleId = null;
        _surukleOncesi = null;
        Bildir();
    }

    /// <summary>Bir düzenlemeyi uygular. <paramref name="gecmiseYaz"/>=false → değişiklik öncesi durum
    /// geçmişe yazılmaz.</summary>
    public void Uygula(Action<EtiketTasarimi> degisim, bool gecmiseYaz = true)
    {
        ArgumentNullException.ThrowIfNull(degisim);
        // Recording comes before the mutation so the saved state is the pre-edit one; with false
        // the edit still applies and notifies but adds no undo step of its own.
        if (gecmiseYaz) _gecmis.Kaydet();
        degisim(Tasarim);
        Bildir();
    }

    /// <summary>Geçmişte bir düzenleme kapsamı açar; <paramref name="birlesimAnahtari"/> geçmişe iletilir.</summary>
    public IDisposable DuzenlemeBaslat(string? birlesimAnahtari = null) => _gecmis.DuzenlemeBaslat(birlesimAnahtari);

    public bool GeriAl() => _gecmis.GeriAl();

    public bool Yinele() => _gecmis.Yinele();

    // ---- Öğe işlemleri -------------------------------------------------

    public EtiketElemani? Eleman(string? id) => id is null ? null : Tasarim.Elemanlar.FirstOrDefault(e => e.Id == id);

    public static bool Duzenlenebilir(EtiketElemani e) => e is not BilinmeyenEleman;

    /// <summary><paramref name="tur"/> türünde yeni öğe ekleyip onu seçer; liste düzeninde öğe eklenmez.</summary>
    public EtiketElemani? ElemanEkle(string tur)
    {
        if (ListeDuzeni) return null;
        var e = YeniEleman(tur);
        // The add is one undo step; selecting it afterwards raises a second notification.
        Uygula(t => t.Elemanlar.Add(e));
        SeciliId = e.Id;
        return e;
    }

    public bool ElemanSil(string? id)
    {
        var eleman = Eleman(id);
        if (eleman is null || !Duzenlenebilir(eleman)) return false;
        // A selection of the deleted element is cleared quietly, so Uygula's single Bildir covers
        // both; unknown or BilinmeyenEleman ids return false with no history entry.
        if (_seciliId == id) _seciliId = null;
        Uygula(t => t.Elemanlar.RemoveAll(x => x.Id == id));
        return true;
    }

    public EtiketElemani? ElemanKopyala(string? id)
    {
        var e = Eleman(id);
        if (e is null || !Duzenlenebilir(e)) return null;

        // A JSON round trip through the element converter gives a deep copy of the same concrete
        // type, Ekstra included; it then gets a fresh id and a 2 mm offset, e.g. (5, 3) becomes
        // (7, 5).
        var json = JsonSerializer.Serialize(e, EtiketTasarimi.Json);
        var kopya = JsonSerializer.Deserialize<EtiketElemani>(json, EtiketTasarimi.Json)!;
        kopya.Id = EtiketTasarimi.YeniElemanId();
        kopya.X = e.X + 2;
        kopya.Y = e.Y + 2;

        Uygula(t => t.Elemanlar.Add(kopya));
        SeciliId = kopya.Id;
        return kopya;
    }

    // ---- Klavye -------------------------------------------------------

    /// <summary>Seçili öğeyi oklarla oynatır (mm). Seçili öğe yoksa ya da düzenlenemiyorsa false döner.</summary>
    public bool It(double dxMm, double dyMm)
    {
        var e = Secili;
        if (e is null || !Duzenlenebilir(e)) return false;
        // The lambda moves the captured element, not its argument; it is the object inside Tasarim
        // because Secili was just resolved from it, and the history records before the move, so
        // every nudge is its own Uygula call.
        Uygula(_ =>
        {
            e.X += dxMm;
            e.Y += dyMm;
        });
        return true;
    }

    /// <summary>
    /// Şablon tipini önerilen ölçülerle birlikte değiştirir.
    /// <paramref name="gecmiseYaz"/>=false: değişiklik geri-al geçmişine yazılmaz.
    /// </summary>
    public void TipDegistir(string tip, bool gecmiseYaz = true)
    {
        ArgumentNullException.ThrowIfNull(tip);
        if (tip == EtiketSabitleri.TipListe)
        {
            // Liste: öğeler silinmez, yalnız tip değişir
            _seciliId = null;
            // Sizes, gaps and margins are left as they were.
            Uygula(t => t.Tip = tip, gecmiseYaz);
            return;
        }
        // A type that is neither liste nor in TipOlculeri leaves the template untouched and
        // records nothing; otherwise all six suggested sizes change in one step, e.g. 5li gives
        // 40×24, gaps 0.5 and 2, top 10 and left 4 mm.
        if (!EtiketSabitleri.TipOlculeri.TryGetValue(tip, out var o)) return;
        Uygula(t =>
        {
            t.Tip = tip;
            (t.GenislikMm, t.YukseklikMm) = (o.Gen, o.Yuk);
            (t.YatayBoslukMm, t.DikeyBoslukMm) = (o.Ybo, o.Dbo);
            (t.KenarUstMm, t.KenarSolMm) = (o.Ust, o.Sol);
        }, gecmiseYaz);
    }

    // ---- Sürükleme (kılavuz yapışmasıyla) ------------------------------

    private string? _surukleId;
    /// <summary>
    /// Drag state set by SurukleBasla: mode, the element box at drag start, and the pre-drag
    /// snapshot, which is nulled once pushed to history.
    /// </summary>
    private EtiketSurukleme _surukleKipi;
    private EtiketKutusu _surukleBas;
    private string? _surukleOncesi;
    /// <summary>
    /// Resize handle name, passed unchanged to EtiketYapismasi.Boyutla; kept non-null.
    /// </summary>
    private string _tutamac = "";

    public bool Surukleniyor => _surukleId is not null;

    /// <summary>Sürüklemeyi başlatır. <paramref name="tutamac"/> boyutlamada tutulan köşe/kenardır.</summary>
    public bool SurukleBasla(string id, EtiketSurukleme kip, string tutamac = "")
    {
        // Unknown or uneditable elements start no drag and leave the previous drag state in place.
        var e = Eleman(id);
        if (e is null || !Duzenlenebilir(e)) return false;
        _surukleId = id;
        _surukleKipi = kip;
        _tutamac = tutamac ?? "";
        _surukleBas = new EtiketKutusu(e.X, e.Y, e.W, e.H);
        // Taken now but pushed to history only by the first move that really changes the box, so a
        // click without motion adds no undo step.
        _surukleOncesi = Anlik(Tasarim);
        _gecmis.BirlesimiKes(); // Yeni bir sürükleme = yeni bir geri-al adımı.
        // Selection is set quietly; the Bildir below reports both the drag start and the
        // selection.
        _seciliId = id;
        Bildir();
        return true;
    }

    /// <summary>
    /// Başlangıçtan birikmiş toplam kayma (mm). Taşımada kılavuzlara yapışılır.
    /// İlk gerçek değişimde geri al anlık görüntüsü bir kez alınır.
    /// </summary>
    public void SurukleHareket(double dxMm, double dyMm)
    {
        // Ignored when no drag is active or the dragged id is no longer in Tasarim.
        if (_surukleId is not { } id || Eleman(id) is not { } e) return;

        EtiketKutusu y;
        // Offsets are totals since drag start and are applied to _surukleBas, not the current box,
        // so snapping never piles up; e.g. moves of 1 then 3 mm end at start + 3, not start + 4.
        if (_surukleKipi == EtiketSurukleme.Tasi)
        {
            (y, _kilavuzlar) = EtiketYapismasi.Tasi(Tasarim, id, _surukleBas, dxMm, dyMm);
        }
        else
        {
            // Resizing produces no guides, so the ones from an earlier move are cleared.
            y = EtiketYapismasi.Boyutla(Tasarim, id, _surukleBas, _tutamac, dxMm, dyMm);
            _kilavuzlar = [];
        }

        // Only the first move that changes the box pushes the snapshot; later moves write straight
        // into the element with no new history entries, so the whole drag undoes as one step.
        if (_surukleOncesi is not null && y != new EtiketKutusu(e.X, e.Y, e.W, e.H))
        {
            _gecmis.Ekle(_surukleOncesi);
            _surukleOncesi = null;
        }
        (e.X, e.Y, e.W, e.H) = (y.X, y.Y, y.W, y.H);
        Bildir();
    }

    public void SurukleBitir()
    {
        // Ending also drops an unused snapshot, so a drag that never moved leaves the history
        // untouched.
        if (_surukleId is null) return;
        _surukleId = null;
        _surukleOncesi = null;
        _kilavuzlar = [];
        Bildir();
    }

    // ---- Klavye kısayolları -------------------------------------------

    /// <summary>
    /// Tuşu çekirdek eyleme eşler: Delete sil, ok tuşları (Shift ile büyük adım) oynat,
    /// Esc seçimi kaldır, Ctrl+Z/Y geçmiş, Ctrl+D kopya. Tuş karşılanmadıysa false döner.
    /// </summary>
    public bool Tus(EtiketTusu tus, bool ctrl, bool shift)
    {
        // History shortcuts work without a selection and report handled even when there was
        // nothing to undo or redo.
        if (ctrl && tus == EtiketTusu.GeriAl) { GeriAl(); return true; }
        if (ctrl && tus == EtiketTusu.Yinele) { Yinele(); return true; }
        if (_seciliId is not { } id) return false;
        if (ctrl && tus == EtiketTusu.Cogalt) { ElemanKopyala(id); return true; }
        // Any other Ctrl combination is left to the caller.
        if (ctrl) return false;
        var adim = shift ? BuyukAdim : KucukAdim;
        switch (tus)
        {
            // Delete and Esc report handled whatever ElemanSil returns; arrows return It's result,
            // which is false for an uneditable element.
            case EtiketTusu.Sil: ElemanSil(id); return true;
            case EtiketTusu.Vazgec: SeciliId = null; return true;
            case EtiketTusu.Sola: return It(-adim, 0);
            case EtiketTusu.Saga: return It(adim, 0);
            // Y grows downward, so Up uses a negative step.
            case EtiketTusu.Yukari: return It(0, -adim);
            case EtiketTusu.Asagi: return It(0, adim);
            default: return false;
        }
    }

    // ---- Araç kutusu ---------------------------------------------------

    public static readonly IReadOnlyList<string> Araclar =
        ["alan", "metin", "fiyat", "barkod", "karekod", "kutu", "cizgi"];

    /// <summary>
    /// Each type gets a fresh id at (2, 2) mm with its own default size and style; a type outside
    /// Araclar throws ArgumentOutOfRangeException, which ElemanEkle passes on.
    /// </summary>
    public static EtiketElemani YeniEleman(string tur)
    {
        var id = EtiketTasarimi.YeniElemanId();
        return tur switch
        {
            "alan" => new AlanElemani { Id = id, Alan = "urunAdi", OnEk = "", SonEk = "", X = 2, Y = 2, W = 30, H = 6, FontPt = 9, Kalin = false, Italik = false, Hiza = "sol", Renk = "#0f172a" },
            "metin" => new MetinElemani { Id = id, Metin = "Metin", X = 2, Y = 2, W = 24, H = 6, FontPt = 9, Kalin = false, Italik = false, Hiza = "sol", Renk = "#0f172a" },
            "fiyat" => new FiyatElemani { Id = id, X = 2, Y = 2, W = 30, H = 12, FontPt = 20, KurusGoster = true, Simge = "₺", SimgeOnde = false, Kalin = true, Renk = "#0f172a", Hiza = "sol" },
            "barkod" => new BarkodElemani { Id = id, Format = "EAN13", Kaynak = "barkod", MetinGoster = true, X = 2, Y = 2, W = 30, H = 13 },
            "karekod" => new KarekodElemani { Id = id, Kaynak = "barkod", Sabit = "", X = 2, Y = 2, W = 14, H = 14 },
            "kutu" => new KutuElemani { Id = id, X = 2, Y = 2, W = 20, H = 12, KalinlikMm = 0.4, Renk = "#0f172a", Dolgu = "", KoseMm = 1.0 },
            "cizgi" => new CizgiElemani { Id = id, X = 2, Y = 2, W = 30, H = 0.4, Renk = "#0f172a" },
            _ => throw new ArgumentOutOfRangeException(nameof(tur), tur, "Bilinmeyen öğe türü."),
        };
    }

    // ---- Badge metinleri (türler arası ortak) -------------------------

    public static string Ozet(EtiketTasarimi t)
    {
        ArgumentNullException.ThrowIfNull(t);
        // List layout has no label size, so only the page is named; ozel pages read as "özel
        // sayfa".
        if (t.Tip == EtiketSabitleri.TipListe)
            return $"Liste düzeni — {(t.SayfaTipi == EtiketSabitleri.SayfaOzel ? "özel sayfa" : t.SayfaTipi)} tablo dökümü";
        var etiket = $"{EtiketTasarimi.Sayi(t.GenislikMm)}×{EtiketTasarimi.Sayi(t.YukseklikMm)} mm";
        if (t.Yazici == EtiketSabitleri.YaziciBarkod)
            return $"{etiket} · barkod yazıcı — her etiket ayrı basılır";
        return $"{etiket} · {SayfaAdi(t)} sayfada {IzgaraMetni(t)}";
    }

    public static string IzgaraMetni(EtiketTasarimi t, bool bosluklu = false)
    {
        var (kolon, satir) = EtiketYerlesimi.SayfaIzgara(t);
        var ayrac = bosluklu ? " × " : "×";
        // Invariant culture keeps the digits plain; e.g. a 3×8 grid gives "3×8 = 24 etiket", or "3
        // × 8 = 24 etiket" with bosluklu.
        return string.Create(CultureInfo.InvariantCulture, $"{kolon}{ayrac}{satir} = {kolon * satir} etiket");
    }

    public static string SayfaAdi(EtiketTasarimi t, bool birimli = false)
    {
        ArgumentNullException.ThrowIfNull(t);
        // Custom pages show their size through Sayi, e.g. 100 and 150.5 give "100×150.5", plus "
        // mm" when birimli; other page types return the code itself, such as "A4".
        return t.SayfaTipi == EtiketSabitleri.SayfaOzel
            ? $"{EtiketTasarimi.Sayi(t.SayfaGenislikMm)}×{EtiketTasarimi.Sayi(t.SayfaYukseklikMm)}" + (birimli ? " mm" : "")
            : t.SayfaTipi;
    }

    public static string EtiketNotu(EtiketTasarimi t)
    {
        ArgumentNullException.ThrowIfNull(t);
        // List layout gets no note at all.
        if (t.Tip == EtiketSabitleri.TipListe) return "";
        if (t.Yazici == EtiketSabitleri.YaziciBarkod)
            return $"Barkod yazıcı modunda sayfa = etiketin kendisidir ({EtiketTasarimi.Sayi(t.GenislikMm)}×{EtiketTasarimi.Sayi(t.YukseklikMm)} mm); her etiket ayrı sayfa olarak basılır, rulo/bobin yazıcı sayfa sayfa keser.";
        return $"{SayfaAdi(t, true)} sayfada {IzgaraMetni(t, true)}. Doldurma sırası: soldan sağa, sonra aşağı.";
    }

    /// <summary>Önizleme/baskı için örnek belge: kolon×satır kadar (barkod modunda 3) örnek veri.</summary>
    public static EtiketBasimi OrnekBasim(EtiketTasarimi t, string? firma = null)
    {
        ArgumentNullException.ThrowIfNull(t);
        var (kolon, satir) = EtiketYerlesimi.SayfaIzgara(t);
        // Barcode-printer mode always previews three labels; sheet mode fills one page, and
        // Math.Max keeps at least one label when the grid count is 0.
        var adet = t.Yazici == EtiketSabitleri.YaziciBarkod ? 3 : Math.Max(1, kolon * satir);
        var veri = EtiketVerisi.Ornek;
        // The firm name goes into a with-copy, leaving EtiketVerisi.Ornek unchanged; every label
        // repeats the same data.
        if (!string.IsNullOrEmpty(firma)) veri = veri with { Firma = firma };
        return EtiketYerlesimi.Basim(t, Enumerable.Repeat(veri, adet).ToList());
    }
}
