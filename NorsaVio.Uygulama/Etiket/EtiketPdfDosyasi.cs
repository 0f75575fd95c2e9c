/*
 * Writes a label print job to a uniquely timestamped PDF, by default in a NorsaVio/Etiket folder
 * under the temp path, and returns the file's path for the viewer or printer to use.
 */
using System.Globalization;
using System.IO;
using NorsaVio.Uygulama;

namespace NorsaVio.Uygulama.Etiket;

/// <summary>Etiket PDF'inin dosyaya yazıldığı yer.</summary>
public static class EtiketPdfDosyasi
{
    public static string Yaz(
        EtiketBasimi basim, string? klasor = null, DateTime? an = null)
    {
        ArgumentNullException.ThrowIfNull(basim);
        // An empty job is rejected before any folder or file is created.
        if (basim.Sayfalar.Count == 0) throw new InvalidOperationException("Basılacak etiket yok.");
        klasor ??= Path.Combine(Path.GetTempPath(), "NorsaVio", "Etiket");
        Directory.CreateDirectory(klasor);
        var dosya = Path.Combine(klasor,
            "etiket-" + (an ?? DateTime.Now).ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture) + ".pdf");
        using var fs = File.Create(dosya);
        EtiketCizici.PdfYaz(fs, basim, "Etiket Baskısı");
        return dosya;
    }
}
