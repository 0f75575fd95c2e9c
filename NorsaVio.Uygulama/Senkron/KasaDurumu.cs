/*
 * Immutable status snapshot published after each sync round; Baslangic is offline, with an empty
 * queue, no sync time and no error.
 */
namespace NorsaVio.Uygulama.Senkron;

/// <summary>
/// Kasanın senkron durumu: sunucuya gidilebiliyor mu, kuyrukta kaç satış
/// bekliyor, son başarılı tur ne zaman bitti ve son hata neydi.
/// </summary>
public sealed record KasaDurumu(bool Cevrimici, int Kuyrukta, DateTimeOffset? SonSenkron, string? SonHata)
{
    public static readonly KasaDurumu Baslangic = new(false, 0, null, null);
}
