/*
 * Parses a theme colour written as "H S% L%" and turns it into 8-bit RGB using the standard
 * chroma-based HSL formula.
 */
using System.Globalization;

namespace NorsaVio.Uygulama.Tema;

/// <summary>
/// Temanın "H S% L%" biçimindeki rengini 8 bitlik RGB kanallarına çevirir.
/// </summary>
public static class Hsl
{
    public static (byte R, byte G, byte B) Coz(string ham)
    {
        // Any run of spaces or tabs separates the parts, so "210  40%\t50%" still gives three
        // parts.
        var parca = ham.Trim().Split([' ', '\t'], StringSplitOptions.RemoveEmptyEntries);
        if (parca.Length != 3) throw new FormatException($"üç bileşen beklendi: '{ham}'");
        double h = Boyut(parca[0]);
        double s = Boyut(parca[1]) / 100.0;
        double l = Boyut(parca[2]) / 100.0;

        // Worked case "210 40% 50%": c = 0.4, x = 0.2, m = 0.3; hue 210 falls in the <240 sector,
        // giving (0, 0.2, 0.4).
        double c = (1 - Math.Abs(2 * l - 1)) * s;
        double x = c * (1 - Math.Abs(h / 60 % 2 - 1));
        double m = l - c / 2;
        var (r1, g1, b1) = (h % 360) switch
        {
            < 60  => (c, x, 0.0),
            < 120 => (x, c, 0.0),
            < 180 => (0.0, c, x),
            < 240 => (0.0, x, c),
            < 300 => (x, 0.0, c),
            _     => (c, 0.0, x),
        };
        // Adding m gives (0.3, 0.5, 0.7), so 76.5, 127.5 and 178.5 round up to (77, 128, 179).
        return (Kanal(r1 + m), Kanal(g1 + m), Kanal(b1 + m));

        // 8bit kanal: tam yarıda sıfırdan uzağa (yukarı) yuvarlanır, 0–255 aralığına sıkıştırılır.
        static byte Kanal(double v) => (byte)Math.Clamp(
            Math.Round(v * 255, MidpointRounding.AwayFromZero), 0, 255);
    }

    // Sondaki '%' atılır, sayı değişmez kültürle okunur.
    internal static double Boyut(string s) =>
        double.Parse(s.TrimEnd('%'), CultureInfo.InvariantCulture);
}
