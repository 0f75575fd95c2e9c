/*
 * Drives a two-line serial customer display, opening the port anew for each call and sending the
 * clear byte, followed by two fixed-width lines when there is text. Every port or write error is
 * caught and returned as false, so a missing display never throws into the caller.
 */
using System.IO.Ports;

namespace NorsaVio.Cihaz.Donanim;

/// <summary>
/// Seri portlu 20×2 çift satır müşteri ekranı.
/// </summary>
public sealed class SerialDisplayDevice : IDisplayDevice
{
    /// <summary>Ekranı temizleme komutu (FF).</summary>
    private const byte ClearCmd = 0x0C;

    private readonly string _port;
    private readonly int _baud;

    public SerialDisplayDevice(string comPort, int baud)
    {
        _port = comPort;
        _baud = baud;
    }

    /// <summary>
    /// Only checks that the system lists the port name, not that a display answers on it.
    /// </summary>
    public bool Available => SerialDrawerDevice.PortVar(_port);

    /// <summary>
    /// Ekranı temizler ve iki satırı yazar: her satır 20 karaktere tamamlanır,
    /// taşan kısım kırpılır.
    /// </summary>
    public bool ShowText(string line1, string line2)
    {
        try
        {
            using SerialPort sp = Ac();
            // Both lines go out back to back after the clear byte with no separator; Satir keeps
            // each one exactly 20 characters long.
            sp.Write(new[] { ClearCmd }, 0, 1);
            sp.Write(Satir(line1));
            sp.Write(Satir(line2));
            return true;
        }
        catch
        {
            return false;
        }
    }

    public bool Clear()
    {
        try
        {
            using SerialPort sp = Ac();
            sp.Write(new[] { ClearCmd }, 0, 1);
            return true;
        }
        catch
        {
            return false;
        }
    }

    private SerialPort Ac()
    {
        SerialPort sp = new(_port, _baud)
        {
            WriteTimeout = 1000,
        };
        sp.Open();
        return sp;
    }

    private static string Satir(string? s)
    {
        string str = s ?? string.Empty;
        // Example: "ELMA" becomes "ELMA" plus 16 spaces, and a 25-character name keeps only its
        // first 20 characters.
        return str.Length <= 20 ? str.PadRight(20) : str.Substring(0, 20);
    }
}
