/*
 * Wraps the central server's gRPC calls for the back office: bulk product updates, card imports,
 * cash-register (OKC) invoice numbers and e-document sending, product categories, e-invoice
 * integrators with their series and counters, and price lists. Every call runs inside Cagir and
 * gets its deadline from Sure, 30 seconds for plain lookups and up to 120 for imports. Bulk
 * updates are split into batches of 100 and their results are merged back with the locally
 * rejected rows in input order. Card imports parse each raw byte row with the protobuf parser that
 * matches the import type and send all rows in one request.
 */
using Google.Protobuf;
using ZalvoTro.Sozlesme.V1;
using NorsaVio.Uygulama.Aktarim;
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Sunucu;
using System.Globalization;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Sunucu cagrilari: toplu guncelleme, kart aktarimi, OKC/e-belge,
/// kategori, e-belge ayarlari ve fiyat listeleri.
/// </summary>
public sealed partial class SunucuIslemleri : IFaturaliSatis
{
    /// <summary>
    /// Guncelleme satirlarini 100'luk paketler halinde sunucuya gonderir;
    /// girdisi olmayan satirlar hata, uyarili satirlar uyari olarak doner.
    /// </summary>
    public async Task<IReadOnlyList<AktarimSatirSonucu>> TopluGuncelleAsync(
        IReadOnlyList<GuncellemeSatiri> satirlar, string eslesmeAlani,
        IProgress<int>? ilerleme = null, CancellationToken ct = default)
    {
        // A null list throws at once; an empty list makes no server call and returns an empty
        // result.
        ArgumentNullException.ThrowIfNull(satirlar);
        // Rows without a Girdi become "error" results that carry their Hata text and Anahtar, and
        // they are never sent to the server.
        var sonuclar = satirlar.Where(s => s.Girdi is null)
            .Select(s => new AktarimSatirSonucu(s.Sira, "error", s.Hata, s.Anahtar)).ToList();
        // Hatali satirlar sunucuya hic gitmez; uyarili satirlar listede gorunsun.
        sonuclar.AddRange(satirlar
            .Where(s => s.Girdi is not null && s.Uyari.Length > 0)
            .Select(s => new AktarimSatirSonucu(s.Sira, "warning", s.Uyari, s.Anahtar)));
        // Warning rows are still sent, so a warning row can end up with two results: the local
        // warning and the server's own result.
        var gidecek = satirlar.Where(s => s.Girdi is not null).ToList();
        var secenek = new CardImportOptions { MatchField = eslesmeAlani };
        // Batches of 100 rows are sent one after another, each awaited before the next. For
        // example, 250 rows go out as offsets 0, 100 and 200, with batch sizes 100, 100 and 50.
        for (int ofset = 0; ofset < gidecek.Count; ofset += 100)
        {
            // Skip and Take on the list of valid rows give the current batch. The last batch may
            // be shorter than 100 but is never empty.
            var paket = gidecek.Skip(ofset).Take(100).ToList();
            // The same options object, holding the chosen match field, is attached to every batch
            // request.
            var istek = new ProductUpdateImportRequest { Options = secenek };
            // Girdi is known to be non-null here because gidecek holds only rows that have one.
            istek.Rows.AddRange(paket.Select(p => p.Girdi!));
            // A failing or cancelled batch ends the loop. Results from earlier batches are then
            // not returned, because the method never reaches its return.
            var c = await Cagir(async () =>
                await _urun.TopluGuncelleAsync(istek, deadline: Sure(120), cancellationToken: ct)).ConfigureAwait(false);
            // The batch's Sira values are handed over in send order, so KartAktarimi.Sonuclar can
            // tie each server result back to its original row number.
            sonuclar.AddRange(KartAktarimi.Sonuclar(c, paket.Select(p => p.Sira).ToList()));
            // Progress is the running count of sent rows, not a percentage. For 250 rows it
            // reports 100, 200 and 250, and Math.Min keeps it from going past the total.
            ilerleme?.Report(Math.Min(gidecek.Count, ofset + paket.Count));
        }
        // OrderBy is stable, so for a row that has a local warning and a server result, the
        // warning, which was added first, stays ahead.
        return sonuclar.OrderBy(s => s.Sira).ToList();
    }

    /// <summary>
    /// Aktarim turune gore satirlari ilgili sunucu cagrisiyla tek paket halinde gonderir.
    /// </summary>
    public Task<CardImportResponse> AktarimPaketiGonderAsync(AktarimTuru tur,
        IReadOnlyList<byte[]> girdiler, string eslesmeAlani, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(girdiler);
        // One options object with the match field is shared by the request of whichever import
        // type is chosen.
        var secenek = new CardImportOptions { MatchField = eslesmeAlani };
        // The import wizard's card and product kinds go to their own services' batch calls.
        if (KartAktarimi.UrunMu(tur) || KartAktarimi.Servisi(tur) != "UrunServisi")
            return Cagir(() => KartEkleAsync(tur, girdiler, secenek, ct));

        // Parsing is lazy: each byte array is parsed only when Kur enumerates it, which happens
        // inside the delegate given to Cagir. Bytes that do not parse make Google.Protobuf throw
        // there. The index i is the row's position in girdiler.
        IEnumerable<(int Sira, IMessage M)> Satirlar<TSatir>(MessageParser<TSatir> ayristirici)
            where TSatir : IMessage<TSatir>
            => girdiler.Select((b, i) => (i, (IMessage)ayristirici.ParseFrom(b)));

        // Every other branch builds its typed request, fills it with Kur and calls the matching RPC
        // with a 120-second deadline. An unknown AktarimTuru throws ArgumentOutOfRangeException inside
        // the delegate, not before Cagir is called.
        return Cagir(async () => await (tur switch
        {
            AktarimTuru.StokKarti =>
                _urun.StokKartiniAktarAsync(Kur(new CardImportStockRequest { Options = secenek },
                    Satirlar(CardImportStockRow.Parser), (r, m) => r.Rows.Add((CardImportStockRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            AktarimTuru.HizmetKarti =>
                _urun.HizmetKartiniAktarAsync(Kur(new CardImportServiceRequest { Options = secenek },
                    Satirlar(CardImportServiceRow.Parser), (r, m) => r.Rows.Add((CardImportServiceRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            AktarimTuru.TasitModelKarti =>
                _urun.TasitModeliniAktarAsync(Kur(new CardImportVehicleModelRequest { Options = secenek },
                    Satirlar(CardImportVehicleModelRow.Parser), (r, m) => r.Rows.Add((CardImportVehicleModelRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            AktarimTuru.MarkaModeli =>
                _urun.MarkaModeliAktarAsync(Kur(new CardImportBrandModelRequest { Options = secenek },
                    Satirlar(CardImportBrandModelRow.Parser), (r, m) => r.Rows.Add((CardImportBrandModelRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            AktarimTuru.PlasiyerAtama =>
                _urun.PlasiyerAtamaAktarAsync(Kur(new CardImportSalesAssignmentRequest { Options = secenek },
                    Satirlar(CardImportSalesAssignmentRow.Parser), (r, m) => r.Rows.Add((CardImportSalesAssignmentRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            AktarimTuru.TanimKalemi =>
                _urun.TanimKalemiAktarAsync(Kur(new CardImportDefinitionItemRequest { Options = secenek },
                    Satirlar(CardImportDefinitionItemRow.Parser), (r, m) => r.Rows.Add((CardImportDefinitionItemRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            AktarimTuru.KodListesi =>
                _urun.StokKodlariniAktarAsync(Kur(new CardImportStockCodeRequest { Options = secenek },
                    Satirlar(CardImportStockCodeRow.Parser), (r, m) => r.Rows.Add((CardImportStockCodeRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            AktarimTuru.BarkodListesi =>
                _urun.BarkodlariAktarAsync(Kur(new CardImportBarcodeRequest { Options = secenek },
                    Satirlar(CardImportBarcodeRow.Parser), (r, m) => r.Rows.Add((CardImportBarcodeRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            AktarimTuru.MarkaTedarikci =>
                _urun.StokMarkaTedarikciAktarAsync(Kur(new CardImportStockBrandSupplierRequest { Options = secenek },
                    Satirlar(CardImportStockBrandSupplierRow.Parser), (r, m) => r.Rows.Add((CardImportStockBrandSupplierRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            AktarimTuru.ReyonStok =>
                _urun.StokReyonuAktarAsync(Kur(new CardImportStockShelfRequest { Options = secenek },
                    Satirlar(CardImportStockShelfRow.Parser), (r, m) => r.Rows.Add((CardImportStockShelfRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            AktarimTuru.ReyonHizmet =>
                _urun.HizmetReyonuAktarAsync(Kur(new CardImportServiceShelfRequest { Options = secenek },
                    Satirlar(CardImportServiceShelfRow.Parser), (r, m) => r.Rows.Add((CardImportServiceShelfRow)m)),
                    deadline: Sure(120), cancellationToken: ct),
            _ => throw new ArgumentOutOfRangeException(nameof(tur)),
        }));
    }

    /// <summary>Fatura UID'si icin OKC fatura numarasi ayirir.</summary>
    public Task<OkcFaturaBasligi> OkcFaturaNoAyirAsync(string faturaUid, CancellationToken ct = default)
    {
        // A null, empty or whitespace UID throws before any server call is made.
        ArgumentException.ThrowIfNullOrWhiteSpace(faturaUid);
        return Cagir(async () =>
        {
            // AccountUid is sent as an empty string, and the reservation gets a 60-second
            // deadline.
            var r = await _eBelgeAkis.OkcFaturaNoAyirAsync(
                new EDocPosInvoiceNoRequest { Uid = faturaUid, AccountUid = "" },
                deadline: Sure(60), cancellationToken: ct);
            // The string checks are exact and case-sensitive. EFatura is true only for DocType
            // "EFATURA", and VknIle only for CustomerNoType "VKN"; any other value, including
            // empty, gives false.
            return new OkcFaturaBasligi(
                EFatura: r.DocType == "EFATURA",
                VknIle: r.CustomerNoType == "VKN",
                MusteriNo: r.CustomerNo,
                FaturaNo: r.InvoiceNo);
        });
    }

    /// <summary>
    /// OKC'den okunan fis ve Z numarasini faturaya yazar.
    /// Ikisi de yoksa cagri yapilmaz; eksik deger bos gecilir.
    /// </summary>
    public Task OkcFisBilgisiYazAsync(string faturaUid, long? fisNo, int? zNo, CancellationToken ct = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(faturaUid);
        // When both values are null, a completed task is returned and the server is not called at
        // all.
        if (fisNo == null && zNo == null) return Task.CompletedTask;
        // Numbers are formatted with the invariant culture, so 12345 is sent as "12345" whatever
        // the UI culture is. A missing one of the two values is sent as an empty string.
        return Cagir(async () => await _eBelgeAkis.OkcFisBilgisiYazAsync(
            new EDocPosEcrRequest
            {
                Uid = faturaUid,
                EcrDocNo = fisNo?.ToString(CultureInfo.InvariantCulture) ?? "",
                EcrZNo = zNo?.ToString(CultureInfo.InvariantCulture) ?? "",
            },
            deadline: Sure(60), cancellationToken: ct));
    }

    /// <summary>E-faturayi gonderir.</summary>
    public Task EBelgeGonderAsync(string faturaUid, CancellationToken ct = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(faturaUid);
        // The send request, like the OKC number reservation, carries an empty AccountUid and has a
        // 60-second deadline.
        return Cagir(async () => await _eBelgeAkis.GonderAsync(
            new EDocSendRequest { Uid = faturaUid, AccountUid = "" },
            deadline: Sure(60), cancellationToken: ct));
    }

    // ---------- Kategori ----------
    public Task<IReadOnlyList<ProductCategory>> UrunKategorileriAsync(CancellationToken ct = default)
        => Cagir(async () => (await _tanim.KategoriListeleAsync(
                new ProductCategoryListRequest { Scope = ProductCategoryScope.ProductCategoryScopeAll },
                deadline: Sure(30), cancellationToken: ct))
            .Categories.ToList() as IReadOnlyList<ProductCategory>);

    /// <summary>Yeni kategori olusturur; kimligini (yoksa 0) doner.</summary>
    public Task<long> KategoriOlusturAsync(ProductCategoryInput girdi, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(girdi);
        // The create call returns only the new ID, not the category record.
        return Cagir(async () =>
        {
            var yanit = await _tanim.KategoriOlusturAsync(
                new ProductCategorySaveRequest { Input = girdi }, deadline: Sure(30), cancellationToken: ct);
            // A response without a Category gives 0, so callers must treat 0 as "no ID returned",
            // not as a real ID.
            return yanit.Category?.Id ?? 0;
        });
    }

    /// <summary>
    /// An id greater than 0 updates that category; an id of 0 or less creates a new one. Either way
    /// the saved category from the response is returned.
    /// </summary>
    public Task<ProductCategory> KategoriKaydetAsync(long id, ProductCategoryInput girdi, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(girdi);
        return Cagir(async () =>
        {
            var yanit = id > 0
                ? await _tanim.KategoriGuncelleAsync(
                    new ProductCategoryGuncelleRequest { Id = id, Input = girdi }, deadline: Sure(30), cancellationToken: ct)
                : await _tanim.KategoriOlusturAsync(
                    new ProductCategorySaveRequest { Input = girdi }, deadline: Sure(30), cancellationToken: ct);
            // Unlike KategoriOlusturAsync, a response without a Category throws TicariHatasi with
            // StatusCode.Internal, and its message depends on whether it was an update or a
            // create.
            return yanit.Category ?? throw new TicariHatasi(Grpc.Core.StatusCode.Internal,
                id > 0 ? "Kategori güncellenemedi." : "Kategori oluşturulamadı.");
        });
    }

    /// <summary>
    /// The ID is sent as it is, with no check before the delete call.
    /// </summary>
    public Task KategoriSilAsync(long id, CancellationToken ct = default)
        => Cagir(async () => await _tanim.KategoriSilAsync(new ProductCategoryIdRequest { Id = id },
            deadline: Sure(30), cancellationToken: ct));

    /// <summary>
    /// Appends every parsed message to the request through ekle and returns that same instance. The
    /// row number is ignored, so rows keep the order of girdiler.
    /// </summary>
    private static TIstek Kur<TIstek>(TIstek istek, IEnumerable<(int Sira, IMessage M)> satirlar,
        Action<TIstek, IMessage> ekle) { foreach (var (_, m) in satirlar) ekle(istek, m); return istek; }

    // ---------- E-belge entegrator ayarlari ----------

    public Task<IReadOnlyList<EInvIntegrator>> EntegratorListeleAsync(CancellationToken ct = default)
        => Cagir<IReadOnlyList<EInvIntegrator>>(async () => (await _ebelge.EntegratorListeleAsync(new EInvIntegratorListRequest(),
            deadline: Sure(30), cancellationToken: ct)).Integrators.ToList());

    /// <summary>
    /// Lists e-invoice providers; like the integrator list, it copies the response's repeated field
    /// into a List.
    /// </summary>
    public Task<IReadOnlyList<EInvProvider>> SaglayiciListeleAsync(CancellationToken ct = default)
        => Cagir<IReadOnlyList<EInvProvider>>(async () => (await _ebelge.SaglayiciListeleAsync(new EInvProviderListRequest(),
            deadline: Sure(30), cancellationToken: ct)).Providers.ToList());

    /// <summary>
    /// An empty uid creates a new integrator and any other uid updates that one. The integrator
    /// from the response is returned.
    /// </summary>
    public Task<EInvIntegrator> EntegratorKaydetAsync(string uid, EInvIntegratorInput g, CancellationToken ct = default)
        => Cagir(async () => (uid.Length == 0
            ? await _ebelge.EntegratorOlusturAsync(new EInvIntegratorSaveRequest { Input = g }, deadline: Sure(30), cancellationToken: ct)
            : await _ebelge.EntegratorGuncelleAsync(new EInvIntegratorUpdateRequest { Uid = uid, Input = g }, deadline: Sure(30), cancellationToken: ct)).Integrator);

    /// <summary>
    /// The gRPC call's ResponseAsync is handed straight to Cagir, and the response body is dropped.
    /// </summary>
    public Task EntegratorSilAsync(string uid, CancellationToken ct = default)
        => Cagir(() => _ebelge.EntegratorSilAsync(new EInvUidRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct).ResponseAsync);

    /// <summary>
    /// Marks the integrator with this uid as the default on the server; the response body is
    /// dropped as well.
    /// </summary>
    public Task EntegratorVarsayilanYapAsync(string uid, CancellationToken ct = default)
        => Cagir(() => _ebelge.EntegratorVarsayilanYapAsync(new EInvUidRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct).ResponseAsync);

    /// <summary>
    /// The connection test gets a longer 90-second deadline and returns the server's Message text.
    /// </summary>
    public Task<string> EntegratorTestAsync(string uid, CancellationToken ct = default)
        => Cagir(async () => (await _ebelge.EntegratorTestAsync(new EInvUidRequest { Uid = uid }, deadline: Sure(90), cancellationToken: ct)).Message);

    /// <summary>
    /// Series (document prefixes) are listed per integrator UID.
    /// </summary>
    public Task<IReadOnlyList<EInvDocPrefix>> SeriListeleAsync(string entegratorUid, CancellationToken ct = default)
        => Cagir<IReadOnlyList<EInvDocPrefix>>(async () => (await _ebelge.SeriListeleAsync(new EInvDocPrefixListRequest { IntegratorUid = entegratorUid }, deadline: Sure(30), cancellationToken: ct)).Prefixes.ToList());

    /// <summary>
    /// belgeTuru goes out unchanged as the int DocType. Like delete and set-default, this returns
    /// the prefix list carried in the response.
    /// </summary>
    public Task<IReadOnlyList<EInvDocPrefix>> SeriEkleAsync(string entegratorUid, int belgeTuru, string onek, bool varsayilan, CancellationToken ct = default)
        => Cagir<IReadOnlyList<EInvDocPrefix>>(async () => (await _ebelge.SeriEkleAsync(new EInvDocPrefixCreateRequest { IntegratorUid = entegratorUid, DocType = belgeTuru, Prefix = onek, IsDefault = varsayilan }, deadline: Sure(30), cancellationToken: ct)).Prefixes.ToList());

    /// <summary>
    /// Deletes the prefix with this uid and returns the prefix list from the response.
    /// </summary>
    public Task<IReadOnlyList<EInvDocPrefix>> SeriSilAsync(string uid, CancellationToken ct = default)
        => Cagir<IReadOnlyList<EInvDocPrefix>>(async () => (await _ebelge.SeriSilAsync(new EInvUidRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct)).Prefixes.ToList());

    /// <summary>
    /// Sets the prefix with this uid as the default and returns the prefix list from the response.
    /// </summary>
    public Task<IReadOnlyList<EInvDocPrefix>> SeriVarsayilanYapAsync(string uid, CancellationToken ct = default)
        => Cagir<IReadOnlyList<EInvDocPrefix>>(async () => (await _ebelge.SeriVarsayilanYapAsync(new EInvUidRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct)).Prefixes.ToList());

    /// <summary>
    /// OKC counters are listed per integrator UID.
    /// </summary>
    public Task<IReadOnlyList<EInvPosCounter>> OkcSayacListeleAsync(string entegratorUid, CancellationToken ct = default)
        => Cagir<IReadOnlyList<EInvPosCounter>>(async () => (await _ebelge.OkcSayacListeleAsync(new EInvPosCounterListRequest { IntegratorUid = entegratorUid }, deadline: Sure(30), cancellationToken: ct)).Counters.ToList());

    /// <summary>
    /// The caller builds the whole save request, and it is passed on unchanged.
    /// </summary>
    public Task<IReadOnlyList<EInvPosCounter>> OkcSayacKaydetAsync(EInvPosCounterSaveRequest istek, CancellationToken ct = default)
        => Cagir<IReadOnlyList<EInvPosCounter>>(async () => (await _ebelge.OkcSayacKaydetAsync(istek, deadline: Sure(30), cancellationToken: ct)).Counters.ToList());

    /// <summary>
    /// Deletes a counter by uid and returns the counter list from the response.
    /// </summary>
    public Task<IReadOnlyList<EInvPosCounter>> OkcSayacSilAsync(string uid, CancellationToken ct = default)
        => Cagir<IReadOnlyList<EInvPosCounter>>(async () => (await _ebelge.OkcSayacSilAsync(new EInvUidRequest { Uid = uid }, deadline: Sure(30), cancellationToken: ct)).Counters.ToList());

    /// <summary>Fiyat listesi istemcisi.</summary>
    private SatisYapisiServisi.SatisYapisiServisiClient FiyatListesiIstemcisi => _satisYapisi;

    /// <summary>Fiyat kosulu istemcisi.</summary>
    private YonetimServisi.YonetimServisiClient FiyatKosulIstemcisi => _yonetim;

    // ---------- Fiyat liste tanimlari ----------

    public Task<IReadOnlyList<FiyatListesiTanimi>> FiyatListeleriAsync(CancellationToken ct = default)
        => Cagir<IReadOnlyList<FiyatListesiTanimi>>(async () =>
        {
            // Each price list in the response is turned into a FiyatListesiTanimi by
            // FiyatListesiTanimi.Coz, keeping the server's order.
            var sonuc = new List<FiyatListesiTanimi>();
            // The list request is sent with no filter fields set and a 30-second deadline.
            var yanit = await FiyatListesiIstemcisi.FiyatListesiListeleAsync(new PriceListListRequest(), deadline: Sure(30), cancellationToken: ct);
            sonuc.AddRange(yanit.PriceLists.Select(FiyatListesiTanimi.Coz));
            return sonuc;
        });
}
