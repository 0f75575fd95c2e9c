/*
 * Collects one or more payment lines against a total fixed at construction and turns them into a
 * payment breakdown in TL. That total is the cart total, or the absolute net difference in an
 * exchange. The constructor sets the window's mode, trims the account lists using the form
 * settings, and wires the add buttons. It then prefills lines from held payment intents or from a
 * single default line. Odemeler converts foreign-currency lines to TL, and Kalan and ParaUstu are
 * derived from it. Accepting is cancelled, and TamamlaAsync is started instead, until _tamamlandi
 * is true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using BilesenSeti.Theme;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.Ayarlar;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using ArkaOfisOdemeNiyeti = NorsaVio.Uygulama.ArkaOfis.OdemeNiyeti;
using ArkaOfisPara = NorsaVio.Uygulama.Sunucu.Para;

namespace NorsaVio.Satis;

/// <summary>
/// Toplamı bir ya da birden çok ödeme satırıyla (nakit, kart, havale; isteğe bağlı dövizli) karşılama
/// penceresi. Satır ekleyerek bölünmüş ödeme kurulur; carili kipte tutar müşterinin hesabına yazılabilir.
/// </summary>
public partial class TahsilatDialog : TbDialogWindow
{
    /// <summary>
    /// Null when the preview constructor is used; the customer change, form settings and print
    /// defaults then fall back to built-in values.
    /// </summary>
    private readonly Kabuk? _kabuk;
    private readonly SatisSepeti _sepet;
    // Bu tahsilat bir değişim satışının parçasıysa karşı sepet; diğer akışlarda null.
    private readonly SatisSepeti? _degisimEsi;
    private readonly bool _cariliKip;
    private readonly decimal _toplam;
    // Form ayarına göre kısaltılmış kasa ve banka hesapları (bkz. TahsilatFormAyari.KisaListe).
    private IReadOnlyList<HesapOzeti> _kasalar;
    private IReadOnlyList<HesapOzeti> _bankalar;
    // Süzülmemiş tüm hesaplar.
    private readonly IReadOnlyList<HesapOzeti> _tumKasalar;
    private readonly IReadOnlyList<HesapOzeti> _tumBankalar;
    /// <summary>
    /// Not readonly because the account lists can be rebuilt later with a different setting.
    /// </summary>
    private TahsilatFormAyari _formAyari;
    private readonly IReadOnlyList<GosterimKuru> _kurlar;
    // TL dışında seçilebilen döviz kodları.
    private readonly IReadOnlyList<string> _dovizKodlari;
    // Toplamın ek olarak gösterildiği döviz.
    private readonly string _etkinDoviz;
    /// <summary>
    /// Lines in display order; the first one decides where focus goes when the window opens.
    /// </summary>
    private readonly List<Satir> _satirlar = new();
    /// <summary>
    /// The only gate of the Accepting handler: while false, every accept attempt is cancelled and
    /// completion is restarted.
    /// </summary>
    private bool _tamamlandi;
    private Button? _iptalDugmesi;
    private readonly TextBox _aliciAd = new();
    private readonly TextBox _aliciVergiNo = new();
    private readonly TextBox _aliciTelefon = new();
    private readonly TextBox _aliciEmail = new();
    private readonly TextBox _aliciAdres = new();
    private readonly TextBox _aciklama = new();
    private readonly ComboBox _personel = new() { HorizontalAlignment = HorizontalAlignment.Stretch };
    private TbFormField? _personelAlani;
    private bool _personelYuklendi;

    /// <summary>Parametresiz yapıcı XAML önizleyicisi içindir.</summary>
    public TahsilatDialog() : this(null, new SatisSepeti(), OdemeYontemi.Nakit, System.Array.Empty<HesapOzeti>(), System.Array.Empty<HesapOzeti>())
    {
    }

    public TahsilatDialog(Kabuk? kabuk, SatisSepeti sepet, OdemeYontemi varsayilan,
        IReadOnlyList<HesapOzeti> kasalar, IReadOnlyList<HesapOzeti> bankalar,
        bool carili = false, SatisSepeti? degisimEsi = null,
        IReadOnlyList<GosterimKuru>? kurlar = null, string? etkinDoviz = null,
        IReadOnlyList<string>? dovizKodlari = null)
    {
        InitializeComponent();

        _kabuk = kabuk;
        _sepet = sepet;
        // _degisimEsi must be assigned before _toplam, because Net reads it together with _sepet.
        _degisimEsi = degisimEsi;
        // An exchange partner always switches the customer-account mode off, so exchanges never
        // show the customer card.
        _cariliKip = carili && degisimEsi == null;
        // Set before the currency list, which also takes its codes from these rates. For example,
        // given "usd" with rates USD, EUR and TL, the list becomes USD, EUR: empty codes and TL
        // are dropped and duplicates collapse after upper-casing.
        _kurlar = kurlar ?? [];
        // Döviz listesi: verilen kodlar + kurların kodları, TL hariç.
        _dovizKodlari = (dovizKodlari ?? [])
            .Concat(_kurlar.Select(k => k.Kod))
            .Where(k => k.Length > 0 && !ParaGosterimi.TlMi(k))
            .Select(k => k.ToUpperInvariant())
            .Distinct()
            .ToList();
        // A null or empty code falls back to TL, which later means no extra currency total is
        // shown.
        _etkinDoviz = (etkinDoviz is { Length: > 0 } d ? d : "TL").ToUpperInvariant();
        // Değişim tahsilatında tutar: iki tarafın net toplam farkı.
        _toplam = _degisimEsi == null ? SepetHesap.Yuvarla(sepet.Toplam) : System.Math.Abs(Net);
        // In an exchange the sign of Net is dropped here: a Net of -40 gives a _toplam of 40, and
        // the direction is shown only through the titles.
        _formAyari = kabuk?.Katalog.TahsilatFormAyari() ?? TahsilatFormAyari.Bos;
        _tumKasalar = kasalar;
        _tumBankalar = bankalar;
        // Shortened by the account Uid; the full lists stay in _tumKasalar and _tumBankalar so
        // that a later setting change can rebuild from them.
        _kasalar = TahsilatFormAyari.KisaListe(kasalar, _formAyari.NakitHesaplar, h => h.Uid);
        _bankalar = TahsilatFormAyari.KisaListe(bankalar, _formAyari.BankaHesaplar, h => h.Uid);

        FisBilgileriniKur();
        FaturaliKutusunuKur();
        // İade fişi asla değişim fişi olarak basılmaz.
        DegisimFisiKutu.IsEnabled = !_sepet.Iade;
        // Auto-checked only when the setting is on and the cart is not a return; without a shell
        // it stays unchecked.
        DegisimFisiKutu.IsChecked = !_sepet.Iade && (kabuk?.Ayar.DegisimFisiOtomatikBas ?? false);
        ToolTip.SetTip(DegisimFisiKutu, Loc.Get(_sepet.Iade ? "Tahsilat.DegisimFisi.IadeYok" : "Tahsilat.DegisimFisi.Ipucu"));

        AyarDugmesi.Click += async (_, _) =>
        {
            await FormAyariniAcAsync();
        };
        OdenenEtiket.Text = $"{Loc.Get("Tahsilat.Odenen")}:";
        BasliklariYaz();
        MusteriKunyesiniYaz();
        MusteriDegistir.Click += async (_, _) =>
        {
            await MusteriDegistirAsync();
        };
        // Basılmış fişi olan sepette müşteri değiştirilemez.
        MusteriDegistir.IsEnabled = _sepet.BasilmisFis == null && _degisimEsi?.BasilmisFis == null;
        ToplamText.Text = ParaGosterimi.TlBicim(_toplam);
        // The extra currency total appears only for a non-TL active currency that has a matching
        // rate; otherwise DovizToplamText is left as it is.
        if (!ParaGosterimi.TlMi(_etkinDoviz))
        {
            var kur = _kurlar.FirstOrDefault(k =>
                string.Equals(k.Kod, _etkinDoviz, System.StringComparison.OrdinalIgnoreCase));
            if (kur != null)
            {
                DovizToplamText.Text = $"({ParaGosterimi.Goster(_toplam, _etkinDoviz, new[] { kur })})";
                DovizToplamText.IsVisible = true;
            }
        }
        // Without a shell, receipt printing defaults to checked.
        FisBasKutu.IsChecked = kabuk?.Ayar.FisOtomatikBas ?? true;

        NakitEkle.Click += (_, _) => SatirEkle(OdemeYontemi.Nakit);
        KartEkle.Click += (_, _) => SatirEkle(OdemeYontemi.Kart);
        HavaleEkle.Click += (_, _) => SatirEkle(OdemeYontemi.Havale);

        // Held intents take priority over the default line even in customer-account mode, but only
        // for non-return, non-exchange carts. Each intent becomes one line: "kart" and "havale"
        // map to their methods and any other type becomes cash, so card 100 plus cash 50 gives two
        // lines.
        if (sepet.AskiOdemeNiyeti.Count > 0 && !sepet.Iade && _degisimEsi == null)
        {
            // Askıdaki fiş/siparişin ödeme niyetleri ön dolu satırlar olarak kurulur.
            foreach (ArkaOfisOdemeNiyeti niyet in sepet.AskiOdemeNiyeti)
            {
                SatirEkle(niyet.Tur switch
                {
                    "kart" => OdemeYontemi.Kart,
                    "havale" => OdemeYontemi.Havale,
                    _ => OdemeYontemi.Nakit
                }, niyet.Tutar);
            }
        }
        else if (!_cariliKip && _toplam > 0)
            SatirEkle(varsayilan, _toplam);
        // Carili kip peşin satır olmadan başlar.

        ToplamlariGoster();
        // Focus is set on Opened, when the line controls exist in the visual tree.
        Opened += (_, _) => IlkKutuyaOdaklan();

        // Tamamlanmadan pencere kapanmaz; kaydetme TamamlaAsync'te yapılır.
        Accepting += (_, e) =>
        {
            // Completion lets the close go through; any earlier accept is cancelled and
            // TamamlaAsync is started without awaiting it.
            if (_tamamlandi) return;
            e.Cancel = true;
            _ = TamamlaAsync();
        };
    }

    /// <summary>Tamamlandığında satış sonucu; iptal edilirse null.</summary>
    public SatisTamamlamaSonucu? Sonuc { get; private set; }

    /// <summary>Değişim tahsilatında iki sepetin net farkı; değişim dışı akışlarda 0.</summary>
    public decimal Net => _degisimEsi == null
        ? 0m
        : NorsaVio.Uygulama.Satis.Degisim.Net(
            (_sepet.Iade ? _sepet : _degisimEsi).Goruntu(),
            (_sepet.Iade ? _degisimEsi : _sepet).Goruntu());

    /// <summary>
    /// Chooses the title and the total label by mode, checking exchange first, then customer
    /// account, then return. A plain sale keeps its default texts, and the OK text is renamed for
    /// every return whatever the mode. It is called again after a customer change because the
    /// customer-account label contains the customer name.
    /// </summary>
    private void BasliklariYaz()
    {
        if (_degisimEsi != null)
        {
            // The direction comes from the sign of Net, so a customer-to-pay, even or collect case
            // gets matching texts.
            var yon = Degisim.Yonu(Net);
            Title = Loc.Get(yon switch
            {
                DegisimYonu.MusteriyeOdeme => "Tahsilat.DegisimOdeme",
                DegisimYonu.Denk => "Tahsilat.DegisimDenk",
                _ => "Tahsilat.DegisimTahsilat"
            });
            ToplamEtiket.Text = Loc.Get(yon switch
            {
                DegisimYonu.MusteriyeOdeme => "Tahsilat.MusteriyeOdenecek",
                DegisimYonu.Denk => "Tahsilat.FarkYok",
                _ => "Tahsilat.TahsilEdilecek"
            });
        }
        else if (_cariliKip)
        {
            Title = Loc.Get("Tahsilat.MusteriBaslik");
            ToplamEtiket.Text = Loc.Format("Tahsilat.MusteriAlt", _sepet.Musteri?.Ad ?? "");
        }
        else if (_sepet.Iade)
        {
            Title = Loc.Get("Tahsilat.IadeBaslik");
            ToplamEtiket.Text = Loc.Get("Tahsilat.IadeTutari");
        }

        if (_sepet.Iade)
            OKText = Loc.Get("Tahsilat.IadeyiTamamla");
        BaslikText.Text = Title;
    }

    /// <summary>Formdaki müşteri künyesini seçili müşteriyle yeniden çizer.</summary>
    private void MusteriKunyesiniYaz()
    {
        // The card is hidden outside customer-account mode, and nothing is filled in while no
        // customer is set.
        MusteriKarti.IsVisible = _cariliKip;
        if (!_cariliKip || _sepet.Musteri is not { } m) return;
        MusteriUnvan.Text = m.Ad;
        MusteriKod.Text = m.Kod;
        // The raw balance is parsed first; a debtor balance is shown in the danger brush, a
        // creditor balance in the success brush, and any other balance in secondary text.
        var bakiye = ArkaOfisPara.Oku(m.Bakiye);
        OncekiBakiyeText.Text = CariBakiyesi.Metin(bakiye,
            Loc.Get("Tahsilat.Borc"), Loc.Get("Tahsilat.Alacak"));
        OncekiBakiyeText.Foreground = this.FindResource(ActualThemeVariant, CariBakiyesi.Yon(bakiye) switch
        {
            BakiyeYonu.Borclu => "Tb.Brush.Danger",
            BakiyeYonu.Alacakli => "Tb.Brush.Success",
            _ => "Tb.Brush.Text.Secondary"
        }) as Avalonia.Media.IBrush;
    }

    private async Task MusteriDegistirAsync()
    {
        // Without a shell there is no customer catalogue, so the button does nothing.
        if (_kabuk == null) return;
        var secim = new MusteriSecDialog(_kabuk.Katalog.Musteriler(), false,
            YeniMusteri.Ekleyici(_kabuk));
        // The cart is changed only on a confirmed dialog that has a selection; _toplam and the
        // payment lines stay as they are.
        if (await secim.ShowDialogAsync(this) && secim.Secilen is { } m)
        {
            _sepet.Musteri = m;
            BasliklariYaz();
            MusteriKunyesiniYaz();
        }
    }

    /// <summary>Dolu tutar satırlarının ödeme dökümü.</summary>
    public IReadOnlyList<OdemeSatiri> Odemeler()
        => _satirlar.Select(s =>
        {
            // An empty amount counts as 0 and is removed by the final filter, so untouched lines
            // never reach the breakdown.
            var tutar = s.Tutar.Value ?? 0m;
            var secili = s.Hesap.SelectedItem as HesapOzeti;
            var tutarAciklamasi = "";
            var doviz = SatirDovizi(s);
            if (ParaGosterimi.TlMi(doviz))
                return new OdemeSatiri(s.Yontem, tutar, secili?.Id ?? 0, secili?.Uid ?? "", tutarAciklamasi);
            // For a foreign line the row's amount is the TL equivalent. A null equivalent becomes
            // 0, so that line is dropped.
            var kur = KurBul(doviz);
            var tl = SatirTl(s, doviz) ?? 0m;
            // The foreign amount and rate are written into the description only when a rate is
            // found; the rate is EtkinKur of the buying rate, with four decimals.
            if (kur != null)
                tutarAciklamasi = Loc.Format("Tahsilat.DovizAciklama", tutar.ToString("N2", Tr), kur.Kod.ToUpperInvariant(), ParaGosterimi.EtkinKur(kur.Alis).ToString("N4", Tr));
            return new OdemeSatiri(s.Yontem, tl, secili?.Id ?? 0, secili?.Uid ?? "", tutarAciklamasi);
        }).Where(o => o.Tutar > 0).ToList();

    /// <summary>Formdaki tutar kutuları.</summary>
    internal IReadOnlyList<TbMoneyBox> TutarKutulari => _satirlar.Select(s => s.Tutar).ToList();

    /// <summary>Formdaki hesap açılır listeleri.</summary>
    internal IReadOnlyList<ComboBox> HesapKutulari => _satirlar.Select(s => s.Hesap).ToList();

    /// <summary>Boş bir Kart satırı ekler.</summary>
    internal void KartSatiriEkle() => SatirEkle(OdemeYontemi.Kart);

    /// <summary>Yeni form ayarıyla hesap listelerini tazeler.</summary>
    internal void AyariUygula(TahsilatFormAyari ayar) => HesapKutulariniTazele(ayar);

    /// <summary>Formdaki döviz açılır listeleri.</summary>
    internal IReadOnlyList<ComboBox> DovizKutulari => _satirlar.Select(s => s.Doviz).ToList();

    /// <summary>Toplamdan henüz karşılanmamış tutar.</summary>
    public decimal Kalan => Tahsilat.Kalan(_toplam, Odemeler());
    /// <summary>Değişim dışı akışta carili kipteyse ya da sepette müşteri seçiliyse true.</summary>
    public bool Carili => _degisimEsi == null && (_cariliKip || _sepet.Musteri != null);
    /// <summary>Ödemelerin toplamı aştığı tutar.</summary>
    public decimal ParaUstu => Tahsilat.ParaUstu(_toplam, Odemeler());

    /// <summary>TL için null; aksi halde kodun kuru.</summary>
    private GosterimKuru? KurBul(string kod) => ParaGosterimi.TlMi(kod) ? null : ParaGosterimi.KurBul(kod, _kurlar);

    /// <summary>Satırda seçili döviz kodu; seçim yoksa TL.</summary>
    private static string SatirDovizi(Satir s)
        => (s.Doviz?.SelectedItem as ComboBoxItem)?.Tag as string ?? "TL";

    /// <summary>Satırın TL karşılığı.</summary>
    // Tutar ve döviz satırdaki son çevrimle aynıysa o çevrimin TL tutarı kullanılır.
    private decimal? SatirTl(Satir s, string kod)
    {
        // If the line's last conversion has the same amount and currency, its stored TL value is
        // returned as it stands. For example, a conversion of 100 USD stays as it is while the box
        // still shows 100 USD, but changing it to 120 recalculates from the current rate.
        var tutar = s.Tutar.Value ?? 0m;
        var aktif = s.Cevrim;
        if (aktif != null && aktif.Tutar == tutar
            && string.Equals(aktif.Doviz, kod, System.StringComparison.OrdinalIgnoreCase))
            return aktif.Tl;
        return ParaGosterimi.TlMi(kod) ? tutar : ParaGosterimi.TlKarsiligi(tutar, KurBul(kod));
    }

    /// <summary>İlk satırda hesap seçili değilse hesaba, seçiliyse tutara odaklanır.</summary>
    private void IlkKutuyaOdaklan()
    {
        // There may be no lines, for example in customer-account mode, and then focus is left as
        // it is.
        var ilk = _satirlar.FirstOrDefault();
        if (ilk == null) return;
        // An unselected account is asked for first, because a line without an account carries Id 0
        // and an empty Uid.
        if (ilk.Hesap.SelectedItem == null)
            ilk.Hesap.Focus();
        else
        {
            ilk.Tutar.Focus();
            ilk.Tutar.SelectAll();
        }
    }

    private List<ComboBoxItem> DovizOgeleri()
    {
        // TL always comes first; SatirDovizi reads the Tag rather than the Content, so every item
        // needs its code in Tag.
        var liste = new List<ComboBoxItem> { new() { Content = "TL", Tag = "TL" } };
        liste.AddRange(_dovizKodlari.Select(kod => new ComboBoxItem { Content = kod, Tag = kod }));
        return liste;
    }
}
