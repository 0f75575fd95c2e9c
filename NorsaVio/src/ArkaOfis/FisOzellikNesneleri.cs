/*
 * Property-grid proxies for the selected receipt line. Kur picks a proxy by line type (text or
 * barcode; nothing for other types). Each proxy property reads from the designer's currently
 * selected line and writes back through SatirGuncelle with a record copy. The proxies hold the
 * designer rather than a line, so they always follow the current selection. The host supplies the
 * alignment choices.
 */
using System;
using System.Collections.Generic;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama.Fis;

namespace NorsaVio.ArkaOfis;

/// <summary>Fiş özellik ızgarasının seçenekli alanları.</summary>
public static class FisOzellikNesneleri
{
    public const string Hizalar = "FisHiza";

    /// <summary>
    /// Only the alignment key has choices; each value is the enum name, so the label "Sağ" stores
    /// "Sag".
    /// </summary>
    public static IReadOnlyList<ValueChoice> Secenekler(string anahtar) =>
        anahtar == Hizalar
            ? [new ValueChoice("Sol", "Sol"), new ValueChoice("Orta", "Orta"),
               new ValueChoice("Sag", "Sağ")]
            : [];

    /// <summary>Seçili satırın özellik vekili.</summary>
    public static object? Kur(FisTasarimcisi m)
    {
        ArgumentNullException.ThrowIfNull(m);
        return m.SeciliSatir?.Tip switch
        {
            FisSatirTipi.Metin => new FisMetinNesnesi(m),
            FisSatirTipi.Barkod => new FisBarkodNesnesi(m),
            _ => null,
        };
    }
}

/// <summary>Fiş özellik ızgarasının barındırıcısı — seçenekli listeleri taşır.</summary>
public sealed class FisOzellikHostu : DefaultPropertyGridHost
{
    public override IReadOnlyList<ValueChoice> GetChoices(string providerKey, PropertyItem item) =>
        FisOzellikNesneleri.Secenekler(providerKey);
}

/// <summary>Fiş satırı özellik vekili temeli.</summary>
public abstract class FisSatirVekili(FisTasarimcisi m)
{
    protected FisTasarimcisi M { get; } = m;

    /// <summary>
    /// With no selected line, getters read a fresh default line instead of failing.
    /// </summary>
    protected FisSatir S => M.SeciliSatir ?? new FisSatir();

    /// <summary>
    /// Passes a transform rather than a new line, so each setter changes one property on whatever
    /// line the designer holds as selected.
    /// </summary>
    protected void Yaz(Func<FisSatir, FisSatir> d) => M.SatirGuncelle(d);
}

/// <summary>Metin satırı özellikleri.</summary>
public sealed class FisMetinNesnesi(FisTasarimcisi m) : FisSatirVekili(m)
{
    /// <summary>
    /// A null from the grid is stored as an empty string.
    /// </summary>
    [GridProperty(DisplayNameKey = "FisTasarim.Oz.Sol", DescriptionKey = "FisTasarim.Oz.Sol.Ipucu",
        Category = "FisIcerik", Order = 1)]
    public string Sol { get => S.Sol; set => Yaz(x => x with { Sol = value ?? "" }); }

    [GridProperty(DisplayNameKey = "FisTasarim.Oz.Sag", DescriptionKey = "FisTasarim.Oz.Sag.Ipucu",
        Category = "FisIcerik", Order = 2)]
    public string Sag { get => S.Sag; set => Yaz(x => x with { Sag = value ?? "" }); }

    [GridProperty(DisplayNameKey = "FisTasarim.Oz.Hizalama", DescriptionKey = "FisTasarim.Oz.Hizalama.Ipucu",
        Category = "FisGorunum", Order = 10, EditorKey = "Choice", ValueProviderKey = FisOzellikNesneleri.Hizalar)]
    public string Hizalama
    {
        get => S.Hizalama.ToString();
        // Choice values match the enum names, so "Sag" parses; unknown or empty text falls back to
        // Sol.
        set => Yaz(x => x with { Hizalama = Enum.TryParse<FisHizalama>(value, out var h) ? h : FisHizalama.Sol });
    }

    [GridProperty(DisplayNameKey = "FisTasarim.Oz.Kalin", Category = "FisGorunum", Order = 11)]
    public bool Kalin { get => S.Kalin; set => Yaz(x => x with { Kalin = value }); }

    /// <summary>
    /// Shown as double height but stored in Buyuk.
    /// </summary>
    [GridProperty(DisplayNameKey = "FisTasarim.Oz.CiftBoy", DescriptionKey = "FisTasarim.Oz.CiftBoy.Ipucu",
        Category = "FisGorunum", Order = 12)]
    public bool CiftBoy { get => S.Buyuk; set => Yaz(x => x with { Buyuk = value }); }
}

/// <summary>Barkod satırı özellikleri.</summary>
public sealed class FisBarkodNesnesi(FisTasarimcisi m) : FisSatirVekili(m)
{
    /// <summary>
    /// The barcode value is kept in the line's Sol field, the same field a text line shows as Sol.
    /// </summary>
    [GridProperty(DisplayNameKey = "FisTasarim.Oz.Deger", DescriptionKey = "FisTasarim.Oz.Deger.Ipucu",
        Category = "FisIcerik", Order = 1)]
    public string Deger { get => S.Sol; set => Yaz(x => x with { Sol = value ?? "" }); }
}
