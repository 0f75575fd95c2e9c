/*
 * Reads the first sheet of an Excel workbook (.xlsx, .xlsm or the older .xls) into rows of cell
 * texts through ExcelDataReader. Numbers are written with the invariant culture and dates as
 * yyyy-MM-dd, which the import's own number and date readers take. Empty rows are skipped. A file
 * that cannot be read throws InvalidDataException with the reader's message.
 */
using System.Globalization;
using System.Text;
using ExcelDataReader;

namespace NorsaVio.Uygulama.Aktarim;

/// <summary>Excel dosyasının ilk sayfasını hücre metinleri olarak okur.</summary>
public static class ExcelOkuyucu
{
    /// <summary>Dosya adı bir Excel uzantısı taşıyor mu.</summary>
    public static bool ExcelMi(string? dosyaAdi)
        => Path.GetExtension(dosyaAdi ?? "").ToLowerInvariant() is ".xlsx" or ".xlsm" or ".xls";

    /// <exception cref="InvalidDataException">Dosya Excel olarak okunamazsa.</exception>
    public static List<string[]> Oku(byte[] icerik)
    {
        ArgumentNullException.ThrowIfNull(icerik);
        // The older .xls format keeps its texts in a code page.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        try
        {
            using var akis = new MemoryStream(icerik, false);
            using var okuyucu = ExcelReaderFactory.CreateReader(akis);
            var satirlar = new List<string[]>();
            while (okuyucu.Read())
            {
                var satir = new string[okuyucu.FieldCount];
                for (var i = 0; i < satir.Length; i++) satir[i] = Metin(okuyucu.GetValue(i));
                if (satir.Any(h => h.Length > 0)) satirlar.Add(satir);
            }
            return satirlar;
        }
        catch (Exception e) when (e is not InvalidDataException)
        {
            throw new InvalidDataException(e.Message, e);
        }
    }

    private static string Metin(object? deger) => deger switch
    {
        null => "",
        DateTime t => t.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture).Trim(),
        _ => deger.ToString()?.Trim() ?? "",
    };
}
