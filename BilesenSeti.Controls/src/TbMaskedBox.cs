/*
 * A templated input that reduces whatever reaches its inner PART_TextBox to the characters the
 * mask accepts and keeps three views in step. Value holds the accepted characters, Text holds them
 * with the mask's literals, and IsComplete tells whether enough slots are filled. Mask is compiled
 * into slots whenever it changes. Typing flows through OnTextBoxPropertyChanged, ExtractRaw,
 * ApplyRaw, Apply and WriteText. An outside write to Value takes the same ApplyRaw path but
 * without the caret, error-clearing and Completed effects. The _updating flag stops the control's
 * own writes from coming back as new input. RunValidation runs on focus loss and on an unhandled
 * Enter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using BilesenSeti.Controls.Localization;

namespace BilesenSeti.Controls;

/// <summary>
/// Without a PART_TextBox in the template, Value and Text are still kept in step, but nothing is
/// shown for editing.
/// </summary>
[TemplatePart("PART_TextBox", typeof(TextBox))]
[PseudoClasses(":error", ":complete")]
public sealed class TbMaskedBox : TemplatedControl
{
    /// <summary>
    /// Decides what Accepts lets into a slot; Literal slots never take input.
    /// </summary>
    private enum SlotKind
    {
        Literal,
        Digit,
        Letter,
        LetterOrDigit,
    }

    /// <summary>
    /// Literal carries the character itself for literal slots and the mask code for input slots.
    /// Required is true only for the codes 0, A and L.
    /// </summary>
    private readonly record struct MaskSlot(char Literal, SlotKind Kind, bool Required);

    public static readonly StyledProperty<string?> MaskProperty =
        AvaloniaProperty.Register<TbMaskedBox, string?>(nameof(Mask), defaultBindingMode: BindingMode.OneWay);

    public static readonly StyledProperty<string?> ValueProperty =
        AvaloniaProperty.Register<TbMaskedBox, string?>(nameof(Value), defaultBindingMode: BindingMode.TwoWay);

    public static readonly StyledProperty<string?> PlaceholderTextProperty =
        AvaloniaProperty.Register<TbMaskedBox, string?>(nameof(PlaceholderText), defaultBindingMode: BindingMode.OneWay);

    public static readonly StyledProperty<Func<string, string?>?> ValidateProperty =
        AvaloniaProperty.Register<TbMaskedBox, Func<string, string?>?>(nameof(Validate), defaultBindingMode: BindingMode.OneWay);

    public static readonly DirectProperty<TbMaskedBox, string> TextProperty =
        AvaloniaProperty.RegisterDirect<TbMaskedBox, string>(nameof(Text), o => o.Text);

    public static readonly DirectProperty<TbMaskedBox, bool> IsCompleteProperty =
        AvaloniaProperty.RegisterDirect<TbMaskedBox, bool>(nameof(IsComplete), o => o.IsComplete);

    public static readonly DirectProperty<TbMaskedBox, string?> ErrorProperty =
        AvaloniaProperty.RegisterDirect<TbMaskedBox, string?>(nameof(Error), o => o.Error);

    public static readonly DirectProperty<TbMaskedBox, string> MaskHintProperty =
        AvaloniaProperty.RegisterDirect<TbMaskedBox, string>(nameof(MaskHint), o => o.MaskHint);

    public static readonly DirectProperty<TbMaskedBox, string> EffectivePlaceholderProperty =
        AvaloniaProperty.RegisterDirect<TbMaskedBox, string>(nameof(EffectivePlaceholder), o => o.EffectivePlaceholder);

    public static readonly RoutedEvent<RoutedEventArgs> CompletedEvent =
        RoutedEvent.Register<TbMaskedBox, RoutedEventArgs>(nameof(Completed), RoutingStrategies.Bubble);

    private TextBox? _textBox;
    /// <summary>
    /// Empty when Mask is null or empty; Apply and ExtractRaw then pass text through unchanged.
    /// </summary>
    private MaskSlot[] _slots = [];
    private string _text = string.Empty;
    private string? _error;
    private bool _isComplete;
    private string _maskHint = string.Empty;
    private string _effectivePlaceholder = string.Empty;
    /// <summary>
    /// Set while the control itself writes Value or the inner TextBox, so the change notifications
    /// those writes raise are not treated as new input.
    /// </summary>
    private bool _updating;

    /// <summary>
    /// A value is judged only when focus leaves or Enter is pressed, not on every keystroke.
    /// </summary>
    public TbMaskedBox() => LostFocus += (_, _) => RunValidation();

    /// <summary>
    /// Mask pattern, <c>0</c> a required digit, <c>9</c> an optional one, <c>A</c> and <c>a</c> a required
    /// and an optional letter or digit, <c>L</c> and <c>l</c> a required and an optional letter, and every
    /// other character a literal kept in <see cref="Text" />. A backslash takes the next character literally.
    /// </summary>
    public string? Mask
    {
        get => GetValue(MaskProperty);
        set => SetValue(MaskProperty, value);
    }

    /// <summary>The entered characters without the mask's literals; <see langword="null" /> when empty.</summary>
    public string? Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>Replaces the mask hint as placeholder. <see cref="EffectivePlaceholder" /> carries the result.</summary>
    public string? PlaceholderText
    {
        get => GetValue(PlaceholderTextProperty);
        set => SetValue(PlaceholderTextProperty, value);
    }

    /// <summary>Receives the digits only and answers the message to show, <see langword="null" /> meaning valid.</summary>
    public Func<string, string?>? Validate
    {
        get => GetValue(ValidateProperty);
        set => SetValue(ValidateProperty, value);
    }

    /// <summary>The field as typed, every literal included.</summary>
    public string Text
    {
        get => _text;
        private set => SetAndRaise(TextProperty, ref _text, value);
    }

    /// <summary>True once every required slot holds a character.</summary>
    public bool IsComplete
    {
        get => _isComplete;
        private set => SetAndRaise(IsCompleteProperty, ref _isComplete, value);
    }

    /// <summary>The validation message, <see langword="null" /> when none. RunValidation puts it here.</summary>
    public string? Error
    {
        get => _error;
        private set => SetAndRaise(ErrorProperty, ref _error, value);
    }

    /// <summary>The mask pattern rendered as text, the source of <see cref="EffectivePlaceholder" />.</summary>
    public string MaskHint
    {
        get => _maskHint;
        private set
        {
            // Refreshing here makes EffectivePlaceholder follow a new mask when no PlaceholderText
            // is set.
            SetAndRaise(MaskHintProperty, ref _maskHint, value);
            UpdatePlaceholder();
        }
    }

    /// <summary><see cref="PlaceholderText" /> when given, otherwise <see cref="MaskHint" />.</summary>
    public string EffectivePlaceholder
    {
        get => _effectivePlaceholder;
        private set => SetAndRaise(EffectivePlaceholderProperty, ref _effectivePlaceholder, value);
    }

    /// <summary>Raised when user input fills the last required slot.</summary>
    public event EventHandler<RoutedEventArgs> Completed
    {
        add => AddHandler(CompletedEvent, value);
        remove => RemoveHandler(CompletedEvent, value);
    }

    /// <summary>Moves keyboard focus into the field.</summary>
    public void FocusInput() => _textBox?.Focus();

    /// <summary>Empties the field and drops any validation message.</summary>
    public void Clear()
    {
        Value = null;
        // Needed when Value was already null: then no change notification runs, and an earlier
        // message would otherwise stay.
        SetError(null);
    }

    /// <summary>Renders <paramref name="value" />'s digits through <paramref name="mask" />.</summary>
    public static string Format(string? value, string mask) => Apply(Compile(mask), value ?? string.Empty);

    /// <summary>The digits <paramref name="text" /> carries once <paramref name="mask" /> structure is stripped.</summary>
    public static string Extract(string? text, string mask) => ExtractRaw(Compile(mask), text ?? string.Empty);

    /// <summary>Runs <see cref="Validate" />, publishes the message, and answers true when it is null.</summary>
    public bool RunValidation()
    {
        var raw = Value ?? string.Empty;

        // An empty field never reaches Validate and never fails here.
        if (raw.Length == 0)
        {
            SetError(null);

            return true;
        }

        // A partly filled field fails with the shared incomplete message, so Validate only
        // receives values that fill every required slot.
        if (!IsComplete)
        {
            SetError(Loc.Get("Mask.Incomplete"));

            return false;
        }

        // When no Validate is set, error stays null and any complete value passes.
        var error = Validate?.Invoke(raw);

        SetError(error);

        return error is null;
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);

        // Unhooks the previous TextBox when the template is applied again, so a replaced part no
        // longer feeds input.
        if (_textBox is not null)
        {
            _textBox.PropertyChanged -= OnTextBoxPropertyChanged;
        }

        _textBox = e.NameScope.Find<TextBox>("PART_TextBox");

        if (_textBox is not null)
        {
            _textBox.PropertyChanged += OnTextBoxPropertyChanged;
            // Shows the current Value in the new TextBox, since writes made before the template
            // existed only reached Text.
            WriteText(Apply(_slots, Value ?? string.Empty), true);
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);

        // An Enter already handled elsewhere does not trigger validation.
        if (!e.Handled && e.Key == Key.Enter)
        {
            RunValidation();
        }
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == MaskProperty)
        {
            // The slots are recompiled first, because ExtractRaw and Apply both read _slots.
            _slots = Compile(change.GetNewValue<string?>());
            MaskHint = Hint(_slots);

            if (!_updating)
            {
                // Re-reads the shown Text under the new slots, or Value when nothing is shown yet,
                // so characters already entered survive a mask change.
                ApplyRaw(ExtractRaw(_slots, Text.Length > 0 ? Text : Value ?? string.Empty), false);
            }
        }
        else if (change.Property == ValueProperty)
        {
            // Writes made by ApplyRaw come back through here and are skipped; only outside writes
            // are reformatted.
            if (!_updating)
            {
                // An outside value replaces the one that was judged, so its message goes. fromUser
                // is false, so the caret and Completed are left alone.
                SetError(null);
                ApplyRaw(ExtractRaw(_slots, change.GetNewValue<string?>() ?? string.Empty), false);
            }
        }
        else if (change.Property == PlaceholderTextProperty)
        {
            UpdatePlaceholder();
        }
    }

    private void UpdatePlaceholder() =>
        EffectivePlaceholder = string.IsNullOrEmpty(PlaceholderText) ? MaskHint : PlaceholderText;

    // Typed or pasted text is reduced to its raw characters and redrawn, the caret moved to the end.
    private void OnTextBoxPropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
    {
        if (_updating || e.Property != TextBox.TextProperty)
        {
            return;
        }

        // With mask (000) 000 00 00, typing 5321234567 gives raw 5321234567, and the box is
        // redrawn as (532) 123 45 67.
        ApplyRaw(ExtractRaw(_slots, e.GetNewValue<string?>() ?? string.Empty), true);
    }

    // Writes Value, Text and IsComplete together; fromUser decides whether the caret moves to the end,
    // whether a shown message is cleared and whether Completed is raised. Completed is raised after the
    // writes so a handler reading the control sees the cleaned state, and only when IsComplete has just turned on.
    private void ApplyRaw(string raw, bool fromUser)
    {
        // Read before the writes, so Completed fires only when the field goes from incomplete to
        // complete.
        var wasComplete = IsComplete;
        var formatted = Apply(_slots, raw);

        _updating = true;

        try
        {
            // Empty raw is stored as null, the empty state of Value.
            Value = raw.Length == 0 ? null : raw;
            WriteText(formatted, fromUser);
            // For example, mask (000) 000 99 99 has a RequiredLength of 6, so six digits complete
            // it and the four optional digits are not needed.
            IsComplete = raw.Length > 0 && raw.Length >= RequiredLength(_slots);
        }
        finally
        {
            // Reset in finally, so a throw during the writes cannot leave every later change
            // ignored.
            _updating = false;
        }

        PseudoClasses.Set(":complete", IsComplete);

        // A message left on screen answers the value that produced it, so a touched field forgives.
        if (fromUser && Error is not null)
        {
            SetError(null);
        }

        if (fromUser && IsComplete && !wasComplete)
        {
            RaiseEvent(new RoutedEventArgs(CompletedEvent));
        }
    }

    private void WriteText(string formatted, bool caretAtEnd)
    {
        // Text is set even before a template supplies the TextBox, so OnApplyTemplate can show it
        // later.
        Text = formatted;

        if (_textBox is null)
        {
            return;
        }

        // Restores the caller's flag instead of clearing it, because ApplyRaw calls in with
        // _updating set and needs it kept on afterwards.
        var wasUpdating = _updating;
        _updating = true;

        try
        {
            // An equal text is not set again, so the box gets no redundant change.
            if (!string.Equals(_textBox.Text, formatted, StringComparison.Ordinal))
            {
                _textBox.Text = formatted;
            }

            if (caretAtEnd)
            {
                // Formatting can insert literals ahead of the caret, so a kept caret index would
                // land short of the typed character.
                _textBox.CaretIndex = formatted.Length;
            }
        }
        finally
        {
            _updating = wasUpdating;
        }
    }

    // Error and the :error class travel together; the inner field's DataValidationErrors shows the
    // message as well.
    private void SetError(string? error)
    {
        Error = error;
        PseudoClasses.Set(":error", error is not null);

        if (_textBox is not null)
        {
            // Wrapping the message in an exception lets DataValidationErrors show it; null removes
            // it.
            DataValidationErrors.SetError(_textBox, error is null ? null : new DataValidationException(error));
        }
    }

    private static MaskSlot[] Compile(string? mask)
    {
        if (string.IsNullOrEmpty(mask))
        {
            return [];
        }

        var slots = new List<MaskSlot>(mask.Length);

        for (var index = 0; index < mask.Length; index++)
        {
            var c = mask[index];

            // A backslash at the very end has nothing to escape and falls through to the switch as
            // a literal. The mask text \0 gives a literal 0 rather than a required digit.
            if (c == '\\' && index + 1 < mask.Length)
            {
                slots.Add(new MaskSlot(mask[++index], SlotKind.Literal, false));

                continue;
            }

            // Every other character becomes a literal, which ExtractRaw matches regardless of
            // case.
            slots.Add(c switch
            {
                '0' => new MaskSlot(c, SlotKind.Digit, true),
                '9' => new MaskSlot(c, SlotKind.Digit, false),
                'A' => new MaskSlot(c, SlotKind.LetterOrDigit, true),
                'a' => new MaskSlot(c, SlotKind.LetterOrDigit, false),
                'L' => new MaskSlot(c, SlotKind.Letter, true),
                'l' => new MaskSlot(c, SlotKind.Letter, false),
                _ => new MaskSlot(c, SlotKind.Literal, false),
            });
        }

        return [.. slots];
    }

    /// <summary>
    /// Digit takes ASCII digits only, while Letter and LetterOrDigit use the Unicode tests, so
    /// Turkish letters pass.
    /// </summary>
    private static bool Accepts(SlotKind kind, char c) => kind switch
    {
        SlotKind.Digit => char.IsAsciiDigit(c),
        SlotKind.Letter => char.IsLetter(c),
        SlotKind.LetterOrDigit => char.IsLetterOrDigit(c),
        _ => false,
    };

    // Walks the text in step with the slots: a slot takes the next accepted character, a literal the
    // next matching one regardless of case, so a masked or hand typed value reduces alike. Unfit
    // characters drop; the walk stops once the slots run out.
    private static string ExtractRaw(MaskSlot[] slots, string text)
    {
        // Without a mask, the text itself is the raw value.
        if (slots.Length == 0)
        {
            return text;
        }

        var raw = new StringBuilder(text.Length);
        var index = 0;

        foreach (var typed in text)
        {
            var matchedLiteral = false;

            // Literal slots are consumed until one equals the typed character, and non-matching
            // ones are skipped. So typing 5 against (000) passes over the ( and puts the 5 in the
            // first digit slot.
            while (index < slots.Length && slots[index].Kind == SlotKind.Literal)
            {
                if (char.ToUpperInvariant(slots[index++].Literal) == char.ToUpperInvariant(typed))
                {
                    matchedLiteral = true;

                    break;
                }
            }

            if (matchedLiteral)
            {
                continue;
            }

            // Once every slot is used, the rest of the text is ignored, so raw never outgrows the
            // mask's input slots.
            if (index >= slots.Length)
            {
                break;
            }

            // A rejected character does not advance index, so the same slot waits for the next
            // fitting character.
            if (!Accepts(slots[index].Kind, typed))
            {
                continue;
            }

            // Letters are stored upper-cased; digits stay as typed.
            raw.Append(slots[index].Kind == SlotKind.Digit ? typed : char.ToUpperInvariant(typed));
            index++;
        }

        return raw.ToString();
    }

    // A literal is held back until a value lands under the slot after it, so half a mask is never drawn.
    private static string Apply(MaskSlot[] slots, string raw)
    {
        if (slots.Length == 0)
        {
            return raw;
        }

        var formatted = new StringBuilder(slots.Length);
        var pending = new StringBuilder();
        var index = 0;

        foreach (var slot in slots)
        {
            if (slot.Kind == SlotKind.Literal)
            {
                pending.Append(slot.Literal);

                continue;
            }

            // Stops at the first empty input slot and drops the literals collected since then, so
            // (000) with raw 532 renders as (532 rather than (532).
            if (index >= raw.Length)
            {
                break;
            }

            // Pending literals are written only once the slot after them has a character.
            formatted.Append(pending);
            pending.Clear();
            formatted.Append(raw[index++]);
        }

        return formatted.ToString();
    }

    private static string Hint(MaskSlot[] slots)
    {
        var hint = new StringBuilder(slots.Length);

        foreach (var slot in slots)
        {
            // Each input slot shows as an underscore, so (000) 000 becomes (___) ___.
            hint.Append(slot.Kind == SlotKind.Literal ? slot.Literal : '_');
        }

        return hint.ToString();
    }

    // The number of input slots up to the last required one; with none required one character,
    // or none when the mask has no input slots.
    private static int RequiredLength(MaskSlot[] slots)
    {
        var slotCount = 0;
        var required = 0;

        foreach (var slot in slots)
        {
            if (slot.Kind == SlotKind.Literal)
            {
                continue;
            }

            slotCount++;

            if (slot.Required)
            {
                // Keeps the count of input slots up to and including the latest required one, so
                // optional slots before it count as well.
                required = slotCount;
            }
        }

        // A mask of only optional slots needs one character; a mask of only literals gives 0.
        return required > 0 ? required : Math.Min(1, slotCount);
    }
}
