/*
 * Reads the functional colour forms: rgb(r, g, b) with three channels from 0 to 255, and
 * rgba(r, g, b, a) whose alpha is a number from 0 to 1 (0.5 gives about half opacity). The name
 * is matched without regard to case, spaces around the parts are allowed, and anything else fails.
 */
using System.Globalization;

namespace BilesenSeti.Controls.Primitives;

public readonly partial record struct ReportColor
{
    private static bool TryParseFunctional(ReadOnlySpan<char> s, out ReportColor result)
    {
        result = default;
        int open = s.IndexOf('(');
        if (open < 0 || s[^1] != ')')
            return false;

        var name = s[..open].Trim();
        bool withAlpha = name.Equals("rgba", StringComparison.OrdinalIgnoreCase);
        if (!withAlpha && !name.Equals("rgb", StringComparison.OrdinalIgnoreCase))
            return false;

        var parts = s[(open + 1)..^1].ToString().Split(',');
        if (parts.Length != (withAlpha ? 4 : 3))
            return false;

        if (!TryParseChannel(parts[0].Trim(), out byte r) || !TryParseChannel(parts[1].Trim(), out byte g)
            || !TryParseChannel(parts[2].Trim(), out byte b))
            return false;

        byte a = 255;
        if (withAlpha)
        {
            if (!double.TryParse(parts[3].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double alpha)
                || alpha is < 0 or > 1)
                return false;
            a = (byte)Math.Round(alpha * 255, MidpointRounding.AwayFromZero);
        }

        result = FromArgb(a, r, g, b);
        return true;
    }
}
