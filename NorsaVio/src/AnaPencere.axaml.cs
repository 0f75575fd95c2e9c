/*
 * Builds the till's main window around the sales view, top bar and drawer. It connects bar events
 * to sales-view actions and registers every shortcut and menu command in one TbCommandRegistry.
 * Drawer items then look those commands up by string id, so commands must be registered before the
 * drawer is built. Session, sync and catalogue events from the Kabuk are posted to the UI thread
 * before they touch controls, and they are unsubscribed when the window closes. Closing, logging
 * out and installing an update are all blocked while any basket holds items. Server approval
 * requests share one dialog per purpose, and theme choices are saved to the till settings and
 * reapplied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalvoTro.Sozlesme.V1;
using NorsaVio.Ayarlar;
using NorsaVio.Cihaz;
using NorsaVio.AnaEkran;
using NorsaVio.ArkaOfis;
using NorsaVio.Satis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Localization;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Aktarim;
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Guncelleme;
using NorsaVio.Uygulama.Senkron;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;
using NorsaVio.Uygulama.Tema;

namespace NorsaVio
{
    /// <summary>Ana pencere — kasa ekranı: üst bant, satış görünümü ve çekmece;
    /// kullanıcı, mod, sunucu, güncelleme ve senkron durumu burada gösterilir.</summary>
    public partial class AnaPencere : Window
    {
        /// <summary>
        /// Null when the window is built with the parameterless constructor. Then the XAML sales
        /// view stays in place and the session wiring in the constructor is skipped.
        /// </summary>
        private readonly Kabuk? _kabuk;
        /// <summary>
        /// Current session context. It starts as the Kabuk's context or OturumBaglami.Bos and is
        /// replaced by BaglamGoster; it feeds the mode label and the parameter check in the status
        /// line.
        /// </summary>
        private OturumBaglami _baglam;
        /// <summary>
        /// Last sync status received. It is null until the first DurumGoster call, and while it is
        /// null the status line shows neither a sync error nor a last-sync time.
        /// </summary>
        private KasaDurumu? _durum;
        /// <summary>
        /// Handle returned by TbKeyBindingInstaller.Install; disposing it in the Closed handler
        /// removes the keyboard bindings.
        /// </summary>
        private IDisposable? _kisayollar;
        /// <summary>
        /// Set once the user has confirmed closing; after that, OnClosing lets every close through
        /// without asking again.
        /// </summary>
        private bool _kapanisOnaylandi;
        /// <summary>
        /// Update checker. It is null when no info address can be built from the brand's domain,
        /// and in that case the startup check is never hooked.
        /// </summary>
        private readonly ProgramGuncelleme? _guncelleme;
        /// <summary>
        /// Most recent update check result. It is handed to the About dialog and replaced by
        /// whatever check that dialog ran.
        /// </summary>
        private GuncellemeDenetimi? _sonDenetim;
        /// <summary>
        /// Single registry for all commands. Shortcuts, drawer items and the drawer's fixed buttons
        /// all resolve commands from it by string id.
        /// </summary>
        private readonly TbCommandRegistry _komutlar = new();
        /// <summary>
        /// Brand identity read once at construction. It supplies the long and short names for the
        /// bar, drawer and status line, and the domain used for the update address.
        /// </summary>
        private readonly MarkaKimligi _marka = MarkaKimligi.Oku();

        // Aynı amaç için eşzamanlı gelen onay istekleri aynı Task'i bekler;
        // tek pencere açılır.
        private readonly Dictionary<string, Task<bool>> _bekleyenOnaylar = new(StringComparer.Ordinal);

        /// <summary>Ana pencerenin komut kayıt defteri. Kısayollar ve çekmece ögeleri bu
        /// kayda bağlanır.</summary>
        internal TbCommandRegistry Komutlar => _komutlar;

        /// <summary>
        /// Builds a window without a Kabuk, so the constructor below starts with an empty context
        /// and skips all session-bound wiring.
        /// </summary>
        public AnaPencere() : this(null) { }

        /// <summary>
        /// Order matters here. InitializeComponent must run before any named control is used, and
        /// the sales view must be swapped before handlers capture Satis. KomutlariKur must also run
        /// before CekmeceyiKur, because drawer items look their commands up in the registry.
        /// </summary>
        public AnaPencere(Kabuk? kabuk)
        {
            _kabuk = kabuk;
            _baglam = kabuk?.Baglam ?? OturumBaglami.Bos;
            InitializeComponent();
            // Oturum varsa satış görünümü kabukla kurulan örnekle değiştirilir;
            // yoksa XAML'daki boş görünüm kalır.
            if (kabuk != null)
            {
                // The new sales view takes the placeholder's exact child index in its Panel, so
                // the toast host declared after it still draws on top. Reassigning Satis makes
                // every later use of the field reach the live view.
                var satis = new SatisGorunumu(kabuk);
                var satisYuvasi = (Panel)Satis.Parent!;
                var satisAlt = satisYuvasi.Children.IndexOf(Satis);
                satisYuvasi.Children[satisAlt] = satis;
                Satis = satis;
            }
            Bant.Marka = _marka.UzunAd;
            Bant.Surum = "v" + KuruluSurum.ToString(3);
            Cekmece.Marka = _marka.Ad;

            // Güncelleme denetimi programın içindedir; adres marka alan adından kurulur.
            _guncelleme = ProgramGuncelleme.BilgiAdresiniKur(_marka.AlanAdi) is { } bilgiAdresi
                ? new ProgramGuncelleme(bilgiAdresi, KuruluSurum)
                : null;
            // The startup update check is hooked only when there is a session, an update checker
            // and the static switch is on.
            if (kabuk is not null && _guncelleme is not null && AcilistaGuncellemeDenetle)
            {
                // The returned task is discarded; AcilisDenetimiAsync catches and logs its own
                // exceptions.
                Opened += (_, _) => _ = AcilisDenetimiAsync();
            }

            // The calls below fill the bar and the drawer from the Kabuk's state as it is at
            // construction time.
            BantiBagla();
            KullaniciGoster();
            // The bar starts as offline, with the sync queue count, or 0 when there is no Kabuk or
            // sync. DurumGoster overwrites this below when sync exists.
            BaglantiDurumu(false, kabuk?.Senkron?.Durum.Kuyrukta ?? 0);
            // Commands are registered before the drawer is built, because CekmeceyiKur resolves
            // every drawer item through the registry indexer.
            KomutlariKur();
            CekmeceyiKur();
            BaglamGoster(_baglam);
            if (kabuk != null)
            {
                var s = kabuk.Senkron;
                if (s != null)
                {
                    // The handler is subscribed before the current status is shown, so a change
                    // arriving between the two steps still triggers a posted update.
                    s.DurumDegisti += OnDurum;
                    DurumGoster(s.Durum);
                }
                // OnBaglam posts BaglamGoster to the UI thread; it is detached again in the Closed
                // handler.
                kabuk.BaglamDegisti += OnBaglam;
                // Pencere öne gelince izleyiciye sorulur.
                Activated += (_, _) => kabuk.Izleyici?.SorAsync();
                // Katalog yenilenince açık sekmeler de tazelenir.
                kabuk.KatalogYenilendi += KatalogYenilendi;
                // Sunucu onay kodu isteyince bu pencere onay penceresini açar.
                kabuk.OnayKancasi = OnayIsteAsync;
            }

            // Focus goes back to the barcode input on open, on every activation and when the
            // drawer closes. Only the open and drawer-close cases force it.
            Opened += (_, _) => Satis.BarkodaDon(zorla: true);
            Activated += (_, _) => Satis.BarkodaDon();
            Cekmece.Kapandi += () => Satis.BarkodaDon(zorla: true);

            // Tunnel routing lets the window see Escape before any focused child does. An open
            // drawer therefore closes first, and the key is marked handled so it goes no further.
            AddHandler(KeyDownEvent, (_, e) =>
            {
                if (e.Key == Key.Escape && Cekmece.Acik)
                {
                    Cekmece.Kapat();
                    e.Handled = true;
                }
            }, RoutingStrategies.Tunnel);

            // Teardown mirrors the constructor: the customer display closes, shortcuts are removed
            // and each Kabuk event handler added above is detached.
            Closed += (_, _) =>
            {
                // Ana pencere kapanınca müşteri ekranı da kapatılır.
                MusteriEkrani?.Close();
                _kisayollar?.Dispose();
                if (kabuk != null)
                {
                    var s = kabuk.Senkron;
                    if (s != null) s.DurumDegisti -= OnDurum;
                    kabuk.BaglamDegisti -= OnBaglam;
                    kabuk.KatalogYenilendi -= KatalogYenilendi;
                }
            };
        }

        /// <summary>
        /// Handler for Kabuk.KatalogYenilendi. It is removed in the Closed handler, so catalogue
        /// refreshes stop reaching the sales view once the window is gone.
        /// </summary>
        private void KatalogYenilendi()
        {
            // Olay arka iş parçacığından gelebilir; yenileme UI iş parçacığına gönderilir.
            Dispatcher.UIThread.Post(Satis.Yenile);
        }

        /// <summary>Açık müşteri ekranı penceresi; yeniden açılmak istenince aynısı öne gelir.</summary>
        internal MusteriEkraniPenceresi? MusteriEkrani { get; private set; }

        /// <summary>Sepet kümesini müşteri ekranına yayınlar ve pencereyi açar; satış
        /// tamamlanınca teşekkür mesajı aynı yayından gider.</summary>
        internal void MusteriEkraniniAc()
        {
            // Only one customer display exists at a time; a second request brings the open one
            // forward instead of building another.
            if (MusteriEkrani is { } acik)
            {
                acik.Activate();
                return;
            }
            // The broadcast reads the same basket set as the sales view. A named local handler is
            // used so that exactly this delegate can be removed when the display closes.
            var yayin = new MusteriEkraniYayini(Satis.Kume);
            void Satis_SatisTamamlandi(SatisTamamlamaSonucu _)
            {
                yayin.SatisTamamlandi(Loc.Get("MusteriEkrani.Tesekkur"));
            }
            Satis.SatisTamamlandi += Satis_SatisTamamlandi;
            var pencere = new MusteriEkraniPenceresi(yayin);
            // Closing the display undoes everything done here: it unsubscribes, disposes the
            // broadcast and clears the property, so the next request builds a fresh display.
            pencere.Closed += (_, _) =>
            {
                Satis.SatisTamamlandi -= Satis_SatisTamamlandi;
                yayin.Dispose();
                MusteriEkrani = null;
            };
            MusteriEkrani = pencere;
            pencere.Show();
        }

        /// <summary>Dolu sepet yoksa çıkış istendiğinde tetiklenir.</summary>
        public event Action? CikisIstendi;

        /// <summary>
        /// Optional replacements for the close question (title, question) and the basket warning
        /// (message). When either is null, a TbMessageBox owned by this window is used instead.
        /// </summary>
        internal Func<string, string, Task<bool>>? KapanisSorusu { get; set; }
        internal Func<string, Task>? KapanisUyarisi { get; set; }

        /// <summary>Doluluk = sepette satır var.</summary>
        internal IReadOnlyList<SatisSepeti> DoluSepetler =>
            Satis.Kume.Sepetler.Where(s => !s.Bos).ToList();

        /// <summary>
        /// Only user-initiated closes are intercepted. The close is cancelled at once, because
        /// OnClosing cannot await, and the question then runs asynchronously; if the user confirms,
        /// KapatmayiSorAsync closes the window again.
        /// </summary>
        protected override void OnClosing(WindowClosingEventArgs e)
        {
            // The base call runs first, so a close already cancelled by another handler is left
            // alone by the e.Cancel check.
            base.OnClosing(e);
            // Programatik ve işletim sistemi kapatmaları soru sorulmadan geçer.
            if (e.Cancel || _kapanisOnaylandi || e.IsProgrammatic
                || e.CloseReason == WindowCloseReason.OSShutdown)
            {
                return;
            }
            e.Cancel = true;
            _ = KapatmayiSorAsync();
        }

        /// <summary>Dolu-sepet uyarısı + kapanış sorusu; onaylanırsa pencere kapanır.</summary>
        internal async Task KapatmayiSorAsync()
        {
            // A non-empty basket stops the close outright: the user sees the warning and is never
            // asked the question.
            if (await DoluSepetUyarisiAsync())
            {
                return;
            }
            if (!await (KapanisSorusu ?? ((b, m) => TbMessageBox.ConfirmAsync(this, b, m)))(
                    Loc.Get("Kapanis.Baslik"), Loc.Get("Kapanis.Soru")))
            {
                return;
            }
            // The flag is set before Close, so the second pass through OnClosing returns without
            // cancelling.
            _kapanisOnaylandi = true;
            Close();
        }

        /// <summary>Çıkışta dolu sepet varsa uyarır ve çıkmaz.</summary>
        internal async Task CikisAsync()
        {
            // Logging out follows the same basket rule, but it raises CikisIstendi instead of
            // closing. If nobody subscribes, nothing further happens.
            if (await DoluSepetUyarisiAsync())
            {
                return;
            }
            CikisIstendi?.Invoke();
        }

        /// <summary>
        /// Returns true when it blocked the action. For example, with baskets A (empty), B (2
        /// lines) and C (1 line), B's tab is selected, the message lists "B, C", and true is
        /// returned once the warning is dismissed.
        /// </summary>
        private async Task<bool> DoluSepetUyarisiAsync()
        {
            var dolular = DoluSepetler;
            if (dolular.Count == 0)
            {
                return false;
            }
            // İlk dolu sepetin sekmesi seçilir.
            var ilkIndeks = dolular[0];
            // The position is looked up in the full basket list, because dolular holds only the
            // non-empty ones. Sec is skipped when the basket is not found (-1) or its tab is
            // already active.
            var sira = Satis.Kume.Sepetler.ToList().IndexOf(ilkIndeks);
            if (sira >= 0 && sira != Satis.Kume.EtkinSira)
            {
                Satis.Kume.Sec(sira);
            }
            var adlar = string.Join(", ", dolular.Select(s => s.Baslik));
            var mesaj = Loc.Format("Kapanis.SepetDolu", adlar);
            await (KapanisUyarisi ?? (m => TbMessageBox.ShowAsync(this, m, MessageSeverity.Warning, Loc.Get("Kapanis.Baslik"))))(mesaj);
            return true;
        }

        /// <summary>
        /// Both events may be raised off the UI thread, so these handlers post the update rather
        /// than touching controls directly.
        /// </summary>
        private void OnDurum(KasaDurumu d) => Dispatcher.UIThread.Post(() => DurumGoster(d));
        private void OnBaglam(OturumBaglami b) => Dispatcher.UIThread.Post(() => BaglamGoster(b));

        /// <summary>
        /// The tab strip is redrawn whenever the sales view reports a tab change, and once here for
        /// the tabs that already exist.
        /// </summary>
        private void BantiBagla()
        {
            // Commands are re-evaluated and the drawer refreshed before it opens, so enabled and
            // visible items match the current role and connection.
            Bant.HamburgerTiklandi += () =>
            {
                _komutlar.InvalidateAll();
                Cekmece.Tazele();
                Cekmece.Ac();
            };
            Bant.AskidanCagirTiklandi += () => Satis.AskidanCagirAc();
            Bant.MarkaTiklandi += Hakkinda;
            Bant.YeniSepetTiklandi += Satis.YeniSepet;
            Bant.IadeTiklandi += Satis.IadeSepetiAc;
            Bant.SekmeSecildi += Satis.SekmeSec;
            Bant.SekmeKapatildi += Satis.SekmeKapat;
            Satis.SekmelerDegisti += () => Bant.SekmeleriGoster(Satis.Sekmeler());
            Bant.SekmeleriGoster(Satis.Sekmeler());
        }

        /// <summary>
        /// Every connection update goes through this method. It is public, so callers outside the
        /// window can set the bar as well.
        /// </summary>
        public void BaglantiDurumu(bool cevrimici, int kuyrukta) => Bant.DurumGoster(cevrimici, kuyrukta);

        /// <summary>
        /// The status must be stored before SurumSatiriniYaz runs, because that method reads
        /// _durum.
        /// </summary>
        private void DurumGoster(KasaDurumu d)
        {
            _durum = d;
            BaglantiDurumu(d.Cevrimici, d.Kuyrukta);
            SurumSatiriniYaz();
            // Bağlantı durumu komutların etkinliğini değiştirir.
            _komutlar.InvalidateAll();
        }

        /// <summary>Çekmecedeki sürüm/durum satırı: mod etiketi, senkron hatası ya da son
        /// senkron saati.</summary>
        private void SurumSatiriniYaz()
        {
            // Parts are joined with " · " in this order: the mode label, the OKCSIZ_SATIS flag
            // when that parameter is on, the offline-session flag, and then either the sync error
            // or the last sync time. A sync error always takes the place of the last sync time.
            var parcalar = new List<string> { Loc.Format("Durum.Mod", _baglam.ProgramEtiketi) };
            if (_baglam.ParametreAcik("OKCSIZ_SATIS"))
            {
                parcalar.Add(Loc.Get("Durum.OkcsizSatis"));
            }
            if (_kabuk?.CevrimdisiOturum == true)
            {
                parcalar.Add(Loc.Get("Durum.CevrimdisiOturum"));
            }
            if (_durum is { } durum)
            {
                if (durum.SonHata != null)
                {
                    parcalar.Add(Loc.Format("Durum.SenkronHatasi", durum.SonHata));
                }
                else if (durum.SonSenkron is { } sonSenkron)
                {
                    // The time is converted to local time and formatted as HH:mm with the
                    // invariant culture, e.g. 09:05 UTC on a UTC+3 machine shows 12:05.
                    parcalar.Add(Loc.Format("Durum.SonSenkron", sonSenkron.ToLocalTime().ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture)));
                }
            }
            // Falls back to "?" when the assembly has no version, whereas KuruluSurum falls back
            // to 0.0.0.
            var surum = typeof(AnaPencere).Assembly.GetName().Version?.ToString(3) ?? "?";
            Cekmece.SurumGoster(_marka.UzunAd + " · v" + surum, SunucuMetni(), string.Join(" · ", parcalar));
        }

        /// <summary>Oturum bağlamı değişince durum satırı ve çekmece yenilenir.</summary>
        internal void BaglamGoster(OturumBaglami b)
        {
            // The context must be stored before the status line is written, because
            // SurumSatiriniYaz reads _baglam.
            _baglam = b;
            SurumSatiriniYaz();
            // Kullanıcı değişince yetkili ögelerin görünürlüğü yenilenir.
            Cekmece.Tazele();
        }

        /// <summary>
        /// Runs at construction and again after a profile is saved, reading the Kabuk's current
        /// user each time.
        /// </summary>
        private void KullaniciGoster()
        {
            // Giriş yoksa 'Giriş Yok', varsa kullanıcı adı ya da tam ad.
            var kullanici = _kabuk?.Kullanici;
            var ad = kullanici == null
                ? Loc.Get("Durum.GirisYok")
                : kullanici.HasUsername && kullanici.Username.Length > 0
                    ? kullanici.Username
                    : kullanici.FullName;
            // The role label uses the Yonetici key only for RoleType 1. Any other value, and the
            // case with no user, shows the Kasiyer label.
            var rol = Loc.Get(kullanici?.RoleType == 1 ? "Cekmece.Yonetici" : "Cekmece.Kasiyer");
            Cekmece.KullaniciGoster(ad, rol);
        }

        /// <summary>
        /// Returns the firm code and server address joined by " @ ". Without a Kabuk, or when no
        /// server is configured, it returns the no-server text.
        /// </summary>
        private string SunucuMetni()
        {
            var ayar = _kabuk?.Ayar;
            if (ayar is null || !ayar.SunucuAyarliMi)
            {
                return Loc.Get("Durum.SunucuYok");
            }
            return ayar.FirmaKodu + " @ " + ayar.SunucuAdresi;
        }

        /// <summary>Komutların etkinlik kuralları: yönetici rolü ve sunucu işlemlerinin varlığı.</summary>
        private bool Yonetici => _kabuk?.Kullanici?.RoleType == 1;
        /// <summary>
        /// The Yonetici check above and this one are read on each CanExecute call. The commands'
        /// enabled state therefore follows them only after InvalidateAll, which DurumGoster and the
        /// hamburger handler call.
        /// </summary>
        private bool Cevrimici => _kabuk?.Islemler is not null;

        /// <summary>Ortak komutlar + işlem, rapor ve ayar grupları.</summary>
        private void KomutlariKur()
        {
            // The toggle's checked state starts from the saved theme; GorunumUygula keeps it in
            // step when the theme is changed elsewhere.
            var koyu = new TbCommand("gorunum.koyu", "Cmd.Gorunum.Koyu", _ => KoyuGorunumDegistir())
            {
                IconKey = "WeatherNight",
                IsToggle = true,
                Gesture = KeyGesture.Parse("Ctrl+D"),
                IsChecked = _kabuk?.Ayar.Gorunum == "karanlik",
            };
            // The sales view's own commands are added first, then the shared ones, all into the
            // same registry that later lookups use.
            _komutlar.AddRange(Satis.Komutlar);
            _komutlar.AddRange([
                new TbCommand("senkron.simdi", "Cmd.Senkron.Simdi", _ => _kabuk?.SimdiEsitleAsync() ?? Task.CompletedTask,
                    _ => _kabuk?.Senkron is not null) { IconKey = "Refresh", Gesture = KeyGesture.Parse("Ctrl+R") },
                koyu,
                new TbCommand("gorunum.musteriEkrani", "Cmd.MusteriEkrani", _ => MusteriEkraniniAc())
                    { IconKey = "Monitor" },
                new TbCommand("hesap.profil", "Cmd.Profil", _ => ProfilAsync(), _ => _kabuk != null)
                    { IconKey = "AccountOutline" },
                new TbCommand("hesap.sifre", "Cmd.SifreDegistir", _ => SifreDegistirAsync(), _ => _kabuk != null)
                    { IconKey = "LockOutline" },
                new TbCommand("hesap.hakkinda", "Cmd.Hakkinda", _ => Hakkinda())
                    { IconKey = "InformationOutline" },
                new TbCommand("cikis", "Cmd.Cikis", _ => CikisAsync())
                    { IconKey = "Logout", Gesture = KeyGesture.Parse("Ctrl+Q") },
            ]);
            IslemleriKur();
            RaporlariKur();
            AyarlariKur();
            // Shortcuts are installed only after every group is registered, so gestures from all
            // groups, such as Ctrl+D, Ctrl+R and Ctrl+Q, are bound.
            _kisayollar = TbKeyBindingInstaller.Install(this, _komutlar);
        }

        /// <summary>Günlük işlem komutları.</summary>
        private void IslemleriKur()
        {
            // Server-backed dialogs are enabled only when Cevrimici is true, and the user list
            // also needs Yonetici. VardiyaAsync already takes the command parameter, so it is
            // passed directly.
            _komutlar.AddRange([
                new TbCommand("islem.urunler", "Cmd.Islem.Urunler", _ => Ac(new UrunlerDialog(_kabuk!)))
                    { IconKey = "PackageVariantClosed" },
                new TbCommand("islem.musteriler", "Cmd.Islem.Musteriler", _ => Ac(MusterilerAc()))
                    { IconKey = "AccountMultipleOutline" },
                new TbCommand("islem.kasalar", "Cmd.Islem.Kasalar", _ => Ac(new HesaplarDialog(_kabuk!, 1)))
                    { IconKey = "WalletOutline" },
                new TbCommand("islem.bankalar", "Cmd.Islem.Bankalar", _ => Ac(new HesaplarDialog(_kabuk!, 2)))
                    { IconKey = "Bank" },
                new TbCommand("islem.posEvraki", "Cmd.Islem.PosEvraki", _ => Ac(new PosEvrakiDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "ReceiptTextOutline" },
                new TbCommand("islem.kategoriler", "Cmd.Islem.Kategoriler", _ => Ac(new KategorilerDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "FileTreeOutline" },
                new TbCommand("islem.fiyatListeleri", "Cmd.Islem.FiyatListeleri", _ => Ac(new FiyatListeleriDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "SaleOutline" },
                new TbCommand("islem.etiketListesi", "Cmd.Islem.EtiketListesi", _ => Ac(new EtiketListesiDialog(_kabuk!)))
                    { IconKey = "TagMultipleOutline" },
                new TbCommand("islem.sayim", "Cmd.Islem.Sayim", _ => Ac(new SayimDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "ClipboardCheckOutline" },
                new TbCommand("islem.stokGirisCikis", "Cmd.Islem.StokGirisCikis", _ => Ac(new StokGirisCikisDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "SwapVertical" },
                new TbCommand("islem.vardiya", "Cmd.Islem.Vardiya", VardiyaAsync, _ => Cevrimici)
                    { IconKey = "Calculator" },
                new TbCommand("islem.kullanicilar", "Cmd.Islem.Kullanicilar", _ => Ac(new KullanicilarDialog(_kabuk!)), _ => Yonetici && Cevrimici)
                    { IconKey = "AccountMultipleOutline" },
            ]);
        }

        /// <summary>Rapor komutları.</summary>
        private void RaporlariKur()
        {
            // Every report needs Cevrimici; the last five also need Yonetici.
            _komutlar.AddRange([
                new TbCommand("rapor.gunlukKasa", "Cmd.Rapor.GunlukKasa", _ => Ac(new GunlukKasaRaporuDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "ChartBar" },
                new TbCommand("rapor.vardiyaKasa", "Cmd.Rapor.VardiyaKasaRaporu", _ => Ac(new VardiyaKasaRaporuDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "ChartBar" },
                new TbCommand("rapor.kasaArsivi", "Cmd.Rapor.KasaRaporuArsivi", _ => Ac(new KasaRaporuArsiviDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "ChartBar" },
                new TbCommand("rapor.urunHareket", "Cmd.Rapor.UrunHareket", _ => Ac(new UrunHareketRaporuDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "PackageVariantClosed" },
                new TbCommand("rapor.urunHareketGenel", "Cmd.Rapor.UrunHareketGenel", _ => Ac(new UrunHareketGenelRaporuDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "PackageVariantClosed" },
                new TbCommand("rapor.vardiyaGecmisi", "Cmd.Rapor.VardiyaGecmisi", _ => Ac(new VardiyaGecmisiDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "ClockOutline" },
                new TbCommand("rapor.sayimlar", "Cmd.Rapor.Sayimlar", _ => Ac(new SayimlarDialog(_kabuk!)), _ => Yonetici && Cevrimici)
                    { IconKey = "ClipboardCheckOutline" },
                new TbCommand("rapor.silinenler", "Cmd.Rapor.Silinenler", _ => Ac(new SilinenlerDialog(_kabuk!)), _ => Yonetici && Cevrimici)
                    { IconKey = "ShieldAlertOutline" },
                new TbCommand("rapor.denetimKayitlari", "Cmd.Rapor.DenetimKayitlari", _ => Ac(new DenetimKayitlariDialog(_kabuk!)), _ => Yonetici && Cevrimici)
                    { IconKey = "History" },
                new TbCommand("rapor.karZarar", "Cmd.Rapor.KarZarar", _ => Ac(new KarZararDialog(_kabuk!)), _ => Yonetici && Cevrimici)
                    { IconKey = "TrendingUp" },
                new TbCommand("rapor.stokDegerleme", "Cmd.Rapor.StokDegerleme", _ => Ac(new StokDegerlemeDialog(_kabuk!)), _ => Yonetici && Cevrimici)
                    { IconKey = "PackageVariant" },
            ]);
        }

        /// <summary>Ayar komutları.</summary>
        private void AyarlariKur()
        {
            // Local and design commands have no CanExecute rule. Most store and device settings
            // require Yonetici, the currency and kdvDepartmanlari windows require Cevrimici, and
            // the device window requires a Kabuk.
            _komutlar.AddRange([
                new TbCommand("ayar.yerel", "Cmd.Ayar.Yerel", _ => Ac(new YerelAyarlarDialog(_kabuk!)))
                    { IconKey = "CogOutline" },
                new TbCommand("ayar.cihaz", "Cmd.Ayar.Cihaz", _ => CihazAyarlariniAc(), _ => _kabuk != null)
                    { IconKey = "Chip" },
                // Yönetici grubu.
                new TbCommand("ayar.temel", "Cmd.Ayar.Temel", _ => Ac(new TemelAyarlarDialog(_kabuk!)), _ => Yonetici)
                    { IconKey = "CogOutline" },
                new TbCommand("ayar.magaza", "Cmd.Ayar.Magaza", _ => Ac(new MagazaAyarlariDialog(_kabuk!)), _ => Yonetici)
                    { IconKey = "StorefrontOutline" },
                new TbCommand("ayar.barkodKarakterleri", "Cmd.Ayar.BarkodKarakterleri", _ => Ac(new BarkodKarakterleriDialog(_kabuk!)), _ => Yonetici)
                    { IconKey = "Barcode" },
                new TbCommand("ayar.terazi", "Cmd.Ayar.Terazi", _ => Ac(new TeraziBarkoduDialog(_kabuk!)), _ => Yonetici)
                    { IconKey = "ScaleBalance" },
                new TbCommand("ayar.sayaclar", "Cmd.Ayar.Sayaclar", _ => Ac(new SayaclarDialog(_kabuk!)), _ => Yonetici)
                    { IconKey = "Grid" },
                // Döviz pencereleri kaydedilince başarı bildirimi gösterilir.
                new TbCommand("ayar.dovizBirimleri", "Cmd.Ayar.DovizBirimleri", _ => DovizAcAsync(new DovizBirimleriDialog(_kabuk!), "Doviz.BirimlerKaydedildi"), _ => Cevrimici)
                    { IconKey = "WalletOutline" },
                new TbCommand("ayar.dovizKurlari", "Cmd.Ayar.DovizKurlari", _ => DovizAcAsync(new DovizKurlariDialog(_kabuk!), "Doviz.KurlarKaydedildi"), _ => Cevrimici)
                    { IconKey = "WalletOutline" },
                new TbCommand("ayar.kdvDepartmanlari", "Cmd.Ayar.KdvDepartmanlari", _ => Ac(new KdvDepartmanlariDialog(_kabuk!)), _ => Cevrimici)
                    { IconKey = "Percent" },
                new TbCommand("ayar.onayKodu", "Cmd.Ayar.OnayKodu", _ => Ac(new OnayKoduDialog(_kabuk!)), _ => Yonetici)
                    { IconKey = "ShieldCheckOutline" },
                new TbCommand("ayar.hizliTus", "Cmd.Ayar.HizliTus", _ => HizliTusAyariAsync(), _ => Yonetici)
                    { IconKey = "ViewGridOutline" },
                // Dizaynlar: kasa fişi, iade fişi ve askı fişi tasarımları.
                new TbCommand("ayar.fisDizayn", "Cmd.Ayar.FisDizayn", _ => Ac(new FisTasarimDialog(_kabuk!, FisTuru.Satis)))
                    { IconKey = "ReceiptOutline" },
                new TbCommand("ayar.iadeFisiDizayn", "Cmd.Ayar.IadeFisiDizayn", _ => Ac(new FisTasarimDialog(_kabuk!, FisTuru.Iade)))
                    { IconKey = "ReceiptOutline" },
                new TbCommand("ayar.askiFisiDizayn", "Cmd.Ayar.AskiFisiDizayn", _ => Ac(new FisTasarimDialog(_kabuk!, FisTuru.Aski)))
                    { IconKey = "ReceiptOutline" },
                new TbCommand("ayar.evrakTasarimcisi", "Cmd.Ayar.EvrakTasarimcisi", _ => Ac(new EvrakTasarimcisiDialog(_kabuk!)))
                    { IconKey = "FileDocumentOutline" },
                // Ekstre Şablonları
                new TbCommand("ayar.ekstreSablonlari", "Cmd.Ayar.EkstreSablonlari", _ => Ac(new EkstreSablonlariDialog(_kabuk!)))
                    { IconKey = "ReceiptOutline" },
                // Etiket Dizaynı
                new TbCommand("ayar.etiketTasarimcisi", "Cmd.Ayar.EtiketTasarimcisi", _ => Ac(new EtiketTasarimcisiDialog(_kabuk!)))
                    { IconKey = "TagMultipleOutline" },
                new TbCommand("ayar.dosyadanAktar", "Cmd.Ayar.DosyadanAktar", _ => new DosyadanAktarSihirbazi(_kabuk!).ShowDialogAsync(this), _ => Yonetici)
                    { IconKey = "FileUploadOutline" },
                new TbCommand("ayar.urunResmi", "Cmd.Ayar.UrunResmi", _ => Ac(new UrunResmiGuncelleDialog(_kabuk!)), _ => Yonetici)
                    { IconKey = "PackageVariantClosed" },
                new TbCommand("ayar.ebelge", "Cmd.Ayar.EBelge", _ => Ac(new EBelgeAyarlariDialog(_kabuk!)), _ => Yonetici)
                    { IconKey = "FileCheckOutline" },
            ]);
        }

        /// <summary>Çekmecenin grup ve öge ağacı; ögeler kayıtlı komutlara bağlanır,
        /// dosyadan aktar alt ögeleri her hedef türü için ayrı komut taşır.</summary>
        private void CekmeceyiKur()
        {
            // Yon is a delegate rather than a value, so the current role is read whenever the
            // drawer evaluates an item's visibility.
            bool Yon() => Yonetici;
            // Import sub-items create their own commands instead of using the registry. Each gets
            // the id "aktar." plus the item id, the shared title key and the Yonetici rule. The
            // icon follows the type: Musteri gets AccountMultipleOutline, YeniUrun and
            // GuncelleUrun get PackageVariantClosed, and the other types get Barcode.
            CekmeceOgesi Aktar(string id, AktarimTuru tur) => new(
                id,
                Loc.Get("Cekmece.Oge." + id),
                tur is AktarimTuru.Musteri ? "AccountMultipleOutline"
                    : tur is AktarimTuru.YeniUrun or AktarimTuru.UrunGuncelleme ? "PackageVariantClosed"
                    : "Barcode",
                new TbCommand("aktar." + id, "Cmd.Ayar.DosyadanAktar", _ => AktarAc(tur), _ => Yonetici));
            // Every KomutOgesi call indexes the registry, so each referenced command id must already be
            // registered by KomutlariKur. Some items share a command, e.g. temelAyarlar and
            // firmaBilgileri both run ayar.temel.
            Cekmece.GruplariKur(
            [
                new CekmeceGrubu(
                    "islemler", Loc.Get("Cekmece.Grup.Islemler"), Loc.Get("Cekmece.Bolum.Yonetim"), "Calculator",
                    [
                        KomutOgesi("urunler", "islem.urunler", "PackageVariantClosed"),
                        KomutOgesi("kategoriler", "islem.kategoriler", "FileTreeOutline"),
                        KomutOgesi("fiyatListeleri", "islem.fiyatListeleri", "SaleOutline"),
                        KomutOgesi("etiketListesi", "islem.etiketListesi", "TagMultipleOutline"),
                        KomutOgesi("stokGirisCikis", "islem.stokGirisCikis", "SwapVertical"),
                        KomutOgesi("sayim", "islem.sayim", "ClipboardCheckOutline"),
                        KomutOgesi("musteriler", "islem.musteriler", "AccountMultipleOutline"),
                        KomutOgesi("kasalar", "islem.kasalar", "WalletOutline"),
                        KomutOgesi("bankalar", "islem.bankalar", "Bank"),
                        new("dosyadanAktar", Loc.Get("Cekmece.Oge.dosyadanAktar"), "FileUploadOutline", Gorunur: Yon, Cocuklar:
                        [
                            Aktar("aktarMusteri", AktarimTuru.Musteri),
                            Aktar("aktarUrun", AktarimTuru.YeniUrun),
                            Aktar("aktarUrunGuncelle", AktarimTuru.UrunGuncelleme),
                            Aktar("aktarUrunKodu", AktarimTuru.UrunKodu),
                            Aktar("aktarBarkod", AktarimTuru.Barkod),
                            Aktar("aktarUreticiKodu", AktarimTuru.UreticiKodu),
                            KomutOgesi("aktarUrunResmi", "ayar.urunResmi", "PackageVariantClosed")
                        ])
                    ]),
                new CekmeceGrubu(
                    "raporlar", Loc.Get("Cekmece.Grup.Raporlar"), Loc.Get("Cekmece.Bolum.Raporlar"), "ChartBar",
                    [
                        KomutOgesi("gunlukKasaRaporu", "rapor.gunlukKasa", "ChartBar"),
                        KomutOgesi("vardiyaKasaRaporu", "rapor.vardiyaKasa", "ChartBar"),
                        KomutOgesi("posEvraki", "islem.posEvraki", "ReceiptTextOutline"),
                        KomutOgesi("urunHareketRaporu", "rapor.urunHareket", "PackageVariantClosed"),
                        KomutOgesi("urunHareketGenelRaporu", "rapor.urunHareketGenel", "PackageVariantClosed"),
                        KomutOgesi("kasaRaporuArsivi", "rapor.kasaArsivi", "ChartBar"),
                        KomutOgesi("vardiyaGecmisi", "rapor.vardiyaGecmisi", "ClockOutline"),
                        KomutOgesi("sayimlar", "rapor.sayimlar", "ClipboardCheckOutline", gorunur: Yon),
                        KomutOgesi("silinenler", "rapor.silinenler", "ShieldAlertOutline", gorunur: Yon),
                        KomutOgesi("denetimKayitlari", "rapor.denetimKayitlari", "History", gorunur: Yon),
                        KomutOgesi("karZarar", "rapor.karZarar", "TrendingUp", gorunur: Yon),
                        KomutOgesi("stokDegerleme", "rapor.stokDegerleme", "PackageVariant", gorunur: Yon),
                    ]),
                new CekmeceGrubu(
                    "ayarlar", Loc.Get("Cekmece.Grup.Ayarlar"), Loc.Get("Cekmece.Bolum.Ayarlar"), "CogOutline",
                    [
                        KomutOgesi("musteriEkrani", "gorunum.musteriEkrani", "Monitor"),
                        KomutOgesi("hizliTusListesi", "ayar.hizliTus", "ViewGridOutline", gorunur: Yon),
                        new("dizaynlar", Loc.Get("Cekmece.Oge.dizaynlar"), "PrinterOutline", Cocuklar:
                        [
                            KomutOgesi("fisDizayn", "ayar.fisDizayn", "ReceiptOutline"),
                            KomutOgesi("iadeFisiDizayn", "ayar.iadeFisiDizayn", "ReceiptOutline"),
                            KomutOgesi("askiFisiDizayn", "ayar.askiFisiDizayn", "ReceiptOutline"),
                            KomutOgesi("etiketTasarimcisi", "ayar.etiketTasarimcisi", "TagMultipleOutline"),
                            KomutOgesi("evrakTasarimcisi", "ayar.evrakTasarimcisi", "FileDocumentOutline"),
                            KomutOgesi("ekstreSablonlari", "ayar.ekstreSablonlari", "ReceiptOutline"),
                        ]),
                        KomutOgesi("temelAyarlar", "ayar.temel", "CogOutline", gorunur: Yon),
                        KomutOgesi("magazaAyarlari", "ayar.magaza", "StorefrontOutline", gorunur: Yon),
                        KomutOgesi("kullanicilar", "islem.kullanicilar", "AccountMultipleOutline", gorunur: Yon),
                        KomutOgesi("onayKodu", "ayar.onayKodu", "ShieldCheckOutline", gorunur: Yon),
                        KomutOgesi("eBelge", "ayar.ebelge", "FileCheckOutline", gorunur: Yon),
                        KomutOgesi("firmaBilgileri", "ayar.temel", "StorefrontOutline", gorunur: Yon),
                        KomutOgesi("yerelAyarlar", "ayar.yerel", "CogOutline"),
                        KomutOgesi("kdvDepartmanlari", "ayar.kdvDepartmanlari", "Percent"),
                        KomutOgesi("dovizBirimleri", "ayar.dovizBirimleri", "WalletOutline"),
                        KomutOgesi("dovizKurlari", "ayar.dovizKurlari", "WalletOutline"),
                        KomutOgesi("kartSayaclari", "ayar.sayaclar", "Grid", gorunur: Yon),
                        KomutOgesi("evrakSayaclari", "ayar.sayaclar", "ReceiptOutline", gorunur: Yon),
                        KomutOgesi("teraziBarkodu", "ayar.terazi", "ScaleBalance", gorunur: Yon),
                        KomutOgesi("barkodKarakterleri", "ayar.barkodKarakterleri", "Barcode", gorunur: Yon),
                        new("yazarKasa", Loc.Get("Cekmece.Oge.yazarKasa"), "Chip", Cocuklar: [KomutOgesi("inpos", "ayar.cihaz", "Chip")])
                    ]),
            ]);
            // The drawer's fixed buttons are bound to commands from the same registry, so they
            // obey the same CanExecute rules.
            Cekmece.ProfilKomutu = _komutlar["hesap.profil"];
            Cekmece.SifreKomutu = _komutlar["hesap.sifre"];
            Cekmece.VardiyaKomutu = _komutlar["islem.vardiya"];
            Cekmece.HakkindaKomutu = _komutlar["hesap.hakkinda"];
            Cekmece.CikisKomutu = _komutlar["cikis"];
            // The theme picker starts from the saved or brand theme; a new choice is saved and
            // applied through GorunumUygula.
            Cekmece.Gorunum = GorunumOku();
            Cekmece.GorunumSecildi += GorunumUygula;
            // Clicking the version line starts a sync now, but only when the command's CanExecute
            // allows it, which needs a sync service.
            Cekmece.SurumTiklandi += () =>
            {
                var e = _komutlar["senkron.simdi"];
                if (e.CanExecute(null)) e.Execute(null);
            };
        }

        /// <summary>Kayıtlı bir komuta bağlı çekmece ögesi kurar.</summary>
        private CekmeceOgesi KomutOgesi(string id, string komut, string ikon, Func<bool>? gorunur = null) => new(
            id,
            Loc.Get("Cekmece.Oge." + id),
            ikon,
            _komutlar[komut],
            gorunur);

        /// <summary>
        /// These read-only views of the drawer's groups, items, item commands and titles pass
        /// straight through to the Cekmece.
        /// </summary>
        internal IReadOnlyList<string> CekmeceOgeleri(string grup) => Cekmece.GorunenOgeler(grup);
        internal IReadOnlyList<string> CekmeceTumOgeleri(string grup) => Cekmece.TumOgeler(grup);
        internal string? CekmeceOgeKomutu(string grup, string id) => Cekmece.OgeKomutu(grup, id);
        internal IReadOnlyList<string> CekmeceBasliklari() => Cekmece.TumBasliklar();

        /// <summary>Diyaloğu bu pencereye bağlı modal olarak gösterir.</summary>
        private Task Ac(TbDialogWindow diyalog) => diyalog.ShowDialogAsync(this);

        /// <summary>Döviz pencerelerini açar; kaydedilirse başarı bildirimi gösterir.</summary>
        private async Task DovizAcAsync(TbDialogWindow diyalog, string basariAnahtari)
        {
            // The toast appears only when the dialog returns true; a cancelled dialog shows
            // nothing.
            if (await diyalog.ShowDialogAsync(this))
            {
                TbToast.Show(this, Loc.Get(basariAnahtari), MessageSeverity.Success);
            }
        }

        /// <summary>
        /// SepetAc lets the customer list open a customer basket in the sales view.
        /// </summary>
        private MusterilerDialog MusterilerAc() => new(_kabuk!)
        {
            SepetAc = Satis.MusteriSepetiAc,
        };

        /// <summary>
        /// TurSec runs before the wizard is shown, so the wizard opens with that target already
        /// chosen.
        /// </summary>
        private Task AktarAc(AktarimTuru tur)
        {
            // Sihirbaz seçilen aktarım hedefiyle açılır.
            var sihirbaz = new DosyadanAktarSihirbazi(_kabuk!);
            sihirbaz.TurSec(tur);
            return sihirbaz.ShowDialogAsync(this);
        }

        private async Task HizliTusAyariAsync()
        {
            // Kaydedilen tuş düzeni satış görünümüne yansıtılır.
            await Ac(new HizliTusAyarDialog(_kabuk!));
            // The refresh runs after the dialog closes, whether or not anything was saved.
            Satis.Yenile();
        }

        /// <summary>Kurulu program sürümü.</summary>
        private static Version KuruluSurum =>
            typeof(AnaPencere).Assembly.GetName().Version ?? new Version(0, 0, 0);

        /// <summary>Açılıştaki otomatik güncelleme denetimini açar/kapatır.</summary>
        internal static bool AcilistaGuncellemeDenetle { get; set; } = true;

        /// <summary>
        /// Delay applied after Opened before the first update check.
        /// </summary>
        private static readonly TimeSpan AcilisDenetimBeklemesi = TimeSpan.FromSeconds(20);

        /// <summary>Pencere açıldıktan 20 sn sonra güncelleme denetlenir.</summary>
        private async Task AcilisDenetimiAsync()
        {
            try
            {
                await Task.Delay(AcilisDenetimBeklemesi);
                // If the window was hidden or closed during the wait, the check is skipped.
                if (!IsVisible || _guncelleme is null)
                {
                    return;
                }

                // A non-null result updates the bar; any exception goes to the catch below and the
                // bar stays as it was.
                var denetim = await _guncelleme.DenetleAsync();
                GuncellemeGoster(denetim);
            }
            catch (Exception hata) when (hata is not OutOfMemoryException)
            {
                // Açılış denetimi sessiz; kullanıcı elle denetleyebilir.
                HataKaydi.Yakala(hata, nameof(AcilisDenetimiAsync));
            }
        }

        /// <summary>Denetim sonucunu üst banda yansıtır: yeni sürüm yoksa banttaki bilgi
        /// temizlenir.</summary>
        private void GuncellemeGoster(GuncellemeDenetimi? d)
        {
            // A null result leaves both the stored result and the bar unchanged.
            if (d is null)
            {
                return;
            }
            _sonDenetim = d;
            // The bar shows the published version only for YeniSurum; any other state clears it.
            Bant.YeniSurum = d.Durum == GuncellemeDurumu.GuncelleVar ? d.Yayindaki?.Surum : null;
        }

        /// <summary>
        /// Wraps HakkindaAsync so it can serve as both the bar's Action handler and a command body.
        /// </summary>
        private void Hakkinda() => _ = HakkindaAsync();

        private async Task HakkindaAsync()
        {
            // The drawer is closed before the dialog opens, since the command can be run from the
            // drawer.
            Cekmece.Kapat();
            // The install guard and the installer launcher are passed as delegates. The dialog can
            // therefore refuse to install while baskets hold items, and the window closes once an
            // install starts.
            var dialog = new HakkindaDialog(
                _marka,
                KuruluSurum,
                SunucuMetni(),
                _guncelleme,
                _sonDenetim,
                KurulumEngeli,
                KurulumuBaslatAsync);
            await Ac(dialog);
            // Whatever check the dialog ran replaces the stored result and updates the bar.
            GuncellemeGoster(dialog.SonDenetim);
        }

        /// <summary>Dolu sepet varsa kurulum başlatılmaz: kurucu uygulamayı kapatacağından
        /// satış kaybolurdu.</summary>
        private string? KurulumEngeli() =>
            Satis.Kume.Sepetler.Any(s => !s.Bos)
                ? Loc.Get("Hakkinda.AcikSepet")
                : null;

        /// <summary>Kurulum dosyasını sessiz güncelleme bağımsız değişkenleriyle başlatır
        /// (yalnız Windows); başlarsa pencere kapanır. Hata mesajı ya da null döner.</summary>
        private Task<string?> KurulumuBaslatAsync(string kurulum)
        {
            // On other platforms, a message is returned and nothing is started.
            if (!OperatingSystem.IsWindows())
            {
                return Task.FromResult<string?>(Loc.Format("Hakkinda.YalnizWindows", kurulum));
            }
            try
            {
                // UseShellExecute lets the operating system launch the installer file directly,
                // with the fixed argument string.
                Process.Start(new ProcessStartInfo(
                    kurulum,
                    "/SP- /SILENT /NOCANCEL /CLOSEAPPLICATIONS /GUNCELLE")
                {
                    UseShellExecute = true,
                });
            }
            catch (Win32Exception hata)
            {
                // Kullanıcı UAC isteminde Hayır derse program kapanmaz.
                return Task.FromResult<string?>(Loc.Format("Hakkinda.KurulumBaslamadi", hata.Message));
            }
            // The window closes only after the process has started. A Win32Exception instead
            // returns its message and leaves the window open.
            Close();
            return Task.FromResult<string?>(null);
        }

        /// <summary>
        /// Only a saved profile refreshes the drawer's user name and shows a toast.
        /// </summary>
        private async Task ProfilAsync()
        {
            if (_kabuk == null)
            {
                return;
            }
            var dialog = new ProfilDialog(_kabuk);
            if (await dialog.ShowDialogAsync(this))
            {
                KullaniciGoster();
                TbToast.Show(this, Loc.Get("Profil.Kaydedildi"), MessageSeverity.Success);
            }
        }

        /// <summary>
        /// A toast appears only when the dialog reports success.
        /// </summary>
        private async Task SifreDegistirAsync()
        {
            if (_kabuk == null)
            {
                return;
            }
            var dialog = new SifreDegistirDialog(_kabuk, zorunlu: false);
            if (await dialog.ShowDialogAsync(this))
            {
                TbToast.Show(this, Loc.Get("Sifre.Degisti"), MessageSeverity.Success);
            }
        }

        private async Task CihazAyarlariniAc()
        {
            if (_kabuk == null)
            {
                return;
            }
            // The device window works on the Kabuk's Cihazlar and is shown with ShowDialog.
            await new CihazAyarlariPenceresi(_kabuk.Cihazlar, kopruKipi: false).ShowDialog(this);
        }

        /// <summary>
        /// Nothing happens after a cancelled dialog. A confirmed one refreshes the status line and
        /// drawer from the Kabuk's current context.
        /// </summary>
        private async Task VardiyaAsync(object? _)
        {
            var dialog = new VardiyaDialog(_kabuk!);
            if (!await dialog.ShowDialogAsync(this))
            {
                return;
            }
            BaglamGoster(_kabuk?.Baglam ?? OturumBaglami.Bos);
            // The rest runs only when the dialog carries a Z value and a Kabuk exists. The summary
            // is built from it and shown in an information box at the end.
            if (dialog.Z is not { } z || _kabuk == null)
            {
                return;
            }
            // Z fişi basılamasa da kapanış tamamlanmıştır; hata mesaja eklenir.
            var mesaj = VardiyaDialog.Ozet(z);
            try
            {
                // The Z value, true and the till name looked up from KapananKasaId are passed to
                // ZFisiBasAsync.
                await _kabuk.Tamamlayici().ZFisiBasAsync(
                    z, true, VardiyaDialog.KasaAdi(_kabuk, dialog.KapananKasaId));
            }
            catch (Exception hata) when (hata is not OutOfMemoryException)
            {
                // A printing error is logged and appended to the summary instead of stopping the
                // message.
                HataKaydi.Yakala(hata, nameof(VardiyaAsync));
                mesaj += "\n\n" + Loc.Format("Satis.FisHatasi", hata.Message);
            }
            await TbMessageBox.ShowAsync(this, mesaj, MessageSeverity.Info, Loc.Get("Vardiya.Kapat"));
        }

        /// <summary>Sunucunun onay istediği işlem için onay penceresini açar. Aynı amaç
        /// için bekleyen istek varken gelen istek onun sonucunu bekler: tek pencere.</summary>
        private Task<bool> OnayIsteAsync(ApprovalRequiredDetail detay) =>
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                // This runs on the UI thread, so the dictionary is only touched there. A second
                // request with the same Purpose gets the pending task, and both callers receive
                // the answer from one dialog.
                if (_bekleyenOnaylar.TryGetValue(detay.Purpose, out var bekleyen))
                {
                    return bekleyen;
                }
                // A task still running is stored under its Purpose and stays there until
                // OnayPenceresiAsync's finally removes it.
                var gorev = OnayPenceresiAsync(detay);
                if (!gorev.IsCompleted)
                {
                    _bekleyenOnaylar[detay.Purpose] = gorev;
                }
                return gorev;
            });

        private async Task<bool> OnayPenceresiAsync(ApprovalRequiredDetail detay)
        {
            try
            {
                var islemler = _kabuk?.Islemler;
                if (islemler is null)
                {
                    // Sunucu işlemleri yoksa onay verilemez.
                    return false;
                }
                // Sahip, uygulamanın son etkin penceresidir; yoksa bu pencere.
                var sahip = (Avalonia.Application.Current
                    ?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?
                    .Windows.LastOrDefault(w => w.IsActive)
                    ?? this;
                return await new OnayKoduIstemi(islemler, detay).ShowDialogAsync(sahip);
            }
            finally
            {
                // Removing the entry in finally lets the next request for this Purpose open a new
                // dialog, even after an exception.
                _bekleyenOnaylar.Remove(detay.Purpose);
            }
        }

        /// <summary>Kayıtlı görünüm seçimini okur; kayıt yoksa marka temasının modu kullanılır.</summary>
        private GorunumSecimi GorunumOku() => (_kabuk?.Ayar.Gorunum ?? "") switch
        {
            "aydinlik" => GorunumSecimi.Gunduz,
            "karanlik" => GorunumSecimi.Gece,
            "sistem" => GorunumSecimi.Sistem,
            _ => MarkaTemasi.Oku("norsavio").Mod switch
            {
                Mod.Karanlik => GorunumSecimi.Gece,
                Mod.Sistem => GorunumSecimi.Sistem,
                _ => GorunumSecimi.Gunduz,
            },
        };

        /// <summary>Görünüm seçimini kasa ayarına kaydeder, temayı uygular ve koyu görünüm
        /// komutunun durumunu günceller.</summary>
        private void GorunumUygula(GorunumSecimi secim)
        {
            // Nothing is saved without a Kabuk or a running Application.
            if (_kabuk is null || Application.Current is not { } app)
            {
                return;
            }
            // Gunduz and any unlisted value map to "aydinlik". The value is saved to the store
            // first, then the theme is applied, and then the toggle follows the saved value.
            _kabuk.Ayar.Gorunum = secim switch
            {
                GorunumSecimi.Gece => "karanlik",
                GorunumSecimi.Sistem => "sistem",
                _ => "aydinlik",
            };
            _kabuk.Ayar.Kaydet(_kabuk.Depo);
            _kabuk.TemayiUygula(app);
            _komutlar["gorunum.koyu"].IsChecked = _kabuk.Ayar.Gorunum == "karanlik";
        }

        /// <summary>
        /// Ctrl+D toggles the theme: a saved "karanlik" becomes Gunduz, and anything else,
        /// including "sistem", becomes Gece. The drawer's picker is set to the same choice, because
        /// GorunumUygula does not touch it.
        /// </summary>
        private void KoyuGorunumDegistir()
        {
            var hedef = _kabuk?.Ayar.Gorunum == "karanlik" ? GorunumSecimi.Gunduz : GorunumSecimi.Gece;
            GorunumUygula(hedef);
            Cekmece.Gorunum = hedef;
        }
    }
}
