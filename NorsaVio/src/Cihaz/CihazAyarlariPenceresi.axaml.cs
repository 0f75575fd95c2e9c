/*
 * Builds a device settings window whose actions are named commands, shared by toolbars, buttons, a
 * menu and keyboard shortcuts, and keeps its labels in step with the services it was given. The
 * constructor loads the markup and builds the commands. It then adds the log panel and seeds it
 * from monitor history, reads settings and subscribes to ÖKC, monitor and licence events. Event
 * handlers can be called off the UI thread, so each one hands its work to
 * Dispatcher.UIThread.Post. Closing the window runs Birak, which removes every subscription and
 * stops the one-second clock. Dark mode and dock layout changes are written into the shared config
 * and saved to the store straight away.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Threading;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Docking;
using BilesenSeti.Controls.Localization;
using NorsaVio.Cihaz.Abstractions;
using NorsaVio.Kopru;
using System.Diagnostics;
using System.Text.Json;
using System.Windows.Input;

namespace NorsaVio.Cihaz;

/// <summary>
/// Cihaz ayarları penceresi: lisans, ÖKC, satış ve çevre birimi test komutları,
/// altta günlük paneli. <para/>
/// Köprü kipinde (<c>kopruKipi</c>) köprü adresini, durumunu ve koyu görünüm
/// tercihini de yönetir.
/// </summary>
public partial class CihazAyarlariPenceresi : Window
{
    /// <summary>
    /// Shared services that outlive the window; their events hold references to this window's
    /// handlers until Birak detaches them.
    /// </summary>
    private readonly AppServices _svc;
    /// <summary>
    /// When false, the URL box stays empty, the status reads as embedded, the icon is always "ok",
    /// the dark toggle does nothing and the menu leaves it out.
    /// </summary>
    private readonly bool _kopruKipi;
    private readonly TbCommandRegistry _komutlar = new();
    /// <summary>
    /// Holds at most 200 lines; the constructor seeds it with up to 100 history entries.
    /// </summary>
    private readonly TbLogView _gunluk = new() { MaxEntries = 200, CanClear = true };
    /// <summary>
    /// Handle from installing the key bindings; Birak disposes it and sets it to null, so running
    /// Birak again does not dispose it twice.
    /// </summary>
    private IDisposable? _kisayollar;
    private readonly DispatcherTimer _clock;

    /// <summary>
    /// Parameterless overload that builds services over a local database file in the temp folder
    /// and always uses bridge mode.
    /// </summary>
    public CihazAyarlariPenceresi() : this(
        AppServices.Create(new Uygulama.Depo.YerelDepo(Path.Combine(Path.GetTempPath(), "norsavio-tasarim.db"))),
        kopruKipi: true)
    { }

    public CihazAyarlariPenceresi(AppServices svc, bool kopruKipi)
    {
        _svc = svc;
        _kopruKipi = kopruKipi;
        InitializeComponent();

        // Sets the theme for the whole application, not just this window, and only when in bridge
        // mode with the stored preference on.
        if (_kopruKipi && _svc.Config.KoyuGorunum)
            Application.Current!.RequestedThemeVariant = global::Avalonia.Styling.ThemeVariant.Dark;

        KomutlariKur();
        GunlukPaneliniKur();

        // The monitor returns the history oldest first, the order in which live lines are added
        // after it.
        _gunluk.AddRange(_svc.Monitor.GecmisKayitlar(100)
            .Select(k => GunlukSatiri(k.Zaman, k.Mesaj)));

        UrlText.Text = _kopruKipi ? _svc.Url : "";
        // Picks the status text key: embedded gives Kopru.Gomulu, bridge and running gives
        // Kopru.Calisiyor, and bridge and stopped gives Kopru.Durdu.
        StatusText.Text = Loc.Get(!_kopruKipi ? "Kopru.Gomulu"
            : _svc.Running ? "Kopru.Calisiyor" : "Kopru.Durdu");
        // Only a stopped bridge shows the "hata" class; embedded mode always shows "ok".
        DurumSimge.Classes.Replace(new[] { _kopruKipi && !_svc.Running ? "hata" : "ok" });
        SurumText.Text = "HızlıSatış " + LisansYoneticisi.Surum;
        AyarlariYukle();
        OkcDurumGuncelle();

        // Handlers are attached after the first fill, and OnMonitorChanged is then called once by
        // hand so the client badge is correct before any event arrives.
        _svc.Okc.DurumDegisti += OnOkcDurumDegisti;
        _svc.Monitor.Activity += OnActivity;
        _svc.Monitor.Changed += OnMonitorChanged;
        OnMonitorChanged();

        _svc.Lisans.Degisti += OnLisansDegisti;
        LisansGuncelle();
        Saati();
        _clock = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        _clock.Tick += (_, _) => Saati();
        _clock.Start();
        // Detaches the handlers when the window closes, so the services do not keep calling into a
        // closed window.
        Closed += (_, _) => Birak();
    }

    private void Birak()
    {
        _clock.Stop();
        _svc.Okc.DurumDegisti -= OnOkcDurumDegisti;
        _svc.Monitor.Activity -= OnActivity;
        _svc.Monitor.Changed -= OnMonitorChanged;
        _svc.Lisans.Degisti -= OnLisansDegisti;
        _kisayollar?.Dispose();
        _kisayollar = null;
    }

    /// <summary>
    /// Called once in the constructor so the clock is not blank for the first second, then on every
    /// timer tick, using local time.
    /// </summary>
    private void Saati() => ClockText.Text = DateTime.Now.ToString("dd.MM.yyyy  HH:mm:ss");

    /// <summary>
    /// The timestamp is read inside the posted action, so it records when the UI thread runs it,
    /// not when the event fired.
    /// </summary>
    private void OnActivity(string satir) =>
        Dispatcher.UIThread.Post(() => _gunluk.Add(GunlukSatiri(DateTime.Now, satir)));

    private void OnMonitorChanged() => Dispatcher.UIThread.Post(() =>
    {
        // For example, 0 clients gives the Secondary badge kind and 3 clients gives Success.
        var n = _svc.Monitor.ClientCount;
        IstemciRozet.Text = Loc.Format("Kopru.Istemci", n);
        IstemciRozet.Kind = n > 0 ? BilesenSeti.Controls.BadgeKind.Success : BilesenSeti.Controls.BadgeKind.Secondary;
    });

    private void OnOkcDurumDegisti(OkcDurum durum) => Dispatcher.UIThread.Post(() =>
    {
        // Logs the new state, then refreshes the ÖKC display on the UI thread.
        _svc.Monitor.Log($"[Durum] {durum}");
        OkcDurumGuncelle();
    });

    // ---------- Komutlar ----------

    private void KomutlariKur()
    {
        // The ids given here are the keys used by the c["…"] lookups below, so renaming one means
        // renaming its lookups too; okc.bagla and okc.kes pass opposite connection conditions.
        _komutlar.AddRange(
        [
            // Lisans
            K("lisans.etkinlestir", "Lisans.Etkinlestir", LisansEtkinlestir, key: "key", dugme: true),
            K("lisans.kontrol", "Lisans.Kontrol", LisansKontrol, key: "refresh", gesture: "F5", dugme: true),
            K("lisans.onayla", "Lisans.Onayla", () => _svc.Lisans.Onayla(), () => _svc.Lisans.OnayBekliyor, key: "check"),

            // ÖKC temel
            K("okc.bagla", "Okc.Bagla", OkcBagla, () => !OkcBagli(), key: "connection", dugme: true),
            K("okc.kes", "Okc.Kes", OkcKes, OkcBagli, key: "close", dugme: true),
            K("okc.durum", "Okc.Durum", () => Calistir("Durum Sorgula", () =>
                Yetenek<IOkcHamDurum>("Durum sorgulama", d => d.HamDurumTazele())), OkcBagli, key: "info"),
            K("okc.kagit", "Okc.Kagit", () => Calistir("Kağıt Kontrol", () =>
                _svc.Okc.KagitVarMi() ? OkcResult.Basari() : OkcResult.Hata("Kağıt yok / cihaz bağlı değil")), OkcBagli, key: "file-lines"),
            K("okc.login", "Okc.Login", OkcLogin, OkcBagli, key: "Login", dugme: false),
            K("okc.logout", "Okc.Logout", () => Calistir("Logout", () =>
                Yetenek<IOkcKasiyerOturumu>("Logout", d => d.Logout())), OkcBagli, key: "Logout", dugme: false),
            K("okc.kilitle", "Okc.Kilitle", () => Calistir("Tuş Kilitle", () =>
                Yetenek<IOkcTusKilidi>("Tuş kilitleme", d => d.TuslariKilitle())), OkcBagli, key: "lock", dugme: false),
            K("okc.ac", "Okc.Ac", () => Calistir("Tuş Aç", () =>
                Yetenek<IOkcTusKilidi>("Tuş açma", d => d.TuslariAc())), OkcBagli, key: "unlock", dugme: false),

            // Satış
            K("satis.baslat", "Satis.Baslat", OkcSatisBaslat, OkcBagli, key: "run", dugme: false),
            K("satis.urunEkle", "Satis.UrunEkle", OkcUrunEkle, OkcBagli, key: "add", dugme: false),
            K("satis.sonKalemSil", "Satis.SonKalemSil", () => Calistir("Son Kalemi Sil", () =>
                Yetenek<IOkcKalemSilme>("Kalem silme", d => d.SonKalemiSil())), OkcBagli, key: "undo", dugme: false),
            K("satis.iptal", "Satis.Iptal", () => Calistir("Satış İptal", () => _svc.Okc.SatisIptal()), OkcBagli, key: "close", dugme: false),
            K("satis.nakit", "OkcSatis.Nakit", () => Sonlandir("Nakit", OdemeTipi.Nakit), OkcBagli, key: "Cash", dugme: false),
            K("satis.kart", "OkcSatis.Kart", () => Sonlandir("Kart", OdemeTipi.KrediKarti), OkcBagli, key: "CreditCardOutline", dugme: false),

            // Çevre birimi testleri
            K("cevre.terazi", "Cevre.Terazi", TestTerazi, key: "ScaleBalance", dugme: false),
            K("cevre.ekran", "Cevre.Ekran", TestEkran, key: "Monitor", dugme: true),
            K("cevre.cekmece", "Cevre.Cekmece", TestCekmece, key: "CashMultiple", dugme: true),

            // Ayarlar & görünüm
            K("ayar.kaydet", "Ayar.Kaydet", AyarKaydet, gesture: "Ctrl+S", key: "save", dugme: true),
            K("gunluk.temizle", "Gunluk.Temizle", GunlukTemizle, gesture: "Ctrl+L", key: "Broom", dugme: true),
        ]);

        // Built by hand as a toggle whose check mark starts from the config. It is registered even
        // outside bridge mode, where KoyuGorunumDegistir returns at once.
        var koyu = new TbCommand("gorunum.koyu", "Cmd.Gorunum.Koyu", _ => KoyuGorunumDegistir())
        {
            IconKey = "theme-dark", IsToggle = true, Gesture = KeyGesture.Parse("Ctrl+D"),
            IsChecked = _svc.Config.KoyuGorunum,
        };
        _komutlar.Add(koyu);
        var c = _komutlar;

        // Bölüm araç çubukları.
        OkcAraclari.Model =
        [
            new CommandToolBarItem(c["okc.durum"]),
            new CommandToolBarItem(c["okc.kagit"]),
            SeparatorToolBarItem.Instance,
            new CommandToolBarItem(c["okc.login"]),
            new CommandToolBarItem(c["okc.logout"]),
            SeparatorToolBarItem.Instance,
            new CommandToolBarItem(c["okc.kilitle"]),
            new CommandToolBarItem(c["okc.ac"]),
        ];
        SatisAraclari.Model =
        [
            new CommandToolBarItem(c["satis.baslat"]),
            new CommandToolBarItem(c["satis.urunEkle"]),
            new CommandToolBarItem(c["satis.sonKalemSil"]),
            new CommandToolBarItem(c["satis.iptal"]),
            SeparatorToolBarItem.Instance,
            new CommandToolBarItem(c["satis.nakit"]),
            new CommandToolBarItem(c["satis.kart"]),
        ];

        // Kritik eylemler — doğrudan dokunuş için vurgulu.
        Vurgula(OkcAraclari, "okc.login", "accent");
        // These calls come after the Model assignments because Vurgula only finds buttons already
        // present in the toolbar's Items.
        Vurgula(OkcAraclari, "okc.logout", "danger");
        Vurgula(SatisAraclari, "satis.baslat", "accent");
        Vurgula(SatisAraclari, "satis.nakit", "accent");
        Vurgula(SatisAraclari, "satis.kart", "accent");
        Vurgula(SatisAraclari, "satis.iptal", "danger");

        EtkinlestirDugme.Command = c["lisans.etkinlestir"];
        KontrolDugme.Command = c["lisans.kontrol"];
        BaglaDugme.Command = c["okc.bagla"];
        KesDugme.Command = c["okc.kes"];
        TbToolBarItem.Apply(TeraziDugme, c["cevre.terazi"]);
        TbToolBarItem.Apply(EkranDugme, c["cevre.ekran"]);
        TbToolBarItem.Apply(CekmeceDugme, c["cevre.cekmece"]);
        TbToolBarItem.Apply(KaydetDugme, c["ayar.kaydet"]);

        // Köprü kipinde menüye koyu görünüm anahtarı da eklenir.
        MenuDugmesi.Flyout = _kopruKipi
            ? TbMenuBuilder.CreateFlyout(
            [
                c["ayar.kaydet"], c["lisans.kontrol"], null,
                c["gunluk.temizle"], null, koyu,
            ])
            : TbMenuBuilder.CreateFlyout(
            [
                c["ayar.kaydet"], c["lisans.kontrol"], null,
                c["gunluk.temizle"],
            ]);

        // Installed last, so the registry already holds every command, including the dark toggle;
        // the handle is kept for Birak.
        _kisayollar = TbKeyBindingInstaller.Install(this, _komutlar);
    }

    private static void Vurgula(TbCommandToolBar cubuk, string komutId, string sinif)
    {
        // Matches on TbCommand.Id; buttons bound to other command types are skipped, and an id
        // with no match changes nothing.
        foreach (var dugme in cubuk.Items.OfType<Button>())
            if (dugme.Command is TbCommand komut && komut.Id == komutId)
                dugme.Classes.Add(sinif);
    }

    private void KoyuGorunumDegistir()
    {
        // Outside bridge mode the toggle changes neither the theme, the check mark nor the config.
        if (!_kopruKipi) return;
        var config = _svc.Config;
        // For example, false becomes true: the theme turns Dark, the command is marked checked and
        // the config is saved.
        config.KoyuGorunum = !config.KoyuGorunum;
        Application.Current!.RequestedThemeVariant = config.KoyuGorunum
            ? global::Avalonia.Styling.ThemeVariant.Dark : global::Avalonia.Styling.ThemeVariant.Light;
        _komutlar["gorunum.koyu"].IsChecked = config.KoyuGorunum;
        TerciheKaydet();
    }

    /// <summary>
    /// Pencerenin durum tercihlerini (koyu görünüm, panel düzeni) depoya yazar;
    /// hata olursa kaydedip günlüğe düşer.
    /// </summary>
    private void TerciheKaydet()
    {
        // Called after both the theme toggle and every layout change; a failure is recorded and
        // logged but does not undo the in-memory change.
        try { _svc.Config.Kaydet(_svc.Store); }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex);
            _svc.Monitor.Log($"Pencere tercihi kaydedilemedi: {ex.Message}");
        }
    }

    // ---------- Panel yerleşimi ----------

    private void GunlukPaneliniKur()
    {
        // The panel cannot be closed, and its content is the same log view that events write to.
        Yerlesim.Panels.Add(new TbDockPanelItem("gunluk")
        {
            Title = Loc.Get("Panel.Gunluk"),
            IconKey = "file-lines",
            Region = DockRegion.Bottom,
            CanClose = false,
            Content = _gunluk,
        });
        // The handler is attached after loading, so changes made while applying the stored state
        // do not reach it.
        YerlesimiYukle();
        Yerlesim.LayoutChanged += (_, _) => YerlesimiKaydet();
    }

    private void YerlesimiYukle()
    {
        var json = _svc.Config.YerlesimDurumu;
        // A missing or blank value leaves the default layout in place.
        if (string.IsNullOrWhiteSpace(json)) return;
        try
        {
            // Malformed JSON is ignored by the catch, and the text "null" deserialises to null and
            // is skipped by the pattern.
            if (JsonSerializer.Deserialize<DockLayoutState>(json) is { } state)
                Yerlesim.ApplyState(state);
        }
        catch (JsonException) { }
    }

    private void YerlesimiKaydet()
    {
        // Every layout change serialises the whole state and saves the full config.
        _svc.Config.YerlesimDurumu = JsonSerializer.Serialize(Yerlesim.GetState());
        TerciheKaydet();
    }

    /// <summary>
    /// Clears only this view; nothing here touches the monitor's history, which the constructor
    /// reads again when a new window opens.
    /// </summary>
    private void GunlukTemizle() => _gunluk.Clear();
}
