/*
 * Holds four non-negative insets and converts them to and from a short invariant-culture text of
 * one, two or four numbers separated by commas or semicolons. Parse wraps TryParse and throws on
 * failure.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BilesenSeti.Controls.Primitives;

/// <summary>
/// Insets measured in report points around a control's content.
/// </summary>
public readonly record struct ReportPadding(double Left, double Top, double Right, double Bottom)
{
    public static ReportPadding Zero => default;

    public static ReportPadding All(double value) => new(value, value, value, value);

    public static ReportPadding Symmetric(double horizontal, double vertical)
        => new(horizontal, vertical, horizontal, vertical);

    /// <summary>Left + Right.</summary>
    public double Horizontal => Left + Right;

    /// <summary>Top + Bottom.</summary>
    public double Vertical => Top + Bottom;

    /// <summary>
    /// The comparison is exact on doubles, so sides that differ only by rounding error count as
    /// non-uniform, and ToString then writes all four.
    /// </summary>
    public bool IsUniform => Left == Top && Top == Right && Right == Bottom;

    public bool IsZero => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;

    /// <summary>
    /// A uniform padding prints as one number and any other prints all four sides, so a padding
    /// read from "4, 2" is written back as "4, 2, 4, 2", which parses to the same value.
    /// </summary>
    public override string ToString() => IsUniform
        ? Left.ToString("0.###", CultureInfo.InvariantCulture)
        : string.Create(CultureInfo.InvariantCulture, $"{Left:0.###}, {Top:0.###}, {Right:0.###}, {Bottom:0.###}");

    /// <exception cref="FormatException"><paramref name="s"/> is not a valid padding.</exception>
    public static ReportPadding Parse(string s)
    {
        ArgumentNullException.ThrowIfNull(s);

        if (!TryParse(s, out var padding))
            throw new FormatException($"'{s}' is not a valid padding. Expected 'v', 'h, v' or 'l, t, r, b'.");

        return padding;
    }

    /// <summary>
    /// One value (all sides), two (horizontal, vertical) or four (left, top,
    /// right, bottom), separated by commas or semicolons. Invariant-culture.
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? s, out ReportPadding padding)
    {
        padding = default;
        if (string.IsNullOrWhiteSpace(s)) return false;

        var tokens = s.Split([',', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var values = new double[tokens.Length];
        for (var i = 0; i < tokens.Length; i++)
        {
            // A negative or non-numeric token fails the whole parse.
            if (!double.TryParse(tokens[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var value) || value < 0)
                return false;
            values[i] = value;
        }

        // Example: "4; 2" gives Left 4, Top 2, Right 4, Bottom 2. A count of three, or more than
        // four, leaves padding at default, and the method returns false.
        padding = values.Length switch
        {
            1 => All(values[0]),
            2 => Symmetric(values[0], values[1]),
            4 => new ReportPadding(values[0], values[1], values[2], values[3]),
            _ => default,
        };

        return values.Length is 1 or 2 or 4;
    }
}
