/*
 * Runs a checkout screen over a set of open sale and return baskets, and binds to whichever basket
 * is active. Whenever the set or the active basket's items change, it redraws the totals, price
 * panel, action strip and tabs, and restarts a 700 ms timer. When that timer fires, the non-empty
 * baskets are written to the device store as JSON. On every attach to the visual tree it reloads
 * the barcode, quick-key, currency and price settings and focuses the barcode box. It also asks
 * once whether to restore baskets stored by an earlier session. Events that may come from other
 * threads are moved onto the UI thread, and focus is pulled back to the barcode box after button
 * presses and dropdown closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO.Ports;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Surface;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Satis;

/// <summary>Satış ekranı: barkod girişi, sepet satırları, toplamlar, hızlı tuşlar ve döviz paneli.</summary>
public partial class SatisGorunumu : UserControl, ISurfaceDescriptor
{
    /// <summary>Hızlı tuş panelinin taban genişliği.</summary>
    public const double TusTabanEn = 136;

    private readonly List<SepetKartSatiri> _satirlar = [];

    // --- Bağlı sepet ve satırlardaki klavye odağı.
    private readonly Kabuk? _kabuk;
    /// <summary>
    /// Kept so the CollectionChanged handler can be removed from this basket when another basket
    /// becomes active.
    /// </summary>
    private SatisSepeti? _bagliSepet;
    private BarkodAyarlari _barkodAyarlari = BarkodAyarlari.Varsayilan;
    /// <summary>
    /// -1 means no basket row has keyboard focus; it is reset together with _klavyeOdagi whenever
    /// the active basket changes.
    /// </summary>
    private int _odak = -1;
    private bool _klavyeOdagi;
    private long _etkinKategoriId;
    /// <summary>
    /// Makes the restore prompt run at most once per instance, even though the control can be
    /// attached to the visual tree more than once.
    /// </summary>
    private bool _kurtarmaSoruldu;
    /// <summary>True while the restore prompt is open; open baskets are not written meanwhile.</summary>
    private bool _kurtarmaAcik;
    private IReadOnlyList<PersonelSatiri>? _personeller;

    // --- Sol panelin genişlik yüzdesi.
    private double _solYuzde = 50;

    // --- Hızlı tuş kategorileri ve gözleri.
    private IReadOnlyList<HizliTusKategorisi> _kategoriler = [];
    private IReadOnlyList<HizliTusGozu> _gozler = [];

    // --- Açık sepetlerin kısa bir sessizlikten sonra yazılması için zamanlayıcı.
    private readonly DispatcherTimer _kurtarmaZamanlayici = new() { Interval = TimeSpan.FromMilliseconds(700) };

    /// <summary>Sunucuda bulunan ürünlerin barkod çarpanlarıyla birlikte barkoda göre önbelleği.</summary>
    private readonly Dictionary<string, (UrunOzeti Urun, decimal Katsayi)> _sunucudanBulunan = new(StringComparer.Ordinal);

    // --- Etkin döviz ve döviz kodları (başlangıç TL).
    private string _etkinDoviz = "TL";
    private IReadOnlyList<string> _dovizKodlari = new[] { "TL" };

    // --- Gösterim kurları.
    private IReadOnlyList<GosterimKuru> _kurlar = [];

    // --- Kampanya çözümünün imzası ve zamanlayıcısı.
    private string _kampanyaImzasi = "";
    /// <summary>
    /// Stopped on its own first tick, so each start leads to at most one KampanyaCozAsync run, 250
    /// ms later.
    /// </summary>
    private readonly DispatcherTimer _kampanyaZamanlayici = new() { Interval = TimeSpan.FromMilliseconds(250) };

    private readonly SepetFiyatlayici _fiyatlayici = new();

    // --- Fiyat listesi seçenekleri ve palet durumu.
    private FiyatListesiSecenekleri _fiyatSecenekleri = FiyatListesiSecenekleri.Bos;
    /// <summary>
    /// Starts earlier than any real read time.
    /// </summary>
    private DateTimeOffset _seceneklerOkundu = DateTimeOffset.MinValue;
    private long? _oturumPaleti;
    /// <summary>
    /// While true, PaletSecici selection changes are ignored, so filling the list in code does not
    /// start a palette write.
    /// </summary>
    private bool _paletKuruluyor;
    private string? _hesaplananListe;

    // --- Fiyat etiketi önbelleği.
    private (string Imza, IReadOnlyDictionary<long, decimal?> Fiyatlar)? _etiket;
    private string? _bekleyenEtiket;
    public const double FiyatDugmesiEnGenis = 160;

    /// <summary>
    /// With no shell, Yenile uses store settings alone, the restore prompt returns at once and open
    /// baskets are never saved, because no user name can be found.
    /// </summary>
    public SatisGorunumu() : this(null) { }

    public SatisGorunumu(Kabuk? kabuk)
    {
        _kabuk = kabuk;
        InitializeComponent();

        // Must exist before the handlers below and before EtkinSepetDegisti, which reads Sepet
        // through Kume.Etkin.
        Kume = new();
        Komutlar = new TbCommandRegistry();
        // The basket set's events may be raised off the UI thread, so the redraws are moved onto
        // it.
        Kume.Degisti += () => ArayuzIpligindeCalistir(KumeDegisti);
        Kume.EtkinDegisti += (_, _) => ArayuzIpligindeCalistir(EtkinSepetDegisti);
        Kume.Kapatildi += KilidiBirak;
        BarkodKutu.KeyDown += (_, e) =>
        {
            // Other keys are left unhandled so they still reach the text box.
            if (e.Key != Key.Enter) return;
            e.Handled = true;
            BarkodGonder();
        };

        // Barkod kutusu boşken boşluk manuel ürün girişini açar; barkod doluyken boşluk normal yazılır.
        BarkodKutu.AddHandler(InputElement.TextInputEvent, (_, e) =>
        {
            // Marking the input handled keeps the space out of the box; the manual entry task is
            // started and not awaited.
            if (e.Text != " " || !string.IsNullOrEmpty(BarkodKutu.Text)) return;
            e.Handled = true;
            _ = ManuelUrunAsync(muhtelif: true);
        }, RoutingStrategies.Tunnel);

        // Tunnel routing lets OdakTusu see keys before child controls such as the barcode box
        // handle them.
        AddHandler(KeyDownEvent, OdakTusu, RoutingStrategies.Tunnel);

        _kampanyaZamanlayici.Tick += (_, _) =>
        {
            // Stopping first makes the timer one-shot; the running task is kept in
            // SonKampanyaCozumu so it can be awaited.
            _kampanyaZamanlayici.Stop();
            SonKampanyaCozumu = KampanyaCozAsync();
        };

        KomutlariKur();
        DugmeleriBagla();
        NumpadKur();
        AyraciKur();
        FiyatPaneliniKur();

        PaletSecici.SelectionChanged += (_, _) =>
        {
            // Skips programmatic list filling, non-palette items and a reselection of the palette
            // that is already active, so no redundant write happens.
            if (_paletKuruluyor || PaletSecici.SelectedItem is not HizliTusPaletSecenegi palet || palet.Id == AktifPalet)
            {
                return;
            }

            SonPaletYazimi = PaletSecAsync(palet.Id);
        };
        // Binds the first basket only after the panels and commands above exist, because it
        // redraws them.
        EtkinSepetDegisti();

        _kurtarmaZamanlayici.Tick += (_, _) =>
        {
            _kurtarmaZamanlayici.Stop();
            AcikSepetleriYaz();
        };

        AttachedToVisualTree += (_, _) =>
        {
            Yenile();
            BarkodKutu.Focus();
            _ = KurtarmaSorAsync();
        };

        // İşaretçi dışında bir yolla düğmeye geçen odak barkoda döner.
        AddHandler(GotFocusEvent, (_, e) =>
        {
            // Pointer navigation is left out here because the PointerReleased handler below covers
            // clicks and taps.
            if (e.Source is Button && e.NavigationMethod != NavigationMethod.Pointer) BarkodaDon(zorla: true);
        }, RoutingStrategies.Bubble, handledEventsToo: false);
        // Bir düğmeye dokunulup bırakılınca odak barkoda döner.
        AddHandler(PointerReleasedEvent, (_, e) =>
        {
            // handledEventsToo is needed because buttons mark pointer events as handled;
            // includeSelf means a press on the button itself or on its content both count.
            if (e.Source is Visual v && v.FindAncestorOfType<Button>(true) is not null) BarkodaDon(zorla: true);
        }, RoutingStrategies.Bubble, handledEventsToo: true);
        // Palet listesi kapanınca ekran barkoda döner.
        PaletSecici.DropDownClosed += (_, _) => BarkodaDon(zorla: true);
    }

    /// <summary>Odağı barkod kutusuna döndürür; zorlanmadıkça görünür bir metin kutusundaki odak korunur.</summary>
    internal void BarkodaDon(bool zorla = false)
    {
        // Posting at Input priority lets the focus change from the current click or key finish
        // first, so the barcode focus is set after it.
        Dispatcher.UIThread.Post(() =>
        {
            if (!BarkodKutu.IsEffectivelyVisible || !BarkodKutu.IsEffectivelyEnabled) return;
            var ust = TopLevel.GetTopLevel(this);
            if (ust is null || ust is WindowBase { IsActive: false }) return; // etkin olmayan pencerede odak değiştirilmez
            var odak = ust.FocusManager?.GetFocusedElement();
            if (ReferenceEquals(odak, BarkodKutu)) return;
            // Without zorla, a visible text box keeps its focus; for example, a quantity box being
            // typed into is not interrupted.
            if (!zorla && odak is TextBox tb && tb.IsEffectivelyVisible) return;
            BarkodKutu.Focus();
        }, DispatcherPriority.Input);
    }

    /// <summary>Bulunamadı bildirimini gösteren isteğe bağlı yürütücü; yoksa ekran kendi penceresini açar.</summary>
    internal Func<string, Task>? BulunamadiGosterici { get; set; }

    /// <summary>Hata sesi çalıcı; yoksa <see cref="UyariSesi.Hata"/> çalar.</summary>
    internal Action? HataSesi { get; set; }

    /// <summary>Okutulan ürün bulunamadığında uyarıyı yazar, hata sesini çalar ve bulunamadı penceresini açar.</summary>
    private void BulunamadiBildir(string arama)
    {
        // Set before the window opens so that the toast or stderr fallback can reuse the same
        // message.
        SonUyari = Loc.Format("Satis.UrunYok", arama);
        (HataSesi ?? UyariSesi.Hata)();
        // Kept as a task so that callers and tests can await the end of the not-found display.
        SonBulunamadi = BulunamadiGosterAsync(arama);
    }

    /// <summary>Bulunamadı penceresinin bittiğini haber veren görev.</summary>
    internal Task? SonBulunamadi { get; private set; }

    private async Task BulunamadiGosterAsync(string arama)
    {
        try
        {
            // An injected shower replaces both the dialog and the toast.
            if (BulunamadiGosterici is { } goster)
            {
                await goster(arama);
                return;
            }

            // Görünür bir pencere varsa diyalog ona bağlanır; yoksa bildirim gösterilir.
            if (Pencere is { IsVisible: true } sahip)
                await new KayitBulunamadiPenceresi(arama).ShowDialog(sahip);
            else if (!TbToast.Show(this, SonUyari, MessageSeverity.Warning))
                // Bildirim de gösterilemezse uyarı hata çıkışına yazılır.
                Console.Error.WriteLine(SonUyari);
        }
        catch (Exception istisna) when (istisna is not OutOfMemoryException)
        {
            // Failures are logged and the text is shown as a warning instead, so a failed dialog
            // never breaks barcode entry.
            HataKaydi.Yakala(istisna, nameof(BulunamadiGosterAsync));
            Uyar(SonUyari, MessageSeverity.Warning);
        }
        finally
        {
            // Runs on every path, so the unmatched barcode is cleared and focus returns for the
            // next scan.
            BarkodKutu.Text = "";
            BarkodaDon(zorla: true);
        }
    }

    public SatisSepeti Sepet => Kume.Etkin;

    /// <summary>Açık satış ve iade sepetleri; etkin olanı <see cref="Sepet"/>'tir
    /// (<see cref="YeniSepet"/>/<see cref="IadeSepetiAc"/>).</summary>
    public SepetKumesi Kume { get; }

    /// <summary>İşlem sekmelerinin veri kaynağı.</summary>
    public IReadOnlyList<SepetSekmesi> Sekmeler() =>
        Kume.Sepetler.Select((s, i) => new SepetSekmesi(s.Baslik, s.Kalemler.Count, s.Iade, i == Kume.EtkinSira)).ToList();

    /// <summary>"Yeni" — yeni bir satış sekmesi açar ve barkoda odaklanır.</summary>
    public void YeniSepet()
    {
        Kume.YeniSepet();
        BarkodKutu.Focus();
    }

    /// <summary>"İade" — iade sekmesi.</summary>
    public void IadeSepetiAc()
    {
        // Stops without opening a return basket when KilitliyseUyar reports a lock.
        if (KilitliyseUyar(Loc.Get("Satis.IadeKilitli"))) return;
        Kume.IadeSepeti();
        BarkodKutu.Focus();
    }

    public BilesenSeti.Controls.Commands.TbCommandRegistry Komutlar { get; }

    /// <summary>Bir satış tamamlanınca tetiklenir.</summary>
    public event Action<SatisTamamlamaSonucu>? SatisTamamlandi;

    /// <summary>İşlem sekmelerinin değiştiğini haber veren olay.</summary>
    public event Action? SekmelerDegisti;

    /// <summary>Ekranı barındıran pencere; yoksa null.</summary>
    private Window? Pencere => TopLevel.GetTopLevel(this) as Window;

    /// <summary>Eylemi arayüz iş parçacığında çalıştırır; başka iş parçacığından gelirse kuyruğa alır.</summary>
    private static void ArayuzIpligindeCalistir(Action is_)
    {
        // Runs at once on the UI thread; from any other thread it is queued instead of blocking
        // the caller.
        if (Dispatcher.UIThread.CheckAccess()) is_();
        else Dispatcher.UIThread.Post(is_);
    }

    /// <summary>Ekran yeniden gösterilince barkod ayarlarını, hızlı tuşları, dövizleri ve fiyat seçeneklerini yeniden kurar.</summary>
    public void Yenile()
    {
        Katalog? katalog = _kabuk?.Katalog;
        BarkodAyarlari ayar = BarkodAyarlariOkuyucu.Oku(katalog?.MagazaAyarlari());
        // Kabuk varsa kod arama ve terazi bayrağı yerel ayardan alınır.
        _barkodAyarlari = _kabuk is null ? ayar : ayar with { KodArama = _kabuk.Ayar.BarkodKodArama, BayrakBarkod = _kabuk.Ayar.TeraziBayrakBarkod };
        KategorileriKur(katalog);
        DovizleriKur();
        // Started without waiting, so the screen is usable before the price options arrive.
        FiyatSecenekleriniOkuAsync();
    }

    private void EtkinSepetDegisti()
    {
        // The old basket is unsubscribed first; otherwise edits to an inactive basket would keep
        // resyncing this screen's rows.
        if (_bagliSepet is not null) _bagliSepet.Kalemler.CollectionChanged -= KalemlerDegisti;
        _bagliSepet = Sepet;
        _bagliSepet.Kalemler.CollectionChanged += KalemlerDegisti;
        // Clearing the signature makes the campaign result count as stale for the new basket.
        _kampanyaImzasi = "";
        _odak = -1;
        _klavyeOdagi = false;
        SatirlariYenidenKur();
        KumeDegisti();
        FiyatSecenekleriniOkuAsync();
    }

    /// <summary>
    /// Only the rows are resynced here; totals and the other panels are redrawn through the basket
    /// set's Degisti event.
    /// </summary>
    private void KalemlerDegisti(object? sender, NotifyCollectionChangedEventArgs e) =>
        ArayuzIpligindeCalistir(SatirlariEsitle);

    /// <summary>Kalemlerden veya fişin durumundan herhangi biri değişince özet ve fiyat paneli yeniden çizilir.</summary>
    private void KumeDegisti()
    {
        ToplamlariGoster();
        FiyatPaneliniCiz();
        EtiketFiyatlariniGuncelle();
        EylemSeridiniKur();
        SekmelerDegisti?.Invoke();
        KampanyaSor();

        // Açık sepetler kısa bir sessizlikten sonra tek seferde yazılır.
        _kurtarmaZamanlayici.Stop();
        _kurtarmaZamanlayici.Start();
    }

    /// <summary>Açık sepetleri cihaz depoya yazar; yazamazsa günlüğe kaydeder.</summary>
    private void AcikSepetleriYaz()
    {
        // Nothing is written before the stored baskets are read or while the restore prompt is open.
        if (!_kurtarmaSoruldu || _kurtarmaAcik) return;
        var kullanici = _kabuk?.Kullanici?.Username;
        // Without a logged-in user there is no key to store under, so nothing is written.
        if (string.IsNullOrEmpty(kullanici)) return;
        try
        {
            // Empty baskets are skipped; if every basket is empty, an empty list is still passed
            // to the store.
            var diziler = Kume.Sepetler.Where(s => !s.Bos).Select(s => SepetJson.Yaz(s.Goruntu())).ToList();
            _kabuk!.Depo.AcikSepetleriYaz(_kabuk.YerelAnahtar, kullanici, diziler);
        }
        catch (Exception istisna) when (istisna is not OutOfMemoryException)
        {
            // Save failures are logged and written to the device log rather than thrown, so
            // selling continues.
            HataKaydi.Yakala(istisna, nameof(AcikSepetleriYaz));
            _kabuk!.Depo.GunlukYaz(DateTime.Now, $"Açık sepet kaydedilemedi: {istisna.Message}");
        }
    }

    internal void AcikSepetleriYazTest() => AcikSepetleriYaz();

    /// <summary>Açılışta önceki oturumdan kalan açık sepetleri geri yüklemeyi bir kez sorar; vazgeçilirse depodan
    /// silinir.</summary>
    internal async Task KurtarmaSorAsync()
    {
        if (_kurtarmaSoruldu || _kabuk is null) return;
        // The flag is set before the user check, so a missing user also uses up the single prompt.
        _kurtarmaSoruldu = true;
        var kullanici = _kabuk.Kullanici?.Username;
        if (string.IsNullOrEmpty(kullanici)) return;
        var firma = _kabuk.YerelAnahtar;
        List<Sepet> sepetler;
        try
        {
            // OfType drops entries that SepetJson.Oku could not turn into a Sepet, and baskets
            // with no lines are dropped too.
            sepetler = _kabuk.Depo.AcikSepetler(firma, kullanici).Select(k => SepetJson.Oku(k.Sepet)).OfType<Sepet>()
                .Where(x => x.Satirlar.Count > 0).ToList();
        }
        catch (Exception istisna) when (istisna is not OutOfMemoryException)
        {
            HataKaydi.Yakala(istisna, nameof(KurtarmaSorAsync));
            _kabuk.Depo.GunlukYaz(DateTime.Now, $"Açık sepet okunamadı: {istisna.Message}");
            return;
        }
        if (sepetler.Count == 0) return;
        // The total line count goes into the question; for example, baskets with 3 and 4 lines
        // give 2 baskets and 7 lines.
        var kalem = sepetler.Sum(x => x.Satirlar.Count);
        // Without a window the method returns and deletes nothing, so the stored baskets are kept.
        if (Pencere is not { } sahip) return;
        _kurtarmaAcik = true;
        try
        {
            if (await TbMessageBox.ConfirmAsync(sahip, Loc.Get("Kurtarma.Baslik"), Loc.Format("Kurtarma.Soru", sepetler.Count, kalem), MessageSeverity.Warning))
            {
                // Restores the baskets in place of the current set, then shows an info message.
                Kume.Kurtar(sepetler);
                Uyar(Loc.Get("Kurtarma.Yuklendi"), MessageSeverity.Info);
            }
            else if (await KurtarmadanVazgecAsync(sepetler))
            {
                _kabuk.Depo.AcikSepetleriSil(firma, kullanici);
            }
        }
        finally
        {
            _kurtarmaAcik = false;
        }
        BarkodKutu.Focus();
    }
}
