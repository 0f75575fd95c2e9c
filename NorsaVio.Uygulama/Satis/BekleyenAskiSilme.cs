using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Ödeme kuyruğundaki beklemede (onay_durumu=0) tamamlanan askı — sunucuya
/// iletilirse satırı silinir (o cihaz bu askıyı sattı; seri/Z eşleşmesi gerekmez).
/// </summary>
public sealed record BekleyenAskiSilme(string AskiUid, string BelgeUid);
