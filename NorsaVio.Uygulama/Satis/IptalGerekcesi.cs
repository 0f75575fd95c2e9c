/*
 * Holds a resolved reason code and an optional note, and Yok has both empty. Metin picks the
 * display text: the note if any, else the label of the first reason with that code, else the raw
 * code.
 */
namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Çözülmüş iptal gerekçesi: sebep kodu ve (varsa) açıklama notu.
/// </summary>
public sealed record IptalGerekcesi(string SebepKodu, string Not)
{
	/// <summary>Gerekçe verilmedi.</summary>
	public static readonly IptalGerekcesi Yok = new("", "");

	/// <summary>Not yazılmışsa not; yoksa sebebin etiketi, o da bulunamazsa kodu.</summary>
	public string Metin(IReadOnlyList<IptalSebebi> sebepler)
	{
		if (Not.Length > 0)
			return Not;
		return sebepler.FirstOrDefault(s => s.Kod == SebepKodu)?.Etiket ?? SebepKodu;
	}
}
