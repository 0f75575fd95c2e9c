/*
 * Contract for a cash drawer: Open reports success, and IsOpen and Available expose its state.
 */
namespace NorsaVio.Cihaz.Donanim;

public interface IDrawerDevice
{
    bool Open();
    bool IsOpen { get; }
    bool Available { get; }
}
