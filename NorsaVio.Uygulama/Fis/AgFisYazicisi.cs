/*
 * Sends already-encoded receipt bytes to a network printer over a raw TCP connection. The address
 * and port are validated once in the constructor. Each YazAsync call opens a fresh connection,
 * writes, flushes and closes it, all under a single time limit.
 */
using System.Net.Sockets;

namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// Fişi TCP (varsayılan 9100) üzerinden ağ yazıcısına ham bayt olarak gönderir.
/// </summary>
public sealed class AgFisYazicisi : IFisYazicisi
{
    /// <summary>Ham yazdırma hizmetinin standart portu: 9100.</summary>
    public const int VarsayilanPort = 9100;

    private readonly string _adres;
    private readonly int _port;
    private readonly TimeSpan _sure;

    /// <param name="adres">Yazıcının IP adresi ya da ana makine adı.</param>
    /// <param name="sure">Bağlantı + gönderme için toplam süre; verilmezse 5 sn.</param>
    /// <exception cref="ArgumentException">adres boşsa ya da IP/ana makine adı olarak geçersizse.</exception>
    public AgFisYazicisi(string adres, int port = VarsayilanPort, TimeSpan? sure = null)
    {
        // The raw string is validated but the trimmed one is stored. The message quotes the
        // untrimmed input.
        if (!AdresGecerliMi(adres))
        {
            throw new ArgumentException($"Fiş yazıcısı adresi geçersiz: '{adres}'.", nameof(adres));
        }
        if (port < 1 || port > 65535)
        {
            throw new ArgumentOutOfRangeException(nameof(port), port, "Port 1-65535 arasında olmalı.");
        }
        _adres = adres.Trim();
        _port = port;
        _sure = sure ?? TimeSpan.FromSeconds(5);
    }

    public string Ad => $"tcp://{_adres}:{_port}";

    /// <summary>
    /// Adres bir IP ya da <c>Uri.CheckHostName(...) == UriHostNameType.Dns</c> ile geçerli bir ana makine adı mı.
    /// </summary>
    public static bool AdresGecerliMi(string? adres)
    {
        var temiz = adres?.Trim() ?? "";
        if (temiz.Length == 0)
        {
            return false;
        }
        if (System.Net.IPAddress.TryParse(temiz, out _))
        {
            return true;
        }
        return Uri.CheckHostName(temiz) == UriHostNameType.Dns;
    }

    /// <summary>
    /// Baytları yazıcıya gönderir. Ham baskı hizmeti basım onayı vermez; başarı yalnız verinin
    /// ağ akışına yazıldığı anlamına gelir.
    /// </summary>
    public async Task YazAsync(byte[] veri, CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(veri);
        using var sinir = CancellationTokenSource.CreateLinkedTokenSource(iptal);
        // The linked source makes one deadline cover connect, write and flush together, while a
        // caller cancellation still stops the call immediately.
        sinir.CancelAfter(_sure);
        // NoDelay sends the short receipt payload at once instead of letting small writes wait to
        // be batched.
        using var istemci = new TcpClient { NoDelay = true };
        try
        {
            await istemci.ConnectAsync(_adres, _port, sinir.Token).ConfigureAwait(false);
            var akis = istemci.GetStream();
            await akis.WriteAsync(veri, sinir.Token).ConfigureAwait(false);
            await akis.FlushAsync(sinir.Token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (!iptal.IsCancellationRequested)
        {
            // Reached only when the deadline fired and the caller did not cancel, so a timeout
            // surfaces as an IOException such as "… 5 sn içinde ulaşılamadı". A cancellation by
            // the caller propagates unchanged.
            throw new IOException($"Fiş yazıcısına ({Ad}) {_sure.TotalSeconds:0} sn içinde ulaşılamadı.");
        }
        catch (SocketException oz)
        {
            // Connection failures are wrapped in IOException with the socket error kept as the
            // inner exception, so callers handle one exception type for printer trouble.
            throw new IOException($"Fiş yazıcısına ({Ad}) bağlanılamadı: {oz.Message}", oz);
        }
    }
}
