/*
 * Prepares the input for saving a template: the name is trimmed, and a name that is null or only
 * whitespace throws. An existing template keeps its own default flag; a new one becomes default
 * only when the kind has no templates yet.
 */
namespace NorsaVio.Uygulama.Evrak;

/// <summary>
/// Şablon kaydı girdisi: boş/beyaz ad hata sayılır; ilk şablon varsayılan olur, düzenlemede mevcut varsayılanlık korunur.
/// </summary>
public static class EvrakSablonKaydi
{
    public static (string Ad, bool Varsayilan, string Tasarim) Girdi(
        string? ad, EvrakTasarimi tasarim, EvrakSablonu? mevcut, int sablonSayisi)
    {
        ArgumentNullException.ThrowIfNull(tasarim);
        var temiz = (ad ?? "").Trim();
        if (temiz.Length == 0) throw new ArgumentException("Şablon adı zorunludur.");
        return (temiz, mevcut?.Varsayilan ?? sablonSayisi == 0, tasarim.Yaz());
    }
}
