/*
 * Builds the entire checkout window in code rather than from markup. Each control that needs a
 * name goes through Adlandir into one local NameScope. Text comes from localization keys and
 * brushes from dynamic theme resources. Window-level styles are keyed by CSS-like classes that the
 * controls then take, and the controls are nested into one root panel. The name scope is attached
 * and completed only after every control exists, so a lookup by name against the window finds
 * these controls, and no further names can be added after that.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.Styling;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;

namespace NorsaVio.Satis;

public partial class TahsilatDialog : TbDialogWindow
{
    private static void Doldur(IServiceProvider hizmetler, TahsilatDialog pencere)
    {
        // Collects every named control; it is attached to the window only at the end, so
        // registration happens while the scope is still free-standing.
        var adAlani = new NameScope();

        // Sets the control's Name and registers it under the same string, then returns it so the
        // call can wrap an object initializer. Registering a second, different control under an
        // existing name throws, so each name passed here must be unique within the dialog.
        T Adlandir<T>(T kontrol, string ad) where T : StyledElement
        {
            kontrol.Name = ad;
            adAlani.Register(ad, kontrol);
            return kontrol;
        }

        // The localization extension may hand back either a binding or a plain value. A binding is
        // attached so the property keeps following it. A plain value is set once and will not
        // change if the source changes later.
        void Yerellestir(AvaloniaObject hedef, AvaloniaProperty ozellik, string anahtar)
        {
            object deger = new LocExtension(anahtar).ProvideValue(hizmetler);
            if (deger is BindingBase baglama)
                hedef.Bind(ozellik, baglama);
            else
                hedef.SetValue(ozellik, deger);
        }

        // Binds through a dynamic resource, so the property is looked up by key from the target's
        // resource scope and updates if that resource is replaced, for example on a theme change.
        void Kaynak(AvaloniaObject hedef, AvaloniaProperty ozellik, string anahtar)
            => hedef.Bind(ozellik, new DynamicResourceExtension(anahtar));

        // Pencere özellikleri
        Yerellestir(pencere, Window.TitleProperty, "Tahsilat.Baslik");
        // Width is fixed and only height follows content, so each added payment row grows the
        // window vertically until the row scroller reaches its height limit.
        pencere.Width = 930d;
        pencere.SizeToContent = SizeToContent.Height;
        // Uses the dialog base's OK/Cancel pair, with the OK caption replaced by the localized
        // "complete sale" text.
        pencere.Buttons = DialogButtons.OKCancel;
        Yerellestir(pencere, TbDialogWindow.OKTextProperty, "Tahsilat.SatisiTamamla");

        // The cast throws if Resources is not a ResourceDictionary. These entries shadow
        // same-keyed app resources for everything inside this window, so dynamic lookups for the
        // medium font and control sizes resolve to 16 and 48 here. ControlM and ControlXL both
        // become 48.
        var kaynaklar = (ResourceDictionary)pencere.Resources;
        kaynaklar.Add("Tb.FontSize.M", 16d);
        kaynaklar.Add("Tb.Size.ControlM", 48d);
        kaynaklar.Add("Tb.Size.ControlXL", 48d);
        // Deferred entries run their factory only when the key is first looked up. These three
        // keys are requested by the "tamamla" button styles below for the normal, hover and
        // pressed states.
        kaynaklar.AddDeferred("Tahsilat.Tamamla", _ => ErtelenmisParcalar.TamamlaFircasi(hizmetler));
        kaynaklar.AddDeferred("Tahsilat.TamamlaHover", _ => ErtelenmisParcalar.TamamlaUzerindeFircasi(hizmetler));
        kaynaklar.AddDeferred("Tahsilat.TamamlaPressed", _ => ErtelenmisParcalar.TamamlaBasiliFircasi(hizmetler));

        // Replaces the window's control template; its visual tree comes from
        // ErtelenmisParcalar.PencereSablonu, given the same service provider as the rest of the build.
        pencere.Template = new ControlTemplate
        {
            Content = (Func<IServiceProvider?, object?>)(_ => ErtelenmisParcalar.PencereSablonu(hizmetler))
        };

        // Stiller
        pencere.Styles.Add(new Style(x => x.OfType<Button>().Class("yontem"))
        {
            Setters =
            {
                new Setter(Layoutable.HeightProperty, 112d),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(12d)),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("Tb.Brush.Border")),
                new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("Tb.Brush.Surface")),
            }
        });
        // Fixed 48×48 rounded box that holds each method icon, centred above the method name.
        pencere.Styles.Add(new Style(x => x.OfType<Border>().Class("yontemSimge"))
        {
            Setters =
            {
                new Setter(Layoutable.WidthProperty, 48d),
                new Setter(Layoutable.HeightProperty, 48d),
                new Setter(Border.CornerRadiusProperty, new CornerRadius(12d)),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
            }
        });
        // Bold, centred label under each method icon.
        pencere.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("yontemAdi"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 16d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.Bold),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                new Setter(TextBlock.ForegroundProperty, new DynamicResourceExtension("Tb.Brush.Text.Primary")),
            }
        });
        // Window-level styles also reach controls added after Doldur returns, so any Border later
        // given the "odemeSatiri" class inside the window picks up this padded, sunken look.
        pencere.Styles.Add(new Style(x => x.OfType<Border>().Class("odemeSatiri"))
        {
            Setters =
            {
                new Setter(Decorator.PaddingProperty, new Thickness(12d)),
                new Setter(Border.CornerRadiusProperty, new CornerRadius(12d)),
                new Setter(Border.BorderThicknessProperty, new Thickness(1d)),
                new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("Tb.Brush.Border")),
                new Setter(Border.BackgroundProperty, new DynamicResourceExtension("Tb.Brush.SurfaceSunken")),
            }
        });
        // Square, borderless, transparent button with its content centred; zero padding keeps the
        // icon centred in the 48-pixel box.
        pencere.Styles.Add(new Style(x => x.OfType<Button>().Class("satirSil"))
        {
            Setters =
            {
                new Setter(Layoutable.WidthProperty, 48d),
                new Setter(Layoutable.HeightProperty, 48d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0d)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
            }
        });
        // Shared 18-point size and vertical centring for the four paid/remaining summary texts, so
        // labels and values line up on one baseline row.
        pencere.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("ozet"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 18d),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            }
        });
        // MinWidth is reset to 0 so a theme minimum width cannot stretch the 40×40 header icon
        // button.
        pencere.Styles.Add(new Style(x => x.OfType<Button>().Class("baslikSimgesi"))
        {
            Setters =
            {
                new Setter(Layoutable.WidthProperty, 40d),
                new Setter(Layoutable.HeightProperty, 40d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0d)),
                new Setter(Layoutable.MinWidthProperty, 0d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("Tb.Brush.Text.Secondary")),
            }
        });
        // Height is reset to NaN (auto) so the section header sizes to its content instead of a
        // fixed control height, while never going below 52.
        pencere.Styles.Add(new Style(x => x.OfType<Button>().Class("bolumBasligi"))
        {
            Setters =
            {
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(14d)),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(24d, 12d, 24d, 12d)),
                new Setter(Layoutable.HeightProperty, double.NaN),
                new Setter(Layoutable.MinHeightProperty, 52d),
            }
        });
        pencere.Styles.Add(new Style(x => x.OfType<Button>().Class("tahsilatIptal"))
        {
            Setters =
            {
                new Setter(Layoutable.MinWidthProperty, 104d),
                new Setter(Layoutable.HeightProperty, 48d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(28d, 0d, 28d, 0d)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(12d)),
                new Setter(TemplatedControl.FontSizeProperty, 16d),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            }
        });
        // Accent button whose background and border come from the deferred "Tahsilat.Tamamla"
        // resource, with white text.
        pencere.Styles.Add(new Style(x => x.OfType<Button>().Class("tamamla"))
        {
            Setters =
            {
                new Setter(Layoutable.MinWidthProperty, 208d),
                new Setter(Layoutable.HeightProperty, 48d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(28d, 0d, 28d, 0d)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(12d)),
                new Setter(TemplatedControl.FontSizeProperty, 16d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.Bold),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(TemplatedControl.ForegroundProperty, Brushes.White),
                new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("Tahsilat.Tamamla")),
                new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("Tahsilat.Tamamla")),
            }
        });
        // The hover and pressed visuals of a themed Button are painted on its template's
        // PART_ContentPresenter. Setting only the Button's Background would be overridden there,
        // so these selectors reach into the template.
        pencere.Styles.Add(new Style(x => x.OfType<Button>().Class("tamamla").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
        {
            Setters =
            {
                new Setter(ContentPresenter.BackgroundProperty, new DynamicResourceExtension("Tahsilat.TamamlaHover")),
                new Setter(ContentPresenter.BorderBrushProperty, new DynamicResourceExtension("Tahsilat.TamamlaHover")),
                new Setter(ContentPresenter.ForegroundProperty, Brushes.White),
            }
        });
        pencere.Styles.Add(new Style(x => x.OfType<Button>().Class("tamamla").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
        {
            Setters =
            {
                new Setter(ContentPresenter.BackgroundProperty, new DynamicResourceExtension("Tahsilat.TamamlaPressed")),
                new Setter(ContentPresenter.BorderBrushProperty, new DynamicResourceExtension("Tahsilat.TamamlaPressed")),
            }
        });
        // Styles added later win over earlier ones at equal specificity, so a disabled button
        // keeps the disabled colours even while hovered or pressed.
        pencere.Styles.Add(new Style(x => x.OfType<Button>().Class("tamamla").Class(":disabled").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
        {
            Setters =
            {
                new Setter(ContentPresenter.BackgroundProperty, new DynamicResourceExtension("Tb.Brush.ControlDisabled")),
                new Setter(ContentPresenter.BorderBrushProperty, new DynamicResourceExtension("Tb.Brush.Border")),
                new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("Tb.Brush.Text.Disabled")),
            }
        });
        // The 32-pixel right margin spaces the option checkboxes apart inside the WrapPanel and
        // keeps that spacing when they wrap.
        pencere.Styles.Add(new Style(x => x.OfType<CheckBox>().Class("secenek"))
        {
            Setters =
            {
                new Setter(TemplatedControl.FontSizeProperty, 16d),
                new Setter(Layoutable.MarginProperty, new Thickness(0d, 0d, 32d, 0d)),
            }
        });

        // Başlık satırı
        var baslikText = Adlandir(new TextBlock
        {
            FontSize = 24d,
            FontWeight = FontWeight.Bold,
            VerticalAlignment = VerticalAlignment.Center,
        }, "BaslikText");
        Kaynak(baslikText, TextBlock.ForegroundProperty, "Tb.Brush.Text.Primary");

        var ayarDugmesi = Adlandir(new Button
        {
            Content = new TbIcon { IconKey = "Tune", Size = 24d },
        }, "AyarDugmesi");
        // Column 1 is the Auto column of the header grid, so the settings button hugs the right
        // edge while the title takes the star column.
        Grid.SetColumn(ayarDugmesi, 1);
        ayarDugmesi.Classes.Add("baslikSimgesi");
        Yerellestir(ayarDugmesi, ToolTip.TipProperty, "TahsilatFormAyari.Baslik");

        var baslikSatiri = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
            Children = { baslikText, ayarDugmesi },
        };

        // Tahsil edilecek toplam
        var toplamEtiket = Adlandir(new TextBlock
        {
            FontSize = 18d,
            FontWeight = FontWeight.SemiBold,
            VerticalAlignment = VerticalAlignment.Center,
        }, "ToplamEtiket");
        // Both the label and the amount use the danger brush so the amount due stands out in red
        // tones.
        Yerellestir(toplamEtiket, TextBlock.TextProperty, "Tahsilat.TahsilEdilecek");
        Kaynak(toplamEtiket, TextBlock.ForegroundProperty, "Tb.Brush.Danger");

        var toplamText = Adlandir(new TextBlock
        {
            FontSize = 36d,
            FontWeight = FontWeight.ExtraBold,
            HorizontalAlignment = HorizontalAlignment.Right,
        }, "ToplamText");
        Kaynak(toplamText, TextBlock.ForegroundProperty, "Tb.Brush.Danger");

        // Starts hidden; it sits under the main total in the same right-aligned stack, slightly
        // faded.
        var dovizToplamText = Adlandir(new TextBlock
        {
            FontSize = 14d,
            FontWeight = FontWeight.SemiBold,
            Opacity = 0.85d,
            IsVisible = false,
            HorizontalAlignment = HorizontalAlignment.Right,
        }, "DovizToplamText");
        Kaynak(dovizToplamText, TextBlock.ForegroundProperty, "Tb.Brush.Danger");

        var toplamYigini = new StackPanel
        {
            HorizontalAlignment = HorizontalAlignment.Right,
            Children = { toplamText, dovizToplamText },
        };
        Grid.SetColumn(toplamYigini, 1);

        var toplamKarti = new Border
        {
            CornerRadius = new CornerRadius(14d),
            Padding = new Thickness(28d, 20d, 28d, 20d),
            BorderThickness = new Thickness(1d),
            Child = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                Children = { toplamEtiket, toplamYigini },
            },
        };
        // Background and border share one brush, so the 1-pixel border is invisible but still
        // reserves the same space as the bordered cards.
        Kaynak(toplamKarti, Border.BackgroundProperty, "Tb.Brush.DangerSubtle");
        Kaynak(toplamKarti, Border.BorderBrushProperty, "Tb.Brush.DangerSubtle");

        // Müşteri kartı
        var musteriUnvan = Adlandir(new TextBlock
        {
            FontSize = 16d,
            FontWeight = FontWeight.Bold,
            TextTrimming = TextTrimming.CharacterEllipsis,
        }, "MusteriUnvan");

        var musteriKod = Adlandir(new TextBlock { FontSize = 12d }, "MusteriKod");
        // The "mono" class gets no style in this window; any matching style must come from a
        // resource scope above it.
        musteriKod.Classes.Add("mono");
        Kaynak(musteriKod, TextBlock.ForegroundProperty, "Tb.Brush.Text.Secondary");

        // Not registered by name, so only the balance value beside it can be reached by name; this
        // label's text comes solely from localization.
        var oncekiBakiyeEtiket = new TextBlock
        {
            FontSize = 12d,
            HorizontalAlignment = HorizontalAlignment.Right,
        };
        Yerellestir(oncekiBakiyeEtiket, TextBlock.TextProperty, "Tahsilat.OncekiBakiye");
        Kaynak(oncekiBakiyeEtiket, TextBlock.ForegroundProperty, "Tb.Brush.Text.Secondary");

        var oncekiBakiyeText = Adlandir(new TextBlock
        {
            FontSize = 16d,
            FontWeight = FontWeight.Bold,
            HorizontalAlignment = HorizontalAlignment.Right,
        }, "OncekiBakiyeText");

        var bakiyeYigini = new StackPanel
        {
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0d, 0d, 12d, 0d),
            Children = { oncekiBakiyeEtiket, oncekiBakiyeText },
        };
        // Columns "*,Auto,Auto": the name and code stack takes the remaining width (trimming long
        // names with an ellipsis), then come the balance and the change-customer button.
        Grid.SetColumn(bakiyeYigini, 1);

        var musteriDegistir = Adlandir(new Button
        {
            VerticalAlignment = VerticalAlignment.Center,
        }, "MusteriDegistir");
        Grid.SetColumn(musteriDegistir, 2);
        Yerellestir(musteriDegistir, ContentControl.ContentProperty, "Tahsilat.MusteriDegistir");

        // Starts hidden so the card takes no space until it is shown.
        var musteriKarti = Adlandir(new Border
        {
            IsVisible = false,
            CornerRadius = new CornerRadius(12d),
            Padding = new Thickness(16d, 12d, 16d, 12d),
            BorderThickness = new Thickness(1d),
            Child = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto"),
                Children =
                {
                    new StackPanel
                    {
                        VerticalAlignment = VerticalAlignment.Center,
                        Children = { musteriUnvan, musteriKod },
                    },
                    bakiyeYigini,
                    musteriDegistir,
                },
            },
        }, "MusteriKarti");
        Kaynak(musteriKarti, Border.BorderBrushProperty, "Tb.Brush.Border");
        Kaynak(musteriKarti, Border.BackgroundProperty, "Tb.Brush.SurfaceSunken");

        // Ödeme yöntemi düğmeleri
        Button YontemDugmesi(string ad, int sutun, string simgeArkaPlan, string simgeAnahtari, string simgeRengi, string adAnahtari)
        {
            var simge = new TbIcon
            {
                IconKey = simgeAnahtari,
                Size = 28d,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
            Kaynak(simge, TbIcon.ForegroundProperty, simgeRengi);

            var simgeKutusu = new Border { Child = simge };
            simgeKutusu.Classes.Add("yontemSimge");
            Kaynak(simgeKutusu, Border.BackgroundProperty, simgeArkaPlan);

            var yontemAdi = new TextBlock();
            yontemAdi.Classes.Add("yontemAdi");
            Yerellestir(yontemAdi, TextBlock.TextProperty, adAnahtari);

            var dugme = Adlandir(new Button
            {
                Content = new StackPanel
                {
                    Spacing = 10d,
                    Children = { simgeKutusu, yontemAdi },
                },
            }, ad);
            Grid.SetColumn(dugme, sutun);
            dugme.Classes.Add("yontem");
            return dugme;
        }

        // Columns "*,16,*,16,*" give three equal tiles with fixed 16-pixel gaps, which is why the
        // tiles go in columns 0, 2 and 4. At an 880-pixel width each tile gets (880 − 32) / 3 ≈
        // 282.7 pixels.
        var yontemler = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,16,*,16,*"),
            Children =
            {
                YontemDugmesi("NakitEkle", 0, "Tb.Brush.SuccessSubtle", "WalletOutline", "Tb.Brush.Success", "Tahsilat.Nakit"),
                YontemDugmesi("KartEkle", 2, "Tb.Brush.InfoSubtle", "CreditCardOutline", "Tb.Brush.Info", "Tahsilat.Kart"),
                YontemDugmesi("HavaleEkle", 4, "Tb.Brush.WarningSubtle", "OfficeBuildingOutline", "Tb.Brush.Warning", "Tahsilat.Havale"),
            },
        };

        // Ödeme satırları
        var satirPaneli = Adlandir(new StackPanel { Spacing = 12d }, "SatirPaneli");
        // Rows stack with 12-pixel spacing. Up to 320 pixels of rows the viewer grows with its
        // content; beyond that it scrolls and the window stops growing.
        var satirKaydirici = new ScrollViewer
        {
            MaxHeight = 320d,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Content = satirPaneli,
        };

        // Ödenen / kalan özeti
        var odenenEtiket = Adlandir(new TextBlock(), "OdenenEtiket");
        odenenEtiket.Classes.Add("ozet");
        Kaynak(odenenEtiket, TextBlock.ForegroundProperty, "Tb.Brush.Text.Secondary");

        var odenenText = Adlandir(new TextBlock
        {
            Margin = new Thickness(8d, 0d, 0d, 0d),
            FontWeight = FontWeight.Bold,
        }, "OdenenText");
        Grid.SetColumn(odenenText, 1);
        odenenText.Classes.Add("ozet");
        Kaynak(odenenText, TextBlock.ForegroundProperty, "Tb.Brush.Text.Primary");

        // No text or foreground is set here; it inherits the foreground and has no localization
        // binding, unlike the paid label.
        var kalanEtiket = Adlandir(new TextBlock { FontWeight = FontWeight.Bold }, "KalanEtiket");
        Grid.SetColumn(kalanEtiket, 3);
        kalanEtiket.Classes.Add("ozet");

        var kalanText = Adlandir(new TextBlock
        {
            Margin = new Thickness(8d, 0d, 0d, 0d),
            FontWeight = FontWeight.Bold,
        }, "KalanText");
        Grid.SetColumn(kalanText, 4);
        kalanText.Classes.Add("ozet");

        // Columns "Auto,Auto,*,Auto,Auto": the empty star column 2 pushes the remaining label and
        // value to the right edge, while the paid pair stays left in columns 0 and 1.
        var ozetKarti = new Border
        {
            CornerRadius = new CornerRadius(14d),
            Padding = new Thickness(24d, 16d, 24d, 16d),
            BorderThickness = new Thickness(1d),
            Child = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto"),
                Children = { odenenEtiket, odenenText, kalanEtiket, kalanText },
            },
        };
        Kaynak(ozetKarti, Border.BackgroundProperty, "Tb.Brush.SurfaceSunken");
        Kaynak(ozetKarti, Border.BorderBrushProperty, "Tb.Brush.Border");

        // Fiş bilgileri bölümü
        var kisiSimgesi = new TbIcon
        {
            IconKey = "AccountOutline",
            Size = 20d,
            VerticalAlignment = VerticalAlignment.Center,
        };
        Kaynak(kisiSimgesi, TbIcon.ForegroundProperty, "Tb.Brush.Text.Secondary");

        var fisBilgileriMetni = new TextBlock
        {
            Margin = new Thickness(12d, 0d, 0d, 0d),
            FontWeight = FontWeight.SemiBold,
            VerticalAlignment = VerticalAlignment.Center,
        };
        Grid.SetColumn(fisBilgileriMetni, 1);
        Yerellestir(fisBilgileriMetni, TextBlock.TextProperty, "Tahsilat.FisBilgileri");
        Kaynak(fisBilgileriMetni, TextBlock.ForegroundProperty, "Tb.Brush.Text.Primary");

        var istegeBagliMetni = new TextBlock
        {
            Margin = new Thickness(12d, 0d, 0d, 0d),
            FontSize = 14d,
            VerticalAlignment = VerticalAlignment.Center,
        };
        Grid.SetColumn(istegeBagliMetni, 2);
        Yerellestir(istegeBagliMetni, TextBlock.TextProperty, "Tahsilat.FisBilgileri.IstegeBagli");
        Kaynak(istegeBagliMetni, TextBlock.ForegroundProperty, "Tb.Brush.Text.Placeholder");

        var doluMetni = new TextBlock
        {
            FontSize = 12d,
            FontWeight = FontWeight.SemiBold,
        };
        Yerellestir(doluMetni, TextBlock.TextProperty, "Tahsilat.FisBilgileri.Dolu");
        Kaynak(doluMetni, TextBlock.ForegroundProperty, "Tb.Brush.Success");

        // Small success-coloured badge, hidden at start, that sits beside the optional hint in the
        // section header.
        var fisBilgileriDolu = Adlandir(new Border
        {
            IsVisible = false,
            Margin = new Thickness(12d, 0d, 0d, 0d),
            Padding = new Thickness(6d, 2d, 6d, 2d),
            CornerRadius = new CornerRadius(4d),
            VerticalAlignment = VerticalAlignment.Center,
            Child = doluMetni,
        }, "FisBilgileriDolu");
        Grid.SetColumn(fisBilgileriDolu, 3);
        Kaynak(fisBilgileriDolu, Border.BackgroundProperty, "Tb.Brush.SuccessSubtle");

        var fisBilgileriOk = Adlandir(new TbIcon
        {
            IconKey = "ChevronDown",
            Size = 20d,
            VerticalAlignment = VerticalAlignment.Center,
        }, "FisBilgileriOk");
        // Column 4 of the header grid is an empty star column, so the chevron is pushed to the far
        // right of the full-width header button.
        Grid.SetColumn(fisBilgileriOk, 5);
        Kaynak(fisBilgileriOk, TbIcon.ForegroundProperty, "Tb.Brush.Text.Placeholder");

        // The whole header row is a button, and the bolumBasligi style stretches both the button
        // and its content so the inner grid spans the card.
        var fisBilgileriBasligi = Adlandir(new Button
        {
            Content = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("Auto,Auto,Auto,Auto,*,Auto"),
                Children = { kisiSimgesi, fisBilgileriMetni, istegeBagliMetni, fisBilgileriDolu, fisBilgileriOk },
            },
        }, "FisBilgileriBasligi");
        fisBilgileriBasligi.Classes.Add("bolumBasligi");

        // No content is set here; the body's content is left empty at construction and stretched
        // horizontally when supplied.
        var fisBilgileriGovde = Adlandir(new ContentControl
        {
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
        }, "FisBilgileriGovde");

        // Hidden at start. Only its top edge has a border, drawing a divider between the header
        // and the body when the section is shown.
        var fisBilgileriIcerik = Adlandir(new Border
        {
            IsVisible = false,
            Padding = new Thickness(20d),
            BorderThickness = new Thickness(0d, 1d, 0d, 0d),
            Child = fisBilgileriGovde,
        }, "FisBilgileriIcerik");
        Kaynak(fisBilgileriIcerik, Border.BorderBrushProperty, "Tb.Brush.Border");

        var fisBilgileriKarti = new Border
        {
            CornerRadius = new CornerRadius(14d),
            BorderThickness = new Thickness(1d),
            Child = new StackPanel
            {
                Children = { fisBilgileriBasligi, fisBilgileriIcerik },
            },
        };
        Kaynak(fisBilgileriKarti, Border.BorderBrushProperty, "Tb.Brush.Border");

        // Seçenekler
        CheckBox SecenekKutusu(string ad, string metinAnahtari)
        {
            var metin = new TextBlock { FontSize = 16d };
            Yerellestir(metin, TextBlock.TextProperty, metinAnahtari);
            var kutu = Adlandir(new CheckBox { Content = metin }, ad);
            kutu.Classes.Add("secenek");
            return kutu;
        }

        // Horizontal WrapPanel, so the three options flow to a new line when the window is too
        // narrow for all of them.
        var secenekler = new WrapPanel
        {
            Orientation = Orientation.Horizontal,
            Children =
            {
                SecenekKutusu("FisBasKutu", "Tahsilat.FisBas"),
                SecenekKutusu("DegisimFisiKutu", "Tahsilat.DegisimFisi"),
                SecenekKutusu("FaturaliKutu", "Tahsilat.Faturali"),
            },
        };

        // Closed at start and user-closable; it is the last item in the column, below the options.
        var hataBandi = Adlandir(new TbMessageBar
        {
            IsOpen = false,
            IsClosable = true,
        }, "HataBandi");

        // The busy overlay's message is the localized "saving" text.
        var mesgul = Adlandir(new TbBusyOverlay(), "Mesgul");
        Yerellestir(mesgul, TbBusyOverlay.MessageProperty, "Tahsilat.Kaydediliyor");

        // A Panel overlays its children, so the busy overlay, added after the content stack, is
        // drawn over the whole dialog body at the same size.
        pencere.Content = new Panel
        {
            Children =
            {
                new StackPanel
                {
                    Spacing = 20d,
                    Children =
                    {
                        baslikSatiri,
                        toplamKarti,
                        musteriKarti,
                        yontemler,
                        satirKaydirici,
                        ozetKarti,
                        fisBilgileriKarti,
                        secenekler,
                        hataBandi,
                    },
                },
                mesgul,
            },
        };

        // The scope is attached only after every control is registered. Completing it marks
        // registration finished, and any later Register call on this scope throws.
        NameScope.SetNameScope(pencere, adAlani);
        adAlani.Complete();
    }
}
