/*
 * Turns a shift summary into fixed-width receipt lines for an interim (X) or closing (Z) report
 * and never changes any counters. Ciz builds the list through local helpers that pad, center or
 * rule each line to a column count derived from the paper width. It then writes the header, sales,
 * payment split and cash drawer sections in a fixed order. Only the closing report adds counted
 * cash and the count difference.
 */
using System.Globalization;
using NorsaVio.Uygulama.ArkaOfis;

namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// Z/X rapor baskısı saf satırları. Sayaçlara dokunmaz; yalnız
/// <see cref="VardiyaOzeti"/> verisini satırlara dökerek basar.
/// </summary>
public static class ZFisi
{
    /// <param name="z">Vardiya özeti.</param>
    /// <param name="zRaporu">true → Z Raporu (KAPANIŞ + sayım farkı); false → X.</param>
    public static IReadOnlyList<FisCiktiSatiri> Ciz(
        VardiyaOzeti z, bool zRaporu, MagazaBilgisi magaza,
        string kasaAdi, string kasiyer, int genislikMm, DateTimeOffset basimAni)
    {
        ArgumentNullException.ThrowIfNull(z);
        ArgumentNullException.ThrowIfNull(magaza);
        // Every local helper below shares this column count, so all sections line up to the same
        // width.
        var sutun = FisCizici.Sutun(genislikMm);
        var satirlar = new List<FisCiktiSatiri>();
        void Satir(string metin, bool kalin = false, bool buyuk = false)
            => satirlar.Add(new FisCiktiSatiri(metin, kalin, buyuk));
        void Sol(string sol, string sag, bool kalin = false)
        {
            // The gap is at least one space, so a label and value that together exceed the width
            // make a longer line instead of being cut. For example, with 32 columns, "Nakit" (5)
            // and an 8-character amount get 19 spaces between them.
            var bosluk = Math.Max(1, sutun - sol.Length - sag.Length);
            Satir(sol + new string(' ', bosluk) + sag, kalin);
        }
        void Cizgi() => Satir(new string('-', sutun));
        void Ortala(string metin, bool kalin = false)
            => Satir(new string(' ', Math.Max(0, (sutun - metin.Length) / 2)) + metin, kalin);

        if (magaza.Ad.Length > 0) Ortala(magaza.Ad, kalin: true);
        Satir(zRaporu ? "Z RAPORU" : "X RAPORU", kalin: true, buyuk: true);
        if (!zRaporu) Ortala("(ara özet — vardiya açık)");
        Cizgi();
        Sol("Açılış", Zaman(z.Acilis));
        // The Z report uses the recorded closing time, while the X report uses the print moment
        // converted to local time; a null closing time prints as a dash.
        Sol(zRaporu ? "Kapanış" : "Rapor anı", Zaman(zRaporu ? z.Kapanis : basimAni.LocalDateTime));
        if (kasaAdi.Length > 0) Sol("Kasa", kasaAdi);
        if (kasiyer.Length > 0) Sol("Kasiyer", kasiyer);
        Cizgi();
        Sol("Satış", $"{z.SatisAdedi} fiş");
        Sol("İade", $"{z.IadeAdedi} fiş");
        Sol("Brüt Satış", Tl(z.BrutSatis));
        Sol("İade Toplamı", Tl(z.Iadeler));
        Sol("NET SATIŞ", Tl(z.Net), kalin: true);
        Cizgi();
        Satir("ÖDEME KIRILIMI", kalin: true);
        Sol("Nakit", Tl(z.Nakit));
        Sol("Kredi Kartı", Tl(z.Kart));
        Sol("Havale/EFT", Tl(z.Havale));
        Cizgi();
        Satir("NAKİT KASASI", kalin: true);
        Sol("Açılış (defter)", Tl(z.AcilisNakit));
        foreach (var h in z.Hareketler)
            Sol("  " + h.Ad, (h.Tutar > 0 ? "+" : "") + Tl(h.Tutar));
        Sol("Beklenen Nakit", Tl(z.BeklenenNakit), kalin: true);
        if (zRaporu)
        {
            Sol("Sayılan Nakit", Tl(z.SayilanNakit));
            Sol("FARK", (z.Fark > 0 ? "+" : "") + Tl(z.Fark), kalin: true);
            // The note line appears only when there is a difference, and its sign picks the
            // surplus or shortage text.
            if (z.Fark != 0)
                Satir(z.Fark > 0
                    ? "(kasa fazlası — 397 sayım farkı)"
                    : "(kasa açığı — 197 sayım farkı)");
        }
        Cizgi();
        Ortala("Basım: " + Zaman(basimAni.LocalDateTime));
        // Ends the report with one blank line.
        Satir("");
        return satirlar;
    }

    internal static string Zaman(DateTime? t)
        => t is { } d ? d.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture) : "—";

    internal static string Tl(decimal v) => FisVerisi.Para(v) + " TL";
}
