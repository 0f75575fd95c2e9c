/*
 * Implements a color picker button whose Color is a concrete color, transparent, or null meaning
 * inherit. Template parts found in OnApplyTemplate wire the palette swatches and the transparent,
 * inherit and apply buttons to one Pick method, which writes Color, raises ColorPicked and closes
 * the flyout. Each Color change refreshes the derived read-only properties and pseudo-classes, and
 * copies a concrete color into CustomColor so the custom editor starts from the current choice.
 */
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Primitives;
using CommunityToolkit.Mvvm.Input;

namespace BilesenSeti.Controls;

[TemplatePart("PART_Button", typeof(Button))]
[TemplatePart("PART_Palette", typeof(ItemsControl))]
[TemplatePart("PART_ColorView", typeof(ColorView))]
[TemplatePart("PART_Transparent", typeof(Button))]
[TemplatePart("PART_Inherit", typeof(Button))]
[TemplatePart("PART_Custom", typeof(ToggleButton))]
public sealed class TbColorButton : TemplatedControl
{
    /// <summary>
    /// Built once and shared as the default value of PaletteProperty, so every button without its
    /// own Palette shows the same list.
    /// </summary>
    public static IReadOnlyList<ReportColor> DefaultPalette { get; } = CreateDefaultPalette();

    /// <summary>
    /// Nullable because null is the inherit choice; two-way by default so a pick flows back to the
    /// bound source.
    /// </summary>
    public static readonly StyledProperty<ReportColor?> ColorProperty =
        AvaloniaProperty.Register<TbColorButton, ReportColor?>(
            nameof(Color),
            ReportColor.Black,
            defaultBindingMode: BindingMode.TwoWay);

    public static readonly StyledProperty<bool> AllowNullProperty =
        AvaloniaProperty.Register<TbColorButton, bool>(nameof(AllowNull));

    public static readonly StyledProperty<bool> AllowTransparentProperty =
        AvaloniaProperty.Register<TbColorButton, bool>(nameof(AllowTransparent), defaultValue: true);

    public static readonly StyledProperty<IReadOnlyList<ReportColor>> PaletteProperty =
        AvaloniaProperty.Register<TbColorButton, IReadOnlyList<ReportColor>>(nameof(Palette), DefaultPalette);

    /// <summary>
    /// These direct properties are computed from Color and have no setters; OnPropertyChanged
    /// raises their change notifications whenever Color changes.
    /// </summary>
    public static readonly DirectProperty<TbColorButton, IBrush?> SwatchBrushProperty =
        AvaloniaProperty.RegisterDirect<TbColorButton, IBrush?>(nameof(SwatchBrush), o => o.SwatchBrush);

    public static readonly DirectProperty<TbColorButton, string> DisplayTextProperty =
        AvaloniaProperty.RegisterDirect<TbColorButton, string>(nameof(DisplayText), o => o.DisplayText);

    public static readonly DirectProperty<TbColorButton, bool> IsTransparentSelectedProperty =
        AvaloniaProperty.RegisterDirect<TbColorButton, bool>(nameof(IsTransparentSelected), o => o.IsTransparentSelected);

    public static readonly DirectProperty<TbColorButton, bool> IsNullSelectedProperty =
        AvaloniaProperty.RegisterDirect<TbColorButton, bool>(nameof(IsNullSelected), o => o.IsNullSelected);

    /// <summary>
    /// Holds the color being mixed in the custom editor; it reaches Color only when the apply
    /// button calls Pick.
    /// </summary>
    public static readonly StyledProperty<Color> CustomColorProperty =
        AvaloniaProperty.Register<TbColorButton, Color>(
            nameof(CustomColor),
            Colors.Black,
            defaultBindingMode: BindingMode.TwoWay);

    private Button? _button;
    private ItemsControl? _palette;
    private ColorView? _colorView;
    private bool _syncingCustom;

    static TbColorButton()
    {
        FocusableProperty.OverrideDefaultValue<TbColorButton>(false);
    }

    public event EventHandler? ColorPicked;

    public ReportColor? Color { get => GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    public bool AllowNull { get => GetValue(AllowNullProperty); set => SetValue(AllowNullProperty, value); }
    public bool AllowTransparent { get => GetValue(AllowTransparentProperty); set => SetValue(AllowTransparentProperty, value); }
    public IReadOnlyList<ReportColor> Palette { get => GetValue(PaletteProperty); set => SetValue(PaletteProperty, value); }
    public Color CustomColor { get => GetValue(CustomColorProperty); set => SetValue(CustomColorProperty, value); }

    /// <summary>
    /// Null for both the inherit and transparent states, so the template can show something other
    /// than a solid swatch.
    /// </summary>
    public IBrush? SwatchBrush => Color is { IsTransparent: false } c ? c.ToBrush() : null;

    /// <summary>
    /// For example, null gives the localized inherit label, a transparent color the localized
    /// transparent label, and any other color its known name when TryGetKnownName finds one, else
    /// its ToString text.
    /// </summary>
    public string DisplayText => Color switch
    {
        null => Loc.Get("Picker.Inherit"),
        { IsTransparent: true } => Loc.Get("Picker.Transparent"),
        var c => c.Value.TryGetKnownName(out var name) ? name : c.Value.ToString(),
    };

    public bool IsTransparentSelected => Color?.IsTransparent == true;
    public bool IsNullSelected => Color is null;

    public void Pick(ReportColor? color)
    {
        // SetCurrentValue changes the value without replacing a binding on Color, so a two-way
        // binding keeps working after a pick.
        SetCurrentValue(ColorProperty, color);
        // Raised on every pick, even when the new color equals the old one and no property change
        // occurs.
        ColorPicked?.Invoke(this, EventArgs.Empty);
        _button?.Flyout?.Hide();
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);

        _button = e.NameScope.Find<Button>("PART_Button");
        _palette = e.NameScope.Find<ItemsControl>("PART_Palette");
        _colorView = e.NameScope.Find<ColorView>("PART_ColorView");

        if (_palette is not null)
        {
            // Each entry keeps a reference to this button so its command can call Pick and its
            // IsSelected can compare with the current Color.
            _palette.ItemsSource = Palette.Select(c => new PaletteEntry(this, c)).ToList();
        }

        if (e.NameScope.Find<Button>("PART_Transparent") is { } transparentButton)
        {
            transparentButton.Click += (_, _) => Pick(ReportColor.Transparent);
        }

        if (e.NameScope.Find<Button>("PART_Inherit") is { } inheritButton)
        {
            inheritButton.Click += (_, _) => Pick(null);
        }

        if (e.NameScope.Find<Button>("PART_Apply") is { } applyButton)
        {
            // Converts the mixed color back to ReportColor with its alpha carried over unchanged.
            applyButton.Click += (_, _) => Pick(CustomColor.ToReport());
        }

        // Runs after the parts exist so the custom editor reflects a Color set before the template
        // was applied.
        SyncCustomFromColor();
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == ColorProperty)
        {
            RaisePropertyChanged(SwatchBrushProperty, null, SwatchBrush);
            RaisePropertyChanged(DisplayTextProperty, string.Empty, DisplayText);
            RaisePropertyChanged(IsTransparentSelectedProperty, !IsTransparentSelected, IsTransparentSelected);
            RaisePropertyChanged(IsNullSelectedProperty, !IsNullSelected, IsNullSelected);
            PseudoClasses.Set(":transparent", IsTransparentSelected);
            PseudoClasses.Set(":inherit", IsNullSelected);
            SyncCustomFromColor();
        }
        else if (change.Property == PaletteProperty && _palette is not null)
        {
            // A new Palette replaces the swatches wholesale. Before the template is applied
            // _palette is null, and OnApplyTemplate builds the entries instead.
            _palette.ItemsSource = Palette.Select(c => new PaletteEntry(this, c)).ToList();
        }
    }

    // Only a concrete color synchronizes; the transparent and inherit states
    // leave the last custom value alone, so opening the popup after picking
    // "Transparent" does not wipe what the user was mixing.
    private void SyncCustomFromColor()
    {
        // The pattern binds the non-null value as color; null and transparent both fail it and
        // leave CustomColor as it was, as does a write already in progress.
        if (_syncingCustom || Color is not { IsTransparent: false } color)
        {
            return;
        }

        // The flag is cleared in finally so an exception from the property system cannot leave
        // synchronization switched off.
        _syncingCustom = true;
        try
        {
            SetCurrentValue(CustomColorProperty, color.ToAvalonia());
        }
        finally
        {
            _syncingCustom = false;
        }
    }

    /// <summary>
    /// Returns 50 colors: one row of ten grays followed by four rows of ten, matching the list's
    /// initial capacity.
    /// </summary>
    private static List<ReportColor> CreateDefaultPalette()
    {
        // Grays first, then the theme rows.
        var colors = new List<ReportColor>(50);
        var grays = new uint[]
        {
            0xFF000000, 0xFF262626, 0xFF404040, 0xFF595959, 0xFF808080,
            0xFFA6A6A6, 0xFFBFBFBF, 0xFFD9D9D9, 0xFFF2F2F2, 0xFFFFFFFF,
        };
        colors.AddRange(grays.Select(ReportColor.FromArgb));

        var rows = new uint[][]
        {
            [0xFF7F1D1D, 0xFF9A3412, 0xFF854D0E, 0xFF3F6212, 0xFF14532D, 0xFF134E4A, 0xFF0C4A6E, 0xFF1E3A8A, 0xFF4C1D95, 0xFF831843],
            [0xFFC0392B, 0xFFD9822B, 0xFFCA8A04, 0xFF65A30D, 0xFF2E8B57, 0xFF0D9488, 0xFF1F6FB2, 0xFF2563EB, 0xFF7C3AED, 0xFFDB2777],
            [0xFFEF4444, 0xFFF97316, 0xFFEAB308, 0xFF84CC16, 0xFF22C55E, 0xFF14B8A6, 0xFF38BDF8, 0xFF60A5FA, 0xFFA78BFA, 0xFFF472B6],
            [0xFFFECACA, 0xFFFED7AA, 0xFFFEF08A, 0xFFD9F99D, 0xFFBBF7D0, 0xFF99F6E4, 0xFFBAE6FD, 0xFFBFDBFE, 0xFFDDD6FE, 0xFFFBCFE8],
        };
        foreach (var row in rows)
        {
            colors.AddRange(row.Select(ReportColor.FromArgb));
        }

        return colors;
    }

    /// <summary>
    /// One swatch in the palette items control, exposing the color, a precomputed brush, a display
    /// label and a command that picks this color on the owner.
    /// </summary>
    public sealed class PaletteEntry
    {
        private readonly TbColorButton _owner;

        internal PaletteEntry(TbColorButton owner, ReportColor color)
        {
            _owner = owner;
            Color = color;
            Brush = color.ToBrush();
            Text = color.TryGetKnownName(out var name) ? name : color.ToString();
            Pick = new RelayCommand(() => _owner.Pick(Color));
        }

        public ReportColor Color { get; }
        public IBrush Brush { get; }
        public string Text { get; }
        public System.Windows.Input.ICommand Pick { get; }
        /// <summary>
        /// Computed on each read from the owner's current Color; it raises no change notification
        /// itself.
        /// </summary>
        public bool IsSelected => _owner.Color == Color;
    }
}
