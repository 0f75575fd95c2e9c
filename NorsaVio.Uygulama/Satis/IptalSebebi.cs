/*
 * Holds one void reason as a code, a label and a note-required flag; Coz copies a server
 * PosVoidReason into it field by field and throws on null.
 */
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// İptal sebeplerinden biri; sunucudan gelen sebepten çözülebilir.
/// </summary>
public sealed record IptalSebebi(string Kod, string Etiket, bool NotZorunlu)
{
	/// <summary>Sunucudan gelen sebebi arayüzün kullandığı biçime çevirir.</summary>
	public static IptalSebebi Coz(PosVoidReason r)
	{
		ArgumentNullException.ThrowIfNull(r);
		return new IptalSebebi(r.Code, r.Label, r.NoteRequired);
	}
}
