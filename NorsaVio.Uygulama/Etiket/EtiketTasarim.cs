/*
 * Computes snapping for the label designer: while an element is dragged or resized, its edges and
 * centre are pulled onto nearby label or element lines, and the result is rounded to hundredths of
 * a millimetre. Kenarlar gathers the candidate lines, and Yapistir snaps one coordinate to the
 * first line within Esik, or else to the nearest half millimetre. Tasi and Boyutla apply this to a
 * box and return the new box; Tasi also returns the guides that matched.
 */
namespace NorsaVio.Uygulama.Etiket;

/// <summary>
/// Düzenleyicinin kılavuz/yapışma kuralları. Yuvarlama, yarım yukarı yuvarlayan <c>JsYuvarla</c> ile yapılır
/// (Yuzdelik/Yapistir).
/// </summary>
public readonly record struct EtiketKilavuzu(bool Dikey, double Mm);

public readonly record struct EtiketKutusu(double X, double Y, double W, double H);

public static class EtiketYapismasi
{
    /// <summary>Yapışma eşiği (mm).</summary>
    public const double Esik = 0.7;

    /// <summary>JS Math.round gibi yarım yukarı yuvarlama.</summary>
    public static double JsYuvarla(double v) => Math.Floor(v + 0.5);

    /// <summary>Yuzdelik = JsYuvarla(v*100)/100.</summary>
    public static double Yuzdelik(double v) => JsYuvarla(v * 100d) / 100d;

    /// <summary>
    /// The first edge within the threshold wins in list order, not the nearest one. With edges 0,
    /// 25, 50: 24.5 snaps to 25, while 10.3 misses every edge and becomes JsYuvarla(20.6)/2 = 10.5.
    /// </summary>
    public static (double Deger, bool Yapisti) Yapistir(double deger, IReadOnlyList<double> kenarlar)
    {
        ArgumentNullException.ThrowIfNull(kenarlar);
        foreach (var kenar in kenarlar)
            if (Math.Abs(deger - kenar) < Esik) return (kenar, true);
        return (JsYuvarla(deger * 2d) / 2d, false);
    }

    /// <summary>
    /// The label's left, centre and right come first, so they take priority over element edges. The
    /// element with haricId is skipped so that a moved box cannot snap to its own old position.
    /// </summary>
    public static (List<double> X, List<double> Y) Kenarlar(EtiketTasarimi t, string? haricId)
    {
        ArgumentNullException.ThrowIfNull(t);
        var xs = new List<double> { 0, t.GenislikMm / 2d, t.GenislikMm };
        var ys = new List<double> { 0, t.YukseklikMm / 2d, t.YukseklikMm };
        foreach (var d in t.Elemanlar)
        {
            if (d.Id == haricId) continue;
            xs.AddRange([d.X, d.X + d.W / 2d, d.X + d.W]);
            ys.AddRange([d.Y, d.Y + d.H / 2d, d.Y + d.H]);
        }
        return (xs, ys);
    }

    public static (EtiketKutusu Sonuc, List<EtiketKilavuzu> Kilavuzlar) Tasi(
        EtiketTasarimi t, string id, EtiketKutusu bas, double dxMm, double dyMm)
    {
        ArgumentNullException.ThrowIfNull(t);
        var (xs, ys) = Kenarlar(t, id);
        var kilavuzlar = new List<EtiketKilavuzu>();
        double x = bas.X + dxMm, y = bas.Y + dyMm;

        // All three candidates are computed; left beats right beats centre, and at most one
        // vertical guide is added.
        var (xSol, xSolOk) = Yapistir(x, xs);
        var (xSag, xSagOk) = Yapistir(x + bas.W, xs);
        var (xMerkez, xMerkezOk) = Yapistir(x + bas.W / 2d, xs);
        if (xSolOk) { x = xSol; kilavuzlar.Add(new EtiketKilavuzu(true, xSol)); }
        else if (xSagOk) { x = xSag - bas.W; kilavuzlar.Add(new EtiketKilavuzu(true, xSag)); }
        else if (xMerkezOk) { x = xMerkez - bas.W / 2d; kilavuzlar.Add(new EtiketKilavuzu(true, xMerkez)); }
        else x = xSol;

        var (yUst, yUstOk) = Yapistir(y, ys);
        var (yAlt, yAltOk) = Yapistir(y + bas.H, ys);
        var (yMerkez, yMerkezOk) = Yapistir(y + bas.H / 2d, ys);
        if (yUstOk) { y = yUst; kilavuzlar.Add(new EtiketKilavuzu(false, yUst)); }
        else if (yAltOk) { y = yAlt - bas.H; kilavuzlar.Add(new EtiketKilavuzu(false, yAlt)); }
        else if (yMerkezOk) { y = yMerkez - bas.H / 2d; kilavuzlar.Add(new EtiketKilavuzu(false, yMerkez)); }
        else y = yUst;

        // The box stays at least 1 mm inside the label. With W = 20 and a label 50 mm wide, x is
        // limited to the range -19 to 49.
        x = Math.Min(Math.Max(x, -bas.W + 1d), t.GenislikMm - 1d);
        y = Math.Min(Math.Max(y, -bas.H + 1d), t.YukseklikMm - 1d);
        var sonuc = bas with { X = Yuzdelik(x), Y = Yuzdelik(y) };
        return (sonuc, kilavuzlar);
    }

    /// <summary>
    /// Yeniden boyutlandırma. <paramref name="tutamac"/> 'n'/'e'/'s'/'w' parçalarından oluşur (n+e, e, s+w
    /// vb. kombinasyonlar): o kenarlar kaydırılır ve kenarlara yapıştırılır; genişlik en az 1 mm,
    /// yükseklik en az 0.2 mm kalır.
    /// </summary>
    public static EtiketKutusu Boyutla(EtiketTasarimi t, string id, EtiketKutusu bas, string tutamac, double dxMm, double dyMm)
    {
        ArgumentNullException.ThrowIfNull(t);
        ArgumentNullException.ThrowIfNull(tutamac);
        var (xs, ys) = Kenarlar(t, id);
        double x = bas.X, y = bas.Y, w = bas.W, h = bas.H;
        // Each letter in the handle is tested on its own, so "se" moves both the right and bottom
        // edges; the east and south sides keep X and Y fixed and change only the size.
        if (tutamac.Contains('e', StringComparison.Ordinal))
            w = Math.Max(1d, Yapistir(bas.X + bas.W + dxMm, xs).Deger - bas.X);
        if (tutamac.Contains('s', StringComparison.Ordinal))
            h = Math.Max(0.2d, Yapistir(bas.Y + bas.H + dyMm, ys).Deger - bas.Y);
        if (tutamac.Contains('w', StringComparison.Ordinal))
        {
            // The new left edge is capped at 1 mm before the right edge, so the width stays at
            // least 1 mm. With X = 10, W = 20 and dx = -3, nx = 7, w = 23 and x = 7.
            var nx = Math.Min(Yapistir(bas.X + dxMm, xs).Deger, bas.X + bas.W - 1d);
            w = bas.W + (bas.X - nx);
            x = nx;
        }
        if (tutamac.Contains('n', StringComparison.Ordinal))
        {
            var ny = Math.Min(Yapistir(bas.Y + dyMm, ys).Deger, bas.Y + bas.H - 0.2d);
            h = bas.H + (bas.Y - ny);
            y = ny;
        }
        return new EtiketKutusu(Yuzdelik(x), Yuzdelik(y), Yuzdelik(w), Yuzdelik(h));
    }
}
