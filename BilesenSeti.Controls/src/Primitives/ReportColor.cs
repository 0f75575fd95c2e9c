/*
 * Packs a color into one 32-bit ARGB value and converts it to and from text. Parsing trims the
 * input and dispatches on its first characters: a leading # goes to the hex reader, an rgb prefix
 * to TryParseFunctional, and anything else is matched against the keyword transparent and then the
 * CSS keyword table. Two frozen lookups built once from that table serve both directions, name to
 * value for parsing and value to name for TryGetKnownName. ToString, the formatting overload and
 * TryFormat all print the same text, so every formatting path agrees.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BilesenSeti.Controls.Primitives;

/// <summary>A color with an alpha channel.</summary>
public readonly partial record struct ReportColor : ISpanFormattable, IParsable<ReportColor>
{
    // Stored as one ARGB integer so equality and hashing are a single compare.
    private readonly uint _argb;

    /// <summary>
    /// Any uint is a valid color, so the packed value is stored unchecked.
    /// </summary>
    private ReportColor(uint argb) => _argb = argb;

    /// <summary>
    /// Each channel is a shift followed by a byte cast that drops the higher bits; for 0x80FF0000,
    /// A is 0x80 and R is 0xFF.
    /// </summary>
    public byte A => (byte)(_argb >> 24);
    public byte R => (byte)(_argb >> 16);
    public byte G => (byte)(_argb >> 8);
    public byte B => (byte)_argb;

    public bool IsTransparent => A == 0;
    public bool IsOpaque => A == 255;
    public double Opacity => A / 255.0;

    /// <summary>The packed 0xAARRGGBB value.</summary>
    public uint ToArgb() => _argb;

    public static ReportColor FromArgb(uint argb) => new(argb);

    public static ReportColor FromArgb(byte a, byte r, byte g, byte b)
        => new(((uint)a << 24) | ((uint)r << 16) | ((uint)g << 8) | b);

    public static ReportColor FromRgb(byte r, byte g, byte b) => FromArgb(255, r, g, b);

    /// <summary>Return the same hue at a different opacity (0 is fully transparent).</summary>
    public ReportColor WithAlpha(byte alpha) => FromArgb(alpha, R, G, B);

    /// <summary>
    /// Opacity is clamped to 0..1 before scaling, so out-of-range input never wraps the byte cast;
    /// 0.5 gives 127.5, which rounds away from zero to 128.
    /// </summary>
    public ReportColor WithOpacity(double opacity)
        => WithAlpha((byte)Math.Round(Math.Clamp(opacity, 0, 1) * 255, MidpointRounding.AwayFromZero));

    /// <summary>
    /// Interpolates each channel, alpha included, in a straight line between the two byte values;
    /// amount is clamped so results stay within 0..255. Mixing 0 and 255 at 0.5 gives 127.5,
    /// rounded to 128, and going from 255 down to 0 gives the same 128.
    /// </summary>
    public static ReportColor Lerp(ReportColor from, ReportColor to, double amount)
    {
        amount = Math.Clamp(amount, 0, 1);
        static byte Mix(byte x, byte y, double t)
            => (byte)Math.Round(x + (y - x) * t, MidpointRounding.AwayFromZero);
        return FromArgb(Mix(from.A, to.A, amount), Mix(from.R, to.R, amount),
            Mix(from.G, to.G, amount), Mix(from.B, to.B, amount));
    }

    /// <summary>
    /// Transparent keeps all RGB bits set with zero alpha, which is the exact bit pattern
    /// TryGetKnownName checks for before reporting the name transparent.
    /// </summary>
    public static ReportColor Transparent => new(0x00FFFFFFu);
    public static ReportColor Black => FromRgb(0, 0, 0);
    public static ReportColor White => FromRgb(255, 255, 255);
    public static ReportColor Red => FromRgb(255, 0, 0);
    public static ReportColor Green => FromRgb(0, 128, 0);
    public static ReportColor Blue => FromRgb(0, 0, 255);
    public static ReportColor Gray => FromRgb(128, 128, 128);
    public static ReportColor LightGray => FromRgb(211, 211, 211);
    public static ReportColor DarkGray => FromRgb(169, 169, 169);
    public static ReportColor Silver => FromRgb(192, 192, 192);
    public static ReportColor Yellow => FromRgb(255, 255, 0);
    public static ReportColor Orange => FromRgb(255, 165, 0);

    // ---- named colors (CSS color keywords)

    private static readonly (string Name, uint Value)[] CssColors =
    {
        ("aliceblue", 0xF0F8FF),
        ("antiquewhite", 0xFAEBD7),
        ("aqua", 0x00FFFF),
        ("aquamarine", 0x7FFFD4),
        ("azure", 0xF0FFFF),
        ("beige", 0xF5F5DC),
        ("bisque", 0xFFE4C4),
        ("black", 0x000000),
        ("blanchedalmond", 0xFFEBCD),
        ("blue", 0x0000FF),
        ("blueviolet", 0x8A2BE2),
        ("brown", 0xA52A2A),
        ("burlywood", 0xDEB887),
        ("cadetblue", 0x5F9EA0),
        ("chartreuse", 0x7FFF00),
        ("chocolate", 0xD2691E),
        ("coral", 0xFF7F50),
        ("cornflowerblue", 0x6495ED),
        ("cornsilk", 0xFFF8DC),
        ("crimson", 0xDC143C),
        ("cyan", 0x00FFFF),
        ("darkblue", 0x00008B),
        ("darkcyan", 0x008B8B),
        ("darkgoldenrod", 0xB8860B),
        ("darkgray", 0xA9A9A9),
        ("darkgreen", 0x006400),
        ("darkgrey", 0xA9A9A9),
        ("darkkhaki", 0xBDB76B),
        ("darkmagenta", 0x8B008B),
        ("darkolivegreen", 0x556B2F),
        ("darkorange", 0xFF8C00),
        ("darkorchid", 0x9932CC),
        ("darkred", 0x8B0000),
        ("darksalmon", 0xE9967A),
        ("darkseagreen", 0x8FBC8F),
        ("darkslateblue", 0x483D8B),
        ("darkslategray", 0x2F4F4F),
        ("darkslategrey", 0x2F4F4F),
        ("darkturquoise", 0x00CED1),
        ("darkviolet", 0x9400D3),
        ("deeppink", 0xFF1493),
        ("deepskyblue", 0x00BFFF),
        ("dimgray", 0x696969),
        ("dimgrey", 0x696969),
        ("dodgerblue", 0x1E90FF),
        ("firebrick", 0xB22222),
        ("floralwhite", 0xFFFAF0),
        ("forestgreen", 0x228B22),
        ("fuchsia", 0xFF00FF),
        ("gainsboro", 0xDCDCDC),
        ("ghostwhite", 0xF8F8FF),
        ("gold", 0xFFD700),
        ("goldenrod", 0xDAA520),
        ("gray", 0x808080),
        ("green", 0x008000),
        ("greenyellow", 0xADFF2F),
        ("grey", 0x808080),
        ("honeydew", 0xF0FFF0),
        ("hotpink", 0xFF69B4),
        ("indianred", 0xCD5C5C),
        ("indigo", 0x4B0082),
        ("ivory", 0xFFFFF0),
        ("khaki", 0xF0E68C),
        ("lavender", 0xE6E6FA),
        ("lavenderblush", 0xFFF0F5),
        ("lawngreen", 0x7CFC00),
        ("lemonchiffon", 0xFFFACD),
        ("lightblue", 0xADD8E6),
        ("lightcoral", 0xF08080),
        ("lightcyan", 0xE0FFFF),
        ("lightgoldenrodyellow", 0xFAFAD2),
        ("lightgray", 0xD3D3D3),
        ("lightgreen", 0x90EE90),
        ("lightgrey", 0xD3D3D3),
        ("lightpink", 0xFFB6C1),
        ("lightsalmon", 0xFFA07A),
        ("lightseagreen", 0x20B2AA),
        ("lightskyblue", 0x87CEFA),
        ("lightslategray", 0x778899),
        ("lightslategrey", 0x778899),
        ("lightsteelblue", 0xB0C4DE),
        ("lightyellow", 0xFFFFE0),
        ("lime", 0x00FF00),
        ("limegreen", 0x32CD32),
        ("linen", 0xFAF0E6),
        ("magenta", 0xFF00FF),
        ("maroon", 0x800000),
        ("mediumaquamarine", 0x66CDAA),
        ("mediumblue", 0x0000CD),
        ("mediumorchid", 0xBA55D3),
        ("mediumpurple", 0x9370DB),
        ("mediumseagreen", 0x3CB371),
        ("mediumslateblue", 0x7B68EE),
        ("mediumspringgreen", 0x00FA9A),
        ("mediumturquoise", 0x48D1CC),
        ("mediumvioletred", 0xC71585),
        ("midnightblue", 0x191970),
        ("mintcream", 0xF5FFFA),
        ("mistyrose", 0xFFE4E1),
        ("moccasin", 0xFFE4B5),
        ("navajowhite", 0xFFDEAD),
        ("navy", 0x000080),
        ("oldlace", 0xFDF5E6),
        ("olive", 0x808000),
        ("olivedrab", 0x6B8E23),
        ("orange", 0xFFA500),
        ("orangered", 0xFF4500),
        ("orchid", 0xDA70D6),
        ("palegoldenrod", 0xEEE8AA),
        ("palegreen", 0x98FB98),
        ("paleturquoise", 0xAFEEEE),
        ("palevioletred", 0xDB7093),
        ("papayawhip", 0xFFEFD5),
        ("peachpuff", 0xFFDAB9),
        ("peru", 0xCD853F),
        ("pink", 0xFFC0CB),
        ("plum", 0xDDA0DD),
        ("powderblue", 0xB0E0E6),
        ("purple", 0x800080),
        ("rebeccapurple", 0x663399),
        ("red", 0xFF0000),
        ("rosybrown", 0xBC8F8F),
        ("royalblue", 0x4169E1),
        ("saddlebrown", 0x8B4513),
        ("salmon", 0xFA8072),
        ("sandybrown", 0xF4A460),
        ("seagreen", 0x2E8B57),
        ("seashell", 0xFFF5EE),
        ("sienna", 0xA0522D),
        ("silver", 0xC0C0C0),
        ("skyblue", 0x87CEEB),
        ("slateblue", 0x6A5ACD),
        ("slategray", 0x708090),
        ("slategrey", 0x708090),
        ("snow", 0xFFFAFA),
        ("springgreen", 0x00FF7F),
        ("steelblue", 0x4682B4),
        ("tan", 0xD2B48C),
        ("teal", 0x008080),
        ("thistle", 0xD8BFD8),
        ("tomato", 0xFF6347),
        ("turquoise", 0x40E0D0),
        ("violet", 0xEE82EE),
        ("wheat", 0xF5DEB3),
        ("white", 0xFFFFFF),
        ("whitesmoke", 0xF5F5F5),
        ("yellow", 0xFFFF00),
        ("yellowgreen", 0x9ACD32),
    };

    /// <summary>
    /// Keyword lookup ignores case, so Navy and NAVY both resolve; values in the table carry no
    /// alpha, so callers add the opaque alpha bits.
    /// </summary>
    private static readonly FrozenDictionary<string, uint> ValuesByName = BuildValuesByName();
    /// <summary>
    /// Reverse lookup keyed by the 24-bit RGB value; where two keywords share a value, the one
    /// earlier in the table is kept.
    /// </summary>
    private static readonly FrozenDictionary<uint, string> NamesByValue = BuildNamesByValue();

    /// <summary>The CSS name of this color, or <c>null</c> if it has no keyword.</summary>
    public bool TryGetKnownName([NotNullWhen(true)] out string? name)
    {
        // Only alpha 0 with all RGB bits set, the value of Transparent, is named; other fully
        // transparent colors fall through and get no name.
        if (IsTransparent && (_argb & 0x00FFFFFFu) == 0x00FFFFFFu)
        {
            name = "transparent";
            return true;
        }

        // Keywords name opaque colors only, so a translucent color returns false even when its RGB
        // matches a keyword.
        if (IsOpaque && NamesByValue.TryGetValue(_argb & 0x00FFFFFFu, out name))
            return true;

        name = null;
        return false;
    }

    /// <summary>
    /// The provider argument is not used; null input throws ArgumentNullException and unparsable
    /// text throws FormatException.
    /// </summary>
    public static ReportColor Parse(string s, IFormatProvider? provider = null)
    {
        ArgumentNullException.ThrowIfNull(s);
        return TryParse(s.AsSpan(), out ReportColor color)
            ? color
            : throw new FormatException($"'{s}' is not a valid color. Use #RRGGBB, #AARRGGBB, rgb(...), rgba(...) or a CSS color name.");
    }

    /// <summary>
    /// A null string becomes an empty span, which the span overload rejects, so null returns false
    /// instead of throwing.
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ReportColor result)
        => TryParse(s.AsSpan(), out result);

    public static bool TryParse([NotNullWhen(true)] string? s, out ReportColor result)
        => TryParse(s.AsSpan(), out result);

    public static bool TryParse(ReadOnlySpan<char> s, out ReportColor result)
    {
        // Surrounding whitespace is ignored, so " #fff " parses like "#fff".
        s = s.Trim();
        result = default;
        if (s.IsEmpty) return false;

        // The # is stripped before the hex reader sees the digits, so its length checks count
        // digits only.
        if (s[0] == '#')
            return TryParseHex(s[1..], out result);

        // Any text starting with rgb in any case is handed whole, prefix included, to
        // TryParseFunctional, and its result is returned without trying the keyword table.
        if (s.StartsWith("rgb", StringComparison.OrdinalIgnoreCase))
            return TryParseFunctional(s, out result);

        // Checked before the table because transparent is not one of its entries and needs alpha
        // 0.
        if (s.Equals("transparent", StringComparison.OrdinalIgnoreCase))
        {
            result = Transparent;
            return true;
        }

        // The span is copied to a string because the frozen dictionary is keyed by string.
        if (ValuesByName.TryGetValue(s.ToString(), out uint argb))
        {
            // Table values are 24-bit, so the alpha bits are ORed in to make the named color
            // opaque.
            result = new ReportColor(0xFF000000u | argb);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Dispatches purely on digit count: 3, 6 or 8 digits are accepted and any other length,
    /// including 4, fails.
    /// </summary>
    private static bool TryParseHex(ReadOnlySpan<char> hex, out ReportColor result)
    {
        result = default;

        switch (hex.Length)
        {
            case 3: // #RGB
                if (!TryHexNibble(hex[0], out int r3) || !TryHexNibble(hex[1], out int g3) || !TryHexNibble(hex[2], out int b3))
                    return false;
                // Multiplying a nibble by 17 repeats the digit, so #A3F expands to #AA33FF: A is
                // 10 and 10 × 17 = 170, which is 0xAA.
                result = FromRgb((byte)(r3 * 17), (byte)(g3 * 17), (byte)(b3 * 17));
                return true;

            case 6: // #RRGGBB
                // Six digits give only RGB, so full alpha is added; #336699 becomes 0xFF336699.
                if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint rgb))
                    return false;
                result = FromArgb(0xFF000000u | rgb);
                return true;

            case 8: // #AARRGGBB
                if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb))
                    return false;
                // Eight digits are taken as they are with alpha first, so #80FF0000 is red at
                // about half opacity.
                result = new ReportColor(argb);
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Accepts only ASCII hex digits in either case and reports -1 through value for anything else,
    /// so callers can rely on the bool result alone.
    /// </summary>
    internal static bool TryHexNibble(char c, out int value)
    {
        value = c switch
        {
            >= '0' and <= '9' => c - '0',
            >= 'a' and <= 'f' => c - 'a' + 10,
            >= 'A' and <= 'F' => c - 'A' + 10,
            _ => -1,
        };
        return value >= 0;
    }

    /// <summary>
    /// Accepts a plain integer from 0 to 255 under invariant culture; 256, -1 or a decimal such as
    /// 12.5 fail and leave value at 0.
    /// </summary>
    internal static bool TryParseChannel(ReadOnlySpan<char> text, out byte value)
    {
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) && n is >= 0 and <= 255)
        {
            value = (byte)n;
            return true;
        }

        value = 0;
        return false;
    }

    /// <summary>
    /// Any alpha-0 color prints as transparent whatever its RGB bits; opaque colors print six hex
    /// digits and translucent ones eight, alpha first.
    /// </summary>
    public override string ToString()
    {
        if (IsTransparent)
            return "transparent";

        // X6 and X8 pad with zeros, so 0xFF0000FF prints as #0000FF rather than #FF.
        return IsOpaque
            ? $"#{_argb & 0x00FFFFFFu:X6}"
            : $"#{_argb:X8}";
    }

    // Format and provider are ignored.
    public string ToString(string? format, IFormatProvider? formatProvider) => ToString();

    /// <summary>
    /// Formats through ToString, so format and provider are ignored here too; when destination is
    /// too short nothing is written and charsWritten is 0.
    /// </summary>
    public bool TryFormat(Span<char> destination, out int charsWritten, ReadOnlySpan<char> format,
        IFormatProvider? provider)
    {
        string text = ToString();
        if (text.AsSpan().TryCopyTo(destination))
        {
            charsWritten = text.Length;
            return true;
        }

        charsWritten = 0;
        return false;
    }

    /// <summary>
    /// Keys compare ordinally and ignore case, so the names in CssColors must stay unique under
    /// that comparison for the frozen dictionary to build.
    /// </summary>
    private static FrozenDictionary<string, uint> BuildValuesByName()
        => CssColors.ToFrozenDictionary(p => p.Name, p => p.Value, StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Built through an ordinary Dictionary with TryAdd because the repeated values that become
    /// keys here must be tolerated rather than rejected.
    /// </summary>
    private static FrozenDictionary<uint, string> BuildNamesByValue()
    {
        var names = new Dictionary<uint, string>();
        foreach ((string name, uint value) in CssColors)
            names.TryAdd(value, name); // first keyword wins where CSS names share a value (gray/grey, aqua/cyan)
        return names.ToFrozenDictionary();
    }
}
