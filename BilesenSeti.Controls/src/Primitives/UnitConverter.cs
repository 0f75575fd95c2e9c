/*
 * Converts measurements by going through points. Each unit has one points-per-unit factor:
 * ToPoints multiplies by it, FromPoints divides by it, and Convert chains the two. Separate
 * lookups give each unit a display symbol and a stable name for storage. TryParseUnit maps either
 * of those, or a spelled-out name, back to the unit. An enum value missing from the switches makes
 * every lookup throw ArgumentOutOfRangeException.
 */
using System.Diagnostics.CodeAnalysis;

namespace BilesenSeti.Controls.Primitives;

/// <summary>
/// Conversions between report units and the library's internal unit: the point
/// (1/72 inch).
/// </summary>
public static class UnitConverter
{
    /// <summary>
    /// Worked example through this base: Convert(10, Millimeter, Inch) is 10 × 72 / 25.4 ≈ 28.35
    /// points, then ÷ 72 ≈ 0.3937 inches. When the two units are equal, Convert skips the round
    /// trip and returns the value untouched.
    /// </summary>
    public const double PointsPerInch = 72;

    /// <summary>1 mm is 72/25.4 points.</summary>
    public const double PointsPerMillimeter = PointsPerInch / 25.4;

    /// <summary>
    /// Three quarters of a point per pixel means 96 pixels per inch (72 / 0.75).
    /// </summary>
    public const double PointsPerPixel = 0.75;

    /// <summary>How many points one <paramref name="unit"/> is worth.</summary>
    public static double PointsPerUnit(ReportUnit unit) => unit switch
    {
        ReportUnit.Point => 1,
        ReportUnit.Millimeter => PointsPerMillimeter,
        ReportUnit.Centimeter => PointsPerMillimeter * 10,
        ReportUnit.Inch => PointsPerInch,
        ReportUnit.Pixel => PointsPerPixel,
        ReportUnit.HundredthsOfInch => PointsPerInch / 100,
        ReportUnit.TenthsOfMillimeter => PointsPerMillimeter / 10,
        _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, "Unknown report unit."),
    };

    /// <summary><paramref name="value"/> expressed in <paramref name="unit"/>, in points.</summary>
    public static double ToPoints(double value, ReportUnit unit) => value * PointsPerUnit(unit);

    /// <summary><paramref name="points"/> expressed in <paramref name="unit"/>.</summary>
    public static double FromPoints(double points, ReportUnit unit) => points / PointsPerUnit(unit);

    /// <summary>
    /// Converts <paramref name="value"/> between two units. Returns the value
    /// unchanged when the units are equal.
    /// </summary>
    public static double Convert(double value, ReportUnit from, ReportUnit to)
        => from == to ? value : FromPoints(ToPoints(value, from), to);

    /// <summary>The short symbol shown next to a measurement.</summary>
    public static string GetSymbol(ReportUnit unit) => unit switch
    {
        ReportUnit.Point => "pt",
        ReportUnit.Millimeter => "mm",
        ReportUnit.Centimeter => "cm",
        ReportUnit.Inch => "in",
        ReportUnit.Pixel => "px",
        ReportUnit.HundredthsOfInch => "in/100",
        ReportUnit.TenthsOfMillimeter => "mm/10",
        _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, "Unknown report unit."),
    };

    /// <summary>A stable, culture-independent name for <paramref name="unit"/>.</summary>
    public static string GetFileName(ReportUnit unit) => unit switch
    {
        ReportUnit.Point => "pt",
        ReportUnit.Millimeter => "mm",
        ReportUnit.Centimeter => "cm",
        ReportUnit.Inch => "in",
        ReportUnit.Pixel => "px",
        ReportUnit.HundredthsOfInch => "hundredthsOfInch",
        ReportUnit.TenthsOfMillimeter => "tenthsOfMillimeter",
        _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, "Unknown report unit."),
    };

    /// <summary>
    /// Accepts unit symbols and names ("pt", "POINT", "point", "POINTS", "Points"),
    /// case-insensitively.
    /// </summary>
    public static bool TryParseUnit([NotNullWhen(true)] string? text, out ReportUnit unit)
    {
        // The out value is Point whenever the method returns false, so callers must check the
        // result rather than the unit.
        unit = ReportUnit.Point;
        if (string.IsNullOrWhiteSpace(text)) return false;

        // Input is trimmed and upper-cased with invariant rules, so " Mm " matches as millimetres.
        switch (text.Trim().ToUpperInvariant())
        {
            case "PT" or "POINT" or "POINTS":
                unit = ReportUnit.Point;
                return true;
            case "MM" or "MILLIMETER" or "MILLIMETRE" or "MILLIMETERS":
                unit = ReportUnit.Millimeter;
                return true;
            case "CM" or "CENTIMETER" or "CENTIMETRE" or "CENTIMETERS":
                unit = ReportUnit.Centimeter;
                return true;
            // "IN" is the symbol for inches; "IN/100" must match as a whole string and is handled
            // further down.
            case "IN" or "INCHES" or "INCH":
                unit = ReportUnit.Inch;
                return true;
            case "PX" or "PIXEL" or "PIXELS":
                unit = ReportUnit.Pixel;
                return true;
            // Both the display symbol and the GetFileName name are listed for the two compound
            // units, so either output of this class parses back to the same unit.
            case "IN/100" or "HUNDREDTHSOFINCH" or "HUNDREDTHSOFANINCH":
                unit = ReportUnit.HundredthsOfInch;
                return true;
            case "MM/10" or "TENTHSOFMILLIMETER" or "TENTHSOFAMILLIMETER":
                unit = ReportUnit.TenthsOfMillimeter;
                return true;
            // Anything else is rejected, including a unit written together with a number such as
            // "12pt".
            default:
                return false;
        }
    }
}
