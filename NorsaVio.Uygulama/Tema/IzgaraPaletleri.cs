/*
 * Describes the colours of each data-grid area as theme tokens, either plain or mixed, and lists
 * the named grid palettes that can be chosen and found by code. Each palette fills seven areas.
 * Most areas reuse shared base colours, and each palette changes only the areas that set it apart.
 * The token types are records, so the shared instances cannot be changed after creation.
 */
namespace NorsaVio.Uygulama.Tema;

/// <summary>
/// Izgara bölgesinin rengi: bir tema jetonu ya da iki jetonun karışımı.
/// </summary>
public sealed record IzgaraRengi(JetonKaynagi Kaynak)
{
    /// <summary>Kaynak ile karıştırılan ikinci jeton; boşsa yalnız Kaynak kullanılır.</summary>
    public JetonKaynagi? Karisan { get; init; }

    /// <summary>0–1: Kaynak'ın karışımdaki oranı.</summary>
    public double Oran { get; init; } = 1;

    /// <summary>
    /// Takes a percentage, not a fraction: Karisim(Birincil, 7, Kart) sets Oran = 0.07, so Birincil
    /// makes up 7% of the mix and Kart the rest.
    /// </summary>
    public static IzgaraRengi Karisim(JetonKaynagi kaynak, double yuzde, JetonKaynagi karisan) =>
        new(kaynak) { Karisan = karisan, Oran = yuzde / 100 };
}

/// <summary>
/// One complete palette: every area is required, so a palette cannot be built with an area left
/// unset.
/// </summary>
public sealed record IzgaraPaleti
{
    public required string Kod { get; init; }
    public required string Etiket { get; init; }
    public required IzgaraRengi Yuzey { get; init; }
    public required IzgaraRengi Baslik { get; init; }
    public required IzgaraRengi Grup { get; init; }
    public required IzgaraRengi Altbilgi { get; init; }
    public required IzgaraRengi Serit { get; init; }
    public required IzgaraRengi SatirUzerinde { get; init; }
    public required IzgaraRengi SatirSecili { get; init; }
}

/// <summary>
/// Seçilebilir ızgara paletleri.
/// </summary>
public static class IzgaraPaletleri
{
    /// <summary>
    /// Exact, case-sensitive match on Kod; returns null for an unknown code.
    /// </summary>
    public static IzgaraPaleti? Bul(string kod) => Hepsi.FirstOrDefault(p => p.Kod == kod);

    /// <summary>
    /// Static initializers run in the order they are written, so these base colours must stay above
    /// Hepsi; moved below it, the palettes would capture nulls.
    /// </summary>
    private static readonly IzgaraRengi TabanYuzey = new(JetonKaynagi.Kart);
    private static readonly IzgaraRengi TabanBaslik = new(JetonKaynagi.Vurgu);
    private static readonly IzgaraRengi TabanGrup = new(JetonKaynagi.Solgun);
    private static readonly IzgaraRengi TabanAltbilgi = new(JetonKaynagi.Solgun);
    private static readonly IzgaraRengi TabanSerit = new(JetonKaynagi.Solgun);
    private static readonly IzgaraRengi TabanSatirUzerinde = new(JetonKaynagi.Vurgu);
    private static readonly IzgaraRengi TabanSatirSecili = new(JetonKaynagi.Birincil);

    /// <summary>
    /// Order is significant only for Bul, which returns the first palette with a matching code.
    /// </summary>
    public static readonly IReadOnlyList<IzgaraPaleti> Hepsi =
    [
        new()
        {
            // Uses every base colour unchanged. "notr" moves the header, hover and selection to
            // neutral tokens, "vurgulu" tints the header and stripe with a little Birincil, and
            // "sade" makes the header and stripe plain Kart.
            Kod = "tema",
            Etiket = "Tema",
            Yuzey = TabanYuzey,
            Baslik = TabanBaslik,
            Grup = TabanGrup,
            Altbilgi = TabanAltbilgi,
            Serit = TabanSerit,
            SatirUzerinde = TabanSatirUzerinde,
            SatirSecili = TabanSatirSecili,
        },
        new()
        {
            Kod = "notr",
            Etiket = "Nötr",
            Yuzey = TabanYuzey,
            Baslik = new(JetonKaynagi.Solgun),
            Grup = TabanGrup,
            Altbilgi = TabanAltbilgi,
            Serit = TabanSerit,
            SatirUzerinde = new(JetonKaynagi.Solgun),
            SatirSecili = new(JetonKaynagi.OnPlan),
        },
        new()
        {
            Kod = "vurgulu",
            Etiket = "Vurgulu",
            Yuzey = TabanYuzey,
            Baslik = IzgaraRengi.Karisim(JetonKaynagi.Birincil, 22, JetonKaynagi.Kart),
            Grup = TabanGrup,
            Altbilgi = TabanAltbilgi,
            Serit = IzgaraRengi.Karisim(JetonKaynagi.Birincil, 7, JetonKaynagi.Kart),
            SatirUzerinde = new(JetonKaynagi.Vurgu),
            SatirSecili = new(JetonKaynagi.Birincil),
        },
        new()
        {
            Kod = "sade",
            Etiket = "Sade",
            Yuzey = TabanYuzey,
            Baslik = new(JetonKaynagi.Kart),
            Grup = TabanGrup,
            Altbilgi = TabanAltbilgi,
            Serit = new(JetonKaynagi.Kart),
            SatirUzerinde = TabanSatirUzerinde,
            SatirSecili = TabanSatirSecili,
        },
    ];
}
