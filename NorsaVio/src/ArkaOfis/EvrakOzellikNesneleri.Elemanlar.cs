/*
 * Adds the grid wrapper for fixed-text elements, putting one editable content string on top of the
 * shared position and text-style properties. Kur picks this wrapper when the selection is an
 * EvrakMetinElemani.
 */
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Primitives;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama.Evrak;

namespace NorsaVio.ArkaOfis;

/// <summary>Sabit metin elemanı — içerik metni.</summary>
public sealed class EvrakMetinNesnesi : EvrakMetinStilNesnesi<EvrakMetinElemani>
{
    public EvrakMetinNesnesi(EvrakTasarimcisi m, EvrakMetinElemani e) : base(m, e) { }

    /// <summary>
    /// A null from the grid is stored as an empty string.
    /// </summary>
    [GridProperty(DisplayNameKey = "EtiketTasarim.Oz.Metin",
        Category = "EtiketIcerik", Order = 10)]
    public string Metin { get => E.Metin; set => Yaz(_ => E.Metin = value ?? ""); }
}
