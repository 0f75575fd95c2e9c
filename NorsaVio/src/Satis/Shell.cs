/*
 * Plays a two-tone error beep without blocking the caller, and builds the new-customer flow.
 * Ekleyici returns a function that opens the customer card dialog over the given owner window.
 * After a save, that function starts a background sync and returns the parsed customer summary.
 * Exceptions in the beep and in the sync are logged through HataKaydi.Yakala instead of escaping,
 * except OutOfMemoryException.
 */
using System;
using System.Text.Json;
using Avalonia.Controls;
using NorsaVio.ArkaOfis;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Satis;

public static class UyariSesi
{
    public static void Hata()
    {
        // Console.Beep blocks until the tone ends, so the tones run on the thread pool. Because
        // the task is discarded, the catch inside is the only place its errors are seen.
        _ = System.Threading.Tasks.Task.Run(() =>
        {
            // Console.Beep with a frequency and a duration is supported only on Windows, so other
            // platforms stay silent.
            if (!OperatingSystem.IsWindows()) return;
            try
            {
                System.Console.Beep(1200, 140);
                System.Console.Beep(650, 300);
            }
            catch (Exception ex) when (ex is not OutOfMemoryException) { HataKaydi.Yakala(ex); }
        });
    }
}

/// <summary>Yeni müşteri akışı — kart diyaloğunu açar, kaydedilen müşterinin özetini verir.</summary>
internal static class YeniMusteri
{
    public static Func<Avalonia.Controls.Window, System.Threading.Tasks.Task<MusteriOzeti>>? Ekleyici(Kabuk kabuk)
    {
        if (kabuk is null) return null;
        return async (Avalonia.Controls.Window sahip) =>
        {
            var d = new MusteriKartiDialog(kabuk, new MusteriKarti { Unvan = "" });
            if (!await d.ShowDialogAsync(sahip)) return null;   // null = vazgeçildi
            if (d.Sonuc is not { } p) return null;
            _ = TazeleAsync(kabuk);                             // fire-and-forget
            return MusteriOzeti.Coz(p) with { Bakiye = "0" };
        };
    }

    private static async System.Threading.Tasks.Task TazeleAsync(Kabuk kabuk)
    {
        // When Senkron is null, the await falls back to a completed task and does nothing.
        try { await (kabuk.Senkron?.SimdiAsync() ?? System.Threading.Tasks.Task.CompletedTask); }
        catch (Exception ex) when (ex is not OutOfMemoryException) { HataKaydi.Yakala(ex); }
    }
}
