using System.Windows.Input;

namespace NorsaVio.AnaEkran;

// tek bir çekmece girdisi.
public sealed record CekmeceOgesi(
    string Id,
    string Baslik,
    string Ikon,
    ICommand? Komut = null,
    Func<bool>? Gorunur = null,
    IReadOnlyList<CekmeceOgesi>? Cocuklar = null,
    bool Tehlike = false);
