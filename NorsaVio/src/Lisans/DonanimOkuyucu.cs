/*
 * Collects a machine fingerprint for licence binding. On Windows, WMI queries fill the disk, board
 * and machine-ID fields; on other systems, POSWS_* environment variables supply them. Every WMI
 * query runs through Dene, so a failing query yields empty strings instead of an exception, and
 * Metin turns missing or unreadable properties into "". The computer name always comes from
 * Environment.MachineName.
 */
using System.Management;
using System.Runtime.Versioning;

namespace NorsaVio.Lisans;

/// <summary>
/// Windows'ta WMI ile gerçek okuma; diğer sistemlerde değerler ortam değişkenlerinden alınır.
/// Tüm okumalar sarılı — sorgu patlarsa o alan boş döner, metot fırlatmaz.
/// </summary>
public sealed class WmiDonanimOkuyucu : IDonanimOkuyucu
{
    public DonanimBilgisi Oku()
    {
        // Unset variables become "" and values are trimmed, matching the empty-on-missing rule of
        // the Windows path.
        string Env(string ad) => Environment.GetEnvironmentVariable(ad)?.Trim() ?? "";

        // Windows dışında donanım bilgisi ortam değişkenleriyle verilir.
        if (OperatingSystem.IsWindows())
        {
            return OkuWindows();
        }
        return new DonanimBilgisi(
            DiskSerial: Env("POSWS_DISK_SERIAL"),
            DiskModel: Env("POSWS_DISK_MODEL"),
            BaseboardManufacturer: Env("POSWS_BOARD_MANUFACTURER"),
            BaseboardSerial: Env("POSWS_BOARD_SERIAL"),
            SmbiosUuid: Env("POSWS_SMBIOS_UUID"),
            Hostname: Environment.MachineName);
    }

    [SupportedOSPlatform("windows")]
    private static DonanimBilgisi OkuWindows()
    {
        // Dene wraps each whole query, so one failure blanks both values of that pair but leaves
        // the other pairs intact.
        var (diskSeri, diskModeli) = Dene(SistemDiski, ("", ""));
        var (anaUretici, anaSeri) = Dene(() => Tek("SELECT Manufacturer, SerialNumber FROM Win32_BaseBoard", "Manufacturer", "SerialNumber"), ("", ""));
        // The UUID is requested for both tuple slots only so that Tek can be reused; the second
        // copy is discarded.
        var (kisitli, _) = Dene(() => Tek("SELECT UUID FROM Win32_ComputerSystemProduct", "UUID", "UUID"), ("", ""));
        return new DonanimBilgisi(
            DiskSerial: diskSeri.Trim(),
            DiskModel: diskModeli.Trim(),
            BaseboardManufacturer: anaUretici.Trim(),
            BaseboardSerial: anaSeri.Trim(),
            SmbiosUuid: kisitli.Trim(),
            Hostname: Environment.MachineName);
    }

    /// <summary>Sistem diskinin seri ve modeli; LogicalDisk -> Partition -> Disk zinciriyle bulunur.</summary>
    [SupportedOSPlatform("windows")]
    private static (string Seri, string Model) SistemDiski()
    {
        // For example, C:\Windows\system32 gives the root C:\ and, after trimming, C:, which is
        // the form Win32_LogicalDisk uses for DeviceID.
        var diskKok = (Path.GetPathRoot(Environment.SystemDirectory) ?? @"C:\").TrimEnd('\\');
        using var parts = new ManagementObjectSearcher(
            $"ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{diskKok}'}} WHERE AssocClass=Win32_LogicalDiskToPartition");
        foreach (var part in parts.Get())
        {
            using var drives = new ManagementObjectSearcher(
                $"ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{part["DeviceID"]}'}} WHERE AssocClass=Win32_DiskDriveToDiskPartition");
            // Returns the first disk of the first partition found; later partitions or disks are
            // never examined.
            foreach (var drive in drives.Get())
            {
                return (Metin(drive, "SerialNumber"), Metin(drive, "Model"));
            }
        }

        // Zincir sonuç vermezse ilk diske düşülür.
        return Tek("SELECT SerialNumber, Model FROM Win32_DiskDrive WHERE Index=0", "SerialNumber", "Model");
    }

    /// <summary>
    /// Runs a query and returns two properties of the first result only; no result gives two empty
    /// strings.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static (string A, string B) Tek(string sorgu, string a, string b)
    {
        using var searcher = new ManagementObjectSearcher(sorgu);
        foreach (var obj in searcher.Get())
        {
            return (Metin(obj, a), Metin(obj, b));
        }
        return ("", "");
    }

    [SupportedOSPlatform("windows")]
    private static string Metin(ManagementBaseObject o, string alan)
    {
        try
        {
            // A null property value also becomes "", so callers never see null.
            return o[alan]?.ToString() ?? "";
        }
        catch (ManagementException)
        {
            return "";
        }
    }

    /// <summary>
    /// Catches every exception type, not only ManagementException, and returns the supplied
    /// default.
    /// </summary>
    private static T Dene<T>(Func<T> f, T varsayilan)
    {
        try
        {
            return f();
        }
        catch
        {
            return varsayilan;
        }
    }
}
