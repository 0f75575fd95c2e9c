/*
 * Pairs a button that shows the currently chosen name with a text box, and forwards the box's text
 * when Enter is pressed. The button, or F4 or Alt+Down in the text box, opens a popup whose item
 * buttons are rebuilt from Secenekler by Yaz. Two indices are kept: _secili is the committed
 * choice and _imlec is the keyboard cursor while the popup is open. ListeyiAc copies _secili into
 * _imlec, the arrow keys move _imlec, and Enter or a click commits through Sec, which sets
 * SeciliIndex and sends focus back to the text box. The border and shadow follow keyboard focus
 * anywhere inside the control.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Theme;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorsaVio.Bilesenler;

/// <summary>Solda seçenek listesi açan bir seçici, sağda bir metin alanı. Seçilen ad seçicide gösterilir; alanda Enter içeriği okutur.</summary>
public sealed class AlanSecimliKutu : Border
{
    /// <summary>
    /// Shows SeciliAd; only Yaz updates its text.
    /// </summary>
    private readonly TextBlock _seciliAd = new()
    {
        FontSize = 14,
        FontWeight = FontWeight.SemiBold,
        VerticalAlignment = VerticalAlignment.Center
    };
    /// <summary>
    /// Not focusable, so clicking it opens the list without taking keyboard focus from the text
    /// box.
    /// </summary>
    private readonly Button _secici;
    private readonly TextBox _kutu = new()
    {
        BorderThickness = new Thickness(0),
        Background = Brushes.Transparent,
        Padding = new Thickness(10, 0),
        VerticalContentAlignment = VerticalAlignment.Center,
        FontSize = 15,
        MinHeight = 0
    };
    private readonly Popup _liste;
    private readonly StackPanel _ogeler = new() { Spacing = 2 };
    /// <summary>
    /// An assigned null becomes this empty list, so code reading it never needs a null check.
    /// </summary>
    private IReadOnlyList<string> _secenekler = [];
    /// <summary>
    /// Committed index, always clamped to 0..Count-1; it stays 0 while the list is empty.
    /// </summary>
    private int _secili;
    /// <summary>
    /// Cursor inside the open popup; it only becomes the selection when committed through Sec.
    /// </summary>
    private int _imlec;

    /// <summary>Alanda Enter'a basıldı — alanın içeriği iletilir.</summary>
    public event Action<string>? Okutuldu;

    /// <summary>Seçili madde değişti — ya listeden ya da SeciliIndex ile.</summary>
    public event Action? SeciliDegisti;

    public AlanSecimliKutu()
    {
        Height = 40;
        CornerRadius = new CornerRadius(8);
        BorderThickness = new Thickness(1);
        // Dynamic resources, so the colours follow theme changes at run time.
        this[!BackgroundProperty] = new DynamicResourceExtension("Kasa.Kart");
        this[!BorderBrushProperty] = new DynamicResourceExtension("Kasa.Kenar");
        _seciliAd[!TextBlock.ForegroundProperty] = new DynamicResourceExtension("Kasa.Metin");
        _kutu[!TemplatedControl.ForegroundProperty] = new DynamicResourceExtension("Kasa.Metin");

        _secici = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(12, 0, 8, 0),
            VerticalAlignment = VerticalAlignment.Stretch,
            VerticalContentAlignment = VerticalAlignment.Center,
            CornerRadius = new CornerRadius(8, 0, 0, 8),
            Focusable = false,
            Content = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 6,
                Children =
                {
                    _seciliAd,
                    new TbIcon
                    {
                        IconKey = "ChevronDown",
                        Size = 16,
                        VerticalAlignment = VerticalAlignment.Center,
                        [!TbIcon.ForegroundProperty] = new DynamicResourceExtension("Kasa.MetinSoluk")
                    }
                }
            }
        };
        _secici.Click += (_, _) => ListeyiAc();

        var ayrac = new Border
        {
            Width = 1,
            Height = 20,
            VerticalAlignment = VerticalAlignment.Center,
            [!Border.BackgroundProperty] = new DynamicResourceExtension("Kasa.Kenar")
        };

        Grid.SetColumn(ayrac, 1);
        Grid.SetColumn(_kutu, 2);
        _kutu.KeyDown += (_, e) =>
        {
            // Enter okutma olarak alınır.
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                // A null Text is sent as an empty string, and the box is not cleared here, so
                // clearing is up to the subscribers.
                Okutuldu?.Invoke(_kutu.Text ?? "");
            }
            else if (e.Key == Key.F4 || (e.Key == Key.Down && e.KeyModifiers == KeyModifiers.Alt))
            {
                // F4 and Alt+Down are marked handled so the text box does not act on them as well.
                e.Handled = true;
                ListeyiAc();
            }
        };

        _liste = new Popup
        {
            PlacementTarget = _secici,
            Placement = PlacementMode.BottomEdgeAlignedLeft,
            VerticalOffset = 6,
            IsLightDismissEnabled = true,
            Child = new Border
            {
                Padding = new Thickness(4),
                MinWidth = 180,
                CornerRadius = new CornerRadius(10),
                BorderThickness = new Thickness(1),
                BoxShadow = BoxShadows.Parse("0 8 24 0 #1F0F172A"),
                [!Border.BackgroundProperty] = new DynamicResourceExtension("Kasa.Kart"),
                [!Border.BorderBrushProperty] = new DynamicResourceExtension("Kasa.Kenar"),
                Child = _ogeler
            }
        };
        // Tunnel routing lets the popup see these keys before the focused item button does, so
        // arrows and Enter act on the cursor.
        _liste.AddHandler(KeyDownEvent, (_, e) =>
        {
            switch (e.Key)
            {
                case Key.Down:
                    ImlecGit(1);
                    e.Handled = true;
                    break;
                case Key.Up:
                    ImlecGit(-1);
                    e.Handled = true;
                    break;
                case Key.Enter:
                    // Commits the cursor position, not the previously selected item.
                    Sec(_imlec);
                    e.Handled = true;
                    break;
                case Key.Escape:
                    // Escape closes the list and leaves the selection unchanged.
                    _liste.IsOpen = false;
                    _kutu.Focus();
                    e.Handled = true;
                    break;
            }
        }, RoutingStrategies.Tunnel);

        // The popup sits in this control's tree, and the "*" column gives the text box the width
        // left after the selector and the divider.
        Child = new Panel { Children = { new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*"), Children = { _secici, ayrac, _kutu } }, _liste } };

        PropertyChanged += (_, e) =>
        {
            // Reacts only to focus-within changes and ignores every other property change.
            if (e.Property != IsKeyboardFocusWithinProperty) return;
            this[!BorderBrushProperty] = new DynamicResourceExtension(IsKeyboardFocusWithin ? "Kasa.Mavi" : "Kasa.Kenar");
            // A default value removes the focus ring when focus leaves the control.
            BoxShadow = IsKeyboardFocusWithin ? BoxShadows.Parse("0 0 0 2 #332563EB") : default;
        };
    }

    public IReadOnlyList<string> Secenekler
    {
        get => _secenekler;
        set
        {
            _secenekler = value ?? [];
            // Keeps the old index where possible. For example, index 4 with a new list of 3
            // becomes 2, and an empty list gives 0. SeciliDegisti is not raised here, even if the
            // index moves.
            _secili = Math.Clamp(_secili, 0, Math.Max(0, _secenekler.Count - 1));
            Yaz();
        }
    }

    public int SeciliIndex
    {
        get => _secili;
        set
        {
            // Out-of-range values are clamped. For example, 7 with 3 options gives 2, and -1 gives
            // 0. An unchanged result skips both the rebuild and the event.
            var v = Math.Clamp(value, 0, Math.Max(0, _secenekler.Count - 1));
            if (v == _secili) return;
            _secili = v;
            Yaz();
            SeciliDegisti?.Invoke();
        }
    }

    /// <summary>
    /// Guards the empty list, where _secili is 0 but there is no element 0.
    /// </summary>
    public string SeciliAd => _secili < _secenekler.Count ? _secenekler[_secili] : "";

    public string PlaceholderText
    {
        get => _kutu.PlaceholderText;
        set => _kutu.PlaceholderText = value;
    }

    public TextBox Kutu => _kutu;

    internal bool ListeAcik => _liste.IsOpen;
    /// <summary>
    /// A snapshot copy, so callers cannot change the popup's children through it.
    /// </summary>
    internal IReadOnlyList<Button> Ogeler => [.. _ogeler.Children.OfType<Button>()];

    public void ListeyiAc()
    {
        // The cursor starts on the committed item, and Yaz rebuilds the buttons so the check mark
        // matches it.
        _imlec = _secili;
        Yaz();
        _liste.IsOpen = true;
        // With an empty list, 0 > 0 is false, so nothing is focused.
        if (_ogeler.Children.Count > _imlec) ((Button)_ogeler.Children[_imlec]).Focus();
    }

    private void ImlecGit(int yon)
    {
        if (_secenekler.Count == 0) return;
        // Wraps around at both ends; adding Count keeps the left side non-negative, because %
        // keeps the sign of the dividend. For example, with 3 items, (0 - 1 + 3) % 3 = 2 and (2 +
        // 1 + 3) % 3 = 0.
        _imlec = (_imlec + yon + _secenekler.Count) % _secenekler.Count;
        ((Button)_ogeler.Children[_imlec]).Focus();
    }

    private void Sec(int sira)
    {
        // The popup closes before SeciliIndex is set, so SeciliDegisti handlers already see
        // ListeAcik as false.
        _liste.IsOpen = false;
        SeciliIndex = sira;
        _kutu.Focus();
    }

    private void Yaz()
    {
        _seciliAd.Text = SeciliAd;
        // Every call throws away all item buttons and makes new ones, which loses any focus inside
        // the popup.
        _ogeler.Children.Clear();
        for (var i = 0; i < _secenekler.Count; i++)
        {
            // Copies the loop variable, because every lambda would capture the one shared i and
            // all clicks would get Count.
            var sira = i;
            // Only the committed item gets the check mark and the accent colours.
            var denetim = i == _secili;
            var oge = new Button
            {
                Height = 36,
                Padding = new Thickness(12, 0),
                CornerRadius = new CornerRadius(6),
                BorderThickness = new Thickness(0),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Center,
                Content = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                    ColumnSpacing = 16,
                    Children =
                    {
                        new TextBlock { Text = _secenekler[i], FontSize = 14, VerticalAlignment = VerticalAlignment.Center },
                        new TbIcon { IconKey = "Check", Size = 18, IsVisible = denetim, VerticalAlignment = VerticalAlignment.Center, [Grid.ColumnProperty] = 1 }
                    }
                }
            };
            if (denetim)
            {
                oge[!TemplatedControl.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.AccentSubtle");
                oge[!TemplatedControl.ForegroundProperty] = new DynamicResourceExtension("Tb.Brush.Accent");
            }
            else
            {
                oge.Background = Brushes.Transparent;
                oge[!TemplatedControl.ForegroundProperty] = new DynamicResourceExtension("Kasa.Metin");
            }
            // A click commits this item's own index, the same as Enter on it.
            oge.Click += (_, _) => Sec(sira);
            _ogeler.Children.Add(oge);
        }
    }
}
