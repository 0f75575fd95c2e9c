/*
 * Opens a cash drawer by writing a configured byte sequence to a serial port, which is held open
 * only for that write. The sequence is parsed from hex text once, in the constructor. PortVar is
 * shared with the display and scale classes to check that a port name exists.
 */
using System.IO.Ports;

namespace NorsaVio.Cihaz.Donanim;

/// <summary>
/// Seri portlu para çekmecesi — yapılandırılan tetik baytları porta yazılır,
/// geri cevap aranmaz.
/// </summary>
public sealed class SerialDrawerDevice : IDrawerDevice
{
    private readonly string _port;
    private readonly byte[] _kick;

    public SerialDrawerDevice(string comPort, string kickHex)
    {
        _port = comPort;
        // Parsing happens once, here: a null or blank setting gives an empty array, so Open writes
        // nothing and still returns true, and a token that is not hex makes Convert.ToByte throw
        // from this constructor.
        _kick = HexAyristir(kickHex);
    }

    public bool IsOpen { get; private set; }

    public bool Available => PortVar(_port);

    public bool Open()
    {
        try
        {
            using SerialPort sp = new(_port) { WriteTimeout = 1000 };
            // The port is created from its name alone, so SerialPort's default baud rate and
            // framing apply, unlike the display and scale ports.
            sp.Open();
            sp.Write(_kick, 0, _kick.Length);
            // Set after any successful write and not cleared in this class; it records that a kick
            // was sent, not whether the drawer is physically open.
            IsOpen = true;
            return true;
        }
        catch
        {
            return false; // port yok ya da kilitli
        }
    }

    /// <summary>
    /// Case-insensitive match against the port names the system reports, so "com3" finds COM3.
    /// </summary>
    internal static bool PortVar(string port) =>
        Array.Exists(SerialPort.GetPortNames(),
                     n => string.Equals(n, port, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// "1B 70 00 19 69" → {0x1B, 0x70, 0x00, 0x19, 0x69}. Haneler boşlukla ayrılır,
    /// fazla boşluklar yok sayılır.
    /// </summary>
    private static byte[] HexAyristir(string? hex) =>
        (hex ?? "")
        .Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        .Select(h => Convert.ToByte(h, 16))
        .ToArray();
}
