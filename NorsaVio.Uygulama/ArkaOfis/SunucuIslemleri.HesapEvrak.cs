/*
 * Sends back-office requests (deleting products and customers, cash and bank accounts, statements,
 * vouchers, transfers, payments, invoices and receipts, cancelled cart lines and stock counts) to
 * the server over gRPC. Each public method builds a protobuf request, sends it with a deadline and
 * the caller's cancellation token, and returns one field of the response, usually wrapping the
 * call in Cagir. Argument checks and input conversions run before Cagir, so bad input throws at
 * call time instead of inside the returned task. Statement methods make two ledger queries so that
 * the requested range starts from a carried-over balance. Creating a stock count chains a create
 * call and a start call.
 */
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Grpc.Net.Client;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Ortak sunucu çağrı katmanı. Bu sınıf IFaturaliSatis'i de uygular.
/// Yönetim: ürün/müşteri silme, cari ekstre, kasa/banka hesap CRUD, evrak arama.
/// </summary>
public sealed partial class SunucuIslemleri : IFaturaliSatis
{
    /// <summary>Ürün siler → ProductDelete.</summary>
    public Task UrunSilAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () => await _urun.SilAsync(
            new ProductDeleteRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct));

    /// <summary>Müşteri siler → CardDelete.</summary>
    public Task MusteriSilAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () => await _musteri.SilAsync(
            new CardDeleteRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct));

    /// <summary>Kasa/Banka hesap listesi → ofis “Kasalar ve Bankalar” ekranı (sunucu katalog).</summary>
    public Task<IReadOnlyList<PayAccount>> HesapListeleAsync(int tip, CancellationToken ct = default) =>
        Cagir(async () =>
        {
            // Only tip 1 selects the cash-account list; any other value, not just a bank code,
            // falls through to the bank list.
            var r = tip == 1
                ? await _tanim.KasaListeleAsync(new PayAccountListRequest(), deadline: Sure(30), cancellationToken: ct)
                : await _tanim.BankaListeleAsync(new PayAccountListRequest(), deadline: Sure(30), cancellationToken: ct);
            // The cast gives the lambda the IReadOnlyList result type that Cagir must return;
            // ToList copies the entries out of the response's repeated field.
            return (IReadOnlyList<PayAccount>)r.Accounts.ToList();
        });

    /// <summary>Hesap oluştur (<paramref name="uid"/> boşsa) ya da güncelle — kasa/banka aynı desen.</summary>
    public Task<PayAccount> HesapKaydetAsync(int tip, string uid, PayAccountInput girdi,
        CancellationToken ct = default) =>
        Cagir(async () =>
        {
            // The response is declared first because it is assigned in either branch below and
            // read once at the end.
            PayAccountSaveResponse r;
            // Same tip rule as the list call: 1 means cash, anything else means bank.
            if (tip == 1)
            {
                // An empty uid means create and a non-empty one means update, so uid must not be
                // null.
                r = uid.Length == 0
                    ? await _tanim.KasaOlusturAsync(new PayAccountSaveRequest { Input = girdi }, deadline: Sure(30), cancellationToken: ct)
                    : await _tanim.KasaGuncelleAsync(new PayAccountUpdateRequest { Uid = uid, Input = girdi }, deadline: Sure(30), cancellationToken: ct);
            }
            else
            {
                // The bank branch mirrors the cash branch with the same empty-uid create rule.
                r = uid.Length == 0
                    ? await _tanim.BankaOlusturAsync(new PayAccountSaveRequest { Input = girdi }, deadline: Sure(30), cancellationToken: ct)
                    : await _tanim.BankaGuncelleAsync(new PayAccountUpdateRequest { Uid = uid, Input = girdi }, deadline: Sure(30), cancellationToken: ct);
            }
            // Create and update share one response type, so either branch hands back the saved
            // account the same way.
            return r.Account;
        });

    /// <summary>Hesap sil.</summary>
    public Task HesapSilAsync(int tip, string uid, CancellationToken ct = default) =>
        Cagir(async () => tip == 1
            ? await _tanim.KasaSilAsync(new PayAccountDeleteRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct)
            : await _tanim.BankaSilAsync(new PayAccountDeleteRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct));

    /// <summary>Müşteri kartı tam kayıt (düzenleme formu için).</summary>
    public Task<Partner?> MusteriGetirAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () => (await _musteri.GetirAsync(
            new CardGetRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct)).Partner);

    /// <summary>Müşteri kaydet (<see cref="MusteriKarti.Uid"/> boşsa oluştur, doluysa güncelle).</summary>
    public Task<Partner?> MusteriKaydetAsync(MusteriKarti k, CancellationToken ct = default)
    {
        // Fails at call time, before any request is built or sent.
        ArgumentNullException.ThrowIfNull(k);
        // The card is turned into its input message outside the lambda, so a conversion failure
        // also surfaces at call time.
        var girdi = k.Girdi();
        return Cagir(async () =>
        {
            // The card's Uid picks the call: empty creates a new customer, and anything else
            // updates that customer with the same input.
            PartnerSaveResponse r = k.Uid.Length == 0
                ? await _musteri.OlusturAsync(new CustomerCardCreateRequest { Input = girdi }, deadline: Sure(30), cancellationToken: ct)
                : await _musteri.GuncelleAsync(new CustomerCardUpdateRequest { Uid = k.Uid, Input = girdi }, deadline: Sure(30), cancellationToken: ct);
            // Returns the saved record from the server, which the edit form can show in place of
            // its local copy.
            return r.Partner;
        });
    }

    /// <summary>Cari ekstre → ofis “Cariler” ekranı: devir satırı + aralık, koşan bakiyeli.</summary>
    public Task<IReadOnlyList<EkstreSatiri>> CariEkstreAsync(long musteriId, DateOnly baslangic, DateOnly bitis,
        CancellationToken ct = default) =>
        Cagir(async () =>
        {
            // The first query runs from an open start (empty FromDate) to the day before
            // baslangic, and only its last running balance is used, as the opening balance.
            LedgerResponse onceki = await _muhasebe.CariEkstreAsync(new PartnerLedgerRequest
            {
                PartnerId = musteriId, FromDate = "", ToDate = T(baslangic.AddDays(-1)),
            }, deadline: Sure(60), cancellationToken: ct);
            // The second query fetches the requested range itself; both queries pass the same
            // longer deadline argument (60 instead of 30).
            LedgerResponse r = await _muhasebe.CariEkstreAsync(new PartnerLedgerRequest
            {
                PartnerId = musteriId, FromDate = T(baslangic), ToDate = T(bitis),
            }, deadline: Sure(60), cancellationToken: ct);
            // For example, if the earlier entries end with a running balance of 150, Devirli gets
            // 150 as the carry-over and the range entries parsed by EkstreSatiri.Coz.
            return EkstreSatiri.Devirli(SonBakiye(onceki.Entries), baslangic, r.Entries.Select(EkstreSatiri.Coz).ToList());
        });

    /// <summary>Kasa/banka hesap ekstresi — devir satırı + aralık, koşan bakiyeli (<see cref="EkstreSatiri.Devirli"/>).</summary>
    public Task<IReadOnlyList<EkstreSatiri>> KasaBankaEkstreAsync(long hesapId, DateOnly baslangic, DateOnly bitis, CancellationToken ct = default)
        => Cagir(async () =>
        {
            // Same two-query pattern as the customer statement, keyed by the pay account id: this
            // query covers everything before baslangic.
            LedgerResponse onceki = await _muhasebe.KasaBankaEkstreAsync(new PayAccountLedgerRequest
            {
                PayAccountId = hesapId, FromDate = "", ToDate = T(baslangic.AddDays(-1)),
            }, deadline: Sure(60), cancellationToken: ct);
            // The requested range itself, from baslangic through bitis.
            LedgerResponse r = await _muhasebe.KasaBankaEkstreAsync(new PayAccountLedgerRequest
            {
                PayAccountId = hesapId, FromDate = T(baslangic), ToDate = T(bitis),
            }, deadline: Sure(60), cancellationToken: ct);
            // With no earlier entries, SonBakiye gives 0 and the statement opens from zero.
            return EkstreSatiri.Devirli(SonBakiye(onceki.Entries), baslangic, r.Entries.Select(EkstreSatiri.Coz).ToList());
        });

    /// <summary>Devir bakiyesi — önceki dönemin son satırının <c>RunningBalance</c> değeri (<see cref="Para"/> ile okunur); satır yoksa 0.</summary>
    private static decimal SonBakiye(IReadOnlyList<LedgerEntry> satirlar)
        => satirlar.Count > 0 ? Para.Oku(satirlar[^1].RunningBalance) : 0m;

    /// <summary>Hareket belgesini siler — ödeme → <c>PaymentDelete</c>, dekont → <c>PayAccountVoucherDelete</c>.</summary>
    public Task HareketBelgesiSilAsync(EkstreSatiri satir, CancellationToken ct = default)
    {
        // The null check and the switch below run synchronously, so an unsupported row throws
        // ArgumentException directly rather than through a faulted task.
        ArgumentNullException.ThrowIfNull(satir);
        // The row's SilmeTuru decides which service removes the document; both cases send the
        // row's TransUid.
        return satir.SilmeTuru switch
        {
            HareketSilmeTuru.Odeme =>
                Cagir(async () => await _odeme.SilAsync(
                    new PaymentDeleteRequest { Uid = satir.TransUid }, deadline: Sure(30), cancellationToken: ct)),
            HareketSilmeTuru.Dekont =>
                Cagir(async () => await _dekont.SilAsync(
                    new PayAccountVoucherDeleteRequest { TransUid = satir.TransUid }, deadline: Sure(30), cancellationToken: ct)),
            _ => throw new ArgumentException("Bu hareket ekstreden silinemez — belgeyi kendi ekranından silin."),
        };
    }

    /// <summary>Manuel kasa/banka dekontu — yeni belge numarası döndürür.</summary>
    public Task<string> HesapDekontuKaydetAsync(HesapDekontuGirdisi g, CancellationToken ct = default)
    {
        // The request is built via Istek before the call, so invalid voucher input fails before
        // anything is sent.
        ArgumentNullException.ThrowIfNull(g);
        // The whole request comes from the input object; the response's DocNum is the new document
        // number.
        PayAccountVoucherRequest istek = g.Istek();
        return Cagir(async () => (await _dekont.OlusturAsync(
            istek, deadline: Sure(30), cancellationToken: ct)).DocNum);
    }

    /// <summary>Kasa/banka arası virman — yeni belge numarası döndürür.</summary>
    public Task<string> VirmanKaydetAsync(VirmanGirdisi g, CancellationToken ct = default)
    {
        // The transfer request is also built up front, and the result is the new document number.
        ArgumentNullException.ThrowIfNull(g);
        PayAccountTransferRequest istek = g.Istek();
        return Cagir(async () => (await _dekont.VirmanAsync(
            istek, deadline: Sure(30), cancellationToken: ct)).DocNum);
    }

    /// <summary>Manuel cari tahsilat/ödeme (<c>Payment</c> Create) — yeni belge numarası döndürür.</summary>
    public Task<string> CariHareketKaydetAsync(CariHareketGirdisi g, CancellationToken ct = default)
    {
        // The payment input is converted before the call and wrapped in a create request.
        ArgumentNullException.ThrowIfNull(g);
        PaymentInput girdi = g.Girdi();
        return Cagir(async () => (await _odeme.OlusturAsync(
            new PaymentCreateRequest { Input = girdi }, deadline: Sure(30), cancellationToken: ct)).DocNum);
    }

    /// <summary>POS işlem listesi — tarih aralığı + isteğe bağlı belge no (boşsa tüm POS işlemleri).</summary>
    public Task<IReadOnlyList<PosEvrakSatiri>> PosEvrakListeleAsync(DateOnly baslangic, DateOnly bitis,
            string belgeNo = "", CancellationToken ct = default) =>
        Cagir(async () =>
        {
            // belgeNo ?? "" is needed because protobuf string fields reject null; an empty DocNum
            // returns every POS document in the date range.
            var r = await _rapor.PosEvrakListeleAsync(new PosDocumentListRequest
            {
                FromDate = T(baslangic), ToDate = T(bitis), DocNum = belgeNo ?? "",
            }, deadline: Sure(60), cancellationToken: ct);
            // Each entry is mapped through PosEvrakSatiri.Coz and copied into a list.
            return (IReadOnlyList<PosEvrakSatiri>)r.Entries.Select(PosEvrakSatiri.Coz).ToList();
        });

    /// <summary>
    /// Sends the full invoice input for the given uid and returns the updated list item from the
    /// response, using the longer deadline argument.
    /// </summary>
    public Task<InvoiceListItem> FaturaGuncelleAsync(string uid, InvoiceInput girdi, CancellationToken ct = default) =>
        Cagir(async () =>
        {
            var r = await _evrak.FaturaGuncelleAsync(new InvoiceUpdateRequest { Uid = uid, Input = girdi },
                deadline: Sure(60), cancellationToken: ct);
            return r.Invoice;
        });

    /// <summary>Evrak tam görünüm (satırlar dahil).</summary>
    public Task<Invoice?> FaturaGetirAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () => (await _evrak.FaturaGetirAsync(
            new InvoiceGetRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct)).Invoice);

    /// <summary>Belge no ile arama — tam belge + aday listesi. Eşleşme yoksa (null, boş liste).</summary>
    public async Task<(Invoice? Tam, IReadOnlyList<InvoiceListItem> Adaylar)> FaturaBelgeNoAdaylarAsync(string belgeNo, CancellationToken ct = default)
    {
        // Does not use Cagir, so it can catch NotFound itself and turn it into an empty result
        // instead of an error.
        try
        {
            // A single lookup by document number returns both a full match and a candidate list.
            var r = await _evrak.FaturaBelgeNoIleGetirAsync(new InvoiceByDocNumRequest { DocNum = belgeNo },
                deadline: Sure(30), cancellationToken: ct);
            // Invoice may be null while candidates are present, for example when the number
            // matches several documents.
            return (r.Invoice, r.Candidates.ToList());
        }
        catch (RpcException e) when (e.StatusCode == StatusCode.NotFound)
        {
            // No match gives (null, empty array) and no exception.
            return (null, Array.Empty<InvoiceListItem>());
        }
        catch (RpcException e)
        {
            // Every other gRPC error is converted with TicariHatasi.Cevir and rethrown.
            throw TicariHatasi.Cevir(e);
        }
    }

    /// <summary>Fatura belge-no arama. Eşleşme yoksa null (sunucu NotFound).</summary>
    public async Task<Invoice?> FaturaBelgeNoIleAsync(string belgeNo, CancellationToken ct = default)
    {
        // Same lookup as FaturaBelgeNoAdaylarAsync, but it keeps only the full invoice and drops
        // the candidates.
        try
        {
            var r = await _evrak.FaturaBelgeNoIleGetirAsync(new InvoiceByDocNumRequest { DocNum = belgeNo },
                deadline: Sure(30), cancellationToken: ct);
            return r.Invoice;
        }
        catch (RpcException e) when (e.StatusCode == StatusCode.NotFound)
        {
            // NotFound becomes null, so callers can check for a missing invoice without handling
            // an exception.
            return null;
        }
        catch (RpcException e)
        {
            // Any other status is converted and rethrown as in the candidate lookup.
            throw TicariHatasi.Cevir(e);
        }
    }

    /// <summary>Fatura iptal — gerekçe zorunlu.</summary>
    public Task FaturaIptalAsync(string uid, string gerekce, CancellationToken ct = default)
    {
        // A null, empty or whitespace-only reason throws at call time; otherwise the reason is
        // trimmed before it is sent.
        if (string.IsNullOrWhiteSpace(gerekce)) throw new ArgumentException("İptal gerekçesi boş olamaz.");
        return Cagir(async () => await _evrak.FaturaIptalAsync(
            new InvoiceVoidRequest { Uid = uid, Reason = gerekce.Trim() },
            deadline: Sure(30), cancellationToken: ct));
    }

    /// <summary>POS fişi iptal — gerekçe zorunlu, sebep kodu isteğe bağlı.</summary>
    public Task PosFisIptalAsync(string uid, string gerekce, string sebepKodu, CancellationToken ct = default)
    {
        // The same reason rule applies; a null sebepKodu is sent as an empty string because
        // protobuf string fields reject null.
        if (string.IsNullOrWhiteSpace(gerekce)) throw new ArgumentException("İptal gerekçesi boş olamaz.");
        return Cagir(async () => await _evrak.PosFisIptalAsync(
            new PosReceiptVoidRequest { Uid = uid, Reason = gerekce.Trim(), ReasonCode = sebepKodu ?? "" },
            deadline: Sure(30), cancellationToken: ct));
    }

    /// <summary>Sepette iptal edilen satırların nedenli kaydı (tek istek).</summary>
    public Task<PosIptalSonucu> SatirIptalKaydetAsync(IReadOnlyList<PosIptalGirdisi> girdiler, CancellationToken ct = default)
    {
        // The list itself must not be null.
        ArgumentNullException.ThrowIfNull(girdiler);
        // An empty list is rejected before any request is built.
        if (girdiler.Count == 0) throw new ArgumentException("En az bir satır gerekir.", nameof(girdiler));
        // All lines go into one request, so they are recorded in a single call.
        var istek = new PosLineVoidWriteRequest();
        // Each input is converted via Girdi before the call, so one bad line fails the whole batch
        // before it is sent.
        foreach (var g in girdiler) istek.Items.Add(g.Girdi());
        // Uses the shortest deadline argument here (15), and the response is parsed by
        // PosIptalSonucu.Coz.
        return Cagir(async () => PosIptalSonucu.Coz(await _pos.SepetSatirIptalKaydetAsync(
            istek, deadline: Sure(15), cancellationToken: ct)));
    }

    /// <summary>İptal sebepleri listesi.</summary>
    public Task<IReadOnlyList<IptalSebebi>> IptalSebepListeleAsync(CancellationToken ct = default) => Cagir(async () =>
    {
        // Uses an empty request and a deadline argument of 10.
        var r = await _pos.IptalSebepListeleAsync(new PosVoidReasonListRequest(), deadline: Sure(10), cancellationToken: ct);
        // Each reason is mapped through IptalSebebi.Coz.
        return (IReadOnlyList<IptalSebebi>)r.Reasons.Select(IptalSebebi.Coz).ToList();
    });

    /// <summary>Sayım listesi — tüm durumlar.</summary>
    public Task<IReadOnlyList<StockCount>> SayimListeleAsync(CancellationToken ct = default)
        => SayimListeleAsync(null, ct);

    /// <summary>Sayım listesi (en çok 200). <paramref name="durum"/>: null=tüm, aksi halde yalnız o durum.</summary>
    public Task<IReadOnlyList<StockCount>> SayimListeleAsync(int? durum, CancellationToken ct = default) => Cagir(async () =>
    {
        // The server is asked for at most 200 counts in every case.
        var istek = new StockCountListRequest { Limit = 200 };
        // Status is set only when a value is given; otherwise it stays at its protobuf default,
        // which is the unfiltered case here.
        if (durum.HasValue) istek.Status = durum.Value;
        // Copies the returned counts into a list.
        return (IReadOnlyList<StockCount>)(await _sayim.ListeleAsync(istek, deadline: Sure(30), cancellationToken: ct)).Counts.ToList();
    });

    /// <summary>Yeni sayım oluşturur ve hemen başlatır. <paramref name="stokYeriId"/>=kapsam, <paramref name="not"/>=isteğe bağlı not.</summary>
    public async Task<StockCount> SayimOlusturAsync(long stokYeriId, string not, CancellationToken ct = default)
    {
        // CountType 2, CountMode 1 and ScopeComplete are fixed for every count made here, and
        // PlannedDate is today's local date.
        StockCount sayim = await Cagir(async () =>
            (await _sayim.OlusturAsync(new StockCountCreateRequest
            {
                Input = new StockCountCreateInput
                {
                    StockStoreId = stokYeriId, CountType = 2,
                    CountMode = 1, DocNote = not ?? "", ScopeComplete = true,
                    PlannedDate = T(DateOnly.FromDateTime(DateTime.Today)),
                },
            }, deadline: Sure(30), cancellationToken: ct)).Count).ConfigureAwait(false);
        // Starts the count using the Uid returned by the create call, so this step needs the
        // create to succeed first; if the start fails, the create is not undone here.
        return await SayimBaslatAsync(sayim.Uid, ct).ConfigureAwait(false);
    }

    /// <summary>Stok yerleri (yalnız yaprak mağazalar). <paramref name="kullaniciMagazasi"/>&gt;0 ise yalnız o mağaza.</summary>
    public async Task<IReadOnlyList<StokYeri>> StokYerleriAsync(long kullaniciMagazasi, CancellationToken ct = default)
    {
        // Asks the server only for leaf stores.
        var tumu = (await Cagir(async () => await _yonetim.MagazaListeleAsync(
            new StoreListRequest { OnlyLeaves = true }, deadline: Sure(30), cancellationToken: ct)).ConfigureAwait(false)).Stores
            .Select(StokYeri.Coz);
        // Filtering happens on the client: a value of 0 or less keeps every store, while a value
        // of 7 keeps only stores whose MagazaId is 7.
        return tumu.Where(s => kullaniciMagazasi <= 0 || s.MagazaId == kullaniciMagazasi).ToList();
    }

    /// <summary>Sayım okutmaları.</summary>
    public Task<IReadOnlyList<StockCountScan>> SayimOkutmalariAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () => (IReadOnlyList<StockCountScan>)(await _sayim.OkutmaListeleAsync(new StockCountScanListRequest { Uid = uid },
            deadline: Sure(30), cancellationToken: ct)).Scans.ToList());

    /// <summary>Okutma geri al.</summary>
    public Task SayimOkutmaGeriAlAsync(string uid, string okutmaUid, CancellationToken ct = default) =>
        Cagir(async () => await _sayim.OkutmaGeriAlAsync(
            new StockCountScanCancelRequest { Uid = uid, ScanUid = okutmaUid },
            deadline: Sure(30), cancellationToken: ct));

    /// <summary>Sayımı yeniden aç.</summary>
    public Task<StockCount> SayimYenidenAcAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () =>
            (await _sayim.YenidenAcAsync(new StockCountUidRequest { Uid = uid },
                deadline: Sure(30), cancellationToken: ct)).Count);

    /// <summary>Sayımı başlat.</summary>
    public Task<StockCount> SayimBaslatAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () =>
            (await _sayim.BaslatAsync(new StockCountUidRequest { Uid = uid },
                deadline: Sure(30), cancellationToken: ct)).Count);

    /// <summary>Sayım tam detay (Uid’le).</summary>
    public Task<StockCount?> SayimGetirAsync(string uid, CancellationToken ct = default) =>
        Cagir(async () => (await _sayim.GetirAsync(new StockCountGetRequest { Uid = uid },
            deadline: Sure(30), cancellationToken: ct)).Count);
}
