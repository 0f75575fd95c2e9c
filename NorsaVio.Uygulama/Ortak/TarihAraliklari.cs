/*
 * Pure date helpers for report filters. OnAyar turns a preset into an inclusive start–end range
 * based on a "today" passed in by the caller. AyIzgarasi builds a 42-day month grid that starts on
 * Monday. GunTikla turns a day click into a new selection. OnAyar and AyIzgarasi both use AyBasi
 * and the same Monday-based weekday offset. No selection state is kept here: the caller holds
 * start and end and passes them back into GunTikla on each click.
 */
using System.Globalization;

namespace NorsaVio.Uygulama.Ortak;

/// <summary>Tarih seçici parçaları: ön ayarlar, takvim ızgarası, biçimleme. Saf fonksiyonlar — test kolay.</summary>
public static class TarihAraliklari
{
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
    public static readonly IReadOnlyList<string> GunBasliklari = new[] { "Pt", "Sa", "Ça", "Pe", "Cu", "Ct", "Pz" };
    private static readonly string[] Aylar = { "Ocak", "Şubat", "Mart", "Nisan", "Mayıs", "Haziran", "Temmuz", "Ağustos", "Eylül", "Ekim", "Kasım", "Aralık" };

    public static readonly IReadOnlyList<(TarihOnAyari Ayar, string Etiket)> OnAyarlar =
    [
        (TarihOnAyari.Bugun, "Bugün"), (TarihOnAyari.Dun, "Dün"), (TarihOnAyari.Son7Gun, "Son 7 Gün"),
        (TarihOnAyari.Son30Gun, "Son 30 Gün"), (TarihOnAyari.BuHafta, "Bu Hafta"), (TarihOnAyari.GecenHafta, "Geçen Hafta"),
        (TarihOnAyari.BuAy, "Bu Ay"), (TarihOnAyari.GecenAy, "Geçen Ay"), (TarihOnAyari.BuYil, "Bu Yıl"),
    ];

    public static DateOnly AyBasi(DateOnly d) => new(d.Year, d.Month, 1);
    public static DateOnly AyEkle(DateOnly d, int n) => AyBasi(d).AddMonths(n);

    /// <summary>Ön ayar etiketine karşılık gelen aralık. Bugün verilir — ölçülür, DateTime.Now yok.</summary>
    public static TarihAraligi OnAyar(TarihOnAyari anahtar, DateOnly bugun)
    {
        // DayOfWeek counts Sunday as 0, so adding 6 and taking mod 7 makes Monday 0 and Sunday 6;
        // Wednesday (3) gives 2.
        var pzt = ((int)bugun.DayOfWeek + 6) % 7; // Pazartesi=0
        return anahtar switch
        {
            TarihOnAyari.Bugun => new(bugun, bugun),
            TarihOnAyari.Dun => new(bugun.AddDays(-1), bugun.AddDays(-1)),
            TarihOnAyari.Son7Gun => new(bugun.AddDays(-7), bugun),
            TarihOnAyari.Son30Gun => new(bugun.AddDays(-30), bugun),
            TarihOnAyari.BuHafta => new(bugun.AddDays(-pzt), bugun.AddDays(6 - pzt)),
            TarihOnAyari.GecenHafta => new(bugun.AddDays(-pzt - 7), bugun.AddDays(-pzt - 1)),
            TarihOnAyari.BuAy => new(AyBasi(bugun), AyEkle(bugun, 1).AddDays(-1)),
            TarihOnAyari.GecenAy => new(AyEkle(bugun, -1), AyBasi(bugun).AddDays(-1)),
            TarihOnAyari.BuYil => new(new DateOnly(bugun.Year, 1, 1), new DateOnly(bugun.Year, 12, 31)),
            TarihOnAyari.SonSekizAy => new(bugun.AddMonths(-8), bugun),
            _ => throw new ArgumentOutOfRangeException(nameof(anahtar)),
        };
    }

    /// <summary>Bir ayın 6 satırlık (Pzt-Paz) takvim ızgarası — önceki/sonraki ayın artıklarıyla birlikte.</summary>
    public static IReadOnlyList<DateOnly> AyIzgarasi(DateOnly ay)
    {
        var bas = AyBasi(ay);
        // Steps back to the Monday on or before the 1st; a month starting on Sunday steps back 6
        // days into the previous month.
        var ilk = bas.AddDays(-(((int)bas.DayOfWeek + 6) % 7));
        var gun = new List<DateOnly>(42);
        // Six rows of seven (42 days) fit every month; the cells run from ilk to ilk+41.
        gun.AddRange(Enumerable.Range(0, 42).Select(ilk.AddDays));
        return gun;
    }

    public static string Bicim(DateOnly? d) => d?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) ?? "";
    /// <summary>
    /// Month is 1-based, so index Month-1 selects from Aylar.
    /// </summary>
    public static string AyAdi(DateOnly d) => Aylar[d.Month - 1] + " " + d.Year.ToString(CultureInfo.InvariantCulture);

    public static string AralikMetni(DateOnly bas, DateOnly bit) => Bicim(bas) + " – " + Bicim(bit);

    /// <summary>Gün tıklama mantığı: ikinci seçim aralık oluşturur; başlangıçtan önceki → yeni başlangıç; ikisi varken yeni başla.</summary>
    public static (DateOnly? Bas, DateOnly? Bit) GunTikla(DateOnly? baslangic, DateOnly? bitis, DateOnly gun)
    {
        // With a completed range, or no start yet, any click starts a new selection; with only a
        // start, an earlier day replaces the start and a later or equal day closes the range.
        if (baslangic is null || bitis is not null) return (gun, null);
        if (gun < baslangic) return (gun, null);
        return (baslangic, gun);
    }
}
