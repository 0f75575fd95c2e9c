/*
 * Maps a brand name from the central configuration to a factory that builds the fiscal cash
 * register device. Each factory is added once through Kaydet, keyed by its Marka regardless of
 * letter case. Olustur trims the incoming name, looks it up and hands the configuration to that
 * factory. Varsayilan returns a registry filled with the two built-in brands.
 */
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Cihaz.Registry;

/// <summary>
/// <see cref="IOkcSurucuFabrikasi"/> kayıt defteri.
/// <para>
/// Marka → fabrika eşlemesi kayıt defteriyle yapılır: yeni bir markanın
/// eklenmesi <see cref="Varsayilan"/> tarafına satır eklemekten ibarettir.
/// </para>
/// </summary>
public sealed class OkcSurucuRegistry
{
    private readonly Dictionary<string, IOkcSurucuFabrikasi> _fabrikalar =
        new(StringComparer.OrdinalIgnoreCase);

    public void Kaydet(IOkcSurucuFabrikasi fabrika)
    {
        // A second factory with the same brand, in any letter case, is refused rather than
        // overwriting the first.
        if (_fabrikalar.ContainsKey(fabrika.Marka))
        {
            throw new InvalidOperationException("Marka zaten kayıtlı: " + fabrika.Marka);
        }
        _fabrikalar[fabrika.Marka] = fabrika;
    }

    /// <summary>
    /// Both properties expose the live dictionary, so brands registered later also appear in them.
    /// </summary>
    public IReadOnlyCollection<IOkcSurucuFabrikasi> Fabrikalar => _fabrikalar.Values;
    public IReadOnlyCollection<string> Markalar => _fabrikalar.Keys;

    /// <summary>
    /// Merkezden gelen marka etiketiyle cihaz örneği üretir; boş ya da bilinmeyen
    /// markada hata fırlatır.
    /// </summary>
    public IOkcDevice Olustur(string? marka, DeviceConfig config)
    {
        // Null and blank names both end up empty, and surrounding spaces are dropped, so " inpos "
        // finds the Inpos factory.
        string tuttur = (marka ?? "").Trim();
        if (tuttur.Length == 0)
        {
            throw new InvalidOperationException(
                "Merkezden yazarkasa markası gelmedi. Tanınan markalar: "
                + string.Join(", ", Markalar));
        }
        if (!_fabrikalar.TryGetValue(tuttur, out IOkcSurucuFabrikasi? f))
        {
            throw new InvalidOperationException(
                $"Tanınmayan yazarkasa markası: '{tuttur}'. Tanınan markalar: "
                + string.Join(", ", Markalar));
        }
        return f.Olustur(config);
    }

    /// <summary>Bilinen markaların kayıtlı olduğu defter.</summary>
    public static OkcSurucuRegistry Varsayilan()
    {
        OkcSurucuRegistry r = new();
        r.Kaydet(new InposSurucuFabrikasi());
        r.Kaydet(new TokenX30SurucuFabrikasi());
        return r;
    }
}
