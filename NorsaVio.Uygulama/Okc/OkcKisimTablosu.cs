/*
 * Carries one snapshot of register mappings together with the department list they refer to.
 */
namespace NorsaVio.Uygulama.Okc;

using NorsaVio.Uygulama.Senkron;

/// <summary>
/// Yazarkasa kısım eşlemeleri ile KDV departmanlarını birlikte taşıyan tablo.
/// <see cref="Bos"/> boş tablodur.
/// </summary>
public sealed record OkcKisimTablosu(
    IReadOnlyList<OkcKisimEslemesi> Eslemeler,
    IReadOnlyList<KdvDepartmani> Departmanlar)
{
    /// <summary>
    /// A single shared empty table whose two lists are empty arrays.
    /// </summary>
    public static readonly OkcKisimTablosu Bos =
        new(Array.Empty<OkcKisimEslemesi>(), Array.Empty<KdvDepartmani>());
}
