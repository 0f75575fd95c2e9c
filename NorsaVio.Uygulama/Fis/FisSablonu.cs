/*
 * Fills a receipt template with sale values and produces FisCiktiSatiri lines fitted to the paper
 * width in columns. Ciz draws the header and footer once with receipt-level values and repeats the
 * content section for every product, using product values layered over receipt values. SatirCiz
 * handles one template line: blank lines, separators and barcodes are emitted directly, two-column
 * lines are padded, and single-column text is wrapped by Sar and aligned by Hizala. Placeholders
 * like [NAME] are filled by Degisken. The result goes to EscPos for printing or to DuzMetin for a
 * text preview.
 */
using System.Text;

namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// Basılacak tek bir fiş satırı. <see cref="Barkod"/> true ise <see cref="Metin"/> barkod değeridir.
/// </summary>
public sealed record FisCiktiSatiri(string Metin, bool Kalin, bool Buyuk, bool Barkod = false);

/// <summary>
/// Fiş şablonunu fiş verileriyle doldurup basılacak satırlara çevirir.
/// </summary>
public static partial class FisCizici
{
    /// <summary>
    /// Kağıt genişliğine göre sütun sayısı: 58 mm'den genişse 48, değilse 32.
    /// </summary>
    public static int Sutun(int genislikMm) => genislikMm > 58 ? 48 : 32;

    /// <summary>
    /// Başlık ve alt bilgi bir kez, içerik her ürün için bir kez çizilir. Şablon ya da veri yoksa boş liste.
    /// </summary>
    public static IReadOnlyList<FisCiktiSatiri> Ciz(FisSablon? sablon, FisVerisi? veri)
    {
        var satirlar = new List<FisCiktiSatiri>();
        // A missing template or missing data yields an empty list, not an exception.
        if (sablon is null || veri is null)
        {
            return satirlar;
        }
        // The column count comes from the paper width: 80 mm gives 48 columns and 58 mm gives 32.
        var sutun = FisCizici.Sutun(sablon.GenislikMm);

        foreach (var h in sablon.Header.Satirlar)
        {
            satirlar.AddRange(FisCizici.SatirCiz(h, veri.FisDegerleri, sutun));
        }

        // Ürün değerleri fiş değerlerinin üzerine yazılır.
        foreach (var urunSatiri in veri.UrunDegerleri)
        {
            // Each product gets a fresh case-insensitive copy of the receipt values, so one
            // product's keys never leak into the next product's lines.
            var sozluk = new Dictionary<string, string>(veri.FisDegerleri, StringComparer.OrdinalIgnoreCase);
            foreach (var (anahtar, deger) in urunSatiri)
            {
                sozluk[anahtar] = deger;
            }

            foreach (var c in sablon.Content.Satirlar)
            {
                satirlar.AddRange(FisCizici.SatirCiz(c, sozluk, sutun));
            }
        }

        foreach (var y in sablon.Footer.Satirlar)
        {
            satirlar.AddRange(FisCizici.SatirCiz(y, veri.FisDegerleri, sutun));
        }

        return satirlar;
    }

    private static IEnumerable<FisCiktiSatiri> SatirCiz(FisSatir s, IReadOnlyDictionary<string, string> sozluk, int sutun)
    {
        if (s.Tip == FisSatirTipi.Bosluk)
        {
            // A blank line carries no formatting, so bold and size commands are never emitted for
            // it.
            return [new FisCiktiSatiri("", false, false)];
        }

        if (s.Tip == FisSatirTipi.Ayrac)
        {
            // The separator always spans the full column count, even when other lines on the
            // receipt are large.
            return [new FisCiktiSatiri(new string('-', sutun), false, false)];
        }

        if (s.Tip == FisSatirTipi.Barkod)
        {
            // Değer boşsa barkod basılmaz.
            var kod = FisCizici.Degisken(s.Sol, sozluk).Trim();
            // A barcode whose value is empty after trimming produces no line at all.
            return kod.Length > 0 ? [new FisCiktiSatiri(kod, false, false, true)] : [];
        }

        // Double-size text takes two columns per character, so the usable width is halved: 48
        // becomes 24. Math.Max keeps it at least 1.
        var genislik = s.Buyuk ? Math.Max(1, sutun / 2) : sutun;
        var sol = FisCizici.Degisken(s.Sol, sozluk);
        var sag = FisCizici.Degisken(s.Sag, sozluk);
        if (sag.Length > 0)
        {
            // The right-hand text is kept whole and the left is cut to leave at least one space.
            // For example, at width 32, "Ekmek" and "12,50" give 5 + 22 spaces + 5 = 32
            // characters. A right side of 32 characters or more leaves no room for the left,
            // giving one space plus the right side, which is longer than the width.
            var solAlan = Math.Max(0, genislik - sag.Length - 1);
            if (sol.Length > solAlan)
            {
                sol = sol[..solAlan];
            }

            var bosluk = Math.Max(1, genislik - sol.Length - sag.Length);
            return [new FisCiktiSatiri(sol + new string(' ', bosluk) + sag, s.Kalin, s.Buyuk)];
        }

        // Only single-column text wraps. Every wrapped piece is aligned separately and keeps the
        // line's bold and size flags.
        return FisCizici.Sar(sol, genislik).Select(satir => new FisCiktiSatiri(FisCizici.Hizala(satir, genislik, s.Hizalama), s.Kalin, s.Buyuk));
    }

    /// <summary>
    /// <c>[ANY_NAME]</c> → <c>sozluk["ANY_NAME"]</c>; eşleştirme büyük/küçük duyarsız.
    /// Bulunamazsa yer tutucu olduğu gibi kalır.
    /// </summary>
    internal static string Degisken(string? s, IReadOnlyDictionary<string, string> sozluk)
    {
        if (string.IsNullOrEmpty(s))
        {
            return "";
        }

        return Belirtec().Replace(s, m =>
        {
            // The fast path looks up the upper-cased name, which already succeeds for
            // case-insensitive dictionaries such as the one Ciz builds for products.
            var ad = m.Groups[1].Value.ToUpperInvariant();
            if (sozluk.TryGetValue(ad, out var deger))
            {
                return deger;
            }

            // A dictionary with an ordinal comparer and mixed-case keys is covered by this linear
            // case-insensitive scan.
            foreach (var c in sozluk)
            {
                if (string.Equals(c.Key, ad, StringComparison.OrdinalIgnoreCase))
                {
                    return c.Value;
                }
            }

            // An unknown name stays as literal text, for example "[FIS_NO]". Replace makes one
            // pass, so placeholders inside substituted values are not expanded.
            return m.Value;
        });
    }

    [System.Text.RegularExpressions.GeneratedRegex(@"\[([A-Za-z0-9_]+)\]")]
    private static partial System.Text.RegularExpressions.Regex Belirtec();

    /// <summary>
    /// <paramref name="metin"/>i <paramref name="genislik"/> içinde ortaya ya da sağa yaslar;
    /// genişliğe eşit ya da uzunsa olduğu gibi döner.
    /// </summary>
    private static string Hizala(string metin, int genislik, FisHizalama h)
    {
        if (metin.Length >= genislik)
        {
            return metin;
        }

        var bosluk = genislik - metin.Length;
        return h switch
        {
            FisHizalama.Orta => new string(' ', bosluk / 2) + metin,
            FisHizalama.Sag => new string(' ', bosluk) + metin,
            _ => metin,
        };
    }

    /// <summary>
    /// Metni kelime sınırlarından <paramref name="genislik"/> karakterlik satırlara böler;
    /// genişlikten uzun kelimeler parçalanır.
    /// </summary>
    internal static List<string> Sar(string metin, int genislik)
    {
        var cikti = new List<string>();
        // Text that already fits, including empty text, is returned as a single line.
        if (metin.Length <= genislik)
        {
            return [metin];
        }

        StringBuilder satir = new();
        // Worked example at width 10: "Domates salcasi 700g" becomes "Domates", then "salcasi" (7
        // + 1 + 7 > 10), then "700g" (7 + 1 + 4 > 10).
        foreach (var kelime in metin.Split(' '))
        {
            if (satir.Length == 0)
            {
                var kalan = kelime;
                // A word longer than the width is cut into full-width pieces, and its remainder
                // starts the next line. For example, "ABCDEFGHIJKLMN" becomes "ABCDEFGHIJ"
                // followed by "KLMN".
                while (kalan.Length > genislik)
                {
                    cikti.Add(kalan[..genislik]);
                    kalan = kalan[genislik..];
                }

                satir.Append(kalan);
            }
            else if (satir.Length + 1 + kelime.Length <= genislik)
            {
                satir.Append(' ').Append(kelime);
            }
            else
            {
                cikti.Add(satir.ToString());
                satir.Clear();
                var kalan = kelime;
                while (kalan.Length > genislik)
                {
                    cikti.Add(kalan[..genislik]);
                    kalan = kalan[genislik..];
                }

                satir.Append(kalan);
            }
        }

        // The last partly filled line is added here, because the loop only emits a line when the
        // next word does not fit.
        if (satir.Length > 0)
        {
            cikti.Add(satir.ToString());
        }

        return cikti;
    }

    /// <summary>Satırların metinlerini satır sonlarıyla birleştirir (önizleme için).</summary>
    public static string DuzMetin(IEnumerable<FisCiktiSatiri> satirlar) => string.Join('\n', satirlar.Select(s => s.Metin));
}
