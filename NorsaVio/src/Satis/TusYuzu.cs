/*
 * Lays out a button face in a single root Panel. When the image fills the button, it is added
 * first, with an optional dark overlay over it. Then one vertical stack is placed for each of the
 * nine anchor points, so the text is drawn above the background. Coz turns each stack's items into
 * controls. It returns null for anything with nothing to show, and for the image when the image is
 * already the background, so one Image instance is never placed twice. ResmiOlcekle is called
 * separately, and only for images that are not used as backgrounds.
 */
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Media;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.Ayarlar;

namespace NorsaVio.Satis;

/// <summary>
/// Satış ekranı tuşlarının yüzünü ayarlardaki yerleşimle kurar.
/// Yerleşimin tamamı kapsayıcı bir <see cref="Panel"/>'e oturur; resim zemin konumundaysa tüm tuşu kaplar
/// ve esnek konumda üstüne yarı saydam koyu bir örtü gelir.
/// Diğer konumlarda resmin yüksekliği tuş boyutuna göre <see cref="ResmiOlcekle"/> ile izlenir.
/// </summary>
public static class TusYuzu
{
    public const double Orani = 1.0;

    /// <summary>Zemini kaplayan resmin üstüne konan koyu örtünün saydamlığı.</summary>
    private const double ZeminKarartmasi = 0.35;

    /// <summary>Ögeleri yerleşimdeki noktalara göre dizerek tuş yüzünü kurar.</summary>
    public static Panel Kur(TusYuzuGirdisi girdi, TusYerlesimi yerlesim)
    {
        System.ArgumentNullException.ThrowIfNull(girdi);
        System.ArgumentNullException.ThrowIfNull(yerlesim);
        Panel kok = new Panel();
        OgeYerlesimi resimYerlesim = yerlesim.Resim;
        bool dikeyOrtali = yerlesim.DikeyOrtalanir(girdi.Resim != null, girdi.Detay.Length > 0, girdi.Fiyat.Length > 0);
        // Tuşu tümüyle kaplayan resim (çerçeveli tümüyle sığdır, esnek kırparak doldur) zemin olur.
        bool zeminKaplar = girdi.Resim != null && resimYerlesim.Goster
            && (resimYerlesim.Konum is TusKonumu.Cerceveli or TusKonumu.Esnek);
        // The image becomes the background only when it exists, is shown, and uses the Cerceveli
        // or Esnek position. Coz receives this flag, so it does not add the image to a stack as
        // well.
        if (zeminKaplar)
        {
            Image zemin = girdi.Resim!;
            // Esnek fills the whole button and crops the overflow. Cerceveli shows the whole image
            // and may leave empty bands.
            zemin.Stretch = resimYerlesim.Konum == TusKonumu.Esnek ? Stretch.UniformToFill : Stretch.Uniform;
            zemin.HorizontalAlignment = HorizontalAlignment.Stretch;
            zemin.VerticalAlignment = VerticalAlignment.Stretch;
            zemin.Margin = new Thickness(resimYerlesim.Bosluk);
            // Panel draws later children on top, so the order matters: image first, then the
            // overlay, then the text stacks.
            kok.Children.Add(zemin);
            // The overlay is added only for Esnek. It ignores hit testing, so pointer input
            // reaches the button underneath.
            if (resimYerlesim.Konum == TusKonumu.Esnek)
                kok.Children.Add(new Rectangle { Fill = Brushes.Black, Opacity = ZeminKarartmasi, IsHitTestVisible = false });
        }

        // The stacks overlap inside the same Panel. Their order follows Noktalar, from top-left to
        // bottom-right.
        foreach (TusKonumu nokta in Noktalar)
        {
            IReadOnlyList<TusOgesi> bu = yerlesim.Noktadakiler(nokta);
            if (bu.Count == 0) continue;
            (HorizontalAlignment yatay, VerticalAlignment dusey) = Hizalar(nokta);
            if (dikeyOrtali) dusey = VerticalAlignment.Center;
            StackPanel kutu = new StackPanel { Spacing = 2, HorizontalAlignment = yatay, VerticalAlignment = dusey };
            // Like the overlay, stacks ignore hit testing so the button still receives clicks.
            kutu.IsHitTestVisible = false;
            foreach (TusOgesi ogesi in bu)
            {
                Control? oge = Coz(ogesi, girdi, yerlesim, zeminKaplar, yatay);
                if (oge != null) kutu.Children.Add(oge);
            }
            // A point can list items that all resolve to null, for example only Detay when the
            // detail is empty. Such a stack is dropped.
            if (kutu.Children.Count > 0) kok.Children.Add(kutu);
        }
        return kok;
    }

    /// <summary>
    /// The middle column maps to Stretch, so text spans the full width and Yazi centres it. The
    /// default arm covers SagAlt and any other value, placing it at the bottom right.
    /// </summary>
    private static (HorizontalAlignment Yatay, VerticalAlignment Dusey) Hizalar(TusKonumu konum) => konum switch
    {
        TusKonumu.SolUst => (HorizontalAlignment.Left, VerticalAlignment.Top),
        TusKonumu.Ust => (HorizontalAlignment.Stretch, VerticalAlignment.Top),
        TusKonumu.SagUst => (HorizontalAlignment.Right, VerticalAlignment.Top),
        TusKonumu.Sol => (HorizontalAlignment.Left, VerticalAlignment.Center),
        TusKonumu.Orta => (HorizontalAlignment.Stretch, VerticalAlignment.Center),
        TusKonumu.Sag => (HorizontalAlignment.Right, VerticalAlignment.Center),
        TusKonumu.SolAlt => (HorizontalAlignment.Left, VerticalAlignment.Bottom),
        TusKonumu.Alt => (HorizontalAlignment.Stretch, VerticalAlignment.Bottom),
        _ => (HorizontalAlignment.Right, VerticalAlignment.Bottom)
    };

    private static TextAlignment Yazi(HorizontalAlignment yatay) =>
        yatay == HorizontalAlignment.Left ? TextAlignment.Left :
        yatay == HorizontalAlignment.Right ? TextAlignment.Right : TextAlignment.Center;

    /// <summary>Kutu içindeki tek ögeyi kurar; gösterilecek bir şey yoksa null döner.</summary>
    private static Control? Coz(TusOgesi oge, TusYuzuGirdisi girdi, TusYerlesimi yerlesim, bool kapli, HorizontalAlignment yatay)
    {
        OgeYerlesimi o = yerlesim[oge];
        Thickness bosluk = new Thickness(o.Bosluk);
        switch (oge)
        {
            case TusOgesi.Resim:
                // Returns null when there is no image, or when the image is already the
                // background.
                if (girdi.Resim == null || kapli) return null;
                girdi.Resim.Margin = bosluk;
                girdi.Resim.Stretch = Stretch.Uniform;
                // In the middle column the image is centred instead of stretched.
                girdi.Resim.HorizontalAlignment = yatay == HorizontalAlignment.Stretch ? HorizontalAlignment.Center : yatay;
                return girdi.Resim;
            case TusOgesi.Ad:
                // The name may wrap to 2 lines when a detail or price is shown, and to 3 lines
                // otherwise.
                bool digerleriVar = girdi.Detay.Length > 0 || girdi.Fiyat.Length > 0;
                // A size of zero or less falls back to 13. Line height is 1.25 times the size, so
                // 13 gives 16.25.
                return new TextBlock { Text = girdi.Etiket,
                    FontSize = girdi.AdBoyu > 0 ? girdi.AdBoyu : 13, FontWeight = girdi.AdKalin ? FontWeight.Bold : FontWeight.SemiBold,
                    TextAlignment = Yazi(yatay), TextWrapping = TextWrapping.Wrap, TextTrimming = TextTrimming.CharacterEllipsis,
                    MaxLines = digerleriVar ? 2 : 3, Margin = bosluk, LineHeight = (girdi.AdBoyu > 0 ? girdi.AdBoyu : 13) * 1.25,
                    Classes = { "kasa" } };
            case TusOgesi.Detay:
                if (girdi.Detay.Length == 0) return null;
                TextBlock detay = new TextBlock { Text = girdi.Detay,
                    FontSize = girdi.DetayBoyu > 0 ? girdi.DetayBoyu : 11, FontWeight = girdi.DetayKalin ? FontWeight.Bold : FontWeight.Normal, TextAlignment = Yazi(yatay),
                    TextTrimming = TextTrimming.CharacterEllipsis, MaxLines = 1, Opacity = 0.9, Margin = bosluk,
                    Classes = { "kasa" } };
                // Foreground is set only when a brush comes back. Otherwise the colour from styles
                // or inheritance stays.
                IBrush? detayFircasi = KasaKaynak.Firca(girdi.DetayRengi);
                if (detayFircasi != null) detay.Foreground = detayFircasi;
                return detay;
            // Handles Fiyat and any other item value. An empty price returns null.
            default:
                if (girdi.Fiyat.Length == 0) return null;
                return new TextBlock { Text = girdi.Fiyat, FontSize = 12, FontWeight = FontWeight.Bold, Opacity = 0.85, Margin = bosluk,
                    TextAlignment = Yazi(yatay), TextTrimming = TextTrimming.CharacterEllipsis, MaxLines = 1, Classes = { "kasa" } };
        }
    }

    /// <summary>Zemin olmayan resmin yüksekliğini tuş yüksekliğinin ayardaki oranına bağlar.</summary>
    public static void ResmiOlcekle(Control tus, Image? resim, TusYerlesimi yerlesim)
    {
        System.ArgumentNullException.ThrowIfNull(tus);
        System.ArgumentNullException.ThrowIfNull(yerlesim);
        if (resim == null || !yerlesim.Resim.Goster || yerlesim.Resim.Konum is TusKonumu.Cerceveli or TusKonumu.Esnek) return;
        // The size setting is treated as a percentage clamped to 10–100. A setting of 40 on a
        // 120-high button gives a 48-high image, and 150 is capped to the full height.
        double oran = System.Math.Clamp(yerlesim.ResimBoyu, 10, 100) / 100.0;
        // The height is updated only when the button's size changes, and it is never allowed to go
        // negative.
        tus.SizeChanged += (_, e) => resim.Height = System.Math.Max(0, e.NewSize.Height * oran);
    }

    private static readonly TusKonumu[] Noktalar = [TusKonumu.SolUst, TusKonumu.Ust, TusKonumu.SagUst,
        TusKonumu.Sol, TusKonumu.Orta, TusKonumu.Sag, TusKonumu.SolAlt, TusKonumu.Alt, TusKonumu.SagAlt];
}
