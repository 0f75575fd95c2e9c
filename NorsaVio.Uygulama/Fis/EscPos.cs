/*
 * Turns rendered receipt lines into one ESC/POS byte stream. It starts by resetting the printer
 * and selecting code page 857, then adds each line as text with optional bold or double size, or
 * as a CODE128 barcode. It can end with feed lines and a cut. The CP857 encoding is loaded lazily
 * once; if it cannot be had, text falls back to ASCII after Turkish letters are replaced by
 * Aksansiz.
 */
using System.Text;

namespace NorsaVio.Uygulama.Fis;

/// <summary>
/// ESC/POS komutlarıyla CP857 (Türkçe) kod sayfasında fiş kodlaması. Ham bayt üretir —
/// gönderim <see cref="IFisYazicisi"/>'nin işi.
/// </summary>
public static class EscPos
{
    private const byte Esc = 0x1B; // ESC
    private const byte GsB = 0x1D; // GS
    /// <summary>ESC t ile seçilen kod sayfası: 13 = CP857 (Türkçe).</summary>
    public const byte KodSayfasiCp857 = 13;
    /// <summary>GS k barkod türü: 73 = CODE128.</summary>
    private const byte Code128 = 73;

    /// <summary>
    /// Barkod değeri ESC/POS'un uzunluk tabanlı kodlamasına sığmıyorsa (boş, "{B" ile birlikte
    /// 255 bayttan uzun, basılamayan karakter) düz metin olarak basılır, fiş bozulmaz. Trim
    /// uygulanmaz.
    /// </summary>
    private static void Barkod(MemoryStream ms, string veri)
    {
        // Barcodes are always sent as ASCII, even when CP857 is available, because the code set
        // only takes printable ASCII.
        var ham = Encoding.ASCII.GetBytes(Aksansiz(veri));
        // The data starts with the code set selector "{B", and a "{" in the value is sent as "{{".
        var kod = Encoding.ASCII.GetBytes("{B" + Aksansiz(veri).Replace("{", "{{", StringComparison.Ordinal));
        // GS k carries the length in a single byte, so up to 255 bytes fit. For example, "ABC-123"
        // is 7 printable bytes and becomes GS k 73 9 "{B" followed by the data.
        if (kod.Length > 255 || ham.Length == 0 || Array.Exists(ham, b => b is < 32 or > 126))
        {
            // Values that cannot be a barcode are printed as plain bytes on their own line, so the
            // receipt continues instead of the printer misreading the command.
            ms.Write(ham);
            ms.WriteByte(0x0A);
            return;
        }

        // 80 nokta yükseklik, modül genişliği 2, okunur metin barkodun altında, ortalı.
        ms.Write(new byte[] { GsB, 0x68, 0x50 });     // GS h 80: yükseklik 80 nokta
        ms.Write(new byte[] { GsB, 0x77, 0x02 }); // GS w 2: modül genişliği 2
        ms.Write(new byte[] { GsB, 0x48, 0x02 }); // GS H 2: okunur metin altta
        ms.Write(new byte[] { Esc, 0x61, 0x01 });      // ESC a 1: ortala
        ms.Write(new byte[] { GsB, 0x6B, Code128, (byte)kod.Length }); // GS k m n + veri
        ms.Write(kod);                                  // {B: CODE128 kod kümesi B, sonra veri
        ms.Write(new byte[] { Esc, 0x61, 0x00 });      // sola dön (sonraki satırlar etkilenmesin)
        ms.WriteByte(0x0A);
    }
    /// <summary>Satırları komut dizisine çevir. <paramref name="kes"/> false ise sonda kağıt kesilmez.</summary>
    public static byte[] Kodla(IEnumerable<FisCiktiSatiri> satirlar, bool kes = true)
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        // The encoding is resolved once per call. A null result selects the ASCII fallback for
        // every text line.
        var cp857 = Cp857.Value;
        using var ms = new MemoryStream();
        // The reset clears any bold, size or alignment left over from an earlier job before the
        // code page is chosen.
        ms.Write(new byte[] { Esc, 0x40 }); // ESC @ (reset)
        ms.Write(new byte[] { Esc, 0x74, KodSayfasiCp857 }); // ESC t 13: kod sayfası 857 (Türkçe)
        foreach (var satir in satirlar)
        {
            if (satir.Barkod)
            {
                Barkod(ms, satir.Metin);
                continue;
            }

            if (satir.Kalin)
            {
                ms.Write(new byte[] { Esc, 0x45, 0x01 }); // ESC E 1: kalın açık
            }

            if (satir.Buyuk)
            {
                ms.Write(new byte[] { 0x1D, 0x21, 0x11 }); // GS ! 17: 2x yükseklik+genişlik
            }

            // With CP857, Turkish letters print as themselves. In the fallback they are first
            // mapped to plain letters, and any other non-ASCII character becomes '?' under
            // Encoding.ASCII.
            ms.Write(cp857?.GetBytes(satir.Metin) ?? Encoding.ASCII.GetBytes(Aksansiz(satir.Metin)));
            ms.WriteByte(0x0A); // LF

            // Size and bold are switched off after the line feed, so each flag applies only to its
            // own line.
            if (satir.Buyuk)
            {
                ms.Write(new byte[] { 0x1D, 0x21, 0x00 });
            }

            if (satir.Kalin)
            {
                ms.Write(new byte[] { Esc, 0x45, 0x00 });
            }
        }
        if (kes)
        {
            // The blank lines move the printed text past the cutter before the cut command is
            // sent.
            ms.Write("\n\n\n\n"u8);                // kesiciden önce 4 satır boşluk
            ms.Write(new byte[] { GsB, 0x56, 0x42, 0x00 }); // tam kesim
        }
        return ms.ToArray();
    }

    /// <summary>
    /// Türkçe harfleri ASCII karşılıklarına çevirir; ASCII kodlamada '?' olarak kaybolmasınlar diye.
    /// </summary>
    public static string Aksansiz(string s)
    {
        ArgumentNullException.ThrowIfNull(s);
        var sb = new StringBuilder(s.Length);
        // Only the twelve Turkish letters listed are mapped. Every other character, ASCII or not,
        // is copied unchanged.
        foreach (var c in s)
        {
            sb.Append(c switch
            {
                'ç' => 'c',
                'Ç' => 'C',
                'ğ' => 'g',
                'Ğ' => 'G',
                'ı' => 'i',
                'İ' => 'I',
                'ö' => 'o',
                'Ö' => 'O',
                'ş' => 's',
                'Ş' => 'S',
                'ü' => 'u',
                'Ü' => 'U',
                _ => c,
            });
        }

        return sb.ToString();
    }
    /// <summary>
    /// Lazy's default thread-safe mode makes the provider registration and lookup run once per
    /// process, even with concurrent callers.
    /// </summary>
    private static readonly Lazy<Encoding?> Cp857 = new(() =>
    {
        try
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(857);
        }
        catch (Exception oz) when (oz is ArgumentException or NotSupportedException)
        {
            // Kod sayfası yoksa aksansız ASCII'ye düşülür.
            return null;
        }
    });

}
