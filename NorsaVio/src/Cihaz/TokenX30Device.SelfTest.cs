/*
 * Runs a console diagnostic of TokenX30Device using the stored settings. It loads the settings,
 * lets --firma override the company, creates the device and reports whether the SDK loaded. With
 * --diag it runs only the device's Diagnose probe and closes. Otherwise it connects and prints the
 * device state, capabilities and paper check, and with --sale or --return it drives a one-item
 * cash sale or refund. Every message goes through one local writer that echoes to the console and
 * rewrites the whole log, and the finally block disposes the device on every return path.
 */
using System.Text;
using NorsaVio.Cihaz.Abstractions;
using NorsaVio.Uygulama.Depo;

namespace NorsaVio.Cihaz;

/// <summary>
/// TÜRK YAZAR X30 SDK'sının gerçekten çalıştığını görmek için teşhis modu — UI'ı DEĞİŞTİRMEZ.
/// Argümanlar: [--diag] [--sale] [--return] [--note] [--firma X]. stdout'a ve AppContext.BaseDirectory'deki
/// token-selftest.log'a yazar. --diag: bağlanmadan SDK yoklaması (getActiveDeviceIndex/getFiscalInfo).
/// --sale: Baglan()→SatisBaslat→KalemEkle→SatisSonlandir(Nakit)→SonFisBilgisi (gerçek fiş basar, Z artar — bilinçli).
/// --return: aynı adımlar, BelgeTipi.Iade ile. --note: kalemden sonra çok satırlı fiş notu ekler.
/// </summary>
internal static class TokenSelfTest
{
    public static void Run(string[] args)
    {
        var sb = new StringBuilder();
        // Rewrites the full accumulated text on every call instead of appending, so after each
        // successful write the log holds everything so far; file errors are swallowed so logging
        // cannot stop the test.
        void Yaz(string s) { Console.WriteLine(s); sb.AppendLine(s); try { File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "token-selftest.log"), sb.ToString()); } catch { } }
        Yaz($"[Token test] {DateTime.Now:HH:mm:ss}  (64-bit process={Environment.Is64BitProcess}; x86 gerekli)");

        // Ayar yerel depodan okunur.
        using var depo = new YerelDepo(YerelDepo.VarsayilanYol);
        var ayar = DeviceConfig.Yukle(depo);
        // Only a non-blank value following --firma replaces TokenFirma; a missing or blank value
        // keeps the stored setting.
        var firma = Arg(args, "--firma"); if (!string.IsNullOrWhiteSpace(firma)) ayar.TokenFirma = firma; // test: ayardaki TokenFirma'yı geçersiz kıl
        var dev = new TokenX30Device(ayar);
        try
        {
            // A non-null LoadError means the SDK failed to load when the device was built; the
            // test reports it and returns, and the finally block still disposes the device.
            if (dev.LoadError != null) { Yaz($"  SDK YÜKLENEMEDİ ✘  {dev.LoadError}"); Yaz("     → IntegrationHub.dll / IntegrationHubCpp.dll (x86) exe yanında mı, mimari uyumlu mu?"); return; }
            Yaz("  getInstance + callback'ler OK ✔  → IntegrationHub.dll + IntegrationHubCpp.dll (x86) net10.0'da yüklendi");

            // Subscribed before Baglan so that status changes raised during connection are logged
            // too.
            dev.DurumDegisti += d => Yaz($"     [callback] Durum={d}  (connected={dev.Bagli} fiscalId={dev.FiscalId})");

            if (args.Contains("--diag")) { Yaz("  --- TEŞHİS (getActiveDeviceIndex/getFiscalInfo yoklaması) ---"); dev.Diagnose(Yaz); dev.Kapat(); Yaz("  Kapat → tamam."); return; }

            Yaz("  Bağlanılıyor (cihaz USB'den bağlanmalı)…");
            var r = dev.Baglan(new OkcBaglantiParam("", "", 0, 0, "Test"));
            Yaz($"  Baglan → ok={r.Ok}  {r.Message}");
            // A failed connect returns without calling Kapat; only Dispose in the finally block
            // runs.
            if (!r.Ok) { Yaz("     → Cihaz bağlı değil olabilir; ama SDK yükleme yolu doğrulandı (yukarıda ✔)."); return; }

            Yaz($"     Bagli={dev.Bagli}  FiscalId={dev.FiscalId}  Durum={dev.Durum}");
            Yaz($"     Yetenekler = {dev.Yetenekler}");
            Yaz("     Ödeme tipleri = " + string.Join(", ", dev.DesteklenenOdemeTipleri));
            Yaz("     Belge tipleri = " + string.Join(", ", dev.DesteklenenBelgeTipleri));
            Yaz($"     KagitVarMi = {dev.KagitVarMi()}");

            if (args.Contains("--sale") || args.Contains("--return"))
            {
                // If both --sale and --return are given, iade is true, so a refund is printed.
                bool iade = args.Contains("--return");
                Yaz(iade ? "  --- İADE FİŞİ TESTİ (gerçek iade fişi basar, Z artar) ---" : "  --- TEST SATIŞI (gerçek fiş basar, Z artar) ---");
                // Each step is run and logged as OK or with its error message, but a failure does
                // not stop the sequence, so later steps still run.
                void Adim(string ad, Func<OkcResult> op) { var x = op(); Yaz($"     {ad}: " + (x.Ok ? "OK" : "HATA — " + x.Message)); }
                Adim("Satış başlat (" + (iade ? "Iade" : "Fis") + ")", () => dev.SatisBaslat(iade ? BelgeTipi.Iade : BelgeTipi.Fis));
                Adim("Ürün ekle (TEST 1×1,00 KDV1)", () => dev.KalemEkle(new SatisKalemi("TEST URUN", 1m, 100, 1, Birim.Adet, 0, 0)));
                if (args.Contains("--note"))
                    // Ürün ekledikten sonra çok satırlı fiş notu; etikette satırlar " | " ile gösterilir.
                    Adim("Fiş notu ekle (\"" + "FIS NOTU TESTI\nIkinci satir\nTesekkur ederiz".Replace("\n", " | ") + "\")",
                         () => dev.FisNotuEkle("FIS NOTU TESTI\nIkinci satir\nTesekkur ederiz"));
                Adim(iade ? "İade sonlandır (nakit)" : "Nakit sonlandır", () => dev.SatisSonlandir(new SatisSonu(OdemeTipi.Nakit, null)));
                // Read after the finishing step whether or not it succeeded; a null result is
                // printed as "null".
                var fb = dev.SonFisBilgisi();
                Yaz("     → Kesilen fiş: " + (fb == null ? "null" : $"fisNo={fb.FisNo}  zNo={fb.ZNo}"));
            }

            dev.Kapat(); Yaz("  Kapat → tamam.");
        }
        finally { dev.Dispose(); }
    }

    /// <summary>
    /// Returns the argument after the first occurrence of the flag, or null if the flag is absent
    /// or last. For example, ["--firma"] yields null, while ["--firma","X"] yields "X".
    /// </summary>
    private static string? Arg(string[] args, string ad) { int i = Array.IndexOf(args, ad); return i < 0 || i + 1 >= args.Length ? null : args[i + 1]; }
}
