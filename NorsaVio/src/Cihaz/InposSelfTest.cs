/*
 * Runs a command-line check of the fiscal register link in stages and returns at the first stage
 * that fails: an optional struct-size printout, a native call that needs no connection, then
 * loading the stored settings and connecting when a 12-character serial is given, followed by
 * optional totals diagnostics, a standalone note print and a full test sale. Every output line
 * goes to the console and into a buffer, and the whole buffer is rewritten to a log file beside
 * the executable after each line. This keeps the log current even if a native call ends the
 * process. Command-line values override the stored register address, port and app number.
 */
using System.Runtime.InteropServices;
using System.Text;
using NorsaVio.Cihaz;
using NorsaVio.Uygulama.Depo;
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Cihaz;

/// <summary>
/// Gerçek yazar kasa (IN-POS) bağlantı testi.
///
/// CLI: NorsaVio.exe [--inpos-test] [--seri 12hane] [--ip 127.0.0.1] [--port 9100]
///      [--appno 1] [--totals-diag] [--sale --belge Fis --odeme Nakit] [--layout]
///      [--note-only --note metin]
/// Sonuç hem konsola hem uygulama klasöründeki inpos-selftest.log'a yazılır.
/// </summary>
internal static class InposSelfTest
{
    public static void Run(string[] args)
    {
        var sb = new StringBuilder();
        // Rewriting the full log on every line means each line reaches disk before the next native
        // call runs.
        void W(string s) { Console.WriteLine(s); sb.AppendLine(s); Yaz(sb); }

        // The bitness is printed next to the text saying x86 is needed, so a wrong build shows in
        // the first log line.
        W($"[InPOS test] {DateTime.Now:HH:mm:ss}  (64-bit process={Environment.Is64BitProcess}; x86 gerekli)");

        // These sizes are printed before any native call, so a layout mismatch is visible even if
        // loading the library fails.
        if (args.Contains("--layout"))
        {
            W("  --- struct boyutları (beklenen: C tarafı) ---");
            W($"     InposEcrSaleItem      = {Marshal.SizeOf<InposNative.InposEcrSaleItem>(),4}  (beklenen 128)");
            W($"     InposEcrSaleTotals    = {Marshal.SizeOf<InposNative.InposEcrSaleTotals>(),4}  (beklenen  48)");
            W($"     InposAcquirerAmount   = {Marshal.SizeOf<InposNative.InposAcquirerAmount>(),4}  (beklenen  16)");
            W($"     InposEcrPayment       = {Marshal.SizeOf<InposNative.InposEcrPayment>(),4}  (beklenen 144)");
            W($"     InposEcrPaymentOther  = {Marshal.SizeOf<InposNative.InposEcrPaymentOther>(),4}  (beklenen  24)");
            W($"     InposEcrSaleTotalsExt = {Marshal.SizeOf<InposNative.InposEcrSaleTotalsExt>(),4}  (beklenen 520)");
            W($"     InposInvoiceData      = {Marshal.SizeOf<InposNative.InposInvoiceData>(),4}  (beklenen  48)");
            W($"     InposSaleReceipt      = {Marshal.SizeOf<InposNative.InposSaleReceipt>(),4}  (beklenen  16)");
        }

        // 1) DLL yüklemesi: bağlantı gerektirmeyen en basit çağrı
        try
        {
            // This is the first native call, so a missing or wrong-architecture library surfaces
            // here as an exception; a null returned pointer prints as "(null)".
            var v = Marshal.PtrToStringAnsi(InposNative.inposext_version()) ?? "(null)";
            W($"  inposext_version() = \"{v}\"  → DLL + Qt yüklendi, P/Invoke (cdecl) çalışıyor ✔");
        }
        catch (Exception ex)
        {
            W($"  version HATA: {ex.GetType().Name}: {ex.Message}  ✘");
            Yaz(sb);
            // No later stage can work without the library, so the run ends here.
            return;
        }

        // 2) Sicil no + (opsiyonel) ip/port/appNo — verilmeyenler cihaz ayarlarından;
        //    sicil no verilmediyse bağlantı atlanır.
        using var depo = new YerelDepo(YerelDepo.VarsayilanYol);
        var cfg = DeviceConfig.Yukle(depo);
        // The serial has no stored fallback and only its trimmed length is checked: "--seri
        // 000000000001" proceeds, while 11 characters skip the connection.
        var seri = (Arg(args, "--seri") ?? "").Trim();
        var ip = Arg(args, "--ip") ?? (string.IsNullOrWhiteSpace(cfg.YazarkasaIp) ? "0.0.0.0" : cfg.YazarkasaIp.Trim());
        // "--port abc" or a missing flag falls back to the stored YazarkasaPort.
        var port = ArgInt(args, "--port", cfg.YazarkasaPort);
        var appNo = ArgInt(args, "--appno", cfg.YazarkasaAppNo);

        if (seri.Length != 12)
        {
            W("  (Gerçek bağlantı testi atlandı: 12 haneli sicil no yok. Örn: --inpos-test --seri 000000000001 --port 9100)");
            Yaz(sb);
            return;
        }

        W($"  Bağlanılıyor: seri={seri} listen={ip}:{port} appNo={appNo} …");
        using var dev = new RealInposDevice();
        // The handler is attached before Baglan, so state changes during the connect itself are
        // also logged.
        dev.DurumDegisti += d => W($"     [callback] Durum={d}  (ECR={dev.HamEcrState} Sale={dev.HamSaleState})");
        try
        {
            var r = dev.Baglan(new OkcBaglantiParam(seri, ip, port, appNo, "Test"));
            W($"  Baglan → ok={r.Ok}  {r.Message}");
            if (!r.Ok)
            {
                W("     → Bağlanamadı. Sicil no doğru mu, cihaz bu PC'ye/porta bağlanacak şekilde ayarlı mı, port firewall'da açık mı?");
                Yaz(sb);
                return;
            }

            W($"     Durum={dev.Durum}  (ECR={dev.HamEcrState} Sale={dev.HamSaleState})  Bagli={dev.Bagli}");
            W($"     Yetenekler = {dev.Yetenekler}");
            W("     Ödeme tipleri = " + string.Join(", ", dev.DesteklenenOdemeTipleri));
            W("     Belge tipleri = " + string.Join(", ", dev.DesteklenenBelgeTipleri));
            W($"     KagitVarMi = {dev.KagitVarMi()}");
            var son = dev.SonFisBilgisi();
            W($"     SonFisBilgisi = {(son is null ? "null" : $"fisNo={son.FisNo} zNo={son.ZNo}")}");

            // This opens a sale, adds one item, reads the totals and cancels the sale, so no
            // receipt is issued; step results are only printed, and the cancel runs even if login
            // or the item failed.
            if (args.Contains("--totals-diag"))
            {
                W("     --- toplam sorgu yolları (satış YOKKEN) ---");
                dev.DiagnoseTotals(s => W("   " + s));
                W("     --- satış AÇIKKEN (sonunda iptal edilir, fiş kesilmez) ---");
                W($"     Login: {dev.Login().Ok}");
                W($"     Satış başlat: {dev.SatisBaslat(BelgeTipi.Fis).Ok}");
                W($"     Kalem ekle: {dev.KalemEkle(new SatisKalemi("TEST", 1m, 100, 1)).Ok}");
                var t = dev.AktifSatisToplami();
                W(t is not null
                    ? $"     AktifSatisToplami: Toplam={t.ToplamKurus}kr KDV={t.ToplamKdvKurus}kr Kalan={t.KalanKurus}kr Kalem={t.KalemSayisi} Ödemeler=[{string.Join(", ", t.Odemeler.Select(x => $"{x.Key}={x.Value}kr"))}]"
                    : "     AktifSatisToplami = null  ← hâlâ başarısız");
                dev.DiagnoseTotals(s => W("   " + s));
                W($"     Satış İPTAL: {dev.SatisIptal().Ok}");
            }

            // Tek başına fiş notu testi — fiş kesmez, sadece slip basar
            if (args.Contains("--note-only"))
            {
                // With no --note given, a fixed default text is printed on the slip.
                var note = Arg(args, "--note") ?? "STANDALONE-NOT-TESTI";
                var not = dev.FisNotuEkle(note);
                W($"     [not-only] FisNotuEkle(“{note}”): {(not.Ok ? "OK — kağıda bir slip çıktı mı bak" : "HATA — " + not.Message)}");
            }

            if (args.Contains("--sale"))
            {
                // This issues a real fiscal document.
                TestSatisi(dev, args, W);
            }

            // Kapat is reached only on the success path; after an exception the using
            // declaration's disposal is the only cleanup.
            dev.Kapat();
            W("  Kapat → tamam. GERÇEK CİHAZ ÜRETİM YOLUNDA ÇALIŞIYOR ✔");
        }
        catch (Exception ex)
        {
            // Any exception from the device stage is logged instead of rethrown, and the log is
            // written just below.
            W($"  Bağlantı HATA: {ex.GetType().Name}: {ex.Message}  ✘");
        }
        Yaz(sb);
    }

    /// <summary>
    /// Gerçek satış yolu: başlat → kalem → toplam → ödeme → sonlandır.
    /// --belge Fis|Faturali|Avans|CariHesap|Iade (varsayılan Fis)
    /// --odeme Nakit|KrediKarti|YemekKarti (varsayılan Nakit)
    /// --saglayici TicketRestaurant|MultiNet|Edenred|Setcard
    /// --musteri-no, --musteri-no-tipi Tckn|Vkn, --fatura-tipi Kagit|E-Arsiv|E-Fatura|E-Fatura/E-Irsaliye|E-Irsaliye
    /// BELGE KESER (fiş/fatura/irsaliye) — gerçek belge basar, Z sayacı artar.
    /// </summary>
    private static void TestSatisi(RealInposDevice dev, string[] args, Action<string> W)
    {
        var note = Arg(args, "--note") ?? "";
        // Parsing ignores letter case, and an invalid value stops before any device call;
        // Enum.TryParse also accepts numeric text, including values outside the named members.
        if (!Enum.TryParse<BelgeTipi>(Arg(args, "--belge") ?? "Fis", true, out var belge))
        {
            W("     --belge geçersiz. Geçerli: " + string.Join(", ", Enum.GetNames<BelgeTipi>()));
            return;
        }
        if (!Enum.TryParse<OdemeTipi>(Arg(args, "--odeme") ?? "Nakit", true, out var odeme))
        {
            W("     --odeme geçersiz. Geçerli: " + string.Join(", ", Enum.GetNames<OdemeTipi>()));
            return;
        }
        YemekKartiSaglayici? saglayici = null;
        var saglayiciArg = Arg(args, "--saglayici");
        if (saglayiciArg is not null)
        {
            if (!Enum.TryParse<YemekKartiSaglayici>(saglayiciArg, true, out var s))
            {
                W("     --saglayici geçersiz. Geçerli: " + string.Join(", ", Enum.GetNames<YemekKartiSaglayici>()));
                return;
            }
            saglayici = s;
        }

        FaturaBilgisi? fatura = null;
        // Invoice data is built for the types the driver ends with it (Faturali, CariHesap, Iade);
        // Fis and Avans finish with null.
        if (belge is BelgeTipi.Faturali or BelgeTipi.CariHesap or BelgeTipi.Iade)
        {
            // Both results are ignored, so unrecognised text leaves default(FaturaTipi) or
            // default(MusteriNoTipi).
            Enum.TryParse<FaturaTipi>(Arg(args, "--fatura-tipi") ?? "Kagit", true, out var ft);
            Enum.TryParse<MusteriNoTipi>(Arg(args, "--musteri-no-tipi") ?? "Tckn", true, out var mnt);
            var mn = Arg(args, "--musteri-no") ?? "11111111111"; // Tckn 11 hane
            fatura = new FaturaBilgisi(ft, mnt, mn, Arg(args, "--fatura-no") ?? "TEST0001");
            W($"     Fatura: tip={ft} {mnt}={mn} no={fatura.FaturaNo}");
        }

        W($"  --- TEST BELGESİ: {belge} / ödeme {odeme}{(saglayici.HasValue ? $" ({saglayici})" : "")} (GERÇEK belge basar, Z artar) ---");
        // Steps run in order, and Adim never stops on a failure, so later steps still run and log
        // the device state that follows.
        Adim("Login", dev.Login);                                     // kasiyer
        Adim("Kasiyer adı", () => dev.KasiyerAdiAyarla("Test Kasiyer")); // slip kasiyer adı
        if (!string.IsNullOrWhiteSpace(note))
        {
            Adim($"Fiş notu ({note})", () => dev.FisNotuEkle(note));      // fiş notu
        }
        Adim($"Satış başlat ({belge})", () => dev.SatisBaslat(belge));
        Adim("Ürün ekle (TEST 1×2,00 KDV1)", () => dev.KalemEkle(new SatisKalemi("TEST URUN", 1m, 200, 1)));
        // Per the step labels, the item is 2,00 and this pays 1,00, leaving 1,00 that
        // SatisSonlandir settles with the same payment type; a refund skips the payment step.
        if (belge != BelgeTipi.Iade)
            Adim($"Ödeme ekle ({odeme} 1,00 — kalan 1,00 sonlandırmaya)", () => dev.OdemeEkle(odeme, 100, saglayici));
        // Null totals are only logged, and the sale is still finalised.
        var t = dev.AktifSatisToplami();
        W(t is not null
            ? $"     Toplam={t.ToplamKurus}kr KDV={t.ToplamKdvKurus}kr Kalan={t.KalanKurus}kr  Ödemeler=[{string.Join(", ", t.Odemeler.Select(x => $"{x.Key}={x.Value}kr"))}]"
            : "     AktifSatisToplami = null  ← toplam sorgusu başarısız");
        if (args.Contains("--totals-diag"))
        {
            W("     --- toplam sorgu yolları (satış AÇIKKEN) ---");
            dev.DiagnoseTotals(s => W("   " + s));
        }
        Adim($"Sonlandır ({belge})", () => dev.SatisSonlandir(new SatisSonu(odeme, fatura)));
        var fis = dev.SonFisBilgisi();
        W($"     → Kesilen belge: {(fis is null ? "null" : $"fisNo={fis.FisNo}  zNo={fis.ZNo}  ekuNo={fis.EkuNo}")}");
        if (belge == BelgeTipi.Iade)
            W($"     NOT: Gider pusulası para hareketi yaratmaz. Karta gerçek iade için EftPosAc() çağrılıp işlem cihazda tamamlanmalı.");

        // local helper — tek adım: kod + hata mesajı + durum
        void Adim(string ad, Func<OkcResult> op)
        {
            var r = op();
            W($"     {ad}: {(r.Ok ? "OK" : "HATA — " + r.Message)}   [Durum={dev.Durum} ECR={dev.HamEcrState} Sale={dev.HamSaleState}]");
        }
    }

    /// <summary>
    /// Only the first exact, case-sensitive match counts. A flag given as the last argument returns
    /// null, and "--seri --ip" returns "--ip" as the serial.
    /// </summary>
    private static string? Arg(string[] args, string ad)
    {
        var i = Array.IndexOf(args, ad);
        return (i >= 0 && i + 1 < args.Length) ? args[i + 1] : null;
    }

    /// <summary>
    /// A missing flag passes null, which int.TryParse rejects, so the fallback is used.
    /// </summary>
    private static int ArgInt(string[] args, string ad, int fallback) =>
        int.TryParse(Arg(args, ad), out var v) ? v : fallback;

    /// <summary>
    /// The whole file is replaced each time, and write errors are swallowed so logging never stops
    /// the test.
    /// </summary>
    private static void Yaz(StringBuilder sb)
    {
        try { File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "inpos-selftest.log"), sb.ToString()); }
        catch { }
    }
}
