/*
 * Wraps the checkout top bar's named controls so callers drive it through code. The constructor
 * turns fixed button clicks into parameterless events. The properties write brand and version
 * text. DurumGoster switches the offline and queue pills on and off. SekmeleriGoster rebuilds
 * every tab button from the list it is given. Each tab button reports its position in that list
 * through SekmeSecildi or SekmeKapatildi, and Sekmeler keeps that list so the index can be
 * resolved against it.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using System.Globalization;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;

namespace NorsaVio.AnaEkran
{
    public partial class UstBant : UserControl
    {
        /// <summary>
        /// Formats the badge line counts with Turkish number rules, whatever the thread culture is.
        /// </summary>
        static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

        /// <summary>
        /// Bantta en son gösterilen sekmeler.
        /// </summary>
        internal IReadOnlyList<SepetSekmesi> Sekmeler { get; private set; } = [];

        public UstBant()
        {
            InitializeComponent();
            // The null-conditional Invoke makes a click with no subscriber do nothing.
            HamburgerDugme.Click += (_, _) => HamburgerTiklandi?.Invoke();
            MarkaDugme.Click += (_, _) => MarkaTiklandi?.Invoke();
            AskidanCagirDugme.Click += (_, _) => AskidanCagirTiklandi?.Invoke();
            YeniSepetDugme.Click += (_, _) => YeniSepetTiklandi?.Invoke();
            IadeDugme.Click += (_, _) => IadeTiklandi?.Invoke();
        }

        public event Action? HamburgerTiklandi;
        public event Action? MarkaTiklandi;
        public event Action? AskidanCagirTiklandi;
        public event Action? YeniSepetTiklandi;
        public event Action? IadeTiklandi;
        /// <summary>
        /// The int is the tab's zero-based position in the list most recently passed to
        /// SekmeleriGoster.
        /// </summary>
        public event Action<int>? SekmeSecildi;
        public event Action<int>? SekmeKapatildi;

        public string Marka
        {
            // A null Text reads back as an empty string, so callers never get null.
            get => MarkaText.Text ?? "";
            set => MarkaText.Text = value ?? "";
        }

        public string Surum
        {
            get => SurumText.Text ?? "";
            set => SurumText.Text = value ?? "";
        }

        public Version? YeniSurum
        {
            get => _yeniSurum;
            set
            {
                _yeniSurum = value;
                YeniSurumText.IsVisible = value is not null;
                YeniSurumText.Text = value is null ? "" : Loc.Format("Bant.YeniSurum", value.ToString(value.Build < 0 ? 2 : 3));
            }
        }

        /// <summary>
        /// Reads as empty while the pill is hidden, because DurumGoster writes the text even when
        /// the pill is not visible.
        /// </summary>
        internal string BaglantiMetni => BaglantiHapi.IsVisible ? BaglantiText.Text ?? "" : "";
        internal string KuyrukMetni => KuyrukHapi.IsVisible ? KuyrukText.Text ?? "" : "";

        Version? _yeniSurum;

        public void DurumGoster(bool cevrimici, int kuyrukta)
        {
            // Only visibility tracks the state; the texts are rewritten on every call. A kuyrukta
            // of zero or below hides the queue pill.
            BaglantiHapi.IsVisible = !cevrimici;
            BaglantiText.Text = Loc.Get("Durum.Cevrimdisi");
            KuyrukHapi.IsVisible = kuyrukta > 0;
            KuyrukText.Text = Loc.Format("Durum.Kuyruk", kuyrukta);
        }

        /// <summary>
        /// Bantta her sekme için bir düğme çizer: başlık + satır sayısı rozeti
        /// + kapat (yalnız birden çok sekme varken). Etkin sekme bantta
        /// ayrı renktedir.
        /// </summary>
        public void SekmeleriGoster(IReadOnlyList<SepetSekmesi> sekmeler)
        {
            ArgumentNullException.ThrowIfNull(sekmeler);

            Sekmeler = sekmeler;
            // The old buttons are dropped, so closures holding outdated indices cannot fire after
            // a rebuild.
            SekmePaneli.Children.Clear();
            for (int s = 0; s < sekmeler.Count; s++)
                SekmePaneli.Children.Add(SekmeKur(sekmeler[s], s, kapatilabilir: sekmeler.Count > 1));
        }

        Button SekmeKur(SepetSekmesi s, int sira, bool kapatilabilir)
        {
            var icerik = new StackPanel { Orientation = Avalonia.Layout.Orientation.Horizontal, Spacing = 8 };
            icerik.Children.Add(KasaKaynak.Metin(
                s.Baslik, 13, Avalonia.Media.FontWeight.SemiBold, s.Etkin ? "Kasa.Beyaz" : "Kasa.Beyaz70"));
            // Empty baskets get no badge; the badge shows only when the count is above zero.
            if (s.SatirSayisi > 0)
            {
                var rozet = new Border { CornerRadius = new Avalonia.CornerRadius(9), Padding = new Avalonia.Thickness(6, 0), VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center };
                rozet.Child = KasaKaynak.Metin(s.SatirSayisi.ToString(Tr), 11,
                    Avalonia.Media.FontWeight.Bold, s.Etkin ? "Kasa.Beyaz" : "Kasa.Beyaz70");
                rozet = KasaKaynak.Bagla(rozet, Border.BackgroundProperty, s.Etkin ? "Kasa.Beyaz25" : "Kasa.Beyaz10");
                icerik.Children.Add(rozet);
            }
            if (kapatilabilir)
            {
                var kapat = new Button
                {
                    Width = 18, Height = 18, CornerRadius = new Avalonia.CornerRadius(4),
                    Margin = new Avalonia.Thickness(-4, 0, -4, 0), Opacity = 0.5
                };
                kapat.Classes.Add("kasa");
                kapat.Classes.Add("koyu");
                kapat.Content = new TbIcon { IconKey = "Close", Size = 14 };
                ToolTip.SetTip(kapat, Loc.Get("Bant.SekmeKapat"));
                // Marking the click handled stops it from bubbling to the enclosing tab button, so
                // closing a tab does not also select it.
                kapat.Click += (_, e) => { e.Handled = true; SekmeKapatildi?.Invoke(sira); };
                icerik.Children.Add(kapat);
            }
            var b = new Button
            {
                Height = 40,
                Padding = new Avalonia.Thickness(16, 0),
                Content = icerik,
                VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center
            };
            b.Classes.Add("kasa");
            // The active tab uses a gradient, amber for a return basket and blue otherwise.
            // Inactive tabs get a faint border and background.
            if (s.Etkin)
            {
                b.Classes.Add("golgeMd");
                KasaKaynak.Bagla(b, Button.BackgroundProperty,
                    s.Iade ? "Kasa.DegradeAmber" : "Kasa.DegradeMavi");
            }
            else
            {
                b.Classes.Add("koyu");
                b.BorderThickness = new Avalonia.Thickness(1);
                KasaKaynak.Bagla(b, Button.BorderBrushProperty, "Kasa.Beyaz10");
                KasaKaynak.Bagla(b, Button.BackgroundProperty, "Kasa.Beyaz05");
            }
            // sira is a per-call parameter, so each button keeps its own index rather than a
            // shared loop value.
            b.Click += (_, _) => SekmeSecildi?.Invoke(sira);
            return b;
        }
    }
}
