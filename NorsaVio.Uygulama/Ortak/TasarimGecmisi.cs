/*
 * Undo/redo history of string snapshots of a label design. The caller supplies three callbacks:
 * _anlik reads the current state, _yukle applies a state, and _bildir signals a change. _gecmis
 * holds the states from before each action, and _ileri holds the states that were undone. An
 * action is recorded in one of two ways: call Kaydet before the change, or wrap the change in
 * DuzenlemeBaslat, whose Dispose adds the pre-edit snapshot only if the state changed. A merge key
 * plus a time window folds repeated keystrokes into one undo step.
 */
namespace NorsaVio.Uygulama.Ortak;

/// <summary>Etiket tasarımcı için geri al / yinele yığını — saf, ölçülür.</summary>
public sealed class TasarimGecmisi
{
    /// <summary>
    /// Caps only _gecmis; _ileri is emptied on every new action.
    /// </summary>
    public const int Sinir = 50;
    /// <summary>
    /// Measured from the previous merged stroke, because Dispose refreshes _birlesimAni on each
    /// one; steady typing therefore keeps merging.
    /// </summary>
    public static readonly TimeSpan BirlesimSuresi = TimeSpan.FromSeconds(1.5);

    private readonly Func<string> _anlik;
    private readonly Action<string> _yukle;
    private readonly Action _bildir;
    private readonly Func<DateTime> _saat;
    /// <summary>
    /// Key of the last recorded multi-step edit. Null means the next edit cannot merge; every other
    /// operation resets it.
    /// </summary>
    private string? _birlesimAnahtari;
    private DateTime _birlesimAni;

    /// <param name="anlik">Geçerli tasarımın anlık görünümü.</param>
    /// <param name="yukle">Bir anlık görünüm tasarıma uygulanır.</param>
    /// <param name="bildir">Değişiklik bildirimi (geri al/yinele düğmelerine yansısın).</param>
    public TasarimGecmisi(Func<string> anlik, Action<string> yukle, Action bildir, Func<DateTime>? saat = null)
    {
        _anlik = anlik ?? throw new ArgumentNullException(nameof(anlik));
        _yukle = yukle ?? throw new ArgumentNullException(nameof(yukle));
        _bildir = bildir ?? throw new ArgumentNullException(nameof(bildir));
        // The clock can be injected for tests; the default is UTC.
        _saat = saat ?? (() => DateTime.UtcNow);
    }

    private readonly List<string> _gecmis = new();
    private readonly List<string> _ileri = new();

    public bool GeriAlinabilir => _gecmis.Count > 0;
    public bool Yinelenebilir => _ileri.Count > 0;
    public int Sayi => _gecmis.Count;

    /// <summary>Yığını boşalt — farklı bir şablon/etiket açılırken (aynı yığın karışmasın).</summary>
    public void Temizle()
    {
        _gecmis.Clear();
        _ileri.Clear();
        _birlesimAnahtari = null;
    }

    /// <summary>Verilen anlık görünümü geçmişe yaz (sınır aşılırsa en eskisi düşer) ve ileri yığınını boşalt.</summary>
    public void Ekle(string anlik)
    {
        _gecmis.Add(anlik);
        // The 51st entry drops the oldest at index 0.
        if (_gecmis.Count > Sinir) _gecmis.RemoveAt(0);
        _ileri.Clear();
    }

    /// <summary>Mevcut hâli geçmişe ekle + ileri yığınını boşalt — yeni ayrı eylem.</summary>
    public void Kaydet()
    {
        Ekle(_anlik());
        _birlesimAnahtari = null;
    }

    /// <summary>Bir sonraki yazma yeni bir eylem sayılır (klavye/sürükleme birleşimini bitir).</summary>
    public void BirlesimiKes() => _birlesimAnahtari = null;

    /// <summary>Geri al — geçerli hâli ileri yığınına at, en sonki öğeyi uygula.</summary>
    public bool GeriAl()
    {
        if (_gecmis.Count == 0) return false;
        // The current state is read before _yukle overwrites it, so Yinele can return to it.
        _ileri.Add(_anlik());
        _yukle(_gecmis[^1]);
        _gecmis.RemoveAt(_gecmis.Count - 1);
        _birlesimAnahtari = null;
        _bildir();
        return true;
    }

    /// <summary>Yinele — geri alınan bir sonrakini geri ekle.</summary>
    public bool Yinele()
    {
        if (_ileri.Count == 0) return false;
        // Adds directly rather than through Ekle, so the remaining _ileri entries stay available
        // for further redo.
        _gecmis.Add(_anlik());
        _yukle(_ileri[^1]);
        _ileri.RemoveAt(_ileri.Count - 1);
        _birlesimAnahtari = null;
        _bildir();
        return true;
    }

    /// <summary>Çok adımlı bir düzenleme (sürükleme/boyutlandırma/imleç) — Dispose'da hâl değiştiyse tek adım geçmişe eklenir. Aynı <paramref name="birlesimAnahtari"/> ile art arda — klavye — yakın zamandaysa kendi başlangıcını eklemez (yığın şişmesi).</summary>
    public IDisposable DuzenlemeBaslat(string? birlesimAnahtari = null)
    {
        var an = _saat();
        // Merging needs the same non-null key, a stroke within 1.5 s of the last one, and a
        // non-empty history. With key "metin", edits at 0 s and 1.0 s merge, but an edit at 3.0 s
        // starts a new step.
        var birlesim = birlesimAnahtari is not null && birlesimAnahtari == _birlesimAnahtari
            && an - _birlesimAni <= BirlesimSuresi && _gecmis.Count > 0;
        // A null starting snapshot tells Dispose this stroke merges into the previous step.
        return new Duzenleme(this, birlesim ? null : _anlik(), birlesimAnahtari, an);
    }

    private sealed class Duzenleme(TasarimGecmisi g, string? once, string? anahtar, DateTime an) : IDisposable
    {
        /// <summary>
        /// Makes Dispose idempotent, so a double dispose never records twice.
        /// </summary>
        private bool _bitti;
        public void Dispose()
        {
            if (_bitti) return;
            _bitti = true;
            // The run's original snapshot is already in _gecmis, so only the timestamp is
            // refreshed and redo is invalidated.
            if (once is null) { g._birlesimAni = an; g._ileri.Clear(); g._bildir(); return; } // birleşen vuruş — yalnızca anı güncelle
            // An unchanged state records nothing and leaves the merge key untouched.
            if (once == g._anlik()) return;
            g.Ekle(once);
            // Lets the next edit with the same key, inside the window, merge into this step.
            g._birlesimAnahtari = anahtar;
            g._birlesimAni = an;
            g._bildir();
        }
    }
}
