/*
 * Builds two reusable controls entirely in code. SecimSeridi lays out a horizontal row of toggle
 * buttons, one per option. A click routes through the Secili setter, which re-marks every button
 * and raises Degisti only when the index actually changes. SekmeSeridi docks a bordered button bar
 * above a content host. Ekle appends tabs, and Secili swaps the shown page and calls Boya to
 * repaint the buttons from dynamic theme resources. Both controls copy the loop index or count
 * into a local, so each button's click handler reports its own index.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace NorsaVio.ArkaOfis;

/// <summary>iOS tarzı segment şeridi.</summary>
internal sealed class SecimSeridi : StackPanel
{
    private readonly List<ToggleButton> _dugmeler = new();
    /// <summary>
    /// Starts at 0 to match the first button, which the constructor creates already checked.
    /// </summary>
    private int _secili;

    public SecimSeridi(string? etiket, IReadOnlyList<(string Baslik, string? Aciklama)> secenekler)
    {
        Orientation = Orientation.Horizontal;
        Spacing = 4;
        if (etiket != null)
        {
            Children.Add(new TextBlock { Text = etiket, FontSize = 12.0, Opacity = 0.7, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 4, 0) });
        }
        for (int i = 0; i < secenekler.Count; i++)
        {
            // A per-iteration copy is needed because a C# for-loop variable is shared, so every
            // lambda capturing i would see secenekler.Count.
            int sira = i;
            ToggleButton d = new() { Content = secenekler[i].Baslik, IsChecked = i == 0, Padding = new Thickness(10, 4), FontSize = 12.0 };
            if (secenekler[i].Aciklama != null) ToolTip.SetTip(d, secenekler[i].Aciklama);
            // Clicking the already-selected button toggles it off, then the setter re-checks it;
            // Degisti stays silent because the index did not change.
            d.Click += (_, _) => Secili = sira;
            _dugmeler.Add(d);
            Children.Add(d);
        }
    }

    public int Secili
    {
        get => _secili;
        set
        {
            // The comparison must run before the assignment. Values are not range-checked, so an
            // out-of-range index unchecks every button yet is stored and still raises Degisti.
            bool degisti = _secili != value;
            _secili = value;
            for (int i = 0; i < _dugmeler.Count; i++) _dugmeler[i].IsChecked = i == value;
            if (degisti) Degisti?.Invoke();
        }
    }

    public event Action? Degisti;

    public IReadOnlyList<string> Metinler
    {
        // Buttons whose content is not a string yield an empty string.
        get => _dugmeler.Select(b => b.Content as string ?? "").ToList();
        set
        {
            // Surplus or missing entries are ignored; with three buttons and two texts, only the
            // first two are renamed.
            for (int i = 0; i < _dugmeler.Count && i < value.Count; i++) _dugmeler[i].Content = value[i];
        }
    }
}

/// <summary>48px üst bar, degrade seçili sekme, seçili olmayan için şeffaf arka plan.</summary>
internal sealed class SekmeSeridi : DockPanel
{
    private readonly List<(Button Buton, Control Sayfa)> _sekmeler = new();
    private readonly ContentControl _icerik = new() { HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch };
    private readonly StackPanel _seritIci = new() { Orientation = Orientation.Horizontal, Spacing = 2 };
    /// <summary>
    /// -1 means no tab has been added yet, so the first Ekle call selects index 0.
    /// </summary>
    private int _secili = -1;

    public SekmeSeridi()
    {
        Border seridi = new() { Height = 48, BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(10), Padding = new Thickness(3), HorizontalAlignment = HorizontalAlignment.Left, Child = _seritIci };
        // The indexer binding keeps the brush tied to the resource, so a theme switch repaints it.
        seridi[!Border.BorderBrushProperty] = new DynamicResourceExtension("Tb.Brush.ControlBorder");
        seridi[!Border.BackgroundProperty] = new DynamicResourceExtension("Tb.Brush.Surface");
        DockPanel.SetDock(seridi, Dock.Top);
        _icerik.Margin = new Thickness(0, 12, 0, 0);
        Children.Add(seridi);
        Children.Add(_icerik);
    }

    public void Ekle(string baslik, Control icerik)
    {
        // The count before adding is the new tab's index; the third tab captures 2.
        int sira = _sekmeler.Count;
        Button d = new() { Content = baslik, Padding = new Thickness(20, 0), FontSize = 15.0, FontWeight = FontWeight.SemiBold, CornerRadius = new CornerRadius(8), VerticalAlignment = VerticalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Center, BorderThickness = new Thickness(0), MinWidth = 0, Background = Brushes.Transparent };
        d.Click += (_, _) => Secili = sira;
        _sekmeler.Add((d, icerik));
        _seritIci.Children.Add(d);
        // Later tabs leave the selection unchanged and only repaint, giving the new button the
        // unselected style.
        if (_secili < 0) Secili = 0; else Boya();
    }

    public int Secili
    {
        get => _secili;
        set
        {
            // Out-of-range values, including any value before the first tab exists, are ignored.
            if (value < 0 || value >= _sekmeler.Count) return;
            _secili = value;
            _icerik.Content = _sekmeler[value].Sayfa;
            Boya();
        }
    }

    public IReadOnlyList<string> Basliklar => _sekmeler.Select(s => s.Buton.Content as string ?? "").ToList();

    private void Boya()
    {
        for (int i = 0; i < _sekmeler.Count; i++)
        {
            Button b = _sekmeler[i].Buton;
            if (i == _secili)
            {
                b[!TemplatedControl.BackgroundProperty] = new DynamicResourceExtension("Kasa.DegradeMaviKoyu");
                b[!TemplatedControl.ForegroundProperty] = new DynamicResourceExtension("Kasa.Beyaz");
            }
            else
            {
                // Removes the resource binding left from an earlier selection before the
                // transparent brush is applied.
                b.ClearValue(TemplatedControl.BackgroundProperty);
                b.Background = Brushes.Transparent;
                b[!TemplatedControl.ForegroundProperty] = new DynamicResourceExtension("Tb.Brush.Text.Secondary");
            }
        }
    }
}
