/*
 * Shows a borderless, topmost warning window saying a searched value was not found: a red top
 * stripe, a round barcode badge, a title, the searched text in a monospaced font when there is
 * any, and a hint. Every colour is bound to a theme resource through GetResourceObservable, so the
 * colours follow changes to those resources. When the window opens, the root border takes focus,
 * so key presses reach the window's OnKeyDown. That method closes the window on Enter and marks
 * every key handled. The close button is the only other way out; Esc does not close it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Satis;

/// <summary>
/// "Kayıt bulunamadı" uyarısı: kenarsız, en üstte duran, kırmızı vurgulu ayrı pencere.
/// Kapat düğmesi ya da Enter ile kapanır.
/// </summary>
public sealed class KayitBulunamadiPenceresi : Window
{
    /// <summary>
    /// Root border of the window; it takes focus on open so the window receives keys.
    /// </summary>
    readonly Border _kok;

    /// <summary>
    /// An empty search text hides the search band.
    /// </summary>
    public KayitBulunamadiPenceresi() : this("") { }
    /// <summary>Aranan metin pencerede gösterilir.</summary>
    public KayitBulunamadiPenceresi(string arama)
    {
        // A null becomes an empty string, so the Length check that decides the band's visibility
        // cannot fail.
        Arama = arama ?? "";
        Title = Loc.Get("Satis.KayitYok.Baslik");
        Width = 560; SizeToContent = SizeToContent.Height;
        CanResize = false; ShowInTaskbar = false;
        // With no title bar, the corner close button and Enter are the only ways to close the
        // window.
        WindowDecorations = WindowDecorations.None;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        Topmost = true;

        // Sağ üstte kapat düğmesi.
        var kapat = new Button
        {
            Focusable = false, IsTabStop = false,
            Background = Brushes.Transparent, BorderThickness = new Thickness(0), Padding = new Thickness(10),
            MinWidth = 0, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top,
            Content = new TbIcon { IconKey = "Close", Size = 22 },
        };
        ToolTip.SetTip(kapat, Loc.Get("Satis.KayitYok.Kapat"));
        kapat.Click += (_, _) => Close();

        // Barkod rozeti.
        var rozet = new Border
        {
            Width = 96, Height = 96, CornerRadius = new CornerRadius(48),
            HorizontalAlignment = HorizontalAlignment.Center,
            Child = new TbIcon { IconKey = "BarcodeOff", Size = 52, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center },
        };
        rozet.Bind(Border.BackgroundProperty, rozet.GetResourceObservable("Kasa.KirmiziZemin"));
        ((TbIcon)rozet.Child!).Bind(TbIcon.ForegroundProperty, rozet.GetResourceObservable("Kasa.Kirmizi"));
        BaslikText = new TextBlock
        {
            Text = Loc.Get("Satis.KayitYok.Baslik"), FontSize = 38, FontWeight = FontWeight.Bold,
            HorizontalAlignment = HorizontalAlignment.Center, TextAlignment = TextAlignment.Center,
            Margin = new Thickness(0, 18, 0, 0),
        };
        BaslikText.Bind(TextBlock.ForegroundProperty, BaslikText.GetResourceObservable("Kasa.Metin"));
        var aramaBandi = new TextBlock
        {
            Text = Arama, IsVisible = Arama.Length > 0,
            FontSize = 26, FontWeight = FontWeight.SemiBold, LetterSpacing = 1.5,
            HorizontalAlignment = HorizontalAlignment.Center, TextAlignment = TextAlignment.Center,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 8, 0, 0),
        };
        aramaBandi.Classes.Add("mono"); // aranan değer eş genişlikli yazıyla
        aramaBandi.Bind(TextBlock.ForegroundProperty, aramaBandi.GetResourceObservable("Kasa.Kirmizi"));
        var ipucu = new TextBlock
        {
            Text = Loc.Get("Satis.KayitYok.Ipucu"), FontSize = 15,
            HorizontalAlignment = HorizontalAlignment.Center,
            Margin = new Thickness(0, 22, 0, 0),
        };
        ipucu.Bind(TextBlock.ForegroundProperty, ipucu.GetResourceObservable("Kasa.MetinSoluk"));
        var serit = new Border { Height = 8 };
        serit.Bind(Border.BackgroundProperty, serit.GetResourceObservable("Kasa.DegradeKirmizi"));

        var icerik = new StackPanel
        {
            Margin = new Thickness(36, 34, 36, 30),
            Children = { rozet, BaslikText, aramaBandi, ipucu },
        };
        // The border can take focus but shows no focus outline.
        _kok = new Border { BorderThickness = new Thickness(1), Focusable = true, FocusAdorner = null, Child = new DockPanel
        {
            LastChildFill = true,
            Children = { serit, new Panel { Children = { icerik, kapat } } },
        }};
        // The stripe is docked to the top, and LastChildFill lets the panel take the rest of the
        // space.
        DockPanel.SetDock(serit, Dock.Top);
        _kok.Bind(Border.BackgroundProperty, _kok.GetResourceObservable("Kasa.Kart"));
        _kok.Bind(Border.BorderBrushProperty, _kok.GetResourceObservable("Kasa.Kirmizi"));
        Content = _kok;
        Opened += (_, _) => _kok.Focus();
    }

    public string Arama { get; }
    internal TextBlock BaslikText { get; }

    /// <summary>Enter pencereyi kapatır; tüm tuşlar burada yutulur.</summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Only Enter closes. Because Handled is set for every key, no later handler of this event
        // acts on keys pressed while the warning is open.
        base.OnKeyDown(e);
        if (e.Key == Key.Enter) Close();
        e.Handled = true;
    }
}
