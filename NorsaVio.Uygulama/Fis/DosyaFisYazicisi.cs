/*
 * Stores each encoded receipt as a new timestamped .bin file in a folder instead of sending it to
 * a printer. It records the path of the last file written in SonDosya.
 */
namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// Fişi bayt olarak bir klasöre dosya halinde yazar (ör. yazıcı yokken ya da testlerde).
/// </summary>
public sealed class DosyaFisYazicisi : IFisYazicisi
{
    private readonly string _klasor;

    /// <exception cref="ArgumentException">klasor boş/geçersizse.</exception>
    public DosyaFisYazicisi(string klasor)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(klasor);
        _klasor = klasor;
    }

    public string Ad => "dosya:" + _klasor;

    /// <summary>Son yazılan dosyanın tam yolu (üzeri yazılmamak için her seferinde yeni ad verilir); test denetimi ve tanı için.</summary>
    public string? SonDosya { get; private set; }

    /// <summary>
    /// Her çağrı zaman damgalı yeni bir dosyaya yazar; aynı ad varsa sonuna sayaç eklenir.
    /// </summary>
    public async Task YazAsync(byte[] veri, CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(veri);
        Directory.CreateDirectory(_klasor);
        // The timestamp uses local time down to milliseconds, for example fis-20240101-093000-123.
        var taban = Path.Combine(_klasor, $"fis-{DateTime.Now:yyyyMMdd-HHmmss-fff}");
        var yol = taban + ".bin";
        var sayac = 2;
        // If that name is taken, -2, -3 and so on are tried in turn until a free name is found, so
        // an earlier receipt is never overwritten.
        while (File.Exists(yol))
        {
            yol = $"{taban}-{sayac}.bin";
            sayac++;
        }
        await File.WriteAllBytesAsync(yol, veri, iptal).ConfigureAwait(false);
        // SonDosya is set only after the write completes. A failed write leaves the previous value
        // in place.
        SonDosya = yol;
    }
}
