/*
 * Turns server replies into back-office records and wraps the server's key/value list calls.
 * VardiyaOzeti.Coz flattens a shift-summary message and its session into one immutable record. It
 * reads money through Para.Oku and timestamps as local time. GrpcAnahtarDegerDepo sends list, add
 * and remove requests, each with its own 15-second deadline, and rethrows gRPC failures through
 * TicariHatasi.Cevir. KategoriSatiri pairs a category with its tree depth to build an indented
 * display name.
 */
using System.Globalization;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Listedeki bir vardiya (PosSession satırı).</summary>
public sealed record VardiyaOzeti(
    long Id,
    string Uid,
    bool Acik,
    DateTime? Acilis,
    DateTime? Kapanis,
    decimal AcilisNakit,
    long SatisAdedi,
    long IadeAdedi,
    decimal BrutSatis,
    decimal Iadeler,
    decimal Net,
    decimal Nakit,
    decimal Kart,
    decimal Havale,
    decimal BeklenenNakit,
    decimal SayilanNakit,
    decimal Fark,
    IReadOnlyList<VardiyaHareketi>? Hareketler = null,
    string Not = "",
    SatisOzetiRaporu? Rapor = null,
    bool Damgali = false)
{
    /// <summary>
    /// The positional parameter defaults to null, so this property swaps it for an empty array and
    /// readers never get a null movement list.
    /// </summary>
    public IReadOnlyList<VardiyaHareketi> Hareketler { get; init; } = Hareketler ?? Array.Empty<VardiyaHareketi>();

    public static VardiyaOzeti Coz(ZalvoTro.Sozlesme.V1.PosSessionZ z)
    {
        ArgumentNullException.ThrowIfNull(z);

        // A missing session is replaced by an empty one, so the session fields below read default
        // values instead of throwing on null.
        var oturum = z.Session ?? new ZalvoTro.Sozlesme.V1.PosSession();

        long id = oturum.Id;
        string uid = oturum.Uid;
        bool acik = oturum.Status == ZalvoTro.Sozlesme.V1.PosSessionStatus.Open;
        DateTime? acilis = Tarih(oturum.OpenedAt);
        // Only a closing time the message actually carries is parsed; an open shift keeps null.
        DateTime? kapanis = oturum.HasClosedAt ? Tarih(oturum.ClosedAt) : null;

        decimal acilisNakit = Para.Oku(oturum.OpeningFloat);
        long satisAdedi = z.SalesCount;
        long iadeAdedi = z.ReturnCount;
        decimal brutSatis = Para.Oku(z.GrossSales);
        decimal iadeler = Para.Oku(z.ReturnsTotal);
        decimal net = Para.Oku(z.NetTotal);
        decimal nakit = Para.Oku(z.CashTotal);
        decimal kart = Para.Oku(z.CardTotal);
        decimal havale = Para.Oku(z.WireTotal);
        decimal beklenenNakit = Para.Oku(z.ExpectedCash);
        decimal sayilanNakit = Para.Oku(oturum.CountedCash);
        decimal fark = Para.Oku(oturum.CashDiff);
        var hareketler = new List<VardiyaHareketi>();
        // Each movement keeps its type, name and count, and its amount is converted with the same
        // Para.Oku used for the totals.
        hareketler.AddRange(z.Movements.Select(m => new VardiyaHareketi(m.TransType, m.Name, m.Count, Para.Oku(m.Amount))));

        // The sales report is parsed only when the message carries one; otherwise Rapor stays
        // null.
        var rapor = z.Report is { } r ? SatisOzetiRaporu.Coz(r) : null;

        return new VardiyaOzeti(id, uid, acik, acilis, kapanis, acilisNakit, satisAdedi, iadeAdedi,
            brutSatis, iadeler, net, nakit, kart, havale, beklenenNakit, sayilanNakit, fark,
            hareketler.AsReadOnly(), oturum.DocNote ?? "", rapor, z.Stamped);
    }

    /// <summary>
    /// RoundtripKind keeps a trailing Z or offset, so the moment is exact before ToLocalTime shifts
    /// it to this machine's clock. For example, 12:00Z becomes 15:00 on a UTC+3 machine. Null or
    /// unparseable text yields null.
    /// </summary>
    private static DateTime? Tarih(string? ham)
        => DateTimeOffset.TryParse(ham, CultureInfo.InvariantCulture,
            DateTimeStyles.RoundtripKind, out var dto) ? dto.ToLocalTime().DateTime : null;
}

/// <summary>Anahtar/değer listelerini sunucudaki tanım servisiyle okuyan/yazan depo.</summary>
public sealed class GrpcAnahtarDegerDepo : IAnahtarDegerDepo
{
    private readonly TanimServisi.TanimServisiClient _tanim;

    public GrpcAnahtarDegerDepo(TicariKanal kanal)
    {
        ArgumentNullException.ThrowIfNull(kanal);
        _tanim = new TanimServisi.TanimServisiClient(kanal.Invoker);
    }

    /// <summary>
    /// Computed on every call, so each request gets its own 15 seconds from the moment it is sent.
    /// </summary>
    private static DateTime Sure() => DateTime.UtcNow.AddSeconds(15);

    public async Task<IReadOnlyList<string>> ListeleAsync(int tip, CancellationToken iptal = default)
    {
        try
        {
            var yanit = await _tanim.KeyValueListeleAsync(
                new KeyValueListRequest { Key = tip }, deadline: Sure(), cancellationToken: iptal);
            // Copies the repeated field into a new list for the caller.
            return yanit.Values.ToList();
        }
        catch (Grpc.Core.RpcException hata)
        {
            // Callers receive only what TicariHatasi.Cevir builds, never the raw RpcException, and
            // this includes deadline and cancellation statuses.
            throw TicariHatasi.Cevir(hata);
        }
    }

    public async Task EkleAsync(int tip, string hamValue, CancellationToken iptal = default)
    {
        try
        {
            // The server's reply is awaited but its content is ignored; success is the absence of
            // an exception.
            await _tanim.KeyValueEkleAsync(
                new KeyValueMutateRequest { Key = tip, Value = hamValue }, deadline: Sure(), cancellationToken: iptal);
        }
        catch (Grpc.Core.RpcException hata)
        {
            throw TicariHatasi.Cevir(hata);
        }
    }

    public async Task SilAsync(int tip, string hamValue, CancellationToken iptal = default)
    {
        try
        {
            // Removal sends the same key/value shape as adding, so the value must match the stored
            // text.
            await _tanim.KeyValueSilAsync(
                new KeyValueMutateRequest { Key = tip, Value = hamValue }, deadline: Sure(), cancellationToken: iptal);
        }
        catch (Grpc.Core.RpcException hata)
        {
            throw TicariHatasi.Cevir(hata);
        }
    }
}

/// <summary>Kategori listesindeki bir satır — ağaçtaki derinliğiyle birlikte.</summary>
public sealed record KategoriSatiri(ZalvoTro.Sozlesme.V1.ProductCategory Kategori, int Derinlik)
{
    public string Ad => Kategori.Name;

    public string Kod => Kategori.Code;

    public string TamAd => KategoriAgaci.TamAd(Kategori);

    public bool Aktif => Kategori.Status;

    /// <summary>
    /// Status is a boolean here, so the label is always one of two fixed texts.
    /// </summary>
    public string DurumMetni => Kategori.Status ? "Aktif" : "Pasif";

    /// <summary>Listede görünen ad — alt katmansa her düzey 4 boşluk + ↳.</summary>
    public string AdGorunumu => Derinlik == 0 ? Ad : new string(' ', Derinlik * 4) + "↳ " + Ad;
}
