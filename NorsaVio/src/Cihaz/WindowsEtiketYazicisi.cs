/*
 * Prints label pages through the Windows printer driver by rendering each page to a bitmap and
 * stretching it onto a GDI printer device context. YazdirAsync rejects an empty job and runs
 * Yazdir on the thread pool. Yazdir first builds a DEVMODE sized from the first page (Devmode) and
 * creates the device context with it. It then starts one document and, for each page, renders with
 * EtiketCizici at a capped resolution and scales the result to the page's millimetre size at the
 * device's real resolution. An error inside the document aborts it before rethrowing, and the
 * context and DEVMODE buffer are always released. Yazicilar separately lists installed printers
 * with the default one first.
 */
using System.Runtime.InteropServices;
using NorsaVio.Uygulama.Etiket;
using SkiaSharp;

namespace NorsaVio.Cihaz;

/// <summary>
/// <b>Etiket</b> yazıcısı — GDI sürücüsü üzerinden her etiket sayfası raster
/// olarak çizilir.
/// <para>
/// Belge kipi DEVMODE üzerinden kurulur: DMORIENT_PORTRAIT + kâğıt boyutu
/// (A4, A5 ya da DMPAPER_USER ile etiket ölçüsü).
/// </para>
/// </summary>
[System.Runtime.Versioning.SupportedOSPlatform("windows")]
public sealed class WindowsEtiketYazicisi : IEtiketYazicisi
{
    private readonly string _ad;
    /// <summary>
    /// Upper limit on rendering resolution; the bitmap is drawn at the lower of this and the
    /// printer's own DPI, then stretched, so a 600 dpi driver still gets a 300 dpi image by
    /// default.
    /// </summary>
    private readonly double _azamiDpi;

    public WindowsEtiketYazicisi(string yaziciAdi, double azamiDpi = 300)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(yaziciAdi);
        _ad = yaziciAdi;
        _azamiDpi = azamiDpi;
    }

    public string Ad => _ad;

    public Task YazdirAsync(EtiketBasimi basim, CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(basim);
        // Checked here rather than in Yazdir because Yazdir reads Sayfalar[0] to size the paper.
        if (basim.Sayfalar.Count == 0)
        {
            throw new InvalidOperationException("Basılacak etiket yok.");
        }
        return Task.Run(() => Yazdir(basim, iptal), iptal);
    }

    private void Yazdir(EtiketBasimi basim, CancellationToken iptal)
    {
        // The paper size for the whole document comes from the first page only; later pages of
        // another size still print on that form, each stretched to its own millimetre size.
        EtiketSayfasi ek = basim.Sayfalar[0];
        nint dm = Devmode(_ad, ek.GenislikMm, ek.YukseklikMm);
        try
        {
            // If Devmode returned zero, CreateDC gets no DEVMODE and the driver's current defaults
            // apply, so printing continues on whatever paper is already set.
            nint hdc = CreateDC("WINSPOOL", _ad, null, dm);
            if (hdc == nint.Zero)
            {
                throw new InvalidOperationException(
                    $"Yazıcı açılamadı: {_ad} (hata {Marshal.GetLastWin32Error()})");
            }
            try
            {
                DocInfo di = new() { cbSize = Marshal.SizeOf<DocInfo>(), lpszDocName = "Etiket Baskısı" };
                if (StartDoc(hdc, ref di) <= 0)
                {
                    throw new InvalidOperationException("Belge başlatılamadı: " + Marshal.GetLastWin32Error());
                }
                try
                {
                    // 112/113: PHYSICALOFFSET X/Y — yazdırılamaz kenarın, fiziksel
                    // köşeye göre ofseti.
                    int lx = GetDeviceCaps(hdc, LogPixelsX);
                    int ly = GetDeviceCaps(hdc, LogPixelsY);
                    int ox = GetDeviceCaps(hdc, PhysicalOffsetX);
                    int oy = GetDeviceCaps(hdc, PhysicalOffsetY);
                    // COLORONCOLOR drops rows and columns when shrinking instead of blending them;
                    // it is set once, before any StretchDIBits call.
                    SetStretchBltMode(hdc, ColorOnColor);
                    // Example: a driver reporting 600 by 600 with _azamiDpi 300 gives aktifDpi
                    // 300, and a 203 by 203 driver gives 203. Only the bitmap's pixel count
                    // depends on this; the destination size below always uses the device's lx and
                    // ly.
                    double aktifDpi = Math.Min(Math.Min(lx, ly), _azamiDpi);
                    foreach (EtiketSayfasi sayfa in basim.Sayfalar)
                    {
                        // Cancellation is checked only between pages; when it fires, the catch
                        // below aborts the whole document.
                        iptal.ThrowIfCancellationRequested();
                        if (StartPage(hdc) <= 0)
                        {
                            throw new InvalidOperationException("Sayfa başlatılamadı: " + Marshal.GetLastWin32Error());
                        }
                        using SKBitmap bmp = EtiketCizici.Bitmap(basim.Tasarim, sayfa, aktifDpi);
                        // Millimetres to device pixels: a 50 mm wide label at 203 dpi is 50 / 25.4
                        // × 203 ≈ 399.6, rounded to 400 pixels. The bitmap is stretched to this
                        // size whatever aktifDpi was.
                        int dw = (int)Math.Round(sayfa.GenislikMm / 25.4d * lx);
                        int dh = (int)Math.Round(sayfa.YukseklikMm / 25.4d * ly);
                        // A negative biHeight marks a top-down DIB, matching the row order of the
                        // SkiaSharp bitmap so the label is not drawn upside down; 32 bits with
                        // compression 0 means uncompressed pixels read straight from GetPixels.
                        BitmapInfoHeader bmi = new()
                        {
                            biSize = Marshal.SizeOf<BitmapInfoHeader>(),
                            biWidth = bmp.Width,
                            biHeight = -bmp.Height,
                            biPlanes = 1,
                            biBitCount = 32,
                            biCompression = 0,
                        };
                        // Drawing at (-ox, -oy) shifts the image back by the printable-area
                        // offset, so the bitmap's origin lands on the physical paper corner rather
                        // than on the edge of the printable area; whatever falls into the
                        // unprintable margin is clipped by the device.
                        if (StretchDIBits(hdc, -ox, -oy, dw, dh, 0, 0, bmp.Width, bmp.Height,
                                          bmp.GetPixels(), ref bmi, 0, SrcCopy) == 0)
                        {
                            throw new InvalidOperationException(
                                "Sayfa yazıcıya çizilemedi: " + Marshal.GetLastWin32Error());
                        }
                        if (EndPage(hdc) <= 0)
                        {
                            throw new InvalidOperationException("Sayfa bitirilemedi: " + Marshal.GetLastWin32Error());
                        }
                    }
                    EndDoc(hdc);
                }
                catch
                {
                    // Any failure after StartDoc, including cancellation, cancels the spool job so
                    // pages already sent are discarded instead of printed; the original exception
                    // is then rethrown.
                    AbortDoc(hdc);
                    throw;
                }
            }
            finally
            {
                DeleteDC(hdc);
            }
        }
        finally
        {
            // Devmode returns zero on every failure path, so only a real buffer is freed here.
            if (dm != nint.Zero)
            {
                Marshal.FreeHGlobal(dm);
            }
        }
    }

    /// <summary>
    /// Yazıcının geçerli DEVMODE'unu al, dikey yön ve kâğıt boyutunu (gerekirse
    /// kullanıcı formu olarak etiket ölçüsünü) yaz ve <c>DocumentProperties</c> ile
    /// geri uygula.
    /// </summary>
    private static nint Devmode(string ad, double wMm, double hMm)
    {
        // Every early return yields zero, which the caller treats as "use driver defaults" rather
        // than as an error.
        if (!OpenPrinter(ad, out nint h, nint.Zero) || h == nint.Zero)
        {
            return nint.Zero;
        }
        try
        {
            // With no output buffer and mode 0, DocumentProperties returns the byte size of the
            // driver's full DEVMODE, including its private part, so the buffer is allocated to
            // that size rather than to the public structure alone.
            int n = DocumentProperties(nint.Zero, h, ad, nint.Zero, nint.Zero, 0);
            if (n <= 0)
            {
                return nint.Zero;
            }
            nint dm = Marshal.AllocHGlobal(n);
            // DM_OUT_BUFFER fills dm with the printer's current settings, which the writes below
            // then partly overwrite.
            if (DocumentProperties(nint.Zero, h, ad, dm, nint.Zero, DmOutBuffer) < 0)
            {
                Marshal.FreeHGlobal(dm);
                return nint.Zero;
            }
            // Offsets follow the DEVMODEW layout: dmFields at 72, then dmOrientation at 76,
            // dmPaperSize at 78, dmPaperLength at 80 and dmPaperWidth at 82.
            int fields = Marshal.ReadInt32(dm, 72);
            // Within 0.05 mm, 210 by 297 picks A4 (9) and 148 by 210 picks A5 (11); any other
            // size, such as 58 by 40, becomes a user-defined form (256). A landscape 297 by 210
            // label matches neither and also becomes a user form.
            short sizeName = Math.Abs(wMm - 210) < .05 && Math.Abs(hMm - 297) < .05
                ? (short)9
                : Math.Abs(wMm - 148) < .05 && Math.Abs(hMm - 210) < .05 ? (short)11 : (short)256;
            // Orientation 1 is portrait, always forced so the driver does not swap width and
            // length.
            Marshal.WriteInt16(dm, 76, (short)1);
            Marshal.WriteInt16(dm, 78, sizeName);
            fields |= DmPaperSize | DmOrientation;
            if (sizeName == 256)
            {
                // 1/10 mm birim: Length = dikey yön (uzayan şerit), Width = yatay.
                Marshal.WriteInt16(dm, 80, (short)Math.Round(hMm * 10d));
                Marshal.WriteInt16(dm, 82, (short)Math.Round(wMm * 10d));
                // Example: a label 58 mm wide and 40 mm tall writes a length of 400 and a width of
                // 580 tenths of a millimetre; the two flag bits tell the driver to read these
                // fields.
                fields |= DmPaperLength | DmPaperWidth;
            }
            // dmFields is written last so that every changed member is flagged; the next call then
            // merges these changes into the same buffer in place, and its result is not checked.
            Marshal.WriteInt32(dm, 72, fields);
            DocumentProperties(nint.Zero, h, ad, dm, dm, DmOutBuffer | DmInBuffer);
            return dm;
        }
        finally
        {
            ClosePrinter(h);
        }
    }

    /// <summary>Kurulu yazıcıların adları — varsayılan yazıcı başta.</summary>
    public static IReadOnlyList<string> Yazicilar()
    {
        List<string> isimler = [];
        // This first call passes no buffer and serves only to learn the required size in gerek;
        // zero means there is nothing to list or the call failed, and an empty list is returned.
        // Level 4 matches the PrinterInfo4 layout.
        EnumPrinters(6, null, 4, nint.Zero, 0, out int gerek, out _);
        if (gerek <= 0)
        {
            return isimler;
        }
        nint buffer = Marshal.AllocHGlobal(gerek);
        try
        {
            if (!EnumPrinters(6, null, 4, buffer, gerek, out _, out int adet))
            {
                return isimler;
            }
            // The records sit one after another at the start of the buffer, and the name strings
            // they point to lie inside the same buffer, so every name is copied out before the
            // buffer is freed.
            int boy = Marshal.SizeOf<PrinterInfo4>();
            for (int i = 0; i < adet; i++)
            {
                PrinterInfo4 pr = Marshal.PtrToStructure<PrinterInfo4>(buffer + i * boy);
                string? ad = Marshal.PtrToStringUni(pr.pPrinterName);
                if (ad is { Length: > 0 })
                {
                    isimler.Add(ad);
                }
            }
        }
        finally
        {
            Marshal.FreeHGlobal(buffer);
        }
        // GetDefaultPrinter is also asked first for the length in characters and then for the
        // name. The default moves to the front only if it is already in the enumerated list; a
        // default missing from that list is not added.
        int m = 0;
        _ = GetDefaultPrinter(null, ref m);
        if (m > 0)
        {
            var sb = new System.Text.StringBuilder(m);
            if (GetDefaultPrinter(sb, ref m) && isimler.Remove(sb.ToString()))
            {
                isimler.Insert(0, sb.ToString());
            }
        }
        return isimler;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct BitmapInfoHeader
    {
        public int biSize;
        public int biWidth;
        public int biHeight;
        public short biPlanes;
        public short biBitCount;
        public int biCompression;
        public int biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public int biClrUsed;
        public int biClrImportant;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DocInfo
    {
        public int cbSize;
        [MarshalAs(UnmanagedType.LPWStr)] public string lpszDocName;
        [MarshalAs(UnmanagedType.LPWStr)] public string? lpszOutput;
        [MarshalAs(UnmanagedType.LPWStr)] public string? lpszDatatype;
        public int fwType;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct PrinterInfo4
    {
        public nint pPrinterName;
        public nint pServerName;
        public uint Attributes;
    }

    private const int LogPixelsX = 88, LogPixelsY = 90;
    private const int PhysicalOffsetX = 112, PhysicalOffsetY = 113;
    private const int ColorOnColor = 3;
    private const uint SrcCopy = 0x00CC0020;
    private const int DmOrientation = 1, DmPaperSize = 2, DmPaperLength = 4,
                      DmPaperWidth = 8, DmOutBuffer = 2, DmInBuffer = 8;

    [DllImport("gdi32.dll", EntryPoint = "CreateDCW", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern nint CreateDC(string driver, string device, string? output, nint devMode);

    [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
    private static extern bool DeleteDC(nint hdc);

    [DllImport("gdi32.dll", EntryPoint = "StartDocW", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern int StartDoc(nint hdc, ref DocInfo docInfo);

    [DllImport("gdi32.dll", EntryPoint = "EndDoc", SetLastError = true)]
    private static extern int EndDoc(nint hdc);

    [DllImport("gdi32.dll", EntryPoint = "AbortDoc")]
    private static extern int AbortDoc(nint hdc);

    [DllImport("gdi32.dll", EntryPoint = "StartPage", SetLastError = true)]
    private static extern int StartPage(nint hdc);

    [DllImport("gdi32.dll", EntryPoint = "EndPage", SetLastError = true)]
    private static extern int EndPage(nint hdc);

    [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
    private static extern int GetDeviceCaps(nint hdc, int index);

    [DllImport("gdi32.dll", EntryPoint = "SetStretchBltMode")]
    private static extern int SetStretchBltMode(nint hdc, int mode);

    [DllImport("gdi32.dll", EntryPoint = "StretchDIBits", SetLastError = true)]
    private static extern int StretchDIBits(nint hdc, int xDest, int yDest, int wDest, int hDest,
                                            int xSrc, int ySrc, int wSrc, int hSrc, nint bits,
                                            ref BitmapInfoHeader bmi, uint usage, uint rop);

    [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern bool OpenPrinter(string printerName, out nint handle, nint defaults);

    [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
    private static extern bool ClosePrinter(nint handle);

    [DllImport("winspool.drv", EntryPoint = "DocumentPropertiesW", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern int DocumentProperties(nint hwnd, nint printer, string deviceName,
                                                 nint devModeOutput, nint devModeInput, int mode);

    [DllImport("winspool.drv", EntryPoint = "EnumPrintersW", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern bool EnumPrinters(int flags, string? name, int level, nint buffer,
                                            int size, out int needed, out int returned);

    [DllImport("winspool.drv", EntryPoint = "GetDefaultPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern bool GetDefaultPrinter(System.Text.StringBuilder? buffer, ref int size);
}
