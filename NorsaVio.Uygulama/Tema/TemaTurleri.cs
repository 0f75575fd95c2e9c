/*
 * The value sets of an appearance preference: the light/dark mode, the shadow strength scaled by
 * Olcekler.GolgeCarpani, and the theme token a grid area takes its colour from.
 */
namespace NorsaVio.Uygulama.Tema;

/// <summary>Aydınlık/karanlık görünüm; Sistem işletim sisteminin seçimini izler.</summary>
public enum Mod
{
    Sistem,
    Aydinlik,
    Karanlik,
}

/// <summary>Gölgelerin gücü.</summary>
public enum GolgeGucu
{
    Yok,
    Yumusak,
    Varsayilan,
    Guclu,
}

/// <summary>Izgara bölgesinin rengini veren tema jetonu.</summary>
public enum JetonKaynagi
{
    Kart,
    Vurgu,
    Solgun,
    Birincil,
    OnPlan,
}
