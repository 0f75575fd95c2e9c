/*
 * Converts between OKLCH colours and 8-bit sRGB, and mixes colours. Coz parses CSS-style oklch()
 * text into a Renk. Rgb passes through OKLab and linear sRGB to clamped bytes, and Hex formats
 * those bytes. Olc runs the inverse path from bytes to OKLCH, and Karistir interpolates two Renk
 * values, with TonKaristir taking the shorter way round the hue circle.
 */
using System;
using System.Globalization;

namespace NorsaVio.Uygulama.Tema;

/// <summary>
/// OKLCH renk uzayı (L 0–1, C sınırsız, H 0–360°) ile sRGB arasında dönüşüm ve karışım.
/// </summary>
public static class Oklch
{
    public readonly record struct Renk(double L, double C, double H);

    /// <summary>"oklch(68% 0.16 150)" biçimini ayrıştırır. Ondalık ayraç her zaman '.': cihazın diline bağlı değil.</summary>
    public static Renk Coz(string ham)
    {
        var s = ham.Trim();
        if (!s.StartsWith("oklch(", StringComparison.OrdinalIgnoreCase) || !s.EndsWith(')'))
            throw new FormatException("oklch yazımı beklendi: '" + ham + "'");
        // Strips the six-character prefix and the closing parenthesis; for example, "oklch(68%
        // 0.16 150)" leaves "68% 0.16 150".
        var icerik = s[6..^1].Trim();
        if (icerik.Contains('/')) throw new FormatException("alfa kanalı desteklenmiyor: '" + ham + "'");
        var parca = icerik.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (parca.Length != 3) throw new FormatException("üç bileşen beklendi: '" + ham + "'");
        // Sayi turns a percentage into a fraction, so 68% gives L 0.68; a percent sign is accepted
        // on any of the three components.
        return new Renk(Sayi(parca[0]), Sayi(parca[1]), Sayi(parca[2]));
    }

    public static string Hex(Renk r)
    {
        var (k, y, m) = Rgb(r);
        return $"#{k:X2}{y:X2}{m:X2}";
    }

    public static string Hex(string ham) => Hex(Coz(ham));

    public static (byte K, byte Y, byte M) Rgb(Renk r)
    {
        // OKLab → doğrusal sRGB → kodlanmış sRGB, her kanal 0..1'e sıkıştırılır.
        var a = r.H * Math.PI / 180;
        var okA = r.C * Math.Cos(a);
        var okB = r.C * Math.Sin(a);

        // These are cube-rooted cone responses; the cubing below undoes the Math.Cbrt step used in
        // Olc.
        var l = r.L + 0.3963377774 * okA + 0.2158037573 * okB;
        var m = r.L - 0.1055613458 * okA - 0.0638541728 * okB;
        var s = r.L - 0.0894841775 * okA - 1.2914855480 * okB;

        var l3 = l * l * l;
        var m3 = m * m * m;
        var s3 = s * s * s;

        double dogrusalK = 4.0767416621 * l3 - 3.3077115913 * m3 + 0.2309699292 * s3;
        double dogrusalY = -1.2684380046 * l3 + 2.6097574011 * m3 - 0.3413193965 * s3;
        double dogrusalM = -0.0041960863 * l3 - 0.7034186147 * m3 + 1.7076147010 * s3;

        // Out-of-gamut results are not mapped back into the gamut; each channel is clamped on its
        // own in Kanal.
        return (Kanal(dogrusalK), Kanal(dogrusalY), Kanal(dogrusalM));
    }

    static byte Kanal(double dogrusal)
    {
        // IEC 61966-2-1 aktarım eğrisi.
        double d = dogrusal <= 0.0031308
            ? 12.92 * dogrusal
            : 1.055 * Math.Pow(dogrusal, 1.0 / 2.4) - 0.055;
        // Bayt sınırına yuvarla (AwayFromZero).
        return (byte)Math.Clamp(Math.Round(d * 255.0, MidpointRounding.AwayFromZero), 0, 255);
    }

    public static Renk Olc(byte kirmizi, byte yesil, byte mavi)
    {
        // Each byte is decoded to linear light before the matrices are applied, which is the
        // reverse of Kanal.
        double r = Dogrusal(kirmizi), g = Dogrusal(yesil), b = Dogrusal(mavi);
        double l = 0.4122214708 * r + 0.5363325363 * g + 0.0514459929 * b;
        double m = 0.2119034982 * r + 0.6806995451 * g + 0.1073969566 * b;
        double s = 0.0883024619 * r + 0.2817188376 * g + 0.6299787005 * b;
        double l1 = Math.Cbrt(l), m1 = Math.Cbrt(m), s1 = Math.Cbrt(s);
        double okL = 0.2104542553 * l1 + 0.7936177850 * m1 - 0.0040720468 * s1;
        double okA = 1.9779984951 * l1 - 2.4285922050 * m1 + 0.4505937099 * s1;
        double okB = 0.0259040371 * l1 + 0.7827717662 * m1 - 0.8086757660 * s1;
        double c = Math.Sqrt(okA * okA + okB * okB);
        double h = Math.Atan2(okB, okA) * 180 / Math.PI;
        // Atan2 returns values from -180 to 180, so negative hues are shifted into the 0 to 360
        // range.
        if (h < 0) h += 360;
        return new Renk(okL, c, h);
    }

    static double Dogrusal(byte deger)
    {
        double u = deger / 255.0;
        return u <= 0.04045 ? u / 12.92 : Math.Pow((u + 0.055) / 1.055, 2.4);
    }

    /// <summary>İki rengi OKLCH'de doğrusal karıştırır; kroma ile ton ayrı ayrı ortalanır, gri renk tonu belirlemez.</summary>
    public static Renk Karistir(Renk ilk, Renk ikinci, double ilkOrani)
    {
        // The ratio is clamped so that out-of-range values cannot extrapolate; a ratio of 1
        // returns ilk's L and C, and 0 returns ikinci's.
        var oran = Math.Clamp(ilkOrani, 0, 1);
        var l = ilk.L * oran + ikinci.L * (1 - oran);
        var c = ilk.C * oran + ikinci.C * (1 - oran);
        double h;
        // A chroma below 0.002 counts as grey, and its hue is ignored; mixing a grey with a colour
        // of H 150 keeps 150 instead of drifting toward the grey's arbitrary hue.
        if (ilk.C < 0.002) h = ikinci.H;
        else if (ikinci.C < 0.002) h = ilk.H;
        else h = TonKaristir(ilk.H, ikinci.H, oran);
        return new Renk(l, c, h);
    }

    static double TonKaristir(double ilk, double ikinci, double ilkOrani)
    {
        // fark is the signed shortest hue distance, between -180 and 180; for ilk 350 and ikinci
        // 10 it is (20 % 360 + 540) % 360 - 180 = 20, so the mix passes through 0 instead of
        // crossing 180.
        var fark = ((ikinci - ilk) % 360 + 540) % 360 - 180;
        // Continuing the example with ilkOrani 0.5, 350 + 20 × 0.5 = 360, and 360 % 360 gives 0.
        var sonuc = (ilk + fark * (1 - ilkOrani)) % 360;
        return sonuc < 0 ? sonuc + 360 : sonuc;
    }

    internal static double Sayi(string s) =>
        double.Parse(s.TrimEnd('%'), CultureInfo.InvariantCulture) * (s.EndsWith('%') ? 0.01 : 1);
}
