/*
 * Builds and drives a slide-in navigation drawer whose panel and dimming layer are shown by Ac and
 * hidden by Kapat, with the XAML transitions animating the change. GruplariKur stores the group
 * list and rebuilds both the group icon strip and the item panel for the selected group. Any group
 * click, submenu toggle or GrupSec call clears its panel and redraws it from _gruplar, _seciliGrup
 * and _acikAltMenu. The user menu is built once in the constructor and rebuilt whenever Gorunum
 * changes. Item and user-menu clicks always close the drawer, and the internal members expose
 * state for tests and automation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Transformation;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using Avalonia.Controls.Primitives;

namespace NorsaVio.AnaEkran;

/// <summary>
/// Solda açılan çekmece: markalama, gezinme öğeleri ve tema/kullanıcı menüsü.
/// Gruplar halinde çalışır — gruplar alttaki ikon şeridinden, bir grubun öğeleri
/// orta bölümden seçilir; çocuk öğesi olan öğeler yerinde bir alt menü açar.
/// Açıkken Escape çekmeceyi kapatır.
/// </summary>
public partial class Cekmece : UserControl
{
    public Cekmece()
    {
        InitializeComponent();

        // Marking the press handled keeps it from reaching controls under the dimming layer while
        // the drawer closes.
        Karartma.PointerPressed += (_, e) => { e.Handled = true; Kapat(); };
        KapatDugme.Click += (_, _) => Kapat();
        KullaniciDugme.Click += (_, _) => KullaniciMenusunuDegistir(!KullaniciMenusu.IsVisible);
        SurumDugme.Click += (_, _) => SurumTiklandi?.Invoke();

        AnaMenuKur();
        // Built here with _gorunum at its default value, so no theme button is marked active until
        // Gorunum is set.
        KullaniciMenusuKur();
    }

    /// <summary>Sürüm düğmesine basılınca kabuk bunu yakalar.</summary>
    public event Action? SurumTiklandi;

    /// <summary>Tema seçilince kabuk bunu yakalar (tercih kaydı için).</summary>
    public event Action<GorunumSecimi>? GorunumSecildi;

    // Kabuk gerçek komutları buradan bağlar; bulunamayan komut atlanır.
    public System.Windows.Input.ICommand? ProfilKomutu { get; set; }

    public System.Windows.Input.ICommand? SifreKomutu { get; set; }

    public System.Windows.Input.ICommand? VardiyaKomutu { get; set; }

    public System.Windows.Input.ICommand? HakkindaKomutu { get; set; }

    public System.Windows.Input.ICommand? CikisKomutu { get; set; }

    public bool Acik { get; private set; }
    private int _seciliGrup;

    /// <summary>Orta bölümde açık alt menünün id'si; null ise kapalı.</summary>
    private string? _acikAltMenu;

    private GorunumSecimi _gorunum;

    public GorunumSecimi Gorunum
    {
        get => _gorunum;
        // Rebuilding moves the "etkin" class to the new choice; setting this property from outside
        // does not raise GorunumSecildi.
        set { _gorunum = value; KullaniciMenusuKur(); }
    }

    /// <summary>Deney/otomasyon kancaları için okunur görünüm durumu.</summary>
    internal string KullaniciAdiMetni => KullaniciText.Text ?? "";

    internal string DurumMetni => DurumText.Text ?? "";

    internal string SunucuMetni => SunucuText.Text ?? "";

    internal bool KullaniciMenusuAcik => KullaniciMenusu.IsVisible;

    public void Ac()
    {
        Acik = true;
        // The XAML starts the control with hit testing off, so a closed drawer never blocks clicks
        // on the screen beneath it; turning it on here lets the dimming layer catch outside
        // presses.
        IsHitTestVisible = true;
        Karartma.Opacity = 1;
        PanelKutu.RenderTransform = TransformOperations.Parse("translateX(0px)");
    }

    /// <summary>Açık çekmece kapanınca tetiklenir.</summary>
    public event Action? Kapandi;

    public void Kapat()
    {
        // Kapandi fires only on an open-to-closed change, so repeated Kapat calls, such as from
        // the close button and then the dimming layer, raise it once.
        var onceDenAcik = Acik;
        Acik = false;
        IsHitTestVisible = false;
        Karartma.Opacity = 0;
        // 260px is more than the 240px panel width, so the whole panel moves past the left edge.
        PanelKutu.RenderTransform = TransformOperations.Parse("translateX(-260px)");
        KullaniciMenusunuDegistir(false);
        if (onceDenAcik) Kapandi?.Invoke();
    }

    public string Marka
    {
        get => MarkaText.Text ?? "";
        // Turkish casing maps "i" to "İ", so a brand such as "hizli" shows as "HİZLİ".
        set => MarkaText.Text = (value ?? "").ToUpper(CultureInfo.GetCultureInfo("tr-TR"));
    }

    public void KullaniciGoster(string ad, string rol)
    {
        KullaniciText.Text = ad;
        RolText.Text = rol;
        // An empty name shows "?" in the avatar instead of an initial.
        BasHarfText.Text = ad.Length > 0 ? ad[..1].ToUpper(CultureInfo.GetCultureInfo("tr-TR")) : "?";
    }

    public void SurumGoster(string surum, string sunucu, string durum)
    {
        SurumText.Text = surum;
        SunucuText.Text = sunucu;
        DurumText.Text = durum;
        // An empty status string hides its line, so the version button shrinks to version and
        // server text.
        DurumText.IsVisible = durum.Length > 0;
    }

    /// <summary>
    /// Grup listesini kurar; seçili grup dizini yeni listenin sınırlarına
    /// sığdırılır. Tazele() sadece mevcut listeyle yeniden çizer.
    /// </summary>
    public void GruplariKur(IReadOnlyList<CekmeceGrubu> gruplar)
    {
        _gruplar = gruplar ?? throw new ArgumentNullException(nameof(gruplar));
        // Keeps the previous selection when it still fits. For example, index 4 with a new list of
        // 3 groups becomes 2, and an empty list gives 0, which OgeleriKur then skips.
        _seciliGrup = Math.Clamp(_seciliGrup, 0, Math.Max(0, gruplar.Count - 1));
        GrupDugmeleriniKur();
        OgeleriKur();
    }

    /// <summary>Öğelerin görünürlüğü değiştiğinde yeniden çizer.</summary>
    public void Tazele()
    {
        OgeleriKur();
    }

    /// <summary>Grubu koduyla seçer.</summary>
    public void GrupSec(string kod)
    {
        // An unknown code changes nothing, including the open submenu.
        var dizin = _gruplar.ToList().FindIndex(g => g.Kod == kod);
        if (dizin < 0) return;
        _seciliGrup = dizin;
        // Moving to another group always starts with every submenu closed.
        _acikAltMenu = null;
        GrupDugmeleriniKur();
        OgeleriKur();
    }

    // Deney/otomasyon kancaları: her öğe Name="oge_<Id.NoktaAltTire>" ile çizilir.
    internal void AltMenuAc(string id)
    {
        _acikAltMenu = id;
        OgeleriKur();
    }

    internal void KullaniciMenusunuAc() => KullaniciMenusunuDegistir(true);

    /// <summary>Bir grubun görünürlük-filtreli öğe Id'leri (test/otomasyon).</summary>
    internal IReadOnlyList<string> GorunenOgeler(string kod)
    {
        var g = _gruplar.FirstOrDefault(g => g.Kod == kod);
        if (g is null) return Array.Empty<string>();
        var liste = new List<string>();
        foreach (var o in g.Ogeler.Where(GorunurMu))
        {
            liste.Add(o.Id);
            // A child is listed only when both it and its parent are visible, as "parent/child". A
            // parent whose children are all hidden is still listed here, although OgeleriKur draws
            // nothing for it.
            if (o.Cocuklar is { } kids)
                liste.AddRange(kids.Where(GorunurMu).Select(x => $"{o.Id}/{x.Id}"));
        }
        return liste;
    }

    /// <summary>Bir grubun tüm öğe Id'leri (filtresiz) — test/otomasyon.</summary>
    internal IReadOnlyList<string> TumOgeler(string kod)
    {
        var g = _gruplar.FirstOrDefault(g => g.Kod == kod);
        if (g is null) return Array.Empty<string>();
        var liste = new List<string>();
        foreach (var o in g.Ogeler)
        {
            liste.Add(o.Id);
            if (o.Cocuklar is { } kids)
                liste.AddRange(kids.Select(x => $"{o.Id}/{x.Id}"));
        }
        return liste;
    }

    /// <summary>Bir öğenin tıklanınca çalışan komut Id'si — yoksa null (test/otomasyon).</summary>
    internal string? OgeKomutu(string kod, string id)
    {
        var g = _gruplar.FirstOrDefault(g => g.Kod == kod);
        // Only top-level items are searched. A command that is not a TbCommand returns null just
        // like a missing one.
        return (g?.Ogeler.FirstOrDefault(o => o.Id == id)?.Komut as TbCommand)?.Id;
    }

    /// <summary>Tüm grupların üst + çocuk öğe başlıkları (deney kancası).</summary>
    internal IReadOnlyList<string> TumBasliklar()
    {
        // Not filtered by visibility. Each item's title comes first, followed by its children's
        // titles, across every group in order.
        return [.. _gruplar.SelectMany(g => g.Ogeler).SelectMany(o => (o.Cocuklar ?? [])
            .Select(c => c.Baslik).Prepend(o.Baslik))];
    }

    // ---------- İnşa ----------

    /// <summary>Görünürlük koşulu olmayan öğe görünür sayılır.</summary>
    private static bool GorunurMu(CekmeceOgesi o) => o.Gorunur?.Invoke() ?? true;

    private static TextBlock BolumBasligi(string metin)
    {
        var t = KasaKaynak.Metin(metin, 10, FontWeight.Bold, "Kasa.Beyaz30");
        t.LetterSpacing = 1.2;
        t.Margin = new Thickness(12, 8, 12, 8);
        return t;
    }

    /// <summary>
    /// Lays out a row of icon, label and optional right-hand content in an Auto,*,Auto grid. The
    /// flags only add style classes, and kucuk also shrinks the icon and font.
    /// </summary>
    private Button OgeDugmesi(string baslik, string ikon, bool kucuk = false, bool etkin = false,
        bool tehlike = false, Control? sagIcerik = null)
    {
        var satir = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"), ColumnSpacing = 12 };

        var ikonCizimi = new TbIcon { IconKey = ikon, Size = kucuk ? 16 : 18, Opacity = 0.8, VerticalAlignment = VerticalAlignment.Center };
        var etiket = new TextBlock
        {
            Text = baslik,
            FontSize = kucuk ? 13 : 13.5,
            FontWeight = FontWeight.Medium,
            TextWrapping = TextWrapping.Wrap,
            MaxLines = 2,
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
            LineHeight = (kucuk ? 13 : 13.5) * 1.375
        };
        etiket.Classes.Add("kasa");
        Grid.SetColumn(etiket, 1);

        satir.Children.Add(ikonCizimi);
        satir.Children.Add(etiket);
        if (sagIcerik is not null)
        {
            Grid.SetColumn(sagIcerik, 2);
            satir.Children.Add(sagIcerik);
        }

        var dugme = new Button { Content = satir, HorizontalContentAlignment = HorizontalAlignment.Stretch };
        dugme.Classes.Add("kasa");
        dugme.Classes.Add("cekmeceOge");
        if (kucuk) dugme.Classes.Add("kucuk");
        if (etkin) dugme.Classes.Add("etkin");
        if (tehlike) dugme.Classes.Add("tehlike");
        return dugme;
    }

    private void AnaMenuKur()
    {
        AnaMenu.Children.Clear();
        AnaMenu.Children.Add(BolumBasligi(Loc.Get("Cekmece.AnaMenu")));

        // This fixed entry is always styled active and only closes the drawer.
        var satisEkrani = OgeDugmesi(Loc.Get("Cekmece.SatisEkrani"), "CartOutline", etkin: true);
        satisEkrani.Click += (_, _) => Kapat();
        AnaMenu.Children.Add(satisEkrani);
    }

    private void GrupDugmeleriniKur()
    {
        GrupPaneli.Children.Clear();
        for (int i = 0; i < _gruplar.Count; i++)
        {
            var g = _gruplar[i];
            var ikon = new TbIcon { IconKey = g.Ikon, Size = 22, HorizontalAlignment = HorizontalAlignment.Center };
            ikon.Classes.Add("grupSimge");
            var etiket = KasaKaynak.Metin(g.Etiket, 10, FontWeight.Medium, "Kasa.Beyaz");
            etiket.ClearValue(TextBlock.ForegroundProperty); // renk "grupEtiket" stilinden gelsin
            etiket.HorizontalAlignment = HorizontalAlignment.Center;
            etiket.Classes.Add("grupEtiket");

            var dugme = new Button
            {
                Content = new StackPanel { VerticalAlignment = VerticalAlignment.Center, Children = { ikon, etiket } }
            };
            dugme.Classes.Add("kasa");
            dugme.Classes.Add("cekmeceGrup");
            if (i == _seciliGrup) dugme.Classes.Add("etkin");
            ToolTip.SetTip(dugme, g.Etiket);
            // The code is copied to a local so each button's handler selects its own group.
            var kod = g.Kod;
            dugme.Click += (_, _) => GrupSec(kod);
            GrupPaneli.Children.Add(dugme);
        }
    }

    private void OgeleriKur()
    {
        OgePaneli.Children.Clear();
        // With no groups the panel stays empty. This check also keeps _gruplar[_seciliGrup] from
        // indexing an empty list.
        if (_gruplar.Count == 0) return;
        var grup = _gruplar[_seciliGrup];

        OgePaneli.Children.Add(BolumBasligi(grup.BolumBasligi));

        foreach (var oge in grup.Ogeler.Where(GorunurMu))
        {
            var cocuklar = oge.Cocuklar;
            // Only the visible children are passed on. If all of them are hidden, AltMenuKur draws
            // nothing, so the parent disappears rather than becoming a plain button.
            if (cocuklar is not null && cocuklar.Count > 0)
            {
                AltMenuKur(oge, [.. cocuklar.Where(GorunurMu)]);
                continue;
            }

            var dugme = OgeDugmesi(oge.Baslik, oge.Ikon, tehlike: oge.Tehlike);
            Bagla(dugme, oge);
            OgePaneli.Children.Add(dugme);
        }
    }

    private void AltMenuKur(CekmeceOgesi ust, IReadOnlyList<CekmeceOgesi> cocuklar)
    {
        if (cocuklar.Count == 0) return;
        // Only one id is stored, so opening one submenu closes any other in the same panel.
        var acik = _acikAltMenu == ust.Id;
        var ok = new TbIcon
        {
            IconKey = "ChevronRight",
            Size = 16,
            Opacity = 0.5,
            VerticalAlignment = VerticalAlignment.Center,
            RenderTransformOrigin = RelativePoint.Center,
            RenderTransform = TransformOperations.Parse(acik ? "rotate(90deg)" : "rotate(0deg)")
        };
        var dugme = OgeDugmesi(ust.Baslik, ust.Ikon, sagIcerik: ok);
        dugme.Click += (_, _) =>
        {
            // acik was captured when this button was built, so the click flips the state shown at
            // that moment. The following rebuild discards this button and creates a new one.
            _acikAltMenu = acik ? null : ust.Id;
            OgeleriKur();
        };
        OgePaneli.Children.Add(dugme);

        // A closed submenu shows only its parent row, and its children are not built.
        if (!acik) return;
        var girintili = new StackPanel { Margin = new Thickness(16, 0, 0, 0) };
        foreach (var c in cocuklar)
        {
            var cd = OgeDugmesi(c.Baslik, c.Ikon, kucuk: true, tehlike: c.Tehlike);
            Bagla(cd, c);
            girintili.Children.Add(cd);
        }
        // The left-only border draws a vertical guide line beside the indented children.
        OgePaneli.Children.Add(new Border
        {
            BorderThickness = new Thickness(1, 0, 0, 0),
            Margin = new Thickness(16, 0, 0, 0),
            Padding = new Thickness(8, 0, 0, 0),
            Child = girintili
        }.Bagla(Border.BorderBrushProperty, "Kasa.Beyaz10"));
        girintili.Margin = default;   // girinti çerçevenin kenar boşluğundan gelir
    }

    private void Bagla(Button b, CekmeceOgesi oge)
    {
        b.Click += (_, _) => Kapat();        // komut olsa da tıklamada çekmece kapansın
        b.Command = oge.Komut;
        // Gives each button a predictable name, so an item with Id "satis.iade" is named
        // "oge_satis_iade".
        b.Name = "oge_" + oge.Id.Replace('.', '_');
    }

    private void KullaniciMenusunuDegistir(bool acik)
    {
        KullaniciMenusu.IsVisible = acik;
        // The chevron points down at 90 degrees when the menu is open and up at -90 when it is
        // closed, matching the XAML starting angle.
        KullaniciOk.RenderTransform = TransformOperations.Parse(acik ? "rotate(90deg)" : "rotate(-90deg)");
        // Classes.Set adds or removes the class according to the flag, so repeated calls do not
        // duplicate it.
        KullaniciDugme.Classes.Set("etkinKullanici", acik);
    }

    /// <summary>
    /// Starts empty, so the lookup and query members return nothing before GruplariKur is first
    /// called.
    /// </summary>
    private IReadOnlyList<CekmeceGrubu> _gruplar = [];

    private void KullaniciMenusuKur()
    {
        // Clearing first keeps a rebuild after a Gorunum change from adding a second copy of the
        // menu.
        KullaniciMenuPaneli.Children.Clear();

        // Bir kullanıcı işlemi düğmesini menüye ekler.
        void Olustur(string anahtar, string ikon, Func<System.Windows.Input.ICommand?> komut,
            bool tehlike = false)
        {
            var db = OgeDugmesi(Loc.Get(anahtar), ikon, kucuk: true, tehlike: tehlike);
            db.Padding = new Thickness(10, 8);
            db.Click += (_, _) =>
            {
                Kapat();                       // çekmece kapansın, sonra üye işlemi tetiklensin
                // The command is read at click time, so commands assigned after construction still
                // work. A null command or one whose CanExecute is false does nothing, but the
                // drawer still closes.
                var c = komut();
                if (c is not null && c.CanExecute(null)) c.Execute(null);
            };
            KullaniciMenuPaneli.Children.Add(db);
        }

        Olustur("Cekmece.Profilim", "AccountOutline", () => ProfilKomutu);
        Olustur("Cekmece.SifreDegistir", "LockOutline", () => SifreKomutu);
        Olustur("Cekmece.Vardiya", "Calculator", () => VardiyaKomutu);
        Olustur("Cekmece.Hakkinda", "InformationOutline", () => HakkindaKomutu);

        KullaniciMenuPaneli.Children.Add(AyiriciCizgi());

        var temaBaslik = KasaKaynak.Metin(Loc.Get("Cekmece.Gorunum"), 10, FontWeight.Bold, "Kasa.Beyaz30");
        temaBaslik.LetterSpacing = 1.2;
        temaBaslik.Margin = new Thickness(10, 0, 10, 4);
        KullaniciMenuPaneli.Children.Add(temaBaslik);

        // Builds three equal columns with one button per theme.
        var temaGrid = new UniformGrid { Columns = 3, ColumnSpacing = 4 };
        foreach (var (deger, anahtar, ikon) in new[]
        {
            (GorunumSecimi.Gunduz, "Cekmece.Gunduz", "WhiteBalanceSunny"),
            (GorunumSecimi.Gece, "Cekmece.Gece", "WeatherNight"),
            (GorunumSecimi.Sistem, "Cekmece.Sistem", "Monitor")
        })
        {
            var etiket = new TextBlock { Text = Loc.Get(anahtar), FontSize = 10.5, FontWeight = FontWeight.Medium, HorizontalAlignment = HorizontalAlignment.Center };
            etiket.Classes.Add("kasa");
            var icerik = new StackPanel { Spacing = 2, Children = { new TbIcon { IconKey = ikon, Size = 16, HorizontalAlignment = HorizontalAlignment.Center }, etiket } };
            var dugme = new Button { Content = icerik };
            dugme.Classes.Add("kasa");
            dugme.Classes.Add("gorunum");
            if (deger == _gorunum) dugme.Classes.Add("etkin");
            // Setting Gorunum first rebuilds the menu, including the clicked button, and then the
            // event reports the choice to listeners.
            dugme.Click += (_, _) => { Gorunum = deger; GorunumSecildi?.Invoke(deger); };
            temaGrid.Children.Add(dugme);
        }

        KullaniciMenuPaneli.Children.Add(new Border
        {
            CornerRadius = new CornerRadius(10),
            Padding = new Thickness(4),
            Child = temaGrid
        }.Bagla(Border.BackgroundProperty, "Kasa.Beyaz05"));

        KullaniciMenuPaneli.Children.Add(AyiriciCizgi());
        // Logout is added last, below the theme section, and uses the danger style.
        Olustur("Cekmece.Cikis", "Logout", () => CikisKomutu, tehlike: true);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        // Other keys, and Escape while the drawer is closed, are left unhandled so they keep
        // routing.
        if (e.Key != Key.Escape || !Acik) return;
        e.Handled = true;
        Kapat();
    }

    // Üyelik menüsündeki ayırıcı (çizgi).
    internal static Border AyiriciCizgi()
    {
        // Draws a 1px horizontal rule with margin on every side, used to separate the sections of
        // the user menu.
        var s = new Border { Height = 1, Margin = new Thickness(8, 6) };
        return s.Bagla(Border.BackgroundProperty, "Kasa.Beyaz10");
    }
}
