/*
 * Cleans exchange-rate input and holds one rate row. KurKurali turns a wire string (TeldenOku),
 * user text (Coz) or a decimal into a positive rate rounded to six decimals, falling back to 1,
 * and Bicimle formats it in Turkish style. KurSatiri runs both setters through that rule, pins the
 * base currency at 1, and Degisti decides whether a row needs saving.
 */
using System;
using System.Globalization;
using BilesenSeti.Controls;

namespace NorsaVio.Ayarlar;

/// <summary>Kur değeri: sıfır/negatif/çok ondalık/geçersiz giriş olmadan kaydedilmez.</summary>
public static class KurKurali {
    /// <summary>
    /// Decimal places kept by Normallestir, rounding halves away from zero: 1.2345675 becomes
    /// 1.234568, while 0.0000004 rounds to 0 and so falls back to Varsayilan.
    /// </summary>
    public const int Hane = 6;

    public const decimal Varsayilan = 1m;

    /// <summary>Boş, sıfır ya da negatif kur 1 sayılır.</summary>
    public static decimal Normallestir(decimal? kur) =>
        kur is null or <= 0m ? Varsayilan : Math.Round(kur.Value, Hane, MidpointRounding.AwayFromZero) is var r && r > 0 ? r : Varsayilan;

    /// <summary>
    /// Parses with invariant culture, so the decimal separator is a dot; text that fails to parse
    /// becomes Varsayilan.
    /// </summary>
    public static decimal TeldenOku(string ham) =>
        Normallestir(decimal.TryParse(ham, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : null);

    public static decimal Coz(string metin) => Normallestir(MoneyParsing.Parse(metin));

    /// <summary>
    /// Used by Bicimle: 1234.5 is written as "1.234,5", with dot grouping, comma decimals and no
    /// trailing zeros.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Görsel kur değeri, Türkçe biçimde ("8,50").</summary>
    public static string Bicimle(decimal kur) => Normallestir(kur).ToString("#,##0.######", Tr);
}

/// <summary>Kur tablosundaki satır; taban para biriminin kuru her zaman 1'dir.</summary>
public sealed class KurSatiri {
    private decimal _alis = 1m;
    private decimal _satis = 1m;

    public int Kod { get; init; }
    public string Uid { get; set; } = "";
    public string KodAdi { get; init; } = "";
    public string Simge { get; init; } = "";
    public string Ad { get; init; } = "";

    public bool Taban => Kod == DovizSatiri.TabanKod;

    /// <summary>
    /// The getter returns 1 for the base currency whatever is stored; the setter normalizes, so
    /// assigning 0 or a negative stores 1.
    /// </summary>
    public decimal Alis {
        get => Taban ? 1m : _alis;
        set => _alis = KurKurali.Normallestir(value);
    }

    public decimal Satis {
        get => Taban ? 1m : _satis;
        set => _satis = KurKurali.Normallestir(value);
    }

    public decimal IlkAlis { get; init; }
    public decimal IlkSatis { get; init; }

    /// <summary>
    /// Never true for the base currency; always true for a row with empty Uid; otherwise true when
    /// either rate differs from IlkAlis or IlkSatis.
    /// </summary>
    public bool Degisti => !Taban && (Uid.Length == 0 || Alis != IlkAlis || Satis != IlkSatis);

    /// <summary>
    /// Returns false on the base row without touching the rate; otherwise it stores whatever Coz
    /// yields, including its fallback of 1.
    /// </summary>
    public bool AlisYaz(string metin) {
        if (Taban) return false;
        Alis = KurKurali.Coz(metin);
        return true;
    }

    public bool SatisYaz(string metin) {
        if (Taban) return false;
        Satis = KurKurali.Coz(metin);
        return true;
    }
}
