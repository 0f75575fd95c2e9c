/*
 * Sends back-office requests to the central server over gRPC and turns the replies into the values
 * the screens use. The areas covered are stock counts, user and permission management, stores and
 * staff, shifts, reports, settings bundles and numbering counters. Every public method builds one
 * protobuf request and awaits one call on the matching client (_sayim, _yonetim, _pos, _rapor or
 * _tanim), passing Sure(...) in the deadline slot and the caller's token, with the whole call
 * wrapped in Cagir. Replies are unwrapped from their response envelope, and report rows are mapped
 * through each type's static Coz. The methods share no state besides these clients, so they can be
 * called in any order.
 */
using System.Globalization;
using Grpc.Net.Client;
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

public sealed partial class SunucuIslemleri : IFaturaliSatis
{
    /// <summary>
    /// Convenience overload that forwards an empty product uid, so only the barcode identifies the
    /// scanned item.
    /// </summary>
    public Task<StockCountEntryResponse> SayimOkutAsync(string uid, string barkod, decimal miktar, CancellationToken ct = default)
        => SayimOkutAsync(uid, barkod, "", miktar, ct);

    /// <summary>
    /// Each call sends exactly one scan with a fresh Guid as ClientScanId. The quantity is written
    /// with the invariant culture, so 1.5m goes out as "1.5" rather than a comma form. ScannedAt
    /// uses the round-trip "O" format with the local offset. Null barcode or product uid become ""
    /// because generated protobuf string setters reject null.
    /// </summary>
    public Task<StockCountEntryResponse> SayimOkutAsync(string uid, string barkod, string urunUid, decimal miktar, CancellationToken ct = default)
        => Cagir(async () => await _sayim.OkutAsync(new StockCountEntryRequest
        {
            Uid = uid,
            Scans = { new StockCountScanInput { ClientScanId = Guid.NewGuid().ToString(), Barcode = barkod ?? "", ProductUid = urunUid ?? "", Qty = miktar.ToString(CultureInfo.InvariantCulture), ScannedAt = DateTimeOffset.Now.ToString("O", CultureInfo.InvariantCulture) } }
        }, null, Sure(30), ct));

    /// <summary>
    /// Only the Count inside the reply envelope is returned; the envelope itself is dropped.
    /// </summary>
    public Task<StockCount> SayimInceleAsync(string uid, CancellationToken ct = default)
        => Cagir(async () => (await _sayim.InceleAsync(new StockCountUidRequest { Uid = uid }, null, Sure(30), ct)).Count);

    /// <summary>
    /// bekleyenSifir is sent as PendingAsZero. This call gets a larger Sure value than the other
    /// stock-count calls.
    /// </summary>
    public Task<StockCount> SayimOnaylaAsync(string uid, bool bekleyenSifir, CancellationToken ct = default)
        => Cagir(async () => (await _sayim.OnaylaAsync(new StockCountUidRequest { Uid = uid, PendingAsZero = bekleyenSifir }, null, Sure(60), ct)).Count);

    /// <summary>
    /// Cancelling a count returns the count as the server reports it after the call.
    /// </summary>
    public Task<StockCount> SayimIptalAsync(string uid, CancellationToken ct = default)
        => Cagir(async () => (await _sayim.IptalAsync(new StockCountUidRequest { Uid = uid }, null, Sure(30), ct)).Count);

    /// <summary>
    /// ToList copies the repeated protobuf field into a List, so the `as` cast to IReadOnlyList
    /// always succeeds and never yields null.
    /// </summary>
    public Task<IReadOnlyList<ManagedUser>> KullaniciListeleAsync(CancellationToken ct = default)
        => Cagir(async () => (await _yonetim.KullaniciListeleAsync(new UserListRequest(), null, Sure(30), ct)).Users.ToList() as IReadOnlyList<ManagedUser>);

    /// <summary>
    /// The request is passed through as built by the caller, and only the created User is returned.
    /// </summary>
    public Task<ManagedUser> KullaniciOlusturAsync(UserCreateRequest istek, CancellationToken ct = default)
        => Cagir(async () => (await _yonetim.KullaniciOlusturAsync(istek, null, Sure(30), ct)).User);

    /// <summary>
    /// Same pattern as creation, returning the updated User from the reply.
    /// </summary>
    public Task<ManagedUser> KullaniciGuncelleAsync(UserUpdateRequest istek, CancellationToken ct = default)
        => Cagir(async () => (await _yonetim.KullaniciGuncelleAsync(istek, null, Sure(30), ct)).User);

    /// <summary>
    /// Returns the permission categories copied out of the reply's repeated field.
    /// </summary>
    public Task<IReadOnlyList<PermissionCategory>> YetkiKataloguAsync(CancellationToken ct = default)
        => Cagir(async () => (await _yonetim.YetkiKatalogListeleAsync(new PermissionCatalogRequest(), null, Sure(30), ct)).Categories.ToList() as IReadOnlyList<PermissionCategory>);

    /// <summary>
    /// OnlyStores is always true, so the list holds only the store entries the server returns under
    /// that filter.
    /// </summary>
    public Task<IReadOnlyList<Store>> MagazalarAsync(CancellationToken ct = default)
        => Cagir(async () => (await _yonetim.MagazaListeleAsync(new StoreListRequest { OnlyStores = true }, null, Sure(30), ct)).Stores.ToList() as IReadOnlyList<Store>);

    /// <summary>
    /// Only one page is requested, so the result holds at most 1000 partners. The Status filter is
    /// fixed.
    /// </summary>
    public Task<IReadOnlyList<Partner>> PersonellerAsync(CancellationToken ct = default)
        => Cagir(async () => (IReadOnlyList<Partner>)(await _personel.ListeleAsync(new CardListRequest { PageSize = 1000, Status = 1 }, null, Sure(30), ct)).Partners.ToList());

    /// <summary>
    /// The reply is awaited but discarded; callers only see completion or the exception.
    /// </summary>
    public Task KullaniciSilAsync(string uid, CancellationToken ct = default)
        => Cagir(async () => await _yonetim.KullaniciSilAsync(new YonetimUidRequest { Uid = uid }, null, Sure(30), ct));

    /// <summary>
    /// The new password is sent as given, with no null coalescing here.
    /// </summary>
    public Task KullaniciSifreSifirlaAsync(string uid, string yeniSifre, CancellationToken ct = default)
        => Cagir(async () => await _yonetim.KullaniciSifreSifirlaAsync(new UserPasswordResetRequest { Uid = uid, NewPassword = yeniSifre }, null, Sure(30), ct));

    /// <summary>
    /// Returns the Session from the reply envelope.
    /// </summary>
    public Task<PosSession> VardiyaAktifAsync(CancellationToken ct = default)
        => Cagir(async () => (await _pos.OturumAktifAsync(new PosSessionCurrentRequest(), null, Sure(30), ct)).Session);

    /// <summary>
    /// kasaId is sent as PayAccountId, and a null note becomes "".
    /// </summary>
    public Task<PosSession> VardiyaAcAsync(long kasaId, string not, CancellationToken ct = default)
        => Cagir(async () => (await _pos.OturumAcAsync(new PosSessionOpenRequest { PayAccountId = kasaId, Note = not ?? "" }, null, Sure(30), ct)).Session);

    /// <summary>
    /// The counted cash is rounded with SepetHesap.Yuvarla and then formatted by Para.Yaz before
    /// sending, so the server receives the same rounded amount the till shows. The reply Summary is
    /// decoded by VardiyaOzeti.Coz.
    /// </summary>
    public Task<VardiyaOzeti> VardiyaKapatAsync(string uid, decimal sayilanNakit, string not, CancellationToken ct = default)
        => Cagir(async () => VardiyaOzeti.Coz((await _pos.OturumKapatAsync(new PosSessionCloseRequest { Uid = uid, CountedCash = Para.Yaz(Satis.SepetHesap.Yuvarla(sayilanNakit)), Note = not ?? "" }, null, Sure(60), ct)).Summary));

    /// <summary>
    /// The Z request carries only the session uid. Its Summary goes through the same
    /// VardiyaOzeti.Coz decoding as closing.
    /// </summary>
    public Task<VardiyaOzeti> VardiyaZAsync(string uid, CancellationToken ct = default)
        => Cagir(async () => VardiyaOzeti.Coz((await _pos.OturumZAsync(new PosSessionZRequest { Uid = uid }, null, Sure(60), ct)).Summary));

    public Task<IReadOnlyList<VardiyaSatiri>> VardiyaGecmisiAsync(DateOnly baslangic, DateOnly bitis, long kullaniciId = 0, CancellationToken ct = default)
        => Cagir(async () =>
        {
            // kullaniciId is passed unchanged as UserId, with 0 being the default when the caller
            // gives none.
            var s = await _pos.OturumListeleAsync(new PosSessionListRequest { FromDate = T(baslangic), ToDate = T(bitis), UserId = kullaniciId }, null, Sure(60), ct);
            // Each session is mapped through VardiyaSatiri.Coz into a new list.
            return s.Sessions.Select(VardiyaSatiri.Coz).ToList() as IReadOnlyList<VardiyaSatiri>;
        });

    /// <summary>
    /// Unlike most calls, the whole response is handed to SatisOzetiRaporu.Coz rather than one
    /// field of it.
    /// </summary>
    public Task<SatisOzetiRaporu> SatisOzetiAsync(DateOnly baslangic, DateOnly bitis, long kasiyerId = 0, CancellationToken ct = default)
        => Cagir(async () => SatisOzetiRaporu.Coz(await _rapor.SatisOzetiAsync(new SalesSummaryRequest { FromDate = T(baslangic), ToDate = T(bitis), CreatedBy = kasiyerId }, null, Sure(90), ct)));

    /// <summary>
    /// Null note and POS batch total become "". The content goes out as Data, and the
    /// server-assigned Uid of the saved report is returned.
    /// </summary>
    public Task<string> KasaRaporuKaydetAsync(long kullaniciId, DateOnly gun, string not, string posSayimi, string icerik, CancellationToken ct = default)
        => Cagir(async () => (await _rapor.GunlukKasaRaporuKaydetAsync(new DailyCashReportSaveRequest { UserId = kullaniciId, ReportDate = T(gun), Note = not ?? "", PosBatchTotal = posSayimi ?? "", Data = icerik }, null, Sure(60), ct)).Uid);

    public Task<IReadOnlyList<KasaRaporuKaydi>> KasaRaporuArsiviAsync(DateOnly baslangic, DateOnly bitis, long kullaniciId = 0, CancellationToken ct = default)
        => Cagir(async () =>
        {
            // The listing returns archive entries; the saved content is read separately by uid.
            var s = await _rapor.GunlukKasaRaporuListeleAsync(new DailyCashReportListRequest { FromDate = T(baslangic), ToDate = T(bitis), UserId = kullaniciId }, null, Sure(60), ct);
            return s.Entries.Select(KasaRaporuKaydi.Coz).ToList() as IReadOnlyList<KasaRaporuKaydi>;
        });

    /// <summary>
    /// Returns the stored Data string, which is the content passed to KasaRaporuKaydetAsync.
    /// </summary>
    public Task<string> KasaRaporuKaydiAsync(string uid, CancellationToken ct = default)
        => Cagir(async () => (await _rapor.GunlukKasaRaporuGetirAsync(new DailyCashReportGetRequest { Uid = uid }, null, Sure(60), ct)).Data);

    public Task<UrunHareketSayfasi> UrunHareketAsync(DateOnly baslangic, DateOnly bitis, string arama = "", int limit = 100, int offset = 0, CancellationToken ct = default)
        => Cagir(async () =>
        {
            // limit and offset page the result. For example, limit 100 with offset 200 asks for
            // the third page of 100 rows.
            var r = await _rapor.UrunHareketRaporuAsync(new ProductMovementRequest { FromDate = T(baslangic), ToDate = T(bitis), Search = arama ?? "", Limit = limit, Offset = offset }, null, Sure(90), ct);
            var satirlar = new List<UrunHareketSatiri>();
            satirlar.AddRange(r.Lines.Select(UrunHareketSatiri.Coz));
            // Total and CostHidden are carried alongside the rows so the caller can size its
            // paging and hide cost columns.
            return new UrunHareketSayfasi(satirlar.AsReadOnly(), r.Total, r.CostHidden);
        });

    /// <summary>
    /// stokYeriId is sent as StockStoreId, defaulting to 0.
    /// </summary>
    public Task<IReadOnlyList<UrunOzetSatiri>> UrunOzetiAsync(DateOnly baslangic, DateOnly bitis, long stokYeriId = 0, CancellationToken ct = default)
        => Cagir(async () => (await _rapor.UrunOzetiAsync(new ProductSummaryRequest { FromDate = T(baslangic), ToDate = T(bitis), StockStoreId = stokYeriId }, null, Sure(90), ct)).Rows.Select(UrunOzetSatiri.Coz).ToList() as IReadOnlyList<UrunOzetSatiri>);

    /// <summary>
    /// StockStoreId is always 0 here. The limit defaults to 2000 rows in a single request, with no
    /// further paging.
    /// </summary>
    public Task<IReadOnlyList<StokHareketSatiri>> StokHareketAsync(DateOnly baslangic, DateOnly bitis, long urunId = 0, int limit = 2000, CancellationToken ct = default)
        => Cagir(async () => (await _rapor.StokDefteriListeleAsync(new StockLedgerListRequest { ProductId = urunId, StockStoreId = 0, FromDate = T(baslangic), ToDate = T(bitis), Limit = limit }, null, Sure(90), ct)).Lines.Select(StokHareketSatiri.Coz).ToList() as IReadOnlyList<StokHareketSatiri>);

    public Task<IReadOnlyList<SilinenSatiri>> SilinenlerAsync(DateOnly baslangic, DateOnly bitis, long kullaniciId = 0, string sebepKodu = "", string vardiyaUid = "", decimal? asgariTutar = null, bool yalnizSatilmayan = false, CancellationToken ct = default)
        => Cagir(async () =>
        {
            // MinAmount is sent only for a value above zero, rounded and formatted like other
            // amounts; null, 0 or negative values send "". Null reason code and session uid become
            // "".
            var s = await _rapor.PosIptalListeleAsync(new PosVoidListRequest { FromDate = T(baslangic), ToDate = T(bitis), UserId = kullaniciId, ReasonCode = sebepKodu ?? "", SessionUid = vardiyaUid ?? "", MinAmount = asgariTutar is { } a && a > 0 ? Para.Yaz(Satis.SepetHesap.Yuvarla(a)) : "", UnsoldOnly = yalnizSatilmayan }, null, Sure(60), ct);
            return s.Entries.Select(SilinenSatiri.Coz).ToList() as IReadOnlyList<SilinenSatiri>;
        });

    /// <summary>Denetim kayıtlarının sayfa boyu.</summary>
    private const int DenetimSayfalamaBoyutu = 200;

    /// <summary>Toplanan kayıt sayısı bu sınıra varınca yeni sayfa istenmez.</summary>
    private const int DenetimTopSiniri = 1000;

    /// <summary>En çok istenecek sayfa sayısı.</summary>
    private const int DenetimSayfasiBasiSiniri = DenetimTopSiniri / DenetimSayfalamaBoyutu;

    public Task<IReadOnlyList<DenetimSatiri>> DenetimKayitlariAsync(int islem, string varlik, DateOnly baslangic, DateOnly bitis, CancellationToken ct = default)
        => Cagir(async () =>
        {
            var sonuc = new List<DenetimSatiri>();
            // Fetches pages starting at 1, up to DenetimSayfasiBasiSiniri pages.
            for (var sayfa = 1; sayfa <= DenetimSayfasiBasiSiniri; sayfa++)
            {
                var r = await _rapor.DenetimKayitlariListeleAsync(new AuditListRequest { Page = sayfa, PageSize = DenetimSayfalamaBoyutu, ActionType = islem, EntityType = varlik, FromDate = T(baslangic), ToDate = T(bitis) }, null, Sure(60), ct);
                sonuc.AddRange(r.Items.Select(DenetimSatiri.Coz));
                // The loop stops once the collected rows reach DenetimTopSiniri or the pages
                // fetched cover r.Total. With a page size of 200 and a total of 450, pages 1 to 3
                // are read and the loop stops after page 3 (600 ≥ 450). The last page is added
                // whole, so the result can exceed DenetimTopSiniri.
                if (sonuc.Count >= DenetimTopSiniri || sayfa * DenetimSayfalamaBoyutu >= r.Total) break;
            }
            return sonuc as IReadOnlyList<DenetimSatiri>;
        });

    /// <summary>
    /// maliyetTabani is sent as CostBasis unchanged, with the whole reply decoded by
    /// KanalKarRaporu.Coz.
    /// </summary>
    public Task<KanalKarRaporu> KanalKarlilikAsync(DateOnly baslangic, DateOnly bitis, int maliyetTabani = 0, CancellationToken ct = default)
        => Cagir(async () => KanalKarRaporu.Coz(await _rapor.KanalKarlilikAsync(new ChannelProfitRequest { StartDate = T(baslangic), EndDate = T(bitis), CostBasis = maliyetTabani }, null, Sure(90), ct)));

    /// <summary>
    /// An unset Valuation message reads as null, so an empty StockValuation is substituted to give
    /// Coz a non-null input.
    /// </summary>
    public Task<StokDegerlemeRaporu> StokDegerlemeAsync(bool yalnizStoklu = true, CancellationToken ct = default)
        => Cagir(async () => StokDegerlemeRaporu.Coz((await _rapor.StokDegerlemeAsync(new StockValuationRequest { StockStoreId = 0, OnlyInStock = yalnizStoklu }, null, Sure(90), ct)).Valuation ?? new StockValuation()));

    /// <summary>
    /// The settings bundle is returned as the raw JSON string; no parsing happens here.
    /// </summary>
    public Task<string> AyarDemetiOkuAsync(CancellationToken ct = default)
        => Cagir(async () => (await _tanim.AyarDemetiOkuAsync(new SettingDataRequest(), null, Sure(30), ct)).DataJson);

    /// <summary>
    /// The JSON is written as given, without validation on this side.
    /// </summary>
    public Task AyarDemetiYazAsync(string json, CancellationToken ct = default)
        => Cagir(async () => await _tanim.AyarDemetiYazAsync(new SettingDataWriteRequest { DataJson = json }, null, Sure(30), ct));

    /// <summary>
    /// The store-level counterpart of the settings bundle read, also returned as raw JSON.
    /// </summary>
    public Task<string> MagazaAyarDemetiOkuAsync(CancellationToken ct = default)
        => Cagir(async () => (await _tanim.MagazaAyarDemetiOkuAsync(new StoreDataRequest(), null, Sure(30), ct)).DataJson);

    /// <summary>
    /// Writes the store settings JSON exactly as passed.
    /// </summary>
    public Task MagazaAyarDemetiYazAsync(string json, CancellationToken ct = default)
        => Cagir(async () => await _tanim.MagazaAyarDemetiYazAsync(new StoreDataWriteRequest { DataJson = json }, null, Sure(30), ct));

    /// <summary>
    /// Consumes a counter of the given type and returns the Value string the server issues for it.
    /// </summary>
    public Task<string> SayacTuketAsync(string uid, int tur, CancellationToken ct = default)
        => Cagir(async () => (await _tanim.SayacTuketAsync(new CounterConsumeRequest { Uid = uid, CounterType = tur }, null, Sure(30), ct)).Value);

    /// <summary>
    /// Copies the repeated Counters field into a read-only list.
    /// </summary>
    public Task<IReadOnlyList<Counter>> SayacListeleAsync(CancellationToken ct = default)
        => Cagir(async () => (await _tanim.SayacListeleAsync(new CounterListRequest(), null, Sure(30), ct)).Counters.ToList() as IReadOnlyList<Counter>);

    // Boş kimlik "yeni tanım" demektir; dolu kimlik varolan numara veren tanımı yerinde günceller.
    public Task<Counter> SayacKaydetAsync(string uid, CounterInput girdi, CancellationToken ct = default)
        => Cagir(async () => (uid.Length == 0 ? await _tanim.SayacOlusturAsync(new CounterSaveRequest { Input = girdi }, null, Sure(30), ct) : await _tanim.SayacGuncelleAsync(new CounterUpdateRequest { Uid = uid, Input = girdi }, null, Sure(30), ct)).Counter);

    /// <summary>
    /// Deletion returns nothing; failures surface only through the awaited call.
    /// </summary>
    public Task SayacSilAsync(string uid, CancellationToken ct = default)
        => Cagir(async () => await _tanim.SayacSilAsync(new CounterDeleteRequest { Uid = uid }, null, Sure(30), ct));
}
