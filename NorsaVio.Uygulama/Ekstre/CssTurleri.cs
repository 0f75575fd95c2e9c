/*
 * The value sets of a resolved CSS box: length units, the display kind, border line styles, the
 * generic font family, text transform, horizontal text alignment and vertical cell alignment.
 * The first member of each is what an unset property means (auto, no border, left, no transform).
 */
namespace NorsaVio.Uygulama.Ekstre;

/// <summary>Uzunluk birimi: auto, piksel ya da kapsayanın yüzdesi.</summary>
internal enum UzunlukBirimi
{
    Oto,
    Px,
    Yuzde,
}

/// <summary>CSS display değeri.</summary>
internal enum Gorunum
{
    /// <summary>inline</summary>
    Satir,
    /// <summary>none</summary>
    Yok,
    /// <summary>block</summary>
    Blok,
    /// <summary>inline-block</summary>
    SatirBlok,
    /// <summary>flex</summary>
    Flex,
    /// <summary>grid (blok içeriği gibi yerleşir)</summary>
    Izgara,
    /// <summary>list-item</summary>
    ListeOgesi,
    /// <summary>table</summary>
    Tablo,
    /// <summary>table-header-group / table-row-group / table-footer-group</summary>
    TabloGrubu,
    /// <summary>table-row</summary>
    TabloSatiri,
    /// <summary>table-cell</summary>
    TabloHucresi,
}

/// <summary>Kenar çizgisinin biçemi; <see cref="Yok"/> kenar yer kaplamaz.</summary>
internal enum KenarStili
{
    Yok,
    Duz,
    Kesik,
    Noktali,
}

/// <summary>Genel yazı ailesi.</summary>
internal enum YaziAilesi
{
    Sans,
    Serif,
    Mono,
}

/// <summary>text-transform</summary>
internal enum HarfDonusumu
{
    Yok,
    Buyuk,
    Kucuk,
    IlkHarf,
}

/// <summary>text-align</summary>
internal enum MetinHizasi
{
    Sol,
    Orta,
    Sag,
}

/// <summary>vertical-align (tablo hücresi)</summary>
internal enum DikeyHiza
{
    Ust,
    Orta,
    Alt,
}
