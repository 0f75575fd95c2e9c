/*
 * Reads one weight frame from a serial scale and can send a zero command; each call opens the port
 * only for its own duration. ReadWeight collects a frame with OkuCerceve, takes the first number
 * in it through AgirlikRegex and judges stability from marker text. Parse failures and port errors
 * come back as an unstable zero reading with a message instead of an exception, and port errors
 * are also passed to HataKaydi.
 */
using System.Text.RegularExpressions;
using System.IO.Ports;

namespace NorsaVio.Cihaz.Donanim;

/// <summary>Anlık ağırlık okuması. <paramref name="Stable"/> false ise okuma kararsız.</summary>
public record ScaleReading(double WeightKg, bool Stable, string? Message = null);

/// <summary>
/// Seri portlu terazi. Sayı ayrıştırma
/// <see cref="System.Text.RegularExpressions.Regex"/> ile yapılır.
/// </summary>
public sealed class SerialScaleDevice : IScaleDevice
{
    /// <summary>
    /// Matches an optional minus sign, digits, and an optional dot or comma decimal part; a leading
    /// plus is not captured, so "+1.20" gives 1.20.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex AgirlikRegex =
        new(@"(-?\d+[.,]?\d*)", System.Text.RegularExpressions.RegexOptions.Compiled);

    private readonly string _port;
    private readonly int _baud;
    private readonly string _protokol;

    public SerialScaleDevice(string comPort, int baud, string protokol)
    {
        _port = comPort;
        _baud = baud;
        _protokol = protokol;
    }

    public bool Available => SerialDrawerDevice.PortVar(_port);

    public ScaleReading ReadWeight()
    {
        try
        {
            using SerialPort sp = new(_port, _baud) { ReadTimeout = 1500 };
            sp.Open();
            string satir = OkuCerceve(sp);
            Match m = AgirlikRegex.Match(satir);
            if (!m.Success)
            {
                return new ScaleReading(0, false, "Ağırlık ayrıştırılamadı: " + Kisalt(satir));
            }
            // Commas become dots and parsing uses the invariant culture, so "0,745" and "0.745"
            // both give 0.745 whatever the machine's locale.
            double kg = double.Parse(m.Groups[1].Value.Replace(',', '.'),
                                     System.Globalization.CultureInfo.InvariantCulture);
            // "ST" içeren ya da "US" içermeyen çerçeve kararlı sayılır.
            bool kararli = satir.Contains("ST", StringComparison.OrdinalIgnoreCase)
                           || !satir.Contains("US", StringComparison.OrdinalIgnoreCase);
            // Example: "US,GS,  1.20kg" contains "US" but not "ST", so it counts as unstable; a
            // bare "1.20kg" has neither marker and counts as stable.
            return new ScaleReading(kg, kararli);
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex);
            return new ScaleReading(0, false, "Terazi okunamadı: " + ex.Message);
        }
    }

    public bool Zero()
    {
        try
        {
            using SerialPort sp = new(_port, _baud) { WriteTimeout = 1000 };
            sp.Open();
            // Sends the single character Z; true only means the write went out, since no reply is
            // read.
            sp.Write(new[] { 'Z' }, 0, 1);
            return true;
        }
        catch
        {
            return false;
        }
    }

    private static string OkuCerceve(SerialPort sp)
    {
        // Çerçeve '\n' ile ya da 64 karakterden sonra biter; zaman aşımında
        // o ana kadar okunan metin döner.
        System.Text.StringBuilder sb = new();
        // Two limits apply: this 1500 ms overall deadline and the port's ReadTimeout for each
        // byte. A timeout ends the loop and keeps what was already read, and the final Trim
        // removes the line end and padding before parsing.
        DateTime bitis = DateTime.Now.AddMilliseconds(1500);
        while (DateTime.Now < bitis)
        {
            try { sb.Append((char)sp.ReadByte()); }
            catch (TimeoutException) { break; }
            if (sb.Length > 64 || sb[^1] == '\n') { break; }
        }
        return sb.ToString().Trim();
    }

    /// <summary>
    /// Limits raw frame text quoted in error messages to 40 characters.
    /// </summary>
    private static string Kisalt(string s) => s.Length <= 40 ? s : s[..40];
}
