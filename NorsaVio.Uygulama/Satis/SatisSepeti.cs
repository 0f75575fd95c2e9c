/*
 * Holds the cashier's basket as an observable list of lines plus receipt-level discount, return
 * flag, customer, campaign and price-list state. Every change to lines or totals goes through
 * ToplamlarDegisti, which raises the totals notifications and the Degisti event. It also bumps
 * FiyatRevizyonu and drops the payment key. Price offers and price writes carry the revision and
 * basket key they were computed for and are refused when either no longer matches. Batch writes
 * set _topluYazim so the refresh runs once at the end, and a price lock counter or a printed
 * receipt blocks content changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Uygulama.Satis;

public sealed partial class SatisSepeti : ObservableObject
{
    /// <summary>
    /// Clock used to stamp last-add times and cancellation records; it defaults to the local
    /// current time when none is given.
    /// </summary>
    private readonly Func<DateTimeOffset> _saat;

    [ObservableProperty] private bool _iade;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FisIndirimTutari),
        nameof(Toplam), nameof(ToplamIndirim))]
    private IndirimTip _indirimTip;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FisIndirimTutari),
        nameof(Toplam), nameof(ToplamIndirim))]
    private decimal _indirimDeger;
    [ObservableProperty] private string? _degisimUid;
    [ObservableProperty] private long? _askiNo;
    [ObservableProperty] private string? _askiUid;
    [ObservableProperty] private SepetPromosyonu? _promosyon;
    [ObservableProperty] private MusteriOzeti? _musteri;
    /// <summary>
    /// Nesting counter rather than a flag, so each FiyatKilitle needs its own FiyatKilidiniAc
    /// before the basket opens again.
    /// </summary>
    private int _fiyatKilidi;
    /// <summary>
    /// Created lazily by TahsilatAnahtari and reset to null on every totals change while no receipt
    /// is printed, so a changed basket gets a new payment key.
    /// </summary>
    private string? _tahsilatAnahtari;
    public const string KilitMesaji =
        "Bu sepetin tahsilatı sürüyor ya da yazarkasa fişi basıldı — satış tamamlanmadan sepet değiştirilemez. Tahsilatı yeniden deneyin.";

    /// <summary>
    /// While true, ToplamlarDegisti returns at once; batch writers set it in try/finally and then
    /// call ToplamlarDegisti once themselves.
    /// </summary>
    private bool _topluYazim;
    /// <summary>
    /// While true, ToplamlarDegisti still notifies but leaves FiyatRevizyonu unchanged; only
    /// KampanyaUygula sets it.
    /// </summary>
    private bool _revizyonDondur;
    private readonly List<PosIptali> _iptaller = [];

    public System.Collections.ObjectModel.ObservableCollection<SepetKalemi> Kalemler { get; } = [];

    [ObservableProperty] private string _baslik = "Sepet";
    public IReadOnlyList<OdemeNiyeti> AskiOdemeNiyeti { get; set; } = [];
    [ObservableProperty] private string _kuponKod = "";
    /// <summary>
    /// Fixed for the life of this instance; FiyatlariUygula rejects offers whose basket key
    /// differs.
    /// </summary>
    public string SepetAnahtari { get; } = Guid.NewGuid().ToString("N");

    public SatisSepeti(Func<DateTimeOffset>? saat = null)
    {
        _saat = saat ?? (() => DateTimeOffset.Now);
        // Adding, removing or clearing lines therefore refreshes totals and bumps the revision
        // without a separate call.
        Kalemler.CollectionChanged += (_, _) => ToplamlarDegisti();
    }

    public string? FiyatListesiUid { get; private set; }
    public string? FiyatListesiAdi { get; private set; }
    public bool StandartKip => string.IsNullOrEmpty(FiyatListesiUid);
    /// <summary>
    /// Incremented by every totals change and every customer change; callers read it before
    /// requesting prices and pass it back, and a mismatch means the basket moved on.
    /// </summary>
    public long FiyatRevizyonu { get; private set; }
    public bool FiyatKilitli => _fiyatKilidi > 0;
    /// <summary>
    /// Reading this creates a GUID if none exists; the value lives until the next unprinted totals
    /// change or Temizle.
    /// </summary>
    public string TahsilatAnahtari => _tahsilatAnahtari
        ??= Guid.NewGuid().ToString();
    public BasilmisFis? BasilmisFis { get; private set; }

    public void FisBasildiYaz(long? fisNo, int? zNo) {
        // Forces the payment key to exist before the receipt is recorded, so the later totals
        // changes keep it instead of clearing it.
        _ = TahsilatAnahtari;
        BasilmisFis = new(fisNo, zNo);
    }

    /// <summary>
    /// Either an active payment lock or a recorded printed receipt blocks edits; DegisiklikDenetle
    /// throws KilitMesaji in that case.
    /// </summary>
    public bool IcerikKilitli => FiyatKilitli || BasilmisFis is not null;

    private void DegisiklikDenetle()
    {
        if (IcerikKilitli)
            throw new InvalidOperationException(KilitMesaji);
    }

    /// <summary>
    /// Each call raises Degisti but not the totals notifications, and does not touch the revision.
    /// </summary>
    public void FiyatKilitle()
    {
        _fiyatKilidi++;
        Degisti?.Invoke();
    }

    /// <summary>
    /// Extra unlock calls stop at zero instead of going negative.
    /// </summary>
    public void FiyatKilidiniAc()
    {
        if (_fiyatKilidi > 0) _fiyatKilidi--;
        Degisti?.Invoke();
    }

    /// <summary>
    /// True only in standard price mode with no customer account, where KasaSepetFiyati.CariId
    /// returns 0.
    /// </summary>
    public bool AnlikFiyatYeterli => StandartKip && KasaSepetFiyati.CariId(Musteri) == 0;

    public bool FiyatSeciminiYaz(string? listeUid, string? listeAdi)
    {
        // A price list can be chosen only on an empty, unlocked, non-return basket; otherwise
        // nothing changes and false is returned.
        if (!Bos || IcerikKilitli || Iade) return false;
        // An empty or null id means standard mode, and the list name is dropped with it.
        FiyatListesiUid = string.IsNullOrEmpty(listeUid) ? null : listeUid;
        FiyatListesiAdi = FiyatListesiUid is null ? null : listeAdi;
        ToplamlarDegisti();
        return true;
    }

    public IReadOnlyList<PosIptali> PosIptalleri => _iptaller;

    public event Action? Degisti;

    public bool Bos => Kalemler.Count == 0;

    /// <summary>
    /// Each total builds a fresh snapshot through Goruntu and computes from it, so reading several
    /// totals copies the lines several times.
    /// </summary>
    public decimal AraToplam => SepetHesap.AraToplam(Goruntu());
    public decimal FisIndirimTutari => SepetHesap.FisIndirim(Goruntu());
    public decimal Toplam => SepetHesap.Toplam(Goruntu());
    public decimal BrutToplam => SepetHesap.BrutToplam(Goruntu());
    public decimal ToplamIndirim => SepetHesap.ToplamIndirim(Goruntu());
    public decimal AdetSayisi => SepetHesap.AdetSayisi(Goruntu());

    /// <summary>
    /// Snapshot of the basket as a Sepet record; the lines are produced by each line's Satir and
    /// the cancellation log is copied into a new list.
    /// </summary>
    public Sepet Goruntu()
        => new()
        {
            Satirlar = [.. Kalemler.Select(k => k.Satir())],
            IndirimTip = IndirimTip, IndirimDeger = IndirimDeger, Iade = Iade, Baslik = Baslik, PosIptalleri = [.. _iptaller], DegisimUid = DegisimUid, AskiUid = AskiUid, KuponKod = KuponKod, Promosyon = Promosyon,
            FiyatListesiUid = FiyatListesiUid, FiyatListesiAdi = FiyatListesiAdi,
            FiyatRevizyonu = FiyatRevizyonu,
            TahsilatAnahtari = _tahsilatAnahtari,
            BasilmisFis = BasilmisFis,
        };

    /// <summary>
    /// Replaces the whole basket from a snapshot without a lock check; FiyatRevizyonu is kept at
    /// the larger of the current and loaded values, so it never goes backwards.
    /// </summary>
    public void Yukle(Sepet s)
    {
        ArgumentNullException.ThrowIfNull(s);
        Kalemler.Clear();
        // Each added line is wired through Bagla so its later quantity, discount or price changes
        // refresh totals.
        foreach (var k in s.Satirlar) Kalemler.Add(Bagla(new SepetKalemi(k)));
        // koleksiyon değişimi olayları ToplamlarDegisti'yi zaten tetikledi; indirim ve bayraklar toptanı sonradan değiştiriyor.
        IndirimTip = s.IndirimTip;
        IndirimDeger = s.IndirimDeger;
        Iade = s.Iade;
        Baslik = s.Baslik;
        DegisimUid = s.DegisimUid;
        AskiUid = s.AskiUid;
        KuponKod = s.KuponKod;
        Promosyon = s.Promosyon;
        FiyatListesiUid = string.IsNullOrEmpty(s.FiyatListesiUid) ? null : s.FiyatListesiUid;
        FiyatListesiAdi = FiyatListesiUid is null ? null : s.FiyatListesiAdi;
        FiyatRevizyonu = Math.Max(FiyatRevizyonu, s.FiyatRevizyonu);
        _iptaller.Clear();
        _iptaller.AddRange(s.PosIptalleri);
        ToplamlarDegisti();
        // Restored after the final ToplamlarDegisti, which would otherwise clear the loaded
        // payment key when no receipt is set yet.
        _tahsilatAnahtari = s.TahsilatAnahtari;
        BasilmisFis = s.BasilmisFis;
    }

    public SepetKalemi UrunEkle(UrunOzeti u, decimal miktar = 1m, string? lotNo = null, string? skt = null)
    {
        ArgumentNullException.ThrowIfNull(u);
        // A product without a Satilir price status or without a price cannot be added; the name and
        // status go into the message.
        if (u.FiyatDurumu != KasaFiyatDurumu.Satilir || u.Fiyat is not { } fiyat)
            throw new InvalidOperationException($"'{u.Ad}' satılamaz: kasa fiyatı {u.FiyatDurumu}.");
        DegisiklikDenetle();
        return KalemEkle(new SepetSatiri
        {
            UrunId = u.Id, Uid = u.Uid, Kod = u.Kod, Barkod = u.Barkod, Ad = u.Ad,
            Fiyat = fiyat, Miktar = miktar, KdvOrani = (decimal)u.KdvOrani,
            KdvDepartmani = u.KdvDepartmani, Birim = u.Birim, LotNo = lotNo, Skt = skt,
        });
    }

    /// <summary>
    /// Adds or merges a line at a price computed for revision revizyon. Bad quantity or zero price
    /// throws, while a stale revision, a locked basket or a missing merge target returns null. When
    /// hedefKimlik is given, quantity and price are written to that line as one batch so totals
    /// refresh once.
    /// </summary>
    public SepetKalemi? FiyatliEkle(UrunOzeti u, decimal miktar, SatirFiyati fiyat, string? lotNo, string? skt, string? hedefKimlik, long revizyon)
    {
        ArgumentNullException.ThrowIfNull(u);
        ArgumentNullException.ThrowIfNull(fiyat);
        if (miktar <= 0) throw new ArgumentOutOfRangeException(nameof(miktar), "Miktar pozitif olmalı.");
        if (fiyat.Fiyat <= 0) throw new InvalidOperationException(
            $"'{u.Ad}' sıfır fiyatla sepete giremez.");
        // The revision check comes after argument checks, so invalid input throws even when the
        // price is stale.
        if (revizyon != FiyatRevizyonu || IcerikKilitli) return null;
        if (hedefKimlik is not null)
        {
            var hedef = Bul(hedefKimlik);
            if (hedef is null) return null;
            _topluYazim = true;
            try
            {
                hedef.Miktar += miktar;
                hedef.FiyatYaz(fiyat.Fiyat, fiyat.Kaynak);
                hedef.SonEklemeAni = _saat();
            }
            finally { _topluYazim = false; }
            ToplamlarDegisti();
            return hedef;
        }
        // A new line records the price source, which FiyatKaynakSayilari later counts.
        var satir = new SepetSatiri
        {
            UrunId = u.Id, Uid = u.Uid, Kod = u.Kod, Barkod = u.Barkod, Ad = u.Ad,
            Fiyat = fiyat.Fiyat, Miktar = miktar, KdvOrani = (decimal)u.KdvOrani,
            KdvDepartmani = u.KdvDepartmani, Birim = u.Birim, LotNo = lotNo, Skt = skt,
            FiyatKaynagi = fiyat.Kaynak,
        };
        var kalem = new SepetKalemi(satir) { SonEklemeAni = _saat() };
        var bagli = Bagla(kalem);
        Kalemler.Add(bagli);
        return bagli;
    }

    /// <summary>
    /// Finds the line a priced add may merge into: same product, same lot with null treated as
    /// empty, no serial numbers, no source line, and no manual discount. A product id of zero or
    /// below never merges.
    /// </summary>
    public SepetKalemi? FiyatliBirlesmeHedefi(long urunId, string? lotNo)
    {
        if (urunId <= 0) return null;
        var lot = lotNo ?? "";
        return Kalemler.FirstOrDefault(k => k.UrunId == urunId && (k.LotNo ?? "") == lot
            && k.SeriNolar.Count == 0 && string.IsNullOrEmpty(k.KaynakSatirUid)
            && (k.IndirimTip == IndirimTip.Yok
                || k.IndirimKaynak != IndirimKaynak.Manuel));
    }

    /// <summary>
    /// Writes quantity and price together under a revision check and returns false instead of
    /// throwing for a stale revision, a lock, an unknown line or a non-positive value.
    /// </summary>
    public bool FiyatliMiktarYaz(string kimlik, decimal miktar, SatirFiyati fiyat, long revizyon, string? clientUid = null)
    {
        ArgumentNullException.ThrowIfNull(fiyat);
        if (revizyon != FiyatRevizyonu || IcerikKilitli) return false;
        var kalem = Bul(kimlik);
        if (kalem is null || miktar <= 0 || fiyat.Fiyat <= 0) return false;
        _topluYazim = true;
        // Quantity is written before price, so a decrease is logged at the old price; for example
        // 3 at 10 set to 1 logs 2 units worth 20.
        try { MiktarYaz(kimlik, miktar, clientUid); kalem.FiyatYaz(fiyat.Fiyat, fiyat.Kaynak); }
        finally { _topluYazim = false; }
        ToplamlarDegisti();
        return true;
    }

    /// <summary>
    /// Applies a price offer only if it was made for this basket, this revision and the same list,
    /// with null list id compared as empty. All lines are validated before any is written, so an
    /// error leaves the basket unchanged.
    /// </summary>
    public FiyatUygulamaSonucu FiyatlariUygula(FiyatTeklifi teklif, string? istenenListeUid)
    {
        ArgumentNullException.ThrowIfNull(teklif);
        string istek = istenenListeUid ?? "";
        if (teklif.SepetAnahtari != SepetAnahtari || teklif.Revizyon != FiyatRevizyonu || teklif.ListeUid != istek)
            return FiyatUygulamaSonucu.Hata(FiyatHataTuru.Bayat);
        if (IcerikKilitli) return FiyatUygulamaSonucu.Hata(FiyatHataTuru.Kilitli);
        if (Iade) return FiyatUygulamaSonucu.Hata(FiyatHataTuru.IadeKapali);
        if (!teklif.Uygulanabilir)
        {
            var hata = teklif.IlkHataliSatir();
            // A reason other than empty or LINE_ERRORS marks the whole list invalid; otherwise the
            // first failing line's reason and name are reported.
            if (teklif.Neden is not ("" or "LINE_ERRORS"))
                return FiyatUygulamaSonucu.Hata(FiyatHataTuru.ListeGecersiz, teklif.Neden, teklif.Mesaj);
            return FiyatUygulamaSonucu.Hata(
                FiyatHataTuru.SatirCozulemedi, hata?.Neden ?? teklif.Neden,
                hata?.Mesaj ?? teklif.Mesaj, SatirAdi(hata?.Anahtar));
        }

        var yazilacaklar = new List<(SepetKalemi Kalem, SatirFiyati Fiyat)>();
        int kapsamDisi = 0;
        foreach (var kalem in Kalemler)
        {
            // Lines KasaSepetFiyati marks out of scope keep their price and are only counted for
            // the result.
            if (KasaSepetFiyati.KapsamDisi(kalem.Satir())) { kapsamDisi++; continue; }
            var sonuc = teklif.Satir(kalem.Kimlik);
            if (sonuc is null) return FiyatUygulamaSonucu.Hata(FiyatHataTuru.SatirEksik, satirAdi: kalem.Ad);
            if (sonuc.Neden.Length > 0 || sonuc.Fiyat is not { } fiyat || fiyat <= 0)
                return FiyatUygulamaSonucu.Hata(FiyatHataTuru.SatirCozulemedi, sonuc.Neden, sonuc.Mesaj, kalem.Ad);
            // A manual amount discount may not exceed the new line total; for example a 50
            // discount on 2 units at a new price of 20, total 40, fails with IndirimAsimi.
            if (kalem.IndirimTip == IndirimTip.Tutar && kalem.IndirimKaynak == IndirimKaynak.Manuel
                && kalem.IndirimDeger > fiyat * kalem.Miktar)
                return FiyatUygulamaSonucu.Hata(FiyatHataTuru.IndirimAsimi, satirAdi: kalem.Ad);
            yazilacaklar.Add((kalem, new SatirFiyati(fiyat, sonuc.Kaynak)));
        }

        // Campaign discounts are removed because they were computed on the old prices, and the
        // promotion is cleared with them.
        _topluYazim = true;
        try
        {
            foreach (var (kalem, fiyat) in yazilacaklar)
            {
                kalem.FiyatYaz(fiyat.Fiyat, fiyat.Kaynak);
                if (kalem.IndirimKaynak == IndirimKaynak.Kampanya)
                {
                    kalem.IndirimTip = IndirimTip.Yok;
                    kalem.IndirimDeger = 0;
                    kalem.IndirimKaynak = IndirimKaynak.Manuel;
                    kalem.KampanyaYaz(null);
                }
            }
            Promosyon = null;
            FiyatListesiUid = teklif.ListeUid.Length == 0 ? null : teklif.ListeUid;
            FiyatListesiAdi = FiyatListesiUid is null ? null : teklif.ListeAdi;
        }
        finally { _topluYazim = false; }
        // Single refresh for the whole write; it bumps the revision, so the same offer cannot be
        // applied twice.
        ToplamlarDegisti();
        return FiyatUygulamaSonucu.Tamam(yazilacaklar.Count, kapsamDisi);
    }

    private string? SatirAdi(string? kimlik) => kimlik is null ? null : Bul(kimlik)?.Ad;

    /// <summary>
    /// Previews the total an offer would give without changing the basket or checking revision and
    /// basket key. Null means the offer is not applicable or some in-scope line lacks a positive
    /// price.
    /// </summary>
    public decimal? TeklifToplami(FiyatTeklifi teklif)
    {
        ArgumentNullException.ThrowIfNull(teklif);
        bool uygulanabilir = teklif.Uygulanabilir;
        if (!uygulanabilir) return null;
        var satirlar = new List<SepetSatiri>(Kalemler.Count);
        foreach (var kalem in Kalemler)
        {
            var satir = kalem.Satir();
            if (KasaSepetFiyati.KapsamDisi(satir)) { satirlar.Add(satir); continue; }
            var sonuc = teklif.Satir(kalem.Kimlik);
            if (sonuc?.Fiyat is not { } fiyat || fiyat <= 0 || sonuc.Neden.Length > 0)
                return null;
            // Mirrors FiyatlariUygula: campaign discounts are dropped, while manual discounts stay
            // on the new price.
            satirlar.Add(satir with
            {
                Fiyat = fiyat,
                IndirimTip = satir.IndirimKaynak == IndirimKaynak.Kampanya ? IndirimTip.Yok : satir.IndirimTip,
                IndirimDeger = satir.IndirimKaynak == IndirimKaynak.Kampanya ? 0 : satir.IndirimDeger,
                IndirimKaynak = satir.IndirimKaynak == IndirimKaynak.Kampanya ? IndirimKaynak.Manuel : satir.IndirimKaynak,
                KampanyaUid = satir.IndirimKaynak == IndirimKaynak.Kampanya ? null : satir.KampanyaUid,
            });
        }
        // The snapshot keeps receipt discount and flags but uses the repriced lines and no
        // promotion.
        return SepetHesap.Toplam(Goruntu() with { Satirlar = satirlar, Promosyon = null });
    }

    /// <summary>
    /// Counts lines whose price came from a price list and from the base price; other sources are
    /// counted in neither.
    /// </summary>
    public (int Liste, int Temel) FiyatKaynakSayilari()
        => (Kalemler.Count(k => k.FiyatKaynagi == "liste"),
            Kalemler.Count(k => k.FiyatKaynagi == "temel"));

    /// <summary>
    /// Rejects non-positive quantity and locked baskets, then adds to an existing line that
    /// SepetHesap.BirlestirmeIndeksi matches on product, name, price and lot, or appends a new
    /// line.
    /// </summary>
    public SepetKalemi KalemEkle(SepetSatiri satir)
    {
        ArgumentNullException.ThrowIfNull(satir);
        if (satir.Miktar <= 0) throw new ArgumentOutOfRangeException(nameof(satir), "Miktar pozitif olmalı.");
        DegisiklikDenetle();
        int eslesme = SepetHesap.BirlestirmeIndeksi(Kalemler.Select(k => k.Satir()).ToList(), satir.UrunId, satir.Ad, satir.Fiyat, satir.LotNo);
        if (eslesme >= 0)
        {
            var mevcut = Kalemler[eslesme];
            mevcut.Miktar += satir.Miktar;
            mevcut.SonEklemeAni = _saat();
            ToplamlarDegisti();
            return mevcut;
        }
        // Appending fires CollectionChanged, which refreshes totals, so no explicit call is needed
        // here.
        var yeni = new SepetKalemi(satir) { SonEklemeAni = _saat() };
        var bagli = Bagla(yeni);
        Kalemler.Add(bagli);
        return bagli;
    }

    public SepetKalemi? Bul(string kimlik) => Kalemler.FirstOrDefault(k => k.Kimlik == kimlik);

    /// <summary>
    /// An unknown id is ignored before the lock check, so it does not throw even on a locked
    /// basket.
    /// </summary>
    public void MiktarYaz(string kimlik, decimal miktar, string? clientUid = null)
    {
        var k = Bul(kimlik);
        if (k is null) return;
        DegisiklikDenetle();
        // Zero or negative quantity removes the line and logs it as deleted.
        if (miktar <= 0) { KalemSil(kimlik, clientUid); return; }
        // Only decreases are logged; increases leave the cancellation log unchanged.
        if (miktar < k.Miktar)
        {
            var fark = k.Miktar - miktar;
            _iptaller.Add(new PosIptali(k.Ad, PosIptalTuru.Azaltildi, fark,
                SepetHesap.Yuvarla(k.Fiyat * fark), _saat(), clientUid ?? ""));
        }
        k.Miktar = miktar;
        ToplamlarDegisti();
    }

    /// <summary>
    /// Logs the whole line quantity and its rounded value as deleted, then removal fires the
    /// collection refresh.
    /// </summary>
    public void KalemSil(string kimlik, string? clientUid = null)
    {
        var k = Bul(kimlik);
        if (k is null) return;
        DegisiklikDenetle();
        _iptaller.Add(new PosIptali(k.Ad, PosIptalTuru.Silindi, k.Miktar,
            SepetHesap.Yuvarla(k.Fiyat * k.Miktar), _saat(), clientUid ?? ""));
        Kalemler.Remove(k);
    }

    /// <summary>
    /// Any line discount set here becomes manual and drops the campaign link; type Yok forces the
    /// value to 0. Later campaigns do not overwrite such a discount.
    /// </summary>
    public void KalemIndirimi(string kimlik, IndirimTip tip, decimal deger)
    {
        var k = Bul(kimlik);
        if (k is null) return;
        DegisiklikDenetle();
        k.IndirimTip = tip;
        k.IndirimDeger = tip == IndirimTip.Yok ? 0 : deger;
        k.IndirimKaynak = IndirimKaynak.Manuel;
        k.KampanyaYaz(null);
        ToplamlarDegisti();
    }

    /// <summary>
    /// Changes only staff fields, so it passes on a locked basket and does not refresh totals or
    /// bump the revision.
    /// </summary>
    public void KalemPersoneli(string kimlik, string? personelUid, string? personelAd)
    {
        var k = Bul(kimlik);
        if (k is null) return;
        k.PersonelUid = personelUid;
        k.PersonelAd = personelAd;
    }

    /// <summary>
    /// Type Yok stores 0 whatever value was passed; each changed property also triggers its own
    /// refresh.
    /// </summary>
    public void FisIndirimi(IndirimTip tip, decimal deger)
    {
        DegisiklikDenetle();
        IndirimTip = tip;
        IndirimDeger = tip == IndirimTip.Yok ? 0 : deger;
        ToplamlarDegisti();
    }

    /// <summary>
    /// Adds one unit to the last line; an empty basket returns null before any lock check.
    /// </summary>
    public SepetKalemi? SonKalemiTekrarla()
    {
        var k = Kalemler.LastOrDefault();
        if (k is null) return null;
        DegisiklikDenetle();
        k.Miktar += 1m;
        k.SonEklemeAni = _saat();
        ToplamlarDegisti();
        return k;
    }

    /// <summary>
    /// A locked basket ignores the call silently. Campaign writes keep FiyatRevizyonu unchanged, so
    /// offers priced before the campaign stay valid.
    /// </summary>
    public void KampanyaUygula(IReadOnlyDictionary<string, decimal> netPaylar, SepetPromosyonu promosyon)
    {
        ArgumentNullException.ThrowIfNull(netPaylar);
        if (IcerikKilitli) return;
        _revizyonDondur = true;
        try { KampanyaPaylariniYaz(netPaylar, promosyon); }
        finally { _revizyonDondur = false; }
    }

    /// <summary>
    /// Shares are keyed by line id; a line with no positive share, or any line when the promotion
    /// is null, loses its campaign discount while manual discounts are never touched.
    /// </summary>
    private void KampanyaPaylariniYaz(IReadOnlyDictionary<string, decimal> netPaylar, SepetPromosyonu? promosyon)
    {
        foreach (var kalem in Kalemler)
        {
            decimal net = netPaylar.TryGetValue(kalem.Kimlik, out var n) ? n : 0m;
            if (net <= 0 || promosyon is null)
            {
                if (kalem.IndirimKaynak == IndirimKaynak.Kampanya)
                {
                    kalem.IndirimTip = IndirimTip.Yok;
                    kalem.IndirimDeger = 0;
                    kalem.IndirimKaynak = IndirimKaynak.Manuel;
                    kalem.KampanyaYaz(null);
                }
            }
            else if (kalem.IndirimTip == IndirimTip.Yok || kalem.IndirimKaynak != IndirimKaynak.Manuel)
            {
                // Replaces any discount that is not manual with the campaign share as an amount.
                kalem.IndirimKaynak = IndirimKaynak.Kampanya;
                kalem.IndirimTip = IndirimTip.Tutar;
                // Shares are net of VAT and stored gross; a net share of 10 at 20 percent VAT
                // becomes 12.
                kalem.IndirimDeger = SepetHesap.Yuvarla(net * (1 + kalem.KdvOrani / 100m));
                kalem.KampanyaYaz(promosyon.Uid);
            }
        }
        Promosyon = promosyon;
        ToplamlarDegisti();
    }

    /// <summary>
    /// Empties the basket for the next sale; return flag, title, exchange and suspended-sale number
    /// are left as they are, and the revision keeps counting up.
    /// </summary>
    public void Temizle()
    {
        Kalemler.Clear();
        _iptaller.Clear();
        IndirimTip = IndirimTip.Yok;
        IndirimDeger = 0;
        AskiUid = null;
        AskiOdemeNiyeti = [];
        KuponKod = "";
        Promosyon = null;
        Musteri = null;
        FiyatListesiUid = null;
        FiyatListesiAdi = null;
        ToplamlarDegisti();
        // Cleared after the refresh so the empty basket starts with no payment key and no printed
        // receipt, which also lifts the content lock unless a payment lock is still held.
        _tahsilatAnahtari = null;
        BasilmisFis = null;
    }

    /// <summary>
    /// Changes to the discount source or the campaign link alone do not refresh totals; callers
    /// change type or value in the same step.
    /// </summary>
    private SepetKalemi Bagla(SepetKalemi k)
    {
        k.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName is nameof(SepetKalemi.Miktar) or nameof(SepetKalemi.IndirimTip)
                or nameof(SepetKalemi.IndirimDeger) or nameof(SepetKalemi.Fiyat))
                ToplamlarDegisti();
        };
        return k;
    }

    /// <summary>
    /// Central refresh: skipped during batch writes, bumps the revision unless frozen, and drops
    /// the payment key while no receipt is printed.
    /// </summary>
    private void ToplamlarDegisti()
    {
        if (_topluYazim) return;
        if (!_revizyonDondur) FiyatRevizyonu++;
        if (BasilmisFis is null) _tahsilatAnahtari = null;
        OnPropertyChanged(nameof(Bos));
        OnPropertyChanged(nameof(AraToplam));
        OnPropertyChanged(nameof(FisIndirimTutari));
        OnPropertyChanged(nameof(Toplam));
        OnPropertyChanged(nameof(BrutToplam));
        OnPropertyChanged(nameof(ToplamIndirim));
        OnPropertyChanged(nameof(AdetSayisi));

        Degisti?.Invoke();
    }

    /// <summary>
    /// Switching return mode only raises Degisti; it neither bumps the revision nor refreshes
    /// totals.
    /// </summary>
    partial void OnIadeChanged(bool value) => Degisti?.Invoke();

    partial void OnIndirimTipChanged(IndirimTip value) => ToplamlarDegisti();

    partial void OnIndirimDegerChanged(decimal value) => ToplamlarDegisti();

    partial void OnKuponKodChanged(string value) => Degisti?.Invoke();

    /// <summary>
    /// A customer change can alter prices, so it invalidates outstanding offers and the payment
    /// key, though totals are not re-notified.
    /// </summary>
    partial void OnMusteriChanged(MusteriOzeti? value)
    {
        FiyatRevizyonu++;
        if (BasilmisFis is null) _tahsilatAnahtari = null;
        Degisti?.Invoke();
    }
}
