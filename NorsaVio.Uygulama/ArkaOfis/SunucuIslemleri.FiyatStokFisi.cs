/*
 * Wraps the remote back-office services for price lists, bulk price updates, per-list payment
 * terms, stock vouchers, products and card imports in async methods that return local
 * model types. Every remote call runs inside Cagir with a deadline from Sure, which takes a larger
 * argument for heavier calls. Most responses are mapped through a static Coz on the target model.
 * Bulk updates either run as a synchronous preview or are queued as a job, whose UID is then
 * polled through IsDurumAsync and IsBekleAsync. Stock voucher and product calls use the shared
 * _stok and _urun clients.
 */
using System.Globalization;
using Google.Protobuf;
using Grpc.Core;
using NorsaVio.Uygulama.Aktarim;
using NorsaVio.Uygulama.Okc;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Sunucu tabanlı ürün/stok işlemleri — her çağrı sunucuya gider.
/// </summary>
public sealed partial class SunucuIslemleri : IFaturaliSatis
{
	// --- Fiyat listeleri (SatisYapisiServisi; para alanları kuruş) ---------
	public async Task<FiyatListesiTanimi> FiyatListesiKaydetAsync(string uid, PriceListInput girdi, CancellationToken ct = default)
	{
		// A null input is rejected here, before any remote call is made.
		ArgumentNullException.ThrowIfNull(girdi);
		// A null or empty uid selects create, and any other uid selects update of that list. If
		// the response carries no PriceList, the exception message matches the path that was
		// taken.
		PriceList pl = (await Cagir(async () =>
			string.IsNullOrEmpty(uid)
				? await FiyatListesiIstemcisi.FiyatListesiOlusturAsync(new PriceListSaveRequest { Input = girdi }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false)
				: await FiyatListesiIstemcisi.FiyatListesiGuncelleAsync(new PriceListUpdateRequest { Uid = uid, Input = girdi }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false))
			.ConfigureAwait(false)).PriceList
			?? throw new InvalidOperationException(string.IsNullOrEmpty(uid) ? "Fiyat listesi oluşturulamadı." : "Fiyat listesi güncellenemedi.");
		return FiyatListesiTanimi.Coz(pl);
	}

	public Task FiyatListesiSilAsync(string uid, CancellationToken ct = default) =>
		Cagir(async () => await FiyatListesiIstemcisi.FiyatListesiSilAsync(new UidRequest { Uid = uid }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false));

	// --- Fiyat satırları ---------------------------------------------------
	public Task<IReadOnlyList<FiyatSatiri>> FiyatSatirlariAsync(string listeUid, CancellationToken ct = default) =>
		Cagir<IReadOnlyList<FiyatSatiri>>(async () =>
		{
			List<FiyatSatiri> satirlar = new();
			// The rows come from a single call with the longer Sure(60) deadline and no paging, so
			// every row the server returns for the list arrives at once.
			PriceListRowListResponse r = await FiyatListesiIstemcisi.FiyatSatirListeleAsync(new PriceListRowListRequest { ListUid = listeUid }, cancellationToken: ct, deadline: Sure(60)).ConfigureAwait(false);
			satirlar.AddRange(r.Rows.Select(FiyatSatiri.Coz));
			return satirlar;
		});

	public Task<IReadOnlyList<FiyatKademesi>> FiyatKademeleriAsync(string listeUid, long urunId, CancellationToken ct = default) =>
		Cagir<IReadOnlyList<FiyatKademesi>>(async () =>
		{
			List<FiyatKademesi> kademeler = new();
			// Tiers are requested for one product within one list and are mapped one by one
			// through FiyatKademesi.Coz.
			PriceListTierListResponse r = await FiyatListesiIstemcisi.FiyatSatirKademeleriAsync(
				new PriceListTierListRequest { ListUid = listeUid, ProductId = urunId }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false);
			kademeler.AddRange(r.Tiers.Select(FiyatKademesi.Coz));
			return kademeler;
		});

	/// <summary>
	/// The caller builds the whole save request, and it is forwarded unchanged.
	/// </summary>
	public Task FiyatSatirKaydetAsync(PriceListRowSaveRequest istek, CancellationToken ct = default) =>
		Cagir(async () => await FiyatListesiIstemcisi.FiyatSatirKaydetAsync(istek, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false));

	/// <summary>
	/// satirUid defaults to an empty string, and that value is sent as RowUid together with the
	/// list UID and product id.
	/// </summary>
	public Task FiyatSatirSilAsync(string listeUid, long urunId, string satirUid = "", CancellationToken ct = default) =>
		Cagir(async () => await FiyatListesiIstemcisi.FiyatSatirSilAsync(
			new PriceListRowDeleteRequest { ListUid = listeUid, ProductId = urunId, RowUid = satirUid }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false));

	// --- Formül önizleme + toplu (liste-bazlı) fiyat güncelleme -------------
	public async Task<FormulOnizlemesi> FiyatFormulOnizleAsync(long urunId, string ifade, CancellationToken ct = default)
	{
		PriceFormulaPreviewResponse r = await Cagir(async () =>
			await FiyatListesiIstemcisi.FiyatFormulOnizleAsync(
				new PriceFormulaPreviewRequest { ProductId = urunId, Formula = ifade }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false))
			.ConfigureAwait(false);
		// Both prices go through Para.OkuIsteğeBagli, so either may be absent. The server's Error
		// text is passed back in the result rather than thrown, so callers must check it.
		return new FormulOnizlemesi(Para.OkuIsteğeBagli(r.SalePrice), Para.OkuIsteğeBagli(r.BasePrice), r.Error);
	}

	/// <summary>Senkron toplu önizleme: FiyatTopluUygula ile fark sonucu döner.
	/// Girdi <see cref="PriceListBulkRequest"/>; <c>istek.Preview</c> true'ya zorlanır.</summary>
	public async Task<FiyatTopluSonucu> FiyatTopluOnizleAsync(PriceListBulkRequest istek, CancellationToken ct = default)
	{
		ArgumentNullException.ThrowIfNull(istek);
		// This mutates the caller's request object. Reusing the same instance for
		// FiyatTopluKuyruklaAsync is fine, because that method sets Preview back to false.
		istek.Preview = true;
		PriceListBulkResponse r = await Cagir(async () =>
			await FiyatListesiIstemcisi.FiyatTopluUygulaAsync(istek, cancellationToken: ct, deadline: Sure(60)).ConfigureAwait(false)).ConfigureAwait(false);
		// The same FiyatTopluUygula call is used as for a real apply. Only the Preview flag makes
		// it return a difference result, which FiyatTopluSonucu.Coz maps.
		return FiyatTopluSonucu.Coz(r);
	}

	/// <summary>Arka plan toplu uygulama — iş UID'i döner.
	/// İlerleme/sonuç <see cref="IsBekleAsync"/> ile izlenir.</summary>
	public async Task<string> FiyatTopluKuyruklaAsync(PriceListBulkRequest istek, CancellationToken ct = default)
	{
		ArgumentNullException.ThrowIfNull(istek);
		// Forced false so the queued job applies the changes, even if the same object was used for
		// a preview just before.
		istek.Preview = false;
		JobRef r = await Cagir(async () =>
			await FiyatListesiIstemcisi.FiyatTopluKuyruklaAsync(istek, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false)).ConfigureAwait(false);
		// Only the job UID is returned. Pass it to IsBekleAsync or IsDurumAsync to learn the
		// outcome.
		return r.JobUid;
	}

	public async Task<IsDurumu> IsDurumAsync(string isUid, CancellationToken ct = default) =>
		IsDurumu.Coz(await Cagir(async () =>
			await _is.DurumAsync(new JobStatusRequest { JobUid = isUid }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false))
			.ConfigureAwait(false));

	/// <summary>İş bitene kadar bekler (tavan 10 dk; koparsa işçi sürdürür). <see cref="IsDurumu.Bitti"/> + <see cref="IsDurumu.Basarili"/> ile değerlendir.</summary>
	public async Task<IsDurumu> IsBekleAsync(string isUid, TimeSpan? aralik = null, TimeSpan? zamanAsimi = null, CancellationToken ct = default)
	{
		// With the defaults, polling runs every 1.5 seconds for a 10-minute ceiling, which is
		// about 400 status reads plus the time each call takes.
		TimeSpan bekle = aralik ?? TimeSpan.FromMilliseconds(1500);
		DateTime sinir = DateTime.UtcNow + (zamanAsimi ?? TimeSpan.FromMinutes(10));
		while (true)
		{
			IsDurumu d = await IsDurumAsync(isUid, ct).ConfigureAwait(false);
			// Any Durum of 2 or more ends the wait and is returned whether the job succeeded or
			// not. Lower values keep polling.
			if (d.Durum >= 2) return d;
			// The limit is checked only after a status read, so even a zero timeout makes one
			// query. The exception only stops the waiting; no cancel request is sent for the job.
			if (DateTime.UtcNow > sinir)
				throw new TimeoutException("İş beklenenden uzun sürüyor — arka planda çalışmaya devam ediyor.");
			// The delay honours ct, so cancelling during the wait ends the loop with a
			// cancellation exception.
			await Task.Delay(bekle, ct).ConfigureAwait(false);
		}
	}

	// --- Liste-başına ödeme koşulu (formül) ---------------------------------
	public Task<IReadOnlyList<ListeOdemeKosulu>> ListeOdemeKosullariAsync(string listeUid, CancellationToken ct = default) =>
		Cagir<IReadOnlyList<ListeOdemeKosulu>>(async () =>
		{
			List<ListeOdemeKosulu> liste = new();
			// Payment terms use their own client, FiyatKosulIstemcisi, not the price-list client.
			PriceListTermListResponse r = await FiyatKosulIstemcisi.ListeOdemeKosuluListeleAsync(new PriceListTermListRequest { ListUid = listeUid }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false);
			liste.AddRange(r.Terms.Select(ListeOdemeKosulu.Coz));
			return liste;
		});

	public async Task<ListeOdemeKosulu> ListeOdemeKosuluKaydetAsync(string listeUid, string kosulUid, string formul, CancellationToken ct = default)
	{
		PriceListTermSaveResponse r = await Cagir(async () =>
			await FiyatKosulIstemcisi.ListeOdemeKosuluKaydetAsync(
				new PriceListTermSaveRequest { ListUid = listeUid, PaymentTermUid = kosulUid, Formula = formul }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false))
			.ConfigureAwait(false);
		// A response without a Term is turned into an exception instead of a null result.
		return r.Term is { } t ? ListeOdemeKosulu.Coz(t) : throw new InvalidOperationException("Liste koşulu kaydedilemedi.");
	}

	// --- Stok fişi (StokServisi + ürün listesi) ----------------------------

	/// <summary>
	/// A null date is sent as an empty string. Dates are formatted with the invariant culture, so 5
	/// March 2024 is always sent as 2024-03-05 whatever the machine culture is. At most limit
	/// vouchers, 200 by default, are requested.
	/// </summary>
	public Task<IReadOnlyList<StockVoucher>> StokFisListeleAsync(DateOnly? baslangic = null, DateOnly? bitis = null, int limit = 200, CancellationToken ct = default) =>
		Cagir<IReadOnlyList<StockVoucher>>(async () =>
			(await _stok.FisListeleAsync(new StockVoucherListRequest
			{
				FromDate = baslangic?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? "",
				ToDate = bitis?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? "",
				Limit = limit
			}, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false)).Vouchers.ToList());

	/// <summary>
	/// Only a TicariHatasi with Kod NotFound becomes null. Every other failure propagates.
	/// </summary>
	public async Task<StockVoucher?> StokFisGetirAsync(string uid, CancellationToken ct = default)
	{
		try
		{
			return await Cagir(async () =>
				(await _stok.FisGetirAsync(new StockVoucherGetRequest { Uid = uid }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false)).Voucher)
				.ConfigureAwait(false);
		}
		catch (TicariHatasi ex) when (ex.Kod == StatusCode.NotFound) { return null; }
	}

	/// <summary>
	/// giris is sent as Inbound, with true for an inbound voucher and false for an outbound one. A
	/// response without a Voucher throws.
	/// </summary>
	public async Task<StockVoucher> StokFisOlusturAsync(bool giris, StockVoucherInput girdi, CancellationToken ct = default) =>
		(await Cagir(async () =>
			await _stok.FisOlusturAsync(new StockVoucherCreateRequest { Inbound = giris, Input = girdi }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false))
			.ConfigureAwait(false)).Voucher ?? throw new InvalidOperationException("Fiş oluşturulamadı.");

	public async Task<StockVoucher> StokFisGuncelleAsync(string uid, StockVoucherInput girdi, CancellationToken ct = default) =>
		(await Cagir(async () =>
			await _stok.FisGuncelleAsync(new StockVoucherUpdateRequest { Uid = uid, Input = girdi }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false))
			.ConfigureAwait(false)).Voucher ?? throw new InvalidOperationException("Fiş güncellenemedi.");

	public Task StokFisSilAsync(string uid, CancellationToken ct = default) =>
		Cagir(async () => await _stok.FisSilAsync(new StockVoucherDeleteRequest { Uid = uid }, cancellationToken: ct, deadline: Sure()).ConfigureAwait(false));

	/// <summary>Sunucu ürünleri (<see cref="StokFisiUrunu"/>) — sayfalı tümü; seçici ön belleği.</summary>
	public async Task<IReadOnlyList<StokFisiUrunu>> StokFisUrunleriAsync(CancellationToken ct = default)
	{
		// Products are read in pages of 1000 that are filtered to Status 1 on the server and
		// filtered again by p.Status on the client before mapping.
		List<StokFisiUrunu> hepsi = new();
		int sayfa = 1;
		while (true)
		{
			// A fresh copy of the page number is captured for this iteration's lambda, so the
			// later sayfa++ cannot change the page being requested.
			int s = sayfa;
			ProductListResponse r = await Cagir(async () =>
				await _urun.ListeleAsync(new ProductListRequest { Page = s, PageSize = 1000, Status = 1 }, cancellationToken: ct, deadline: Sure(60)).ConfigureAwait(false))
				.ConfigureAwait(false);
			hepsi.AddRange(r.Products.Where(p => p.Status).Select(StokFisiUrunu.Coz));
			// A short page ends the loop. For example, 2500 products give pages 1 and 2 full and
			// page 3 with 500, then the loop stops. With exactly 2000 products a third, empty page
			// is still requested.
			if (r.Products.Count < 1000) break;
			sayfa++;
		}
		return hepsi;
	}

	/// <summary>Aktarım: sunucu tarafında cari kart içe aktarımı — girdi dosyaları bayt dizisi olarak gönderilir.</summary>
	public async Task<ZalvoTro.Sozlesme.V1.CardImportResponse> AktarimYapAsync(
		NorsaVio.Uygulama.Aktarim.AktarimTuru tur, ZalvoTro.Sozlesme.V1.CardImportOptions secenek, IReadOnlyList<byte[]> girdiler, CancellationToken ct = default)
	{
		return await Cagir<ZalvoTro.Sozlesme.V1.CardImportResponse>(async () =>
		{
			// The import type is sent as the enum's integer value.
			var istek = new ZalvoTro.Sozlesme.V1.CardImportRequest { Type = (int)tur, Options = secenek };
			// Each input array is copied into a ByteString, and the files keep the order of
			// girdiler.
			foreach (var g in girdiler) istek.Files.Add(Google.Protobuf.ByteString.CopyFrom(g));
			// The deadline is Sure(600), far longer than any other call here, because the whole
			// import runs within this one request.
			return await _aktarim.CariAktarAsync(istek, cancellationToken: ct, deadline: Sure(600));
		}).ConfigureAwait(false);
	}
}
