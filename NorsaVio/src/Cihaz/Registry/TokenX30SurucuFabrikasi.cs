/*
 * Factory registered under the TokenX30 brand name; it builds a TokenX30Device from the device
 * configuration it is given.
 */
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Cihaz.Registry;

/// <summary>
/// Token X30TR / 300TR — IntegrationHub, USB (<see cref="TokenX30Device"/>).
/// </summary>
public sealed class TokenX30SurucuFabrikasi : IOkcSurucuFabrikasi
{
    public string Marka => "TokenX30";
    public string Aciklama => "Token X30TR / 300TR (IntegrationHub, USB)";
    public IOkcDevice Olustur(DeviceConfig config) => new TokenX30Device(config);
}
