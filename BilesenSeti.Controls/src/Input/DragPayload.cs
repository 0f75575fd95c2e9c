/*
 * Carries what is being dragged: a payload with a kind tag, a required data object and optional
 * display hints. A context wraps the payload with pointer positions and modifier keys, and only
 * this assembly can create that context.
 */
using Avalonia;
using Avalonia.Input;

namespace BilesenSeti.Controls.Input;

/// <summary>
/// What a drag carries. The controls ship stable kind strings.
/// </summary>
public sealed class DragPayload
{
    /// <summary>
    /// These are the kind strings the library's own controls use. Is compares any kind
    /// case-insensitively, so "Field" matches "field".
    /// </summary>
    public const string ToolboxItem = "toolbox-item";
    public const string Field = "field";
    public const string Parameter = "parameter";
    public const string CalculatedField = "calculated-field";
    public const string ExplorerNode = "explorer-node";

    public DragPayload(string kind, object data, string? displayText = null, string? iconKey = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(kind);
        Kind = kind;
        // Null data is refused, so Data is never null on a constructed payload.
        Data = data ?? throw new ArgumentNullException(nameof(data));
        DisplayText = displayText;
        IconKey = iconKey;
    }

    public string Kind { get; }
    /// <summary>Control-specific object.</summary>
    public object Data { get; }
    public string? DisplayText { get; }
    /// <summary>Host may use this to choose an icon.</summary>
    public string? IconKey { get; }

    public bool Is(string kind) => string.Equals(Kind, kind, StringComparison.OrdinalIgnoreCase);
}

/// <summary>Pointer coordinates are in the space each property names.</summary>
public sealed class DragContext
{
    internal DragContext(DragPayload payload, Point positionInTopLevel, Point positionInTarget, KeyModifiers modifiers)
    {
        Payload = payload;
        PositionInTopLevel = positionInTopLevel;
        PositionInTarget = positionInTarget;
        Modifiers = modifiers;
    }

    public DragPayload Payload { get; }
    public Point PositionInTopLevel { get; }
    public Point PositionInTarget { get; }
    public KeyModifiers Modifiers { get; }
}
