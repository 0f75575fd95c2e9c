/*
 * Reads a catalogue snapshot for the point-of-sale app from the commerce server through five gRPC
 * clients that share one channel invoker. List endpoints are read page by page with a fixed page
 * size until a page comes back short; the other endpoints are read with one call each. Every call
 * gets its own UTC deadline from Sure. All awaits are sequential, and protobuf fields that may be
 * absent are turned into defaults such as empty strings or zero before the data is handed to the
 * app's own records.
 */
namespace NorsaVio.Uygulama.Senkron;

using ArkaOfis = NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Okc;
using ZalvoTro.Sozlesme.V1;
using Sozlesme = ZalvoTro.Sozlesme.V1;

/// <summary>Ticari sunucudan gRPC ile anlık görüntü verilerini çeker; listeler sayfa sayfa okunur.</summary>
public sealed class GrpcAnlikGoruntuKaynagi : IAnlikGoruntuKaynagi
{
    /// <summary>
    /// Also serves as the stop signal: a page holding fewer items than this is taken to be the last
    /// one.
    /// </summary>
    private const int SayfaBoyu = 1_000;

    private readonly Sozlesme.UrunServisi.UrunServisiClient _urun;
    private readonly Sozlesme.MusteriServisi.MusteriServisiClient _musteri;
    private readonly Sozlesme.PosServisi.PosServisiClient _pos;
    private readonly Sozlesme.TanimServisi.TanimServisiClient _tanim;
    private readonly Sozlesme.YonetimServisi.YonetimServisiClient _yonetim;
    /// <summary>
    /// Used only by MagazaAyarlariAsync, to choose the sales channel.
    /// </summary>
    private readonly long _magazaId;

    /// magazaId: satış kanalının seçildiği mağazanın kimliği.
    public GrpcAnlikGoruntuKaynagi(Sunucu.TicariKanal kanal, long magazaId)
    {
        ArgumentNullException.ThrowIfNull(kanal);
        _urun = new Sozlesme.UrunServisi.UrunServisiClient(kanal.Invoker);
        _musteri = new Sozlesme.MusteriServisi.MusteriServisiClient(kanal.Invoker);
        _pos = new Sozlesme.PosServisi.PosServisiClient(kanal.Invoker);
        _tanim = new Sozlesme.TanimServisi.TanimServisiClient(kanal.Invoker);
        _yonetim = new Sozlesme.YonetimServisi.YonetimServisiClient(kanal.Invoker);
        _magazaId = magazaId;
    }

    /// gRPC çağrıları için UTC son tarih.
    private static DateTime Sure(int saniye) => DateTime.UtcNow + TimeSpan.FromSeconds(saniye);

    /// <summary>
    /// Plain products, sets and Mto products are listed one after another into a single list in
    /// that order; the same product appearing in more than one list is not deduplicated.
    /// </summary>
    public async Task<IReadOnlyList<UrunOzeti>> UrunlerAsync(CancellationToken iptal)
    {
        var hepsi = new List<UrunOzeti>();

        await Sayfalar(async (sayfa, ct) =>
            (await _urun.ListeleAsync(new ProductListRequest
            {
                Page = sayfa,
                PageSize = SayfaBoyu,
                Status = 1,
            }, deadline: Sure(60), cancellationToken: ct)).Products, hepsi, iptal)
            .ConfigureAwait(false);

        await Sayfalar(async (sayfa, ct) =>
            (await _urun.SetListeleAsync(new ProductListRequest
            {
                Page = sayfa, PageSize = SayfaBoyu, Status = 1,
            }, deadline: Sure(60), cancellationToken: ct)).Products, hepsi, iptal)
            .ConfigureAwait(false);

        await Sayfalar(async (sayfa, ct) =>
            (await _urun.MtoListeleAsync(new ProductListRequest
            {
                Page = sayfa,
                PageSize = SayfaBoyu,
                Status = 1,
            }, deadline: Sure(60), cancellationToken: ct)).Products, hepsi, iptal)
            .ConfigureAwait(false);

        return hepsi;
    }

    /// <summary>
    /// Example: 2,500 items come back as pages of 1,000, 1,000 and 500, so three calls are made.
    /// Exactly 2,000 items need a third call that returns nothing, and an empty catalogue still
    /// costs one call.
    /// </summary>
    private static async Task Sayfalar(
        Func<int, CancellationToken, Task<IEnumerable<Sozlesme.Product>>> sayfaGetir,
        List<UrunOzeti> hedef, CancellationToken iptal)
    {
        for (int sayfa = 1; ; sayfa++)
        {
            // Materialised once so the page can be counted and mapped without enumerating it
            // twice.
            var gelen = (await sayfaGetir(sayfa, iptal).ConfigureAwait(false)).ToList();
            hedef.AddRange(gelen.Select(Ozet));
            if (gelen.Count < SayfaBoyu)
                break;
        }
    }

    /// <summary>
    /// Public and static so HizliTuslarAsync can map the products embedded in quick-key assignments
    /// the same way. A missing or empty unit becomes "Adet", and missing numeric fields become
    /// zero.
    /// </summary>
    public static UrunOzeti Ozet(Sozlesme.Product p)
    {
        ArgumentNullException.ThrowIfNull(p);
        return new UrunOzeti(
            p.Uid, p.Id, p.CardType, p.Code, p.Name,
            p.HasBarcode ? p.Barcode : "",
            p.PosPrice ?? "",
            p.SalePrice ?? "",
            p.HasVatRate ? p.VatRate : 0d,
            p.HasVatDepartment ? p.VatDepartment : 0,
            p.HasUnit && p.Unit.Length > 0 ? p.Unit : "Adet",
            p.HasCategoryId ? p.CategoryId : 0L,
            p.HasBrandName ? p.BrandName : "",
            p.IsScale,
            p.Status);
    }

    public async Task<IReadOnlyList<MusteriOzeti>> MusterilerAsync(CancellationToken iptal)
    {
        var hepsi = new List<MusteriOzeti>();
        // Customer pages carry a different message type, so the paging loop is written inline here
        // instead of going through Sayfalar, with the same stop rule.
        for (int sayfa = 1; ; sayfa++)
        {
            var yanit = await _musteri.ListeleAsync(new CardListRequest
            {
                Page = sayfa,
                PageSize = SayfaBoyu,
                Status = 1,
            }, deadline: Sure(60), cancellationToken: iptal);

            hepsi.AddRange(yanit.Partners.Select(m => new MusteriOzeti(
                m.Uid,
                m.Id,
                m.Code,
                // Ad boşsa firma adı kullanılır.
                m.HasName && m.Name.Length > 0 ? m.Name : m.HasCompName ? m.CompName : "",
                ArkaOfis.MusteriKarti.TelefonuOku(m.Phones, m.HasGsm ? m.Gsm : ""),
                m.HasEmail ? m.Email : "",
                m.Balance ?? "")));

            if (yanit.Partners.Count < SayfaBoyu)
                break;
        }

        return hepsi;
    }

    public async Task<HizliTusKumesi> HizliTuslarAsync(CancellationToken iptal)
    {
        var kategoriler = await _pos.HizliTusKategoriListeleAsync(
            new QuickKeyCategoryListRequest(), deadline: Sure(30), cancellationToken: iptal);

        var tuslar = await _pos.HizliTusListeleAsync(
            new QuickKeyProductListRequest(), deadline: Sure(30), cancellationToken: iptal);

        var paletler = await _pos.HizliTusPaletListeleAsync(
            new QuickKeyPaletteListRequest(), deadline: Sure(30), cancellationToken: iptal);

        var varsayilan = await _pos.HizliTusVarsayilanPaletOkuAsync(
            new QuickKeyDefaultPaletteReadRequest(), deadline: Sure(30), cancellationToken: iptal);

        // Keyed by product Uid so that a product used on several keys is mapped once; the first
        // occurrence wins.
        var urunler = new Dictionary<string, UrunOzeti>(StringComparer.Ordinal);
        var kayitlar = new List<HizliTusOzeti>();
        var kategoriBasi = new Dictionary<long, int>();
        foreach (var atama in tuslar.Assignments)
        {
            if (atama.Product is not null && !urunler.ContainsKey(atama.Product.Uid))
                urunler[atama.Product.Uid] = Ozet(atama.Product);

            // The counter moves for every assignment, even ones with their own SortOrder. Example:
            // in category 7, keys with orders 3 and 5 followed by a key with order 0 give that
            // last key position 2.
            int sira = kategoriBasi.GetValueOrDefault(atama.CategoryId);
            kategoriBasi[atama.CategoryId] = sira + 1;

            kayitlar.Add(new HizliTusOzeti(
                atama.Uid, atama.Id, atama.CategoryId,
                atama.ProductId, atama.Product?.Uid ?? "", atama.ProductName,
                // Sıra gelmezse kategori içindeki geliş sırası kullanılır.
                atama.SortOrder > 0 ? atama.SortOrder : sira,
                atama.TextColor, atama.BgColor, atama.FontSize, atama.IsBold,
                atama.ImagePath,
                atama.DetailText, atama.DetailColor, atama.DetailSize, atama.DetailBold));
        }

        // A category's position is its index in the server response, and a font size of zero or
        // less falls back to 14.
        return new HizliTusKumesi(
            kategoriler.Categories.Select((c, i) => new HizliTusKategorisi(
                c.Uid, c.Id, c.Name,
                i,
                c.TextColor, c.BgColor,
                c.FontSize > 0 ? c.FontSize : 14,
                c.IsBold,
                c.ImagePath,
                c.PaletteId,
                c.LayoutJson))
                .ToList(),
            kayitlar,
            paletler.Palettes.Select(p => new HizliTusPaleti(p.Uid, p.Id, p.Name)).ToList(),
            varsayilan.PaletteId,
            urunler.Values.ToList());
    }

    public async Task<IReadOnlyList<UrunKategorisi>> KategorilerAsync(CancellationToken iptal)
    {
        var yanit = await _tanim.KategoriListeleAsync(
            new ProductCategoryListRequest { Scope = 0 },
            deadline: Sure(30), cancellationToken: iptal);

        // A missing parent id becomes 0 and a missing full name falls back to the short name.
        return yanit.Categories.Select(k => new UrunKategorisi(
            k.Uid, k.Id,
            k.HasParentId ? k.ParentId : 0,
            k.Code, k.Name,
            k.HasFullName ? k.FullName : k.Name)).ToList();
    }

    public async Task<IReadOnlyList<KdvDepartmani>> KdvDepartmanlariAsync(CancellationToken iptal)
    {
        var yanit = await _yonetim.KdvDepartmanListeleAsync(
            new VatDepartmentListRequest(), deadline: Sure(30), cancellationToken: iptal);

        return yanit.Departments.Select(d => new KdvDepartmani(
            d.Uid, d.Id, d.VatName, d.HasVatCode ? d.VatCode : "", d.VatRate)).ToList();
    }

    public async Task<IReadOnlyList<HesapOzeti>> HesaplarAsync(CancellationToken iptal)
    {
        // Hesap tipi 1 = kasa, 2 = banka.
        var kasalar = await _tanim.KasaListeleAsync(
            new PayAccountListRequest(), deadline: Sure(30), cancellationToken: iptal);

        var bankalar = await _tanim.BankaListeleAsync(
            new PayAccountListRequest(), deadline: Sure(30), cancellationToken: iptal);

        // Cash accounts come first, then bank accounts; an account with an empty name shows its
        // code instead.
        return kasalar.Accounts.Select(h => new HesapOzeti(
                    h.Uid, h.Id, h.Code, h.Name.Length > 0 ? h.Name : h.Code, 1, h.Status))
                .Concat(bankalar.Accounts.Select(h => new HesapOzeti(
                    h.Uid, h.Id, h.Code, h.Name.Length > 0 ? h.Name : h.Code, 2, h.Status)))
                .ToList();
    }

    public async Task<IReadOnlyList<OkcKisimEslemesi>> KdvOkcEslemeleriAsync(CancellationToken iptal)
    {
        var yanit = await _yonetim.KdvDepartmanOkcListeleAsync(
            new VatDepartmentOkcListRequest(), deadline: Sure(30), cancellationToken: iptal);

        var liste = new List<OkcKisimEslemesi>();
        liste.AddRange(yanit.Mappings.Select(m => new OkcKisimEslemesi(
            m.Uid,
            m.DeviceType,
            m.DeviceSerialNo,
            m.VatDepartmentId,
            m.OkcDepartmentNo,
            m.OkcVatRate)));
        return [.. liste];
    }

    public async Task<IReadOnlyList<string>> BirimlerAsync(CancellationToken iptal)
    {
        // Ölçü birimlerinin anahtarı 4'tür.
        var yanit = await _tanim.KeyValueListeleAsync(
            new KeyValueListRequest { Key = 4 },
            deadline: Sure(30), cancellationToken: iptal);

        return [.. yanit.Values];
    }

    public async Task<IReadOnlyList<DovizOzeti>> DovizlerAsync(CancellationToken iptal)
    {
        var birimler = await _tanim.DovizListeleAsync(
            new CurrencyListRequest(), deadline: Sure(30), cancellationToken: iptal);

        // Aynı para kodunda son gelen kur geçerlidir.
        var kurlar = await _tanim.KurListeleAsync(
            new ExchRateListRequest(), deadline: Sure(30), cancellationToken: iptal);

        // Example: if two rates arrive for the same currency code, the dictionary keeps the second
        // one.
        var kurKoda = kurlar.Rates.GroupBy(k => k.CurCode).ToDictionary(g => g.Key, g => g.Last());

        // A currency with no matching rate gets empty purchase and sale rates, and its code is
        // upper-cased.
        return birimler.Currencies.Select(b =>
        {
            kurKoda.TryGetValue(b.CurCode, out var kur);
            return new DovizOzeti(
                b.Uid, b.CurCode, b.Code.ToUpperInvariant(), b.Name,
                b.IsSelected,
                kur?.PurchaseRate ?? "",
                kur?.SaleRate ?? "");
        }).ToList();
    }

    public async Task<MagazaAyarDemeti> MagazaAyarlariAsync(CancellationToken iptal)
    {
        var firma = await _tanim.AyarDemetiOkuAsync(
            new SettingDataRequest(), deadline: Sure(30), cancellationToken: iptal);

        var magaza = await _tanim.MagazaAyarDemetiOkuAsync(
            new StoreDataRequest(), deadline: Sure(30), cancellationToken: iptal);

        var kanallar = await _tanim.KanalListeleAsync(
            new SalesChannelListRequest(), deadline: Sure(30), cancellationToken: iptal);

        // Only the first channel with type 1 that is active and belongs to this store is used; if
        // none matches, the id sent on is 0.
        var kanal = kanallar.Channels.FirstOrDefault(k =>
            k.ChannelType == 1 && k.Status && k.StoreId == _magazaId);

        // The default palette is read again here, separately from the read in HizliTuslarAsync.
        var varsayilanPalet = await _pos.HizliTusVarsayilanPaletOkuAsync(
            new QuickKeyDefaultPaletteReadRequest(), deadline: Sure(30), cancellationToken: iptal);

        // A null settings JSON from the server is passed on as an empty string.
        return new MagazaAyarDemeti(
            firma.DataJson ?? "", magaza.DataJson ?? "", kanal?.Id ?? 0, varsayilanPalet.PaletteId);
    }
}
