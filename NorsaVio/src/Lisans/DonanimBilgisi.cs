/*
 * Holds the hardware fields sent with licence activation. Bos is an empty fingerprint that keeps
 * only the machine name, and DiskVar tells whether a disk serial was read.
 */
using System;

namespace NorsaVio.Lisans;

/// <summary>
/// Cihaz parmak izi: disk seri numarası ve modeli, ana kart üreticisi/seri numarası,
/// SMBIOS UUID ve makine adı.
/// </summary>
public sealed record DonanimBilgisi(string DiskSerial, string DiskModel, string BaseboardManufacturer, string BaseboardSerial, string SmbiosUuid, string Hostname)
{
    public static DonanimBilgisi Bos => new("", "", "", "", "", Environment.MachineName);
    public bool DiskVar => !string.IsNullOrWhiteSpace(DiskSerial);
}
