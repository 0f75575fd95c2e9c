/*
 * Checks a barcode value against its format, appends or verifies its check digit, then turns the
 * ZXing module pattern into drawable bars and text labels. Ciz drives the path: DegerGecerliMi,
 * then Tamamla, then Parcala splits the modules into segments, and Yerlestir places those segments
 * left to right as bar rectangles and text anchors. Bad input at any step becomes an error box
 * instead of an exception. Karekod separately copies a ZXing QR matrix into a boolean grid.
 */
using System.Text.RegularExpressions;
using ZXing.OneD;

namespace NorsaVio.Uygulama.Etiket;

public static partial class EtiketBarkodu
{
    /// <summary>
    /// Drawing units: each module is 2 wide and normal bars are 48 tall; text height and the gap
    /// above text are used both for row height and for text position.
    /// </summary>
    public const double ModulGenisligi = 2.0, CubukBoyu = 48.0;
    public const double YaziBoyu = 14.0, YaziPayi = 1.0;

    /// <summary>
    /// Estimates text width as 0.6 of the height per character, e.g. six digits at height 14 give 6
    /// × 14 × 0.6 = 50.4.
    /// </summary>
    public static double YaziGenisligi(string metin, double boy = YaziBoyu) => metin.Length * boy * 0.6;

    /// <summary>
    /// The numeric patterns accept the length with or without the check digit, so Tamamla can later
    /// either append it or verify it.
    /// </summary>
    [GeneratedRegex(@"^\d{12,13}$")] private static partial Regex Ean13Re();
    [GeneratedRegex(@"^\d{7,8}$")] private static partial Regex Ean8Re();
    [GeneratedRegex(@"^\d{11,12}$")] private static partial Regex UpcRe();
    [GeneratedRegex(@"^\d{13,14}$")] private static partial Regex Itf14Re();
    [GeneratedRegex(@"^[0-9A-Z\-. $/+%]+$")] private static partial Regex Code39Re();

    public static bool DegerGecerliMi(string format, string deger)
    {
        // Null and surrounding spaces are treated as empty, so a blank value is never valid.
        var d = (deger ?? "").Trim();
        if (d.Length == 0) return false;
        return format switch
        {
            "EAN13" => Ean13Re().IsMatch(d),
            "EAN8" => Ean8Re().IsMatch(d),
            "UPC" => UpcRe().IsMatch(d),
            "ITF14" => Itf14Re().IsMatch(d),
            "CODE39" => Code39Re().IsMatch(d),
            "CODE128" => true,
            _ => false,
        };
    }

    /// <summary>
    /// Only meaningful for '0' to '9', which the patterns guarantee before any check digit is
    /// computed.
    /// </summary>
    private static int Hane(char c) => c - '0';

    public static int Ean13Kontrol(string d)
    {
        var toplam = 0;
        // Weights alternate 1,3 from the left. Example 400638133393 sums to 89, so the result is
        // (10 − 9) % 10 = 1; the outer % 10 turns a sum ending in 0 into 0 rather than 10.
        for (var j = 0; j < 12; j++) toplam += Hane(d[j]) * (j % 2 == 1 ? 3 : 1);
        return (10 - toplam % 10) % 10;
    }

    public static int Ean8Kontrol(string d)
    {
        var toplam = 0;
        // EAN-8 starts with weight 3 on the first digit, the reverse of the EAN-13 order.
        for (var j = 0; j < 7; j++) toplam += Hane(d[j]) * (j % 2 == 1 ? 1 : 3);
        return (10 - toplam % 10) % 10;
    }

    public static int UpcKontrol(string d)
    {
        var toplam = 0;
        // Even indexes carry weight 3 and odd indexes weight 1 over the first eleven digits.
        for (var j = 1; j < 11; j += 2) toplam += Hane(d[j]);
        for (var j = 0; j < 11; j += 2) toplam += Hane(d[j]) * 3;
        return (10 - toplam % 10) % 10;
    }

    public static int Itf14Kontrol(string d)
    {
        var toplam = 0;
        for (var j = 0; j < 13; j++) toplam += Hane(d[j]) * (3 - j % 2 * 2);
        // Rounds the weighted total up to the next multiple of ten and subtracts, e.g. 87 gives 90
        // − 87 = 3 and 90 gives 0.
        return ((toplam + 9) / 10) * 10 - toplam;
    }

    /// <summary>
    /// Returns the value with its check digit appended when it is one digit short, the same value
    /// when the supplied check digit matches, and null when it does not; other formats pass through
    /// unchanged.
    /// </summary>
    public static string? Tamamla(string format, string d) => format switch
    {
        "EAN13" when d.Length == 12 => d + Ean13Kontrol(d),
        "EAN13" => d.Length == 13 && Hane(d[12]) == Ean13Kontrol(d) ? d : null,
        "EAN8" when d.Length == 7 => d + Ean8Kontrol(d),
        "EAN8" => d.Length == 8 && Hane(d[7]) == Ean8Kontrol(d) ? d : null,
        "UPC" when d.Length == 11 => d + UpcKontrol(d),
        "UPC" => d.Length == 12 && Hane(d[11]) == UpcKontrol(d) ? d : null,
        "ITF14" when d.Length == 13 => d + Itf14Kontrol(d),
        "ITF14" => d.Length == 14 && Hane(d[13]) == Itf14Kontrol(d) ? d : null,
        _ => d,
    };

    public static BarkodCizimi Ciz(string format, string deger, bool metinGoster)
    {
        var d = (deger ?? "").Trim();
        // An empty value is reported as missing and a non-empty one that fails the pattern as
        // invalid.
        if (!DegerGecerliMi(format, d)) return BarkodCizimi.HataKutusu(d.Length > 0 ? "geçersiz barkod" : "barkod yok");
        var tamam = Tamamla(format, d);
        if (tamam is null) return BarkodCizimi.HataKutusu("geçersiz barkod");
        List<Parca> parcalar;
        // Writer or slicing errors on odd input are turned into the same error box as a failed
        // pattern.
        try { parcalar = Parcala(format, tamam, metinGoster); }
        catch (Exception ex) when (ex is ArgumentException or InvalidOperationException or IndexOutOfRangeException)
        {
            return BarkodCizimi.HataKutusu("geçersiz barkod");
        }
        return Yerlestir(parcalar, metinGoster);
    }

    private static bool[] Dilim(bool[] m, int bas, int uzunluk) => m.AsSpan(bas, uzunluk).ToArray();

    private static List<Parca> Parcala(string format, string d, bool metin)
    {
        // Digit text height capped at 20; guard segments extend below the normal bars by half of
        // it plus 1, e.g. 48 + 7 + 1 = 56.
        var rakamBoy = Math.Min(YaziBoyu, 20.0);
        var korumaBoy = CubukBoyu + rakamBoy / 2.0 + 1.0;
        switch (format)
        {
            case "EAN13":
            {
                var m = new EAN13Writer().encode(d);
                var parc = new List<Parca>();
                // An all-false placeholder twelve modules wide reserves room for the leading digit
                // outside the bars without drawing any.
                if (metin) parc.Add(new Parca(new bool[12], d[..1], CubukBoyu, -1));
                parc.Add(new Parca(Dilim(m, 0, 3), "", korumaBoy, 0));
                // Splits the 95 modules into start guard 3, six left digits 42, centre guard 5,
                // six right digits 42 and end guard 3, so guards can be drawn taller.
                parc.Add(new Parca(Dilim(m, 3, 42), d.Substring(1, 6), CubukBoyu, 0));
                parc.Add(new Parca(Dilim(m, 45, 5), "", korumaBoy, 0));
                parc.Add(new Parca(Dilim(m, 50, 42), d.Substring(7, 6), CubukBoyu, 0));
                parc.Add(new Parca(Dilim(m, 92, 3), "", korumaBoy, 0));
                return parc;
            }
            case "EAN8":
            {
                var m = new EAN8Writer().encode(d);
                return new List<Parca>
                {
                    new(Dilim(m, 0, 3), "", korumaBoy, 0),
                    new(Dilim(m, 3, 28), d[..4], CubukBoyu, 0),
                    new(Dilim(m, 31, 5), "", korumaBoy, 0),
                    new(Dilim(m, 36, 28), d.Substring(4, 4), CubukBoyu, 0),
                    new(Dilim(m, 64, 3), "", korumaBoy, 0),
                };
            }
            case "UPC":
            {
                // UPC is encoded as EAN-13 with a leading zero; the outer segments are 10 modules
                // wide so the first and last digit bars stay long together with the guards.
                var m = new EAN13Writer().encode("0" + d);
                var parc = new List<Parca>();
                if (metin) parc.Add(new Parca(new bool[8], d[..1], CubukBoyu, -1));
                parc.Add(new Parca(Dilim(m, 0, 10), "", korumaBoy, 0));
                parc.Add(new Parca(Dilim(m, 10, 35), d.Substring(1, 5), CubukBoyu, 0));
                parc.Add(new Parca(Dilim(m, 45, 5), "", korumaBoy, 0));
                parc.Add(new Parca(Dilim(m, 50, 35), d.Substring(6, 5), CubukBoyu, 0));
                parc.Add(new Parca(Dilim(m, 85, 10), "", korumaBoy, 0));
                // The check digit gets its own right-aligned placeholder after the end guard.
                if (metin) parc.Add(new Parca(new bool[8], d[11..], CubukBoyu, 1));
                return parc;
            }
            case "ITF14":
                return new List<Parca> { new(new ITFWriter().encode(d), d, CubukBoyu, 0) };
            case "CODE39":
                return new List<Parca> { new(new Code39Writer().encode(d), d, CubukBoyu, 0) };
            default:
                return new List<Parca> { new(new Code128Writer().encode(d), d, CubukBoyu, 0) };
        }
    }

    private static BarkodCizimi Yerlestir(List<Parca> parcalar, bool metinGoster)
    {
        var rakamBoy = Math.Min(YaziBoyu, 20.0);
        var ciz = new List<BarkodCubugu>();
        var yaz = new List<BarkodYazisi>();
        double x = 0, toplamY = 0;
        foreach (var (moduller, metin, cubukBoyu, hiza) in parcalar)
        {
            var yaziGenislik = metinGoster ? YaziGenisligi(metin, rakamBoy) : 0.0;
            var parcaGenislik = moduller.Length * ModulGenisligi;
            // Each segment advances by the wider of its bars and its text, rounded up, e.g. 42
            // modules = 84 against 50.4 of text gives 84.
            var pitch = Math.Ceiling(Math.Max(yaziGenislik, parcaGenislik));
            var satirYukseklik = cubukBoyu + (metinGoster && metin.Length > 0 ? rakamBoy + YaziPayi : 0.0);
            toplamY = Math.Max(toplamY, satirYukseklik);

            double lx = 0;
            // When text is wider than the bars, the bars are centred (hiza 0) or pushed right
            // (hiza 1) inside the pitch.
            if (metinGoster && parcaGenislik < yaziGenislik)
            {
                lx = hiza switch
                {
                    0 => Math.Floor((yaziGenislik - parcaGenislik) / 2),
                    1 => Math.Floor(yaziGenislik - parcaGenislik),
                    _ => 0,
                };
            }
            var bitis = -1;
            // Running one step past the end closes a bar still open at the last module;
            // consecutive dark modules merge into one rectangle, e.g. dark, dark, light, dark
            // gives widths 4 and 2.
            for (var j = 0; j <= moduller.Length; j++)
            {
                var dolu = j < moduller.Length && moduller[j];
                if (dolu && bitis < 0) bitis = j;
                else if (!dolu && bitis >= 0)
                {
                    ciz.Add(new BarkodCubugu(x + lx + bitis * ModulGenisligi, 0, (j - bitis) * ModulGenisligi, cubukBoyu));
                    bitis = -1;
                }
            }
            if (metinGoster && metin.Length > 0)
            {
                var yazY = CubukBoyu + 1.0 + rakamBoy;
                // Text is anchored by its left edge, its right edge one unit inside the pitch, or
                // its centre, matching hiza, and wider text starts at the segment edge.
                if (hiza == -1 || lx > 0) yaz.Add(new BarkodYazisi(x, yazY, metin, -1));
                else if (hiza == 1) yaz.Add(new BarkodYazisi(x + pitch - 1, yazY, metin, 1));
                else yaz.Add(new BarkodYazisi(x + pitch / 2, yazY, metin, 0));
            }
            x += pitch;
        }
        // Total width is the sum of all pitches; height is the tallest row, such as 48 + 14 + 1 =
        // 63 for a digit segment with text.
        return new BarkodCizimi(x, toplamY, ciz, yaz, rakamBoy, null);
    }

    public static KarekodCizimi Karekod(string deger)
    {
        var d = (deger ?? "").Trim();
        if (d.Length == 0) return new KarekodCizimi(0, 0, null, "içerik yok");
        try
        {
            // Uses error correction level M and UTF-8 text encoding.
            var matris = ZXing.QrCode.Internal.Encoder
                .encode(d, ZXing.QrCode.Internal.ErrorCorrectionLevel.M,
                    new Dictionary<ZXing.EncodeHintType, object> { [ZXing.EncodeHintType.CHARACTER_SET] = "UTF-8" })
                .Matrix;
            var boyut = matris.Width;
            var koyu = new bool[boyut, boyut];
            for (var satir = 0; satir < boyut; satir++)
                for (var sutun = 0; sutun < boyut; sutun++)
                    koyu[sutun, satir] = matris[sutun, satir] == 1;
            // A 25-module grid returns 33 as the first value and 25 as the second.
            return new KarekodCizimi(boyut + 8, boyut, koyu, null);
        }
        catch (Exception ex) when (ex is ZXing.WriterException or ArgumentException)
        {
            // An encoding failure, such as content too long for any QR version, returns an empty
            // grid with a message.
            return new KarekodCizimi(0, 0, null, "QR üretilemedi");
        }
    }

    /// <summary>
    /// Hiza selects text alignment in Yerlestir: −1 left, 0 centre, 1 right.
    /// </summary>
    private sealed record Parca(bool[] Moduller, string Metin, double CubukBoyu, int Hiza);
}
