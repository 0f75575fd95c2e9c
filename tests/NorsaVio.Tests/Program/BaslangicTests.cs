/*
 * The program's starts. The window start as App runs it, over a temporary store: App's string
 * table and resources, Kabuk's first-run setup, theme and channel, and the login window in a
 * headless window (filled from the first-run account; with no server set it asks for one first).
 * The sale the main window leads to: logged in to the central-server stand-in (in-process), a
 * basket paid in cash through the payment dialog is saved by SatisTamamlayici and emptied. The
 * bridge start (`--kopru --activate KEY --merkez URL`): the web host answers GET / with its
 * status, and while the licence centre stand-in (stubs/LisansMerkezi, run as its own process)
 * refuses the key, the status says unlicensed; without a licence both hubs refuse a client and
 * count none.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Styling;
using Avalonia.Threading;
using BilesenSeti.Controls.Localization;
using NorsaVio.Kopru;
using NorsaVio.Satis;
using NorsaVio.Tests.Sunucu;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;
using Giris = global::NorsaVio.Program;

namespace NorsaVio.Tests.Program;

public sealed class BaslangicTests
{
    [AvaloniaFact]
    public void The_first_start_opens_the_login_window_with_the_first_run_account()
    {
        var uygulama = new App();
        uygulama.Initialize();
        using var kabuk = Kabuk.Ac(GeciciDepo());
        Assert.True(kabuk.IlkKurulumuUygula());
        kabuk.TemayiUygula(uygulama);
        kabuk.KanaliAc();

        var giris = new GirisPenceresi(kabuk);
        giris.Show();
        Dispatcher.UIThread.RunJobs();

        Assert.True(uygulama.TryGetResource("Kasa.Zemin", ThemeVariant.Light, out _));
        Assert.Equal("Hoş geldiniz", Loc.Get("Giris.HosGeldiniz"));
        Assert.Equal("demo @ https://api1.sunucu.example", giris.SunucuText.Text);
        Assert.Equal("Personel", giris.KullaniciKutu.Text);
        Assert.NotEqual("", giris.SifreKutu.Text);
        Assert.Empty(giris.OwnedWindows);
        giris.Close();
    }

    [AvaloniaFact]
    public void A_store_without_a_server_asks_for_the_server_settings_when_the_login_window_opens()
    {
        using var kabuk = Kabuk.Ac(GeciciDepo());
        var giris = new GirisPenceresi(kabuk);
        giris.Show();
        Dispatcher.UIThread.RunJobs();

        var ayarlar = Assert.IsType<SunucuAyarlariDialog>(Assert.Single(giris.OwnedWindows));
        Assert.Equal("", ayarlar.AdresKutu.Text);
        ayarlar.Dismiss();
        giris.Close();
    }

    [AvaloniaFact]
    public async Task A_basket_paid_in_cash_through_the_payment_dialog_is_saved_and_emptied()
    {
        await using var sunucu = await TestSunucusu.BaslatAsync("invoice.read", "invoice.write");
        using var kabuk = await sunucu.KasiyerKabuguAsync("İçecek", kategori =>
            new UrunKarti { Kod = "U1", Ad = "Ayran", Barkod = "8690000000012", KategoriId = kategori, SatisFiyati = 12.5m, KdvOrani = 10m });
        var sepet = new SatisSepeti();
        sepet.UrunEkle(kabuk.Katalog.UrunBarkodla("8690000000012")!, 2m);
        var hesaplar = kabuk.Katalog.Hesaplar();
        var tahsilat = new TahsilatDialog(kabuk, sepet, OdemeYontemi.Nakit,
            hesaplar.Where(h => h.Tip == 1).ToList(), hesaplar.Where(h => h.Tip == 2).ToList());
        var sahip = new Window();
        sahip.Show();
        var kapandi = tahsilat.ShowDialogAsync(sahip);
        Dispatcher.UIThread.RunJobs();

        tahsilat.Accept();

        Assert.True(await kapandi.WaitAsync(TimeSpan.FromSeconds(30), TestContext.Current.CancellationToken));
        var sonuc = tahsilat.Sonuc!;
        Assert.True(sonuc.Basarili, sonuc.Hata);
        Assert.True(sepet.Bos);
        var fatura = await kabuk.Islemler!.FaturaBelgeNoIleAsync(sonuc.BelgeNo!);
        Assert.Equal(25m, Para.Oku(fatura!.Header.TaxIncAmount));
        sahip.Close();
    }

    private static string GeciciDepo() =>
        Path.Combine(Directory.CreateTempSubdirectory("norsavio-").FullName, "norsavio.db");

    [Fact]
    public async Task The_bridge_status_says_unlicensed_while_the_licence_centre_refuses()
    {
        var iptal = TestContext.Current.CancellationToken;
        using var merkez = await LisansMerkezi.BaslatAsync(iptal);
        var servisler = AppServices.Create(new YerelDepo(GeciciDepo()));
        servisler.Config.Port = BosPort();
        servisler.StartWebHost();
        try
        {
            Giris.Etkinlestir(servisler, ["--kopru", "--activate", "abcd-1234", "--merkez", merkez.Adres]);
            servisler.Lisans.Baslat();

            using var http = new HttpClient();
            JsonElement durum;
            // The first check runs in the background; the status is read until it reports one.
            do
            {
                await Task.Delay(100, iptal);
                durum = JsonDocument.Parse(await http.GetStringAsync(servisler.Url + "/", iptal)).RootElement;
            }
            while (durum.GetProperty("lastCheck").GetString() is not { Length: > 0 });

            Assert.True(durum.GetProperty("running").GetBoolean());
            Assert.False(durum.GetProperty("licensed").GetBoolean());
            Assert.Equal("AnahtarGecersiz", durum.GetProperty("state").GetString());
            Assert.Equal("invalid_key", durum.GetProperty("reason").GetString());
            Assert.Equal("", durum.GetProperty("okcName").GetString());
        }
        finally
        {
            await servisler.HostuDurdurAsync();
            servisler.Kapanis();
        }
    }

    [Fact]
    public async Task The_bridge_hubs_refuse_clients_without_a_licence_and_count_none()
    {
        var iptal = TestContext.Current.CancellationToken;
        var servisler = AppServices.Create(new YerelDepo(GeciciDepo()));
        servisler.Config.Port = BosPort();
        servisler.StartWebHost();
        try
        {
            using var http = new HttpClient();
            foreach (var hub in new[] { "/okc", "/hardware" })
            {
                // A SignalR client's start over long polling: negotiate, handshake, then poll
                // until the hub has dropped the connection (404 once it is gone).
                var muzakere = await http.PostAsync(servisler.Url + hub + "/negotiate?negotiateVersion=1", null, iptal);
                var jeton = JsonDocument.Parse(await muzakere.Content.ReadAsStringAsync(iptal))
                    .RootElement.GetProperty("connectionToken").GetString();
                var adres = $"{servisler.Url}{hub}?id={jeton}";
                await http.PostAsync(adres, new StringContent("{\"protocol\":\"json\",\"version\":1}\u001e"), iptal);
                while ((await http.GetAsync(adres, iptal)).StatusCode != HttpStatusCode.NotFound)
                    await Task.Delay(50, iptal);
            }

            Assert.Equal(0, servisler.Monitor.ClientCount);
            Assert.Equal(2, servisler.Monitor.GecmisKayitlar().Count(k => k.Mesaj.Contains("REDDEDİLDİ")));
        }
        finally
        {
            await servisler.HostuDurdurAsync();
            servisler.Kapanis();
        }
    }

    private static int BosPort()
    {
        using var dinleyici = new TcpListener(IPAddress.Loopback, 0);
        dinleyici.Start();
        return ((IPEndPoint)dinleyici.LocalEndpoint).Port;
    }

    /// <summary>The licence-centre stand-in, started from its build output beside this test's.</summary>
    private sealed class LisansMerkezi : IDisposable
    {
        private readonly Process _surec;

        private LisansMerkezi(Process surec, string adres) { _surec = surec; Adres = adres; }

        public string Adres { get; }

        public static async Task<LisansMerkezi> BaslatAsync(CancellationToken iptal)
        {
            // tests/NorsaVio.Tests/bin/<Configuration>/<tfm>/ → stubs/LisansMerkezi/bin/<Configuration>/<tfm>/
            var cikti = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var kok = cikti.Parent!.Parent!.Parent!.Parent!.Parent!.FullName;
            var dll = Path.Combine(kok, "stubs", "LisansMerkezi", "bin", cikti.Parent.Name, cikti.Name, "LisansMerkezi.dll");
            var port = BosPort();
            var surec = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { dll, "--port", port.ToString() }, RedirectStandardOutput = true })!;
            var merkez = new LisansMerkezi(surec, $"http://127.0.0.1:{port}");
            try
            {
                for (var deneme = 0; ; deneme++)
                {
                    try
                    {
                        using var istemci = new TcpClient();
                        await istemci.ConnectAsync(IPAddress.Loopback, port, iptal);
                        return merkez;
                    }
                    catch (SocketException) when (deneme < 100 && !surec.HasExited)
                    {
                        await Task.Delay(200, iptal);
                    }
                }
            }
            catch
            {
                merkez.Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            _surec.Kill(entireProcessTree: true);
            _surec.Dispose();
        }
    }
}
