/*
 * Builds a customer-facing window entirely in code, with a cart view and a full-screen message
 * view stacked in the same Panel. The window subscribes to the broadcast's Guncellendi event, and
 * each state it receives goes through Goster, which makes exactly one of the two views visible and
 * refills the texts and rows. Closing the window removes that subscription. On Opened, the window
 * looks for a non-primary screen; if one exists, it moves there and goes full screen. The static
 * brushes and the tr-TR culture are shared by every instance and every rendered row.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Satis;

/// <summary>
/// Perakende ikinci ekran: müşterinin baktığı, koyu temalı sepet penceresi.
/// Yayının modelini dinler. Pencereyi <see cref="IkinciEkranaYerles"/>
/// yerleştirir; ikinci ekran yoksa olduğu yerde kalır.
/// </summary>
public sealed class MusteriEkraniPenceresi : Window
{
    private static readonly IBrush Zemin = new LinearGradientBrush
    {
        StartPoint = new RelativePoint(0, 0, RelativeUnit.Relative),
        EndPoint = new RelativePoint(1, 1, RelativeUnit.Relative),
        GradientStops =
        {
            new GradientStop(Color.Parse("#0F172A"), 0),
            new GradientStop(Color.Parse("#1E293B"), 1),
        },
    };
    /// <summary>Miktar biçimi kültürden bağımsız olsun diye tam TR.</summary>
    private static readonly System.Globalization.CultureInfo Tr =
        System.Globalization.CultureInfo.GetCultureInfo("tr-TR");
    private static readonly IBrush Soluk = new SolidColorBrush(Color.Parse("#99FFFFFF"));
    private static readonly IBrush Cizgi = new SolidColorBrush(Color.Parse("#1AFFFFFF"));
    private static readonly IBrush ToplamRengi = new SolidColorBrush(Color.Parse("#6EE7B7"));

    private readonly MusteriEkraniYayini _yayin;
    /// <summary>
    /// Goster rewrites these on every state; only _karsilama gets fixed text, set once in the
    /// constructor.
    /// </summary>
    private readonly TextBlock _tur, _karsilama, _indirim, _toplam, _mesaj;
    private readonly ItemsControl _satirlar;
    /// <summary>
    /// Both views sit in the same Panel cell and overlap, so Goster toggles their visibility to
    /// show only one.
    /// </summary>
    private readonly Control _sepetGorunumu, _mesajGorunumu;

    public MusteriEkraniPenceresi(MusteriEkraniYayini yayin)
    {
        // The check runs before anything subscribes to or reads the broadcast.
        _yayin = yayin ?? throw new ArgumentNullException(nameof(yayin));
        Title = Loc.Get("MusteriEkrani.Baslik");
        Width = 800;
        Height = 600;
        Background = Zemin;
        Foreground = Brushes.White;
        WindowStartupLocation = WindowStartupLocation.CenterScreen;

        _tur = new TextBlock { FontSize = 20, FontWeight = FontWeight.SemiBold, Foreground = Soluk };
        _karsilama = new TextBlock
        {
            FontSize = 30,
            Foreground = Soluk,
            HorizontalAlignment = HorizontalAlignment.Center,
            Margin = new Thickness(0, 64, 0, 0),
        };
        _karsilama.Text = Loc.Get("MusteriEkrani.HosGeldiniz");

        _satirlar = new ItemsControl();
        // Every item in ItemsSource is drawn by Satir, so items must be MusteriEkraniSatiri for
        // the template to match.
        _satirlar.ItemTemplate = new FuncDataTemplate<MusteriEkraniSatiri>((s, _) => Satir(s));

        _indirim = new TextBlock { FontSize = 22, Foreground = Soluk, HorizontalAlignment = HorizontalAlignment.Right };
        _toplam = new TextBlock { FontSize = 64, FontWeight = FontWeight.ExtraBold, Foreground = ToplamRengi, HorizontalAlignment = HorizontalAlignment.Right };

        var ust = new DockPanel { Margin = new Thickness(32, 24, 32, 0) };
        var baslik = new TextBlock { Text = Loc.Get("Uygulama.Ad"), FontSize = 20, Foreground = Soluk };
        // The title is docked right and added before _tur, so _tur, as the last child, fills the
        // remaining width on the left.
        DockPanel.SetDock(baslik, Dock.Right);
        ust.Children.Add(baslik);
        ust.Children.Add(_tur);

        var toplamSeridi = new Border
        {
            Background = new SolidColorBrush(Color.Parse("#4D000000")),
            Padding = new Thickness(32, 20),
            Child = new DockPanel
            {
                Children =
                {
                    new TextBlock
                    {
                        Text = Loc.Get("MusteriEkrani.Toplam"),
                        FontSize = 28,
                        FontWeight = FontWeight.SemiBold,
                        Foreground = Soluk,
                        VerticalAlignment = VerticalAlignment.Center,
                    },
                    new StackPanel { HorizontalAlignment = HorizontalAlignment.Right, Children = { _indirim, _toplam } },
                },
            },
        };

        var sepet = new DockPanel();
        // The top and bottom parts are docked first, so the ScrollViewer, added last, fills the
        // space between them.
        DockPanel.SetDock(ust, Dock.Top);
        DockPanel.SetDock(toplamSeridi, Dock.Bottom);
        sepet.Children.Add(ust);
        sepet.Children.Add(toplamSeridi);
        // The welcome text and the rows share one Panel cell, so the welcome text, pushed 64 px
        // down, overlaps the start of the list whenever both are visible.
        sepet.Children.Add(new ScrollViewer
        {
            Margin = new Thickness(32, 12),
            Content = new Panel { Children = { _karsilama, _satirlar } },
        });
        _sepetGorunumu = sepet;

        _mesaj = new TextBlock
        {
            FontSize = 44,
            FontWeight = FontWeight.Bold,
            Foreground = Brushes.White,
            HorizontalAlignment = HorizontalAlignment.Center,
            TextWrapping = TextWrapping.Wrap,
            TextAlignment = TextAlignment.Center,
        };
        _mesajGorunumu = new StackPanel
        {
            VerticalAlignment = VerticalAlignment.Center,
            Spacing = 16,
            Margin = new Thickness(32),
            Children =
            {
                new TextBlock { Text = "✓", FontSize = 72, Foreground = ToplamRengi, HorizontalAlignment = HorizontalAlignment.Center },
                _mesaj,
            },
        };

        Content = new Panel { Children = { _sepetGorunumu, _mesajGorunumu } };

        // The window redraws on each update; the Closed handler below removes this handler so the
        // broadcast's event stops referencing a closed window.
        _yayin.Guncellendi += Goster;
        Closed += (_, _) => _yayin.Guncellendi -= Goster;
        Opened += (_, _) => IkinciEkranaYerles();
        // Draws the current state right away, so the window isn't blank until the next update.
        Goster(_yayin.Durum);
    }

    /// <summary>Test kancaları.</summary>
    internal string TurMetni => _tur.Text ?? "";
    internal string ToplamMetni => _toplam.Text ?? "";
    /// <summary>
    /// Returns null whenever the message view is hidden, whatever _mesaj still holds.
    /// </summary>
    internal string? MesajMetni => _mesajGorunumu.IsVisible ? _mesaj.Text : null;
    /// <summary>
    /// Returns a count only when ItemsSource implements IReadOnlyCollection; any other source reads
    /// as 0.
    /// </summary>
    internal int SatirSayisi => (_satirlar.ItemsSource as System.Collections.Generic.IReadOnlyCollection<MusteriEkraniSatiri>)?.Count ?? 0;
    internal bool KarsilamaGorunur => _sepetGorunumu.IsVisible && _karsilama.IsVisible;

    private void Goster(MusteriEkraniDurumu d)
    {
        // The message takes precedence: any non-null Mesaj hides the whole cart, including its
        // total.
        _mesajGorunumu.IsVisible = d.Mesaj != null;
        _sepetGorunumu.IsVisible = d.Mesaj == null;
        _mesaj.Text = d.Mesaj ?? "";
        _tur.Text = Loc.Get(d.Iade ? "MusteriEkrani.Iade" : "MusteriEkrani.Satis");
        _karsilama.IsVisible = d.Karsilama;
        _satirlar.ItemsSource = d.Satirlar;
        // The discount text is still formatted when it is hidden, but it only shows for amounts
        // above zero.
        _indirim.IsVisible = d.Indirim > 0;
        _indirim.Text = Loc.Format("MusteriEkrani.Indirim", ParaGosterimi.TlBicim(d.Indirim));
        _toplam.Text = ParaGosterimi.TlBicim(d.Toplam);
    }

    private static Control Satir(MusteriEkraniSatiri s)
    {
        var ad = new TextBlock
        {
            Text = s.Ad,
            FontSize = 24,
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
        };
        // For example, Miktar 1.25 with Birim "kg" gives "× 1,25 kg" (Turkish comma, at most three
        // decimals), while Miktar 2 with Birim "adet" gives "× 2", because "Adet" is matched
        // case-insensitively and left out.
        var adet = new TextBlock
        {
            Text = "× " + s.Miktar.ToString("0.###", Tr) + (s.Birim is { Length: > 0 } b && !b.Equals("Adet", StringComparison.OrdinalIgnoreCase) ? " " + b : ""),
            FontSize = 22,
            Foreground = Soluk,
            Margin = new Thickness(16, 0),
            VerticalAlignment = VerticalAlignment.Center,
        };
        var tutar = new TextBlock
        {
            Text = ParaGosterimi.TlBicim(s.Tutar),
            FontSize = 24,
            FontWeight = FontWeight.SemiBold,
            VerticalAlignment = VerticalAlignment.Center,
        };

        Grid.SetColumn(adet, 1);
        Grid.SetColumn(tutar, 2);
        // The name takes all the leftover width and trims with an ellipsis, while quantity and
        // amount size to their text, so a long name never pushes the amount off the row.
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto"),
            Children = { ad, adet, tutar },
        };

        // The bottom border alone draws a faint separator under each row.
        return new Border
        {
            BorderBrush = Cizgi,
            BorderThickness = new Thickness(0, 0, 0, 1),
            Padding = new Thickness(0, 12),
            Child = grid,
        };
    }

    /// <summary>
    /// Birincil olmayan bir ekran varsa pencereyi oraya taşıyıp tam ekran yapar;
    /// yoksa pencere olduğu yerde kalır.
    /// </summary>
    private void IkinciEkranaYerles()
    {
        // Screens can be null here; with several non-primary screens, the first one in Screens.All
        // wins.
        var ikinci = Screens?.All.FirstOrDefault(s => !s.IsPrimary);
        if (ikinci is null)
        {
            // The window keeps its centered 800×600 placement on the current screen.
            return;
        }

        // The window is moved onto the other screen's working area first, so the full-screen
        // switch that follows happens on that screen.
        Position = ikinci.WorkingArea.Position;
        WindowState = WindowState.FullScreen;
    }
}
