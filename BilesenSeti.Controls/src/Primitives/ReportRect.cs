/*
 * Rectangle math for page layout, kept as an immutable value where every operation returns a new
 * rectangle instead of changing this one. Edges are derived from X, Y, Width and Height, and a
 * width or height at or below zero counts as empty, which Intersect produces and Union skips.
 */
using System;
using System.Globalization;

namespace BilesenSeti.Controls.Primitives;

/// <summary>Axis-aligned rectangle.</summary>
public readonly record struct ReportRect(double X, double Y, double Width, double Height)
{
    public static ReportRect Empty => default;

    public ReportRect(ReportPoint location, ReportSize size)
        : this(location.X, location.Y, size.Width, size.Height) { }

    public static ReportRect FromLTRB(double left, double top, double right, double bottom)
        => new(left, top, right - left, bottom - top);

    public double Left => X;
    public double Top => Y;
    public double Right => X + Width;
    public double Bottom => Y + Height;
    public ReportPoint Location => new(X, Y);
    public ReportSize Size => new(Width, Height);
    public ReportPoint Center => new(X + Width / 2, Y + Height / 2);
    public bool IsEmpty => Width <= 0 || Height <= 0;

    /// <summary>
    /// Edges are inclusive, so a point on Right or Bottom is inside; IntersectsWith uses strict
    /// comparisons, so rectangles that only share an edge do not intersect.
    /// </summary>
    public bool Contains(ReportPoint p) => p.X >= X && p.X <= Right && p.Y >= Y && p.Y <= Bottom;

    public bool Contains(ReportRect other)
        => other.X >= X && other.Right <= Right && other.Y >= Y && other.Bottom <= Bottom;

    public bool IntersectsWith(ReportRect other)
        => other.X < Right && X < other.Right && other.Y < Bottom && Y < other.Bottom;

    public ReportRect Intersect(ReportRect other)
    {
        double l = Math.Max(X, other.X), t = Math.Max(Y, other.Y);
        double r = Math.Min(Right, other.Right), b = Math.Min(Bottom, other.Bottom);
        // Rectangles that only touch give r == l or b == t and so return Empty rather than a
        // zero-width strip.
        return r > l && b > t ? FromLTRB(l, t, r, b) : Empty;
    }

    public ReportRect Union(ReportRect other)
    {
        if (IsEmpty) return other;
        if (other.IsEmpty) return this;
        return FromLTRB(Math.Min(X, other.X), Math.Min(Y, other.Y),
            Math.Max(Right, other.Right), Math.Max(Bottom, other.Bottom));
    }

    public ReportRect Offset(double dx, double dy) => new(X + dx, Y + dy, Width, Height);
    public ReportRect Inflate(double dx, double dy) => new(X - dx, Y - dy, Width + 2 * dx, Height + 2 * dy);
    /// <summary>
    /// Sizes are clamped at zero, so padding wider than the rectangle leaves a zero width;
    /// Deflate(double) goes through Inflate and has no such clamp.
    /// </summary>
    public ReportRect Deflate(ReportPadding padding)
        => new(X + padding.Left, Y + padding.Top,
            Math.Max(0, Width - padding.Horizontal), Math.Max(0, Height - padding.Vertical));
    public ReportRect Deflate(double amount) => Inflate(-amount, -amount);

    /// <summary>
    /// Invariant culture with up to three decimals, so a width of 1.23456 prints as 1.235 in any
    /// locale.
    /// </summary>
    public override string ToString()
        => string.Create(CultureInfo.InvariantCulture,
            $"({X:0.###}, {Y:0.###}, {Width:0.###}, {Height:0.###})");
}
