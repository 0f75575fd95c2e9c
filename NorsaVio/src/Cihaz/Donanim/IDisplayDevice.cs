/*
 * Contract for a two-line text display: ShowText and Clear return success as a bool.
 */
namespace NorsaVio.Cihaz.Donanim;

public interface IDisplayDevice
{
    bool ShowText(string line1, string line2);
    bool Clear();
    bool Available { get; }
}
