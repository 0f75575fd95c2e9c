/*
 * Where each part of a quick-sale key sits and which parts there are. The nine points of a 3×3
 * grid are shared by every part; Cerceveli (the whole picture fitted inside the key) and Esnek
 * (the picture filling the key, cropped and dimmed) lay the picture under the text instead.
 */
namespace NorsaVio.Uygulama.Ayarlar;

/// <summary>Tuş üzerindeki öğenin konumu.</summary>
public enum TusKonumu
{
    SolUst,
    Ust,
    SagUst,
    Sol,
    Orta,
    Sag,
    SolAlt,
    Alt,
    SagAlt,
    /// <summary>Yalnız resim: tuşa tümüyle sığar, zemin olur.</summary>
    Cerceveli,
    /// <summary>Yalnız resim: tuşu kırparak doldurur, zemin olur.</summary>
    Esnek,
}

/// <summary>Tuşun öğeleri.</summary>
public enum TusOgesi
{
    Resim,
    Ad,
    Detay,
    Fiyat,
}
