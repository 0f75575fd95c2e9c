/*
 * Starts the desktop app: Initialize registers localized strings and fixes the culture, then
 * startup either opens only the device settings window in bridge mode or prepares the shell and
 * shows login. GirisiGoster and GiriseDon swap the login and main windows, using the lifetime's
 * MainWindow as their shared state.
 */
using System;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using BilesenSeti.Controls.Localization;
using NorsaVio.Cihaz;
using NorsaVio.Kopru;
using NorsaVio.Uygulama.Sunucu;

namespace NorsaVio;

public class App : Application
{
    public override void Initialize()
    {
        LocalizationService.Current.AddResources(
            new System.Resources.ResourceManager(
                "NorsaVio.Localization.Strings",
                typeof(App).Assembly));

        // UI dili tr-TR olarak sabitlenir
        LocalizationService.Current.Culture =
            System.Globalization.CultureInfo.GetCultureInfo("tr-TR");

        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // Köprü modunda yalnızca cihaz ayarları penceresi açılır
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime tazyer &&
            Program.Kopru != null)
        {
            AppServices tazyerKopru = Program.Kopru;
            tazyer.MainWindow = new CihazAyarlariPenceresi(tazyerKopru, kopruKipi: true);
            // Kapanis is hooked to both the shutdown request and the exit event, so it can run
            // twice.
            tazyer.ShutdownRequested += (_, _) => tazyerKopru.Kapanis();
            tazyer.Exit += (_, _) => tazyerKopru.Kapanis();
        }
        else if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime masaustu)
        {
            var kabuk = Kabuk.Ac();
            kabuk.IlkKurulumuUygula();
            HataYakalayici.Kur(kabuk);
            Program.Etkinlestir(kabuk.Cihazlar, Program.Argumanlar);
            kabuk.Cihazlar.Lisans.Baslat();
            masaustu.ShutdownRequested += (_, _) => kabuk.Cihazlar.Kapanis();
            kabuk.TemayiUygula(this);
            kabuk.KanaliAc();

            // Oturum düşerse uygulama giriş ekranına döner
            kabuk.OturumDustu += () => Dispatcher.UIThread.Post(() =>
                GiriseDon(masaustu, kabuk));

            GirisiGoster(masaustu, kabuk, acilis: true);
            masaustu.Exit += (_, _) => kabuk.Dispose();
        }

        base.OnFrameworkInitializationCompleted();
    }

    private static void GirisiGoster(
        IClassicDesktopStyleApplicationLifetime masaustu, Kabuk kabuk, bool acilis)
    {
        var giris = new GirisPenceresi(kabuk);
        giris.GirisBasarili += _ =>
        {
            var ana = new AnaPencere(kabuk);
            ana.CikisIstendi += async () =>
            {
                // Logout is awaited to completion before the login window comes back.
                await kabuk.CikisAsync();
                GiriseDon(masaustu, kabuk);
            };
            // The main window becomes MainWindow and is shown before login closes, so a window
            // stays open throughout the swap.
            masaustu.MainWindow = ana;
            ana.Show();
            giris.Close();
        };

        masaustu.MainWindow = giris;
        // At startup the lifetime shows MainWindow itself, so an explicit Show is needed only on
        // later returns to login.
        if (!acilis)
        {
            giris.Show();
        }
    }

    private static void GiriseDon(
        IClassicDesktopStyleApplicationLifetime masaustu, Kabuk kabuk)
    {
        // Only an open main window swaps back to login. GirisiGoster makes login the MainWindow,
        // so a second call, such as a session loss right after logout, returns here.
        if (masaustu.MainWindow is not AnaPencere ana)
        {
            return;
        }
        GirisiGoster(masaustu, kabuk, acilis: false);
        ana.Close();
    }
}
