/*
 * Writes a statement to disk as a PDF file or a BOM-less UTF-8 HTML file and returns its path.
 * Both writers share the folder and naming helpers. The folder defaults to a subfolder of the temp
 * directory and is created if it is missing, and each name carries a millisecond timestamp.
 */
using System.Globalization;
using System.Text;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>Ekstreyi PDF ya da HTML dosyası olarak diske yazar.</summary>
public static class EkstreDosyasi
{
    private static string Klasor(string? klasor)
    {
        klasor ??= Path.Combine(Path.GetTempPath(), "NorsaVio", "Ekstre");
        Directory.CreateDirectory(klasor);
        return klasor;
    }

    /// <summary>
    /// Passing the same an twice gives the same name, so the second write replaces the first file.
    /// </summary>
    private static string Ad(string uzanti, DateTime? an)
        => "ekstre-" + (an ?? DateTime.Now).ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture)
           + "." + uzanti;

    public static string PdfYaz(HtmlBelgesi belge, string baslik, string? klasor = null, DateTime? an = null)
    {
        ArgumentNullException.ThrowIfNull(belge);
        string yol = Path.Combine(Klasor(klasor), Ad("pdf", an));
        using var akis = File.Create(yol);
        belge.PdfYaz(akis, baslik);
        return yol;
    }

    public static string HtmlYaz(string sayfa, string? klasor = null, DateTime? an = null)
    {
        ArgumentNullException.ThrowIfNull(sayfa);
        string yol = Path.Combine(Klasor(klasor), Ad("html", an));
        // BOM'suz UTF-8.
        File.WriteAllText(yol, sayfa, new UTF8Encoding(false));
        return yol;
    }
}
