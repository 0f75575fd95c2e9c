/*
 * Shows one basket line as two stacked layers in a clipped 72-pixel panel: a back border with
 * right-aligned action buttons, and a front border with the item's text that slides sideways
 * through a translateX render transform. Pressing, moving and releasing the pointer on the front
 * layer drags it, and releasing snaps it either open or back to zero. Guncelle rebuilds every text
 * from the SepetKalemi whenever the item raises PropertyChanged, so Ayril must be called when the
 * card is discarded to end that subscription. Each action button first closes the card, then
 * raises its event with the card itself as the argument.
 */
using System;
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Transformation;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.AnaEkran;

/// <summary>
/// Sepetteki bir kalemin kartı.
///
/// Metin solda, rakamlar sağda. Kart yatayda kayıyor: sola çekilince altındaki
/// eylem düğmeleri (miktar, personel, indirim, sil) görünür; bir düğmeye basmak
/// kartı kapatıp eylemi başlatır.
/// </summary>
public sealed class SepetKartSatiri : Panel
{
    /// <summary>Düğmelerin göründüğü açık konum.</summary>
    public const double AcikKonum = -268.0;

    /// <summary>Bırakıldığında bu sınırı geçen kart açılır, geçmeyen kapanır.</summary>
    public const double AcmaEsigi = -80.0;

    /// <summary>
    /// The sliding front layer; its RenderTransform holds the offset that _konum records.
    /// </summary>
    private readonly Border _on;

    private readonly TextBlock _sira, _ad, _alt, _indirim, _miktar, _birim, _tutar;
    private readonly TbIcon _ipucu;
    /// <summary>
    /// Caller-supplied formatter used for both the discount amount and the line total.
    /// </summary>
    private readonly Func<decimal, string> _para;

    /// <summary>
    /// Drag state: _baslangicX is the pointer X at press, measured against this panel rather than
    /// the moving front layer, so the delta stays stable; _baslangicKonum is the offset at press;
    /// _konum is the target offset, with 0 closed and negative values sliding left.
    /// </summary>
    private bool _surukleniyor;
    private double _baslangicX;
    private double _baslangicKonum;
    private double _konum;
    private int _siraNo;
    private bool _odakta;

    public SepetKalemi Kalem { get; }

    public event Action<SepetKartSatiri>? MiktarIstendi;
    public event Action<SepetKartSatiri>? PersonelIstendi;
    public event Action<SepetKartSatiri>? IndirimIstendi;
    public event Action<SepetKartSatiri>? SilIstendi;

    public SepetKartSatiri(SepetKalemi kalem, int sira, Func<decimal, string> para, bool personelAcik)
    {
        Kalem = kalem ?? throw new ArgumentNullException(nameof(kalem));
        _para = para ?? throw new ArgumentNullException(nameof(para));

        // Clipping keeps the front layer from drawing outside the card while it is shifted left.
        Height = 72;
        ClipToBounds = true;

        var arka = KasaKaynak.Bagla(new Border
        {
            CornerRadius = new CornerRadius(10),
            Child = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 6,
                Margin = new Thickness(12, 0),
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Center,
            },
        }, Border.BackgroundProperty, "Kasa.YuzeyHafif");

        // The cast holds because the Border's child was created just above as a StackPanel.
        var d = (StackPanel)arka.Child;
        d.Children.Add(EylemDugmesi("Satir.Miktar", "Calculator", "Kasa.EylemYesil", () => MiktarIstendi?.Invoke(this)));
        // The staff button is optional, but AcikKonum stays at -268 whether three or four buttons
        // are shown.
        if (personelAcik)
            d.Children.Add(EylemDugmesi("Satir.Personel", "AccountOutline", "Kasa.EylemAmber", () => PersonelIstendi?.Invoke(this)));
        d.Children.Add(EylemDugmesi("Satir.Indirim", "Percent", "Kasa.EylemMor", () => IndirimIstendi?.Invoke(this)));
        d.Children.Add(EylemDugmesi("Satir.Sil", "TrashCanOutline", "Kasa.EylemGul", () => SilIstendi?.Invoke(this)));
        // Added before the front layer, so the Panel draws it underneath and it is revealed only
        // as the front slides away.
        Children.Add(arka);

        // Metnin bulunduğu ön kat; kaydırılan bu.
        _sira = KasaKaynak.Metin("", 12, FontWeight.SemiBold, "Kasa.MetinIkincil");
        _sira.HorizontalAlignment = HorizontalAlignment.Center;
        var rozet = KasaKaynak.Bagla(new Border
        {
            Width = 28,
            Height = 28,
            CornerRadius = new CornerRadius(14),
            Child = _sira,
            VerticalAlignment = VerticalAlignment.Center,
        }, Border.BackgroundProperty, "Kasa.YuzeyHafif");

        _ad = KasaKaynak.Metin("", 14, FontWeight.SemiBold, "Kasa.Metin");
        _ad.TextTrimming = TextTrimming.CharacterEllipsis;
        _alt = KasaKaynak.Metin("", 11, FontWeight.Normal, "Kasa.MetinIkincil");
        _alt.TextTrimming = TextTrimming.CharacterEllipsis;
        _alt.Margin = new Thickness(0, 2, 0, 0);
        _indirim = KasaKaynak.Metin("", 11, FontWeight.SemiBold, "Kasa.Gul");
        _indirim.Margin = new Thickness(0, 2, 0, 0);
        var adAlani = new StackPanel
        {
            Margin = new Thickness(12, 0),
            VerticalAlignment = VerticalAlignment.Center,
        };
        adAlani.Children.Add(_ad);
        adAlani.Children.Add(_alt);
        adAlani.Children.Add(_indirim);

        _miktar = KasaKaynak.Metin("", 14, FontWeight.SemiBold, "Kasa.Metin");
        _miktar.MinWidth = 40;
        _miktar.TextAlignment = TextAlignment.Center;
        _birim = KasaKaynak.Metin("", 12, FontWeight.Normal, "Kasa.MetinIkincil");
        _birim.MinWidth = 56;
        _birim.Margin = new Thickness(12, 0);
        _birim.TextAlignment = TextAlignment.Center;
        _tutar = KasaKaynak.Metin("", 15, FontWeight.Bold, "Kasa.Mavi");
        _tutar.MinWidth = 100;
        _tutar.TextAlignment = TextAlignment.Right;
        _tutar.Margin = new Thickness(0, 0, 16, 0);

        var alan = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto,Auto"),
        };
        Grid.SetColumn(adAlani, 1);
        Grid.SetColumn(_miktar, 2);
        Grid.SetColumn(_birim, 3);
        Grid.SetColumn(_tutar, 4);
        alan.Children.Add(rozet);
        alan.Children.Add(adAlani);
        alan.Children.Add(_miktar);
        alan.Children.Add(_birim);
        alan.Children.Add(_tutar);

        // Sola çekme ipucu; yalnızca kart kapalıyken görünür.
        _ipucu = KasaKaynak.Bagla(new TbIcon { IconKey = "ChevronLeft", Size = 16, Opacity = 0.35, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, -6, 0), IsHitTestVisible = false },
            TbIcon.ForegroundProperty, "Kasa.MetinSoluk");

        // The nested Bagla calls bind the background and the border brush separately; the explicit
        // translateX(0px) gives the transition a transform value to start from.
        _on = KasaKaynak.Bagla(KasaKaynak.Bagla(new Border
        {
            CornerRadius = new CornerRadius(10),
            BorderThickness = new Thickness(1),
            Padding = new Thickness(12),
            Cursor = new Cursor(StandardCursorType.Hand),
            Child = new Panel { Children = { alan, _ipucu } },
            RenderTransform = TransformOperations.Parse("translateX(0px)"),
        }, Border.BackgroundProperty, "Kasa.Kart"), Border.BorderBrushProperty, "Kasa.Kenar");
        // Enables the 250 ms eased transition from the start, so the first programmatic Kapat or
        // Oturt animates.
        GecisiAc(true);

        _on.PointerPressed += OnBasildi;
        _on.PointerMoved += OnKaydi;
        // Both a release and a lost capture end the drag. Releasing capture can raise capture-lost
        // as well, and the _surukleniyor guard in Birak turns that second call into a no-op.
        _on.PointerReleased += (_, e) => Birak(e.Pointer);
        _on.PointerCaptureLost += (_, _) => Birak(null);

        Children.Add(_on);

        Sira = sira;
        // Keeps the card's texts current; Ayril removes this handler.
        kalem.PropertyChanged += KalemDegisti;
        Guncelle();
    }

    private void KalemDegisti(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => Guncelle();

    /// <summary>Kalemin değişiklik bildirimlerinden ayrılır.</summary>
    public void Ayril()
    {
        Kalem.PropertyChanged -= KalemDegisti;
    }

    private Button EylemDugmesi(string anahtar, string simge, string renk, Action tik)
    {
        // Etiket simgenin altında, küçük ama tam.
        var etiket = new TextBlock { Text = Loc.Get(anahtar), FontSize = 10, FontWeight = FontWeight.SemiBold, HorizontalAlignment = HorizontalAlignment.Center };
        etiket.Classes.Add("kasa");

        var dugme = new Button
        {
            Content = new StackPanel
            {
                Children =
                {
                    new TbIcon { IconKey = simge, Size = 16, Margin = new Thickness(0, 0, 0, 2), HorizontalAlignment = HorizontalAlignment.Center },
                    etiket,
                },
            },
        };
        dugme.Classes.Add("kasa");
        dugme.Classes.Add("satirEylem");
        KasaKaynak.Bagla(dugme, TemplatedControl.BackgroundProperty, renk);
        ToolTip.SetTip(dugme, Loc.Get(anahtar + ".Ipucu"));
        dugme.Click += (_, _) =>
        {
            // Closing first means the card is already animating back to 0 when the handler runs,
            // for example a delete handler.
            Kapat();
            tik();
        };
        return dugme;
    }

    public void Kapat() => KonumYaz(0, animasyonlu: true);

    private void OnBasildi(object? sender, PointerPressedEventArgs e)
    {
        _surukleniyor = true;
        _baslangicX = e.GetPosition(this).X;
        _baslangicKonum = _konum;
        // Transitions are switched off while dragging so the front layer tracks the pointer
        // without lagging behind it.
        GecisiAc(false);
        // Capturing on the front layer means moves and the release still arrive after the pointer
        // leaves the card.
        e.Pointer.Capture(_on);
    }

    private void OnKaydi(object? sender, PointerEventArgs e)
    {
        if (!_surukleniyor) return;

        // Example: the card is closed, the press was at X=300 and the pointer is now at X=150,
        // giving 0 + 150 − 300 = −150, which is inside the clamp, so the layer moves 150 px left.
        KonumYaz(Sinirla(_baslangicKonum + e.GetPosition(this).X - _baslangicX), animasyonlu: false);
    }

    private void Birak(IPointer? isaretci)
    {
        if (!_surukleniyor) return;
        _surukleniyor = false;
        isaretci?.Capture(null);

        Oturt();
    }

    /// <summary>Sürüklemeyi tek adımda uygular, ardından kartı oturtur.</summary>
    internal void SurukleBirak(double fark)
    {
        // Starts from the current offset and then snaps. From closed, fark −100 gives −100, which
        // is below −80, so the card opens to −268; fark −60 falls back to 0.
        _baslangicKonum = _konum;
        KonumYaz(Sinirla(_baslangicKonum + fark), animasyonlu: false);
        Oturt();
    }

    /// <summary>
    /// Allows the drag to range from −288 to +10: a 20 px overshoot past open and 10 px to the
    /// right. Oturt pulls either overshoot back.
    /// </summary>
    private static double Sinirla(double x) => Math.Clamp(x, AcikKonum - 20, 10);

    /// <summary>
    /// The comparison is strict, so an offset of exactly −80 closes the card.
    /// </summary>
    private void Oturt() => KonumYaz(_konum < AcmaEsigi ? AcikKonum : 0, animasyonlu: true);

    public double Konum => _konum;
    /// <summary>
    /// _konum is set to the target at once, so Konum and Acik report where the card is heading even
    /// while the animation is still running.
    /// </summary>
    public bool Acik => _konum <= AcikKonum;

    /// <summary>
    /// Always returns six strings in a fixed order; hidden sub-lines contribute "" so positions
    /// never shift.
    /// </summary>
    internal System.Collections.Generic.IReadOnlyList<string> Metinler =>
        [_ad.Text ?? "", _alt.IsVisible ? _alt.Text ?? "" : "", _indirim.IsVisible ? _indirim.Text ?? "" : "",
         _miktar.Text ?? "", _birim.Text ?? "", _tutar.Text ?? ""];

    private void KonumYaz(double x, bool animasyonlu)
    {
        // The transitions are set before the transform changes, so this one change either animates
        // or jumps as requested.
        GecisiAc(animasyonlu);
        _konum = x;
        // Invariant formatting keeps a dot decimal separator for fractional drag offsets in any
        // culture, e.g. −150.5 becomes "translateX(-150.5px)".
        _on.RenderTransform = TransformOperations.Parse(FormattableString.Invariant($"translateX({x}px)"));
        // The hint shows only at exactly 0, so any drag or open state hides it.
        _ipucu.IsVisible = x == 0;
    }

    private void GecisiAc(bool acik)
    {
        _on.Transitions = acik ? [new TransformOperationsTransition
        {
            Property = RenderTransformProperty,
            Duration = TimeSpan.FromMilliseconds(250),
            Easing = new CubicEaseOut(),
        }] : null;
    }

    public int Sira
    {
        get => _siraNo;
        set
        {
            _siraNo = value;
            // The badge is one-based: Sira 0 displays "1".
            _sira.Text = (value + 1).ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Odaktaki satır mavi kenarla gösterilir.</summary>
    public bool Odakta
    {
        get => _odakta;
        set
        {
            _odakta = value;
            // Rebinds the border brush to a different resource key, replacing the binding made in
            // the constructor.
            KasaKaynak.Bagla(_on, Border.BorderBrushProperty, value ? "Kasa.Mavi" : "Kasa.Kenar");
        }
    }

    public void Guncelle()
    {
        var k = Kalem;
        _ad.Text = k.Ad;

        // Joins the barcode, or the code when the barcode is empty, with the optional lot, expiry
        // and staff texts, leaving empties out so no stray separators appear. For example, Kod
        // "A1", a lot and nothing else gives "A1 · " followed by the formatted lot text.
        _alt.Text = string.Join(" · ", new[]
        {
            k.Barkod.Length > 0 ? k.Barkod : k.Kod,
            k.LotNo is { Length: > 0 } lot ? Loc.Format("Satir.Lot", lot) : "",
            k.Skt is { Length: > 0 } skt ? Loc.Format("Satir.Skt", skt) : "",
            k.PersonelAd is { Length: > 0 } p ? Loc.Format("Satir.PersonelRozet", p) : "",
        }.Where(x => x.Length > 0));
        // An empty sub-line is hidden so it takes no vertical space.
        _alt.IsVisible = _alt.Text.Length > 0;

        var indirim = k.Indirim;
        // The text is still written when the discount is zero; Metinler reads "" for it while it
        // is hidden.
        _indirim.IsVisible = indirim > 0;
        _indirim.Text = Loc.Format("Satir.IndirimTutar", _para(indirim));

        _miktar.Text = "× " + ParaGosterimi.Miktar(k.Miktar);
        // An empty unit falls back to the localized "Satir.Adet" text.
        _birim.Text = k.Birim.Length > 0 ? k.Birim : Loc.Get("Satir.Adet");
        _tutar.Text = _para(k.Tutar);
    }
}
