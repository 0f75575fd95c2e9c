/*
 * Shows a row of buttons, one per option, that work as a single-choice selector. Clicking a button
 * sets Secili to that button's position. The setter then repaints every button through Boya and
 * raises Degisti only when the value actually changes. The large variant uses a fixed height,
 * bigger buttons and an explicit gradient highlight instead of the accent class.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace NorsaVio.ArkaOfis;

/// <summary>Seçili değeri dolgulu düğmelerden oluşan küçük hap seçici.</summary>
internal sealed class HapSecici : Border
{
    private readonly List<Button> _dugmeler = [];
    private readonly bool _buyuk;
    /// <summary>
    /// Index of the highlighted option; it starts at 0, so the first button is shown selected
    /// without raising Degisti.
    /// </summary>
    private int _secili;
    /// <summary>
    /// The selected large button's brush bindings. ClearValue leaves such a resource binding alive,
    /// and it writes the gradient back when the button is shown again, so Boya disposes them.
    /// </summary>
    private readonly List<IDisposable> _vurgu = [];

    public HapSecici(IReadOnlyList<string> secenekler, bool buyuk = false)
    {
        ArgumentNullException.ThrowIfNull(secenekler);
        _buyuk = buyuk;
        CornerRadius = new CornerRadius(buyuk ? 10 : 8);
        BorderThickness = new Thickness(1);
        Padding = new Thickness(buyuk ? 3 : 2);
        if (buyuk)
        {
            Height = 48;
        }

        VerticalAlignment = VerticalAlignment.Center;
        this[!BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.ControlBorder");

        var panel = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2 };
        for (var i = 0; i < secenekler.Count; i++)
        {
            // Copies the loop variable so each click handler captures its own index instead of the
            // shared counter.
            var sira = i;
            var dugme = !buyuk
                ? new Button
                {
                    Content = secenekler[i],
                    Padding = new Thickness(10, 3),
                    FontSize = 12,
                    CornerRadius = new CornerRadius(6),
                    MinWidth = 0,
                }
                : new Button
                {
                    Content = secenekler[i],
                    Padding = new Thickness(18, 0),
                    FontSize = 14,
                    FontWeight = FontWeight.SemiBold,
                    CornerRadius = new CornerRadius(8),
                    MinWidth = 72,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                };
            dugme.Click += (_, _) => Secili = sira;
            _dugmeler.Add(dugme);
            panel.Children.Add(dugme);
        }

        Child = panel;
        Boya();
    }

    public event Action? Degisti;

    public int Secili
    {
        get => _secili;
        set
        {
            // Setting the same value does nothing, so clicking the already selected button raises
            // no Degisti.
            if (_secili == value)
            {
                return;
            }

            _secili = value;
            Boya();
            Degisti?.Invoke();
        }
    }

    private void Boya()
    {
        _vurgu.ForEach(v => v.Dispose());
        _vurgu.Clear();
        for (var i = 0; i < _dugmeler.Count; i++)
        {
            var dugme = _dugmeler[i];
            if (!_buyuk)
            {
                // Small buttons only switch between the accent and subtle classes.
                dugme.Classes.Set("accent", i == _secili);
                dugme.Classes.Set("subtle", i != _secili);
                continue;
            }

            dugme.Classes.Set("subtle", i != _secili);
            if (i == _secili)
            {
                // The selected large button takes its brushes from resources, so they follow theme
                // updates.
                _vurgu.Add(dugme.Bind(Button.BackgroundProperty, new DynamicResourceExtension("Kasa.DegradeMaviKoyu")));
                _vurgu.Add(dugme.Bind(Button.ForegroundProperty, new DynamicResourceExtension("Kasa.Beyaz")));
                continue;
            }

            // Clearing instead of overwriting returns a deselected large button to its style
            // defaults and removes any earlier highlight.
            dugme.ClearValue(Button.BackgroundProperty);
            dugme.ClearValue(Button.ForegroundProperty);
        }
    }
}
