/*
 * Factory for the Inpos brand; it builds a RealInposDevice and does not pass the given
 * configuration on to it.
 */
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Cihaz.Registry;

/// <summary>InPOS — <c>inposext.dll</c>, TCP/IP.</summary>
public sealed class InposSurucuFabrikasi : IOkcSurucuFabrikasi
{
    public string Marka => "Inpos";
    public string Aciklama => "InPOS (inposext.dll, TCP/IP — cihaz PC'ye bağlanır)";
    public IOkcDevice Olustur(DeviceConfig config) => new RealInposDevice();
}
