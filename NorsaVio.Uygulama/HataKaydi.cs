/*
 * A swallowed exception is passed on to an optional reporter, together with a short "File.Member"
 * location built from the compiler-supplied caller file path and member name.
 */
using System.Runtime.CompilerServices;

namespace NorsaVio;

/// <summary>
/// Yakalanıp yutulan hataları, çağrı yeriyle birlikte bildiriciye ileten tek nokta.
/// Hata yine yutulur (akış kesilmez), ama nerede olduğu kaybolmaz.
/// </summary>
public static class HataKaydi
{
    /// <summary>
    /// While this is null, Yakala does nothing, so errors caught before a reporter is assigned are
    /// lost.
    /// </summary>
    public static Uygulama.Sunucu.HataBildirici? Bildirici { get; set; }

    /// <summary>Yakalanan hatayı çağıran üye ve dosyadan türetilen yerle bildirir.</summary>
    public static void Yakala(System.Exception e,
        [CallerMemberName] string uye = "",
        [CallerFilePath] string dosya = "")
    {
        Bildirici?.Bildir(e, Yer(dosya, uye));
    }

    /// <summary>Çağrı yeri: dosya adı + üye — kod başvurusu/günlük için tek biçim.</summary>
    internal static string Yer(string dosya, string uye)
    {
        // Keeps the text after the last '/' or '\'; with no separator LastIndexOfAny gives -1, so
        // the slice starts at 0 and keeps the whole string.
        var dahili = dosya[(dosya.LastIndexOfAny(['/', '\\']) + 1)..];
        var nokta = dahili.IndexOf('.');
        // Cuts at the first dot, not the last: "/src/Satis.Ekran.cs" with member "Kaydet" gives
        // "Satis", then "Satis.Kaydet". A name that starts with a dot is kept whole.
        if (nokta > 0) dahili = dahili[..nokta];
        return string.IsNullOrEmpty(uye) ? dahili : dahili + "." + uye;
    }
}
