/*
 * Holds a report element's width and height as an immutable value with value equality. It can
 * transpose the size, grow or shrink it with a floor of zero, and format it as text that does not
 * depend on culture.
 */
using System.Globalization;

namespace BilesenSeti.Controls.Primitives;

/// <summary>
/// Represents the width and height of a two-dimensional element.
/// </summary>
/// <param name="Width">Represents the width of the element measured in logical units.</param>
/// <param name="Height">Represents the height of the element measured in logical units.</param>
public readonly record struct ReportSize(double Width, double Height)
{
    /// <summary>
    /// Represents the zero (empty) reported size.
    /// </summary>
    public static ReportSize Empty => default;

    /// <summary>
    /// Returns <c> true </c> if either dimension is non-positive.
    /// </summary>
    public bool IsEmpty => Width <= 0 || Height <= 0;

    /// <summary>
    /// Swaps the <see cref="Width" /> and <see cref="Height" /> values.
    /// </summary>
    /// <returns>The <see cref="ReportSize" /> instance with values transposed.</returns>
    public ReportSize Swap()
    {
        // For example, (210, 297) becomes (297, 210).
        return new ReportSize(Height, Width);
    }

    /// <summary>
    /// Creates a new <see cref="ReportSize" /> based on the specified <see cref="ReportSize" />
    /// with the inflated amount in the horizontal and vertical axis.
    /// </summary>
    /// <param name="dw">The increment added to the width of the size inflated.</param>
    /// <param name="dh">The increment added to the height of the size inflated.</param>
    /// <returns>The new <see cref="ReportSize" /> with the incremented dimensions.</returns>
    public ReportSize Inflate(double dw, double dh)
    {
        // Each dimension is clamped at zero, so shrinking too far gives an empty size rather than
        // a negative one. For example, (10, 5) inflated by (-12, 2) gives (0, 7), which IsEmpty
        // reports as empty.
        return new ReportSize(Math.Max(0, Width + dw), Math.Max(0, Height + dh));
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // The invariant culture keeps the decimal separator a dot, and the format rounds to at
        // most three decimals and drops trailing zeros. For example, a width of 12.34567 and a
        // height of 8 print as 12.346 x 8.
        return string.Create(CultureInfo.InvariantCulture, $"{Width:0.###} x {Height:0.###}");
    }
}
