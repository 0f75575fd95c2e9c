/*
 * Maps a brand name to a factory that builds an IOkcDevice from a DeviceConfig.
 */
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Cihaz.Registry;

// Marka -> fabrika.
public interface IOkcSurucuFabrikasi
{
    string Marka { get; }
    string Aciklama { get; }
    IOkcDevice Olustur(DeviceConfig config);
}
