/*
 * Builds the whole device settings window in code. InitializeComponent sets the window properties
 * and adds local styles, then puts a top header, a bottom status bar and a dock layout into a
 * DockPanel. The dock layout holds a scrolling stack of four cards: license, fiscal register,
 * peripherals and bridge. Each builder method creates its controls, stores them in the fields
 * below and registers them by name through Adlandir into one shared NameScope. InitializeComponent
 * attaches and completes that scope only after every builder has run. Visible text comes from
 * localization keys through Yerel, and colors and sizes come from dynamic resource lookups through
 * Kaynak.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Docking;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;

namespace NorsaVio.Cihaz;

/// <summary>Donanım bağlantıları modal penceresi. Bölümler: Lisans,
/// Yazarkasa (ÖKC) ve test satışı, çevre birimleri (tartı, müşteri ekranı,
/// çekmece), köprü portu.</summary>
public partial class CihazAyarlariPenceresi : Window
{
    /// <summary>
    /// Collects every control named through Adlandir; it becomes the window's name scope at the end
    /// of InitializeComponent, so lookups by name resolve against these registrations.
    /// </summary>
    readonly NameScope adAlani = new();

    /// <summary>
    /// The control fields start as null! and get their real instances only while
    /// InitializeComponent runs the builder methods, so they must not be read before that.
    /// </summary>
    TbIcon DurumSimge = null!;
    TextBlock StatusText = null!;
    TextBlock UrlText = null!;
    TbBadge IstemciRozet = null!;
    TbToolBarDropDownButton MenuDugmesi = null!;
    TextBlock SurumText = null!;
    TextBlock ClockText = null!;
    TbDockLayout Yerlesim = null!;

    TbBadge LisansRozet = null!;
    TextBox SocketKeyBox = null!;
    Button EtkinlestirDugme = null!;
    Button KontrolDugme = null!;
    TextBlock LisansDetayText = null!;
    TbMessageBar OnayBandi = null!;
    TextBlock DonanimText = null!;
    TextBlock MerkezText = null!;
    TbBusyOverlay LisansMesgul = null!;

    TbBadge OkcRozet = null!;
    TextBlock MarkaText = null!;
    TextBlock OkcSeriText = null!;
    TextBlock MarkaNot = null!;
    TextBox OkcIpBox = null!;
    NumericUpDown OkcPortBox = null!;
    NumericUpDown OkcAppNoBox = null!;
    TextBox OkcKasiyerBox = null!;
    Button BaglaDugme = null!;
    Button KesDugme = null!;
    TbCommandToolBar OkcAraclari = null!;
    TextBox OkcUrunBox = null!;
    NumericUpDown OkcMiktarBox = null!;
    NumericUpDown OkcFiyatBox = null!;
    NumericUpDown OkcKdvBox = null!;
    TextBox OkcNotBox = null!;
    TbCommandToolBar SatisAraclari = null!;

    ComboBox TeraziProtoBox = null!;
    TextBox TeraziComBox = null!;
    NumericUpDown TeraziBaudBox = null!;
    TbToolBarButton TeraziDugme = null!;
    TextBox EkranComBox = null!;
    NumericUpDown EkranBaudBox = null!;
    TbToolBarButton EkranDugme = null!;
    TextBox CekmeceKickBox = null!;
    TextBox CekmeceComBox = null!;
    TbToolBarButton CekmeceDugme = null!;

    TbToolBarButton KaydetDugme = null!;
    NumericUpDown PortBox = null!;
    TextBox IzinliAlanBox = null!;
    TbMessageBar AyarBandi = null!;

    /// <summary>
    /// Order matters here: StilleriEkle runs before the cards are built, and the header and status
    /// bar are added to the DockPanel before Yerlesim. The DockPanel's last child fills the
    /// remaining space, so the cards take everything between the top and bottom bars. The NameScope
    /// is attached and completed only after all builders have registered their names, so every
    /// Adlandir call has to happen before that point.
    /// </summary>
    void InitializeComponent()
    {
        Yerel(this, TitleProperty, "Kopru.Baslik");
        Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://NorsaVio/Assets/norsavio.ico")));
        Width = 1040;
        Height = 780;
        MinWidth = 980;
        MinHeight = 600;
        Bind(TemplatedControl.BackgroundProperty, this.GetResourceObservable("Tb.Brush.Canvas"));
        WindowStartupLocation = WindowStartupLocation.CenterScreen;

        StilleriEkle();

        var ust = UstBaslik();
        var alt = DurumCubugu();

        Yerlesim = Adlandir(new TbDockLayout { RightWidth = 360 }, "Yerlesim");
        Yerlesim.Content = Sinif(new ScrollViewer
        {
            Content = new StackPanel
            {
                Spacing = 12,
                Margin = new Thickness(12),
                Children = { LisansKarti(), YazarkasaKarti(), CevreKarti(), KopruKarti() }
            }
        }, "tb-fixed-scroll");

        Content = new DockPanel { Children = { ust, alt, Yerlesim } };

        NameScope.SetNameScope(this, adAlani);
        adAlani.Complete();
    }

    /// <summary>
    /// Adds window-local styles keyed by style classes that the builders attach through Sinif.
    /// Setter values use Kaynak, so each one follows the current resource value instead of being
    /// fixed when the style is created.
    /// </summary>
    void StilleriEkle()
    {
        // Gives every card border the surface color, a 1-pixel border and the theme corner radius.
        // ClipToBounds keeps the panel content from drawing past the rounded corners.
        Styles.Add(new Style(x => x.OfType<Border>().Class("kart"))
        {
            Setters =
            {
                new Setter(Border.BackgroundProperty, Kaynak("Tb.Brush.Surface")),
                new Setter(Border.BorderBrushProperty, Kaynak("Tb.Brush.Border")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                new Setter(Border.CornerRadiusProperty, Kaynak("Tb.Radius.M")),
                new Setter(Visual.ClipToBoundsProperty, true)
            }
        });
        // Field labels made by Alan get a small secondary font and a 3-pixel gap below them.
        // CevreKarti zeroes that margin locally for its column headers.
        Styles.Add(new Style(x => x.OfType<TextBlock>().Class("alan"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, Kaynak("Tb.FontSize.S")),
                new Setter(TextBlock.ForegroundProperty, Kaynak("Tb.Brush.Text.Secondary")),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 3))
            }
        });
        // The "ok" and "hata" classes only change the icon color. The header status dot starts
        // with "ok".
        Styles.Add(new Style(x => x.OfType<TbIcon>().Class("ok"))
        {
            Setters = { new Setter(TbIcon.ForegroundProperty, Kaynak("Tb.Brush.Success")) }
        });
        Styles.Add(new Style(x => x.OfType<TbIcon>().Class("hata"))
        {
            Setters = { new Setter(TbIcon.ForegroundProperty, Kaynak("Tb.Brush.Danger")) }
        });
        // The Not(:disabled) clause applies the accent color only while the button is enabled, so
        // a disabled accent or danger button falls back to the normal disabled look instead of
        // staying colored.
        Styles.Add(new Style(x => x.OfType<TbToolBarButton>().Class("accent").Not(y => y.Class(":disabled")))
        {
            Setters = { new Setter(TemplatedControl.ForegroundProperty, Kaynak("Tb.Brush.Accent")) }
        });
        Styles.Add(new Style(x => x.OfType<TbToolBarButton>().Class("danger").Not(y => y.Class(":disabled")))
        {
            Setters = { new Setter(TemplatedControl.ForegroundProperty, Kaynak("Tb.Brush.Danger")) }
        });
        // Toolbars marked "sarmal" use a WrapPanel as their items panel, so their items flow onto
        // further lines when the card is too narrow, instead of staying on a single row.
        Styles.Add(new Style(x => x.OfType<TbToolBar>().Class("sarmal"))
        {
            Setters = { new Setter(ItemsControl.ItemsPanelProperty, new FuncTemplate<Panel?>(() => new WrapPanel())) }
        });
    }

    /// <summary>
    /// Builds the top header strip: a status dot and status text, a URL text, a client badge and a
    /// menu button. These controls start empty here, apart from the dot's "ok" class.
    /// </summary>
    TbPanelHeader UstBaslik()
    {
        DurumSimge = Adlandir(Sinif(new TbIcon
        {
            IconKey = "Circle",
            Size = 10,
            VerticalAlignment = VerticalAlignment.Center
        }, "ok"), "DurumSimge");
        StatusText = Adlandir(new TextBlock
        {
            FontWeight = FontWeight.SemiBold,
            VerticalAlignment = VerticalAlignment.Center
        }, "StatusText");
        UrlText = Adlandir(Sinif(new TextBlock { VerticalAlignment = VerticalAlignment.Center }, "mono", "secondary"), "UrlText");
        IstemciRozet = Adlandir(new TbBadge { Kind = BadgeKind.Info }, "IstemciRozet");
        MenuDugmesi = Adlandir(Yerel(new TbToolBarDropDownButton { IconKey = "more" }, ToolTip.TipProperty, "Cmd.Menu"), "MenuDugmesi");

        // The header title comes from the same "Kopru.Baslik" key as the window title.
        var baslik = Yerel(new TbPanelHeader
        {
            IconKey = "LanConnect",
            Height = 34,
            Padding = new Thickness(12, 0, 6, 0),
            Content = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 14,
                VerticalAlignment = VerticalAlignment.Center,
                Children =
                {
                    new StackPanel
                    {
                        Orientation = Orientation.Horizontal,
                        Spacing = 6,
                        VerticalAlignment = VerticalAlignment.Center,
                        Children = { DurumSimge, StatusText }
                    },
                    UrlText,
                    IstemciRozet,
                    MenuDugmesi
                }
            }
        }, TbPanelHeader.TitleProperty, "Kopru.Baslik");
        // Docked to the top so that InitializeComponent's DockPanel keeps it above the cards
        // regardless of window height.
        DockPanel.SetDock(baslik, Dock.Top);
        // The header font size is bound to a resource observable rather than a fixed number, so it
        // follows changes to "Tb.FontSize.L".
        baslik.Bind(TemplatedControl.FontSizeProperty, baslik.GetResourceObservable("Tb.FontSize.L"));
        return baslik;
    }

    /// <summary>
    /// Builds the bottom status bar with a localized mode caption, a version text and a clock text.
    /// </summary>
    TbStatusBar DurumCubugu()
    {
        SurumText = Adlandir(Sinif(new TextBlock(), "caption"), "SurumText");
        // The clock starts with a dash placeholder until some other code writes a time into
        // ClockText.
        ClockText = Adlandir(Sinif(new TextBlock { Text = "—" }, "caption", "mono"), "ClockText");

        var saatOgesi = new TbStatusBarItem { Content = ClockText };
        DockPanel.SetDock(saatOgesi, Dock.Right);

        var cubuk = new TbStatusBar
        {
            Items =
            {
                new TbStatusBarItem { Content = Yerel(Sinif(new TextBlock(), "caption"), TextBlock.TextProperty, "Kopru.Mod") },
                Sinif(new TbStatusBarItem { Content = SurumText }, "separated"),
                saatOgesi
            }
        };
        // Docked to the bottom; with the header docked top, this leaves Yerlesim as the filling
        // last child.
        DockPanel.SetDock(cubuk, Dock.Bottom);
        return cubuk;
    }

    /// <summary>
    /// Builds the license card: a socket key field with activate and check buttons, a detail line,
    /// a confirmation bar, a collapsible hardware ID section, and a busy overlay covering all of
    /// it.
    /// </summary>
    Border LisansKarti()
    {
        // The badge starts in the warning style with the "no key" text. That is the state shown
        // before any license data is applied.
        LisansRozet = Adlandir(Yerel(new TbBadge
        {
            Kind = BadgeKind.Warning,
            Margin = new Thickness(0, 0, 6, 0)
        }, TbBadge.TextProperty, "Lisans.AnahtarYok"), "LisansRozet");

        // The placeholder shows the expected key shape of a prefix and four groups. Nothing here
        // checks the entered text against it.
        SocketKeyBox = Adlandir(new TextBox { PlaceholderText = "TH-XXXXX-XXXXX-XXXXX-XXXXX" }, "SocketKeyBox");
        SocketKeyBox.Bind(TemplatedControl.FontFamilyProperty, SocketKeyBox.GetResourceObservable("Tb.Font.Mono"));

        // Both buttons are aligned to the bottom of their grid cells so they line up with the text
        // box rather than with its label above.
        EtkinlestirDugme = Adlandir(Sinif(new Button
        {
            VerticalAlignment = VerticalAlignment.Bottom,
            Content = IkonluYazi("key", "Cmd.Lisans.Etkinlestir")
        }, "accent"), "EtkinlestirDugme");
        KontrolDugme = Adlandir(new Button
        {
            VerticalAlignment = VerticalAlignment.Bottom,
            Content = IkonluYazi("refresh", "Cmd.Lisans.Kontrol")
        }, "KontrolDugme");

        LisansDetayText = Adlandir(Sinif(new TextBlock { TextWrapping = TextWrapping.Wrap }, "caption"), "LisansDetayText");

        // The confirmation bar starts hidden and cannot be closed by the user, so only code can
        // open or dismiss it.
        OnayBandi = Adlandir(new TbMessageBar
        {
            IsOpen = false,
            IsClosable = false,
            Severity = MessageSeverity.Info
        }, "OnayBandi");
        Yerel(OnayBandi, TbMessageBar.MessageProperty, "Lisans.OnayMesaji");
        Yerel(OnayBandi, TbMessageBar.LinkTextProperty, "Cmd.Lisans.Onayla");
        // Routing on both Direct and Bubble makes LisansOnayla run whether the link event is
        // raised directly on the bar or bubbles up from inside its template.
        OnayBandi.AddHandler(TbMessageBar.LinkClickedEvent, new EventHandler<RoutedEventArgs>(LisansOnayla),
            RoutingStrategies.Direct | RoutingStrategies.Bubble);

        DonanimText = Adlandir(Sinif(new TextBlock { TextWrapping = TextWrapping.Wrap }, "caption"), "DonanimText");
        MerkezText = Adlandir(Sinif(new TextBlock { TextWrapping = TextWrapping.Wrap }, "caption"), "MerkezText");

        // The busy overlay is created here but not shown yet; its message comes from the
        // "Lisans.Mesgul" key.
        LisansMesgul = Adlandir(Yerel(new TbBusyOverlay(), TbBusyOverlay.MessageProperty, "Lisans.Mesgul"), "LisansMesgul");

        var panel = AracPaneli("Panel.Lisans", "key");
        panel.HeaderContent = LisansRozet;
        // A plain Panel stacks its children in the same space, so LisansMesgul, added after the
        // StackPanel, lies on top of the whole card content when it is visible.
        panel.Content = new Panel
        {
            Children =
            {
                new StackPanel
                {
                    Spacing = 10,
                    Children =
                    {
                        new Grid
                        {
                            // The key column stretches and the two button columns take only their
                            // natural width, so widening the window only widens the key box.
                            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto"),
                            ColumnSpacing = 8,
                            Children =
                            {
                                Hucre(new StackPanel { Children = { Alan("Lisans.SocketAnahtari"), SocketKeyBox } }, 0, 0),
                                Hucre(EtkinlestirDugme, 0, 1),
                                Hucre(KontrolDugme, 0, 2)
                            }
                        },
                        LisansDetayText,
                        OnayBandi,
                        Yerel(new Expander
                        {
                            Content = new StackPanel
                            {
                                Spacing = 2,
                                Margin = new Thickness(0, 6, 0, 0),
                                Children = { DonanimText, MerkezText }
                            }
                        }, HeaderedContentControl.HeaderProperty, "Lisans.DonanimKimligi")
                    }
                },
                LisansMesgul
            }
        };
        return Kart(panel);
    }

    /// <summary>
    /// Builds the fiscal register card: brand, serial and note texts, connection fields with
    /// connect and disconnect buttons, a command toolbar, and a collapsible test sale form with its
    /// own toolbar.
    /// </summary>
    Border YazarkasaKarti()
    {
        OkcRozet = Adlandir(new TbBadge { Margin = new Thickness(0, 0, 6, 0) }, "OkcRozet");

        MarkaText = Adlandir(Sinif(new TextBlock { VerticalAlignment = VerticalAlignment.Center }, "heading"), "MarkaText");
        OkcSeriText = Adlandir(Sinif(new TextBlock { VerticalAlignment = VerticalAlignment.Center }, "mono", "secondary"), "OkcSeriText");
        MarkaNot = Adlandir(Sinif(new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Center,
            TextWrapping = TextWrapping.Wrap
        }, "caption"), "MarkaNot");

        OkcIpBox = Adlandir(new TextBox(), "OkcIpBox");
        // Port is limited to 1–65535, the valid TCP port range. No starting value is given, so the
        // box starts empty.
        OkcPortBox = Adlandir(Sayi(1, 65535, 1, "0"), "OkcPortBox");
        // The application number is limited to 1–99 and also starts without a value.
        OkcAppNoBox = Adlandir(Sayi(1, 99, 1, "0"), "OkcAppNoBox");
        OkcKasiyerBox = Adlandir(new TextBox(), "OkcKasiyerBox");
        BaglaDugme = Adlandir(Sinif(new Button { Content = IkonluYazi("connection", "Cmd.Okc.Bagla") }, "accent"), "BaglaDugme");
        KesDugme = Adlandir(new Button { Content = IkonluYazi("close", "Cmd.Okc.Kes") }, "KesDugme");
        // Both command toolbars get the "sarmal" class, so their items wrap when the card is
        // narrow.
        OkcAraclari = Adlandir(Sinif(new TbCommandToolBar(), "sarmal"), "OkcAraclari");

        // The product name box is prefilled with localized text rather than left blank.
        OkcUrunBox = Adlandir(Yerel(new TextBox(), TextBox.TextProperty, "Okc.TestKalemi"), "OkcUrunBox");
        // Quantity starts at 1 and steps by whole units, but allows down to 0.001. The "0.###"
        // format shows up to three decimals, for example 1.25 appears as 1.25 and 2 as 2.
        OkcMiktarBox = Adlandir(Sayi(0.001m, 9999, 1, "0.###", 1), "OkcMiktarBox");
        // Unit price runs from 0 to 999999 and starts at 1. It is always shown with two decimals,
        // so 1 displays as 1.00.
        OkcFiyatBox = Adlandir(Sayi(0, 999999, 1, "0.00", 1), "OkcFiyatBox");
        // The KDV department is a whole number from 1 to 4 and starts at 1.
        OkcKdvBox = Adlandir(Sayi(1, 4, 1, "0", 1), "OkcKdvBox");
        OkcNotBox = Adlandir(Yerel(new TextBox(), TextBox.PlaceholderTextProperty, "Okc.FisNotuIpucu"), "OkcNotBox");
        SatisAraclari = Adlandir(Sinif(new TbCommandToolBar(), "sarmal"), "SatisAraclari");

        var panel = AracPaneli("Panel.Yazarkasa", "CashRegister");
        panel.HeaderContent = OkcRozet;
        panel.Content = new StackPanel
        {
            Spacing = 10,
            Children =
            {
                new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 8,
                    Children = { MarkaText, OkcSeriText, MarkaNot }
                },
                new Grid
                {
                    ColumnDefinitions = new ColumnDefinitions("1.4*,0.8*,0.9*,1.2*,Auto"),
                    ColumnSpacing = 8,
                    Children =
                    {
                        Hucre(new StackPanel { Children = { Alan("Okc.CihazIp"), OkcIpBox } }, 0, 0),
                        Hucre(new StackPanel { Children = { Alan("Okc.Port"), OkcPortBox } }, 0, 1),
                        Hucre(new StackPanel { Children = { Alan("Okc.UygNo"), OkcAppNoBox } }, 0, 2),
                        Hucre(new StackPanel { Children = { Alan("Okc.Kasiyer"), OkcKasiyerBox } }, 0, 3),
                        Hucre(new StackPanel
                        {
                            Orientation = Orientation.Horizontal,
                            Spacing = 6,
                            VerticalAlignment = VerticalAlignment.Bottom,
                            Children = { BaglaDugme, KesDugme }
                        }, 0, 4)
                    }
                },
                OkcAraclari,
                Yerel(new Expander
                {
                    Content = new StackPanel
                    {
                        Spacing = 8,
                        Margin = new Thickness(0, 8, 0, 0),
                        Children =
                        {
                            new Grid
                            {
                                // The product name column gets 2.4 shares and the three number
                                // columns one share each. At 800 pixels of free width, that is
                                // roughly 298 for the name and 167 for each number.
                                ColumnDefinitions = new ColumnDefinitions("2.4*,*,*,*"),
                                ColumnSpacing = 8,
                                Children =
                                {
                                    Hucre(new StackPanel { Children = { Alan("Okc.UrunAdi"), OkcUrunBox } }, 0, 0),
                                    Hucre(new StackPanel { Children = { Alan("Okc.Miktar"), OkcMiktarBox } }, 0, 1),
                                    Hucre(new StackPanel { Children = { Alan("Okc.BirimFiyat"), OkcFiyatBox } }, 0, 2),
                                    Hucre(new StackPanel { Children = { Alan("Okc.KdvBolum"), OkcKdvBox } }, 0, 3)
                                }
                            },
                            new StackPanel { Children = { Alan("Okc.FisNotu"), OkcNotBox } },
                            SatisAraclari
                        }
                    }
                }, HeaderedContentControl.HeaderProperty, "Okc.TestSatisi")
            }
        };
        return Kart(panel);
    }

    /// <summary>
    /// Builds the peripherals card as a five-column grid: a header row, then one row each for the
    /// scale, customer display and cash drawer. Each device row has a label, a protocol or note
    /// column, a COM column, a baud column and a button.
    /// </summary>
    Border CevreKarti()
    {
        // The scale protocol list is fixed to these four entries in this order, so any code that
        // reads the selection by index depends on this order.
        TeraziProtoBox = Adlandir(new ComboBox
        {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            Items =
            {
                new ComboBoxItem { Content = "Genel" },
                new ComboBoxItem { Content = "Baxtran" },
                new ComboBoxItem { Content = "Digi" },
                new ComboBoxItem { Content = "Aval" }
            }
        }, "TeraziProtoBox");
        // Selects the first entry so the combo box never starts with no selection.
        TeraziProtoBox.SelectedIndex = 0;
        TeraziComBox = Adlandir(new TextBox { PlaceholderText = "COM2" }, "TeraziComBox");
        // Baud accepts 300 to 921600 and steps by 1200 per click, and starts empty because no
        // value is passed.
        TeraziBaudBox = Adlandir(Sayi(300, 921600, 1200, "0"), "TeraziBaudBox");
        // The three device buttons show text, but no text or command is assigned here.
        TeraziDugme = Adlandir(new TbToolBarButton { ShowText = true }, "TeraziDugme");

        EkranComBox = Adlandir(new TextBox { PlaceholderText = "COM3" }, "EkranComBox");
        EkranBaudBox = Adlandir(Sayi(300, 921600, 1200, "0"), "EkranBaudBox");
        EkranDugme = Adlandir(new TbToolBarButton { ShowText = true }, "EkranDugme");

        CekmeceKickBox = Adlandir(Yerel(new TextBox(), TextBox.PlaceholderTextProperty, "Cevre.KickIpucu"), "CekmeceKickBox");
        CekmeceKickBox.Bind(TemplatedControl.FontFamilyProperty, CekmeceKickBox.GetResourceObservable("Tb.Font.Mono"));
        CekmeceComBox = Adlandir(new TextBox { PlaceholderText = "COM3" }, "CekmeceComBox");
        CekmeceDugme = Adlandir(new TbToolBarButton { ShowText = true }, "CekmeceDugme");

        // These three column headers have no field below them in the same cell, so the 3-pixel
        // bottom margin from the "alan" style is removed. The local Margin value takes precedence
        // over the style setter.
        var protokolBasligi = Alan("Cevre.Protokol");
        protokolBasligi.Margin = new Thickness(0);
        var comBasligi = Alan("Cevre.Com");
        comBasligi.Margin = new Thickness(0);
        var baudBasligi = Alan("Cevre.Baud");
        baudBasligi.Margin = new Thickness(0);

        var ekranNotu = Yerel(Sinif(new TextBlock { VerticalAlignment = VerticalAlignment.Center }, "caption"),
            TextBlock.TextProperty, "Cevre.EkranNot");

        // Column 1 stretches but never drops below 150 pixels, while the COM and baud columns are
        // fixed at 90 and 150 (room for a rate such as 115200 beside the spin buttons). This keeps
        // the rows aligned under the header labels. The drawer has no baud setting, so its COM box
        // spans columns 2 and 3 and its kick code box sits in the protocol column.
        var izgara = new Grid
        {
            RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto"),
            ColumnSpacing = 8,
            RowSpacing = 8,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(1, GridUnitType.Star) { MinWidth = 150 },
                new ColumnDefinition(90, GridUnitType.Pixel),
                new ColumnDefinition(150, GridUnitType.Pixel),
                new ColumnDefinition(GridLength.Auto)
            },
            Children =
            {
                Hucre(protokolBasligi, 0, 1),
                Hucre(comBasligi, 0, 2),
                Hucre(baudBasligi, 0, 3),

                Hucre(CihazEtiketi("ScaleBalance", "Cevre.Terazi"), 1, 0),
                Hucre(TeraziProtoBox, 1, 1),
                Hucre(TeraziComBox, 1, 2),
                Hucre(TeraziBaudBox, 1, 3),
                Hucre(TeraziDugme, 1, 4),

                Hucre(CihazEtiketi("Monitor", "Cevre.Ekran"), 2, 0),
                Hucre(ekranNotu, 2, 1),
                Hucre(EkranComBox, 2, 2),
                Hucre(EkranBaudBox, 2, 3),
                Hucre(EkranDugme, 2, 4),

                Hucre(CihazEtiketi("CashMultiple", "Cevre.Cekmece"), 3, 0),
                Hucre(CekmeceKickBox, 3, 1),
                Hucre(CekmeceComBox, 3, 2, 2),
                Hucre(CekmeceDugme, 3, 4)
            }
        };

        // Unlike the other cards, this panel sets no header content.
        var panel = AracPaneli("Panel.Cevre", "SerialPort");
        panel.Content = izgara;
        return Kart(panel);
    }

    /// <summary>
    /// Builds the bridge card: a save button in the panel header, a port field with an explanatory
    /// note beside it, an allowed-origins field across the full width, an explanatory caption and a
    /// settings message bar.
    /// </summary>
    Border KopruKarti()
    {
        KaydetDugme = Adlandir(Sinif(new TbToolBarButton
        {
            ShowText = true,
            Margin = new Thickness(0, 0, 2, 0)
        }, "accent"), "KaydetDugme");

        // The bridge port is limited to the TCP range 1–65535 and starts empty.
        PortBox = Adlandir(Sayi(1, 65535, 1, "0"), "PortBox");
        IzinliAlanBox = Adlandir(Yerel(new TextBox(), TextBox.PlaceholderTextProperty, "Ayar.IzinliAlanIpucu"), "IzinliAlanBox");
        // The settings bar starts closed and, unlike OnayBandi, keeps its default closable
        // setting.
        AyarBandi = Adlandir(new TbMessageBar { IsOpen = false }, "AyarBandi");

        var portNotu = Yerel(Sinif(new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 0, 0, 6),
            TextWrapping = TextWrapping.Wrap
        }, "caption"), TextBlock.TextProperty, "Ayar.PortNotu");

        var panel = AracPaneli("Panel.Kopru", "connection");
        panel.HeaderContent = KaydetDugme;
        panel.Content = new StackPanel
        {
            Spacing = 10,
            Children =
            {
                new Grid
                {
                    // The first column is fixed at 140 pixels for the port box and the second
                    // takes the rest for the note. The origins field in row 1 spans both columns.
                    ColumnDefinitions = new ColumnDefinitions("140,*"),
                    ColumnSpacing = 10,
                    RowDefinitions = new RowDefinitions("Auto,Auto"),
                    RowSpacing = 8,
                    Children =
                    {
                        Hucre(new StackPanel { Children = { Alan("Ayar.KopruPortu"), PortBox } }, 0, 0),
                        Hucre(portNotu, 0, 1),
                        Hucre(new StackPanel { Children = { Alan("Ayar.IzinliAlanlar"), IzinliAlanBox } }, 1, 0, 2)
                    }
                },
                Yerel(Sinif(new TextBlock { TextWrapping = TextWrapping.Wrap }, "caption"),
                    TextBlock.TextProperty, "Ayar.IzinliAlanNotu"),
                AyarBandi
            }
        };
        return Kart(panel);
    }

    /// <summary>
    /// Sets the element's Name and registers it in adAlani, then returns the same instance so calls
    /// can nest inside initializers. It must run before adAlani.Complete in InitializeComponent,
    /// and each name is meant to be unique within the window.
    /// </summary>
    T Adlandir<T>(T oge, string ad) where T : StyledElement
    {
        oge.Name = ad;
        adAlani.Register(ad, oge);
        return oge;
    }

    /// <summary>
    /// Adds each given class in order and returns the same element. With no class names it leaves
    /// the element unchanged.
    /// </summary>
    static T Sinif<T>(T oge, params string[] siniflar) where T : StyledElement
    {
        foreach (var sinif in siniflar)
        {
            oge.Classes.Add(sinif);
        }
        return oge;
    }

    /// <summary>
    /// Sets the grid row and column as attached properties. The span is set only above 1, because a
    /// span of 1 is already the default; zero or negative values also leave the default. For
    /// example, Hucre(CekmeceComBox, 3, 2, 2) puts the box in row 3 covering columns 2 and 3.
    /// </summary>
    static T Hucre<T>(T kontrol, int satir, int sutun, int sutunGenisligi = 1) where T : Control
    {
        Grid.SetRow(kontrol, satir);
        Grid.SetColumn(kontrol, sutun);
        if (sutunGenisligi > 1)
        {
            Grid.SetColumnSpan(kontrol, sutunGenisligi);
        }
        return kontrol;
    }

    /// <summary>
    /// Turns a localization key into a property value outside XAML. The markup extension is asked
    /// for its value with an empty service provider. If it returns a binding, the property is bound
    /// so it keeps following that binding; any other result is written once as a plain value.
    /// </summary>
    static T Yerel<T>(T hedef, AvaloniaProperty ozellik, string anahtar) where T : AvaloniaObject
    {
        object? deger = new LocExtension(anahtar).ProvideValue(BosHizmetler.Ornek);
        if (deger is BindingBase baglama)
        {
            hedef.Bind(ozellik, baglama);
        }
        else
        {
            hedef.SetValue(ozellik, deger);
        }
        return hedef;
    }

    /// <summary>
    /// Wraps a resource key in a DynamicResourceExtension for style setters, so the value is looked
    /// up from the styled element's resources rather than copied at creation time.
    /// </summary>
    static DynamicResourceExtension Kaynak(string anahtar) => new(anahtar);

    /// <summary>
    /// Every card is a TbToolPanel inside a Border with the "kart" class, which picks up the card
    /// style from StilleriEkle.
    /// </summary>
    static Border Kart(TbToolPanel panel) => Sinif(new Border { Child = panel }, "kart");

    /// <summary>
    /// Creates a tool panel with the given icon, 12 pixels of padding and a localized header taken
    /// from the key.
    /// </summary>
    static TbToolPanel AracPaneli(string baslikAnahtari, string ikon) =>
        Yerel(new TbToolPanel
        {
            IconKey = ikon,
            Padding = new Thickness(12)
        }, HeaderedContentControl.HeaderProperty, baslikAnahtari);

    /// <summary>
    /// Creates a field label with the "alan" style and localized text. For example,
    /// Alan("Okc.Port") gives the small secondary label above OkcPortBox.
    /// </summary>
    static TextBlock Alan(string anahtar) =>
        Yerel(Sinif(new TextBlock(), "alan"), TextBlock.TextProperty, anahtar);

    /// <summary>
    /// Builds button content from a 14-pixel icon next to a localized text, both vertically
    /// centered.
    /// </summary>
    static StackPanel IkonluYazi(string ikon, string anahtar) => new()
    {
        Orientation = Orientation.Horizontal,
        Spacing = 6,
        Children =
        {
            new TbIcon { IconKey = ikon, Size = 14, VerticalAlignment = VerticalAlignment.Center },
            Yerel(new TextBlock { VerticalAlignment = VerticalAlignment.Center }, TextBlock.TextProperty, anahtar)
        }
    };

    /// <summary>
    /// Builds a device row label from a 16-pixel icon and semibold localized text, with 8 pixels of
    /// space on its right before the next column.
    /// </summary>
    static StackPanel CihazEtiketi(string ikon, string anahtar) => new()
    {
        Orientation = Orientation.Horizontal,
        Spacing = 6,
        VerticalAlignment = VerticalAlignment.Center,
        Margin = new Thickness(0, 0, 8, 0),
        Children =
        {
            new TbIcon { IconKey = ikon, Size = 16, VerticalAlignment = VerticalAlignment.Center },
            Yerel(new TextBlock
            {
                FontWeight = FontWeight.SemiBold,
                VerticalAlignment = VerticalAlignment.Center
            }, TextBlock.TextProperty, anahtar)
        }
    };

    /// <summary>
    /// Creates a NumericUpDown with range, step and display format. When deger is given it becomes
    /// the starting value and is assigned before Minimum and Maximum; otherwise Value keeps the
    /// control's default. For example, Sayi(1, 4, 1, "0", 1) gives a whole-number box from 1 to 4
    /// that starts at 1.
    /// </summary>
    static NumericUpDown Sayi(decimal enAz, decimal enCok, decimal adim, string bicim, decimal? deger = null)
    {
        var kutu = new NumericUpDown();
        if (deger.HasValue)
        {
            kutu.Value = deger;
        }
        kutu.Minimum = enAz;
        kutu.Maximum = enCok;
        kutu.Increment = adim;
        kutu.FormatString = bicim;
        return kutu;
    }

    /// <summary>
    /// Stands in as the IServiceProvider that ProvideValue needs when Yerel runs outside XAML
    /// loading. A single shared instance serves every call.
    /// </summary>
    sealed class BosHizmetler : IServiceProvider
    {
        public static readonly BosHizmetler Ornek = new();

        /// <summary>
        /// Returns null for every service type, so the markup extension gets no target object,
        /// property or other context from it.
        /// </summary>
        public object? GetService(Type serviceType) => null;
    }
}
