/*
 * Decides whether a removal may go ahead and with which reason. Coz takes a selected code or typed
 * text together with the reason list and returns either a resolved IptalGerekcesi or an error
 * message, never both. HizliMi marks removals made soon after adding. OnSecim then preselects
 * wrongScan, but only when the server list contains that code. BarkodaBenziyor keeps scanner-like
 * digit strings out of typed reasons.
 */
using System.Globalization;

namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// İptal gerekçesi kararı — arayüz ve araçlardan önce.
///
/// Diyalogda listeden bir sebep seçilebilir ya da serbest metin yazılabilir.
/// Çözücü tek karar noktası: diyalog çağırır, araçlar test edebilir.
/// "other" sebebinde ve not şartı olan sebeplerde açıklama istenir.
/// </summary>
public static class IptalGerekceCozucu
{
	public const string Diger = "other";

	/// <summary>Eklendikten bu süre içinde silinen satır hızlı şeride düşer.</summary>
	public static readonly TimeSpan HizliEsik = TimeSpan.FromSeconds(10);

	/// <summary>
	/// A missing add time, or a current time earlier than the add time, is never quick. A gap of
	/// exactly 10 s still counts as quick, while 10.001 s does not.
	/// </summary>
	public static bool HizliMi(DateTimeOffset? eklenmeAni, DateTimeOffset simdi) =>
		eklenmeAni is { } an && simdi >= an && simdi - an <= HizliEsik;

	/// <summary>Hızlı şeritte liste açılır açılmaz işaretli gelen tek sebep.</summary>
	public static string? OnSecim(IReadOnlyList<IptalSebebi> sebepler, bool hizli)
	{
		ArgumentNullException.ThrowIfNull(sebepler);
		return hizli && sebepler.Any(s => s.Kod == YanlisOkutma) ? YanlisOkutma : null;
	}

	public static bool BarkodaBenziyor(string metin)
	{
		var n = metin.Length;
		// Only runs of 8 to 14 ASCII digits match: "12345678" does, but "1234567" and "12345678a"
		// do not.
		return n is >= 8 and <= 14 && metin.All(char.IsAsciiDigit);
	}

	/// <summary>Yanlış okutma sebebinin kodu.</summary>
	public const string YanlisOkutma = "wrongScan";

	/// <returns>Hata varsa Neden; yoksa (İstek, null).</returns>
	public static (IptalGerekcesi? Istek, string? Neden) Coz(string? seciliKod, string? not, IReadOnlyList<IptalSebebi> sebepler, bool sebepZorunlu, bool notZorunlu)
	{
		ArgumentNullException.ThrowIfNull(sebepler);

		var metin = (not ?? "").Trim();

		// Seçili kod varsa o kullanılır; yazılan metin not olarak eklenir.
		if (!string.IsNullOrEmpty(seciliKod))
		{
			var secili = sebepler.FirstOrDefault(s => s.Kod == seciliKod);
			// A listed code follows its own NotZorunlu flag. An unlisted code needs a note only if
			// it is "other" or the caller forces a note, and it is still passed through as given.
			if ((notZorunlu || (secili?.NotZorunlu ?? seciliKod == Diger)) && metin.Length == 0)
				return (null, "Bu sebep için açıklama yazın.");
			return (new IptalGerekcesi(seciliKod, metin), null);
		}

		if (metin.Length > 0)
		{
			var karsilastir = CultureInfo.GetCultureInfo("tr-TR").CompareInfo;
			var eslesen = sebepler.FirstOrDefault(s => karsilastir.Compare(s.Etiket, metin, CompareOptions.IgnoreCase) == 0);
			// Yazılan metin not şartı olmayan bir sebebin etiketiyle eşleşirse o sebebin
			// kodu kullanılır; barkoda benzeyen metin gerekçe olarak kabul edilmez.
			if (eslesen is { NotZorunlu: false } && !notZorunlu)
				return (new IptalGerekcesi(eslesen.Kod, ""), null);

			if (BarkodaBenziyor(metin))
				return (null, "Bu bir barkoda benziyor — sebep seçin ya da yazın.");

			// Unmatched text becomes the note under "other", so Metin later shows the text itself.
			return (new IptalGerekcesi(Diger, metin), null);
		}

		// With no selection and no text, an error comes back if either flag is set; otherwise Yok
		// records no reason.
		if (sebepZorunlu || notZorunlu)
			return (null, sebepZorunlu ? "Silme gerekçesi seçin ya da yazın." : "Gerekçe yazın.");

		return (IptalGerekcesi.Yok, null);
	}
}
