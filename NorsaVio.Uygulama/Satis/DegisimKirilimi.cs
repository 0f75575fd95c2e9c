namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Değişim ödeme kırılımı: iade ve satış toplamları, mahsup, kalan ile iade, satış fişi ve
/// satış belgesi ödeme satırları.
/// </summary>
public sealed record DegisimKirilimi(decimal IadeToplam, decimal SatisToplam, decimal Mahsup, decimal Kalan,
  IReadOnlyList<OdemeSatiri> IadeOdemeleri, IReadOnlyList<OdemeSatiri> SatisFisOdemeleri, IReadOnlyList<OdemeSatiri> SatisBelgeOdemeleri);
