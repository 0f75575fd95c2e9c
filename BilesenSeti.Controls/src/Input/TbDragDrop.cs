/*
 * Runs an in-app drag gesture from press to release without the platform drag-and-drop system. A
 * source calls Arm from its press handler, and the singleton manager then keeps one DragSession.
 * That session listens to the source's move, release and capture-lost events and to a tunnelling
 * Escape handler on the window. Past the threshold, each move hit-tests the registered targets,
 * calls DragLeave on a target left and DragOver on the one under the pointer, and sets the cursor
 * from the returned effect. Release, Escape, lost capture or a new Arm all finish in
 * DragSession.End, which removes every hook and delivers at most one Drop.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Theme;

namespace BilesenSeti.Controls.Input;

/// <summary>
/// Implemented by a surface that accepts drops. The manager resolves the target
/// from the pointer position itself, so targets stay dumb — they render
/// affordance and act on a drop.
/// </summary>
public interface IDragDropTarget
{
    /// <summary>The control hit-tested against the pointer position.</summary>
    Control TargetControl { get; }

    /// <summary>
    /// Called continuously while a compatible payload is over this target.
    /// Return the <see cref="DragEffect"/> that a drop here would produce; the
    /// pointer shows that cursor. This is also where affordance is rendered.
    /// </summary>
    DragEffect DragOver(DragContext context);

    /// <summary>The payload left the target or was cancelled; clear affordance.</summary>
    void DragLeave();

    /// <summary>Performed on pointer-up while over this target. Idempotent by contract.</summary>
    void Drop(DragContext context);
}

/// <summary>
/// Process-global drag manager (SRS §5.12.5), bypassing Avalonia's native
/// drag-and-drop so a drag can display a rich in-app ghost, hit-test against our
/// own geometry, and undo cleanly with Esc.
///
/// Lifecycle: <see cref="Arm"/> on PointerPressed records the press and captures
/// the pointer on the source. Motion past the 4 px threshold promotes it to a live
/// drag: a ghost is created in the source's <see cref="OverlayLayer"/> and follows
/// the pointer while capture stays on the source.
/// Release either drops (if a target accepted the context) or cancels.
/// </summary>
public sealed class TbDragManager
{
    /// <summary>
    /// A move promotes the drag once either axis is at least this many pixels from the press, so a
    /// delta of (4, 0) activates and (3, 3) does not.
    /// </summary>
    private const double ActivationDistance = 4d;

    /// <summary>
    /// One instance serves every source and target in the process, so a target registered anywhere
    /// is a candidate for any drag in its own top-level.
    /// </summary>
    public static TbDragManager Instance { get; } = new();

    /// <summary>
    /// Order matters: where targets overlap, the later registration wins the hit test.
    /// </summary>
    private readonly List<IDragDropTarget> _targets = new();
    /// <summary>
    /// Holds at most one session, and is null when idle; Arm sets it and only DragSession.End
    /// clears it.
    /// </summary>
    private DragSession? _session;

    /// <summary>Raised when a real drag (past the threshold) begins.</summary>
    public event EventHandler<DragPayload>? DragStarted;

    /// <summary>Raised when a real drag ends, whether it dropped or was cancelled.</summary>
    public event EventHandler<DragPayload>? DragEnded;

    /// <summary>
    /// This is false while a press is armed but still under the threshold, even though
    /// CurrentPayload is already set then.
    /// </summary>
    public bool IsDragging => _session is { IsActive: true };
    public DragPayload? CurrentPayload => _session?.Payload;

    public void RegisterTarget(IDragDropTarget target)
    {
        ArgumentNullException.ThrowIfNull(target);
        // A duplicate registration is ignored, so the target keeps its first place in the hit-test
        // order.
        if (!_targets.Contains(target)) _targets.Add(target);
    }

    public void UnregisterTarget(IDragDropTarget target)
    {
        ArgumentNullException.ThrowIfNull(target);
        _targets.Remove(target);
    }

    /// <summary>
    /// Arm a drag from a pointer press on <paramref name="source"/>. The drag
    /// promotes once the pointer travels past the threshold; <paramref name="createGhost"/>
    /// supplies what follows the pointer, defaulting to <see cref="TbDragGhost"/>.
    /// </summary>
    public void Arm(Control source, PointerPressedEventArgs e, DragPayload payload,
        Func<Control>? createGhost = null)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(e);
        ArgumentNullException.ThrowIfNull(payload);
        // Ends any previous session first, without a Drop, so a stale armed or live drag cannot
        // keep its hooks when a new press arrives.
        Cancel();

        var topLevel = TopLevel.GetTopLevel(source);
        // A source with no top-level arms nothing, and any earlier session has already been ended.
        if (topLevel is null) return;

        _session = new DragSession(this, source, topLevel, payload,
            e.GetPosition(topLevel), createGhost ?? (() => TbDragGhost.Create(payload)));
        // Capture keeps move and release events going to the source after the pointer leaves it,
        // which is why the session listens only on the source.
        e.Pointer.Capture(source);
        _session.Attach(e.Pointer);
        // Do not mark e handled — the source still needs the press to arm drag-select etc.
    }

    /// <summary>Abort the current drag without dropping anything. Primary "undo" surface (Esc).</summary>
    public void Cancel() => _session?.End(dropped: false, drop: null);

    /// <summary>
    /// The last-registered visible, enabled target under
    /// <paramref name="position"/> (top-level space), or <c>null</c>.
    /// </summary>
    private IDragDropTarget? FindTarget(TopLevel topLevel, Point position, out Point positionInTarget)
    {
        IDragDropTarget? result = null;
        positionInTarget = default;
        // Every target is tested and a later hit overwrites an earlier one, so the last-registered
        // match wins; positionInTarget is always set together with result.
        foreach (var candidate in _targets)
        {
            var control = candidate.TargetControl;
            if (!control.IsVisible || !control.IsEffectivelyEnabled) continue;
            // Targets in other windows are skipped, since position is in this top-level's
            // coordinates.
            if (TopLevel.GetTopLevel(control) != topLevel) continue;

            var origin = control.TranslatePoint(new Point(0, 0), topLevel);
            // A null translation means the control shares no visual root with the top-level, and
            // such a target is skipped.
            if (origin is not { } o) continue;
            var bounds = new Rect(o, control.Bounds.Size);
            if (!bounds.Contains(position)) continue;

            result = candidate;
            positionInTarget = position - o;
        }
        return result;
    }

    /// <summary>
    /// One press-through-release gesture. Owns the ghost's overlay membership,
    /// the pointer capture, and cursor feedback; disposes all of it on end.
    /// </summary>
    private sealed class DragSession(TbDragManager owner, Control source,
        TopLevel topLevel, DragPayload payload, Point pressPosition, Func<Control> createGhost)
    {
        private readonly TbDragManager _owner = owner;
        private readonly Control _source = source;
        private readonly TopLevel _topLevel = topLevel;
        private readonly Point _pressPosition = pressPosition;
        private readonly Func<Control> _createGhost = createGhost;

        private IPointer? _pointer;
        private Control? _ghost;
        private OverlayLayer? _layer;
        private IDragDropTarget? _currentTarget;
        /// <summary>
        /// _originalCursor holds the window cursor from before activation so that End can restore
        /// it.
        /// </summary>
        private Cursor? _originalCursor;

        public DragPayload Payload { get; } = payload;
        /// <summary>
        /// This becomes true on the first move past the threshold and false again in End, and
        /// nothing sets it back to true.
        /// </summary>
        public bool IsActive { get; private set; }

        public void Attach(IPointer pointer)
        {
            _pointer = pointer;
            _source.PointerMoved += OnPointerMoved;
            _source.PointerReleased += OnPointerReleased;
            _source.PointerCaptureLost += OnCaptureLost;
            // Tunnelling from the top-level lets Escape reach this handler before the focused
            // control sees the key.
            _topLevel.AddHandler(
                InputElement.KeyDownEvent,
                OnKeyDown,
                Avalonia.Interactivity.RoutingStrategies.Tunnel,
                handledEventsToo: false);
        }

        private void OnPointerMoved(object? sender, PointerEventArgs e)
        {
            var position = e.GetPosition(_topLevel);
            // Until activation, small moves return before e.Handled is set, so the source still
            // gets its ordinary move events.
            if (!IsActive)
            {
                var delta = position - _pressPosition;
                if (Math.Abs(delta.X) < ActivationDistance && Math.Abs(delta.Y) < ActivationDistance) return;
                Activate();
            }

            MoveGhost(position);

            var target = _owner.FindTarget(_topLevel, position, out var positionInTarget);
            // DragLeave goes only to the target being left, once per change, including a move onto
            // empty space where target is null.
            if (!ReferenceEquals(target, _currentTarget))
            {
                _currentTarget?.DragLeave();
                _currentTarget = target;
            }

            // DragOver runs on every move over a target, and no payload-kind filter exists here; a
            // target refuses a drop by returning None.
            var effect = target is null
                ? DragEffect.None
                : target.DragOver(new DragContext(Payload, position, positionInTarget, e.KeyModifiers));

            // Any effect other than Copy, Move or Link, None included, shows the No cursor.
            _topLevel.Cursor = effect switch
            {
                DragEffect.Copy => new Cursor(StandardCursorType.DragCopy),
                DragEffect.Move => new Cursor(StandardCursorType.DragMove),
                DragEffect.Link => new Cursor(StandardCursorType.DragLink),
                _ => new Cursor(StandardCursorType.No),
            };
            e.Handled = true;
        }

        private void OnPointerReleased(object? sender, PointerReleasedEventArgs e)
        {
            // A release before the threshold is a plain click: the session ends, no DragStarted or
            // DragEnded is raised, and the event stays unhandled.
            if (!IsActive)
            {
                End(dropped: false, drop: null);
                return;
            }

            var position = e.GetPosition(_topLevel);
            // The release point is hit-tested again and DragOver is asked once more, so the drop
            // uses the final position and modifiers.
            var target = _owner.FindTarget(_topLevel, position, out var positionInTarget);
            var context = new DragContext(Payload, position, positionInTarget, e.KeyModifiers);
            var effect = target?.DragOver(context) ?? DragEffect.None;
            e.Handled = true;

            (IDragDropTarget Target, DragContext Context)? drop =
                target is not null && effect != DragEffect.None ? (target, context) : null;
            // dropped is true exactly when a target exists and returned an effect other than None,
            // and drop is non-null in exactly those cases.
            End(dropped: effect != DragEffect.None, drop);
        }

        /// <summary>
        /// Losing capture to anything else cancels the drag without a drop.
        /// </summary>
        private void OnCaptureLost(object? sender, PointerCaptureLostEventArgs e)
            => End(dropped: false, drop: null);

        private void OnKeyDown(object? sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                End(dropped: false, drop: null);
            }
        }

        private void Activate()
        {
            IsActive = true;
            _originalCursor = _topLevel.Cursor;
            // The overlay layer is looked up from the source, and if there is none the drag
            // continues without a ghost.
            _layer = OverlayLayer.GetOverlayLayer(_source);
            if (_layer is not null)
            {
                _ghost = _createGhost();
                // The ghost is not hit-testable, so it never sits between the pointer and the
                // targets under it.
                _ghost.IsHitTestVisible = false;
                _ghost.Opacity = 0.9;
                _layer.Children.Add(_ghost);
            }
            _owner.DragStarted?.Invoke(_owner, Payload);
        }

        private void MoveGhost(Point position)
        {
            if (_ghost is null) return;
            // The ghost is offset 12 pixels below and right of the pointer: at (200, 100) its
            // corner is at (212, 112). The overlay layer places it through Canvas attached
            // properties.
            Canvas.SetLeft(_ghost, position.X + 12);
            Canvas.SetTop(_ghost, position.Y + 12);
        }

        public void End(bool dropped, (IDragDropTarget Target, DragContext Context)? drop)
        {
            // This guards against re-entry: the first call clears the session, so any later call
            // returns here.
            if (!ReferenceEquals(_owner._session, this)) return;
            _owner._session = null;

            // Handlers are removed before capture is released, so the capture-lost event raised by
            // that release does not re-enter.
            _source.PointerMoved -= OnPointerMoved;
            _source.PointerReleased -= OnPointerReleased;
            _source.PointerCaptureLost -= OnCaptureLost;
            _topLevel.RemoveHandler(InputElement.KeyDownEvent, OnKeyDown);

            if (ReferenceEquals(_pointer?.Captured, _source)) _pointer.Capture(null);
            if (_ghost is not null && _layer is not null) _layer.Children.Remove(_ghost);
            if (IsActive) _topLevel.Cursor = _originalCursor;

            var wasActive = IsActive;
            IsActive = false;
            // DragLeave runs before Drop, so the target clears its affordance first and then
            // receives the context that was computed at release.
            _currentTarget?.DragLeave();
            _currentTarget = null;

            if (dropped && drop is { } accepted) accepted.Target.Drop(accepted.Context);
            // DragEnded pairs with DragStarted, so a session that never activated raises neither.
            if (wasActive) _owner.DragEnded?.Invoke(_owner, Payload);
        }
    }
}
