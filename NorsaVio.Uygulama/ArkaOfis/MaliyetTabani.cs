/*
 * Defines the integer cost-basis codes offered as choices, together with their display names.
 * Hepsi fixes the order in which the options are listed.
 */
using System.Collections.Generic;
using System.Globalization;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Maliyet tabanı seçenekleri ve görünen adları.
/// </summary>
public static class MaliyetTabani
{
    public const int Ortalama = 0;
    public const int KartAlisi = 1;
    public const int Fifo = 3;
    public const int Lifo = 4;

    public static readonly IReadOnlyList<int> Hepsi = new[] { Ortalama, KartAlisi, Fifo, Lifo };

    /// <summary>
    /// Any value outside the named constants, such as 2, is shown as its number, "2".
    /// </summary>
    public static string Ad(int taban) => taban switch
    {
        Ortalama => "Ortalama maliyet",
        KartAlisi => "Kart alış fiyatı",
        Fifo => "FIFO",
        Lifo => "LIFO",
        _ => taban.ToString(CultureInfo.InvariantCulture)
    };
}
