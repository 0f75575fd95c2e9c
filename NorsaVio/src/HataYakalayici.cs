/*
 * Kur builds one reporter from the shell's channel, session and license version, and stores it in
 * HataKaydi. It then attaches that reporter to the UI dispatcher, AppDomain and TaskScheduler
 * error events. UI-thread and process errors block in Bekle for up to three seconds, while
 * unobserved task errors are sent without waiting.
 */
using System;
using System.Threading.Tasks;
using Avalonia.Threading;
using NorsaVio.Kopru;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio;

/// <summary>
/// Beklenmeyen hataların sessizce yutulmasını bitirir; yakalanan her hata bildiriciye gönderilir.
/// <para>
/// Katmanlar ayrı ayrı dinlenir: arayüz iş parçacığı, <c>AppDomain</c> ve gözlenmeyen görevler.
/// </para>
/// </summary>
internal static class HataYakalayici
{
    private static readonly TimeSpan KapanisBeklemesi = TimeSpan.FromSeconds(3);

    /// <summary>
    /// Set before any handler is attached, so a second Kur call returns without adding handlers.
    /// </summary>
    private static bool _kuruldu;

    /// <summary>Bir kez çağrılır; çift çağrı çift yakalayıcı demektir ve aynı hata iki kez gider.</summary>
    public static void Kur(Kabuk kabuk)
    {
        if (_kuruldu)
        {
            return;
        }
        _kuruldu = true;

        // The channel is passed as a delegate rather than as its current value.
        HataBildirici bildirici = HataBildirici.Kanaldan(
            () => kabuk.Kanal,
            kabuk.Oturum,
            LisansYoneticisi.Surum);

        HataKaydi.Bildirici = bildirici;

        Dispatcher.UIThread.UnhandledException += (_, e) =>
        {
            Bekle(bildirici.Bildir(e.Exception, "ArayuzIsParcacigi"));
        };
        AppDomain.CurrentDomain.UnhandledException += (_, e) =>
        {
            // ExceptionObject is typed as object, so a thrown value that is not an Exception is
            // not reported.
            if (e.ExceptionObject is Exception ex)
            {
                Bekle(bildirici.Bildir(ex, "Surec"));
            }
        };
        TaskScheduler.UnobservedTaskException += (_, e) =>
            _ = bildirici.Bildir(e.Exception, "GozlenmeyenGorev");
    }

    /// <summary>Süren göndermenin süreç ölmeden bitmesi için kısa süre beklenir.</summary>
    private static void Bekle(Task bildirim)
    {
        // Wait returns false after three seconds if the send has not finished. A faulted send
        // throws here, and that error is swallowed unless it is an OutOfMemoryException.
        try
        {
            bildirim.Wait(KapanisBeklemesi);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
        }
    }
}
