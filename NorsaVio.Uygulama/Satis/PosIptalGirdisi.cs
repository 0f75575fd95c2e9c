/*
 * Builds the audit record for one full removal or quantity cut and maps it to the server's
 * PosLineVoidInput. The factories take a SepetKalemi or SepetSatiri, the resolved IptalGerekcesi
 * and a timestamp. Each call draws a new GUID as ClientUid, so every record carries its own key.
 * Tutar is passed through SepetHesap.Yuvarla when the record is built and again in Girdi.
 */
using System.Globalization;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// POS sunucusuna yazılacak satır iptal iz kaydı.
/// Hem tam silme hem miktar azaltma için yazılır.
/// </summary>
public sealed record PosIptalGirdisi(string ClientUid, long UrunId, string UrunAd, PosIptalTuru Tur, decimal Miktar, decimal Tutar, string SebepKodu, string SebepNotu, DateTimeOffset An)
{
	public static PosIptalGirdisi Silme(SepetKalemi k, IptalGerekcesi g, DateTimeOffset an)
	{
		ArgumentNullException.ThrowIfNull(k);
		ArgumentNullException.ThrowIfNull(g);
		return new(Anahtar(), k.UrunId, k.Ad, PosIptalTuru.Silindi, k.Miktar, SepetHesap.Yuvarla(k.Fiyat * k.Miktar), g.SebepKodu, g.Not, an);
	}

	/// <summary>
	/// Miktar azaltma izi: düşen miktar ve onun tutarı yazılır.
	/// <paramref name="yeniMiktar"/> kalan miktar; sıfır ya da altındaysa silme izi yazılır.
	/// </summary>
	public static PosIptalGirdisi Azaltma(SepetKalemi k, decimal yeniMiktar, IptalGerekcesi g, DateTimeOffset an)
	{
		ArgumentNullException.ThrowIfNull(k);
		ArgumentNullException.ThrowIfNull(g);

		// A target of zero or less becomes a full removal record carrying the whole current
		// quantity rather than a reduction.
		if (yeniMiktar <= 0)
			return Silme(k, g, an);
		// An unchanged or raised quantity is rejected, so a reduction record always carries a
		// positive dropped quantity.
		if (yeniMiktar >= k.Miktar)
			throw new ArgumentOutOfRangeException(nameof(yeniMiktar), "Azaltma izi yalnız miktar düşerken yazılır.");

		// For example, 5 units at 2.50 cut to 3 records Miktar 2 and Tutar from 2.50 × 2 = 5.00,
		// passed through Yuvarla.
		var dusen = k.Miktar - yeniMiktar;
		return new(Anahtar(), k.UrunId, k.Ad, PosIptalTuru.Azaltildi, dusen, SepetHesap.Yuvarla(k.Fiyat * dusen), g.SebepKodu, g.Not, an);
	}

	/// <summary>
	/// Sepet satırının silinmesi için iz kaydı.
	/// </summary>
	public static PosIptalGirdisi Silme(SepetSatiri s, IptalGerekcesi g, DateTimeOffset an)
	{
		ArgumentNullException.ThrowIfNull(s);
		ArgumentNullException.ThrowIfNull(g);
		return new(Anahtar(), s.UrunId, s.Ad, PosIptalTuru.Silindi, s.Miktar, SepetHesap.Yuvarla(s.Fiyat * s.Miktar), g.SebepKodu, g.Not, an);
	}

	/// <summary>Aynı iptal eyleminin sunucuda tek satıra düşmesi gerekiyor — iptal bir sayaç değil.</summary>
	private static string Anahtar() => Guid.NewGuid().ToString();

	/// <summary>
	/// Quantity is written with invariant culture, so the decimal separator is a point regardless
	/// of the current culture. An is sent in round-trip "O" format, which keeps its offset. Any
	/// kind other than Silindi is sent as "reduced".
	/// </summary>
	public PosLineVoidInput Girdi() => new()
	{
		ClientUid = ClientUid,
		ProductId = UrunId,
		ProductName = UrunAd,
		Kind = Tur == PosIptalTuru.Silindi ? "removed" : "reduced",
		Quantity = Miktar.ToString(CultureInfo.InvariantCulture),
		Amount = Para.Yaz(SepetHesap.Yuvarla(Tutar)),
		ReasonCode = SebepKodu,
		ReasonNote = SebepNotu,
		OccurredAt = An.ToString("O", CultureInfo.InvariantCulture),
	};
}
