/*
 * Stores a report position as an immutable X and Y pair with value equality. From it the code
 * derives shifted points, straight-line distances and text that does not depend on culture.
 */
using System.Globalization;

namespace BilesenSeti.Controls.Primitives;

/// <summary>
/// Represents an ordered pair of two double-precision floating-point X and Y coordinates.
/// This type is used for report measurement and layout calculation functions.
/// </summary>
/// <param name="X">The horizontal position of the point.</param>
/// <param name="Y">The vertical position of the point.</param>
public readonly record struct ReportPoint(double X, double Y)
{
    /// <summary>
    /// Gets a <see cref="ReportPoint" /> which represents the zero origin;
    /// <c> new ReportPoint(0, 0) </c>.
    /// </summary>
    public static ReportPoint Zero => default;

    /// <summary>
    /// Creates a new report point from this one with its coordinates
    /// displaced by the specified amounts.
    /// </summary>
    /// <param name="dx">The horizontal displacement.</param>
    /// <param name="dy">The vertical displacement.</param>
    /// <returns>The new displaced <see cref="ReportPoint" />.</returns>
    public ReportPoint Offset(double dx, double dy)
    {
        // Unlike ReportSize.Inflate, nothing is clamped here, so an offset may move a point into
        // negative coordinates.
        return new ReportPoint(X + dx, Y + dy);
    }

    /// <summary>
    /// Calculates the euclidean distance between this point and the <paramref name="other" /> point.
    /// </summary>
    /// <param name="other">The report point to calculate the distance to.</param>
    /// <returns>The euclidean distance between the points.</returns>
    public double DistanceTo(ReportPoint other)
    {
        var dx = other.X - X;
        var dy = other.Y - Y;

        // The distance is the square root of the summed squared differences, so it is the same in
        // both directions. For example, from (0, 0) to (3, 4) it is 5.
        return Math.Sqrt((dx * dx) + (dy * dy));
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // The formatting rules match ReportSize: invariant culture and at most three decimals. For
        // example, (0.12345, 10) prints as (0.123, 10).
        return string.Create(CultureInfo.InvariantCulture, $"({X:0.###}, {Y:0.###})");
    }
}
