/*
 * Sends a ready-made receipt byte array to a named Windows printer queue as one spooler job, with
 * no driver rendering. YazAsync checks the array and moves the blocking work onto the thread pool.
 * Yaz then opens the printer, starts a RAW document and a page, writes the whole buffer, and
 * closes everything in reverse order through nested finally blocks, so a failure at any step still
 * releases what was already opened. Each failing call is reported as an InvalidOperationException
 * carrying the Win32 error code.
 */
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using NorsaVio.Uygulama.Fis;

namespace NorsaVio.Cihaz;

/// <summary>
/// The receipt printer is driven raw — bytes are sent verbatim to the printer
/// queue, no driver translation.
/// <para>
/// open → StartDocPrinter(DOC_INFO_1, Datatype "RAW") → StartPage → WritePrinter
/// → EndPage → EndDocPrinter → ClosePrinter.
/// </para>
/// </summary>
[SupportedOSPlatform("windows")]
public sealed class WindowsHamYazici : IFisYazicisi
{
    /// <summary>
    /// Queue name as Windows lists it; it is passed to OpenPrinter on every print, so no handle is
    /// kept between calls.
    /// </summary>
    private readonly string _yaziciAdi;

    public WindowsHamYazici(string yaziciAdi)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(yaziciAdi);
        _yaziciAdi = yaziciAdi;
    }

    public string Ad => _yaziciAdi;

    public Task YazAsync(byte[] veri, CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(veri);
        // The token only stops the work before it starts; once Yaz runs, the spooler calls go to
        // the end regardless.
        return Task.Run(() => Yaz(veri), iptal);
    }

    private void Yaz(byte[] veri)
    {
        // A false return and a zero handle both count as failure; nothing has been opened yet, so
        // no cleanup is needed before throwing.
        if (!OpenPrinter(_yaziciAdi, out nint handle, nint.Zero) || handle == nint.Zero)
        {
            throw new InvalidOperationException(
                $"Yazıcı açılamadı: {_yaziciAdi} (hata {Marshal.GetLastWin32Error()})");
        }
        try
        {
            // DOC_INFO_1 — Datatype "RAW": ham baytlar, PCL/PS dönüşümüne sokulmaz.
            DocInfo1 di1 = new() { DocName = "NorsaVio fiş", OutputFile = null, DataType = "RAW" };
            if (StartDocPrinter(handle, 1, ref di1) == 0)
            {
                throw new InvalidOperationException("Belge başlatılamadı: " + Marshal.GetLastWin32Error());
            }
            try
            {
                if (!StartPagePrinter(handle))
                {
                    throw new InvalidOperationException("Sayfa başlatılamadı: " + Marshal.GetLastWin32Error());
                }
                try
                {
                    // WritePrinter takes an unmanaged pointer, so the managed array is copied into
                    // an unmanaged block of the same length, which is freed right after the write.
                    nint bytes = Marshal.AllocHGlobal(veri.Length);
                    try
                    {
                        Marshal.Copy(veri, 0, bytes, veri.Length);
                        // A short write, where yazilan is smaller than veri.Length, is treated
                        // like a failed call, so a partly sent receipt is reported instead of
                        // passing as success.
                        if (!WritePrinter(handle, bytes, veri.Length, out int yazilan)
                            || yazilan != veri.Length)
                        {
                            throw new InvalidOperationException(
                                "Yazıcıya yazılamadı: " + Marshal.GetLastWin32Error());
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(bytes);
                    }
                }
                finally
                {
                    // EndPage and EndDoc run even after a failed write so the spooler job is
                    // closed; their own return values are not checked.
                    EndPagePrinter(handle);
                }
            }
            finally
            {
                EndDocPrinter(handle);
            }
        }
        finally
        {
            ClosePrinter(handle);
        }
    }

    [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool OpenPrinter(string printerName, out nint handle, nint defaults);

    [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
    private static extern bool ClosePrinter(nint handle);

    [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern int StartDocPrinter(nint handle, int level, ref DocInfo1 docInfo);

    [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true)]
    private static extern bool EndDocPrinter(nint handle);

    [DllImport("winspool.drv", EntryPoint = "StartPagePrinter", SetLastError = true)]
    private static extern bool StartPagePrinter(nint handle);

    [DllImport("winspool.drv", EntryPoint = "EndPagePrinter", SetLastError = true)]
    private static extern bool EndPagePrinter(nint handle);

    [DllImport("winspool.drv", EntryPoint = "WritePrinter", SetLastError = true)]
    private static extern bool WritePrinter(nint handle, nint bytes, int count, out int written);

    // DOC_INFO_1 field order: DocName, OutputFile (null — the printer's own port),
    // DataType.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DocInfo1
    {
        [MarshalAs(UnmanagedType.LPWStr)] public string DocName;
        [MarshalAs(UnmanagedType.LPWStr)] public string? OutputFile;
        [MarshalAs(UnmanagedType.LPWStr)] public string DataType;
    }
}
