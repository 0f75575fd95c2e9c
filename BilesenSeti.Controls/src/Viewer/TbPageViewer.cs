/*
 * Hosts a report viewer built from templated parts: a command toolbar, a page host, a search box,
 * a document-map tree, a thumbnail strip, a busy overlay and a message bar. Toolbar buttons,
 * keyboard gestures and template buttons all run commands kept in one registry. Those commands set
 * styled properties, and OnPropertyChanged turns property changes into page-host calls, side-panel
 * layout and command state. Search results are kept as a hit list with a current index, and every
 * change to either is pushed to the page host as highlights. Assigning Source, or calling
 * RefreshSource, resets the page count, outline and search state, then raises DocumentChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Primitives;
using Avalonia.Threading;
using TextAlignment = Avalonia.Media.TextAlignment;
using VerticalAlignment = Avalonia.Layout.VerticalAlignment;

namespace BilesenSeti.Controls.Viewer;

/// <summary>
/// The report-viewer face (toolbar, page host, panels, notices); the pages themselves are
/// shown by <see cref="TbPageHost"/>.
/// </summary>
[TemplatePart(PartToolBar, typeof(TbCommandToolBar))]
[TemplatePart(PartPageHost, typeof(TbPageHost))]
[TemplatePart(PartSearchBox, typeof(TbSearchBox))]
[TemplatePart(PartDocumentMap, typeof(TreeView))]
[TemplatePart(PartThumbnails, typeof(TbThumbnailStrip))]
[TemplatePart(PartBusy, typeof(TbBusyOverlay))]
[TemplatePart(PartMessage, typeof(TbMessageBar))]
public sealed class TbPageViewer : TemplatedControl
{
    /// <summary>
    /// Names the template parts looked up in OnApplyTemplate; any part the template omits is
    /// skipped, and its features stay inactive.
    /// </summary>
    private const string PartToolBar = "PART_ToolBar";
    private const string PartPageHost = "PART_PageHost";
    private const string PartSearchBox = "PART_SearchBox";
    private const string PartDocumentMap = "PART_DocumentMap";
    private const string PartThumbnails = "PART_Thumbnails";
    private const string PartBusy = "PART_Busy";
    private const string PartMessage = "PART_Message";
    private const string PartLayout = "PART_Layout";
    private const string PartSideRows = "PART_SideRows";
    private const string PartParametersPanel = "PART_ParametersPanel";

    /// <summary>Width a closed side strip returns to when reopened from zero width.</summary>
    public const double DefaultSidePanelWidth = 272d;

    /// <summary>
    /// The parameters panel's cap while it shares the strip with the document map or thumbnails.
    /// </summary>
    public const double SharedParametersPanelHeight = 460d;

    /// <summary>
    /// Setting this runs OnSourceChanged through OnPropertyChanged. Assigning the same instance
    /// again raises no change, so mutations made in place need RefreshSource.
    /// </summary>
    public static readonly StyledProperty<IPageSource?> SourceProperty =
        AvaloniaProperty.Register<TbPageViewer, IPageSource?>(nameof(Source));

    public static readonly StyledProperty<double> ZoomProperty =
        AvaloniaProperty.Register<TbPageViewer, double>(nameof(Zoom), 1d, defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Defaults to FitWidth. OnPropertyChanged switches it to Custom whenever Zoom is set to a
    /// value that differs from the page host's own zoom.
    /// </summary>
    public static readonly StyledProperty<ZoomMode> ZoomModeProperty =
        AvaloniaProperty.Register<TbPageViewer, ZoomMode>(nameof(ZoomMode), BilesenSeti.Controls.Viewer.ZoomMode.FitWidth, defaultBindingMode: BindingMode.TwoWay);

    public static readonly StyledProperty<ViewMode> ViewModeProperty =
        AvaloniaProperty.Register<TbPageViewer, ViewMode>(nameof(ViewMode), BilesenSeti.Controls.Viewer.ViewMode.Continuous, defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Zero-based index. Changing it refreshes PageNumberText and re-evaluates the navigation
    /// commands' CanExecute.
    /// </summary>
    public static readonly StyledProperty<int> CurrentPageIndexProperty =
        AvaloniaProperty.Register<TbPageViewer, int>(nameof(CurrentPageIndex), defaultBindingMode: BindingMode.TwoWay);

    public static readonly StyledProperty<bool> IsHandToolEnabledProperty =
        AvaloniaProperty.Register<TbPageViewer, bool>(nameof(IsHandToolEnabled));

    public static readonly StyledProperty<bool> IsParametersPanelOpenProperty =
        AvaloniaProperty.Register<TbPageViewer, bool>(nameof(IsParametersPanelOpen));

    public static readonly StyledProperty<bool> IsDocumentMapOpenProperty =
        AvaloniaProperty.Register<TbPageViewer, bool>(nameof(IsDocumentMapOpen));

    public static readonly StyledProperty<bool> IsThumbnailsPanelOpenProperty =
        AvaloniaProperty.Register<TbPageViewer, bool>(nameof(IsThumbnailsPanelOpen));

    public static readonly StyledProperty<bool> MatchCaseProperty =
        AvaloniaProperty.Register<TbPageViewer, bool>(nameof(MatchCase));

    public static readonly StyledProperty<bool> WholeWordProperty =
        AvaloniaProperty.Register<TbPageViewer, bool>(nameof(WholeWord));

    public static readonly StyledProperty<bool> HighlightAllProperty =
        AvaloniaProperty.Register<TbPageViewer, bool>(nameof(HighlightAll), defaultValue: true);

    public static readonly StyledProperty<bool> IsSearchOpenProperty =
        AvaloniaProperty.Register<TbPageViewer, bool>(nameof(IsSearchOpen));

    public static readonly StyledProperty<bool> ShowToolBarProperty =
        AvaloniaProperty.Register<TbPageViewer, bool>(nameof(ShowToolBar), defaultValue: true);

    /// <summary>Replaces the default toolbar.</summary>
    public static readonly StyledProperty<IReadOnlyList<ToolBarItemModel>?> ToolBarModelProperty =
        AvaloniaProperty.Register<TbPageViewer, IReadOnlyList<ToolBarItemModel>?>(nameof(ToolBarModel));

    /// <summary>The consuming application's parameters form, shown while the panel is open.</summary>
    public static readonly StyledProperty<object?> ParametersContentProperty =
        AvaloniaProperty.Register<TbPageViewer, object?>(nameof(ParametersContent));

    /// <summary>
    /// The direct properties below are read-only mirrors of private fields. Their setters raise
    /// changes through SetAndRaise, so bindings see updates without the styled-property store.
    /// </summary>
    public static readonly DirectProperty<TbPageViewer, int> PageCountProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, int>(nameof(PageCount), o => o.PageCount);

    public static readonly DirectProperty<TbPageViewer, string> PageCountTextProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, string>(nameof(PageCountText), o => o.PageCountText);

    /// <summary>
    /// The only two-way direct property. Writing a page number through a binding navigates, and the
    /// label then re-reads the page actually reached.
    /// </summary>
    public static readonly DirectProperty<TbPageViewer, string> PageNumberTextProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, string>(nameof(PageNumberText), o => o.PageNumberText, (o, v) => o.PageNumberText = v, defaultBindingMode: BindingMode.TwoWay);

    public static readonly DirectProperty<TbPageViewer, bool> HasDocumentProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, bool>(nameof(HasDocument), o => o.HasDocument);

    public static readonly DirectProperty<TbPageViewer, bool> IsBusyProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, bool>(nameof(IsBusy), o => o.IsBusy);

    public static readonly DirectProperty<TbPageViewer, string?> BusyMessageProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, string?>(nameof(BusyMessage), o => o.BusyMessage);

    public static readonly DirectProperty<TbPageViewer, double?> BusyProgressProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, double?>(nameof(BusyProgress), o => o.BusyProgress);

    public static readonly DirectProperty<TbPageViewer, string?> SearchStatusProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, string?>(nameof(SearchStatus), o => o.SearchStatus);

    public static readonly DirectProperty<TbPageViewer, bool> HasParametersProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, bool>(nameof(HasParameters), o => o.HasParameters);

    public static readonly DirectProperty<TbPageViewer, IReadOnlyList<PageOutlineNode>> DocumentMapProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, IReadOnlyList<PageOutlineNode>>(nameof(DocumentMap), o => o.DocumentMap);

    public static readonly DirectProperty<TbPageViewer, bool> HasDocumentMapProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, bool>(nameof(HasDocumentMap), o => o.HasDocumentMap);

    public static readonly DirectProperty<TbPageViewer, bool> IsSidePanelOpenProperty =
        AvaloniaProperty.RegisterDirect<TbPageViewer, bool>(nameof(IsSidePanelOpen), o => o.IsSidePanelOpen);

    /// <summary>Discrete zoom steps used by the slider.</summary>
    private static readonly double[] ZoomSteps = { 0.25, 0.5, 0.75, 1d, 1.25, 1.5, 2d, 3d, 4d };

    /// <summary>
    /// The commands are kept in fields so SyncToggleCommands and CreateDefaultToolBarModel can
    /// reach them. The zoom-in and zoom-out commands only live in the registry.
    /// </summary>
    private readonly TbCommand _openDocument;
    private readonly TbCommand _saveDocument;
    private readonly TbCommand _print;
    private readonly TbCommand _quickPrint;
    private readonly TbCommand _export;
    private readonly TbCommand _parameters;
    private readonly TbCommand _refresh;
    private readonly TbCommand _search;
    private readonly TbCommand _findNext;
    private readonly TbCommand _findPrevious;
    private readonly TbCommand _thumbnails;
    private readonly TbCommand _documentMap;
    private readonly TbCommand _firstPage;
    private readonly TbCommand _previousPage;
    private readonly TbCommand _nextPage;
    private readonly TbCommand _lastPage;
    private readonly TbCommand _fitWidth;
    private readonly TbCommand _wholePage;
    private readonly TbCommand _continuous;
    private readonly TbCommand _singlePage;
    private readonly TbCommand _twoPages;
    private readonly TbCommand _handTool;
    /// <summary>
    /// Times how long an outline entry's flash stays visible before the highlights are rebuilt from
    /// the search hits.
    /// </summary>
    private readonly DispatcherTimer _flashTimer;

    private TbCommandToolBar? _toolBar;
    private TbPageHost? _pageHost;
    private TbSearchBox? _searchBox;
    private TreeView? _documentMapTree;
    private TbThumbnailStrip? _thumbnailStrip;
    private Grid? _layout;
    private Grid? _sideRows;
    private Control? _parametersPanel;
    private TbBusyOverlay? _busy;
    private TbMessageBar? _message;

    /// <summary>The message bar's optional link; cleared whenever the bar is dismissed.</summary>
    private Action? _messageLinkAction;

    private int _pageCount;
    private bool _hasDocument;
    private bool _isBusy;
    private string? _busyMessage;
    private double? _busyProgress;
    private string? _searchStatus;
    /// <summary>
    /// Blocks re-entry while SyncToggleCommands writes the IsChecked flags, in case a flag change
    /// leads back into that method.
    /// </summary>
    private bool _syncingCommands;

    /// <summary>The strip's remembered width, restored when a side panel reopens it.</summary>
    private double _sidePanelWidth = DefaultSidePanelWidth;

    /// <summary>
    /// Never null. An empty list means the source has no outline, and HasDocumentMap is derived
    /// from its count.
    /// </summary>
    private IReadOnlyList<PageOutlineNode> _documentMapNodes = Array.Empty<PageOutlineNode>();
    /// <summary>
    /// Non-null only after a non-blank query has run. FindNext, the MatchCase and WholeWord
    /// changes, and a source change use it to search again.
    /// </summary>
    private string? _lastQuery;
    private IReadOnlyList<PageSearchHit> _hits = Array.Empty<PageSearchHit>();
    /// <summary>
    /// Position of the current hit in _hits; -1 means no current hit. It stays within 0 to
    /// _hits.Count - 1 whenever hits exist.
    /// </summary>
    private int _hitIndex = -1;

    static TbPageViewer()
    {
        // Focus lets the control itself receive key presses, so OnKeyDown can match command
        // gestures.
        FocusableProperty.OverrideDefaultValue<TbPageViewer>(true);
    }

    public TbPageViewer()
    {
        // Every command is added to the registry in this order. OnKeyDown scans the registry in
        // the same order, so the first command whose gesture matches and can run wins.
        Commands = new TbCommandRegistry();

        // Opening only requires the viewer not to be busy, because it must also work when no
        // document is loaded.
        _openDocument = Commands.Add(new TbCommand(
            "viewer.openDocument", "Viewer.OpenDocument",
            _ => OpenRequested?.Invoke(this, EventArgs.Empty), _ => !IsBusy)
        { IconKey = "open", Gesture = new KeyGesture(Key.O, KeyModifiers.Control) });

        _saveDocument = Commands.Add(new TbCommand(
            "viewer.saveDocument", "Viewer.SaveDocument",
            _ => SaveRequested?.Invoke(this, EventArgs.Empty), _ => HasDocument && !IsBusy)
        { IconKey = "save", Gesture = new KeyGesture(Key.S, KeyModifiers.Control) });

        _print = Commands.Add(new TbCommand(
            "viewer.print", "Viewer.Print",
            _ => PrintRequested?.Invoke(this, EventArgs.Empty), _ => HasDocument && !IsBusy)
        { IconKey = "print", Gesture = new KeyGesture(Key.P, KeyModifiers.Control) });

        _quickPrint = Commands.Add(new TbCommand(
            "viewer.quickPrint", "Viewer.QuickPrint",
            _ => QuickPrintRequested?.Invoke(this, EventArgs.Empty), _ => HasDocument && !IsBusy)
        { IconKey = "print-quick", Gesture = new KeyGesture(Key.P, KeyModifiers.Control | KeyModifiers.Shift) });

        // Export depends only on HasDocument. The handlers the host adds to ExportCommands appear
        // as the dropdown's items.
        _export = Commands.Add(new TbCommand(
            "viewer.export", "Viewer.Export",
            _ => { }, _ => HasDocument)
        { IconKey = "export" });

        // Toggle commands read their own IsChecked inside the action. The toolbar or OnKeyDown
        // flips IsChecked first, so the property receives the new state.
        _parameters = Commands.Add(new TbCommand(
            "viewer.parameters", "Viewer.Parameters",
            _ => IsParametersPanelOpen = _parameters.IsChecked)
        { IconKey = "parameters", IsToggle = true });

        _refresh = Commands.Add(new TbCommand(
            "viewer.refresh", "Viewer.Refresh",
            _ => RefreshRequested?.Invoke(this, EventArgs.Empty), _ => !IsBusy)
        { IconKey = "refresh", Gesture = new KeyGesture(Key.F5) });

        _search = Commands.Add(new TbCommand(
            "viewer.search", "Viewer.Search",
            _ => IsSearchOpen = _search.IsChecked, _ => HasDocument)
        { IconKey = "search", IsToggle = true, Gesture = new KeyGesture(Key.F, KeyModifiers.Control) });

        _findNext = Commands.Add(new TbCommand(
            "viewer.findNext", "Viewer.FindNext", _ => FindNext(), _ => _hits.Count > 0)
        { IconKey = "chevron-down", Gesture = new KeyGesture(Key.F3) });

        _findPrevious = Commands.Add(new TbCommand(
            "viewer.findPrevious", "Viewer.FindPrevious", _ => FindPrevious(), _ => _hits.Count > 0)
        { IconKey = "chevron-up", Gesture = new KeyGesture(Key.F3, KeyModifiers.Shift) });

        _thumbnails = Commands.Add(new TbCommand(
            "viewer.thumbnails", "Viewer.Thumbnails",
            _ => IsThumbnailsPanelOpen = _thumbnails.IsChecked)
        { IconKey = "thumbnails", IsToggle = true });

        _documentMap = Commands.Add(new TbCommand(
            "viewer.documentMap", "Viewer.DocumentMap",
            _ => IsDocumentMapOpen = _documentMap.IsChecked)
        { IconKey = "document-map", IsToggle = true });

        // The page commands depend on CurrentPageIndex and PageCount. Their CanExecute is
        // refreshed when the current page changes or the view changes. For example, with 5 pages
        // on index 4, Next and Last are disabled.
        _firstPage = Commands.Add(new TbCommand(
            "viewer.firstPage", "Viewer.FirstPage",
            _ => ScrollToPage(0), _ => HasDocument && CurrentPageIndex > 0)
        { IconKey = "page-first", Gesture = new KeyGesture(Key.Home, KeyModifiers.Control) });

        _previousPage = Commands.Add(new TbCommand(
            "viewer.previousPage", "Viewer.PreviousPage",
            _ => ScrollToPage(CurrentPageIndex - 1), _ => HasDocument && CurrentPageIndex > 0)
        { IconKey = "page-previous", Gesture = new KeyGesture(Key.PageUp) });

        _nextPage = Commands.Add(new TbCommand(
            "viewer.nextPage", "Viewer.NextPage",
            _ => ScrollToPage(CurrentPageIndex + 1), _ => HasDocument && CurrentPageIndex < PageCount - 1)
        { IconKey = "page-next", Gesture = new KeyGesture(Key.PageDown) });

        _lastPage = Commands.Add(new TbCommand(
            "viewer.lastPage", "Viewer.LastPage",
            _ => ScrollToPage(PageCount - 1), _ => HasDocument && CurrentPageIndex < PageCount - 1)
        { IconKey = "page-last", Gesture = new KeyGesture(Key.End, KeyModifiers.Control) });

        // The small tolerance keeps zoom-in disabled once the zoom is at 8, even if repeated
        // scaling leaves it a rounding error short of that.
        Commands.Add(new TbCommand(
            "viewer.zoomIn", "Viewer.ZoomIn", _ => ZoomBy(1.25), _ => Zoom < 8d - 1e-6)
        { IconKey = "zoom-in", Gesture = new KeyGesture(Key.OemPlus, KeyModifiers.Control) });

        Commands.Add(new TbCommand(
            "viewer.zoomOut", "Viewer.ZoomOut", _ => ZoomBy(1 / 1.25), _ => Zoom > 0.1 + 1e-6)
        { IconKey = "zoom-out", Gesture = new KeyGesture(Key.OemMinus, KeyModifiers.Control) });

        // Unchecking Fit Width falls back to Custom rather than another fit mode.
        // SyncToggleCommands then keeps only the checked flag that matches ZoomMode.
        _fitWidth = Commands.Add(new TbCommand(
            "viewer.fitWidth", "Viewer.FitWidth",
            _ => ZoomMode = _fitWidth.IsChecked ? BilesenSeti.Controls.Viewer.ZoomMode.FitWidth : BilesenSeti.Controls.Viewer.ZoomMode.Custom)
        { IconKey = "zoom-fit-width", IsToggle = true });

        _wholePage = Commands.Add(new TbCommand(
            "viewer.wholePage", "Viewer.WholePage",
            _ => ZoomMode = _wholePage.IsChecked ? BilesenSeti.Controls.Viewer.ZoomMode.WholePage : BilesenSeti.Controls.Viewer.ZoomMode.Custom)
        { IconKey = "zoom-fit-page", IsToggle = true });

        // The three view-mode commands act as radio buttons. Each action only sets ViewMode, and
        // SyncToggleCommands clears the other two flags.
        _continuous = Commands.Add(new TbCommand(
            "viewer.continuous", "Viewer.Continuous",
            _ => ViewMode = BilesenSeti.Controls.Viewer.ViewMode.Continuous)
        { IconKey = "view-continuous", IsToggle = true });

        _singlePage = Commands.Add(new TbCommand(
            "viewer.singlePage", "Viewer.SinglePage",
            _ => ViewMode = BilesenSeti.Controls.Viewer.ViewMode.SinglePage)
        { IconKey = "view-single", IsToggle = true });

        _twoPages = Commands.Add(new TbCommand(
            "viewer.twoPages", "Viewer.TwoPages",
            _ => ViewMode = BilesenSeti.Controls.Viewer.ViewMode.TwoPages)
        { IconKey = "view-two-pages", IsToggle = true });

        _handTool = Commands.Add(new TbCommand(
            "viewer.handTool", "Viewer.HandTool",
            _ => IsHandToolEnabled = _handTool.IsChecked)
        { IconKey = "hand", IsToggle = true });

        // Aligns the toggle flags with the property defaults (FitWidth, Continuous) before any
        // toolbar shows them.
        SyncToggleCommands();

        // Rebuilding keeps the default toolbar in sync with the export handlers.
        ExportCommands.CollectionChanged += (_, _) =>
        {
            if (_toolBar is not null && ToolBarModel is null)
            {
                _toolBar.Model = CreateDefaultToolBarModel();
            }
        };

        // One tick ends the flash. The timer stops itself, and UpdateHighlights replaces the flash
        // rectangle with the plain hit highlights.
        _flashTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1200) };
        _flashTimer.Tick += (_, _) =>
        {
            _flashTimer.Stop();
            UpdateHighlights();
        };
    }

    /// <summary>The commands the viewer exposes, for custom menus and toolbars.</summary>
    public TbCommandRegistry Commands { get; }

    /// <summary>
    /// Export handlers the consuming application adds; each becomes an item of the toolbar's
    /// dropdown.
    /// </summary>
    public ObservableCollection<TbCommand> ExportCommands { get; } = new();

    /// <summary>Raised after a new document model has been applied.</summary>
    public event EventHandler? DocumentChanged;

    /// <summary>Raised when the Open toolbar command runs; the host owns file dialogs.</summary>
    public event EventHandler? OpenRequested;

    /// <summary>Raised when the Save toolbar command runs; the host owns file dialogs.</summary>
    public event EventHandler? SaveRequested;

    /// <summary>Raised when the Print toolbar command runs; the host shows the print dialog.</summary>
    public event EventHandler? PrintRequested;

    /// <summary>Raised when the Quick Print toolbar command runs.</summary>
    public event EventHandler? QuickPrintRequested;

    /// <summary>Raised when the Refresh toolbar command runs.</summary>
    public event EventHandler? RefreshRequested;

    /// <summary>Raised when the consuming application's parameters form is submitted.</summary>
    public event EventHandler? ParametersSubmitted;

    /// <summary>Raised when the consuming application's parameters form is reset.</summary>
    public event EventHandler? ParametersReset;

    /// <summary>Raised when the busy overlay's cancel is requested.</summary>
    public event EventHandler? CancelRequested;

    /// <summary>A pointer press on a rendered page.</summary>
    public event EventHandler<PageHitEventArgs>? PagePointerPressed;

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

    public bool IsParametersPanelOpen
    {
        get => GetValue(IsParametersPanelOpenProperty);
        set => SetValue(IsParametersPanelOpenProperty, value);
    }

    public bool IsDocumentMapOpen
    {
        get => GetValue(IsDocumentMapOpenProperty);
        set => SetValue(IsDocumentMapOpenProperty, value);
    }

    public bool IsThumbnailsPanelOpen
    {
        get => GetValue(IsThumbnailsPanelOpenProperty);
        set => SetValue(IsThumbnailsPanelOpenProperty, value);
    }

    public bool MatchCase
    {
        get => GetValue(MatchCaseProperty);
        set => SetValue(MatchCaseProperty, value);
    }

    public bool WholeWord
    {
        get => GetValue(WholeWordProperty);
        set => SetValue(WholeWordProperty, value);
    }

    public bool HighlightAll
    {
        get => GetValue(HighlightAllProperty);
        set => SetValue(HighlightAllProperty, value);
    }

    public bool IsSearchOpen
    {
        get => GetValue(IsSearchOpenProperty);
        set => SetValue(IsSearchOpenProperty, value);
    }

    public bool ShowToolBar
    {
        get => GetValue(ShowToolBarProperty);
        set => SetValue(ShowToolBarProperty, value);
    }

    public IReadOnlyList<ToolBarItemModel>? ToolBarModel
    {
        get => GetValue(ToolBarModelProperty);
        set => SetValue(ToolBarModelProperty, value);
    }

    public object? ParametersContent
    {
        get => GetValue(ParametersContentProperty);
        set => SetValue(ParametersContentProperty, value);
    }

    public int PageCount
    {
        get => _pageCount;
        private set
        {
            // PageCountText is computed from PageCount and is not stored. The change is raised
            // with an empty old value, so bound labels pick up the new text.
            if (SetAndRaise(PageCountProperty, ref _pageCount, value))
            {
                RaisePropertyChanged(PageCountTextProperty, string.Empty, PageCountText);
            }
        }
    }

    public string PageCountText => Loc.Format("Viewer.PageOf", PageCount);

    /// <summary>One-based label of the current page; assigning a number navigates to it.</summary>
    public string PageNumberText
    {
        // Empty when no document is loaded. Otherwise the label is one-based, so index 0 shows
        // "1".
        get => HasDocument ? (CurrentPageIndex + 1).ToString(CultureInfo.CurrentCulture) : string.Empty;
        set
        {
            // Parsing uses the current culture. Out-of-range numbers are clamped by ScrollToPage:
            // with 10 pages, "0" goes to page 1 and "25" to page 10.
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out var page))
            {
                ScrollToPage(page - 1);
            }

            // Raised even when parsing fails. Text such as "abc" is therefore replaced by the
            // current page label instead of staying in the box.
            RaisePropertyChanged(PageNumberTextProperty, string.Empty, PageNumberText);
        }
    }

    public bool HasDocument
    {
        get => _hasDocument;
        private set => SetAndRaise(HasDocumentProperty, ref _hasDocument, value);
    }

    public bool IsBusy
    {
        get => _isBusy;
        private set
        {
            // Most commands check !IsBusy, so their enabled state is re-evaluated only when the
            // flag actually flips.
            if (SetAndRaise(IsBusyProperty, ref _isBusy, value))
            {
                Commands.InvalidateAll();
            }
        }
    }

    public string? BusyMessage
    {
        get => _busyMessage;
        private set => SetAndRaise(BusyMessageProperty, ref _busyMessage, value);
    }

    public double? BusyProgress
    {
        get => _busyProgress;
        private set => SetAndRaise(BusyProgressProperty, ref _busyProgress, value);
    }

    public string? SearchStatus
    {
        get => _searchStatus;
        private set => SetAndRaise(SearchStatusProperty, ref _searchStatus, value);
    }

    /// <summary>Whether the host supplied a parameters form at all.</summary>
    public bool HasParameters => ParametersContent is not null;

    public IReadOnlyList<PageOutlineNode> DocumentMap
    {
        get => _documentMapNodes;
        private set
        {
            if (SetAndRaise(DocumentMapProperty, ref _documentMapNodes, value))
            {
                // The old value is given as the negation of the new one. This reports the flag
                // correctly whenever the list changes between empty and non-empty.
                RaisePropertyChanged(HasDocumentMapProperty, !HasDocumentMap, HasDocumentMap);
            }
        }
    }

    public bool HasDocumentMap => _documentMapNodes.Count > 0;

    /// <summary>
    /// True when any of the three panels that share the side strip is open. LayoutSidePanel uses it
    /// to collapse or restore the strip's column.
    /// </summary>
    public bool IsSidePanelOpen => IsParametersPanelOpen || IsDocumentMapOpen || IsThumbnailsPanelOpen;

    public IReadOnlyList<PageSearchHit> SearchHits => _hits;

    /// <summary>Raw page host; null until the template applies it.</summary>
    public TbPageHost? TbPageHost => _pageHost;

    /// <summary>Raw thumbnail strip; null until the template applies it.</summary>
    public TbThumbnailStrip? Thumbnails => _thumbnailStrip;

    /// <summary>Re-measure after mutating the current <see cref="Source"/> in place.</summary>
    public void RefreshSource()
    {
        // The host and thumbnails are told to re-measure before the property-level state is
        // recomputed, because Source still holds the same reference.
        _pageHost?.InvalidatePages();
        _thumbnailStrip?.Refresh();
        OnSourceChanged(Source);
    }

    /// <summary>Scrolls to <paramref name="index"/>, clamped to the document's pages.</summary>
    public void ScrollToPage(int index)
    {
        // HasDocument guarantees PageCount is at least 1, so the clamp range below is never
        // inverted. Math.Clamp would throw if it were.
        if (!HasDocument)
        {
            return;
        }

        // Example: with 10 pages, index -1 becomes 0 and index 12 becomes 9. CurrentPageIndex is
        // set after scrolling, and that refreshes the label and the commands.
        index = Math.Clamp(index, 0, PageCount - 1);
        _pageHost?.ScrollToPage(index);
        CurrentPageIndex = index;
    }

    /// <summary>Shows an outline entry, flashing its target until the highlight clears.</summary>
    public void NavigateTo(PageOutlineNode node)
    {
        ArgumentNullException.ThrowIfNull(node);
        // Outline entries that point outside the document, or that arrive before the template
        // supplies a page host, are ignored.
        if (_pageHost is null || node.PageIndex < 0 || node.PageIndex >= PageCount)
        {
            return;
        }

        _pageHost.ScrollToArea(node.PageIndex, node.Bounds);
        // The flash is added on top of the existing highlights, so search results remain visible
        // while the entry is marked.
        Flash(node.PageIndex, node.Bounds);
    }

    /// <summary>Searches the document; an empty query clears the results.</summary>
    public void Search(string? query)
    {
        var source = Source;
        // A missing source or a blank query resets all search state. Clearing _lastQuery also
        // stops FindNext and the option toggles from repeating the search.
        if (source is null || string.IsNullOrWhiteSpace(query))
        {
            _hits = Array.Empty<PageSearchHit>();
            _hitIndex = -1;
            _lastQuery = null;
            SearchStatus = null;
            UpdateHighlights();
            Commands.InvalidateAll();
            return;
        }

        _lastQuery = query;
        // MatchCase and WholeWord are read at call time. Changing either later re-runs _lastQuery
        // through OnPropertyChanged.
        _hits = source.Search(query, MatchCase, WholeWord);
        _hitIndex = _hits.Count > 0 ? 0 : -1;

        // Start from the first hit at or after the current page.
        for (var i = 0; i < _hits.Count; i++)
        {
            if (_hits[i].PageIndex >= CurrentPageIndex)
            {
                _hitIndex = i;
                break;
            }
        }

        ShowCurrentHit();
    }

    /// <summary>Moves to the next result, searching again when there are no results yet.</summary>
    public void FindNext()
    {
        // With no hits, a remembered query is searched again, so F3 works after the results were
        // dropped by a source change.
        if (_hits.Count == 0)
        {
            if (_lastQuery is not null)
            {
                Search(_lastQuery);
            }

            return;
        }

        // Wraps to the first hit. With 3 hits, index 2 becomes (2 + 1) % 3 = 0.
        _hitIndex = (_hitIndex + 1) % _hits.Count;
        ShowCurrentHit();
    }

    public void FindPrevious()
    {
        if (_hits.Count == 0)
        {
            return;
        }

        // Adding the count before taking the modulo keeps the index non-negative. With 3 hits,
        // index 0 becomes (0 - 1 + 3) % 3 = 2.
        _hitIndex = (_hitIndex - 1 + _hits.Count) % _hits.Count;
        ShowCurrentHit();
    }

    public void ZoomBy(double factor)
    {
        // Once the template supplies a page host, zooming is delegated to it. The host's own logic
        // then sets the zoom and mode.
        if (_pageHost is not null)
        {
            _pageHost.ZoomBy(factor);
            return;
        }

        // Without a host, the zoom is scaled and clamped to the slider's range. For example, 7 ×
        // 1.25 = 8.75 becomes 8, and 0.11 ÷ 1.25 = 0.088 becomes 0.1.
        ZoomMode = BilesenSeti.Controls.Viewer.ZoomMode.Custom;
        Zoom = Math.Clamp(Zoom * factor, 0.1, 8d);
    }

    /// <summary>Shows (or, with a null message, clears) a notice above the viewer.</summary>
    /// <param name="linkText">An inline action label.</param>
    /// <param name="linkAction">Runs when the user activates the action.</param>
    public void ShowMessage(string? text, MessageSeverity severity,
        string? linkText = null, Action? linkAction = null)
    {
        // The action is stored even when the template has no message bar. A later link click
        // always runs the action passed to the most recent call.
        _messageLinkAction = linkAction;
        _message?.Show(text, severity, linkText);
    }

    /// <summary>Marks the document busy; pass null to clear. A null progress value is indeterminate.</summary>
    public void ShowBusy(string? message, double? progress = null)
    {
        // Clearing resets the message and progress as well, so a later ShowBusy starts without
        // stale values.
        if (message is null)
        {
            IsBusy = false;
            BusyMessage = null;
            BusyProgress = null;
            return;
        }

        BusyMessage = message;
        BusyProgress = progress;
        // IsBusy is set last, so the message and progress are already in place when its change
        // re-evaluates the commands.
        IsBusy = true;
    }

    /// <summary>The toolbar model equivalent to the default template's button set.</summary>
    public IReadOnlyList<ToolBarItemModel> CreateDefaultToolBarModel()
    {
        var items = new List<ToolBarItemModel>
        {
            new CommandToolBarItem(_openDocument),
            new CommandToolBarItem(_saveDocument),
            SeparatorToolBarItem.Instance,
            new CommandToolBarItem(_print),
            new CommandToolBarItem(_quickPrint)
        };

        // The Export dropdown appears only when the host has added handlers. It holds a copy of
        // ExportCommands, so later changes require the rebuild wired in the constructor.
        if (ExportCommands.Count > 0)
        {
            items.Add(new DropDownToolBarItem(_export, ExportCommands.ToArray(), showLabel: true));
        }

        // The page number box and zoom slider are passed as factory methods, CreatePageBox and
        // CreateZoomBox, rather than as built controls.
        items.AddRange(new ToolBarItemModel[]
        {
            SeparatorToolBarItem.Instance,
            new CommandToolBarItem(_parameters),
            new CommandToolBarItem(_refresh),
            new CommandToolBarItem(_search),
            new CommandToolBarItem(_thumbnails),
            new CommandToolBarItem(_documentMap),
            SeparatorToolBarItem.Instance,
            new CommandToolBarItem(_firstPage),
            new CommandToolBarItem(_previousPage),
            new CustomToolBarItem(CreatePageBox),
            new CommandToolBarItem(_nextPage),
            new CommandToolBarItem(_lastPage),
            SeparatorToolBarItem.Instance,
            new CustomToolBarItem(CreateZoomBox),
            new CommandToolBarItem(_fitWidth),
            new CommandToolBarItem(_wholePage),
            SeparatorToolBarItem.Instance,
            new CommandToolBarItem(_continuous),
            new CommandToolBarItem(_singlePage),
            new CommandToolBarItem(_twoPages),
            SeparatorToolBarItem.Instance,
            new CommandToolBarItem(_handTool)
        });

        return items;
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);

        // Handlers on the previous template's parts are detached before the parts are looked up
        // again. Otherwise a reapplied template would leave the old parts raising into this
        // viewer.
        if (_pageHost is not null)
        {
            _pageHost.PagePointerPressed -= OnPagePointerPressed;
            _pageHost.ViewChanged -= OnViewChanged;
        }

        if (_documentMapTree is not null)
        {
            _documentMapTree.SelectionChanged -= OnDocumentMapSelectionChanged;
        }

        if (_thumbnailStrip is not null)
        {
            _thumbnailStrip.PageChosen -= OnThumbnailChosen;
        }

        _toolBar = e.NameScope.Find<TbCommandToolBar>(PartToolBar);
        _pageHost = e.NameScope.Find<TbPageHost>(PartPageHost);
        _searchBox = e.NameScope.Find<TbSearchBox>(PartSearchBox);
        _documentMapTree = e.NameScope.Find<TreeView>(PartDocumentMap);
        _thumbnailStrip = e.NameScope.Find<TbThumbnailStrip>(PartThumbnails);
        _layout = e.NameScope.Find<Grid>(PartLayout);
        _sideRows = e.NameScope.Find<Grid>(PartSideRows);
        _parametersPanel = e.NameScope.Find<Control>(PartParametersPanel);
        _busy = e.NameScope.Find<TbBusyOverlay>(PartBusy);
        _message = e.NameScope.Find<TbMessageBar>(PartMessage);
        // The side strip is laid out right after lookup, so panels opened before the template
        // applied get their column and rows at once.
        LayoutSidePanel();

        if (_thumbnailStrip is not null)
        {
            _thumbnailStrip.PageChosen += OnThumbnailChosen;
        }

        if (_message is not null)
        {
            _message.LinkClicked += (_, _) => _messageLinkAction?.Invoke();
        }

        if (_toolBar is not null)
        {
            // A host-supplied model takes precedence; otherwise the default button set is built
            // from the current export handlers.
            _toolBar.Model = ToolBarModel ?? CreateDefaultToolBarModel();
        }

        if (_pageHost is not null)
        {
            _pageHost.PagePointerPressed += OnPagePointerPressed;
            _pageHost.ViewChanged += OnViewChanged;
            // Pushes any existing hits into the new host, because highlights set earlier had no
            // host to receive them.
            UpdateHighlights();
        }

        if (_searchBox is not null)
        {
            _searchBox.SearchRequested += (_, _) => Search(_searchBox.Text);
            _searchBox.KeyDown += OnSearchBoxKeyDown;
        }

        if (_documentMapTree is not null)
        {
            _documentMapTree.SelectionChanged += OnDocumentMapSelectionChanged;
        }

        if (_busy is not null)
        {
            _busy.CancelRequested += (_, _) => CancelRequested?.Invoke(this, EventArgs.Empty);
        }

        // These template buttons are optional. Wire attaches a click handler only when the named
        // button exists.
        Wire(e, "PART_FindNext", FindNext);
        Wire(e, "PART_FindPrevious", FindPrevious);
        Wire(e, "PART_CloseSearch", () => IsSearchOpen = false);
        Wire(e, "PART_CloseParameters", () => IsParametersPanelOpen = false);
        Wire(e, "PART_CloseDocumentMap", () => IsDocumentMapOpen = false);
        Wire(e, "PART_CloseThumbnails", () => IsThumbnailsPanelOpen = false);
        Wire(e, "PART_SubmitParameters", () => ParametersSubmitted?.Invoke(this, EventArgs.Empty));
        Wire(e, "PART_ResetParameters", () => ParametersReset?.Invoke(this, EventArgs.Empty));
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == SourceProperty)
        {
            // Returning early keeps one property change from also running the checks below.
            OnSourceChanged(change.GetNewValue<IPageSource?>());
            return;
        }

        if (change.Property == ParametersContentProperty)
        {
            // The old flag is derived from the previous content value, so HasParameters bindings
            // update when a form is added or removed.
            RaisePropertyChanged(HasParametersProperty, change.OldValue is not null, HasParameters);
            return;
        }

        if (change.Property == CurrentPageIndexProperty)
        {
            // The page label is computed from CurrentPageIndex, so it is raised here together with
            // a refresh of the navigation commands.
            RaisePropertyChanged(PageNumberTextProperty, string.Empty, PageNumberText);
            Commands.InvalidateAll();
            return;
        }

        if (change.Property == ZoomProperty)
        {
            // A zoom that differs from the host's switches the mode to custom.
            if (_pageHost is not null && Math.Abs(_pageHost.Zoom - change.GetNewValue<double>()) > 1e-9)
            {
                ZoomMode = BilesenSeti.Controls.Viewer.ZoomMode.Custom;
            }

            Commands.InvalidateAll();
            return;
        }

        if (change.Property == MatchCaseProperty || change.Property == WholeWordProperty)
        {
            // Only a search that has already run is repeated; with no query, toggling the options
            // does nothing visible.
            if (_lastQuery is not null)
            {
                Search(_lastQuery);
            }

            return;
        }

        if (change.Property == HighlightAllProperty)
        {
            UpdateHighlights();
            return;
        }

        if (change.Property == ZoomModeProperty || change.Property == ViewModeProperty
            || change.Property == IsHandToolEnabledProperty || change.Property == IsParametersPanelOpenProperty
            || change.Property == IsDocumentMapOpenProperty || change.Property == IsSearchOpenProperty
            || change.Property == IsThumbnailsPanelOpenProperty)
        {
            // Any of these properties can also be set from bindings or code, so the toolbar toggle
            // flags are re-read to match.
            SyncToggleCommands();

            if (change.Property == IsParametersPanelOpenProperty
                || change.Property == IsDocumentMapOpenProperty
                || change.Property == IsThumbnailsPanelOpenProperty)
            {
                // The old value is assumed to be the opposite of the new one. It is raised for
                // each of the three panel properties, and then the strip's column and rows are
                // applied again.
                RaisePropertyChanged(IsSidePanelOpenProperty, !IsSidePanelOpen, IsSidePanelOpen);
                LayoutSidePanel();
            }

            if (change.Property == IsSearchOpenProperty)
            {
                // Focus the query box on open; closing clears the search.
                if (change.GetNewValue<bool>())
                {
                    // Focus is posted at input priority instead of being set immediately, so it
                    // runs after the current change has been processed.
                    Dispatcher.UIThread.Post(() => _searchBox?.FocusInput(), DispatcherPriority.Input);
                }
                else
                {
                    // Closing the search clears the hits, highlights, status and remembered query
                    // through the blank-query branch of Search.
                    Search(null);
                }
            }

            return;
        }

        if (change.Property == ToolBarModelProperty && _toolBar is not null)
        {
            // A null model reverts to the default button set rather than leaving the toolbar
            // empty.
            _toolBar.Model = change.GetNewValue<IReadOnlyList<ToolBarItemModel>?>() ?? CreateDefaultToolBarModel();
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);

        // Keys already handled by a focused child, such as the search box's Enter and Escape, are
        // not matched against gestures again.
        if (e.Handled)
        {
            return;
        }

        foreach (var command in Commands)
        {
            var gesture = command.Gesture;
            // A gesture fires only when its command can run. For example, Ctrl+S does nothing
            // without a document.
            if (gesture is not null && gesture.Matches(e) && command.CanExecute(null))
            {
                if (command.IsToggle)
                {
                    // Flipping the flag before Execute reproduces a toolbar click, because toggle
                    // actions read IsChecked to decide the new state.
                    command.IsChecked = !command.IsChecked;
                }

                command.Execute(null);
                e.Handled = true;
                return;
            }
        }

        // Escape closes the inline search, like pressing Escape in the query box.
        if (e.Key == Key.Escape && IsSearchOpen)
        {
            IsSearchOpen = false;
            e.Handled = true;
        }
        else if (e.Key == Key.D0 && e.KeyModifiers == KeyModifiers.Control)
        {
            ZoomMode = BilesenSeti.Controls.Viewer.ZoomMode.Custom;
            Zoom = 1d;
            e.Handled = true;
        }
    }

    protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
    {
        base.OnDetachedFromVisualTree(e);
        // Stops a pending flash so its tick cannot rebuild highlights after the control leaves the
        // tree.
        _flashTimer.Stop();
    }

    private static void Wire(TemplateAppliedEventArgs e, string name, Action action)
    {
        // Only Button parts are wired. A missing part, or a part of another type, is silently
        // skipped.
        if (e.NameScope.Find<Button>(name) is { } button)
        {
            button.Click += (_, _) => action();
        }
    }

    /// <summary>Applies the outer splitter column and the side strip's stacked rows.</summary>
    private void LayoutSidePanel()
    {
        // Column 0 of the outer grid holds the side strip. Its absolute width is remembered when
        // the strip closes and reused when it reopens.
        if (_layout is { ColumnDefinitions.Count: > 0 })
        {
            var column = _layout.ColumnDefinitions[0];
            if (IsSidePanelOpen)
            {
                // An open strip keeps its current width, for example one the user dragged. Only a
                // zero or non-absolute width is replaced with the remembered one.
                if (!column.Width.IsAbsolute || column.Width.Value <= 0d)
                {
                    column.Width = new GridLength(_sidePanelWidth);
                }
            }
            else
            {
                // Example: the user drags the strip to 300 and then closes every panel. The width
                // becomes 0 and 300 is stored, so reopening any panel restores 300.
                if (column.Width.IsAbsolute && column.Width.Value > 0d)
                {
                    _sidePanelWidth = column.Width.Value;
                }

                column.Width = new GridLength(0);
            }
        }

        // The row logic expects three rows: parameters in row 0, thumbnails in row 1 and the
        // document map in row 2.
        if (_sideRows is not { RowDefinitions.Count: >= 3 })
        {
            return;
        }

        var hasParameters = IsParametersPanelOpen;
        var hasThumbnails = IsThumbnailsPanelOpen;
        var hasMap = IsDocumentMapOpen;
        // Example: with parameters and the map open, row 0 is Auto and capped at 460, row 1 is 0
        // and row 2 takes the remaining space. With parameters alone, row 0 is Star with no cap.
        var shared = hasParameters && (hasThumbnails || hasMap);

        _sideRows.RowDefinitions[0].Height = !hasParameters
            ? new GridLength(0)
            : shared ? GridLength.Auto : GridLength.Star;
        _sideRows.RowDefinitions[1].Height = hasThumbnails ? GridLength.Star : new GridLength(0);
        _sideRows.RowDefinitions[2].Height = hasMap ? GridLength.Star : new GridLength(0);

        if (_parametersPanel is not null)
        {
            // The cap applies only while the strip is shared, so an Auto-sized form cannot push
            // the other panel out of view.
            _parametersPanel.MaxHeight = shared ? SharedParametersPanelHeight : double.PositiveInfinity;
        }
    }

    private TbZoomSlider CreateZoomBox()
    {
        // The minimum and maximum match the 0.1 to 8 clamp used by ZoomBy and by the zoom
        // commands' CanExecute.
        var slider = new TbZoomSlider
        {
            Minimum = 0.1,
            Maximum = 8d,
            Presets = ZoomSteps,
            VerticalAlignment = VerticalAlignment.Center
        };
        // The two-way binding routes slider moves into Zoom, where OnPropertyChanged switches to
        // Custom if the value differs from the host's.
        slider.Bind(TbZoomSlider.ZoomProperty, new Avalonia.Data.Binding(nameof(Zoom))
        {
            Source = this,
            Mode = BindingMode.TwoWay
        });
        ToolTip.SetTip(slider, Loc.Get("Viewer.Zoom"));

        return slider;
    }

    private StackPanel CreatePageBox()
    {
        var box = new TextBox
        {
            Classes = { "compact" },
            Width = 44,
            TextAlignment = TextAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        // LostFocus means typing alone does not navigate. A number is committed on Enter or when
        // focus leaves the box.
        box.Bind(TextBox.TextProperty, new Avalonia.Data.Binding(nameof(PageNumberText))
        {
            Source = this,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.LostFocus
        });
        box.KeyDown += (_, e) =>
        {
            if (e.Key == Key.Enter)
            {
                // Enter commits immediately through the PageNumberText setter and then moves focus
                // to the page host, so page keys act on the pages.
                PageNumberText = box.Text ?? string.Empty;
                _pageHost?.Focus();
                e.Handled = true;
            }
        };
        ToolTip.SetTip(box, Loc.Get("Viewer.Page"));

        var count = new TextBlock
        {
            Classes = { "secondary" },
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(2, 0, 4, 0)
        };
        // A one-way binding, refreshed whenever PageCount raises PageCountText.
        count.Bind(TextBlock.TextProperty, new Avalonia.Data.Binding(nameof(PageCountText)) { Source = this });

        return new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 4,
            Children = { box, count },
            VerticalAlignment = VerticalAlignment.Center
        };
    }

    private void OnSourceChanged(IPageSource? source)
    {
        // A source with zero pages gives PageCount 0 and HasDocument false, so it is treated like
        // no source.
        PageCount = source?.PageCount ?? 0;
        HasDocument = source is not null && source.PageCount > 0;
        DocumentMap = source?.Outline ?? Array.Empty<PageOutlineNode>();

        // Hits from the previous document are dropped before any re-search, so stale bounds are
        // never highlighted on the new pages.
        _hits = Array.Empty<PageSearchHit>();
        _hitIndex = -1;
        SearchStatus = null;

        // The previous document's hits are dropped; an open search runs again on the new one.
        if (_lastQuery is not null && IsSearchOpen && HasDocument)
        {
            Search(_lastQuery);
        }
        else
        {
            UpdateHighlights();
        }

        if (!HasDocument)
        {
            // The outline and thumbnail panels close when there is nothing to show. The parameters
            // panel is left as it is, since the host may need it to produce a document.
            IsDocumentMapOpen = false;
            IsThumbnailsPanelOpen = false;
        }

        // HasDocument and the page count both feed the page label and every command's CanExecute,
        // so both are refreshed here. DocumentChanged is raised last, after all state is
        // consistent.
        RaisePropertyChanged(PageNumberTextProperty, string.Empty, PageNumberText);
        Commands.InvalidateAll();
        DocumentChanged?.Invoke(this, EventArgs.Empty);
    }

    private void SyncToggleCommands()
    {
        if (_syncingCommands)
        {
            return;
        }

        // The flag is cleared in finally, so an exception during one assignment cannot leave later
        // syncs blocked for good.
        _syncingCommands = true;
        try
        {
            _fitWidth.IsChecked = ZoomMode == BilesenSeti.Controls.Viewer.ZoomMode.FitWidth;
            _wholePage.IsChecked = ZoomMode == BilesenSeti.Controls.Viewer.ZoomMode.WholePage;
            _continuous.IsChecked = ViewMode == BilesenSeti.Controls.Viewer.ViewMode.Continuous;
            _singlePage.IsChecked = ViewMode == BilesenSeti.Controls.Viewer.ViewMode.SinglePage;
            _twoPages.IsChecked = ViewMode == BilesenSeti.Controls.Viewer.ViewMode.TwoPages;
            _search.IsChecked = IsSearchOpen;
            _parameters.IsChecked = IsParametersPanelOpen;
            _documentMap.IsChecked = IsDocumentMapOpen;
            _thumbnails.IsChecked = IsThumbnailsPanelOpen;
            _handTool.IsChecked = IsHandToolEnabled;
        }
        finally
        {
            _syncingCommands = false;
        }
    }

    /// <summary>
    /// The host's view changes, such as scrolling or zoom, can change the current page or zoom, so
    /// every command's enabled state is re-evaluated.
    /// </summary>
    private void OnViewChanged(object? sender, EventArgs e) => Commands.InvalidateAll();

    /// <summary>
    /// Thumbnail choices go through ScrollToPage, so they are clamped and update CurrentPageIndex
    /// like any other navigation.
    /// </summary>
    private void OnThumbnailChosen(object? sender, int pageIndex) => ScrollToPage(pageIndex);

    private void OnPagePointerPressed(object? sender, PageHitEventArgs e)
    {
        PagePointerPressed?.Invoke(this, e);
    }

    private void OnDocumentMapSelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        // Only outline nodes navigate. Clearing the selection, which gives a null SelectedItem,
        // does nothing.
        if (_documentMapTree?.SelectedItem is PageOutlineNode node)
        {
            NavigateTo(node);
        }
    }

    private void OnSearchBoxKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            // Enter steps through the results only while the box text equals the last query
            // exactly (ordinal comparison). Editing the text makes Enter run a fresh search
            // instead.
            if (_hits.Count > 0 && string.Equals(_lastQuery, _searchBox?.Text, StringComparison.Ordinal))
            {
                if (e.KeyModifiers.HasFlag(KeyModifiers.Shift))
                {
                    FindPrevious();
                }
                else
                {
                    FindNext();
                }
            }
            else
            {
                Search(_searchBox?.Text);
            }

            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            // Escape closes the search, and that change clears the results through
            // OnPropertyChanged.
            IsSearchOpen = false;
            e.Handled = true;
        }
    }

    private void ShowCurrentHit()
    {
        // Also reached when a search finds nothing. The status then shows the no-results text,
        // unlike the blank-query path, which sets it to null.
        if (_hits.Count == 0 || _hitIndex < 0)
        {
            SearchStatus = Loc.Get("Viewer.NoResults");
            UpdateHighlights();
            Commands.InvalidateAll();
            return;
        }

        var hit = _hits[_hitIndex];
        // The status counts from one. For example, _hitIndex 0 of 3 hits gives 1 and 3.
        SearchStatus = Loc.Format("Viewer.ResultCount", _hitIndex + 1, _hits.Count);
        _pageHost?.ScrollToArea(hit.PageIndex, hit.Bounds);
        UpdateHighlights();
        Commands.InvalidateAll();
    }

    private void UpdateHighlights()
    {
        if (_pageHost is null)
        {
            return;
        }

        // With HighlightAll, every hit is drawn and only the current one is flagged. Without it,
        // only the current hit is drawn, or nothing when _hitIndex is -1.
        _pageHost.Highlights = HighlightAll
            ? _hits.Select((hit, i) => new PageHighlight(hit.PageIndex, hit.Bounds, i == _hitIndex)).ToArray()
            : _hitIndex >= 0 && _hitIndex < _hits.Count
                ? new[] { new PageHighlight(_hits[_hitIndex].PageIndex, _hits[_hitIndex].Bounds, true) }
                : Array.Empty<PageHighlight>();
    }

    private void Flash(int pageIndex, Primitives.ReportRect bounds)
    {
        if (_pageHost is null)
        {
            return;
        }

        // A new list is built from the host's current highlights plus the target, widened by 2 on
        // each side. Earlier highlights stay until the timer rebuilds them.
        _pageHost.Highlights = new List<PageHighlight>(_pageHost.Highlights)
        {
            new(pageIndex, bounds.Inflate(2, 2), true)
        };
        // Restarting the timer means a second flash within 1200 ms extends the display instead of
        // being cut short by the first one's tick.
        _flashTimer.Stop();
        _flashTimer.Start();
    }
}
