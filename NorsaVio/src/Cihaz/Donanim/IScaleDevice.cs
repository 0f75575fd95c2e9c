/*
 * Contract for a scale: ReadWeight returns a ScaleReading and Zero reports success.
 */
namespace NorsaVio.Cihaz.Donanim;

public interface IScaleDevice
{
    ScaleReading ReadWeight();
    bool Zero();
    bool Available { get; }
}
