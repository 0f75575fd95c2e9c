/*
 * Shows report pages by keeping its own scroll offset and viewport size and passing them to a
 * PageLayoutEngine, which holds the page geometry, clamps offsets, hit-tests points and does the
 * zoom math. Property changes, arrange passes, scroll requests and pointer input all follow the
 * same pattern: update the engine, clamp `_offset`, then raise ScrollInvalidated, InvalidateVisual
 * and ViewChanged as needed. Render draws only the visible pages, shifting each page rectangle by
 * the offset, and lets the IPageSource paint inside a scaled, clipped transform. CurrentPageIndex
 * works both ways: scrolling writes it through SetCurrentPage, and setting it from outside scrolls
 * to that page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using BilesenSeti.Controls.Primitives;

namespace BilesenSeti.Controls.Viewer
{
    /// <summary>
    /// Page viewer control. Arranges pages with a layout engine,
    /// handles pointer navigation, ctrl+wheel zoom, panning, and page hit testing.
    /// </summary>
    public sealed class TbPageHost : Control, ILogicalScrollable
    {
        public static readonly StyledProperty<IPageSource?> SourceProperty =
            AvaloniaProperty.Register<TbPageHost, IPageSource?>(nameof(Source));

        /// <summary>
        /// OnPropertyChanged applies a new Zoom only when it differs from the engine's zoom by more
        /// than 1e-9. Because of this, the values written back by ApplyZoomMode and ZoomAt do not
        /// trigger the same work again.
        /// </summary>
        public static readonly StyledProperty<double> ZoomProperty =
            AvaloniaProperty.Register<TbPageHost, double>(nameof(Zoom), 1.0, defaultBindingMode: BindingMode.TwoWay);

        public static readonly StyledProperty<ZoomMode> ZoomModeProperty =
            AvaloniaProperty.Register<TbPageHost, ZoomMode>(nameof(ZoomMode), ZoomMode.Custom, defaultBindingMode: BindingMode.TwoWay);

        public static readonly StyledProperty<ViewMode> ViewModeProperty =
            AvaloniaProperty.Register<TbPageHost, ViewMode>(nameof(ViewMode), ViewMode.Continuous);

        public static readonly StyledProperty<int> CurrentPageIndexProperty =
            AvaloniaProperty.Register<TbPageHost, int>(nameof(CurrentPageIndex), 0, defaultBindingMode: BindingMode.TwoWay);

        public static readonly StyledProperty<bool> IsHandToolEnabledProperty =
            AvaloniaProperty.Register<TbPageHost, bool>(nameof(IsHandToolEnabled), false);

        /// <summary>
        /// Reuses Border's Background property through AddOwner instead of registering a new one.
        /// </summary>
        public static readonly StyledProperty<IBrush?> BackgroundProperty =
            Border.BackgroundProperty.AddOwner<TbPageHost>();

        public static readonly StyledProperty<BoxShadows> PageShadowProperty =
            AvaloniaProperty.Register<TbPageHost, BoxShadows>(nameof(PageShadow), BoxShadows.Parse("0 2 8 0 #40000000"));

        public static readonly StyledProperty<IBrush?> HighlightBrushProperty =
            AvaloniaProperty.Register<TbPageHost, IBrush?>(nameof(HighlightBrush), new ImmutableSolidColorBrush(Color.Parse("#AAFFE082")));

        public static readonly StyledProperty<IBrush?> CurrentHighlightBrushProperty =
            AvaloniaProperty.Register<TbPageHost, IBrush?>(nameof(CurrentHighlightBrush), new ImmutableSolidColorBrush(Color.Parse("#AAFF9800")));

        /// <summary>
        /// Paper is always white, no matter which Background brush is set for the workspace.
        /// </summary>
        private static readonly IBrush PaperBrush = Brushes.White;

        /// <summary>
        /// The engine owns the page sizes, zoom, view mode and current page. The scroll offset is
        /// kept in `_offset` and passed to the engine on every call.
        /// </summary>
        private readonly PageLayoutEngine _layout = new();
        private IReadOnlyList<PageHighlight> _highlights = System.Array.Empty<PageHighlight>();
        /// <summary>
        /// Offset in laid-out pixels. Every path runs it through ClampOffset before storing it,
        /// except ZoomAt, which stores the engine's ZoomAt result directly.
        /// </summary>
        private Vector _offset;
        private Size _viewport;
        /// <summary>
        /// Set only while SetCurrentPage writes CurrentPageIndex, so OnPropertyChanged can tell
        /// that write apart from an outside change.
        /// </summary>
        private bool _updatingCurrentPage;
        private bool _panning;
        /// <summary>
        /// The pointer position and offset at the moment panning starts. Each move computes the new
        /// offset from these, not step by step.
        /// </summary>
        private Point _panStart;
        private Vector _panOffset;
        /// <summary>
        /// The last tooltip text that was applied, so repeated moves over the same spot do not
        /// reset the tooltip.
        /// </summary>
        private string? _toolTip;

        public TbPageHost()
        {
            // Clipping stops pages that are partly scrolled out from painting beyond the control.
            ClipToBounds = true;
        }

        static TbPageHost()
        {
            // Changes to these properties repaint automatically. Zoom, ZoomMode and ViewMode
            // repaint through OnPropertyChanged instead.
            AffectsRender<TbPageHost>(SourceProperty, BackgroundProperty, PageShadowProperty,
                HighlightBrushProperty, CurrentHighlightBrushProperty);
            // Focusable by default so the Focus call on pointer press can succeed.
            FocusableProperty.OverrideDefaultValue<TbPageHost>(true);
        }

        /// <summary>Raised when a pointer button is pressed over a page (page-relative points).</summary>
        public event EventHandler<PageHitEventArgs>? PagePointerPressed;

        /// <summary>Raised when zoom or scroll offset changes.</summary>
        public event EventHandler? ViewChanged;

        /// <summary>
        /// Raised whenever the extent, viewport or offset changes, so a hosting scroll container
        /// reads the new values again.
        /// </summary>
        public event EventHandler? ScrollInvalidated;

        public IPageSource? Source
        {
            get => GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public double Zoom
        {
            get => GetValue(ZoomProperty);
            set => SetValue(ZoomProperty, value);
        }

        public ZoomMode ZoomMode
        {
            get => GetValue(ZoomModeProperty);
            set => SetValue(ZoomModeProperty, value);
        }

        public ViewMode ViewMode
        {
            get => GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        public int CurrentPageIndex
        {
            get => GetValue(CurrentPageIndexProperty);
            set => SetValue(CurrentPageIndexProperty, value);
        }

        public bool IsHandToolEnabled
        {
            get => GetValue(IsHandToolEnabledProperty);
            set => SetValue(IsHandToolEnabledProperty, value);
        }

        /// <summary>Workspace background drawn behind the pages.</summary>
        public IBrush? Background
        {
            get => GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        public BoxShadows PageShadow
        {
            get => GetValue(PageShadowProperty);
            set => SetValue(PageShadowProperty, value);
        }

        public IBrush? HighlightBrush
        {
            get => GetValue(HighlightBrushProperty);
            set => SetValue(HighlightBrushProperty, value);
        }

        public IBrush? CurrentHighlightBrush
        {
            get => GetValue(CurrentHighlightBrushProperty);
            set => SetValue(CurrentHighlightBrushProperty, value);
        }

        /// <summary>Highlight rectangles painted over pages (search results). Set by the host view.</summary>
        public IReadOnlyList<PageHighlight> Highlights
        {
            get => _highlights;
            set
            {
                // Null is stored as an empty array, so Render can loop over the list without a
                // null check.
                _highlights = value ?? System.Array.Empty<PageHighlight>();
                InvalidateVisual();
            }
        }

        public PageLayoutEngine Layout => _layout;
        public double Scale => _layout.Scale;

        #region ILogicalScrollable

        public bool CanHorizontallyScroll { get; set; } = true;
        public bool CanVerticallyScroll { get; set; } = true;
        public bool IsLogicalScrollEnabled => true;
        /// <summary>
        /// A wheel or arrow step moves 16 pixels horizontally and 48 pixels vertically.
        /// </summary>
        public Size ScrollSize => new(16, 48);
        /// <summary>
        /// A page step is 90% of the viewport, so about 10% of the old view stays on screen. For
        /// example, an 800-pixel-high viewport moves 720 pixels.
        /// </summary>
        public Size PageScrollSize => new(_viewport.Width * 0.9, _viewport.Height * 0.9);
        public Size Extent => _layout.Extent;
        public Size Viewport => _viewport;

        public Vector Offset
        {
            get => _offset;
            set
            {
                // The value is clamped before the comparison. A request that clamps to the current
                // offset, such as scrolling past the end, does nothing and raises no events.
                var clamped = _layout.ClampOffset(value);
                if (clamped == _offset) return;
                _offset = clamped;
                // In continuous mode the current page follows the scroll position.
                UpdateCurrentPageFromOffset();
                RaiseScrollInvalidated(System.EventArgs.Empty);
                InvalidateVisual();
                ViewChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// There are no child controls, so these ILogicalScrollable navigation hooks do nothing.
        /// </summary>
        public bool BringIntoView(Control target, Rect targetRect) => false;
        public Control? GetControlInDirection(NavigationDirection direction, Control? from) => null;

        /// <summary>Fires <see cref="ScrollInvalidated"/> for adapters.</summary>
        public void RaiseScrollInvalidated(System.EventArgs e) => ScrollInvalidated?.Invoke(this, e);
        #endregion

        /// <summary>
        /// Rebuilds the layout from the current Source. Use it when the page count or page sizes
        /// changed but the Source reference did not.
        /// </summary>
        public void InvalidatePages()
        {
            Reload(Source);
        }

        /// <summary>Scrolls so the page's top edge is at viewport top.</summary>
        public void ScrollToPage(int index)
        {
            var source = Source;
            if (source is null || source.PageCount <= 0) return;
            // An index outside the range is clamped. For example, 12 with 10 pages becomes 9.
            index = System.Math.Clamp(index, 0, source.PageCount - 1);

            // In single-page mode the engine lays out only its CurrentPage. Switching pages resets
            // the vertical offset to 0 and keeps the horizontal offset. ScrollInvalidated is
            // raised directly because the extent may change with the page.
            if (ViewMode == ViewMode.SinglePage)
            {
                _layout.CurrentPage = index;
                SetCurrentPage(index);
                _offset = _layout.ClampOffset(new Vector(_offset.X, 0));
                RaiseScrollInvalidated(System.EventArgs.Empty);
                InvalidateVisual();
                return;
            }

            // The Offset setter derives a page from the new offset. The SetCurrentPage call after
            // it then forces the requested index, which matters when clamping stops a late page
            // from reaching the top.
            Offset = _layout.GetOffsetForPage(index, _offset);
            SetCurrentPage(index);
        }

        /// <summary>Scrolls a layout area (page-local pixels) into view.</summary>
        public void ScrollToArea(int pageIndex, ReportRect area)
        {
            var source = Source;
            if (source is null || pageIndex < 0 || pageIndex >= source.PageCount) return;

            // In single-page mode the page is switched first, so GetOffsetForArea works against
            // the page actually shown.
            if (ViewMode == ViewMode.SinglePage && _layout.CurrentPage != pageIndex)
            {
                ScrollToPage(pageIndex);
            }

            Offset = _layout.GetOffsetForArea(pageIndex, area, _offset);
        }

        public void ZoomBy(double factor)
        {
            // Zooms around the viewport centre. For example, factor 2 at zoom 1.5 asks for 3.0.
            ZoomAt(_layout.Zoom * factor, new Point(_viewport.Width / 2, _viewport.Height / 2));
        }

        /// <summary>Zooms to <paramref name="zoom"/> keeping the document point under <paramref name="anchor"/> fixed.</summary>
        public void ZoomAt(double zoom, Point anchor)
        {
            // The zoom is read back from `_layout.Zoom` instead of using the requested value, so
            // the property matches what the engine holds.
            var next = _layout.ZoomAt(zoom, anchor, _offset);
            // ZoomMode is set to Custom before Zoom. ApplyZoomMode then keeps the engine's zoom,
            // and the later Zoom write equals the engine's value, so neither property change does
            // further work.
            SetCurrentValue(ZoomModeProperty, ZoomMode.Custom);
            SetCurrentValue(ZoomProperty, _layout.Zoom);
            _offset = next;
            RaiseScrollInvalidated(System.EventArgs.Empty);
            InvalidateVisual();
            ViewChanged?.Invoke(this, System.EventArgs.Empty);
        }

        public (int PageIndex, ReportPoint Point)? HitTestPage(Point position)
        {
            // Returns null when the position is not over a page. Otherwise it returns the page
            // index and a point in page units.
            return _layout.HitTest(position, _offset);
        }

        /// <summary>Page bounds in viewer (non-scrolled) coordinates.</summary>
        public Rect GetPageBounds(int pageIndex)
        {
            // GetPageRect gives extent coordinates. Subtracting the offset moves the rectangle
            // into the control's own space.
            return _layout.GetPageRect(pageIndex).Translate(-_offset);
        }

        #region Layout and rendering

        /// <summary>
        /// With an unbounded constraint the control asks for the whole extent. Otherwise it takes
        /// all the space it is offered.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(
                double.IsInfinity(availableSize.Width) ? _layout.Extent.Width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? _layout.Extent.Height : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // This runs only when the size changes. Fit modes then recompute zoom for the new
            // viewport, and the offset is clamped again because the largest allowed offset may
            // have shrunk.
            if (_viewport != finalSize)
            {
                _viewport = finalSize;
                _layout.Viewport = finalSize;
                ApplyZoomMode();
                _offset = _layout.ClampOffset(_offset);
                RaiseScrollInvalidated(System.EventArgs.Empty);
            }

            return finalSize;
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == SourceProperty)
            {
                Reload(change.GetNewValue<IPageSource?>());
            }
            else if (change.Property == ZoomProperty)
            {
                var zoom = change.GetNewValue<double>();
                if (System.Math.Abs(_layout.Zoom - zoom) > 1e-9)
                {
                    _layout.Zoom = zoom;
                    _offset = _layout.ClampOffset(_offset);
                    RaiseScrollInvalidated(System.EventArgs.Empty);
                    InvalidateVisual();
                    ViewChanged?.Invoke(this, System.EventArgs.Empty);
                }
            }
            else if (change.Property == ZoomModeProperty)
            {
                // Changing to FitWidth or WholePage recomputes zoom at once. Changing to Custom
                // keeps the current zoom.
                ApplyZoomMode();
                _offset = _layout.ClampOffset(_offset);
                RaiseScrollInvalidated(System.EventArgs.Empty);
                InvalidateVisual();
            }
            else if (change.Property == ViewModeProperty)
            {
                // The view mode and current page go to the engine before ApplyZoomMode runs,
                // because the fit zoom is computed from the engine's state.
                _layout.ViewMode = change.GetNewValue<ViewMode>();
                _layout.CurrentPage = CurrentPageIndex;
                ApplyZoomMode();
                _offset = _layout.ClampOffset(_offset);
                RaiseScrollInvalidated(System.EventArgs.Empty);
                InvalidateVisual();
            }
            else if (change.Property == CurrentPageIndexProperty && !_updatingCurrentPage)
            {
                ScrollToPage(change.GetNewValue<int>());
            }
            else if (change.Property == IsHandToolEnabledProperty)
            {
                Cursor = change.GetNewValue<bool>() ? new Cursor(StandardCursorType.Hand) : Cursor.Default;
            }
        }

        public override void Render(DrawingContext context)
        {
            var bounds = new Rect(Bounds.Size);

            // Workspace
            if (Background is { } workspace)
            {
                context.FillRectangle(workspace, bounds);
            }

            var source = Source;
            if (source is null || source.PageCount <= 0) return;

            var scale = _layout.Scale;
            // Only visible pages are drawn. The index check skips layout pages beyond the source's
            // current PageCount.
            foreach (var index in _layout.GetVisiblePages(_offset))
            {
                if (index >= source.PageCount) continue;
                var pageRect = _layout.GetPageRect(index).Translate(-_offset);
                context.DrawRectangle(PaperBrush, null, new RoundedRect(pageRect), PageShadow);

                // Content is scaled, then moved to the page origin. At scale 1.5 and page origin
                // (20, 300), a page point (100, 40) is drawn at (170, 360).
                using (context.PushClip(pageRect))
                using (context.PushTransform(
                           Matrix.CreateScale(scale, scale)
                           * Matrix.CreateTranslation(pageRect.X, pageRect.Y)))
                {
                    source.RenderPage(context, index);
                }

                // Highlight overlays (search results)
                foreach (var highlight in Highlights)
                {
                    if (highlight.PageIndex != index) continue;
                    var brush = highlight.IsCurrent ? CurrentHighlightBrush : HighlightBrush;
                    if (brush is null) continue;
                    var area = highlight.Bounds;
                    context.FillRectangle(brush, new Rect(
                        pageRect.X + area.X * scale,
                        pageRect.Y + area.Y * scale,
                        area.Width * scale,
                        area.Height * scale));
                }
            }
        }

        protected override void OnPointerWheelChanged(PointerWheelEventArgs e)
        {
            if (e.KeyModifiers.HasFlag(KeyModifiers.Control) && e.Delta.Y != 0)
            {
                // Each wheel event is one 10% step, whatever the size of the delta. Dividing by
                // 1.1 means one step in followed by one step out returns to the same zoom.
                var factor = e.Delta.Y > 0 ? 1.1 : 1 / 1.1;
                ZoomAt(_layout.Zoom * factor, e.GetPosition(this));
                e.Handled = true;
            }
            else
            {
                // Without Ctrl, wheel input goes to the base handler, so normal scrolling still
                // works.
                base.OnPointerWheelChanged(e);
            }
        }

        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            base.OnPointerPressed(e);
            Focus();

            var point = e.GetCurrentPoint(this);
            // Middle-button pan works regardless of the hand tool toggle.
            if ((IsHandToolEnabled && point.Properties.IsLeftButtonPressed) || point.Properties.IsMiddleButtonPressed)
            {
                _panning = true;
                _panStart = e.GetPosition(this);
                _panOffset = _offset;
                Cursor = new Cursor(StandardCursorType.SizeAll);
                // Capturing the pointer keeps move and release events arriving when the drag
                // leaves the control.
                e.Pointer.Capture(this);
                e.Handled = true;
                return;
            }

            var position = e.GetPosition(this);
            var hit = _layout.HitTest(position, _offset);
            // A hit is reported only when the index is also within the source's page count.
            if (hit is { } h && Source is { } source && h.PageIndex < source.PageCount)
            {
                PagePointerPressed?.Invoke(this, new PageHitEventArgs(h.PageIndex, h.Point, e));
            }
        }

        protected override void OnPointerMoved(PointerEventArgs e)
        {
            base.OnPointerMoved(e);

            if (_panning)
            {
                var position = e.GetPosition(this);
                // The drag distance is subtracted. Dragging down 30 pixels lowers the offset by
                // 30, so the content follows the pointer.
                var delta = position - _panStart;
                Offset = _panOffset - delta;
                e.Handled = true;
                return;
            }

            ShowToolTip(e.GetPosition(this));
        }

        protected override void OnPointerReleased(PointerReleasedEventArgs e)
        {
            base.OnPointerReleased(e);
            if (_panning)
            {
                _panning = false;
                // Restores the cursor that matches the hand-tool state.
                Cursor = IsHandToolEnabled ? new Cursor(StandardCursorType.Hand) : Cursor.Default;
                e.Pointer.Capture(null);
            }
        }
        #endregion

        #region Helpers

        private void ShowToolTip(Point position)
        {
            string? text = null;
            var hit = _layout.HitTest(position, _offset);
            if (hit is { } h && Source is { } source && h.PageIndex < source.PageCount)
            {
                text = source.GetToolTip(h.PageIndex, h.Point);
            }

            // The tooltip is updated only when the text changes, using an ordinal comparison. Null
            // means no tip. The open tip is closed so the new text shows on the next hover.
            if (string.Equals(text, _toolTip, System.StringComparison.Ordinal)) return;
            _toolTip = text;
            ToolTip.SetTip(this, text);
            ToolTip.SetIsOpen(this, false);
        }

        private void Reload(IPageSource? source)
        {
            // Page sizes are read once here. The engine keeps them until the next Reload.
            _layout.SetPages(source is null
                ? System.Array.Empty<ReportSize>()
                : Enumerable.Range(0, source.PageCount).Select(source.GetPageSize));
            ApplyZoomMode();
            _offset = _layout.ClampOffset(_offset);
            // The current page is clamped to the new page count. With a null source the range is 0
            // to 0, and with 5 pages an index of 7 becomes 4.
            SetCurrentPage(System.Math.Clamp(CurrentPageIndex, 0, System.Math.Max(0, (source?.PageCount ?? 1) - 1)));
            RaiseScrollInvalidated(System.EventArgs.Empty);
            InvalidateVisual();
        }

        private void ApplyZoomMode()
        {
            var mode = ZoomMode;
            // Fit modes compute zoom from the engine's viewport and page sizes. Custom keeps the
            // engine's current zoom.
            double zoom = mode switch
            {
                ZoomMode.FitWidth => _layout.ComputeFitWidthZoom(),
                ZoomMode.WholePage => _layout.ComputeWholePageZoom(),
                _ => _layout.Zoom
            };

            if (System.Math.Abs(zoom - _layout.Zoom) > 1e-9)
            {
                _layout.Zoom = zoom;
                // SetCurrentValue keeps any binding on Zoom. OnPropertyChanged sees that the
                // engine already has this zoom and does nothing more.
                SetCurrentValue(ZoomProperty, zoom);
                ViewChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        private void UpdateCurrentPageFromOffset()
        {
            // In single-page mode the current page is set only by explicit calls, never derived
            // from the offset.
            if (ViewMode == ViewMode.SinglePage) return;
            SetCurrentPage(_layout.GetCurrentPage(_offset));
        }

        private void SetCurrentPage(int index)
        {
            // Does nothing when the page is unchanged. The finally block clears the guard flag
            // even if a property-changed handler throws.
            if (CurrentPageIndex == index) return;
            _updatingCurrentPage = true;
            try
            {
                SetCurrentValue(CurrentPageIndexProperty, index);
            }
            finally
            {
                _updatingCurrentPage = false;
            }
        }
        #endregion
    }
}
