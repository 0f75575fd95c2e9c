/*
 * Builds a list window's frame in code: the constructor empties the panel the base dialog built,
 * then stacks a header strip, a hidden toolbar, Band and Govde in a DockPanel, with Mesgul layered
 * over all of it. Subclasses fill the header's action stack, may swap the left header block or set
 * a toolbar, and write the subtitle through AltBaslikYaz. With a count and a caption, AltBaslikYaz
 * uses one localized format; with an empty caption it uses only the count format; with a null
 * count it shows the caption alone. A custom template replaces the default window chrome, and
 * sizing happens only when ShowDialogAsync runs.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.Satis;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Bir LİSTENİN etrafında dönen pencerelerin atası. Ortak kabuğu kurar (ikon/başlık şeridi +
/// araç çubuğu + kapat + bant + meşgul katmanı). Alt sınıf şeritteki ETKİNLİKLERİ ve araç
/// çubuğunu (filtre/ara) verir, gerisi buradan gelir.
/// </summary>
public abstract class ListePenceresi : ArkaOfisDialog
{
    /// <summary>
    /// Ellipsis trimming lets a long title shrink inside the star column instead of pushing the
    /// action buttons out.
    /// </summary>
    private readonly TextBlock _baslik = new()
    { FontSize = 16, FontWeight = FontWeight.SemiBold, TextTrimming = TextTrimming.CharacterEllipsis };
    private readonly TextBlock _altBaslik = new()
    { FontSize = 12, TextTrimming = TextTrimming.CharacterEllipsis };
    private readonly StackPanel _eylemler = new() { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Center };
    /// <summary>
    /// Starts hidden; the AracCubugu setter ties its visibility to whether it holds a child.
    /// </summary>
    private readonly Border _aracCubugu;
    private readonly TbIcon _simge = new() { Size = 18, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
    private readonly ContentControl _solKap = new() { VerticalAlignment = VerticalAlignment.Center };
    /// <summary>
    /// Keeps the built-in left block so OzelBaslik can restore it and tell it apart from a custom
    /// one.
    /// </summary>
    private readonly Control _varsayilanSol;

    protected ListePenceresi(Kabuk kabuk, string baslikAnahtari, string simge, double genislik = 1200, double yukseklik = 760)
        : base(kabuk, baslikAnahtari, genislik, yukseklik)
    {
        // No dialog buttons are shown; the header supplies its own close button instead.
        Buttons = DialogButtons.None;
        Padding = new Thickness(0);
        // Title is copied once here, so later title changes must go through BaslikMetni.
        _baslik.Text = Title;
        _simge.IconKey = simge;
        // Binding through a DynamicResourceExtension makes the brush follow theme changes at run
        // time.
        _simge[!TbIcon.ForegroundProperty] = Kaynak("Tb.Brush.Accent");
        _altBaslik[!TextBlock.ForegroundProperty] = Kaynak("Tb.Brush.Text.Secondary");

        // Sol blok: simge rozeti (vurgulu zemin) + BAŞLIK ÜSTTE, alt başlık ALTINDA.
        var rozet = new Border
        {
            Width = 36, Height = 36, CornerRadius = new CornerRadius(8),
            [!Border.BackgroundProperty] = Kaynak("Tb.Brush.AccentSubtle"),
            Child = _simge
        };
        var kapat = new Button
        {
            Content = new TbIcon { IconKey = "Close", Size = 20 }, Padding = new Thickness(6),
            VerticalAlignment = VerticalAlignment.Center, Classes = { "subtle" },
            [ToolTip.TipProperty] = Loc.Get("Common.Close")
        };
        // Closes without a result value.
        kapat.Click += (_, _) => Close();

        var solBlok = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 12, Children =
        {
            rozet,
            new StackPanel { VerticalAlignment = VerticalAlignment.Center, Children = { _baslik, _altBaslik } }
        } };
        _varsayilanSol = solBlok;
        _solKap.Content = solBlok;

        var sag = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Children = { _eylemler, kapat } };
        Grid.SetColumn(sag, 1);

        // Column 0 (star) holds _solKap and column 1 (Auto) holds actions plus close, so the right
        // side keeps its natural width and the left side absorbs any shrinking.
        var resimsiBant = new Border
        {
            Padding = new Thickness(20, 12), BorderThickness = new Thickness(0, 0, 0, 1),
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Divider"),
            Child = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), Children = { _solKap, sag } }
        };

        _aracCubugu = new Border
        {
            Padding = new Thickness(16, 12), BorderThickness = new Thickness(0, 0, 0, 1),
            [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Divider"), IsVisible = false
        };

        // Temel sınıfın kurduğu paneli söküp Band/Govde'yi yeni düzene taşıyoruz; böylece hiçbir
        // denetim iki ebeveynli olmuyor.
        if (Content is Panel eskiPanel)
        {
            // Inner DockPanels are emptied first so that Band and Govde, if nested there, are
            // detached before being re-added below.
            foreach (var dokPanel in eskiPanel.Children.OfType<DockPanel>()) dokPanel.Children.Clear();
            eskiPanel.Children.Clear();
        }
        Band.Margin = new Thickness(12, 12, 12, 0);
        Govde.Margin = new Thickness(12);
        DockPanel.SetDock(resimsiBant, Dock.Top);
        DockPanel.SetDock(_aracCubugu, Dock.Top);
        // DockPanel docks children in order, so header, toolbar and Band stack top-down and Govde,
        // added last without a dock, fills the rest.
        DockPanel.SetDock(Band, Dock.Top);

        // Mesgul is the second child of a plain Panel, so it covers the whole DockPanel rather
        // than taking its own slot.
        Content = new Panel
        {
            Children =
            {
                new DockPanel { Children = { resimsiBant, _aracCubugu, Band, Govde } },
                Mesgul
            }
        };
        // The template draws a surface background that ignores hit tests and hosts the content in
        // named parts registered in the template's name scope so they can be found by name.
        Template = new FuncControlTemplate<ListePenceresi>((_, ns) => new Panel
        {
            Children =
            {
                new Border
                {
                    [!Border.BackgroundProperty] = Kaynak("Tb.Brush.Surface"),
                    IsHitTestVisible = false
                },
                new VisualLayerManager { Name = "PART_VisualLayerManager", Child = new ContentPresenter { Name = "PART_ContentPresenter", [!ContentPresenter.ContentProperty] = this[!ContentControl.ContentProperty] }.RegisterInNameScope(ns) }.RegisterInNameScope(ns)
            }
        });
    }

    /// <summary>Sol blok yerine gösterilecek özel denetim (örn. imleçli filtre). Null → varsayılan.</summary>
    protected Control? OzelBaslik
    {
        // Returns null while the default block is shown, otherwise the current content as a
        // Control.
        get => _solKap.Content == _varsayilanSol ? null : _solKap.Content as Control;
        // Assigning null puts the default block back, undoing any custom header.
        set => _solKap.Content = value ?? _varsayilanSol;
    }

    /// <summary>Pencereyi açmadan önce sahibinin ölçüsüne göre boyutlandırır.</summary>
    public override Task<bool> ShowDialogAsync(Window owner)
    {
        // Sizing is done here because the owner is only known at show time.
        AnaPencereOlcusu.Kapla(this, owner);
        return base.ShowDialogAsync(owner);
    }

    /// <summary>Etkinlik düğmelerinin bulunduğu kap (alt sınıf doldurur).</summary>
    protected StackPanel BaslikEylemleri => _eylemler;

    /// <summary>Araç çubuğu — filtre/ara araçları buraya gelir.</summary>
    protected Control? AracCubugu
    {
        get => _aracCubugu.Child;
        // Setting a filter panel shows the strip with its bottom divider; setting null hides the
        // strip entirely, so no empty divider remains.
        set { _aracCubugu.Child = value; _aracCubugu.IsVisible = value != null; }
    }

    /// <summary>
    /// Returns an empty string rather than null when no text is set.
    /// </summary>
    protected string BaslikMetni { get => _baslik.Text ?? ""; set => _baslik.Text = value; }

    /// <summary>Alt başlıktaki altyazı + (biliniyorsa) kayıt sayısı.</summary>
    protected void AltBaslikYaz(string metin, long? kayitSayisi)
        => _altBaslik.Text = kayitSayisi is null ? metin
            : (metin.Length > 0 ? Loc.Format("ListePenceresi.AltBaslikSayili", metin, kayitSayisi) : Loc.Format("ListePenceresi.KayitSayisi", kayitSayisi));

    /// <summary>
    /// Same-assembly read access to the subtitle; an empty string when unset.
    /// </summary>
    internal string AltBaslik => _altBaslik.Text ?? "";

    /// <summary>
    /// Each call makes a new extension used as a binding source, so brushes track the active theme.
    /// </summary>
    protected static DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);

    /// <summary>Simgeli + metinli etkinlik düğmesi.</summary>
    protected static Button SimgeliDugme(string simge, string metin, Func<Task> tik, string? sinif = null)
    {
        var dugme = new Button
        {
            Content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6, Children =
            {
                new TbIcon { IconKey = simge, Size = 16, VerticalAlignment = VerticalAlignment.Center },
                new TextBlock { Text = metin, VerticalAlignment = VerticalAlignment.Center }
            } },
            VerticalAlignment = VerticalAlignment.Center
        };
        // A null class leaves the default button look.
        if (sinif != null) dugme.Classes.Add(sinif);
        // Each click starts its own call of tik and awaits it inside the handler.
        dugme.Click += async (_, _) => await tik();
        return dugme;
    }
}
