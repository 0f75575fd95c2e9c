/*
 * Holds the strip's unfrozen cells at fixed rectangles given by the strip, keyed by cell identity,
 * rather than laying them out itself. Its own size comes entirely from the rectangle the strip
 * arranges it in.
 */
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;

namespace BilesenSeti.DataGrid;

/// <summary>
/// Holds a strip's unfrozen cells, each at the slot last given to it by
/// <see cref="Place"/>; a child without a slot is arranged empty.
/// </summary>
internal sealed class CellContainer : Panel
{
    private readonly Dictionary<Control, Rect> _slots = new(ReferenceEqualityComparer.Instance);

    public void Place(Control cell, Rect rect)
    {
        _slots[cell] = rect;
        cell.Arrange(rect);
    }

    public void Forget(Control cell) => _slots.Remove(cell);

    protected override Size MeasureOverride(Size availableSize)
    {
        foreach (var child in Children)
        {
            child.Measure(_slots.TryGetValue(child, out var slot) ? slot.Size : availableSize);
        }

        // Reports zero desired size, since the strip gives the container its rectangle directly.
        return default;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        foreach (var child in Children)
        {
            // A default Rect arranges an unplaced child at zero size, so it stays hidden.
            child.Arrange(_slots.TryGetValue(child, out var slot) ? slot : default);
        }

        return finalSize;
    }
}
