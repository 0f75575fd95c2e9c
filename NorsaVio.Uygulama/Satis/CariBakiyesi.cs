/*
 * Classifies a balance as closed, debit or credit against a half-cent threshold, and Metin builds
 * the display text from that direction.
 */
namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Cari bakiyesi kuralı: mutlak değeri &lt; 0.005 ise kapalı; aksi halde pozitif=BORÇ, negatif=ALACAK.
/// Bu sınıf yalnız sınıflandırıp biçimlendirir.
/// </summary>
public static class CariBakiyesi
{
    public const decimal Esik = 0.005m;

    /// <summary>
    /// For example, 0.004 gives Kapali, 0.005 gives Borclu and -12 gives Alacakli. Metin negates credit
    /// balances so the amount shows as positive, and it prints zero for any closed balance.
    /// </summary>
    public static BakiyeYonu Yon(decimal bakiye)
        => Math.Abs(bakiye) < Esik ? BakiyeYonu.Kapali
         : bakiye > 0 ? BakiyeYonu.Borclu
         : BakiyeYonu.Alacakli;

    /// <summary>
    /// Satır metni: borçta "{tl} {borç}", alacakta "{tl} {alacak}", kapalıyken sıfır TL.
    /// </summary>
    public static string Metin(decimal bakiye, string borc, string alacak)
        => Yon(bakiye) switch
        {
            BakiyeYonu.Borclu => ParaGosterimi.TlBicim(bakiye) + " " + borc,
            BakiyeYonu.Alacakli => ParaGosterimi.TlBicim(-bakiye) + " " + alacak,
            _ => ParaGosterimi.TlBicim(0m),
        };
}
