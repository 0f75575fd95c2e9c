/*
 * Declares the label print target and provides two of them, and both start by writing the PDF through
 * EtiketPdfDosyasi.Yaz. SistemGoruntuleyici hands the file to the platform's default opener and
 * returns at once. CupsEtiketYazicisi runs lp for a named printer, waits for it to finish and
 * turns a nonzero exit code into an exception. Process launching is an injected delegate that
 * defaults to Process.Start, so commands can be built and checked without starting anything.
 * Yazicilar lists the available printer names through lpstat.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace NorsaVio.Uygulama.Etiket;

/// <summary>Bir etiket basımını yazıcıya ya da görüntüleyiciye gönderir.</summary>
public interface IEtiketYazicisi
{
    /// <summary>Kullanıcıya gösterilen hedef adı.</summary>
    string Ad { get; }

    Task YazdirAsync(EtiketBasimi basim, CancellationToken iptal = default);
}

/// <summary>
/// Etiket PDF'ini üretip sistemin varsayılan görüntüleyicisiyle açar;
/// görüntüleyicinin kapanmasını beklemez.
/// </summary>
public sealed class SistemGoruntuleyici : IEtiketYazicisi
{
    private readonly Func<ProcessStartInfo, Process?> _baslat;

    public SistemGoruntuleyici(
        Func<ProcessStartInfo, Process?>? baslat = null)
    { _baslat = baslat ?? Process.Start; }

    public string Ad => "PDF görüntüleyicide aç";

    /// <summary>En son üretilip açılan dosya.</summary>
    public string? SonDosya { get; private set; }

    /// <summary>
    /// All work happens before the completed task is returned. SonDosya is set before opening, so
    /// it still holds the path if Ac throws.
    /// </summary>
    public Task YazdirAsync(
        EtiketBasimi basim, CancellationToken iptal = default)
    {
        SonDosya = EtiketPdfDosyasi.Yaz(basim);
        Ac(SonDosya);
        return Task.CompletedTask;
    }

    /// <summary>Dosyayı varsayılan uygulamayla açar.</summary>
    public void Ac(string yol)
    {
        var psi = AcmaKomutu(yol);
        try
        { _baslat(psi)?.Dispose(); }
        catch (System.ComponentModel.Win32Exception e)
        {
            throw new InvalidOperationException(
                "PDF açılamadı (" + e.Message + "). Dosya: " + yol, e);
        }
    }

    /// <summary>
    /// Windows'ta kabukla, macOS'ta open, diğerlerinde xdg-open ile açma komutu.
    /// </summary>
    public static ProcessStartInfo AcmaKomutu(string yol)
    {
        // On Windows the file itself is the start target and the shell picks the associated app.
        // Elsewhere the path goes in ArgumentList, so it arrives as one argument even if it
        // contains spaces.
        if (OperatingSystem.IsWindows())
            return new ProcessStartInfo(yol) { UseShellExecute = true };
        return new ProcessStartInfo(
            OperatingSystem.IsMacOS() ? "open" : "xdg-open")
        {
            UseShellExecute = false,
            ArgumentList = { yol },
        };
    }
}

/// <summary>
/// PDF'i lp ile doğrudan bir CUPS yazıcısına gönderir; ölçekleme kapalı,
/// A4/A5 ya da etiketin kendi ölçüsündeki medyayla basılır.
/// </summary>
public sealed class CupsEtiketYazicisi : IEtiketYazicisi
{
    private readonly Func<ProcessStartInfo, Process?> _baslat;

    public CupsEtiketYazicisi(
        string yazici,
        Func<ProcessStartInfo, Process?>? baslat = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(yazici);
        Yazici = yazici;
        _baslat = baslat ?? Process.Start;
    }

    public string Yazici { get; }
    public string Ad => Yazici;

    /// <summary>lp komutu ve argümanları.</summary>
    public ProcessStartInfo Komut(string pdf, double genislikMm, double yukseklikMm)
    {
        // Standard error is redirected so YazdirAsync can put lp's message into its exception.
        var psi = new ProcessStartInfo("lp")
        {
            UseShellExecute = false,
            RedirectStandardError = true,
            RedirectStandardOutput = true,
        };
        // Scaling and fit-to-page are turned off, so the PDF prints at its own size on the media
        // chosen by Medya.
        foreach (var a in new[] {
            "-d", Yazici, "-t", "Etiket Baskısı",
            "-o", "media=" + Medya(genislikMm, yukseklikMm), "-o", "print-scaling=none",
            "-o", "fit-to-page=false",
            pdf,
        })
            psi.ArgumentList.Add(a);
        return psi;
    }

    /// <summary>
    /// Only portrait A4 (210×297) and A5 (148×210) are recognised, each within 0.05 mm. A landscape
    /// size such as 297×210 falls through to the custom form. For example, 50×30 gives "Custom." +
    /// Sayi(50) + "x" + Sayi(30) + "mm".
    /// </summary>
    public static string Medya(double w, double h)
    {
        return Math.Abs(w - 210) < 0.05 && Math.Abs(h - 297) < 0.05 ? "A4"
            : (Math.Abs(w - 148) < 0.05 && Math.Abs(h - 210) < 0.05) ? "A5"
            : $"Custom.{EtiketTasarimi.Sayi(w)}x{EtiketTasarimi.Sayi(h)}mm";
    }

    public async Task YazdirAsync(
        EtiketBasimi basim, CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(basim);
        var dosya = EtiketPdfDosyasi.Yaz(basim);
        // The whole job uses the first page's size. Index 0 always exists because Yaz has already
        // rejected an empty job.
        var ilk = basim.Sayfalar[0];
        var psi = Komut(dosya, ilk.GenislikMm, ilk.YukseklikMm);
        using var p = _baslat(psi)
            ?? throw new InvalidOperationException("lp başlatılamadı.");
        // Error output is drained before waiting for exit, and the drained text becomes the
        // exception message on failure.
        var hata = await p.StandardError.ReadToEndAsync(iptal).ConfigureAwait(false);
        await p.WaitForExitAsync(iptal).ConfigureAwait(false);
        if (p.ExitCode != 0)
            throw new InvalidOperationException(
                "Yazıcıya gönderilemedi (" + Yazici + "): " + hata.Trim());
    }

    /// <summary>
    /// lpstat -e ile CUPS'taki yazıcı adları. Windows'ta, komut
    /// çalışmazsa ya da 3 sn içinde bitmezse boş liste.
    /// </summary>
    public static IReadOnlyList<string> Yazicilar()
    {
        // Windows returns an empty list without trying to run lpstat.
        if (OperatingSystem.IsWindows()) return Array.Empty<string>();
        try
        {
            using var p = Process.Start(new ProcessStartInfo("lpstat")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                ArgumentList = { "-e" },
            });
            if (p == null) return Array.Empty<string>();
            var sure = Stopwatch.StartNew();
            var okuma = p.StandardOutput.ReadToEndAsync();
            // The read and WaitForExit share one 3000 ms limit: the read completes once lpstat
            // closes its output, and WaitForExit then waits for the exit code in the time left.
            if (!okuma.Wait(3000)) return Array.Empty<string>();
            var cikti = okuma.Result;
            if (!p.WaitForExit(Math.Max(0, 3000 - (int)sure.ElapsedMilliseconds))) return Array.Empty<string>();
            if (p.ExitCode != 0) return new List<string>();
            // Each line is one name: lines are trimmed, blanks are dropped and ordinal duplicates
            // are removed in first-seen order. For example, "a\n\n a \nb" gives ["a", "b"].
            return cikti.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Distinct(StringComparer.Ordinal).ToList();
        }
        catch (Exception e) when (e is System.ComponentModel.Win32Exception or InvalidOperationException)
        { return Array.Empty<string>(); }
    }
}
