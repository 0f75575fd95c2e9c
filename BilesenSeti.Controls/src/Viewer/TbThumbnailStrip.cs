/*
 * Turns an IPageSource into one ThumbnailItem per page, carrying that page's width-to-height
 * ratio, and shows them in an inner ListBox whose views draw each page through TbPagePreview
 * scaled to fit. Setting Source or calling Refresh rebuilds the list. Selection flows both ways: a
 * user click raises PageChosen, while SelectedPageIndex and ChoosePage set the list's selection
 * under the _syncing flag, which keeps the SelectionChanged handler silent.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Media;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BilesenSeti.Controls.Viewer
{
    public sealed class ThumbnailItem
    {
        /// <summary>
        /// Label is one-based, so index 0 shows "1". A zero or negative aspect becomes 1.0, so the
        /// page is drawn as a square.
        /// </summary>
        internal ThumbnailItem(int index, double aspect)
        {
            Index = index;
            Label = (index + 1).ToString(CultureInfo.CurrentCulture);
            Aspect = aspect <= 0 ? 1.0 : aspect;
        }
        public int Index { get; }
        public string Label { get; }
        public double Aspect { get; }
    }

    public sealed class TbThumbnailStrip : UserControl
    {
        public static readonly StyledProperty<IPageSource?> SourceProperty =
            AvaloniaProperty.Register<TbThumbnailStrip, IPageSource?>(nameof(Source));

        public static readonly StyledProperty<int> SelectedPageIndexProperty =
            AvaloniaProperty.Register<TbThumbnailStrip, int>(nameof(SelectedPageIndex));

        private readonly ListBox _list;
        /// <summary>
        /// True only while SyncSelection writes the list's SelectedIndex. The SelectionChanged
        /// handler reads it to tell a selection set by code from a user click.
        /// </summary>
        private bool _syncing;
        /// <summary>
        /// Replaced as a whole on every rebuild and never edited in place, so Items returns a new
        /// list after each rebuild.
        /// </summary>
        private List<ThumbnailItem> _items = new List<ThumbnailItem>();

        public TbThumbnailStrip()
        {
            _list = new ListBox
            {
                Classes = { "flat" },
                Background = null,
                BorderThickness = new Thickness(0),
                ItemTemplate = new FuncDataTemplate<ThumbnailItem>((item, _) => item is null ? null : CreateItemView(item), supportsRecycling: false),
            };
            _list.SelectionChanged += (_, _) =>
            {
                if (!_syncing && _list.SelectedItem is ThumbnailItem item)
                {
                    PageChosen?.Invoke(this, item.Index);
                }
            };
            Content = _list;
        }

        public event EventHandler<int>? PageChosen;

        public IPageSource? Source
        {
            get => GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public int SelectedPageIndex
        {
            get => GetValue(SelectedPageIndexProperty);
            set => SetValue(SelectedPageIndexProperty, value);
        }

        public IReadOnlyList<ThumbnailItem> Items => _items;
        public ListBox List => _list;

        /// <summary>
        /// Out-of-range indexes are ignored. Otherwise the list is selected silently and PageChosen
        /// is raised once here, while SelectedPageIndex itself is left unchanged.
        /// </summary>
        public void ChoosePage(int index)
        {
            if (index < 0 || index >= _items.Count)
            {
                return;
            }
            SyncSelection(index);
            PageChosen?.Invoke(this, index);
        }

        /// <summary>
        /// Needed when the same source object changes its pages, because setting Source to the same
        /// reference raises no property change.
        /// </summary>
        public void Refresh()
        {
            Rebuild(Source);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == SourceProperty)
            {
                Rebuild(change.GetNewValue<IPageSource?>());
            }
            else if (change.Property == SelectedPageIndexProperty)
            {
                // Mirrors an outside index into the list without raising PageChosen.
                SyncSelection(change.GetNewValue<int>());
            }
        }

        private void Rebuild(IPageSource? source)
        {
            var items = new List<ThumbnailItem>();
            if (source != null)
            {
                for (var i = 0; i < source.PageCount; i++)
                {
                    var size = source.GetPageSize(i);
                    // Aspect is width over height, so a 612 by 792 page gives about 0.773. A zero
                    // or negative height falls back to 1.0.
                    items.Add(new ThumbnailItem(i, size.Height <= 0 ? 1.0 : size.Width / size.Height));
                }
            }
            _items = items;
            _list.ItemsSource = _items;
            // Reapplies the current index to the new list. An index past the new page count is
            // skipped by SyncSelection.
            SyncSelection(SelectedPageIndex);
        }

        private void SyncSelection(int index)
        {
            if (index < 0 || index >= _items.Count)
            {
                return;
            }
            // The finally block clears the flag even if setting the index throws, so later user
            // clicks still raise PageChosen.
            _syncing = true;
            try
            {
                _list.SelectedIndex = index;
            }
            finally
            {
                _syncing = false;
            }
        }

        private StackPanel CreateItemView(ThumbnailItem item)
        {
            const double thumbWidth = 108;
            // Width is fixed at 108, and height follows the aspect, clamped between 24 and 220.
            // Aspect 0.773 gives about 139.7, aspect 0.3 would give 360 and is cut to 220, and
            // aspect 10 gives 10.8 and is raised to 24.
            var thumbHeight = Math.Clamp(thumbWidth / item.Aspect, 24, 220);
            // The border brush is bound as a dynamic resource, so it follows theme resource
            // changes.
            var border = new Border
            {
                Width = thumbWidth,
                Height = thumbHeight,
                Background = Brushes.White,
                BorderThickness = new Thickness(1),
                [!Border.BorderBrushProperty] = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Brush.Border"),
                Child = new TbPagePreview
                {
                    Source = Source,
                    PageIndex = item.Index,
                },
            };
            return new StackPanel
            {
                Spacing = 2,
                Margin = new Thickness(4, 4),
                HorizontalAlignment = HorizontalAlignment.Center,
                Children =
                {
                    border,
                    new TextBlock { Text = item.Label, Classes = { "caption" }, HorizontalAlignment = HorizontalAlignment.Center },
                },
            };
        }
    }

    public sealed class TbPagePreview : Control
    {
        public static readonly StyledProperty<IPageSource?> SourceProperty =
            AvaloniaProperty.Register<TbPagePreview, IPageSource?>(nameof(Source));

        public static readonly StyledProperty<int> PageIndexProperty =
            AvaloniaProperty.Register<TbPagePreview, int>(nameof(PageIndex));

        static TbPagePreview()
        {
            AffectsRender<TbPagePreview>(SourceProperty, PageIndexProperty);
        }

        public IPageSource? Source { get => GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public int PageIndex { get => GetValue(PageIndexProperty); set => SetValue(PageIndexProperty, value); }

        public override void Render(DrawingContext context)
        {
            var source = Source;
            if (source is null || PageIndex < 0 || PageIndex >= source.PageCount)
            {
                return;
            }

            var size = source.GetPageSize(PageIndex);
            if (size.IsEmpty || Bounds.Width <= 0 || Bounds.Height <= 0)
            {
                return;
            }

            // Fits the page uniformly and centres it. For 100 by 200 bounds and a 612 by 792 page,
            // scale is min(0.163, 0.253) = 0.163, the page is drawn 100 by about 129.4, and
            // offsetY is about 35.3.
            var scale = Math.Min(Bounds.Width / size.Width, Bounds.Height / size.Height);
            var offsetX = (Bounds.Width - size.Width * scale) / 2.0;
            var offsetY = (Bounds.Height - size.Height * scale) / 2.0;

            // The clip keeps page drawing inside the control's own area. The transform scales page
            // coordinates first and then shifts them by the offsets.
            using (context.PushClip(new Rect(Bounds.Size)))
            using (context.PushTransform(Matrix.CreateScale(scale, scale) * Matrix.CreateTranslation(offsetX, offsetY)))
            {
                source.RenderPage(context, PageIndex);
            }
        }
    }
}
