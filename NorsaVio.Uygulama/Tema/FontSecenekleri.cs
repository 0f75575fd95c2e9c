/*
 * Two fixed lists of interface font choices, proportional and monospaced, plus a lookup that maps
 * a stored CSS font chain back to its choice.
 */
namespace NorsaVio.Uygulama.Tema;

/// <summary>
/// Arayüz fontu için seçilebilir adaylar.
///
/// <para>Deger CSS font zinciridir; AvaloniaAdi Avalonia'da kullanılan tek aile adıdır
/// (boşsa sistem fontu).</para>
/// </summary>
public sealed record FontSecenegi(string Etiket, string Deger, string? AvaloniaAdi);

public static class FontSecenekleri
{
    /// <summary>
    /// Proportional faces; the "System" entry has no Avalonia family, so the system font is used.
    /// </summary>
    public static readonly IReadOnlyList<FontSecenegi> Duz =
    [
        new("Inter",
            "'Inter', ui-sans-serif, system-ui, -apple-system, 'Segoe UI', Roboto, Helvetica, Arial, sans-serif",
            "Inter"),
        new("Geist",
            "'Geist', ui-sans-serif, system-ui, -apple-system, 'Segoe UI', Roboto, sans-serif",
            "Geist"),
        new("System",
            "ui-sans-serif, system-ui, -apple-system, 'Segoe UI', Roboto, Helvetica, Arial, sans-serif",
            null),
        new("Geometric",
            "'Poppins', ui-sans-serif, system-ui, -apple-system, 'Segoe UI', Roboto, sans-serif",
            "Poppins"),
        new("Serif",
            "'Source Serif 4', ui-serif, Georgia, Cambria, 'Times New Roman', serif",
            "Source Serif 4"),
    ];

    /// <summary>
    /// Monospaced faces, kept apart from Duz so the two lists can be offered separately; "System
    /// Mono" likewise has no Avalonia family.
    /// </summary>
    public static readonly IReadOnlyList<FontSecenegi> Tek =
    [
        new("JetBrains Mono",
            "ui-monospace, 'JetBrains Mono', 'SFMono-Regular', Menlo, Monaco, Consolas, monospace",
            "JetBrains Mono"),
        new("Fira Code",
            "ui-monospace, 'Fira Code', 'SFMono-Regular', Menlo, Monaco, monospace",
            "Fira Code"),
        new("System Mono",
            "ui-monospace, 'SFMono-Regular', Menlo, Monaco, Consolas, monospace",
            null),
    ];

    /// <summary>
    /// Searches Duz first, then Tek, using exact ordinal string equality on the whole chain, so any
    /// change in spacing or quotes returns null. If two entries shared a chain, the first would
    /// win.
    /// </summary>
    public static FontSecenegi? Bul(string deger) =>
        Duz.Concat(Tek).FirstOrDefault(f => f.Deger == deger);
}
