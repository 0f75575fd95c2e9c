/*
 * Shows a length stored in points as editable text in the selected unit and writes edits back.
 * UpdateText formats Value into Text whenever Value, Unit, Decimals or ShowSymbol change. Commit,
 * reached from Enter, focus loss or the arrow keys, parses Text with UnitFormatter, clamps the
 * result to Minimum and Maximum, sets Value and reformats. Key and focus events come from the
 * PART_TextBox found in the template.
 */
using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;

using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls;

/// <summary>
/// Birim farkındalıklı ölçü kutusu. İç kaynak <b>puan</b> (=1/72 inç) cinsindendir;
/// kutu gösterimi ve metin çözümü seçili birimden geçer.
/// </summary>
[TemplatePart("PART_TextBox", typeof(TextBox))]
public sealed class TbUnitTextBox : TemplatedControl
{
	/// <summary>
	/// Value is in points and binds two-way by default, so a commit updates the bound source; a
	/// null Value shows as an empty box.
	/// </summary>
	public static readonly StyledProperty<double?> ValueProperty = AvaloniaProperty.Register<TbUnitTextBox, double?>(nameof(Value), 0, defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

	public double? Value
	{
		get => GetValue(ValueProperty);
		set => SetValue(ValueProperty, value);
	}

	public static readonly StyledProperty<ReportUnit> UnitProperty = AvaloniaProperty.Register<TbUnitTextBox, ReportUnit>(nameof(Unit), ReportUnit.Millimeter);

	public ReportUnit Unit
	{
		get => GetValue(UnitProperty);
		set => SetValue(UnitProperty, value);
	}

	/// <summary>Gösterilen ondalık basamak sayısı; null = birimin öntanımlı
	/// hassasiyeti.</summary>
	public static readonly StyledProperty<int?> DecimalsProperty = AvaloniaProperty.Register<TbUnitTextBox, int?>(nameof(Decimals));

	public int? Decimals
	{
		get => GetValue(DecimalsProperty);
		set => SetValue(DecimalsProperty, value);
	}

	/// <summary>Değer sınırları (puan cinsinden). Girilen sayı önce birim-uyumlu
	/// puan değerine çözülür, sonra buraya sıkıştırılır.</summary>
	public static readonly StyledProperty<double> MinimumProperty = AvaloniaProperty.Register<TbUnitTextBox, double>(nameof(Minimum), double.NegativeInfinity);

	public double Minimum
	{
		get => GetValue(MinimumProperty);
		set => SetValue(MinimumProperty, value);
	}

	public static readonly StyledProperty<double> MaximumProperty = AvaloniaProperty.Register<TbUnitTextBox, double>(nameof(Maximum), double.PositiveInfinity);

	public double Maximum
	{
		get => GetValue(MaximumProperty);
		set => SetValue(MaximumProperty, value);
	}

	public static readonly StyledProperty<bool> AllowEmptyProperty = AvaloniaProperty.Register<TbUnitTextBox, bool>(nameof(AllowEmpty));

	/// <summary>true: boş kutu Value=null yapar; false: boş kutu önceki değerin
	/// gösterimine döner.</summary>
	public bool AllowEmpty
	{
		get => GetValue(AllowEmptyProperty);
		set => SetValue(AllowEmptyProperty, value);
	}

	/// <summary>Birim sembolünün gösterilip gösterilmeyeceği.</summary>
	public static readonly StyledProperty<bool> ShowSymbolProperty = AvaloniaProperty.Register<TbUnitTextBox, bool>(nameof(ShowSymbol), true);

	public bool ShowSymbol
	{
		get => GetValue(ShowSymbolProperty);
		set => SetValue(ShowSymbolProperty, value);
	}

	/// <summary>TextBox.PlaceholderText'in şablona köprüsü.</summary>
	public static readonly StyledProperty<string?> PlaceholderTextProperty;

	public string? PlaceholderText
	{
		get => GetValue(PlaceholderTextProperty);
		set => SetValue(PlaceholderTextProperty, value);
	}

	/// <summary>
	/// Commit reads this text, so typed input reaches Value only when the template binds the inner
	/// TextBox to this property.
	/// </summary>
	public static readonly DirectProperty<TbUnitTextBox, string> TextProperty = AvaloniaProperty.RegisterDirect<TbUnitTextBox, string>("Text", o => o.Text, (o, v) => o.Text = v, string.Empty, Avalonia.Data.BindingMode.TwoWay);

	/// <summary>
	/// Symbol is computed from Unit, so there is no setter and its change notification is raised by
	/// hand when Unit changes.
	/// </summary>
	public static readonly DirectProperty<TbUnitTextBox, string> SymbolProperty = AvaloniaProperty.RegisterDirect<TbUnitTextBox, string>(nameof(Symbol), o => o.Symbol);

	/// <summary>Geçerli birimin sembolü (bağlamalar için salt-okunur).</summary>
	public string Symbol => UnitConverter.GetSymbol(Unit);

	private string _text = string.Empty;

	public string Text
	{
		get => _text;
		set => SetAndRaise(TextProperty, ref _text, value ?? string.Empty);
	}

	private TextBox? _textBox;
	private bool    _updatingText;

	/// <summary>Değer onaylanınca (Enter, odak kaybı veya adım) atılır.</summary>
	public event EventHandler? ValueCommitted;

	static TbUnitTextBox()
	{
		// The control itself takes no focus, leaving keyboard focus to the inner text box.
		Avalonia.Input.InputElement.FocusableProperty.OverrideDefaultValue<TbUnitTextBox>(false);
		PlaceholderTextProperty = TextBox.PlaceholderTextProperty.AddOwner<TbUnitTextBox>();
	}

	public TbUnitTextBox()
	{
		// Fills Text from the default Value of 0 before any template exists.
		UpdateText();
	}

	/// <summary>
	/// Kutu metnini çözüp Value'ya yazar (geçersiz metinde gösterim geri
	/// döner). true: yeni geçerli değer.
	/// </summary>
	public bool Commit()
	{
		string text = _text.Trim();
		// An empty box either clears Value when AllowEmpty is set, or redisplays the last value
		// and reports failure without raising ValueCommitted.
		if (text.Length == 0)
		{
			if (AllowEmpty)
			{
				SetCurrentValue(ValueProperty, (double?)null);
				UpdateText();
				ValueCommitted?.Invoke(this, EventArgs.Empty);
				return true;
			}

			UpdateText();
			return false;
		}

		if (!UnitFormatter.TryParse(text, Unit, out double points))
		{
			// Unparsable text such as "abc" or "5 kg" is discarded and the previous value is shown
			// again.
			UpdateText();
			return false;
		}

		// Clamping happens in points after parsing: with Unit in millimetres and Minimum 0, typing
		// "-3" commits 0. Math.Clamp throws if Minimum exceeds Maximum.
		points = Math.Clamp(points, Minimum, Maximum);
		SetCurrentValue(ValueProperty, points);
		UpdateText();
		// ValueCommitted fires on every successful commit, even when the parsed value equals the
		// old one.
		ValueCommitted?.Invoke(this, EventArgs.Empty);
		return true;
	}

	/// <summary>Liste oku/ok tuşu adımı (birimin yuvarlak değeri, bkz.
	/// <see cref="UnitFormatter.DefaultStep" />).</summary>
	public void Step(double steps)
	{
		// A null Value steps from 0. One step is the unit's DefaultStep, so in millimetres a steps
		// value of 10 adds 10 mm worth of points before clamping.
		double current = Value ?? 0;
		double step = UnitFormatter.DefaultStep(Unit);
		double value = Math.Clamp(current + steps * step, Minimum, Maximum);
		SetCurrentValue(ValueProperty, value);
		UpdateText();
		ValueCommitted?.Invoke(this, EventArgs.Empty);
	}

	public void FocusInput()
	{
		_textBox?.Focus();
		_textBox?.SelectAll();
	}

	/// <summary>
	/// Şablondaki PART_TextBox'ı bulur ve tuş/odak olaylarına bağlanır.
	/// </summary>
	protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
	{
		base.OnApplyTemplate(e);

		// Handlers are removed from the previous template's text box so that re-templating does
		// not leave the old box calling Commit.
		if (_textBox != null)
		{
			_textBox.KeyDown -= OnTextBoxKeyDown;
			_textBox.LostFocus -= OnTextBoxLostFocus;
		}

		_textBox = e.NameScope.Find<TextBox>("PART_TextBox");

		if (_textBox != null)
		{
			_textBox.KeyDown += OnTextBoxKeyDown;
			_textBox.LostFocus += OnTextBoxLostFocus;
		}
	}

	protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
	{
		base.OnPropertyChanged(change);

		if (change.Property == ValueProperty || change.Property == DecimalsProperty
			|| change.Property == ShowSymbolProperty)
		{
			UpdateText();
		}
		else if (change.Property == UnitProperty)
		{
			// The old value passed here is only nominal; listeners read the new symbol.
			RaisePropertyChanged(SymbolProperty, string.Empty, Symbol);
			UpdateText();
		}
	}

	private void OnTextBoxKeyDown(object? sender, KeyEventArgs e)
	{
		switch (e.Key)
		{
			case Avalonia.Input.Key.Enter:
				Commit();
				_textBox?.SelectAll();
				e.Handled = true;
				break;
			case Avalonia.Input.Key.Escape:
				// Escape throws away typed text by reformatting the current Value.
				UpdateText();
				_textBox?.SelectAll();
				e.Handled = true;
				break;
			case Avalonia.Input.Key.Up:
			case Avalonia.Input.Key.Down:
			{
				double multiplier = e.KeyModifiers.HasFlag(KeyModifiers.Shift) ? 10.0
					: e.KeyModifiers.HasFlag(KeyModifiers.Control) ? 0.1 : 1.0;
				// Committing first makes typed but uncommitted text the base of the step; if that
				// text fails to parse, the old Value is used. A successful commit and the step
				// each raise ValueCommitted.
				Commit();
				Step(e.Key == Avalonia.Input.Key.Up ? multiplier : -multiplier);
				_textBox?.SelectAll();
				e.Handled = true;
				break;
			}
		}
	}

	/// <summary>
	/// Leaving the box commits the typed text the same way Enter does, without reselecting it.
	/// </summary>
	private void OnTextBoxLostFocus(object? sender, RoutedEventArgs e) => Commit();

	private void UpdateText()
	{
		_updatingText = true;
		try
		{
			// The number is written without a unit symbol; the symbol is exposed separately
			// through Symbol.
			Text = Value is double value
				? UnitFormatter.Format(value, Unit, Decimals, includeSymbol: false)
				: string.Empty;
		}
		finally
		{
			_updatingText = false;
		}
	}
}
