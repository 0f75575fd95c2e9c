/*
 * Wraps the company server's gRPC management, definition, approval, POS and card-import clients
 * behind task-returning methods for VAT departments and their register-section mappings,
 * currencies and exchange rates, approval settings, and quick-key categories, products and
 * palettes. Each method builds its request message and makes one call through Cagir, with a
 * deadline argument from Sure. It then unwraps the response field the caller needs. The quick-key
 * save methods choose between create and update by whether the uid is empty. TopluEkleAsync first
 * converts imported text rows into typed card rows, then sends them in batches of one hundred and
 * returns the per-row outcomes in original row order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Net.Client;
using Google.Protobuf;
using System.ComponentModel;
using NorsaVio.Uygulama.Aktarim;
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Senkron;
using static NorsaVio.Uygulama.Sunucu.Para;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

public sealed partial class SunucuIslemleri : IFaturaliSatis
{
    /// <summary>
    /// List methods copy the repeated response field into a new list with ToList and return that
    /// list as an IReadOnlyList.
    /// </summary>
    public Task<IReadOnlyList<VatDepartment>> KdvDepartmanListeleAsync(CancellationToken ct = default)
    {
        return Cagir<IReadOnlyList<VatDepartment>>(async () =>
            (await _yonetim.KdvDepartmanListeleAsync(new VatDepartmentListRequest(), null, Sure(30), ct)).Departments.ToList());
    }

    /// <summary>
    /// The caller builds the request, which is passed through unchanged; only the Department from
    /// the reply is returned.
    /// </summary>
    public Task<VatDepartment> KdvDepartmanKaydetAsync(VatDepartmentSaveRequest istek, CancellationToken ct = default)
    {
        return Cagir(async () =>
            (await _yonetim.KdvDepartmanKaydetAsync(istek, null, Sure(60), ct)).Department);
    }

    /// <summary>
    /// Delete calls wrap the uid in the shared YonetimUidRequest and ignore the reply.
    /// </summary>
    public Task KdvDepartmanSilAsync(string uid, CancellationToken ct = default)
    {
        return Cagir(async () =>
            await _yonetim.KdvDepartmanSilAsync(new YonetimUidRequest { Uid = uid }, null, Sure(60), ct));
    }

    public Task<IReadOnlyList<VatDepartmentOkc>> KdvOkcEslemeListeleAsync(CancellationToken ct = default)
    {
        return Cagir<IReadOnlyList<VatDepartmentOkc>>(async () =>
            (await _yonetim.KdvDepartmanOkcListeleAsync(new VatDepartmentOkcListRequest(), null, Sure(30), ct)).Mappings.ToList());
    }

    /// <summary>
    /// departmanUid names the VAT department the register section is tied to, and every other field
    /// comes from e. e is checked before the request is built, so a null argument fails at once
    /// rather than inside Cagir.
    /// </summary>
    public Task<VatDepartmentOkc> KdvOkcEslemeKaydetAsync(OkcKisimEslemesi e, string departmanUid, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(e);
        return Cagir(async () =>
            (await _yonetim.KdvDepartmanOkcKaydetAsync(new VatDepartmentOkcSaveRequest
            {
                Uid = e.Uid,
                DeviceType = e.CihazTipi,
                DeviceSerialNo = e.SicilNo,
                VatDepartmanUid = departmanUid,
                OkcDepartmentNo = e.KisimNo,
                OkcVatRate = e.KisimOrani,
            }, null, Sure(30), ct)).Mapping);
    }

    public Task KdvOkcEslemeSilAsync(string uid, CancellationToken ct = default)
    {
        return Cagir(async () =>
            await _yonetim.KdvDepartmanOkcSilAsync(new YonetimUidRequest { Uid = uid }, null, Sure(30), ct));
    }

    public Task<IReadOnlyList<Currency>> DovizListeleAsync(CancellationToken ct = default)
    {
        return Cagir<IReadOnlyList<Currency>>(async () =>
            (await _tanim.DovizListeleAsync(new CurrencyListRequest(), null, Sure(30), ct)).Currencies.ToList());
    }

    /// <summary>
    /// Each tuple is (currency code, selected). The request is filled here, before Cagir, so the
    /// sequence is enumerated once at call time. An empty sequence sends a request with no
    /// selections.
    /// </summary>
    public Task DovizSecimKaydetAsync(IEnumerable<(int, bool)> secimler, CancellationToken ct = default)
    {
        var istek = new CurrencySelectionSaveRequest();
        foreach (var (kod, secili) in secimler)
            istek.Selections.Add(new CurrencySelection { CurCode = kod, IsSelected = secili });
        return Cagir(async () =>
            await _tanim.DovizSecimKaydetAsync(istek, null, Sure(30), ct));
    }

    public Task<IReadOnlyList<ExchRate>> KurListeleAsync(CancellationToken ct = default)
    {
        return Cagir<IReadOnlyList<ExchRate>>(async () =>
            (await _tanim.KurListeleAsync(new ExchRateListRequest(), null, Sure(30), ct)).Rates.ToList());
    }

    /// <summary>
    /// The uid is sent as given. The method returns the uid of the saved Rate, or the uid passed in
    /// when the reply carries no Rate. The buy and sell rates go through Yaz before they are placed
    /// in the request.
    /// </summary>
    public Task<string> KurKaydetAsync(string uid, int kod, decimal alis, decimal satis, CancellationToken ct = default)
    {
        return Cagir(async () =>
        {
            var istek = new ExchRateSaveRequest
            {
                Uid = uid,
                CurCode = kod,
                PurchaseRate = Yaz(alis),
                SaleRate = Yaz(satis),
            };
            return (await _tanim.KurKaydetAsync(istek, null, Sure(30), ct)).Rate?.Uid ?? uid;
        });
    }

    public Task KurSilAsync(string uid, CancellationToken ct = default)
    {
        return Cagir(async () =>
            await _tanim.KurSilAsync(new ExchRateDeleteRequest { Uid = uid }, null, Sure(30), ct));
    }

    /// <summary>
    /// Uses a larger deadline argument than the plain list calls and returns the whole response.
    /// </summary>
    public Task<TcmbRateFetchResponse> TcmbKurlariCekAsync(CancellationToken ct = default)
    {
        return Cagir(async () =>
            await _tanim.TcmbKurlariCekAsync(new TcmbRateFetchRequest(), null, Sure(60), ct));
    }

    public Task<ApprovalSettingResponse> OnayAyariOkuAsync(CancellationToken ct = default)
    {
        return Cagir(async () =>
            await _onay.AyarOkuAsync(new ApprovalSettingGetRequest(), null, Sure(30), ct));
    }

    /// <summary>
    /// girdi is wrapped in a save request, and the server's reply is returned.
    /// </summary>
    public Task<ApprovalSettingResponse> OnayAyariYazAsync(ApprovalSettingInput girdi, CancellationToken ct = default)
    {
        return Cagir(async () =>
            await _onay.AyarYazAsync(new ApprovalSettingSaveRequest { Input = girdi }, null, Sure(30), ct));
    }

    public Task<QuickKeyCategory> HizliTusKategoriKaydetAsync(string uid, QuickKeyCategoryInput g, CancellationToken ct = default)
    {
        return Cagir(async () =>
        {
            QuickKeyCategorySaveResponse yanit;
            // An empty uid creates a category and any other uid updates that one. uid must not be
            // null, because Length is read directly.
            if (uid.Length == 0)
                yanit = await _pos.HizliTusKategoriOlusturAsync(new QuickKeyCategoryCreateRequest { Input = g }, null, Sure(30), ct);
            else
                yanit = await _pos.HizliTusKategoriGuncelleAsync(new QuickKeyCategoryUpdateRequest { Uid = uid, Input = g }, null, Sure(30), ct);
            return yanit.Category;
        });
    }

    public Task HizliTusKategoriSilAsync(string uid, CancellationToken ct = default)
    {
        return Cagir(async () =>
            await _pos.HizliTusKategoriSilAsync(new QuickKeyCategoryDeleteRequest { Uid = uid }, null, Sure(30), ct));
    }

    public Task<QuickKeyProduct> HizliTusKaydetAsync(string uid, QuickKeyProductInput g, CancellationToken ct = default)
    {
        return Cagir(async () =>
        {
            QuickKeyProductSaveResponse yanit;
            // Follows the same create-or-update rule and returns the saved Assignment from the
            // reply, not the input.
            if (uid.Length == 0)
                yanit = await _pos.HizliTusOlusturAsync(new QuickKeyProductCreateRequest { Input = g }, null, Sure(30), ct);
            else
                yanit = await _pos.HizliTusGuncelleAsync(new QuickKeyProductUpdateRequest { Uid = uid, Input = g }, null, Sure(30), ct);
            return yanit.Assignment;
        });
    }

    public Task HizliTusSilAsync(string uid, CancellationToken ct = default)
    {
        return Cagir(async () =>
            await _pos.HizliTusSilAsync(new QuickKeyProductDeleteRequest { Uid = uid }, null, Sure(30), ct));
    }

    /// <summary>
    /// The uids are sent in the order given, which becomes their new order within kategoriId. They
    /// are copied into the request before the call.
    /// </summary>
    public Task HizliTusSiralaAsync(long kategoriId, IEnumerable<string> uidler, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(uidler);
        var istek = new QuickKeyProductReorderRequest { CategoryId = kategoriId };
        istek.Uids.AddRange(uidler);
        return Cagir(async () =>
            await _pos.HizliTusSiralaAsync(istek, null, Sure(30), ct));
    }

    public Task<QuickKeyPalette> HizliTusPaletKaydetAsync(string uid, string ad, CancellationToken ct = default)
    {
        return Cagir(async () =>
        {
            QuickKeyPaletteSaveResponse yanit;
            // Follows the same create-or-update rule as categories and keys, with the palette name
            // as the only input.
            if (uid.Length == 0)
                yanit = await _pos.HizliTusPaletOlusturAsync(new QuickKeyPaletteCreateRequest { Name = ad }, null, Sure(30), ct);
            else
                yanit = await _pos.HizliTusPaletGuncelleAsync(new QuickKeyPaletteUpdateRequest { Uid = uid, Name = ad }, null, Sure(30), ct);
            return yanit.Palette;
        });
    }

    public Task HizliTusPaletSilAsync(string uid, CancellationToken ct = default)
    {
        return Cagir(async () =>
            await _pos.HizliTusPaletSilAsync(new QuickKeyPaletteDeleteRequest { Uid = uid }, null, Sure(30), ct));
    }

    /// <summary>
    /// Takes a numeric palette id, whereas the other palette calls take string uids.
    /// </summary>
    public Task HizliTusVarsayilanPaletYazAsync(long paletId, CancellationToken ct = default)
    {
        return Cagir(async () =>
            await _pos.HizliTusVarsayilanPaletYazAsync(new QuickKeyDefaultPaletteWriteRequest { PaletteId = paletId }, null, Sure(30), ct));
    }

    /// <summary>
    /// Works in two phases. First every row is converted into a typed import row, and a row that
    /// fails conversion becomes an error result and is never sent. Then the converted rows go to
    /// the server in batches of one hundred, and each batch's outcomes are added to the same result
    /// list. kategoriId, varsayilanKdv and departmanlar matter only for products.
    /// </summary>
    public async Task<IReadOnlyList<AktarimSatirSonucu>> TopluEkleAsync(
        AktarimTuru tur,
        IReadOnlyList<(int, string[])> satirlar,
        IReadOnlyDictionary<string, int> eslestirme,
        string eslesmeAlani,
        long kategoriId = 0L,
        decimal varsayilanKdv = 20m,
        IProgress<int>? ilerleme = null,
        CancellationToken ct = default,
        IReadOnlyList<KdvDepartmani>? departmanlar = null)
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        // Update kinds are rejected before any work is done, so this method only adds cards.
        if (KartAktarimi.GuncellemeMi(tur))
            throw new ArgumentException("Güncelleme başlıkları TopluGuncelleAsync'ten gider.", nameof(tur));

        // A single options object carries the match field and is shared by every batch request.
        var secenek = new CardImportOptions { MatchField = eslesmeAlani };
        var sonuclar = new List<AktarimSatirSonucu>(satirlar.Count);
        // Keeps the original row number with each converted message so that results can be matched
        // back after batching.
        var hazir = new List<(int, IMessage)>(satirlar.Count);

        foreach (var (sira, alanlar) in satirlar)
        {
            try
            {
                switch (tur)
                {
                    case AktarimTuru.Musteri:
                        hazir.Add((sira, KartAktarimi.Musteri(alanlar, eslestirme)));
                        break;
                    case AktarimTuru.Tedarikci:
                        hazir.Add((sira, KartAktarimi.Tedarikci(alanlar, eslestirme)));
                        break;
                    case AktarimTuru.Personel:
                        hazir.Add((sira, KartAktarimi.Personel(alanlar, eslestirme)));
                        break;
                    case AktarimTuru.Bayi:
                        hazir.Add((sira, KartAktarimi.Bayi(alanlar, eslestirme)));
                        break;
                    case AktarimTuru.Pazaryeri:
                        hazir.Add((sira, KartAktarimi.Pazaryeri(alanlar, eslestirme)));
                        break;
                    // Any tur not named above is treated as a product import. A missing
                    // departmanlar list becomes an empty array.
                    default:
                    {
                        var (satir, uyari) = KartAktarimi.Urun(alanlar, eslestirme, kategoriId, varsayilanKdv,
                            departmanlar ?? Array.Empty<KdvDepartmani>());
                        hazir.Add((sira, satir));
                        // A product row with a warning is still queued for sending. The warning is
                        // recorded as an extra result tagged with the product code.
                        if (uyari.Length > 0)
                            sonuclar.Add(new AktarimSatirSonucu(sira, "warning", uyari, satir.Input.Code));
                        break;
                    }
                }
            }
            catch (ArgumentException ex)
            {
                HataKaydi.Yakala(ex);
                sonuclar.Add(new AktarimSatirSonucu(sira, "error", ex.Message, ""));
            }
        }

        // For example, 250 converted rows give batches at offsets 0, 100 and 200 of 100, 100 and
        // 50 rows, with progress reports of 100, 200 and 250. With no converted rows the loop is
        // skipped, no call is made and nothing is reported.
        int ofset = 0;
        while (ofset < hazir.Count)
        {
            var paket = hazir.Skip(ofset).Take(100).ToList();
            // If a batch call throws, the results collected so far never reach the caller, while
            // earlier batches have already been sent.
            var yanit = await Cagir(async () =>
            {
                // Branches on the same tur as the conversion switch, so each cast below matches
                // the message type built for that kind.
                switch (tur)
                {
                    case AktarimTuru.Musteri:
                        return await _musteri.TopluEkleAsync(
                            Kur(new CustomerCardImportRequest { Options = secenek }, paket,
                                (r, i) => r.Rows.Add((CustomerCardImportRow)i)),
                            null, Sure(120), ct);
                    case AktarimTuru.Tedarikci:
                        return await _tedarikci.TopluEkleAsync(
                            Kur(new SupplierCardImportRequest { Options = secenek }, paket,
                                (r, i) => r.Rows.Add((SupplierCardImportRow)i)),
                            null, Sure(120), ct);
                    case AktarimTuru.Personel:
                        return await _personel.TopluEkleAsync(
                            Kur(new PersonnelCardImportRequest { Options = secenek }, paket,
                                (r, i) => r.Rows.Add((PersonnelCardImportRow)i)),
                            null, Sure(120), ct);
                    case AktarimTuru.Bayi:
                        return await _bayi.TopluEkleAsync(
                            Kur(new DealerCardImportRequest { Options = secenek }, paket,
                                (r, i) => r.Rows.Add((DealerCardImportRow)i)),
                            null, Sure(120), ct);
                    case AktarimTuru.Pazaryeri:
                        return await _pazaryeri.TopluEkleAsync(
                            Kur(new MarketplaceCardImportRequest { Options = secenek }, paket,
                                (r, i) => r.Rows.Add((MarketplaceCardImportRow)i)),
                            null, Sure(120), ct);
                    default:
                        return await _urun.TopluEkleAsync(
                            Kur(new ProductImportRequest { Options = secenek }, paket,
                                (r, i) => r.Rows.Add((ProductImportRow)i)),
                            null, Sure(120), ct);
                }
            }).ConfigureAwait(false);

            // Row numbers are passed in batch order so that KartAktarimi.Sonuclar can pair the
            // reply with the original rows.
            sonuclar.AddRange(KartAktarimi.Sonuclar(yanit, paket.Select(p => p.Item1).ToList()));
            // Min caps the reported count at the number of converted rows when the last batch is
            // shorter than one hundred.
            ilerleme?.Report(Math.Min(hazir.Count, ofset + paket.Count));
            ofset += 100;
        }

        // OrderBy is stable, so a conversion warning added in the first phase stays ahead of any
        // later result with the same row number. Errors, warnings and batch results end up
        // interleaved by row number.
        return sonuclar.OrderBy(x => x.Sira).ToList();
    }
}
