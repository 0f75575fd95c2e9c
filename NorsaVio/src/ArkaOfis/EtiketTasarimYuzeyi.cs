/*
 * Draws a label designer surface and turns mouse input into edits on the shared EtiketTasarimcisi
 * model. The control's size is the design's millimetre size times Olcek. Render first queues a
 * Skia operation for the paper, the 5 mm dot grid and the items, then draws the paper outline,
 * hover outline, selection handles and alignment guides with Avalonia on top. A press picks a
 * handle, then an item, then empty space, and starts a resize or move drag on the model. Moves
 * send the millimetre offset from the press point until release or capture loss ends the drag.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Rendering.SceneGraph;
using Avalonia.Skia;
using NorsaVio.Uygulama.Etiket;
using SkiaSharp;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Etiket kağıdı — öğeler arkadaki Skia çizimiyle;
/// seçili öğenin çerçevesi/tutamaçları + kılavuzlar Avalonia DrawingContext'te.
/// Sahne koordinatı = mm × Olcek (önizleme ölçeği).
/// </summary>
public sealed class EtiketTasarimYuzeyi : Control
{
    /// <summary>
    /// Pixels per millimetre at 96 DPI, about 3.78; with the default Yakinlik of 3, Olcek is about
    /// 11.34 px per mm.
    /// </summary>
    public const double PxMm = 96.0 / 25.4;
    public const double TutamacBoyu = 8.0;
    /// <summary>
    /// TutamacBul returns the first handle within range in this order, so on a tiny box where
    /// handles overlap, "nw" wins.
    /// </summary>
    public static readonly IReadOnlyList<string> Tutamaclar = new[] { "nw", "n", "ne", "e", "se", "s", "sw", "w" };
    public static readonly StyledProperty<double> YakinlikProperty =
        AvaloniaProperty.Register<EtiketTasarimYuzeyi, double>(nameof(Yakinlik), 3.0);

    private readonly EtiketTasarimcisi _tasarimci;
    private Point _baslangic;
    /// <summary>
    /// Id of the item under the pointer, used only for the hover outline.
    /// </summary>
    private string? _uzerindeki;

    public EtiketTasarimYuzeyi(EtiketTasarimcisi m)
    {
        _tasarimci = m ?? throw new ArgumentNullException(nameof(m));
        // Lets the paper outline, which is inflated by half a pixel, and the edge handles draw
        // past the control's bounds.
        ClipToBounds = false;
    }

    static EtiketTasarimYuzeyi()
    {
        // A zoom change alters both the measured size and every drawn coordinate.
        AffectsMeasure<EtiketTasarimYuzeyi>(YakinlikProperty);
        AffectsRender<EtiketTasarimYuzeyi>(YakinlikProperty);
        FocusableProperty.OverrideDefaultValue<EtiketTasarimYuzeyi>(true);
    }

    /// <summary>Mm → sahne pikseli çarpanı (önizleme yakınlığı).</summary>
    public double Yakinlik
    {
        get => GetValue(YakinlikProperty);
        set => SetValue(YakinlikProperty, value);
    }

    public double Olcek => PxMm * Yakinlik;
    private EtiketTasarimi T => _tasarimci.Tasarim;

    /// <summary>
    /// Must be called after the design's size or items change, because measure and render read them
    /// from the model and not from styled properties.
    /// </summary>
    public void Tazele() { InvalidateMeasure(); InvalidateVisual(); }

    protected override Size MeasureOverride(Size availableSize)
        => new(Math.Max(1, T.GenislikMm * Olcek), Math.Max(1, T.YukseklikMm * Olcek));

    public Rect ElemanKutusu(EtiketElemani e)
    {
        ArgumentNullException.ThrowIfNull(e);
        var o = Olcek;
        // A 6 px minimum keeps zero-sized items visible and clickable.
        return new Rect(e.X * o, e.Y * o, Math.Max(e.W * o, 6), Math.Max(e.H * o, 6));
    }

    public static Point TutamacMerkezi(Rect k, string tutamac)
    {
        ArgumentNullException.ThrowIfNull(tutamac);
        // The handle letters pick the edge: "w" gives Left, "e" gives Right, and no letter gives
        // the centre, so "ne" maps to (Right, Top) and "s" to (Center.X, Bottom).
        var x = tutamac.Contains('w', StringComparison.Ordinal) ? k.Left
              : tutamac.Contains('e', StringComparison.Ordinal) ? k.Right
              : k.Center.X;
        var y = tutamac.Contains('n', StringComparison.Ordinal) ? k.Top
              : tutamac.Contains('s', StringComparison.Ordinal) ? k.Bottom
              : k.Center.Y;
        return new Point(x, y);
    }

    /// <summary>Seçili öğenin tutamacını bul (yoksa null).</summary>
    public string? TutamacBul(Point p)
    {
        var s = _tasarimci.Secili;
        if (s == null || !EtiketTasarimcisi.Duzenlenebilir(s)) return null;
        var k = ElemanKutusu(s);
        foreach (var t in Tutamaclar)
        {
            var m = TutamacMerkezi(k, t);
            // The hit area is a 10 × 10 px square, slightly larger than the 8 px drawn handle.
            if (Math.Abs(p.X - m.X) <= 5 && Math.Abs(p.Y - m.Y) <= 5) return t;
        }
        return null;
    }

    /// <summary>Önce seçili öğe, sonra en üstteki (son çizilen) öğe.</summary>
    public EtiketElemani? ElemanBul(Point p)
    {
        var s = _tasarimci.Secili;
        // The selected item is checked first so it keeps the hit even when another item is drawn
        // over it. After that the list is walked backwards, so the topmost item wins.
        if (s != null && EtiketTasarimcisi.Duzenlenebilir(s) && ElemanKutusu(s).Contains(p)) return s;
        for (var i = T.Elemanlar.Count - 1; i >= 0; i--)
        {
            var e = T.Elemanlar[i];
            if (EtiketTasarimcisi.Duzenlenebilir(e) && ElemanKutusu(e).Contains(p)) return e;
        }
        return null;
    }

    /// <summary>İşaretçi-bas: önce tutamaç, sonra öğe, sonra boşluk.</summary>
    public void Bas(Point p)
    {
        _baslangic = p;
        var t = TutamacBul(p);
        // Resizing needs the selected id as well as a handle, because the drag is started by id.
        if (t != null && _tasarimci.SeciliId is { } sid)
        {
            _tasarimci.SurukleBasla(sid, EtiketSurukleme.Boyutla, t);
            return;
        }
        var e = ElemanBul(p);
        if (e != null) _tasarimci.SurukleBasla(e.Id, EtiketSurukleme.Tasi, "");
        else _tasarimci.SeciliId = null;
    }

    /// <summary>Sürükle: bas noktasından itibaren mm'ye çevir.</summary>
    public void Surukle(Point p)
    {
        if (!_tasarimci.Surukleniyor) return;
        var o = Olcek;
        // The offset is always measured from the press point, not from the last move. For example,
        // 34 px at a scale of 11.34 gives 3 mm.
        _tasarimci.SurukleHareket((p.X - _baslangic.X) / o, (p.Y - _baslangic.Y) / o);
    }

    public void Birak() => _tasarimci.SurukleBitir();

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e);
        base.OnPointerPressed(e);
        // Only the left button starts a selection or drag.
        if (!e.GetCurrentPoint(this).Properties.IsLeftButtonPressed) return;
        Focus();
        Bas(e.GetPosition(this));
        // The pointer is captured only when a drag started, so moves outside the control still
        // reach the drag.
        if (_tasarimci.Surukleniyor) e.Pointer.Capture(this);
        e.Handled = true;
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e);
        base.OnPointerMoved(e);
        var p = e.GetPosition(this);
        // While dragging, the cursor and hover state are left unchanged.
        if (_tasarimci.Surukleniyor) { Surukle(p); return; }
        var t = TutamacBul(p);
        var over = t == null ? ElemanBul(p) : null;
        Cursor = t != null ? new Cursor(ImlecTuru(t))
               : over != null ? new Cursor(StandardCursorType.SizeAll)
               : Cursor.Default;
        // The control redraws only when the hovered item changes.
        if (over?.Id != _uzerindeki) { _uzerindeki = over?.Id; InvalidateVisual(); }
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e);
        base.OnPointerReleased(e);
        if (!_tasarimci.Surukleniyor) return;
        Birak();
        e.Pointer.Capture(null);
    }

    protected override void OnPointerCaptureLost(PointerCaptureLostEventArgs e)
    {
        base.OnPointerCaptureLost(e);
        // Ending the drag here keeps it from staying active when capture is taken away.
        Birak();
    }

    protected override void OnPointerExited(PointerEventArgs e)
    {
        base.OnPointerExited(e);
        if (_uzerindeki == null) return;
        _uzerindeki = null;
        InvalidateVisual();
    }

    /// <summary>
    /// Maps a handle to its resize cursor; the default arm covers "sw".
    /// </summary>
    internal static StandardCursorType ImlecTuru(string t) => t switch
    {
        "n" or "s" => StandardCursorType.SizeNorthSouth,
        "e" or "w" => StandardCursorType.SizeWestEast,
        "nw" => StandardCursorType.TopLeftCorner,
        "se" => StandardCursorType.BottomRightCorner,
        "ne" => StandardCursorType.TopRightCorner,
        _ => StandardCursorType.BottomLeftCorner,
    };

    /// <summary>Kağıt, ızgara ve öğeler Skia'da; çerçeve, seçim ve kılavuzlar üstte.</summary>
    public override void Render(DrawingContext context)
    {
        ArgumentNullException.ThrowIfNull(context);
        var o = Olcek;
        var t = T;
        var kagit = new Rect(0, 0, t.GenislikMm * o, t.YukseklikMm * o);
        // A negative corner radius is treated as 0.
        var kose = Math.Max(0, t.KoseMm) * o;
        context.Custom(new SkiaCizimi(kagit, c =>
        {
            using var beyaz = new SKPaint { Color = SKColors.White, IsAntialias = true };
            var rr = new SKRoundRect(new SKRect(0, 0, (float)kagit.Width, (float)kagit.Height), (float)kose, (float)kose);
            c.DrawRoundRect(rr, beyaz);
            // The clip keeps grid dots and items inside the rounded paper.
            c.ClipRoundRect(rr, antialias: true);
            // hafif ızgara — 5 mm
            using var grid = new SKPaint { Color = new SKColor(15, 23, 42, 46), IsAntialias = true };
            // Dots start one step in, so none are drawn on the paper edge.
            var smm = 5 * o;
            for (var x = smm; x < kagit.Width; x += smm)
                for (var y = smm; y < kagit.Height; y += smm)
                    c.DrawCircle((float)x, (float)y, 0.6f, grid);
            // After scaling, items are drawn in millimetre units with sample data.
            c.Scale((float)o);   // öğeler mm uzayında
            foreach (var eleman in t.Elemanlar) EtiketCizici.ElemanCiz(c, eleman, EtiketVerisi.Ornek);
        }));
        var gri = Firca("Tb.Brush.Text.Secondary", Brushes.Gray);
        // A solid outline is used when Cerceve is set; otherwise the outline is dashed, 4 on and 3
        // off.
        var guide = t.Cerceve
            ? new Pen(gri)
            : new Pen(gri, dashStyle: new DashStyle(new double[] { 4, 3 }, 0));
        context.DrawRectangle(null, guide, kagit.Inflate(0.5), kose, kose);
        var accent = Firca("Tb.Brush.Accent", Brushes.DodgerBlue);
        var uzerindeki = _uzerindeki;
        // The half-opacity hover outline is skipped for the selected item and for an id the model
        // no longer finds.
        if (uzerindeki != null && uzerindeki != _tasarimci.SeciliId && _tasarimci.Eleman(uzerindeki) is { } e)
        {
            using (context.PushOpacity(0.5))
                context.DrawRectangle(null, new Pen(accent), ElemanKutusu(e));
        }
        if (_tasarimci.Secili is { } s && EtiketTasarimcisi.Duzenlenebilir(s))
        {
            var k = ElemanKutusu(s);
            context.DrawRectangle(null, new Pen(accent), k);
            foreach (var t2 in Tutamaclar)
            {
                var m = TutamacMerkezi(k, t2);
                // Each drawn handle is an 8 px square centred on the handle point.
                var kutu = new Rect(m.X - 4, m.Y - 4, 8, 8);
                context.DrawRectangle(Brushes.White, new Pen(accent), kutu, 1.5, 1.5);
            }
        }
        var pembe = new Pen(new SolidColorBrush(Color.FromRgb(236, 72, 153)));
        foreach (var r in _tasarimci.Kilavuzlar)
        {
            // Rounding and then adding 0.5 puts the 1 px line on a pixel centre so it stays crisp;
            // 10 mm at 11.34 gives 113.4, then 113, then 113.5.
            var p = Math.Round(r.Mm * o) + 0.5;
            if (r.Dikey) context.DrawLine(pembe, new Point(p, 0), new Point(p, kagit.Height));
            else context.DrawLine(pembe, new Point(0, p), new Point(kagit.Width, p));
        }
    }

    private IBrush Firca(string anahtar, IBrush varsayilan)
        => this.TryFindResource(anahtar, ActualThemeVariant, out var kaynak) && kaynak is IBrush b ? b : varsayilan;

    /// <summary>
    /// Wraps a callback so it can draw straight onto the Skia canvas during Avalonia rendering.
    /// </summary>
    internal sealed class SkiaCizimi : ICustomDrawOperation
    {
        private Rect sinir;
        private Action<SKCanvas> ciz;
        public SkiaCizimi(Rect sinir, Action<SKCanvas> ciz) { this.sinir = sinir; this.ciz = ciz; }
        public Rect Bounds => sinir;
        public bool HitTest(Point p) => sinir.Contains(p);
        /// <summary>
        /// Reference equality makes every new instance created by Render count as changed.
        /// </summary>
        public bool Equals(ICustomDrawOperation? other) => ReferenceEquals(this, other);

        public void Render(ImmediateDrawingContext context)
        {
            // Nothing is drawn when the Skia lease feature is unavailable.
            if (context.TryGetFeature<ISkiaSharpApiLeaseFeature>() is not { } lease) return;
            using var l = lease.Lease();
            var canvas = l.SkCanvas;
            // Save and Restore keep the callback's clip and scale from leaking out, even if it
            // throws.
            canvas.Save();
            try { ciz(canvas); }
            finally { canvas.Restore(); }
        }

        public void Dispose() { }
    }
}
