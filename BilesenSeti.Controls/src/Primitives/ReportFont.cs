/*
 * Describes a report font as an immutable value and converts it to and from a comma-separated,
 * invariant-culture text form. The constructor validates the family and size and trims the family.
 * ToString writes the family, the size and any set flags in a fixed order. TryParse reads that
 * same shape back and then goes through the constructor, so every parsed font has passed the same
 * checks. Parse only wraps TryParse and turns a failure into a FormatException.
 */
using System.Diagnostics.CodeAnalysis;

namespace BilesenSeti.Controls.Primitives;

/// <summary>
/// Immutable, invariant-culture description of a font: family, size in points
/// and the four style flags. Values of this type are compared by value.
/// </summary>
public sealed record ReportFont
{
    /// <summary>The font the host normally starts a report in.</summary>
    public static ReportFont Default { get; } = new(DefaultFamily, DefaultSize);

    public const string DefaultFamily = "Arial";
    public const double DefaultSize = 9.75;

    public ReportFont(string family, double size, bool bold = false, bool italic = false, bool underline = false, bool strikeout = false)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(family);
        // Rejects zero and negative sizes; NaN and positive infinity get past this check and are
        // caught by the finite test on the next line.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(size);
        ArgumentOutOfRangeException.ThrowIfEqual(double.IsFinite(size), false, nameof(size));

        // Surrounding blanks are removed, so " Arial " and "Arial" give equal fonts under record
        // equality.
        Family = family.Trim();
        Size = size;
        Bold = bold;
        Italic = italic;
        Underline = underline;
        Strikeout = strikeout;
    }

    public string Family { get; init; }

    public double Size { get; init; }

    public bool Bold { get; init; }

    public bool Italic { get; init; }

    public bool Underline { get; init; }

    public bool Strikeout { get; init; }

    /// <summary>True when no style flag is set.</summary>
    public bool IsRegular => !Bold && !Italic && !Underline && !Strikeout;

    /// <summary>
    /// Culture-invariant, human-readable form, e.g. <c>Arial, 9.75pt, Bold, Underline</c>.
    /// Whole-point sizes drop the decimals (<c>Arial, 10pt</c>).
    /// </summary>
    public override string ToString()
    {
        // The 0.## format keeps at most two decimals, so a size of 10.333 prints as 10.33pt and
        // does not parse back to an identical size.
        var text = string.Create(System.Globalization.CultureInfo.InvariantCulture,
            $"{Family}, {Size:0.##}pt");

        // Flags are appended in a fixed order, but TryParse accepts them in any order.
        if (Bold) text += ", Bold";
        if (Italic) text += ", Italic";
        if (Underline) text += ", Underline";
        if (Strikeout) text += ", Strikeout";

        return text;
    }

    /// <inheritdoc cref="TryParse(string, out ReportFont)"/>
    /// <exception cref="FormatException"><paramref name="s"/> is not a valid description.</exception>
    public static ReportFont Parse(string s)
    {
        ArgumentNullException.ThrowIfNull(s);

        if (!TryParse(s, out var font))
            throw new FormatException($"'{s}' is not a valid font description. Expected 'Family, 9.75pt[, Bold][, Italic][, Underline][, Strikeout]'.");

        return font;
    }

    /// <summary>
    /// Parses <c>Family, &lt;size&gt;pt[, Regular|Bold|Italic|Underline|Strikeout]...</c>.
    /// Invariant culture throughout (decimal point is <c>.</c>); the <c>pt</c>
    /// suffix on the size is optional. Other size units (<c>px</c>) are rejected.
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? s, [NotNullWhen(true)] out ReportFont? font)
    {
        font = null;
        if (string.IsNullOrWhiteSpace(s)) return false;

        // a family and a size are required; empty tokens such as in "Arial,," are dropped
        var tokens = s.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (tokens.Length < 2 || tokens[0].Length == 0)
            return false;

        // The suffix check ignores case and leaves the inner blank, which TrimEnd then removes, so
        // "12 PT" becomes "12". A token such as "9.75px" keeps its letters and fails the number
        // parse below.
        var sizeToken = tokens[1];
        if (sizeToken.EndsWith("pt", StringComparison.OrdinalIgnoreCase))
            sizeToken = sizeToken[..^2].TrimEnd();

        if (!double.TryParse(sizeToken,
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture,
                out var size) || size <= 0 || !double.IsFinite(size))
            return false;

        var bold = false;
        var italic = false;
        var underline = false;
        var strikeout = false;

        for (var i = 2; i < tokens.Length; i++)
        {
            // Example: "Arial, 12pt, bold, Strikethrough" reaches here with "BOLD" and
            // "STRIKETHROUGH", giving a 12-point bold, struck-out font. Repeating a flag does no
            // harm.
            switch (tokens[i].ToUpperInvariant())
            {
                case "REGULAR":
                    break;   // explicit base style
                case "BOLD":
                    bold = true;
                    break;
                case "ITALIC":
                    italic = true;
                    break;
                case "UNDERLINE":
                    underline = true;
                    break;
                case "STRIKEOUT":
                case "STRIKETHROUGH":   // accepted alias, not emitted
                    strikeout = true;
                    break;
                // Any unrecognised style token rejects the whole string instead of being ignored.
                default:
                    return false;
            }
        }

        font = new ReportFont(tokens[0], size, bold, italic, underline, strikeout);
        return true;
    }
}
