/*
 * Picks the payment method and payment plan for a held sale, where an explicit method choice
 * always wins, and holds the server's summary and detail records of held sales.
 */
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Uygulama.ArkaOfis;

public static class AskidanTahsilat
{
    public static OdemeYontemi? AcilacakYontem(
        OdemeYontemi? secim,
        IReadOnlyList<OdemeNiyeti> plan,
        bool listedenMi)
    {
        ArgumentNullException.ThrowIfNull(plan);
        if (secim is { } bildirilmis)
        {
            return bildirilmis;
        }
        // With no explicit choice, a method is inferred only when listedenMi is true and the plan
        // has at least one entry; otherwise the result is null.
        if (!listedenMi || plan.Count == 0)
        {
            return null;
        }
        // Only the first plan entry decides: Tur "kart" gives Kart, and any other value gives
        // Nakit.
        return plan[0].Tur == "kart" ? OdemeYontemi.Kart : OdemeYontemi.Nakit;
    }

    // Yöntem seçildiyse plan uygulanmaz.
    public static IReadOnlyList<OdemeNiyeti> Plan(
        OdemeYontemi? secim,
        IReadOnlyList<OdemeNiyeti> plan)
    {
        ArgumentNullException.ThrowIfNull(plan);
        if (secim.HasValue)
        {
            return Array.Empty<OdemeNiyeti>();
        }
        return plan;
    }
}

public sealed record SunucuAskiOzeti(
    string Uid,
    string No,
    string Baslik,
    string Musteri,
    decimal Tutar,
    DateTimeOffset Zaman,
    bool AcikMi);

public sealed record SunucuAskiDetayi(
    string Uid,
    string No,
    string Baslik,
    Sepet Sepet,
    AskiMusterisi Musteri,
    string Telefon,
    string Ad,
    IReadOnlyList<OdemeNiyeti> OdemeNiyeti,
    bool AcikMi);
