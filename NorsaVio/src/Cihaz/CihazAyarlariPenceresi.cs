/*
 * Part of the device settings window: builds toolbar commands whose text key is "Cmd." plus a key,
 * reads the ÖKC connection state from the shared service, and holds two patterns for splitting
 * status lines into a time or tag and the rest.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Docking;
using BilesenSeti.Theme;
using NorsaVio.Kopru;

namespace NorsaVio.Cihaz;

/// <summary>Cihaz ayarlari ve test penceresi — ÖKC, terazi, müşteri ekranı, çekmece ve lisans ayarları.</summary>
public partial class CihazAyarlariPenceresi : Window
{
    /// <summary>
    /// Reads the live state from _svc on every call, so nothing is cached here.
    /// </summary>
    private bool OkcBagli() { return _svc.Okc.Bagli; }

    /// <summary>
    /// Group 1 is a two-digit-group stamp and group 2 the rest, which may span newlines: "12:05:09
    /// Kagit yok" gives "12:05:09" and "Kagit yok".
    /// </summary>
    static readonly Regex ZamanDeseni = new(@"^(\d{2}:\d{2}:\d{2})\s+(.*)$", RegexOptions.Singleline | RegexOptions.CultureInvariant);
    /// <summary>
    /// "[OKC] Hazir" gives "OKC" and "Hazir"; the space after the bracket is optional, and "[]"
    /// does not match.
    /// </summary>
    static readonly Regex EtiketDeseni = new(@"^\[([^\]]+)\]\s*(.*)$", RegexOptions.Singleline | RegexOptions.CultureInvariant);

    /// <summary>Id ve anahtardan komut kurar.</summary>
    internal static TbCommand Komut(string id, string anahtar, Action calistir, Func<bool>? yapilabilir = null, string? simge = null, string? kisayol = null, bool aciklamali = false) =>
        new(id, "Cmd." + anahtar, (_) => calistir(), yapilabilir == null ? null : (_) => yapilabilir()) { IconKey = simge, DescriptionKey = aciklamali ? "Cmd." + anahtar + ".Aciklama" : null, Gesture = kisayol == null ? null : KeyGesture.Parse(kisayol) };
    /// <summary>
    /// Passes null for the can-execute check and hands the task back unawaited; a malformed
    /// shortcut makes KeyGesture.Parse throw when the command is built.
    /// </summary>
    internal static TbCommand KomutAsync(string id, string anahtar, Func<Task> calistir, string? simge = null, string? kisayol = null, bool aciklamali = false) =>
        new(id, "Cmd." + anahtar, (_) => calistir(), null) { IconKey = simge, DescriptionKey = aciklamali ? "Cmd." + anahtar + ".Aciklama" : null, Gesture = kisayol == null ? null : KeyGesture.Parse(kisayol) };

    /// <summary>
    /// Pencerenin komut listesindeki kısa biçim: simge, kısayol ve düğme işaretiyle Komut ya da
    /// KomutAsync kurar. dugme yalnız çağrı yerindeki bir işarettir; komut her iki durumda aynıdır.
    /// </summary>
    private static TbCommand K(string id, string anahtar, Action calistir, Func<bool>? yapilabilir = null, string? key = null, string? gesture = null, bool dugme = false) =>
        Komut(id, anahtar, calistir, yapilabilir, key, gesture);
    private static TbCommand K(string id, string anahtar, Func<Task> calistir, string? key = null, string? gesture = null, bool dugme = false) =>
        KomutAsync(id, anahtar, calistir, key, gesture);

    /// <summary>m, verilen sozcuklerden birini iceriyor mu? Büyük/küçük harf Türkçe kuralıyla
    /// eşlenir ("REDDEDİLDİ" "reddedildi" sözcüğünü içerir).</summary>
    internal static bool IcerirMi(string m, params string[] sozcukler) => System.Linq.Enumerable.Any(sozcukler,
        s => System.Globalization.CultureInfo.GetCultureInfo("tr-TR").CompareInfo.IndexOf(m, s, System.Globalization.CompareOptions.IgnoreCase) >= 0);
}
