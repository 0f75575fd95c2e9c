/*
 * Startup records the arguments and takes a single-instance lock. It also refuses to start while
 * another program holds its lock file, and in either case it exits with code 2 and a message. Two
 * self-test switches run hardware checks and return before any services start. With --kopru it
 * creates the bridge services over the local store, starts the web host, applies licence settings
 * from the command line and starts the licence check. With --headless added it then blocks until
 * the host finishes and shuts the services down; every other path builds the Avalonia app and runs
 * the classic desktop lifetime.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using NorsaVio.Kopru;
using NorsaVio.Uygulama.Depo;

namespace NorsaVio;

/// <summary>Giriş noktası — tek kopya ve SocketApp kilidini denetler, köprü kipinde (`--kopru`) servisleri ayağa kaldırır;
/// penceresizken (`--headless`) host bitene kadar çalışır. <i>Avalonia sürümü.</i></summary>
internal static class Program
{
    public static string[] Argumanlar { get; private set; } = [];
    public static AppServices? Kopru { get; private set; }
    public static bool KopruKipi { get; private set; }

    [STAThread]
    public static void Main(string[] args)
    {
        Argumanlar = args;
        KopruKipi = args.Contains("--kopru");
        // --headless only counts together with --kopru; given alone it is ignored and the window
        // still opens.
        var headless = KopruKipi && args.Contains("--headless");

        // Tek kopya — bir bilgisayarda bir program.
        if (!TekOrnekKilidi())
            Kapat("HızlıSatış zaten çalışıyor. Bu kopya kapatılıyor.", headless);
        // SocketApp bu bilgisayarda çalışıyorsa yazarkasa paylaşılamaz.
        if (KilitTutuluyor(SocketAppKilidi))
            Kapat("SocketApp köprüsü bu bilgisayarda çalışıyor. Yazarkasayı aynı anda iki program kullanamaz — " +
                  "SocketApp'i kapatıp HızlıSatış'ı yeniden açın.", headless);

        // Otonom fiziksel testler: donanıma bağlanır, sonucu rapor eder, çıkar — arka plan işleri başlamaz.
        if (args.Contains("--inpos-test")) { Cihaz.InposSelfTest.Run(args); return; }
        if (args.Contains("--token-test")) { Cihaz.TokenSelfTest.Run(args); return; }

        // Köprü kipi: web host'u başlat, komut satırındaki lisans ayarlarını işle, lisans denetimini başlat.
        if (KopruKipi)
        {
            Kopru = AppServices.Create(new YerelDepo(YerelDepo.VarsayilanYol));
            Kopru.StartWebHost();
            // Settings are saved before Lisans.Baslat, so the check starts with any key or central
            // URL given on this run.
            Etkinlestir(Kopru, args);
            Kopru.Lisans.Baslat();
            if (headless)
            {
                Console.WriteLine($"HızlıSatış köprüsü (penceresiz) — {Kopru.Url} çalışıyor. Ctrl-C ile çık.");
                // The handler does not set Cancel, so the runtime's default Ctrl-C termination
                // still follows Kapanis.
                Console.CancelKeyPress += (_, _) => Kopru.Kapanis();
#pragma warning disable CA1031 // host hatası program sonunu değiştirmesin — kaydedip kapan
                // Blocks the main thread until the host task completes; any failure except
                // out-of-memory is logged so the shutdown below still runs.
                try { Kopru.HostBitis.GetAwaiter().GetResult(); }
                catch (Exception ex) when (ex is not OutOfMemoryException) { HataKaydi.Yakala(ex); }
#pragma warning restore CA1031
                Kopru.Kapanis();
                return;
            }
        }
        // Reached in window mode and in bridge mode without --headless, where the bridge services
        // keep running beside the UI.
        UygulamayiKur().StartWithClassicDesktopLifetime(args);
    }

    /// <summary>SocketApp'in tek-kopya kilit dosyası.</summary>
    internal static string SocketAppKilidi =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SocketApp", "socketapp.lock");

    /// <summary>Kilit dosyası paylaşımsız açılamıyorsa başka süreç tutuyordur.</summary>
    internal static bool KilitTutuluyor(string yol)
    {
        // A missing file means no holder. An open with FileShare.None fails with IOException while
        // another process has the file open, and access denial is also read as held.
        // FileNotFoundException covers the file vanishing between the check and the open.
        if (!File.Exists(yol)) return false;
        try { using var fs = new FileStream(yol, FileMode.Open, FileAccess.ReadWrite, FileShare.None); return false; }
        catch (FileNotFoundException) { return false; }
        catch (IOException) { return true; }
        catch (UnauthorizedAccessException) { return true; }
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int MessageBoxW(IntPtr hWnd, string text, string caption, uint type);

    /// <summary>Mesajı stderr'e yazar; Windows'ta pencereli kipte MessageBox da gösterir. Çıkış kodu 2.</summary>
    private static void Kapat(string mesaj, bool headless)
    {
        Console.Error.WriteLine(mesaj);
        if (OperatingSystem.IsWindows() && !headless) MessageBoxW(0, mesaj, "HızlıSatış", 0x40);
        Environment.Exit(2);
    }

    /// <summary>Lisans ayarlarını komut satırından işle: `NorsaVio --kopru --activate ANAHTAR --merkez URL`.</summary>
    internal static void Etkinlestir(AppServices servisler, string[] args)
    {
        var anahtar = Arg(args, "--activate");
        var merkez = Arg(args, "--merkez");
        // With neither option present, the stored configuration is left untouched and nothing is
        // saved or logged.
        if (anahtar is null && merkez is null) return;
        var yapilandirma = servisler.Config;
        // The key is trimmed and upper-cased, so " abcd-12 " is stored as "ABCD-12"; the URL is
        // only trimmed.
        if (anahtar is not null) yapilandirma.SocketKey = anahtar.Trim().ToUpperInvariant();
        if (merkez is not null) yapilandirma.MerkezUrl = merkez.Trim();
        yapilandirma.Kaydet(servisler.Store);
        servisler.Monitor.Log("Lisans ayarları komut satırından kaydedildi.");
    }

    /// <summary>Süreç ömrü boyunca açık tutulan kilit dosyası; kapanınca silinir.</summary>
    private static FileStream? _tekOrnek;

    /// <summary>Tek-kopya kilidi: yerel depo klasöründe norsavio.lock paylaşımsız açılır; başka örnek tutuyorsa
    /// 250 ms arayla 8 kez denenir.</summary>
    private static bool TekOrnekKilidi()
    {
        // The lock file sits in the same folder as the default local store file.
        var kilit = Path.Combine(Path.GetDirectoryName(YerelDepo.VarsayilanYol)!, "norsavio.lock");
        // Eight tries 250 ms apart give another holder about two seconds to release the lock
        // before startup gives up.
        for (var deneme = 0; deneme < 8; deneme++)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(kilit)!);
                // FileShare.None makes any second open fail while this stream lives; DeleteOnClose
                // removes the file when the handle closes.
                _tekOrnek = new FileStream(kilit, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None,
                    bufferSize: 1, FileOptions.DeleteOnClose);
                return true;
            }
            catch (IOException) { System.Threading.Thread.Sleep(250); }
        }
        return false;
    }

    internal static string? Arg(string[] args, string ad)
    {
        // Returns the token after the first occurrence of the option, or null when the option is
        // absent or last. The value is not checked, so "--activate --merkez" yields "--merkez".
        var i = Array.IndexOf(args, ad);
        return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
    }

    /// <summary>Avalonia `AppBuilder.Configure` — platform algılama, Inter yazı tipi, Trace günlüğü.</summary>
    public static AppBuilder UygulamayiKur() =>
        AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .WithInterFont()
            .LogToTrace();
}
