/*
 * Keeps a zoom factor and two views of it in step: a slider position on a logarithmic scale
 * between Minimum and Maximum, and a percentage text. Changes to Zoom, Minimum or Maximum run
 * UpdateDerived, while view writes to SliderValue or PercentText convert back into Zoom; the
 * _updating flag stops the derived writes from feeding back. Buttons, the percent box and the
 * presets all end by setting Zoom, which coercion keeps in range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;

using CommunityToolkit.Mvvm.Input;

namespace BilesenSeti.Controls;

/// <summary>
/// Durum çubuğu yakınlaştırma denetimi: log-ölçekli kaydırıcı + yüzde kutusu +
/// hazır düzey listesi ile yakınlaştır/uzaklaştır düğmeleri.
/// </summary>
public sealed class TbZoomSlider : TemplatedControl
{
	/// <summary>
	/// Coercion maps NaN to 1 and clamps to [Minimum, Maximum], so 10 becomes 4 with the default
	/// limits.
	/// </summary>
	public static readonly StyledProperty<double> ZoomProperty = AvaloniaProperty.Register<TbZoomSlider, double>(nameof(Zoom), 1.0, defaultBindingMode: Avalonia.Data.BindingMode.TwoWay, coerce: CoerceZoom);

	/// <summary>
	/// Minimum and Maximum must be positive, because the slider mapping takes their logarithms.
	/// </summary>
	public static readonly StyledProperty<double> MinimumProperty = AvaloniaProperty.Register<TbZoomSlider, double>(nameof(Minimum), 0.25);

	public static readonly StyledProperty<double> MaximumProperty = AvaloniaProperty.Register<TbZoomSlider, double>(nameof(Maximum), 4.0);

	public static readonly DirectProperty<TbZoomSlider, double> SliderValueProperty = AvaloniaProperty.RegisterDirect<TbZoomSlider, double>(nameof(SliderValue), o => o.SliderValue, (o, v) => o.SliderValue = v);

	public static readonly DirectProperty<TbZoomSlider, string?> PercentTextProperty = AvaloniaProperty.RegisterDirect<TbZoomSlider, string?>(nameof(PercentText), o => o.PercentText, (o, v) => o.PercentText = v);

	/// <summary>Hazır yakınlaştırma düzeyleri (%50–%400).</summary>
	public static readonly IReadOnlyList<double> DefaultPresets = [0.50, 0.75, 1.0, 1.25, 1.5, 2.0, 3.0, 4.0];

	/// <summary>Denetimin kullandığı hazır düzeyler.</summary>
	public IReadOnlyList<double> Presets
	{
		get;
		init;
	} = DefaultPresets;

	/// <summary>
	/// Without this flag, UpdateDerived writing "83 %" for a zoom of 0.833 would be parsed back and
	/// snap Zoom to 0.83.
	/// </summary>
	private bool _updating;

	/// <summary>
	/// 0.5 matches the default zoom of 1, which is the logarithmic midpoint of 0.25 and 4.
	/// </summary>
	private double _sliderValue = 0.5;

	private string? _percentText = "100 %";

	/// <summary>Birleşik zoom (1 = basım boyutu). <see cref="Minimum" />/<see
	/// cref="Maximum" /> aralığına sıkıştırılır (NaN → 1).</summary>
	public double Zoom
	{
		get => GetValue(ZoomProperty);
		set => SetValue(ZoomProperty, value);
	}

	public double Minimum
	{
		get => GetValue(MinimumProperty);
		set => SetValue(MinimumProperty, value);
	}

	public double Maximum
	{
		get => GetValue(MaximumProperty);
		set => SetValue(MaximumProperty, value);
	}

	/// <summary>Logaritmik kaydırıcı konumu [0,1]; Zoom'dan türetilir.</summary>
	public double SliderValue
	{
		get => _sliderValue;
		set
		{
			if (SetAndRaise(SliderValueProperty, ref _sliderValue, Math.Clamp(value, 0, 1)) && !_updating)
			{
				// Inverse of the mapping in UpdateDerived: with limits 0.25 and 4, position 0.75
				// gives 0.25 × 16^0.75 = 2.
				Zoom = Math.Exp(Math.Log(Minimum) + _sliderValue * (Math.Log(Maximum) - Math.Log(Minimum)));
			}
		}
	}

	/// <summary>% kutusu metni ("83 %"); <see cref="TryParsePercent" /> ile
	/// çözümlenir.</summary>
	public string? PercentText
	{
		get => _percentText;
		set
		{
			// Text that does not parse is still stored but leaves Zoom unchanged.
			if (SetAndRaise(PercentTextProperty, ref _percentText, value ?? string.Empty) && !_updating && TryParsePercent(value, out double zoom))
			{
				Zoom = zoom;
			}
		}
	}

	public TbZoomSlider() => UpdateDerived();

	/// <summary>Bir sonraki büyük hazır düzey; yoksa %25 büyütme (Maximum ile
	/// sınırlı).</summary>
	public void ZoomIn() => Zoom = Presets.FirstOrDefault(p => p > Zoom + 0.001, Math.Min(Maximum, Zoom * 1.25));

	/// <summary>
	/// Takes the largest preset below the current zoom, with a 0.001 tolerance so that a zoom equal
	/// to a preset skips it; at 0.5 there is none, so 0.5 / 1.25 = 0.4 is used.
	/// </summary>
	public void ZoomOut() => Zoom = Presets.LastOrDefault(p => p < Zoom - 0.001, Math.Max(Minimum, Zoom / 1.25));

	/// <summary>"150 %" veya "1,5" gibi yüzde/çarpan metnini çözer; boş, geçersiz
	/// veya sıfır/negatif değer reddedilir.</summary>
	public static bool TryParsePercent(string? text, out double zoom)
	{
		zoom = 1.0;
		if (string.IsNullOrWhiteSpace(text))
		{
			return false;
		}

		// The current culture is tried first, so "1,5" works under a comma culture; the invariant
		// culture then accepts "1.5".
		string trimmed = text.Replace("%", string.Empty, StringComparison.Ordinal).Trim();
		if (!double.TryParse(trimmed, NumberStyles.Float, CultureInfo.CurrentCulture, out double value)
			&& !double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			return false;
		}

		// "150" yüzde demektir: 10'dan büyük sayı yüzde sayılır; "1.5" ise 1.5 çarpandır
		zoom = value > 10 ? value / 100.0 : value;
		return zoom > 0;
	}

	/// <summary>
	/// Şablon düğmelerini, yüzde kutusunu ve hazır düzey listesini bağlar.
	/// </summary>
	protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
	{
		base.OnApplyTemplate(e);

		Button? zoomOut = e.NameScope.Find<Button>("PART_ZoomOut");
		if (zoomOut != null)
		{
			zoomOut.Click += (_, _) => ZoomOut();
		}

		Button? zoomIn = e.NameScope.Find<Button>("PART_ZoomIn");
		if (zoomIn != null)
		{
			zoomIn.Click += (_, _) => ZoomIn();
		}

		TextBox? percent = e.NameScope.Find<TextBox>("PART_Percent");
		if (percent != null)
		{
			percent.KeyDown += (_, args) =>
			{
				if (args.Key == Avalonia.Input.Key.Enter)
				{
					// Assigning PercentText applies a valid zoom; the refresh that follows
					// normalises the text, for example "150" to "150 %".
					PercentText = percent.Text ?? string.Empty;
					UpdateDerived(); // metin geçersizse geçerli değer yeniden gösterilir
					args.Handled = true;
				}
			};
			// Losing focus without Enter discards the edit by showing the current zoom again.
			percent.LostFocus += (_, _) => UpdateDerived();
		}

		if (e.NameScope.Find<ItemsControl>("PART_Presets") is { } presets)
		{
			// Each preset item carries a command bound to this control; the list is rebuilt from
			// Presets each time the template is applied.
			presets.ItemsSource = Presets.Select(p => new ZoomPreset(p, this)).ToList();
		}
	}

	protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
	{
		base.OnPropertyChanged(change);
		if (change.Property == ZoomProperty || change.Property == MinimumProperty || change.Property == MaximumProperty)
		{
			if (change.Property != ZoomProperty && Minimum <= Maximum)
			{
				CoerceValue(ZoomProperty);
			}
			UpdateDerived();
		}
	}

	private static double CoerceZoom(Avalonia.AvaloniaObject sender, double value)
	{
		var owner = (TbZoomSlider)sender;
		if (double.IsNaN(value))
		{
			return 1.0;
		}
		return Math.Clamp(value, owner.Minimum, owner.Maximum);
	}

	private void UpdateDerived()
	{
		_updating = true;
		try
		{
			double min = Math.Log(Minimum);
			double max = Math.Log(Maximum);
			// Zoom 2 with the default limits gives ln 8 / ln 16 = 0.75; equal limits give 0
			// instead of dividing by zero.
			SliderValue = max > min ? (Math.Log(Zoom) - min) / (max - min) : 0;
			PercentText = $"{Math.Round(Zoom * 100)} %";
		}
		finally
		{
			_updating = false;
		}
	}

	public sealed class ZoomPreset
	{
		public double Zoom
		{
			get;
		}

		public string Text => $"{Math.Round(Zoom * 100)} %";

		public ICommand Apply
		{
			get;
		}

		internal ZoomPreset(double zoom, TbZoomSlider owner)
		{
			Zoom = zoom;
			// Apply writes the owner's Zoom, so the preset value still passes through coercion.
			Apply = new RelayCommand(() => owner.Zoom = zoom);
		}

		public override string ToString() => this.Text;
	}
}
