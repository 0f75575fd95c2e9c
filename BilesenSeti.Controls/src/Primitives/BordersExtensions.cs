/*
 * Adds flag helpers to the Borders enum. Has checks that every bit of one value is set in another,
 * and GetSides splits a combined value into single sides by calling Has once per side.
 */
using System.Collections.Generic;

namespace BilesenSeti.Controls.Primitives;

/// <summary>
/// Represents extension functions of the <see cref="Borders" /> enum.
/// </summary>
public static class BordersExtensions
{
    /// <summary>
    /// Gets a value indicating whether the specified value has the specified flag set.
    /// Shorthand for testing membership of another value.
    /// </summary>
    /// <param name="borders">A value indicating a set of borders.</param>
    /// <param name="side">A border that the sent argument has.</param>
    /// <returns>
    /// <c> true </c> if the specified value has the specified flag set; <c> otherwise false </c>.
    /// </returns>
    public static bool Has(this Borders borders, Borders side)
    {
        // Masking with zero always matches, so the side != 0 check makes an empty side report
        // false. A side value with several flags needs all of them: Left|Top has Left but does not
        // have Left|Right.
        return (borders & side) == side && side != 0;
    }

    /// <summary>
    /// Gets the all the sides of the specified borders.
    /// </summary>
    /// <param name="borders">The borders to get the sides for.</param>
    /// <returns>
    /// An <see cref="IEnumerable{T}" /> containing all the sides of the <see cref="Borders" />.
    /// </returns>
    public static IEnumerable<Borders> GetSides(this Borders borders)
    {
        // Sides are yielded lazily in the fixed order left, top, right, bottom. A value with none
        // of them gives an empty sequence.
        if (borders.Has(Borders.Left))
        {
            yield return Borders.Left;
        }

        if (borders.Has(Borders.Top))
        {
            yield return Borders.Top;
        }

        if (borders.Has(Borders.Right))
        {
            yield return Borders.Right;
        }

        if (borders.Has(Borders.Bottom))
        {
            yield return Borders.Bottom;
        }
    }
}
