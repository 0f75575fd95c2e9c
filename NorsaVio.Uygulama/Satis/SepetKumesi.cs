/*
 * Keeps an ordered list of carts and one active index into it. The index is always valid because
 * the constructor adds a first cart and closing never removes the last one. Every new cart passes
 * through Olustur, which forwards the cart's changes to the set's Degisti, and most carts then
 * pass through Ekle, which appends them and makes them active. When the active cart changes,
 * EtkinDegisti fires with the old and new cart before Degisti. Carts sharing a DegisimUid form a
 * pair: SatisaBagla sets the shared value, BagiCoz clears it, and Kapat closes both halves through
 * KapanacakSepetler.
 */
namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Birden çok açık satış sepeti. Sepet sekmeleri bunu birebir sunar — her sekme bir
/// sepettir. Çıkış (<see cref="SepetKumesi.SatisaBagla"/>) ile iade (<see cref="SepetKumesi.IadeSepeti"/>)
/// aynı kümede yaşar; çifti <c>DegisimUid</c> ile aranır.
///
/// Etkin sepet tek yerde tutulur: satış ekranı <see cref="Etkin"/>in modeline bağlanır,
/// sekme seçilince etkin sepet değişir.
/// </summary>
public sealed class SepetKumesi
{
    /// <summary>
    /// Clock handed to every cart created here; a null value is passed through unchanged.
    /// </summary>
    private readonly Func<DateTimeOffset>? _saat;
    private readonly List<SatisSepeti> _sepetler = [];
    /// <summary>
    /// Raised once per Olustur call and read only for parked-tab titles, so it is already 2 right
    /// after the constructor.
    /// </summary>
    private int _sonrakiNo = 1;

    public SepetKumesi(Func<DateTimeOffset>? saat = null)
    {
        _saat = saat;
        // This first cart makes EtkinSira's default of 0 valid, so Etkin can be read straight
        // after construction.
        var ilk = Olustur("Sepet 1");
        _sepetler.Add(ilk);
    }

    public IReadOnlyList<SatisSepeti> Sepetler => _sepetler;

    /// <summary>Etkin sepetin dizini. Ana sayfa sekmelerinin SelectedIndex'i buna bağlanır.</summary>
    public int EtkinSira { get; private set; }

    public SatisSepeti Etkin => _sepetler[EtkinSira];

    /// <summary>Etkin sepet değişti — satış ekranı sahipliğini buna göre taşır.</summary>
    public event Action<SatisSepeti, SatisSepeti>? EtkinDegisti;

    /// <summary>Küme ya da içindeki bir sepet değişti.</summary>
    public event Action? Degisti;

    /// <summary>Bir sepet yaşam döngüsünden <b>çıkınca</b> (kapanınca) — sekme temizliği için.</summary>
    public event Action<SatisSepeti>? Kapatildi;

    private SatisSepeti Olustur(string baslik, bool iade = false)
    {
        var s = new SatisSepeti(_saat) { Baslik = baslik, Iade = iade };
        s.Degisti += () => Degisti?.Invoke();
        s.PropertyChanged += (_, e) =>
        {
            // Yalnız başlık ve değişim bağı kümenin durumuna yansır.
            if (e.PropertyName is nameof(SatisSepeti.Baslik) or nameof(SatisSepeti.DegisimUid))
                Degisti?.Invoke();
        };
        // Counted for carts from every creation path, including YeniSepet, IadeSepeti and Kurtar,
        // so parked-tab numbers can skip values.
        _sonrakiNo++;
        return s;
    }

    /// <summary>Sekme seç.</summary>
    public void Sec(int sira)
    {
        // Out-of-range indexes and reselecting the active tab do nothing and raise no events.
        if (sira < 0 || sira >= _sepetler.Count || sira == EtkinSira) return;
        var eski = Etkin;
        EtkinSira = sira;
        EtkinDegisti?.Invoke(eski, Etkin);
        Degisti?.Invoke();
    }

    private void Ekle(SatisSepeti s)
    {
        _sepetler.Add(s);
        // Reading Etkin after the Add still gives the previous cart, because EtkinSira has not
        // moved yet.
        var eski = Etkin;
        EtkinSira = _sepetler.Count - 1;
        EtkinDegisti?.Invoke(eski, s);
        Degisti?.Invoke();
    }

    /// <summary>Yeni boş satış sepeti.</summary>
    public SatisSepeti YeniSepet()
    {
        // Only non-return carts are counted: with Sepet 1 and one return open, the new tab is
        // Sepet 2.
        var no = _sepetler.Count(s => !s.Iade) + 1;
        var s = Olustur($"Sepet {no}");
        Ekle(s);
        return s;
    }

    /// <summary>Müşteriye özel sepet — çıkış ya da iade.</summary>
    public SatisSepeti MusteriSepeti(Senkron.MusteriOzeti musteri, bool iade)
    {
        ArgumentNullException.ThrowIfNull(musteri);
        var s = Olustur(iade ? "İade · " + musteri.Ad : musteri.Ad, iade);
        s.Musteri = musteri;
        Ekle(s);
        return s;
    }

    /// <summary>İade sepetine geç; yoksa aç.</summary>
    public SatisSepeti IadeSepeti()
    {
        // Bağsız bir iade sepeti varsa ona geçilir; bir çifte bağlı iadeler atlanır.
        var mevcut = _sepetler.FindIndex(s => s.Iade && s.DegisimUid == null);
        // The existing tab is reused through Sec, which raises events only if that tab was not
        // already active.
        if (mevcut >= 0) { Sec(mevcut); return Etkin; }

        var s = Olustur("İade", iade: true);
        Ekle(s);
        return s;
    }

    /// <summary>
    /// Askıya alınacak sepet. Etkin sepet dolu ise onu olduğu gibi bırakmak üzere yeni bir
    /// <b>askı sekmesi</b> açılır. Etkin sepet boş, iade değil ve bağsızsa kendisi kullanılır —
    /// boş askı sekmesi birikmesin.
    /// </summary>
    public SatisSepeti AskiIcinSepet()
    {
        var etkin = Etkin;
        // Boş, iade olmayan ve bağsız etkin sepet yeniden kullanılır.
        if (etkin is { Bos: true, Iade: false, DegisimUid: null }) return etkin;

        // The title reads the counter before Olustur raises it, so right after construction the
        // first parked tab is Askı 2.
        var s = Olustur($"Askı {_sonrakiNo}");
        Ekle(s);
        return s;
    }

    /// <summary>
    /// Kayıtlı sepetleri geri yükler. Küme yalnızca tek ve boş bir sepetten oluşuyorsa kayıt ona
    /// yüklenir; öteki kayıtlar ayrı sekmelerde açılır. Sonunda ilk sekme etkin olur.
    /// </summary>
    public void Kurtar(IReadOnlyList<Sepet> sepetler)
    {
        ArgumentNullException.ThrowIfNull(sepetler);
        var eski = Etkin;
        foreach (var kayit in sepetler)
        {
            SatisSepeti hedef;
            // The starting cart is reused while it is the only tab and reports Bos; any record
            // loaded once a second tab exists gets a new tab.
            if (_sepetler.Count == 1 && _sepetler[0].Bos)
            {
                hedef = _sepetler[0];
            }
            else
            {
                hedef = Olustur(kayit.Baslik);
                _sepetler.Add(hedef);
            }
            // Askı kimliği geri yüklenen sepete taşınmaz.
            hedef.Yukle(kayit with { AskiUid = null });
        }

        // The first tab becomes active even if another was active before; EtkinDegisti fires only
        // when this changes the cart.
        EtkinSira = 0;
        if (!ReferenceEquals(eski, Etkin)) EtkinDegisti?.Invoke(eski, Etkin);
        Degisti?.Invoke();
    }

    /// <summary>
    /// Sekmeyi kapat. Son kalan sepet kapanmaz; çıkış/iade çifti birlikte kapanır.
    /// </summary>
    public bool Kapat(int sira)
    {
        // Kapanacakların tek kaynağı KapanacakSepetler.
        var kapanacak = KapanacakSepetler(sira);
        if (kapanacak.Count == 0) return false;

        // Etkin sepet de gidecek mi
        var eski = Etkin;
        var etkinGiderse = kapanacak.Contains(eski);
        var etkinSira = EtkinSira;
        foreach (var x in kapanacak)
        {
            // Each cart is removed before Kapatildi fires for it, so handlers already see the
            // shortened list.
            _sepetler.Remove(x);
            Kapatildi?.Invoke(x);
        }

        if (etkinGiderse)
        {
            // When the active cart closes, the tab before the closed index takes over, clamped to
            // the list: closing active tab 2 of 3 selects tab 1, and closing active tab 0 selects
            // the new tab 0.
            EtkinSira = Math.Clamp(etkinSira >= sira ? etkinSira - 1 : etkinSira, 0, _sepetler.Count - 1);
            EtkinDegisti?.Invoke(eski, Etkin);
        }
        else
        {
            // Etkin kapanmıyorsa sırası kayar
            EtkinSira = _sepetler.IndexOf(eski);
        }
        Degisti?.Invoke();
        return true;
    }

    /// <summary>
    /// Sekme kapatılınca gidecek sepetler. Çıkış/iade çifti bir bütündür — ikisi birden kapanır.
    /// Bütün sepetler gidecekse hiçbiri kapanmaz (boş liste).
    /// </summary>
    public IReadOnlyList<SatisSepeti> KapanacakSepetler(int sira)
    {
        // A single tab or an out-of-range index yields nothing to close, which keeps at least one
        // cart open.
        if (_sepetler.Count <= 1 || sira < 0 || sira >= _sepetler.Count)
            return [];

        var kapatilan = _sepetler[sira];
        var uid = kapatilan.DegisimUid;
        // UID'siz sepette Where(DegisimUid == null) bütün bağsız sepetleri alırdı — yalnız kendisi kapanır.
        var kapanacak = uid == null
            ? [kapatilan]
            : _sepetler.Where(s => s.DegisimUid == uid).ToList();

        // If the selection covers every cart, for example a pair that makes up the only two tabs,
        // nothing closes.
        return kapanacak.Count == _sepetler.Count ? [] : kapanacak;
    }

    /// <summary>Etkin sepetin eşi — çıkışsa iade, iadeyse çıkış; bağsızsa null.</summary>
    public SatisSepeti? DegisimEsi(SatisSepeti? sepet = null)
    {
        var s = sepet ?? Etkin;
        var uid = s.DegisimUid;
        // Returns the first other cart with the same DegisimUid, or null if none remains.
        return uid == null ? null : _sepetler.FirstOrDefault(x => x.DegisimUid == uid && x != s);
    }

    /// <summary>
    /// Etkin iade sepetine bağlı yeni bir satış sepeti açar (değişim). Etkin sepet iade değilse
    /// ya da zaten bağlıysa işlem olmaz (null). Çiftin başlıkları birlikte yeniden kurulur.
    /// </summary>
    public SatisSepeti? SatisaBagla()
    {
        var iade = Etkin;
        // Only an unlinked return cart can be linked; any other active cart returns null and
        // nothing changes.
        if (!iade.Iade || iade.DegisimUid != null) return null;

        var uid = Guid.NewGuid().ToString();
        // Counts the already-linked returns before this one gets its UID: the first pair has no
        // suffix and the second gets " 2".
        var no = _sepetler.Count(s => s.Iade && s.DegisimUid != null) + 1;
        var ek = no > 1 ? $" {no}" : "";
        iade.Baslik = "Bağlı İade" + ek;
        // Setting the title and the UID each raise PropertyChanged, which Olustur forwards as
        // Degisti.
        iade.DegisimUid = uid;

        var satis = Olustur("Bağlı Satış" + ek);
        satis.DegisimUid = uid;
        Ekle(satis); // yeni satış sepeti etkin olur
        return satis;
    }

    /// <summary>Etkin çiftin bağını çöz; sepetler bağsız başlıklarla yeniden adlandırılır.</summary>
    public void BagiCoz()
    {
        var uid = Etkin.DegisimUid;
        if (uid == null) return;

        // Counts sales carts outside this pair: with Sepet 1 also open, the freed sales cart
        // becomes Sepet 2.
        var no = _sepetler.Count(s => !s.Iade && s.DegisimUid != uid) + 1;
        foreach (var s in _sepetler.Where(s => s.DegisimUid == uid).ToList())
        {
            s.DegisimUid = null;
            s.Baslik = s.Iade ? "İade" : $"Sepet {no}";
        }
        Degisti?.Invoke();
    }
}
