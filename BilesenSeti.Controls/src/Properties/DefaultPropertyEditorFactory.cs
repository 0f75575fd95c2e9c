/*
 * Chooses and builds an inline Avalonia editor for one PropertyItem and keeps it in sync with that
 * item. CreateEditor hands off to CreateCore. CreateCore sends collections, property bags and
 * dialog editor keys to a count-and-button editor and read-only items to a dimmed label, then
 * matches the editor key and finally the underlying type. Every builder registers a refresh
 * through Bind, which reruns it whenever the item reports a value, mixed-state or expression
 * change. Builders guard writes with a local updating flag so that a refresh never loops back into
 * SetValue. Text editors add a typing flag and a debounce so input is committed on a pause, on
 * Enter or on focus loss.
 */
using System.ComponentModel;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Theme;
using TextAlignment = BilesenSeti.Controls.Primitives.TextAlignment;
using HorizontalAlignment = Avalonia.Layout.HorizontalAlignment;
using VerticalAlignment = Avalonia.Layout.VerticalAlignment;
namespace BilesenSeti.Controls.Properties;

/// <summary>
/// Built-in editor factory for every standard property type.
/// </summary>
public sealed class DefaultPropertyEditorFactory : IPropertyEditorFactory {
	// Editor keys edited in a dialog: always shown as the dialog button, never inline.
	private static readonly string[] DialogEditorKeys = ["Json", "Expressions",
		"StringList", "PropertyBag", "Sql", "Markdown", "RichText"];

	/// <inheritdoc />
	public bool CanEdit(PropertyItem item) => true;

	/// <inheritdoc />
	public Control CreateEditor(PropertyItem item) {
		ArgumentNullException.ThrowIfNull(item);
		var editor = CreateCore(item);
		// An editor whose builder already set a non-null tip keeps it and gets no expression
		// handler; for example, a choice list with no choices carries its empty-list reason
		// instead.
		if (ToolTip.GetTip(editor) is not null) return editor; // The editor decides for itself.
		// İfadeyi balon olarak göster.
		ToolTip.SetTip(editor, ExpressionTip(item));
		// A null property name counts as a change to everything, so the tip is recomputed then as
		// well as on expression changes.
		PropertyChangedEventHandler handler = (_, e) => {
			if (e.PropertyName is null or nameof(PropertyItem.Expression) or nameof(PropertyItem.HasExpression))
				ToolTip.SetTip(editor, ExpressionTip(item));
		};
		item.PropertyChanged += handler;
		// The handler is removed when the editor leaves the logical tree, so the item's event
		// stops referencing the editor.
		editor.DetachedFromLogicalTree += (_, _) => item.PropertyChanged -= handler;
		return editor;
	}

	/// <summary>
	/// Builds the one-line summary used as placeholder and read-only text. A null expression gives
	/// just "= ". An expression over 60 characters keeps its first 57 plus an ellipsis, so a
	/// 100-character expression yields 2 + 57 + 1 = 60 characters.
	/// </summary>
	private static string ExpressionSummary(PropertyItem item) {
		var text = (item.Expression ?? string.Empty).Trim();
		return "= " + (text.Length > 60 ? text[..57] + "…" : text);
	}

	// Balon yalnız bağlanmış kutuda dolu.
	private static string? ExpressionTip(PropertyItem item) => item.HasExpression
		? Loc.Get("PropertyGrid.BoundTo") + "\n" + item.Expression : null;

	/// <summary>
	/// Order matters. The dialog check wins over read-only, and editor-key cases win over the type
	/// checks. Each key case applies only when its type guard also holds, so a key with the wrong
	/// type falls through to the type-based choice below.
	/// </summary>
	private static Control CreateCore(PropertyItem item) {
		// Koleksiyonlar, sözlük sarmalayıcılar ve iletişim düzenleyicileri — daima iletişim düğmesi.
		if (item.Descriptor.IsCollection || item.Descriptor.IsPropertyBag
			|| item.EditorKey is { } dialogKey && Array.IndexOf(DialogEditorKeys, dialogKey) >= 0) return CreateCollectionButton(item);
		if (item.IsReadOnly) return CreateReadOnly(item);

		var type = item.UnderlyingType;
		switch (item.EditorKey) {
			case "MultilineText":
				return CreateTextBox(item, multiline: true);
			case "Color" when type == typeof(ReportColor):
				return CreateColor(item);
			case "Choice" when type == typeof(string) && item.ValueProviderKey is not null:
				return CreateClosedChoice(item);
			case "Font" when type == typeof(ReportFont):
				return CreateFont(item);
			case "Borders" when type == typeof(Borders):
				return CreateBorders(item);
			case "Padding" when type == typeof(ReportPadding):
				return CreatePadding(item);
			case "Alignment" when type == typeof(TextAlignment):
				return CreateAlignment(item);
			case "Image":
				return CreateImage(item);
			case "Expression" when type == typeof(string):
				return CreateExpressionText(item);
		}

		if (type == typeof(bool)) return CreateCheckBox(item);
		// FlagsAttribute on the enum type decides between the checkbox drop-down and the
		// single-choice combo box.
		if (type.IsEnum) return type.IsDefined(typeof(FlagsAttribute), false)
			? CreateFlags(item) : CreateEnum(item);
		// Length doubles must be caught before the numeric check, which would otherwise claim
		// every double.
		if (type == typeof(double) && item.IsLength) return CreateUnit(item);
		if (type == typeof(int) || type == typeof(long) || type == typeof(double) || type == typeof(decimal))
			return CreateNumeric(item);
		if (type == typeof(ReportColor)) return CreateColor(item);
		if (type == typeof(ReportFont)) return CreateFont(item);
		// A string with a value provider but no Choice key gets the editable, open list; the
		// Choice key gets the closed list instead.
		if (type == typeof(string) && item.ValueProviderKey is not null) return CreateChoice(item);
		if (type == typeof(string) || type == typeof(object)) return CreateTextBox(item);

		// Any type not matched above is shown read-only.
		return CreateReadOnly(item);
	}

	/// <summary>
	/// Creates the read-only editor: the value as text, on a single line and dimmed.
	/// </summary>
	public static Control CreateReadOnly(PropertyItem item) {
		ArgumentNullException.ThrowIfNull(item);
		var text = new TextBlock {
			Classes = { "secondary" },
			VerticalAlignment = VerticalAlignment.Center,
			Margin = new Thickness(6, 0),
			TextTrimming = TextTrimming.CharacterEllipsis,
			TextWrapping = TextWrapping.NoWrap,
			MaxLines = 1
		};
		// Mixed selections show the mixed label and bound items show their expression summary.
		// Everything else shows the formatted value squeezed onto one line by OneLine.
		Bind(item, text, () => text.Text = item.IsMixed
			? Loc.Get("PropertyGrid.Mixed")
			: OneLine(item.HasExpression ? ExpressionSummary(item) : item.FormatValue(item.Value)));
		return text;
	}

	/// <summary>
	/// Runs refresh once now, then again whenever the item reports a change to Value, IsMixed,
	/// Expression or HasExpression, or raises a null property name. The handler is removed on
	/// detach and re-added on attach.
	/// </summary>
	private static void Bind(PropertyItem item, Control control, Action refresh) {
		refresh();
		PropertyChangedEventHandler handler = (_, e) => {
			if (e.PropertyName is null or nameof(PropertyItem.Value) or nameof(PropertyItem.IsMixed)
				or nameof(PropertyItem.Expression) or nameof(PropertyItem.HasExpression)) refresh();
		};
		item.PropertyChanged += handler;
		control.DetachedFromLogicalTree += (_, _) => item.PropertyChanged -= handler;
		// The first attach after creation also lands here, and removing before adding leaves
		// exactly one subscription. The refresh catches changes made while the control was
		// detached.
		control.AttachedToLogicalTree += (_, _) => { // Detach'le birlikte sökülür; her bağlantıyı al.
			item.PropertyChanged -= handler;
			item.PropertyChanged += handler;
			refresh();
		};
	}

	private static TextBox CreateTextBox(PropertyItem item, bool multiline = false,
			bool expression = false) {
		// The expression flag only swaps in TbExpressionTextBox; all other setup is shared.
		var box = expression ? new TbExpressionTextBox() : new TextBox();
		box.Classes.Add("compact");
		box.AcceptsReturn = multiline;
		box.TextWrapping = multiline ? TextWrapping.Wrap : TextWrapping.NoWrap;
		// Multiline boxes stop growing at 84 units and scroll beyond that; single-line boxes are
		// unbounded.
		box.MaxHeight = multiline ? 84 : double.PositiveInfinity;
		box.VerticalContentAlignment = VerticalAlignment.Center;

		// updating marks text written by the refresh, so the change handler and Commit ignore it.
		// typing marks pending user input that a refresh must not overwrite.
		var updating = false;
		// Klavye girdisi sürerken reload'un üzerine yazmasın — bulanıklanınca ayar zaten girer.
		var typing = false;

		Bind(item, box, () => {
			if (typing) return; // Yazı sürerken reload çarpışmasın.
			updating = true;
			try {
				// Child elements always go through FormatValue. Other values use their own text,
				// formatted in the current culture when IFormattable, so a double 1.5 shows as
				// "1,5" under a comma-decimal culture.
				box.Text = item.IsMixed ? string.Empty
					: item.Descriptor.IsChildElement ? item.FormatValue(item.Value)
					: item.Value switch {
						null => string.Empty,
						string s => s,
						IFormattable f => f.ToString(null, CultureInfo.CurrentCulture),
						_ => item.Value.ToString()
					};
				// The watermark explains an empty box: mixed values, a bound expression, or a
				// nullable appearance value that inherits.
				box.Watermark(item.IsMixed ? Loc.Get("PropertyGrid.Mixed")
					: item.HasExpression ? ExpressionSummary(item)
					: item.IsNullable && item.Descriptor.IsAppearance ? Loc.Get("Picker.Inherit") : null);
			} finally {
				updating = false;
			}
		});

		// Yaz-bekle-ayarla.
		void Commit() {
			if (updating) return;
			var text = box.Text ?? string.Empty;
			var current = item.Value as string;
			if (item.IsMixed && text.Length == 0) return; // Karışık değerde alan boş kaldı; bir şey yapma.
			// For string properties, an ordinally identical text is not written back, so leaving
			// the box without editing sends no SetValue. Other property types always go through
			// SetValue.
			if (item.PropertyType == typeof(string) && string.Equals(current, text, StringComparison.Ordinal))
				return;
			// A FormatException, OverflowException or InvalidCastException from SetValue is not
			// rethrown; item.Refresh() is called instead.
			try {
				// An empty box clears a nullable property to null, while a string property receives
				// the empty string (an appearance string clears to null and inherits, as in ResetValue).
				item.SetValue(text.Length == 0 && item.IsNullable
					&& (item.PropertyType != typeof(string) || item.Descriptor.IsAppearance) ? null : text);
			} catch (FormatException) {
				item.Refresh();
			} catch (OverflowException) {
				item.Refresh();
			} catch (InvalidCastException) {
				item.Refresh();
			}
		}

		// The debounced commit runs during a pause. typing stays set while the box keeps focus, so
		// a reload raised by that commit cannot replace the text under the cursor.
		var debounce = Debouncer.Attach(box, () => {
			Commit();
			if (!box.IsKeyboardFocusWithin) typing = false; // Bulanıklanınca reload serbest kalsın.
		});
		// Only user edits schedule a commit, because text written by the refresh is filtered out
		// by updating.
		box.PropertyChanged += (_, e) => {
			if (e.Property == TextBox.TextProperty && !updating) {
				typing = true;
				debounce.Schedule(); // Duraksamada dene.
			}
		};
		// Losing focus drops the pending debounce, commits at once, and refreshes the item so the
		// box reloads from it.
		box.LostFocus += (_, _) => {
			debounce.Cancel();
			typing = false;
			Commit();
			item.Refresh();
		};
		// Tek satır alanlarda Enter ayarı girer (beklenen davranış).
		box.KeyDown += (_, e) => {
			if (e.Key == Avalonia.Input.Key.Enter) {
				// In multiline boxes a plain Enter inserts a line break, and only Ctrl+Enter
				// commits.
				if (multiline && !e.KeyModifiers.HasFlag(Avalonia.Input.KeyModifiers.Control)) return;
				debounce.Cancel();
				typing = false;
				Commit();
				item.Refresh();
				e.Handled = true;
			} else if (e.Key == Avalonia.Input.Key.Escape) {
				debounce.Cancel();
				typing = false;
				item.Refresh();
				e.Handled = true;
			}
		};
		return box;
	}

	/// <summary>
	/// Builds an editable combo whose list comes from the host's value provider. A picked entry
	/// commits at once, while free text follows the same debounce and focus-loss path as the text
	/// box.
	/// </summary>
	private static ComboBox CreateChoice(PropertyItem item) {
		var combo = new ComboBox {
			IsEditable = true,
			HorizontalAlignment = HorizontalAlignment.Stretch,
			MinHeight = 24,
			DisplayMemberBinding = new Avalonia.Data.Binding(nameof(ValueChoice.Display))
		};
		var updating = false;
		var typing = false;
		// reloading stops Refresh_Choices from re-entering itself while it replaces the list.
		var reloading = false;
		List<ValueChoice>? choices = null;

		// Matching ignores case, so a stored "abc" selects a choice whose value is "ABC". A null
		// value, or a list that has not been loaded yet, selects nothing.
		ValueChoice? MatchCurrent(string? current) => current is null || choices is null ? null
			: choices.FirstOrDefault(c => string.Equals(c.Value as string, current, StringComparison.OrdinalIgnoreCase));

		void Refresh_Choices() {
			if (reloading) return; // reload'un PropertyChanged'i yeniden açmasını tıkar (yığın taşması).
			reloading = true;
			try {
				var fresh = item.Host.GetChoices(item.ValueProviderKey!, item).ToList();
				// ItemsSource is replaced only when the provider returns a different sequence,
				// compared with each ValueChoice's Equals, which keeps an unchanged list and its
				// selection in place.
				if (choices is null || !fresh.SequenceEqual(choices)) {
					choices = fresh;
					// The previous updating value is saved and restored rather than cleared. This
					// runs both inside the refresh, where updating is already true, and from
					// DropDownOpened; clearing it mid-refresh would let the following SelectedItem
					// and Text assignments commit.
					var u = updating;
					updating = true;
					try {
						combo.ItemsSource = choices;
						combo.SelectedItem = MatchCurrent(item.Value as string);
					} finally {
						updating = u;
					}
				}
				// The tip becomes the empty-list reason when the provider offers nothing;
				// otherwise it is the expression tip, which may be null.
				ToolTip.SetTip(combo, choices.Count == 0
					? NoChoiceReason(item) : ExpressionTip(item));
			} finally {
				reloading = false;
			}
		}

		Bind(item, combo, () => {
			if (typing) return; // combo hâlâ klavye girdisindedir; değer geldiğinde yenile.
			updating = true;
			try {
				// The list is fetched only on the first refresh; later value changes just reselect
				// within it.
				if (choices is null) Refresh_Choices();
				var current = item.Value as string;
				combo.SelectedItem = MatchCurrent(current);
				// Text is set after SelectedItem, so the box ends up showing the stored string
				// even when no choice matches it.
				combo.Text = item.IsMixed ? string.Empty : current ?? string.Empty;
				combo.PlaceholderText = item.IsMixed ? Loc.Get("PropertyGrid.Mixed")
					: item.IsNullable ? Loc.Get("Common.None") : null;
			} finally {
				updating = false;
			}
		});

		// Empty text means null, and a non-nullable property gets the empty string instead. An
		// ordinally equal value, compared case-sensitively unlike MatchCurrent, is not written.
		void CommitText(string? text) {
			if (updating) return;
			var value = string.IsNullOrEmpty(text) ? null : text;
			if (string.Equals(item.Value as string, value, StringComparison.Ordinal)) return;
			item.SetValue(value == null && !item.IsNullable ? string.Empty : value);
		}

		void CommitFreeText(string? text) {
			CommitText(text);
			if (!combo.IsKeyboardFocusWithin) typing = false;
		}
		var debounce = Debouncer.Attach(combo, () => CommitFreeText(combo.Text));
		// Picking from the list commits immediately and cancels any pending text commit, so stale
		// typed text cannot overwrite the choice.
		combo.SelectionChanged += (_, _) => {
			if (!updating && combo.SelectedItem is ValueChoice c) {
				debounce.Cancel();
				typing = false;
				item.SetValue(c.Value);
				item.Refresh();
			}
		};
		combo.PropertyChanged += (_, e) => {
			if (e.Property == ComboBox.TextProperty && !updating) {
				typing = true;
				debounce.Schedule();
			}
		};
		combo.LostFocus += (s, e) => {
			// Focus moving into the open drop-down, or a refresh or reload still in progress, must
			// not commit the half-typed text.
			if (combo.IsDropDownOpen || updating || reloading) return;
			debounce.Cancel();
			typing = false;
			CommitText(combo.Text);
			item.Refresh();
		};
		// The list is reloaded on each opening so it follows the host's current choices, but not
		// while typed text is still pending.
		combo.DropDownOpened += (_, _) => { if (!typing) Refresh_Choices(); };

		return combo;
	}

	/// <summary>Boş seçenek listesinin sebebini söyler (sağlayıcıya özel metin; yoksa genel ipucu).</summary>
	private static string NoChoiceReason(PropertyItem item) =>
		Loc.TryGet("PropertyGrid.NoChoices." + item.ValueProviderKey)
		?? Loc.Get("PropertyGrid.NoChoices");

	/// <summary>
	/// Adds an inline button that opens the host's expression dialog. A non-null result is written
	/// through SetValue and reaches the box through Bind, while a null result leaves the value as
	/// it was.
	/// </summary>
	private static Control CreateExpressionText(PropertyItem item) {
		var box = CreateTextBox(item, expression: true);
		var button = new Button {
			Classes = { "subtle" },
			Padding = new Thickness(2, 0),
			MinWidth = 20,
			Width = 20,
			Height = 20,
			Margin = new Thickness(0, 0, 2, 0),
			Content = new TbIcon { IconKey = "expression", Size = 13 }
		};
		ToolTip.SetTip(button, Loc.Get("PropertyGrid.EditExpression"));
		button.Click += async (_, _) => {
			var expression = await item.Host.EditExpressionAsync(item).ConfigureAwait(true);
			if (expression is not null) item.SetValue(expression);
		};
		box.InnerRightContent = button;
		return box;
	}

	private static CheckBox CreateCheckBox(PropertyItem item) {
		var box = new CheckBox {
			IsThreeState = item.IsNullable,
			MinHeight = 22,
			Margin = new Thickness(6, 0, 0, 0),
			VerticalAlignment = VerticalAlignment.Center
		};
		var updating = false;

		Bind(item, box, () => {
			updating = true;
			try {
				// Three states are needed for nullable values and also for mixed selections, where
				// the indeterminate state shows that the objects differ.
				box.IsThreeState = item.IsNullable || item.IsMixed;
				// A value that is not a bool, including null, maps to the indeterminate state.
				box.IsChecked = item.IsMixed ? null : item.Value as bool?;
				box.Content = item.IsMixed ? Loc.Get("PropertyGrid.Mixed")
					: item.Value is null && item.IsNullable ? Loc.Get("Picker.Inherit") : null;
			} finally {
				updating = false;
			}
		});

		box.IsCheckedChanged += (_, _) => {
			if (updating) return;
			var value = box.IsChecked;
			// If a non-nullable mixed box is cycled to indeterminate, false is stored instead of
			// null.
			if (value is null && !item.IsNullable) value = false;
			item.SetValue(value);
		};
		return box;
	}

	private static ComboBox CreateEnum(PropertyItem item) {
		var choices = new List<ValueChoice>();
		// Nullable enums get a leading inherit entry whose value is null, so Equals(null, null)
		// selects it when the value is unset.
		if (item.IsNullable) choices.Add(new ValueChoice(null, Loc.Get("Picker.Inherit")));
		foreach (var value in Enum.GetValues(item.UnderlyingType))
			choices.Add(new ValueChoice(value, PropertyGridLocalizer.GetEnumName(item.UnderlyingType, value)));

		var combo = new ComboBox {
			ItemsSource = choices,
			DisplayMemberBinding = new Avalonia.Data.Binding(nameof(ValueChoice.Display)),
			HorizontalAlignment = HorizontalAlignment.Stretch,
			MinHeight = 24
		};
		var updating = false;

		Bind(item, combo, () => {
			updating = true;
			try {
				var current = item.Value;
				combo.SelectedItem = item.IsMixed ? null : choices.FirstOrDefault(c => Equals(c.Value, current));
				combo.PlaceholderText = item.IsMixed ? Loc.Get("PropertyGrid.Mixed") : null;
			} finally {
				updating = false;
			}
		});

		// Writes the boxed enum member of the picked entry; a selection cleared to null writes
		// nothing.
		combo.SelectionChanged += (_, _) => {
			if (!updating && combo.SelectedItem is ValueChoice c) item.SetValue(c.Value);
		};
		return combo;
	}

	/// <summary>
	/// Rebuilds the list from the host on every refresh. A stored value the provider no longer
	/// offers is appended as its own entry: a value "Old" missing from the list adds a choice shown
	/// as "Old", so the combo does not go blank.
	/// </summary>
	private static ComboBox CreateClosedChoice(PropertyItem item) {
		var combo = new ComboBox {
			DisplayMemberBinding = new Avalonia.Data.Binding(nameof(ValueChoice.Display)),
			HorizontalAlignment = HorizontalAlignment.Stretch,
			MinHeight = 24
		};
		var updating = false;

		Bind(item, combo, () => {
			updating = true;
			try {
				var current = item.Value as string;
				var choices = item.Host.GetChoices(item.ValueProviderKey!, item).ToList(); // Her yenilemede tazelenir.
				if (!item.IsMixed && current is not null && !choices.Any(c => Equals(c.Value, current)))
					choices.Add(new ValueChoice(current, current));
				combo.ItemsSource = choices;
				combo.SelectedItem = item.IsMixed ? null : choices.FirstOrDefault(c => Equals(c.Value, current));
				combo.PlaceholderText = item.IsMixed ? Loc.Get("PropertyGrid.Mixed") : null;
			} finally {
				updating = false;
			}
		});

		// Setting ItemsSource during refresh can raise SelectionChanged; updating blocks that, and
		// the equality check skips writing the value already stored.
		combo.SelectionChanged += (_, _) => {
			if (!updating && combo.SelectedItem is ValueChoice c && !Equals(c.Value, item.Value))
				item.SetValue(c.Value);
		};
		return combo;
	}

	private static Button CreateFlags(PropertyItem item) {
		var button = CreateDropButton(item, () => item.IsMixed ? Loc.Get("PropertyGrid.Mixed")
			: item.Value is null ? Loc.Get("Picker.Inherit")
			: PropertyGridLocalizer.GetEnumName(item.UnderlyingType, item.Value)!);

		// n & (n - 1) is zero only for powers of two. A member of 4 is kept because 4 & 3 = 0,
		// while a combined 6 is dropped because 6 & 5 = 4. Convert.ToInt64 lets one test serve any
		// integral enum base type.
		var panel = new StackPanel { Spacing = 4, MinWidth = 160 };
		// Yalnız tekil bitler; sıfır ve birleşik değerler dışarıda kalır.
		var members = Enum.GetValues(item.UnderlyingType).Cast<object>()
			.Where(v => { var n = Convert.ToInt64(v, CultureInfo.InvariantCulture); return n != 0 && (n & (n - 1)) == 0; }).ToList();
		var updating = false;

		foreach (var member in members) {
			var check = new CheckBox { Content = PropertyGridLocalizer.GetEnumName(item.UnderlyingType, member), Tag = member };
			// Each toggle rebuilds the whole value by OR-ing the tags of every checked box, so
			// checking members 1 and 4 stores the enum value 5.
			check.IsCheckedChanged += (_, _) => {
				if (updating) return;
				long value = 0;
				foreach (var cb in panel.Children.OfType<CheckBox>())
					if (cb.IsChecked == true && cb.Tag is { } mb) value |= Convert.ToInt64(mb, CultureInfo.InvariantCulture);
				item.SetValue(Enum.ToObject(item.UnderlyingType, value));
			};
			panel.Children.Add(check);
		}

		// A box is checked when all of its bits are set in the value; a null value clears every
		// box.
		Bind(item, panel, () => {
			updating = true;
			try {
				var value = item.Value is null ? 0L : Convert.ToInt64(item.Value, CultureInfo.InvariantCulture);
				foreach (var cb in panel.Children.OfType<CheckBox>()) {
					var mb = Convert.ToInt64(cb.Tag!, CultureInfo.InvariantCulture);
					cb.IsChecked = (value & mb) == mb;
				}
			} finally {
				updating = false;
			}
		});

		button.Flyout = new Flyout { Content = panel, Placement = PlacementMode.BottomEdgeAlignedLeft };
		return button;
	}

	/// <summary>
	/// Edits a length in the host's unit. The debounce commits typed text, and ValueCommitted from
	/// the box commits its parsed value.
	/// </summary>
	private static TbUnitTextBox CreateUnit(PropertyItem item) {
		var box = new TbUnitTextBox { Unit = item.Host.Unit, AllowEmpty = item.IsNullable, MinHeight = 24 };
		var updating = false;
		var typing = false;

		Bind(item, box, () => {
			if (typing) return;
			updating = true;
			try {
				// The unit is reapplied on every refresh, so the box follows the host's current
				// unit.
				box.Unit = item.Host.Unit;
				box.Value = item.IsMixed ? null : item.Value as double?;
				box.PlaceholderText = item.IsMixed ? Loc.Get("PropertyGrid.Mixed") : item.IsNullable ? Loc.Get("Picker.Inherit") : null;
			} finally {
				updating = false;
			}
		});

		// Typed text is parsed in the box's unit and clamped to its Minimum and Maximum, so a
		// parse above Maximum stores Maximum. Empty text clears only nullable values, and
		// unparseable text writes nothing.
		var debounce = Debouncer.Attach(box, () => {
			if (updating) return;
			var raw = box.Text.Trim();
			if (raw.Length == 0) {
				if (item.IsNullable) item.SetValue(null);
				return;
			}
			if (UnitFormatter.TryParse(raw, box.Unit, out var parsed))
				item.SetValue(Math.Clamp(parsed, box.Minimum, box.Maximum));
		});
		box.PropertyChanged += (_, e) => {
			if (e.Property == TbUnitTextBox.TextProperty && !updating) {
				typing = true;
				debounce.Schedule();
			}
		};
		// Focus loss drops the pending debounced commit rather than running it.
		box.LostFocus += (_, _) => { debounce.Cancel(); typing = false; };
		box.ValueCommitted += (_, _) => {
			debounce.Cancel();
			typing = false;
			// A null box value is written only for nullable properties, so clearing a non-nullable
			// length keeps the old value.
			if (!updating && (box.Value is not null || item.IsNullable)) item.SetValue(box.Value);
		};
		return box;
	}

	private static NumericUpDown CreateNumeric(PropertyItem item) {
		// Integral types display with no decimals and others with up to three, so 1.23456 shows as
		// 1.235 in the current culture's format.
		var integral = item.UnderlyingType == typeof(int) || item.UnderlyingType == typeof(long);
		var box = new NumericUpDown {
			FormatString = integral ? "0" : "0.###", Increment = 1, MinHeight = 24,
			HorizontalContentAlignment = HorizontalAlignment.Left,
			ParsingNumberStyle = NumberStyles.Float
		};
		var updating = false;

		Bind(item, box, () => {
			updating = true;
			try {
				// Values of any of the four numeric types are converted to decimal, the type
				// NumericUpDown works in.
				box.Value = item.IsMixed || item.Value is null
					? null : Convert.ToDecimal(item.Value, CultureInfo.InvariantCulture);
				box.PlaceholderText = item.IsMixed ? Loc.Get("PropertyGrid.Mixed") : null;
			} finally {
				updating = false;
			}
		});

		box.ValueChanged += (_, e) => {
			if (updating) return;
			// A cleared box writes null only for nullable properties; otherwise the old value
			// stays.
			if (e.NewValue is not { } value) {
				if (item.IsNullable) item.SetValue(null);
				return;
			}
			item.SetValue(value);
		};

		// Typed text is committed on a pause. It is parsed in the current culture, clamped to
		// Minimum and Maximum, and skipped when it equals the stored value, so typing "12" over a
		// stored 12 writes nothing.
		var debounce = Debouncer.Attach(box, () => {
			if (updating || !decimal.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var parsed)) return;
			var clamped = Math.Clamp(parsed, box.Minimum, box.Maximum);
			if (item.Value is not null && Convert.ToDecimal(item.Value, CultureInfo.InvariantCulture) == clamped) return;
			item.SetValue(clamped);
		});
		box.PropertyChanged += (_, e) => {
			if (e.Property == NumericUpDown.TextProperty && !updating) debounce.Schedule();
		};
		box.LostFocus += (_, _) => debounce.Cancel();
		return box;
	}

	private static TbColorButton CreateColor(PropertyItem item) {
		var button = new TbColorButton { AllowNull = item.IsNullable, MinHeight = 24 };
		var updating = false;

		Bind(item, button, () => {
			updating = true;
			try {
				button.Color = item.IsMixed ? null : item.Value as ReportColor?;
			} finally {
				updating = false;
			}
		});

		// ColorPicked is the only write path; a mixed selection shows no colour.
		button.ColorPicked += (_, _) => { if (!updating) item.SetValue(button.Color); };
		return button;
	}

	/// <summary>
	/// The drop button shows the FormatFont summary. The flyout holds family, size and style
	/// controls, and each of them rebuilds the whole font through PushFont.
	/// </summary>
	private static Button CreateFont(PropertyItem item) {
		var button = CreateDropButton(item, () =>
			item.IsMixed ? Loc.Get("PropertyGrid.Mixed")
			: item.Value is ReportFont font ? FormatFont(font) : Loc.Get("Picker.Inherit"));

		var monospaceFirst = PrefersMonospace(item);
		var families = FontFamilyNames(monospaceFirst);
		var family = new ComboBox { ItemsSource = families, HorizontalAlignment = HorizontalAlignment.Stretch, MaxDropDownHeight = 260 };
		var size = new NumericUpDown { Minimum = 1, Maximum = 400, Increment = 0.5m, FormatString = "0.##", Width = 90 };
		var bold = new ToggleButton { Content = new TbIcon { IconKey = "bold", Size = 14 }, Width = 26, Height = 26, Padding = new Thickness(0) };
		var italic = new ToggleButton { Content = new TbIcon { IconKey = "italic", Size = 14 }, Width = 26, Height = 26, Padding = new Thickness(0) };
		var underline = new ToggleButton { Content = new TbIcon { IconKey = "underline", Size = 14 }, Width = 26, Height = 26, Padding = new Thickness(0) };
		var strike = new ToggleButton { Content = new TextBlock { Text = "S", TextDecorations = TextDecorations.Strikethrough, FontWeight = FontWeight.SemiBold }, Width = 26, Height = 26, Padding = new Thickness(0) };
		var inherit = new Button { Content = Loc.Get("Picker.Inherit"), Classes = { "subtle" }, IsVisible = item.IsNullable, HorizontalAlignment = HorizontalAlignment.Left };
		var updating = false;

		// Starts from the stored font, or ReportFont.Default when the value is not a ReportFont,
		// and fills any unselected field from it. A candidate equal to that font is not written
		// unless the value is null, so touching any control on an inheriting font stores an
		// explicit one.
		void PushFont() {
			if (updating) return;
			var current = item.Value as ReportFont ?? ReportFont.Default;
			var f = family.SelectedItem as string ?? current.Family;
			var candidate = new ReportFont(f, (double)(size.Value ?? (decimal)current.Size),
				bold.IsChecked == true, italic.IsChecked == true, underline.IsChecked == true, strike.IsChecked == true);
			if (!candidate.Equals(current) || item.Value is null) item.SetValue(candidate);
		}

		family.SelectionChanged += (_, _) => PushFont();
		size.ValueChanged += (_, _) => PushFont();
		bold.IsCheckedChanged += (_, _) => PushFont();
		italic.IsCheckedChanged += (_, _) => PushFont();
		underline.IsCheckedChanged += (_, _) => PushFont();
		strike.IsCheckedChanged += (_, _) => PushFont();
		inherit.Click += (_, _) => item.SetValue(null);

		var panel = new StackPanel { Spacing = 8, Width = 260 };
		panel.Children.Add(new TextBlock { Text = Loc.Get("Property.Font.Family"), Classes = { "caption" } });
		panel.Children.Add(family);
		panel.Children.Add(new Grid {
			ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"),
			Children = {
				new TextBlock { Text = Loc.Get("Property.Font.Size"), Classes = { "caption" }, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 8, 0) },
				WithColumn(size, 1),
				WithColumn(new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2, Children = { bold, italic, underline, strike }, Margin = new Thickness(8, 0, 0, 0) }, 2)
			}
		});
		panel.Children.Add(inherit);

		// Fills the controls from the stored font or the default. A family missing from the list,
		// such as one named only in the document, is inserted at the top so it can still be
		// selected.
		Bind(item, panel, () => {
			updating = true;
			try {
				var font = item.Value as ReportFont ?? ReportFont.Default;
				if (!families.Contains(font.Family, StringComparer.OrdinalIgnoreCase)) {
					families.Insert(0, font.Family);
					family.ItemsSource = null; // Source refresh; otherwise the new option is never displayed.
					family.ItemsSource = families;
				}
				family.SelectedItem = families.FirstOrDefault(f => string.Equals(f, font.Family, StringComparison.OrdinalIgnoreCase));
				size.Value = (decimal)font.Size;
				bold.IsChecked = font.Bold;
				italic.IsChecked = font.Italic;
				underline.IsChecked = font.Underline;
				strike.IsChecked = font.Strikeout;
			} finally {
				updating = false;
			}
		});

		button.Flyout = new Flyout { Content = panel, Placement = PlacementMode.BottomEdgeAlignedLeft };
		return button;
	}

	private static Button CreateBorders(PropertyItem item) {
		// The caption is the localised Borders name, and picking writes the picker's Borders
		// directly.
		var button = CreateDropButton(item, () =>
			item.IsMixed ? Loc.Get("PropertyGrid.Mixed")
			: item.Value is Borders b ? PropertyGridLocalizer.GetEnumName(typeof(Borders), b)! : Loc.Get("Picker.Inherit"));

		var picker = new TbBordersPicker { Margin = new Thickness(4) };
		var inherit = new Button { Content = Loc.Get("Picker.Inherit"), Classes = { "subtle" }, IsVisible = item.IsNullable, HorizontalAlignment = HorizontalAlignment.Left };
		var updating = false;

		Bind(item, picker, () => {
			updating = true;
			try {
				picker.Borders = item.IsMixed ? null : item.Value as Borders?;
			} finally {
				updating = false;
			}
		});

		picker.BordersPicked += (_, _) => { if (!updating) item.SetValue(picker.Borders); };
		inherit.Click += (_, _) => item.SetValue(null);

		var panel = new StackPanel { Spacing = 6, Children = { picker, inherit } };
		button.Flyout = new Flyout { Content = panel, Placement = PlacementMode.BottomEdgeAlignedLeft };
		return button;
	}

	private static Button CreatePadding(PropertyItem item) {
		// Four unit boxes edit left, top, right and bottom in the host's unit, none below zero,
		// and the caption comes from FormatPadding.
		var button = CreateDropButton(item, () =>
			item.IsMixed ? Loc.Get("PropertyGrid.Mixed")
			: item.Value is ReportPadding p ? FormatPadding(p, item.Host.Unit) : Loc.Get("Picker.Inherit"));

		var boxes = new TbUnitTextBox[4];
		var labels = new[] {
			"Property.Padding.Left", "Property.Padding.Top", "Property.Padding.Right", "Property.Padding.Bottom" };
		var grid = new Grid {
			ColumnDefinitions = new ColumnDefinitions("Auto,110"),
			RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto"),
			ColumnSpacing = 8, RowSpacing = 4
		};
		var updating = false;

		for (var i = 0; i < 4; i++) {
			var label = new TextBlock { Text = Loc.Get(labels[i]), VerticalAlignment = VerticalAlignment.Center };
			Grid.SetRow(label, i);
			boxes[i] = new TbUnitTextBox { Unit = item.Host.Unit, Minimum = 0 };
			Grid.SetRow(boxes[i], i);
			Grid.SetColumn(boxes[i], 1);
			boxes[i].ValueCommitted += (_, _) => {
				if (updating) return;
				// Any box commit writes all four sides together, and an empty box counts as 0.
				// With sides 2, 3, 3, 4, clearing Top stores 2, 0, 3, 4.
				item.SetValue(new ReportPadding(boxes[0].Value ?? 0, boxes[1].Value ?? 0, boxes[2].Value ?? 0, boxes[3].Value ?? 0));
			};
			grid.Children.Add(label);
			grid.Children.Add(boxes[i]);
		}

		var inherit = new Button { Content = Loc.Get("Picker.Inherit"), Classes = { "subtle" }, IsVisible = item.IsNullable, HorizontalAlignment = HorizontalAlignment.Left };
		inherit.Click += (_, _) => item.SetValue(null);

		Bind(item, grid, () => {
			updating = true;
			try {
				// A value that is not a ReportPadding shows as zero on every side.
				var padding = item.Value as ReportPadding? ?? ReportPadding.Zero;
				boxes[0].Value = padding.Left;
				boxes[1].Value = padding.Top;
				boxes[2].Value = padding.Right;
				boxes[3].Value = padding.Bottom;
				foreach (var box in boxes) box.Unit = item.Host.Unit;
			} finally {
				updating = false;
			}
		});

		button.Flyout = new Flyout {
			Content = new StackPanel { Spacing = 8, Children = { grid, inherit } },
			Placement = PlacementMode.BottomEdgeAlignedLeft
		};
		return button;
	}

	private static Button CreateAlignment(PropertyItem item) {
		var button = CreateDropButton(item, () => item.IsMixed ? Loc.Get("PropertyGrid.Mixed")
			: item.Value is TextAlignment a ? PropertyGridLocalizer.GetEnumName(typeof(TextAlignment), a)! : Loc.Get("Picker.Inherit"));

		var picker = new TbAlignmentPicker { ShowJustify = true, Margin = new Thickness(4) };
		var inherit = new Button { Content = Loc.Get("Picker.Inherit"), Classes = { "subtle" }, IsVisible = item.IsNullable, HorizontalAlignment = HorizontalAlignment.Left };
		var updating = false;

		Bind(item, picker, () => {
			updating = true;
			try {
				picker.Alignment = item.IsMixed ? null : item.Value as TextAlignment?;
			} finally {
				updating = false;
			}
		});

		// Unlike the other drop buttons, picking an alignment also closes the flyout.
		picker.AlignmentPicked += (_, _) => {
			if (!updating) {
				item.SetValue(picker.Alignment);
				button.Flyout?.Hide();
			}
		};
		inherit.Click += (_, _) => item.SetValue(null);

		var panel = new StackPanel { Spacing = 6, Children = { picker, inherit } };
		button.Flyout = new Flyout { Content = panel, Placement = PlacementMode.BottomEdgeAlignedLeft };
		return button;
	}

	private static Grid CreateImage(PropertyItem item) {
		var text = new TextBlock { Classes = { "secondary" }, VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis };
		var browse = new Button { Classes = { "subtle" }, Padding = new Thickness(6, 0), MinHeight = 22, Content = "…" };
		var clear = new Button { Classes = { "subtle" }, Padding = new Thickness(2, 0), MinHeight = 22, Content = new TbIcon { IconKey = "clear", Size = 13 } };
		ToolTip.SetTip(browse, Loc.Get("PropertyGrid.PickImage"));
		// The host supplies the picked image; a null result leaves the value unchanged.
		browse.Click += async (_, _) => {
			var picked = await item.Host.PickImageAsync(item).ConfigureAwait(true);
			if (picked is not null) item.SetValue(picked);
		};
		clear.Click += (_, _) => item.SetValue(null);

		var panel = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto"), Margin = new Thickness(6, 0, 0, 0) };
		panel.Children.Add(text);
		panel.Children.Add(WithColumn(browse, 1));
		panel.Children.Add(WithColumn(clear, 2));

		Bind(item, panel, () => {
			// The formatted name is shown only for an ImageData value. The clear button is visible
			// whenever any value is set.
			text.Text = item.IsMixed ? Loc.Get("PropertyGrid.Mixed") : item.Value as ImageData is { } image ? item.FormatValue(image) : Loc.Get("Common.None");
			clear.IsVisible = item.Value is not null;
		});
		return panel;
	}

	/// <summary>
	/// Creates the editor for collection and embedded-editor properties: shows the item
	/// count and opens the collection editor through the host.
	/// </summary>
	private static Grid CreateCollectionButton(PropertyItem item) {
		var text = new TextBlock { Classes = { "secondary" }, VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis, TextWrapping = TextWrapping.NoWrap, MaxLines = 1 };
		var open = new Button { Classes = { "subtle" }, Padding = new Thickness(6, 0), MinHeight = 22, Content = "…" };
		ToolTip.SetTip(open, Loc.Get("PropertyGrid.EditCollection"));
		// The item is refreshed only when the host reports a change, which reruns the label below.
		open.Click += async (_, _) => {
			if (await item.Host.EditCollectionAsync(item).ConfigureAwait(true)) item.Refresh();
		};

		var panel = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), Margin = new Thickness(6, 0, 0, 0) };
		panel.Children.Add(text);
		panel.Children.Add(WithColumn(open, 1));

		Bind(item, panel, () => {
			var value = item.Value;
			// ICollection values show their count, so three entries give the localised items text
			// formatted with 3. Other non-null values are formatted onto one line.
			text.Text = value is System.Collections.ICollection s ? Loc.Format("PropertyGrid.Items", s.Count)
				: value is null ? Loc.Get("Common.None") : OneLine(item.FormatValue(value));
		});
		return panel;
	}

	/// <summary>
	/// Collapses each whitespace run, line breaks included, into one space and drops leading and
	/// trailing whitespace, so "  a\n\n b " becomes "a b". Null or blank input gives the empty
	/// string.
	/// </summary>
	private static string? OneLine(string? value) {
		if (string.IsNullOrWhiteSpace(value)) return string.Empty;
		var sb = new System.Text.StringBuilder(Math.Min(value.Length, 160));
		var space = false;
		foreach (var c in value) {
			if (char.IsWhiteSpace(c)) { space = sb.Length > 0; continue; }
			if (space) { sb.Append(' '); space = false; }
			sb.Append(c);
			// The check follows the append, so exactly 160 characters are kept before the
			// ellipsis.
			if (sb.Length >= 160) return sb.Append('…').ToString();
		}
		return sb.ToString();
	}

	/// <summary>
	/// The caption is recomputed through Bind, so each drop button's label follows the item;
	/// callers attach their own flyout.
	/// </summary>
	private static Button CreateDropButton(PropertyItem item, Func<string> caption) {
		var text = new TextBlock { VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis };
		var panel = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
		panel.Children.Add(text);
		panel.Children.Add(WithColumn(new TbIcon { IconKey = "chevron-down", Size = 12, VerticalAlignment = VerticalAlignment.Center }, 1));

		var button = new Button {
			HorizontalAlignment = HorizontalAlignment.Stretch,
			HorizontalContentAlignment = HorizontalAlignment.Stretch,
			Padding = new Thickness(6, 0, 4, 0),
			MinHeight = 24,
			Content = panel
		};

		Bind(item, button, () => text.Text = caption());
		return button;
	}

	/// <summary>
	/// Returns the control after setting its column so it can be placed inline in collection
	/// initialisers.
	/// </summary>
	private static T WithColumn<T>(T control, int column) where T : Control {
		Grid.SetColumn(control, column);
		return control;
	}

	/// <summary>
	/// Arial at 10.5 bold and italic gives "Arial; 10.5 pt;" followed by the localised bold and
	/// italic names joined with a comma. The size keeps at most two decimals in the current
	/// culture.
	/// </summary>
	private static string FormatFont(ReportFont font) {
		var styles = new List<string>(4);
		if (font.Bold) styles.Add(Loc.Get("Property.Font.Bold"));
		if (font.Italic) styles.Add(Loc.Get("Property.Font.Italic"));
		if (font.Underline) styles.Add(Loc.Get("Property.Font.Underline"));
		if (font.Strikeout) styles.Add(Loc.Get("Property.Font.Strikeout"));
		var size = font.Size.ToString("0.##", CultureInfo.CurrentCulture);
		return styles.Count == 0 ? $"{font.Family}; {size} pt" : $"{font.Family}; {size} pt; {string.Join(", ", styles)}";
	}

	private static string FormatPadding(ReportPadding padding, ReportUnit unit) {
		// Uniform padding shows one value with its unit. Otherwise the four sides are listed left,
		// top, right, bottom without symbols, and the unit symbol is added once at the end.
		if (padding.IsUniform)
			return UnitFormatter.Format(padding.Left, unit);
		var values = new[] { padding.Left, padding.Top, padding.Right, padding.Bottom }
			.Select(v => UnitFormatter.Format(v, unit, decimals: null, includeSymbol: false));
		return string.Join("; ", values) + " " + UnitConverter.GetSymbol(unit);
	}

	private static bool PrefersMonospace(PropertyItem item) => item.Host.PrefersMonospaceFonts(item);

	/// <summary>
	/// Installed system font families together with a seed list, sorted by name.
	/// </summary>
	/// <param name="monospaceFirst">Lists the monospaced families first, each group keeping its order.</param>
	private static List<string> FontFamilyNames(bool monospaceFirst = false) {
		// The seed names stay in the list even when they are not installed, so they are always
		// offered.
		var names = new List<string> { "Arial", "Times New Roman", "Courier New", "Verdana", "Tahoma", "Calibri", "Segoe UI" };
		try {
			foreach (var family in FontManager.Current.SystemFonts) {
				if (!names.Contains(family.Name, StringComparer.OrdinalIgnoreCase)) names.Add(family.Name);
			}
		} catch (InvalidOperationException) {
			// No installed fonts retrieved; seed list remains usable.
		}
		// Sorting is culture-aware and ignores case, which puts seed and installed names in one
		// ordered list.
		names.Sort(StringComparer.CurrentCultureIgnoreCase);
		if (!monospaceFirst) return names;
		// Monospaced families move ahead, and each group keeps its sorted order.
		var monospaces = names.Where(MonospaceFonts.IsMonospace).ToList();
		return [.. monospaces, .. names.Where(n => !MonospaceFonts.IsMonospace(n))];
	}
}
