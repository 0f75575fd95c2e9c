/*
 * Avalonia controls that preview a document design at print scale. The abstract base holds the
 * shared scale (screen pixels per mm times zoom), a cached sample data set and the paper frame.
 * The band surface draws one band's fields and turns pointer press, move and release into
 * selection, move and resize calls on the shared designer model. The table surface draws the
 * header and three sample item rows, and picks a column from the x position of a click. Both
 * surfaces paint the paper through a Skia callback whose canvas is scaled so drawing works in
 * millimetres, then add selection marks in pixel coordinates. After the model changes, Tazele must
 * be called so that size and drawing are redone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;
using NorsaVio.Uygulama.Etiket;
using NorsaVio.Uygulama.Evrak;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Evrak tasarımının (bant + tablo) ortak yüzeyi. Ölçek, 1 mm'nin ekran pikseli ile
/// yakınlığın çarpımıdır.
/// </summary>
public abstract class EvrakYuzeyi : Control
{
    /// <summary>Ekran pikselinde 1 mm (96 dpi). Önizleme ölçeğinin tabanı.</summary>
    public const double PxMm = 96.0 / 25.4;

    /// <summary>
    /// Zoom factor, default 1.2; the static constructor registers it so that any change re-measures
    /// and redraws both surfaces.
    /// </summary>
    public static readonly StyledProperty<double> YakinlikProperty =
        AvaloniaProperty.Register<EvrakYuzeyi, double>(nameof(Yakinlik), 1.2, defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

    protected EvrakYuzeyi(EvrakTasarimcisi m)
    {
        M = m ?? throw new ArgumentNullException(nameof(m));
    }

    protected EvrakTasarimcisi M { get; }

    /// <summary>Örnek veri önbelleği — sürükleme boyunca sürekli çizimde her kare
    /// düzeni yeniden taramasın diye; yalnız evrak tipi değişince yenilenir.</summary>
    private string? _ornekTipi;
    /// <summary>
    /// Sample data for the document type in _ornekTipi; both stay null until Ornek is first read.
    /// </summary>
    private EvrakVerisi? _ornek;

    public abstract string Secim { get; }

    public double Yakinlik { get => GetValue(YakinlikProperty); set => SetValue(YakinlikProperty, value); }

    /// <summary>
    /// Millimetres-to-pixels factor: at the default zoom it is about 3.78 × 1.2 ≈ 4.54, so a 10 mm
    /// field spans about 45 px.
    /// </summary>
    public double Olcek => PxMm * Yakinlik;

    /// <summary>Modeldeki bir şey değişince ölçü + çizimi yeniden al.</summary>
    public void Tazele() { InvalidateMeasure(); InvalidateVisual(); }

    /// <summary>Evrak tipinin örnek verisi; sayfa alanı tek sayfa olarak doldurulur.</summary>
    protected EvrakVerisi Ornek
    {
        get
        {
            // Rebuilds only when nothing is cached yet or when the designer's document type has
            // changed since the cache was filled.
            if (_ornek is null || _ornekTipi != M.Tip)
            {
                var veri = EvrakVerisi.Ornek(M.Tip);
                // Copies the sample fields into a new ordinal dictionary and overrides the page
                // field, so the preview shows a single page without touching the source
                // dictionary.
                var alanlar = new Dictionary<string, string>(veri.Alanlar, StringComparer.Ordinal)
                {
                    ["sayfa"] = "Sayfa 1 / 1",
                };
                // Record copy with only the field map replaced.
                _ornek = veri with { Alanlar = alanlar };
                _ornekTipi = M.Tip;
            }
            return _ornek;
        }
    }

    static EvrakYuzeyi()
    {
        AffectsMeasure<EvrakYuzeyi>(YakinlikProperty);
        AffectsRender<EvrakYuzeyi>(YakinlikProperty);
        // Surfaces are focusable by default so the Focus calls in the press handlers can take
        // keyboard focus.
        FocusableProperty.OverrideDefaultValue<EvrakYuzeyi>(true);
    }

    /// <summary>
    /// Looks up a theme brush for the current theme variant and falls back to the given brush when
    /// the key is missing or does not hold a brush.
    /// </summary>
    protected IBrush Firca(string anahtar, IBrush varsayilan) =>
        this.TryFindResource(anahtar, ActualThemeVariant, out var r) && r is IBrush b ? b : varsayilan;

    /// <summary>Kâğıt çerçevesi — seçili bantta daha belirgin.</summary>
    protected void CerceveCiz(DrawingContext context, Rect kagit)
    {
        // The frame is emphasised when this surface's Secim equals the designer's selected band;
        // the table surface compares the key "tablo".
        var secili = M.SeciliBant == Secim;
        var f = secili ? Firca("Tb.Brush.Accent", Brushes.DodgerBlue) : Firca("Tb.Brush.Text.Secondary", Brushes.Gray);
        using var _ = context.PushOpacity(secili ? 0.6 : 0.3);
        // Deflating by half the pen width keeps the stroke inside the clipped paper: a 2 px pen is
        // inset 1 px, a 1 px pen 0.5 px.
        context.DrawRectangle(null, new Pen(f, secili ? 2 : 1), kagit.Deflate(secili ? 1 : 0.5));
    }
}

/// <summary>
/// Evrakın bir bandı (üst / alt). Seçili alan mavi tutamaçlı kutu; işlem etiket tasarımcısı
/// ile aynı desen (imleç tutamacı, yerinde sürükleme).
/// </summary>
public sealed class EvrakBantYuzeyi : EvrakYuzeyi
{
    /// <summary>
    /// Band key, used both to fetch the band from the design and as this surface's selection key.
    /// </summary>
    private readonly string _bant;
    /// <summary>
    /// Pixel position at press time; drag offsets are always measured from here, not from the
    /// previous move.
    /// </summary>
    private Point _baslangic;
    /// <summary>
    /// Id of the field under the pointer, used only for the hover outline.
    /// </summary>
    private string? _uzerindeki;

    public EvrakBantYuzeyi(EvrakTasarimcisi m, string bant) : base(m)
    {
        _bant = bant ?? throw new ArgumentNullException(nameof(bant));
        ClipToBounds = true;
    }

    public override string Secim => _bant;

    private EvrakBandi Bant => M.Tasarim.Bant(_bant);

    /// <summary>
    /// Content width and band height in mm, scaled to pixels, with at least 1 px each way so that
    /// an empty band still gets a layout slot.
    /// </summary>
    protected override Size MeasureOverride(Size availableSize) =>
        new(Math.Max(1, M.Tasarim.IcerikGenisligi * Olcek), Math.Max(1, Bant.YukMm * Olcek));

    public Rect ElemanKutusu(EvrakElemani e)
    {
        ArgumentNullException.ThrowIfNull(e);
        var o = Olcek;
        // Boxes are at least 6 px on each side, so a zero-size field can still be hit and
        // outlined.
        return new Rect(e.X * o, e.Y * o, Math.Max(e.W * o, 6), Math.Max(e.H * o, 6));
    }

    /// <summary>
    /// The selected field counts only when this band is the selected band and the field passes
    /// Duzenlenebilir; otherwise there are no handles and no priority hit.
    /// </summary>
    private EvrakElemani? BuBanttakiSecili =>
        M.SeciliBant == _bant && M.Secili is { } e && EvrakTasarimcisi.Duzenlenebilir(e) ? e : null;

    /// <summary>Noktadaki boyutlandırma tutamacı (yalnızca eleman seçiliyken).</summary>
    public string? TutamacBul(Point p)
    {
        if (BuBanttakiSecili is not { } e) return null;
        var kutu = ElemanKutusu(e);
        foreach (var t in EtiketTasarimYuzeyi.Tutamaclar)
        {
            var m = EtiketTasarimYuzeyi.TutamacMerkezi(kutu, t);
            // A handle is hit within 5 px of its centre on both axes, a 10×10 px target that is
            // slightly larger than the 8×8 px square Render draws.
            if (Math.Abs(p.X - m.X) <= 5 && Math.Abs(p.Y - m.Y) <= 5) return t;
        }
        return null;
    }

    public EvrakElemani? ElemanBul(Point p)
    {
        // Zaten seçiliyken, üstünde başka bir alan olsa bile seçili alan önceliklidir —
        // aksi hâlde seçili alanın üstündeki tıklama onu bırakıp arkadaki alanı seçerdi.
        if (BuBanttakiSecili is { } secili && ElemanKutusu(secili).Contains(p)) return secili;

        var liste = Bant.Elemanlar;
        // Walks the list backwards so that, where boxes overlap, the field drawn last (the one on
        // top) wins; fields that fail Duzenlenebilir are never hit.
        for (var i = liste.Count - 1; i >= 0; i--)
        {
            var e = liste[i];
            if (!EvrakTasarimcisi.Duzenlenebilir(e)) continue;
            if (ElemanKutusu(e).Contains(p)) return e;
        }
        return null;
    }

    public void Bas(Point p)
    {
        _baslangic = p;
        // A handle exists only for this band's selected field, so a handle press resizes the field
        // with the selected id.
        if (TutamacBul(p) is { } t && M.SeciliId is { } sid)
        {
            M.SurukleBasla(_bant, sid, EtiketSurukleme.Boyutla, t);
            return;
        }
        // Pressing a field starts a move drag on it; pressing empty paper only selects the band.
        if (ElemanBul(p) is { } e) M.SurukleBasla(_bant, e.Id);
        else M.BantSec(_bant);
    }

    public void Surukle(Point p)
    {
        if (!M.Surukleniyor) return;
        var o = Olcek;
        // Converts the total pixel offset since the press to mm: a 45 px move at scale 4.54 passes
        // about 9.9 mm.
        M.SurukleHareket((p.X - _baslangic.X) / o, (p.Y - _baslangic.Y) / o);
    }

    public void Birak() => M.SurukleBitir();

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e);
        base.OnPointerPressed(e);
        if (!e.GetCurrentPoint(this).Properties.IsLeftButtonPressed) return;
        Focus();
        Bas(e.GetPosition(this));
        // Captures only once a drag has started, so moves and the release keep arriving after the
        // pointer leaves the surface.
        if (M.Surukleniyor) e.Pointer.Capture(this);
        e.Handled = true;
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e);
        base.OnPointerMoved(e);
        var p = e.GetPosition(this);
        // During a drag, moves only feed the drag; the cursor and hover outline stay as they were.
        if (M.Surukleniyor)
        {
            Surukle(p);
            return;
        }
        var tutamac = TutamacBul(p);
        // Field hit testing is skipped over a handle, so the resize cursor wins and no hover
        // outline appears.
        var eleman = tutamac is null ? ElemanBul(p) : null;
        Cursor = tutamac is not null ? new Cursor(EtiketTasarimYuzeyi.ImlecTuru(tutamac))
            : eleman is not null ? new Cursor(StandardCursorType.SizeAll) : Cursor.Default;
        // Üzerine gelinen alan değişince vurguyu yenile.
        if (eleman?.Id != _uzerindeki)
        {
            _uzerindeki = eleman?.Id;
            InvalidateVisual();
        }
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e);
        base.OnPointerReleased(e);
        // A release without an active drag, for example after only selecting the band, does
        // nothing.
        if (!M.Surukleniyor) return;
        Birak();
        e.Pointer.Capture(null);
    }

    protected override void OnPointerCaptureLost(PointerCaptureLostEventArgs e)
    {
        base.OnPointerCaptureLost(e);
        // Also ends the drag when capture is lost without a release.
        Birak();
    }

    protected override void OnPointerExited(PointerEventArgs e)
    {
        base.OnPointerExited(e);
        // Clears the hover outline when the pointer leaves, and redraws only if something was
        // highlighted.
        if (_uzerindeki is null) return;
        _uzerindeki = null;
        InvalidateVisual();
    }

    public override void Render(DrawingContext context)
    {
        ArgumentNullException.ThrowIfNull(context);
        var o = Olcek;
        var bant = Bant;
        // Paper rect in pixels from the control's top-left corner, matching MeasureOverride.
        var kagit = new Rect(0, 0, M.Tasarim.IcerikGenisligi * o, bant.YukMm * o);
        var ornek = Ornek;
        context.Custom(new EtiketTasarimYuzeyi.SkiaCizimi(kagit, c =>
        {
            // Kâğıt beyaz, ızgara nokta; bant baskıyla aynı çizilir.
            using (var kagitFircasi = new SkiaSharp.SKPaint { Color = SkiaSharp.SKColors.White })
                c.DrawRect(0, 0, (float)kagit.Width, (float)kagit.Height, kagitFircasi);

            // Clips after the fill so that grid dots and field content never spill past the paper.
            c.ClipRect(new SkiaSharp.SKRect(0, 0, (float)kagit.Width, (float)kagit.Height));
            using (var izgara = new SkiaSharp.SKPaint
                   { Color = new SkiaSharp.SKColor(15, 23, 42, 31), IsAntialias = true })
            {
                // Dots every 5 mm, starting one step in so none sit on the edges; at scale 4.54
                // they are about 22.7 px apart.
                var aralik = 5.0 * o;
                for (var x = aralik; x < kagit.Width; x += aralik)
                    for (var y = aralik; y < kagit.Height; y += aralik)
                        c.DrawCircle((float)x, (float)y, 0.6f, izgara);
            }
            // With the canvas scaled, BantCiz takes field positions and sizes in mm.
            c.Scale((float)o);
            EvrakCizici.BantCiz(c, bant.Elemanlar, ornek.Alanlar);
        }));
        CerceveCiz(context, kagit);

        var f = Firca("Tb.Brush.Accent", Brushes.DodgerBlue);
        // Örtü önce, seçili alanın altında kalsın.
        if (_uzerindeki is { } id && (id != M.SeciliId || M.SeciliBant != _bant) &&
            M.Eleman(_bant, id) is { } oe)
        {
            using var _ = context.PushOpacity(0.5);
            context.DrawRectangle(null, new Pen(f, 1), ElemanKutusu(oe));
        }

        // Nothing more to draw when this band has no selected editable field.
        if (BuBanttakiSecili is not { } e) return;
        var kutu = ElemanKutusu(e);
        context.DrawRectangle(null, new Pen(f, 1), kutu);
        foreach (var t in EtiketTasarimYuzeyi.Tutamaclar)
        {
            var m = EtiketTasarimYuzeyi.TutamacMerkezi(kutu, t);
            // Handle squares are 8 px wide, centred on each handle point, with rounded corners.
            var tk = new Rect(m.X - 4, m.Y - 4, 8, 8);
            context.DrawRectangle(Brushes.White, new Pen(f, 1), tk, 1.5, 1.5);
        }
    }
}

/// <summary>
/// Evrakın iç tablosu: başlık + ilk üç kalem (örnek veriyle) + "sayfalanır" notu — baskının
/// birebir önizlemesi. Tıklayınca kolon seçilir.
/// </summary>
public sealed class EvrakTabloYuzeyi : EvrakYuzeyi
{
    /// <summary>
    /// Fixed pixel strip under the rows that holds the dashed line and the note; it does not scale
    /// with zoom.
    /// </summary>
    public const double AltPay = 16;

    public EvrakTabloYuzeyi(EvrakTasarimcisi m) : base(m) { ClipToBounds = true; }

    public override string Secim => "tablo";

    /// <summary>Üç örnek satırla tablonun ekran boyu.</summary>
    private double TabloYuk =>
        (M.Tasarim.Tablo.BaslikYukMm + 3 * M.Tasarim.Tablo.SatirYukMm) * Olcek;

    /// <summary>
    /// Height is the header plus three rows in mm times scale, plus the strip: with an 8 mm header
    /// and 6 mm rows at scale 4.54, (8 + 18) × 4.54 ≈ 118 px, plus 16.
    /// </summary>
    protected override Size MeasureOverride(Size availableSize) =>
        new(Math.Max(1, M.Tasarim.IcerikGenisligi * Olcek), TabloYuk + AltPay);

    /// <summary>Noktadaki tablo kolonu (kâğıt x aralığında, mm).</summary>
    public EvrakKolonu? KolonBul(Point p)
    {
        var o = Olcek;
        // Each column owns the interval [x, x + width) in pixels, so a point on a shared border
        // belongs to the right-hand column and a point past the last column finds none.
        foreach (var (k, x) in EvrakCizici.KolonKonumlari(M.Tasarim))
            if (p.X >= x * o && p.X < (x + k.GenislikMm) * o) return k;
        return null;
    }

    /// <summary>
    /// A click outside every column passes null to KolonSec.
    /// </summary>
    public void Bas(Point p) => M.KolonSec(KolonBul(p)?.Id);

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e);
        base.OnPointerPressed(e);
        if (!e.GetCurrentPoint(this).Properties.IsLeftButtonPressed) return;
        Focus();
        Bas(e.GetPosition(this));
        e.Handled = true;
    }

    public override void Render(DrawingContext context)
    {
        ArgumentNullException.ThrowIfNull(context);
        var o = Olcek;
        var t = M.Tasarim;
        // Read here: the drawing below runs on the render thread, where styled properties such
        // as Yakinlik cannot be read.
        var tabloYuk = TabloYuk;
        var kagit = new Rect(0, 0, t.IcerikGenisligi * o, tabloYuk + AltPay);
        var ornek = Ornek;
        context.Custom(new EtiketTasarimYuzeyi.SkiaCizimi(kagit, c =>
        {
            using (var kagitFircasi = new SkiaSharp.SKPaint { Color = SkiaSharp.SKColors.White })
                c.DrawRect(0, 0, (float)kagit.Width, (float)kagit.Height, kagitFircasi);

            // Clips to the table height rather than the paper, so the note strip stays white even
            // if the rows overflow.
            c.ClipRect(new SkiaSharp.SKRect(0, 0, (float)kagit.Width, (float)tabloYuk));
            c.Scale((float)o);
            EvrakCizici.TabloBaslikCiz(c, t, 0);
            // Rows start below the header and advance by the row height in mm on the scaled
            // canvas.
            var y = (float)t.Tablo.BaslikYukMm;
            foreach (var k in ornek.Kalemler.Take(3))
            {
                EvrakCizici.KalemSatirCiz(c, t, k, y);
                y += (float)t.Tablo.SatirYukMm;
            }
        }));

        // Seçili kolon: yarı saydam dolgu + çerçeve.
        if (M.SeciliKolon is { } sk)
        {
            // Gets the selected column's left x by matching its id against the computed positions.
            var x = EvrakCizici.KolonKonumlari(t).First(k => k.Item1.Id == sk.Id).Item2;
            var f = Firca("Tb.Brush.Accent", Brushes.DodgerBlue);
            // The highlight covers the table rows only, not the note strip.
            var kolon = new Rect(x * o, 0, sk.GenislikMm * o, TabloYuk);
            using (context.PushOpacity(0.12)) context.DrawRectangle(f, null, kolon);
            context.DrawRectangle(null, new Pen(f, 1), kolon);
        }

        // "Sayfalanır" notu — tablonun altında kenardan kenara kesik bir çizgi, not çizginin
        // altındaki payda ortalanır.
        var notFircasi = Firca("Tb.Brush.Text.Secondary", Brushes.Gray);
        // The line sits at the top edge of the note strip.
        var cizgiY = kagit.Height - AltPay + 0.5;
        using (context.PushOpacity(0.4))
            context.DrawLine(new Pen(notFircasi, 1, new DashStyle([3, 3], 0)),
                new Point(0, cizgiY), new Point(kagit.Width, cizgiY));
        // Localised note text, formatted at 9 px.
        var not = new FormattedText(BilesenSeti.Controls.Localization.Loc.Get("EvrakTasarim.TabloDevam"),
            System.Globalization.CultureInfo.GetCultureInfo("tr-TR"), FlowDirection.LeftToRight,
            Typeface.Default, 9, notFircasi);
        // Centred in the strip both horizontally and vertically.
        using (context.PushOpacity(0.7))
            context.DrawText(not, new Point((kagit.Width - not.Width) / 2,
                kagit.Height - AltPay + (AltPay - not.Height) / 2));

        CerceveCiz(context, kagit);
    }
}
