/*
 * Builds and paints one grid row: each cell is a panel holding a data bar, a validation strip and
 * the text, filled per column from the item's conditional format, and the row itself draws its
 * rules, a selection box and a focus ring. Setting `EditingColumn`, directly or through
 * `BeginEdit`, removes any hosted editor and builds a new one over that cell, and
 * `ArrangeOverride` keeps it in place there. The editor's keys and focus loss come back to the
 * grid as `EditCommitted` or `EditCancelled`. Pointer presses are sorted by column and button into
 * selection-toggle, context-menu, Boolean-toggle and cell-press events. While attached,
 * `IsSelected` follows the enclosing `ListBoxItem`, whose position also gives the number shown in
 * the indicator column.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.Media.TextFormatting;
using Avalonia.VisualTree;
using BilesenSeti.DataGrid.Columns;
using BilesenSeti.DataGrid.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BilesenSeti.DataGrid
{
    /// <summary>
    /// One row of the grid: a strip painted in the grid's current style.
    ///
    /// Each cell is a small panel of text, a data bar and a validation strip, filled from the
    /// column's format. The row itself draws its rules, the selection box and the focus ring,
    /// and hosts the in-place editor while a cell is being edited.
    /// </summary>
    public sealed class TbDataGridRow : PaintedStrip
    {
        /// <summary>
        /// The data item the row shows. While it is null, cells read empty, pointer presses raise
        /// nothing, no conditional format or validation applies, and no editor is built.
        /// </summary>
        public static readonly StyledProperty<object?> ItemProperty =
            AvaloniaProperty.Register<TbDataGridRow, object?>(nameof(Item));

        /// <summary>The grid's current item. The row is current when it is this row's item.</summary>
        public static readonly StyledProperty<object?> CurrentItemProperty =
            AvaloniaProperty.Register<TbDataGridRow, object?>(nameof(CurrentItem));

        /// <summary>Whether the row is selected. Set by the binding below; read to paint.</summary>
        public static readonly StyledProperty<bool> IsSelectedProperty =
            AvaloniaProperty.Register<TbDataGridRow, bool>(nameof(IsSelected));

        /// <summary>
        /// Whether this row's position in the sequence is odd. Set by the grid.
        /// </summary>
        public static readonly StyledProperty<bool> IsAlternateProperty =
            AvaloniaProperty.Register<TbDataGridRow, bool>(nameof(IsAlternate));

        /// <summary>
        /// The fill of an alternate row.
        /// </summary>
        public static readonly StyledProperty<IBrush?> StripeBrushProperty =
            AvaloniaProperty.Register<TbDataGridRow, IBrush?>(nameof(StripeBrush));

        public static readonly StyledProperty<IBrush?> SelectedBrushProperty =
            AvaloniaProperty.Register<TbDataGridRow, IBrush?>(nameof(SelectedBrush));

        /// <summary>
        /// Text brush for a selected row. It applies to data cells only while selection boxes are
        /// off, and to the indicator text whenever the row is selected; when null, the tone or the
        /// cell foreground is used instead.
        /// </summary>
        public static readonly StyledProperty<IBrush?> SelectedForegroundProperty =
            AvaloniaProperty.Register<TbDataGridRow, IBrush?>(nameof(SelectedForeground));

        public static readonly StyledProperty<IBrush?> MonoFontBrushProperty =
            AvaloniaProperty.Register<TbDataGridRow, IBrush?>(nameof(MonoFontBrush));

        /// <summary>
        /// The family a monospaced column draws with, or null for the default family.
        /// Set by the grid: the family is its property.
        /// </summary>
        public static readonly StyledProperty<FontFamily?> MonoFontFamilyProperty =
            AvaloniaProperty.Register<TbDataGridRow, FontFamily?>(nameof(MonoFontFamily));

        /// <summary>The grid's current column (keyboard focus), or null.</summary>
        public static readonly StyledProperty<GridColumn?> CurrentColumnProperty =
            AvaloniaProperty.Register<TbDataGridRow, GridColumn?>(nameof(CurrentColumn));

        /// <summary>The column being edited right now, or null.</summary>
        public static readonly StyledProperty<GridColumn?> EditingColumnProperty =
            AvaloniaProperty.Register<TbDataGridRow, GridColumn?>(nameof(EditingColumn));

        /// <summary>The focus ring, or null when none is drawn.</summary>
        public static readonly StyledProperty<IBrush?> FocusBrushProperty =
            AvaloniaProperty.Register<TbDataGridRow, IBrush?>(nameof(FocusBrush));

        static TbDataGridRow()
        {
            // A change of item, selection or current item re-measures the row, because cell text,
            // tones and the indicator's marker all depend on them.
            AffectsMeasure<TbDataGridRow>(ItemProperty, IsSelectedProperty, CurrentItemProperty);
            // The current column, item and current item also decide whether `Render` draws the
            // focus ring, and the selection how it draws the selection box, so they repaint the row.
            AffectsRender<TbDataGridRow>(CurrentColumnProperty, IsSelectedProperty, ItemProperty, CurrentItemProperty);
            // A new editing column means the editor has to be placed over a different cell, which
            // only `ArrangeOverride` does.
            AffectsArrange<TbDataGridRow>(EditingColumnProperty);
        }

        /// <summary>
        /// Edit input for a cell, in the grid's terms. They are two events rather than one because
        /// the host needs them to mean different things: a commit offers a move, a cancel does
        /// not. See `ITbCellEditor`.
        /// </summary>
        public event EventHandler<(GridColumn column, string text, EditMove move)>? EditCommitted;
        /// <summary>
        /// Raised for Escape, or for an `ITbCellEditor` that requests a cancel. It carries no text,
        /// so the grid keeps the stored value.
        /// </summary>
        public event EventHandler? EditCancelled;

        /// <summary>
        /// A single left press on an editable Boolean cell.
        /// </summary>
        public event EventHandler<GridColumn>? ToggleRequested;

        /// <summary>The pointer was pressed with the right button, on this column.</summary>
        public event EventHandler<GridColumn>? CellMenuRequested;

        /// <summary>
        /// A pointer press on the row's selection indicator.
        ///
        /// Separate from `ToggleRequested` because the indicator is its own column, drawn as a
        /// selection box only while `ShowSelectionBoxes` is on.
        /// </summary>
        public event EventHandler? SelectionToggleRequested;

        /// <summary>
        /// A single left press on a cell, with the column and the modifiers held.
        /// </summary>
        public event EventHandler<(GridColumn column, KeyModifiers modifiers)>? CellPressed;

        public object? Item
        {
            get => GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        public object? CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        public bool IsSelected
        {
            get => GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public bool IsAlternate
        {
            get => GetValue(IsAlternateProperty);
            set => SetValue(IsAlternateProperty, value);
        }

        public IBrush? StripeBrush
        {
            get => GetValue(StripeBrushProperty);
            set => SetValue(StripeBrushProperty, value);
        }

        public IBrush? SelectedBrush
        {
            get => GetValue(SelectedBrushProperty);
            set => SetValue(SelectedBrushProperty, value);
        }

        public IBrush? SelectedForeground
        {
            get => GetValue(SelectedForegroundProperty);
            set => SetValue(SelectedForegroundProperty, value);
        }

        public IBrush? MonoFontBrush
        {
            get => GetValue(MonoFontBrushProperty);
            set => SetValue(MonoFontBrushProperty, value);
        }

        public FontFamily? MonoFontFamily
        {
            get => GetValue(MonoFontFamilyProperty);
            set => SetValue(MonoFontFamilyProperty, value);
        }

        public GridColumn? CurrentColumn
        {
            get => GetValue(CurrentColumnProperty);
            set => SetValue(CurrentColumnProperty, value);
        }

        public GridColumn? EditingColumn
        {
            get => GetValue(EditingColumnProperty);
            set => SetValue(EditingColumnProperty, value);
        }

        public IBrush? FocusBrush
        {
            get => GetValue(FocusBrushProperty);
            set => SetValue(FocusBrushProperty, value);
        }

        /// <summary>
        /// The hosted editor, a visual and a logical child of the row at the same time, or null.
        /// Only `BuildEditor` adds or removes it.
        /// </summary>
        private Control? _editor;

        /// <summary>
        /// The text an edit in progress starts from, set by the grid when a cell begins to be
        /// edited by typing.
        ///
        /// Consumed the moment the editor is built. Everywhere else the field is null and the
        /// editor starts from the formatted value.
        /// </summary>
        private string? _initialText;

        /// <summary>
        /// The binding of `IsSelected` to the row's container, while the row is attached.
        /// </summary>
        private IDisposable? _selectionSubscription;

        /// <summary>
        /// Starts editing `column`.
        ///
        /// Changing `EditingColumn` is what builds the editor, so a request for the column
        /// already being edited rebuilds the editor directly.
        /// </summary>
        public void BeginEdit(GridColumn column, string? initialText = null)
        {
            // Stored before either branch, because both reach `BuildEditor` synchronously, and
            // `BuildEditor` reads this field and clears it.
            _initialText = initialText;
            if (ReferenceEquals(EditingColumn, column)) BuildEditor();
            else EditingColumn = column;
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            // Every change of `EditingColumn` passes through here, including a change to null,
            // which removes the editor without building a new one.
            if (change.Property == EditingColumnProperty) BuildEditor();
        }

        private void BuildEditor()
        {
            // The old editor goes before the early return: leaving it in place when no editor is
            // wanted is what would let an abandoned edit come back over a repainted cell.
            if (_editor is not null)
            {
                // Removed from both trees, to match how it was added below.
                VisualChildren.Remove(_editor);
                LogicalChildren.Remove(_editor);
                _editor = null;
            }

            if (EditingColumn is not { } column || Item is null)
            {
                // Cleared here as well, so text from a `BeginEdit` that could not be honoured does
                // not seed a later edit.
                _initialText = null;
                return;
            }

            // Copied to a local before the field is cleared, because the TextBox text and the
            // caret placement below still need it.
            var initialText = _initialText;
            _initialText = null;

            // How a value is edited belongs to the value rather than to the grid. The factory
            // answers in those terms, or with null for the plain text editor below.
            var editor = column.EditorFactory?.Invoke(Item) ?? new TextBox
            {
                Text = initialText ?? column.Format(Item),
                Padding = new Thickness(Tokens.Unit(this), 0),
                MinHeight = 0,
                TextAlignment = column.IsRightAligned ? TextAlignment.Right : TextAlignment.Left,
                FontFamily = (column.IsMonospaced ? MonoFontFamily : null) ?? FontFamily.Default,
            };

            // Enter, Tab, Escape and losing focus are the grid's terms rather than the editor's,
            // whether it is the plain editor or one built for the value.
            if (editor is ITbCellEditor rich)
            {
                // A rich editor's own commit request keeps the grid on the current cell, while the
                // keys handled below move it.
                rich.CommitRequested += (_, _) => RaiseEditCommitted(EditMove.Stay);
                rich.CancelRequested += (_, _) => EditCancelled?.Invoke(this, EventArgs.Empty);
            }

            // Checked at call time, so a focus loss or a key press after `EditingColumn` has gone
            // to null reports nothing. The `column` it reports is the one the editor was built
            // for, captured when it was built.
            void RaiseEditCommitted(EditMove move)
            {
                if (EditingColumn is null) return;

                // An editor that implements `ITbCellEditor` reports its `EditText` even if it is
                // also a TextBox. Any other control yields null, which `Canonicalize` turns into
                // an empty string for a non-numeric column.
                var text = editor switch
                {
                    ITbCellEditor e => e.EditText,
                    TextBox t => t.Text,
                    _ => null,
                };

                EditCommitted?.Invoke(this, (column, Canonicalize(column, text), move));
            }

            // Enter commits and moves down, Tab moves to the next cell, Shift+Tab moves back, and
            // Escape cancels. Each is marked handled so that it does not bubble on to the row or
            // the grid, and every other key is left to the editor.
            editor.KeyDown += (_, e) =>
            {
                switch (e.Key)
                {
                    case Key.Enter:
                        RaiseEditCommitted(EditMove.Down);
                        e.Handled = true;
                        break;

                    case Key.Tab:
                        RaiseEditCommitted(e.KeyModifiers.HasFlag(KeyModifiers.Shift) ? EditMove.Back : EditMove.Next);
                        e.Handled = true;
                        break;

                    case Key.Escape:
                        EditCancelled?.Invoke(this, EventArgs.Empty);
                        e.Handled = true;
                        break;
                }
            };
            // Clicking elsewhere commits the edit in place.
            editor.LostFocus += (_, _) => RaiseEditCommitted(EditMove.Stay);

            _editor = editor;
            // Added to both trees before `Focus`, because a control that is not in the visual tree
            // cannot take focus. Its position comes from `ArrangeOverride`.
            VisualChildren.Add(editor);
            LogicalChildren.Add(editor);
            editor.Focus();
            if (editor is TextBox box)
            {
                // Typing replaces the cell's value; entering the edit any other way leaves it
                // selected so that typing at once still does.
                if (initialText is null) box.SelectAll();
                else box.CaretIndex = box.Text?.Length ?? 0;
            }
        }

        /// <summary>
        /// The edited value as the grid stores and compares it: numeric columns in the culture-free
        /// `NumberParsing.Canonical` form, everything else verbatim.
        /// </summary>
        private static string Canonicalize(GridColumn column, string? text) =>
            column.Kind is ColumnKind.Number or ColumnKind.Money or ColumnKind.Rate
                ? NumberParsing.Canonical(text)
                : text ?? string.Empty;

        /// <summary>
        /// The checks run in order and the first match wins: nothing under the pointer or no item,
        /// then the indicator column, then the right button, then a Boolean toggle, then a plain
        /// press. Only the indicator path marks the event handled.
        /// </summary>
        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            base.OnPointerPressed(e);
            if (Item is null || ColumnAt(e.GetPosition(this).X) is not { } column) return;

            var properties = e.GetCurrentPoint(this).Properties;

            // The indicator is a box to select the row, not a data cell: with selection boxes on,
            // a left press toggles the selection and nothing else, and is marked handled.
            if (column.IsIndicator)
            {
                // With selection boxes off, a press on the indicator raises nothing and is left
                // unhandled.
                if (ShowSelectionBoxes && properties.IsLeftButtonPressed)
                {
                    SelectionToggleRequested?.Invoke(this, EventArgs.Empty);
                    e.Handled = true;
                }
                return;
            }

            // Tested before any left-button case, so a right press on any data cell, a Boolean
            // cell included, only asks for the menu.
            if (properties.IsRightButtonPressed)
            {
                CellMenuRequested?.Invoke(this, column);
                return;
            }

            // An editable Boolean cell is a check surface, not a text cell: a single left press
            // toggles it.
            if (properties.IsLeftButtonPressed && e.ClickCount == 1 && column.Kind == ColumnKind.Boolean && column.IsEditable)
            {
                ToggleRequested?.Invoke(this, column);
                return;
            }

            // `ClickCount == 1` means the second press of a double-click raises no `CellPressed`.
            if (properties.IsLeftButtonPressed && e.ClickCount == 1)
            {
                CellPressed?.Invoke(this, (column, e.KeyModifiers));
            }
        }

        /// <summary>
        /// The row's position in its ItemsControl, or -1 before it is attached.
        ///
        /// By the container rather than by the item: an item can occur twice, but the
        /// container's position is the row's.
        /// </summary>
        private int RowIndex()
        {
            // The nearest `ListBoxItem` ancestor is the row's container. Without one, or without
            // an owning ItemsControl, the answer is -1, which `TextFor` turns into no number.
            if (this.GetVisualAncestors().OfType<ListBoxItem>().FirstOrDefault() is not { } container) return -1;
            // The index is zero-based, and `TextFor` adds one for display.
            return ItemsControl.ItemsControlFromItemContainer(container)?.IndexFromContainer(container) ?? -1;
        }

        /// <summary>
        /// Keeps the editor's layout box inside this row, over the cell being edited.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The base arranges the cells first, then the editor is laid over the one being
            // edited. For example, a column whose left edge is 120 and width is 80, in a row 24
            // high, gives the editor Rect(120, 0, 80, 24).
            var size = base.ArrangeOverride(finalSize);
            if (_editor is { } editor && EditingColumn is { } column)
            {
                editor.Arrange(new Rect(LeftEdgeOf(column), 0, column.Width, finalSize.Height));
            }

            return size;
        }

        /// <summary>
        /// Binds `IsSelected` to the row's container.
        ///
        /// Only while attached: the row has no say over its item being materialized, so this
        /// reacts to the container rather than mirroring it.
        /// </summary>
        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnAttachedToVisualTree(e);
            // The old binding is disposed first, so attaching again never leaves two bindings
            // feeding `IsSelected`. Without a `ListBoxItem` ancestor nothing is bound, and the
            // property keeps whatever value it last had.
            _selectionSubscription?.Dispose();
            _selectionSubscription = this.GetVisualAncestors().OfType<ListBoxItem>().FirstOrDefault()
                is { } container
                ? this.Bind(IsSelectedProperty, container.GetObservable(ListBoxItem.IsSelectedProperty))
                : null;
        }

        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            // Dropped on detach, so a row moved out of its container stops following that
            // container's selection.
            _selectionSubscription?.Dispose();
            _selectionSubscription = null;
            base.OnDetachedFromVisualTree(e);
        }

        protected override string TextFor(GridColumn column)
        {
            // Empty while selection boxes are on; when off the indicator is the row number, marked
            // when the row holds the grid's current item. The number is the row's position in the
            // list rather than the item's: an item occurring twice has two positions, and a row
            // whose position is unknown has no number.
            if (column.IsIndicator)
            {
                // The box is drawn by `Render` over this column, so the text stays empty and does
                // not overlap it.
                if (ShowSelectionBoxes) return string.Empty;
                var number = RowIndex();
                if (number < 0) return string.Empty;
                var label = (number + 1).ToString(CultureInfo.InvariantCulture);
                // Example: at container index 4 the label is "5", or "▶ 5" when `Item` is the very
                // same object as `CurrentItem`. An equal but distinct object gets no marker,
                // because the comparison is by reference.
                return Item is not null && ReferenceEquals(Item, CurrentItem) ? "▶ " + label : label;
            }

            return Item is { } item ? column.Format(item) : string.Empty;
        }

        /// <summary>
        /// The row's cell: three children stacked in a panel. The first is the data bar, sized
        /// from the format's bar ratio; the second is a narrow strip on the left edge that marks a
        /// validation error; the text is on top. Both decorations start hidden and `FillCell`
        /// shows what it draws.
        /// </summary>
        protected override Control CreateCell()
        {
            // The data bar. At a quarter opacity the text painted over it stays readable, and
            // `FillCell` sets its width and colour.
            var border = new Border
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                Opacity = 0.25,
                IsVisible = false,
            };

            // The validation strip, 3 wide on the left edge. Note that it is named `bar`, while
            // the data bar is `border`.
            var bar = new Border
            {
                Width = 3,
                HorizontalAlignment = HorizontalAlignment.Left,
                IsVisible = false,
            };

            var text = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis,
                Padding = new Thickness(CellPadding, 0),
            };

            // The child order is part of the contract: `FillCell` and `CellMeasured` match exactly
            // this sequence, and a cell with any other shape falls back to the base or is left
            // alone.
            return new Panel { Children = { border, bar, text } };
        }

        protected override void FillCell(Control cell, GridColumn column)
        {
            // Not the shape this class builds means not built by it, and the base fills it.
            if (cell is not Panel { Children: [Border border, Border bar, TextBlock text] } panel)
            {
                base.FillCell(cell, column);
                return;
            }

            // The plain text and alignment come first, and the indicator and Boolean branches
            // below override them.
            text.Text = TextFor(column);
            text.TextAlignment = column.IsRightAligned ? TextAlignment.Right : TextAlignment.Left;
            text.FontFamily = (column.IsMonospaced ? MonoFontFamily : null) ?? FontFamily.Default;

            if (column.IsIndicator)
            {
                text.TextAlignment = TextAlignment.Right;
                text.FontWeight = FontWeight.Regular;
                text.Foreground = (IsSelected ? SelectedForeground : null) ?? CellForeground;
                // With selection boxes off, the indicator takes the theme's grid header brush if
                // the theme has one. Otherwise it has no background.
                panel.Background = ShowSelectionBoxes || !this.TryFindResource("Tb.Brush.Grid.Header", ActualThemeVariant, out var header) ? null
                    : header as IBrush;
                // Both decorations are hidden and the tag cleared, so a reused cell that last
                // showed data loses its bar, strip and message.
                border.IsVisible = bar.IsVisible = false;
                cell.Tag = null;
                return;
            }

            // The conditional format is computed per item. A null format means no tone, no bold,
            // no fill and no bar.
            var format = Item is null ? null : column.Conditional?.Invoke(Item);
            // A format tone becomes a theme brush. With no format or no tone, `brush` stays null
            // here.
            var brush = format?.Tone is { } tone ? ToneBrush(tone) : null;

            // A boolean cell's value is the check itself: the ✓ at the success color
            // (`Tb.Brush.Success`), centered. An explicit `CellTone` from a formatter still wins.
            if (column.Kind is ColumnKind.Boolean && Item is not null && column.Value(Item) is bool isChecked)
            {
                text.Text = isChecked ? "✓" : string.Empty;
                text.TextAlignment = TextAlignment.Center;
                // `??=` keeps a tone the format already chose. An unchecked cell shows empty text
                // and no colour of its own.
                brush ??= isChecked ? ToneBrush(CellTone.Success) : null;
            }

            // Selected with no selection box: the text takes the selected foreground and the cell
            // drops its tone fill. With selection boxes the cells keep their own colors.
            var usesSelectionColors = IsSelected && !ShowSelectionBoxes;
            // The foreground is chosen in order: the selected foreground when selection colours
            // apply and it is set, then the tone brush, then `CellForeground`.
            text.Foreground = (usesSelectionColors ? SelectedForeground : null) ?? brush ?? CellForeground;
            text.FontWeight = format?.IsBold == true ? FontWeight.SemiBold : FontWeight.Regular;

            // A filled format washes the cell with a faint version of its tone.
            panel.Background = format is { FillBackground: true, } && brush is not null && !usesSelectionColors
                ? new SolidColorBrush(((ISolidColorBrush)brush).Color, 0.12)
                : null;

            // A ratio of 0, a negative ratio or a missing ratio hides the bar.
            border.IsVisible = format?.BarRatio is > 0;
            if (format?.BarRatio is { } ratio)
            {
                // The ratio is clamped to the range 0 to 1 before it is scaled. For example, 0.5
                // in an 80-wide column gives 40, and 1.5 gives the full 80.
                border.Width = Math.Max(0, Math.Min(1, ratio)) * column.Width;
                border.Background = brush ?? CellForeground;
            }

            // `Validate` returns a message for an invalid value, or null, and only a message shows
            // the strip.
            var error = Item is null ? null : column.Validate?.Invoke(Item);
            bar.IsVisible = error is not null;
            // Always the danger brush, so a reused cell never keeps a different colour.
            bar.Background = ToneBrush(CellTone.Danger);

            // The message is kept in the tag for the tooltip; null when there is none, which is
            // what clears a tooltip left on a reused cell.
            cell.Tag = error;
        }

        /// <summary>
        /// Runs with the text already laid out, so truncation is judged from the TextBlock's own
        /// layout lines rather than from the string's length.
        /// </summary>
        protected override void CellMeasured(Control cell, GridColumn column)
        {
            // Not the shape FillCell wrote is not the shape this reads, and what is there is left alone.
            if (cell is not Panel { Children: [_, _, TextBlock text] })
            {
                return;
            }

            // The message, and nothing else when nothing is truncated: a tooltip that repeats a
            // visible value says nothing. Setting the tip either way also clears one a previous,
            // longer value left on this reused cell.
            var error = cell.Tag as string;
            var clipped = !string.IsNullOrEmpty(text.Text)
                && text.TextLayout.TextLines.Any(line => line.HasCollapsed);
            // Four cases. With no error, a clipped "1234567…" shows the full text, and an
            // unclipped value shows no tip. With an error, a clipped value shows the full text,
            // then a line break, then the message, and an unclipped value shows the message alone.
            ToolTip.SetTip(cell, error is null ? clipped ? text.Text : null : clipped ? text.Text + "\n" + error : error);
        }

        /// <summary>
        /// The tone's brush from the theme, or the cell foreground when there is none.
        /// </summary>
        private IBrush? ToneBrush(CellTone tone)
        {
            // `Primary` maps to the accent brush. Any other tone not listed has no token and falls
            // back to `CellForeground`.
            var token = tone switch
            {
                CellTone.Success => "Tb.Brush.Success",
                CellTone.Warning => "Tb.Brush.Warning",
                CellTone.Danger => "Tb.Brush.Danger",
                CellTone.Info => "Tb.Brush.Info",
                CellTone.Primary => "Tb.Brush.Accent",
                _ => null,
            };

            if (token is null || !this.TryFindResource(token, ActualThemeVariant, out var resource))
            {
                // A theme without the resource still gives a visible colour.
                return CellForeground;
            }

            // A resource found under the token that is not a brush yields null, and callers then
            // fall through to their next choice.
            return resource as IBrush;
        }

        /// <summary>
        /// A transparent surface over the whole strip, its rules, the selection box and the
        /// focus ring, in that order.
        /// </summary>
        public override void Render(DrawingContext context)
        {
            // Transparent, so the whole strip, gaps included, takes the pointer.
            context.FillRectangle(Brushes.Transparent, new Rect(Bounds.Size));
            // The base draws the rules between cells first, and the row's bottom rule comes next.
            DrawLines(context, Bounds.Size);
            if (LineBrush is { } lines)
            {
                // The line is drawn half a unit above the bottom edge, so a one-unit pen falls
                // inside the row's bounds instead of straddling them.
                context.DrawLine(new Pen(lines), new Point(0, Bounds.Height - 0.5), new Point(Bounds.Width, Bounds.Height - 0.5));
            }

            // The selection box, painted on the row's surface over the indicator column.
            if (ShowSelectionBoxes && Item is not null && VisibleColumns.FirstOrDefault(c => c.IsIndicator) is { } indicator)
            {
                // Drawn only when the row has an item, so an empty row shows no box. The box fills
                // the first indicator column among the visible columns.
                DrawSelectionBox(context, new Rect(LeftEdgeOf(indicator), 0, indicator.Width, Bounds.Height), IsSelected);
            }

            // The ring marks the current cell only on the current row.
            if (Item is not null && ReferenceEquals(Item, CurrentItem) && CurrentColumn is { } column && FocusBrush is { } ring)
            {
                var left = LeftEdgeOf(column);
                // It is inset by 1 on every side so that the 2-wide pen stays inside the cell. For
                // a column at 120 with width 80, the rectangle starts at 121 and is 78 wide, and
                // widths under 2 collapse to zero.
                context.DrawRectangle(
                    new Pen(ring, 2),
                    new Rect(left + 1, 1, Math.Max(0, column.Width - 2), Bounds.Height - 2));
            }
        }
    }
}
