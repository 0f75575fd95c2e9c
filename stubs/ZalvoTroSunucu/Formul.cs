/*
 * Price formulas as the program's users write them ("Fiyat * 1,05", "(Alis + 2) * 1,2"): decimal
 * numbers with a comma or a point, names that stand for prices, + - * / and parentheses, worked
 * out in decimal arithmetic. Hesapla answers the result, or a Turkish message saying why the
 * formula cannot be worked out.
 */
using System.Globalization;

namespace ZalvoTroSunucu;

public static class Formul
{
    /// <summary>Formülü verilen adlarla hesaplar; hatalıysa <c>Sonuc</c> null, <c>Hata</c> nedenidir.</summary>
    public static (decimal? Sonuc, string? Hata) Hesapla(string ifade, IReadOnlyDictionary<string, decimal> adlar)
    {
        var c = new Cozucu(ifade, adlar);
        try
        {
            var sonuc = c.Toplam();
            c.BoslukAtla();
            if (!c.Bitti) throw new FormatException($"'{ifade[c.Konum..]}' anlaşılamadı.");
            return (sonuc, null);
        }
        catch (FormatException h) { return (null, h.Message); }
        catch (DivideByZeroException) { return (null, "Sıfıra bölme."); }
        catch (OverflowException) { return (null, "Sonuç çok büyük."); }
    }

    private sealed class Cozucu(string ifade, IReadOnlyDictionary<string, decimal> adlar)
    {
        public int Konum;
        public bool Bitti => Konum >= ifade.Length;

        public void BoslukAtla()
        {
            while (!Bitti && char.IsWhiteSpace(ifade[Konum])) Konum++;
        }

        private bool Al(char ch)
        {
            BoslukAtla();
            if (Bitti || ifade[Konum] != ch) return false;
            Konum++;
            return true;
        }

        public decimal Toplam()
        {
            var d = Carpim();
            while (true)
            {
                if (Al('+')) d += Carpim();
                else if (Al('-')) d -= Carpim();
                else return d;
            }
        }

        private decimal Carpim()
        {
            var d = Birim();
            while (true)
            {
                if (Al('*')) d *= Birim();
                else if (Al('/')) d /= Birim();
                else return d;
            }
        }

        private decimal Birim()
        {
            if (Al('-')) return -Birim();
            if (Al('+')) return Birim();
            if (Al('('))
            {
                var d = Toplam();
                if (!Al(')')) throw new FormatException("Kapanmayan parantez.");
                return d;
            }
            BoslukAtla();
            var bas = Konum;
            if (!Bitti && char.IsDigit(ifade[Konum]))
            {
                while (!Bitti && (char.IsDigit(ifade[Konum]) || ifade[Konum] is ',' or '.')) Konum++;
                return decimal.TryParse(ifade[bas..Konum].Replace(',', '.'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var sayi)
                    ? sayi : throw new FormatException($"'{ifade[bas..Konum]}' sayı değil.");
            }
            while (!Bitti && (char.IsLetterOrDigit(ifade[Konum]) || ifade[Konum] == '_')) Konum++;
            if (Konum == bas) throw new FormatException(Bitti ? "Formül eksik." : $"'{ifade[bas]}' beklenmiyor.");
            var ad = ifade[bas..Konum];
            return adlar.TryGetValue(ad, out var deger) ? deger : throw new FormatException($"'{ad}' tanınmıyor.");
        }
    }
}
